using System;

namespace Model
{
    /// <summary>
    /// Marked serializable, unlike MDevice and MIOControlStatus.
    /// </summary>
    [Serializable]
    public class MError
    {

        /// <summary>
        /// F_ErrorIndex is stored here but is not the dictionary key. Lookups use the kind digits
        /// followed by the device error as three digits.
        /// </summary>
        private int _ErrorIndex;
        /// <summary>
        /// 错误号
        /// </summary>
        public int ErrorIndex
        {
            get { return _ErrorIndex; }
            set { _ErrorIndex = value; }
        }

        private int _DeviceKindIndex;
        /// <summary>
        /// 设备类型号
        /// </summary>
        public int DeviceKindIndex
        {
            get { return _DeviceKindIndex; }
            set { _DeviceKindIndex = value; }
        }

        /// <summary>
        /// Only values of 30 or more are loaded into CGetInfo.DeviceErrors.
        /// </summary>
        private int _DeviceErrorIndex;
        /// <summary>
        /// 故障在设备类型中的编号
        /// </summary>
        public int DeviceErrorIndex
        {
            get { return _DeviceErrorIndex; }
            set { _DeviceErrorIndex = value; }
        }

        private string _ErrorName;
        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrorName
        {
            get { return _ErrorName; }
            set { _ErrorName = value; }
        }

        private int _ErrorLevel;
        /// <summary>
        /// 错误级别(1-异常   2-故障)
        /// </summary>
        public int ErrorLevel
        {
            get { return _ErrorLevel; }
            set { _ErrorLevel = value; }
        }

        private int _ManageStatus;
        /// <summary>
        /// 维护状态(0-未维护   1-已维护)
        /// </summary>
        public int ManageStatus
        {
            get { return _ManageStatus; }
            set { _ManageStatus = value; }
        }
    }
}
