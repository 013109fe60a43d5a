/*
 * Turns the shared PLC feedback buffer CStaticClass.AllReturns into device states, photoelectric
 * bits and route availability. Readers find a device's bytes by subtracting the Dbw2Address of
 * device 65534, which must be of kind 28, from the device's own address. They return -1 or null
 * when the buffer, the device data or the offset is unusable. SetStackState and SetDeviceState
 * compare fresh codes with each cached ErrorCode, write changes through UpdateErrorCode and then
 * call AlterRoute, which sums the stored error codes of every route holding the device to close or
 * reopen it; SetRouteStatus only calls AlterRoute. StartListen runs SetDeviceState on a background
 * thread every 200 ms until EndListen sets the stop flag, and all three passes share
 * CStaticClass.routetime for their periodic resend.
 */
using System;
namespace ControlSystem
{
    public static class CParseStack    
    {
        /// <summary>
        /// Latest error text from any pass or reader here; each failure overwrites it, so it holds
        /// only the most recent message, and the loops keep running after recording it.
        /// </summary>
        private static string _CParsePLCError = "";
        public static string CParsePLCError
        {
            get { return _CParsePLCError; }
            set { _CParsePLCError = value; }
        }
        /// <summary>
        /// LockData serialises SetDeviceState and LockStack serialises SetStackState; they are
        /// different objects, so one pass does not wait for the other, and SetRouteStatus and
        /// AlterRoute take neither lock.
        /// </summary>
        private static object LockData = new object();
        private static object LockStack = new object();
        /// <summary>
        /// One buffer shared by every AlterRoute call, emptied with Remove before each statement is
        /// built; its text is only meaningful between that reset and the ExceSQL or ExecuteSql call
        /// that follows.
        /// </summary>
        private static System.Text.StringBuilder sql = new System.Text.StringBuilder();
        /// <summary>
        /// Serves the device and task queries of the readers and passes, and the writes in
        /// UpdateErrorCode.
        /// </summary>
        private static DBFactory.DBOperator dbo = new DBFactory.DBOperator();
        /// <summary>
        /// Serves SetRouteStatus and the route queries and updates in AlterRoute.
        /// </summary>
        private static DBFactory.DBOperator dboRoute = new DBFactory.DBOperator();
        /// <summary>
        /// Opened from the ManConnString and ManDBFactory settings; used only to mirror route
        /// status changes into IO_CONTROL_ROUTE.
        /// </summary>
        private static DBFactory.DBOperator dboMan = new DBFactory.DBOperator("ManConnString", "ManDBFactory");
        /// <summary>
        /// Read once when the class is first used. Every reader requires its DeviceKind to be 28
        /// and treats its Dbw2Address as the address of AllReturns[0]: a device at address 112
        /// against a base of 100 starts at AllReturns[12], and a device below the base gives a
        /// negative offset.
        /// </summary>
        private static Model.MDevice devinfo28 = Model.CGetInfo.GetDeviceInfo(65534);
        /// <summary>
        /// Scratch holder shared by GetDevicePhotoelectricRoute and GetDeviceStateRoute; each call
        /// replaces it with the cached info of the device it was given, so after a call it
        /// describes that last device only.
        /// </summary>
        private static Model.MDevice devinfoRoute;
        /// <summary>
        /// 开始监听设备状态
        /// </summary>
        private static void BeginListen()
        {
            // Runs until EndListen sets exitThread; an exception from a pass is stored in
            // _CParsePLCError and the loop carries on with the next round instead of ending the
            // thread.
            while (!exitThread)
            {
                try
                {
                    SetDeviceState();
                }
                catch (Exception e)
                {
                    _CParsePLCError = e.Message;
                }
                // Sets the polling period: one round takes the time of a full SetDeviceState pass
                // plus 200 ms, and without the pause the per-device database queries would repeat
                // back to back.
                System.Threading.Thread.Sleep(200);
            }
        }
        //路径服务
        private static void BeginListenRoute()
        {
            // Same loop for SetRouteStatus but with no pause, so passes follow one another as fast
            // as the queries return; StartListen starts only BeginListen.
            while (!exitThread)
            {
                try
                {
                    SetRouteStatus();
                }
                catch (Exception e)
                {
                    _CParsePLCError = e.Message;
                }
            }
        }
        /// <summary>
        /// The polling thread created by the latest StartListen call; null before the first start
        /// and after EndListen.
        /// </summary>
        private static System.Threading.Thread mystackthread;
        public static void EndListen()
        {
            // The flag is set first so the loop would also stop by itself at its next test; Abort
            // then ends the thread at once, even in the middle of a pass. With no thread running
            // the call only sets the flag.
            exitThread = true;
            if (mystackthread != null)
            {
                mystackthread.Abort();
                mystackthread = null;
            }
        }
        public static void StartListen()
        {
            // The flag must be cleared before the thread starts, or a loop started after EndListen
            // would leave at its first test. Each call creates a new thread and keeps a reference
            // to the newest one only.
            exitThread = false;
            mystackthread = new System.Threading.Thread(new System.Threading.ThreadStart(BeginListen));
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            mystackthread.IsBackground = true;
            mystackthread.Start();
        }
       
