/*
 * Holds one IO status entry: a code, a number and a remark. CGetInfo.AddIOControlStatus fills it
 * from a table row and keys the cache by StatusCode.
 */
namespace Model
{
    public class MIOControlStatus
    {
        /// <summary>
        /// Used as the cache key. The loader turns a null column into an empty string, never null.
        /// </summary>
        private string _statusCode;

        /// <summary>
        /// 状态代码
        /// </summary>
        public string StatusCode
        {
            get
            {
                return _statusCode;
            }
            set
            {
                _statusCode = value;
            }
        }

        private int _statusID;

        /// <summary>
        /// 状态编号
        /// </summary>
        public int StatusID
        {
            get
            {
                return _statusID;
            }
            set
            {
                _statusID = value;
            }
        }

        /// <summary>
        /// The loader stores "-" when the column is null.
        /// </summary>
        private string _remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
    }
}
