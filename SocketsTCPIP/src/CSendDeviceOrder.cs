/*
 * Turns AGV transport orders into small binary frames and sends them to a device over the static
 * CClientTCPIP connection. The ten-argument SendDeviceOrder reads the AGV number and gate data
 * from the database, picks a command code, packs a frame and passes it to SendData. SendData finds
 * the device's remote IP and port in T_Base_Device before calling CClientTCPIP.Send. Two-byte
 * values are written low byte first. Failures return false with CommLayerError set, and several
 * interface members are stubs that return a fixed value.
 */
using System;
using System.Data;
using ICommLayer;
using DBFactory;
using CommonClassLib;

namespace SocketsTCPIP
{
    public class CSendDeviceOrder : ISendDeviceOrder
    {
        string _commLayerError;

        public string CommLayerError
        {
            get { return _commLayerError; }
            set { _commLayerError = value; }
        }

        private DBOperator dbo = CClientTCPIP.dbo;

        /// <summary>
        /// Read once per instance. Only the exact string "1" enables the single-fork command codes.
        /// </summary>
        private string AGVAllowSingleFork = AppSettings.GetValue("AGVAllowSingleFork");//是否允许单叉发送AGV命令

        public CSendDeviceOrder()//实例化时连接数据库
        {
            dbo.Open();
        }

