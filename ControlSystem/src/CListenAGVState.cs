/*
 * Listens on a background thread for messages from the AGV controller and turns them into database
 * updates on monitor and manage tasks. StartListen creates a thread running BeginListen, which
 * loops until EndListen sets the exit flag. Each pass reconnects through ConnectTcpIPServer when
 * needed, reads from CClientTCPIP.ClientSocket into a shared buffer, pairs the bytes into
 * little-endian 16-bit words, logs the raw bytes and hands the words to DisposeReceivedMessage.
 * That method acts on message codes 75, 70 and 71; for code 70 it first sends a code-75 reply to
 * device 1001's remote endpoint. Failures are stored as text in TcpServerError, and most lookup
 * helpers return -1 or 0 when no row matches.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using DBFactory;
using SocketsTCPIP;
using System.Data;
using System.Windows.Forms;

using CommonClassLib;
using Model;

namespace ControlSystem
{
    /// <summary>
    /// All state is static, so the process has one listener, one shared receive buffer and one
    /// connection flag, used by the listener thread and by any caller of the public members.
    /// </summary>
    public static class CListenAGVState
    {
        /// <summary>
        /// Set by StartListen. EndListen sets it back to null, so a later StartListen builds a
        /// fresh thread instead of trying to restart a finished one.
        /// </summary>
        private static Thread mythread;

        /// <summary>
        /// Created and bound only while null, so the local endpoint read on the first successful
        /// configuration lookup stays in use across reconnects. Received data comes from
        /// CClientTCPIP.ClientSocket, not from this socket.
        /// </summary>
        private static Socket Localsocket = null;
        //存贮AGV的激活状态信息
        static ushort[] AgvActive = new ushort[4];

        /// <summary>
        /// Holds only the most recent error text, prefixed with the method that caught it. It is
        /// overwritten by each new error and is not cleared when a later step succeeds.
        /// </summary>
        private static string _tcpServerError = "";

        //通讯成功标志
        private static string _receiveOK = null;

        public static string TcpServerError
        {
            get { return CListenAGVState._tcpServerError; }
            set { CListenAGVState._tcpServerError = value; }
        }

        public static string ReceiveOK
        {
            get { return _receiveOK; }
            set { _receiveOK = value; }
        }

        //线程是否安全退出,false表示不退出，true表示退出
        private static bool exitThread = false;

        /// <summary>
        /// Set true only by ConnectTcpIPServer. It is cleared when a read returns nothing, when the
        /// client socket is found disconnected, or when a socket error occurs; while it is false,
        /// each loop pass tries to reconnect first.
        /// </summary>
        private static bool ConnectedServer = false;

        /// <summary>
        /// One buffer reused for every read. Each read is copied into an array of exactly the
        /// received length before decoding, so bytes left over from an earlier, longer read are
        /// never processed.
        /// </summary>
        private static byte[] _GetData = new byte[8192];


        public static DBOperator dbo = new DBOperator();
        /// <summary>
        /// Second connection, built from the ManConnString and ManDBFactory settings. It is used
        /// only for the IO_CONTROL updates in the code-71 branch; all other queries go through dbo.
        /// </summary>
        private static DBOperator dboM = new DBOperator("ManConnString", "ManDBFactory");

        /// <summary>
        /// cc sends the paired monitor task when a code-70 completion is not synchronised. cgs
        /// reports ActionComplete for device 1001.
        /// </summary>
        private static CControl cc = new CControl();
        private static CGetState cgs = new CGetState();

        /// <summary>
        /// Listener loop body. The exit flag is checked only at the top of each pass, so a pass
        /// that is blocked in Receive ends only when data arrives or the client socket is closed,
        /// as EndListen does.
        /// </summary>
        private static void BeginListen()
        {
            while (!exitThread)
            {
                try
                {
                    int ReceivedByteCount = 0;
                    //连接上位机服务器
                    if (!ConnectedServer)
                    {
                        // ConnectTcpIPServer has already stored its own error text. The loop waits
                        // 200 ms and tries again on the next pass without reading.
                        if (!ConnectTcpIPServer())
                        {
                            Thread.Sleep(200);
                            continue;
                        }
                    }

                    // Sets the locally bound socket to listen with a backlog of one. The data
                    // itself is read from the client socket below.
                    Localsocket.Listen(1);

                    try
                    {
                        if (CClientTCPIP.ClientSocket.Connected)
                        {
                            // Blocks until bytes arrive. A single read can hold several messages
                            // back to back; DisposeReceivedMessage scans them in order.
                            ReceivedByteCount = CClientTCPIP.ClientSocket.Receive(_GetData);
                        }
                        else
                        {
                            // The count stays 0 here, so the zero-count branch below waits 200 ms.
                            // Clearing IfInit makes ConnectTcpIPServer initialise the client again
                            // on the next pass.
                            CClientTCPIP.IfInit = false;
                            ConnectedServer = false;

                        }


                        // A zero-byte Receive means the peer closed the connection, and the
                        // disconnected case above also arrives here with 0. Both clear IfInit and
                        // ConnectedServer, so the next pass re-initialises the connection.
                        if (ReceivedByteCount == 0)
                        {
                            CClientTCPIP.IfInit = false;
                            ConnectedServer = false;
                            Thread.Sleep(200);
                            continue;
                        }
                    }
                    catch (SocketException se)
                    {
                        _tcpServerError =  "CListenAGVState.BeginListen:" + se.Message;
                        CClientTCPIP.IfInit = false;
                        ConnectedServer = false;
                        Thread.Sleep(200);
                        continue;
                    }
                    // For example, a read of 6 bytes gives a 6-byte msg, which decodes to 3 words.
                    byte[] msg = new byte[(int)ReceivedByteCount];
                    Array.Copy(_GetData, 0, msg, 0, ReceivedByteCount);
                    ushort[] RmsgArray = ConvertByteToUInt16(msg);
                  
                   
                    // The raw bytes are logged before decoding, so the log also keeps an odd
                    // trailing byte that the conversion drops.
                    CCarryConvert.WriteDarkCasket("ReceiveAGV", "SocketsTCPIP.CConnectTCPIP", "Receive", "1000", msg);
                    DisposeReceivedMessage(RmsgArray);
                    msg = null;
                }
                catch (SocketException se)
                {
                    // Catches socket errors from the connect and Listen steps, which lie outside
                    // the inner try. ConnectedServer is cleared here, but IfInit is left as it is.
                    ConnectedServer = false;
                    _tcpServerError =  "CListenAGVState.BeginListen:" + se.Message;
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Pairs bytes into words, low byte first. An odd final byte is ignored. For example, bytes
        /// 75,0,16,39,3 are 5 bytes; the last one is dropped, giving the words 75 and 39*256+16 =
        /// 10000.
        /// </summary>
        private static ushort[] ConvertByteToUInt16(byte[] srcData)
        {
            byte[] SrcMesgByte = null;

            //如果是单数
            if (srcData.Length % 2 == 1)
            {
                SrcMesgByte = new byte[srcData.Length - 1];
                Array.Copy(srcData, 0, SrcMesgByte, 0, srcData.Length - 1);
            }
            else
            {
                SrcMesgByte = new byte[srcData.Length];
                Array.Copy(srcData, 0, SrcMesgByte, 0, srcData.Length);
            }
            ushort[] RucvMesgArray = new ushort[SrcMesgByte.Length / 2];

            int BytesArrayIndex = 0;
            for (int RucvMesgArrayIndex = 0; RucvMesgArrayIndex < RucvMesgArray.Length; RucvMesgArrayIndex++)
            {
                // The second byte of each pair is shifted into the high half, which makes this a
                // little-endian decode.
                RucvMesgArray[RucvMesgArrayIndex] = (ushort)(
                    (SrcMesgByte[BytesArrayIndex + 1] << 8) + SrcMesgByte[BytesArrayIndex]);
                BytesArrayIndex = BytesArrayIndex + 2;

            }

            return RucvMesgArray;

        }

        /// <summary>
        /// Acts on each recognised code in the word array. Database failures inside a case are
        /// recorded and do not stop the scan; an exception outside those inner tries ends
        /// processing of the rest of this buffer.
        /// </summary>
        private static void DisposeReceivedMessage(ushort[] message)
        {
            ushort[] ucvdataForCash = null;
            try
            {
                // The buffer may hold several messages back to back. Each recognised code consumes
                // three words: two are skipped in the case and the loop increment adds one more, so
                // the scan resumes three words after the code. A word that matches no case is
                // skipped one at a time.
                for (int i = 0; i < message.Length; i++)
                {
                    //收到任务开始（1000）到AGV消息队列中的消息
                    switch (message[i])
                    {
                        
                        //任务进入消息队列的消息：【TaskNo】
                        case 75:
                            //当任务进入消息队列的信息正好达到字符串标准长度时处理，否则不处理

                            if (message.Length >= 3 && message.Length > (i + 2))
                            {
                                // Reached only when words i+1 and i+2 exist. A code too close to
                                // the end of the buffer is neither handled nor skipped past, so
                                // the scan just moves on one word.
                                try
                                {
                                    // Word i+1 is the monitor task number; its row is set to
                                    // status 2.
                                    dbo.ExecuteSql("UPDATE T_Monitor_Task SET F_Status=2  WHERE F_MonitorIndex = " + message[i + 1] + "");
                                    #region  异步处理
                                    // When DoubleForkIfSync is true for this task on device 1001,
                                    // kind 6, the monitor index that GetDoubleForkMonitorInfo
                                    // returns first gets the same status update.
                                    if (CGeneralFunction.DoubleForkIfSync(message[i + 1], 1001, 6))
                                    {
                                        string[] MonData = CGeneralFunction.GetDoubleForkMonitorInfo(message[i + 1], 1001);
                                        if (MonData != null)
                                        {
                                            dbo.ExecuteSql("UPDATE T_Monitor_Task SET F_Status=2  WHERE F_MonitorIndex = " + Convert.ToInt32(MonData[0]) + "");
                                        }
                                    }

                                    #endregion
                                   
                                }
                                catch (Exception e)
                                {
                                    // The failure is recorded, but the three words are still
                                    // logged and skipped below.
                                    _tcpServerError =  "CListenAGVState.DisposeReceivedMessage:" + "任务进入消息队列，" + e.Message;
                                }

                                // Logs the code and the two words after it as one message.
                                ucvdataForCash = new ushort[3];
                                Array.Copy(message, i, ucvdataForCash, 0, 3);
                                CCarryConvert.WriteDarkCasket("ReceiveAGV", "SocketsTCPIP.CConnectTCPIP", "Receive", "AGV任务进入消息队列", ucvdataForCash);

                                // Together with the loop increment this advances three words,
                                // so the word right after a three-word message is examined as
                                // the next message code.
                                i = i + 2;
                            }
                            break;
                        //AGV任务完成消息：【70,TaskNo,AGVIndex】
                        case 70:
                            // Same bounds rule as the code-75 branch; word i+1 is the task number
                            // and word i+2 is the AGV number.
                            if (message.Length >= 3 && message.Length > (i + 2))
                            {
                                try
                                {
                                    //先建立一个产生锁定数据给监控模块
                                    int ManageIndex = GetManageTaskIndexfromMonitor(message[i + 1]);
                                    // Both lookups read the monitor row and return -1 when no row
                                    // exists for the task.
                                    int manageKindIndex = GetManageTaskKindIndexFromMonitor(message[i + 1]);
                                    // Pair information is read before any update, so the
                                    // synchronisation check sees the task as it was when the
                                    // message arrived.
                                    string[] MonData = CGeneralFunction.GetDoubleForkMonitorInfo(message[i + 1], 1001);
                                    bool SyncTask = CGeneralFunction.DoubleForkIfSync(message[i + 1], 1001, 6);
                                    // The reply goes to the remote IP and port of device 1001. If
                                    // that row is missing, nothing is sent and nothing is
                                    // completed, though the message is still logged and skipped.
                                    DataView dv = dbo.ExceSQL("SELECT  F_DeviceIndex,F_DeviceKindIndex, F_LocalIP,  F_LocalPort, F_RemoteIP,  F_RemotePort  FROM T_Base_Device where F_DeviceIndex=1001").Tables[0].DefaultView;
                                    if (dv.Count > 0)
                                    {
                                        // Reply layout: code 75, priority 0, task number low byte
                                        // then high byte, then two 0xff bytes. For example, task
                                        // 300 gives bytes 75,0,44,1,255,255, because 300 & 0xff =
                                        // 44 and 300 >> 8 = 1.
                                        byte[] msg = new byte[6];
                                        msg[0] = 75;
                                        msg[1] = 0;//消息优先级，0最小
                                        msg[2] = Convert.ToByte(message[i + 1] & 0xff);
                                        msg[3] = Convert.ToByte((message[i + 1] >> 8));
                                        msg[4] = Convert.ToByte(0xff);//DeviceIndex低位,0xff
                                        msg[5] = Convert.ToByte(0xff);//DeviceIndex高位 0xff
                                        // The database updates and the completion run only when
                                        // the send reports success.
                                        if (SocketsTCPIP.CClientTCPIP.Send(dv[0]["F_RemoteIP"].ToString(), Convert.ToInt32(dv[0]["F_RemotePort"]), msg))
                                        {
                                            // The device numbered by word i+2 gets the task number
                                            // as its F_LockedState.
                                            dbo.ExceSQL("update T_Base_device set F_LockedState=" + message[i + 1] + " where   F_DeviceIndex=" + message[i + 2] + "");
                                            // Assigns the AGV number only to device-1001 rows of
                                            // the same manage task that have no AGV yet, so an AGV
                                            // number already in place is kept.
                                            dbo.ExecuteSql("UPDATE T_Monitor_Task SET F_AgvNo=" + message[i + 2] + "  WHERE F_ManageTaskIndex=" + ManageIndex + " and F_ManageTaskKindIndex=" + manageKindIndex + " and F_DeviceIndex=1001 and (F_AgvNo is null) ");
                                            // Completes this task's action on device 1001 with
                                            // flag 0.
                                            cgs.ActionComplete(1001, message[i + 1], 0);
                                            
                                            // ManageIndex and manageKindIndex are reused for the
                                            // paired task. Its rows get the AGV number without the
                                            // null filter. A synchronised pair is completed with
                                            // flag 1; otherwise the paired task is sent on through
                                            // cc.
                                            if (MonData != null)
                                            {
                                                ManageIndex = GetManageTaskIndexfromMonitor(Convert.ToInt32(MonData[0]));
                                                manageKindIndex = GetManageTaskKindIndexFromMonitor(Convert.ToInt32(MonData[0]));
                                                dbo.ExecuteSql("UPDATE T_Monitor_Task SET F_AgvNo=" + message[i + 2] + "  WHERE F_ManageTaskIndex=" + ManageIndex + " and F_ManageTaskKindIndex=" + manageKindIndex + " and F_DeviceIndex=1001");
                                                if (SyncTask)
                                                {
                                                    cgs.ActionComplete(1001, Convert.ToInt32(MonData[0]), 1);
                                                }
                                                else
                                                {
                                                    cc.SendMonitorTask(Convert.ToInt32(MonData[0]));
                                                }
                                               

                                            }

                                        }
                                        else
                                        {
                                            // Records which task's reply failed to send. The
                                            // database updates are skipped for this message.
                                            _tcpServerError = "向AGV反馈任务：" + message[i + 1] + "的应答时，发送失败！";
                                        }


                                    }
                                    // This log is inside the try, so an exception in the steps
                                    // above skips it, although the three words are still skipped.
                                    ucvdataForCash = new ushort[3];
                                    Array.Copy(message, i, ucvdataForCash, 0, 3);
                                    CCarryConvert.WriteDarkCasket("ReceiveAGV", "SocketsTCPIP.CConnectTCPIP", "Receive", "AGV完成任务", ucvdataForCash);
                                }
                                catch (Exception e)
                                {
                                    _tcpServerError =  "CListenAGVState.DisposeReceivedMessage:" + "AGV完成任务," + e.Message;
                                }

                                // Advances past this message whether or not the processing above
                                // succeeded.
                                i = i + 2;
                            }
                            break;
                        //收到AGV控制台开始分配AGV车号的消息：【71,TaskNo,AGVIndex】
                        case 71:
                            //当AGV消息队列中的信息正好达到字符串标准长度时处理，否则不处理
                            if (message.Length >= 3 && message.Length > (i + 2))
                            {
                                try
                                {
                                    // The IO_CONTROL update in the manage database applies only
                                    // when the monitor task belongs to manage task kind 1. A
                                    // missing monitor row gives kind -1, which skips the update.
                                    int ManageIndex = GetManageTaskIndexfromMonitor(message[i + 1]);
                                    int manageKindIndex = GetManageTaskKindIndexFromMonitor(message[i + 1]);
                                    if (manageKindIndex == 1)
                                    {

                                        dboM.ExecuteSql("update IO_CONTROL set CONTROL_STATUS=11 where CONTROL_ID=" + ManageIndex + "");

                                    }
                                    // The paired task, if any, gets the same kind-1 check and the
                                    // same IO_CONTROL status update.
                                    string[] MonData = CGeneralFunction.GetDoubleForkMonitorInfo(message[i + 1], 1001);
                                    if (MonData != null)
                                    {
                                        ManageIndex = GetManageTaskIndexfromMonitor(Convert.ToInt32(MonData[0]));
                                        manageKindIndex = GetManageTaskKindIndexFromMonitor(Convert.ToInt32(MonData[0]));
                                        if (manageKindIndex == 1)
                                        {

                                            dboM.ExecuteSql("update IO_CONTROL set CONTROL_STATUS=11 where CONTROL_ID=" + ManageIndex + "");

                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    _tcpServerError =  "CListenAGVState.DisposeReceivedMessage:" + "AGV控制台开始分配AGV车号," + e.Message;
                                }

                                // The log sits outside the try, so this message is logged even
                                // when a database step failed.
                                ucvdataForCash = new ushort[3];
                                Array.Copy(message, i, ucvdataForCash, 0, 3);
                                CCarryConvert.WriteDarkCasket("ReceiveAGV", "SocketsTCPIP.CConnectTCPIP", "Receive", "AGV控制台开始分配AGV车号", ucvdataForCash);
                                i = i + 2;

                            }

                            break;

                        

                    }
                }
            }
            catch (Exception e)
            {
                // Processing of the remaining words in this buffer stops here. Messages already
                // handled keep their database changes.
                _tcpServerError = "CConnectTCPIP.DisposeReceiveMessage:" + e.Message;
            }
            finally
            {
                ucvdataForCash = null;
            }
        }


        /// <summary>
        /// Returns F_Sequence for the gate device, or -1 when GetSingle returns null for no match.
        /// </summary>
        public static int GetAgvSquence(int agvGate)
        {
            object obj;
            obj = dbo.GetSingle("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + agvGate + ")");
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            return -1;

        }

        /// <summary>
        /// A stored "-" maps to 0; any other value is parsed as an integer.
        /// </summary>
        public static int GetUseAwayFork(int taskno)
        {
            object obj;
            obj = dbo.GetSingle("SELECT F_UseAwayFork FROM T_Monitor_Task WHERE (F_MonitorIndex = " + taskno + ")");
            string kk = obj.ToString();
            if (kk == "-") return 0;
            return Convert.ToInt32(kk);

        }

        /// <summary>
        /// Returns -1 both when no manage task row matches and when FCONTROLTASKTYPE is NULL, so
        /// callers cannot tell these two cases apart. Query errors are rethrown to the caller.
        /// </summary>
        public static int GetFCONTROLTASKTYPEFromManageTask(int taskKindIndex, int Managefid)
        {
            DataView dv = null;
            try
            {
                dv = dbo.ExceSQL("SELECT FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ")").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["FCONTROLTASKTYPE"] == System.DBNull.Value)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(dv[0]["FCONTROLTASKTYPE"]);
                    }

                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }
        }


        /// <summary>
        /// Reads the local and remote endpoints from the row for device 1001 with kind 6 and
        /// returns false when that row is missing. It binds the local socket on first use and
        /// initialises the client connection only when CClientTCPIP.IfInit is false.
        /// </summary>
        public static bool ConnectTcpIPServer()
        {
            string ServerIP;
            int ServerPort;

            string LocalIP;
            int LocalPort;

            DataView dv = null;
            IPAddress IPAD;
            IPEndPoint localEP;
             

            try
            {
                dv = dbo.ExceSQL("SELECT  F_DeviceIndex,F_DeviceKindIndex, F_LocalIP,  F_LocalPort, F_RemoteIP,  F_RemotePort  FROM T_Base_Device where F_DeviceIndex=1001 and F_DeviceKindIndex=6").Tables[0].DefaultView;
                if (dv.Count == 0) return false;
                ServerIP = dv[0]["F_RemoteIP"].ToString();
                LocalIP = dv[0]["F_LocalIP"].ToString();
                ServerPort = Convert.ToInt32(dv[0]["F_RemotePort"]);//1001 (AGV连接接口)
                LocalPort = Convert.ToInt32(dv[0]["F_LocalPort"]); //本地2001
                // IPAddress.Parse throws on a malformed local IP. The catch below turns that into
                // a false result with the error text stored.
                IPAD = IPAddress.Parse(LocalIP);
                localEP = new IPEndPoint(IPAD, LocalPort);

                if(Localsocket == null)
                {
                Localsocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                Localsocket.Bind( localEP);
                }

                // Short-circuit evaluation: InitClientTCPIP is called only when IfInit is false.
                // An already initialised client counts as connected without a new attempt.
                if (!(CClientTCPIP.IfInit) && !(CClientTCPIP.InitClientTCPIP(ServerIP, ServerPort)))
                {
                    // The text comes from CClientTCPIP's own error property, so it carries no
                    // method prefix.
                    _tcpServerError = CClientTCPIP.TcpError;
                    return false;
                }
                ConnectedServer = true;
                return ConnectedServer;

            }
            catch (Exception e)
            {

                _tcpServerError = "CConnectTCPIP.ConnectTcpIPServer:" + e.Message;
                return false;
            }
            finally
            {
                dv = null;
                IPAD = null;
                localEP = null;
                ServerIP = null;

                LocalIP = null;
            }

        }

        /// <summary>
        /// 停止侦听
        /// </summary>
        public static void EndListen()
        {
            // The flag is set first so the loop cannot begin another pass. Closing the client
            // socket ends a Receive that is blocked, and the thread is then aborted.
            exitThread = true;
            if (CClientTCPIP.ClientSocket != null)
            {
                CClientTCPIP.ClientSocket.Close();
            }
            if (mythread != null)
            {
                mythread.Abort();
                // Clearing the reference lets a later StartListen create a new thread.
                mythread = null;
            }
        }

        /// <summary>
        /// 开始侦听
        /// </summary>
        public static void StartListen()
        {
            // Clears the exit flag so that a restarted loop runs. A thread object is created only
            // when none exists.
            exitThread = false;
            if (mythread == null)
            {
                mythread = new Thread(new ThreadStart(BeginListen));
                // As a background thread, the listener does not keep the process alive on
                // shutdown.
                mythread.IsBackground = true;
            }
            // IsBackground adds the Background flag to the state, so Unstarted is tested as a flag.
            if ((mythread.ThreadState & ThreadState.Unstarted) != 0)
            {
                // Started only while unstarted, so calling StartListen again while the thread is
                // running changes only the exit flag.
                mythread.Start();
            }

        }



        /// <summary>
        /// 根据设备索引得到设备种类
        /// </summary>
        /// <param name="devIdx"></param>
        /// <returns></returns>
        public static int GetDeviceKindIdx(int devIdx)
        {
            try
            {
                string M_SQL = "SELECT F_DeviceIndex, F_DeviceKindIndex FROM T_Base_Device WHERE F_DeviceIndex=" + devIdx;
                DataSet ds = dbo.ExceSQL(M_SQL);
                DataView dv = ds.Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    // Returns the kind of the first matching device row, or 0 when the device
                    // index is unknown. Query errors are rethrown.
                    return Convert.ToInt32(dv[0]["F_DeviceKindIndex"]);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// 根据监控任务计划号码得到任务计划类型的索引号
        /// </summary>
        /// <param name="monitorIdx"></param>
        /// <returns></returns>
        public static int GetManageTaskIndexfromMonitor(int monitorIdx)
        {
            DataView dv = null;
            try
            {
                // Used by the code-70 and code-71 branches. Returns -1 when the monitor task has
                // no row.
                dv = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }

        }


        public static int GetManageTaskKindIndexFromMonitor(int monitorIdx)
        {
            DataView dv = null;

            try
            {
                // Returns -1 when the row is missing. In the code-71 branch, that -1 never equals
                // 1, so no IO_CONTROL update follows.
                dv = dbo.ExceSQL("SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }
        }


        /// <summary>
        /// 根据监控任务索引得到运载台指令类型的索引号
        /// </summary>
        /// <param name="MonitorIndex"></param>
        /// <returns></returns>
        public static int GetDeviceOrderFromMonitor(int MonitorIndex)
        {
            DataView dv = null;

            try
            {
                // Rows whose command index is NULL are filtered out in SQL, so a NULL command and
                // a missing task both give -1.
                string M_Sql = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex + "";
                dv = dbo.ExceSQL(M_Sql).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }
        }

        public static int GetExceptionNOFromManageTask(int FID, int ManTaskKind)
        {
            DataTable dt = null;
            try
            {

                // Returns -1 when no manage task matches or when FExceptionNO is NULL.
                string M_SQL = "SELECT FID, F_ManageTaskKindIndex, FExceptionNO " +
                    "FROM T_Manage_Task " +
                    "WHERE (FID = " + FID + ") " +
                    "AND (F_ManageTaskKindIndex = " + ManTaskKind + ") ";
                dt = dbo.ExceSQL(M_SQL).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["FExceptionNO"] == System.DBNull.Value)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(dt.Rows[0]["FExceptionNO"]);
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dt = null;
            }
        }






        /// <summary>
        /// 根据AGV激活状态得到该AGV激活时所在设备索引，如果激活位置为0，则激活时所在位置为AGV任务准备区。
        /// </summary>
        /// <param name="AgvActive"></param>
        /// <returns></returns>
        private static int GetDeviceIndexFromAgvActive(int AgvActive)
        {
            DataView dv = null;
            try
            {
                // Several gates may share an F_Active value; only the first row returned is used.
                dv = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex,F_Active, F_Address FROM T_Base_AGV_Gate WHERE (F_Active = " + AgvActive + ") ").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_AGVGateDeviceIndex"]);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }
        }


        /// <summary>
        /// 根据AGV位置编码得到该AGV所在设备索引，如果AGV此时所在位置不是闸口位置，则结果为0；
        /// </summary>
        /// <param name="AgvAddress"></param>
        /// <returns></returns>
        private static int GetDeviceIndexFromAgvAddress(int AgvAddress)
        {
            DataView dv = null;
            try
            {
                // Takes the first gate row whose F_Address matches. An address with no gate row
                // gives 0.
                dv = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex,F_Active, F_Address FROM T_Base_AGV_Gate WHERE (F_Address = " + Convert.ToInt32(AgvAddress) + ") ").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_AGVGateDeviceIndex"]);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
            }
        }
      
    }
}
