/*
 * Keeps three in-memory caches filled from database tables: error definitions keyed by a composite
 * number, devices keyed by device index, and IO status entries keyed by status code. Each Add
 * method builds a new dictionary from one query and replaces the old one. The Get and Set methods
 * then read from or write into that dictionary, so the matching Add method must run first. Before
 * it runs the dictionary is null, and any lookup or update throws NullReferenceException. Objects
 * in the caches are shared references, so a change made through one caller is seen by all the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace Model
{
    /// <summary>
    /// Static holder for the caches and two database operators. All members are static, so every
    /// caller in the process shares the same dictionaries.
    /// </summary>
    public static class CGetInfo
    {
        /// <summary>
        /// The operator used by all three Add methods. Static fields are initialised in text order
        /// the first time the class is used, so this one is created before dboM.
        /// </summary>
        public static DBFactory.DBOperator dbo = new DBFactory.DBOperator();//实例化数据库DBFactory对象

        #region 变量定义

        //所有设备错误信息
        private static Dictionary<int, MError> _DeviceErrors = null;

        //所有设备信息
        private static Dictionary<int, MDevice> _DeviceInfo = null;

        //所有本位机IO的状态码
        private static Dictionary<string, MIOControlStatus> _IOControlStatus;

        #endregion

        #region 加载错误信息
        /// <summary>
        /// The public setter lets a caller swap in or clear the whole cache. GetErrorInfo reads the
        /// backing field directly, so it sees any replacement at once.
        /// </summary>
        public static Dictionary<int, MError> DeviceErrors
        {
            get
            {
                return _DeviceErrors;
            }
            set
            {
                _DeviceErrors = value;
            }
        }

        /// <summary>
        /// 往错误列表中添加数据
        /// </summary>
        public static void AddDeviceErrors()
        {
            // The new empty dictionary is assigned before the query runs. If the query or a row
            // conversion throws, the cache stays empty or only partly filled and the previous
            // contents are lost.
            DeviceErrors = new Dictionary<int, MError>();
            // Only rows with F_DeviceErrorIndex of 30 or more are loaded. Errors numbered below 30
            // never enter the cache, so GetErrorInfo returns null for them.
            DataView tmpDV = dbo.ExceSQL("SELECT F_ErrorIndex, F_DeviceKindIndex, F_DeviceErrorIndex, F_ErrorName, F_ErrorLevel, F_ManageStatus FROM T_Base_Device_State where F_DeviceErrorIndex>=30").Tables[0].DefaultView;
            // Dictionary.Add throws on a repeated key, and the key can repeat for different rows.
            // Kind 1 with error 1035 and kind 11 with error 35 both give 11035, and the load stops
            // at the second row.
            for (int i = 0; i < tmpDV.Count; i++)
            {
                MError merr = new MError();
                // Convert.ToInt32 throws InvalidCastException on DBNull, so a null in any of these
                // integer columns aborts the load.
                merr.ErrorIndex = Convert.ToInt32(tmpDV[i]["F_ErrorIndex"]);
                merr.DeviceErrorIndex = Convert.ToInt32(tmpDV[i]["F_DeviceErrorIndex"]);
                merr.DeviceKindIndex = Convert.ToInt32(tmpDV[i]["F_DeviceKindIndex"]);
                merr.DeviceErrorIndex = Convert.ToInt32(tmpDV[i]["F_DeviceErrorIndex"]);
                // For a null name, DBNull.ToString gives an empty string rather than null.
                merr.ErrorName = tmpDV[i]["F_ErrorName"].ToString();
                merr.ErrorLevel = Convert.ToInt32(tmpDV[i]["F_ErrorLevel"]);
                merr.ManageStatus = Convert.ToInt32(tmpDV[i]["F_ManageStatus"]);
                // The key is the decimal digits of the kind followed by the error as three
                // digits, not a sum. Kind 1 with error 35 gives key 1035, and kind 13 with
                // error 135 gives 13135. A concatenation too long for Int32 makes
                // Convert.ToInt32 throw.
                DeviceErrors.Add(Convert.ToInt32(merr.DeviceKindIndex.ToString() + merr.DeviceErrorIndex.ToString("000")), merr);
            }
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="errID"></param>
        /// <returns></returns>
        public static MError GetErrorInfo(int errID)
        {
            // Returns null when the composite key built at load time is absent. Callers must build
            // errID the same way, as kind digits followed by three error digits.
            MError error = null;
            // On a miss, TryGetValue leaves error null, so an unknown errID returns null instead
            // of throwing.
            if (!_DeviceErrors.TryGetValue(errID, out error))
            {
                if (_DeviceErrors.ContainsKey(errID))
                    error = _DeviceErrors[errID];
                else
                    error = null;
            }

            // The returned MError is the cached instance, not a copy.
            return error;
        }
        #endregion

        #region 加载设备信息


        /// <summary>
        /// Null until AddDeviceInfo runs. GetDeviceInfo and the Set methods read the backing field,
        /// so the public setter also changes what they see.
        /// </summary>
        public static Dictionary<int, MDevice> DeviceInfo
        {
            get
            {
                return _DeviceInfo;
            }
            set
            {
                _DeviceInfo = value;
            }
        }

        /// <summary>
        /// 往设备列表中添加数据
        /// </summary>
        public static void AddDeviceInfo()
        {
            // Replaced before the query runs, so a failure part way through leaves an empty or
            // partial device cache.
            DeviceInfo = new Dictionary<int, MDevice>();

            // Every column named below must exist in this result, or the row indexer throws.
            // Adding or renaming a column in the table changes what this loop can read.
            DataView tmpDV = dbo.ExceSQL(@"select * from T_Base_Device ").Tables[0].DefaultView;
            for (int i = 0; i < tmpDV.Count; i++)
            {
                MDevice mdev = new MDevice();
                // Each column follows the same pattern: a null gets a fixed default, otherwise the
                // value is converted. A direct (int) cast needs the column to hold Int32 exactly.
                // Any other numeric type throws InvalidCastException, unlike the Convert.ToInt32
                // used for F_SerialPort and F_SplitByte.
                if (tmpDV[i]["F_AppendBarcode"] == DBNull.Value)
                {
                    mdev.AppendBarcode = 0;
                }
                else
                {
                    mdev.AppendBarcode = (int)tmpDV[i]["F_AppendBarcode"];
                }
                if (tmpDV[i]["F_BeDetected"] == DBNull.Value)
                {
                    mdev.BeDetected = null;
                }
                else
                {
                    mdev.BeDetected = tmpDV[i]["F_BeDetected"].ToString();
                }
                if (tmpDV[i]["F_BindingDevice"] == DBNull.Value)
                {
                    mdev.BindingDevice = null;
                }
                else
                {
                    mdev.BindingDevice = tmpDV[i]["F_BindingDevice"].ToString();
                }
                if (tmpDV[i]["F_BindingDeviceOut"] == DBNull.Value)
                {
                    mdev.BindingDeviceOut = null;
                }
                else
                {
                    mdev.BindingDeviceOut = tmpDV[i]["F_BindingDeviceOut"].ToString();
                }
                if (tmpDV[i]["F_CommType"] == DBNull.Value)
                {
                    mdev.CommType = null;
                }
                else
                {
                    mdev.CommType = tmpDV[i]["F_CommType"].ToString();
                }
                // A null address becomes -1 so it is kept apart from address 0, while a null
                // length just becomes 0.
                if (tmpDV[i]["F_DBW1Address"] == DBNull.Value)
                {
                    mdev.Dbw1Address = -1;
                }
                else
                {
                    mdev.Dbw1Address = (int)tmpDV[i]["F_DBW1Address"];
                }
                if (tmpDV[i]["F_DBWSendLength"] == DBNull.Value)
                {
                    mdev.Dbw1SendLength = 0;
                }
                else
                {
                    mdev.Dbw1SendLength = (int)tmpDV[i]["F_DBWSendLength"];
                }
                if (tmpDV[i]["F_DBW2Address"] == DBNull.Value)
                {
                    mdev.Dbw2Address = -1;
                }
                else
                {
                    mdev.Dbw2Address = (int)tmpDV[i]["F_DBW2Address"];
                }
                if (tmpDV[i]["F_DBWGetLength"] == DBNull.Value)
                {
                    mdev.Dbw2Getlength = 0;
                }
                else
                {
                    // The column value is cast to decimal, so F_DBWGetLength must come back as a
                    // decimal type, unlike the other lengths, which are cast to int.
                    mdev.Dbw2Getlength = (decimal)tmpDV[i]["F_DBWGetLength"];
                }
                // DeviceIndex is the dictionary key. Two rows with a null index both map to 0, and
                // the second Add throws.
                if (tmpDV[i]["F_DeviceIndex"] == DBNull.Value)
                {
                    mdev.DeviceIndex = 0;
                }
                else
                {
                    mdev.DeviceIndex = (int)tmpDV[i]["F_DeviceIndex"];
                }
                if (tmpDV[i]["F_DeviceKindIndex"] == DBNull.Value)
                {
                    mdev.DeviceKind = 0;
                }
                else
                {
                    mdev.DeviceKind = (int)tmpDV[i]["F_DeviceKindIndex"];
                }
                if (tmpDV[i]["F_DeviceName"] == DBNull.Value)
                {
                    mdev.DeviceName = null;
                }
                else
                {
                    mdev.DeviceName = (string)tmpDV[i]["F_DeviceName"];
                }
               
                if (tmpDV[i]["F_DeviceVisual"] == DBNull.Value)
                {
                    mdev.DeviceVisual = 0;
                }
                else
                {
                    mdev.DeviceVisual = (int)tmpDV[i]["F_DeviceVisual"];
                }
                if (tmpDV[i]["F_KeyDevice"] == DBNull.Value)
                {
                    mdev.IfKeyDevice = '0';
                }
                else
                {
                    mdev.IfKeyDevice = Convert.ToChar(tmpDV[i]["F_KeyDevice"]);
                }
                if (tmpDV[i]["F_MaxSendCount"] == DBNull.Value)
                {
                    mdev.MaxSendCount = 0;
                }
                else
                {
                    mdev.MaxSendCount = (int)tmpDV[i]["F_MaxSendCount"];
                }
                if (tmpDV[i]["F_NeedOptimize"] == DBNull.Value)
                {
                    mdev.NeedOptimize = '0';
                }
                else
                {
                    mdev.NeedOptimize = Convert.ToChar(tmpDV[i]["F_NeedOptimize"]);
                }
                if (tmpDV[i]["F_SendInterval"] == DBNull.Value)
                {
                    mdev.SendInterval = 0;
                }
                else
                {
                    mdev.SendInterval = (int)tmpDV[i]["F_SendInterval"];
                }
               
               #region 网络通讯加载网络通讯属性
                   #region 网络通讯
                    //本地IP
                    if (tmpDV[i]["F_LocalIP"] == DBNull.Value)
                    {
                        // Network text fields fall back to an empty string, while DeviceName and
                        // CommType fall back to null. Callers must handle both forms.
                        mdev.LocalIP = "";
                    }
                    else
                    {
                        mdev.LocalIP = (string)tmpDV[i]["F_LocalIP"];
                    }
                    //本地端口
                    if (tmpDV[i]["F_LocalPort"] == DBNull.Value)
                    {
                        mdev.LocalPort = 0 ;
                    }
                    else
                    {
                        mdev.LocalPort = (int)tmpDV[i]["F_LocalPort"];
                    }
               
                    //远程IP
                    if (tmpDV[i]["F_RemoteIP"] == DBNull.Value)
                    {
                        mdev.RemoteIP = "";
                    }
                    else
                    {
                        mdev.RemoteIP = (string)tmpDV[i]["F_RemoteIP"];
                    }
                    //远程端口
                     if (tmpDV[i]["F_RemotePort"] == DBNull.Value)
                    {
                        mdev.RemotePort = 0;
                    }
                    else
                    {
                        mdev.RemotePort = (int)tmpDV[i]["F_RemotePort"];
                    }
                    //OPC通讯OPCProgID
                    if (tmpDV[i]["F_OPCProgID"] == DBNull.Value)
                     {
                         mdev.OPCProgID = "";
                     }
                     else
                     {
                         mdev.OPCProgID = (string)tmpDV[i]["F_OPCProgID"];
                     }
                   #endregion
                
               #endregion

                #region 8.27  出错任务号
                // A null error task number is stored as 0.
                if (tmpDV[i]["F_ErrorTaskNo"] == DBNull.Value)
                {
                    mdev.ErrorTaskNo = 0;
                }
                else
                {
                    mdev.ErrorTaskNo = (int)tmpDV[i]["F_ErrorTaskNo"];
                }
                #endregion

                #region  9.14  增加S52装置是否检测出库信号属性
                // These flags stay text. A null becomes "0"; otherwise the value is whatever
                // ToString gives for the column type, so a bit column would give "True" instead of
                // "1".
                if (tmpDV[i]["F_SendOutDetect"] == DBNull.Value)
                {
                    mdev.SendOutDetect = "0";
                }
                else
                {
                    mdev.SendOutDetect = tmpDV[i]["F_SendOutDetect"].ToString();
                }
                #endregion

                #region  9.20  增加S53装置是否只进行状态检测，不参与其他控制
                if (tmpDV[i]["F_OnlyDetectIO"] == DBNull.Value)
                {
                    mdev.OnlyDetectIO = "0";
                }
                else
                {
                    mdev.OnlyDetectIO = tmpDV[i]["F_OnlyDetectIO"].ToString();
                }
                #endregion

                #region  9.25  增加S54 是否使用公共DB块进行通讯
                if (tmpDV[i]["F_UseCommonDB"] == DBNull.Value)
                {
                    mdev.UseCommonDB = "0";
                }
                else
                {
                    mdev.UseCommonDB = tmpDV[i]["F_UseCommonDB"].ToString();
                }
                #endregion

                #region 10.25  增加S64、S65 为双工位堆垛机新增属性是否关联双工位，是否启用双工位检测和是否启用双工位操作
                if (tmpDV[i]["F_IfCorrelDoubleFork"] == DBNull.Value)
                {
                    mdev.IfCorrelDoubleFork = "0";
                }
                else
                {
                    mdev.IfCorrelDoubleFork = tmpDV[i]["F_IfCorrelDoubleFork"].ToString();
                }
                if (tmpDV[i]["F_DoubleForkDetect"] == DBNull.Value)
                {
                    mdev.DoubleForkDetect = "0";
                }
                else
                {
                    mdev.DoubleForkDetect = tmpDV[i]["F_DoubleForkDetect"].ToString();
                }
                if (tmpDV[i]["F_DoubleFork"] == DBNull.Value)
                {
                    mdev.DoubleFork = "0";
                }
                else
                {
                    mdev.DoubleFork = tmpDV[i]["F_DoubleFork"].ToString();
                }
                #endregion

                #region 11.28 串口通讯改造
                if (tmpDV[i]["F_SerialPort"] == DBNull.Value)
                {
                    mdev.SerialPort = 0;
                }
                else
                {
                    // Convert.ToInt32 takes any numeric type or numeric string here, so this
                    // column is more forgiving than the cast columns above.
                    mdev.SerialPort = Convert.ToInt32(tmpDV[i]["F_SerialPort"]);
                }

                if (tmpDV[i]["F_CommSettings"] == DBNull.Value)
                {
                    mdev.CommSettings = "0";
                }
                else
                {
                    mdev.CommSettings = tmpDV[i]["F_CommSettings"].ToString();
                }
                #endregion

                #region S7.Net连接
                if (tmpDV[i]["F_S7Connection"] == DBNull.Value)
                {
                    // A null connection column gets this fixed connection name, so every device
                    // without its own value shares it.
                    mdev.S7Connection = "S7:[S7 connection_1]";
                }
                else
                {
                    mdev.S7Connection = tmpDV[i]["F_S7Connection"].ToString();
                }
                #endregion S7.Net连接

                #region 拆分字节号
                if (tmpDV[i]["F_SplitByte"] == DBNull.Value)
                {
                    // A null becomes -1, kept apart from a real split byte of 0.
                    mdev.SplitByte = -1;
                }
                else
                {
                    mdev.SplitByte = Convert.ToInt32(tmpDV[i]["F_SplitByte"]);
                }
                #endregion 拆分字节号

                // The device is added only after all its fields are set. A duplicate DeviceIndex
                // throws ArgumentException and stops the load, leaving the devices read so far in
                // place.
                DeviceInfo.Add(mdev.DeviceIndex, mdev);
            }
        }
        /// <summary>
        /// 依据索引读数据源
        /// </summary>
        /// <param name="DeviceIndex"></param>
        /// <returns></returns>
        public static MDevice GetDeviceInfo(int DeviceIndex)
        {
            // Returns the shared cached object. A caller that changes its properties changes the
            // cache without going through SetDeviceInfo.
            if (_DeviceInfo.ContainsKey(DeviceIndex))
                return _DeviceInfo[DeviceIndex];
            else
                return null;
        }

        /// <summary>
        /// 修改数据(各设备上传到数据中心的状态)
        /// </summary>
        /// <param name="deviceinfo">数据</param>
        public static void SetDeviceInfo(MDevice deviceinfo)
        {
            // Copies eight runtime fields from the given object onto the cached device with the
            // same DeviceIndex. Configuration, LastRunState, ReturnMessage and ZCoor are left
            // alone. An index that was not loaded throws KeyNotFoundException.
            _DeviceInfo[deviceinfo.DeviceIndex].ErrorCode = deviceinfo.ErrorCode;
            _DeviceInfo[deviceinfo.DeviceIndex].HaveGoods = deviceinfo.HaveGoods;
            _DeviceInfo[deviceinfo.DeviceIndex].RunState = deviceinfo.RunState;
            _DeviceInfo[deviceinfo.DeviceIndex].TaskNo = deviceinfo.TaskNo;
            _DeviceInfo[deviceinfo.DeviceIndex].XCoor = deviceinfo.XCoor;
            _DeviceInfo[deviceinfo.DeviceIndex].YCoor = deviceinfo.YCoor;
            _DeviceInfo[deviceinfo.DeviceIndex].ControlMode = deviceinfo.ControlMode;
            _DeviceInfo[deviceinfo.DeviceIndex].Barcode = deviceinfo.Barcode;
        }

        public static void SetDeviceMessage(MDevice deviceinfo)
        {
            // Only the array reference is stored, so later changes to the caller's array also show
            // up in the cached device.
            _DeviceInfo[deviceinfo.DeviceIndex].ReturnMessage = deviceinfo.ReturnMessage;
        }

        public static void SetDeviceLastRunState(MDevice deviceinfo)
        {
            // LastRunState is written only here, apart from SetDeviceInfo, so it can hold the
            // earlier state while RunState is updated.
            _DeviceInfo[deviceinfo.DeviceIndex].LastRunState = deviceinfo.LastRunState;
        }


        #endregion


        #region 加载IO通信的状态

        // 本位机IO状态字段
        public static Dictionary<string, MIOControlStatus> IOControlStatus
        {
            get
            {
                return _IOControlStatus;
            }
            set
            {
                _IOControlStatus = value;
            }
        }

        /// <summary>
        /// 加载IO通信的状态
        /// </summary>
        public static void AddIOControlStatus()
        {
            // Replaced before the query runs, so a failed load leaves an empty or partial status
            // map.
            IOControlStatus = new Dictionary<string, MIOControlStatus>();
            DataView tmpDV = dbo.ExceSQL(@"SELECT * FROM T_Base_IOControlStatus ").Tables[0].DefaultView;
            for (int i = 0; i < tmpDV.Count; i++)
            {
                MIOControlStatus mIOControlStatus = new MIOControlStatus();
                // No null check here: a null code becomes an empty string and is still used as the
                // key. A second row with the same code makes Add throw.
                mIOControlStatus.StatusCode = tmpDV[i]["F_StatusCode"].ToString();
                if (tmpDV[i]["F_StatusID"] == DBNull.Value)
                {
                    mIOControlStatus.StatusID = 0;
                }
                else
                {
                    mIOControlStatus.StatusID = Convert.ToInt32(tmpDV[i]["F_StatusID"]);
                }
                if (tmpDV[i]["F_Remark"] == DBNull.Value)
                {
                    // A missing remark is stored as "-" rather than null or empty.
                    mIOControlStatus.Remark = "-";
                }
                else
                {
                    mIOControlStatus.Remark = tmpDV[i]["F_Remark"].ToString();
                }
                IOControlStatus.Add(mIOControlStatus.StatusCode, mIOControlStatus);
            }
        }

        /// <summary>
        /// 依据索引读数据源
        /// </summary>
        /// <param name="StatusCode"></param>
        /// <returns></returns>
        public static MIOControlStatus GetIOControlStatus(string StatusCode)
        {
            // ContainsKey throws ArgumentNullException for a null StatusCode. It also throws
            // NullReferenceException if AddIOControlStatus has not run.
            if (_IOControlStatus.ContainsKey(StatusCode))
                return _IOControlStatus[StatusCode];
            else
                return null;
        }

        

        #endregion

        //自动化管理系统库数据链接
       public static DBFactory.DBOperator dboM = new DBFactory.DBOperator("ManConnString", "ManDBFactory");
    }
}
