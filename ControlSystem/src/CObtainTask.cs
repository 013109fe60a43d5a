/*
 * Polls a task table on the management-side connection from a background thread and turns its
 * entries into control-side manage tasks. It also re-plans existing tasks when a changed-route
 * reply arrives. StartListen starts a thread running BeginListen, which calls GetManagerTask over
 * and over until EndListen sets the shared exitThread flag; failures inside a pass end up as text
 * in the shared _CObtainTaskError rather than stopping the loop. GetManagerTask hands waiting
 * IO_CONTROL rows, a related partner first, to ObtainDoubleForkTask, which resolves start and end
 * devices, predicts a fork value and inserts a T_Manage_Task row. Changed-route replies rewrite
 * the end point, rebuild the pending monitor steps through CDisassembleTask and may call
 * GetUsableDestination to ask for another destination.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualBasic;
using Model;
using System.Threading;
using  DBFactory;
namespace ControlSystem
{
    /// <summary>
    /// Every member is static, so the listener thread and any other caller of the public methods
    /// share the two connections, the devinfo field and the single error string, and this class
    /// takes no lock around them.
    /// </summary>
    public  static  class CObtainTask
    {
        private  static CGetState cgs = new CGetState();
        /// <summary>
        /// Shared helper instance. GetManagerTask asks it for a device's kind, for a device's
        /// position number inside a route, and for a task's exception number, and compares the
        /// answers with fixed values.
        /// </summary>
        private  static CCommonFunction ccf = new CCommonFunction();


        /// <summary>
        /// Stop flag that BeginListen reads before each polling pass. StartListen clears it and
        /// EndListen sets it, so a pass already running is not interrupted by the flag alone.
        /// </summary>
        private static bool exitThread = false;
        /// <summary>
        /// Holds only the most recent error text. Each new failure overwrites the previous one, and
        /// the CObtainTaskError property lets callers read or reset it.
        /// </summary>
        private static string _CObtainTaskError ="";

        /// <summary>
        /// Connection built with default settings. It is used for the control-side tables such as
        /// T_Manage_Task, T_Monitor_Task, ST_CELL and the T_Base_* tables.
        /// </summary>
        private static DBFactory.DBOperator dbo = new DBFactory.DBOperator();
        /// <summary>
        /// Connection built from the ManConnString and ManDBFactory settings and used for the
        /// IO_CONTROL family of tables. Statements on dbo and dboM run on separate connections, so
        /// only the dboM statements inside GetUsableDestination share a transaction.
        /// </summary>
        private static DBFactory.DBOperator dboM = new DBFactory.DBOperator("ManConnString", "ManDBFactory");

        /// <summary>
        /// Listener thread created by StartListen. It is null before the first start and after
        /// EndListen.
        /// </summary>
        static Thread mythread;
        /// <summary>
        /// Thread body that repeats polling passes with no pause between them. An exception
        /// escaping a pass is stored in _CObtainTaskError and the loop goes on, so only exitThread
        /// ends it.
        /// </summary>
        private static void BeginListen()
        {
            while (!exitThread)
            {
                try
                {
                    GetManagerTask();
                }
                 catch (Exception error)
                {
                     _CObtainTaskError = error.Message;
                }

            }
        }

        /// <summary>
        /// Sets the stop flag first, so the loop would also end on its own. If a thread reference
        /// is held, both shared connections are then closed and the thread is aborted.
        /// </summary>
        public static void EndListen()
        {
            exitThread = true;
            if (mythread != null)
            {
                // The connections are closed only when mythread is set, so calling EndListen
                // without an earlier StartListen leaves them open and only sets the flag.
                dbo.Close();
                dboM.Close(); 
                mythread.Abort();
                // Clearing the reference lets a later StartListen create a fresh thread, and a
                // second EndListen then skips the close and the abort.
                mythread = null;
            }
        }

        /// <summary>
        /// The flag must be cleared before the new thread starts; otherwise BeginListen would see
        /// the value left by EndListen and return at once. As a background thread, the listener
        /// does not keep the process alive.
        /// </summary>
        public static void StartListen()
        {
            exitThread = false;
            mythread = new Thread(BeginListen);
            mythread.IsBackground = true;
            mythread.Start();
        }
        /// <summary>
        /// Lets callers show the last failure, or clear it by assigning empty text.
        /// </summary>
        public static string CObtainTaskError { get {return _CObtainTaskError;} set{_CObtainTaskError=value ;}}
        /// <summary>
        /// Field filled by ObtainDoubleForkTask with CGetInfo.GetDeviceInfo, first for the start
        /// device and then for the end device. It keeps its last value between calls but is
        /// reassigned before each read.
        /// </summary>
        private static Model.MDevice devinfo ;
        /// <summary>
        /// Runs one polling pass over IO_CONTROL rows in TASKWAIT or TASKALTERROUTEREPLY status,
        /// highest CONTROL_TASK_LEVEL first and then lowest CONTROL_ID. Waiting rows are copied
        /// into T_Manage_Task through ObtainDoubleForkTask. Reply rows get their new end written
        /// and their pending monitor steps rebuilt on a fresh route. Returns the number of
        /// ObtainDoubleForkTask calls made, or 0 when there were none or an exception was caught.
        /// </summary>
        public static int GetManagerTask()
        {

            System.Data.DataSet ds;
            DataView dv;
            DataView dvTM;
            DataView dvCD;
            DataView dvManage;
            DataView dvLocation;
            DataView dvSameMonitor;
            object result = null;

            // Counts ObtainDoubleForkTask calls in this pass, not successful inserts. A waiting
            // row with a related partner adds 2, one without a partner adds 1, and reply rows
            // never add to it.
            int FCTaskBusy = 0;
            // Set per reply row when the task's exception number equals TASKREPEATINPUT. It makes
            // the re-plan reuse the old route instead of asking MinRouteID for a new one.
            bool repeatInput = false;

            int fenddevice;
            string CFENDCELL;
            int minRouteID;
            int FMonitor;
            int FAssociate;

            int FDeviceIndex;
            int DeviceKindIDx;
            int FDeviceCommandIndex;
            int FRouteID;
            int FNumParam1;
            int FNumParam4;
            string FAheadDetect;

            int serialNumberCurrent;
            int serialNumberNext1;

            int nextDevice;
            List<int> arrayList;

            int serialNumberCurrentA3w11;
            int nextDevice2;
            List<int> arrayList2;

            int serialNumberCurrent2;
            int priorDevice;
            List<int> arrayList3;

            int serialNumberNext;
            int serialNumberNext2;
            int nextDevice3;
            List<int> arrayList4;

            int priorDevice2;
            List<int> arrayList6;

            int FCurrentLocation;

            string sql;

            try
            {
                fenddevice = 0;
                string reval;

                // Only these two statuses are picked up. Rows that ObtainDoubleForkTask moves to
                // TASKCONTROLREADED, or that are moved to TASKRUN below, drop out of later passes.
                // Rows that hit a continue keep their status and are retried on the next pass.
                string strSql = "select * from IO_CONTROL where ((CONTROL_STATUS=" + CGeneralFunction.TASKWAIT
                    + ") or (CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEREPLY
                    + "))  order by CONTROL_TASK_LEVEL desc,CONTROL_ID asc";
                // Read through dboM. Every IO_CONTROL write in this pass also goes through dboM,
                // while the T_* and ST_CELL tables use dbo.
                ds = dboM.ExceSQL(strSql);
                dv = ds.Tables[0].DefaultView;

                if (dv.Count > 0)
                {
                    // Set once per pass and overwritten by each reply row before it is used. It
                    // ends up as the FENDCELL text written to T_Manage_Task.
                    CFENDCELL = "";
                    for (int i = 0; i < dv.Count; i++)
                    {
                        // Reset for each row so that a repeat-input mark from an earlier row does
                        // not carry over into this one.
                        repeatInput = false;

                        if (dv[i]["CONTROL_STATUS"].ToString() == CGeneralFunction.TASKWAIT.ToString())
                        {
                            reval = "-";
                            // RELATIVE_CONTROL_ID of -1 marks a row handled alone. Any other value
                            // names a partner row that is imported first so that its fork result
                            // can be passed to this row.
                            if (dv[i]["RELATIVE_CONTROL_ID"].ToString() != "-1")
                            {
                                dvTM = dboM.ExceSQL("select CONTROL_ID from IO_CONTROL where CONTROL_ID="
                                    + Convert.ToInt32(dv[i]["RELATIVE_CONTROL_ID"]) + "").Tables[0].DefaultView;
                                // If the partner row is no longer in IO_CONTROL, the whole row is
                                // skipped and stays waiting, so neither half is imported.
                                if (dvTM.Count <= 0)
                                {
                                    continue;
                                }

                                // The partner is imported with "-", so it runs its own fork
                                // prediction. Its return value is the opposite fork ("1" becomes
                                // "0" and the other way round), or "-" when it failed or was
                                // already imported.
                                reval = ObtainDoubleForkTask(dv[i]["RELATIVE_CONTROL_ID"], "-");
                                FCTaskBusy += 1;
                            }

                            // The row itself is imported with the partner's swapped value, which
                            // skips prediction when that value is "0" or "1". Example: the partner
                            // stores "1" and returns "0", so this row is stored with FUseAwayFork
                            // "0". Without a partner, reval stays "-" and this row predicts on its
                            // own.
                            ObtainDoubleForkTask(dv[i]["CONTROL_ID"], reval);
                            FCTaskBusy += 1;

                        }
                        else if (dv[i]["CONTROL_STATUS"].ToString() == CGeneralFunction.TASKALTERROUTEREPLY.ToString())
                        {
                            //修改路径状态的回复
                            //修改终点的数据
                            if (!Information.IsNumeric(dv[i]["END_DEVICE_CODE"]))
                            {

                                // A non-numeric end code is treated as a cell. The FLaneWay found
                                // for that cell code and end warehouse in ST_CELL becomes the new
                                // end device.
                                result = dbo.GetSingle("SELECT FLaneWay FROM ST_CELL where FCELLCODE='" + SqlText(dv[i]["END_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[i]["END_WAREHOUSE_CODE"]) + "'");

                                if (result != null)
                                {
                                    fenddevice = Convert.ToInt32(result);
                                }
                                else
                                {
                                    // Without a lane, the row is skipped with its status
                                    // unchanged, so it is retried on each later pass.
                                    _CObtainTaskError = "获取任务的修改路径的答复：没找到调度任务索引：" + dv[i]["CONTROL_ID"].ToString() + ",修改后的终点位置！";
                                    continue;
                                }

                                CFENDCELL = dv[i]["END_DEVICE_CODE"].ToString();

                                // For a cell end, the only effect of the repeat-input mark is that
                                // the old route is reused later.
                                if (ccf.GetExceptionNOFromManageTask(Convert.ToInt32(dv[i]["CONTROL_ID"]), 1) == CGeneralFunction.TASKREPEATINPUT)
                                {
                                    repeatInput = true;
                                }
                            }
                            else
                            {

                                // A numeric end code is first used as the destination to check
                                // here. An AGV gate lookup below may replace it with a channel.
                                fenddevice = Convert.ToInt32(dv[i]["END_DEVICE_CODE"]);
                                if (ccf.GetExceptionNOFromManageTask(Convert.ToInt32(dv[i]["CONTROL_ID"]), 1) == CGeneralFunction.TASKREPEATINPUT)
                                {
                                    // For a repeat-input task, the destination table is checked
                                    // for this task type with F_AbendStation=1 and this end. A hit
                                    // resets the start instead of reusing the route.
                                    dvTM = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = "
                                        + Convert.ToInt32(dv[i]["CONTROL_TASK_TYPE"]) + ") and (F_AbendStation=1) and (F_DESTINATION="
                                        + fenddevice + ")").Tables[0].DefaultView;
                                    if (dvTM.Count > 0)
                                    {
                                        // Copies the end device and cell into the start fields, so
                                        // the route computed below starts from where the load was
                                        // sent. repeatInput stays false, so a new route is asked
                                        // for.
                                        dbo.ExceSQL("update T_Manage_Task set FSTARTDEVICE=FENDDEVICE,FSTARTCELL=FENDCELL "
                                           + "where (FID = " + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                           + ") AND (F_ManageTASKKINDINDEX =1)");
                                    }
                                    else
                                    {
                                        // Otherwise the task keeps its start, and the re-plan
                                        // reuses the old route of the pending step.
                                        repeatInput = true;
                                    }
                                }
                                CFENDCELL = "-";

                                // When the end is an AGV gate, the gate's channel becomes the end
                                // device and the gate number is kept as the end cell; otherwise
                                // the number is used as it is and the cell is "-". Example: a gate
                                // row mapping gate 301 to channel 12 gives FENDDEVICE 12 and
                                // FENDCELL "301".
                                result = dbo.GetSingle("SELECT F_ChannelsIndex FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = "
                                    + Convert.ToInt32(dv[i]["END_DEVICE_CODE"]) + ") ");
                                if (result != null)
                                {
                                    fenddevice = Convert.ToInt32(result);
                                    CFENDCELL = dv[i]["END_DEVICE_CODE"].ToString();
                                }
                                else
                                {
                                    fenddevice = Convert.ToInt32(dv[i]["END_DEVICE_CODE"]);
                                    CFENDCELL = "-";
                                }


                            }
                            // The new end is written before the monitor rows are looked at,
                            // because the T_Manage_Task row read back below feeds MinRouteID.
                            dbo.ExceSQL("update T_Manage_Task set FENDDEVICE='" + fenddevice + "',FENDCELL='"
                                          + SqlText(CFENDCELL) + "' where (FID = " + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                          + ") AND (F_ManageTASKKINDINDEX =1)");

                            // Only status-3 monitor rows of this task are considered. Ordering by
                            // F_MonitorIndex makes dvCD[0] the earliest pending step, which serves
                            // as a fallback and as the anchor for trimming the new plan.
                            dvCD = dbo.ExceSQL("SELECT * FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                 + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX =1) AND (F_Status =3) order by F_MonitorIndex asc"
                                 ).Tables[0].DefaultView;
                            if (dvCD.Count > 0)
                            {
                                // The earliest pending step is copied field by field so it can be
                                // inserted again with the same values if building the new plan
                                // fails.
                                FMonitor = Convert.ToInt32(dvCD[0]["F_MonitorIndex"]);
                                if (dvCD[0]["F_Associate"] != System.DBNull.Value)
                                {
                                    FAssociate = Convert.ToInt32(dvCD[0]["F_Associate"]);
                                }
                                FDeviceIndex = Convert.ToInt32(dvCD[0]["F_DeviceIndex"]);
                                // The device kind of the pending step selects the matching rule
                                // further down. Kinds 4, 2 and 1 are handled; any other kind
                                // leaves the new steps at status 3.
                                DeviceKindIDx = ccf.GetDeviceKindIdx(Convert.ToInt32(dvCD[0]["F_DeviceIndex"]));
                                FDeviceCommandIndex = Convert.ToInt32(dvCD[0]["F_DeviceCommandIndex"]);

                                // FRouteID is the old route. Some rules below compare positions in
                                // the old route with positions in the new route.
                                FRouteID = Convert.ToInt32(dvCD[0]["F_RouteID"]);
                                FNumParam1 = Convert.ToInt32(dvCD[0]["F_NumParam1"]);
                                FNumParam4 = Convert.ToInt32(dvCD[0]["F_NumParam4"]);
                                FAheadDetect = dvCD[0]["F_AheadDetect"].ToString();
                                // Read again after the end update, so FSTARTDEVICE and FENDDEVICE
                                // include any start reset done above.
                                dvManage = dbo.ExceSQL("select * from T_Manage_Task where (FID = " + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                    + ") AND (F_ManageTASKKINDINDEX =1)").Tables[0].DefaultView;
                                if (dvManage.Count > 0)
                                {
                                    minRouteID = 0;

                                    // Normally CDisassembleTask is asked for a route between the
                                    // current start and end, passing the task's FUseAwayFork
                                    // value.
                                    if (!repeatInput)
                                    {
                                        minRouteID = CDisassembleTask.MinRouteID(Convert.ToInt32(dvManage[0]["FSTARTDEVICE"]), Convert.ToInt32(dvManage[0]["FENDDEVICE"]), dvManage[0]["FUseAwayFork"]);
                                    }
                                    else
                                    {
                                        minRouteID = FRouteID;
                                    }

                                    // A result of -1 stops the re-plan. The pending steps are left
                                    // untouched and the row keeps its reply status, so it comes
                                    // back on the next pass.
                                    if (minRouteID == -1)
                                    {
                                        // With DeviceErrorAutoModifyRoutePath set to "1", a
                                        // substitute destination is requested first. When that
                                        // request succeeds, IO_CONTROL moves to
                                        // TASKALTERROUTEAPPLY, so the row leaves the query until a
                                        // new reply is written.
                                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                        {
                                            GetUsableDestination(dvManage[0]);
                                            continue;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }

                                    // All pending status-3 steps of the task are removed; steps
                                    // with other statuses are kept. CreateMonitor, called with 3
                                    // as its last argument, then adds the steps of the new route.
                                    dbo.ExceSQL("DELETE FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                        + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                        + ") AND (F_ManageTASKKINDINDEX =1) AND (F_Status =3)");

                                    // A result of 0 or less is treated as failure. The earliest
                                    // old step is put back with its saved device, command, route
                                    // and parameters and with the barcode as F_TxtParam, and the
                                    // row is skipped so it is retried next pass.
                                    if (CDisassembleTask.CreateMonitor(1, Convert.ToInt32(dv[i]["CONTROL_ID"]), minRouteID, dvManage[0], 3) <= 0)
                                    {
                                        strSql = "INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,"
                                            + "F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status,"
                                            + "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)VALUES (" + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                            + ",1," + FMonitor + ",1," + FDeviceIndex + "," + FDeviceCommandIndex + "," + FRouteID + ",3," + FNumParam1
                                            + "," + FNumParam4 + ",'" + SqlText(FAheadDetect) + "','" + SqlText(dv[i]["STOCK_BARCODE"]) + "')";
                                        dbo.ExceSQL(strSql);

                                        continue;
                                    }


                                    // The blocks below look among the new status-3 steps for the
                                    // one that matches the old earliest step. When it is found,
                                    // every new step with a lower monitor index is deleted and the
                                    // remaining ones move from status 3 to 0. When nothing
                                    // matches, the new steps stay at status 3.
                                    if (DeviceKindIDx == 4)
                                    {
                                        // For kind 4 with command 7, the positions of FDeviceIndex
                                        // and FNumParam1 in the old route are compared to decide
                                        // how the match is built.
                                        if (FDeviceCommandIndex == 7)
                                        {
                                            serialNumberCurrent = ccf.GetSerialNumberFromRouteDevice(FRouteID, FDeviceIndex);
                                            serialNumberNext1 = ccf.GetSerialNumberFromRouteDevice(FRouteID, FNumParam1);

                                            // When the device's position is higher than that of
                                            // FNumParam1, the match is a new command-7 step on the
                                            // same device with the same F_NumParam1. Example:
                                            // positions 5 and 3 take this branch. Equal positions
                                            // match neither branch and leave the new steps at
                                            // status 3.
                                            if (serialNumberCurrent > serialNumberNext1)
                                            {
                                                dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                                    + FDeviceIndex + ") AND (F_DeviceCommandIndex = 7"
                                                    + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                                    + ")  AND (F_NumParam1 = " + FNumParam1 + ")").Tables[0].DefaultView;
                                                if (dvSameMonitor.Count > 0)
                                                {
                                                    // Deleting the lower monitor indexes drops the new
                                                    // steps before the match, so the plan restarts at
                                                    // the matched step.
                                                    dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                        + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                        + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                        + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                    // Releases every remaining pending step of this task
                                                    // at once, the matched one included.
                                                    dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                         + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                         + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                }

                                            }

                                            // When the device's position is lower than that of
                                            // FNumParam1, the device after FDeviceIndex in the new
                                            // route is used as F_NumParam1 instead of the old
                                            // value.
                                            if (serialNumberCurrent < serialNumberNext1)
                                            {
                                                // nextDevice2 holds the position of FDeviceIndex in
                                                // the new route, and element 0 of GetNextDevice's
                                                // list is used. An empty list makes that index throw
                                                // here and in the similar lookups below, and the
                                                // outer catch ends the pass.
                                                nextDevice2 = ccf.GetSerialNumberFromRouteDevice(minRouteID, FDeviceIndex);
                                                arrayList2 = CDisassembleTask.GetNextDevice(minRouteID, nextDevice2);

                                                nextDevice = arrayList2[0];
                                                dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                                + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                                + FDeviceIndex + ") AND (F_DeviceCommandIndex = 7"
                                                + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                                + ")  AND (F_NumParam1 = " + nextDevice + ")").Tables[0].DefaultView;

                                                if (dvSameMonitor.Count > 0)
                                                {
                                                    dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                        + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                        + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                        + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                    dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                         + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                         + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                }
                                            }
                                        }

                                        // Kind 4 with command 3 or 5: the match is a new command-7
                                        // step on the same device whose F_NumParam1 is the device
                                        // after it in the new route.
                                        if (FDeviceCommandIndex == 3 || FDeviceCommandIndex == 5)
                                        {
                                            serialNumberCurrentA3w11 = ccf.GetSerialNumberFromRouteDevice(minRouteID, FDeviceIndex);
                                            arrayList = CDisassembleTask.GetNextDevice(minRouteID, serialNumberCurrentA3w11);
                                            nextDevice = arrayList[0];

                                            dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                              + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                              + FDeviceIndex + ") AND (F_DeviceCommandIndex = 7"
                                              + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                              + ")  AND (F_NumParam1 = " + nextDevice + ")").Tables[0].DefaultView;
                                            if (dvSameMonitor.Count > 0)
                                            {
                                                dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                    + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                    + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                     + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                     + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            }

                                        }

                                        // Kind 4 with command 2 or 4: the same match, but with the
                                        // device before it in the new route as F_NumParam1.
                                        if (FDeviceCommandIndex == 2 || FDeviceCommandIndex == 4)
                                        {
                                            serialNumberCurrent2 = ccf.GetSerialNumberFromRouteDevice(minRouteID, FDeviceIndex);
                                            arrayList3 = CDisassembleTask.GetPriorDevice(minRouteID, serialNumberCurrent2);
                                            priorDevice = arrayList3[0];

                                            dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                             + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                             + FDeviceIndex + ") AND (F_DeviceCommandIndex = 7"
                                             + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                             + ")  AND (F_NumParam1 = " + priorDevice + ")").Tables[0].DefaultView;
                                            if (dvSameMonitor.Count > 0)
                                            {
                                                dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                    + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                    + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                     + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                     + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            }
                                        }
                                    }


                                    // Kind 2 steps with commands 3 and 4 are matched against
                                    // command-7 steps of a neighbouring device rather than against
                                    // steps on their own device.
                                    if (DeviceKindIDx == 2)
                                    {
                                        // Command 3: the match is a command-7 step on the device
                                        // after FDeviceIndex in the new route whose F_NumParam1
                                        // points back at FDeviceIndex.
                                        if (FDeviceCommandIndex == 3)
                                        {
                                            serialNumberNext = ccf.GetSerialNumberFromRouteDevice(minRouteID, FDeviceIndex);
                                            arrayList4 = CDisassembleTask.GetNextDevice(minRouteID, serialNumberNext);
                                            nextDevice3 = arrayList4[0];

                                            dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                             + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                             + nextDevice3 + ") AND (F_DeviceCommandIndex = 7"
                                             + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                             + ")  AND (F_NumParam1 = " + FDeviceIndex + ")").Tables[0].DefaultView;
                                            if (dvSameMonitor.Count > 0)
                                            {
                                                dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                    + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                    + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                     + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                     + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            }

                                        }

                                        // Command 4 uses both routes. The device before
                                        // FDeviceIndex is taken from the old route, the device
                                        // after that one from the new route, and the match is a
                                        // command-7 step from the first to the second. Example:
                                        // old route A then B, with B current, gives priorDevice2
                                        // A; if the new route goes A then C, the search is device
                                        // A with F_NumParam1 C.
                                        if (FDeviceCommandIndex == 4)
                                        {
                                            serialNumberCurrent2 = ccf.GetSerialNumberFromRouteDevice(FRouteID, FDeviceIndex);
                                            arrayList6 = CDisassembleTask.GetPriorDevice(FRouteID, serialNumberCurrent2);
                                            priorDevice2 = arrayList6[0];
                                            // priorDevice2 has to appear in the new route, because
                                            // its position there is where GetNextDevice starts.
                                            serialNumberNext2 = ccf.GetSerialNumberFromRouteDevice(minRouteID, priorDevice2);
                                            arrayList4 = CDisassembleTask.GetNextDevice(minRouteID, serialNumberNext2);
                                            nextDevice3 = arrayList4[0];

                                            dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                             + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                             + priorDevice2 + ") AND (F_DeviceCommandIndex = 7"
                                             + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3"
                                             + ")  AND (F_NumParam1 = " + nextDevice3 + ")").Tables[0].DefaultView;
                                            if (dvSameMonitor.Count > 0)
                                            {
                                                dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                    + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                    + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                     + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                     + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            }

                                        }

                                        // Command 6 matches a new step with the same device and
                                        // command. That step's device is then replaced by the
                                        // task's current location from T_Manage_Task.
                                        if (FDeviceCommandIndex == 6)
                                        {
                                            dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                              + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) "
                                              + "AND (F_DeviceIndex = " + FDeviceIndex + ") "
                                              + "AND (F_DeviceCommandIndex = " + FDeviceCommandIndex + ") "
                                              + "AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3) ").Tables[0].DefaultView;
                                            if (dvSameMonitor.Count > 0)
                                            {
                                                dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                    + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                    + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                    + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                                // The default 0 and a stored 0 are treated alike.
                                                // Either way the row is skipped after the earlier
                                                // new steps have already been deleted, which leaves
                                                // the rest at status 3 and the IO_CONTROL status
                                                // unchanged.
                                                FCurrentLocation = 0;
                                                dvLocation = dbo.ExceSQL("SELECT FCurrentLocation FROM T_Manage_Task where FID="
                                                       + Convert.ToInt32(dv[i]["CONTROL_ID"]) + " and F_ManageTaskKindIndex=1").Tables[0].DefaultView;
                                                if (dvLocation.Count > 0)
                                                {
                                                    FCurrentLocation = Convert.ToInt32(dvLocation[0]["FCurrentLocation"]);
                                                }

                                                if (FCurrentLocation == 0)
                                                {
                                                    continue;
                                                }

                                                // The matched step is moved onto the current
                                                // location. Rows whose F_DeviceIndex and F_NumParam4
                                                // both equal that location are then removed, and
                                                // devices whose F_LockedState holds the old earliest
                                                // step's monitor index are unlocked before the
                                                // remaining steps are released.
                                                dbo.ExceSQL("update T_Monitor_Task set F_DeviceIndex=" + FCurrentLocation
                                                    + " where F_MonitorIndex=" + dvSameMonitor[0]["F_MonitorIndex"]);
                                                dbo.ExceSQL("delete from T_Monitor_Task where  F_DeviceIndex=" + FCurrentLocation + " and F_NumParam4="
                                                    + FCurrentLocation + "");
                                                dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_LockedState=" + FMonitor);
                                                dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where  (F_ManageTaskIndex = "
                                                         + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                         + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            }

                                        }
                                    }


                                    // Kind 1: the match is a new step with the same device and
                                    // command. When it is found, that device's lock is cleared by
                                    // device index before the steps are released.
                                    if (DeviceKindIDx == 1)
                                    {

                                        dvSameMonitor = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = "
                                            + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_DeviceIndex = "
                                            + FDeviceIndex + ") AND (F_DeviceCommandIndex = " + FDeviceCommandIndex
                                            + ") AND (F_RouteID = " + minRouteID + ") AND (F_Status = 3)").Tables[0].DefaultView;
                                        if (dvSameMonitor.Count > 0)
                                        {
                                            dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<"
                                                + dvSameMonitor[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = "
                                                + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                            dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + FDeviceIndex + "");
                                            dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where (F_ManageTaskIndex = "
                                                 + Convert.ToInt32(dv[i]["CONTROL_ID"])
                                                 + ") AND (F_ManageTASKKINDINDEX = 1) AND (F_Status = 3)");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no pending steps, only the end fields are written and
                                // FIntoStepOK goes from "-" to 0. GetUsableDestination sets that
                                // "-" when it asks for a new destination, so only tasks waiting on
                                // such a request are changed.
                                dbo.ExceSQL("update T_Manage_Task set FENDDEVICE='" + fenddevice + "',FENDCELL='"
                                     + SqlText(CFENDCELL) + "', FIntoStepOK=0 where (FID = " + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ") AND (F_ManageTASKKINDINDEX =1) and (FIntoStepOK='-')");
                            }


                            //管理任务传来的巷道号
                            //巷道对应的堆垛机索引
                            int startdevice=-1;
                            // The start code is checked first, and the end code is used only when
                            // the start code is numeric. Two numeric codes, or a cell missing from
                            // ST_CELL, leave startdevice at -1.
                            int enddevice=-1;

                            if (!Information.IsNumeric(dv[i]["START_DEVICE_CODE"]))
                            {
                                
                                result = dbo.GetSingle("SELECT FLaneWay FROM ST_CELL where FCELLCODE='" + SqlText(dv[i]["START_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[i]["START_WAREHOUSE_CODE"]) + "'");
                                if (result != null)
                                {
                                    startdevice = Convert.ToInt32(result);
                                }
                            }
                            else if (!Information.IsNumeric(dv[i]["END_DEVICE_CODE"]))
                            {

                                // In this branch the end cell's lane is stored in startdevice.
                                result = dbo.GetSingle("SELECT FLaneWay FROM ST_CELL where FCELLCODE='" + SqlText(dv[i]["END_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[i]["END_WAREHOUSE_CODE"]) + "'");

                                if (result != null)
                                {
                                    startdevice = Convert.ToInt32(result);
                                }
                            }

                            // 当前管理任务传来的巷道对应的堆垛机信息
                            sql = "SELECT F_StackIndex, F_LaneNo FROM T_Base_StackInfo  where (F_LaneNo='" + startdevice + "') OR (F_LaneNo like '%;" + startdevice + "') OR (F_LaneNo='" + startdevice + ";%') ";
                            // The stacker row is found when F_LaneNo is exactly the lane, or lists
                            // it first or last in a semicolon list. Example: lane 12 matches "12",
                            // "12;13" and "11;12" but not "11;12;13". With several matches, the
                            // first row returned is used.
                            dvTM = dbo.ExceSQL(sql).Tables[0].DefaultView;

                            if (dvTM.Count > 0)
                            {
                                // enddevice holds the stacker index and stays -1 when no row
                                // matches.
                                enddevice = Convert.ToInt32(dvTM[0]["F_StackIndex"]);
                            }


                            // The lane and stacker are written to T_Manage_Task, then IO_CONTROL
                            // moves to TASKRUN so the reply is not handled again. Every reply row
                            // that was not skipped by a continue reaches this point.
                            dbo.ExceSQL("update dbo.T_Manage_Task set FLANEWAY=" + startdevice + ",FSTACK=" + enddevice + " where F_ManageTaskKindIndex=1 and FID=" + Convert.ToInt32(dv[i]["CONTROL_ID"]) + "");
                            dboM.ExceSQL("update IO_control set CONTROL_status=" + CGeneralFunction.TASKRUN + " where (CONTROL_ID = "
                                   + Convert.ToInt32(dv[i]["CONTROL_ID"]) + ")");

                        }

                    }
                    // The task list is refreshed only when a waiting row was handled and
                    // RealRefresh is on. The view is filtered by the Manstatus text, which is
                    // inserted as the WHERE condition.
                    if (FCTaskBusy > 0)
                    {
                        if(CStaticClass.RealRefresh)
                         FrmTaskList.FormInstance.ManagerRefresh(dbo.ExceSQL("select * from V_Manage_Task where " + CStaticClass.Manstatus).Tables[0].DefaultView);
                        return FCTaskBusy;
                    }
                    {
                        // This bare block runs whenever FCTaskBusy is 0, so the pass then returns
                        // 0.
                        return 0;
                    }
                }
                // Reached when no rows were in either status.
                return 0;
            }
            catch (Exception error)
            {
               
                // Any exception in the pass lands here, including those from the helpers it calls,
                // and the pass returns 0. Rows after the failing one wait for the next pass.
                _CObtainTaskError = "获得调度任务失败！" + error.Message;
                return 0;
            }
            finally
            {
                ds = null;
                dv = null;
                dvTM = null;
                dvLocation = null;
                dvCD = null;
                dvSameMonitor = null;
            }
        }

   
        
        /// <summary>
        /// 根据管理任务类型判断任务是否为软确认任务2007-8-7
        /// </summary>
        /// <param name="FCONTROLTASKTYPE">管理任务类型</param>
        /// <returns>是否软确认</returns>
        public  static bool IfSoftConfirm(string FCONTROLTASKTYPE)
        {
            // Returns true only when the task type exists in T_ITEMTASKTYPE and its FSOFTCONFIRM
            // text is exactly "1". An unknown type or any other value gives false.
            try
            {
                System.Data.DataSet ds = dbo.ExceSQL("SELECT FCODE, FSOFTCONFIRM FROM T_ITEMTASKTYPE where FCODE='"
                           + SqlText(FCONTROLTASKTYPE) + "'");
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    if (ds.Tables[0].DefaultView[0]["FSOFTCONFIRM"].ToString() == "1")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            catch (Exception error)
            {
                // Errors go back to the caller instead of being stored in _CObtainTaskError.
                throw error;
            }
        }

        /// <summary>
        /// 用于无人的时候，回复取货指令2007-8-7
        /// </summary>
        /// <param name="FID">指令索引</param>
        /// <param name="FSTARTDEVICE">通道索引</param>
        private  static void FeedBackConfirm(int FID, int FSTARTDEVICE)
        {
            // Sets the IO_CONTROL row FID to status 2 only when FSTARTDEVICE has a T_Base_Device
            // row with F_LockedState 0; otherwise nothing changes. Errors are rethrown.
            try
            {
                System.Data.DataSet ds = dbo.ExceSQL("SELECT F_DeviceIndex,F_LockedState FROM T_Base_Device Where F_DeviceIndex="
                        + FSTARTDEVICE + "and F_LockedState=0");
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    dboM.ExceSQL("update IO_CONTROL set CONTROL_STATUS='2' where CONTROL_ID=" + FID);

                }
            }
            catch
                (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// 根据地址映射表判断地址2007-8-7
        /// </summary>
        /// <param name="fid">任务索引</param>
        /// <param name="devidx">设备索引</param>
        /// <param name="kind">地址类型（X/y）</param>
        /// <returns></returns>
        private  static string GetSite(int fid, int devidx, string kind)
        {
            // Has three outcomes. It returns "-" when devidx is not a device of kind 10, and the
            // FVALUE of the first matching IO_CONTROLDETAIL row when one exists. A kind-10 device
            // with no detail row gives "" and an error message.
            System.Data.DataSet ds;
            try
            {

                ds = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceKindIndex FROM T_Base_Device where F_DeviceKindIndex=10 and F_DeviceIndex=" + devidx);
                if (ds.Tables[0].DefaultView.Count > 0)
                {

                    // kind is placed in this SQL without quotes, unlike the other text values in
                    // this class.
                    DataSet ds2 = dboM.ExceSQL("SELECT * FROM IO_CONTROLDETAIL where FCONTROLID=" + fid + " and  FKIND=" + kind);
                    if (ds2.Tables[0].DefaultView.Count > 0)
                    {
                        return ds2.Tables[0].DefaultView[0]["FVALUE"].ToString();
                    }
                    else
                    {
                        _CObtainTaskError = "获取调度任务时，无法取得堆垛机坐标！！！";
                        return "";
                    }
                }
                else
                {
                    return "-";
                }
            }
            catch
                (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// 获得管理任务的起点是否是从堆垛机去(2007-8-7)
        /// </summary>
        /// <param name="TaskType">任务类型</param>
        /// <param name="FMANAGEID">管理任务索引</param>
        /// <returns></returns>
        private  static bool GetStackPalletTask(string TaskType, int FMANAGEID)
        {
            // Returns true only when the task type's FINTERCODE is "91" or "92" and some
            // T_Manage_Task row with this FMANAGEID has a task type whose FINTERCODE is 9.
            System.Data.DataSet ds;
            //得到任务类型
            ds = dbo.ExceSQL("SELECT FCODE, FINTERCODE FROM T_ITEMTASKTYPE Where FCODE='" + SqlText(TaskType) + "'");

            if (ds.Tables[0].DefaultView.Count > 0)
            {
                if ((ds.Tables[0].DefaultView[0]["FINTERCODE"].ToString() == "91") || (ds.Tables[0].DefaultView[0]["FINTERCODE"].ToString() == "92"))
                //指令类型为出库1或出库2
                {
                    ds = dbo.ExceSQL("SELECT FINTERCODE, FCONTROLTASKTYPE,FCODE FROM T_Manage_Task ,T_ITEMTASKTYPE "
                         + "Where FCONTROLTASKTYPE = FCODE and FMANAGEID=" + FMANAGEID + " and FINTERCODE=9 ");
                    if (ds.Tables[0].DefaultView.Count > 0)
                    {
                        // 该任务是出库任务，且是移出托盘，回写巷道信息
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    return false;
                }

            }
            else
            {
                // An unknown task type is reported through _CObtainTaskError and treated as false.
                _CObtainTaskError = "管理单据传来的搬运任务类型在监控表里不存在！";
                return false;
            }
        }
        /// <summary>
        /// 获得管理任务是否从堆垛机去(2007-8-7)
        /// </summary>
        /// <param name="FSTARTDEVICE">起点</param>
        /// <param name="FMANAGEID">管理任务</param>
        /// <returns></returns>
        private static bool GetStackPalletTask(int FSTARTDEVICE, int FMANAGEID)
        {
            // Makes the same second check as the string overload, but the gate is a start device
            // of 4 or 5 instead of the task type.
            System.Data.DataSet ds;

            if ((FSTARTDEVICE == 4) || (FSTARTDEVICE == 5))
            {
                ds = dbo.ExceSQL("SELECT FINTERCODE, FCONTROLTASKTYPE,FCODE FROM T_Manage_Task ,T_ITEMTASKTYPE "
                        + "Where FCONTROLTASKTYPE = FCODE and FMANAGEID=" + FMANAGEID + " and FINTERCODE=9 ");
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    // 该任务是出库任务，且是移出托盘，回写巷道信息
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获得管理任务是否是堆垛机任务(2007-8-7)
        /// </summary>
        /// <param name="drv">任务信息</param>
        /// <returns></returns>
        private static bool GetStackPalletTask(System.Data.DataRowView drv)
        {
            // Returns true only when the row's FSTARTDEVICE is a stack position in
            // T_BASE_STACK_ROBOT and IO_CONTROL holds a row for the row's FMANAGEID with
            // CONTROL_TASK_TYPE '901'. Both fields must convert to integers.
            System.Data.DataView dv;
            System.Data.DataSet ds2;

            dv = dbo.ExceSQL("SELECT F_StackPositionDeviceIndex FROM T_BASE_STACK_ROBOT where F_StackPositionDeviceIndex="
                           + Convert.ToInt32(drv["FSTARTDEVICE"])).Tables[0].DefaultView;
            if (dv.Count > 0)
            {

                ds2 = dboM.ExceSQL("SELECT MANAGE_ID, CONTROL_TASK_TYPE FROM IO_CONTROL where MANAGE_ID="
                    + Convert.ToInt32(drv["FMANAGEID"]) + " and CONTROL_TASK_TYPE='901'");
                if (ds2.Tables[0].DefaultView.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 记录监控队列里台车的最大有效任务号2007-6-17
        /// <param name="fid">管理队列当前要创建的任务的FID</param>
        /// </summary>
        private static void RecordMaxManageTaskFID(int fid)
        {
            // Keeps the largest FID seen in T_Base_Manage_Task_Index_Auto_Task. An empty table
            // gets the first value inserted, and later calls only raise it. Example: stored 120
            // and fid 125 writes 125; fid 110 leaves 120.
            System.Data.DataSet ds;
            System.Data.DataView dv;

            ds = dbo.ExceSQL("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Auto_Task");
            dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Only the first row is compared, while the UPDATE has no WHERE and sets every
                // row.
                if (fid > Convert.ToInt32(dv[0]["F_ManageTaskIndex"]))
                {
                    //写台车有效任务
                    dbo.ExceSQL("UPDATE T_Base_Manage_Task_Index_Auto_Task SET F_ManageTaskIndex ="
                        + fid + "");
                }
            }
            else
            {
                //写台车有效任务
                dbo.ExceSQL("INSERT INTO T_Base_Manage_Task_Index_Auto_Task (F_ManageTaskIndex)VALUES ("
                        + fid + ")");
            }

        }

        /// <summary>
        /// 查找可用目的地给出目的地2010-04-01
        /// </summary>
        /// <param name="dr">管理任务信息</param>
        /// <returns></returns>
        public  static void GetUsableDestination(System.Data.DataRowView dr)
        {
            // Asks the management side for a substitute destination and handles only kind-1 tasks.
            // If the current end is listed as an abnormal station for the task type, the call ends
            // with no request. Otherwise every normal destination of that type other than the
            // current end is tried, those MinRouteID can reach from the start are counted by
            // active tasks, and the least loaded one is sent as a change-route request.
            object count;
            System.Data.DataTable dt;
            // Maps each reachable candidate to its count of T_Manage_Task rows with fstatus above
            // 0. If the same destination is listed twice, Add throws, and since the loop is
            // outside the try, the exception leaves this method.
            Dictionary<int,int> ht=new Dictionary<int,int>();
            if (dr["F_ManageTaskKindIndex"].ToString()!="1")
            {
                return;
            }

          
                string taskInfo="";
                string enddeviceNew = "";
                // A destination row with F_AbendStation=1 that equals the current end stops the
                // search at once. Candidates below come only from rows with F_AbendStation=0.
                dt = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = " + Convert.ToInt32(dr["FCONTROLTASKTYPE"]) + ") and (F_AbendStation=1) and (F_DESTINATION=" + Convert.ToInt32(dr["FENDDEVICE"]) + ")").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    //这个终点是不备用终点
                    enddeviceNew=dt.Rows[0]["F_DESTINATION"].ToString();
                    return;
                }
                else
                {
                    dt = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = " + Convert.ToInt32(dr["FCONTROLTASKTYPE"]) + ") and (F_DESTINATION <>" + Convert.ToInt32(dr["FENDDEVICE"]) + ") and (F_AbendStation=0)").Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        //查找新的使用的终点
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            
                            
                            //查找和原来终点的路径相同的备用终点
                            if (CDisassembleTask.MinRouteID(Convert.ToInt32(dr["FSTARTDEVICE"].ToString()), Convert.ToInt32(dt.Rows[i]["F_DESTINATION"]),dr["FUseAwayFork"]) != -1)
                            {
                                //取得该备用终点占用的任务数
                                count = dbo.GetSingle("SELECT count(FENDDEVICE) as counts FROM T_Manage_Task where FENDDEVICE='"
                                                                  + SqlText(dt.Rows[i]["F_DESTINATION"]) + "' and fstatus>0");
                                ht.Add(Convert.ToInt32(dt.Rows[i]["F_DESTINATION"]), Convert.ToInt32(count));
                            }
                        }

                        // When no candidate is reachable, no request is sent and the task stays as
                        // it is.
                        if (ht.Count == 0)
                        {
                            return;
                        }
                        else
                        {
                            //这里应该是用一种算法来计算机路线，路线现在是每个备用出口相同，如果线路复杂的话
                            //可以预先针对出库任务设计路径，使得在分配时只算一次，这个算法不要复杂，不可以花费太多时间
                            //思想1：能找到一条路径，第一步要选择时能找到路径的起点
                            //思想2：计算机能找到路径的当前出库任务，看出库任务个数，备用站台只能分配一个，找任务数较少的
                            int tm = 9999;
                            // Picks the candidate with the fewest active tasks. Because the
                            // comparison is strict, on a tie the key met first while enumerating
                            // keeps the spot, and counts of 9999 or more are never chosen.
                            // Example: {21:3, 22:1, 23:1} picks 22 when 22 comes before 23.
                            foreach (int ti in ht.Keys)
                            {
                                if (ht[ti]<tm)
                                {
                                    tm = ht[ti];
                                    enddeviceNew = ti.ToString();
                                }
                            }
                            
                            // This is empty only when every count was 9999 or more.
                            if (enddeviceNew == "")
                            { 
                              return;
                            }


                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // The "u" pattern ends with a Z, and dropping the last character leaves yyyy-MM-dd
                // HH:mm:ss for CREATE_TIME.
                string ManageDate = System.DateTime.Now.ToString("u");
                ManageDate = ManageDate.Substring(0, ManageDate.Length - 1);

            // The status change and the apply row are written in one dboM transaction, so both are
            // committed together or both are rolled back on an error.
            dboM.TransBegin();
            try
            {

                dboM.ExceSQL(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEAPPLY + " where CONTROL_ID="
                    + Convert.ToInt32(dr["FID"]) + "");

                // Apply type 2 carries the chosen destination in DEVICE_CODE with
                // APPLY_TASK_STATUS 0, plus the end warehouse and pallet barcode from the task.
                taskInfo = "INSERT INTO IO_CONTROL_APPLY ( CONTROL_ID,CONTROL_APPLY_TYPE,WAREHOUSE_CODE, STOCK_BARCODE, DEVICE_CODE, APPLY_TASK_STATUS, CREATE_TIME, "
                    + " CONTROL_APPLY_REMARK)VALUES (" + Convert.ToInt32(dr["FID"]) + ",2,'" + SqlText(dr["FENDWAREHOUSE"]) + "','" + SqlText(dr["FPALLETBARCODE"]) + "','"
                    + enddeviceNew + "',0,'" + ManageDate + "',null)";
                dboM.ExceSQL(taskInfo);
                dboM.TransCommit();
                // Runs on dbo after the commit. The "-" in FIntoStepOK is what GetManagerTask's
                // no-pending-steps branch later resets to 0 when the reply arrives.
                dbo.ExceSQL("update T_Manage_Task set  FIntoStepOK='-' where (FID = " + Convert.ToInt32(dr["FID"]) + ") AND (F_ManageTASKKINDINDEX =1)");
            }
            catch (Exception ex)
            {
                // Failures are recorded and the dboM transaction is rolled back. The method does
                // not rethrow.
                _CObtainTaskError = "获取任务时，向管理申请改道：" + ex.Message;
                dboM.TransRollback();
            }

        }

        /// <summary>
        /// 如果监控队列没有转入任务，警告日志用户是否删除管理任务2007-8-7
        /// </summary>
        /// <param name="fid">管理任务ID</param>
        /// <param name="deleteflag">程序开关控制变量</param>
        /// <returns>是否删除任务</returns>
        public  static bool IfDeleteOutTask(int fid, int deleteflag)
        {
            // With deleteflag 1, a kind-1 task whose FIntoStepOK is not '1' is deleted from
            // T_Manage_Task, its IO_Control row is set to TASKCANCEL, and the method returns true.
            // Any other flag value, a task already marked '1', or a missing task returns false.
            System.Data.DataSet ds;
            System.Data.DataView dv;

            string sql;
            string sql2;
            try
            {
                //针对出库任务，如果监控队列没有转入任务，警告日志用户是否删除管理任务
                if (1 == deleteflag)
                {
                    sql = "select FIntoStepOK from T_Manage_Task where F_ManageTaskKindIndex=1 and FID= "
                           + fid + " and FIntoStepOK <> '1' ";
                    ds = dbo.ExceSQL(sql);
                    dv = ds.Tables[0].DefaultView;
                    if (dv.Count > 0)
                    {
                        sql2 = "DELETE FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = 1) AND (FID = "
                               + fid + ")";
                        dbo.ExceSQL(sql2);
                        sql = "update IO_Control set CONTROL_STATUS="
                            + CGeneralFunction.TASKCANCEL + " where CONTROL_ID=" + fid + "";
                        dboM.ExceSQL(sql);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Imports one IO_CONTROL row into T_Manage_Task. It resolves lane, stacker and cell
        /// coordinates, maps start and end to devices or channels, predicts a fork value when
        /// called with "-", inserts the row and marks it TASKCONTROLREADED. Returns the opposite of
        /// a stored "0" or "1" for a partner task. Returns "-" when the row is missing, already
        /// imported, unresolvable or not inserted.
        /// </summary>
        static string ObtainDoubleForkTask(object RelativeControlID,string UseAwayFork )//传入"-"是第一次下单，传入其他为第二次下单
        {
            int FIdx=0;
            System.Data.DataView dv;
            System.Data.DataView dvTemp;
            object result = null;
            string end_device_code = "";
            string start_device_code = "";
            int start;
            int end;


            // These defaults are kept when neither code is a known cell: laneway "-1", FStack -1
            // and all four coordinates 0. All of them are written to the new row as they are.
            string laneway = "-1";
            int FStack = -1;
            // Y1 and Z1 come from a start cell, and Y2 and Z2 from an end cell. At most one pair
            // is filled, because the end is parsed only when the start code is numeric.
            int RelatedZ1 = 0;
            int RelatedY1 = 0;
            int RelatedZ2 = 0;
            int RelatedY2 = 0;

            dv = dboM.ExceSQL("select * from IO_CONTROL where CONTROL_ID=" + Convert.ToInt32(RelativeControlID) + "").Tables[0].DefaultView;
            if (dv.Count == 0)
            {
                return "-";//不可能验证要走双叉，因为起点双叉，就走不了终点双叉
            }

            //判定当前管理任务是否已经被存在当前监测管理表里面
            string sql = "SELECT T_Base_Manage_Task_Kind.F_TaskKindIndex, T_Manage_Task.F_ManageTaskKindIndex, "
                                             + "T_Manage_Task.FID FROM T_Base_Manage_Task_Kind ,  T_Manage_Task where "
                                               + " T_Base_Manage_Task_Kind.F_TaskKindIndex = T_Manage_Task.F_ManageTaskKindIndex "
                                             + " and T_Base_Manage_Task_Kind.F_TaskKindIndex=1 and T_Manage_Task.FID = ";
            sql += Convert.ToInt32(RelativeControlID);
            dvTemp = dbo.ExceSQL(sql).Tables[0].DefaultView;
            // A kind-1 T_Manage_Task row with this FID already exists, so the import is skipped.
            // This also keeps a partner that is waiting in its own right from being imported twice
            // in one pass.
            if (dvTemp.Count > 0)
            {
                return "-";
            }

            if (!Information.IsNumeric(dv[FIdx]["START_DEVICE_CODE"]))
            {

                dvTemp = dbo.ExceSQL("SELECT FLaneWay,FStack FROM ST_CELL where FCELLCODE='"
                  + SqlText(dv[FIdx]["START_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[FIdx]["START_WAREHOUSE_CODE"]) + "'").Tables[0].DefaultView;
                if (dvTemp.Count > 0)
                {
                    laneway = dvTemp[0]["FLaneWay"].ToString();
                    FStack = Convert.ToInt32(dvTemp[0]["FStack"]);

                    // Column and layer are read from fixed character positions of the cell code.
                    // Example: "01-05-07" gives RelatedY1 5 from characters 3-4 and RelatedZ1 7
                    // from characters 6-7. A code shorter than eight characters, or one with
                    // non-digits there, throws.
                    RelatedY1 = Convert.ToInt32(dv[FIdx]["START_DEVICE_CODE"].ToString().Substring(3, 2));
                    RelatedZ1 = Convert.ToInt32(dv[FIdx]["START_DEVICE_CODE"].ToString().Substring(6, 2));
                }
            }
            else
                if (!Information.IsNumeric(dv[FIdx]["END_DEVICE_CODE"]))
                {
                    dvTemp = dbo.ExceSQL("SELECT FLaneWay,FStack FROM ST_CELL where FCELLCODE='"
                      + SqlText(dv[FIdx]["END_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[FIdx]["END_WAREHOUSE_CODE"]) + "'").Tables[0].DefaultView;
                    if (dvTemp.Count > 0)
                    {
                        laneway = dvTemp[0]["FLaneWay"].ToString();
                        FStack = Convert.ToInt32(dvTemp[0]["FStack"]);
                        RelatedY2 = Convert.ToInt32(dv[FIdx]["END_DEVICE_CODE"].ToString().Substring(3, 2));
                        RelatedZ2 = Convert.ToInt32(dv[FIdx]["END_DEVICE_CODE"].ToString().Substring(6, 2));

                    }
                }
            
            //将自动输送线监控管理加一
            RecordMaxManageTaskFID(Convert.ToInt32(dv[FIdx]["CONTROL_ID"]));


            //起点是否是备用存取车的识别，通过通道号确定，不需要通道转位置
            if (Information.IsNumeric(dv[FIdx]["START_DEVICE_CODE"]))
            {
                // A numeric start is looked up as an AGV gate on a device of kind 9. When it is
                // found, the gate's channel becomes the start device and the gate number the start
                // cell; otherwise the number itself is the device and the cell is "-".
                result = dbo.GetSingle("SELECT T_Base_AGV_Gate.F_ChannelsIndex FROM T_Base_Device,T_Base_AGV_Gate where "
                     + "T_Base_Device.F_DeviceIndex = T_Base_AGV_Gate.F_AGVGateDeviceIndex and (T_Base_Device.F_DeviceKindIndex = 9) "
                     + "and (F_AGVGateDeviceIndex = " + Convert.ToInt32(dv[FIdx]["START_DEVICE_CODE"]) + ") ");
                if (result != null)
                {
                    start = Convert.ToInt32(result);
                    start_device_code = dv[FIdx]["START_DEVICE_CODE"].ToString();
                }
                else
                {
                    start = Convert.ToInt32(dv[FIdx]["START_DEVICE_CODE"]);
                    start_device_code = "-";
                }
            }
            else//不是备用存取车的就认为起点是巷道，通过巷道和坐标得到通道
            {
                // A cell start is mapped to its lane, and the cell code is kept as the start cell.
                // An unknown cell records an error and returns "-" before anything is inserted, so
                // the row stays waiting.
                result = dbo.GetSingle("SELECT FLaneWay FROM ST_CELL where FCELLCODE='"
                    + SqlText(dv[FIdx]["START_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[FIdx]["START_WAREHOUSE_CODE"]) + "'");
                if (result != null)
                {
                    start = Convert.ToInt32(result);
                }
                else
                {
                    _CObtainTaskError = "获取任务时：没找到调度任务索引：" + dv[FIdx]["CONTROL_ID"].ToString() + ",的起点位置！";
                    return "-";
                }

                start_device_code = dv[FIdx]["START_DEVICE_CODE"].ToString();
            }

            //终点是否是备用存取车的识别，通过通道号确定，不需要通道转位置
            if (Information.IsNumeric(dv[FIdx]["END_DEVICE_CODE"]))
            {
                // The end gets the same gate-or-number mapping as the start.
                result = dbo.GetSingle("SELECT T_Base_AGV_Gate.F_ChannelsIndex FROM T_Base_Device,T_Base_AGV_Gate where "
                    + "T_Base_Device.F_DeviceIndex = T_Base_AGV_Gate.F_AGVGateDeviceIndex and (T_Base_Device.F_DeviceKindIndex = 9) "
                    + "and (F_AGVGateDeviceIndex = " + Convert.ToInt32(dv[FIdx]["END_DEVICE_CODE"]) + ") ");
                if (result != null)
                {
                    end = Convert.ToInt32(result);
                    end_device_code = dv[FIdx]["END_DEVICE_CODE"].ToString();
                }
                else
                {
                    end = Convert.ToInt32(dv[FIdx]["END_DEVICE_CODE"]);
                    end_device_code = "-";
                }
            }
            else//不是备用存取车的就认为终点是巷道，通过巷道和坐标得到通道
            {
                // As with the start, an unknown end cell ends the import with "-".
                result = dbo.GetSingle("SELECT FLaneWay FROM ST_CELL where FCELLCODE='"
                        + SqlText(dv[FIdx]["END_DEVICE_CODE"]) + "' and FWAREHOUSE='" + SqlText(dv[FIdx]["END_WAREHOUSE_CODE"]) + "'");
                if (result != null)
                {
                    end = Convert.ToInt32(result);
                }
                else
                {
                    _CObtainTaskError = "获取任务时：没找到调度任务索引：" + dv[FIdx]["CONTROL_ID"].ToString() + ",的终点位置！";
                    return "-";
                }

                end_device_code = dv[FIdx]["END_DEVICE_CODE"].ToString();
            }
            int iTaskLevel = 0;
            // A null task level is stored as 0.
            iTaskLevel = dv[FIdx]["CONTROL_TASK_LEVEL"] == System.DBNull.Value ? 0 : Convert.ToInt32(dv[FIdx]["CONTROL_TASK_LEVEL"]);

            //当管理任务指定为双叉优先时，那么起点终点都为双叉的任务皆不分派起点终点为双叉，只有为一为双叉才分派
            if (UseAwayFork == "-")
            {


                // Prediction runs only for a first import, so a value passed in from a partner is
                // stored unchanged. The start device is tried first, and the end device only if
                // the value is still "-" afterwards.
                devinfo = CGetInfo.GetDeviceInfo(start);
                if (devinfo != null)
                {
                    //起点为存取车时，采用存取车的双叉预测
                    if (Information.IsNumeric(start_device_code))
                    {

                        // start_device_code is numeric only when the start was found as an AGV
                        // gate, so the gate's own F_UseAwayFork is used. A missing gate value
                        // keeps "-".
                        result = dbo.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE  (F_ChannelsIndex="
                         + start + ") and ( F_AGVGateDeviceIndex= " + start_device_code + ")");

                        if (result != null)
                        {
                            UseAwayFork = result.ToString();//0是分叉，1是直行道,-1是没判定的

                        }

                    }
                    else
                        //如果不依照存取车进行双叉判定，通过区分左右两侧AGV的设备参数用来定义存取
                        if (devinfo.DoubleFork == "1")
                        {
                            // Without a gate, the device's DoubleFork setting decides: "1" gives
                            // "0", "2" gives "1", and anything else keeps the current value.
                            UseAwayFork = "0"; //设备为左侧停车，不论设备是否是双叉存取FStartCell为行进方向，FEndCell为分叉状态
                        }
                        else
                            if (devinfo.DoubleFork == "2")
                            {
                                UseAwayFork = "1";//设备为右侧停车，不论设备是否是双叉存取FStartCell为行进方向，FEndCell为分方向状态
                            }

                    //巷道的双叉预测指定要优先
                    if (RelatedY2 > 0)
                    {
                        // When the end is a cell, its column is compared with the lane's forward
                        // and back limits. A forward match sets "0" and a back match sets "1"; the
                        // back check runs second, so it wins if both match. This applies only when
                        // a start device record was found.
                        result = dbo.GetSingle("SELECT F_ForwardLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = "
                            + laneway + ") AND (F_ForwardLimitX = " + RelatedY2 + ")");
                        if (result != null)
                        {
                            UseAwayFork = "0";
                        }

                        result = dbo.GetSingle("SELECT F_BackLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = "
                            + laneway + ") AND (F_BackLimitX = " + RelatedY2 + ")");
                        if (result != null)
                        {
                            UseAwayFork = "1";
                        }

                    }
                }


                // Still "-" after the start device: the end device is asked the same way, and the
                // start cell's column RelatedY1 is compared with the lane limits.
                if (UseAwayFork == "-")
                {




                    devinfo = CGetInfo.GetDeviceInfo(end);
                    if (devinfo != null)
                    {
                        //终点为存取车时，采用存取车的双叉预测
                        if (Information.IsNumeric(end_device_code))
                        {

                            result = dbo.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE (F_ChannelsIndex="
                             + end + ") and ( F_AGVGateDeviceIndex= " + end_device_code + ")");

                            if (result != null)
                            {
                                UseAwayFork = result.ToString();

                            }

                        }
                        else
                            //如果不依照存取车进行双叉判定，通过区分左右两侧AGV的设备参数用来定义存取
                            if (devinfo.DoubleFork == "1")
                            {
                                UseAwayFork = "0"; //设备为左侧停车，不论设备是否是双叉存取FStartCell为行进方向，FEndCell为分叉状态
                            }
                            else
                                if (devinfo.DoubleFork == "2")
                                {
                                    UseAwayFork = "1";//设备为右侧停车，不论设备是否是双叉存取FStartCell为行进方向，FEndCell为分方向状态
                                }

                        //巷道的双叉预测指定要优先
                        if (RelatedY1 > 0)
                        {
                            result = dbo.GetSingle("SELECT F_ForwardLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = "
                                + laneway + ") AND (F_ForwardLimitX = " + RelatedY1 + ")");
                            if (result != null)
                            {
                                UseAwayFork = "0";
                            }

                            result = dbo.GetSingle("SELECT F_BackLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = "
                                + laneway + ") AND (F_BackLimitX = " + RelatedY1 + ")");
                            if (result != null)
                            {
                                UseAwayFork = "1";
                            }

                        }
                    }
                }
            }


            // FSTATUS, FISRETURN and FIntoStepOK start at 0. laneway and FStack go in unquoted, so
            // the default lane is stored as the number -1. CONTROL_BEGIN_TIME must convert to a
            // date, or the insert is never reached because the conversion throws.
            sql = "INSERT INTO T_Manage_Task"+
                "(FID, F_ManageTaskKindIndex,FMANAGEID,"+
                "F_RELATIVECONTORLID,FPALLETBARCODE,FMANAGETASKTYPE,"+
                "FCONTROLTASKTYPE, FTASKLEVEL, FISRETURN,"+
                "FSTARTWAREHOUSE, FSTARTCELL, FSTARTDEVICE,"+
                "FENDWAREHOUSE,FENDCELL,FENDDEVICE,"+
                " FSTATUS, FBEGTIME, FENDTIME,"+
                "FIntoStepOK,FREMARK,FLANEWAY,FSTACK,FUseAwayFork,"+
                "FCONTORL_BATCH,FLOGIC_AREA,FStartCol,FStartLayer,FEndCol,FEndLayer)VALUES ("
                   + Convert.ToInt32(dv[FIdx]["CONTROL_ID"]) + ",1," + Convert.ToInt32(dv[FIdx]["MANAGE_ID"]) + "," + Convert.ToInt32(dv[FIdx]["RELATIVE_CONTROL_ID"]) + ",'"
                  + SqlText(dv[FIdx]["STOCK_BARCODE"]) + "','" + SqlText(dv[FIdx]["MANAGE_TASK_TYPE"]) + "','" + SqlText(dv[FIdx]["CONTROL_TASK_TYPE"])
                  + "'," + iTaskLevel + ",'" + 0 + "','" + SqlText(dv[FIdx]["START_WAREHOUSE_CODE"])
                  + "','" + SqlText(start_device_code) + "','" + start + "','" + SqlText(dv[FIdx]["END_WAREHOUSE_CODE"])
                  + "','" + SqlText(end_device_code) + "','" + end + "','0','"
                  + Convert.ToDateTime(dv[FIdx]["CONTROL_BEGIN_TIME"]).ToString("yyyy-MM-dd HH:mm:ss") + "','"
                  + SqlText(dv[FIdx]["CONTROL_END_TIME"]) + "','" + 0 + "','" + SqlText(dv[FIdx]["CONTROL_REMARK"]) + "'," + laneway + "," + FStack  + ",'"+SqlText(UseAwayFork)+"','"+SqlText(dv[FIdx]["CONTORL_BATCH"])
                  + "','"+SqlText(dv[FIdx]["LOGIC_AREA"])+"',"+RelatedY1+","+RelatedZ1+","+RelatedY2+","+RelatedZ2+")";

            // If no row was inserted, the import ends with "-" and leaves the IO_CONTROL status
            // untouched, so the row is picked up again next pass.
            int rows = dbo.ExecuteSql(sql);//这个返回执行SQL语句影响行数目

            if (rows == 0)
            {
          
                return "-";
            }

            //成功则修改IO_CONTROL的任务状态
            //按说已经是A9-->A9~~了，所以这里调换过来还是可以的，只要到发送时是正确的方向就可以了。
            if (UseAwayFork == "1")
            {
                // The value handed back is the opposite fork: "1" becomes "0" and "0" becomes "1".
                // "-" or any other value is returned as stored.
                UseAwayFork = "0";
            }
            else
                if (UseAwayFork == "0")
                {
                    UseAwayFork = "1";
                }


            // Marking the row TASKCONTROLREADED removes it from the waiting query in
            // GetManagerTask.
            dboM.ExecuteSql("update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKCONTROLREADED + " where CONTROL_ID=" + Convert.ToInt32(dv[FIdx]["CONTROL_ID"]));
            return UseAwayFork;
        }


        /// <summary>
        /// Looks for a pair task among status-0 IO_CONTROL rows with the same batch, logical area,
        /// end code and start warehouse. It keeps candidates whose start cell is in the same lane
        /// and that pass EqualCellDoubleFork. A candidate in the same layer and an adjacent column
        /// is returned at once; otherwise the one with the smallest squared column-and-layer
        /// distance wins. Returns -1 when the task is missing, its start has no dash, or nothing
        /// qualifies.
        /// </summary>
        static  int GetDouleForkFID(int fid)
        {
          System.Data.DataView dv= dboM.ExceSQL("select * from IO_CONTROL where CONTROL_ID=" + fid).Tables[0].DefaultView;
          if (dv.Count>0)
          {
              int controlID=-1;
              double min=-1;

              string[] strDelimiter = new string[] { "-" };

                System.Data.DataView dvTemp = dboM.ExceSQL("select * from IO_CONTROL where CONTROL_STATUS=0 and CONTORL_BATCH='"
                  + SqlText(dv[0]["CONTORL_BATCH"]) + "' and LOGIC_AREA='" + SqlText(dv[0]["LOGIC_AREA"]) + "' and END_DEVICE_CODE='" + SqlText(dv[0]["END_DEVICE_CODE"]) +
                  "' and START_WAREHOUSE_CODE='" + SqlText(dv[0]["START_WAREHOUSE_CODE"]) + "'").Tables[0].DefaultView;


                // Only dash-separated start codes are considered. Their parts are read by index 0,
                // 1 and 2, so at least three numeric parts are needed.
                if (dv[0]["START_DEVICE_CODE"].ToString().IndexOf("-") < 0)
                {
                    return -1;
                }
                string[] strInfo = dv[0]["START_DEVICE_CODE"].ToString().Split(strDelimiter, StringSplitOptions.None);

                for (int i = 0; i < dvTemp.Count; i++)
                {
                    if (dvTemp[i]["START_DEVICE_CODE"].ToString().IndexOf("-") >= 0)
                    {
                        
                        if (EqualCellDoubleFork(dv[0]["START_DEVICE_CODE"].ToString(), dvTemp[i]["START_DEVICE_CODE"].ToString(), dv[0]["START_WAREHOUSE_CODE"].ToString()) &&
                                InSameLaneWay(dv[0]["START_DEVICE_CODE"].ToString(), dvTemp[i]["START_DEVICE_CODE"].ToString(), dv[0]["START_WAREHOUSE_CODE"].ToString()))
                        {
                            string[] strInfo2 = dvTemp[i]["START_DEVICE_CODE"].ToString().Split(strDelimiter, StringSplitOptions.None);

                            // Example: start 01-05-03 against 01-06-03 has equal layers and
                            // columns one apart, so that CONTROL_ID is returned without looking at
                            // the remaining candidates.
                            if (strInfo[2] == strInfo2[2] && Math.Abs(int.Parse(strInfo2[1]) - int.Parse(strInfo[1])) == 1)
                            {
                                return  int.Parse(dvTemp[i]["CONTROL_ID"].ToString());
                            }
                            else
                            {
                                // Otherwise the squared distance is compared with the best so far;
                                // min starts at -1, so the first qualifying candidate is always
                                // taken. Example: 01-05-03 against 01-08-05 gives 3*3+2*2=13,
                                // replaced only by a later candidate below 13.
                                if (min < 0 || min > (Math.Pow((Math.Abs(int.Parse(strInfo2[1]) - int.Parse(strInfo[1]))), 2) + Math.Pow((Math.Abs(int.Parse(strInfo2[2]) - int.Parse(strInfo[2]))), 2)))
                                {
                                    min = Math.Pow(Convert.ToDouble(Math.Abs(decimal.Parse(strInfo2[1]) - decimal.Parse(strInfo[1]))), 2) + Math.Pow(Convert.ToDouble(Math.Abs(decimal.Parse(strInfo2[2]) - decimal.Parse(strInfo[2]))), 2);
                                    controlID = int.Parse(dvTemp[i]["CONTROL_ID"].ToString());
                                }
                            }


                        }

                    }

                }


                // Stays -1 when no candidate passed both checks.
                return controlID;
          
          }
          else
          {
              return -1;
          }

        }
        /// <summary>
        /// 检查需要双叉的任务，所进行的双叉方向是否会冲突
        /// 
        /// </summary>
        /// <param name="Zxy">任务1（fid）</param>
        /// <param name="Zxy1">任务2（controlid）</param>
        /// <returns></returns>
        static bool EqualCellDoubleFork(string Zxy, string Zxy1,string warehouse)
        {
           // Decides whether two cells may be paired. Both codes must split on dashes into at
           // least three integer parts, or int.Parse throws, and parts 0, 1 and 2 become X, Y and
           // Z. Lane limits are checked first, then the per-cell fork values read through
           // CGeneralFunction.GetDoubleForkFromST_CELL.
           string[] strDelimiter = new string[] { "-" };
            string[] strInfo = Zxy.Split(strDelimiter, StringSplitOptions.None);

            string[] strInfo2 = Zxy1.Split(strDelimiter, StringSplitOptions.None);

            //出叉操作（根据列号）

            char  doubleForkCollet1 = '0';
            char doubleForkCollet2 = '0';
            int X1;
            int Y1;
            int Z1;
          
            int X2;
            int Y2;
            int Z2;

            X1 = int.Parse(strInfo[0]);
            Y1 = int.Parse(strInfo[1]);
            Z1 = int.Parse(strInfo[2]);
           
            X2 = int.Parse(strInfo2[0]);
            Y2 = int.Parse(strInfo2[1]);
            Z2 = int.Parse(strInfo2[2]);

            try
            {
                //------------------  一旦巷道设定双叉预测组，那么所有经过的任务皆进行预测（优先级1）------------------
                //对双叉进行预测时是这样进行的，要记得将有些巷道设定每层层高是不同的，层高存的时候存的是微米
                object laneway = dbo.GetSingle("SELECT FLaneWay FROM  ST_CELL WHERE FCELLCODE = '" + SqlText(Zxy) + "'");
                object label;
                // The lane comes from the first cell only, with no warehouse filter. Each limit
                // query can match only when Y1 equals Y2 and that column is the lane's forward or
                // back limit, and such a pair returns false.
                label = dbo.GetSingle("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo where (F_LaneDeviceIndex ="
                    + laneway + ") and (F_ForwardLimitX=" + Y1 + ")  and (F_ForwardLimitX=" + Y2 + ")");
                if (label != null)
                {
                    return false;
                }
                label = dbo.GetSingle("SELECT F_LaneDeviceIndex FROM T_Base_LaneInfo where (F_LaneDeviceIndex ="
                   + laneway + ") and (F_BackLimitX=" + Y1 + ")  and (F_BackLimitX=" + Y2 + ")");
                if (label != null)
                {
                    return false;
                }


                //------------------   针对无巷道预测，根据ST_CELL设置的双叉器进行预测(优先级2)-------------------
                doubleForkCollet1 = char.Parse(CGeneralFunction.GetDoubleForkFromST_CELL(X1, Y1, Z1, warehouse).ToString());

                // An all-zero first cell returns false; its fork value has already been read by
                // then. char.Parse needs each fork value to be exactly one character.
                if (X1 == 0 && Y1 == 0 && Z1 == 0)//如果不是标准巷道退出，支持双深任务也可在非标准巷道上单侧运行，暂时使用例外极端解决
                {
                    return false;
                }
                doubleForkCollet2 = char.Parse(CGeneralFunction.GetDoubleForkFromST_CELL(X2, Y2, Z2, warehouse).ToString());
                //-------------------   不论有巷道或没巷道预测，列号小的选择，做为路径判定依据----------------
                if (Y1 >= Y2)
                {
                    // The cell with the larger column decides, and the first cell decides on a
                    // tie. The result is true when the deciding cell's value is not '0' and the
                    // other cell's value is not '1'. Example: Y1 5 and Y2 3 with values '1' and
                    // '0' give true, '1' and '1' give false, and a deciding '0' always gives
                    // false.
                    if (doubleForkCollet1 == '1')
                    {
                        if (doubleForkCollet2 == '1')
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else if (doubleForkCollet1 == '0')
                    {
                        return false;
                    }
                    else
                    {
                        if (doubleForkCollet2 == '1')
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Mirror case with the second cell deciding: true when its value is not '0'
                    // and the first cell's value is not '1'.
                    if (doubleForkCollet2 == '1')
                    {
                        if (doubleForkCollet1 == '1')
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else if (doubleForkCollet2 == '0')
                    {
                        return false;
                    }
                    else
                    {
                        if (doubleForkCollet1 == '1')
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }


            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Returns true only when both cell codes exist in ST_CELL for the given warehouse and
        /// their FLaneWay values have the same text; a missing cell gives false. The first row of
        /// each lookup is used.
        /// </summary>
        private  static bool InSameLaneWay(string Zxy, string Zxy1,string warehouse)
        {
            System.Data.DataView dv, dv2;
            dv = dbo.ExceSQL("SELECT FLaneWay FROM ST_CELL WHERE (FCELLCODE = '" + SqlText(Zxy) + "') and FWAREHOUSE='" + SqlText(warehouse) + "'").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                dv2 = dbo.ExceSQL("SELECT FLaneWay FROM ST_CELL WHERE (FCELLCODE = '"
                         + SqlText(Zxy1) + "') and FWAREHOUSE='" + SqlText(warehouse) + "'").Tables[0].DefaultView;
                if (dv2.Count > 0)
                {
                    if (dv[0]["FLaneWay"].ToString() == dv2[0]["FLaneWay"].ToString())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares a value for a quoted SQL literal: null becomes empty text and each single quote
        /// is doubled. Example: A'B becomes A''B. DBNull.Value is not null, but its ToString is
        /// empty, so database nulls also become empty text.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

    }
}
