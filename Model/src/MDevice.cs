/*
 * Holds one device's settings and live state in a single object. CGetInfo.AddDeviceInfo fills the
 * settings from a table row and picks a default for each null column. CGetInfo.SetDeviceInfo,
 * SetDeviceMessage and SetDeviceLastRunState later copy runtime values onto the cached instance.
 * Every property is a plain wrapper over its backing field, with no checks or conversion. Many
 * switches are kept as "0"/"1" strings or chars rather than bools, so callers compare text.
 */
namespace Model{
    /// <summary>
    /// Instances in CGetInfo.DeviceInfo are shared, and an assignment to any property is seen by
    /// every reader of the cache.
    /// </summary>
    public class MDevice
    {
        #region 设备信息属性
        /// <summary>
        /// Written by SetDeviceInfo and not read from the device table.
        /// </summary>
        private string _barcode;
        /// <summary>
        /// 所携带条码
        /// </summary>
        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        /// <summary>
        /// Also the key of CGetInfo.DeviceInfo. Changing it on a cached object does not move its
        /// entry, and SetDeviceInfo then looks up the new number.
        /// </summary>
        private int _devindex;
        /// <summary>
        /// 设备号
        /// </summary>
        public int DeviceIndex
        {
            get { return _devindex; }
            set { _devindex = value; }
        }

        /// <summary>
        /// Filled from F_DeviceKindIndex, or set to 0 when that column is null.
        /// </summary>
        private int _deviceKind;
        /// <summary>
        /// 设备类型：1 巷道堆垛机；2 立体库出口辊道（双）；3 立体库入口辊道；4 出库拆零站台；
        ///         5 电子标签指示聚集站台；6 旋转台；7 包装机器人；8 包装带出口辊道；9 装箱缓存库辊道
        /// </summary>
        public int DeviceKind
        {
            get { return _deviceKind; }
            set { _deviceKind = value; }
        }

        /// <summary>
        /// -1 when the column is null, so -1 rather than 0 marks an address with no value.
        /// </summary>
        private int _dbw1address;
        /// <summary>
        /// DB块1地址,INT类型
        /// </summary>
        public int Dbw1Address
        {
            get { return _dbw1address; }
            set { _dbw1address = value; }
        }

        /// <summary>
        /// 0 when the column is null.
        /// </summary>
        private int _dbw1SendLength;
        /// <summary>
        /// 发送到PLC的长度
        /// </summary>
        public int Dbw1SendLength
        {
            get { return _dbw1SendLength; }
            set { _dbw1SendLength = value; }
        }

        private int _dbw2address;
        /// <summary>
        /// DB块2地址,int 类型
        /// </summary>
        public int Dbw2Address
        {
            get { return _dbw2address; }
            set { _dbw2address = value; }
        }

        /// <summary>
        /// Typed decimal, unlike the other lengths and addresses. The loader casts the column
        /// straight to decimal.
        /// </summary>
        private decimal _dbw2GetLength;
        /// <summary>
        /// 从PLC得到的长度
        /// </summary>
        public decimal Dbw2Getlength
        {
            get { return _dbw2GetLength; }
            set { _dbw2GetLength = value; }
        }

        private string _devname;
        /// <summary>
        /// 设备名
        /// </summary>
        public string DeviceName
        {
            get { return _devname; }
            set { _devname = value; }
        }

        /// <summary>
        /// Copied in by SetDeviceInfo. The loader leaves it at 0.
        /// </summary>
        private int _runstate;
        /// <summary>
        /// 设备运行状态
        /// </summary>
        public int RunState
        {
            get { return _runstate; }
            set { _runstate = value; }
        }

        /// <summary>
        /// Changed only through SetDeviceLastRunState, not by SetDeviceInfo, so it can differ from
        /// RunState.
        /// </summary>
        private int _lastrunstate;
        /// <summary>
        /// 设备上一次运行状态
        /// </summary>
        public int LastRunState
        {
            get { return _lastrunstate; }
            set { _lastrunstate = value; }
        }

        /// <summary>
        /// Copied by SetDeviceInfo. It is false until the first update.
        /// </summary>
        private bool _havegoods;
        /// <summary>
        /// 设备上是否有货物
        /// </summary>
        public bool HaveGoods
        {
            get { return _havegoods; }
            set { _havegoods = value; }
        }




