/*
 * Turns manage tasks into device-level monitor instructions, and answers the database lookups the
 * scheduler needs around them, through the DBOperator handles taken from CStaticClass.
 * SettledRouteSearch and StepsRouteSearch pick the usable route with the fewest locked devices
 * between a task's start and end devices. They pass its route-detail rows to CreateMonitorTask,
 * which inserts T_Monitor_Task rows numbered by GetMonitorIndex and filled, per device kind, by
 * GetCoordinate, GetAGVCoordinate, GetRGVCoordinate or GetStringParm. In step mode an order of -1
 * makes CreateMonitorTask call back into StepsRouteSearch, so the two can alternate.
 * SendOrderSuccess later marks a sent instruction as running and writes device locks and task
 * status. Many methods set DisassembleTaskError before returning false, 0 or null or before
 * rethrowing, and every device lookup overwrites the shared devinfo field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Model;
using ICommLayer;
using CommLayerFactory;
using CommonClassLib;
using DBFactory;

namespace ControlSystem
{
    /// <summary>
    /// Besides the two database handles, an instance keeps only the last error text and the last
    /// device info it loaded, so concurrent calls on one instance share and overwrite both.
    /// </summary>
    public class CCommonFunction
    {
      
        /// <summary>
        /// Last failure text. CreateMonitorTask, the route searches, the index helpers and the cell
        /// queries set it before they return a failure value or rethrow. No method of this class
        /// clears it, so it only describes the most recent failed call.
        /// </summary>
        private string _DisassembleTaskError;
        public string DisassembleTaskError
        {
            get { return _DisassembleTaskError; }
            set { _DisassembleTaskError = value; }
        }
        /// <summary>
        /// Scratch slot for device info. GetDeviceKindIdx, the binding and detect lookups and
        /// SendOrderSuccess all overwrite it, and SendOrderSuccess later reads DeviceIndex from
        /// whichever device was loaded last.
        /// </summary>
        private MDevice devinfo;//设备信息

        /// <summary>
        /// Both handles are copied from CStaticClass when the instance is built. dboM is used only
        /// for the IO_Control status update in SendOrderSuccess; dbo serves every other query in
        /// this class.
        /// </summary>
        private DBFactory.DBOperator dboM = CStaticClass.dboM;
        private DBFactory.DBOperator dbo = CStaticClass.dbo;

        public CCommonFunction()
        {
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlString(string value)
        {
            // Null becomes an empty string and each single quote is doubled, so ab'c becomes ab''c
            // and stays inside one quoted SQL literal. Only the text parameters in this class pass
            // through it; numbers are concatenated directly.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 准备注意两种处理方法：原先的自动分解和增加对任务分解的返回信息
        /// </summary>
        /// <param name="drv"></param>
        /// <param name="managerTaskIndex"></param>
        /// <param name="managerTaskKindIndex"></param>
        /// <returns></returns>
        public bool CreateMonitorTask(DataRowView drv, int managerTaskIndex, int managerTaskKindIndex)
        {
            // Writes the instructions for one route-detail row. First come up to three trigger
            // rows (block device, ahead trigger, associate), each given as 'device-command', then
            // one row for each order in F_Orders. Returns true when the row is handled or an
            // identical instruction already exists. Returns false, with DisassembleTaskError set,
            // when an index, a coordinate or a barcode cannot be found, and rethrows any
            // exception. It opens no transaction, so undoing rows already inserted is up to the
            // caller, as SettledRouteSearch does.
            try
            {
                char[] chDot = new char[] { ';' };
                char[] chLine = new char[] { '-' };

                string[] triggerOrders; //借用该变量对字符串进行拆分，列为指令索引

                string drout;//设备路由
                string ds;
                string monitorListSql;   //监控任务语句
                DataView dvTgl;     //相关触发行记录
                string str;   //监控任务语句
                string[] ss; //借用该变量对字符串进行拆分，列为设备关联码
                int monitorIdx = 0; //监控任务索引

                int i;


                // F_Orders holds the device's command numbers separated by ';'; for example '1;3'
                // yields two instructions for the same device, written in that order. An empty
                // F_Orders splits into one empty string, which Convert.ToInt32 rejects with
                // FormatException in the first duplicate check of the loop.
                triggerOrders = drv["F_Orders"].ToString().Split(chDot);

                // Six slots, source position in 0–2 and destination in 3–5, as laid out by
                // GetCoordinate and GetAGVCoordinate; the RGV helper fills only slots 1 and 4.
                int[] coordinate = new int[6]; //回库坐标
                int[] coordinateAGV = new int[6];//2013.8.17 回库坐标 for agv

                // The block device comes as 'device-command'; for example '1212-1' splits into
                // device 1212 and command 1. GetBlockDevice excludes only NULL in SQL, so an empty
                // string can come back, and the test below skips it.
                drout = GetBlockDevice(Convert.ToInt32(drv["F_DetailIndex"]));//阻塞触发设备
                if ((drout != null) && (drout != ""))
                {
                    // If an instruction with the same manage task, device and command is already
                    // present, the whole call ends with true. The remaining trigger and order rows
                    // of this detail are then not added either.
                    monitorListSql = "SELECT F_ManageTaskIndex, F_ManageTaskKindIndex, F_DetailIndex FROM T_Monitor_Task Where F_ManageTaskIndex=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + " and F_DeviceIndex=" + Convert.ToInt32(drout.Split(chLine)[0]) + " and F_DeviceCommandIndex=" + Convert.ToInt32(drout.Split(chLine)[1]);
                    dvTgl = dbo.ExceSQL(monitorListSql).Tables[0].DefaultView;
                    if (dvTgl.Count > 0)
                    {
                        return true;   //没有数据表明不是触发设备或为空,0是表示无设备可以触发备用
                    }

                    ss = drout.Split(chLine);

                    // GetMonitorIndex both picks and stores the next free number, so each insert
                    // gets its own index. The check for a value above 0 guards the insert and
                    // reports failure otherwise.
                    monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                    if (monitorIdx > 0)
                    {
                        // Trigger rows are written with level 1, status 0, device state 0 and
                        // F_DetailIndex 0, and carry no coordinates, which sets them apart from
                        // the per-order rows below that carry the real detail index.
                        str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt32(ss[0]) + "," + Convert.ToInt32(ss[1]) + ",0,0,0,'" + DateTime.Now + "')";
                        dbo.ExceSQL(str);
                    }
                    else
                    {
                        _DisassembleTaskError = "分解设备指令时，无法获得设备指令索引！";
                        return false;
                    }
                }
                // Same duplicate check and insert for the ahead-trigger device of this detail.
                // GetAheadTriggerDevice already filters out empty strings, so any non-null result
                // here has the 'device-command' form.
                drout = GetAheadTriggerDevice(Convert.ToInt32(drv["F_DetailIndex"]));
                if ((drout != null) && (drout != ""))
                {
                    monitorListSql = "SELECT F_ManageTaskIndex, F_ManageTaskKindIndex, F_DetailIndex FROM T_Monitor_Task Where F_ManageTaskIndex=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + " and F_DeviceIndex=" + Convert.ToInt32(drout.Split(chLine)[0]) + " and F_DeviceCommandIndex=" + Convert.ToInt32(drout.Split(chLine)[1]);
                    dvTgl = dbo.ExceSQL(monitorListSql).Tables[0].DefaultView;
                    if (dvTgl.Count > 0)
                    {
                        return true;   //没有数据表明不是触发设备或为空,0是表示无设备可以触发备用
                    }
                    ss = drout.Split(chLine);
                    monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                    if (monitorIdx > 0)
                    {
                        str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt32(ss[0]) + "," + Convert.ToInt32(ss[1]) + ",0,0,0,'" + DateTime.Now + "')";
                        dbo.ExceSQL(str);
                    }
                    else
                    {
                        _DisassembleTaskError = "分解设备指令时，无法获得设备指令索引！";
                        return false;
                    }
                }
                // F_Associate links monitor tasks, so the lookup takes a monitor index: that of
                // the trigger row added above for this detail, or 0 when none was added.
                drout = GetAssociateDevice(monitorIdx);
                // The associate result comes as 'device-command' from GetAssociateDevice and goes
                // through the same duplicate check and insert as the two trigger devices above.
                if ((drout != null) && (drout != ""))
                {
                    monitorListSql = "SELECT F_ManageTaskIndex, F_ManageTaskKindIndex, F_DetailIndex FROM T_Monitor_Task Where F_ManageTaskIndex=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + " and F_DeviceIndex=" + Convert.ToInt32(drout.Split(chLine)[0]) + " and F_DeviceCommandIndex=" + Convert.ToInt32(drout.Split(chLine)[1]);
                    dvTgl = dbo.ExceSQL(monitorListSql).Tables[0].DefaultView;
                    if (dvTgl.Count > 0)
                    {
                        return true;   //没有数据表明不是触发设备或为空,0是表示无设备可以触发备用
                    }
                    ss = drout.Split(chLine);

                    monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                    if (monitorIdx > 0)
                    {
                        str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt32(ss[0]) + "," + Convert.ToInt32(ss[1]) + ",0,0,0,'" + DateTime.Now + "')";
                        dbo.ExceSQL(str);
                    }
                    else
                    {
                        _DisassembleTaskError = "分解设备指令时，无法获得设备指令索引！";
                        return false;
                    }
                }
                // One instruction per order, in F_Orders order. The device kind is looked up again
                // for each branch test, and each lookup overwrites devinfo.
                for (i = triggerOrders.GetLowerBound(0); i <= triggerOrders.GetUpperBound(0); i++)
                {
                    // The check runs for each order. If this device already has the command under
                    // this manage task, the call returns true at once, and later orders in
                    // F_Orders are not added.
                    monitorListSql = "SELECT F_ManageTaskIndex, F_ManageTaskKindIndex, F_DetailIndex FROM T_Monitor_Task Where F_ManageTaskIndex=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + " and F_DeviceIndex=" + Convert.ToInt32(drv["F_DeviceIndex"]) + " and F_DeviceCommandIndex=" + Convert.ToInt32(triggerOrders[i]) + "";
                    dvTgl = dbo.ExceSQL(monitorListSql).Tables[0].DefaultView;
                    if (dvTgl.Count > 0)
                    {
                        return true;
                    }
                    // Kind 1 needs six coordinates from GetCoordinate. Null there means the manage
                    // task row in the expected step state, its task-type mapping or a gate row was
                    // not found.
                    if (GetDeviceKindIdx(Convert.ToInt32(drv["F_DeviceIndex"])) == 1)//如果是堆垛机，添加取、送地址坐标
                    {
                        coordinate = GetCoordinate(drv, managerTaskIndex, managerTaskKindIndex);
                        if (coordinate == null)
                        {
                            _DisassembleTaskError = "分解堆垛机任务时，无法获得堆垛机设备的取、送地址坐标！";
                            return false;
                        }

                        // The index is taken only after the coordinates are known, so a coordinate
                        // failure leaves the shared counter where it was.
                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            // The coordinates go into F_NumParam1–6 in array order. Device,
                            // command and detail indexes pass through Convert.ToInt16, so a value
                            // above 32767 throws OverflowException, which reaches the catch at the
                            // end of the method.
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "'," + coordinate[0] + "," + coordinate[1] + "," + coordinate[2] + "," + coordinate[3] + "," + coordinate[4] + "," + coordinate[5] + ")";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解堆垛机任务时，无法获得设备指令索引！";
                            return false;
                        }
                    }
                    //如果是AGV，添加取、送地址坐标
                    else if (GetDeviceKindIdx(Convert.ToInt32(drv["F_DeviceIndex"])) == 6)
                    {
                        // The AGV kind uses GetAGVCoordinate, which reads ';'-separated addresses
                        // from T_Base_AGV_Gate for the route devices just before and after this
                        // row.
                        coordinateAGV = GetAGVCoordinate(drv, managerTaskIndex, managerTaskKindIndex);
                        if (coordinateAGV == null)
                        {
                            _DisassembleTaskError = "分解AGV任务时，无法获得AGV设备的取、送地址坐标！";
                            return false;
                        }

                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "'," + coordinateAGV[0] + "," + coordinateAGV[1] + "," + coordinateAGV[2] + "," + coordinateAGV[3] + "," + coordinateAGV[4] + "," + coordinateAGV[5] + ")";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解ＡＧＶ任务时，无法获得设备指令索引！";
                            return false;
                        }
                    }
                    else if (GetDeviceKindIdx(Convert.ToInt32(drv["F_DeviceIndex"])) == 4)//如果是rgv，添加取、送地址坐标
                    {
                        // The RGV kind reuses the AGV array. GetRGVCoordinate sets only slots 1
                        // and 4, so the other four parameters are written as 0.
                        coordinateAGV = GetRGVCoordinate(drv, managerTaskIndex, managerTaskKindIndex);
                        if (coordinateAGV == null)
                        {
                            _DisassembleTaskError = "分解RGV任务时，无法获得RGV设备的取、送地址坐标！";
                            return false;
                        }

                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "'," + coordinateAGV[0] + "," + coordinateAGV[1] + "," + coordinateAGV[2] + "," + coordinateAGV[3] + "," + coordinateAGV[4] + "," + coordinateAGV[5] + ")";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解RGV任务时，无法获得设备指令索引！";
                            return false;
                        }
                    }
                    else if (GetDeviceKindIdx(Convert.ToInt32(drv["F_DeviceIndex"])) == 7)//如果是条码监控设备，添加条码比对信息，2013.8.23
                    {
                        // The barcode kind needs the comparison text stored for this task under
                        // FKIND '003' in IO_CONTROLDETAIL. A missing or NULL value comes back as
                        // an empty string and fails the whole row.
                        string targetBarStr = GetStringParm(managerTaskIndex, managerTaskKindIndex, "003");
                        if (targetBarStr == "")
                        {
                            _DisassembleTaskError = "调度任务没有给条码设备下达条码比对信息！";
                            return false;
                        }
                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            // The barcode text is escaped by SqlString and stored in F_TxtParam.
                            // The numeric parameters are left out of this insert.
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime,F_TxtParam) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "','" + SqlString(targetBarStr) + "')";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解条码比对任务时，无法获得设备指令索引！";
                            return false;
                        }

                    }
                    else if (GetDeviceKindIdx(Convert.ToInt32(drv["F_DeviceIndex"])) == 17)//如果是激光检测设备，添加监控设备
                    {
                        // Kind 17 gets a plain instruction with no parameters. It has its own
                        // branch so that it is written even when its order is -1, which other
                        // kinds would send to the step search below.
                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "')";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解设备指令时，无法获得设备指令索引！";
                            return false;
                        }
                    }
                    else if (Convert.ToInt16(triggerOrders[i]) == -1)//起点搜索,搜索起点的时候，到达第一台设备就会得到真正的起点设备，
                    {
                        if (CStaticClass.RouteSearchMode == "1")
                        {
                            DataView dvStartTask = dbo.ExceSQL("SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE, FENDDEVICE FROM T_Manage_Task where FID=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + "").Tables[0].DefaultView;
                            if (dvStartTask.Count > 0)
                            {
                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + "");
                                int TaskEndDevice = Convert.ToInt32(dvStartTask[0]["FENDDEVICE"]);
                                // GetIOType returns the internal code as text, for example '12',
                                // and it is parsed whole here as the route type. GetCoordinate, in
                                // contrast, keeps only the last digit.
                                int IOType = Convert.ToInt32(GetIOType(dvStartTask[0]["FCONTROLTASKTYPE"].ToString()));
                                // The return value of StepsRouteSearch is not used; any
                                // instruction it creates is written by its own nested call to
                                // CreateMonitorTask.
                                this.StepsRouteSearch(false, managerTaskIndex, managerTaskKindIndex, IOType, Convert.ToInt32(drv["F_DeviceIndex"]), TaskEndDevice);
                            }
                        }
                    }
                    else
                    {
                        // Every other kind and order gets a plain instruction with level 1 and
                        // status 0.
                        monitorIdx = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                        if (monitorIdx > 0)
                        {
                            str = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex,  F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex,F_DetailIndex,F_Status, F_DeviceStateIndex, F_StartTime) VALUES (" + managerTaskIndex + "," + managerTaskKindIndex + "," + monitorIdx + ",1," + Convert.ToInt16(drv["F_DeviceIndex"]) + "," + Convert.ToInt16(triggerOrders[i]) + "," + Convert.ToInt16(drv["F_DetailIndex"]) + ",0,0,'" + DateTime.Now + "')";
                            dbo.ExceSQL(str);
                        }
                        else
                        {
                            _DisassembleTaskError = "分解设备指令时，无法获得设备指令索引！";
                            return false;
                        }
                    }
                }//for
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including OverflowException from the Int16 conversions or
                // FormatException from a bad order, records its message here and is then rethrown
                // to the caller.
                _DisassembleTaskError = "创建设备指令失败！" + e.Message;
                throw e;
            }
        } 
        /// <summary>
        /// 查询设备绑定设备对应的设备名称 例1:1202-101,3502-101;则查询返回范围为1202-101,3502-101
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        public string GetBindingDeviceIndex(int devinx)
        {
            // Reads through CGetInfo, not the database, and overwrites devinfo. A null binding
            // becomes an empty string, so callers only need to test for empty.
            devinfo = CGetInfo.GetDeviceInfo(devinx);
            if (devinfo.BindingDevice == null)
            {
                return "";
            }
            return devinfo.BindingDevice;
        }

        //通过设备输出口的设备编号找到绑定输入口的设备编号信息
        public string GetBindingDeviceIndexOut(int devinx)
        {
            // Same pattern as GetBindingDeviceIndex, but reads the output-side binding
            // BindingDeviceOut.
            devinfo = CGetInfo.GetDeviceInfo(devinx);
            if (devinfo.BindingDeviceOut == null)
            {
                return "";
            }
            return devinfo.BindingDeviceOut;
        }

        /// <summary>
        /// 读取设备要发送到哪个设备去
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        public string GetSendOutDetect(int devinx)
        {
            // Null becomes an empty string, like the binding lookups above.
            devinfo = CGetInfo.GetDeviceInfo(devinx);
            if (devinfo.SendOutDetect == null)
            {
                return "";
            }
            return devinfo.SendOutDetect;
        }

      

        public string GetBeDetectedDevices(int devinx)
        {
            // Unlike its sibling lookups, this one passes a null BeDetected value back as null.
            devinfo = CGetInfo.GetDeviceInfo(devinx);
            return devinfo.BeDetected;
        }

        /// <summary>
        /// 得到监控任务索引，该索引为系统分配的唯一索引，为一个递增整数，通过调用自身重复其调用过程直到找到不存在的索引值为止
        /// </summary>
        /// <param name="managerTaskIndex"></param>
        /// <param name="managerTaskKindIndex"></param>
        /// <returns></returns>
        public int GetMonitorIndex(int managerTaskIndex, int managerTaskKindIndex)
        {
            DataView dv = null;
            try
            {
                // Reads the shared counter in T_Base_Monitor_Task_Index and adds one. A stored
                // 31999 gives 32000, which is reset to 1, so indexes stay within 1–31999. An empty
                // table or a NULL value also starts at 1. The two task parameters only pass
                // through to the recursive call.
                int tempMonitorIndex = 0;
                string sql = "SELECT F_MonitorIndex FROM T_Base_Monitor_Task_Index";
                dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
                if ((dv.Count > 0) && (dv[0]["F_MonitorIndex"] != DBNull.Value))
                {
                    tempMonitorIndex = Convert.ToInt32(dv[0]["F_MonitorIndex"]) + 1;
                    if (tempMonitorIndex >= 32000)
                    {
                        tempMonitorIndex = 1;
                    }
                }
                else
                {
                    tempMonitorIndex = 1;
                }
                // If the candidate is still used in T_Monitor_Task, it is stored as the counter
                // and the method calls itself to try the next number. For example: stored 5, index
                // 6 taken, index 7 free gives 7, and 7 is stored.
                if (IFExitMonitorIndex(tempMonitorIndex))
                {
                    UpdateMonitorIndex(tempMonitorIndex);
                    tempMonitorIndex = GetMonitorIndex(managerTaskIndex, managerTaskKindIndex);
                }
                // Storing the chosen value before returning reserves it, so the next call starts
                // after it even though the instruction row is inserted only later by the caller.
                UpdateMonitorIndex(tempMonitorIndex);
                return tempMonitorIndex;
            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得指定调度任务的设备指令索引失败！" + e.Message;
                throw e;
            }
            finally
            {
                dv = null;
            }
        }
       
        /// <summary>
        /// 更新T_Base_Monitor_Task_Index中记录的监控任务索引,只有监控暂时无模式下任务开始保存时才调用此函数更新索引
        /// </summary>
        /// <param name="MonitorIndex"></param>
        public void UpdateMonitorIndex(int MonitorIndex)
        {
            // The update has no WHERE clause, so it rewrites the counter in every row of the
            // table, while GetMonitorIndex reads only the first row.
            dbo.ExceSQL("update T_Base_Monitor_Task_Index set F_MonitorIndex=" + MonitorIndex);
        }

        /// <summary>
        /// 查找可行的路由
        /// </summary>
        /// <param name="dr">路由索引</param>
        /// <returns>int[]0:路由Index;1:任务数;(2:路径通过的合格行数,>=1)</returns>
        public int[] SearchRoute(DataRow dr)
        {
            int[] resultArr;//记录路径索引
            string commandText; DataSet ds;
            DataView dvPass;

            // Result layout: [0] the route kind index; [1] -1 when the route is unusable,
            // otherwise a count of locked devices; [2] always 0.
            int[] ResultArrTest = new int[3];

            resultArr = ResultArrTest;

            //检查该路径上设备是否不可用(不可用返回-1)
            commandText = "SELECT T_Base_Device.F_DeviceIndex " +
                " FROM T_Base_Device,T_Base_Route_Detail " +
                " where " +

                " T_Base_Device.F_DeviceIndex = T_Base_Route_Detail.F_DeviceIndex " +

                " and T_Base_Device.F_LockedState =-1 " +//2010-12-31 所有人都无效

                " AND  T_Base_Route_Detail.F_RouteKindIndex = " + Convert.ToInt32(dr["F_RouteKindIndex"]);

            // Any device on the route with F_LockedState -1 makes the route unusable. This early
            // return leaves [0] at 0, and the route searches drop every entry whose [1] is -1.
            ds = dbo.ExceSQL(commandText);
            dvPass = ds.Tables[0].DefaultView;//记录可以通过的本路由总个数
            if (dvPass.Count > 0)
            {
                resultArr[1] = -1; //不可用 
                return resultArr;
            }

            //检查经过路径的设备是否有锁定值不为零(不为零返回数量)

            string commandTextUnused = "SELECT COUNT(T_Base_Device.F_DeviceIndex) AS Expr1 " +
             "FROM T_Base_Device,T_Base_Route_Detail " +
             "where " +

             "T_Base_Device.F_DeviceIndex = T_Base_Route_Detail.F_DeviceIndex  " +

             "and T_Base_Device.F_LockedState > 0 " +//被锁定

             "AND  T_Base_Route_Detail.F_RouteKindIndex = " + Convert.ToInt32(dr["F_RouteKindIndex"]) +
             " GROUP BY T_Base_Device.F_LockedState,T_Base_Route_Detail.F_RouteKindIndex";

            // Counts the route's devices that have a positive F_LockedState. The GROUP BY on the
            // lock value returns one row per distinct value, and only the first row's count is
            // kept. For example, two devices locked by instruction 12 and one by 15 give rows of 2
            // and 1.
            DataSet dsUnused = dbo.ExceSQL(commandTextUnused);
            DataView dvUnused = dsUnused.Tables[0].DefaultView;

            resultArr[0] = Convert.ToInt32(dr["F_RouteKindIndex"]);//取路由索引

            // No locked device gives 0, the lowest possible count, which the route searches prefer
            // when they choose among candidates.
            if (dvUnused.Count > 0)
            {
                resultArr[1] = Convert.ToInt32(dvUnused[0]["Expr1"]);
                //取路由中被锁定的总个数
            }
            else
            {
                resultArr[1] = 0;
            }
            resultArr[2] = 0;//mark  

            return resultArr;
        }

        /// <summary>
        /// 查询通道编号
        /// </summary>
        /// <param name="StackDeviceIndex">货叉设备索引</param>
        /// <returns></returns>
        public int GetLaneWay(int StackDeviceIndex)
        {
            // The first lane whose stack is this device; -1 when no lane row lists it.
            DataView dv = dbo.ExceSQL("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo WHERE (F_StackIndex = " + StackDeviceIndex + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0][0]);
            }
            return -1;
        }

        //根据输送机上口门获得与之相关联的货叉的中间位置
        public string GetStackCoordinateFromLaneGate(int Laneway, int device)
        {
            // Returns the gate's stored F_ZXY text as it is, or '-' when this device is not a gate
            // of that lane.
            DataView dv = dbo.ExceSQL("SELECT F_ZXY FROM T_Base_Lane_Gate WHERE (F_LaneGateDeviceIndex = " + device + ") AND (F_LaneIndex = " + Laneway + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return dv[0][0].ToString();
            }
            return "-";

        }

        /// <summary>
        /// 获得取放货位及取送地址4-10-5-10-1-22 
        /// </summary>
        /// <param name="drv">路由明细表中记录</param>
        /// <param name="managerTaskIndex">调度任务IDX</param>
        /// <param name="managerTaskKindIndex">调度任务类型</param>
        /// <returns></returns>
        public int[] GetCoordinate(DataRowView drv, int managerTaskIndex, int managerTaskKindIndex)
        {
            string strSQL;

            string tempString;//货位字符串

            // Route search mode '1' accepts only a task row already marked FIntoStepOK=1, and
            // every other mode only a row still at 0. If no row matches, the method returns null.
            if (CStaticClass.RouteSearchMode == "0")
            {
                tempString = "FIntoStepOK=0";
            }
            else if (CStaticClass.RouteSearchMode == "1")
            {
                tempString = "FIntoStepOK=1";
            }
            else
            {
                tempString = "FIntoStepOK=0";
            }

            strSQL = "select * from T_Manage_Task WHERE  (FID=" + managerTaskIndex + ") and (" + tempString + ")  and (F_ManageTaskKindIndex=" + managerTaskKindIndex + ")";

            DataSet ds = dbo.ExceSQL(strSQL);

            DataView dv = ds.Tables[0].DefaultView;

            int[] coordinate = new int[6];
            if (dv.Count > 0)
            {
                
                int ioType = 0;

                // An empty internal code means FCONTROLTASKTYPE has no entry in T_ITEMTASKTYPE.
                // The error text is set and null returned, and CreateMonitorTask then fails the
                // stacker row.
                string ioTypeString = GetIOType(dv[0]["FCONTROLTASKTYPE"].ToString());

                if (ioTypeString == "")
                {
                    _DisassembleTaskError = "调度任务中的搬运任务类型在监控搬运任务类型表中没有记忆！";
                    return null;
                }

                // A two-character code keeps only its last character, so '12' becomes 2 and '31'
                // becomes 1; a one-character code is used whole. That digit picks which end comes
                // from a lane gate and which from the task's cells.
                if (ioTypeString.Length == 2)
                {
                    ioTypeString = ioTypeString.Substring(1);
                }
                ioType = Convert.ToInt32(ioTypeString);

                //取i、j、k、m、n、p、空/满

                char[] chLine = new char[] { '-' };

                string[] strCell;

                // Case 1: source from a lane gate, destination from FENDCELL. Case 2: source from
                // FSTARTCELL, destination from a lane gate. Case 3: both from the task's cells.
                // Case 4 and any other value leave all six slots at 0.
                switch (ioType)
                {
                    case 1:

                        //获得上一片区路由的最后一个设备通道出口点货叉的x、y、z
                        //从RD表中的取设备出口查与之关联的货叉点，读取货叉的x、y、z，写入任务表
                        DataSet RoutedvSN = dbo.ExceSQL("select max(F_RouteDetailIndex) as maxx from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                           " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex <"

                           + Convert.ToInt32(drv["F_RouteDetailIndex"])
                           + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                           + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                        // The first query finds, on this route kind, the highest detail number
                        // before the current row whose device kind has F_GoodsMoveKindIndex 1. For
                        // example, with current detail 7 and qualifying rows 3 and 5 it picks 5.
                        // The second query turns that number into a device, and that device's
                        // T_Base_Lane_Gate row supplies F_ZXY.
                        if (RoutedvSN.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet RoutedvSN2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                           + Convert.ToInt32(RoutedvSN.Tables[0].DefaultView[0]["maxx"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                            if (RoutedvSN2.Tables[0].DefaultView.Count > 0)
                            {
                                DataSet dvt = dbo.ExceSQL("select * from T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + Convert.ToInt32(RoutedvSN2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                                if (dvt.Tables[0].DefaultView.Count > 0)
                                {
                                    // F_ZXY splits on '-' into three numbers for slots 0–2; for
                                    // example '01-12-03' gives 1, 12 and 3. Fewer than three parts
                                    // throws IndexOutOfRangeException.
                                    strCell = dvt.Tables[0].DefaultView[0]["F_ZXY"].ToString().Split(chLine);
                                    coordinate[0] = Convert.ToInt32(strCell[0]);
                                    coordinate[1] = Convert.ToInt32(strCell[1]);
                                    coordinate[2] = Convert.ToInt32(strCell[2]);
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                        //以上代码功能：读取货叉的x、y、z，写入任务表
                        chLine[0] = '-';
                        // FENDCELL uses the same 'a-b-c' form and fills slots 3–5.
                        strCell = dv[0]["FENDCELL"].ToString().Split(chLine);

                        for (int i = 0; i <= 2; i++)
                        {
                            coordinate[i + 3] = Convert.ToInt32(strCell[i]);
                        }
                        break;

                    case 2:
                        //获得下一片区路由的第一个设备通道出口点货叉的x、y、z
                        //从RD表中的送设备出口查与之关联的货叉点，读取货叉的x、y、z，写入任务表
                        DataSet RoutedvST1 = dbo.ExceSQL("select min(F_RouteDetailIndex) as mmin from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                           " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex >"
                           + Convert.ToInt32(drv["F_RouteDetailIndex"])
                           + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                           + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                        // Case 2 mirrors case 1 on the other side. The lowest qualifying detail
                        // number after the current row supplies the destination gate; for example,
                        // current 7 with rows 9 and 11 picks 9.
                        if (RoutedvST1.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet RoutedvST2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                                                + Convert.ToInt32(RoutedvST1.Tables[0].DefaultView[0]["mmin"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                            if (RoutedvST2.Tables[0].DefaultView.Count > 0)
                            {
                                DataSet dvt = dbo.ExceSQL("select * from T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + Convert.ToInt32(RoutedvST2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                                if (dvt.Tables[0].DefaultView.Count > 0)
                                {
                                    strCell = dvt.Tables[0].DefaultView[0]["F_ZXY"].ToString().Split(chLine);
                                    coordinate[3] = Convert.ToInt32(strCell[0]);
                                    coordinate[4] = Convert.ToInt32(strCell[1]);
                                    coordinate[5] = Convert.ToInt32(strCell[2]);
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                        //以上代码功能：读取货叉的x、y、z，写入任务表
                        chLine[0] = '-';
                        // FSTARTCELL fills the source slots 0–2.
                        strCell = dv[0]["FSTARTCELL"].ToString().Split(chLine);

                        for (int i = 0; i <= 2; i++)
                        {
                            coordinate[i] = Convert.ToInt32(strCell[i]);
                        }
                        break;

                    case 3:

                        chLine[0] = '-';
                        // Case 3 needs no route lookups: FSTARTCELL fills slots 0–2 and FENDCELL
                        // fills 3–5.
                        strCell = dv[0]["FSTARTCELL"].ToString().Split(chLine);

                        for (int i = 0; i <= 2; i++)
                        {
                            coordinate[i] = Convert.ToInt32(strCell[i]);
                        }

                        chLine[0] = '-';
                        strCell = dv[0]["FENDCELL"].ToString().Split(chLine);

                        for (int i = 0; i <= 2; i++)
                        {
                            coordinate[i + 3] = Convert.ToInt32(strCell[i]);
                        }

                        break;
                    // Case 4 and unknown codes still return an array of zeros, not null, so
                    // CreateMonitorTask writes zero coordinates for them.
                    case 4:
                        break;
                    default:
                        break;
                }
                return coordinate;
            }
            // No manage task row in the step state the current mode expects.
            return null;
        }

        /// <summary>
        /// 通过AGV互连中的目的堆垛机，获得通道索引号（2013.8.17）
        /// </summary>
        /// <param name="AGVGateDeviceIndex"></param>
        /// <returns></returns>
        public int GetAGVChannelsIndex(int AGVGateDeviceIndex)
        {
            // 0 when the gate device is not listed in T_Base_AGV_Gate.
            DataView dv = dbo.ExceSQL("SELECT F_ChannelsIndex FROM T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + AGVGateDeviceIndex + "").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// 获得AGV设备对应的取送地址代码（2013.8.17）
        /// </summary>
        /// <param name="drv"></param>
        /// <param name="managerTaskIndex"></param>
        /// <param name="managerTaskKindIndex"></param>
        /// <returns></returns>
        public int[] GetAGVCoordinate(DataRowView drv, int managerTaskIndex, int managerTaskKindIndex)
        {
            try
            {
                string strSQL;

                string tempString;//货位字符串

                // Same step-state filter as GetCoordinate, chosen by CStaticClass.RouteSearchMode.
                if (CStaticClass.RouteSearchMode == "0")
                {
                    tempString = "FIntoStepOK=0";
                }
                else if (CStaticClass.RouteSearchMode == "1")
                {
                    tempString = "FIntoStepOK=1";
                }
                else
                {
                    tempString = "FIntoStepOK=0";
                }

                strSQL = "select * from T_Manage_Task WHERE  (FID=" + managerTaskIndex + ") and (" + tempString + ")  and (F_ManageTaskKindIndex=" + managerTaskKindIndex + ")";

                DataSet ds = dbo.ExceSQL(strSQL);

                DataView dv = ds.Tables[0].DefaultView;

                int[] coordinateAGV = { 1, 1, 1, 1, 1, 1 };//2013.8.17 对内部监控逻辑进行改变，添加与PLC的通讯数据，开始和出口侧Z坐标和X坐标
                string[] strCellAGV = null;//字符串暂时为空

                // AGV gate addresses are separated by ';', unlike the '-' used in stacker
                // positions; for example '3;15;2' fills three slots with 3, 15 and 2.
                char[] chLineAGV = new char[] { ';' };

                if (dv.Count > 0)
                {
                    // Source side: the nearest earlier route detail whose device kind has
                    // F_GoodsMoveKindIndex 1, looked up in T_Base_AGV_Gate rather than in the lane
                    // gates.
                    DataSet RoutedvSN = dbo.ExceSQL("select max(F_RouteDetailIndex) as maxx from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                                           " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex <"

                                           + Convert.ToInt32(drv["F_RouteDetailIndex"])
                                           + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                                           + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                    if (RoutedvSN.Tables[0].DefaultView.Count > 0)
                    {
                        DataSet RoutedvSN2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                       + Convert.ToInt32(RoutedvSN.Tables[0].DefaultView[0]["maxx"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                        if (RoutedvSN2.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet dvt = dbo.ExceSQL("select * from T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + Convert.ToInt32(RoutedvSN2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                            if (dvt.Tables[0].DefaultView.Count > 0)
                            {
                                strCellAGV = dvt.Tables[0].DefaultView[0]["F_Address"].ToString().Split(chLineAGV);

                                coordinateAGV[0] = Convert.ToInt32(strCellAGV[0]);
                                coordinateAGV[1] = Convert.ToInt32(strCellAGV[1]);
                                coordinateAGV[2] = Convert.ToInt32(strCellAGV[2]);
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }

                    // Destination side: the nearest later such route detail. A missing link on
                    // either side returns null, and CreateMonitorTask then fails the row.
                    DataSet RoutedvST1 = dbo.ExceSQL("select min(F_RouteDetailIndex) as mmin from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                                   " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex >"
                                   + Convert.ToInt32(drv["F_RouteDetailIndex"])
                                   + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                                   + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                    if (RoutedvST1.Tables[0].DefaultView.Count > 0)
                    {
                        DataSet RoutedvST2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                                            + Convert.ToInt32(RoutedvST1.Tables[0].DefaultView[0]["mmin"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                        if (RoutedvST2.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet dvt = dbo.ExceSQL("select * from T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + Convert.ToInt32(RoutedvST2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                            if (dvt.Tables[0].DefaultView.Count > 0)
                            {
                                strCellAGV = dvt.Tables[0].DefaultView[0]["F_Address"].ToString().Split(chLineAGV);

                                coordinateAGV[3] = Convert.ToInt32(strCellAGV[0]);
                                coordinateAGV[4] = Convert.ToInt32(strCellAGV[1]);
                                coordinateAGV[5] = Convert.ToInt32(strCellAGV[2]);
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    // All six slots have been overwritten by this point, so the initial 1s never
                    // reach a caller.
                    return coordinateAGV;
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 查询AGV设备对应的ｘ坐标及任务类型（2013.8.17）
        /// </summary>
        /// <param name="monitor"></param>
        /// <returns></returns>
        public int GetAGVTask(int monitor)
        {
            // Returns -1 both when the instruction does not exist and when F_AgvTask is NULL.
            DataView dv = dbo.ExceSQL("SELECT F_AgvNo, F_AgvTask FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitor + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                if (dv[0]["F_AgvTask"] == DBNull.Value)
                {
                    return -1;
                }
                return Convert.ToInt32(dv[0]["F_AgvTask"]);
            }
            return -1;
        }
        
        /// <summary>
        /// 获得RGV设备对应的取送地址代码（2014.8.21）
        /// </summary>
        /// <param name="drv"></param>
        /// <param name="managerTaskIndex"></param>
        /// <param name="managerTaskKindIndex"></param>
        /// <returns></returns>
        public int[] GetRGVCoordinate(DataRowView drv, int managerTaskIndex, int managerTaskKindIndex)
        {
            try
            {
                string strSQL;

                string tempString;//货位字符串

                if (CStaticClass.RouteSearchMode == "0")
                {
                    tempString = "FIntoStepOK=0";
                }
                else if (CStaticClass.RouteSearchMode == "1")
                {
                    tempString = "FIntoStepOK=1";
                }
                else
                {
                    tempString = "FIntoStepOK=0";
                }

                strSQL = "select * from T_Manage_Task WHERE  (FID=" + managerTaskIndex + ") and (" + tempString + ")  and (F_ManageTaskKindIndex=" + managerTaskKindIndex + ")";

                DataSet ds = dbo.ExceSQL(strSQL);

                DataView dv = ds.Tables[0].DefaultView;

                // Only slot 1 (source address) and slot 4 (destination address) are set, each from
                // the single integer F_Address in T_Base_RGV_Gate; the other four stay 0.
                int[] coordinate = new int[6]; 

                if (dv.Count > 0)
                {
                    // Uses the same search for the nearest earlier and later route details as
                    // GetCoordinate, but looks the devices up in T_Base_RGV_Gate.
                    DataSet RoutedvSN = dbo.ExceSQL("select max(F_RouteDetailIndex) as maxx from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                                           " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex <"

                                           + Convert.ToInt32(drv["F_RouteDetailIndex"])
                                           + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                                           + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                    if (RoutedvSN.Tables[0].DefaultView.Count > 0)
                    {
                        DataSet RoutedvSN2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                       + Convert.ToInt32(RoutedvSN.Tables[0].DefaultView[0]["maxx"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                        if (RoutedvSN2.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet dvt = dbo.ExceSQL("select * from T_Base_RGV_Gate where F_RGVGateDeviceIndex=" + Convert.ToInt32(RoutedvSN2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                            if (dvt.Tables[0].DefaultView.Count > 0)
                            {
                                coordinate[1] = Convert.ToInt32(dvt.Tables[0].DefaultView[0]["F_Address"]);
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }

                    DataSet RoutedvST1 = dbo.ExceSQL("select min(F_RouteDetailIndex) as mmin from t_base_route_detail,T_Base_Device,T_Base_Device_Kind  " +
                                   " where T_Base_Route_Detail.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  F_RouteDetailIndex >"
                                   + Convert.ToInt32(drv["F_RouteDetailIndex"])
                                   + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"])
                                   + " and T_Base_Device.F_DeviceKindIndex = T_Base_Device_Kind.F_DeviceKindIndex and F_GoodsMoveKindIndex = 1");
                    if (RoutedvST1.Tables[0].DefaultView.Count > 0)
                    {
                        DataSet RoutedvST2 = dbo.ExceSQL("select F_DeviceIndex from t_base_route_detail where F_RouteDetailIndex ="
                                            + Convert.ToInt32(RoutedvST1.Tables[0].DefaultView[0]["mmin"]) + " and F_RouteKindIndex=" + Convert.ToInt32(drv["F_RouteKindIndex"]));
                        if (RoutedvST2.Tables[0].DefaultView.Count > 0)
                        {
                            DataSet dvt = dbo.ExceSQL("select * from T_Base_RGV_Gate where F_RGVGateDeviceIndex=" + Convert.ToInt32(RoutedvST2.Tables[0].DefaultView[0]["F_DeviceIndex"]));
                            if (dvt.Tables[0].DefaultView.Count > 0)
                            {
                                coordinate[4] = Convert.ToInt32(dvt.Tables[0].DefaultView[0]["F_Address"]);
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    return coordinate;
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 获得任务参数表中字符串参数，2013.8.23
        /// </summary>
        /// <param name="managerTaskIndex"></param>
        /// <param name="managerTaskKindIndex"></param>
        /// <param name="Order"></param>
        /// <returns></returns>
        public string GetStringParm(int managerTaskIndex, int managerTaskKindIndex, string Order)
        {
            try
            {
                // Matches the parameter by task kind, task id and FKIND, with the kind text
                // escaped. A missing row or a NULL value gives an empty string, which
                // CreateMonitorTask treats as no barcode.
                DataSet ds = dbo.ExceSQL("select * from IO_CONTROLDETAIL where F_ManageTaskKindIndex=" + managerTaskKindIndex + " and FCONTROLID=" + managerTaskIndex + " and FKIND='" + SqlString(Order) + "'");
                DataView dv = ds.Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["FVALUE"] != DBNull.Value)
                    {
                        return dv[0]["FVALUE"].ToString();
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 通过任务类型代码查询搬运类型
        /// </summary>
        /// <param name="FCONTROLTASKTYPE"></param>
        /// <returns></returns>
        public string GetIOType(string FCONTROLTASKTYPE)
        {
            //01 出; 02 入; 11: 0-15; 12: 0-17; 13: 0-1;14: 0-19;21:1-15; 22:1-17;23:1-1; 24:1-19;31:15-0；32:15-1;33:15-15;34:15-19;
            DataSet ds;

            try
            {
                // Translates the external task-type code into FINTERCODE through T_ITEMTASKTYPE. A
                // code that is not found gives an empty string; GetCoordinate reports that as an
                // error, while CreateMonitorTask's step branch would fail to parse it.
                ds = dbo.ExceSQL("SELECT FCODE, FINTERCODE FROM T_ITEMTASKTYPE where FCODE='" + SqlString(FCONTROLTASKTYPE) + "'");
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    return ds.Tables[0].DefaultView[0]["FINTERCODE"].ToString();
                }
                return "";//空或没有找到
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ds = null;
            }
        }

        /// <summary>
        /// 路径配置模式
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="IOtype"></param>
        /// <returns></returns>
        public int SettledRouteSearch(DataRowView dr, int IOtype)
        {
            int taskNum;
            taskNum = 0;

             int managerTaskIndex = Convert.ToInt32(dr["FID"]);
             int  managerTaskKindIndex = Convert.ToInt32(dr["F_ManageTaskKindIndex"]);            
            try
            {
                // Candidate routes are the route details of this I/O type where the task's start
                // device is an end node, in ascending route kind, so lower kinds are scored first.
                string comandText = "select * from V_RouteDetail where F_routeKind=" + IOtype + " and F_DeviceIndex=" + Convert.ToInt32(dr["FSTARTDEVICE"]) + " and F_EndNode='1'  order by F_RouteKindIndex asc ";
                DataSet ds = dbo.ExceSQL(comandText);
                DataView dv = ds.Tables[0].DefaultView;
                string orderStr = "";
                DataSet dsTgl = new DataSet();
                DataView dvTgl = new DataView();
                //记录能通过的路径数;int0:Index;int1:记录合格行数
                int[] resultArrTest = new int[3];
                int[] resultArr = resultArrTest;//记录路径索引

                List<int[]> ResultList = new List<int[]>();

                //获得路径配置模式路由表中，起始设备在路由明细表中处于端型的路由

                int maxIndex = 0;
                if (dv.Count > 0)//一般有多个路径信息，必须选择一个畅通的优先路径进行任务产生，即以起点设备与所有路由明细表的起点设备进行检索
                {
                    // A candidate is kept only if the same route kind also has the task's end
                    // device as an end node. Each such row is scored by SearchRoute.
                    for (int i = 0; i < dv.Count; i++)
                    {
                        //再次和具体的可行端型路由配对

                        orderStr = "select * from V_RouteDetail where F_routeKind=" + IOtype
                        + " and F_RouteKindIndex=" + Convert.ToInt32(dv[i]["F_RouteKindIndex"]) + " and F_DeviceIndex="
                        + Convert.ToInt32(dr["FENDDEVICE"])
                        + " and F_EndNode='1' order by F_RouteKindIndex asc ";

                        dsTgl = dbo.ExceSQL(orderStr);
                        dvTgl = dsTgl.Tables[0].DefaultView;
                        if (dvTgl.Count > 0)
                        {
                            for (int j = 0; j < dvTgl.Count; j++)
                            {
                                resultArr = SearchRoute(dvTgl[j].Row);
                                // Routes that SearchRoute marked with -1, because one of their
                                // devices is at lock state -1, are dropped here.
                                if (resultArr[1] != -1)//=0
                                {
                                    // When the end device is kind 10 and the route kind is 3, 4, 7
                                    // or 8, the route must also contain the station found from the
                                    // column part of FENDCELL, or the candidate is skipped.
                                    if (GetDeviceKindIdx(Convert.ToInt32(dr["FENDDEVICE"])) == 10
                                        && (Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 3
                                          || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 4
                                          || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 7
                                          || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 8))//待为回转台，则该表中的3、4、7、8为回转台交接路径，根据实际终点做对应的路径检索
                                    {
                                        int territoryIdx = GetStationIdx(dr["FENDCELL"].ToString());
                                        if (!IFContainStation(territoryIdx, resultArr[0]))
                                        {
                                            continue;
                                        }
                                        ResultList.Add(resultArr);
                                    }
                                    else
                                    {
                                        ResultList.Add(resultArr);
                                    }
                                }
                            }
                        }
                    }
                    // Nothing usable: the error text is set, 0 is returned, and nothing has been
                    // written yet.
                    if (ResultList.Count == 0)
                    {
                        _DisassembleTaskError = "在路径明细表中没有检索到终点记录！";
                        return 0;
                    }

                    //找出路径序号中int1最小的值所以维数，找到后中断循环，返回最小值的int0值
                    int minValue = ResultList[0][1];
                    // The lowest locked count wins. Ties keep the earliest entry, because only a
                    // strictly smaller count replaces it; for example entries (route 5, count 2),
                    // (7, 0), (9, 0) select route 7. Despite its name, maxIndex holds that route
                    // kind.
                    maxIndex = ResultList[0][0];
                    foreach (int[] result in ResultList)
                    {
                        if (result[1] != -1 && result[1] < minValue)
                        {
                            minValue = result[1];
                            maxIndex = result[0];
                        }
                    }

                    // Every detail row of the chosen route, in detail order; each one becomes
                    // instructions through CreateMonitorTask.
                    string orderStrstr = "select * from T_Base_Route_Detail where F_RouteKindIndex=" + maxIndex + " order by F_RouteDetailIndex asc ";
                    DataSet dsstr = dbo.ExceSQL(orderStrstr);

                    DataView dvstr = dsstr.Tables[0].DefaultView;

                    if (dvstr.Count > 0)
                    {
                        // The whole route is written in one transaction. A false from
                        // CreateMonitorTask or any exception rolls it back, so no partial set of
                        // instructions is committed. The FIntoStepOK update is inside the same
                        // transaction.
                        dbo.TransBegin();
                        try
                        {
                            for (int i = 0; i < dvstr.Count; i++)
                            {
                                if (CreateMonitorTask(dvstr[i], managerTaskIndex, managerTaskKindIndex))
                                {
                                    taskNum++;
                                }
                                else
                                {
                                    dbo.TransRollback();
                                    return 0;
                                }
                            }
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + "");
                            dbo.TransCommit();
                            // With real-time refresh on, the task list form reloads from
                            // V_Monitor_Task using the filter in CStaticClass.Monstatus. This
                            // happens after the commit.
                            if (CStaticClass.RealRefresh == true)//如果当前窗口有效，则实时刷新监控
                            {
                                FrmTaskList.FormInstance.MonitorRefresh(dbo.ExceSQL("select * from V_Monitor_Task where " + CStaticClass.Monstatus).Tables[0].DefaultView);
                            }
                        }
                        catch (Exception e)
                        {
                            dbo.TransRollback();
                            throw e;
                        }
                    }
                    // The count covers every row for which CreateMonitorTask returned true,
                    // including rows that added nothing because their instruction already existed.
                    return taskNum;
                }
                else
                {
                    _DisassembleTaskError = "在路径明细表中没有检索到起点记录！";
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        public int SelectTaskPriPrecept()
        {
            DataView dv;
            try
            {
                // Number of the first checked priority scheme; 0 when none is checked.
                string commandText = "SELECT F_PRINo , F_PRIName , F_IfChecked FROM T_Base_PRI WHERE (F_IfChecked = '1')";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_PRINo"]);
                }

                return 0;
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
        /// 查询通道编号
        /// </summary>
        /// <param name="stackIndex">货叉设备索引</param>
        /// <returns></returns>
        public int GetLaneWayFromLaneInfo(int stackIndex)
        {
            // Same query and the same -1 result as GetLaneWay.
            DataView dv = dbo.ExceSQL("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo WHERE (F_StackIndex = " + stackIndex + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0][0]);
            }
            return -1;
        }

        /// <summary>
        /// 路径式配置模式下分解
        /// </summary>
        /// <param name="IfStartNode"></param>
        /// <param name="manageFid"></param>
        /// <param name="manageKindIndex"></param>
        /// <param name="ioType"></param>
        /// <param name="nowDevice"></param>
        /// <param name="endDevice"></param>
        /// <returns></returns>
        public int StepsRouteSearch(bool IfStartNode, int manageFid, int manageKindIndex, int ioType, int nowDevice, int endDevice)
        {
            // Step mode: instead of the whole route, only the next instruction after nowDevice is
            // written. Returns 0 on failure or when the task is missing, 1 after writing one step,
            // and 9999 when no further step exists or the step just written is the end node at
            // endDevice.
            int taskNum = 0;
            String strSQL;
            int maxIndex = 0;
            int managerTaskIndex = manageFid;
            int managerTaskKindIndex = manageKindIndex;

            // The task row is needed only for its start and end devices and cells; if there is
            // none, the method returns 0 with no error text.
            strSQL = "select * from T_Manage_Task WHERE  (FID=" + managerTaskIndex
                    + ")  and (F_ManageTaskKindIndex=" + managerTaskKindIndex + ") order by F_ManageTaskKindIndex desc,FID asc";//基本数据管理任务表中任务信息

            DataView dvTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;

            DataRow dr;//取出该次调度路径产生任务页面中的单条出入库任务中的起点、终点及相应调度任务索引，用于具体查找任务

            if (dvTask.Count > 0)
            {
                dr = dvTask[0].Row;
            }
            else
            {
                return 0;//任务表中没有该条记录
            }
            // Unlike SettledRouteSearch, candidate routes may contain nowDevice at any position,
            // not only as an end node.
            string comandText = "select * from V_RouteDetail where F_routeKind=" + ioType + " and F_DeviceIndex=" + nowDevice + "  order by F_RouteKindIndex asc ";
            DataSet ds = dbo.ExceSQL(comandText);

            DataView dv = ds.Tables[0].DefaultView;

            string orderStr = "";
            DataSet dsTgl = new DataSet();
            DataView dvTgl = new DataView();

            //记录能通过的路径数
            int[] resultArrTest = new int[3];
            int[] resultArr = resultArrTest;//记录路径索引
            List<int[]> ResultList = new List<int[]>();

            if (dv.Count > 0)//一般有多个路径信息，必须选择一个畅通的优先路径进行任务产生，即以起点设备与所有路由明细表的起点设备进行检索
            {
                for (int j = 0; j < dv.Count; j++)
                {
                    // Each candidate must also have endDevice as an end node on the same route
                    // kind.
                    orderStr = "select * from V_RouteDetail where F_routeKind=" + ioType
                           + " and F_RouteKindIndex=" + Convert.ToInt32(dv[j]["F_RouteKindIndex"]) + " and F_DeviceIndex="
                            + endDevice
                           + " and F_EndNode='1' order by F_RouteKindIndex asc";

                    dsTgl = dbo.ExceSQL(orderStr);
                    dvTgl = dsTgl.Tables[0].DefaultView;
                    if (dvTgl.Count > 0)
                    {
                        for (int k = 0; k < dvTgl.Count; k++)
                        {
                            resultArr = SearchRoute(dvTgl[k].Row);
                            if (resultArr[1] != -1)//0
                            {
                                // For a kind-10 end device on route kinds 3 to 8, the route must
                                // contain the station taken from FENDCELL's column, or the
                                // candidate is skipped.
                                if (GetDeviceKindIdx(Convert.ToInt32(dr["FENDDEVICE"])) == 10
                                    && (Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 3
                                       || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 4
                                       || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 5
                                       || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 6
                                       || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 7
                                       || Convert.ToInt32(dvTgl[0]["F_RouteKindIndex"]) == 8))//待为回转台，则该表中的3至8为回转台交接路径，根据实际终点做对应的路径检索
                                {
                                    int territoryIdx = GetStationIdx(dr["FENDCELL"].ToString());
                                    if (!IFContainStation(territoryIdx, resultArr[0]))
                                    {
                                        continue;
                                    }
                                    ResultList.Add(resultArr);
                                }
                                else if (GetDeviceKindIdx(Convert.ToInt32(dr["FSTARTDEVICE"])) == 10 && Convert.ToInt32(dr["FENDDEVICE"]) == 12)    //2014.7.25 回转台-》横移RGV，出口交接的地址为提升机上的RGV初始存储地址（1201-1-1）,确保回转台路由模式下，高低速回转台和横移RGV才会产生并分解任务
                                {
                                    // When the start device is kind 10 and the task's end device
                                    // number is 12, the station from FSTARTCELL's column must be
                                    // on the route, or the candidate is left out.
                                    int territoryIdx = GetStationIdx(dr["FSTARTCELL"].ToString());
                                    if (IFContainStation(territoryIdx, resultArr[0]))
                                    {
                                        ResultList.Add(resultArr);
                                    }
                                }
                                else
                                {
                                    ResultList.Add(resultArr);
                                }
                            }
                        }
                    }
                }

                if (ResultList.Count == 0)
                {
                    _DisassembleTaskError = "在路径明细表中没有检索到终点记录！";
                    return 0;
                }
                int minValue = ResultList[0][1];
                // Same lowest-count choice as in SettledRouteSearch; ties keep the earliest
                // candidate.
                maxIndex = ResultList[0][0];
                foreach (int[] result in ResultList)
                {
                    if (result[1] != -1 && result[1] < minValue)
                    {
                        minValue = result[1];
                        maxIndex = result[0];
                    }
                }
                string sql;
                if (IfStartNode)
                {
                    // At the start node every detail row of the chosen route is read, but only the
                    // first is used below. If that row carries order '-1', CreateMonitorTask turns
                    // it into a further step search from that device.
                    sql = "select * from T_Base_Route_Detail where F_RouteKindIndex=" + maxIndex + " order by F_RouteDetailIndex asc ";
                }
                else
                {
                    // Otherwise nowDevice's first detail row on the chosen route is located, and
                    // the next row after it whose F_Orders is not '-1' becomes the step. For
                    // example, nowDevice at detail 4, detail 5 with '-1' and detail 6 with '1'
                    // yields detail 6.
                    string StrTemp1 = "select F_RouteKindIndex,F_RouteDetailIndex,F_DeviceIndex" +
                    " from T_Base_Route_Detail where F_RouteKindIndex="
                    + maxIndex + " and F_DeviceIndex=" + nowDevice + " order by F_RouteDetailIndex asc "; //该设备在该路径中具体含有的含指令的路线详情 
                    DataSet ds1 = dbo.ExceSQL(StrTemp1);
                    DataView dv1 = ds1.Tables[0].DefaultView;
                    if (dv1.Count > 0)
                    {
                        sql = "select * from T_Base_Route_Detail where " +
                         "F_Orders<>'-1' and  F_RouteKindIndex=" + maxIndex + " and F_RouteDetailIndex>" + Convert.ToInt32(dv1[0]["F_RouteDetailIndex"])
                         + " order by F_RouteDetailIndex asc ";
                    }
                    else//产生第二条动作设备指令如果没有，则表示该任务执行完成，结束任务(包括老任务执行完成之后和新任务没有之后两种情况，如果下条指令有，但有未满足的条件等待，则有No循环等待未知)
                    {
                        // nowDevice is not on the chosen route, which is reported as finished
                        // (9999) rather than as an error.
                        return 9999;
                    }
                }

        //原F_RouteKindIndex为maxIndex,为拿上面的路线中在该设备内，且序号在该设备所在路线序号大于该值得第一条指令；作用就是选择路径的方向，分配设备指令，不是真正的任务分解
                DataSet ds2 = dbo.ExceSQL(sql);
                DataView dv2 = ds2.Tables[0].DefaultView;
                if (dv2.Count > 0)
                {
                    try
                    {
                        // Writes the instructions for that one row only. No transaction is opened
                        // here, unlike SettledRouteSearch.
                        if (CreateMonitorTask(dv2[0], managerTaskIndex, managerTaskKindIndex))
                        {
                            taskNum++;
                        }
                        else
                        {
                            return 0;
                        }
                        // FIntoStepOK='1' is the flag that GetCoordinate, GetAGVCoordinate and
                        // GetRGVCoordinate filter on in route search mode '1'.
                        dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + managerTaskIndex + " and F_ManageTaskKindIndex=" + managerTaskKindIndex + "");
                        if (CStaticClass.RealRefresh == true)//如果当前窗口有效，则实时刷新监控
                        {
                            FrmTaskList.FormInstance.MonitorRefresh(dbo.ExceSQL("select * from V_Monitor_Task where " + CStaticClass.Monstatus).Tables[0].DefaultView);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    // Reaching endDevice on an end-node row reports 9999 even though one
                    // instruction has just been written.
                    if (Convert.ToInt32(dv2[0]["F_DeviceIndex"]) == endDevice && dv2[0]["F_EndNode"].ToString() == "1")
                        return 9999;
                }
                else
                {
                    // No later step row on the route: 9999.
                    return 9999;
                }
                return taskNum;
            }

            else
            {
                _DisassembleTaskError = "在路径明细表中没有检索到起点记录！";
                return 0;
            }
        }


        /// <summary>
        /// 获得起走货位对应的区域索引
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public int GetStationIdx(string site)
        {
            // Cell codes are 'a-b-c', and the middle part is the column. For example '2-15-3'
            // gives 15, and the station whose F_StartSite..F_EndSite range includes 15 is
            // returned. Returns -1 when no range matches; a code without '-' throws
            // IndexOutOfRangeException.
            char[] chDot = new char[] { '-' }; //排；列；直拆分
            string[] s = site.Split(chDot);
            int c = Convert.ToInt32(s[1]); //列值

            DataView dv = dbo.ExceSQL("SELECT F_StationIndex, F_StartSite, F_EndSite FROM T_Base_Station_Site where F_StartSite<=" + c + " and F_EndSite>=" + c).Tables[0].DefaultView;

            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_StationIndex"]);
            }
            return -1;
        }

        /// <summary>
        /// 判断交接设备与路由关联
        /// </summary>
        /// <param name="stationDevIdx"></param>
        /// <param name="rkindIdx"></param>
        /// <returns></returns>
        public bool IFContainStation(int stationDevIdx, int rkindIdx)
        {
            // True when the given index, here a station index, appears as a device anywhere among
            // the route kind's detail rows.
            return dbo.Exists("SELECT F_DeviceIndex, F_RouteKindIndex FROM T_Base_Route_Detail where F_DeviceIndex=" + stationDevIdx + " and F_RouteKindIndex=" + rkindIdx);
        }

        /// <summary>
        /// 检查任务分解中的监控任务表中监控任务索引是否已经存在
        /// </summary>
        /// <param name="Monitorindex"></param>
        /// <returns></returns>
        public bool IFExitMonitorIndex(int Monitorindex)
        {
            DataView dv;
            try
            {
                // GetMonitorIndex uses this to skip numbers still held by an instruction row.
                string commandText = "SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + Monitorindex + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return true;
                }
                return false;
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

        public bool IFExitTempManageIndex(int fid)
        {
            DataView dv;
            try
            {
                // Only kind-2 manage tasks are checked; this is the test GetTempManageIdx uses to
                // skip numbers in use.
                string commandText = "SELECT fid FROM T_Manage_Task WHERE (F_ManageTaskKindIndex=2 and fid = " + fid + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return true;
                }
                return false;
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
        /// 查询监控任务指令从属于上一个监控任务的FID值
        /// </summary>
        /// <param name="mankind"></param>
        /// <param name="fid"></param>
        /// <param name="devIdx"></param>
        /// <param name="devOrder"></param>
        /// <returns></returns>
        public int GetBeRelativeMonitorIndex(int mankind, int fid, int devIdx, int devOrder)
        {
            DataView dv;
            string sql;
            try
            {
                // Joins each manage task to the instructions of the task its F_RELATIVECONTORLID
                // points to. Filtering by FID = fid returns the devIdx/devOrder instruction that
                // belongs to fid's related task. Returns -1 when there is none.
                sql = "SELECT F_MonitorIndex FROM T_Manage_Task,T_Monitor_Task Where " +
                    "(T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex" +
                    "  AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind +
                    ") AND (FID = " + fid + ") and (F_DeviceIndex=" + devIdx + " and F_DeviceCommandIndex=" + devOrder + ")";

                dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_MonitorIndex"]);//获得从属于特定调度任务的监控任务索引 
                }

                return -1;
            }
            catch (Exception ee)
            {
                throw ee;
            }
            finally
            {
                dv = null;
            }
        }
        /// <summary>
        /// 查询监控任务指令从属于下一个监控任务的FID值
        /// </summary>
        /// <param name="mankind"></param>
        /// <param name="fid"></param>
        /// <param name="devIdx"></param>
        /// <param name="devOrder"></param>
        /// <returns></returns>
        public int GetRelativeMainMonitorIndex(int mankind, int fid, int devIdx, int devOrder)
        {
            DataView dv;
            string sql;
            try
            {
                // The reverse join: instructions of a manage task whose F_RELATIVECONTORLID is
                // fid, that is, a task naming fid as its relative. Returns -1 when there is none.
                sql = "SELECT F_MonitorIndex FROM T_Manage_Task,T_Monitor_Task Where " +
                    "(T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex" +
                    "  AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( F_ManageTaskKindIndex = " + mankind +
                    ") AND (F_RELATIVECONTORLID = " + fid + ") and (F_DeviceIndex=" + devIdx + " and F_DeviceCommandIndex=" + devOrder + ")";

                dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_MonitorIndex"]);//获得从属于特定调度任务的监控任务索引 
                }

                return -1;
            }
            catch (Exception ee)
            {
                throw ee;
            }
            finally
            {
                dv = null;
            }
        }

        //获得指定监控任务占用的待锁定设备编号
        public string GetLockedDeviceIndex(int MonitorIndex)
        {
            DataSet ds;

            try
            {
                // F_RunningLock is a ';'-separated device list, split that way in
                // SendOrderSuccess. No row gives an empty string, and a NULL field also gives an
                // empty string because DBNull converts to empty text.
                string comandText = "select F_RunningLock from T_Monitor_Task where F_MonitorIndex=" + MonitorIndex;
                ds = dbo.ExceSQL(comandText);
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    return ds.Tables[0].DefaultView[0]["F_RunningLock"].ToString();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ds = null;
            }
        }

        /// <summary>
        /// 获得取货设备对应的触水线设备信息 "1212-1"
        /// </summary>
        /// <param name="MonitorIndex"></param>
        /// <returns></returns>
        public string GetAssociateDevice(int MonitorIndex)
        {
            DataView DV; DataView dvIndex;

            try
            {
                // F_Associate holds another instruction's index, and that instruction's device and
                // command are joined as 'device-command'. For example, instruction 120 with
                // F_Associate 118, where 118 is device 1212 with command 1, gives '1212-1'.
                // Returns null when either row is missing.
                string comandText = "select F_Associate from T_Monitor_Task where (F_Associate IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;

                DV = dbo.ExceSQL(comandText).Tables[0].DefaultView;
                if (DV.Count > 0)
                {
                    string comandTextID = "select F_DeviceIndex,F_DeviceCommandIndex from T_Monitor_Task where F_MonitorIndex=" + DV[0]["F_Associate"];
                    dvIndex = dbo.ExceSQL(comandTextID).Tables[0].DefaultView;
                    if (dvIndex.Count > 0)
                    {
                        return dvIndex[0]["F_DeviceIndex"].ToString() + "-" + dvIndex[0]["F_DeviceCommandIndex"].ToString();
                    }
                    return null;
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DV = null;
                dvIndex = null;
            }
        }

        /// <summary>
        /// 获得取货设备对应的触水线设备信息 => 监控任务IDX
        /// </summary>
        /// <param name="MonitorIndex"></param>
        /// <returns></returns>
        public int GetAssociateMonitor(int MonitorIndex)
        {
            DataView dv; DataView dvIndex;

            try
            {
                // Follows the same link but returns the associated index itself, after checking
                // that the instruction still exists; 0 otherwise.
                string comandText = "select F_Associate from T_Monitor_Task where (F_Associate IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;

                dv = dbo.ExceSQL(comandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    string comandTextID = "select F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=" + dv[0]["F_Associate"];
                    dvIndex = dbo.ExceSQL(comandTextID).Tables[0].DefaultView;
                    if (dvIndex.Count > 0)
                    {
                        return Convert.ToInt32(dvIndex[0]["F_MonitorIndex"].ToString());
                    }
                    return 0;
                }
                return 0;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                dv = null;
                dvIndex = null;
            }
        }
        //通过已关联的监控任务获得其监控任务
        public int GetMonitorFromAssociate(int AssociateMonitor)
        {
            try
            {
                // Reverse of GetAssociateMonitor: the first instruction whose F_Associate names
                // the given index, or 0.
                string comandText = "select F_MonitorIndex from T_Monitor_Task where  F_Associate=" + AssociateMonitor;
                DataView dvIndex = dbo.ExceSQL(comandText).Tables[0].DefaultView;
                if (dvIndex.Count > 0)
                {
                    return Convert.ToInt32(dvIndex[0]["F_MonitorIndex"]);
                }
                return 0;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //阻塞触发设备(取货设备)2011-04-15
        public string GetBlockDevice(int detailIndex)
        {
            DataSet ds;

            try
            {
                // Only NULL is excluded, so an empty F_BlockDevice comes back as an empty string.
                // CreateMonitorTask tests for both null and empty.
                string comandText = "select F_BlockDevice from T_Base_Route_Detail where (F_BlockDevice IS NOT NULL) and F_DetailIndex=" + detailIndex;
                ds = dbo.ExceSQL(comandText);
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    return ds.Tables[0].DefaultView[0]["F_BlockDevice"].ToString();
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ds = null;
            }
        }
        public string GetAheadTriggerDevice(int detailIndex)
        {
            DataSet ds;

            try
            {
                // Excludes both NULL and '' in SQL, so the result is either null or a non-empty
                // 'device-command' string.
                string comandText = "select F_AheadTrigger from T_Base_Route_Detail where (F_AheadTrigger IS NOT NULL) and (F_AheadTrigger <> '') and F_DetailIndex=" + detailIndex;
                ds = dbo.ExceSQL(comandText);
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    return ds.Tables[0].DefaultView[0]["F_AheadTrigger"].ToString();
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ds = null;
            }
        }

        /// <summary>
        /// 获得特定监控任务索引对应的地址数组信息
        /// </summary>
        /// <param name="TaskIdx"></param>
        /// <returns></returns>
        public int[] GetCoordinatesFromMonitorTask(int TaskIdx)
        {
            DataView DV;
            int[] resultArr;
            try
            {
                // Returns F_NumParam1–6 in the order CreateMonitorTask wrote them; null when the
                // instruction is gone.
                DV = dbo.ExceSQL("select * from T_Monitor_Task where F_MonitorIndex=" + TaskIdx).Tables[0].DefaultView;

                resultArr = new int[6];
                if (DV.Count > 0)
                {
                    resultArr[0] = Convert.ToInt32(DV[0]["F_NumParam1"]);
                    resultArr[1] = Convert.ToInt32(DV[0]["F_NumParam2"]);
                    resultArr[2] = Convert.ToInt32(DV[0]["F_NumParam3"]);
                    resultArr[3] = Convert.ToInt32(DV[0]["F_NumParam4"]);
                    resultArr[4] = Convert.ToInt32(DV[0]["F_NumParam5"]);
                    resultArr[5] = Convert.ToInt32(DV[0]["F_NumParam6"]);

                    return resultArr;
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DV = null;
                // Setting the local to null in finally does not affect the caller, because the
                // return value was already evaluated.
                resultArr = null;
            }
        }
        //获得设备类型索引
        public int GetDeviceKindIdx(int devIdx)
        {
            try
            {
                // Reads through CGetInfo and leaves that device in devinfo, which SendOrderSuccess
                // reads later.
                devinfo = CGetInfo.GetDeviceInfo(devIdx);
                return devinfo.DeviceKind;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //获得监控任务中设备指令
        public int GetDeviceOrderFromMonitor(int MonitorIndex)
        {
            DataView dv;
            try
            {
                // -1 when the instruction is missing or its command is NULL.
                string comandText = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;
                dv = dbo.ExceSQL(comandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
                }
                return -1;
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

        public void AskBlankPallet(int DeviceIndex)
        {
        }

        /// <summary>
        /// 向相应设备发送阻塞队列中的指令成功之后，修改任务状态及状态锁，进入执行状态，保存货位、锁定设备等信息
        /// </summary>
        /// <param name="taskKindIndex"></param>
        /// <param name="Managefid"></param>
        /// <param name="MonirotIdx"></param>
        /// <param name="deviceidx"></param>
        /// <param name="detailidx"></param>
        public void SendOrderSuccess(int taskKindIndex, int Managefid, int MonirotIdx, int deviceidx, int detailidx)
        {
            string[] strLock;//锁定设备相关
            string Associatedevice = "";
            string runningLock = "";
            int i;
            char[] chLine = new char[] { '-' };
            char[] chDot = new char[] { ';' };
            try
            {
                
                // Both lookups run before any update. The kind lookup also loads devinfo, which
                // the device check on the IO_Control update reads.
                int deviceKind = GetDeviceKindIdx(deviceidx);
                int DeviceOrder = GetDeviceOrderFromMonitor(MonirotIdx);

                // Only an instruction still at status 0 is switched to 1, with a start time and
                // one more send count, so a repeated call does not raise the count again. Format
                // 'u' writes the time as yyyy-MM-dd HH:mm:ssZ.
                dbo.ExceSQL("update T_Monitor_Task set F_StartTime='" + DateTime.Now.ToString("u") + "',F_Status=1,F_SendCount=F_SendCount+1 where F_Status=0 and F_MonitorIndex=" + MonirotIdx);
                // Task kind 4 skips all device locks here and the reservation further down.
                if (taskKindIndex != 4)//如果为1-2-3设备任务需要变更状态和状态锁，否则不修改
                {
                    if (deviceKind != 6)
                    {
                        // The device is locked with the instruction index itself. SearchRoute
                        // counts any positive lock, so routes through this device score higher
                        // until the lock is cleared.
                        dbo.ExceSQL("update T_Base_device set F_LockedState=" + MonirotIdx + " where   F_DeviceIndex=" + deviceidx + "");
                    }
                    else//添加AGV对应堆垛机的状态锁修改
                    {
                        // For AGV instructions, command 3 calls ActionComplete on device 1001 for
                        // this instruction, and for the paired instruction from
                        // GetDoubleForkMonitorInfo when device 1001 has IfCorrelDoubleFork '1'.
                        // This path reloads devinfo with device 1001.
                        if (DeviceOrder == 3)//放货时
                        {
                            string[] Monitor = Model.CGeneralFunction.GetDoubleForkMonitorInfo(MonirotIdx, 1001);//查找relive时num1监控任务标识字符串值
                            new CGetState().ActionComplete(1001, MonirotIdx, 0);
                            devinfo = CGetInfo.GetDeviceInfo(1001);
                            if (devinfo.IfCorrelDoubleFork == "1" && Monitor != null)
                            {
                                new CGetState().ActionComplete(1001, Convert.ToInt32(Monitor[0]), 0);
                            }
                        }
                        else//非放货直接修改堆垛机状态
                        {
                            // Other AGV commands lock the device named in the instruction's
                            // F_AgvNo, if it has one.
                            DataView dvAgv = dbo.ExceSQL("SELECT F_AgvNo FROM T_Monitor_Task WHERE (F_AgvNo IS NOT NULL) AND (F_MonitorIndex = " + MonirotIdx + ")").Tables[0].DefaultView;
                            if (dvAgv.Count > 0)
                            {
                                dbo.ExceSQL("update T_Base_device set F_LockedState=" + MonirotIdx + " where   F_DeviceIndex=" + dvAgv[0][0] + "");
                            }
                        }
                    }
                }
                // Kind-1 devices record their lane and the stack itself on the manage task; the
                // lane is 0 if the stack has no lane row.
                if (deviceKind == 1)
                {
                    int laneway = 0;
                    DataView dv1 = dbo.ExceSQL("SELECT F_LaneDeviceIndex,F_StackIndex  FROM T_Base_LaneInfo where F_StackIndex=" + deviceidx + "").Tables[0].DefaultView;
                    if (dv1.Count > 0)
                    {
                        laneway = Convert.ToInt32(dv1[0]["F_LaneDeviceIndex"]);
                    }
                    dbo.ExceSQL("update T_Manage_Task set FLANEWAY=" + laneway + ",FSTACK=" + deviceidx + " where F_ManageTaskKindIndex=" + taskKindIndex + " and FID=" + Managefid);
                }
                if (taskKindIndex != 4)
                {
                    if (deviceKind == 4 || deviceKind == 1)
                    {
                        // F_ManTaskReserve is the task kind and the FID joined as digits; for
                        // example, kind 1 and FID 235 give 1235.
                        dbo.ExceSQL("UPDATE T_Base_Device SET F_ManTaskReserve = " + taskKindIndex.ToString() + Managefid.ToString() + " WHERE (F_DeviceIndex = " + deviceidx + ")");
                    }
                }
                // The manage task moves to status '1' whatever the device kind.
                dbo.ExceSQL("update T_Manage_Task set FSTATUS='1' where F_ManageTaskKindIndex=" + taskKindIndex + " and FID=" + Managefid);
                // For kind-1 tasks, the IO_Control row in the dboM database is set to TASKRUN
                // unless devinfo holds one of the four listed devices. devinfo is the device
                // loaded last, which is device 1001 after the AGV command-3 path.
                if (taskKindIndex == 1 && devinfo.DeviceIndex != 1605 && devinfo.DeviceIndex != 1606
                    && devinfo.DeviceIndex != 1607 && devinfo.DeviceIndex != 1608)
                {
                    dboM.ExceSQL("update IO_Control set Control_STATUS=" + Model.CGeneralFunction.TASKRUN + " where Control_ID=" + Managefid + " and Control_STATUS<>" + Model.CGeneralFunction.TASKRUN + " ");
                }
                // An associate 'device-command' string is cut to its device number, for example
                // '1212-1' to '1212'. An empty result is turned into null first, so the split is
                // skipped.
                Associatedevice = GetAssociateDevice(MonirotIdx);
                if (Associatedevice == "")
                {
                    Associatedevice = null;
                }
                if (Associatedevice != null)
                {
                    strLock = Associatedevice.Split(chLine);
                    Associatedevice = strLock[0];
                }
                chDot[0] = ';';
                runningLock = GetLockedDeviceIndex(MonirotIdx);
                // Each ';'-separated entry of F_RunningLock goes into an update that sets
                // F_LockedState to this instruction index, with the associate device number placed
                // in the same filter. Convert.ToInt32 of a null string yields 0.
                if (runningLock != "")
                {
                    strLock = runningLock.Split(chDot);
                    for (i = strLock.GetLowerBound(0); i <= strLock.GetUpperBound(0); i++)
                    {
                        dbo.ExceSQL("update T_Base_device set F_LockedState=" + MonirotIdx + " where F_DeviceIndex=" + Convert.ToInt32(strLock[i])
                            + "and F_DeviceIndex<>" + Convert.ToInt32(Associatedevice));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                chLine = null; strLock = null;
            }

        }


        /// <summary>
        /// 查询监控任务的调度任务索引
        /// </summary>
        /// <param name="monitorIdx"></param>
        /// <returns></returns>
        public int GetManageTaskIndexfromMonitor(int monitorIdx)
        {
            DataView dv;
            try
            {
                // -1 when the instruction does not exist.
                string commandText = "SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
                }

                return -1;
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
        /// 查询监控任务对应的调度任务类型索引
        /// </summary>
        /// <param name="monitorIdx"></param>
        /// <returns></returns>
        public int GetManageTaskKindIndexFromMonitor(int monitorIdx)
        {
            DataView dv;
            try
            {
                // -1 when the instruction does not exist.
                string commandText = "SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
                }

                return -1;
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
        /// 查询调度任务对应的任务标识ID
        /// </summary>
        /// <param name="taskKindIndex"></param>
        /// <param name="Managefid"></param>
        /// <returns></returns>
        public int GetManageIDFromManageTask(int taskKindIndex, int Managefid)
        {
            DataView dv;
            try
            {
                // -1 for a missing task or a NULL FMANAGEID.
                string commandText = "SELECT FMANAGEID FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["FMANAGEID"] == DBNull.Value)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(dv[0]["FMANAGEID"]);
                    }
                }

                return -1;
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
        /// 查询调度任务对应的任务类型
        /// </summary>
        /// <param name="taskKindIndex"></param>
        /// <param name="Managefid"></param>
        /// <returns></returns>
        public int GetFCONTROLTASKTYPEFromManageTask(int taskKindIndex, int Managefid)
        {
            DataView dv;
            try
            {
                // FCONTROLTASKTYPE is parsed as an integer here, while GetIOType passes it as
                // text. -1 for a missing task or a NULL value.
                string commandText = "SELECT FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ")";
                dv = dbo.ExceSQL(commandText).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["FCONTROLTASKTYPE"] == DBNull.Value)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(dv[0]["FCONTROLTASKTYPE"]);
                    }
                }

                return -1;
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
        /// 查询满载
        /// </summary>
        /// <param name="taskKindIndex"></param>
        /// <param name="Managefid"></param>
        /// <param name="ManageID"></param>
        /// <returns></returns>
        public int GetMaxGoodsAmountFromManageTask(int taskKindIndex, int Managefid, int ManageID)
        {
            // FREMARK is read as an integer count, and 0 is returned when no task matches all
            // three keys. A non-numeric remark throws FormatException.
            DataView dv = dbo.ExceSQL("SELECT FREMARK FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ") AND (FMANAGEID = " + ManageID + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["FREMARK"]);
            }
            return 0;
        }

        /// <summary>
        /// 查询堆垛机上是否有空余位置
        /// </summary>
        /// <param name="ManageID"></param>
        /// <param name="DeviceOrder"></param>
        /// <returns></returns>
        public bool IFCanStackPallet(int ManageID, int DeviceOrder)
        {
            // A stacking slot counts as available for this ManageID when its F_ManageID is NULL, 0
            // or already this ID, for the given device order.
            DataView dv = dbo.ExceSQL("SELECT * FROM T_BASE_STACK_ROBOT WHERE ((F_ManageID IS NULL) or (F_ManageID=" + ManageID + ") or (F_ManageID=0)) and F_DeviceOrder=" + DeviceOrder + "").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return true;
            }
            return false;//放货动作拆分错误
        }
        //获取是否为最后一笔码垛任务
        public bool IFLastStackPalletTask(int taskKindIndex, int Managefid)
        {
            // Here FREMARK '1' marks the last stacking task, while GetMaxGoodsAmountFromManageTask
            // reads the same column as a number.
            DataView dv = dbo.ExceSQL("SELECT FREMARK FROM T_Manage_Task WHERE (FID = " + Managefid + ") AND (F_ManageTaskKindIndex = " + taskKindIndex + ") AND (FREMARK = '1')").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 查询指定设备是否可以在下发任务结束时进行优化(查询设备是否允许进行任务优化，依控制任务性质不同在分解时进行插入等操作，监控刷新时再次查询是否可以整体执行)
        /// </summary>
        /// <param name="DeviceIdx">设备索引</param>
        /// <returns></returns>
        public bool NeedOptimize(int DeviceIdx)
        {
            DataView dv;
            try
            {
                // True only when the device's F_NeedOptimize is '1'.
                dv = dbo.ExceSQL("SELECT F_DeviceIndex, F_NeedOptimize FROM T_Base_Device where F_DeviceIndex=" + DeviceIdx + " and  F_NeedOptimize='1'").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return true;
                }
                return false;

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
        //插入监控设备基本信息进二级分解表
        public void InsertMonitorOptimizeChildTask(int MonitorIndex)
        {
            try
            {
                int[] monitorline = GetMonitorChildIndex(MonitorIndex);
                // Maps the array from GetMonitorChildIndex into columns: target X, Y, Z from
                // F_NumParam2, 3, 1; origin X, Y, Z from F_NumParam5, 6, 4; then command, device
                // kind and device, with status 0.
                string comandText = "INSERT INTO T_Monitor_Task_Child(F_Child_Index, F_TargetX, F_TargetY, F_TargetZ, F_OriginX, F_OriginY, F_OriginZ, F_Order,F_DeviceKindIndex,F_DummyDeviceIndex,F_MonitorIndex, F_Status)VALUES (" + monitorline[0] + "," + monitorline[2] + "," + monitorline[3] + "," + monitorline[1] + "," + monitorline[5] + "," + monitorline[6] + "," + monitorline[4] + "," + monitorline[7] + "," + monitorline[8] + "," + monitorline[9] + "," + MonitorIndex + ",0)";

                dbo.ExceSQL(comandText);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //2011-04-15
        //T_Monitor_Task索引命名规则   资产编号+01  或者 02  例3001-03301或3001-03302 如果超过64000则进位1
        public int[] GetMonitorChildIndex(int monitorTaskIndex)
        {
            DataView dv;
            // Layout: [0] new child index, [1]–[6] F_NumParam1–6, [7] command, [8] device kind,
            // [9] device.
            int[] arrMonitorChildIndex = new int[10];
            DataView dvDeviceIndex;

            try
            {
                // The instruction is joined with its device to get the kind. If either row is
                // missing, null is returned before the child counter is touched.
                dvDeviceIndex = dbo.ExceSQL("SELECT T_Base_Device.F_DeviceIndex,T_Base_Device.F_DeviceKindIndex,T_Monitor_Task.F_DeviceCommandIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4,F_NumParam5,F_NumParam6 FROM T_Monitor_Task,T_Base_Device WHERE (T_Monitor_Task.F_MonitorIndex = " + monitorTaskIndex + ") and  (T_Monitor_Task.F_DeviceIndex = T_Base_Device.F_DeviceIndex)").Tables[0].DefaultView;
                int DeviceKindIndex;
                if (dvDeviceIndex.Count > 0)
                {
                    DeviceKindIndex = Convert.ToInt32(dvDeviceIndex[0]["F_DeviceKindIndex"]);
                    arrMonitorChildIndex[9] = Convert.ToInt32(dvDeviceIndex[0]["F_DeviceIndex"]);
                    arrMonitorChildIndex[8] = DeviceKindIndex;
                    arrMonitorChildIndex[7] = Convert.ToInt32(dvDeviceIndex[0]["F_DeviceCommandIndex"]);
                    arrMonitorChildIndex[1] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam1"]);
                    arrMonitorChildIndex[2] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam2"]);
                    arrMonitorChildIndex[3] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam3"]);
                    arrMonitorChildIndex[4] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam4"]);
                    arrMonitorChildIndex[5] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam5"]);
                    arrMonitorChildIndex[6] = Convert.ToInt32(dvDeviceIndex[0]["F_NumParam6"]);
                }
                else
                {
                    return null;
                }

                string comandText = "SELECT F_Child_Index FROM T_Monitor_Task_Child_Index";
                dv = dbo.ExceSQL(comandText).Tables[0].DefaultView;
                int index;
                // Counter plus one, stored back. At 64000 or above, or with no stored value, it
                // restarts at the device kind followed by '01'; for example, kind 1 gives 101 and
                // kind 17 gives 1701.
                if ((dv.Count > 0) && (dv[0]["F_Child_Index"] != DBNull.Value))
                {
                    index = Convert.ToInt32(dv[0]["F_Child_Index"]) + 1;
                    if (index >= 64000)
                    {
                        UpdateMonitorChildIndex(Convert.ToInt32(DeviceKindIndex.ToString() + "01"));
                        arrMonitorChildIndex[0] = Convert.ToInt32(DeviceKindIndex.ToString() + "01");
                        return arrMonitorChildIndex;
                    }
                    UpdateMonitorChildIndex(index);
                    arrMonitorChildIndex[0] = index;
                    return arrMonitorChildIndex;
                }
                UpdateMonitorChildIndex(Convert.ToInt32(DeviceKindIndex.ToString() + "01"));
                arrMonitorChildIndex[0] = Convert.ToInt32(DeviceKindIndex.ToString() + "01");
                return arrMonitorChildIndex;
            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得指定调度任务的设备指令索引失败！" + e.Message;
                throw e;
            }
            finally
            {
                dvDeviceIndex = null;
                dv = null;
                arrMonitorChildIndex = null;
            }
        }
        /// <summary>
        /// 更新T_Monitor_Task_Child_Index中记录的二级分解任务索引
        /// </summary>
        /// <param name="MonitorChildIndex"></param>
        public void UpdateMonitorChildIndex(int MonitorChildIndex)
        {
            // No WHERE clause, so every row of the child counter table gets the value.
            dbo.ExceSQL("update T_Monitor_Task_Child_Index set F_Child_Index=" + MonitorChildIndex);
        }

        /// <summary>
        /// 优化控制本次分解监控任务只有某个设备的情况
        /// </summary> 
        public void OptimizeControlDevice()
        {
        }

        /// <summary>
        /// 查询库口互连堆垛机设备编号
        /// </summary>
        /// <param name="MonitorTask"></param>
        /// <returns></returns>
        public int GetCorrel_DeviceIndex(int MonitorTask)
        {
            // Builds the F_ZXY key from F_NumParam1–3 of the instruction, adding a leading zero to
            // single-character values: 1, 12, 3 give '01-12-03'. Values of two or more characters,
            // including -1, are used as written.
            int[] Coordinate = GetCoordinatesFromMonitorTask(MonitorTask);
            string Index = "";
            if (Coordinate != null)
            {
                Index = (Coordinate[0].ToString().Length == 1 ? "0" + Coordinate[0].ToString() : Coordinate[0].ToString())
                    + "-" + (Coordinate[1].ToString().Length == 1 ? "0" + Coordinate[1].ToString() : Coordinate[1].ToString())
                    + "-" + (Coordinate[2].ToString().Length == 1 ? "0" + Coordinate[2].ToString() : Coordinate[2].ToString());

                DataView dvL = dbo.ExceSQL("SELECT F_LaneGateDeviceIndex,F_CorrelDeviceIndex FROM T_Base_Lane_Gate where (T_Base_Lane_Gate.F_ZXY = '" + Index + "')").Tables[0].DefaultView;

                if (dvL.Count > 0)
                {
                    // Returns 0 when the gate is correlated with itself, the correlated device
                    // otherwise, and -1 when the instruction or the gate is missing. int.Parse
                    // throws on an empty F_CorrelDeviceIndex.
                    if (dvL[0]["F_LaneGateDeviceIndex"].ToString() == dvL[0]["F_CorrelDeviceIndex"].ToString())
                    {
                        return 0;
                    }
                    return int.Parse(dvL[0]["F_CorrelDeviceIndex"].ToString());
                }
            }
            return -1;
        }

        /// <summary>
        /// 查询库口互连的监控设备到之间的堆垛机的安全距离 
        /// </summary>
        /// <param name="MonitorTask"></param>
        /// <returns></returns>
        public string[] GetCorrel_DeviceInfo(int MonitorTask)
        {
            // Same key as GetCorrel_DeviceIndex. Returns nine strings: gate device, high, low,
            // having, run, near and far detect, use-away-fork and correlated device. Returns null
            // when nothing matches.
            string[] Cos = new string[9];
            int[] Coordinate = GetCoordinatesFromMonitorTask(MonitorTask);
            string Index = "";
            if (Coordinate != null)
            {
                Index = (Coordinate[0].ToString().Length == 1 ? "0" + Coordinate[0].ToString() : Coordinate[0].ToString())
                    + "-" + (Coordinate[1].ToString().Length == 1 ? "0" + Coordinate[1].ToString() : Coordinate[1].ToString())
                    + "-" + (Coordinate[2].ToString().Length == 1 ? "0" + Coordinate[2].ToString() : Coordinate[2].ToString());

                DataView dvL = dbo.ExceSQL("SELECT * FROM T_Base_Lane_Gate where (T_Base_Lane_Gate.F_ZXY = '" + Index + "')").Tables[0].DefaultView;

                if (dvL.Count > 0)
                {
                    Cos[0] = dvL[0]["F_LaneGateDeviceIndex"].ToString();
                    Cos[1] = dvL[0]["F_HighDetect"].ToString();
                    Cos[2] = dvL[0]["F_LowDetect"].ToString();
                    Cos[3] = dvL[0]["F_HavingDetect"].ToString();
                    Cos[4] = dvL[0]["F_RunDetect"].ToString();
                    Cos[5] = dvL[0]["F_NearDetect"].ToString();
                    Cos[6] = dvL[0]["F_FarDetect"].ToString();
                    Cos[7] = dvL[0]["F_UseAwayFork"].ToString();
                    Cos[8] = dvL[0]["F_CorrelDeviceIndex"].ToString();
                    return Cos;
                }
            }
            return null;
        }

        /// <summary>
        /// 查询通过定设备互连的堆垛机的安全距离,报警使用2014-1-21添加
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public string[] GetCorrelOther_DeviceInfo(int device)
        {
            string[] Cos = new string[9];

            // Same nine-string layout, found by gate device within lane 1801 only.
            DataView dvL = dbo.ExceSQL("SELECT * FROM T_Base_Lane_Gate where (F_LaneIndex=1801 and T_Base_Lane_Gate.F_LaneGateDeviceIndex = " + device + ")").Tables[0].DefaultView;

            if (dvL.Count > 0)
            {
                Cos[0] = dvL[0]["F_LaneGateDeviceIndex"].ToString();
                Cos[1] = dvL[0]["F_HighDetect"].ToString();
                Cos[2] = dvL[0]["F_LowDetect"].ToString();
                Cos[3] = dvL[0]["F_HavingDetect"].ToString();
                Cos[4] = dvL[0]["F_RunDetect"].ToString();
                Cos[5] = dvL[0]["F_NearDetect"].ToString();
                Cos[6] = dvL[0]["F_FarDetect"].ToString();
                Cos[7] = dvL[0]["F_UseAwayFork"].ToString();
                Cos[8] = dvL[0]["F_CorrelDeviceIndex"].ToString();
                return Cos;
            }
            return null;
        }

        /// <summary>
        /// 获得与堆垛机互连的门索引
        /// </summary>
        /// <param name="DeviceIndex"></param>
        /// <param name="ownCorrel">true 查找互连索引false，查找他互连索引</param> 
        /// <returns></returns>
        public int GetCorrel_DeviceIndex(int DeviceIndex, bool ownCorrel)
        {
            // Looks the gate up by device directly, with the same 0 / correlated device / -1
            // results as the overload that starts from an instruction.
            DataView dv = dbo.ExceSQL("SELECT F_LaneGateDeviceIndex,F_CorrelDeviceIndex FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex = " + DeviceIndex).Tables[0].DefaultView;

            if (dv.Count > 0)
            {
                if (dv[0]["F_LaneGateDeviceIndex"].ToString() == dv[0]["F_CorrelDeviceIndex"].ToString())
                {
                    return 0;
                }
                return int.Parse(dv[0]["F_CorrelDeviceIndex"].ToString());

            }
            return -1;
        }

        /// <summary>
        /// 获得与堆垛机互连的监控设备到之间的堆垛机的功能码等信息
        /// </summary>
        /// <param name="DeviceIndex"></param>
        /// <param name="ownCorrel">true 查找互连索引false，查找他互连索引</param> 
        /// <returns></returns>
        public string[] GetCorrel_DeviceInfo(int DeviceIndex, bool ownCorrel)
        {
            string[] Cos = new string[9];

            // Looks gates up by correlated device and uses the first matching row, in the same
            // nine-string layout.
            DataView dv = dbo.ExceSQL("SELECT * FROM T_Base_Lane_Gate  where  F_CorrelDeviceIndex = " + DeviceIndex).Tables[0].DefaultView;

            if (dv.Count > 0)
            {
                Cos[0] = dv[0]["F_LaneGateDeviceIndex"].ToString();
                Cos[1] = dv[0]["F_HighDetect"].ToString();
                Cos[2] = dv[0]["F_LowDetect"].ToString();
                Cos[3] = dv[0]["F_HavingDetect"].ToString();
                Cos[4] = dv[0]["F_RunDetect"].ToString();
                Cos[5] = dv[0]["F_NearDetect"].ToString();
                Cos[6] = dv[0]["F_FarDetect"].ToString();
                Cos[7] = dv[0]["F_UseAwayFork"].ToString();
                Cos[8] = dv[0]["F_CorrelDeviceIndex"].ToString();

                 // With ownCorrel true, the row is returned only when the gate is the device
                 // itself; with false, the first gate correlated to the device is returned.
                 if (ownCorrel)
                 {
                     if (dv[0]["F_LaneGateDeviceIndex"].ToString() == DeviceIndex.ToString())
                     {
                         return Cos; //查找出的互连的索引，并查到具体的互连自己

                     }
                     return null;
                 }
                 else
                 {
                     return Cos; //查找出的互连的索引
                 }
            }
            return null; //未查到具体的互连

        }
        
        /// <summary>
        /// 当堆垛机上没有载货时，判断是否是在停车口处
        /// </summary>
        /// <param name="TaskIdx"></param>
        /// <returns></returns>
        public bool IfLimitCellCode(int TaskIdx)
        {
            int[] cooridnate = GetCoordinatesFromMonitorTask(TaskIdx);
            if (cooridnate != null)
            {
                // Compares F_NumParam5, the middle destination slot in CreateMonitorTask's layout,
                // with every lane's forward and back limit X. Any non-null result counts as a
                // match.
                object obj = dbo.GetSingle("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo WHERE (F_ForwardLimitX = " + cooridnate[4] + ") OR (F_BackLimitX =  " + cooridnate[4] + ")");
                if (obj != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 查询流道故障具体含义
        /// </summary>
        /// <param name="ConveyorNo"></param>
        /// <returns></returns>
        public string ShowConveyorError(int ConveyorNo)
        {
            // The conveyor's first error row supplies the device whose state is read. Returns null
            // when the conveyor has no rows.
            DataView config_db = dbo.ExceSQL("SELECT * FROM T_Base_ConveyorError where F_ConveyorNo=" + ConveyorNo + "").Tables[0].DefaultView;
            int i = 0; //为入库输送机索引号
            if (config_db.Count > 0)
            {
                i = Convert.ToInt32(config_db[0]["F_DeviceIndex"]);
            }
            else
            {
                return null;
            }

            // A state reader for that device is created through CommLayerFactory and asked for
            // code 64777.
            ICommLayer.IGetDeviceState iGetDevieState = CommLayerFactory.CommModeCreate.CreateGetDeviceState(i);
            int[] IO_data = iGetDevieState.GetDeviceState(i, 64777);
            if (IO_data == null)
            {
                return null;
            }
            // The reply counts only if slot 2 echoes the requested code and slot 5 the device.
            // Slot 1 is then the error index, looked up for its F_ErrorName. Returns null at any
            // missing step.
            if (IO_data[2] != 64777 || IO_data[5] != i)
            {
                return null;
            }
            DataView db = dbo.ExceSQL("SELECT * FROM T_Base_ConveyorError where F_ConveyorNo=" + ConveyorNo + " and F_ErrorIndex=" + IO_data[1] + "").Tables[0].DefaultView;
            if (db.Count > 0)
            {
                return db[0]["F_ErrorName"].ToString();
            }
            return null;
        }

        public int GetLeftGoodsAmount(int ManageID)
        {
            //将非满托盘数据变更
            dbo.ExceSQL("update T_BASE_STACK_ROBOT set F_GoodsAmount=F_GoodsAmount-1 where F_GoodsAmount>0 and F_ManageID=" + ManageID + "");

            // The decrement runs first and stops at 0, so the value returned is the count after
            // taking one away; for example 5 becomes 4. Returns -1 when the ID has no stacking
            // row.
            DataView dv = dbo.ExceSQL("SELECT F_GoodsAmount FROM T_BASE_STACK_ROBOT WHERE (F_ManageID = " + ManageID + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_GoodsAmount"]);
            }
            return -1;
        }

        public int GetStackPalletOrderOver(int ManageID)
        {
            DataView DV = dbo.ExceSQL("SELECT F_DeviceOrder FROM T_BASE_STACK_ROBOT WHERE (F_ManageID = " + ManageID + ")").Tables[0].DefaultView;
            if (DV.Count > 0)
            {
                // The first character of F_DeviceOrder followed by '2'; for example '31' gives 32.
                // Returns 0 when the ID has no row, and an empty order string throws
                // ArgumentOutOfRangeException.
                return Convert.ToInt32(DV[0]["F_DeviceOrder"].ToString().Substring(0, 1) + "2");
            }
            return 0;
        }

        /// <summary>
        /// 查询管理任务表中相应任务异常代码
        /// </summary>
        /// <param name="FID"></param>
        /// <param name="ManTaskKind"></param>
        /// <returns></returns>
        public int GetExceptionNOFromManageTask(int FID, int ManTaskKind)
        {
            DataTable DT;
            string SQL;

            try
            {
                // -1 for a missing task or a NULL FExceptionNO.
                SQL = "SELECT FID, F_ManageTaskKindIndex, FExceptionNO FROM T_Manage_Task WHERE (FID = " + FID + ") AND (F_ManageTaskKindIndex = " + ManTaskKind + ") ";
                DT = dbo.ExceSQL(SQL).Tables[0];
                if (DT.Rows.Count > 0)
                {
                    if (DT.Rows[0]["FExceptionNO"] == DBNull.Value)
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(DT.Rows[0]["FExceptionNO"]);
                    }
                }

                return -1;
            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得指定调度任务的异常代码：" + e.Message;
                throw e;
            }
            finally
            {
                DT = null;
            }
        }

        /// <summary>
        /// 得到临时任务的FID，最大为19998-10002个 
        /// </summary>
        /// <returns></returns>
        public int GetTempManageIdx()
        {
            DataSet ds = null;
            try
            {
                // Temporary task numbers cycle from 10001. The stored value plus one is used
                // unless it reaches 19998; for example, a stored 19997 restarts at 10001, so
                // numbers stay within 10001–19997.
                int idx = 10001;//初始值，该编号保存临时任务

                ds = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Base_Manage_Task_Index_Temp_Task");
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    if ((Convert.ToInt32(ds.Tables[0].DefaultView[0]["F_ManageTaskIndex"])) + 1 >= 19998)
                    {
                        idx = 10001;
                    }
                    else
                    {
                        idx = Convert.ToInt32(ds.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1;
                    }
                }
                else
                {
                    idx = 10001;
                }

                // A number still held by a kind-2 task is recorded, and the method recurses to try
                // the next one. The chosen number is recorded before returning, so the next call
                // starts after it.
                if (IFExitTempManageIndex(idx))
                {
                    RecordMaxTempManageTaskFID(idx);
                    idx = GetTempManageIdx();
                    return idx;
                }
                else
                {
                    RecordMaxTempManageTaskFID(idx);
                    return idx;
                }
            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得指定调度任务的临时任务索引失败，" + e.Message;
                throw e;
            }
            finally
            {
                ds = null;
            }
        }
        //获得指定库房的FID
        public string GetWarehouseIndex()
        {
            DataView dv = null;

            try
            {
                // The first warehouse row's index as text; '1' when the table is empty.
                dv = dbo.ExceSQL("select F_WarehouseIndex from   T_Warehouse").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return dv[0]["F_WarehouseIndex"].ToString();
                }
                else
                {
                    return "1";
                }

            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得指定库房索引失败，" + e.Message;
                throw e;
            }
            finally
            {
                dv = null;
            }
        }

        /// <summary>
        /// 记录临时任务FID
        /// </summary>
        /// <param name="fid"></param>
        public void RecordMaxTempManageTaskFID(int fid)
        {
            DataView dvTgl;

            try
            {
                // Updates the counter row if it exists, otherwise inserts it, so the first call on
                // an empty table creates the row.
                dvTgl = dbo.ExceSQL("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Temp_Task").Tables[0].DefaultView;

                if (dvTgl.Count > 0)
                {
                    //告之该临时任务索引已经使用                                
                    dbo.ExceSQL("UPDATE T_Base_Manage_Task_Index_Temp_Task SET F_ManageTaskIndex =" + fid + "");
                }
                else
                {
                    dbo.ExceSQL("INSERT INTO T_Base_Manage_Task_Index_Temp_Task (F_ManageTaskIndex)VALUES (" + fid + ")");
                }

            }
            catch (Exception e)
            {
                _DisassembleTaskError = "获得记录调度任务最大任务索引失败，" + e.Message;
                throw e;
            }
            finally
            {
                dvTgl = null;
            }
        }
        //查询货位是否存在（创建货位使用）
        public bool QueryCellIfExit(string FWAREHOUSE, int FLaneWay, string FCELLCODE)
        {
            string[] StrSplit;
            int[] result;
            DataView dv;

            char[] chLine = new char[] { '-' };

            // Needs at least three '-' parts, read as Z, X and Y in that order; for example
            // '2-15-3' means Z 2, X 15, Y 3. Fewer parts return false without a query. Extra parts
            // are converted too but not used, and a non-numeric part throws FormatException after
            // the error text is set.
            StrSplit = FCELLCODE.Split(chLine);
            if (StrSplit.GetUpperBound(0) < 2)//任务表中FENDCELL不是三个值，则不做查询
            {
                return false;
            }
            result = new int[StrSplit.GetUpperBound(0) + 1];

            try
            {
                for (int index = StrSplit.GetLowerBound(0); index <= (StrSplit.GetUpperBound(0)); index++)
                {
                    result[index] = Convert.ToInt32(StrSplit[index]);

                }

                dv = dbo.ExceSQL("SELECT FWAREHOUSE, FCELLCODE, FCELLSTATUS  FROM ST_CELL Where FWAREHOUSE='" + SqlString(FWAREHOUSE)
                  + "'  and FLaneWay=" + FLaneWay + "  and F_Z=" + result[0] + " and F_X=" + result[1] + " and F_Y=" + result[2] + "  ").Tables[0].DefaultView;

                if (dv.Count > 0)
                {
                    return true;
                }
                return false;

            }
            catch (Exception e)
            {
                _DisassembleTaskError = "查询货位是否存在失败，" + e.Message;
                throw e;
            }
            finally
            {
                dv = null;
                chLine = null;
                StrSplit = null;
                result = null;
            }
        }

        /// <summary>
        /// 查询货位是否可以使用
        /// </summary>
        /// <param name="FWAREHOUSE"></param>
        /// <param name="FLaneWay"></param>
        /// <param name="FCELLCODE"></param>
        /// <param name="IOType"></param>
        /// <returns></returns>
        public bool QueryCellStatusIfAccord(string FWAREHOUSE, int FLaneWay, string FCELLCODE, string IOType)
        {
            string[] StrSplit;
            int[] result;
            DataView dv;

            char[] chLine = new char[] { '-' };

            StrSplit = FCELLCODE.Split(chLine);
            if (StrSplit.GetUpperBound(0) < 2)//任务表中FENDCELL不是三个值，则不做查询
            {
                return false;
            }
            result = new int[StrSplit.GetUpperBound(0) + 1];
            try
            {
                for (int index = StrSplit.GetLowerBound(0); index <= (StrSplit.GetUpperBound(0)); index++)
                {
                    result[index] = Convert.ToInt32(StrSplit[index]);

                }
                // I/O type '1' needs FCELLSTATUS '0'; any other type needs status '1'. Both checks
                // also match warehouse, lane and the Z-X-Y parts.
                if (IOType == "1")
                {
                    dv = dbo.ExceSQL("SELECT FWAREHOUSE, FCELLCODE, FCELLSTATUS  FROM ST_CELL Where FWAREHOUSE='" + SqlString(FWAREHOUSE)
                    + "'  and FLaneWay=" + FLaneWay + "  and F_Z=" + result[0] + " and F_X=" + result[1] + " and F_Y=" + result[2] + "  and FCELLSTATUS='0'").Tables[0].DefaultView;
                    if (dv.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                dv = dbo.ExceSQL("SELECT FWAREHOUSE, FCELLCODE, FCELLSTATUS  FROM ST_CELL Where FWAREHOUSE='" + SqlString(FWAREHOUSE)
                   + "'  and FLaneWay=" + FLaneWay + "  and F_Z='" + result[0] + "' and F_X='" + result[1] + "' and F_Y='" + result[2] + "'  and FCELLSTATUS='1'").Tables[0].DefaultView;

                if (dv.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                _DisassembleTaskError = "查询货位状态失败，" + e.Message;
                throw e;
            }
            finally
            {
                dv = null;
                chLine = null;
                StrSplit = null;
                result = null;
            }
        }

        /// <summary>
        /// 更新任务货位
        /// </summary>
        /// <param name="FWAREHOUSE"></param>
        /// <param name="FLaneWay"></param>
        /// <param name="FCELLCODE"></param>
        /// <param name="FCELLSTATUS"></param>
        public void SetCellStatus(string FWAREHOUSE, int FLaneWay, string FCELLCODE, string FCELLSTATUS)
        {
            string[] StrSplit;
            int[] result;

            char[] chLine = new char[] { '-' };
            // Unlike the query methods there is no length check: a code with fewer than three
            // parts throws IndexOutOfRangeException inside the try, and it is rethrown.
            StrSplit = FCELLCODE.Split(chLine);

            result = new int[StrSplit.GetUpperBound(0) + 1];
            try
            {
                for (int index = StrSplit.GetLowerBound(0); index <= (StrSplit.GetUpperBound(0)); index++)
                {
                    result[index] = Convert.ToInt32(StrSplit[index]);

                }
                dbo.ExceSQL("UPDATE ST_CELL SET  FCELLSTATUS ='" + SqlString(FCELLSTATUS) + "' where  FWAREHOUSE='" + SqlString(FWAREHOUSE)
                          + "'  and FLaneWay=" + FLaneWay + "  and F_Z='" + result[0] + "' and F_X='" + result[1] + "' and F_Y='" + result[2] + "' ");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                chLine = null;
                StrSplit = null;
                result = null;
            }
        }

        /// <summary>
        /// 查询货位相应的流道分配状态是否可以分配
        /// </summary>
        /// <param name="FWAREHOUSE"></param>
        /// <param name="FLaneWay"></param>
        /// <param name="FCELLCODE"></param>
        /// <returns></returns>
        public bool QueryRunStatusIfAccord(string FWAREHOUSE, int FLaneWay, string FCELLCODE)
        {
            string[] StrSplit;
            int[] result;
            DataView dv;

            char[] chDot = new char[] { '-' };
            StrSplit = FCELLCODE.Split(chDot);
            result = new int[StrSplit.GetUpperBound(0) + 1];

            try
            {
                for (int index = StrSplit.GetLowerBound(0); index <= (StrSplit.GetUpperBound(0)); index++)
                {
                    result[index] = Convert.ToInt32(StrSplit[index]);

                }
                // True only when the cell exists with FRUNSTATUS '0'; a code with fewer than three
                // parts throws IndexOutOfRangeException.
                dv = dbo.ExceSQL("SELECT FWAREHOUSE, FCELLCODE, FCELLSTATUS  FROM ST_CELL Where FWAREHOUSE='" + SqlString(FWAREHOUSE) +
                    "' and FLaneWay=" + FLaneWay + "  and F_Z='" + result[0] + "' and F_X='" + result[1] + "' and F_Y='" + result[2] + "' and FRUNSTATUS='0'").Tables[0].DefaultView;

                if (dv.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                chDot = null;
                StrSplit = null;
                result = null;
                dv = null;
            }
        }

        /// <summary>
        /// 一致设置存储状态
        /// </summary>
        /// <param name="FWAREHOUSE"></param>
        /// <param name="FLaneWay"></param>
        /// <param name="FCELLCODE"></param>
        /// <param name="FRUNSTATUS"></param>
        public void SetRunStatus(string FWAREHOUSE, int FLaneWay, string FCELLCODE, string FRUNSTATUS)
        {
            string[] StrSplit;
            int[] result;

            char[] chLine = new char[] { '-' };
            StrSplit = FCELLCODE.Split(chLine);
            result = new int[StrSplit.GetUpperBound(0) + 1];

            try
            {
                for (int index = StrSplit.GetLowerBound(0); index <= (StrSplit.GetUpperBound(0)); index++)
                {
                    result[index] = Convert.ToInt32(StrSplit[index]);

                }
                // Writes FRUNSTATUS for the cell given by the Z-X-Y code; an update that matches
                // no cell changes nothing.
                dbo.ExceSQL("UPDATE ST_CELL SET  FRUNSTATUS  ='" + SqlString(FRUNSTATUS) + "' where  FWAREHOUSE='" + SqlString(FWAREHOUSE) +
                    "' and FLaneWay=" + FLaneWay + " and F_Z='" + result[0] + "' and F_X='" + result[1] + "' and F_Y='" + result[2] + "'");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                chLine = null;
                StrSplit = null;
                result = null;
            }

        }

        /// <summary>
        /// 查询路由设备的序号
        /// </summary>
        /// <param name="RouteIDSub"></param>
        /// <param name="DeviceIndex"></param>
        /// <returns></returns>
        public int GetSerialNumberFromRouteDevice(int RouteIDSub, int DeviceIndex)
        {
            DataView dv;
            int i;
            try
            {
                dv = dbo.ExceSQL("SELECT F_SerialNumber FROM T_Base_Route_Device WHERE (F_RouteIDSub = " + RouteIDSub + ") AND (F_DeviceIndex = " + DeviceIndex + ")").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    // The direct (int) cast unboxes the value, so it works only when the column
                    // comes back as a 32-bit integer; any other numeric type throws
                    // InvalidCastException. Returns -1 when the device is not in that sub-route.
                    i = (int)dv[0]["F_SerialNumber"];
                    return i;
                }
                return -1;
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
