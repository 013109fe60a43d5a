/*
 * Polls a PLC's returned byte block (CStaticClass.AllReturns) on a background thread, decodes each
 * configured device's status, task number, coordinates and sensor bits from it, and stores them
 * back through CGetInfo. Offsets into that block are each device's DBW2 address minus the address
 * of the device with index 65534, whose info is read once when the class is first used. When a
 * device's error state changes, or when the shared CStaticClass.routetime window has passed, the
 * new code is written to T_Base_Device and AlterRoute re-evaluates every route containing the
 * device. AlterRoute disables or re-enables such routes in both the main route table and the
 * IO_CONTROL_ROUTE table of a second database. Errors are not thrown to callers: they are kept as
 * text in CParsePLCError, and the readers return -1 or null instead.
 */
using System;
using System.Threading;
using System.Data;
using Model;
using DBFactory;
using CommonClassLib;
namespace ControlSystem
{
    public static class CParsePLCData
    {
        /// <summary>
        /// Last error text from any polling pass or route change; each new error overwrites it and
        /// nothing here clears it.
        /// </summary>
        private static string _CParsePLCError = "";
        public static string CParsePLCError
        {
            get { return CParsePLCData._CParsePLCError; }
            set { CParsePLCData._CParsePLCError = value; }
        }
        /// <summary>
        /// Scratch device info shared by GetDevicePhotoelectricRoute and GetDeviceStateRoute; each
        /// call overwrites it before reading, so it holds only the most recently looked-up device.
        /// </summary>
        private static MDevice devinfoRoute;
        /// <summary>
        /// The polling thread created by StartListen and stopped by EndListen.
        /// </summary>
        static Thread mythread;
        /// <summary>
        /// 线程一循环解析设备状态
        /// </summary>
        private static void BeginListen()
        {
            // A thrown exception only records its message, so one failed pass does not end the
            // loop; it runs until EndListen sets exitThread.
            while (exitThread == false)
            {
                try
                {
                    SetDeviceState();
                }
                catch (Exception exp)
                {
                    _CParsePLCError = exp.Message;
                }
                // With a 200 ms pause, passes start at most five times per second, plus the time
                // each pass takes.
                Thread.Sleep(200);
            }
        }
        /// <summary>
        /// 线程二实现单元机的路径控制
        /// </summary>
        private static void BeginListenRoute()
        {
            // Repeats SetRouteStatus back to back, recording any exception's message; it reads the
            // same exitThread flag as BeginListen, so EndListen stops both loops.
            while (exitThread == false)
            {
                try
                {
                    SetRouteStatus();
                }
                catch (Exception exp)
                {
                    _CParsePLCError = exp.Message;
                }
            }
        }
        /// 终止线程；
        /// 
        public static void EndListen()
        {
            // Setting the flag first lets a loop that is between passes exit on its next check;
            // Abort then ends the thread if it is in the middle of a pass.
            exitThread = true;
            if (mythread != null)
            {
                mythread.Abort();
                // Clearing the reference lets a second EndListen skip the abort and lets
                // StartListen create a fresh thread.
                mythread = null;
            }
        }
        /// 开启线程；
        /// 
        public static void StartListen()
        {
            // The flag must be reset before the thread starts, or a loop previously stopped by
            // EndListen would exit at once.
            exitThread = false;
            //委托实例化
            mythread = new Thread(new ThreadStart(BeginListen));
            // A background thread does not keep the process running once the application's
            // foreground threads have ended.
            mythread.IsBackground = true;
            mythread.Start();
        }
        /// <summary>
        /// 获取单元机的光电状态，只用在定位设备上
        /// </summary>
        public static int GetDevicePhotoelectric(int deviceIdx)
        {
            try
            {
                // A reading exists only if the base device (index 65534) has kind 28; otherwise
                // there is no block to read and the result is -1.
                if (devinfo28.DeviceKind == 28)//现场PLC
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // Only devices of kind 14 or 18 with a DBW2 address qualify; any other
                        // index gives no row and therefore -1.
                        DataView dv = dbo.ExceSQL(@"SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE ((F_DeviceKindIndex = 14) OR (F_DeviceKindIndex = 18)) and (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx + "").Tables[0].DefaultView;

                        int addBit = 0;
                        int Result = 0;
                        if (dv.Count > 0)
                        {
                            // Byte offset of the device within AllReturns is its DBW2 address
                            // minus the base device's, for example 1020 and 1000 give offset 20.
                            int indexReq = Convert.ToInt32(dv[0]["F_DBW2Address"]) - devinfo28.Dbw2Address;
                            // F_DBWGetLength encodes the bit position as length × 8 − 1. A length
                            // of 0.5 gives bit 3 of the offset byte; 1.5 gives 11, which is above
                            // 7, so it becomes bit 3 of the next byte (offset + 1).
                            if (Convert.ToInt32(Convert.ToDecimal(dv[0]["F_DBWGetLength"]) * 8 - 1) > 7)
                            {
                                addBit = Convert.ToInt32(Convert.ToDecimal(dv[0]["F_DBWGetLength"]) * 8 - 1) - 8;
                                indexReq++;
                            }
                            else
                            {
                                addBit = Convert.ToInt32(Convert.ToDecimal(dv[0]["F_DBWGetLength"]) * 8 - 1);
                            }

                            // A device placed before the base address gives a negative offset and
                            // returns -1; an offset past the end of AllReturns throws, and the
                            // catch also returns -1.
                            if (indexReq >= 0)
                            {
                                Result = CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[indexReq], addBit);
                                return Result;
                            }
                            return -1;
                        }
                        return -1;
                    }
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                // -1 stands for "no reading" in every failure case, so callers cannot tell a
                // missing row from an exception.
                return -1;
            }
        }
        /// <summary>
        /// 获取单元机的光电状态，在任务单元机的光电状态，根据分块最多可达16
        /// </summary>
        public static int GetDevicePhotoelectric(int deviceIdx, int abit)
        {
            try
            {
                if (devinfo28.DeviceKind == 28)//现场PLC
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // Here the byte comes from F_SplitByte instead of the DBW2 address; a
                        // device with a negative F_SplitByte has no row and returns -1.
                        DataView dv = dbo.ExceSQL(@"SELECT F_SplitByte  FROM T_Base_Device WHERE  F_DeviceIndex=" + deviceIdx + " and F_SplitByte>=0").Tables[0].DefaultView;

                        int addBit = 0;
                        int Result = 0;
                        if (dv.Count > 0)
                        {
                            int indexReq = Convert.ToInt32(dv[0]["F_SplitByte"]) - devinfo28.Dbw2Address;
                            // abit selects one of up to 16 bits across two bytes: 0–7 address the
                            // split byte itself and 8–15 the following byte, so abit 10 reads bit
                            // 2 of split byte + 1.
                            if (abit > 7)
                            {
                                addBit = abit - 8;
                                indexReq++;
                            }
                            else
                            {
                                addBit = abit;
                            }

                            // Negative offsets return -1, and offsets past the end of AllReturns
                            // fall to the catch, which also returns -1.
                            if (indexReq >= 0)
                            {
                                Result = CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[indexReq], addBit);
                                return Result;
                            }
                            return -1;
                        }
                        return -1;
                    }
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// 获取单元机状态数据,（ 设备景象字、设备状态、TaskNo、地址四个）
        /// </summary>
        public static int[] GetDeviceState(int deviceIdx)
        {
            try
            {
                if (devinfo28.DeviceKind == 28)//
                {
                    if (CStaticClass.AllReturns != null)//
                    {

                        // Unlike the bit readers, any device kind with a DBW2 address qualifies
                        // here; the switch below decides how many bytes are decoded.
                        DataView dv = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceKindIndex,F_DBWGetLength, F_DBW2Address FROM T_Base_Device WHERE (F_DBW2Address is not NULL) and F_DeviceIndex=" + deviceIdx + "").Tables[0].DefaultView;

                        if (dv.Count > 0)//
                        {
                            // Offset of the device's first status byte in AllReturns, computed the
                            // same way as in GetDevicePhotoelectric.
                            int indexReq = Convert.ToInt32(dv[0]["F_DBW2Address"]) - devinfo28.Dbw2Address;
                            Decimal dbwGetLength = Convert.ToDecimal(dv[0]["F_DBWGetLength"]);

                            // Slots 0 and 1 are the first two bytes as read, and slot 1 is the
                            // status code that SetDeviceState compares with 0, 1, 2 and 30. Slot 2
                            // is the task number, slots 3 and 4 are coordinates, and slot 5 echoes
                            // deviceIdx. Kinds other than 1, 2 or 4 match no case, so all six
                            // slots stay 0, slot 5 included.
                            int[] retIDs = new int[6];
                            switch (dv[0]["F_DeviceKindIndex"].ToString())
                            {
                                case "1":
                                        retIDs[0] = CStaticClass.AllReturns[indexReq];
                                        retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                        // The task number is a big-endian 16-bit value: bytes 0x01
                                        // and 0x2C at offsets 2 and 3 give 256 + 44 = 300.
                                        retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                        // Slot 3 adds byte 7, byte 6 shifted left 8, byte 5
                                        // shifted left 16, and byte 4 with no shift; slot 4
                                        // combines bytes 8 to 11 the same way, so kind 1 reads 12
                                        // bytes from the offset.
                                        retIDs[3] = CStaticClass.AllReturns[indexReq + 7] + (CStaticClass.AllReturns[indexReq + 6] << 8) + (CStaticClass.AllReturns[indexReq + 5] << 16) + CStaticClass.AllReturns[indexReq + 4];
                                        retIDs[4] = CStaticClass.AllReturns[indexReq + 11] + (CStaticClass.AllReturns[indexReq + 10] << 8) + (CStaticClass.AllReturns[indexReq + 9] << 16) + CStaticClass.AllReturns[indexReq + 8];
                                        retIDs[5] = deviceIdx;
                                    break;
                                case "2":
                                        // Kind 2 reads only bytes 0 to 3, so it carries no
                                        // coordinates.
                                        retIDs[0] = CStaticClass.AllReturns[indexReq];
                                        retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                        retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                        retIDs[3] = 0;
                                        retIDs[4] = 0;
                                        retIDs[5] = deviceIdx;
                                    break;
                                case "4":
                                        // Kind 4 reads bytes 0 to 7, giving one coordinate, with
                                        // slot 4 left at 0.
                                        retIDs[0] = CStaticClass.AllReturns[indexReq];
                                        retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                        retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                        retIDs[3] = CStaticClass.AllReturns[indexReq + 7] + (CStaticClass.AllReturns[indexReq + 6] << 8) + (CStaticClass.AllReturns[indexReq + 5] << 16) + CStaticClass.AllReturns[indexReq + 4];
                                        retIDs[4] = 0;
                                        retIDs[5] = deviceIdx;
                                    break;
                            }
                           
                            return retIDs;
                        }
                        else//If no record is found, ret null
                        {
                            return null;
                        }
                    }
                    else//If the allreturn==null,ret null
                    {
                        return null;
                    }
                }
                else//If devKind!=28,goto return null
                {
                    return null;
                }
            }
            catch
            {
                // A byte index past the end of AllReturns throws inside the switch, and this catch
                // turns it into null, the same result as a missing row.
                return null;
            }
        }
        /// <summary>
        ///  检测单元机上的方向检测光电（ 即某单元机的光电状态）
        /// </summary>
        public static int GetDevicePhotoelectricRoute(int deviceIdx)
        {
            try
            {
                if (devinfo28.DeviceKind == 28)//现场PLC
                {
                    if (CStaticClass.AllReturns != null)
                    {
                        // The device's settings come from the CGetInfo cache instead of the
                        // database, so this route-thread variant issues no query; the info is
                        // stored in the shared devinfoRoute field.
                        devinfoRoute = CGetInfo.GetDeviceInfo(deviceIdx);

                        int addBit = 0;
                        int Result = 0;
                        // Same kind filter (14 or 18) and same bit formula as the database-backed
                        // GetDevicePhotoelectric, using the cached Dbw2Getlength.
                        if ((devinfoRoute.DeviceKind == 14) || (devinfoRoute.DeviceKind == 18))
                        {
                            int indexReq = devinfoRoute.Dbw2Address - devinfo28.Dbw2Address;
                            if (Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8 - 1) > 7)
                            {
                                addBit = Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8 - 1) - 8;
                                indexReq++;
                            }
                            else
                            {
                                addBit = Convert.ToInt32(devinfoRoute.Dbw2Getlength * 8 - 1);
                            }

                            if (indexReq >= 0)
                            {
                                Result = CCarryConvert.GetBitFromInteger(CStaticClass.AllReturns[indexReq], addBit);
                                return Result;
                            }
                            return -1;
                        }
                        return -1;
                    }
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 获取单元机的以上三个状态数据+TaskNO+地址信息，整体读取然后再计算,仅路径任务及路径检测使用
        /// </summary>
        public static int[] GetDeviceStateRoute(int deviceIdx)
        {
            try
            {

                if (devinfo28.DeviceKind == 28)//
                {
                    if (CStaticClass.AllReturns != null)//
                    {

                        // Cached info again: a DBW2 address of -1 marks a device with no status
                        // block and yields null, where GetDeviceState would instead find no row.
                        devinfoRoute = CGetInfo.GetDeviceInfo(deviceIdx);

                        if (devinfoRoute.Dbw2Address != -1)
                        {
                            int indexReq = devinfoRoute.Dbw2Address - devinfo28.Dbw2Address;
                            Decimal dbwGetLength = devinfoRoute.Dbw2Getlength;

                            int[] retIDs = new int[6];
                            // The byte layout per kind matches GetDeviceState, so a change to one
                            // decoding must be made in the other as well.
                            switch (devinfoRoute.DeviceKind.ToString())
                            {
                                case "1":
                                    retIDs[0] = CStaticClass.AllReturns[indexReq];
                                    retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                    retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                    retIDs[3] = CStaticClass.AllReturns[indexReq + 7] + (CStaticClass.AllReturns[indexReq + 6] << 8) + (CStaticClass.AllReturns[indexReq + 5] << 16) + CStaticClass.AllReturns[indexReq + 4];
                                    retIDs[4] = CStaticClass.AllReturns[indexReq + 11] + (CStaticClass.AllReturns[indexReq + 10] << 8) + (CStaticClass.AllReturns[indexReq + 9] << 16) + CStaticClass.AllReturns[indexReq + 8];
                                    retIDs[5] = deviceIdx;
                                    break;
                                case "2":
                                    retIDs[0] = CStaticClass.AllReturns[indexReq];
                                    retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                    retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                    retIDs[3] = 0;
                                    retIDs[4] = 0;
                                    retIDs[5] = deviceIdx;
                                    break;
                                case "4":
                                    retIDs[0] = CStaticClass.AllReturns[indexReq];
                                    retIDs[1] = CStaticClass.AllReturns[indexReq + 1];
                                    retIDs[2] = (CStaticClass.AllReturns[indexReq + 2] << 8) + CStaticClass.AllReturns[indexReq + 3];
                                    retIDs[3] = CStaticClass.AllReturns[indexReq + 7] + (CStaticClass.AllReturns[indexReq + 6] << 8) + (CStaticClass.AllReturns[indexReq + 5] << 16) + CStaticClass.AllReturns[indexReq + 4];
                                    retIDs[4] = 0;
                                    retIDs[5] = deviceIdx;
                                    break;
                            }
                           
                            return retIDs;
                        }
                        else//If the device has no address, ret null
                        {
                            return null;
                        }
                    }
                    else//If the allreturn==null,ret null
                    {
                        return null;
                    }
                }
                else//If devKind!=28,goto return null
                {
                    return null;
                }
            }
            catch
            {
                // Any exception, including an offset past the end of AllReturns, returns null.
                return null;
            }
        }
        /// <summary>
        /// 主要的备份方法；做备份方式，家取货口备份至路径中；
        /// 按照间隔时间 修改路径内容；设备有故障 则停止使用路径 恢复时间到 则重启路径；
        /// 修改后每次 将停止的自动改变状态，将可用的自动更改（修改后设备位信息入数据库t_base_device表中）
        /// </summary>
        public static void SetDeviceState()
        {
            try
            {
                #region 启用备用方式
                bool ifRoute = false;
                // A route-refresh pass opens at most once every 30 seconds. On that pass every
                // device rewrites its error code and re-runs AlterRoute even if nothing changed.
                // SetRouteStatus resets the same routetime with a 60 s window, so if both run they
                // share one timestamp.
                if (CStaticClass.routetime.AddSeconds(30) <= DateTime.Now)
                {
                    ifRoute = true;
                    CStaticClass.routetime = DateTime.Now;
                }
                #endregion

                // Each cached device is handled in turn; the catch at the end covers the whole
                // loop, so an exception on one device leaves the later devices unprocessed in this
                // pass.
                foreach (MDevice mDev in CGetInfo.DeviceInfo.Values)
                {
                    // A row means the device is marked locked (F_LockedState = -1) in the
                    // database.
                    DataView dv_route = dbo.ExceSQL("SELECT F_DeviceIndex FROM T_Base_Device WHERE (F_LockedState = - 1) and F_DeviceIndex=" + mDev.DeviceIndex + "").Tables[0].DefaultView;
                    if (dv_route.Count > 0)//判断是否是临时性的封货位，将错误更改为98
                    {
                        //路径修改
                        if (ifRoute)
                        {
                            // UpdateErrorCode always runs before AlterRoute, because AlterRoute
                            // decides from the F_ErrorCode values stored in T_Base_Device, not
                            // from its state argument alone.
                            UpdateErrorCode(mDev.DeviceIndex, 98);
                            AlterRoute(mDev.DeviceIndex, 98);
                        }
                        // RunState becomes 4 only on the pass where the code first turns to 98;
                        // later passes leave RunState as it is.
                        if (mDev.ErrorCode != 98)
                        {
                            UpdateErrorCode(mDev.DeviceIndex, 98);
                            AlterRoute(mDev.DeviceIndex, 98);
                            mDev.RunState = 4;
                        }
                        mDev.ErrorCode = 98;//临时封住，设备故障修改为98
                        // Locked devices are saved here and skip all sensor, goods and task
                        // handling below.
                        CGetInfo.SetDeviceInfo(mDev);
                        continue;
                    }

                    if (mDev.DeviceKind == 14 || mDev.DeviceKind == 18)//只是光电
                    {
                        // Pure sensors only receive DeviceVisual from their bit (-1 when
                        // unreadable); they skip SetDeviceInfo and the goods and task sections.
                        mDev.DeviceVisual = GetDevicePhotoelectric(mDev.DeviceIndex);//设备景象，实际检测位，1表示检测到物体
                        continue;
                    }
                    else if (mDev.DeviceKind == 2 || mDev.DeviceKind == 3 || mDev.DeviceKind == 5 || mDev.DeviceKind == 17)
                    {
                        // Devices with OnlyDetectIO set are read through two separate sensor
                        // devices, whose indexes are this device's index with a digit appended.
                        if (mDev.OnlyDetectIO == "1")
                        {
                            // Appending 7 means device 12 reads sensor 127, whose bit becomes
                            // RunState directly, so an unreadable sensor gives RunState -1.
                            int addressIdxOut = Convert.ToInt32(mDev.DeviceIndex.ToString() + "7");
                            mDev.RunState = GetDevicePhotoelectric(addressIdxOut);

                            //路径修改
                            if (ifRoute)
                            {
                                // On a refresh pass the table is set to 0 here, may then be set to
                                // 97, and is finally set to errCt below, so it always ends holding
                                // errCt.
                                UpdateErrorCode(mDev.DeviceIndex, 0);
                                AlterRoute(mDev.DeviceIndex, 0);
                            }
                            if (mDev.ErrorCode != 0)
                            {
                                // This call writes no F_ErrorCode, so AlterRoute sees whatever
                                // code the table holds at this moment.
                                AlterRoute(mDev.DeviceIndex, 0);
                            }

                            int errCt = 0;//0  设备正常,97光电检测有故障
                            // Direction sensor: device 12 reads sensor 126, and a bit of 1 marks a
                            // fault with code 97 and RunState 2.
                            int addressIdx = Convert.ToInt32(mDev.DeviceIndex.ToString() + "6");
                            int DirResult = GetDevicePhotoelectric(addressIdx);
                            if (DirResult == 1)
                            {
                                //路径修改
                                if (ifRoute)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, 97);
                                    AlterRoute(mDev.DeviceIndex, 97);
                                }
                                mDev.RunState = 2;
                                if (mDev.ErrorCode != 97)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, 97);
                                    AlterRoute(mDev.DeviceIndex, 97);
                                }
                                errCt = 97;
                            }

                            //路径修改
                            if (ifRoute)
                            {
                                UpdateErrorCode(mDev.DeviceIndex, errCt);
                                AlterRoute(mDev.DeviceIndex, errCt);
                            }
                            // The code is written only when the in-memory value differs, so a
                            // steady state causes no database writes outside refresh passes.
                            if (mDev.ErrorCode != errCt)
                            {
                                UpdateErrorCode(mDev.DeviceIndex, errCt);
                                AlterRoute(mDev.DeviceIndex, errCt);
                            }
                            mDev.ErrorCode = errCt;
                        }
                        else
                        {
                            // For devices with a status block, slot 1 of the decoded array is the
                            // status code.
                            int[] retID = GetDeviceState(mDev.DeviceIndex);
                            if (retID == null)
                            {
                                // A device with no decodable block is skipped completely,
                                // including the goods check and SetDeviceInfo.
                                continue;
                            }
                            else
                            {
                                // Codes of 30 and above are faults: they are stored unchanged and
                                // drive the route-disable branch of AlterRoute. Statuses 3 to 29
                                // match neither branch and leave ErrorCode, RunState and the table
                                // as they were.
                                if (retID[1] >= 30)//设备故障
                                {
                                    //路径修改
                                    if (ifRoute)
                                    {
                                        UpdateErrorCode(mDev.DeviceIndex, retID[1]);
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }
                                    if (retID[1] != mDev.ErrorCode)
                                    {
                                        UpdateErrorCode(mDev.DeviceIndex, retID[1]);
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }
                                    mDev.ErrorCode = retID[1];
                                    mDev.RunState = 2;//此处为设备故障状态
                                }
                                else if (retID[1] == 0 || retID[1] == 1 || retID[1] == 2)
                                {
                                    //路径修改
                                    if (ifRoute)
                                    {
                                        // Statuses 0, 1 and 2 are normal: the table gets 0, but
                                        // AlterRoute receives the raw status, which is below 30
                                        // and so takes its re-enable branch.
                                        UpdateErrorCode(mDev.DeviceIndex, 0);
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }
                                    if (retID[1] != mDev.ErrorCode)
                                    {
                                        UpdateErrorCode(mDev.DeviceIndex, 0);
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }

                                    if (retID[1] == 2)//HOME位状态转化为有物空闲(5)
                                    {
                                        mDev.RunState = 5;
                                    }
                                    else
                                    {
                                        mDev.RunState = retID[1];
                                    }

                                    // In memory, ErrorCode keeps the raw status (1 or 2) while the
                                    // table holds 0, so the next pass compares against the status
                                    // rather than the stored code.
                                    mDev.ErrorCode = retID[1];
                                }

                                mDev.TaskNo = retID[2];//任务号
                                // SplitByte -1 means the device has no split block; otherwise bits
                                // 0 to 3 of its split byte are read through the two-argument
                                // GetDevicePhotoelectric.
                                if (mDev.SplitByte != -1)//缓存分块检测
                                {
                                    mDev.SplitByte_0 = GetDevicePhotoelectric(mDev.DeviceIndex, 0);//首段检测信号
                                    mDev.SplitByte_1 = GetDevicePhotoelectric(mDev.DeviceIndex, 1);//尾段检测信号
                                    mDev.SplitByte_2 = GetDevicePhotoelectric(mDev.DeviceIndex, 2);//左侧检测信号
                                    mDev.SplitByte_3 = GetDevicePhotoelectric(mDev.DeviceIndex, 3);//右侧检测信号
                                }
                            }
                        }
                    }
                    // Kinds 2, 3, 5 and 17 fail this check; kinds 1 and 4 get the same status
                    // handling as above, plus coordinates from slots 3 and 4.
                    if (mDev.DeviceKind == 1 || mDev.DeviceKind == 4)
                    {
                        int[] retID = GetDeviceState(mDev.DeviceIndex);
                        if (retID == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (retID[1] >= 30)//设备故障
                            {
                                //路径修改
                                if (ifRoute)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, retID[1]);
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }
                                if (retID[1] != mDev.ErrorCode)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, retID[1]);
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }

                                mDev.ErrorCode = retID[1];
                                mDev.RunState = 2;//此处为设备故障状态
                            }
                            else if (retID[1] == 0 || retID[1] == 1 || retID[1] == 2)
                            {
                                //路径修改
                                if (ifRoute)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, 0);
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }
                                if (retID[1] != mDev.ErrorCode)
                                {
                                    UpdateErrorCode(mDev.DeviceIndex, 0);
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }

                                if (retID[1] == 2)//HOME位状态转化为有物空闲(5)
                                {
                                    mDev.RunState = 5;
                                }
                                else
                                {
                                    mDev.RunState = retID[1];
                                }

                                mDev.ErrorCode = retID[1];
                            }

                            mDev.TaskNo = retID[2];//任务号
                            mDev.XCoor = retID[3];//坐标位
                            // For kind 4, slot 4 is always 0, so YCoor becomes 0.
                            mDev.YCoor = retID[4];//坐标位
                        }
                    }

                    //更改光电检测到的货物位置，箭头内容

                    #region 根据设备类型检测货物信息
                    int nsd1 = 0;//有货：0代表物体未到位；大于0代表物体已到位
                    int nsd2 = 0;//有货:0代表物体未到位；大于0代表物体已到位
                    char[] strs_Device = new char[] { '.' };
                    // Both bindings reuse these parse targets; a part that fails int.TryParse sets
                    // its target to 0, so the lookup then uses device 0 or bit 0.
                    int deviceJinx1 = 0, deviceJinx2 = 0;
                    // BindingDevice has the form "device.bit", for example "579.1" reads bit 1 of
                    // device 579's split block. A string without a '.' is skipped and counts as no goods.
                    if (mDev.BindingDevice != null && mDev.BindingDevice.IndexOf('.') >= 0)
                    {
                        string[] strs = mDev.BindingDevice.Split(strs_Device);
                        int.TryParse(strs[0], out deviceJinx1);
                        int.TryParse(strs[1], out deviceJinx2);
                        // The binding's bit is read with the split-byte overload, so the bound
                        // device needs a non-negative F_SplitByte, or the reading is -1.
                        nsd1 = GetDevicePhotoelectric(deviceJinx1, deviceJinx2);//全面检测,579.1
                    }
                    if (mDev.BindingDeviceOut != null && mDev.BindingDeviceOut.IndexOf('.') >= 0)
                    {
                        string[] strs = mDev.BindingDeviceOut.Split(strs_Device);
                        int.TryParse(strs[0], out deviceJinx1);
                        int.TryParse(strs[1], out deviceJinx2);
                        nsd2 = GetDevicePhotoelectric(deviceJinx1, deviceJinx2);//全面检测
                    }

                    //更改设备的HasGoods状态
                    if (nsd1 + nsd2 >= 1)
                    {
                        // The two readings are added: 1 and 0 give 1 and mark goods present, while
                        // any sum below 1 clears HaveGoods.
                        mDev.HaveGoods = true;
                    }
                    else
                    {
                        mDev.HaveGoods = false;
                    }

                    #region 显示箭头状态
                    // The monitor task is looked up by TaskNo; devices whose TaskNo was not set
                    // earlier in this pass, such as OnlyDetectIO devices, use the value they
                    // already held.
                    DataView dvTask = dbo.ExceSQL(@"SELECT F_MonitorIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6, F_TxtParam FROM T_Monitor_Task WHERE (F_MonitorIndex = " + mDev.TaskNo + ")").Tables[0].DefaultView;
                    if (dvTask.Count > 0)
                    {
                        if (mDev.DeviceKind == 1)
                        {
                            // Kind 1 shows the task's target as row, column and layer taken from
                            // parameters 4, 5 and 6, for example 3排12列2层.
                            mDev.ArrowLocation = (dvTask[0]["F_NumParam4"].ToString() + "排" + dvTask[0]["F_NumParam5"].ToString() + "列" + dvTask[0]["F_NumParam6"].ToString() + "层");
                        }
                        if (mDev.DeviceKind == 4)
                        {
                            //筛选信号输出通道传周转箱号（0表示空）
                            mDev.ArrowLocation = dvTask[0]["F_NumParam1"].ToString();
                        }
                        if (mDev.DeviceKind == 2)//0--->开始位，1--->调整位，2--->放行位，3--->指定到发货口
                        {
                            mDev.ArrowLocation = dvTask[0]["F_NumParam4"].ToString();
                        }
                        // Barcode is copied for every kind that has a task row; kinds other than
                        // 1, 2 and 4 keep their previous ArrowLocation.
                        mDev.Barcode = (dvTask[0]["F_TxtParam"].ToString());
                    }
                    else
                    {
                        // With no matching task, both display fields are cleared.
                        mDev.Barcode = "";
                        mDev.ArrowLocation = "";
                    }
                    #endregion
                    #endregion
                    // Saves the updated device back to the cache; for non-locked devices this is
                    // the only save in the pass.
                    CGetInfo.SetDeviceInfo(mDev);
                    dv_route = null;
                }
            }
            catch (Exception ets_Device)
            {
                // One exception ends the whole pass; devices not yet visited keep their old values
                // until the next pass.
                _CParsePLCError = "解析PLC反馈数据的记录设备状态时发生错误：" + ets_Device.Message;
            }
        }
        /// <summary>
        /// 修改路径方法
        /// </summary>
        public static void SetRouteStatus()
        {
            try
            {
                #region 启用备用方式
                bool ifRoute = false;
                // The refresh window here is 60 seconds, measured against the same routetime that
                // SetDeviceState resets every 30 seconds.
                if (CStaticClass.routetime.AddSeconds(60) <= DateTime.Now)
                {
                    ifRoute = true;
                    CStaticClass.routetime = DateTime.Now;
                }
                #endregion

                // This loop never writes error codes, so AlterRoute decides from the codes
                // SetDeviceState has already stored. The RunState and ErrorCode changes made to
                // the cached objects here are not followed by SetDeviceInfo.
                foreach (MDevice mDev in CGetInfo.DeviceInfo.Values)
                {
                    // Uses dboRoute rather than dbo, so this loop and the state loop work through
                    // separate DBOperator instances.
                    DataView dv_route = dboRoute.ExceSQL("SELECT F_DeviceIndex FROM T_Base_Device WHERE (F_LockedState = - 1) and F_DeviceIndex=" + mDev.DeviceIndex + "").Tables[0].DefaultView;
                    if (dv_route.Count > 0)//判断是否是临时性的封货位，将错误更改为98
                    {
                        //路径修改
                        if (ifRoute)
                        {
                            AlterRoute(mDev.DeviceIndex, 98);
                        }
                        // Locked devices get RunState 4 on every pass, but ErrorCode is not set to
                        // 98 here. The change check below therefore fires on each pass until
                        // SetDeviceState records 98.
                        mDev.RunState = 4;//此处为设备故障状态
                        if (mDev.ErrorCode != 98)
                        {
                            AlterRoute(mDev.DeviceIndex, 98);
                        }
                        continue;
                    }

                    if (mDev.DeviceKind == 14 || mDev.DeviceKind == 18)//只是光电
                    {
                        mDev.DeviceVisual = GetDevicePhotoelectricRoute(mDev.DeviceIndex);//设备景象，实际检测位，1表示检测到物体
                        continue;
                    }

                    // Only kinds 2 and 3 are checked; kinds 5 and 17, handled together with them
                    // in SetDeviceState, are not route-checked here.
                    if (mDev.DeviceKind == 2 || mDev.DeviceKind == 3)
                    {
                        if (mDev.OnlyDetectIO == "1")
                        {
                            // This loop reads different sensor indexes than SetDeviceState: suffix
                            // 4 for the run bit and 10 for the direction bit, so device 12 uses
                            // 124 and 1210.
                            int addressIdxOut = Convert.ToInt32(mDev.DeviceIndex.ToString() + "4");
                            mDev.RunState = GetDevicePhotoelectricRoute(addressIdxOut);

                            //路径修改
                            if (mDev.ErrorCode != 0)
                            {
                                AlterRoute(mDev.DeviceIndex, 0);
                            }
                            // ErrorCode is reset to 0 before the direction check, so whenever the
                            // direction bit is 1 the comparison with 97 below is true, and
                            // AlterRoute(97) runs on every pass.
                            mDev.ErrorCode = 0;

                            int addressIdx = Convert.ToInt32(mDev.DeviceIndex.ToString() + "10");
                            int DirResult = GetDevicePhotoelectricRoute(addressIdx);
                            if (DirResult == 1)
                            {
                                //路径修改
                                if (ifRoute)
                                {
                                    AlterRoute(mDev.DeviceIndex, 97);
                                }
                                mDev.RunState = 2;
                                if (mDev.ErrorCode != 97)
                                {
                                    AlterRoute(mDev.DeviceIndex, 97);
                                }
                            }
                            else if (ifRoute)
                            {
                                // With the direction bit clear, a refresh pass re-runs the
                                // recovery branch of AlterRoute.
                                AlterRoute(mDev.DeviceIndex, 0);
                            }
                        }
                        else
                        {
                            int[] retID = GetDeviceStateRoute(mDev.DeviceIndex);
                            if (retID == null)
                            {
                                continue;
                            }
                            else
                            {
                                //路径修改
                                if (ifRoute)
                                {
                                    // A status of 30 or above re-checks for disabling, and a
                                    // status below 30 for re-enabling. Outside a refresh pass,
                                    // AlterRoute runs only when the status differs from the cached
                                    // ErrorCode, and statuses 3 to 29 trigger it only on refresh
                                    // passes.
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }
                                if (retID[1] >= 30)//设备故障,将设备状态修改为2(暂不修改mDec.RunState)
                                {
                                    if (retID[1] != mDev.ErrorCode)
                                    {
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }
                                }
                                else if (retID[1] == 0 || retID[1] == 1 || retID[1] == 2)
                                {
                                    if (retID[1] != mDev.ErrorCode)
                                    {
                                        AlterRoute(mDev.DeviceIndex, retID[1]);
                                    }
                                }
                            }
                        }
                    }
                    if (mDev.DeviceKind == 1 || mDev.DeviceKind == 4)
                    {
                        int[] retID = GetDeviceStateRoute(mDev.DeviceIndex);
                        if (retID != null)
                        {
                            if (ifRoute)
                            {
                                AlterRoute(mDev.DeviceIndex, retID[1]);
                            }

                            // Kinds 1 and 4 re-run AlterRoute whenever the status differs from the
                            // cached ErrorCode, whatever the status value.
                            if (retID[1] != mDev.ErrorCode)
                            {
                                AlterRoute(mDev.DeviceIndex, retID[1]);
                            }
                            else if (retID[1] == 0 || retID[1] == 1 || retID[1] == 2)
                            {
                                if (retID[1] != mDev.ErrorCode)
                                {
                                    AlterRoute(mDev.DeviceIndex, retID[1]);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ets_Device)
            {
                _CParsePLCError = "解析PLC反馈数据，修改路径时发生错误：" + ets_Device.Message;
            }
        }
        #region  改变路径状态 public static bool AlterRoute(int devInx, int state)
        /// <summary>
        /// Re-evaluates every route containing the device and returns true, or false after
        /// recording an error. state only selects which test runs; the decision comes from
        /// F_ErrorCode values in T_Base_Device, so the device's own code must be stored first.
        /// </summary>
        public static bool AlterRoute(int devInx, int state)
        {
            try
            {
                // Distinct IDs mean a device listed twice in one route checks that route only
                // once; a device in no route changes nothing and still returns true.
                DataView dv = dboRoute.ExceSQL("select distinct F_RouteID from T_Base_Route_Device where F_DeviceIndex=" + devInx).Tables[0].DefaultView;

                for (int i = 0; i < dv.Count; i++ )
                {
                    if (state >= 30)//此时设备故障,将设备状态修改为2(暂不修改mDec.RunState)
                    {
                        // Sums error codes per sub-route (F_RouteIDSub); a sub-route whose sum is
                        // 0 or less has no faulted device.
                        string sqlG = @" SELECT T_Base_Route_Device.F_RouteIDSub, SUM(T_Base_Device.F_ErrorCode) AS ErrorCodes  FROM T_Base_Route_Device,T_Base_Device where T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and T_Base_Route_Device.F_RouteID=" + dv[i]["F_RouteID"] + " GROUP BY T_Base_Route_Device.F_RouteIDSub "; 
                        DataView dvGroup = dboRoute.ExceSQL(sqlG).Tables[0].DefaultView;
                        // Despite its name, ifAllHasError becomes true when at least one sub-route
                        // is fault-free, which keeps the route enabled. For example, sub-route A
                        // with codes 0 and 0 and sub-route B with 98 and 0 give sums 0 and 98, so
                        // A is healthy and nothing changes.
                        bool ifAllHasError = false;
                        for (int ig = 0; ig < dvGroup.Count;ig++ )
                        {
                            if (Convert.ToInt32(dvGroup[ig]["ErrorCodes"]) <= 0)
                            {
                                ifAllHasError = true;
                                break;
                            }
                        }

                        if (!ifAllHasError)//如果子路径路径都出现故障，则将主路径更改为不可用
                        {
                            // Disables only routes currently at status 1 with F_AutoUpdate = 1, so
                            // routes with auto update off are never touched; the returned row
                            // count shows whether anything changed.
                            int iR = dboRoute.ExecuteSql("update t_base_route set F_Status=0 where f_routeid=" + dv[i]["F_RouteID"] + " and F_Status=1 and F_AutoUpdate=1 ");//更改路径状态，将路径设置为暂时不可用
                            if (iR > 0)//成功
                            {
                                // The IO_CONTROL_ROUTE row in the second database is updated only
                                // when the main table actually changed, so repeated calls do not
                                // repeat the write.
                                dboMan.ExceSQL("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where CONTROL_ROUTE_ID='" + dv[i]["F_RouteID"] + "' and CONTROL_ROUTE_STATUS=1");
                            }
                        }
                    }
                    else
                    {
                        // For states below 30 the whole route is checked at once: its summed error
                        // codes must be 0 or less before it is re-enabled, so one device still at
                        // 98 keeps it disabled.
                        DataView dvs = dboRoute.ExceSQL(@"SELECT SUM(T_Base_Device.F_ErrorCode) as errcode FROM T_Base_Device ,T_Base_Route_Device where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and T_Base_Route_Device.F_RouteID=" + dv[i]["F_RouteID"]).Tables[0].DefaultView;
                        if (dvs.Count > 0)
                        {
                            int erros = 0;
                            // A NULL sum is not numeric, so it is treated as 0.
                            if ( Microsoft.VisualBasic.Information.IsNumeric(dvs[0]["errcode"]))
                            {
                                erros = Convert.ToInt32(dvs[0]["errcode"]);   
                            }
                            
                            if (erros <= 0)
                            {
                                // Re-enables only routes at status 0 with F_AutoUpdate = 1, then
                                // mirrors the change in IO_CONTROL_ROUTE in the same way as the
                                // disable branch.
                                int iR = dboRoute.ExecuteSql("update t_base_route set F_Status=1 where f_routeid=" + dv[i]["F_RouteID"] + " and F_Status=0 and F_AutoUpdate=1 ");//更改路径状态，将路径设置为可用
                                if (iR > 0)//成功
                                {
                                    dboMan.ExceSQL("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where CONTROL_ROUTE_ID='" + dv[i]["F_RouteID"] + "' and CONTROL_ROUTE_STATUS=0");
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception exp)
            {
                _CParsePLCError = "解析PLC反馈数据的修改路径时发生错误：" + exp.Message;
                return false;
            }
        }
        #endregion
        #region 更改设备故障状态

        /// <summary>
        /// Operator used by SetDeviceState, the database-backed readers and UpdateErrorCode.
        /// </summary>
        private static DBOperator dbo = new DBOperator();
        /// <summary>
        /// Separate operator for SetRouteStatus and AlterRoute.
        /// </summary>
        private static DBOperator dboRoute = new DBOperator();
        /// <summary>
        /// Operator for the second database that holds IO_CONTROL_ROUTE, created from the
        /// ManConnString and ManDBFactory settings.
        /// </summary>
        private static DBOperator dboMan = new DBOperator("ManConnString", "ManDBFactory");
        /// <summary>
        /// Base device read once at type initialization. Every reader requires its kind to be 28,
        /// and its Dbw2Address corresponds to AllReturns[0] in every offset computed here.
        /// </summary>
        private static MDevice devinfo28 = CGetInfo.GetDeviceInfo(65534);
        /// <summary>
        /// Shared stop flag for both polling loops.
        /// </summary>
        private static bool exitThread = false;

        /// <summary>
        /// The code is written only when the stored value differs, so repeating the same code
        /// changes no rows.
        /// </summary>
        private static void UpdateErrorCode(int devInx, int errorCode)
        {
            dbo.ExceSQL("UPDATE T_Base_Device SET F_ErrorCode = " + errorCode + " WHERE (F_DeviceIndex = " + devInx + ")and (F_ErrorCode <> " + errorCode + ")");
        }
        #endregion
    }
}