        /// <summary>
        /// Copied by SetDeviceInfo. The loader does not set it.
        /// </summary>
        private int _controlmode;

        /// <summary>
        /// 控制方式
        /// </summary>
        public int ControlMode
        {
            get { return _controlmode; }
            set { _controlmode = value; }
        }


        /// <summary>
        /// X and Y are copied by SetDeviceInfo.
        /// </summary>
        private int _xcoor;
        /// <summary>
        /// X坐标
        /// </summary>
        public int XCoor
        {
            get { return _xcoor; }
            set { _xcoor = value; }
        }
        private int _ycoor;
        /// <summary>
        /// Y坐标
        /// </summary>
        public int YCoor
        {
            get { return _ycoor; }
            set { _ycoor = value; }
        }

        /// <summary>
        /// Neither the loader nor SetDeviceInfo sets this, so it stays 0 unless a caller assigns it
        /// directly.
        /// </summary>
        private int _zcoor;
        /// <summary>
        /// Z坐标
        /// </summary>
        public int ZCoor
        {
            get { return _zcoor; }
            set { _zcoor = value; }
        }

        /// <summary>
        /// Copied by SetDeviceInfo, unlike ErrorTaskNo, which comes from the table.
        /// </summary>
        private int _taskno;

        public int TaskNo
        {
            get { return _taskno; }
            set { _taskno = value; }
        }



        /// <summary>
        /// The loader stores '0' when the column is null. Otherwise it uses Convert.ToChar, so the
        /// column must hold a single character.
        /// </summary>
        private char _ifKeyDevice;
        /// <summary>
        /// 是否是远程设备 1 远程设备 0 非远程设备
        /// </summary>
        public char IfKeyDevice
        {
            get { return _ifKeyDevice; }
            set { _ifKeyDevice = value; }
        }

        /// <summary>
        /// Starts at -1, so a freshly loaded device reads -1, not 0, until SetDeviceInfo copies a
        /// real code.
        /// </summary>
        private int _errorCode = -1;
        /// <summary>
        /// 设备错误码
        /// </summary>
        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// The loader does not fill this, so it stays null until assigned.
        /// </summary>
        private string _arrowLocation;
        /// <summary>
        /// 电子标签指示总体当前输出接口 
        /// </summary>
        public string ArrowLocation
        {
            get { return _arrowLocation; }
            set { _arrowLocation = value; }
        }

        /// <summary>
        /// Null when the column is null, so a comparison must allow for null.
        /// </summary>
        private string _CommType;
        /// <summary>
        /// 设备与上位机通讯方式 OPC,网络或组通讯(S=S7,O=OPC,其他=网络)
        /// </summary>
        public string CommType
        {
            get { return _CommType; }
            set { _CommType = value; }
        }

        /// <summary>
        /// These three text fields are null when their column is null, not "0" like the later
        /// flags.
        /// </summary>
        private string _BeDetected;
        /// <summary>
        /// 本设备是否被光电检测（0-否， 1-是）
        /// </summary>
        public string BeDetected
        {
            get { return _BeDetected; }
            set { _BeDetected = value; }
        }

        private string _BindingDevice;
        /// <summary>
        /// 绑定的检测装置
        /// </summary>
        public string BindingDevice
        {
            get { return _BindingDevice; }
            set { _BindingDevice = value; }
        }

        private string _BindingDeviceOut;
        /// <summary>
        /// 绑定的检测装置的设备号
        /// </summary>
        public string BindingDeviceOut
        {
            get { return _BindingDeviceOut; }
            set { _BindingDeviceOut = value; }
        }

        /// <summary>
        /// 0 when the column is null.
        /// </summary>
        private int _DeviceVisual;
        /// <summary>
        /// 是否启用设备监控页面(1-是  0-否)
        /// </summary>
        public int DeviceVisual
        {
            get { return _DeviceVisual; }
            set { _DeviceVisual = value; }
        }

        /// <summary>
        /// Not read from the table by the loader, so it stays null until assigned.
        /// </summary>
        private string _ControlName;
        /// <summary>
        /// 监控页面的设备名称
        /// </summary>
        public string ControlName
        {
            get { return _ControlName; }
            set { _ControlName = value; }
        }

