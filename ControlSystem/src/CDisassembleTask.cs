/*
 * Splits management tasks into device step rows on a background thread. StartListen starts
 * BeginListen, which calls MyTaskIntoSteps in a loop; that reads a policy number and runs one of
 * five selection passes over T_Manage_Task rows with FIntoStepOK '0'. Each pass gates tasks on
 * locks and busy cranes, picks a sub-route with MinRouteID, writes T_Monitor_Task rows in one
 * transaction through CreateMonitor, then marks the task '1'. Tasks on double-fork cranes may be
 * paired, and the partner is split right after, while unroutable kind-1 tasks may request a new
 * end device. Methods share the static connection, error text and device scratch field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using DBFactory;
using Microsoft.VisualBasic;
using Model;

namespace ControlSystem
{
    /// <summary>
    /// 控制系统任务拆分步骤类
    /// </summary>
    public static class CDisassembleTask
    {
        /// <summary>
        /// 线程变量
        /// </summary>
        private static System.Threading.Thread mythread;

        /// <summary>
        /// 线程退出变量
        /// </summary>
        private static bool exitThread = false;

        /// <summary>
        /// 任务拆分时的错误信息
        /// </summary>
        private static string _DisassembleTaskError = "";

        /// <summary>
        /// 数据库操作变量
        /// </summary>
        private static DBOperator dbo = new DBOperator();

        /// <summary>
        /// 调度数据库操作对象
        /// </summary>
        private static DBOperator dboM = new DBOperator("ManConnString", "ManDBFactory");

        /// <summary>
        /// 公共应用类
        /// </summary>
        private static CCommonFunction ccf = new CCommonFunction();

        /// <summary>
        /// 设备
        /// </summary>
        private static Model.MDevice devinfo;

        /// <summary>
        /// 线程执行函数
        /// </summary>
        private static void BeginListen()
        {
            // The loop runs the selection pass over and over without waiting. Every pass re-reads
            // the pending tasks.
            while (!exitThread)
            {
                // MyTaskIntoSteps catches its own errors, so this handler is a second guard around
                // each pass. When EndListen aborts the thread, the abort exception passes through
                // here too, but the runtime raises it again at the end of the catch, which ends
                // the loop and the thread.
                try
                {
                    //调用拆分方法
                    MyTaskIntoSteps();
                }
                catch (Exception ex)
                {
                    // Errors only update the shared message, and the loop keeps running.
                    _DisassembleTaskError = ex.Message;
                }
            }
        }

        /// <summary>
        /// 关闭线程
        /// </summary>
        public static void EndListen()
        {
            // The exit flag is set before the abort, so the loop stops even if the abort is late.
            exitThread = true;
            // The reference is null before the first StartListen and after an earlier EndListen;
            // in that case only the exit flag changes and the shared connection is left open.
            if (mythread != null)
            {
                // The shared connection is closed before the abort while the worker may still be
                // using it. The abort exception then ends the loop.
                dbo.Close();
                mythread.Abort();
                // Dropping the reference makes a repeated EndListen skip the close and the abort,
                // and the next StartListen builds a fresh thread object in any case.
                mythread = null;
            }
        }

        /// <summary>
        /// 开启线程
        /// </summary>
        public static void StartListen()
        {
            // The flag is reset so a restart after EndListen runs again.
            exitThread = false;
            // Every call makes a new Thread bound to BeginListen and stores it in the shared
            // field, overwriting whatever reference was there before.
            mythread = new Thread(new ThreadStart(BeginListen));  // 创建工作线程
            // A background thread does not keep the process alive on exit.
            mythread.IsBackground = true;
            // Start returns at once; the first selection pass runs on the worker, and its failures
            // are visible only through DisassembleTaskError.
            mythread.Start();
        }

        /// <summary>
        /// 任务拆分时的出错信息
        /// </summary>
        public static string DisassembleTaskError
        {
            // Other code can poll this to show the last split error; the setter lets callers
            // replace or clear the stored text.
            get { return _DisassembleTaskError; }
            set { _DisassembleTaskError = value; }
        }

        /// <summary>
        /// 任务拆分步骤
        /// </summary>
        /// <returns></returns>
        public static void MyTaskIntoSteps()
        {
            try
            {
                // The policy value picks the selection order. 0 is management-priority first, 1
                // inbound, 12 inbound with outbound added, 2 outbound, 21 outbound with inbound
                // added. Other values do nothing.
                int intTaskStep = ccf.SelectTaskPriPrecept();
                // SelectTaskPriPrecept is called on every pass, and BeginListen calls this method
                // again as soon as it returns, so a changed policy takes effect on the next pass
                // without restarting the worker.
                switch (intTaskStep)
                {
                    case 0:
                        //管理任务优先
                        SelectTask_ManPRI();
                        break;
                    case 1:
                        //进任务优先
                        SelectTask_OnlyIn();
                        break;
                    case 12:
                        //进子出
                        SelectTask_InSubjoinOut();
                        break;
                    case 2:
                        //出任务优先
                        SelectTask_OnlyOut();
                        break;
                    case 21:
                        //出子进
                        SelectTask_OutSubjoinIn();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only errors from the policy lookup or from the switch itself reach this handler,
                // because each selection strategy catches and records its own errors with its own
                // method name in the text.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.MyTaskIntoSteps时发生错误:" + ex.Message;
            }
        }

        /// <summary>
        ///管理任务优先的任务选择方法
        /// </summary>
        private static void SelectTask_ManPRI()
        {
            try
            {
                // Tasks are handled by level, then kind, start time and ID. FIntoStepOK '0' means
                // not yet split.
                string strSQL = "select * from T_Manage_Task where " +
                                " FIntoStepOK='0' order by FTASKLEVEL desc,F_ManageTaskKindIndex asc,FBEGTIME asc, FID asc ";
                // The pending set is read once at the start. Tasks split later in the same pass,
                // for example a partner split through CreateRelativeMonitor, are still visited
                // from this snapshot, and the existence checks inside CreateMonitor then skip
                // steps that are already written.
                DataView dv = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                DataView dvCheckIsDoing_Monitor = new DataView();
                DataView dvCheckIsDoing_Dispatch = new DataView();
                // Each row goes through gates, route lookup, step writing and marking before the
                // next row is read, so a task split earlier in the loop can block a later one
                // through the pending-outbound check.
                for (int i = 0; i < dv.Count; i++)
                {
                    // The type is compared as text. Types other than '1' and '2' pass no gate at
                    // all and go straight to the route lookup and the split.
                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "1")
                    {
                        // An inbound task waits while its start device is locked.
                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTARTDEVICE"] + " and F_LockedState>0";
                        // The query returns a row only when the start device has F_LockedState
                        // above 0, so any row at all means the inbound task waits for a later
                        // pass.
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//该任务起点设备在锁定状态
                        }
                    }

                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "2")
                    {//出库任务时
                        // An outbound task waits while its crane has an active step for this task
                        // kind.
                        strSQL = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status FROM T_Monitor_Task where F_ManageTASKKINDINDEX="
                            + dv[i]["F_ManageTASKKINDINDEX"] + " and F_DeviceIndex=" + dv[i]["FSTACK"] + " and F_Status>0 ";
                        dvCheckIsDoing_Monitor = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Monitor.Count > 0)
                        {
                            continue;//该任务出库堆垛机正在作业中
                        }

                        // The outbound crane must also be neither locked nor reserved.
                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTACK"] + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//出库目的设备在锁定状态或预约状态
                        }

                        // While another split outbound task to the same end and crane has not
                        // started, this one waits.
                        strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                    "WHERE (FENDDEVICE=" + dv[i]["FENDDEVICE"] + ") and (FSTACK = " + dv[i]["FSTACK"] + ") " +
                                    "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        // Example: a split outbound task to end 5 on crane 3 that has not started
                        // yet blocks every other outbound task to end 5 on crane 3, in this pass
                        // and later ones, until its FStatus changes.
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if(dvCheckIsDoing_Dispatch.Count>0)
                        {
                            continue;//该堆垛机做完此任务后，有出库任务不能做
                        }
                        // A missing device record gives null and no pairing; the route lookup and
                        // the split still go ahead for this task on its own.
                        Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                        // Pairing happens before routing, so the pair link already exists when
                        // CreateRelativeMonitor runs after the split.
                        if (dev != null && dev.IfCorrelDoubleFork == "1")
                        {
                            GetOutDoubleForkTask(dv[i]);
                        }
                    }
                    // The two-argument overload ignores fork choice and device locks other than
                    // -1.
                    int RouteID = MinRouteID(Convert.ToInt32(dv[i]["FSTARTDEVICE"]), Convert.ToInt32(dv[i]["FENDDEVICE"]));
                    // With the auto-reroute setting off, nothing else happens; the task keeps
                    // FIntoStepOK '0' and is tried again on the next pass, which repeats the route
                    // lookup from scratch.
                    if (RouteID == -1)
                    {
                        //找不到路径
                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                        {
                            // A request that is written sets FIntoStepOK to '-', which takes the
                            // task out of every selection query in this class, since all of them
                            // read only '0' rows or '1' rows.
                            GetUsableDestination(dv[i]);
                        }
                    }
                    else
                    {
                        // The task is marked split only after CreateMonitor commits all its steps.
                        // A failure leaves it at '0' for retry.
                        if (CreateMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[i]["FID"]), RouteID, dv[i], 0) > 0)
                        {
                            // Every task lookup and update in this class matches FID together with
                            // F_ManageTaskKindIndex, so the same FID under a different kind is
                            // never touched.
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dv[i]["FID"] + " and F_ManageTaskKindIndex=" + dv[i]["F_ManageTaskKindIndex"]);
                            // The crane is read again here because the device from the outbound
                            // block is scoped to that block, and inbound tasks never looked it up
                            // at all.
                            Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                            {
                                // The paired task is split right after, so both forks get steps
                                // close together.
                                CreateRelativeMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]),Convert.ToInt32(dv[i]["FID"]));
                            }
                        }
                    }
                }
                dv = null;
                dvCheckIsDoing_Monitor = null;
                dvCheckIsDoing_Dispatch = null;
            }
            catch (Exception ex)
            {
                // The message names this strategy, so the caller can tell which pass failed; any
                // row after the failing one waits for the next pass.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_ManPRI时发生错误:" + ex.Message;
            }
        }

        /// <summary>
        ///进任务优先的任务选择方法
        /// </summary>
        private static void SelectTask_OnlyIn()
        {
            try
            {
                // Ascending FCONTROLTASKTYPE places type 1 before type 2, so inbound rows are
                // tried first. Unlike the management-priority pass, FTASKLEVEL plays no part in
                // this order, and within a type the kind, start time and ID decide.
                string strSQL = "select * from T_Manage_Task where " +
                                " FIntoStepOK='0' order by FCONTROLTASKTYPE asc, F_ManageTaskKindIndex asc,FBEGTIME asc, FID asc ";

                DataView dv = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                for (int i = 0; i < dv.Count; i++)
                {
                    DataView dvCheckIsDoing_Monitor, dvCheckIsDoing_Dispatch;
                    // The gates below are the same four used by the management-priority pass:
                    // start-device lock for inbound, then crane busy, crane locked or reserved,
                    // and a pending split task to the same end for outbound.
                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "1")
                    {
                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTARTDEVICE"] + " and F_LockedState>0";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//该任务起点设备在锁定状态
                        }
                    }

                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "2")
                    {//出库任务时
                        strSQL = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status FROM T_Monitor_Task where F_ManageTASKKINDINDEX="
                            + dv[i]["F_ManageTASKKINDINDEX"] + " and F_DeviceIndex=" + dv[i]["FSTACK"] + " and F_Status>0";
                        dvCheckIsDoing_Monitor = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Monitor.Count > 0)
                        {
                            continue;//该任务出库堆垛机正在作业中
                        }

                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTACK"] + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//出库目的设备在锁定状态或预约状态
                        }

                        strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                    "WHERE (FENDDEVICE=" + dv[i]["FENDDEVICE"] + ") and (FSTACK = " + dv[i]["FSTACK"] + ") " +
                                    "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//该堆垛机做完此任务后，有出库任务不能做
                        }
                        // Pairing runs before the route lookup in this strategy, so a partner can
                        // be linked even when this task then finds no route and stays unsplit.
                        Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                        if (dev != null && dev.IfCorrelDoubleFork == "1")
                        { 
                            GetOutDoubleForkTask(dv[i]);
                        }
                    }
                    // The two-argument overload is used, so the task's FUseAwayFork value does not
                    // affect which route is picked in this strategy.
                    int RouteID = MinRouteID(Convert.ToInt32(dv[i]["FSTARTDEVICE"]), Convert.ToInt32(dv[i]["FENDDEVICE"]));
                    if (RouteID == -1)
                    {
                        //找不到路径
                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                        {
                            GetUsableDestination(dv[i]);
                        }
                    }
                    else
                    {
                        // A zero result means the route had no device rows or the transaction was
                        // rolled back; either way the task stays '0' and is retried.
                        if (CreateMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[i]["FID"]), RouteID, dv[i], 0) > 0)
                        {
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dv[i]["FID"] + " and F_ManageTaskKindIndex=" + dv[i]["F_ManageTaskKindIndex"]);
                            Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                            {
                                CreateRelativeMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[i]["FID"]));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names this strategy; remaining rows of the snapshot are skipped
                // until the next pass.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_OnlyIn时发生错误:" + ex.Message;
            }
        }

        /// <summary>
        /// 进子出输优先
        /// </summary>
        private static void SelectTask_InSubjoinOut()
        {
            try
            {
                // Each stack is handled in turn: inbound first, then outbound depending on whether
                // the stack has an active inbound crane step (command 5).
                string strSQL = "SELECT F_StackIndex FROM T_Base_StackInfo";
                // Every stack in T_Base_StackInfo gets its own inbound-then-outbound cycle, in the
                // order the table returns them, before tasks with no stack are handled at the end.
                DataView dvStackID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                DataView dvCurTask = new DataView();
                DataView dvCheckIsDoing_Monitor = new DataView();
                DataView dvCheckIsDoing_Manage = new DataView();
                DataView dvCheckIsDoing_Dispatch = new DataView();
                DataView dvError = new DataView();
                Model.MDevice dev;
                int RouteID = -1;
                // The views and RouteID are reused across stacks; each is reassigned before it is
                // read in the body below.
                for (int i = 0; i < dvStackID.Count; i++)
                {
                    //查有无该堆垛机的进库任务
                    strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                        "AND (FCONTROLTASKTYPE = 1) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                    // Inbound tasks for this stack face no lock checks; they must have FSTATUS 0,
                    // and only the route lookup decides whether they are split.
                    dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                    for (int t = 0; t < dvCurTask.Count; t++)
                    {
                        // The fork-aware overload keeps only routes whose F_UseAwayFork fits the
                        // task and whose F_Status is 1, and drops routes with a device locked at
                        // -1.
                        RouteID = MinRouteID(Convert.ToInt32(dvCurTask[t]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[t]["FENDDEVICE"]),dvCurTask[t]["FUseAwayFork"]);
                        if (RouteID == -1)
                        {
                            //找不到路径
                            if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                            {
                                GetUsableDestination(dvCurTask[t]);
                            }
                        }
                        else
                        {
                            if (CreateMonitor(Convert.ToInt32(dvCurTask[t]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[t]["FID"]), RouteID, dvCurTask[t], 0) > 0)
                            {
                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvCurTask[t]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[t]["F_ManageTaskKindIndex"]);
                                dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[t]["FSTACK"]));
                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                {
                                    CreateRelativeMonitor(Convert.ToInt32(dvCurTask[t]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[t]["FID"]));
                                }
                            }
                        }
                    }
                    //有进库堆垛机在执行任务时,查进库有无堆垛机可用
                    strSQL = "SELECT T_Monitor_Task.F_MonitorIndex FROM T_Monitor_Task ,T_Manage_Task WHERE  " +
                                " (T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID AND " +
                                " T_Monitor_Task.F_ManageTASKKINDINDEX = T_Manage_Task.F_ManageTaskKindIndex) And " +
                                " (T_Monitor_Task.F_Status = 1 OR T_Monitor_Task.F_Status = 2) AND " +
                                " F_DeviceCommandIndex=5 and (T_Monitor_Task.F_DeviceIndex = " + dvStackID[i]["F_StackIndex"] + ") AND (T_Manage_Task.FCONTROLTASKTYPE = 1)";
                    // Only step statuses 1 and 2 count here; a queued step at status 0 leaves the
                    // stack in the idle-crane branch further down.
                    dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                    if (dvCurTask.Count > 0)
                    {
                        //有进库堆垛机在执行任务时,查该堆垛机有无出库任务
                        strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        // FIntoStepOK '1' with FStatus 0 marks a task that is split but not
                        // started; whether any exist for this stack picks the sub-branch.
                        dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        // With an inbound crane step running and no split outbound waiting, only
                        // the highest outbound task is split.
                        if (dvCurTask.Count <= 0)
                        {
                            //无已拆分的出库任务时，查未拆分的出库任务，并执行
                            strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCurTask.Count > 0)
                            {
                                // Here the route is found before pairing, so a task with no route
                                // is never paired on this path, unlike the plain single-list
                                // strategies.
                                RouteID = MinRouteID(Convert.ToInt32(dvCurTask[0]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[0]["FENDDEVICE"]), dvCurTask[0]["FUseAwayFork"]);
                                if (RouteID == -1)
                                {
                                    //找不到路径
                                    if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                    {
                                        GetUsableDestination(dvCurTask[0]);
                                    }
                                }
                                else
                                {
                                    dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[0]["FSTACK"]));
                                    if (dev != null && dev.IfCorrelDoubleFork == "1")
                                    {
                                        GetOutDoubleForkTask(dvCurTask[0]);
                                    }
                                    // No crane-busy or lock gate is checked on this path; the
                                    // running inbound crane step is what lets this outbound task
                                    // in.
                                    if (CreateMonitor(Convert.ToInt32(dvCurTask[0]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[0]["FID"]), RouteID, dvCurTask[0], 0) > 0)
                                    {
                                        // The added outbound task and its steps get level 9,
                                        // except that level 100 is kept.
                                        int taskLevel = Convert.ToInt32(dvCurTask[0]["FTASKLEVEL"]) == 100 ? 100 : 9;//子任务优先
                                        // Level 9 moves the task up in later FTASKLEVEL-descending
                                        // reads. Example: level 3 becomes 9, level 100 stays 100,
                                        // and a level above 9 other than 100 drops to 9.
                                        dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1',FTASKLEVEL=" + taskLevel + " where  FID=" + dvCurTask[0]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[0]["F_ManageTaskKindIndex"]);
                                        dbo.ExceSQL("update dbo.T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvCurTask[0]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvCurTask[0]["FID"] + "");
                                        if (dev != null && dev.IfCorrelDoubleFork == "1")
                                        {
                                            CreateRelativeMonitor(Convert.ToInt32(dvCurTask[0]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[0]["FID"]));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {//有已拆分的出库任务时
                            strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCurTask.Count > 0)
                            {//有未拆分的出库任务时，查未拆分的出库任务是否可以执行
                                // Every task in this list may be split in one pass. Each split
                                // marks its task '1', so a later task in the same loop with the
                                // same end device fails the check just below.
                                for (int j = 0; j < dvCurTask.Count; j++)
                                {
                                    strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                              "WHERE (FENDDEVICE=" + dvCurTask[j]["FENDDEVICE"] + ") and (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                                              "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc";
                                    // The check ignores level and start time; any split, unstarted
                                    // outbound task with the same end device and stack holds this
                                    // one back.
                                    dvCheckIsDoing_Manage = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                    if (dvCheckIsDoing_Manage.Count <= 0)
                                    {//无已拆分且与该任务终点重复的任务时执行该任务
                                        RouteID = MinRouteID(Convert.ToInt32(dvCurTask[j]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[j]["FENDDEVICE"]), dvCurTask[j]["FUseAwayFork"]);
                                        if (RouteID == -1)
                                        {
                                            //找不到路径
                                            if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                            {
                                                GetUsableDestination(dvCurTask[j]);
                                            }
                                        }
                                        else
                                        {
                                            dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[j]["FSTACK"]));
                                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                                            {
                                                GetOutDoubleForkTask(dvCurTask[j]);
                                            }
                                            if (CreateMonitor(Convert.ToInt32(dvCurTask[j]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[j]["FID"]), RouteID, dvCurTask[j], 0) > 0)
                                            {
                                                int taskLevel = Convert.ToInt32(dvCurTask[j]["FTASKLEVEL"]) == 100 ? 100 : 9;//子任务优先
                                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1',FTASKLEVEL=" + taskLevel + " where  FID=" + dvCurTask[j]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[j]["F_ManageTaskKindIndex"]);
                                                dbo.ExceSQL("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvCurTask[j]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvCurTask[j]["FID"] + "");
                                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                                {
                                                    CreateRelativeMonitor(Convert.ToInt32(dvCurTask[j]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[j]["FID"]));
                                                }
                                            }
                                        }//if
                                    }//if
                                }//for
                            }
                            else
                            {//没有未拆分的出库任务则，检查报错的出库管理任务
                                // When nothing outbound is left to split, waiting split outbound
                                // tasks are raised to level 9, except level 100.
                                dvError = dbo.ExceSQL("select * from T_Manage_Task  WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0)").Tables[0].DefaultView;
                                // This branch writes no steps. It only raises the level of split
                                // tasks still waiting on this crane so they sort higher in later
                                // level-ordered reads.
                                for (int j = 0; j < dvError.Count; j++)
                                {
                                    // The FTASKLEVEL<>100 filter leaves level 100 untouched, the
                                    // same rule used when a task is split in the branches above.
                                    dbo.ExceSQL("update T_Manage_Task set FTASKLEVEL=9 WHERE (FTASKLEVEL<>100) and  F_ManageTASKKINDINDEX=" + dvError[j]["F_ManageTaskKindIndex"] + " and FID=" + dvError[j]["FID"] + "");
                                    dbo.ExceSQL("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvError[j]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvError[j]["FID"] + "");
                                }
                            }
                        }
                    }
                    else
                    {
                        //进库堆垛机无任务执行时或出进库的优先级高时,查该堆垛机的出库任务
                        strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FIntoStepOK = '0')  order by FTASKLEVEL desc, FCONTROLTASKTYPE asc,FBEGTIME asc";
                        // Both task types come back from this query. Inbound rows skip the checks
                        // below and go straight to routing, while outbound rows face three gates
                        // and optional pairing.
                        dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        for (int k = 0; k < dvCurTask.Count; k++)
                        {
                            if (dvCurTask[k]["FCONTROLTASKTYPE"].ToString() == "2")
                            {//出库任务时
                                strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                    "WHERE (FENDDEVICE=" + dvCurTask[k]["FENDDEVICE"] + ") and (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                                    "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc";
                                dvCheckIsDoing_Manage = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvCheckIsDoing_Manage.Count > 0)
                                {
                                    continue;//该堆垛机做完此任务后，有出库任务不能做
                                }

                                // This check looks for any active step on the crane, not only this
                                // task kind.
                                strSQL = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status FROM T_Monitor_Task where F_DeviceIndex=" + dvStackID[i]["F_StackIndex"] + " and F_Status>0 ";
                                dvCheckIsDoing_Monitor = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvCheckIsDoing_Monitor.Count > 0)
                                {
                                    continue;//该任务出库堆垛机正在作业中
                                }

                                strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dvStackID[i]["F_StackIndex"] + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                                dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvCheckIsDoing_Dispatch.Count > 0)
                                {
                                    continue;//出库目的设备在锁定状态或预约状态
                                }

                                dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[k]["FSTACK"]));
                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                {
                                    GetOutDoubleForkTask(dvCurTask[k]);
                                }
                            }
                            RouteID = MinRouteID(Convert.ToInt32(dvCurTask[k]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[k]["FENDDEVICE"]), dvCurTask[k]["FUseAwayFork"]);
                            if (RouteID == -1)
                            {
                                //找不到路径
                                if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                {
                                    GetUsableDestination(dvCurTask[k]);
                                }
                            }
                            else
                            {
                                if (CreateMonitor(Convert.ToInt32(dvCurTask[k]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[k]["FID"]), RouteID, dvCurTask[k], 0) > 0)
                                {
                                    dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvCurTask[k]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[k]["F_ManageTaskKindIndex"]);
                                    dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[k]["FSTACK"]));
                                    if (dev != null && dev.IfCorrelDoubleFork == "1")
                                    {
                                        CreateRelativeMonitor(Convert.ToInt32(dvCurTask[k]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[k]["FID"]));
                                    }
                                }
                            }
                        }//for
                    }
                }//for

                //查有无堆垛机ID为0的任务,如果有就执行
                strSQL = "SELECT * FROM T_Manage_Task WHERE ((FSTACK <= 0)) AND (FIntoStepOK = '0')  order by FTASKLEVEL desc, FCONTROLTASKTYPE asc,FBEGTIME asc";
                // Tasks with FSTACK 0 or below are never matched by the per-stack loop, so they
                // get this single pass, ordered by level, type and start time, with no lock or
                // busy gates.
                dvStackID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                for (int i = 0; i < dvStackID.Count; i++)
                {
                    RouteID = MinRouteID(Convert.ToInt32(dvStackID[i]["FSTARTDEVICE"]), Convert.ToInt32(dvStackID[i]["FENDDEVICE"]), dvStackID[i]["FUseAwayFork"]);

                    if (RouteID == -1)
                    {
                        //找不到路径
                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                        {
                            GetUsableDestination(dvStackID[i]);
                        }
                    }
                    else
                    {
                        if (CreateMonitor(Convert.ToInt32(dvStackID[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvStackID[i]["FID"]), RouteID, dvStackID[i], 0) > 0)
                        {
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvStackID[i]["FID"] + " and F_ManageTaskKindIndex=" + dvStackID[i]["F_ManageTaskKindIndex"]);
                            // The null check covers a stack value with no device record, in which
                            // case no pair step runs for the task.
                            dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvStackID[i]["FSTACK"]));
                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                            {
                                CreateRelativeMonitor(Convert.ToInt32(dvStackID[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvStackID[i]["FID"]));
                            }
                        }
                    }
                }

                dvStackID = null;
                dvCurTask = null;
                dvCheckIsDoing_Monitor = null;
                dvCheckIsDoing_Manage = null;
                dvCheckIsDoing_Dispatch = null;
                dvError = null;
            }
            catch (Exception ex)
            {
                // The message names this strategy; any stack or task not yet reached waits for the
                // next pass.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_InSubjoinOut时发生错误:" + ex.Message;
            }
        }

        /// <summary>
        ///出任务优先的任务选择方法
        /// </summary>
        private static void SelectTask_OnlyOut()
        {
            try
            {
                // Descending FCONTROLTASKTYPE tries type 2 before type 1, so outbound rows come
                // first; FTASKLEVEL is not part of the order here either.
                string strSQL = "select * from T_Manage_Task where " +
                                " FIntoStepOK='0' order by FCONTROLTASKTYPE desc, F_ManageTaskKindIndex asc,FBEGTIME asc, FID asc ";
                DataView dv = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                for (int i = 0; i < dv.Count; i++)
                {
                    DataView dvCheckIsDoing_Monitor, dvCheckIsDoing_Dispatch;
                    // The gates match the other single-list strategies exactly; only the order in
                    // which tasks are read differs.
                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "1")
                    {
                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTARTDEVICE"] + " and F_LockedState>0";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//该任务起点设备在锁定状态
                        }
                    }

                    if (dv[i]["FCONTROLTASKTYPE"].ToString() == "2")
                    {//出库任务时
                        strSQL = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status FROM T_Monitor_Task where F_ManageTASKKINDINDEX="
                            + dv[i]["F_ManageTASKKINDINDEX"] + " and F_DeviceIndex=" + dv[i]["FSTACK"] + " and F_Status>0 ";
                        dvCheckIsDoing_Monitor = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Monitor.Count > 0)
                        {
                            continue;//该任务出库堆垛机正在作业中
                        }

                        strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dv[i]["FSTACK"] + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvCheckIsDoing_Dispatch.Count > 0)
                        {
                            continue;//出库目的设备在锁定状态或预约状态
                        }

                        strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                    "WHERE (FENDDEVICE=" + dv[i]["FENDDEVICE"] + ") and (FSTACK = " + dv[i]["FSTACK"] + ") " +
                                    "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if(dvCheckIsDoing_Dispatch.Count>0)
                        {
                            continue;//该堆垛机做完此任务后，有出库任务不能做
                        }

                        Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                        if (dev != null && dev.IfCorrelDoubleFork == "1")
                        {
                            GetOutDoubleForkTask(dv[i]);
                        }
                    }
                    // The two-argument overload ignores FUseAwayFork, as in the other single-list
                    // strategies.
                    int RouteID = MinRouteID(Convert.ToInt32(dv[i]["FSTARTDEVICE"]), Convert.ToInt32(dv[i]["FENDDEVICE"]));
                    if (RouteID == -1)
                    {
                        //找不到路径
                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                        {
                            GetUsableDestination(dv[i]);
                        }
                    }
                    else
                    {
                        if (CreateMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[i]["FID"]), RouteID, dv[i], 0) > 0)
                        {
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dv[i]["FID"] + " and F_ManageTaskKindIndex=" + dv[i]["F_ManageTaskKindIndex"]);
                            Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[i]["FSTACK"]));
                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                            {
                                CreateRelativeMonitor(Convert.ToInt32(dv[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[i]["FID"]));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names this strategy; remaining rows are tried again on the next
                // pass.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_OnlyOut时发生错误:" + ex.Message;
            }
        }

        /// <summary>
        /// 出子进优先
        /// </summary>
        private static void SelectTask_OutSubjoinIn()
        {
            try
            {
                // Each stack still splits its inbound tasks first; the outbound handling that
                // follows mirrors SelectTask_InSubjoinOut, with differences in the level updates
                // and in the idle-crane list.
                string strSQL = "SELECT F_StackIndex FROM T_Base_StackInfo";
                DataView dvStackID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                int RouteID = -1;
                for (int i = 0; i < dvStackID.Count; i++)
                {
                    //查有无该堆垛机的进库任务
                    strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                        "AND (FCONTROLTASKTYPE = 1) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                    DataView dvCurInTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                    for (int t = 0; t < dvCurInTask.Count; t++)
                    {
                        RouteID = MinRouteID(Convert.ToInt32(dvCurInTask[t]["FSTARTDEVICE"]), Convert.ToInt32(dvCurInTask[t]["FENDDEVICE"]), dvCurInTask[t]["FUseAwayFork"]);
                        if (RouteID == -1)
                        {
                            //找不到路径
                            if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                            {
                                GetUsableDestination(dvCurInTask[t]);
                            }
                        }
                        else
                        {
                            if (CreateMonitor(Convert.ToInt32(dvCurInTask[t]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurInTask[t]["FID"]), RouteID, dvCurInTask[t], 0) > 0)
                            {
                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvCurInTask[t]["FID"] + " and F_ManageTaskKindIndex=" + dvCurInTask[t]["F_ManageTaskKindIndex"]);
                                Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurInTask[t]["FSTACK"]));
                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                {
                                    CreateRelativeMonitor(Convert.ToInt32(dvCurInTask[t]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurInTask[t]["FID"]));
                                }
                            }
                        }
                    }

                    //有进库堆垛机在执行任务时,查进库有无堆垛机可用
                    strSQL = "SELECT T_Monitor_Task.F_MonitorIndex FROM T_Monitor_Task ,T_Manage_Task WHERE  " +
                                " (T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID AND " +
                                " T_Monitor_Task.F_ManageTASKKINDINDEX = T_Manage_Task.F_ManageTaskKindIndex) And " +
                                " (T_Monitor_Task.F_Status = 1 OR T_Monitor_Task.F_Status = 2) AND" +
                                " F_DeviceCommandIndex=5 and (T_Monitor_Task.F_DeviceIndex = " + dvStackID[i]["F_StackIndex"] + ") AND (T_Manage_Task.FCONTROLTASKTYPE = 1)";
                    // A running inbound crane step, status 1 or 2 with command 5, switches this
                    // stack into the added-outbound branch.
                    DataView dvIsDoing = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                    if (dvIsDoing.Count > 0)
                    {
                        //有进库堆垛机在执行任务时,查该堆垛机有无拆分出库任务
                        strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                        dvIsDoing = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvIsDoing.Count <= 0)
                        {
                            //无已拆分的出库任务时，查未拆分的出库任务，并执行
                            strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            dvIsDoing = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvIsDoing.Count > 0)
                            {
                                //找不到路径
                                RouteID = MinRouteID(Convert.ToInt32(dvIsDoing[0]["FSTARTDEVICE"]), Convert.ToInt32(dvIsDoing[0]["FENDDEVICE"]), dvIsDoing[0]["FUseAwayFork"]);
                                if (RouteID == -1)
                                {
                                    if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                    {
                                        GetUsableDestination(dvIsDoing[0]);
                                    }
                                }
                                else
                                {
                                    Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvIsDoing[0]["FSTACK"]));
                                    if (dev != null && dev.IfCorrelDoubleFork == "1")
                                    {
                                        GetOutDoubleForkTask(dvIsDoing[0]);
                                    }
                                    if (CreateMonitor(Convert.ToInt32(dvIsDoing[0]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvIsDoing[0]["FID"]), RouteID, dvIsDoing[0], 0) > 0)
                                    {
                                        // This path sets only FIntoStepOK on the management row;
                                        // the task keeps its level while its steps are raised to 9
                                        // just below.
                                        dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvIsDoing[0]["FID"] + " and F_ManageTaskKindIndex=" + dvIsDoing[0]["F_ManageTaskKindIndex"]);
                                        dbo.ExceSQL("update dbo.T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvIsDoing[0]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvIsDoing[0]["FID"] + "");
                                        dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvIsDoing[0]["FSTACK"]));
                                        if (dev != null && dev.IfCorrelDoubleFork == "1")
                                        {
                                            CreateRelativeMonitor(Convert.ToInt32(dvIsDoing[0]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvIsDoing[0]["FID"]));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {//有已拆分的出库任务时
                            strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                            DataView dvCurTask = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCurTask.Count > 0)
                            {
                                //有未拆分的出库任务时，查未拆分的出库任务是否可以执行
                                for (int j = 0; j < dvCurTask.Count; j++)
                                {
                                    strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                              "WHERE (FENDDEVICE=" + dvCurTask[j]["FENDDEVICE"] + ") and (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                                              "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc,FBEGTIME asc";
                                    DataView dvCheckIsDoing_Manage = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                    if (dvCheckIsDoing_Manage.Count <= 0)
                                    {
                                        //无已拆分且与该任务终点重复的任务时执行该任务
                                        RouteID = MinRouteID(Convert.ToInt32(dvCurTask[j]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[j]["FENDDEVICE"]), dvCurTask[j]["FUseAwayFork"]);
                                        if (RouteID == -1)
                                        {
                                            //找不到路径
                                            if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                            {
                                                GetUsableDestination(dvCurTask[j]);
                                            }
                                        }
                                        else
                                        {
                                            Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvCurTask[j]["FSTACK"]));
                                            if (dev != null && dev.IfCorrelDoubleFork == "1")
                                            {
                                                GetOutDoubleForkTask(dvCurTask[j]);
                                            }
                                            if (CreateMonitor(Convert.ToInt32(dvCurTask[j]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[j]["FID"]), RouteID, dvCurTask[j], 0) > 0)
                                            {
                                                int taskLevel = Convert.ToInt32(dvCurTask[j]["FTASKLEVEL"]) == 100 ? 100 : 9;//子任务优先
                                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1',FTASKLEVEL=" + taskLevel + " where  FID=" + dvCurTask[j]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[j]["F_ManageTaskKindIndex"]);
                                                dbo.ExceSQL("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvCurTask[j]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvCurTask[j]["FID"] + "");
                                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                                {
                                                    CreateRelativeMonitor(Convert.ToInt32(dvCurTask[j]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvCurTask[j]["FID"]));
                                                }
                                            }
                                        }//if
                                    }//if
                                }//for
                            }
                            else
                            {//没有未拆分的出库任务则，检查报错的出库管理任务
                                // The same priority raise as the inbound-first variant when
                                // nothing outbound is left to split for this stack.
                                DataView dvErrorTask = dbo.ExceSQL("select * from T_Manage_Task  WHERE (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0)").Tables[0].DefaultView;
                                for (int j = 0; j < dvErrorTask.Count; j++)
                                {
                                    dbo.ExceSQL("update T_Manage_Task set FTASKLEVEL=9 WHERE (FTASKLEVEL<>100) and  F_ManageTASKKINDINDEX=" + dvErrorTask[j]["F_ManageTaskKindIndex"] + " and FID=" + dvErrorTask[j]["FID"] + "");
                                    dbo.ExceSQL("update T_Monitor_Task set F_MonitorTaskLevel=9 where F_MonitorTaskLevel<>100 and F_ManageTASKKINDINDEX=" + dvErrorTask[j]["F_ManageTaskKindIndex"] + " and F_ManageTaskIndex=" + dvErrorTask[j]["FID"] + "");
                                }
                            }
                        }
                    }
                    else
                    {
                        //进库堆垛机无任务执行时,查该堆垛机未拆分的出库任务
                        strSQL = "SELECT * FROM T_Manage_Task WHERE (FSTATUS = 0) AND (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '0') order by FTASKLEVEL desc,FBEGTIME asc";
                        // Only outbound rows with FSTATUS 0 are listed here, unlike the mixed
                        // inbound and outbound list read by SelectTask_InSubjoinOut.
                        dvIsDoing = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        for (int k = 0; k < dvIsDoing.Count; k++)
                        {
                            strSQL = "SELECT FID, F_ManageTaskKindIndex, FCONTROLTASKTYPE FROM T_Manage_Task " +
                                "WHERE (FENDDEVICE=" + dvIsDoing[k]["FENDDEVICE"] + ") and (FSTACK = " + dvStackID[i]["F_StackIndex"] + ") " +
                                "AND (FCONTROLTASKTYPE = 2) AND (FIntoStepOK = '1') AND (FStatus = 0) order by FTASKLEVEL desc";
                            DataView dvCheckIsDoing_Manage = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCheckIsDoing_Manage.Count > 0)
                            {
                                continue;//该堆垛机做完此任务后，有出库任务不能做
                            }

                            strSQL = "SELECT F_ManageTASKKINDINDEX, F_DeviceIndex, F_Status FROM T_Monitor_Task where F_DeviceIndex=" + dvStackID[i]["F_StackIndex"] + " and F_Status>0 ";
                            // Any active step on the crane, from any task, holds back every
                            // outbound row in this list for the rest of the pass.
                            DataView dvCheckIsDoing_Monitor = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCheckIsDoing_Monitor.Count > 0)
                            {
                                continue;//该任务出库堆垛机正在作业中
                            }

                            strSQL = "SELECT F_DeviceIndex, F_LockedState FROM T_Base_Device where F_DeviceIndex=" + dvStackID[i]["F_StackIndex"] + " and (F_LockedState>0 or F_ManTaskReserve>0)";
                            DataView dvCheckIsDoing_Dispatch = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvCheckIsDoing_Dispatch.Count > 0)
                            {
                                continue;//出库目的设备在锁定状态或预约状态
                            }
                            RouteID = MinRouteID(Convert.ToInt32(dvIsDoing[k]["FSTARTDEVICE"]), Convert.ToInt32(dvIsDoing[k]["FENDDEVICE"]), dvIsDoing[k]["FUseAwayFork"]);
                            if (RouteID == -1)
                            {
                                //找不到路径
                                if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                                {
                                    GetUsableDestination(dvIsDoing[k]);
                                }
                            }
                            else
                            {
                                // The device record read here also serves the pair step after the
                                // split, so the crane is looked up only once on this path.
                                Model.MDevice dev = Model.CGetInfo.GetDeviceInfo(Convert.ToInt32(dvIsDoing[k]["FSTACK"]));
                                if (dev != null && dev.IfCorrelDoubleFork == "1")
                                {
                                    GetOutDoubleForkTask(dvIsDoing[k]);
                                }
                                if (CreateMonitor(Convert.ToInt32(dvIsDoing[k]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvIsDoing[k]["FID"]), RouteID, dvIsDoing[k], 0) > 0)
                                {
                                    dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvIsDoing[k]["FID"] + " and F_ManageTaskKindIndex=" + dvIsDoing[k]["F_ManageTaskKindIndex"]);
                                    if (dev != null && dev.IfCorrelDoubleFork == "1")
                                    {
                                        CreateRelativeMonitor(Convert.ToInt32(dvIsDoing[k]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvIsDoing[k]["FID"]));
                                    }
                                }
                            }
                        }//for
                    }
                }//for

                //查有无堆垛机ID为0的任务,如果有就执行
                strSQL = "SELECT * FROM T_Manage_Task WHERE ((FSTACK <= 0)) AND (FIntoStepOK = '0')  order by FTASKLEVEL desc, FCONTROLTASKTYPE asc,FBEGTIME asc";
                // The same pass for tasks with no stack as in SelectTask_InSubjoinOut, with no
                // lock or busy gates.
                dvStackID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                for (int i = 0; i < dvStackID.Count; i++)
                {
                    RouteID = MinRouteID(Convert.ToInt32(dvStackID[i]["FSTARTDEVICE"]), Convert.ToInt32(dvStackID[i]["FENDDEVICE"]), dvStackID[i]["FUseAwayFork"]);

                    if (RouteID == -1)
                    {
                        //找不到路径
                        if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1")
                        {
                            GetUsableDestination(dvStackID[i]);
                        }
                    }
                    else
                    {
                        if (CreateMonitor(Convert.ToInt32(dvStackID[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvStackID[i]["FID"]), RouteID, dvStackID[i], 0) > 0)
                        {
                            dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvStackID[i]["FID"] + " and F_ManageTaskKindIndex=" + dvStackID[i]["F_ManageTaskKindIndex"]);
                            // Here the pair step runs without the double-fork device check.
                            CreateRelativeMonitor(Convert.ToInt32(dvStackID[i]["F_ManageTaskKindIndex"]), Convert.ToInt32(dvStackID[i]["FID"]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names this strategy; remaining stacks wait for the next pass.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.SelectTask_OutSubjoinIn时发生错误:" + ex.Message;
            }
        }

        #region 拆分
        /// <summary>
        /// 找出任务的最小线路
        /// </summary>
        /// <param name="startdevice">任务起始位置</param>
        /// <param name="enddevice">任务终点位置</param>
        /// <returns></returns>
        public static int MinRouteID(int startdevice, int enddevice)
        {
            string strSQL;
            DataView RouteInfo;

            try
            {
                //查通路中的无障碍路线
                strSQL = "SELECT distinct(T_Base_Route_Device.F_RouteIDSub) FROM T_Base_Device,T_Base_Route_Device,T_Base_Route " +
                            " where T_Base_Route_Device.F_RouteID = T_Base_Route.F_RouteID and " +
                            " T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  " +
                            " F_StartDevice=" + startdevice + " and F_EndDevice=" + enddevice + " and F_Status=1";

                // The join yields one row per route device; distinct leaves one row per sub-route,
                // so a route appears only if it has at least one device row.
                RouteInfo = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                // Holds at most two entries: index 0 is the best sub-route ID so far and index 1
                // is its score.
                List<double> RouteInfoList = new List<double>();//符合条件地路线的ID
                if (RouteInfo.Count == 0)
                {
                    // No candidate route returns at once, without any of the per-route scoring
                    // queries.
                    return -1;
                }
                else
                {
                    //找出符合条件的线路

                    for (int i = 0; i < RouteInfo.Count; i++)
                    {
                        //设备有锁定返回
                        DataView dvGetID = dbo.ExceSQL("SELECT F_RouteIDSub, F_LockedState FROM T_Base_Device,T_Base_Route_Device " +
                            "WHERE  T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex  " +
                            "and (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ") AND  (T_Base_Device.F_LockedState = - 1)").Tables[0].DefaultView;
                        // A route is skipped if any of its devices has F_LockedState = -1. Other
                        // lock values do not exclude a route here.
                        if (dvGetID.Count <= 0)
                        {
                            //符合条件地路线的ID
                            //ID+(路线步骤数+监视器中重复任务个数+监视器中任务数)*0.3
                            List<double> addNewRoadList = new List<double>();

                            // The layout of addNewRoadList is: index 0 the route ID, 1 the step
                            // term, 2 the distinct management tasks, 3 the monitor steps on its
                            // devices.
                            addNewRoadList.Add(Convert.ToDouble(RouteInfo[i]["F_RouteIDSub"]));

                            // The step count is only used as an existence check: a route with no
                            // device rows is never scored. The count itself is not added to the
                            // score.
                            DataView dvGetID1 = dbo.ExceSQL("select count(F_DeviceIndex) as steps from T_Base_Route_Device " +
                                "where F_RouteIDSub=" + RouteInfo[i]["F_RouteIDSub"] + "").Tables[0].DefaultView;
                            if (dvGetID1.Count > 0)
                            {
                                //获取步骤数目
                                addNewRoadList.Add(0);

                                //获取与监视任务中不重复的任务的数目
                                strSQL = "SELECT COUNT(DISTINCT F_ManageTaskIndex) AS ManCount FROM T_Monitor_Task GROUP BY F_RouteID " +
                                "HAVING (F_RouteID = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                // GROUP BY with HAVING on one route ID returns no row when no step
                                // uses this route, which the else branch scores as 0.
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    // A non-numeric value is scored as 0 rather than raising an
                                    // error, so the route still takes part in the comparison.
                                    if (Information.IsNumeric(dvGetID[0]["ManCount"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["ManCount"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //获取监视任务中的任务的数目
                                strSQL = "SELECT COUNT(T_Monitor_Task.F_MonitorIndex) AS mtask FROM T_Monitor_Task ,T_Base_Route_Device where " +
                                    " (T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex) and " +
                                    " (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                // This counts steps on any device of the route, whatever task or
                                // route they belong to, so a busy shared device raises the score
                                // of every route passing through it.
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    if (Information.IsNumeric(dvGetID[0]["mtask"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["mtask"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //比试
                                if (RouteInfoList.Count == 0)
                                {
                                    // The first scored route seeds the best pair; every later
                                    // route can only replace it, never add a second entry.
                                    RouteInfoList.Add(addNewRoadList[0]);
                                    // Route score is 0.3 × (step term + distinct management tasks
                                    // on the route + monitor steps on its devices). The step term
                                    // is always 0 here because the list receives a literal 0, so
                                    // only load counts. Example: 2 tasks and 5 steps give 0.6 +
                                    // 1.5 = 2.1.
                                    RouteInfoList.Add(addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3);
                                }
                                else
                                {
                                    // The comparison is strict, so on a tied score the route found
                                    // first keeps its place. The order of the first query
                                    // therefore decides ties.
                                    if (RouteInfoList[1] > addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3)
                                    {
                                        // ID and score are replaced together so index 1 always
                                        // stays the score of the route at index 0.
                                        RouteInfoList[0] = addNewRoadList[0];
                                        RouteInfoList[1] = addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3;
                                    }
                                }
                            }
                        }//if
                    }//for
                    if (RouteInfoList.Count > 0)
                    {
                        // The route ID is kept as a double inside the list, so it converts back to
                        // int exactly for any normal ID.
                        return Convert.ToInt32(RouteInfoList[0]);
                    }
                    else
                    {
                        //没找到返回-1
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any database failure is reported as -1, the same as "no route". Callers cannot
                // tell the two apart and may ask management for a new destination.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.MinRouteID时发生错误:" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 找出任务的最小线路（双堆垛机）
        /// </summary>
        /// <param name="startdevice">任务起始位置</param>
        /// <param name="enddevice">任务终点位置</param>
        /// <param name="nowdevice">当前堆垛机位置</param>
        /// <returns></returns>
        public static int MinRouteID(int startdevice, int enddevice, int nowdevice)
        {
            // Scores routes the same way as the two-argument overload, but the candidate query
            // also requires nowdevice to be one of the route's devices, so only sub-routes passing
            // through it take part.
            string strSQL;
            DataView RouteInfo;

            try
            {
                //查通路中的无障碍路线
                strSQL = "SELECT distinct(T_Base_Route_Device.F_RouteIDSub) FROM T_Base_Device,T_Base_Route_Device,T_Base_Route " +
                            " where T_Base_Route_Device.F_RouteID = T_Base_Route.F_RouteID and " +
                            " T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  " +
                            " F_StartDevice=" + startdevice + " and F_EndDevice=" + enddevice + " and F_Status=1 and T_Base_Device.F_DeviceIndex =" + nowdevice + "";

                RouteInfo = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                List<double> RouteInfoList = new List<double>();//符合条件地路线的ID
                if (RouteInfo.Count == 0)  //一个可以通过的路径都没找到
                {
                    return -1;
                }
                else
                {
                    //找出符合条件的线路

                    for (int i = 0; i < RouteInfo.Count; i++)
                    {
                        //设备有锁定返回
                        DataView dvGetID = dbo.ExceSQL("SELECT F_RouteIDSub, F_LockedState FROM T_Base_Device,T_Base_Route_Device " +
                            "WHERE  T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex  " +
                            "and (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ") AND  (T_Base_Device.F_LockedState = - 1)").Tables[0].DefaultView;
                        // A device with F_LockedState -1 anywhere on the route drops it from
                        // scoring, as in the two-argument overload.
                        if (dvGetID.Count <= 0)
                        {
                            //符合条件地路线的ID
                            //ID+(路线步骤数+监视器中重复任务个数+监视器中任务数)*0.3
                            List<double> addNewRoadList = new List<double>();

                            addNewRoadList.Add(Convert.ToDouble(RouteInfo[i]["F_RouteIDSub"]));

                            DataView dvGetID1 = dbo.ExceSQL("select count(F_DeviceIndex) as steps from T_Base_Route_Device " +
                                "where F_RouteIDSub=" + RouteInfo[i]["F_RouteIDSub"] + "").Tables[0].DefaultView;
                            if (dvGetID1.Count > 0)
                            {
                                //获取步骤数目
                                addNewRoadList.Add(0);

                                //获取与监视任务中不重复的任务的数目
                                strSQL = "SELECT COUNT(DISTINCT F_ManageTaskIndex) AS ManCount FROM T_Monitor_Task GROUP BY F_RouteID " +
                                "HAVING (F_RouteID = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                // Missing or non-numeric counts become 0, so a route with no steps
                                // on it scores 0 and wins unless an earlier route also scored 0.
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    if (Information.IsNumeric(dvGetID[0]["ManCount"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["ManCount"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //获取监视任务中的任务的数目
                                strSQL = "SELECT COUNT(T_Monitor_Task.F_MonitorIndex) AS mtask FROM T_Monitor_Task ,T_Base_Route_Device where " +
                                    " (T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex) and " +
                                    " (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    if (Information.IsNumeric(dvGetID[0]["mtask"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["mtask"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //比试
                                if (RouteInfoList.Count == 0)
                                {
                                    RouteInfoList.Add(addNewRoadList[0]);
                                    // Example: 1 distinct task and 3 steps give 0.3 + 0.9 = 1.2; a
                                    // later route scoring 0.9 replaces it, one scoring 1.2 does
                                    // not.
                                    RouteInfoList.Add(addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3);
                                }
                                else
                                {
                                    if (RouteInfoList[1] > addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3)
                                    {
                                        RouteInfoList[0] = addNewRoadList[0];
                                        RouteInfoList[1] = addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3;
                                    }
                                }
                            }
                        }//if
                    }//for
                    if (RouteInfoList.Count > 0)
                    {
                        return Convert.ToInt32(RouteInfoList[0]);
                    }
                    else
                    {
                        //没找到返回-1
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.MinRouteID时发生错误:" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 找出任务的最小线路（包含Open的路线）
        /// </summary>
        /// <param name="startdevice">任务起始位置</param>
        /// <param name="enddevice">任务终点位置</param>
        /// <param name="AllStatus">装路线状态，Ture表示包含Open的路线</param>
        /// <returns></returns>
        public static int MinRouteID(int startdevice, int enddevice, bool AllStatus, object useAwayfork)
        {
            // "-" means either fork is acceptable: any route not marked 'n' qualifies. Any other
            // value matches routes for that fork or routes marked '-'. Single quotes are doubled
            // so the value stays inside the SQL literal.
            string fAway=string.Empty;
            if (useAwayfork.ToString() == "-")
            {
                fAway = "F_UseAwayFork<>'n'";
            }
            else
            {
                // Quotes are doubled so the fork value cannot end the literal.
                fAway = "(F_UseAwayFork='" + useAwayfork.ToString().Replace("'", "''") + "' or F_UseAwayFork='-' )";
            }
            string strSQL;
            DataView RouteInfo;

            try
            {
                //查通路中的无障碍路线
                strSQL = "SELECT distinct(T_Base_Route_Device.F_RouteIDSub) FROM T_Base_Device,T_Base_Route_Device,T_Base_Route " +
                            " where T_Base_Route_Device.F_RouteID = T_Base_Route.F_RouteID and " +
                            " T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  " +
                            " F_StartDevice=" + startdevice + " and F_EndDevice=" + enddevice + " and "+fAway+" ";

                // This overload applies no F_Status filter and no locked-device exclusion, so
                // every route matching start, end and fork is scored.
                RouteInfo = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                //找出符合条件的线路
                List<double> RouteInfoList = new List<double>();//符合条件地路线的ID
                if (RouteInfo.Count == 0)
                {
                    return -1;
                }
                else
                {
                    for (int i = 0; i < RouteInfo.Count; i++)
                    {
                        //符合条件地路线的ID
                        //ID+(路线步骤数+监视器中重复任务个数+监视器中任务数)*0.3
                        List<double> addNewRoadList = new List<double>();

                        addNewRoadList.Add(Convert.ToDouble(RouteInfo[i]["F_RouteIDSub"]));

                        DataView dvGetID1 = dbo.ExceSQL("select count(F_DeviceIndex) as steps from T_Base_Route_Device " +
                            "where F_RouteIDSub=" + RouteInfo[i]["F_RouteIDSub"] + "").Tables[0].DefaultView;
                        if (dvGetID1.Count > 0)
                        {
                            //获取步骤数目
                            addNewRoadList.Add(0);

                            //获取与监视任务中不重复的任务的数目
                            strSQL = "SELECT COUNT(DISTINCT F_ManageTaskIndex) AS ManCount FROM T_Monitor_Task GROUP BY F_RouteID " +
                            "HAVING (F_RouteID = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                            DataView dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvGetID.Count > 0)
                            {
                                if (Information.IsNumeric(dvGetID[0]["ManCount"]))
                                {
                                    addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["ManCount"]));
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }
                            }
                            else
                            {
                                addNewRoadList.Add(0);
                            }

                            //获取监视任务中的任务的数目
                            strSQL = "SELECT COUNT(T_Monitor_Task.F_MonitorIndex) AS mtask FROM T_Monitor_Task ,T_Base_Route_Device where " +
                                " (T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex) and " +
                                " (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                            dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                            if (dvGetID.Count > 0)
                            {
                                if (Information.IsNumeric(dvGetID[0]["mtask"]))
                                {
                                    addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["mtask"]));
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }
                            }
                            else
                            {
                                addNewRoadList.Add(0);
                            }

                            //比试
                            if (RouteInfoList.Count == 0)
                            {
                                RouteInfoList.Add(addNewRoadList[0]);
                                // Seeds the best pair with the first candidate that has device
                                // rows; the others are compared against it.
                                RouteInfoList.Add(addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3);
                            }
                            else
                            {
                                // The same strict-less-than rule as the other overloads: the first
                                // route with the lowest load score wins.
                                if (RouteInfoList[1] > addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3)
                                {
                                    RouteInfoList[0] = addNewRoadList[0];
                                    RouteInfoList[1] = addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3;
                                }
                            }
                        }
                    }
                    if (RouteInfoList.Count > 0)
                    {
                        return Convert.ToInt32(RouteInfoList[0]);
                    }
                    else
                    {
                        //没找到返回-1
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.MinRouteID时发生错误:" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        ///  找出任务的最小线路（用于输送带间就近使用）
        /// </summary>
        /// <param name="startdevice">任务起始位置</param>
        /// <param name="enddevice">任务终点位置</param>
        /// <param name="useAwayfork">使用的货叉</param>
        /// <returns></returns>
        public static int MinRouteID(int startdevice, int enddevice,object useAwayfork)
        {
            // Used by the fork-aware strategies, CreateRelativeMonitor and GetUsableDestination.
            // It adds the fork filter to the status and lock rules of the two-argument overload.
            string fAway = string.Empty;
            if (useAwayfork.ToString() == "-")
            {
                fAway = "F_UseAwayFork<>'n'";
            }
            else
            {
                // Example: a fork value v gives (F_UseAwayFork='v' or F_UseAwayFork='-'), so
                // routes for that fork and routes open to either fork both qualify.
                fAway = "(F_UseAwayFork='" + useAwayfork.ToString().Replace("'", "''") + "' or F_UseAwayFork='-' )";
            }
            string strSQL;
            DataView RouteInfo;

            try
            {
                //查通路中的无障碍路线
                strSQL = "SELECT distinct(T_Base_Route_Device.F_RouteIDSub) FROM T_Base_Device,T_Base_Route_Device,T_Base_Route " +
                            " where T_Base_Route_Device.F_RouteID = T_Base_Route.F_RouteID and " +
                            " T_Base_Route_Device.F_DeviceIndex = T_Base_Device.F_DeviceIndex and  " +
                            " F_StartDevice=" + startdevice + " and F_EndDevice=" + enddevice + 
                            "  and "+fAway +" and F_Status=1 ";

                // Candidates must match start, end, fork and F_Status 1; the lock exclusion is
                // applied per route below.
                RouteInfo = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                List<double> RouteInfoList = new List<double>();//符合条件地路线的ID
                if (RouteInfo.Count == 0)  //一个可以通过的路径都没找到
                {
                    return -1;
                }
                else
                {
                    //找出符合条件的线路
                    for (int i = 0; i < RouteInfo.Count; i++)
                    {
                        //设备有锁定返回
                        DataView dvGetID = dbo.ExceSQL("SELECT F_RouteIDSub, F_LockedState FROM T_Base_Device,T_Base_Route_Device " +
                            "WHERE  T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex  " +
                            "and (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ") AND  (T_Base_Device.F_LockedState = - 1)").Tables[0].DefaultView;
                        if (dvGetID.Count <= 0)
                        {                    
                            //符合条件地路线的ID
                            //ID+(路线步骤数+监视器中重复任务个数+监视器中任务数)*0.3
                            List<double> addNewRoadList = new List<double>();

                            addNewRoadList.Add(Convert.ToDouble(RouteInfo[i]["F_RouteIDSub"]));

                            DataView dvGetID1 = dbo.ExceSQL("select count(F_DeviceIndex) as steps from T_Base_Route_Device " +
                                "where F_RouteIDSub=" + RouteInfo[i]["F_RouteIDSub"] + "").Tables[0].DefaultView;
                            if (dvGetID1.Count > 0)
                            {
                                //获取步骤数目
                                addNewRoadList.Add(0);

                                //获取与监视任务中不重复的任务的数目
                                strSQL = "SELECT COUNT(DISTINCT F_ManageTaskIndex) AS ManCount FROM T_Monitor_Task GROUP BY F_RouteID " +
                                "HAVING (F_RouteID = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    if (Information.IsNumeric(dvGetID[0]["ManCount"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["ManCount"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //获取监视任务中的任务的数目
                                strSQL = "SELECT COUNT(T_Monitor_Task.F_MonitorIndex) AS mtask FROM T_Monitor_Task ,T_Base_Route_Device where " +
                                    " (T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex) and " +
                                    " (T_Base_Route_Device.F_RouteIDSub = " + RouteInfo[i]["F_RouteIDSub"] + ")";
                                dvGetID = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                                if (dvGetID.Count > 0)
                                {
                                    if (Information.IsNumeric(dvGetID[0]["mtask"]))
                                    {
                                        addNewRoadList.Add(Convert.ToDouble(dvGetID[0]["mtask"]));
                                    }
                                    else
                                    {
                                        addNewRoadList.Add(0);
                                    }
                                }
                                else
                                {
                                    addNewRoadList.Add(0);
                                }

                                //比试
                                if (RouteInfoList.Count == 0)
                                {
                                    RouteInfoList.Add(addNewRoadList[0]);
                                    RouteInfoList.Add(addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3);
                                }
                                else
                                {
                                    if (RouteInfoList[1] > addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3)
                                    {
                                        RouteInfoList[0] = addNewRoadList[0];
                                        RouteInfoList[1] = addNewRoadList[1] * 0.3 + addNewRoadList[2] * 0.3 + addNewRoadList[3] * 0.3;
                                    }
                                }
                            }
                        }//if
                    }//for

                    if (RouteInfoList.Count > 0)
                    {
                        return Convert.ToInt32(RouteInfoList[0]);

                    }
                    else
                    {
                        //没找到返回-1
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.MinRouteID时发生错误:" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 生成子任务方法
        /// </summary>
        /// <param name="Mankind">任务类型</param>
        /// <param name="ManFID">任务号</param>
        /// <param name="routeIDSub">路径号</param>
        /// <param name="drv">主任务dataview</param>
        /// <param name="status">子任务状态</param>
        /// <returns></returns>
        public static int CreateMonitor(int Mankind, int ManFID, int routeIDSub, DataRowView drv, int status)
        {
            // dvForLaneway is assigned only in the kind-1 branch; the finally block clears both
            // views whether the method commits or rolls back.
            DataView dvForLaneway, dvRoute;
            try
            {
                //没最大检查最大值
                if (ccf.GetMonitorIndex(ManFID, Mankind) >= 30000)
                {
                    // When GetMonitorIndex reports 30000 or more, the step counter is reset
                    // through UpdateMonitorIndex(1) before any step of this task is written.
                    ccf.UpdateMonitorIndex(1);
                }
                string strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device.F_DeviceKindIndex,F_UnControl FROM T_Base_Device,T_Base_Route_Device " +
                        "where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + routeIDSub + " order by F_SerialNumber asc ";

                // Rows are sorted by ascending F_SerialNumber; the HaveInsert skip below depends
                // on that order to visit each key device once.
                dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                // Returning 0 without opening a transaction leaves FIntoStepOK at '0', so the task
                // is retried on the next pass.
                if (dvRoute.Count == 0)  //一个可以通过的路径都没找到
                {
                    return 0;
                }

                // Every step insert for this management task runs in one transaction, so a failure
                // rolls back all partly written steps. The catch rolls back and returns 0.
                dbo.TransBegin();
                // Barcode and fork text go into quoted SQL literals, so single quotes are doubled
                // first.
                string palletBarcode = drv["FPALLETBARCODE"].ToString().Replace("'", "''");
                // Both escaped texts are computed once and reused in every insert written for this
                // route.
                string useAwayFork = drv["FUseAwayFork"].ToString().Replace("'", "''");
                //为了减小时间找到路线中最后一个索引
                int HaveInsert = 0;
                // These two lists carry the previous key device and its predecessor from one loop
                // pass to the next. NewCurDevice uses them to decide whether the conveyor before
                // an exit gets its own step.
                List<int> prirorDevice = new List<int>();
                List<int> prirorKeydevice = new List<int>();
                // manParam1 carries lookup results between calls, manParam2 the F_RunningLock
                // text, and manParam3 the previous device used to build F_AheadTrigger.
                string manParam1 = string.Empty;
                string manParam2 = string.Empty;
                string manParam3 = string.Empty;
                string strMonitorStatus = string.Empty;
                // One pass over the route rows; most rows are skipped because an earlier key
                // device already covered them.
                for (int i = 0; i < dvRoute.Count; i++)
                {
                    // Reset per row so lookups from an earlier row are not mixed into the steps
                    // written for this row.
                    manParam1 = string.Empty;
                    manParam2 = string.Empty;
                    manParam3 = string.Empty;
                    // Read from the current row, which may come before the key device. A value of
                    // '1' blocks the extra conveyor step for a kind-2 previous device and stops
                    // kind 2 altogether.
                    strMonitorStatus = dvRoute[i]["F_UnControl"].ToString() + "";
                    // Fresh lists per row, so no device data from an earlier row reaches this one
                    // except through prirorDevice and prirorKeydevice.
                    List<int> CurDevice = new List<int>();
                    List<int> PriorDevice = new List<int>();
                    List<int> NextDevice = new List<int>();
                    List<int> NextKeyDevice = new List<int>();
                    // HaveInsert holds the serial number of the last key device handled. Rows up
                    // to that serial are skipped, so each key device produces its steps once per
                    // route. Example: key devices at serial 3 and 7 mean rows 1–3 are handled at
                    // row 1, and rows 4–7 at row 4.
                    if (Convert.ToInt32(dvRoute[i]["F_SerialNumber"]) > HaveInsert)
                    {
                        // CurDevice starts as this row's own device; branches may swap in the
                        // remembered device from the previous key pass through NewCurDevice.
                        CurDevice.Add(Convert.ToInt32(dvRoute[i]["F_DeviceIndex"]));
                        CurDevice.Add(Convert.ToInt32(dvRoute[i]["F_DeviceKindIndex"]));
                        CurDevice.Add(Convert.ToInt32(dvRoute[i]["F_SerialNumber"]));
                        CurDevice.Add(Convert.ToInt32(dvRoute[i]["F_DeviceOrder"]));

                        // GetNextKeyDevice returns the current row itself if it is a key device,
                        // otherwise the next key device after it. An empty list means no key
                        // device remains, and nothing is written for this row.
                        NextKeyDevice = GetNextKeyDevice(routeIDSub, Convert.ToInt32(dvRoute[i]["F_SerialNumber"]));
                        if (NextKeyDevice.Count > 0)
                        {
                            // Index 2 of a device list is the serial number. Lists are always
                            // ordered ID, kind, serial, order.
                            HaveInsert = NextKeyDevice[2];
                            // NextDevice is the route device right after the key device, of any
                            // kind; it is empty when the key device is last on the route.
                            NextDevice = GetNextDevice(routeIDSub, NextKeyDevice[2]);
                            // PriorDevice is the route device right before the key device; it is
                            // empty when the key device comes first.
                            PriorDevice = GetPriorDevice(routeIDSub, NextKeyDevice[2]);

                            // Holds the index of the conveyor step written for this key device, so
                            // a kind-4 step can point back to it; 0 means no conveyor step was
                            // written.
                            int ConveyorMonitorIndex = 0;
                            // The six slots are shared: the crane branch uses 0–2 for pickup and
                            // 3–5 for drop, kind 4 puts a device ID in slot 0, and kind 6 puts
                            // addresses in slots 1 and 4.
                            int[] StackWay = new int[6];
                            string strBeDetect = string.Empty;
                            // Starts at 0 for each key device; only kind 4 sets it, to link one
                            // step to the step written after it.
                            int AheadDetectMonitorIndex = 0;
                            // Holds the command number returned by GetRGVOrder in the kind-4
                            // branch.
                            int IDWay = 0;
                            // The device to hand goods on to, written as F_NumParam4 on conveyor
                            // steps; 0 when the goods stop at the step device.
                            int RecursonP = 0;
                            // The branch depends on the kind of the key device. The existing
                            // labels name kind 1 as the starting device, 2 as an exit, and 4 as a
                            // comparison device.
                            switch (NextKeyDevice[1])
                            {
                                // Kind 1 may write up to two extra conveyor steps, then a
                                // command-4 and a command-5 step on the key device with
                                // coordinates in StackWay, and finally records the lane and stack
                                // on the management task.
                                case 1://起始装置
                                    if (PriorDevice.Count > 0)//不是起始地方
                                    {
                                        // A separate conveyor step is written only when the route
                                        // row is not marked uncontrolled (F_UnControl "1") and the
                                        // device before the key device is kind 2.
                                        if (strMonitorStatus != "1" && PriorDevice[1] == 2)
                                        {
                                            // A non-null result is the device remembered from the
                                            // previous key pass, used instead of this row's
                                            // device.
                                            var List = NewCurDevice(prirorDevice, prirorKeydevice);
                                            if (List != null)
                                            {
                                                CurDevice = List;
                                            }
                                            // If the conveyor step device equals the device just
                                            // before the key device, the goods stop there, and
                                            // RecursonP 0 marks no onward hand-off. Otherwise the
                                            // step gets order 6 and F_NumParam4 holds the device
                                            // to hand off to.
                                            if (CurDevice[0] == PriorDevice[0])
                                            {
                                                //前部设备等于出口前第一个设备
                                                RecursonP = 0;
                                                // GetBindingDeviceIndex returns an empty text for a
                                                // missing device as well as a missing binding, so
                                                // one empty check covers both.
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    // Detection strings are ';'-joined tokens. "D-x" and
                                                    // "Dx" are both built from binding devices, "I" and
                                                    // "N" prefix device IDs. Consumers parse these
                                                    // prefixes, so their spelling must not change.
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    // Setting null and later concatenating gives text
                                                    // that starts with ";". In C#, null + string yields
                                                    // the string.
                                                    strBeDetect = null;
                                                }

                                                // The out binding is appended after the in binding,
                                                // so the text reads D-in, then the not-detected
                                                // list, then D-out when both exist.
                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                            else
                                            {//当前设备不是终点
                                                RecursonP = PriorDevice[0];

                                                //当前设备的检测
                                                CurDevice[3] = 6;//读取触发
                                                // From here the step uses order 6, set just above,
                                                // in both the duplicate check and the insert.
                                                manParam1 = GetSendOutDetect(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                //后置设备的检测

                                                List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                                // GetCurConveyorNextDevice returns an empty list
                                                // when no later kind-2 device exists on the route.
                                                // Indexing [0] then throws, and the whole split
                                                // rolls back.
                                                manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                                }
                                                manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                            // Kept for the F_AheadTrigger link; only the kind-4
                                            // branch later turns it into device-index text.
                                            manParam3 = PriorDevice[0].ToString();
                                            // Each step is inserted only if no step already exists
                                            // for this task, device and command. This keeps a
                                            // retried split from writing duplicates.
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                            {
                                                // A new step index is fetched right before each
                                                // insert of this task.
                                                int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                                ConveyorMonitorIndex = MonitorIndex;
                                                // F_NumParam1 repeats the step device, F_NumParam4
                                                // holds RecursonP, F_AheadDetect the detection text,
                                                // F_TxtParam the barcode and F_UseAwayFork the fork.
                                                strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                                    "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam,F_UseAwayFork)" +
                                                    "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}','{12}')",
                                                    ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                                    routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode, useAwayFork);
                                                dbo.ExceSQL(strSQL);
                                            }
                                        }//if
                                        // Kinds 7 and 12 before the key device also take the
                                        // previous conveyor as the step device, but only when
                                        // NewCurDevice confirms it. PriorDevice is replaced by the
                                        // remembered one.
                                        if (PriorDevice[1] == 7 || PriorDevice[1] == 12)
                                        {
                                            //查读首部检测是否有设备
                                            var List = NewCurDevice(prirorDevice, prirorKeydevice);
                                            // Here a null result skips the step entirely, unlike
                                            // the kind-2 case above where the row's own device is
                                            // used.
                                            if (List != null)
                                            {
                                                CurDevice = List;
                                                // PriorDevice now refers to the remembered list, so
                                                // the coordinate and lock lookups below use that
                                                // device instead of the one just before the key
                                                // device.
                                                PriorDevice = prirorDevice;

                                                //前部设备等于出口前第一个设备
                                                RecursonP = 0;
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }
                                                manParam3 = PriorDevice[0].ToString();
                                                // This step has no F_UseAwayFork column, unlike the
                                                // step written for a kind-2 previous device above.
                                                if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                                {
                                                    int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                                    ConveyorMonitorIndex = MonitorIndex;
                                                    strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                                        "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                                        routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                                    dbo.ExceSQL(strSQL);
                                                }
                                            }//if
                                        }//if
                                        //前置仓位
                                        int[] PriorStackWay = new int[6];
                                        // Pickup coordinates come from the management task cell
                                        // when the previous device is kind 10. Otherwise they come
                                        // from the lane gate table entry for that device. Only
                                        // slots 0–2 are copied here.
                                        if (PriorDevice[1] == 10)
                                        {
                                            //堆垛机
                                            PriorStackWay = GetStackCoordinateFromManage(Mankind, ManFID, drv);
                                        }
                                        else
                                        {
                                            // GetStackCoordinateFromLaneGate returns null on a
                                            // parse error. Indexing it then throws, and the split
                                            // rolls back.
                                            PriorStackWay = GetStackCoordinateFromLaneGate(NextKeyDevice[0], PriorDevice[0], true);
                                        }
                                        // Only the pickup slots are copied; the drop slots come
                                        // from the next-device lookup below.
                                        StackWay[0] = PriorStackWay[0];
                                        StackWay[1] = PriorStackWay[1];
                                        StackWay[2] = PriorStackWay[2];
                                    }

                                    // With no next device, slots 3–5 stay at 0 for both crane
                                    // steps.
                                    if (NextDevice.Count > 0)
                                    {
                                        //后置仓位,监视任务目的地
                                        int[] NextStackWay = new int[6];
                                        // Drop coordinates fill slots 3–5, the same way as pickup,
                                        // so one six-slot array carries both ends of the crane
                                        // move.
                                        if (NextDevice[1] == 10)
                                        {
                                            //堆垛机
                                            NextStackWay = GetStackCoordinateFromManage(Mankind, ManFID, drv);
                                        }
                                        else
                                        {
                                            // false asks for drop slots 3–5; the key device ID is
                                            // passed so the gate is matched within the crane's
                                            // lane.
                                            NextStackWay = GetStackCoordinateFromLaneGate(NextKeyDevice[0], NextDevice[0], false);
                                        }

                                        StackWay[3] = NextStackWay[3];
                                        StackWay[4] = NextStackWay[4];
                                        StackWay[5] = NextStackWay[5];
                                    }

                                    //前置状态
                                    if (PriorDevice[1] == 10)//堆垛机
                                    {
                                        // When the device before the key device is kind 10, the
                                        // command-4 detection text starts from null, which later
                                        // concatenation treats as empty.
                                        strBeDetect = null;
                                    }
                                    manParam2 = "";
                                    // When the crane picks from an exit, F_RunningLock lists that
                                    // exit, plus the exit before it if that is also kind 2.
                                    // Example: exits 12 and 11 give "12;11".
                                    if (PriorDevice[1] == 2)
                                    {
                                        // Example: exit 12 alone gives F_RunningLock '12'.
                                        manParam2 = PriorDevice[0].ToString();
                                        List<int> PriorOutConveyor = GetPriorDevice(routeIDSub, PriorDevice[2]);
                                        if (PriorOutConveyor.Count > 0 && PriorOutConveyor[1] == 2)//当前出口有个后置输送机
                                        {
                                            manParam2 = manParam2 + ";" + PriorOutConveyor[0].ToString();
                                        }

                                        //获取出口当前设备的检测;N-设备ID表示读取不触发
                                        strBeDetect = "";
                                        //有仿真设备
                                        string[] CorreProIO = ccf.GetCorrel_DeviceInfo(PriorDevice[0], true);
                                        // If a correlated simulated device exists, its detection
                                        // replaces the binding-device lookup.
                                        if (CorreProIO != null)
                                        {
                                            // The correlated device's slot 1 value becomes the
                                            // only D token for the pickup exit; its not-detected
                                            // list is not added on this path.
                                            strBeDetect = "D-" + CorreProIO[1];
                                        }
                                        else
                                        {
                                            manParam1 = GetBindingDeviceIndexOut(PriorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(PriorDevice[0]);
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }
                                        }
                                        strBeDetect = strBeDetect + ";I" + PriorDevice[0].ToString();
                                    }

                                    //后置状态
                                    if (NextDevice[1] == 2)
                                    {
                                        // Slots 1, 3, 5 and 6 of the correlated info become tokens
                                        // when not empty; slot 1 gets a D- prefix and the others a
                                        // D prefix.
                                        string[] CorreProOut = ccf.GetCorrel_DeviceInfo(NextDevice[0], true);
                                        if (CorreProOut != null)
                                        {
                                            if (CorreProOut[1] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D-" + CorreProOut[1];
                                            }
                                            if (CorreProOut[3] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[3];
                                            }
                                            if (CorreProOut[5] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[5];
                                            }
                                            if (CorreProOut[6] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[6];
                                            }
                                        }
                                        else
                                        {
                                            // Without correlated info, only the in binding of the
                                            // drop exit is added as a token.
                                            manParam1 = GetBindingDeviceIndex(NextDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                            }
                                        }
                                        // Example: drop exit 12 adds ';I12;N12' after the D
                                        // tokens.
                                        strBeDetect = strBeDetect + ";I" + NextDevice[0].ToString() + ";N" + NextDevice[0].ToString();
                                    }

                                    //加入未检测到设备
                                    strBeDetect = strBeDetect + ";" + GetBeDetectedDevices(NextKeyDevice[0]);

                                    //添加子任务到数据库
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], 4, 0))
                                    {
                                        // The command-4 step carries all six coordinates plus
                                        // manParam2 as F_RunningLock.
                                        int MonitorIndex1 = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}','{16}','{17}')",
                                        ManFID, Mankind, MonitorIndex1, drv["FTASKLEVEL"], NextKeyDevice[0], 4, routeIDSub, status, StackWay[0], StackWay[1], StackWay[2],
                                        StackWay[3], StackWay[4], StackWay[5], strBeDetect, manParam2, palletBarcode, useAwayFork);
                                        dbo.ExceSQL(strSQL);
                                    }

                                    // Both are cleared so the command-5 step builds its own texts;
                                    // nothing from the command-4 step carries over.
                                    manParam2 = "";//前置状态
                                    strBeDetect = "";//后置状态

                                    //srm
                                    if (NextDevice[1] == 2 || NextDevice[1] == 9)//srm
                                    {
                                        //后置状态
                                        manParam2 = "";
                                        // For command 5, a lock entry is written only if the
                                        // target gate has F_RunLock = '1' in T_Base_Lane_Gate.
                                        DataView dvLaneWays = dbo.ExceSQL("SELECT F_LaneGateDeviceIndex FROM T_Base_Lane_Gate WHERE (F_LaneGateDeviceIndex =" + NextDevice[0] + ") AND (F_RunLock = '1')").Tables[0].DefaultView;
                                        if (dvLaneWays.Count > 0)
                                        {
                                            // Example: gate 12 with F_RunLock '1' gives
                                            // F_RunningLock '12' on the command-5 step.
                                            manParam2 = NextDevice[0].ToString();
                                        }
                                        else
                                        {
                                            manParam2 = "";
                                        }

                                        //获取出口当前设备的检测
                                        strBeDetect = "";

                                        //有仿真设备
                                        string[] CorreProOut = ccf.GetCorrel_DeviceInfo(NextDevice[0], true);
                                        if (CorreProOut != null)
                                        {
                                            if (CorreProOut[1] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D-" + CorreProOut[1];
                                            }
                                            if (CorreProOut[3] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[3];
                                            }
                                            if (CorreProOut[5] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[5];
                                            }
                                            if (CorreProOut[6] != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + CorreProOut[6];
                                            }
                                        }
                                        else
                                        {
                                            manParam1 = GetBindingDeviceIndex(NextDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                // This assigns rather than appends, and the binding
                                                // token has no minus sign, unlike the command-4 text
                                                // built above.
                                                strBeDetect = "D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextDevice[0]);
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }
                                        }
                                        strBeDetect = strBeDetect + ";I" + NextDevice[0].ToString();
                                        strBeDetect = strBeDetect + ";N" + NextDevice[0].ToString();
                                    }

                                    //加入未检测到设备
                                    strBeDetect = strBeDetect + ";" + GetBeDetectedDevices(NextKeyDevice[0]);

                                    //添加子任务到数据库
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], 5, 0))
                                    {
                                        // Command 5 reuses the same StackWay coordinates as the
                                        // command-4 step.
                                        int MonitorIndex2 = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}','{16}','{17}')",
                                        ManFID, Mankind, MonitorIndex2, drv["FTASKLEVEL"], NextKeyDevice[0], 5, routeIDSub, status, StackWay[0], StackWay[1], StackWay[2],
                                        StackWay[3], StackWay[4], StackWay[5], strBeDetect, manParam2, palletBarcode, useAwayFork);
                                        dbo.ExceSQL(strSQL);
                                    }

                                    //为堆垛机所在巷道，堆垛机号进行赋值（输送机用）
                                    dvForLaneway = dbo.ExceSQL("SELECT F_LaneDeviceIndex,F_StackIndex  FROM T_Base_LaneInfo where F_StackIndex=" + NextKeyDevice[0] + "").Tables[0].DefaultView;

                                    // 0 is written as the lane when the crane has no row in
                                    // T_Base_LaneInfo.
                                    int LaneWay = 0;
                                    if (dvForLaneway.Count > 0)
                                    {
                                        LaneWay = Convert.ToInt32(dvForLaneway[0]["F_LaneDeviceIndex"]);
                                    }

                                    // Lane and stack are filled in only while both are still -1. A
                                    // task that already names a stack keeps it, and a re-split
                                    // does not overwrite it.
                                    dbo.ExceSQL("update T_Manage_Task set FLANEWAY=" + LaneWay + ",FSTACK=" + NextKeyDevice[0] +
                                        " where (FLANEWAY=-1) and (FSTACK=-1) and (F_ManageTaskKindIndex=" + Mankind + ") and FID=" + ManFID);
                                    // The key device is done; the outer loop moves on to rows past
                                    // HaveInsert.
                                    break;
                                case 2:
                                    //当前装置是出口,后面没有设备且允许切换时才处理
                                    if (NextDevice.Count != 0 || strMonitorStatus == "1")
                                    {
                                        break;
                                    }

                                    var List1 = NewCurDevice(prirorDevice, prirorKeydevice);
                                    if (List1 != null)
                                    {
                                        CurDevice = List1;
                                    }
                                    // CurDevice keeps the exit itself when NewCurDevice returns
                                    // null, so the equality holds and no onward hand-off is set.
                                    if (CurDevice[0] == NextKeyDevice[0])
                                    {
                                        //前部设备等于出口
                                        RecursonP = 0;
                                        // When the goods end at the exit, detection is added only
                                        // for device orders 1 and 2.
                                        if (CurDevice[3] == 1 || CurDevice[3] == 2)
                                        {
                                            manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }

                                            manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                            }
                                        }
                                    }
                                    else
                                    {//当前设备不是终点
                                        // Unlike the other kinds, the hand-off target here is the
                                        // key exit itself, not the device before it.
                                        RecursonP = NextKeyDevice[0];
                                        //当前设备的检测
                                        CurDevice[3] = 6;//读取触发
                                        // Example: with no send-out value and no not-detected
                                        // list, the text so far is ';', because null joins as
                                        // empty.
                                        manParam1 = GetSendOutDetect(CurDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = "D-" + manParam1.ToString();
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }
                                        strBeDetect = strBeDetect + ";" + GetBeDetectedDevices(CurDevice[0]);


                                        //后置设备的检测
                                        List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                        // The next kind-2 device after the step device supplies
                                        // the second set of detection tokens.
                                        manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                        }
                                        manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                        }
                                    }
                                    // The order may be 6 when the hand-off branch ran, so a step
                                    // for the same device with its configured order does not block
                                    // this insert.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                        routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                        dbo.ExceSQL(strSQL);
                                    }
                                    break;
                                case 4://比较装置
                                    if (PriorDevice.Count > 0)//不是起始地方
                                    {
                                        // Kind 4 writes, in order: an optional conveyor step, a
                                        // command-7 step from the previous device, an exit step
                                        // (command 3), and a step with a GetRGVOrder command. Then
                                        // it writes the same set for the next device.
                                        if (PriorDevice[1] == 2 && strMonitorStatus != "1")//前部是出口还允许切换
                                        {
                                            var List2 = NewCurDevice(prirorDevice, prirorKeydevice);
                                            if (List2 != null)
                                            {
                                                CurDevice = List2;
                                            }
                                            if (CurDevice[0] == PriorDevice[0])
                                            {
                                                RecursonP = 0;
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                            else
                                            {//当前设备不是终点
                                                RecursonP = PriorDevice[0];
                                                //当前设备的检测
                                                CurDevice[3] = 6;//读取触发
                                                manParam1 = GetSendOutDetect(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                //后置设备的检测

                                                List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                                manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                                }
                                                manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                            manParam3 = PriorDevice[0].ToString();
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                            {
                                                int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                                ConveyorMonitorIndex = MonitorIndex;
                                                strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                               "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                               "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                               ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                               routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                                dbo.ExceSQL(strSQL);
                                            }
                                        }
                                        // For the first command-7 step, slot 0 holds the previous
                                        // device. The duplicate check passes it as the fifth
                                        // argument of DeviceAndOrderExitInMonitor.
                                        StackWay = new int[6];
                                        StackWay[0] = PriorDevice[0];
                                        StackWay[1] = 0;
                                        StackWay[2] = 0;
                                        StackWay[3] = 0;
                                        StackWay[4] = 0;
                                        StackWay[5] = 0;

                                        //获取岔道
                                        strBeDetect = "";
                                        manParam1 = GetBindingDeviceIndex(NextDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            // The in binding of the next device starts the text,
                                            // followed by that device's not-detected list.
                                            strBeDetect = "D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextDevice[0]);
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }
                                        manParam1 = GetBindingDeviceIndexOut(NextDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                        }
                                        strBeDetect = strBeDetect + ";I" + NextDevice[0].ToString();

                                        //下一个设备进来选路读取
                                        strBeDetect = strBeDetect + ";" + GetBeDetectedDevices(NextKeyDevice[0]);

                                        manParam1 = GetBindingDeviceIndex(NextKeyDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                        }
                                        //添加子任务到数据库
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], 2, StackWay[0]))
                                        {
                                            // This step carries command 7 on the key device, with
                                            // slot 0 holding the previous device and the barcode
                                            // in F_TxtParam.
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_TxtParam,F_AheadDetect)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], 7, routeIDSub, status, StackWay[0], StackWay[1], StackWay[2],
                                            StackWay[3], StackWay[4], StackWay[5], palletBarcode, strBeDetect);
                                            dbo.ExceSQL(strSQL);
                                            // manParam3 starts empty rather than null, so this
                                            // block always runs after an insert. It points the
                                            // earlier conveyor step at the new step through
                                            // F_AheadTrigger as "device-monitorIndex".
                                            // ConveyorMonitorIndex stays 0 if no conveyor step was
                                            // written.
                                            if (manParam3 != null)
                                            {
                                                // Example: previous device 12 and new step 305 give
                                                // '12-305'.
                                                manParam3 = PriorDevice[0] + "-" + MonitorIndex;
                                                strSQL = "update T_Monitor_Task set F_AheadTrigger='" + manParam3 + "' where F_MonitorIndex=" + ConveyorMonitorIndex + "";
                                                dbo.ExceSQL(strSQL);
                                            }
                                        }
                                        strBeDetect = "";
                                        // The exit step's detection text starts with the out
                                        // binding of the previous device.
                                        manParam1 = GetBindingDeviceIndexOut(PriorDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(PriorDevice[0]);
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }

                                        manParam1 = GetBindingDeviceIndex(NextKeyDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                        }

                                        //添加子任务前一个出库装置到数据库
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, PriorDevice[0], 3, 0))
                                        {
                                            // Command 3 on the previous device, with only
                                            // F_NumParam1 set and the other five parameters 0.
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_TxtParam)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], PriorDevice[0], 3, routeIDSub, status,
                                            PriorDevice[0], 0, 0, 0, 0, 0, strBeDetect, palletBarcode);
                                            dbo.ExceSQL(strSQL);

                                            // This index is remembered so the next step can be
                                            // linked back through F_Associate.
                                            AheadDetectMonitorIndex = MonitorIndex;
                                        }
                                        strBeDetect = "";
                                        manParam1 = GetBindingDeviceIndexOut(PriorDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(PriorDevice[0]);
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }
                                        manParam1 = GetBindingDeviceIndex(NextKeyDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextKeyDevice[0]);
                                        }

                                        //添加子任务到数据库
                                        //判断new_act表对应ID
                                        IDWay = GetRGVOrder(PriorDevice[0], true);
                                        // When the pickup gate has no row, IDWay is 0 and both the
                                        // duplicate check and the insert use command 0.
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], IDWay, 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_TxtParam)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], IDWay, routeIDSub, status,
                                            PriorDevice[0], 0, 0, 0, 0, 0, strBeDetect, palletBarcode);
                                            dbo.ExceSQL(strSQL);

                                            // AheadDetectMonitorIndex is 0 if the exit step was
                                            // already present, so the update then targets monitor
                                            // index 0.
                                            strSQL = "update T_Monitor_Task set F_Associate=" + MonitorIndex + " where F_MonitorIndex=" + AheadDetectMonitorIndex + "";
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }
                                    // With no next device, StackWay keeps the values set in the
                                    // branch above, or the zeros it started with.
                                    if (NextDevice.Count > 0)
                                    {
                                        StackWay = new int[6];
                                        StackWay[0] = NextDevice[0];
                                        StackWay[1] = 0;
                                        StackWay[2] = 0;
                                        StackWay[3] = 0;
                                        StackWay[4] = 0;
                                        StackWay[5] = 0;
                                    }

                                    //添加子任务到数据库
                                    strBeDetect = GetBeDetectedDevices(NextKeyDevice[0]);
                                    // When the kind lookup for the key device gives 4, the
                                    // duplicate check also compares F_NumParam1, so command-7
                                    // steps with different slot-0 devices are told apart.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], 7, StackWay[0]))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_TxtParam,F_AheadDetect)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], 7, routeIDSub, status, StackWay[0], StackWay[1], StackWay[2],
                                        StackWay[3], StackWay[4], StackWay[5], palletBarcode, strBeDetect);
                                        dbo.ExceSQL(strSQL);
                                    }

                                    strBeDetect = "";//后置状态无
                                    // Device 2246 skips binding-device detection.
                                    if (NextDevice[0] != 2246)
                                    {
                                        manParam1 = GetBindingDeviceIndex(NextDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = "D" + manParam1.ToString();
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }

                                        manParam1 = GetBindingDeviceIndexOut(NextDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                        }
                                    }
                                    manParam1 = GetBindingDeviceIndex(NextKeyDevice[0]);
                                    if (manParam1 != "")
                                    {
                                        strBeDetect = strBeDetect + ";D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextKeyDevice[0]);
                                    }

                                    //添加子任务到数据库
                                    //判断new_act表对应ID
                                    IDWay = GetRGVOrder(NextDevice[0], false);
                                    // The drop command comes from the next device's gate row; the
                                    // step's F_NumParam1 holds that next device.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], IDWay, 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_TxtParam)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], IDWay, routeIDSub, status,
                                        NextDevice[0], 0, 0, 0, 0, 0, strBeDetect, palletBarcode);
                                        dbo.ExceSQL(strSQL);

                                        // Kept so the exit step written next can be linked back to
                                        // this one through F_Associate.
                                        AheadDetectMonitorIndex = MonitorIndex;
                                    }
                                    strBeDetect = "";
                                    manParam1 = GetBindingDeviceIndexOut(NextDevice[0]);
                                    if (manParam1 != "")
                                    {
                                        strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                    }
                                    if (NextDevice[0] != 2246)
                                    {
                                        manParam1 = GetBindingDeviceIndex(NextDevice[0]);
                                        if (manParam1 != "")
                                        {
                                            // When a binding exists this assigns, so the
                                            // out-binding token built just above is replaced
                                            // rather than kept.
                                            strBeDetect = "D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextDevice[0]);
                                        }
                                        else
                                        {
                                            strBeDetect = null;
                                        }
                                    }
                                    manParam1 = GetBindingDeviceIndex(NextKeyDevice[0]);
                                    if (manParam1 != "")
                                    {
                                        strBeDetect = strBeDetect + ";D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextKeyDevice[0]);
                                    }
                                    //添加子任务后一个出库装置到数据库
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextDevice[0], 4, 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_TxtParam)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextDevice[0], 4, routeIDSub, status,
                                        NextDevice[0], 0, 0, 0, 0, 0, strBeDetect, palletBarcode);
                                        dbo.ExceSQL(strSQL);

                                        // The RGV drop step gets F_Associate pointing at this new
                                        // exit step.
                                        strSQL = "update T_Monitor_Task set F_Associate=" + MonitorIndex + " where F_MonitorIndex=" + AheadDetectMonitorIndex + "";
                                        dbo.ExceSQL(strSQL);
                                    }
                                    break;
                                // Kind 6 (per the AGV comments) writes a pickup step (command 1),
                                // a drop step (command 4) and, if a next device exists, a
                                // detection step (command 2).
                                case 6:
                                    if (PriorDevice.Count > 0)//不是起始地方
                                    {
                                        if (PriorDevice[1] == 2 && strMonitorStatus != "1")//前部是出口
                                        {
                                            var List3 = NewCurDevice(prirorDevice, prirorKeydevice);
                                            if (List3 != null)
                                            {
                                                CurDevice = List3;
                                            }
                                            if (CurDevice[0] == PriorDevice[0])
                                            {
                                                RecursonP = 0;
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                                // With single-fork AGV work disabled, the paired
                                                // station is also checked. Even IDs pair with ID−1,
                                                // odd IDs with ID+1, for example 40 with 39 and 41
                                                // with 42.
                                                if (CStaticClass.AGVAllowSingleFork == "0")//AGV不允许单叉时
                                                {
                                                    if (CurDevice[0] % 2 == 0)
                                                    {
                                                        strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndexOut(CurDevice[0] - 1).ToString();
                                                    }
                                                    else
                                                    {
                                                        strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndexOut(CurDevice[0] + 1).ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {//当前设备不是终点
                                                RecursonP = PriorDevice[0];
                                                //当前设备的检测
                                                CurDevice[3] = 6;//读取触发
                                                manParam1 = GetSendOutDetect(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                //后置设备的检测
                                                List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                                manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                                }
                                                manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                                // Kind 6 always adds an N token for the next
                                                // conveyor here; kinds 7 and 30 do so only for
                                                // device 1223.
                                                strBeDetect = strBeDetect + ";N" + NextCurConveyorDevice[0].ToString();
                                            }
                                            if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                            {
                                                int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                                ConveyorMonitorIndex = MonitorIndex;
                                                strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                                "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                                "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                                ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                                routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                                dbo.ExceSQL(strSQL);
                                            }
                                        }

                                        //前置仓位
                                        int[] PriorStackWay = new int[6];
                                        // The AGV pickup address comes from the task when the
                                        // previous device is kind 11. Otherwise the previous
                                        // device ID goes in slot 1.
                                        if (PriorDevice[1] == 11)
                                        {
                                            // For an inbound task the start cell lands in slot 1
                                            // and is copied into the pickup slots below.
                                            PriorStackWay = GetAGVAddressFromManage(Mankind, ManFID, drv);
                                        }
                                        else
                                        {
                                            // Slot 1 takes the previous device ID directly when
                                            // its kind is not 11.
                                            PriorStackWay[1] = PriorDevice[0];
                                        }
                                        StackWay[0] = PriorStackWay[0];
                                        StackWay[1] = PriorStackWay[1];
                                        StackWay[2] = PriorStackWay[2];
                                    }

                                    if (NextDevice.Count > 0)
                                    {
                                        //后置仓位,监视任务目的地
                                        int[] NextStackWay = new int[6];
                                        // The drop address goes in slot 4, the same layout the AGV
                                        // address lookup uses.
                                        if (NextDevice[1] == 11)
                                        {
                                            // For an outbound task the end cell lands in slot 4
                                            // and is copied into the drop slots.
                                            NextStackWay = GetAGVAddressFromManage(Mankind, ManFID, drv);
                                        }
                                        else
                                        {
                                            NextStackWay[4] = NextDevice[0];
                                        }

                                        StackWay[3] = NextStackWay[3];
                                        StackWay[4] = NextStackWay[4];
                                        StackWay[5] = NextStackWay[5];
                                    }

                                    //添加子任务起始设备状态到数据库
                                    int ArrowAddress = 0;
                                    // A pickup step exists only if something precedes the key
                                    // device.
                                    if (PriorDevice.Count > 0)
                                    {
                                        ArrowAddress = 1;//取
                                        manParam2 = "";//前置状态ok

                                        if (PriorDevice[1] == 2)
                                        {
                                            // F_RunningLock for the pickup step starts with the
                                            // pickup exit.
                                            manParam2 = PriorDevice[0].ToString();//出口

                                            if (CStaticClass.AGVAllowSingleFork == "0")
                                            {
                                                if (PriorDevice[0] % 2 == 0)
                                                {
                                                    // Example: exit 20 gives '20;19', and exit 21 gives
                                                    // '21;22'.
                                                    manParam2 = manParam2 + ";" + (PriorDevice[0] - 1).ToString();
                                                }
                                                else
                                                {
                                                    manParam2 = manParam2 + ";" + (PriorDevice[0] + 1).ToString();
                                                }
                                            }
                                            // Example: exit 12 with out binding b gives '-b;I12';
                                            // the next line adds the suffix token.
                                            strBeDetect = "-" + GetBindingDeviceIndexOut(PriorDevice[0]).ToString() + ";I" + PriorDevice[0].ToString();//当前出口
                                            // The suffix "3" is appended to the exit ID as text.
                                            // Example: exit 12 gives "-123".
                                            strBeDetect = strBeDetect + ";-" + PriorDevice[0].ToString() + "3";//当前出口检测
                                        }

                                        if (NextDevice.Count > 0 && NextDevice[1] == 2)//后置状态检测
                                        {
                                            // The first binding token here has no D prefix, while
                                            // the paired-station token added below has one.
                                            strBeDetect = strBeDetect + ";" + GetBindingDeviceIndex(NextDevice[0]).ToString() + ";I" + NextDevice[0].ToString() + ";N" + NextDevice[0].ToString();

                                            if (CStaticClass.AGVAllowSingleFork == "0")
                                            {
                                                if (NextDevice[0] % 2 == 0)
                                                {
                                                    strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndex(NextDevice[0] - 1).ToString() + ";I" + (NextDevice[0] - 1).ToString();

                                                }
                                                else
                                                {
                                                    strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndex(NextDevice[0] + 1).ToString() + ";I" + (NextDevice[0] + 1).ToString();
                                                }
                                            }
                                        }

                                        //添加子任务到数据库
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], ArrowAddress, 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}','{16}','{17}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], ArrowAddress, routeIDSub, status,
                                            StackWay[0], StackWay[1], StackWay[2], StackWay[3], StackWay[4], StackWay[5], strBeDetect, manParam2, palletBarcode, useAwayFork);
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }

                                    ArrowAddress = 4;//放
                                    strBeDetect = "";//前置状态无
                                    manParam2 = "";//后置状态无

                                    // The drop step is written even with no previous device, with
                                    // empty detection and lock text.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], ArrowAddress, 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}','{16}','{17}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], ArrowAddress, routeIDSub, status,
                                        StackWay[0], StackWay[1], StackWay[2], StackWay[3], StackWay[4], StackWay[5], strBeDetect, manParam2, palletBarcode, useAwayFork);
                                        dbo.ExceSQL(strSQL);
                                    }

                                    //添加子任务未检测到的状态到数据库
                                    if (NextDevice.Count > 0)
                                    {
                                        ArrowAddress = 2;//主检测
                                        manParam2 = "";//后置状态ok

                                        if (NextDevice[1] == 2)
                                        {
                                            // F_RunningLock on the detection step lists the drop
                                            // exit, plus its pair when single-fork work is off.
                                            manParam2 = NextDevice[0].ToString();

                                            if (CStaticClass.AGVAllowSingleFork == "0")
                                            {
                                                if (NextDevice[0] % 2 == 0)
                                                {
                                                    manParam2 = manParam2 + ";" + (NextDevice[0] - 1).ToString();
                                                }
                                                else
                                                {
                                                    manParam2 = manParam2 + ";" + (NextDevice[0] + 1).ToString();
                                                }
                                            }
                                            // This assigns, so the detection step carries only
                                            // tokens for the drop exit and its pair.
                                            strBeDetect = GetBindingDeviceIndex(NextDevice[0]).ToString() + ";I" + NextDevice[0].ToString() + ";N" + NextDevice[0].ToString();
                                            if (CStaticClass.AGVAllowSingleFork == "0")
                                            {
                                                if (NextDevice[0] % 2 == 0)
                                                {
                                                    // The paired-station check is appended to the
                                                    // string built just above when single-fork work
                                                    // is disabled.
                                                    strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndex(NextDevice[0] - 1).ToString() + ";I" + (NextDevice[0] - 1).ToString();
                                                }
                                                else
                                                {
                                                    strBeDetect = strBeDetect + ";D" + GetBindingDeviceIndex(NextDevice[0] + 1).ToString() + ";I" + (NextDevice[0] + 1).ToString();
                                                }
                                            }
                                        }
                                        //添加子任务到数据库
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], ArrowAddress, 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam2, F_NumParam3, F_NumParam4,F_NumParam5, F_NumParam6,F_AheadDetect,F_RunningLock,F_TxtParam,F_UseAwayFork)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},'{14}','{15}','{16}','{17}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], ArrowAddress, routeIDSub, status,
                                            StackWay[0], StackWay[1], StackWay[2], StackWay[3], StackWay[4], StackWay[5], strBeDetect, manParam2, palletBarcode, useAwayFork);
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }
                                    break;
                                case 7:
                                    // Kind 7 writes an optional conveyor step, then one step for
                                    // the key device with its own configured order. F_NumParam1
                                    // and F_NumParam4 are 0 in that step.
                                    if (PriorDevice.Count > 0 && PriorDevice[1] == 2 && strMonitorStatus != "1")
                                    {
                                        var List4 = NewCurDevice(prirorDevice, prirorKeydevice);
                                        if (List4 != null)
                                        {
                                            CurDevice = List4;
                                        }
                                        if (CurDevice[0] == PriorDevice[0])
                                        {
                                            RecursonP = 0;
                                            if (CurDevice[3] == 1 || CurDevice[3] == 2)
                                            {
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {//当前设备不是终点
                                            RecursonP = PriorDevice[0];
                                            //当前设备的检测
                                            CurDevice[3] = 6;//读取触发
                                            manParam1 = GetSendOutDetect(CurDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = "D-" + manParam1.ToString();
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }

                                            //后置设备的检测
                                            List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                            manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                            }
                                            manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                            }
                                            // Device 1223 also gets an "N" token for the next
                                            // conveyor.
                                            if (CurDevice[0] == 1223)//1223出入切换
                                            {
                                                strBeDetect = strBeDetect + ";N" + NextCurConveyorDevice[0].ToString();
                                            }
                                        }
                                        manParam3 = PriorDevice[0].ToString();
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            ConveyorMonitorIndex = MonitorIndex;
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                            routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }
                                    // PriorDevice is read only when it is not empty in this branch.
                                    manParam1 = PriorDevice.Count > 0 ? GetBindingDeviceIndexOut(PriorDevice[0]) : "";
                                    if (manParam1 != "")
                                    {
                                        strBeDetect = "D-" + manParam1.ToString();
                                    }
                                    else
                                    {
                                        strBeDetect = null;
                                    }
                                    //添加子任务到数据库
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], NextKeyDevice[3], 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], NextKeyDevice[3],
                                        routeIDSub, status, 0, 0, strBeDetect, palletBarcode);
                                        dbo.ExceSQL(strSQL);
                                    }
                                    break;
                                // Kind 12 writes only the optional conveyor step before it, with
                                // no step for the key device itself.
                                case 12:
                                    if (PriorDevice.Count > 0 && PriorDevice[1] == 2 && strMonitorStatus != "1")
                                    {
                                        var List5 = NewCurDevice(prirorDevice, prirorKeydevice);
                                        if (List5 != null)
                                        {
                                            CurDevice = List5;
                                        }
                                        if (CurDevice[0] == PriorDevice[0])
                                        {
                                            RecursonP = 0;
                                            // When correlated info exists and the order is 2, slot
                                            // 1 of that info is used; with order 1, or order 2
                                            // without correlated info, the binding lookups run
                                            // instead.
                                            string[] CorreProCur = ccf.GetCorrel_DeviceInfo(CurDevice[0], true);
                                            if (CorreProCur != null && CurDevice[3] == 2)
                                            {
                                                // strBeDetect may still hold text from an earlier
                                                // row of the same route, because it is declared
                                                // inside the key-device block but carried in this
                                                // row's branches. Here it is appended to, not reset.
                                                strBeDetect = strBeDetect + ";D-" + CorreProCur[1] + ";" + GetBeDetectedDevices(CurDevice[0]);
                                            }
                                            else if (CurDevice[3] == 1 || CurDevice[3] == 2)
                                            {
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //当前设备不是终点
                                            RecursonP = PriorDevice[0];
                                            //当前设备的检测
                                            CurDevice[3] = 6;//读取触发
                                            manParam1 = GetSendOutDetect(CurDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }

                                            //后置设备的检测
                                            List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                            manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                            }
                                            manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                            }
                                        }
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            ConveyorMonitorIndex = MonitorIndex;
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                            routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }
                                    break;
                                // Kind 30 matches kind 7, but its key-device step reuses whatever
                                // strBeDetect currently holds.
                                case 30:
                                    if (PriorDevice.Count > 0 && PriorDevice[1] == 2 && strMonitorStatus != "1")
                                    {
                                        var List6 = NewCurDevice(prirorDevice, prirorKeydevice);
                                        if (List6 != null)
                                        {
                                            CurDevice = List6;
                                        }
                                        if (CurDevice[0] == PriorDevice[0])
                                        {
                                            RecursonP = 0;
                                            if (CurDevice[3] == 1 || CurDevice[3] == 2)
                                            {
                                                manParam1 = GetBindingDeviceIndex(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = "D-" + manParam1.ToString() + ";" + GetBeDetectedDevices(CurDevice[0]);
                                                }
                                                else
                                                {
                                                    strBeDetect = null;
                                                }

                                                manParam1 = GetBindingDeviceIndexOut(CurDevice[0]);
                                                if (manParam1 != "")
                                                {
                                                    strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {//当前设备不是终点
                                            RecursonP = PriorDevice[0];
                                            //当前设备的检测
                                            CurDevice[3] = 6;//读取触发
                                            manParam1 = GetSendOutDetect(CurDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = "D-" + manParam1.ToString();
                                            }
                                            else
                                            {
                                                strBeDetect = null;
                                            }

                                            //后置设备的检测
                                            List<int> NextCurConveyorDevice = GetCurConveyorNextDevice(routeIDSub, CurDevice[2]);
                                            manParam1 = GetBindingDeviceIndex(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString() + ";" + GetBeDetectedDevices(NextCurConveyorDevice[0]);
                                            }
                                            manParam1 = GetBindingDeviceIndexOut(NextCurConveyorDevice[0]);
                                            if (manParam1 != "")
                                            {
                                                strBeDetect = strBeDetect + ";D" + manParam1.ToString();
                                            }
                                            if (CurDevice[0] == 1223)//1223出入切换
                                            {
                                                strBeDetect = strBeDetect + ";N" + NextCurConveyorDevice[0].ToString();
                                            }
                                        }
                                        manParam3 = PriorDevice[0].ToString();
                                        if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, CurDevice[0], CurDevice[3], 0))
                                        {
                                            int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                            ConveyorMonitorIndex = MonitorIndex;
                                            strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                            "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                            "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                            ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], CurDevice[0], CurDevice[3],
                                            routeIDSub, status, CurDevice[0], RecursonP, strBeDetect, palletBarcode);
                                            dbo.ExceSQL(strSQL);
                                        }
                                    }
                                    // If no conveyor step was built, strBeDetect still holds its
                                    // starting empty text here.
                                    if (!DeviceAndOrderExitInMonitor(Mankind, ManFID, NextKeyDevice[0], NextKeyDevice[3], 0))
                                    {
                                        int MonitorIndex = ccf.GetMonitorIndex(ManFID, Mankind);
                                        strSQL = string.Format("INSERT INTO T_Monitor_Task (F_ManageTaskIndex, F_ManageTASKKINDINDEX, F_MonitorIndex,F_MonitorTaskLevel, F_DeviceIndex, F_DeviceCommandIndex, F_RouteID, F_Status," +
                                        "F_NumParam1, F_NumParam4, F_AheadDetect,F_TxtParam)" +
                                        "VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},'{10}','{11}')",
                                        ManFID, Mankind, MonitorIndex, drv["FTASKLEVEL"], NextKeyDevice[0], NextKeyDevice[3],
                                        routeIDSub, status, 0, 0, strBeDetect, palletBarcode);
                                        dbo.ExceSQL(strSQL);
                                    }
                                    break;
                            }
                        }

                        //存放上一次装置信息
                        prirorDevice = PriorDevice;
                        // Remembering the key device lets NewCurDevice test its kind on the next
                        // key pass.
                        prirorKeydevice = NextKeyDevice;
                        PriorDevice = null;
                        NextKeyDevice = null;
                        CurDevice = null;
                        NextKeyDevice = null;
                    }
                }

                // All steps become visible together. FIntoStepOK is updated by the caller only
                // after this returns 1, outside this transaction.
                dbo.TransCommit();
                prirorDevice = null;
                prirorKeydevice = null;
                // 1 is the only nonzero result, and it means every step of this call is committed.
                return 1;
            }
            catch (Exception ex)
            {
                dbo.TransRollback();
                // This message overwrites any helper message set earlier in the same call.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.CreateMonitor时发生错误:" + ex.Message;
                return 0;
            }
            finally
            {
                dvRoute = null;
                dvForLaneway = null;
            }
        }

        /// <summary>
        /// 获取路线上前一个关键设备
        /// </summary>
        /// <param name="CurRouteIDSub">路径</param>
        /// <param name="CurSerialNumber">设备序号</param>
        /// <returns></returns>
        public static List<int> GetPriorDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> dvPriorKeyDevice = new List<int>();
            string strSQL;
            DataView dvRoute;

            try
            {
                // Returns the route device with the highest serial below the given one, whatever
                // its kind. An empty list means the device is first on the route.
                strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex," +
                            "T_Base_Device.F_DeviceKindIndex FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device where " +
                            "T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                            "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + CurRouteIDSub + " " +
                            "and F_SerialNumber < " + CurSerialNumber + "  order by F_SerialNumber desc ";

                // The join with T_Base_Device_Command gives one row per command of the device's
                // kind; a device whose kind has no command rows is skipped, and only the first row
                // is read.
                dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                }
                return dvPriorKeyDevice;
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetPriorDevice:" + ex.Message;
                // null is returned on error, while "not found" returns an empty list. Callers that
                // test Count throw on null.
                return null;
            }
            finally
            {
                // Clearing the local after the return value is taken does not affect the list
                // handed to the caller.
                dvPriorKeyDevice = null;
                dvRoute = null;
                strSQL = null;
            }
        }

        /// <summary>
        /// 找出当前输送机后置的输送机
        /// </summary>
        /// <param name="CurRouteIDSub">路径</param>
        /// <param name="CurSerialNumber">当前输送机的设备序号</param>
        /// <returns></returns>
        private static List<int> GetCurConveyorNextDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> dvPriorKeyDevice = new List<int>();
            DataView dvRoute;
            string strSQL;

            try
            {
                // Only kind-2 devices after the given serial are considered, the first by serial.
                strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex," +
                             "T_Base_Device.F_DeviceKindIndex FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device where " +
                             "T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                             "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + CurRouteIDSub + " " +
                             "and F_SerialNumber > " + CurSerialNumber + " and T_Base_Device.F_DeviceKindIndex=2 order by F_SerialNumber asc ";

                // Example: current serial 5 with kind-2 devices at serials 7 and 9 returns the one
                // at 7.
                dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                }
                return dvPriorKeyDevice;
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetCurConveyorNextDevice:" + ex.Message;
                // null on error, while no later kind-2 device gives an empty list.
                return null;
            }
            finally
            {
                dvPriorKeyDevice = null;
                dvRoute = null;
                strSQL = null;
            }
        }

        /// <summary>
        /// 获取路线上下一个关键设备
        /// </summary>
        /// <param name="CurRouteIDSub">路径</param>
        /// <param name="CurSerialNumber">设备序号</param>
        /// <returns></returns>
        private static List<int> GetNextKeyDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> dvPriorKeyDevice = new List<int>();

            try
            {
                //后置设备是自己
                DataView dvRoute = dbo.ExceSQL("SELECT F_SerialNumber, T_Base_Device.F_DeviceIndex,F_DeviceOrder,F_DeviceKindIndex " +
                        "FROM T_Base_Device,T_Base_Route_Device " +
                        " where T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex " +
                        " and F_RouteIDSub=" + CurRouteIDSub + " and F_SerialNumber=" + CurSerialNumber + " and F_KeyDevice = '1'").Tables[0].DefaultView;
                // This first query has no command join, so a key device whose kind has no command
                // rows is found here but would be passed over by the second query.
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                    return dvPriorKeyDevice;
                }

                //否则查询找下一个关键设备
                string strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex," +
                                "T_Base_Device.F_DeviceKindIndex FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device where " +
                                "T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                                "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + CurRouteIDSub + " " +
                                "and F_SerialNumber > " + CurSerialNumber + " and T_Base_Device.F_KeyDevice = '1' order by F_SerialNumber asc ";
                // Example: serial 2 is not a key device and key devices sit at 4 and 8, so the
                // device at 4 is returned.
                dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                }
                return dvPriorKeyDevice;
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetNextKeyDevice:" + ex.Message;
                // null on error; CreateMonitor reads Count on it, which throws inside the
                // transaction and rolls the split back.
                return null;
            }
            finally
            {
                dvPriorKeyDevice = null;
            }
        }

        /// <summary>
        /// 获取路线上下一个设备
        /// </summary>
        /// <param name="CurRouteIDSub">路径</param>
        /// <param name="CurSerialNumber">设备序号</param>
        /// <returns></returns>
        public static List<int> GetNextDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> dvPriorKeyDevice = new List<int>();
            try
            {
                //查询找下一个设备
                string strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex," +
                                "T_Base_Device.F_DeviceKindIndex FROM T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device where " +
                                "T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                                "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + CurRouteIDSub + " " +
                                "and F_SerialNumber > " + CurSerialNumber + "  order by F_SerialNumber asc ";
                // Returns the immediately following route device of any kind, as long as its kind
                // has command rows.
                DataView dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                }
                return dvPriorKeyDevice;
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetNextDevice:" + ex.Message;
                return null;
            }
            finally
            {
                dvPriorKeyDevice = null;
            }
        }

        /// <summary>
        ///  取管理AGV任务的起点和终点（TYPE为1和2与为3使用不同的方法）
        /// </summary>
        /// <param name="Mankind"></param>
        /// <param name="ManFID"></param>
        /// <returns></returns>
        private static int[] GetAGVAddressFromManage(int Mankind, int ManFID, DataRowView drv)
        {
            int[] CoordinateXYZ = new int[6];
            // All six slots start at 0; each task type sets only its own slots.
            CoordinateXYZ = new int[] { 0, 0, 0, 0, 0, 0 };
            string strSQL = string.Empty;
            try
            {
                // Task type 1 is inbound, 2 outbound, 3 relocation, per the case labels. Inbound
                // fills slot 1 with the start cell, outbound fills slot 4 with the end cell. Any
                // other type returns all zeros.
                int TaskType = Convert.ToInt32(drv["FCONTROLTASKTYPE"]);
                switch (TaskType)
                {
                    //进库类型的从调度任务表里面获取起点
                    case 1:
                        strSQL = "SELECT FSTARTCELL,FSTARTDEVICE,FENDDEVICE  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        DataView dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            CoordinateXYZ[0] = 0;
                            // A non-numeric start cell throws and is caught below, returning null.
                            CoordinateXYZ[1] = Convert.ToInt32(dvForGatePosition[0]["FSTARTCELL"]);
                            CoordinateXYZ[2] = 0;
                            CoordinateXYZ[3] = 0;
                            CoordinateXYZ[4] = 0;
                            CoordinateXYZ[5] = 0;
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得AGV坐标！";
                            // Callers index the returned array, so null here ends the split with
                            // an error.
                            return null;
                        }
                        break;

                    //出库任务
                    case 2:
                        strSQL = "SELECT FENDCELL,FENDDEVICE  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            CoordinateXYZ[0] = 0;
                            CoordinateXYZ[1] = 0;
                            CoordinateXYZ[2] = 0;
                            CoordinateXYZ[3] = 0;
                            CoordinateXYZ[4] = Convert.ToInt32(dvForGatePosition[0]["FENDCELL"]);
                            CoordinateXYZ[5] = 0;
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得AGV坐标！";
                            return null;
                        }
                        break;

                    //移库任务
                    case 3:
                        strSQL = "SELECT FSTARTCELL,FSTARTDEVICE,FENDCELL,FENDDEVICE  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            CoordinateXYZ[0] = 0;
                            // Relocation cells may be non-numeric, and those become 0 instead of
                            // throwing.
                            if (Information.IsNumeric(dvForGatePosition[0]["FSTARTCELL"]))
                            {
                                CoordinateXYZ[1] = Convert.ToInt32(dvForGatePosition[0]["FSTARTCELL"]);
                            }
                            else
                            {
                                CoordinateXYZ[1] = 0;
                            }
                            CoordinateXYZ[2] = 0;
                            CoordinateXYZ[3] = 0;
                            if (Information.IsNumeric(dvForGatePosition[0]["FENDCELL"]))
                            {
                                CoordinateXYZ[4] = Convert.ToInt32(dvForGatePosition[0]["FENDCELL"]);
                            }
                            else
                            {
                                CoordinateXYZ[4] = 0;
                            }
                            CoordinateXYZ[5] = 0;
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得AGV坐标！";
                            return null;
                        }
                        break;
                }

                return CoordinateXYZ;
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetAGVAddressFromManage:" + ex.Message;
                return null;
            }
            finally
            {
                // The caller still receives the array; only the local reference is cleared.
                CoordinateXYZ = null;
                strSQL = null;
            }
        }

        /// <summary>
        /// 取管理AGV出口对应的相对坐标
        /// </summary>
        /// <param name="devindex"></param>
        /// <returns></returns>
        private static int GetAGVAddressFromAgvGate(int devindex)
        {
            try
            {
                // Returns the gate's F_Address, or -1 when the gate has no row or the query fails.
                DataView dvGetRelatateIndex = dbo.ExceSQL("select * from T_Base_AGV_Gate where F_AGVGateDeviceIndex=" + devindex).Tables[0].DefaultView;
                if (dvGetRelatateIndex.Count > 0)
                {
                    // Convert.ToInt32 on a DBNull F_Address throws, which is reported as -1.
                    return Convert.ToInt32(dvGetRelatateIndex[0]["F_Address"]);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                _DisassembleTaskError = "ControlSystem.CDisassembleTask.GetAGVAddressFromAgvGate:" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 取管理堆垛机任务的起点和终点
        /// </summary>
        /// <param name="Mankind"></param>
        /// <param name="ManFID"></param>
        /// <returns></returns>
        private static int[] GetStackCoordinateFromManage(int Mankind, int ManFID, DataRowView drv)
        {
            int[] CoordinateXYZ = new int[6];
            CoordinateXYZ = new int[] { 0, 0, 0, 0, 0, 0 };
            string strSQL = string.Empty;
            // Cells are split on '-' only.
            char[] chtmp = { '-' };
            string[] strStack = new string[3];

            try
            {
                // Cells are stored as three '-'-separated integers. Example: "3-12-5" gives 3, 12,
                // 5. Inbound fills the drop slots 3–5, outbound the pickup slots 0–2, and
                // relocation fills either end unless the cell is exactly "-".
                int TaskType = Convert.ToInt32(drv["FCONTROLTASKTYPE"]);
                switch (TaskType)
                {
                    //进库类型的从调度任务表里面获取终点
                    case 1:
                        strSQL = "SELECT FENDCELL  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        DataView dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            // A cell with fewer than three parts throws an index error, which is
                            // reported and yields null.
                            strStack = dvForGatePosition[0]["FENDCELL"].ToString().Split(chtmp);
                            // Example: FENDCELL '2-7-1' sets slots 3, 4 and 5 to 2, 7 and 1.
                            CoordinateXYZ[3] = Convert.ToInt32(strStack[0]);
                            CoordinateXYZ[4] = Convert.ToInt32(strStack[1]);
                            CoordinateXYZ[5] = Convert.ToInt32(strStack[2]);
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得堆垛机坐标！";
                            return null;
                        }
                        break;

                    //出库任务
                    case 2:
                        strSQL = "SELECT FSTARTCELL  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            strStack = dvForGatePosition[0]["FSTARTCELL"].ToString().Split(chtmp);
                            // Outbound reads the start cell into pickup slots 0–2.
                            CoordinateXYZ[0] = Convert.ToInt32(strStack[0]);
                            CoordinateXYZ[1] = Convert.ToInt32(strStack[1]);
                            CoordinateXYZ[2] = Convert.ToInt32(strStack[2]);
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得堆垛机坐标！";
                            return null;
                        }
                        break;

                    //移库任务
                    case 3:
                        strSQL = "SELECT FSTARTCELL,FENDCELL  FROM T_Manage_Task WHERE (FID = " + ManFID + ") AND (F_ManageTaskKindIndex = " + Mankind + ")";
                        dvForGatePosition = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                        if (dvForGatePosition.Count > 0)
                        {
                            if (dvForGatePosition[0]["FSTARTCELL"].ToString() != "-")
                            {
                                strStack = dvForGatePosition[0]["FSTARTCELL"].ToString().Split(chtmp);
                                CoordinateXYZ[0] = Convert.ToInt32(strStack[0]);
                                CoordinateXYZ[1] = Convert.ToInt32(strStack[1]);
                                CoordinateXYZ[2] = Convert.ToInt32(strStack[2]);
                            }

                            if (dvForGatePosition[0]["FENDCELL"].ToString() != "-")
                            {
                                strStack = dvForGatePosition[0]["FENDCELL"].ToString().Split(chtmp);
                                CoordinateXYZ[3] = Convert.ToInt32(strStack[0]);
                                CoordinateXYZ[4] = Convert.ToInt32(strStack[1]);
                                CoordinateXYZ[5] = Convert.ToInt32(strStack[2]);
                            }
                        }
                        else
                        {
                            DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage时没能从调度任务获得堆垛机坐标！";
                            return null;
                        }
                        break;
                }

                return CoordinateXYZ;
            }
            catch (Exception ex)
            {
                // Split, parse and index errors all end here with null.
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromManage调度任务的坐标有误！" + ex.Message;
                return null;
            }
            finally
            {
                CoordinateXYZ = null;
                strSQL = null;
                chtmp = null;
                strStack = null;
            }
        }

        /// <summary>
        /// 取巷道门对应的仓位坐标
        /// </summary>
        /// <param name="stackIndex">堆垛机设备</param>
        /// <param name="devIndex">设备号</param>
        /// <param name="ifGet">true：取货，false：卸货</param>
        /// <returns></returns>
        private static int[] GetStackCoordinateFromLaneGate(int stackIndex, int devIndex, bool ifGet)
        {
            char[] chtmp = { '-' };
            string[] strStack;
            int[] CoordinateXYZ = new int[] { 0, 0, 0, 0, 0, 0 };
            int laneWay;

            // The lane comes from the crane's lane info. The gate row must match both gate device
            // and lane.
            laneWay = ccf.GetLaneWayFromLaneInfo(stackIndex);
            try
            {
                // The lane lookup runs before the try, so an error from it is not caught in this
                // method.
                DataView dvForGatePosition = dbo.ExceSQL("select * from T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + devIndex + " and F_LaneIndex=" + laneWay + "").Tables[0].DefaultView;
                if (dvForGatePosition.Count > 0)
                {
                    // Pickup fills slots 0–2, drop fills slots 3–5. An unmatched gate leaves all
                    // slots zero.
                    if (ifGet)
                    {
                        // F_ZXY is split on '-'; example '1-4-2' gives 1, 4 and 2 in the pickup
                        // slots.
                        strStack = dvForGatePosition[0]["F_ZXY"].ToString().Split(chtmp);
                        CoordinateXYZ[0] = Convert.ToInt32(strStack[0]);
                        CoordinateXYZ[1] = Convert.ToInt32(strStack[1]);
                        CoordinateXYZ[2] = Convert.ToInt32(strStack[2]);
                    }
                    else
                    {
                        strStack = dvForGatePosition[0]["F_ZXY"].ToString().Split(chtmp);
                        CoordinateXYZ[3] = Convert.ToInt32(strStack[0]);
                        CoordinateXYZ[4] = Convert.ToInt32(strStack[1]);
                        CoordinateXYZ[5] = Convert.ToInt32(strStack[2]);
                    }
                }
                return CoordinateXYZ;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetStackCoordinateFromLaneGate:" + ex.Message;
                return null;
            }
            finally
            {
                chtmp = null;
                strStack = null;
                CoordinateXYZ = null;
            }
        }

        /// <summary>
        /// 返回仿真设备的入口装置信息
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetBindingDeviceIndex(int devinx)
        {
            try
            {
                // devinfo is a shared static field, so these helpers are not safe to call from
                // more than one thread at a time. It is cleared in finally.
                devinfo = Model.CGetInfo.GetDeviceInfo(devinx);
                // A missing device throws a NullReferenceException, which is caught and turned
                // into "".
                if (devinfo.BindingDevice == null)
                {
                    return "";
                }
                return devinfo.BindingDevice;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBindingDeviceIndex:" + ex.Message;
                // Errors give an empty text, the same as no binding, so callers cannot tell the
                // two apart.
                return "";
            }
            finally
            {
                devinfo = null;
            }
        }

        /// <summary>
        /// 返回仿真设备的出口装置信息
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetBindingDeviceIndexOut(int devinx)
        {
            try
            {
                // Same pattern as GetBindingDeviceIndex, reading the out binding instead.
                devinfo = Model.CGetInfo.GetDeviceInfo(devinx);
                if (devinfo.BindingDeviceOut == null)
                {
                    return "";
                }
                return devinfo.BindingDeviceOut;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBindingDeviceIndexOut:" + ex.Message;
                return "";
            }
            finally
            {
                devinfo = null;
            }
        }

        /// <summary>
        /// 获取设备的BeDetect表读取设备（需要读但不会触发）
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetBeDetectedDevices(int devinx)
        {
            try
            {
                devinfo = Model.CGetInfo.GetDeviceInfo(devinx);
                // This may return null, and callers concatenate it directly. null + string gives
                // the string, so a missing value adds nothing after the separator.
                return devinfo.BeDetected;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetBeDetectedDevices:" + ex.Message;
                // Errors give null here, unlike the empty text from the binding helpers;
                // concatenation treats both as empty.
                return null;
            }
            finally
            {
                devinfo = null;
            }
        }

        /// <summary>
        /// 获取当前设备放货输送机
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetSendOutDetect(int devinx)
        {
            try
            {
                devinfo = Model.CGetInfo.GetDeviceInfo(devinx);
                // The value "0" counts as no send-out detection.
                if (devinfo.SendOutDetect == null || devinfo.SendOutDetect == "0")
                {
                    return "";
                }
                return devinfo.SendOutDetect;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetSendOutDetect:" + ex.Message;
                return "";
            }
            finally
            {
                devinfo = null;
            }
        }

        /// <summary>
        /// 获取双工位输送机相关的设备（用ProSend标记相关的装置）
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static int GetDoubleForkDetect(int devinx)
        {
            try
            {
                devinfo = Model.CGetInfo.GetDeviceInfo(devinx);
                // Converts the device's DoubleForkDetect to int, returning 0 on failure. The error
                // text names GetSendOutDetect.
                return Convert.ToInt32(devinfo.DoubleForkDetect);

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetSendOutDetect:" + ex.Message;
                return 0;
            }
            finally
            {
                devinfo = null;
            }
        }

        /// <summary>
        /// 检查当前设备定位检测是否有货物
        /// </summary>
        /// <param name="devinx"></param>
        /// <returns></returns>
        private static string GetIfHaveGoods(int devinx)
        {
            string sql = string.Empty;
            DataView dvGoods;
            try
            {
                // Returns the stored F_HaveGoods text, or "" when the device has no row or a null
                // value.
                sql = "SELECT F_HaveGoods FROM T_Base_Device WHERE (F_DeviceIndex = " + devinx + ") and F_HaveGoods is not null";
                dvGoods = dbo.ExceSQL(sql).Tables[0].DefaultView;
                if (dvGoods.Count > 0)
                {
                    // The value is returned as stored text.
                    return dvGoods[0]["F_HaveGoods"].ToString();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetIfHaveGoods:" + ex.Message;
                return "";
            }
            finally
            {
                dvGoods = null;
                sql = null;
            }
        }

        /// <summary>
        /// 获得摆渡车一个动作对应的New_Act表对应ID
        /// </summary>
        /// <param name="devidx"></param>
        /// <param name="IfGet"></param>
        /// <returns></returns>
        private static int GetRGVOrder(int devidx, bool IfGet)
        {
            // 0 is returned when the gate has no row or the query fails.
            int order = 0;
            DataView dvData;
            try
            {
                dvData = dbo.ExceSQL("SELECT F_IFChannelLeft, F_RGVGateDeviceIndex FROM T_Base_RGV_Gate WHERE (F_RGVGateDeviceIndex = " + devidx + ")").Tables[0].DefaultView;

                if (dvData.Count > 0)
                {
                    // F_IFChannelLeft "1" maps pickup to 2 and drop to 3. Otherwise pickup is 4
                    // and drop is 5. A gate without a row gives 0.
                    if (dvData[0]["F_IFChannelLeft"].ToString() == "1")
                    {
                        if (IfGet)
                        {
                            order = 2;
                        }
                        else
                        {
                            order = 3;
                        }
                    }
                    else
                    {
                        if (IfGet)
                        {
                            order = 4;
                        }
                        else
                        {
                            order = 5;
                        }
                    }
                }
                return order;

            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetRGVOrder:" + ex.Message;
                return 0;
            }
            finally
            {
                dvData = null;
            }
        }

        /// <summary>
        /// 获取路线上前一个关键设备 for AGV
        /// </summary>
        /// <param name="CurRouteIDSub"></param>
        /// <param name="CurSerialNumber"></param>
        /// <returns></returns>
        private static List<int> GetAGVPriorDevice(int CurRouteIDSub, int CurSerialNumber)
        {
            List<int> dvPriorKeyDevice = new List<int>();
            string strSQL;
            DataView dvRoute;

            try
            {
                // Like GetPriorDevice, but only device kinds with F_GoodsMoveKindIndex=1 count.
                strSQL = "SELECT T_Base_Route_Device.F_DeviceIndex,F_DeviceOrder, T_Base_Route_Device.F_SerialNumber, T_Base_Device_Command.F_DeviceCommandIndex," +
                            "T_Base_Device.F_DeviceKindIndex FROM T_Base_Device_Kind,T_Base_Device_Command ,T_Base_Device,T_Base_Route_Device where " +
                            "T_Base_Device_Command.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex and " +
                            "T_Base_Device_Kind.F_DeviceKindIndex = T_Base_Device_Command.F_DeviceKindIndex and " +
                            "T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_RouteIDSub=" + CurRouteIDSub + " " +
                            "and F_SerialNumber < " + CurSerialNumber + " and F_GoodsMoveKindIndex=1 order by F_SerialNumber desc ";

                // Example: at serial 6 with qualifying devices at serials 2 and 4, the device at 4
                // is returned.
                dvRoute = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dvRoute.Count > 0)
                {
                    //返回第一条 设备ID，设备类型,序号,命令
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceKindIndex"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_SerialNumber"]));
                    dvPriorKeyDevice.Add(Convert.ToInt32(dvRoute[0]["F_DeviceOrder"]));
                }
                return dvPriorKeyDevice;
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.GetAGVPriorDevice:" + ex.Message;
                return null;
            }
            finally
            {
                dvPriorKeyDevice = null;
            }
        }

        /// <summary>
        /// 判断当前设备是否已经加入任务
        /// </summary>
        /// <param name="Mankind"></param>
        /// <param name="ManFID"></param>
        /// <param name="DeviceIndex"></param>
        /// <param name="Order"></param>
        /// <returns></returns>
        private static bool DeviceAndOrderExitInMonitor(int Mankind, int ManFID, int DeviceIndex, int Order, int ArrowAddress)
        {
            DataView dv;
            string strSQL = string.Empty;
            try
            {
                // Order -1 is treated as already present, so no step is inserted for it.
                if (Order == -1)
                {
                    return true;
                }
                // The kind comes from ccf for the device passed. Every kind except 4 runs the same
                // query.
                int devKind = ccf.GetDeviceKindIdx(DeviceIndex);
                switch (devKind)
                {
                    //出发类输送机命令后部重复
                    case 1:

                        strSQL = "SELECT F_MonitorIndex FROM T_Monitor_Task " +
                                "WHERE (F_ManageTaskIndex = " + ManFID + ") " +
                                "AND (F_ManageTASKKINDINDEX = " + Mankind + ") " +
                                "AND (F_DeviceIndex = " + DeviceIndex + ") " +
                                "AND (F_DeviceCommandIndex = " + Order + ")";
                        break;

                    //比较类输送机命令后部重复
                    case 2:

                        strSQL = "SELECT F_MonitorIndex FROM T_Monitor_Task " +
                                "WHERE (F_ManageTaskIndex = " + ManFID + ") " +
                                "AND (F_ManageTASKKINDINDEX = " + Mankind + ") " +
                                "AND (F_DeviceIndex = " + DeviceIndex + ") " +
                                "AND (F_DeviceCommandIndex = " + Order + ")";
                        break;

                    //堆垛机类输送机命令前部
                    case 4:
                        // Device kind 4 also matches F_NumParam1 against the passed address. The
                        // same device and command can then exist once per address.
                        strSQL = "SELECT F_MonitorIndex FROM T_Monitor_Task " +
                                "WHERE (F_ManageTaskIndex = " + ManFID + ") " +
                                "AND (F_ManageTASKKINDINDEX = " + Mankind + ") " +
                                "AND (F_DeviceIndex = " + DeviceIndex + ") " +
                                "AND (F_DeviceCommandIndex = " + Order + ") and F_NumParam1=" + ArrowAddress + "";
                        break;

                    case 6:
                        //AGV
                        strSQL = "SELECT F_MonitorIndex FROM T_Monitor_Task " +
                                "WHERE (F_ManageTaskIndex = " + ManFID + ") " +
                                "AND (F_ManageTASKKINDINDEX = " + Mankind + ") " +
                                "AND (F_DeviceIndex = " + DeviceIndex + ") " +
                                "AND (F_DeviceCommandIndex = " + Order + ")";
                        break;

                    default:
                        strSQL = "SELECT F_MonitorIndex FROM T_Monitor_Task " +
                                "WHERE (F_ManageTaskIndex = " + ManFID + ") " +
                                "AND (F_ManageTASKKINDINDEX = " + Mankind + ") " +
                                "AND (F_DeviceIndex = " + DeviceIndex + ") " +
                                "AND (F_DeviceCommandIndex = " + Order + ")";
                        break;
                }
                dv = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.DeviceAndOrderExitInMonitor:" + ex.Message;
                // A failed check returns false, so the caller goes on and inserts the step.
                return false;
            }
            finally
            {
                dv = null;
                strSQL = null;
            }
        }

        /// <summary>
        /// 获取上一装置的下一装置,如果下一装置是关键点就丢弃此装置
        /// </summary>
        /// <param name="prirorDevice"></param>
        /// <param name="prirorKeydevice"></param>
        /// <returns></returns>
        private static List<int> NewCurDevice(List<int> prirorDevice, List<int> prirorKeydevice)
        {
            try
            {
                // The previous device is used only when the previous key device's kind has
                // F_GoodsMoveKindIndex=2. Otherwise null tells the caller to keep its own current
                // device.
                if (prirorKeydevice.Count > 0 && prirorDevice.Count > 0)
                {
                    // prirorKeydevice index 1 is the kind of the previous key device.
                    DataView dv = dbo.ExceSQL("SELECT F_GoodsMoveKindIndex, F_DeviceKindIndex FROM T_Base_Device_Kind WHERE (F_DeviceKindIndex = " + prirorKeydevice[1] + ") and (F_GoodsMoveKindIndex=2)").Tables[0].DefaultView;
                    if (dv.Count > 0)
                    {
                        // This returns the caller's own list, not a copy; when CreateMonitor later
                        // sets CurDevice[3] to 6, the remembered list changes too.
                        return prirorDevice;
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
            catch (Exception ex)
            {
                DisassembleTaskError = "ControlSystem.CDisassembleTask.NewCurDevice:" + ex.Message;
                return null;
            }
            finally
            {
                // Setting the parameters to null does not affect the caller's lists.
                prirorDevice = null;
                prirorKeydevice = null;
            }
        }

        /// <summary>
        /// 请求管理改变终点
        /// </summary>
        /// <param name="dr"></param>
        public static void GetUsableDestination(DataRowView dr)
        {
            // Only management task kind 1 can ask for a new destination. Other kinds are left as
            // they are.
            if (dr["F_ManageTaskKindIndex"].ToString() != "1")
            {
                return;
            }
            string strSQLForControl = string.Empty;
            string newEndDevice = string.Empty;
            // Maps each reachable alternative station to its count of in-progress tasks.
            Dictionary<int, int> dicListTemp = new Dictionary<int, int>();
            object objCount;
            //判断此任务是否已经申请过或已经返回改道（管理可能没有及时响应）
            DataView dvCheck = dboM.ExceSQL("select CONTROL_ID, CONTROL_STATUS " +
                                                      " from IO_Control " +
                                                      " where (CONTROL_ID = " + Convert.ToInt32(dr["FID"]) + ") AND ((CONTROL_STATUS=" +
                                                           Model.CGeneralFunction.TASKALTERROUTEAPPLY + ") or (CONTROL_STATUS=" + Model.CGeneralFunction.TASKALTERROUTEREPLY + "))").Tables[0].DefaultView;
            // If a request or reply already exists, nothing is written, so the task stays '0' and
            // this check runs again on later passes.
            if (dvCheck.Count <= 0)
            {
                // Station lookups are restricted to the task's control type.
                DataTable dvOFStation = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = "
                    + dr["FCONTROLTASKTYPE"] + ") and (F_AbendStation=1) and (F_DESTINATION=" + dr["FENDDEVICE"] + ")").Tables[0];
                // If the current end device is itself listed as an abnormal station for this task
                // type, no request is made.
                if (dvOFStation.Rows.Count > 0)
                {
                    newEndDevice = dvOFStation.Rows[0]["F_DESTINATION"].ToString();
                    return;
                }
                else
                {
                    #region 管理任务终点对应
                    //查找终点次数最小的站台API预约数
                    DataTable dtOfStation = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = "
                         + dr["FCONTROLTASKTYPE"] + ") and (F_DESTINATION <>" + dr["FENDDEVICE"] + ") and (F_AbendStation=0)").Tables[0];

                    // No alternative normal station for this task type means no request is sent.
                    if (dtOfStation.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtOfStation.Rows.Count; i++)
                        {
                            // Only alternative normal stations reachable from the start with this
                            // fork are considered.
                            if (MinRouteID(Convert.ToInt32(dr["FSTARTDEVICE"]),
                                Convert.ToInt32(dtOfStation.Rows[i]["F_DESTINATION"]), dr["FUseAwayFork"]) != -1)
                            {
                                // Load is the number of management tasks in progress (fstatus>0)
                                // ending at that station.
                                objCount = dbo.GetSingle("SELECT count(FENDDEVICE) as counts FROM T_Manage_Task where FENDDEVICE='"
                                           + dtOfStation.Rows[i]["F_DESTINATION"] + "' and fstatus>0");
                                // Dictionary.Add throws on a repeated destination; the exception
                                // is not caught here and reaches the calling strategy's catch.
                                dicListTemp.Add(Convert.ToInt32(dtOfStation.Rows[i]["F_DESTINATION"]), Convert.ToInt32(objCount));
                            }
                        }

                        if (dicListTemp.Count == 0)
                        {
                            return;
                        }

                        // The first station with the smallest load wins. A load of 9999 or more is
                        // never chosen.
                        Int32 minValue = 9999;
                        //检查被占用最少的终点
                        foreach (int Key in dicListTemp.Keys)
                        {
                            // Example: loads 3, 1 and 1 in enumeration order pick the second
                            // station.
                            if (dicListTemp[Key] < minValue)
                            {
                                minValue = dicListTemp[Key];
                                newEndDevice = Key.ToString();
                            }
                        }
                        if (newEndDevice == "")
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                    #endregion
                }

                // The "u" format ends in 'Z', for example "2024-01-02 03:04:05Z". The last
                // character is removed before insert.
                string addTime = DateTime.Now.ToString("u");
                addTime = addTime.Substring(0, addTime.Length - 1);
                // The status change and the request row are written in one management-database
                // transaction.
                dboM.TransBegin();
                try
                {
                    //修改控制系统任务状态
                    dboM.ExceSQL(" update IO_CONTROL set CONTROL_STATUS=" + Model.CGeneralFunction.TASKALTERROUTEAPPLY + " where CONTROL_ID=" + dr["FID"] + "");
                    //发请求给调度系统
                    strSQLForControl = "INSERT INTO IO_CONTROL_APPLY ( " +
                    "CONTROL_ID," +
                    "CONTROL_APPLY_TYPE," +
                    "WAREHOUSE_CODE, " +
                    "STOCK_BARCODE, " +
                    "DEVICE_CODE, " +
                    "APPLY_TASK_STATUS, " +
                    "CREATE_TIME, " +
                    "CONTROL_APPLY_REMARK)" +
                     "VALUES (" +
                    "" + dr["FID"] + "," +//CONTROL_ID
                    "2," + //CONTROL_APPLY_TYPE
                    "'" + dr["FSTARTWAREHOUSE"].ToString().Replace("'", "''") + "'," + //WAREHOUSE_CODE 
                    "'" + dr["FPALLETBARCODE"].ToString().Replace("'", "''") + "'," + //STOCK_BARCODE
                    "'" + newEndDevice + "'," + //DEVICE_CODE
                    "0, '" +   //APPLY_TASK_STATUS
                     addTime + "'," + //CREATE_TIME
                     "null)";//CONTROL_APPLY_REMARK
                    dboM.ExceSQL(strSQLForControl);
                    // FIntoStepOK '-' is written to the control database after the management
                    // commit, and only for kind 1.
                    dboM.TransCommit();
                    //将路由置为-
                    dbo.ExceSQL("update T_Manage_Task set " +
                        " FIntoStepOK='-' where (FID = " + Convert.ToInt32(dr["FID"]) + ") AND (F_ManageTASKKINDINDEX =1)");
                }
                catch (Exception ex)
                {
                    _DisassembleTaskError = "拆分任务，向管理申请改道时：" + ex.Message;
                    // The rollback undoes the management writes if the status update or the insert
                    // fails.
                    dboM.TransRollback();
                }
            }
        }

        /// <summary>
        /// 创建相对监视任务
        /// </summary>
        /// <param name="manKind">管理类型</param>
        /// <param name="FID">管理编号</param>
        public static void CreateRelativeMonitor(int manKind, int FID)
        {
            int realtiveID = -1;
            DataView dvForMan = null;
            try
            {
                // The pair link is read in both directions: this task's own relative ID, or the
                // task that points to it.
                dvForMan = dbo.ExceSQL("SELECT F_RELATIVECONTORLID FROM T_Manage_Task WHERE (FID = " + FID + ") AND (F_ManageTaskKindIndex = " + manKind + ") and (F_RELATIVECONTORLID<>-1)").Tables[0].DefaultView;
                if (dvForMan.Count > 0)
                {
                    // This task's own link wins when it is set.
                    realtiveID = Convert.ToInt32(dvForMan[0]["F_RELATIVECONTORLID"]);
                }
                else
                {
                    // Otherwise the task pointing to this one is used as the partner.
                    dvForMan = dbo.ExceSQL("SELECT FID FROM T_Manage_Task WHERE (F_RELATIVECONTORLID  = " + FID + ") AND (F_ManageTaskKindIndex = " + manKind + ") ").Tables[0].DefaultView;

                    if (dvForMan.Count > 0)
                    {
                        realtiveID = Convert.ToInt32(dvForMan[0]["FID"]);
                    }
                    else
                    {
                        return;
                    }
                }

                if (realtiveID != -1)
                {
                    // The partner is split only if it has not been split yet. A failed route or
                    // split leaves it for its own turn.
                    DataView dvCurTask = dbo.ExceSQL("SELECT T_Manage_Task.* FROM T_Manage_Task WHERE (FID = " + realtiveID + ") AND (F_ManageTaskKindIndex = " + manKind + ") and (FIntoStepOK=0)").Tables[0].DefaultView;
                    if (dvCurTask.Count > 0)
                    {
                        // The partner gets no lock or busy gates; only a route is needed.
                        int RouteID = MinRouteID(Convert.ToInt32(dvCurTask[0]["FSTARTDEVICE"]), Convert.ToInt32(dvCurTask[0]["FENDDEVICE"]), dvCurTask[0]["FUseAwayFork"]);
                        if (RouteID != -1)
                        {
                            // CreateMonitor opens a separate transaction for the partner; the
                            // first task's steps are already committed.
                            if (CreateMonitor(manKind, realtiveID, RouteID, dvCurTask[0], 0) > 0)
                            {
                                dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='1' where FID=" + dvCurTask[0]["FID"] + " and F_ManageTaskKindIndex=" + dvCurTask[0]["F_ManageTaskKindIndex"]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other helpers, errors propagate to the caller's catch, which records
                // them.
                throw ex;
            }
            finally
            {
                dvForMan = null;
            }
        }

        /// <summary>
        ///  检查出库任务是否可以使用双工位任务（同仓门出库、目的仓位同行列、和上一个出库任务仓位空间最小）
        /// </summary>
        public static void GetOutDoubleForkTask(DataRowView dr)
        {

            // A task already paired is not paired again.
            if (dr["F_RELATIVECONTORLID"].ToString() != "-1")
            {
                return;
            }

            int forwardX = 0;
            int backX = 0;
            // The lane's forward and back X limits decide exclusions. A lane without info gets no
            // pairing.
            DataView dv = dbo.ExceSQL("SELECT F_ForwardLimitX, F_BackLimitX FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = " + dr["FLANEWAY"] + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                forwardX = Convert.ToInt32(dv[0]["F_ForwardLimitX"]);
                backX = Convert.ToInt32(dv[0]["F_BackLimitX"]);
            }
            else
            {
                return;
            }
            string s = string.Empty;
            // A task at a lane limit column is never paired with another task in that same column.
            if (forwardX.ToString() == dr["FStartCol"].ToString())
            {
                // Example: forward limit 1 and task column 1 add ' and FStartCol <>1'.
                s = " and FStartCol <>" + forwardX + " ";
            }
            else if (backX.ToString() == dr["FStartCol"].ToString())
            {
                s = " and FStartCol <>" + backX + " ";
            }
            else
            {
                s = " ";
            }
            // The partner is the closest unsplit, unpaired task of the same type, area, batch,
            // lane and kind. Distance is (column difference)² + (3 × layer difference)², so layers
            // weigh three times as much. Example: columns 10 and 13 with layers 2 and 3 give 9 + 9
            // = 18.
            string strSQL = "SELECT TOP 1 F_ManageTaskKindIndex, FID, MIN(POWER(FStartCol  - " + dr["FStartCol"] + ", 2) " +
                        "+ POWER((FStartLayer - " + dr["FStartLayer"] + ") * 3, 2)) AS Expr1 " +
                        "FROM T_Manage_Task WHERE (FIntoStepOK = '0') AND (FSTATUS = 0) AND " +
                        "(FCONTROLTASKTYPE = " + dr["FCONTROLTASKTYPE"] + ") " +
                        "AND (FLOGIC_AREA = '" + dr["FLOGIC_AREA"].ToString().Replace("'", "''") + "') AND (FCONTORL_BATCH = '" + dr["FCONTORL_BATCH"].ToString().Replace("'", "''") + "') " +
                        "AND (FLANEWAY = " + dr["FLANEWAY"] + ") AND (F_RELATIVECONTORLID = - 1) and F_ManageTaskKindIndex=" + dr["F_ManageTaskKindIndex"] + " and FID<>" + dr["fid"] + s + " " +
                        " GROUP BY F_ManageTaskKindIndex, FID order by Expr1 asc";
            // TOP 1 with ascending Expr1 picks the nearest candidate; grouping by FID keeps one
            // row per task.
            dv = dbo.ExceSQL(strSQL).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Both rows are updated so each task points to the other. CreateRelativeMonitor
                // can then find the partner from either side.
                dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + dv[0]["FID"] + " where FID=" + dr["fid"] + " and F_ManageTaskKindIndex=" + dr["F_ManageTaskKindIndex"] + "");
                // The partner's update uses the kind from its own query row. Column names such as
                // 'fid' resolve case-insensitively on the DataRowView.
                dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + dr["fid"] + " where FID=" + dv[0]["FID"] + " and F_ManageTaskKindIndex=" + dv[0]["F_ManageTaskKindIndex"] + "");
            }
        }
        #endregion
    }
}
