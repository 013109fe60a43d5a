/*
 * Implements the device-order interface with methods that ignore their arguments and return true.
 * Every SendDeviceOrder overload and both WriteDBData overloads report success whatever they are
 * given. The only shared state is the static database operator. CommLayerError is never set in
 * this class, so it stays null unless a caller assigns it.
 */
using System.Text;
using ICommLayer;
using Model;
using DBFactory;


namespace IOControlStatus
{
    public class CSendDeviceOrder : ISendDeviceOrder
    {

        private string _commLayerError;
        public string CommLayerError
        {
            get
            {
                return _commLayerError;
            }
            set
            {
                _commLayerError = value;
            }
        }

        
        //测试管理数据库
        static DBOperator dbo = new DBOperator();
   

        public CSendDeviceOrder()
        {
            // The one connection that all instances share is opened on construction even though
            // no method here uses it.
            dbo.Open();
        }

        #region ISendDeviceOrder 成员

        /// <summary>
        /// Coordinates, order code and indices are all ignored; the result is true for any input.
        /// </summary>
        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ)
        {
          

            return true;
        }

        /// <summary>
        /// The overload taking ArrowDeviceIndex succeeds unconditionally in the same way.
        /// </summary>
        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int ArrowDeviceIndex)
        {
           
            return true;
        }

        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ, string DoubleFork)
        {
            return true;
        }

        /// <summary>
        /// TobaccoCode is never read, so null or empty codes also return true.
        /// </summary>
        public bool SendDeviceOrder(int DeviceIndex, string TobaccoCode, bool HaveFirstProjectCode, bool IfSmallTobacco, int Count)
        {
            return true;
        }

        /// <summary>
        /// Neither array is read, so null arrays or arrays of different lengths still return true.
        /// </summary>
        public bool WriteDBData(StringBuilder[] ItemNames, StringBuilder[] ItemValues, int deviceindex)
        {
            return true;
        }

        public bool WriteDBData(string[] ItemNames, string[] ItemValues)
        {
            return true;
        }

        #endregion
    }

}