        /// <summary>
        /// 0 when the column is null.
        /// </summary>
        private int _AppendBarcode;
        /// <summary>
        /// 是否启用条码扣除打印（1-是  0-否）
        /// </summary>
        public int AppendBarcode
        {
            get { return _AppendBarcode; }
            set { _AppendBarcode = value; }
        }

        /// <summary>
        /// 0 when the column is null, as is SendInterval below.
        /// </summary>
        private int _MaxSendCount;
        /// <summary>
        /// 默认最大发送指令次数
        /// </summary>
        public int MaxSendCount
        {
            get { return _MaxSendCount; }
            set { _MaxSendCount = value; }
        }

        private int _SendInterval;
        /// <summary>
        /// 默认发送指令间隔（单位毫秒）
        /// </summary>
        public int SendInterval
        {
            get { return _SendInterval; }
            set { _SendInterval = value; }
        }

        /// <summary>
        /// Defaults to '0' on null. Like IfKeyDevice, it is filled with Convert.ToChar.
        /// </summary>
        private char _NeedOptimize;
        /// <summary>
        /// 设备是否接收优化命令
        /// </summary>
        public char NeedOptimize
        {
            get { return _NeedOptimize; }
            set { _NeedOptimize = value; }
        }


        #region 网络通讯

        //本地IP
        private string _LocalIP;
        /// <summary>
        /// 本地IP
        /// </summary>
        public string LocalIP
        {
            get { return _LocalIP; }
            set { _LocalIP = value; }
        }

        //本地端口
        private int _LocalPort;
        /// <summary>
        /// 本地端口
        /// </summary>
        public int LocalPort
        {
            get { return _LocalPort; }
            set { _LocalPort = value; }
        }

        //远程IP
        private string _RemoteIP;
        /// <summary>
        /// 远程IP
        /// </summary>
        public string RemoteIP
        {
            get { return _RemoteIP; }
            set { _RemoteIP = value; }
        }

        //远程端口
        private int _RemotePort;
        /// <summary>
        /// 远程端口
        /// </summary>
        public int RemotePort
        {
            get { return _RemotePort; }
            set { _RemotePort = value; }
        }

        //OPCProgID
        private string _OPCProgID;
        /// <summary>
        /// OPC的ProgID
        /// </summary>
        public string OPCProgID
        {
            get { return _OPCProgID; }
            set { _OPCProgID = value; }
        }

        #endregion

        #region 任务号
        /// <summary>
        /// Loaded from the table at start-up, and 0 when the column is null. SetDeviceInfo does not
        /// update it.
        /// </summary>
        private int _ErrorTaskNo;
        /// <summary>
        /// 出错任务号(当设备出错时，此任务号才记录)
        /// </summary>
        public int ErrorTaskNo
        {
            get { return _ErrorTaskNo; }
            set { _ErrorTaskNo = value; }
        }

        #endregion

        #region S52       出库站台是否检测S52装置是否已有货物并且正在出库
        /// <summary>
        /// "0" when the column is null; otherwise the column's ToString text.
        /// </summary>
        private string _SendOutDetect;
        /// <summary>
        /// 是否检测S52装置是否已有货物并且正在出库
        /// </summary>
        public string SendOutDetect
        {
            get { return _SendOutDetect; }
            set { _SendOutDetect = value; }
        }
        #endregion

        /// <summary>
        /// Set by SetDeviceMessage, which stores the caller's array reference rather than a copy.
        /// </summary>
        private int[] _returnMessage;
        /// <summary>
        /// 设备返回的消息
        /// </summary>
        public int[] ReturnMessage
        {
            get { return _returnMessage; }
            set { _returnMessage = value; }
        }

        #region S53  9.25   此属性设为1时，设备不参与任何控制，只上传设备状态(如：有货，无货，故障等状态)

        /// <summary>
        /// "0" when the column is null.
        /// </summary>
        private string _OnlyDetectIO;
        /// <summary>
        /// 此属性设为1时，设备不参与任何控制，只上传设备状态(如：有货，无货，故障等状态)
        /// </summary>
        public string OnlyDetectIO
        {
            get { return _OnlyDetectIO; }
            set { _OnlyDetectIO = value; }
        }