        /// <summary>
        /// 读取所在堆垛机光电状态
        /// </summary>
        /// <param name="deviceIdx">设备号</param>
        /// <returns>0没有检测到，1检测到</returns>
        public static int GetDevicePhotoelectric(int deviceIdx)
        {
            // Returns 1 or 0 for the bit, or -1 when the base device is not kind 28, the buffer is
            // null, the device has no row of kind 14 or 18 with an address, the offset is
            // negative, or any step throws, such as an index past the end of AllReturns. Callers
            // must treat -1 as unknown, not as a reading.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // The device row is fetched from the database on every call rather than
                        // from the cached device info, and only kinds 14 and 18 with a non-null
                        // address qualify.
                        System.Data.DataView dv = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE ((F_DeviceKindIndex = 14) OR (F_DeviceKindIndex = 18)) and (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx).Tables[0].DefaultView;
                        int abit = 0;//起始位
                        int returnData = 0;
                        if (dv.Count > 0)
                        {
                            int iReadPlace = (System.Convert.ToInt32(dv[0]["F_DBW2Address"]) - devinfo28.Dbw2Address);//起始字节
                            // F_DBWGetLength is turned into a bit number: multiplied by 8, reduced
                            // by 1 and rounded to an integer. Up to 7 it is a bit of the device's
                            // own byte; above 7 the next byte is used and 8 is subtracted. For
                            // example 0.5 gives 3, bit 3 of the first byte, while 1.5 gives 11,
                            // which becomes bit 3 of the next byte.
                            if (System.Convert.ToInt32(System.Convert.ToDecimal(dv[0]["F_DBWGetLength"])*8-1) > 7)//Abit为开始前9位
                            {
                                abit = System.Convert.ToInt32(System.Convert.ToDecimal(dv[0]["F_DBWGetLength"]) * 8-1) - 8;
                                ++iReadPlace;                            
                            }
                            else//Abit为开始前9位
                            {
                                abit = System.Convert.ToInt32(System.Convert.ToDecimal(dv[0]["F_DBWGetLength"]) * 8-1);
                            }
                            // Only the lower bound is checked here; an offset past the end of
                            // AllReturns throws and the catch turns it into -1.
                            if (iReadPlace >= 0)
                            {
                                returnData = CommonClassLib.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[iReadPlace], abit);
                            return returnData;
                            }
                            else { return -1; }
                        }
                    else { return -1; }
                }
                else { return -1; }
                 }
                else { return -1; }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 读取所在堆垛机光电状态（带参数）
        /// </summary>
        /// <param name="abit">0-7</param>
        /// <returns>0没有检测到，1检测到</returns>
        public static int GetDevicePhotoelectric(int deviceIdx, int abit)
        {
            // Same result codes as the one-argument overload, but the byte address comes from
            // F_SplitByte and the caller picks the bit. A device whose F_SplitByte is negative or
            // absent has no row and gets -1. abit spans two bytes: 10 becomes bit 2 of the byte
            // after F_SplitByte, while 3 stays bit 3 of that byte.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        System.Data.DataView dv = dbo.ExceSQL("SELECT F_SplitByte  FROM T_Base_Device WHERE  F_DeviceIndex=" + deviceIdx+" and F_SplitByte>=0").Tables[0].DefaultView;
                        int returnData = 0;
                        if (dv.Count > 0)
                        {
                            int iReadPlace = (System.Convert.ToInt32(dv[0]["F_SplitByte"]) - devinfo28.Dbw2Address);//起始字节
                            if (abit > 7)//Abit为开始前9位
                            {
                                abit = abit - 8;
                                ++iReadPlace;
                            }
                        
                            if (iReadPlace >= 0)
                            {
                                returnData = CommonClassLib.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[iReadPlace], abit);
                                return returnData;
                            }
                            else { return -1; }
                        }
                        else { return -1; }
                    }
                    else { return -1; }
                }
                else { return -1; }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 读取设备状态
        /// </summary>
        /// <param name="deviceIdx"></param>
        /// <returns>int[6]
        /// 数据[0]=当前运行状态：0=正常待命，1=正常运行，2=故障/告警;
        /// 数据[1]=故障代码（0表示无故障）；
        /// 数据[2]=任务号，具体含义由后台程序解析；
        /// 数据[3]=当前X坐标，单位：毫米；
        /// 数据[4]=当前Y坐标，单位：毫米
        ///数据[5]=设备号</returns>
        public static int[] GetDeviceState(int deviceIdx)
        {
            // Returns null when the base device is not kind 28, the buffer is null, the device has
            // no row with an address, or any read throws, for instance for an offset outside
            // AllReturns. A kind outside 1 to 5 still returns an array, but of six zeros, so
            // element 5 is 0 rather than the device number.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // The row is looked up by number alone, whatever its kind; the kind column
                        // then selects the byte layout below.
                        System.Data.DataView dv = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx).Tables[0].DefaultView;
                        if (dv.Count > 0)
                        {
                            int iReadPlace = (System.Convert.ToInt32(dv[0]["F_DBW2Address"]) - devinfo28.Dbw2Address);//起始字节
                            int iReadLength = System.Convert.ToInt32(System.Convert.ToDecimal(dv[0]["F_DBWGetLength"]));//读取字节数
                            int[] datas = new int[6];
                            // Each layout starts at the device's offset: byte 0 gives element 0,
                            // byte 1 element 1, and bytes 2 and 3 the task number high byte first,
                            // so 0x01 and 0x2C give 300. Kind 1 also builds X from bytes 4 to 7
                            // and Y from bytes 8 to 11, kind 4 only X, kinds 2 and 3 no
                            // coordinates, and kind 5 only elements 0 and 1.
                            switch (dv[0]["F_DeviceKindIndex"].ToString())
                            {
                                case "1"://RGV
                                    datas[0] = CStaticClass.AllReturns[iReadPlace];
                                    datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                    datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                    datas[3] = CStaticClass.AllReturns[iReadPlace + 7] + (CStaticClass.AllReturns[iReadPlace + 6] << 8) + (CStaticClass.AllReturns[iReadPlace + 5] << 16) + (CStaticClass.AllReturns[iReadPlace + 4]);
                                    datas[4] = CStaticClass.AllReturns[iReadPlace + 11] + (CStaticClass.AllReturns[iReadPlace + 10] << 8) + (CStaticClass.AllReturns[iReadPlace + 9] << 16) + (CStaticClass.AllReturns[iReadPlace + 8]);
                                    datas[5] = deviceIdx;
                                    break;
                                case "2"://链条机
                                case "3"://辊床
                                    datas[0] = CStaticClass.AllReturns[iReadPlace];
                                    datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                    datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                    datas[3] = 0;
                                    datas[4] = 0;
                                    datas[5] = deviceIdx;
                                    break;
                                case "4"://Stacker
                                    datas[0] = CStaticClass.AllReturns[iReadPlace];
                                    datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                    datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                    datas[3] = CStaticClass.AllReturns[iReadPlace + 7] + (CStaticClass.AllReturns[iReadPlace + 6] << 8) + (CStaticClass.AllReturns[iReadPlace + 5] << 16) + (CStaticClass.AllReturns[iReadPlace + 4]);
                                    datas[4] = 0;
                                    datas[5] = deviceIdx;
                                    break;
                                case "5"://AGC
                                    datas[0] = CStaticClass.AllReturns[iReadPlace];
                                    datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                    datas[2] = 0;
                                    datas[3] = 0;
                                    datas[4] = 0;
                                    datas[5] = deviceIdx;
                                    break;
                               
                                default://无值
                                    break;
                            }
                            return datas;
                        }
                        return null;
                    }
                    return null;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 读取所在堆垛机光电状态
        /// </summary>
        /// <param name="deviceIdx">设备号</param>
        /// <returns>0没有检测到，1检测到</returns>
        public static int GetDevicePhotoelectricRoute(int deviceIdx)
        {
            // Route variant of GetDevicePhotoelectric: address and bit data come from the cached
            // device info instead of a database query, and a device whose cached kind is not 14 or
            // 18 gets -1. The bit arithmetic is the same: Dbw2Getlength times 8 minus 1, and above
            // 7 the next byte is read with 8 subtracted.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // Stored in the shared devinfoRoute field; any exception from here on ends
                        // in the catch and gives -1.
                        devinfoRoute = Model.CGetInfo.GetDeviceInfo(deviceIdx);
                        {
                            int abit = 0;//起始位
                            int returnData = 0;
                            if (devinfoRoute.DeviceKind == 14 || devinfoRoute.DeviceKind == 18)
                            {
                                int iReadPlace = (devinfoRoute.Dbw2Address - devinfo28.Dbw2Address);//起始字节
                                if (System.Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8-1) > 7)//Abit为开始前9位
                                {
                                    abit = System.Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8-1) - 8;
                                    ++iReadPlace;
                                }
                                else//Abit为开始前9位
                                {
                                    abit = System.Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8-1);
                                }
                                if (iReadPlace >= 0)
                                {
                                    returnData = CommonClassLib.CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[iReadPlace], abit);
                                    return returnData;
                                }
                                else { return -1; }
                            }
                            else { return -1; }
                        }
                     }
                    else { return -1; }
                }
                else { return -1; }
            }
            catch
            {
                return -1;
            }
        }
         
        /// <summary>
        /// 读取设备状态
        /// </summary>
        /// <param name="deviceIdx"></param>
        /// <returns>int[6]
        /// 数据[0]=当前运行状态：0=正常待命，1=正常运行，2=故障/告警;
        /// 数据[1]=故障代码（0表示无故障）；
        /// 数据[2]=任务号，具体含义由后台程序解析；
        /// 数据[3]=当前X坐标，单位：毫米；
        /// 数据[4]=当前Y坐标，单位：毫米
        ///数据[5]=设备号</returns>
        public static int[] GetDeviceStateRoute(int deviceIdx)
        {
            // Same byte layouts as GetDeviceState for kinds 1 to 4, but read through the cached
            // device info. Kind 5 has no case here, so like any unlisted kind it yields six zeros
            // instead of its state bytes.
            try
            {
                if (devinfo28.DeviceKind == 28)
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        devinfoRoute = Model.CGetInfo.GetDeviceInfo(deviceIdx);
                        {
                            // A cached address of -1 is treated as no feedback block and gives
                            // null; without this test the offset would be computed from -1 and
                            // point at unrelated bytes or outside the buffer.
                            if (devinfoRoute.Dbw2Address != -1)
                            {
                                int iReadPlace = (devinfoRoute.Dbw2Address - devinfo28.Dbw2Address);//起始字节
                                int iReadLength = System.Convert.ToInt32(devinfoRoute.Dbw2Getlength);//读取字节数
                                int[] datas = new int[6];
                                switch (devinfoRoute.DeviceKind.ToString())
                                {
                                    case "1"://RGV
                                        datas[0] = CStaticClass.AllReturns[iReadPlace];
                                        datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                        datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                        datas[3] = CStaticClass.AllReturns[iReadPlace + 7] + (CStaticClass.AllReturns[iReadPlace + 6] << 8) + (CStaticClass.AllReturns[iReadPlace + 5] << 16) + (CStaticClass.AllReturns[iReadPlace + 4]);
                                        datas[4] = CStaticClass.AllReturns[iReadPlace + 11] + (CStaticClass.AllReturns[iReadPlace + 10] << 8) + (CStaticClass.AllReturns[iReadPlace + 9] << 16) + (CStaticClass.AllReturns[iReadPlace + 8]);
                                        datas[5] = deviceIdx;
                                        break;
                                    case "2"://链条机
                                    case "3"://辊床
                                        datas[0] = CStaticClass.AllReturns[iReadPlace];
                                        datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                        datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                        datas[3] = 0;
                                        datas[4] = 0;
                                        datas[5] = deviceIdx;
                                        break;
                                    case "4"://Stacker
                                        datas[0] = CStaticClass.AllReturns[iReadPlace];
                                        datas[1] = CStaticClass.AllReturns[iReadPlace + 1];
                                        datas[2] = (CStaticClass.AllReturns[iReadPlace + 2] << 8) + CStaticClass.AllReturns[iReadPlace + 3];
                                        datas[3] = CStaticClass.AllReturns[iReadPlace + 7] + (CStaticClass.AllReturns[iReadPlace + 6] << 8) + (CStaticClass.AllReturns[iReadPlace + 5] << 16) + (CStaticClass.AllReturns[iReadPlace + 4]);
                                        datas[4] = 0;
                                        datas[5] = deviceIdx;
                                        break;

                                    default://无值
                                        break;
                                }
                                return datas;
                            }
                            return null;
                         }
                        
                     }
                    return null;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Refreshes the cached state of each kind-1 device from the PLC buffer, records error
        /// changes in the database and the routes, derives HaveGoods, target location and barcode,
        /// and reports run-state changes. LockStack is held for the whole pass, and an exception
        /// not caught inside ends the pass for the devices still to come and is stored in
        /// CParsePLCError.
        /// </summary>
        public static void SetStackState()
        {
            lock (LockStack)
            {
                try
                {
                    DateTime t1 = DateTime.Now;
                    bool isaltered = false;
                    bool isupdatest = true;
                    // isaltered stays false in both branches, so this pass writes only when a code
                    // changes; the test still resets the shared CStaticClass.routetime every 30
                    // seconds, which also restarts the resend interval seen by SetDeviceState and
                    // SetRouteStatus.
                    if (CStaticClass.routetime.AddSeconds(30) <= DateTime.Now)
                    {
                        isaltered = false;
                        CStaticClass.routetime = DateTime.Now;
                    }
                    foreach (Model.MDevice mydevice in Model.CGetInfo.DeviceInfo.Values)
                    {
                        DateTime t = DateTime.Now;
                        // Only devices of kind 1 are processed; any other device is passed over
                        // without a read or a write.
                        if (mydevice.DeviceKind == 1)
                        {
                            if (mydevice.DeviceIndex == 11003)
                            {
                                mydevice.DeviceIndex = 11003;
                            }

                            if (mydevice.DeviceKind == 1 || mydevice.DeviceKind == 4)
                            {
                                // A null result means the device could not be read; continue skips
                                // the goods, task, cache write-back and reporting steps for it,
                                // leaving its cached values unchanged.
                                int[] result = GetDeviceState(mydevice.DeviceIndex);
                                if (result == null)
                                    continue;
                                // Codes from 30 up are alarms. On a change from the cached
                                // ErrorCode the code is written to T_Base_Device first and
                                // AlterRoute runs next, because AlterRoute sums F_ErrorCode from
                                // that table and must see the new value. For example 0 then 45
                                // writes 45 and may close routes through the device; 45 again
                                // writes nothing.
                                if (result[1] >= 30)//报警
                                {
                                    if (isaltered)
                                    {
                                        UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }

                                    if (result[1] != mydevice.ErrorCode)
                                    {
                                        UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }
                                    mydevice.ErrorCode = result[1];
                                    mydevice.RunState = 2;
                                }
                                else if (result[1] == 0 || result[1] == 1 || result[1]==2)
                                {
                                    // Codes 0, 1 and 2 are normal: the database gets 0 while
                                    // AlterRoute gets the raw code, which is below 30 and so can
                                    // reopen routes whose devices all sum to 0. The cache keeps
                                    // the raw code, so 0 to 1 also counts as a change;
                                    // UpdateErrorCode then matches no row, since the stored value
                                    // is already 0.
                                    if (isaltered)
                                    {
                                        UpdateErrorCode(mydevice.DeviceIndex, 0);
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }
                                    if (result[1] != mydevice.ErrorCode)
                                    {
                                        UpdateErrorCode(mydevice.DeviceIndex, 0);
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }
                                    // Code 2 is kept as RunState 5, which the reporting step below
                                    // folds into 0 together with code 0.
                                    if(result[1]==2)
                                    {
                                        mydevice.RunState = 5;//停止
                                    }
                                    else
                                    {
                                        mydevice.RunState = result[1];
                                    }
                                    mydevice.ErrorCode = result[1];
                                }
                                // Codes 3 to 29 match neither branch above, so ErrorCode and
                                // RunState keep their previous values, while task number and
                                // coordinates are refreshed on every successful read.
                                mydevice.TaskNo = result[2];
                                mydevice.XCoor = result[3];
                                mydevice.YCoor = result[4];
                            }
                            int iGoods = 0;
                            int iGoodsOut = 0;
                            string[] splitsection;
                            char[] splitter = { '.' };
                            int first = 0;
                            int secound = 0;
                            // BindingDevice is read as a device number and a bit joined by a dot,
                            // so 12001.3 asks GetDevicePhotoelectric(12001, 3). A part that fails
                            // to parse becomes 0, and a value without a dot throws at
                            // splitsection[1], which the outer catch turns into the end of the
                            // whole pass.
                            if (mydevice.BindingDevice != null)
                            {
                                splitsection = mydevice.BindingDevice.Split(splitter);
                                int.TryParse(splitsection[0], out first);
                                int.TryParse(splitsection[1], out secound);
                                iGoods = GetDevicePhotoelectric(first, secound);
                            }
                            // BindingDeviceOut uses the same device-dot-bit form; its reading is
                            // added to the first one below.
                            if (mydevice.BindingDeviceOut != null)
                            {
                                splitsection = mydevice.BindingDeviceOut.Split(splitter);
                                int.TryParse(splitsection[0], out first);
                                int.TryParse(splitsection[1], out secound);
                                iGoodsOut = GetDevicePhotoelectric(first, secound);
                            }
                            // Either sensor reading 1 sets HaveGoods, but a -1 from a failed read
                            // lowers the sum: 1 and -1 give 0 and HaveGoods false, while 1 and 0
                            // give true.
                            if (iGoods + iGoodsOut >= 1)
                            {
                                mydevice.HaveGoods = true;
                            }
                            else
                            {
                                mydevice.HaveGoods = false;
                            }
                            // Looks up the current task by TaskNo; with no matching row both
                            // Barcode and ArrowLocation are cleared. For kind 1 the target joins
                            // F_NumParam4, 5 and 6 with the row, column and layer characters, so
                            // 2, 15 and 3 give 2排15列3层.
                            System.Data.DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6, F_TxtParam FROM T_Monitor_Task WHERE (F_MonitorIndex = " + mydevice.TaskNo + ")").Tables[0].DefaultView;
                            if (dv.Count > 0)
                            {
                                if (mydevice.DeviceKind == 1)
                                {
                                    mydevice.ArrowLocation = dv[0]["F_NumParam4"].ToString() + "排" + dv[0]["F_NumParam5"].ToString() + "列" + dv[0]["F_NumParam6"].ToString() + "层";
                                }
                                if (mydevice.DeviceKind == 4)
                                {
                                    mydevice.ArrowLocation = dv[0]["F_NumParam1"].ToString();
                                }
                                if (mydevice.DeviceKind == 2)
                                {
                                    mydevice.ArrowLocation = dv[0]["F_NumParam4"].ToString();
                                }
                                mydevice.Barcode = dv[0]["F_TxtParam"].ToString();
                            }
                            else
                            {
                                mydevice.Barcode = "";
                                mydevice.ArrowLocation = "";
                            }
                            dv = null;

                            // The device is written back to the shared cache before the run-state
                            // report, so the cache holds this pass's values even if the report
                            // below fails.
                            Model.CGetInfo.SetDeviceInfo(mydevice);
                            if (isupdatest)
                            {
                                // Run state is reported in a reduced form for kinds 1, 2, 3 and 5:
                                // 0 and 5 become 0, 4 becomes 3, and any other value passes
                                // through, so 2 stays 2. LastRunState is set and
                                // SetDeviceLastRunState called only when this reduced value
                                // changes; a failure there is recorded with the device number and
                                // the pass goes on.
                                if (mydevice.DeviceKind == 1 || mydevice.DeviceKind == 2 || mydevice.DeviceKind == 3 || mydevice.DeviceKind == 5)
                                {
                                    int temlastst = 0;
                                    if (mydevice.RunState == 0 || mydevice.RunState == 5)
                                    {
                                        temlastst = 0;
                                    }
                                    else if (mydevice.RunState == 4)
                                    {
                                        temlastst = 3;
                                    }
                                    else { temlastst = mydevice.RunState; }
                                    if (mydevice.LastRunState != temlastst)
                                    {
                                        try
                                        {
                                            string datenow = DateTime.Now.ToString("u");
                                            datenow = datenow.Substring(0, datenow.Length - 1);

                                            mydevice.LastRunState = temlastst;

                                            Model.CGetInfo.SetDeviceLastRunState(mydevice);
                                        }
                                        catch (Exception ee)
                                        {
                                            CParsePLCError = "上报设备" + mydevice.DeviceIndex + "的设备状态时发生错误:" + ee.Message;
                                        }
                                    }
                                }
                            }
                            DateTime t2 = DateTime.Now;
                            // Per-device timing goes to the trace listeners only and has no effect
                            // on state.
                            System.Diagnostics.Trace.WriteLine(mydevice.DeviceName + "*****" + (t2 - t).ToString());
                        }

                    }
                    DateTime t3 = DateTime.Now;
                    System.Diagnostics.Trace.WriteLine("SetStackState" + (t3 - t1).ToString());
                }
                catch (Exception e)
                {
                    CParsePLCError = ("解析PLC反馈数据的记录设备状态时发生错误：" + e.Message);
                }
            }
        }

        /// <summary>
        /// Main polling pass run by BeginListen: for each kind-1 device it applies the lock flag or
        /// the PLC state, writes error codes and route changes, and fills goods, target, barcode
        /// and reported run state as SetStackState does. Unlike SetStackState it also resends the
        /// current codes every 30 seconds.
        /// </summary>
        public static void SetDeviceState()
        {
            lock (LockData)
            {
                try
                {
                    DateTime t1 = DateTime.Now;
                    bool isaltered = false;
                    bool isupdatest = true;
                    // Once the shared routetime is 30 seconds old, isaltered turns true and the
                    // timestamp is reset at once, so exactly this pass resends: every device
                    // writes its current code and calls AlterRoute even when nothing changed,
                    // which brings the route tables back in line with the device table.
                    if (CStaticClass.routetime.AddSeconds(30) <= DateTime.Now)
                    {
                        isaltered = true;
                        CStaticClass.routetime = DateTime.Now;
                    }
                    foreach (Model.MDevice mydevice in Model.CGetInfo.DeviceInfo.Values)
                    {
                        // Only devices of kind 1 enter the body, and every later step for a
                        // device, including the cache write-back and the run-state report, happens
                        // inside this test.
                        if (mydevice.DeviceKind == 1)
                        {
                            // A row here means the device's F_LockedState is -1. Such a device
                            // takes error code 98, which AlterRoute treats as an alarm because it
                            // is 30 or more, and skips the PLC read, so its task, coordinates and
                            // goods are not refreshed while in this state. On a resend pass 98 may
                            // be written and routed twice.
                            System.Data.DataView dv = dbo.ExceSQL("SELECT F_DeviceIndex FROM T_Base_Device WHERE (F_LockedState = - 1) and F_DeviceIndex=" + mydevice.DeviceIndex).Tables[0].DefaultView;
                            if (dv.Count > 0)
                            {
                                if (isaltered)
                                {
                                    UpdateErrorCode(mydevice.DeviceIndex, 98);
                                    AlterRoute(mydevice.DeviceIndex, 98);
                                }

                                // RunState 4 is set only on the transition to 98; the reporting
                                // step later turns it into 3.
                                if (mydevice.ErrorCode != 98)
                                {
                                    UpdateErrorCode(mydevice.DeviceIndex, 98);
                                    AlterRoute(mydevice.DeviceIndex, 98);
                                    mydevice.RunState = 4;
                                }
                                mydevice.ErrorCode = 98;
                            }
                            else
                            {
                                if (mydevice.DeviceIndex == 11003)
                                {
                                    mydevice.DeviceIndex = 11003;
                                }

                                if (mydevice.DeviceKind == 2 || mydevice.DeviceKind == 3 || mydevice.DeviceKind == 5 || mydevice.DeviceKind == 17)
                                {

                                    if (mydevice.OnlyDetectIO == "1")
                                    {
                                        mydevice.RunState = GetDevicePhotoelectric(System.Convert.ToInt32(mydevice.DeviceIndex.ToString() + "7"));
                                        if (isaltered)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, 0);
                                            AlterRoute(mydevice.DeviceIndex, 0);
                                        }
                                        if (mydevice.ErrorCode != 0)
                                        {
                                            AlterRoute(mydevice.DeviceIndex, 0);
                                        }
                                        int iready = 0;
                                        if (GetDevicePhotoelectric(System.Convert.ToInt32(mydevice.DeviceIndex.ToString() + "6")) == 1)
                                        {
                                            if (isaltered)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, 97);
                                                AlterRoute(mydevice.DeviceIndex, 97);
                                            }
                                            mydevice.RunState = 2;
                                            if (mydevice.ErrorCode != 97)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, 97);
                                                AlterRoute(mydevice.DeviceIndex, 97);
                                            }
                                            iready = 97;
                                        }

                                        if (isaltered)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, iready);
                                            AlterRoute(mydevice.DeviceIndex, iready);
                                        }

                                        if (mydevice.ErrorCode != iready)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, iready);
                                            AlterRoute(mydevice.DeviceIndex, iready);
                                        }
                                        mydevice.ErrorCode = iready;

                                    }
                                    else
                                    {
                                        int[] result = GetDeviceState(mydevice.DeviceIndex);
                                        if (result == null)
                                            continue;
                                        // Same classification as for stackers: from 30 up is an
                                        // alarm, 0 to 2 is normal, and 3 to 29 leaves the error
                                        // code and run state as they were. In this branch a normal
                                        // code updates the database on a change and on the
                                        // periodic resend.
                                        if (result[1] >= 30)//报警
                                        {
                                            if (isaltered)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                                AlterRoute(mydevice.DeviceIndex, result[1]);
                                            }

                                            if (result[1] != mydevice.ErrorCode)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                                AlterRoute(mydevice.DeviceIndex, result[1]);
                                            }
                                            mydevice.ErrorCode = result[1];
                                            mydevice.RunState = 2;
                                        }
                                        else if (result[1] == 0 || result[1] == 1 || result[1]==2)
                                        {
                                            if (isaltered)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, 0);
                                                AlterRoute(mydevice.DeviceIndex, result[1]);
                                            }
                                            if (result[1] != mydevice.ErrorCode)
                                            {
                                                UpdateErrorCode(mydevice.DeviceIndex, 0);
                                                AlterRoute(mydevice.DeviceIndex, result[1]);
                                            }
                                            if(result[1]==2)
                                            {
                                                mydevice.RunState = 5;//停止
                                            }
                                            else
                                            {
                                                mydevice.RunState = result[1];
                                            }
                                            mydevice.ErrorCode = result[1];
                                        }
                                        mydevice.TaskNo = result[2];
                                        if (mydevice.SplitByte != -1)
                                        {
                                            mydevice.SplitByte_0 = GetDevicePhotoelectric(mydevice.DeviceIndex, 0);
                                            mydevice.SplitByte_1 = GetDevicePhotoelectric(mydevice.DeviceIndex, 1);
                                            mydevice.SplitByte_2 = GetDevicePhotoelectric(mydevice.DeviceIndex, 2);
                                            mydevice.SplitByte_3 = GetDevicePhotoelectric(mydevice.DeviceIndex, 3);
                                        }
                                    }
                                }

                                if (mydevice.DeviceKind == 1 || mydevice.DeviceKind == 4)
                                {
                                    int[] result = GetDeviceState(mydevice.DeviceIndex);
                                    if (result == null)
                                        continue;
                                    // Same alarm and normal classification as in SetStackState,
                                    // but isaltered can be true here, so on the resend pass the
                                    // code is written and AlterRoute called again even when it has
                                    // not changed.
                                    if (result[1] >= 30)//报警
                                    {
                                        if (isaltered)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                            AlterRoute(mydevice.DeviceIndex, result[1]);
                                        }

                                        if (result[1] != mydevice.ErrorCode)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, result[1]);
                                            AlterRoute(mydevice.DeviceIndex, result[1]);
                                        }
                                        mydevice.ErrorCode = result[1];
                                        mydevice.RunState = 2;
                                    }
                                    else if (result[1] == 0 || result[1] == 1 || result[1]==2)
                                    {
                                        // On the resend a normal device writes 0 and passes its
                                        // raw code 0, 1 or 2 to AlterRoute, which can reopen
                                        // routes that were closed while some device was in alarm.
                                        if (isaltered)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, 0);
                                            AlterRoute(mydevice.DeviceIndex, result[1]);
                                        }
                                        if (result[1] != mydevice.ErrorCode)
                                        {
                                            UpdateErrorCode(mydevice.DeviceIndex, 0);
                                            AlterRoute(mydevice.DeviceIndex, result[1]);
                                        }
                                        if(result[1]==2)
                                        {
                                            mydevice.RunState = 5;//停止
                                        }
                                        else
                                        {
                                            mydevice.RunState = result[1];
                                        }
                                        mydevice.ErrorCode = result[1];
                                    }
                                    // The task number read here drives the T_Monitor_Task lookup
                                    // further down, so a failed read (the continue above) also
                                    // leaves target and barcode untouched.
                                    mydevice.TaskNo = result[2];
                                    mydevice.XCoor = result[3];
                                    mydevice.YCoor = result[4];
                                }

                                int iGoods = 0;
                                int iGoodsOut = 0;
                                {
                                    string[] splitsection;
                                    char[] splitter = { '.' };
                                    int first = 0;
                                    int secound = 0;
                                    if (mydevice.BindingDevice != null)
                                    {
                                        splitsection = mydevice.BindingDevice.Split(splitter);
                                        int.TryParse(splitsection[0], out first);
                                        int.TryParse(splitsection[1], out secound);
                                        iGoods = GetDevicePhotoelectric(first, secound);
                                    }
                                    if (mydevice.BindingDeviceOut != null)
                                    {
                                        splitsection = mydevice.BindingDeviceOut.Split(splitter);
                                        int.TryParse(splitsection[0], out first);
                                        int.TryParse(splitsection[1], out secound);
                                        iGoodsOut = GetDevicePhotoelectric(first, secound);
                                    }
                                    if (iGoods + iGoodsOut >= 1)
                                    {
                                        mydevice.HaveGoods = true;
                                    }
                                    else
                                    {
                                        mydevice.HaveGoods = false;
                                    }
                                    // dv is reused for the task row; the lock query result is no
                                    // longer needed at this point.
                                    dv = dbo.ExceSQL("SELECT F_MonitorIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6, F_TxtParam FROM T_Monitor_Task WHERE (F_MonitorIndex = " + mydevice.TaskNo + ")").Tables[0].DefaultView;
                                    if (dv.Count > 0)
                                    {
                                        if (mydevice.DeviceKind == 1)
                                        {
                                            mydevice.ArrowLocation = dv[0]["F_NumParam4"].ToString() + "排" + dv[0]["F_NumParam5"].ToString() + "列" + dv[0]["F_NumParam6"].ToString() + "层";
                                        }
                                        if (mydevice.DeviceKind == 4)
                                        {
                                            mydevice.ArrowLocation = dv[0]["F_NumParam1"].ToString();
                                        }
                                        if (mydevice.DeviceKind == 2)
                                        {
                                            mydevice.ArrowLocation = dv[0]["F_NumParam4"].ToString();
                                        }
                                        mydevice.Barcode = dv[0]["F_TxtParam"].ToString();
                                    }
                                    else
                                    {
                                        mydevice.Barcode = "";
                                        mydevice.ArrowLocation = "";
                                    }
                                    dv = null;
                                }
                            }
                            // The write-back also runs for locked devices, so their ErrorCode 98
                            // and RunState reach the cache in the same pass.
                            Model.CGetInfo.SetDeviceInfo(mydevice);
                            dv = null;
                            if (isupdatest)
                            {
                                // Same reduced report as in SetStackState; for a locked device
                                // RunState 4 is reported as 3.
                                if (mydevice.DeviceKind == 1 || mydevice.DeviceKind == 2 || mydevice.DeviceKind == 3 || mydevice.DeviceKind == 5)
                                {
                                    int temlastst = 0;
                                    if (mydevice.RunState == 0 || mydevice.RunState == 5)
                                    {
                                        temlastst = 0;
                                    }
                                    else if (mydevice.RunState == 4)
                                    {
                                        temlastst = 3;
                                    }
                                    else { temlastst = mydevice.RunState; }
                                    if (mydevice.LastRunState != temlastst)
                                    {
                                        try
                                        {
                                            string datenow = DateTime.Now.ToString("u");
                                            datenow = datenow.Substring(0, datenow.Length - 1);

                                            mydevice.LastRunState = temlastst;

                                            Model.CGetInfo.SetDeviceLastRunState(mydevice);
                                        }
                                        catch (Exception ee)
                                        {
                                            CParsePLCError = "上报设备" + mydevice.DeviceIndex + "的设备状态时发生错误:" + ee.Message;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    DateTime t3 = DateTime.Now;
                    System.Diagnostics.Trace.WriteLine("CPARSEStack" + (t3 - t1).ToString());
                }
                catch (Exception e)
                {
                    CParsePLCError = ("解析PLC反馈数据的记录设备状态时发生错误：" + e.Message);
                }
            }
        }
        /// <summary>
        /// 修改路线
        /// </summary>
        public static void SetRouteStatus()
        {
            // Route-only pass over all cached devices of every kind: it reads states through the
            // cached-info readers and calls AlterRoute, but writes no error code to the database,
            // so AlterRoute works from codes the other passes stored. Its change tests compare
            // with the cached ErrorCode, which it sets only for kinds 2 and 3 with OnlyDetectIO
            // "1".
            try
            {
                bool isaltered = false;
                // The 60-second test uses the same CStaticClass.routetime that SetStackState and
                // SetDeviceState reset after 30 seconds, so while they run this interval is
                // counted from their last reset.
                if (CStaticClass.routetime.AddSeconds(60) <= DateTime.Now)
                {
                    isaltered = true;
                    CStaticClass.routetime = DateTime.Now;
                }
                foreach (Model.MDevice mydevice in Model.CGetInfo.DeviceInfo.Values)
                {
                    System.Data.DataView dv = dboRoute.ExceSQL("SELECT F_DeviceIndex FROM T_Base_Device WHERE (F_LockedState = - 1) and F_DeviceIndex=" + mydevice.DeviceIndex).Tables[0].DefaultView;
                    // Locked devices call AlterRoute with 98 on the resend and whenever the cached
                    // ErrorCode is not 98. ErrorCode is not stored here, so the call repeats on
                    // every pass until another pass sets it to 98.
                    if (dv.Count > 0)
                    {
                        if (isaltered)
                        {
                            AlterRoute(mydevice.DeviceIndex, 98);
                        }
                        mydevice.RunState = 4;

                        if (mydevice.ErrorCode != 98)
                        {
                            AlterRoute(mydevice.DeviceIndex, 98);
                        }
                    }
                    else
                    {
                        // Devices of kind 14 and 18 are read as single photoelectric bits, and
                        // DeviceVisual takes 1, 0 or -1 from that read.
                        if (mydevice.DeviceKind == 14 || mydevice.DeviceKind == 18)
                        {
                            mydevice.DeviceVisual = GetDevicePhotoelectricRoute(mydevice.DeviceIndex);
                        }
                        //////////////链条机
                        if (mydevice.DeviceKind == 2 || mydevice.DeviceKind == 3)
                        {

                            // With OnlyDetectIO "1" the state comes from two inputs instead of a
                            // byte block: the run state is the reading of the number formed by
                            // appending 4 to the device number, so 12001 reads 120014, and a 1
                            // from the number with 10 appended, 1200110, is taken as error code
                            // 97.
                            if (mydevice.OnlyDetectIO == "1")
                            {

                                mydevice.RunState = GetDevicePhotoelectricRoute(System.Convert.ToInt32(mydevice.DeviceIndex.ToString() + "4"));
                                if (mydevice.ErrorCode != 0)
                                {
                                    AlterRoute(mydevice.DeviceIndex, 0);
                                }
                                mydevice.ErrorCode = 0;
                                // ErrorCode was set to 0 just above, so the != 97 test holds
                                // whenever this input is 1 and AlterRoute with 97 runs on each
                                // such pass; RunState 2 marks the error.
                                if (GetDevicePhotoelectricRoute(System.Convert.ToInt32(mydevice.DeviceIndex.ToString() + "10")) == 1)
                                {
                                    if (isaltered)
                                    {
                                        AlterRoute(mydevice.DeviceIndex, 97);
                                    }
                                    mydevice.RunState = 2;
                                    if (mydevice.ErrorCode != 97)
                                    {
                                        AlterRoute(mydevice.DeviceIndex, 97);
                                    }
                                }
                                else
                                {
                                    if (isaltered)
                                    {
                                        AlterRoute(mydevice.DeviceIndex, 0);
                                    }
                                }
                            }
                            else
                            {
                                // Devices with a byte block: the resend passes the raw code to
                                // AlterRoute, and a change from the cached ErrorCode within the
                                // alarm range or within 0 to 2 calls it too; codes 3 to 29 reach
                                // AlterRoute only on the resend.
                                int[] result = GetDeviceStateRoute(mydevice.DeviceIndex);
                                if (result == null)
                                    continue;
                                if (isaltered)
                                {
                                    AlterRoute(mydevice.DeviceIndex, result[1]);
                                }
                                if (result[1] >= 30)//报警
                                {
                                    if (result[1] != mydevice.ErrorCode)
                                    {
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }
                                }
                                else if (result[1] == 0 || result[1] == 1 || result[1]==2)
                                {
                                    if (result[1] != mydevice.ErrorCode)
                                    {
                                        AlterRoute(mydevice.DeviceIndex, result[1]);
                                    }
                                }
                            }
                        }
                        if (mydevice.DeviceKind == 1 || mydevice.DeviceKind == 4)
                        {
                            // For kinds 1 and 4 any difference from the cached ErrorCode calls
                            // AlterRoute, codes 3 to 29 included, unlike the kinds 2 and 3 branch
                            // above.
                            int[] result = GetDeviceStateRoute(mydevice.DeviceIndex);
                            if (result == null)
                                continue;
                            if (isaltered)
                            {
                                AlterRoute(mydevice.DeviceIndex, result[1]);
                            }
                            if (result[1] != mydevice.ErrorCode)
                            {
                                AlterRoute(mydevice.DeviceIndex, result[1]);
                            }
                            else if (result[1] == 0 || result[1] == 1 || result[1]==2)
                            {
                                if (result[1] != mydevice.ErrorCode)
                                {
                                    AlterRoute(mydevice.DeviceIndex, result[1]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CParsePLCError = ("解析PLC反馈数据，修改路径时发生错误：" + e.Message);
            }

        }
        /// <summary>
        /// 修改路径，发生错误返回false
        /// </summary>
        /// <param name="devInx">设备号</param>
        /// <param name="state">设备状态，0，1，2表示正常，>=30表示报警</param>
        /// <returns></returns>
        public static bool AlterRoute(int devInx, int state)
        {
            // Checks every route containing the device and closes or reopens it from the error
            // codes stored in T_Base_Device, so a caller that changes a code must write it there
            // first. Returns true when all statements ran and false after any exception, with the
            // message in _CParsePLCError; routes handled before the failure keep their updates.
            try
            {
                sql.Remove(0, sql.Length);
                sql.Append("select distinct F_RouteID from T_Base_Route_Device where F_DeviceIndex=").Append(devInx);
                System.Data.DataView dtvw = dboRoute.ExceSQL(sql.ToString()).Tables[0].DefaultView;
                for (int j = 0; j < dtvw.Count; j++)
                {
                    // An alarm can only close routes. The route's devices are grouped by
                    // F_RouteIDSub and their codes summed, and the route stays open if any
                    // sub-route sums to 0 or less: sub-routes summing to 0 and 98 keep it open,
                    // while 98 and 45 close it.
                    if (state >= 30)
                    {
                        sql.Remove(0, sql.Length);
                        sql.Append(" SELECT T_Base_Route_Device.F_RouteIDSub, SUM(T_Base_Device.F_ErrorCode) AS ErrorCodes ")
                            .Append(" FROM T_Base_Route_Device,T_Base_Device where T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex")
                            .Append(" and T_Base_Route_Device.F_RouteID=").Append(dtvw[j]["F_RouteID"]).Append(" GROUP BY T_Base_Route_Device.F_RouteIDSub ");
                        System.Data.DataView dtv = dboRoute.ExceSQL(sql.ToString()).Tables[0].DefaultView;
                        bool haveFind = false;
                        {
                            for (int i = 0; i < dtv.Count; i++)
                            {
                                if (System.Convert.ToInt32(dtv[i]["ErrorCodes"]) <= 0)
                                {
                                    haveFind = true;
                                    break;//跳出循环
                                }
                            }
                        }
                        // No qualifying sub-route, including an empty grouping result, leads to
                        // the close attempt.
                        if (!haveFind)
                        {
                            sql.Remove(0, sql.Length);
                            // Only routes now at status 1 with F_AutoUpdate 1 change; routes with
                            // automatic update off are left as they are.
                            sql.Append("update t_base_route set F_Status=0 where f_routeid=")
                                .Append(dtvw[j]["F_RouteID"]).Append(" and F_Status=1 and F_AutoUpdate=1 ");

                            int res = dboRoute.ExecuteSql(sql.ToString()); ;

                            sql.Remove(0, sql.Length);
                            sql.Append("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where CONTROL_ROUTE_ID='")
                                .Append(dtvw[j]["F_RouteID"]).Append("' and CONTROL_ROUTE_STATUS=1");
                            // The matching IO_CONTROL_ROUTE row, whose id is compared as text, is
                            // updated on the dboMan connection only when the first update changed
                            // a row, so both tables move together and an already closed route
                            // causes no second write.
                            if (res > 0)
                            {
                                dboMan.ExceSQL(sql.ToString());
                            }
                        }
                    }
                    else
                    {
                        // A normal state can only reopen: all devices of the route are summed as
                        // one, and the route reopens only when that sum is 0 or less, so codes 0,
                        // 0 and 0 reopen it while 0 and 98 leave it closed.
                        sql.Remove(0, sql.Length);
                        sql.Append("SELECT SUM(T_Base_Device.F_ErrorCode) as errcode FROM T_Base_Device ,T_Base_Route_Device")
                            .Append(" where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and T_Base_Route_Device.F_RouteID=")
                            .Append(dtvw[j]["F_RouteID"]);
                        System.Data.DataView dtv = dboRoute.ExceSQL(sql.ToString()).Tables[0].DefaultView;
                        if (dtv.Count > 0)
                        {
                            int iErrCode = 0;
                            // A SUM over no rows comes back as a database null, which IsNumeric
                            // rejects; the total then counts as 0 and the route is eligible to
                            // reopen.
                            if (Microsoft.VisualBasic.Information.IsNumeric(dtv[0]["errcode"])) { iErrCode = System.Convert.ToInt32(dtv[0]["errcode"]); };
                            if (iErrCode <= 0)
                            {
                                sql.Remove(0, sql.Length);
                                sql.Append("update t_base_route set F_Status=1 where f_routeid=")
                                    .Append(dtvw[j]["F_RouteID"]).Append(" and F_Status=0 and F_AutoUpdate=1 ");

                                int res = dboRoute.ExecuteSql(sql.ToString()); ;

                                sql.Remove(0, sql.Length);
                                sql.Append("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where CONTROL_ROUTE_ID='")
                                    .Append(dtvw[j]["F_RouteID"]).Append("' and CONTROL_ROUTE_STATUS=0");
                                // As on the close path, the mirror table is touched only when the
                                // first update changed a row.
                                if (res > 0)
                                {
                                    dboMan.ExceSQL(sql.ToString());
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                _CParsePLCError = ("解析PLC反馈数据的修改路径时发生错误：" + ee.Message);
                return false;
            }
        }

        private static void UpdateErrorCode(int devInx, int errorCode)
        {
            // The extra F_ErrorCode <> errorCode condition turns a repeated value into a no-op, so
            // resends and the 0-for-normal writes change a row only when its stored code differs.
            dbo.ExceSQL("UPDATE T_Base_Device SET F_ErrorCode = " + errorCode + " WHERE (F_DeviceIndex = " + devInx + ")and (F_ErrorCode <> " + errorCode + ")");
        }

        /// <summary>
        /// Stop flag for both polling loops: StartListen clears it, EndListen sets it, and each
        /// loop tests it once per round.
        /// </summary>
        private static bool exitThread = false;

    }
}
