/*
 * A placeholder IGetDeviceState for the TCP/IP layer: it opens the shared database object when
 * created but reports no device state, returning null and an empty string.
 */
using System;
using ICommLayer;
using DBFactory;

namespace SocketsTCPIP
{
    public class CGetDeviceState:IGetDeviceState
    {
        private String _commLayerError;
        public String CommLayerError
        {
            get { return _commLayerError; }
            set { _commLayerError = value; }
        }

        private DBOperator dbo = CClientTCPIP.dbo;

        /// <summary>
        /// dbo is the same DBOperator instance as CClientTCPIP.dbo, so every new instance opens
        /// that one shared object.
        /// </summary>
        public CGetDeviceState()//实例化时连接数据库
        {
            dbo.Open();
        }

        public Int32[] GetDeviceState(int DeviceIndex, int TaskIndex)
        {
            try
            {
                // Always returns null here.
                return null ;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string GetStringData(int DeviceIndex, int TaskIndex)
        {
            return "";
        }
    }
}