        #endregion

        #region S54  9.25   是否使用公共DB块进行通讯

        /// <summary>
        /// "0" when the column is null.
        /// </summary>
        private string _UseCommonDB;
        /// <summary>
        /// 是否使用公共DB块进行通讯
        /// </summary>
        public string UseCommonDB
        {
            get { return _UseCommonDB; }
            set { _UseCommonDB = value; }
        }

        #endregion

        #region 双工位堆垛机属性 10.25、S64、S65

        /// <summary>
        /// These three text switches each default to "0" when their column is null.
        /// </summary>
        private string _IfCorrelDoubleFork;
        /// <summary>
        ///  10.25 S64  设备是否关联双工位
        /// </summary>
        public string IfCorrelDoubleFork
        {
            get { return _IfCorrelDoubleFork; }
            set { _IfCorrelDoubleFork = value; }
        }

        private string _DoubleForkDetect;
        /// <summary>
        /// 10.25 S65  设备是否检测双工位
        /// </summary>
        public string DoubleForkDetect
        {
            get { return _DoubleForkDetect; }
            set { _DoubleForkDetect = value; }
        }

        private string _DoubleFork;
        /// <summary>
        /// 10.25 S66  设备是否使用双工位
        /// </summary>
        public string DoubleFork
        {
            get { return _DoubleFork; }
            set { _DoubleFork = value; }
        }

        #endregion

        #region 11.28 串口通讯为了地址表更完善，增加串口属性

        /// <summary>
        /// Filled with Convert.ToInt32, and 0 when the column is null.
        /// </summary>
        private int _SerialPort;
        /// <summary>
        /// 11.28 T83 设备串口地址
        /// </summary>
        public int SerialPort 
        {
            get { return _SerialPort; }
            set { _SerialPort = value; }
        }

        /// <summary>
        /// "0" when the column is null, even though it holds settings text.
        /// </summary>
        private string _CommSettings;
        /// <summary>
        /// 11.28 T84 串口参数设置
        /// </summary>
        public string CommSettings
        {
            get { return _CommSettings; }
            set { _CommSettings = value; }
        }



        #endregion

        #region S7.Net添加新的通信协议

        /// <summary>
        /// When the column is null, the loader puts in a fixed connection name shared by all such
        /// devices.
        /// </summary>
        private string _S7Connection;
        /// <summary>
        /// S7.connection连接对象
        /// </summary>
        public string S7Connection
        {
            get { return _S7Connection; }
            set { _S7Connection = value; }
        }

        #endregion

        /// <summary>
        /// -1 when the column is null. It is filled with Convert.ToInt32.
        /// </summary>
        private int _SplitByte;
        /// <summary>
        /// 拆分字节(当PLC中的地址的类型为BYTE类型时，PLC中返回的值,int类型)
        /// </summary>
        public int SplitByte
        {
            get { return _SplitByte; }
            set { _SplitByte = value; }
        }

        /// <summary>
        /// Nothing in CGetInfo sets SplitByte_0 through SplitByte_3, so each stays 0 until a caller
        /// assigns it.
        /// </summary>
        private int _SplitByte_0;
        /// <summary>
        /// 拆分后对应的第0位
        /// </summary>
        public int SplitByte_0
        {
            get { return _SplitByte_0; }
            set { _SplitByte_0 = value; }
        }

        private int _SplitByte_1;
        /// <summary>
        /// 拆分后对应的第1位
        /// </summary>
        public int SplitByte_1
        {
            get { return _SplitByte_1; }
            set { _SplitByte_1 = value; }
        }

        private int _SplitByte_2;
        /// <summary>
        /// 拆分后对应的第2位
        /// </summary>
        public int SplitByte_2
        {
            get { return _SplitByte_2; }
            set { _SplitByte_2 = value; }
        }

        private int _SplitByte_3;
        /// <summary>
        /// 拆分后对应的第3位
        /// </summary>
        public int SplitByte_3
        {
            get { return _SplitByte_3; }
            set { _SplitByte_3 = value; }
        }

        #endregion

    }
}