        /// <summary>
        /// Stub: reports success without sending anything.
        /// </summary>
        public Boolean SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ,string DoubleFork)
        {
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TaskIndex"></param>
        /// <param name="Order"></param>
        /// <param name="DeviceIndex"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="StartZ"></param>
        /// <param name="EndX"></param>
        /// <param name="EndY"></param>
        /// <param name="EndZ"></param>
        /// <returns></returns>
        public Boolean SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex,
            int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ)
        {
            // These defaults ('0', '0', 0) stay in place when the gate lookup finds no row, which
            // selects the else-branch codes and address 0.
            char _left = (char)('0');
            char _way = (char)('0');
            int _agvAddress = 0;
            int _agvOrderType = 0;
            // This call runs before the try, so a database error here reaches the caller instead
            // of setting CommLayerError. With no AGV number recorded it returns 65535, which packs
            // as 0xFF 0xFF.
            int _agvNo = GetAGVNoFromMonitor(TaskIndex);
            try
            {
                switch (Order)//AGV运送命令
                {
                    // Order 1 reads the gate from StartX. The odd single-fork codes 28901-28907
                    // apply when the forks are not synced and AGVAllowSingleFork is "1", chosen
                    // first by way and then by left. Otherwise, left picks 28909 or 28911.
                    // Example: unsynced, setting "1", way '1', left '0' gives 28903.
                    case 1://运送至AGV
                        GetDeviceInfoFromAGVGate(StartX, ref _left, ref _way, ref _agvAddress);
                        if ((!Model.CGeneralFunction.DoubleForkIfSync(TaskIndex,DeviceIndex, 6)) && AGVAllowSingleFork=="1")
                        {
                            GetDeviceInfoFromAGVGate(StartX, ref _left, ref _way, ref _agvAddress);
                            if (_way == '1')
                            {
                                if (_left == '1')
                                {
                                    _agvOrderType = 28901;
                                }
                                else
                                {
                                    _agvOrderType = 28903;
                                }
                            }
                            else
                            {
                                if (_left == '1')
                                {
                                    _agvOrderType = 28905;
                                }
                                else
                                {
                                    _agvOrderType = 28907;
                                }
                            }
                        }
                        else
                        {
                            if (_left == '1')
                            {
                                _agvOrderType = 28909;
                            }
                            else
                            {
                                _agvOrderType = 28911;
                            }
                        }
                        break;
                    // Order 2 mirrors order 1 but reads the gate from EndX and uses the even code
                    // one above each order-1 code; for example, 28903 becomes 28904.
                    case 2://运送至货位
                        GetDeviceInfoFromAGVGate(EndX, ref _left, ref _way, ref _agvAddress);
                        if ((!Model.CGeneralFunction.DoubleForkIfSync(TaskIndex, DeviceIndex, 6)) && AGVAllowSingleFork == "1")
                        {
                            GetDeviceInfoFromAGVGate(EndX, ref _left, ref _way, ref _agvAddress);
                            if (_way == '1')
                            {
                                if (_left == '1')
                                {
                                    _agvOrderType = 28902;
                                }
                                else
                                {
                                    _agvOrderType = 28904;
                                }
                            }
                            else
                            {
                                if (_left == '1')
                                {
                                    _agvOrderType = 28906;
                                }
                                else
                                {
                                    _agvOrderType = 28908;
                                }
                            }
                        }
                        else
                        {
                            if (_left == '1')
                            {
                                _agvOrderType = 28910;
                            }
                            else
                            {
                                _agvOrderType = 28912;
                            }
                        }
                        break;
                    case 3://AGV停止命令
                        // The stop frame is six bytes: 'K', 0, the AGV task number low then high,
                        // then 0xFF 0xFF.
                        byte[] _Adata2 = new byte[6];
                        _Adata2[0] = (byte)('K');//发送命令
                        _Adata2[1] = (byte)0;
                        // The monitor task index is replaced by its AGV task number, or by 65535
                        // when none is recorded.
                        TaskIndex = GetAGVTaskFromMonitor(TaskIndex);
                        _Adata2[2] = System.Convert.ToByte(TaskIndex & 0xFF);//低8位命令流水号
                        _Adata2[3] = System.Convert.ToByte(TaskIndex >> 8);//高8位命令编号位
                        _Adata2[4] = System.Convert.ToByte(255);
                        _Adata2[5] = System.Convert.ToByte(255);
                        return SendData(DeviceIndex, _Adata2);
                    case 4://指定货位取货
                        // Pick-up at a given location uses the same ten-byte 'H' layout as the
                        // frame below, but its command-type bytes are 0xFF 0xFF.
                        GetDeviceInfoFromAGVGate(EndX, ref _left, ref _way, ref _agvAddress);
                        byte[] _Adata1 = new byte[10];
                        _Adata1[0] = (byte)('H');//发送命令
                        _Adata1[1] = (byte)0;
                        _Adata1[2] = System.Convert.ToByte(TaskIndex & 0xFF);//低8位命令流水号
                        _Adata1[3] = System.Convert.ToByte(TaskIndex >> 8);//高8位命令编号位
                        //目的地址位
                        _Adata1[4] = System.Convert.ToByte(_agvAddress & 0xFF);
                        _Adata1[5] = System.Convert.ToByte(_agvAddress >> 8);
                        _Adata1[6] = System.Convert.ToByte(255);
                        _Adata1[7] = System.Convert.ToByte(255);
                        //AGV编号
                        _Adata1[8] = System.Convert.ToByte(_agvNo & 0xFF);
                        _Adata1[9] = System.Convert.ToByte(_agvNo >> 8);
                        return SendData(DeviceIndex, _Adata1);
                    // Unknown orders send nothing.
                    default:
                        return false;
                }
                // The frame is 'H', 0, then task index, gate address, command code and AGV number,
                // each as two bytes, low first. Example: code 28903 is 0x70E7, so byte 6 is 0xE7
                // and byte 7 is 0x70. Convert.ToByte throws OverflowException when a high byte
                // exceeds 255 or a value is negative (e.g. TaskIndex 70000 gives 273), and the
                // catch turns that into false.
                byte[] _Adata = new byte[10];
                _Adata[0] = (byte)('H');//发送命令
                _Adata[1] = (byte)0;
                _Adata[2] = System.Convert.ToByte(TaskIndex & 0xFF);//低8位命令流水号
                _Adata[3] = System.Convert.ToByte(TaskIndex >> 8);//高8位命令编号位
                //目的地址位
                _Adata[4] = System.Convert.ToByte(_agvAddress & 0xFF);
                _Adata[5] = System.Convert.ToByte(_agvAddress >> 8);
                //命令类型
                _Adata[6] = System.Convert.ToByte(_agvOrderType & 0xFF);
                _Adata[7] = System.Convert.ToByte(_agvOrderType >> 8);
                //AGV编号
                _Adata[8] = System.Convert.ToByte(_agvNo & 0xFF);
                _Adata[9] = System.Convert.ToByte(_agvNo >> 8);
                
                return SendData(DeviceIndex, _Adata);
            }
            catch (Exception ex)
            {
                _commLayerError = this.ToString() + ":SendDeviceOrder---" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 新增AGV可用电量设备主要用于充电
        /// </summary>
        /// <param name="TaskIndex"></param>
        /// <param name="Order"></param>
        /// <param name="DeviceIndex"></param>
        /// <param name="ArrowDeviceIndex"></param>
        public Boolean SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int ArrowDeviceIndex)
        {
            try
            {
                // This four-byte frame carries the order value itself as the command byte, then 0,
                // then the task index low and high. An order outside 0-255 makes Convert.ToByte
                // throw, which the catch turns into false.
                byte[] _Adata = new byte[4];
                _Adata[0] = System.Convert.ToByte(Order);//发送命令
                _Adata[1] = (byte)0;
                _Adata[2] = System.Convert.ToByte(TaskIndex & 0xFF);//低8位命令流水号
                _Adata[3] = System.Convert.ToByte(TaskIndex >> 8);//高8位命令编号位
                // Unlike SendData, this overload unboxes the port below with a direct (int) cast,
                // so F_RemotePort must come back as a 32-bit integer or an InvalidCastException
                // ends in the catch.
                DataSet _DeviceClass = dbo.ExceSQL("SELECT  F_DeviceIndex,F_DeviceKindIndex, F_LocalIP,  F_LocalPort, F_RemoteIP,  F_RemotePort  FROM T_Base_Device where F_DeviceIndex=" + DeviceIndex.ToString());
                DataView _ViewDeviceClass = _DeviceClass.Tables[0].DefaultView;
                if (_DeviceClass.Tables[0].DefaultView.Count == 0)
                {
                    return false;
                }
                // This overload returns true only when a device row exists and Send succeeds.
                if (!CClientTCPIP.Send(_ViewDeviceClass[0]["F_RemoteIP"].ToString(), (int)_ViewDeviceClass[0]["F_RemotePort"], _Adata))
                {
                    if (CClientTCPIP.TcpError != null)
                        _commLayerError = CClientTCPIP.TcpError;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _commLayerError = this.ToString() + ":SendDeviceOrder---" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Stub: reports success without sending anything.
        /// </summary>
        public Boolean SendDeviceOrder(int DeviceIndex, String TobaccoCode, Boolean HaveFirstProjectCode, Boolean IfSmallTobacco, Int32 Count)//输出命令项目号
        {
            return true;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="devID"></param>
        /// <param name="_Sdata"></param>
        /// <returns></returns>
        private Boolean SendData(int devID, byte[] _Sdata)
        {

            // Only the device row's remote IP and port are used. Because CClientTCPIP holds one
            // socket, they matter only when it has to connect; an open connection carries the
            // frame whatever devID is.
            DataSet _DeviceClass = dbo.ExceSQL("SELECT  F_DeviceIndex,F_DeviceKindIndex, F_LocalIP,  F_LocalPort, F_RemoteIP,  F_RemotePort  FROM T_Base_Device where F_DeviceIndex=" + devID.ToString());
            DataView _ViewDeviceClass = _DeviceClass.Tables[0].DefaultView;
            if (_DeviceClass.Tables[0].DefaultView.Count == 0)
            {
                return false;
            }
            if (!CClientTCPIP.Send(_ViewDeviceClass[0]["F_RemoteIP"].ToString(), Convert.ToInt32(_ViewDeviceClass[0]["F_RemotePort"]),_Sdata))
            {
                // TcpError is copied so that callers of this class see the socket-level reason.
                if (CClientTCPIP.TcpError != null)
                    _commLayerError = CClientTCPIP.TcpError;
                return false;
            }
            else return true;
        }

        /// <summary>
        /// 更新数据库字段值
        /// </summary>
        /// <param name="ItemNames">要更新的字段名</param>
        /// <param name="ItemValues">字段值</param>
        /// <param name="deviceindex">行索引，有默认值0</param>
        /// <returns>操作是否成功</returns>
        public Boolean WriteDBData(System.Text.StringBuilder[] ItemNames, System.Text.StringBuilder[] ItemValues, Int32 deviceindex)
        {
            // Stub: reports success without writing to the database.
            return true;
        }

        public Boolean WriteDBData(String[] ItemNames, String[] ItemValues)
        {
            // Stub: reports success without writing to the database.
            return true;
        }

        /// <summary>
        /// Looks up the gate's address, left-channel flag and fork flag by its device index. With
        /// no row, the ref arguments keep the caller's values. Each value passes through
        /// Convert.ToChar, so the flags compare as characters such as '1', and the address is
        /// stored as that char's numeric code.
        /// </summary>
        private void GetDeviceInfoFromAGVGate(int agvGateDevice, ref char channelLeft, ref char useAwayFork, ref int AGVAddress)
        {
            DataView _agvGateDevice = null;
            try
            {
                _agvGateDevice = dbo.ExceSQL("SELECT  F_Address,F_IfChannelLeft,F_UseAwayFork " +
                    "FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + agvGateDevice.ToString() + ")").Tables[0].DefaultView;

                if (_agvGateDevice.Count > 0)
                {
                    channelLeft = System.Convert.ToChar(_agvGateDevice[0]["F_IfChannelLeft"]);
                    useAwayFork = System.Convert.ToChar(_agvGateDevice[0]["F_UseAwayFork"]);
                    AGVAddress = System.Convert.ToChar(_agvGateDevice[0]["F_Address"]);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _agvGateDevice = null;
            }
        }
        /// <summary>
        /// 从监控任务里面获取正在使用的AGV命令
        /// </summary>
        /// <param name="taskIndex"></param>
        /// <returns></returns>
        private int GetAGVNoFromMonitor(int taskIndex)
        {
            DataView _task = null;
            try
            {
                // Only rows with a non-null F_AgvNo count. With none, the method returns 65535
                // (ushort.MaxValue) instead of failing.
                _task = dbo.ExceSQL("SELECT F_AgvNo FROM T_Monitor_Task WHERE (F_MonitorIndex = " + taskIndex.ToString() + ") and (F_AgvNo is not null)").Tables[0].DefaultView;
                if (_task.Count > 0)
                {
                    return System.Convert.ToInt32(_task[0][0]);
                }
                return ushort.MaxValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _task = null;
            }
        }
        /// <summary>
        /// Same lookup as GetAGVNoFromMonitor but reading F_AgvTask. The stop order uses it, and
        /// 65535 fills both task bytes when nothing is recorded.
        /// </summary>
        private int GetAGVTaskFromMonitor(int taskIndex)
        {
            DataView _task = null;
            try
            {
                _task = dbo.ExceSQL("SELECT F_AgvTask FROM T_Monitor_Task WHERE (F_MonitorIndex = " + taskIndex.ToString() + ") and (F_AgvTask is not null)").Tables[0].DefaultView;
                if (_task.Count > 0)
                {
                    return System.Convert.ToInt32(_task[0][0]);
                }
                return ushort.MaxValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _task = null;
            }
        }
    }
}
