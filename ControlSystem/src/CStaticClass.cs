/*
 * Holds the control program's process-wide settings and flags as static members, and reads device
 * signals out of one shared snapshot of PLC data. GetAllReturns must run first: it asks the
 * communication layer for the whole data block of the kind-28 device held in devinfo28 and stores
 * it in AllReturns. The GetDevicePhotoelectric overloads, GetDeviceState and GetStringData then
 * find a device's bytes in that array by subtracting devinfo28's Dbw2Address from the device's own
 * address. They return -1 or null when devinfo28 is not kind 28, when the snapshot is missing, or
 * when the address falls outside it. GetDeviceState also writes reply codes back to kind-22
 * devices, checks their tasks in T_Monitor_Task, and records changed states through CGetInfo and
 * the WriteDarkCasket log, using IsEquals to detect changes; errors are shown on the monitor
 * form's status panel.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using DBFactory;
using ICommLayer;
using CommLayerFactory;
using CommonClassLib;
using Model;
using System.IO.Ports;
namespace ControlSystem
{
    /// <summary>
    /// Every member is static, so settings, flags and the signal snapshot are shared by the whole
    /// process. Static field initializers run in the order they are written, which matters for dboM
    /// and _manDBFactory below.
    /// </summary>
    public static class CStaticClass
    {
        #region 变量声明与属性定义
        #region 属性变量

        private static String _userID;//用户ID
        public static String UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        public static int[] TestLane = new int[3];//测试线，-1:开线，1关线 

        public static string[] TestLaneCell = new string[3];//测试线空闲储位,为-1时不放行   
        
        //私有属性，是否停止测试线
        public static bool StopTestLane = false;

        public static bool TestOut = true;
        public static bool TestIn = true;//测试任务不放行指令用
        public static string CameraIP = "1";
        public static string CameraUsername = "1";
        public static string CameraPassword = "1";
        public static bool IfRemind = false;

        /// <summary>
        /// Forty-eight slots that start at zero and are shared by every caller; valid indices are 0
        /// through 47.
        /// </summary>
        public static int[] testWorkstation = new int[48];
        public static bool TestTemp = false;


        #region 与离经磁台相连的光电参数
        /// <summary>
        /// Kept as the text "0" or "1" and starts as "1".
        /// </summary>
        private static string _movedDeviceAheadTrigger = "1";
        public static string MovedDeviceAheadTrigger
        {
            get { return _movedDeviceAheadTrigger; }
            set
            {
                // Anything other than exactly "0" or "1" is replaced by "1" instead of being
                // rejected, including null, empty text or " 1" with a space. The property
                // therefore never holds another value.
                if (value == "0" || value == "1")
                {
                    _movedDeviceAheadTrigger = value;
                }
                else
                {
                    _movedDeviceAheadTrigger = "1";
                }
            }
        }

        private static string _outDetectArrowIdleGoods = "1";
        public static string OutDetectArrowIdleGoods
        {
            get { return _outDetectArrowIdleGoods; }
            set
            {
                // Same rule as MovedDeviceAheadTrigger: only "0" or "1" is kept, and any other
                // value, null included, becomes the default "1".
                if (value == "0" || value == "1")
                {
                    _outDetectArrowIdleGoods = value;
                }
                else
                {
                    _outDetectArrowIdleGoods = "1";
                }
            }
        }
        #endregion
        #region 设备错误后是否自动修改路径


        private static string _deviceErrorAutoModifyRoutePath = "0";
        /// <summary>
        /// 设备错误后是否自动修改路径。要求系统,0:自动查找其它条码；1:不自动查找其它条码。
        /// </summary>
        public static string DeviceErrorAutoModifyRoutePath
        {
            get { return _deviceErrorAutoModifyRoutePath; }
            set
            {
                // The fallback here is "0", unlike the two sensor properties above, whose fallback
                // is "1". An invalid value therefore resets the property to "0" rather than
                // keeping the previous setting.
                if (value == "0" || value == "1")
                {
                    _deviceErrorAutoModifyRoutePath = value;
                }
                else
                {
                    _deviceErrorAutoModifyRoutePath = "0";
                }

            }
        }
        #endregion
        #region 双叉正常结束放行后允许等待时间
        private static string _doubleForkWaitTime = "120";
        /// <summary>
        /// 双叉正常结束的那个工位放行后等待另外一个工位开始执行的时间
        /// </summary>
        public static string DoubleForkWaitTime
        {
            get { return _doubleForkWaitTime; }
            set
            {
                // Information.IsNumeric decides what is kept, but the value stays text, so a
                // caller must still convert it to a number. A rejected value resets the property
                // to "120" rather than keeping the previous one.
                if ((Information.IsNumeric((object)value)))
                {
                    _doubleForkWaitTime = value;
                }
                else
                {
                    _doubleForkWaitTime = "120";
                }
            }
        }
        #endregion
        #region AGV 是否允许单作业

        private static string _agvAllowSingleFork = "0";
        /// <summary>
        /// AGV是否允许单叉作业，取值0或1。
        /// </summary>
        public static string AGVAllowSingleFork
        {
            get { return _agvAllowSingleFork; }
            set
            {
                // Only "0" or "1" is kept; any other input, null included, sets "0".
                if (value == "0" || value == "1")
                {
                    _agvAllowSingleFork = value;
                }
                else
                {
                    _agvAllowSingleFork = "0";
                }
            }
        }
        #endregion


        /// <summary>
        /// 管理库
        /// </summary>
        public static DBOperator dboM = new DBOperator("ManConnString", "ManDBFactory");


        #region 手动指令、管理指令部分
        /// <summary>
        /// One StringBuilder shared by every caller. The setter can swap in a new instance, and
        /// code that cached the old reference keeps appending to the old builder.
        /// </summary>
        private static StringBuilder manZWhere = new StringBuilder();//手动指令和管理指令组SQL条件部分
        public static StringBuilder ManZWhere
        {
            get { return manZWhere; }
            set { manZWhere = value; }
        }
        /// <summary>
        /// Read from dboM.GetValue while the type initializes. dboM is declared earlier, so it is
        /// already constructed; moving this field above dboM would make the call run on a null
        /// reference. The value read here does not pass through the setter's check.
        /// </summary>
        private static string _manDBFactory = dboM.GetValue("ManDBFactory");
        /// <summary>
        /// 管理指令数据库工厂
        /// </summary>
        public static string ManDBFactory
        {
            get { return _manDBFactory; }
            set
            {
                // Accepts only the three factory names spelled exactly as shown. Any other value,
                // null included, switches to SQLServerDBFactory.
                if (value == "SQLServerDBFactory" || value == "OracleDBFactory" || value == "OleDBFactory")
                {
                    _manDBFactory = value;
                }
                else
                {
                    _manDBFactory = "SQLServerDBFactory";
                }
            }
        }
        /// <summary>
        /// A condition fragment with a space on each side, so it can be joined between other SQL
        /// text without running words together. The setter stores any string exactly as given.
        /// </summary>
        private static string _manstatus = " F_Status<>-1 ";
        /// <summary>
        /// 查询管理状态组件
        /// </summary>
        public static string Manstatus
        {
            get { return _manstatus; }
            set { _manstatus = value; }
        }
        /// <summary>
        /// Same form and default as Manstatus, but kept in its own field so the two queries can be
        /// filtered independently.
        /// </summary>
        private static string _monstatus = " F_Status<>-1 ";
        /// <summary>
        /// 查询监控状态组件
        /// </summary>
        public static string Monstatus
        {
            get { return _monstatus; }
            set { _monstatus = value; }
        }
        private static bool _realRefresh = true;
        /// <summary>
        /// 实时统计，是或否
        /// </summary>
        public static bool RealRefresh
        {
            get { return _realRefresh; }
            set { _realRefresh = value; }
        }

        private static string _routeSearchMode = "0";
        /// <summary>
        /// 任务执行是否自动查找替代路径，参数为0代表设备异常时自动查找替代路径，参数为1代表设备异常时不自动查找替代路径
        /// </summary>
        public static string RouteSearchMode
        {
            get { return _routeSearchMode; }
            set
            {
                // Values other than "0" or "1" fall back to "0". Per the summary above, "0" is the
                // mode that looks for alternate routes when a device fails.
                if (value == "0" || value == "1")
                {
                    _routeSearchMode = value;
                }
                else
                {
                    _routeSearchMode = "0";
                }
            }

        }
        /// <summary>
        /// 自动指令 线程  为真的话代表正在生成指令
        /// </summary>
        private static bool _autoOrder = false;

        /// <summary>
        /// A plain wrapper over _autoOrder with no extra logic; HandOrder and TempOrder below
        /// follow the same pattern.
        /// </summary>
        public static bool AutoOrder
        {
            get { return CStaticClass._autoOrder; }
            set { CStaticClass._autoOrder = value; }
        }

        /// <summary>
        /// 管理指令  手动指令  为真代表正在下达指令
        /// </summary>
        private static bool _handOrder = false;

        public static bool HandOrder
        {
            get { return CStaticClass._handOrder; }
            set { CStaticClass._handOrder = value; }
        }
        /// <summary>
        /// 临时指令   为真代表正在下达指令
        /// </summary>
        private static bool _tempOrder = false;
        public static bool TempOrder
        {
            get { return CStaticClass._tempOrder; }
            set { CStaticClass._tempOrder = value; }
        }
        #endregion


        #endregion


        public static DBOperator dbo = new DBOperator();//系统库
        public static DBOperator dbo1 = new DBOperator();//光电界面开关显示数据,与正常的dbo数据库做区分。。。
        /// <summary>
        /// Captured once, when the class is first initialized; it changes only when some code
        /// assigns it.
        /// </summary>
        public static DateTime routetime = DateTime.Now;




        /// <summary>
        /// 主界面指针
        /// </summary>
        public static Form FormMonitor = null;
        /// <summary>
        /// 消息索引
        /// </summary>
        private static int _MessageIndex;

        public static int MessageIndex
        {
            get { return CStaticClass._MessageIndex; }
            set 
            {
                // Values above 240 wrap to 1. Setting 241 stores 1, while 240 is stored as is;
                // zero and negative values are stored unchanged.
                if (value > 240)
                {
                    value = 1;
                                    
                }
                _MessageIndex = value; }
        }



        /// <summary>
        /// 串口15句柄引用
        /// </summary>
       public static Dictionary<int, System.IO.Ports.SerialPort> serialports = new Dictionary<int, System.IO.Ports.SerialPort>();



        /// <summary>
        /// 下达命令号
        /// </summary>
        private static bool _Order = false;

        /// <summary>
        /// Getter and setter only read and write _Order; the property does no validation.
        /// </summary>
        public static bool Order
        {
            get { return CStaticClass._Order; }
            set { CStaticClass._Order = value; }
        }

        /// <summary>
        /// 正在申请任务
        /// </summary>
        private static bool _ObtainManageTask;  //false

        public static bool ObtainManageTask
        {
            get { return CStaticClass._ObtainManageTask; }
            set { CStaticClass._ObtainManageTask = value; }
        }








        /// <summary>
        /// 设备是否初始化完毕
        /// </summary>
        private static bool _deviceInit = false;

        /// <summary>
        /// _deviceInit is private, so this property is the only way other code changes it; it
        /// starts as false.
        /// </summary>
        public static bool DeviceInit
        {
            get { return CStaticClass._deviceInit; }
            set { CStaticClass._deviceInit = value; }
        }


        /// <summary>
        /// 发送指令部分
        /// </summary>
        private static ISendDeviceOrder sdo;

       
        #endregion
       /// <summary>
       /// Sets the connection counters held in CClientTCPIP and CCommonOPCClient back to zero; the
       /// method opens no connection itself.
       /// </summary>
       public static void ReConnect()
        {

            SocketsTCPIP.CClientTCPIP.TcpIPInitCount = 0;
            OPCClient.CCommonOPCClient.ConnectCount = 0; 
        }
        /// <summary>
        /// 通讯读取设备状态部分
        /// 特管机，用来取得32个光电标志，其他设备从这个标志accodint
        /// </summary>
       public static int gcCount = 0;
        /// <summary>
        /// Communication object for the kind-28 device. GetAllReturns creates a new one on every
        /// call and keeps it so its CommLayerError can be shown when no data comes back.
        /// </summary>
        private static ICommLayer.IGetDeviceState gds;
       
        /// <summary>
        /// Snapshot of the kind-28 device's data block, null until a read succeeds; every reader
        /// returns -1 or null while it is null. Element n stands for address devinfo28.Dbw2Address
        /// + n. For example, with a base of 100, a device at address 130 uses AllReturns[30].
        /// </summary>
        public static int[] AllReturns;
       
        /// <summary>
        /// Must be set to the kind-28 device's info before GetAllReturns or any reader runs. Each
        /// of them dereferences it first, and a null reference ends in that method's catch block.
        /// </summary>
        public static MDevice devinfo28 ;
        /// <summary>
        /// Scratch field shared by the readers. Each method overwrites it with the device it looks
        /// up before using it, so after a call it holds the last device read.
        /// </summary>
        private static MDevice devinfo;
        /// <summary>
        /// Refreshes AllReturns with one read of devinfo28's whole block, passing 0 as the second
        /// argument. When the read yields null, the communication layer's error text is shown on
        /// the status panel.
        /// </summary>
        public static void  GetAllReturns()
        {
            try
            {
                gds = CommLayerFactory.CommModeCreate.CreateGetDeviceState(devinfo28.DeviceIndex);
                // Assigned directly, so a read that returns null clears the previous snapshot. If
                // either call throws instead, the old snapshot is kept.
                AllReturns = gds.GetDeviceState(devinfo28.DeviceIndex, 0);
                if (AllReturns == null)
                {
                    // The status text is searched first so the same message is flashed only once
                    // while it is still shown. Every catch block below uses the same guard.
                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得所有光电开关的信号时：" + gds.CommLayerError) < 0)
                    {
                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得所有光电开关的信号时：" + gds.CommLayerError, true); 
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions end here, including one from a null devinfo28; AllReturns then keeps
                // whatever it held before.
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得所有光电开关的信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得所有光电开关的信号时：" + ex.Message, true);
                }
            }
        }
        /// <summary>
        /// 取得指定设备光电标志位
        /// </summary>
        /// <param name="deviceIdx"></param>
        public static int GetDevicePhotoelectric(int deviceIdx)
        {
            // Reads one sensor bit for a kind 14 or 18 device from the snapshot. It returns that
            // bit, or -1 when the snapshot, the device kind or the offset does not allow the read,
            // or when anything throws.
            int rereturn=0;
            try
            {
                // Offsets are computed against devinfo28, so it must be the kind-28 device; any
                // other kind gives -1.
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null )
                    {
                        // There is no null check here: an unknown deviceIdx makes the next use of
                        // devinfo throw, and the catch turns that into -1.
                        devinfo = CGetInfo.GetDeviceInfo(deviceIdx);
                        int start=0;
                        int reread=0;
                        if (devinfo.DeviceKind == 14 || devinfo.DeviceKind == 18)
                        {
                            // Byte offset of the device inside AllReturns, measured from
                            // devinfo28's address.
                            int dbw = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                            // Dbw2Getlength*8-1 is the highest bit of the device's field, and
                            // above 7 it lies in the following byte. For example, length 2 gives
                            // 15, so the next byte and bit 15-8=7; length 1 gives 7, so bit 7 of
                            // the same byte.
                            if (Convert.ToInt32(devinfo.Dbw2Getlength * 8 - 1) > 7)
                            {
                                start = Convert.ToInt32(devinfo.Dbw2Getlength * 8 - 1) - 8;
                                dbw = dbw + 1;
                            }
                            else
                            {
                                start = Convert.ToInt32(devinfo.Dbw2Getlength * 8 - 1);
                            }
                            // A device whose address is below devinfo28's gives a negative offset
                            // and -1. An offset past the end of AllReturns throws and is caught,
                            // which also gives -1.
                            if ( dbw >= 0 )
                            {
                                // CCarryConvert.GetBitFromInteger takes bit start of that byte
                                // value, and its result is returned as is.
                                reread = CCarryConvert.GetBitFromInteger(AllReturns[dbw], start);
                                rereturn= reread;
                            }
                            else
                            {
                                rereturn = -1;
                            }
                        }
                        else
                        {
                            rereturn = -1;
                        }
                    }
                    else
                    {
                        rereturn = -1;
                    }
                }
                else
                {
                    rereturn = -1;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得指定光电开关的信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得指定光电开关的信号时：" + ex.Message, true);
                }
                // -1 is the only failure value of this overload, so a caller cannot tell an
                // exception apart from the refusal paths above.
                rereturn = -1;
            }
            return rereturn;
        }

        /// <summary>
        /// Reads a sensor given as "device.channel" text, such as "40104.12". The channel is a bit
        /// number counted from the device's SplitByte, eight bits per byte, and the method returns
        /// that bit or -1.
        /// </summary>
        public static int GetDevicePhotoelectric(string devicePhotoelectricBit)
        {
            int returnrereturn;
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        char[] delimiter = new char[]{'.'};
                        // Text without a dot leaves a single element, so reading element 1 throws
                        // and the catch returns -1.
                        string[] device23photoelectricBit = devicePhotoelectricBit.Split(delimiter); //e.g  40104.12     
                        int deviceIdx = 0;//20121212
                        int laneSum = 0;
                        // TryParse leaves 0 when a part is not a number, so a bad device part
                        // looks up device 0 and a bad channel part reads channel 0.
                        int.TryParse(device23photoelectricBit[0], out deviceIdx);
                        int.TryParse(device23photoelectricBit[1], out laneSum);//取得特管机通道号          
                        devinfo = CGetInfo.GetDeviceInfo(deviceIdx);
                        // Unlike the integer overloads, an unknown device is checked explicitly
                        // here and returns -1 without a status message.
                        if( devinfo == null )
                        {
                           returnrereturn=-1;
                           return returnrereturn;
                        }
                        int start = 0;  
                        int reread = 0;
                        // SplitByte of -1 means the device has no sensor byte, so -1 is returned.
                        if (devinfo.SplitByte != -1)
                        {                   
                            int dbw = devinfo.SplitByte - devinfo28.Dbw2Address;                            
                            // Channel / 8 picks the byte and channel % 8 the bit. For example,
                            // SplitByte 130, base address 100 and channel 12 give offset 30 + 1 =
                            // 31 and bit 4.
                            dbw += laneSum / 8;
                            start = laneSum % 8; 
                            if (dbw >= 0)
                            {                                
                                reread = CCarryConvert.GetBitFromInteger(AllReturns[dbw], start);
                                returnrereturn = reread;
                                return returnrereturn;
                            }
                            else
                            {
                                returnrereturn = -1;
                                return returnrereturn;
                            }
                        }
                        else
                        {
                            returnrereturn = -1;
                            return returnrereturn;
                        }
                    }
                    else
                    {
                        returnrereturn = -1;
                        return returnrereturn;
                    }
                }
                else
                {
                    returnrereturn = -1;
                    return returnrereturn;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得指定光电开关的信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得指定光电开关的信号时：" + ex.Message, true);
                }
                returnrereturn = -1;
                return returnrereturn;
            }
        }

        /// <summary>
        /// 取得指定设备光电标志位
        /// </summary>
        /// <param name="deviceIdx"></param>
        /// <param name="abit"></param>        
        public static int GetDevicePhotoelectric(int deviceIdx, int abit)
        {
            // Same lookup as the string overload, but device and bit are given separately and the
            // bit is counted from SplitByte. Like the first overload, an unknown device throws and
            // is caught as -1.
            int rereturn = 0;
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null )
                    {
                        devinfo = CGetInfo.GetDeviceInfo(deviceIdx);
                        int start = 0;
                        int reread = 0;
                        if (devinfo.SplitByte != -1)
                        {
                            int dbw = devinfo.SplitByte - devinfo28.Dbw2Address;
                            // Only one byte step is taken, so abit 10 reads bit 2 of the byte
                            // after SplitByte; this covers bits 0 to 15 of a two-byte field.
                            if (abit > 7)
                            {
                                start = abit - 8;
                                dbw = dbw + 1;
                            }
                            else
                            {
                                start = abit;
                            }
                            if (dbw >= 0)
                            {
                                reread = CCarryConvert.GetBitFromInteger(AllReturns[dbw], start);
                                rereturn = reread;                               
                            }
                            else
                            {
                                rereturn = -1;
                            }
                        }
                        else
                        {
                            rereturn = -1;
                        }
                    }
                    else
                    {
                        rereturn = -1;
                    }
                }
                else
                {
                    rereturn = -1;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("取得指定光电开关的信号时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "取得指定光电开关的信号时：" + ex.Message, true);
                }
                rereturn = -1;
            }
            return rereturn;
        }
        /// <summary>
        /// 取得指定设备状态信息
        /// </summary>
        /// <param name="deviceIdx">设备索引</param>
        /// <returns>null说明得到消息有问题或者DB1不存在，Length=6，元素为0的话说明DB1不存在</returns>
        public static int[] GetDeviceState(int deviceIdx)
        {
            // Starts as six zeros. For a device kind the switch below does not handle, this zero
            // array is returned unchanged, which is the all-zero case named in the summary.
            int[] ReturnMessage = new int[6];
            // Default reply text. Every branch that answers the device overwrites element 0 with
            // its own code before writing.
            string[] fstchar = new string[] { "2" };
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null )
                    {
                        devinfo = CGetInfo.GetDeviceInfo(deviceIdx);
                        // Address -1 means the device has no state block in the snapshot, so null
                        // is returned.
                        if (devinfo.Dbw2Address != -1)
                        {
                            string selectstr = "";
                            // Offset of the device's first byte in AllReturns; for each kind
                            // handled below, that byte and the ones after it form the device's
                            // state record.
                            int dbw2address = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                            decimal dbw2getlength = devinfo.Dbw2Getlength;
                            ReturnMessage = new int[6];
                            fstchar = new string[] { "2" };
                            // Replies go to the device's own first DB2 byte at its absolute
                            // address. That is the same byte the request flag is read from at
                            // offset dbw2address.
                            string[] dbwAddr = new string[] { "DB2,byte" + Convert.ToString(devinfo.Dbw2Address) };
                            // Created on each call for the requesting device, and used only to
                            // write reply codes.
                            sdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(deviceIdx);
                            switch (devinfo.DeviceKind)
                            {
                                case 22://辊筒式顶升移栽机  22                                  
                                    // Kind 22 reports a request only while its first byte is 1;
                                    // any other value returns null without further work.
                                    if (AllReturns[dbw2address] == 1)
                                    {
                                        //获取指定条码的设备，根据条码得到任务
                                        ReturnMessage = new int[16];
                                        // The 16-element record holds: 0 = always 0, 1 =
                                        // deviceIdx, 2 = request type, 3 = device number from
                                        // bytes 2-3 high byte first, 4 = task number from bytes
                                        // 4-5, and 5 to 14 = bytes 6 to 15. For example, bytes 156
                                        // and 69 give 156*256+69 = 40005.
                                        ReturnMessage[0] = 0;
                                        ReturnMessage[1] = deviceIdx;
                                        ReturnMessage[2] = AllReturns[dbw2address+1];
                                        ReturnMessage[3] = (AllReturns[dbw2address+2]<<8) + AllReturns[dbw2address+3];
                                        ReturnMessage[4] = (AllReturns[dbw2address + 4] << 8) + AllReturns[dbw2address + 5];
                                        //2012-10-19 判断发送命令的设备是否存在
                                        MDevice devinfo18 = CGetInfo.GetDeviceInfo(ReturnMessage[3]);
                                        // The device number in the record must exist; if not,
                                        // reply 37 is written and logged and null is returned.
                                        // devinfo18 is needed again later for UseCommonDB.
                                        if (devinfo18 == null)
                                        {
                                            fstchar[0] = "37";
                                            sdo.WriteDBData(dbwAddr, fstchar);
                                            CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "37申请的设备号不存在");
                                            ReturnMessage = null; break;
                                        }
                                        // sum stays 0 only when all ten barcode bytes are 0, and
                                        // the request branches treat that as no barcode.
                                        int sum = 0;
                                        string barcode = string.Empty;
                                        //2012-10-17,得到条码
                                        for (int i = 6; i < 16; i++)
                                        {
                                            sum = sum + AllReturns[dbw2address + i];
                                            // Each byte becomes one upper-cased character, zero
                                            // bytes included.
                                            barcode = barcode + Convert.ToChar(AllReturns[dbw2address + i]).ToString().ToUpper();
                                            // i-1 places bytes 6 to 15 into elements 5 to 14.
                                            ReturnMessage[i-1] = AllReturns[dbw2address + i];
                                        }
                                        //如果跟老状态不一样，保存新的状态，生成暗匣
                                        if (!IsEquals(devinfo.ReturnMessage, ReturnMessage,5))
                                        {                                       
                                            // The stored record becomes this very array and is
                                            // passed to CGetInfo.SetDeviceMessage, so later calls
                                            // compare against it.
                                            devinfo.ReturnMessage = ReturnMessage;
                                            CGetInfo.SetDeviceMessage(devinfo);
                                            string rdrcWrite = "";
                                            for (int i = 0; i < 5; i++)
                                            {
                                                // The log text puts "***" before each of the first
                                                // five values and then adds the barcode.
                                                rdrcWrite = rdrcWrite + "***" + ReturnMessage[i];
                                            }
                                            rdrcWrite += barcode;
                                            CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWrite);
                                        }
                                        //请求反馈是否空闲
                                        if (ReturnMessage[2] == 1)
                                        {
                                            if (ReturnMessage[4] == 0)//任务号为0
                                            {
                                                // Neither a task number nor a barcode: reply 32 is
                                                // written and logged, and null is returned.
                                                if (sum == 0)
                                                {
                                                    fstchar[0] = "32";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "32申请的任务号和条形码都不存在");
                                                    ReturnMessage = null; break;
                                                }
                                                //20130712 增加自动库入库判断
                                                if (devinfo18.UseCommonDB == "1") 
                                                {
                                                    // Single quotes in the barcode are doubled so it
                                                    // stays inside the SQL string literal. Rows are
                                                    // ordered by F_MonitorIndex, so dv[0] is the lowest
                                                    // matching index.
                                                    selectstr = "SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_TxtParam = '" + barcode.Replace("'", "''") + "'  order by F_MonitorIndex asc"; 
                                                }
                                                else 
                                                {
                                                    selectstr = "SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_TxtParam = '" + barcode.Replace("'", "''") + "' order by F_MonitorIndex asc"; 
                                                }
                                                DataView dv = dbo.ExceSQL(selectstr).Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    //20130907,更改为正在搬运，用与后续暗匣;2014-08-11,更改为避免光电24和光电17同时有料造成任务取消
                                                    if (devinfo18.UseCommonDB == "1")
                                                    { dbo.ExceSQL("update T_Monitor_Task set  F_AheadDetect='',F_DeviceIndex=" + ReturnMessage[3] + " where F_MonitorIndex=" + dv[0]["F_MonitorIndex"] + ""); }
                                                    break;
                                                }
                                                else
                                                {
                                                    // No task has this barcode: reply 35 is written and
                                                    // logged, and null is returned.
                                                    fstchar[0] = "35";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "35申请的设备号和条形码不匹配");
                                                    ReturnMessage = null; break;
                                                }
                                            }
                                            else
                                            {
                                                if (devinfo18.UseCommonDB == "1")
                                                {
                                                    // The task number is compared as a quoted literal
                                                    // against F_MonitorIndex.
                                                    selectstr = "SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_MonitorIndex = '" + ReturnMessage[4] + "' order by F_MonitorIndex asc";
                                                }
                                                else
                                                {
                                                    selectstr = "SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_MonitorIndex = '" + ReturnMessage[4] + "' order by F_MonitorIndex asc";
                                                }
                                                                                                                                                                                 
                                                DataView dv = dbo.ExceSQL(selectstr).Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    if (devinfo18.UseCommonDB == "1")
                                                    { dbo.ExceSQL("update T_Monitor_Task set F_AheadDetect='',F_DeviceIndex=" + ReturnMessage[3] + " where F_MonitorIndex=" + dv[0]["F_MonitorIndex"] + ""); }
                                                    break;
                                                }
                                                else
                                                {
                                                    // No task has this number: reply 36 is written and
                                                    // logged, and null is returned.
                                                    fstchar[0] = "36";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "36申请的设备号和任务号不匹配");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                            }
                                        }
                                        //请求反馈是否正在执行,暗匣没有意义会造成刷屏
                                        else if (ReturnMessage[2] == 2)
                                        { 
                                            break;
                                        }
                                        //请求根据条码得到任务号
                                        else if (ReturnMessage[2] == 3)
                                        {
                                            //请求条码 310
                                            if (ReturnMessage[4] == 0)
                                            {
                                                if (sum == 0)
                                                {
                                                    fstchar[0] = "32";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "32申请的任务号和条形码都不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                                DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_TxtParam = '" + barcode.Replace("'", "''") + "'  order by F_MonitorIndex asc").Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    fstchar[0] = "30";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "30申请的条码号不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_MonitorIndex = '" + ReturnMessage[4] +"'  order by F_MonitorIndex asc").Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    fstchar[0] = "31";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "31申请的任务号不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                            }
                                        }
                                        //请求故障信息,写入暗匣有问题
                                        else if (ReturnMessage[2] == 4)
                                        {
                                            //请求条码 
                                            if (ReturnMessage[4] == 0)
                                            {
                                                if (sum == 0)
                                                {
                                                    fstchar[0] = "32";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "32申请的任务号和条形码都不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                                DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_TxtParam = '" + barcode.Replace("'", "''") + "'  order by F_MonitorIndex asc").Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    fstchar[0] = "30";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "30申请的条码号不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task WHERE F_MonitorIndex = '" + ReturnMessage[4] + "' order by F_MonitorIndex asc").Tables[0].DefaultView;
                                                if (dv.Count > 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    fstchar[0] = "31";
                                                    sdo.WriteDBData(dbwAddr, fstchar);
                                                    CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), "31申请的任务号不存在");
                                                    ReturnMessage = null;
                                                    break;
                                                }
                                            }
                                        }
                                        // Any other request type reaches here and returns the
                                        // record as built.
                                        break;//请求任务完成（没空）以及请求任务故障
                                    }
                                    else
                                    {
                                        ReturnMessage = null; 
                                        break;
                                    }
                                case 24://链条式顶升机   ----2012-03-25
                                    // Kind 24 also needs first byte 1. It keeps the six-element
                                    // record, with elements 2 and 3 copied from bytes 1 and 2, and
                                    // saves it every time with no comparison and no log.
                                    if (AllReturns[dbw2address] == 1)
                                    {
                                        ReturnMessage[0] = 0;
                                        ReturnMessage[1] = deviceIdx;
                                        ReturnMessage[2] = AllReturns[dbw2address + 1];
                                        ReturnMessage[3] = AllReturns[dbw2address + 2];
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        break;
                                    }
                                    else
                                    { ReturnMessage = null; break; }
                                case 1://转台2012-06-08增加2012-09-13修改   
                                    // Kind 1 layout: elements 0 and 1 are bytes 0 and 1, element 2
                                    // is a 16-bit value from bytes 2-3, elements 3 and 4 each
                                    // combine four bytes, and element 5 is deviceIdx.
                                    ReturnMessage[0] = AllReturns[dbw2address];
                                    ReturnMessage[1] = AllReturns[dbw2address + 1];
                                    ReturnMessage[2] = (AllReturns[dbw2address + 2] << 8) + AllReturns[dbw2address + 3];
                                    // Bytes 7, 6 and 5 are weighted 1, 256 and 65536, and byte 4
                                    // is added without a shift. For example, bytes 4-7 of 0, 0, 1,
                                    // 2 give 2 + 256 = 258.
                                    ReturnMessage[3] = (AllReturns[dbw2address + 7]+ (AllReturns[dbw2address + 6] << 8) + (AllReturns[dbw2address + 5] << 16) + AllReturns[dbw2address + 4]);
                                    ReturnMessage[4] = (AllReturns[dbw2address + 11] + (AllReturns[dbw2address + 10] << 8) + (AllReturns[dbw2address + 9] << 16) + AllReturns[dbw2address + 8]);
                                    ReturnMessage[5] = deviceIdx;
                                    //如果跟老状态一样，直接返回
                                    if (IsEquals(devinfo.ReturnMessage, ReturnMessage, 3))
                                    {
                                        break;
                                    }
                                    //如果没有保存过上一次信号，直接写入，并生成暗匣
                                    else if (devinfo.ReturnMessage == null)
                                    {
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        string rdrcWritehistory = "";
                                        for (int i = 0; i < ReturnMessage.Length; i++)
                                        {
                                            rdrcWritehistory = rdrcWritehistory + "***" + ReturnMessage[i];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWritehistory);
                                        break;
                                    }
                                    //存在历史状态，则保存新的状态，生成暗匣
                                    else
                                    {
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        string rdrcWrite = "";
                                        for (int i = 0; i < ReturnMessage.Length; i++)
                                        {
                                            rdrcWrite = rdrcWrite + "***" + ReturnMessage[i];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWrite);
                                    }
                                    break;
                                case 2://穿梭车---2012-08-14修改
                                    // Kind 2 fills only elements 0 to 2 from the snapshot, and
                                    // elements 3 and 4 are fixed at 0. A null stored record
                                    // compares as unequal, so it goes to the save-and-log branch.
                                    ReturnMessage[0] = AllReturns[dbw2address];
                                    ReturnMessage[1] = AllReturns[dbw2address + 1];
                                    ReturnMessage[2] = (AllReturns[dbw2address + 2] << 8) + AllReturns[dbw2address + 3];
                                    ReturnMessage[3] = 0;
                                    ReturnMessage[4] = 0;
                                    ReturnMessage[5] = deviceIdx;
                                    //如果跟老状态一样，直接返回
                                    if (IsEquals(devinfo.ReturnMessage, ReturnMessage, 3))
                                    { 
                                        break;
                                    }
                                    //保存新的状态，生成暗匣
                                    else
                                    {
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        string rdrcWrite = "";
                                        for (int i = 0; i < ReturnMessage.Length; i++)
                                        {
                                            rdrcWrite = rdrcWrite + "***" + ReturnMessage[i];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWrite);
                                    }
                                    break;
                                case 4://搬运机2012-08-14增加
                                    // Kind 4 matches kind 1 except that element 4 is fixed at 0.
                                    ReturnMessage[0] = AllReturns[dbw2address];
                                    ReturnMessage[1] = AllReturns[dbw2address + 1];
                                    ReturnMessage[2] = (AllReturns[dbw2address + 2] << 8) + AllReturns[dbw2address + 3];
                                    ReturnMessage[3] = (AllReturns[dbw2address + 7] + (AllReturns[dbw2address + 6] << 8) + (AllReturns[dbw2address + 5] << 16) + AllReturns[dbw2address + 4]);
                                    ReturnMessage[4] = 0;
                                    ReturnMessage[5] = deviceIdx;
                                    //如果跟老状态一样，直接返回
                                    if (IsEquals(devinfo.ReturnMessage, ReturnMessage, 3))
                                    {
                                        break;
                                    }
                                    //如果没有保存过上一次信号，直接写入，并生成暗匣
                                    else if (devinfo.ReturnMessage == null)
                                    {
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        string rdrcWritehistory = "";
                                        for (int i = 0; i < ReturnMessage.Length; i++)
                                        {
                                            rdrcWritehistory = rdrcWritehistory + "***" + ReturnMessage[i];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWritehistory);
                                        break;
                                    }
                                    //存在历史状态，则保存新的状态，生成暗匣
                                    else
                                    {
                                        devinfo.ReturnMessage = ReturnMessage;
                                        CGetInfo.SetDeviceMessage(devinfo);
                                        string rdrcWrite = "";
                                        for (int i = 0; i < ReturnMessage.Length; i++)
                                        {
                                            rdrcWrite = rdrcWrite + "***" + ReturnMessage[i];
                                        }
                                        CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), rdrcWrite);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            ReturnMessage = null;
                        }
                    }
                    else
                    {
                        ReturnMessage = null;
                    }
                }
                else
                {
                    ReturnMessage = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception returns null after the status message, including an index past the
                // end of AllReturns, an unknown device or a failing query.
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("CStaticClass取得指定设备状态时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "CStaticClass取得指定设备状态时：" + ex.Message, true);
                }
                ReturnMessage = null;
            }
            return ReturnMessage;
        }

        /// <summary>
        /// Reads text from a device's state block when its first byte is 1. Kind 7 gives ten
        /// upper-cased characters from bytes 1-10 and logs them; kind 21 gives 32 characters from
        /// bytes 1-32 as they are. Null is returned when the flag byte is not 1 or the devinfo28,
        /// snapshot or address checks fail.
        /// </summary>
        public static string GetStringData(int deviceIdx)
        {
            
            int dbw2address;
            string str;
            string sReturnString;
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (AllReturns != null)
                    {
                        devinfo = CGetInfo.GetDeviceInfo(deviceIdx);
                        if (devinfo.Dbw2Address != -1)
                        {
                            dbw2address = devinfo.Dbw2Address - devinfo28.Dbw2Address;
                            decimal dbw2getlength = devinfo.Dbw2Getlength;
                            str = "";
                            // The flag byte is compared as text, so only the value 1 selects the
                            // read.
                            string s1 = AllReturns[dbw2address].ToString();
                            switch (s1)
                            {
                                case "1":
                                    string[] dbwAddr = new string[] { "DB2,byte" + Convert.ToString(devinfo.Dbw2Address) };
                                    //20161220增加
                                    sdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(deviceIdx);
                                    switch (devinfo.DeviceKind)
                                    {
                                        case 7:
                                            for (int j = 1; j <= 10; j++)
                                            {
                                                
                                                // Each byte becomes one character; the whole string
                                                // is upper-cased once after the loop.
                                                str = str + Convert.ToChar(AllReturns[dbw2address + j]);
                                            }
                                            str = str.ToUpper();

                                            CCarryConvert.WriteDarkCasket("OPCClient", "CGetDeviceState", deviceIdx.ToString(), str);
                                            break;
                                        case 21:
                                            for (int j = 1; j <= 32; j++)
                                            {

                                                // Kind 21 reads 32 bytes and is neither upper-cased
                                                // nor logged.
                                                str = str + Convert.ToChar(AllReturns[dbw2address + j]);
                                            }
                                            break;
                                    }
                                    // For kinds other than 7 and 21, str is still empty, so the
                                    // result is "" rather than null.
                                    sReturnString = str;
                                    break;
                                default:
                                    sReturnString = null;
                                    break;
                            }

                        }
                        else
                        {
                            sReturnString = null;
                        }
                    }
                    else
                    {
                        sReturnString = null;
                    }
                }
                else
                {
                    sReturnString = null;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("CStaticClass取得设备字符串信息时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "CStaticClass取得设备字符串信息时：" + ex.Message, true);
                }
                // Any exception, such as an unknown device or a read past the end of AllReturns,
                // gives null after the status message.
                sReturnString = null;
            }
            return sReturnString;

        }

        #region 判断两数组是否相等，且保证各自的存储顺序相同

       
        /// <summary>
        /// Returns true when both arrays are non-null, have the same runtime type and length, and
        /// their first arraylength elements are equal by value. For example, two six-element
        /// records that differ only from index 3 onward are equal with arraylength 3.
        /// </summary>
        public static bool IsEquals(Array array1, Array array2,int arraylength)
        {
            // A null on either side counts as unequal, which is how callers notice that no earlier
            // record was stored.
            if (array1 == null || array2 == null)
            {
                return false;
            }
            // Element types must match exactly, so an int[] never equals a long[].
            if (!Object.ReferenceEquals(array1.GetType(), array2.GetType()))
            {
                return false;
            }
            // Full lengths are compared even though only a prefix is checked, so a 6-element and a
            // 16-element record are never equal.
            if (array1.GetLength(0) != array2.GetLength(0))
            {
                return false;
            }
            // arraylength must not exceed the array length, or GetValue throws.
            for (int i = 0; i < arraylength; i++)
            {
                // The cast needs value-type elements. Equals on the boxed values compares by
                // value, so two separate arrays holding the same numbers match.
                ValueType v1 = (ValueType)array1.GetValue(i);
                ValueType v2 = (ValueType)array2.GetValue(i);
                if (!v1.Equals(v2))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion




    }
}
