/*
 * Dispatches pending device commands. StartOrder scans T_Monitor_Task for manage tasks of kinds 1,
 * 2 and 4 and passes the earliest unsent monitor step of each to SendMonitorTask. Under an
 * instance lock, SendMonitorTask asks GetDoubleForkMinRouteTask which of two linked double-fork
 * steps goes first, then calls GetSendInfo to load that step's row from V_Monitor_Route_Device
 * into the underscore fields, which every later check and send reads. Kind 4 steps only need
 * AheadDetectOK to pass. Other steps go through GetFirstDeviceIFLocked, which may file a reroute
 * request, enforce device reservations, run the AheadDetectOK conditions and send an associated
 * step first. The remaining private methods use dbo for the control tables and dboM for the
 * IO_CONTROL tables to pair double-fork and AGV tasks, rebuild routes and pick alternative
 * destinations.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Collections.Generic;

using Microsoft.VisualBasic;
using Model;
using DBFactory;
using ICommLayer;
using CommLayerFactory;

namespace ControlSystem
{
    /// <summary>
    /// 控制任务类。描述的是一个自动化过程，开始于一个存储调度任务的取货点(出库任务)
    ///		或者存储调度任务的放货点(入库任务)。用户可以对这个控制任务进行拆分调度
    ///		业务站，分配任务ID，然后下达到站台PLC操作。
    /// </summary>
    public class CControl
    {
        /// <summary>
        /// 执行控制任务中的错误信息
        /// </summary>
        private MError errs;
        /// <summary>
        /// 设备信息
        /// </summary>
        private MDevice devinfo;
        /// <summary>
        /// Command sender for the device being dispatched. It is built again from CommLayerFactory
        /// before every send, and after a failed send its CommLayerError text is shown on the
        /// status bar.
        /// </summary>
        private ISendDeviceOrder sdo;

        /// <summary>
        /// The fields from here to _RouteKind, plus _CorrelDoubleFork and _AgvNo, hold one row of
        /// V_Monitor_Route_Device loaded by GetSendInfo. The checks and sends in this class read
        /// them, so they describe whichever monitor step was loaded last. GetFirstDeviceIFLocked
        /// saves and puts them back when it loads an associated step.
        /// </summary>
        private int _DeviceIdx;
        private int _routeID;
        private int _serialNumber;
        private int _ManageTaskIdx;
        private int _ManageKindIdx;
        private int _DeviceOrder;
        private int _LockedState;
        private int _Associate;
        private int _ManTaskReserve;
        private string _AheadDetect = "";
        private int _NumParam1;
        private int _NumParam2;
        private int _NumParam3;
        private int _NumParam4;
        private int _NumParam5;
        private int _NumParam6;
        /// <summary>
        /// Holds "-" before any load and also when F_TxtParam is null, which matches the default
        /// GetSendInfo assigns.
        /// </summary>
        private string _TxtParam = "-";
        private int _DeviceKind;
        private int _OutsideAltDevice;
        private int _InsideAltDevice;
        private int _StartDevice;
        private int _EndDevice;
        private int _RouteKind;

        /// <summary>
        /// 读写控制任务的错误信息
        /// </summary>
        public string CControlError
        {
            // Returns the same text that StartOrder flashes on the status bar. Catch blocks in the
            // send and reroute code overwrite it with their exception message.
            get { return _CControlError; }
            set
            {
                // A write replaces the whole message, so the next StartOrder pass shows the new
                // text if the status bar does not already contain it.
                _CControlError = value;
            }
        }


        /// <summary>
        /// SendMonitorTask holds this lock for the whole send, so calls of SendMonitorTask on one
        /// instance run one at a time. Another send on the same instance therefore cannot overwrite
        /// the fields that GetSendInfo loaded partway through a send.
        /// </summary>
        private object thisLock = new object();
        /// <summary>
        /// Both connections are taken from CStaticClass when the instance is built. dbo serves
        /// T_Monitor_Task, T_Manage_Task and the T_Base tables, while dboM is used for IO_CONTROL,
        /// IO_CONTROL_APPLY and T_ITEMDEVICESTATION.
        /// </summary>
        DBOperator dbo = CStaticClass.dbo;
      
        DBOperator dboM = CStaticClass.dboM;
        
        /// <summary>
        /// Helper whose lookups map monitor indexes to manage tasks, device kinds, route serial
        /// numbers and correlated devices. Most checks below depend on it.
        /// </summary>
        CCommonFunction ccf = new CCommonFunction();
        /// <summary>
        /// GetSendInfo stores -1 here when F_CorrelDoubleFork is null.
        /// </summary>
        int _CorrelDoubleFork = -1;
        /// <summary>
        /// 65535 is the value GetSendInfo assigns when F_AgvNo is null. GetFirstDeviceIFLocked only
        /// checks an AGV lock when the number differs from it.
        /// </summary>
        private int _AgvNo = 65535;
        /// <summary>
        /// Collects the last error text. An empty value is never flashed, because IndexOf with an
        /// empty string returns 0 and the status-bar guard then skips it.
        /// </summary>
        private string _CControlError = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public CControl()
        {

        }

        /// <summary>
        /// Runs one dispatch pass. When CStaticClass.AutoOrder is off it only shows the last error
        /// and returns. Otherwise, for each manage task that still has monitor steps of kinds 1, 2
        /// or 4, only its lowest F_MonitorIndex is considered, and that step is sent only while its
        /// F_Status is 0. Each manage task's steps therefore go out one at a time in index order.
        /// </summary>
        public void StartOrder()
        {

            string selectStr = string.Empty;

            try
            {
                if (CStaticClass.AutoOrder)
                {
                    // The same kind filter is reused in both queries below, so a manage task of
                    // another kind is never picked up here.
                    selectStr = " (F_ManageTaskKindIndex = 1 or F_ManageTaskKindIndex = 2 or F_ManageTaskKindIndex = 4) ";
                }
                else
                {
                    // The error is flashed only when the status text does not already contain it,
                    // so repeated passes do not flash the same message again.
                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(_CControlError) < 0)
                    {
                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", _CControlError, true);
                    }
                    return;
                }

                DataView dvT = new DataView();
                string selectMT = "";
                // Manage tasks are visited with higher kinds first, so kind 4 comes before kind 2
                // and kind 2 before kind 1. Within one kind, a higher F_MonitorTaskLevel goes
                // first, and ties go to the lower manage task index. DISTINCT is needed because a
                // manage task has several monitor rows.
                string str = "SELECT DISTINCT F_ManageTaskIndex AS MIndex,F_MonitorTaskLevel,F_ManageTaskKindIndex FROM T_Monitor_Task where " + selectStr + " order by F_ManageTaskKindIndex desc, F_MonitorTaskLevel desc, F_ManageTaskIndex asc";
                DataView dv = dbo.ExceSQL(str).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    for (int j = 0; j < dv.Count; j++)
                    {

                        try
                        {
                            // TOP 1 with ascending order gives the earliest remaining step of this
                            // manage task. If that step is already sent (F_Status not 0), the
                            // whole manage task is skipped for this pass, so later steps wait
                            // behind it.
                            selectMT = "select top 1  F_MonitorIndex as minMidx,f_status from T_Monitor_Task where " + selectStr + " and F_ManageTaskIndex = " + dv[j]["MIndex"] + " ORDER BY F_MonitorIndex ASC";
                            dvT = dbo.ExceSQL(selectMT).Tables[0].DefaultView;
                            if (dvT.Count > 0 && dvT[0]["minMidx"] != DBNull.Value)
                            {
                                if (dvT[0]["F_Status"].ToString() == "0")
                                {
                                    // SendMonitorTask may end up sending the linked double-fork
                                    // partner instead of minMidx, and it returns false without
                                    // raising an error when the step has to wait.
                                    SendMonitorTask(Convert.ToInt32(dvT[0]["minMidx"]));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception for one manage task records its message and the loop
                            // goes on with the next manage task, so a single bad row does not stop
                            // the pass.
                            _CControlError = "发送命令时：" + ex.Message;
                        }

                    }
                    dv = null;
                    dvT = null;
                    // After a pass over found tasks the method returns without touching the status
                    // bar. The error flash below happens only when no task was found.
                    return;
                }
                dv = null;
                dvT = null;
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(_CControlError) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", _CControlError, true);
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-task loop, such as a failing first query, are passed on
                // to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// 检测本控制任务的第一个设备是否可以接受设备指令。并发送给上次监管任务执行已经完成的设备
        /// </summary>
        /// <param name="minMidx">当前最小监管任务</param>
        /// <returns>true设备被锁状态，或者命令发给服务器没有反馈</returns>
        public bool GetFirstDeviceIFLocked(int minMidx,bool checkLockedstate)
        {
            // Decides whether the step minMidx may be sent now. It returns false when sending may
            // go ahead and true when the step must wait or has been handed to a reroute request.
            // It loads the step through GetSendInfo, and it may send an associated step itself
            // before returning false. On that path the fields are restored, so SendMonitorTask
            // then sends minMidx with its own data.
            int flag = 0;
            int SQF = 0;
            DataView dvT;
            try
            {
                // A missing row counts as "must wait", so the caller sends nothing.
                if (!GetSendInfo(minMidx))
                    return true;
                #region 如果模板允许，改道设备巷道货物调度任务
                // Snapshot of every loaded field. The associate branch calls this method again for
                // another monitor index, and that call reloads the fields through GetSendInfo. The
                // snapshot lets the fields be set back to minMidx's row before false is returned.
                int deviceidx = _DeviceIdx;

                int routeId = _routeID;
                int serialnumber = _serialNumber;
                int managetaskidx = _ManageTaskIdx;
                int managekindidx = _ManageKindIdx;
                int deviceorder = _DeviceOrder;
                int lockedstate = _LockedState;
                int associate = _Associate;
                int mantaskreserver = _ManTaskReserve;
                string aheaddetect = _AheadDetect;
                int numparam1 = _NumParam1;
                int numparam2 = _NumParam2;
                int numparam3 = _NumParam3;
                int numparam4 = _NumParam4;
                int numparam5 = _NumParam5;
                int numparam6 = _NumParam6;
                string txtparam = _TxtParam;
                int devicekind = _DeviceKind;
                int outsidealtdevice = _OutsideAltDevice;
                int insidealtdevice = _InsideAltDevice;
                int startdevice = _StartDevice;
                int enddevice = _EndDevice;
                int routekind = _RouteKind;
                int agvno = _AgvNo;
                // Rerouting is tried only when the configuration value is exactly "1". With any
                // other value the method goes straight to the lock and detection checks.
                if (CStaticClass.DeviceErrorAutoModifyRoutePath == "1") //设备巷道故障允许改道所有调度任务
                {
                    // Only devices of kind 4, and kind 2 devices running command 3 on a route
                    // whose kind is not 3, take part in rerouting.
                    if (_DeviceKind == 4
                        || (_DeviceKind == 2 && _DeviceOrder == 3 && routekind != 3)) //站台取货允许改道
                    {
                        bool IfcallAlter = false;
                        bool IfsendAlter = false;
                        #region 判断是否允许调度或取消调度的改道
                        // Kind 4 running command 7 whose position on the route is past the device
                        // in _NumParam1 qualifies when minMidx is the first remaining step of a
                        // kind 1 manage task. For example, device serial 5 against NumParam1
                        // serial 3 gives 5 > 3. Both flags are then set.
                        if (_DeviceKind == 4 && _DeviceOrder == 7
                            && ccf.GetSerialNumberFromRouteDevice(_routeID, _DeviceIdx) > ccf.GetSerialNumberFromRouteDevice(_routeID, _NumParam1)) ///堆垛机已过信号点
                        {
                            dvT = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + managetaskidx + ") AND (F_ManageTASKKINDINDEX = 1)").Tables[0].DefaultView;
                            if (dvT.Count > 0 && dvT[0]["mmi"] != DBNull.Value && dvT[0]["mmi"].ToString() == minMidx.ToString())
                            {
                                IfcallAlter = true;
                                IfsendAlter = true;
                            }
                        }
                        else
                        {
                            // For kind 4 commands 3 and 5 the reroute is tried only when the
                            // device is idle (RunState 0) and holds goods. IfsendAlter stays false
                            // there, so negative entries in F_UsableEndDevice are skipped later.
                            // Any other kind 4 command, and the kind 2 case, sets both flags.
                            if (_DeviceKind == 4)
                                if (_DeviceOrder == 3 || _DeviceOrder == 5)
                                {
                                    devinfo = CGetInfo.DeviceInfo[deviceidx];
                                    if (devinfo.RunState == 0 //堆垛机空闲
                                        && devinfo.HaveGoods //堆垛机上有货
                                        )
                                    {
                                        IfcallAlter = true;
                                        IfsendAlter = false;

                                    }
                                    devinfo = null;
                                }
                                else
                                {
                                    IfcallAlter = true;
                                    IfsendAlter = true;
                                }
                            else
                            {
                                IfcallAlter = true;
                                IfsendAlter = true;
                            }

                        }
                        #endregion
                        if (IfcallAlter)
                        {
                            int routeorder = 0;
                            // Looks for faulted devices (error code above 0 and error level 2) on
                            // the same sub-route that lie beyond both the current serial number
                            // and the outside alternative device. For example, with current serial
                            // 4 and outside serial 6, only faults at serial 7 or later count.
                            int outsideSerial = ccf.GetSerialNumberFromRouteDevice(_routeID, _OutsideAltDevice);
                            DataView dvchange = dbo.ExceSQL("SELECT F_SerialNumber FROM T_Base_Device,T_Base_Route_Device,T_Base_Device_State where  T_Base_Device.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and F_ErrorCode =F_DeviceErrorIndex and  T_Base_Device_State.F_DeviceKindIndex = T_Base_Device.F_DeviceKindIndex AND T_Base_Device.F_ErrorCode > 0 AND  T_Base_Route_Device.F_SerialNumber > " + serialnumber + " AND T_Base_Route_Device.F_SerialNumber > " + outsideSerial + " AND T_Base_Route_Device.F_RouteIDSub = " + routeId + " and F_ErrorLevel=2 ").Tables[0].DefaultView;
                            // A later fault only leads to a wait when GetUsableDestination has
                            // actually filed a reroute request. That method also sets all of the
                            // task's monitor steps to status 3.
                            if (dvchange.Count > 0 && GetUsableDestination(managetaskidx, managekindidx))
                            { //同轨道后续的设备有错误,可以重新调度
                                return true;
                            }
                            devinfo = null;
                            // Kind 4 checks the next device on the route. Other kinds skip one
                            // device and check the device after it, using the serial number of the
                            // first next device as the new starting point.
                            if (_DeviceKind == 4)
                            {
                                devinfo = CGetInfo.GetDeviceInfo(CDisassembleTask.GetNextDevice(routeId, serialnumber)[0]);
                            }
                            else
                            {
                                devinfo = CGetInfo.GetDeviceInfo(CDisassembleTask.GetNextDevice(routeId, serialnumber)[0]);
                                routeorder = 0;
                                if (devinfo != null)
                                {
                                    routeorder = ccf.GetSerialNumberFromRouteDevice(routeId, devinfo.DeviceIndex); //设备后续的设备序号
                                }
                                devinfo = CGetInfo.GetDeviceInfo(CDisassembleTask.GetNextDevice(routeId, routeorder)[0]);
                            }
                            // When that downstream device already holds goods,
                            // GetRGVIdleDestination is asked for an idle RGV end station. A
                            // successful request makes the step wait, because its steps are now
                            // status 3.
                            if (devinfo != null && devinfo.HaveGoods
                                && GetRGVIdleDestination(managetaskidx, managekindidx, devinfo.DeviceIndex, IfsendAlter))
                            {
                                return true;
                            }

                        }
                    }
                }
                #endregion
                #region 考库巷道门允许通知指令
                // Device 1001 has its own path. It skips the _LockedState and _ManTaskReserve
                // checks and the associate handling, and it relies only on the AGV lock and the
                // detection checks.
                if (_DeviceIdx == 1001)
                {
                    if (agvno != 65535)
                    {
                        // The AGV's own lock row is at 1001 plus the AGV number. For example, AGV
                        // 2 reads F_LockedState of device 1003, and any value above 0 keeps the
                        // step waiting.
                        lockedstate = Convert.ToInt32(dbo.GetSingle("SELECT F_LockedState FROM T_Base_Device where F_DeviceIndex=" + (1001 + agvno) + ""));
                        if (lockedstate > 0)
                            return true; //本AGV还没有到优化位置
                    }
                    if (AheadDetectOK(minMidx, _AheadDetect))
                    {
                        devinfo = CGetInfo.GetDeviceInfo(_DeviceIdx);
                        // For a linked double fork running in sync, the partner step must also
                        // pass its own detection, and it must be the first remaining step of its
                        // manage task. Otherwise both steps wait, so a later optimize task cannot
                        // go ahead of the queued one.
                        if (devinfo.IfCorrelDoubleFork=="1"&&CGeneralFunction.DoubleForkIfSync(minMidx,_DeviceIdx,_DeviceKind))
                        {
                            string[] monRe = CGeneralFunction.GetDoubleForkMonitorInfo(minMidx, _DeviceIdx);
                            if (monRe != null)
                            {
                                if (!AheadDetectOK(Convert.ToInt32(monRe[0]), monRe[1]))
                                {
                                    return true;
                                }
                                int mtkindP = CGeneralFunction.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe[0]));
                                int mtkidP = CGeneralFunction.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe[0]));
                                DataView dvgg = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + mtkidP + ") AND (F_ManageTASKKINDINDEX = " + mtkindP + ")").Tables[0].DefaultView;
                                if (dvgg.Count > 0 && dvgg[0]["mmi"] != DBNull.Value && dvgg[0]["mmi"].ToString() != monRe[0])
                                { //此双伸位置的另外一个优化任务已排队
                                    return true;
                                }
                            }
                          
                        }
                        // All device 1001 checks passed, so the caller may send.
                        return false;
                    }
                    return true;
                }
                #endregion
                #region 其他设备
                // The condition reduces to: _LockedState is 0, or checkLockedstate is false. The
                // recursive associate call passes false, so a locked associated step can still be
                // sent together with its main step.
                if ((_LockedState == 0 && checkLockedstate != false) || checkLockedstate == false)
                {
                    // A positive reservation is compared as text against the manage kind followed
                    // by the manage task index. For example, kind 1 and task 25 give "125", so a
                    // reservation of 125 lets that task through and blocks every other task.
                    if (_ManTaskReserve > 0)
                    {
                        devinfo = CGetInfo.GetDeviceInfo(_DeviceIdx);
                        if (devinfo.IfCorrelDoubleFork == "1") //联动双伸机构
                        {

                            // On a linked double fork the partner step's key is also accepted.
                            // Without a partner step, the key of the task related through
                            // F_RELATIVECONTORLID is accepted instead.
                            string[] monRe = CGeneralFunction.GetDoubleForkMonitorInfo(minMidx, _DeviceIdx);
                            if (monRe != null)
                            {
                                int mtidP = CGeneralFunction.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe[0]));
                                int mtkindP = CGeneralFunction.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe[0]));
                                if (_ManTaskReserve.ToString() != (_ManageKindIdx.ToString() + _ManageTaskIdx.ToString())
                                      && _ManTaskReserve.ToString() != (mtkindP.ToString() + mtidP.ToString()))
                                    return true; //优先任务没有完成本任务不能发送命令
                            }
                            else

                            {
                                // The related task is first read from this task's own
                                // F_RELATIVECONTORLID, where -1 rows are excluded. If there is
                                // none, the task that names this one as its relative is used. If
                                // neither exists, rcid stays empty and only the task's own key
                                // matches.
                                object fidT = dbo.GetSingle("SELECT F_RELATIVECONTORLID FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = " + _ManageKindIdx + ") AND (FID = " + _ManageTaskIdx + ") AND (F_RELATIVECONTORLID <> - 1)");
                                string rcid = string.Empty;
                                if (fidT != null)
                                {
                                    rcid = _ManageKindIdx.ToString() + fidT.ToString();
                                }
                                else
                                {
                                    fidT = dbo.GetSingle("SELECT FID FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = " + _ManageKindIdx + ") AND (F_RELATIVECONTORLID = " + _ManageTaskIdx + ") ");
                                    if (fidT != null)
                                    {
                                        rcid = _ManageKindIdx.ToString() + fidT.ToString();
                                    }
                                }
                                if (_ManTaskReserve.ToString() != (_ManageKindIdx.ToString() + _ManageTaskIdx.ToString())
                                    && _ManTaskReserve.ToString() != rcid)
                                    return true; //优先任务没有完成本任务不能发送命令
                            }
                        }
                        else if (_ManTaskReserve.ToString() != (_ManageKindIdx.ToString() + _ManageTaskIdx.ToString()))
                        {//单伸机构
                            return true; //优先任务没有完成本任务不能发送命令
                        }

                    }

                    // The loaded step's own F_AheadDetect list is checked. A failure returns true
                    // near the end of this method.
                    if (AheadDetectOK(minMidx, _AheadDetect))
                    {

                        devinfo = CGetInfo.GetDeviceInfo(_DeviceIdx);
                        // Same partner rule as in the device 1001 path above: an in-sync partner
                        // must pass its own detection and be first in its manage task.
                        if (devinfo.IfCorrelDoubleFork == "1" && CGeneralFunction.DoubleForkIfSync(minMidx, _DeviceIdx, _DeviceKind))
                        {

                            string[] monRe = CGeneralFunction.GetDoubleForkMonitorInfo(minMidx, _DeviceIdx);
                            if (monRe != null)
                            {

                                if (!AheadDetectOK(Convert.ToInt32(monRe[0]), monRe[1]))
                                { //检查双伸任务是否可发送，不能让后面的优化任务抢在前面出命令
                                    return true;
                                }
                                int mtkindP = CGeneralFunction.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe[0]));
                                int mtkidP = CGeneralFunction.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe[0]));

                                DataView dvgg = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + mtkidP + ") AND (F_ManageTASKKINDINDEX = " + mtkindP + ")").Tables[0].DefaultView;
                                if (dvgg.Count > 0 && dvgg[0]["mmi"] != DBNull.Value && dvgg[0]["mmi"].ToString() != monRe[0])
                                { //此双伸位置的另外一个优化任务已排队
                                    return true;
                                }
                            }
                        }



                        // A non-zero _Associate is the monitor index of a step that has to be sent
                        // together with this one.
                        if (_Associate != 0) //关联出库或入库主任务
                        {
                            SQF = _Associate;
                            if (SQF != 0) //
                            {
                                // When the helper cannot find the associated monitor, a message
                                // naming both indexes is flashed once, and the step waits.
                                if (ccf.GetAssociateMonitor(minMidx) == 0) //取不到关联任务编号
                                {
                                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("设备指令：" + minMidx + "无法获得关联任务" + SQF + "，不能发送此类命令！") < 0)
                                    {
                                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "设备指令：" + minMidx + "无法获得关联任务" + SQF + "，不能发送此类命令！", true);
                                    }
                                    return true;
                                }
                                // The recursive call loads the associated step into the fields and
                                // runs its checks without the lock test. If it may go, its command
                                // is sent here with its own loaded data, and the fields are then
                                // put back for minMidx.
                                if (!GetFirstDeviceIFLocked(SQF, false))
                                {
                                    CStaticClass.MessageIndex = 1;
                                    flag = CStaticClass.MessageIndex;
                                    sdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                                    // Parameters are reordered for the sender: dd holds NumParam2,
                                    // NumParam3, NumParam1, NumParam5, NumParam6, NumParam4. Kinds
                                    // 1 and 6 send all six values, kind 4 sends only dd[2]
                                    // (NumParam1), and every other kind sends only dd[5]
                                    // (NumParam4).
                                    int[] dd = new int[] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };//准备发送的数据
                                    bool flagState;
                                    #region 发送操作命令
                                    //不需要写错误校验值，因为该完成命令是从PLC返回的
                                    if (_DeviceKind == 1 || _DeviceKind == 6)//双伸机构
                                    {
                                        // When the device needs optimizing while it runs, an
                                        // optimize child task is inserted instead of a command
                                        // being sent, and the step counts as sent.
                                        if (ccf.NeedOptimize(_DeviceIdx)) //需要堆垛机运行过程中同时优化
                                        {
                                            ccf.InsertMonitorOptimizeChildTask(SQF);
                                            flagState = true;
                                        }
                                        else
                                            flagState = sdo.SendDeviceOrder(flag, SQF, _DeviceOrder, _DeviceIdx, dd[0], dd[1], dd[2], dd[3], dd[4], dd[5]);
                                    }
                                    else if (_DeviceKind == 4)
                                    {
                                        if (ccf.NeedOptimize(_DeviceIdx)) //需要堆垛机运行过程中同时优化
                                        {
                                            ccf.InsertMonitorOptimizeChildTask(SQF);
                                            flagState = true;
                                        }
                                        else
                                            flagState = sdo.SendDeviceOrder(flag, SQF, _DeviceOrder, _DeviceIdx, dd[2]);//堆垛机/起吊机，斜行车等的上走台
                                    }
                                    else
                                    {
                                        flagState = sdo.SendDeviceOrder(flag, SQF, _DeviceOrder, _DeviceIdx, dd[5]);
                                    }
                                    // A failed send of the associated command makes the main step
                                    // wait as well.
                                    if (flagState == false)
                                    {
                                        return true;
                                    }
                                    #endregion
                                    //修改子任务的状态为1发送

                                    dbo.ExceSQL("update T_Monitor_Task set F_StartTime='" + System.DateTime.Now.ToString("u") + "',F_Status='1' where F_MonitorIndex=" + SQF);
                                    //修改此次的控制任务为循环的设备指令数据
                                    _DeviceIdx = deviceidx;
                                    // With the line above, these assignments copy the snapshot
                                    // back, so the fields describe minMidx again before false lets
                                    // the caller send it.
                                    _routeID = routeId;
                                    _serialNumber = serialnumber;
                                    _ManageTaskIdx = managetaskidx;
                                    _ManageKindIdx = managekindidx;
                                    _DeviceOrder = deviceorder;
                                    _LockedState = lockedstate;
                                    _Associate = associate;
                                    _ManTaskReserve = mantaskreserver;
                                    _AheadDetect = aheaddetect;
                                    _NumParam1 = numparam1;
                                    _NumParam2 = numparam2;
                                    _NumParam3 = numparam3;
                                    _NumParam4 = numparam4;
                                    _NumParam5 = numparam5;
                                    _NumParam6 = numparam6;
                                    _TxtParam = txtparam;
                                    _DeviceKind = devicekind;
                                    _OutsideAltDevice = outsidealtdevice;
                                    _InsideAltDevice = insidealtdevice;
                                    _StartDevice = startdevice;
                                    _EndDevice = enddevice;
                                    _RouteKind = routekind;
                                    _AgvNo = agvno;
                                    return false;
                                }
                                return true;
                            }
                            else
                            {
                                _DeviceIdx = deviceidx;
                                _routeID = routeId;
                                _serialNumber = serialnumber;
                                _ManageTaskIdx = managetaskidx;
                                _ManageKindIdx = managekindidx;
                                _DeviceOrder = deviceorder;
                                _LockedState = lockedstate;
                                _Associate = associate;
                                _ManTaskReserve = mantaskreserver;
                                _AheadDetect = aheaddetect;
                                _NumParam1 = numparam1;
                                _NumParam2 = numparam2;
                                _NumParam3 = numparam3;
                                _NumParam4 = numparam4;
                                _NumParam5 = numparam5;
                                _NumParam6 = numparam6;
                                _TxtParam = txtparam;
                                _DeviceKind = devicekind;
                                _OutsideAltDevice = outsidealtdevice;
                                _InsideAltDevice = insidealtdevice;
                                _StartDevice = startdevice;
                                _EndDevice = enddevice;
                                _RouteKind = routekind;
                                _CControlError = "拆分调度任务得到的设备指令与详细路径的检索到的关联设备指令不匹配，系统作为没有关联设备指令处理！";
                                return false;
                            }
                        }
                        else
                        { //本任务是关联任务
                            // No associated step: the fields are reset from the snapshot, and
                            // false lets the caller send minMidx.
                            _DeviceIdx = deviceidx;
                            _routeID = routeId;
                            _serialNumber = serialnumber;
                            _ManageTaskIdx = managetaskidx;
                            _ManageKindIdx = managekindidx;
                            _DeviceOrder = deviceorder;
                            _LockedState = lockedstate;
                            _Associate = associate;
                            _ManTaskReserve = mantaskreserver;
                            _AheadDetect = aheaddetect;
                            _NumParam1 = numparam1;
                            _NumParam2 = numparam2;
                            _NumParam3 = numparam3;
                            _NumParam4 = numparam4;
                            _NumParam5 = numparam5;
                            _NumParam6 = numparam6;
                            _TxtParam = txtparam;
                            _DeviceKind = devicekind;
                            _OutsideAltDevice = outsidealtdevice;
                            _InsideAltDevice = insidealtdevice;
                            _StartDevice = startdevice;
                            _EndDevice = enddevice;
                            _RouteKind = routekind;
                            return false;
                        }
                    }
                    else
                    {
                        // The detection conditions for this step are not met yet.
                        return true;
                    }
                }
                else
                {
                    // The step's route device is locked and the caller asked for the lock to be
                    // checked.
                    return true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dvT = null;
            }
        }

        /// <summary>
        /// Returns true when the step minMidx passes every pre-send condition. The device checked
        /// is taken from the _DeviceIdx field, so when a caller passes a partner step's index, the
        /// loaded step's device is still the one examined. Besides checking, the method can raise
        /// device alarms, claim or clear T_Base_PLC_Ask handshake rows, link double-fork tasks and
        /// rebuild routes, so calling it has effects in the database.
        /// </summary>
        public bool AheadDetectOK(int minMidx,string _AheadDetect)
        {
            DataView dvT, dvT1;
            DataTable dvT2;
            int[] deviceState;
            int[] lastMessage;
         
            try
            {
                int deviceidx = _DeviceIdx;
                int minMidxP = minMidx;
                int managetaskidx = ccf.GetManageTaskIndexfromMonitor(minMidxP);
                int managekindidx = ccf.GetManageTaskKindIndexFromMonitor(minMidxP);
                int devicekind = ccf.GetDeviceKindIdx(deviceidx);
                devinfo = CGetInfo.GetDeviceInfo(deviceidx);
                #region Opc服务器
                // The PLC status read is done only for devices whose CommType is OPCClient. Other
                // devices go straight to the table-based checks below.
                if (devinfo.CommType == "OPCClient")
                {
                    try
                    { 
                        // The device status is read only for OPC clients. A read error or null
                        // data blocks the send. The read stores the new state in the cached
                        // device, so the state cached before it is kept for the comparison below.
                        lastMessage = devinfo.ReturnMessage;
                        deviceState = CStaticClass.GetDeviceState(deviceidx);
                    }
                    catch (Exception o)
                    {
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("获取状态时：" + o.Message) < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "获取状态时：" + o.Message, true);
                        }

                        return false;

                    }
                    // A read that returns no data blocks the send, and the message is flashed
                    // once.
                    if (deviceState == null)
                    {
                        if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("发送命令时，提前检测没收到PLC数据！") < 0)
                        {
                            FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "发送命令时，提前检测没收到PLC数据！", true);
                        }
                        return false;
                    }
                    // A status value of 1, or any value of 30 or more, blocks the send. Only
                    // values of 30 and up can raise an alarm.
                    if (deviceState[1] == 1 || deviceState[1]>=30)
                    {
                        if (deviceState[1]>=30)
                        {
                            devinfo = CGetInfo.GetDeviceInfo(deviceidx);
                            // A device row already stamped with this step in F_ErrorTaskNo means
                            // the alarm was already raised for this step, so the method just waits
                            // quietly.
                            string sttt = "SELECT F_DeviceIndex FROM T_Base_Device where F_DeviceIndex=" + deviceidx + " and F_ErrorTaskNo=" + minMidxP + "";
                            dvT2 = dbo.ExceSQL(sttt).Tables[0];
                            if (dvT2.Rows.Count >= 1) //该设备巷道的状态报警已经报出
                            {
                                return false; ///防止报警影响正常任务
                            }
                            else
                            {
                                // Stamping the step number makes the query above find the row on
                                // later calls, so the alarm for one step is raised at most once
                                // while the stamp stays.
                                dbo.ExceSQL("update T_Base_Device set F_ErrorTaskNo= " + minMidxP + "  where F_DeviceIndex= " + deviceidx + "");//设备巷道状态报警
                                // The alarm is raised only when the first two status values differ
                                // from the message cached before this read.
                                if (!CStaticClass.IsEquals(lastMessage, deviceState, 2))
                                {
                                    // The error key is the device kind followed by the status code
                                    // as three digits. For example, kind 1 and status 35 give
                                    // "1035", which is 1035.
                                    int errsFlag = Convert.ToInt32(_DeviceKind + deviceState[1].ToString("000"));
                                    errs = CGetInfo.GetErrorInfo(errsFlag);
                                    if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("设备索引" + deviceidx + "有故障：" + errs.ErrorName) < 0)
                                    {
                                        FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "设备索引" + deviceidx + "有故障：" + errs.ErrorName, true);
                                    }

                                    // The balloon stays up for 10000 milliseconds and repeats the
                                    // device name, index and error name.
                                    FrmMain.FormInstance.notifyIcon1.BalloonTipText = "警告:" + devinfo.DeviceName + "," + deviceidx + "发生故障：" + errs.ErrorName;
                                    FrmMain.FormInstance.notifyIcon1.ShowBalloonTip(10000, "警告", devinfo.DeviceName + "," + deviceidx + "发生故障：" + errs.ErrorName, ToolTipIcon.Warning);
                                    // IO_Control gets the error text only for kind 1 manage tasks,
                                    // while T_Manage_Task FERRORCODE is updated for every kind.
                                    if (managekindidx == 1)
                                    {
                                        dboM.ExceSQL("update IO_Control set ERROR_TEXT='准备执行管理任务时：" + devinfo.DeviceName + "," + deviceidx + errs.ErrorName + "' where Control_ID=" + managetaskidx + "");
                                    }
                                    dbo.ExceSQL("update T_Manage_Task set FERRORCODE='准备执行管理任务时：" + devinfo.DeviceName + "," + deviceidx + errs.ErrorName + "' where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + managetaskidx + "");
                                }
                            }

                        }

                        return false;
                    }
                }
                #endregion
                // iUstd is the manage task's FCONTROLTASKTYPE. Both handshake blocks below run
                // only when it is 1.
                int iUstd = ccf.GetFCONTROLTASKTYPEFromManageTask(managekindidx, managetaskidx);//FCONTROLTASKTYPE 1 提前检测改道
                // This handshake runs when the correlated device index for this device is 0 and
                // the control task type is 1. A missing correlation array blocks the send.
                if (ccf.GetCorrel_DeviceIndex(devinfo.DeviceIndex, true) == 0
                    && iUstd == 1)  //移货任务 出库改道
                {
                    string[] Corr = ccf.GetCorrel_DeviceInfo(devinfo.DeviceIndex, true);
                    if (Corr == null)
                    {
                        return false;
                    }
                    // The photo-eye readings named by Corr[5] and Corr[2] must both be 1.
                    // Otherwise the step waits, and the detection list below is never reached.
                    if (CStaticClass.GetDevicePhotoelectric(Corr[5]) == 1
                        && CStaticClass.GetDevicePhotoelectric(Corr[2]) == 1)
                    {
                        // A T_Base_PLC_Ask row of this device carrying this step and a non-empty
                        // remark means this step already claimed the handshake and is waiting for
                        // the other side.
                        dvT = dbo.ExceSQL("SELECT F_TaskIndex,F_DeviceIndex,F_Remark FROM T_Base_PLC_Ask WHERE (F_TaskIndex =" + minMidxP + ") AND (F_Remark <> '') AND (F_DeviceIndex=" + devinfo.DeviceIndex + ")").Tables[0].DefaultView;
                        if (dvT.Count > 0)
                        {//等待对方就位
                            // The other side counts as ready when the IO status is not
                            // single-fork-run, or when photo-eye Corr[6] is 1 while Corr[4] is 0.
                            // Only the photo-eye case lets the step through, after it tries to
                            // pair with another first-step task on this device. The status-only
                            // case keeps waiting.
                            if (GetIOControlStatus(minMidx) != CGeneralFunction.TASKSINGLEFORKRUN
                                || (CStaticClass.GetDevicePhotoelectric(int.Parse(Corr[6])) == 1
                                && CStaticClass.GetDevicePhotoelectric(int.Parse(Corr[4])) == 0))
                            {
                                if (CStaticClass.GetDevicePhotoelectric(int.Parse(Corr[6])) == 1
                                && CStaticClass.GetDevicePhotoelectric(int.Parse(Corr[4])) == 0) //对方横移光电到位，而本横移没有走
                                { //对方已到位，优先执行对方
                                    int ss = GetEnableDoubleForkManageTask(1, devinfo.DeviceIndex, managetaskidx);
                                    if (ss > 0)
                                    {

                                        // The two tasks get each other's FID in
                                        // F_RELATIVECONTORLID, and the partner is switched to fork
                                        // '0' in both T_Manage_Task and T_Monitor_Task before its
                                        // route is rebuilt.
                                        dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + ss + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + managetaskidx + "");
                                        dbo.ExecuteSql("update T_Manage_Task set FUseAwayFork='0',F_RELATIVECONTORLID=" + managetaskidx + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + ss + "");

                                        dbo.ExecuteSql("update T_Monitor_Task set F_UseAwayFork='0' where F_ManageTASKKINDINDEX=" + managekindidx + " and F_ManageTaskIndex=" + ss + "");


                                        // Rebuilds the partner's monitor steps for fork '0' from
                                        // this device on. The step returns true even when no
                                        // partner was found.
                                        AlterRoutePath(managekindidx, ss, iUstd, '0', devinfo.DeviceIndex);
                                    }
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else if (CStaticClass.GetDevicePhotoelectric(int.Parse(Corr[4])) == 1) //双伸机构移动中，对方也动作，则一起等
                            {
                                // Both sides are moving, so the remark is refreshed with the
                                // current time and the step waits. Dropping the trailing Z of the
                                // "u" format leaves "yyyy-MM-dd HH:mm:ss".
                                DateTime dTFromThread = DateTime.Now;
                                string strDTFromThread = dTFromThread.ToString("u");
                                strDTFromThread = strDTFromThread.Substring(0, strDTFromThread.Length - 1);
                                dbo.ExecuteSql("update T_Base_PLC_Ask set F_Remark='" + strDTFromThread + "' where (F_DeviceIndex=" + devinfo.DeviceIndex + ")");
                                return false; //等待时间计算开始
                            }
                            else 
                            {//对方任务执行完成
                                // The other side has finished, so the handshake row is cleared
                                // (task 0, empty remark) and the step may go.
                                dbo.ExecuteSql("update T_Base_PLC_Ask set F_TaskIndex=0,F_Remark='' where (F_DeviceIndex=" + devinfo.DeviceIndex + ")");
                                return true;
                            }
                        }
                        else //对方没有任务
                        {
                            // No claim by this step: if the device's ask row is free (task 0,
                            // empty remark), it is claimed with this step and a timestamp. The
                            // task is switched to fork '1', its route is rebuilt, and the step
                            // waits. A row held by another step falls through to the detection
                            // list.
                            dvT = dbo.ExceSQL("SELECT F_TaskIndex,F_DeviceIndex,F_Remark FROM T_Base_PLC_Ask WHERE (F_TaskIndex =0) AND (F_Remark = '') AND (F_DeviceIndex=" + devinfo.DeviceIndex + ")").Tables[0].DefaultView;
                            if (dvT.Count > 0)
                            { //对方空闲
                                DateTime dTFromThread = DateTime.Now;
                                string strDTFromThread = dTFromThread.ToString("u");
                                strDTFromThread = strDTFromThread.Substring(0, strDTFromThread.Length - 1);
                                dbo.ExecuteSql("update T_Base_PLC_Ask set F_TaskIndex=" + minMidxP + ",F_Remark='" + strDTFromThread
                                                    + "' where (F_DeviceIndex=" + devinfo.DeviceIndex + ")");
                                dbo.ExecuteSql("update T_Monitor_Task set F_UseAwayFork='1' where F_ManageTASKKINDINDEX=" + managekindidx + " and F_ManageTaskIndex=" + managetaskidx + "");

                                dbo.ExecuteSql("update T_Manage_Task set FUseAwayFork='1' where F_ManageTASKKINDINDEX=" + managekindidx + " and FID=" + managetaskidx + "");
                                AlterRoutePath(managekindidx, managetaskidx, iUstd, '1', devinfo.DeviceIndex);
                                return false; //
                            }
                        }
                    }
                    else
                    {
                        // The two photo-eyes from Corr are not both 1.
                        return false;
                    }
                }
                if (_AheadDetect != "" && _AheadDetect != null)
                {
                    char[] SplitHC = new char[] { ';' };
                    string[] Sa = _AheadDetect.Split(SplitHC);
                    char[] SplitHT = new char[] { '.' };
                    int IFNU;
                    IFNU = 0;
                    int IFNU1 = 1;
                    int Tw;

                    foreach (string SaA in Sa)
                    {
                        if (SaA.Trim().Length > 0)
                        {
                            if (SaA.Trim().Substring(0, 1).ToUpper() == "H") //当前设备是否有货
                            {
                                // H means "must hold goods". For kind 9 devices it is read from
                                // T_ITEMDEVICESTATION with FSTATUS '1002' through dboM. For other
                                // kinds the device's F_HaveGoods is ANDed in, and a missing device
                                // row leaves the result unchanged.
                                devicekind = ccf.GetDeviceKindIdx(Convert.ToInt32(SaA.Trim().Substring(1)));
                                if (devicekind == 9) //为输送机类型设备，不是PLC巷道设备
                                {
                                    if (dboM.ExceSQL("SELECT FID FROM T_ITEMDEVICESTATION WHERE (FCODE = '" + SaA.Trim().Substring(1) + "') AND (FSTATUS = '1002')").Tables[0].DefaultView.Count > 0)
                                    {
                                        IFNU1 &= 1;
                                    }
                                    else
                                    {
                                        IFNU1 = 0;
                                    }
                                }
                                else
                                {
                                    dvT1 = dbo.ExceSQL("SELECT F_DeviceIndex, F_HaveGoods FROM T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(SaA.Trim().Substring(1)) + "").Tables[0].DefaultView;
                                    if (dvT1.Count > 0)
                                    {
                                        IFNU1 &= Convert.ToInt32(dvT1[0]["F_HaveGoods"]);
                                    }
                                }

                            }
                            else if (SaA.Trim().Substring(0, 1).ToUpper() == "N") //当前设备是否为空
                            {
                                // N means "must be empty": F_HaveGoods is added, so any device
                                // holding goods makes IFNU non-zero. N items for kind 9 devices
                                // are not checked.
                                devicekind = ccf.GetDeviceKindIdx(Convert.ToInt32(SaA.Trim().Substring(1)));
                                if (devicekind != 9) //不是输送机类型设备
                                {
                                    dvT1 = dbo.ExceSQL("SELECT F_DeviceIndex, F_HaveGoods FROM T_Base_Device where  F_DeviceIndex=" + Convert.ToInt32(SaA.Trim().Substring(1)) + "").Tables[0].DefaultView;
                                    if (dvT1.Count > 0)
                                    {
                                        IFNU += Convert.ToInt32(dvT1[0]["F_HaveGoods"]);
                                    }
                                }

                            }
                            else if (SaA.Trim().Substring(0, 1).ToUpper() == "I") //设备状态
                            {
                                deviceState = CStaticClass.GetDeviceState(Convert.ToInt32(SaA.Trim().Substring(1)));
                                if (deviceState != null)
                                {
                                    IFNU += deviceState[1];
                                }
                            }
                            else if (SaA.Trim().Substring(0, 1).ToUpper() == "D") //光电检测
                            { //设备编号.光电检测编号
                                // D items are "device.bit". An item without a '.' throws when
                                // DBITA[1] is read, and the exception leaves this method. Parts
                                // that do not parse count as 0.
                                string[] DBITA = SaA.Trim().Substring(1).Split(SplitHT);
                                int dif1 = 0;
                                int dif2 = 0;
                                int.TryParse(DBITA[0], out dif1);
                                int.TryParse(DBITA[1], out dif2);
                                // A negative device number means the bit must read 1, and it is
                                // ANDed into IFNU1. A positive number means it must read 0, and it
                                // is added to IFNU. A reading of -1 fails the whole check at once.
                                if (dif1 < 0)
                                {
                                    Tw = CStaticClass.GetDevicePhotoelectric(-dif1, dif2);
                                    if (Tw == -1)
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        IFNU1 &= Tw;
                                    }
                                }
                                else
                                {
                                    Tw = CStaticClass.GetDevicePhotoelectric(dif1, dif2);
                                    if (Tw == -1)
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        IFNU += Tw;
                                    }

                                }

                            }
                        }
                    }
                    // Any item that fails makes the step wait. For example, "H12;N13" with device
                    // 12 empty gives IFNU1 0, which returns false.
                    if (IFNU != 0 || IFNU1 != 1)
                    {
                        return false;
                    }
                }
                //在双伸机构换工位时，双伸机构之间的动作关系控制。
                if (devinfo.DeviceKind == 1 //堆垛机设备
                    && devinfo.IfCorrelDoubleFork == "1" //联动双伸机构
                    && ccf.GetDeviceOrderFromMonitor(minMidx) == 4
                    && iUstd == 1) //移货任务 出库改道
                {
                    string[] monRe = CGeneralFunction.GetDoubleForkMonitorInfo(minMidx, devinfo.DeviceIndex);
                    if (monRe == null)
                    {//另一个双伸机构没有任务
                        // With no partner step, a positive correlated index starts the handshake
                        // on the ask row of the station named by CorrA[0]. A missing correlation
                        // array blocks the send.
                        if (ccf.GetCorrel_DeviceIndex(minMidx) > 0)
                        {
                            string[] CorrA = ccf.GetCorrel_DeviceInfo(minMidx);
                            if (CorrA == null)
                            {
                                return false;
                            }
                            // Photo-eye CorrA[5] must read 1 before the handshake is tried.
                            // Otherwise the method falls through to the AGV check and returns
                            // true.
                            if (CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[5])) == 1)
                            {
                                dvT = dbo.ExceSQL("SELECT F_TaskIndex,F_DeviceIndex,F_Remark FROM T_Base_PLC_Ask WHERE (F_TaskIndex =" + minMidxP + ") AND (F_Remark <> '') AND (F_DeviceIndex=" + CorrA[0] + ")").Tables[0].DefaultView;
                                if (dvT.Count > 0)
                                {//等待对方就位
                                    // From here on CorrA describes the other side, loaded from
                                    // CorrA[8]. The photo-eye tests and the ask-row updates below
                                    // use its entries.
                                    CorrA = ccf.GetCorrelOther_DeviceInfo(Convert.ToInt32(CorrA[8]));
                                    if (GetIOControlStatus(minMidxP) != CGeneralFunction.TASKSINGLEFORKRUN
                                        || (CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[5])) == 1
                                        && CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[4])) == 0))
                                    {
                                        if (CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[5])) == 1
                                            && CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[4])) == 0)
                                        {
                                            // Looks for another task of control type 1 on this
                                            // stacker that is waiting first in its manage task
                                            // with the same coordinates as the station's lane
                                            // gate.
                                            int ss = GetEnableDoubleForkManageTask(1, devinfo.DeviceIndex, int.Parse(CorrA[0]), managetaskidx);
                                            if (ss > 0)
                                            {
                                                // When both tasks end at the same lane limit column
                                                // and are kind 1, both IO_CONTROL rows are set to
                                                // single-fork-run and the step may go. Otherwise the
                                                // tasks are only linked through F_RELATIVECONTORLID
                                                // and the step waits.
                                                if (IfInSameLimitX(managetaskidx, ss, managekindidx) && managekindidx == 1)
                                                {
                                                    dboM.ExecuteSql(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKSINGLEFORKRUN + " WHERE (CONTROL_ID = " + managetaskidx + ")");
                                                    dboM.ExecuteSql(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKSINGLEFORKRUN + " WHERE (CONTROL_ID = " + ss + ")");
                                                    return true;
                                                }
                                                dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + ss + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + managetaskidx + "");
                                                dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + managetaskidx + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + ss + "");
                                                return false;
                                            }
                                            return false;
                                        }
                                        return false;
                                    }
                                    else if (CStaticClass.GetDevicePhotoelectric(int.Parse(CorrA[4])) == 1)
                                    {
                                        DateTime dTFromThread = DateTime.Now;
                                        string strDTFromThread = dTFromThread.ToString("u");
                                        strDTFromThread = strDTFromThread.Substring(0, strDTFromThread.Length - 1);
                                        dbo.ExecuteSql("update T_Base_PLC_Ask set F_Remark='" + strDTFromThread + "' where (F_DeviceIndex=" + int.Parse(CorrA[0]) + ")");
                                        return false;
                                    }
                                    else
                                    {
                                        dbo.ExecuteSql("update T_Base_PLC_Ask set F_TaskIndex=0,F_Remark='' where (F_DeviceIndex=" + int.Parse(CorrA[0]) + ")");
                                        return true;
                                    }
                                }
                                // When the station's ask row is free, it is claimed with this step
                                // and a timestamp, and the step waits. A row held elsewhere falls
                                // through and the step passes.
                                dvT = dbo.ExceSQL("SELECT F_TaskIndex,F_DeviceIndex,F_Remark FROM T_Base_PLC_Ask WHERE (F_TaskIndex =0) AND (F_Remark = '') AND (F_DeviceIndex=" + int.Parse(CorrA[0]) + ")").Tables[0].DefaultView;
                                if (dvT.Count > 0)
                                { //对方空闲
                                    DateTime dTFromThread = DateTime.Now;
                                    string strDTFromThread = dTFromThread.ToString("u");
                                    strDTFromThread = strDTFromThread.Substring(0, strDTFromThread.Length - 1);
                                    dbo.ExecuteSql("update T_Base_PLC_Ask set F_TaskIndex=" + minMidxP + ",F_Remark='" + strDTFromThread
                                                        + "' where (F_DeviceIndex=" + int.Parse(CorrA[0]) + ")");
                                    return false;
                                }
                            }
                        }
                    }
                    else //另一个双伸机构有任务
                    {
                        // When the partner has a step, each step's change-fork cell is looked up
                        // ("-" means none). Only when exactly one of the two has such a cell are
                        // that step's coordinates rewritten. Two "-" results, or two cells, change
                        // nothing.
                        string ColumState = IfLimitCellChangeFork(minMidx);
                        string ColumStates = IfLimitCellChangeFork(int.Parse(monRe[0]));
                        if (ColumState == "-" || ColumStates == "-")
                        {
                            if (ColumState != "-" && ColumStates == "-")
                            {
                                ChangeEndCellCode(minMidx, ColumState, devinfo.DeviceIndex);
                            }
                            else if (ColumStates != "-" && ColumState == "-")
                            {
                                ChangeEndCellCode(int.Parse(monRe[0]), ColumStates, devinfo.DeviceIndex);
                            }
                        }
                    }
                }
                //AGV双工位
                if (devinfo.DeviceKind == 6
                    && devinfo.IfCorrelDoubleFork == "1"
                    && ccf.GetDeviceOrderFromMonitor(minMidx) == 1
                    && iUstd == 1)
                {
                    string[] monRe = CGeneralFunction.GetDoubleForkMonitorInfo(minMidx, devinfo.DeviceIndex);
                    if (monRe == null)
                    {//另一个工位没有任务
                        if (GetIOControlStatus(minMidxP) != CGeneralFunction.TASKSINGLEFORKRUN)
                        {//本任务尚未执行

                            // The neighbouring station comes from GetAGVCorrelIndex. A step whose
                            // NumParam2 cannot be read (-1) is let through alone.
                            int mIndexConid = GetAGVCorrelIndex(minMidxP);
                            if (mIndexConid != -1)
                            {
                                // A found task is either set to single-fork-run together with this
                                // one (same limit, kind 1) or linked through F_RELATIVECONTORLID.
                                // Both cases return true, while no found task returns false and
                                // the step waits.
                                int ss = GetAGVEnableDoubleForkManageTask(1, mIndexConid);

                                if (ss > 0)
                                {
                                    if (IfInSameLimitX(managetaskidx, ss, managekindidx) && managekindidx == 1)
                                    {
                                        dboM.ExecuteSql(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKSINGLEFORKRUN + " WHERE (CONTROL_ID = " + managetaskidx + ")");
                                        dboM.ExecuteSql(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKSINGLEFORKRUN + " WHERE (CONTROL_ID = " + ss + ")");
                                        return true;
                                    }
                                    else
                                    {
                                        dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + ss + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + managetaskidx + "");
                                        dbo.ExecuteSql("update T_Manage_Task set F_RELATIVECONTORLID=" + managetaskidx + " where F_ManageTaskKindIndex=" + managekindidx + " and FID=" + ss + "");
                                        return true;
                                    }

                                }          
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return true;
                            }


                        }
                        else
                        { //单伸机构正在运行 
                            return true;
                        }

                    }
                }
                // Every applicable check passed, or no check applied to this step.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dvT = null;
                dvT1 = null;
                dvT2 = null;
            }


        }
  
        /// <summary>
        /// 读取一条CMonitorTask的设备指令信息
        /// </summary>
        /// <param name="minMidx">CMonitorTask的索引</param>
        /// <returns>true取得设备指令信息</returns>
        public bool GetSendInfo(int minMidx)
        {
            DataView dv;
            try
            {

                // Loads one row of V_Monitor_Route_Device. Nullable columns fall back to defaults:
                // "" for the detect list, "-" for the text parameter, 0 for numbers, -1 for the
                // correlated fork and 65535 for the AGV number. Serial number, route, device,
                // command, manage task, device kind, start, end and route kind are converted
                // directly, and a null there makes Convert.ToInt32 throw.
                string sqlString = "";
                sqlString = "SELECT F_DeviceKindIndex,F_NumParam1,F_NumParam2,F_NumParam3,F_NumParam4" +
                ",F_NumParam5,F_NumParam6,F_TxtParam,F_AheadDetect,F_ManTaskReserve,F_LockedState" +
                ",F_Associate,F_SerialNumber,F_RouteID,F_DeviceIndex,F_DeviceCommandIndex" +
                ",F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_OutsideAltDevice,F_InsideAltDevice,F_StartDevice,F_EndDevice,F_RouteKind "
                 + ",F_CorrelDoubleFork,F_UseAwayFork,F_AgvNo "
                + " FROM  V_Monitor_Route_Device where F_MonitorIndex=" + minMidx;
                dv = dbo.ExceSQL(sqlString).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    if (dv[0]["F_AheadDetect"] != DBNull.Value)
                    {
                        _AheadDetect = dv[0]["F_AheadDetect"].ToString();
                    }
                    else
                    {
                        _AheadDetect = "";
                    }
                    if (dv[0]["F_ManTaskReserve"] != DBNull.Value)
                    {
                        _ManTaskReserve = Convert.ToInt32(dv[0]["F_ManTaskReserve"]);
                    }
                    else
                    {
                        _ManTaskReserve = 0;
                    }
                    if (dv[0]["F_Associate"] != DBNull.Value)
                    {
                        _Associate = Convert.ToInt32(dv[0]["F_Associate"]);
                    }
                    else
                    {
                        _Associate = 0;
                    }
                    if (dv[0]["F_LockedState"] != DBNull.Value)
                    {
                        _LockedState = Convert.ToInt32(dv[0]["F_LockedState"]);
                    }
                    else
                    {
                        _LockedState = 0;
                    }
                    if (dv[0]["F_NumParam1"] != DBNull.Value)
                    {
                        _NumParam1 = Convert.ToInt32(dv[0]["F_NumParam1"]);
                    }
                    else
                    {
                        _NumParam1 = 0;
                    }
                    if (dv[0]["F_NumParam2"] != DBNull.Value)
                    {
                        _NumParam2 = Convert.ToInt32(dv[0]["F_NumParam2"]);
                    }
                    else
                    {
                        _NumParam2 = 0;
                    }
                    if (dv[0]["F_NumParam3"] != DBNull.Value)
                    {
                        _NumParam3 = Convert.ToInt32(dv[0]["F_NumParam3"]);
                    }
                    else
                    {
                        _NumParam3 = 0;
                    }
                    if (dv[0]["F_NumParam4"] != DBNull.Value)
                    {
                        _NumParam4 = Convert.ToInt32(dv[0]["F_NumParam4"]);
                    }
                    else
                    {
                        _NumParam4 = 0;
                    }
                    if (dv[0]["F_NumParam5"] != DBNull.Value)
                    {
                        _NumParam5 = Convert.ToInt32(dv[0]["F_NumParam5"]);
                    }
                    else
                    {
                        _NumParam5 = 0;
                    }
                    if (dv[0]["F_NumParam6"] != DBNull.Value)
                    {
                        _NumParam6 = Convert.ToInt32(dv[0]["F_NumParam6"]);
                    }
                    else
                    {
                        _NumParam6 = 0;
                    }
                    if (dv[0]["F_TxtParam"] != DBNull.Value)
                    {
                        _TxtParam = dv[0]["F_TxtParam"].ToString();
                    }
                    else
                    {
                        _TxtParam = "-";
                    }
                    // These columns have no null fallback; the exception from a null value is
                    // rethrown to the caller.
                    _serialNumber = Convert.ToInt32(dv[0]["F_SerialNumber"]);
                    _routeID = Convert.ToInt32(dv[0]["F_RouteID"]);
                    _DeviceIdx = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                    _DeviceOrder = Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
                    _ManageKindIdx = Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
                    _ManageTaskIdx = Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
                    _DeviceKind = Convert.ToInt32(dv[0]["F_DeviceKindIndex"]);
                    if (dv[0]["F_OutsideAltDevice"] != DBNull.Value)
                    {
                        _OutsideAltDevice = Convert.ToInt32(dv[0]["F_OutsideAltDevice"]);
                    }
                    else
                    {
                        _OutsideAltDevice = 0;
                    }

                    if (dv[0]["F_InsideAltDevice"] != DBNull.Value)
                    {
                        _InsideAltDevice = Convert.ToInt32(dv[0]["F_InsideAltDevice"]);
                    }
                    else
                    {
                        _InsideAltDevice = 0;
                    }
                    _StartDevice = Convert.ToInt32(dv[0]["F_StartDevice"]);
                    _EndDevice = Convert.ToInt32(dv[0]["F_EndDevice"]);
                    _RouteKind = Convert.ToInt32(dv[0]["F_RouteKind"]);
                    if (dv[0]["F_CorrelDoubleFork"] != DBNull.Value)
                    {
                        _CorrelDoubleFork = Convert.ToInt32(dv[0]["F_CorrelDoubleFork"]);
                    }
                    else
                    {
                        _CorrelDoubleFork = -1;
                    }
                    if (dv[0]["F_AgvNo"] != DBNull.Value)
                    {
                        _AgvNo = Convert.ToInt32(dv[0]["F_AgvNo"]);
                    }
                    else
                    {
                        _AgvNo = 65535;
                    }
                    return true;
                }
                else
                {
                    // No row for this index: the method returns false and the fields keep the
                    // previous step's values.
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dv = null;
            }
        }


        /// <summary>
        /// 发送CMonitorTask中的一条设备命令
        /// </summary>
        /// <param name="MonitorIndex">CMonitorTask的索引。</param>
        /// <returns>true成功 false 失败</returns>
        public bool SendMonitorTask(int MonitorIndex)
        {
            // Sends one monitor step and returns true when the command was sent or queued as an
            // optimize child task. False means the step has to wait or the send failed. The index
            // it actually sends can differ from the argument when a linked double-fork partner
            // should go first.
            int flag = 0;
            bool sendOrder = false;
            int[] dd;
            string[] monRe;
            // Everything below reads the shared fields, so the whole selection, check and send
            // runs under the instance lock.
            lock (thisLock)
            {
                //优化处理双伸机构，以判断双伸机构任务谁先排队
                MonitorIndex = GetDoubleForkMinRouteTask(MonitorIndex);
               
                // The possibly swapped index is loaded, so every check and send below works on the
                // step actually being sent.
                if (!GetSendInfo(MonitorIndex))
                    return false;
                #region 优化任务发送
              // Kind 4 manage tasks skip GetFirstDeviceIFLocked, so no reroute, lock, reservation
              // or associate check applies to them, only the detection below.
              if (ccf.GetManageTaskKindIndexFromMonitor(MonitorIndex) == 4)
                {
                    // The detection list here comes from GetBeDetectedDevices for the device, not
                    // from the step's F_AheadDetect.
                    if (!AheadDetectOK(MonitorIndex,ccf.GetBeDetectedDevices(_DeviceIdx)))
                    {

                        return false;
                    }
                    // MessageIndex is set to 1 and read back as the flag argument passed to
                    // SendDeviceOrder.
                    CStaticClass.MessageIndex = 1;
                    flag = CStaticClass.MessageIndex;

                    sdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                    // Same reordering as in GetFirstDeviceIFLocked: kinds 1 and 6 get all six
                    // values, kind 4 only NumParam1, and other kinds only NumParam4.
                    dd = new int[] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };//准备发送的数据

                    #region 发送命令
                    
                        // In this branch, kinds 1 and 6 always send directly; only kind 4 can be
                        // turned into an optimize child task.
                        if (_DeviceKind == 1 || _DeviceKind == 6)//双伸机构
                        {
                            sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx,
                                                                   dd[0], dd[1], dd[2], dd[3], dd[4], dd[5]);
                        }
                        else if (_DeviceKind == 4)
                        {
                            if (ccf.NeedOptimize(_DeviceIdx)) //需要堆垛机运行过程中同时优化
                            {
                                ccf.InsertMonitorOptimizeChildTask(MonitorIndex);
                                sendOrder = true;
                            }
                            else
                                sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx, dd[2]);//堆垛机/起吊机，斜行车等的上走台
                        }
                        else
                        {
                            sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx,
                                                         dd[5]);
                        }

                        #endregion
                    // A failed send shows the communication layer's error once and leaves the step
                    // unsent, so a later pass tries it again.
                    if (!sendOrder)
                    {
                        if (sdo.CommLayerError != null)
                        {
                            if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(sdo.CommLayerError) < 0)
                            {
                                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", sdo.CommLayerError, true);
                            }
                        }
                        return false;
                    }
                    else
                    {
                        // SendOrderSuccess records the sent step for its manage task, device and
                        // route.
                        ccf.SendOrderSuccess(_ManageKindIdx, _ManageTaskIdx, MonitorIndex, _DeviceIdx, _routeID);
                        devinfo = CGetInfo.GetDeviceInfo(_DeviceIdx);
                        // For an in-sync linked double fork, the partner step is recorded as sent
                        // too. It uses monRe[0] as its monitor index, monRe[2] as its device and
                        // monRe[3] as its route.
                        if (devinfo.IfCorrelDoubleFork == "1" && CGeneralFunction.DoubleForkIfSync(MonitorIndex, _DeviceIdx, _DeviceKind))
                        {
                            monRe = CGeneralFunction.GetDoubleForkMonitorInfo(MonitorIndex, _DeviceIdx);
                            if (monRe != null)
                            {
                                ccf.SendOrderSuccess(ccf.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe[0])), ccf.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe[0])), Convert.ToInt32(monRe[0]), Convert.ToInt32(monRe[2]), Convert.ToInt32(monRe[3]));
                            }
                        }
                    }
                    return true;
                }
                #endregion
                #region 正常管理设备任务发送设备指令
                // False from the gate means the fields hold this step's row again, even when an
                // associated step was sent inside the gate.
                if (!GetFirstDeviceIFLocked(MonitorIndex, true))
                {
                 
                    CStaticClass.MessageIndex = 1;
                    flag = CStaticClass.MessageIndex;

                    sdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(_DeviceIdx);
                    dd = new int[] { _NumParam2, _NumParam3, _NumParam1, _NumParam5, _NumParam6, _NumParam4 };//准备发送的数据
                   
                    if (dd == null)
                    {
                        _CControlError += "发送命令时不能取得设备坐标！";
                        return false;
                    }
                    #region 发送命令
                    //不需要写错误校验值，因为该完成命令是从PLC返回的
                    if (_DeviceKind == 1 || _DeviceKind == 6)//双伸机构
                    {
                        // In the normal branch, kinds 1, 6 and 4 can each be turned into an
                        // optimize child task instead of a direct send.
                        if (ccf.NeedOptimize(_DeviceIdx)) //需要堆垛机运行过程中同时优化
                        {
                            ccf.InsertMonitorOptimizeChildTask(MonitorIndex);
                            sendOrder = true;
                        }
                        else
                            sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx,
                                                                dd[0], dd[1], dd[2], dd[3], dd[4], dd[5]);
                    }
                    else if (_DeviceKind == 4)
                    {

                        if (ccf.NeedOptimize(_DeviceIdx)) //需要堆垛机运行过程中同时优化
                        {
                            ccf.InsertMonitorOptimizeChildTask(MonitorIndex);
                            sendOrder = true;
                        }
                        else
                            sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx, dd[2]);//堆垛机/起吊机，斜行车等的上走台
                    }
                    else
                    {
                        sendOrder = sdo.SendDeviceOrder(flag, MonitorIndex, _DeviceOrder, _DeviceIdx,
                                                     dd[5]);
                    }
                    #endregion
                    // Same failure handling as in the optimize branch: the error is shown once and
                    // nothing is marked as sent.
                    if (!sendOrder)
                    {
                        if (sdo.CommLayerError != null)
                        {

                            if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(sdo.CommLayerError) < 0)
                            {
                                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", sdo.CommLayerError, true);

                            }
                        }
                        return false;
                    }
                    else
                    {
                        //表示该命令已经发送过了
                        dbo.ExecuteSql("update T_Monitor_Task set F_SendFlag='1' where F_MonitorIndex=" + MonitorIndex + "");
                        // The step is first flagged as sent in T_Monitor_Task, then recorded
                        // through SendOrderSuccess, together with the partner step when the forks
                        // run in sync.
                        ccf.SendOrderSuccess(_ManageKindIdx, _ManageTaskIdx, MonitorIndex, _DeviceIdx, _routeID);
                        devinfo = CGetInfo.GetDeviceInfo(_DeviceIdx);
                        if (devinfo.IfCorrelDoubleFork == "1" && CGeneralFunction.DoubleForkIfSync(MonitorIndex, _DeviceIdx, _DeviceKind))
                        {
                            monRe = CGeneralFunction.GetDoubleForkMonitorInfo(MonitorIndex, _DeviceIdx);
                            if (monRe != null)
                            {
                                ccf.SendOrderSuccess(ccf.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe[0])), ccf.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe[0])), Convert.ToInt32(monRe[0]), Convert.ToInt32(monRe[2]), Convert.ToInt32(monRe[3]));
                            }
                        }
                    }
                    return true;
                }
                else
                    return false;
                #endregion
            }
        }

        /// <summary>
        /// 根据运行任务的监管任务序列，获得本监管任务中的设备
        /// </summary>
        /// <param name="monitorIndex">设备监管任务索引</param>
        /// <returns>返回设备编号</returns>
        private int GetDeviceFromMonitor(int monitorIndex)
        {

            // Returns the step's F_DeviceIndex, or -1 when the monitor row does not exist.
            DataView dv = dbo.ExceSQL("SELECT F_MonitorIndex, F_DeviceIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_DeviceIndex"]);
            }
            else
            {
                return -1;
            }
        }



        /// <summary>
        /// 判断本目的地是否可以由其他站台接收，用于设备巷道故障时的改道
        /// </summary>
        /// <param name="manageTaskIdx">任务索引。</param>
        /// <param name="manageKindIdx">任务类型。</param>		
        /// <returns>如果可用则返回true，不可用返回false。</returns>
        private bool GetUsableDestination(int manageTaskIdx,
            int manageKindIdx)
        {
            // Files a reroute request for a kind 1 manage task to the least busy alternative
            // destination. It returns true only when the request was written. No request is made
            // while an alter-route apply or reply is already pending, or when the current end
            // device is itself an abnormal-station destination.
            Dictionary<Int32, Int32> dic = new Dictionary<int, int>();
            object objT;
            DataView dv = dbo.ExceSQL("SELECT * FROM T_Manage_Task WHERE (FID = " + manageTaskIdx + ") AND (F_ManageTaskKindIndex = " + manageKindIdx + ")").Tables[0].DefaultView;
            if (dv.Count <= 0)
            {
                return false;
            }
            DataRowView item = dv[0];
            // A task whose IO_Control row already shows an alter-route apply or reply is left
            // alone, and the method falls to the final false.
            DataView dvtk = dboM.ExceSQL("select CONTROL_ID, CONTROL_STATUS from IO_Control where (CONTROL_ID = " + Convert.ToInt32(item["FID"])
                           + ") AND ((CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEAPPLY + ") or (CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEREPLY + "))").Tables[0].DefaultView;
            if (dvtk.Count == 0)
            {
                if (item["F_ManageTaskKindIndex"].ToString() != "1")  //不是出库任务不能改道
                {
                    return false;
                }
                string sendData = "";
                string sendCell = "";
                // If the current end device is listed with F_AbendStation 1 for this task type,
                // the task already ends at an alternative destination, so it is not rerouted
                // again.
                DataTable pjDv = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = " + item["FCONTROLTASKTYPE"]
                                            + ") and (F_AbendStation=1) and (F_DESTINATION=" + item["FENDDEVICE"] + ")").Tables[0];
                if (pjDv.Rows.Count > 0)
                { //已经在可替代目的地则不改道
                    sendCell = pjDv.Rows[0]["F_DESTINATION"].ToString();
                    return false;
                }

                // Candidates are the normal destinations (F_AbendStation 0) of the same task type
                // other than the current end device.
                pjDv = dbo.ExceSQL("SELECT F_TASKKIND, F_DESTINATION FROM T_Base_Destination WHERE (F_TASKKIND = " + item["FCONTROLTASKTYPE"]
                       + ") and (F_DESTINATION <>" + item["FENDDEVICE"] + ") and (F_AbendStation=0)").Tables[0];
                if (pjDv.Rows.Count > 0)
                {
                    for (int j = 0; j < pjDv.Rows.Count; j++)
                    {
                        // Only candidates that MinRouteID can reach from the start device with the
                        // task's fork setting are kept.
                        if (CDisassembleTask.MinRouteID(Convert.ToInt32(item["FSTARTDEVICE"]), Convert.ToInt32(pjDv.Rows[j]["F_DESTINATION"]), item["FUseAwayFork"]) != -1)
                        { //可达站台

                            // Each reachable candidate is scored by the number of active manage
                            // tasks (fstatus above 0) already ending there. Two rows with the same
                            // destination would make Add throw.
                            objT = dbo.GetSingle("SELECT count(FENDDEVICE) as counts FROM T_Manage_Task where FENDDEVICE='" + pjDv.Rows[j]["F_DESTINATION"] + "' and fstatus>0");
                            dic.Add(Convert.ToInt32(pjDv.Rows[j]["F_DESTINATION"]), Convert.ToInt32(objT));
                        }
                    }
                    if (dic.Count == 0)
                    {
                        return false;
                    }

                    // The lowest count wins, and the comparison is strict. For example, counts {A:
                    // 3, B: 1, C: 1} choose B or C, whichever the dictionary yields first. A
                    // destination with 9999 or more active tasks is never chosen.
                    int qq = 9999;
                    foreach (int key in dic.Keys)
                    {
                        if (dic[key] < qq)
                        {

                            qq = dic[key];
                            sendCell = key.ToString();
                        }
                    }
                    if (sendCell == "")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                //表示申请改道 
                string dtt = System.DateTime.Now.ToString("u");
                // Removing the "u" format's trailing Z leaves "yyyy-MM-dd HH:mm:ss" for
                // CREATE_TIME.
                dtt = dtt.Substring(0, dtt.Length - 1);
                // The status change and the request row are written in one dboM transaction, so a
                // failure rolls both back together.
                dboM.TransBegin();
                try
                {
                    dboM.ExceSQL(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEAPPLY + " where CONTROL_ID=" + item["FID"] + "");
                    // Text values go through SqlLiteral, so single quotes in barcodes or warehouse
                    // codes are doubled inside the literal.
                    sendData = "INSERT INTO IO_CONTROL_APPLY ( CONTROL_ID,CONTROL_APPLY_TYPE,WAREHOUSE_CODE, STOCK_BARCODE, DEVICE_CODE, APPLY_TASK_STATUS, CREATE_TIME,"
                                   + "  CONTROL_APPLY_REMARK)VALUES (" + item["FID"] + ",2,'" + SqlLiteral(item["FSTARTWAREHOUSE"]) + "','" + SqlLiteral(item["FPALLETBARCODE"]) + "','" + SqlLiteral(sendCell)
                                   + "',0,'" + dtt
                                   + "',null)";
                    dboM.ExceSQL(sendData);
                    dboM.TransCommit();
                    // Setting every step of the task to status 3 stops StartOrder from sending
                    // them, because StartOrder only sends a first step whose status is 0.
                    dbo.ExceSQL("UPDATE T_Monitor_Task SET  F_Status = 3 WHERE (F_ManageTaskIndex = "
                                             + manageTaskIdx + ") AND (F_ManageTASKKINDINDEX =" + manageKindIdx + ")");
                    return true;
                }
                catch (Exception ex)
                {
                    _CControlError = "发送指令，申请改道时：" + ex.Message;
                    dboM.TransRollback();
                    return false;
                }


            }
            return false;
        }


        /// <summary>
        /// 判断RGV门站台的可用终点站台是否可以接收，用于故障或门禁止时的改道
        /// </summary>
        /// <param name="manageTaskIdx">任务索引。</param>
        /// <param name="manageKindIdx">任务类型。</param>	
        /// <param name="RGVGateDevice">RGV门站台</param>
        /// <param name="IfUseNegativeDevice">是否使用负号站台</param>
        /// <returns>如果可用则返回true，不可用返回false。</returns>
        private bool GetRGVIdleDestination(int manageTaskIdx,
            int manageKindIdx, int RGVGateDevice, bool IfUseNegativeDevice)
        {
            // Files a reroute request for a kind 1 manage task to an idle end station reached
            // through one of the RGV gates listed in the device's F_UsableEndDevice. It returns
            // true only when the request was written, and every error is caught and turned into
            // false with the message kept in _CControlError.
            object objT;
            string manull = "";
            string sendData = "";
            string sendCell = "";
            char[] SplitHC = new char[] { ';' };
            string[] Sa = null;
            DataView dv = null;
            DataRowView item = null;
            DataView dvtk = null;
            #region
            Dictionary<Int32, Int32> dic = new Dictionary<int, int>();
            try
            {
                dv = dbo.ExceSQL("SELECT * FROM T_Manage_Task WHERE (FID = " + manageTaskIdx + ") AND (F_ManageTaskKindIndex = " + manageKindIdx + ")").Tables[0].DefaultView;
                if (dv.Count <= 0)
                {
                    return false;
                }
                item = dv[0];
                if (item["F_ManageTaskKindIndex"].ToString() != "1")  //不是出库任务不能改道
                {
                    return false;
                }
                // Unlike GetUsableDestination, a task that is being cancelled is also left alone
                // here.
                dvtk = dboM.ExceSQL("select CONTROL_ID, CONTROL_STATUS from IO_Control where (CONTROL_ID = " + Convert.ToInt32(item["FID"])
                           + ") AND ((CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEAPPLY + ") or (CONTROL_STATUS=" + CGeneralFunction.TASKCANCEL + ") or(CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEREPLY + "))").Tables[0].DefaultView;
                if (dvtk.Count == 0)
                {
                    // F_UsableEndDevice is a semicolon-separated list of gate devices. A device
                    // without that column set cannot be rerouted.
                    DataView dvEnd = dbo.ExceSQL("select F_UsableEndDevice from T_Base_Device where F_UsableEndDevice is not null and F_DeviceIndex=" + RGVGateDevice + "").Tables[0].DefaultView;
                    if (dvEnd.Count > 0)
                    {
                        int dif1 = 0;
                        int dif2 = 0;
                        manull = dvEnd[0]["F_UsableEndDevice"].ToString();
                        Sa = manull.Split(SplitHC);

                        foreach (string SaA in Sa)
                        {
                            // Non-numeric entries are skipped.
                            if (Microsoft.VisualBasic.Information.IsNumeric(SaA) == true)
                            {

                                dif1 = Convert.ToInt32(SaA);
                                // Negative entries are used only when IfUseNegativeDevice is true,
                                // and then without their sign. For example, "-21;22" gives only 22
                                // when the flag is false, and both 21 and 22 when it is true.
                                if (dif1 < 0)
                                {
                                    if (IfUseNegativeDevice == false)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        dif1 = -dif1;
                                    }
                                }
                                devinfo = CGetInfo.GetDeviceInfo(dif1);
                                // A gate counts as idle when it holds no goods and its RunState is
                                // not 2. The candidate is then the gate's end device from
                                // T_Base_RGV_Gate.
                                if (!(devinfo.HaveGoods == true || devinfo.RunState == 2))//检测终点站台空闲
                                {
                                    objT = dbo.GetSingle("SELECT F_EndDevice FROM T_Base_RGV_Gate WHERE (F_RGVGateDeviceIndex = " + dif1 + ") AND (F_EndDevice IS NOT NULL)");
                                    if (objT != null)
                                    {
                                        dif2 = Convert.ToInt32(objT);
                                        if (CDisassembleTask.MinRouteID(Convert.ToInt32(item["FSTARTDEVICE"]), dif2) != -1)
                                        { //可达站台
                                            objT = dbo.GetSingle("SELECT count(FENDDEVICE) as counts FROM T_Manage_Task where FENDDEVICE='"
                                                + dif2 + "' and fstatus>0");
                                            // Two gates sharing one end device would make Add
                                            // throw; the outer catch then returns false.
                                            dic.Add(dif2, Convert.ToInt32(objT));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    dvEnd = null;
                    if (dic.Count <= 0)
                    {
                        return false;
                    }


                    // Same strict lowest-count choice as in GetUsableDestination, so counts of
                    // 9999 or more are never chosen.
                    int qq = 9999;
                    foreach (int key in dic.Keys)
                    {
                        if (dic[key] < qq)
                        {

                            qq = dic[key];
                            sendCell = key.ToString();
                        }
                    }
                    if (sendCell == "")
                    {
                        return false;
                    }
                    //表示申请改道 
                    string dtt = System.DateTime.Now.ToString("u");
                    dtt = dtt.Substring(0, dtt.Length - 1);
                    dboM.TransBegin();
                    try
                    {
                        // The status is not changed while the task is being cancelled, but the
                        // request row below is still written within the same transaction.
                        dboM.ExceSQL(" update IO_CONTROL set CONTROL_STATUS=" + CGeneralFunction.TASKALTERROUTEAPPLY + " where CONTROL_ID=" + item["FID"] + " and CONTROL_STATUS<>" + CGeneralFunction.TASKCANCEL + "");
                        // This request has no CONTROL_APPLY_TYPE and takes the end warehouse,
                        // where GetUsableDestination uses the start warehouse.
                        sendData = "INSERT INTO IO_CONTROL_APPLY ( CONTROL_ID, WAREHOUSE_CODE, STOCK_BARCODE, DEVICE_CODE, APPLY_TASK_STATUS, CREATE_TIME,"
                                       + "CONTROL_APPLY_REMARK)VALUES (" + item["FID"] + ",'" + SqlLiteral(item["FENDWAREHOUSE"]) + "','" + SqlLiteral(item["FPALLETBARCODE"]) + "','" + SqlLiteral(sendCell)
                                       + "',0,'" + dtt
                                       + "',null)";
                        dboM.ExceSQL(sendData);
                        dboM.TransCommit();
                        // Sets all of the task's steps to status 3, so StartOrder stops sending
                        // them.
                        dbo.ExceSQL("UPDATE T_Monitor_Task SET  F_Status = 3"
                        + " WHERE (F_ManageTaskIndex = " + manageTaskIdx + ") AND (F_ManageTASKKINDINDEX =" + manageKindIdx + ")");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        dboM.TransRollback();

                        _CControlError = "发送指令，申请改道时：" + ex.Message;
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure, including a query error, is reported through _CControlError and
                // counts as "no reroute".
                _CControlError = "发送指令，申请改道时：" + ex.Message;
                return false;
            }
            finally
            {
                dv = null;
                item = null;
                dvtk = null;
                Sa = null;
                SplitHC = null;
            }

            #endregion
        }
        /// <summary>
        /// 查找本设备下同一任务类型、且为其管理任务首个监管任务的其他管理任务
        /// </summary>
        /// <param name="controlTaskType">控制任务类型</param>
        /// <param name="devindex">设备索引</param>
        /// <param name="FID">本管理任务索引</param>
        /// <returns>管理任务索引，没有返回-1</returns>
        private int GetEnableDoubleForkManageTask(int controlTaskType, int devindex, int FID)
        {
            DataView dv;
            string sqlstr;
            // Finds tasks of the given control type that have a monitor step on this device. The
            // first one whose step on this device is also its lowest remaining monitor index, and
            // which is not task FID, is returned. The order is the one the query returns.
            sqlstr = "SELECT F_MonitorIndex,T_Monitor_Task.F_ManageTaskIndex,T_Monitor_Task.F_ManageTASKKINDINDEX "
                   +" FROM T_Monitor_Task ,T_Manage_Task where T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID "
                   +" AND T_Monitor_Task.F_ManageTASKKINDINDEX = T_Manage_Task.F_ManageTaskKindIndex "
                   +" AND F_DeviceIndex=" + devindex + "" //只找对应设备下的任务
                   + " and FCONTROLTASKTYPE=" + controlTaskType;

            dv = dbo.ExceSQL(sqlstr).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                for (int i = 0; i < dv.Count; i++)
                {
                   // A task counts only if its step on this device is the first remaining step,
                   // meaning it is waiting right at this device.
                   DataView dvT = dbo.ExceSQL("select min(F_MonitorIndex) as mm from T_Monitor_Task where F_ManageTaskIndex=" + dv[i]["F_ManageTaskIndex"] + " and F_ManageTASKKINDINDEX=" + dv[i]["F_ManageTASKKINDINDEX"] + " ").Tables[0].DefaultView;
                    if (dvT.Count > 0 && dvT[0]["mm"].ToString() ==dv[i]["F_MonitorIndex"].ToString()&& FID!=Convert.ToInt32(dv[i]["F_ManageTaskIndex"]))
                    {
                        return Convert.ToInt32(dv[i]["F_ManageTaskIndex"]);
                    }

                }
                // No other task is waiting first at this device.
                return -1;
            }
            else
            {
                return -1;
            }

        }
        /// <summary>
        /// 按巷道门站台坐标，查找本设备下同一任务类型、且为其管理任务首个监管任务的其他管理任务
        /// </summary>
        /// <param name="controlTaskType">控制任务类型</param>
        /// <param name="Stackdevindex">堆垛机设备索引</param>
        /// <param name="StationDevice">巷道门站台</param>
        /// <param name="FID">本管理任务索引</param>
        /// <returns>管理任务索引，没有返回-1</returns>
        private int GetEnableDoubleForkManageTask(int controlTaskType,int Stackdevindex,int StationDevice, int FID)
        {
            DataView dv;
            string hh = "SELECT F_ZXY FROM T_Base_Lane_Gate,T_Base_LaneInfo WHERE (T_Base_Lane_Gate.F_LaneIndex = T_Base_LaneInfo.F_LaneDeviceIndex)" 
                +" and (T_Base_LaneInfo.F_StackIndex = " + Stackdevindex + ") and (F_LaneGateDeviceIndex="+StationDevice+")";
                DataView dvd=  dbo.ExceSQL(hh).Tables[0].DefaultView;
                if (dvd.Count <= 0)
                {
                    return -1;
                }
                 char[] SplitHc = new char[] { '-' };
                // F_ZXY is split on '-' into three coordinates matched against F_NumParam1 to
                // F_NumParam3. For example, "01-15-03" matches steps with 1, 15 and 3, and a value
                // with fewer than three parts throws.
                string[] Colum = dvd[0]["F_ZXY"].ToString().Split(SplitHc);

                string sqlstr;
                // Only steps of this stacker whose first three parameters equal the lane gate's
                // coordinates are candidates.
                sqlstr = "SELECT F_MonitorIndex,T_Monitor_Task.F_ManageTaskIndex,T_Monitor_Task.F_ManageTASKKINDINDEX "
                       + " FROM T_Monitor_Task ,T_Manage_Task where T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID "
                       + " AND T_Monitor_Task.F_ManageTASKKINDINDEX = T_Manage_Task.F_ManageTaskKindIndex "
                       + " AND F_DeviceIndex=" + Stackdevindex + "" //只找对应设备下的任务
                       + " and FCONTROLTASKTYPE=" + controlTaskType + " and F_NumParam1=" + Colum[0] + " and F_NumParam2=" + Colum[1] + " and F_NumParam3=" + Colum[2] + "";

                dv = dbo.ExceSQL(sqlstr).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    for (int i = 0; i < dv.Count; i++)
                    {
                        DataView dvT = dbo.ExceSQL("select min(F_MonitorIndex) as mm from T_Monitor_Task where F_ManageTaskIndex=" + dv[i]["F_ManageTaskIndex"] + " and F_ManageTASKKINDINDEX=" + dv[i]["F_ManageTASKKINDINDEX"] + " ").Tables[0].DefaultView;
                        if (dvT.Count > 0 && dvT[0]["mm"].ToString() == dv[i]["F_MonitorIndex"].ToString() && FID != Convert.ToInt32(dv[i]["F_ManageTaskIndex"]))
                        {
                            return Convert.ToInt32(dv[i]["F_ManageTaskIndex"]);
                        }
                    }
                }
                    // Also returned when the lane gate lookup finds the station but no task waits
                    // first there.
                    return -1;
            
        }
        /// <summary>
        /// 按新货叉重新选择路径，重新生成管理任务的监管任务，已运行的路段保留
        /// </summary>
        /// <param name="Mankind">管理任务类型</param>
        /// <param name="FID">管理任务索引</param>
        /// <param name="ControlTaskType">控制任务类型</param>
        /// <param name="UseAwayFork">使用的货叉</param>
        /// <param name="NowDevice">当前设备</param>
        private void AlterRoutePath(int Mankind, int FID, int ControlTaskType, char UseAwayFork, int NowDevice)
        {
            // Regenerates a manage task's monitor steps on a route that uses the given fork at
            // NowDevice. Steps before NowDevice are dropped and the steps from NowDevice on become
            // pending. Nothing changes when every current step already lies on route devices with
            // that fork, or when no matching route exists.
            DataView dv,dv1,dv2;
            try
            {
                // Any step whose route device uses a different fork setting means the route has to
                // be rebuilt.
                dv = dbo.ExceSQL("SELECT  T_Monitor_Task.F_MonitorIndex,T_Monitor_Task.F_DeviceIndex FROM T_Monitor_Task,T_Base_Route_Device where  T_Monitor_Task.F_RouteID = T_Base_Route_Device.F_RouteIDSub AND T_Monitor_Task.F_DeviceIndex = T_Base_Route_Device.F_DeviceIndex and T_Monitor_Task.F_ManageTaskIndex=" + FID + " and T_Monitor_Task.F_ManageTASKKINDINDEX=" + Mankind + " and T_Base_Route_Device.F_UseAwayFork<>'" + UseAwayFork + "'").Tables[0].DefaultView ;
                if (dv.Count > 0)
                {
                    dv = dbo.ExceSQL("select * from T_Manage_Task where F_ManageTaskKindIndex=" + Mankind + " and FID=" + FID + "").Tables[0].DefaultView;
                    if (dv.Count > 0)
                    {
                        //选择正确的路径		
                        dv2 = dbo.ExceSQL("SELECT T_Base_Route_Device.F_RouteIDSub FROM T_Base_Route,T_Base_Route_Device where T_Base_Route.F_RouteID = T_Base_Route_Device.F_RouteID " +
                                            " and (T_Base_Route_Device.F_UseAwayFork = '" + UseAwayFork + "') AND (T_Base_Route_Device.F_DeviceIndex = " + NowDevice + ") " +
                                               "AND (T_Base_Route.F_StartDevice = " + dv[0]["FSTARTDEVICE"] + ") AND (T_Base_Route.F_EndDevice = " + dv[0]["FENDDEVICE"] + " and F_RouteKind=" + ControlTaskType + ")").Tables[0].DefaultView;

                        // The first route sub-ID returned is used when several routes fit.
                        if (dv2.Count > 0)
                        {
                            int routeid = Convert.ToInt32(dv2[0][0]);
                            // All monitor steps of the task are deleted before CreateMonitor
                            // builds the new ones.
                            dbo.ExceSQL("DELETE FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + FID + ") AND (F_ManageTASKKINDINDEX =" + Mankind + ")");
                            // The rows CreateMonitor creates are looked up below with F_Status 3,
                            // so the pruning works on the freshly created steps.
                            if (CDisassembleTask.CreateMonitor(Mankind, FID, routeid, dv[0], 3) > 0) //已运行的路段保留
                            {
                                dv1 = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_ManageTaskIndex = " + FID + ") AND (F_ManageTASKKINDINDEX = " + Mankind + ") AND (F_DeviceIndex = " + NowDevice + ") AND (F_RouteID = " + routeid + ") AND (F_Status = 3) ").Tables[0].DefaultView;
                                if (dv1.Count > 0)
                                {
                                    // For example, new steps 101 to 105 with NowDevice at step
                                    // 103: steps 101 and 102 are deleted here, and steps 103 to
                                    // 105 are reset to status 0 below.
                                    dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex<" + dv1[0]["F_MonitorIndex"] + " and (F_ManageTaskIndex = " + FID + ") AND (F_ManageTASKKINDINDEX = " + Mankind + ") AND (F_Status = 3)");
                                    dbo.ExceSQL("update  T_Monitor_Task set F_Status =0 where  (F_ManageTaskIndex = " + FID + ") AND (F_ManageTASKKINDINDEX = " + Mankind + ") AND (F_Status = 3)");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dv = null;
                dv1 = null;
                dv2 = null;
            }
        }

        /// <summary>
        /// 联动双伸机构的两个任务中，决定先发送哪一个监管任务
        /// </summary>
        /// <param name="taskno">监管任务索引</param>
        /// <returns>应先发送的监管任务索引</returns>
        private int GetDoubleForkMinRouteTask(int taskno)
        {
                // Chooses which of two linked double-fork steps is sent first. The answer is
                // taskno unless the device is a linked double fork, a partner step exists, the
                // forks do not run in sync, and the partner is the first remaining step of its
                // manage task. The field devinfo is overwritten with this device's info.
                int mtkind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(taskno);
                int mtid = CGeneralFunction.GetManageTaskIndexfromMonitor(taskno);
                int devindex = CGeneralFunction.GetDeviceIndexFromMonitor(taskno);
                int devkind = CGeneralFunction.GetDeviceKindIdx(devindex);
                int ordert = CGeneralFunction.GetDeviceOrderFromMonitor(taskno);
                devinfo = CGetInfo.GetDeviceInfo(devindex);
                // CCRX and CCRY are this step's target coordinates, and DFX and DFY come from the
                // double-fork helpers. The two pairs are compared below.
                int CCRX = CGeneralFunction.GetXCoorFromMonitor(taskno, devindex, ordert);
                int CCRY = CGeneralFunction.GetYCoorFromMonitor(taskno, devindex, ordert);
                double dd1 = 0;
                double dd2 = 0;
                int DFX = CGeneralFunction.GetDoubleForkX(mtkind, mtid, devindex, ordert);
                int DFY = CGeneralFunction.GetDoubleForkY(mtkind, mtid, devindex, ordert);
                if (devinfo.IfCorrelDoubleFork == "1") //联动双伸机构
                {
                    string[] monRe1;
                    DataView dvgg;
                    monRe1 = CGeneralFunction.GetDoubleForkMonitorInfo(taskno, devindex);
                    // Without a partner step there is nothing to choose.
                    if (monRe1 == null)
                    {//另一个双伸机构没有任务
                        return taskno;
                    }
                    // Steps that run in sync are sent together, so the order does not matter.
                    if (!CGeneralFunction.DoubleForkIfSync(taskno, devindex, devkind))
                    {
                        int mtkindP = CGeneralFunction.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(monRe1[0]));
                        int mtidP = CGeneralFunction.GetManageTaskIndexfromMonitor(Convert.ToInt32(monRe1[0]));
                        dvgg = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + mtidP + ") AND (F_ManageTASKKINDINDEX = " + mtkindP + ")").Tables[0].DefaultView;
                        // When the partner is not the first remaining step of its task, it cannot
                        // be sent yet, so this step goes.
                        if (dvgg.Count > 0 && dvgg[0]["mmi"] != DBNull.Value && dvgg[0]["mmi"].ToString() != monRe1[0])
                        { //此双伸位置的另外一个优化任务已排队
                            return taskno;
                        }
                        if (devkind == 1)
                        { //堆垛机比较到当前位置的距离
                            // Stackers compare squared distances from the device's current
                            // position. For example, device at (10, 2), this target (12, 2) gives
                            // 4, and other target (9, 5) gives 10, so taskno wins. Equal distances
                            // give the partner.
                            dd1 = Math.Pow((CCRX - devinfo.XCoor), 2) + Math.Pow((CCRY - devinfo.YCoor), 2);
                            dd2 = Math.Pow((DFX - devinfo.XCoor), 2) + Math.Pow((DFY - devinfo.YCoor), 2);
                            if (dd1 < dd2)
                            {
                                return taskno;
                            }
                            else
                            {
                                return Convert.ToInt32(monRe1[0]);
                            }
                        }
                        if (devkind == 6)
                        { //AGV比较站台序号
                            // AGVs compare the F_Sequence of the two gates, and the smaller
                            // sequence goes first. Equal sequences give the partner.
                            dd1 = Convert.ToInt32(dbo.GetSingle("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + CCRX + ")"));
                            dd2 = Convert.ToInt32(dbo.GetSingle("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + DFX + ")"));
                            if (dd1 < dd2)
                            {
                                return taskno;
                            }
                            else
                            {
                                return Convert.ToInt32(monRe1[0]);
                            }
                        }
                        // Other device kinds keep the given step.
                        return taskno;
                    }
                    return taskno;
                }
                else //非联动双伸机构
                {
                    return taskno;
                }
            
        }

        /// <summary>
        /// 统计AGV运行路径上持续运行的任务数
        /// </summary>
        /// <param name="taskno"></param>
        /// <returns></returns>
        private int CountAGVTask(int taskno)
        {
            // Counts active steps (status above 0) on device 1001 whose NumParam1 lies on the same
            // side of 3000 as this step's X coordinate. That count is mapped to 0 or 3.
            int device = GetDeviceFromMonitor(taskno);
            int order = ccf.GetDeviceOrderFromMonitor(taskno);
            int x = Model.CGeneralFunction.GetXCoorFromMonitor(taskno, device, order);
            string signT = " < 3000 ";
            // For example, x 2500 counts rows below 3000. An x of exactly 3000 counts rows above
            // 3000, so rows at exactly 3000 are never counted.
            if (x < 3000)
            {
                signT = " < 3000 ";
            }
            else
            {
                signT = " > 3000 ";
            }
            int count = dbo.ExceSQL("SELECT F_MonitorIndex FROM T_Monitor_Task WHERE (F_Status > 0) AND (F_NumParam1 "
                              + signT + ") AND (F_DeviceIndex = 1001)").Tables[0].DefaultView.Count;
            // One active step gives 3 when the double-fork helper reports true for this step,
            // otherwise 0. No active steps give 0, and two or more give 3.
            if (count == 1)
            {
                if (Model.CGeneralFunction.GetDoubleForkMonitorInfo(taskno, device, 0))
                {
                    return 3;
                }
                else
                {
                    return 0;
                }
            }
            else if (count == 0)
            {
                return 0;
            }
            else
            {
                return 3;
            }
        }

        /// <summary>
        /// 首站是否为AGV门
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        private bool IFAGVGate(int devIndex)
        {
            // True when the device appears as a gate in T_Base_AGV_Gate.
            if (dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + devIndex + ")").Tables[0].DefaultView.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得换叉位置的货位编码，没有返回"-"
        /// </summary>
        /// <param name="TaskIndex"></param>
        /// <returns></returns>
        private string IfLimitCellChangeFork(int TaskIndex)
        {
            #region 换叉配套的设备坐标定位
            // Returns the change-fork cell code for a step whose end cell matches a lane gate at a
            // lane limit, or "-". The forward limit counts only for fork "1" and the back limit
            // only for fork "0".
            int[] def = ccf.GetCoordinatesFromMonitorTask(TaskIndex);
            int XCoor = def[4];
            string sendstr, UseAwayFork;
            DataView dv;
            // Coordinates 3, 4 and 5 are joined with single digits padded to two. For example, 3,
            // 15 and 7 give "03-15-07". The X limit compared below is the middle one.
            sendstr = (def[3].ToString().Length == 1 ? ("0" + def[3].ToString()) : def[3].ToString()) + "-" + (def[4].ToString().Length == 1 ? ("0" + def[4].ToString()) : def[4].ToString()) + "-" + (def[5].ToString().Length == 1 ? ("0" + def[5].ToString()) : def[5].ToString());
            UseAwayFork = CGeneralFunction.GetUseAwayFork(TaskIndex);
            // A forward-limit match with fork "0" falls through to the back-limit query below.
            dv = dbo.ExceSQL("SELECT F_MoveCellCode FROM T_Base_Lane_Gate,T_Base_LaneInfo where T_Base_Lane_Gate.F_LaneIndex = T_Base_LaneInfo.F_LaneDeviceIndex and (T_Base_LaneInfo.F_ForwardLimitX = " + XCoor + ") and F_ZXY='" + sendstr + "'").Tables[0].DefaultView;

            if (dv.Count > 0 && UseAwayFork == "1")
            { return dv[0]["F_MoveCellCode"].ToString(); }
            dv = dbo.ExceSQL("SELECT F_MoveCellCode FROM T_Base_Lane_Gate,T_Base_LaneInfo where T_Base_Lane_Gate.F_LaneIndex = T_Base_LaneInfo.F_LaneDeviceIndex and (T_Base_LaneInfo.F_BackLimitX = " + XCoor + ") and F_ZXY='" + sendstr + "'").Tables[0].DefaultView;
            if (dv.Count > 0 && UseAwayFork == "0")
            { return dv[0]["F_MoveCellCode"].ToString(); }
            return "-";
            #endregion
        }

        /// <summary>
        /// 换叉时改变要发送给PLC的设备坐标
        /// </summary>
        /// <param name="taskindex"></param>
        /// <param name="ChangeForkCell"></param>
        /// <param name="StackIndex"></param>
        private void ChangeEndCellCode(int taskindex, string ChangeForkCell, int StackIndex)
        {
            #region 为换叉改变要发送给PLC的设备坐标
            // Rewrites the stacker steps of the task owning taskindex so they go to the
            // change-fork cell. It also makes them wait until the matching lane gate is empty and
            // marks the manage task with TASKCHANGEFORK. Nothing changes when no lane gate has
            // that cell code.
            char[] SplitHC;
            SplitHC = new char[] { '-' };
            string[] Tw = ChangeForkCell.Split(SplitHC);
            DataView dv;
            int _ManageTaskIdx = ccf.GetManageTaskIndexfromMonitor(taskindex);
            int _ManageKindIdx = ccf.GetManageTaskKindIndexFromMonitor(taskindex);
            try
            {
                dv =dbo.ExceSQL("SELECT F_LaneGateDeviceIndex FROM T_Base_Lane_Gate,T_Base_Device WHERE (T_Base_Lane_Gate.F_LaneGateDeviceIndex = T_Base_Device.F_DeviceIndex) and (F_ZXY = '" + ChangeForkCell + "')").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    // Appending ";N<gate>" adds an emptiness condition that AheadDetectOK checks.
                    // For example, gate 18 turns "H12" into "H12;N18". The three cell parts become
                    // NumParam4 to NumParam6.
                    dbo.ExecuteSql("update T_Monitor_Task set F_AheadDetect=F_AheadDetect+';N" + dv[0]["F_LaneGateDeviceIndex"].ToString() + "', "+
                              "F_NumParam4=" + Tw[0] + ",F_NumParam5=" + Tw[1] + ",F_NumParam6=" + Tw[2] + " where F_ManageTaskIndex=" + _ManageTaskIdx + " and F_ManageTASKKINDINDEX=" + _ManageKindIdx + " and F_DeviceIndex=" + StackIndex + " ");
                    // The exception number marks the manage task as having changed fork.
                    dbo.ExecuteSql("update T_Manage_Task set FExceptionNO=" + CGeneralFunction.TASKCHANGEFORK + " where FID=" + _ManageTaskIdx + " and F_ManageTaskKindIndex=" + _ManageKindIdx + "");
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 获得任务状态
        /// </summary>
        /// <param name="TaskIndex"></param>
        /// <returns></returns>
        private int GetIOControlStatus(int TaskIndex)
        {
            // Only kind 1 tasks have an IO_CONTROL row to read. Every other kind, and a kind 1
            // task without a row, reports TASKSINGLEFORKRUN, so the handshake code treats them as
            // already running single-fork.
            int _ManageTaskIdx = ccf.GetManageTaskIndexfromMonitor(TaskIndex);
            int _ManageKindIdx = ccf.GetManageTaskKindIndexFromMonitor(TaskIndex);
            if (_ManageKindIdx == 1)
            {

                object objT = dboM.GetSingle("SELECT CONTROL_STATUS FROM IO_CONTROL WHERE (CONTROL_ID = " + _ManageTaskIdx + ")");
                if (objT != null)
                {
                    return Convert.ToInt32(objT);
                }
                else
                {

                    return CGeneralFunction.TASKSINGLEFORKRUN;
                }
            }
            else
            {
             
                return CGeneralFunction.TASKSINGLEFORKRUN;
            }

        }
        /// <summary>
        /// 获得AGV关联工位的站台索引
        /// </summary>
        /// <param name="taskindex"></param>
        /// <returns></returns>
        private int GetAGVCorrelIndex(int taskindex)
        {
            // Returns the neighbouring station index from the step's NumParam2, or -1 when the
            // step is not found.
            object objT = dbo.GetSingle("SELECT F_NumParam2 FROM T_Monitor_Task WHERE (F_MonitorIndex = " + taskindex + ")");
            if (objT != null)
            {
                int itis = Convert.ToInt32(objT);
                // Stations pair as odd and even neighbours: 6 gives 5, and 5 gives 6.
                if (itis % 2 == 0)
                {
                    return itis - 1;
                }
                else
                {
                    return itis + 1;
                }
            }
            else
            {

                return -1;
            }

        }



        /// <summary>
        /// Returns the manage task of the first step on device 1001 running command 1 at the given
        /// station with the given control type, or -1.
        /// </summary>
        private int GetAGVEnableDoubleForkManageTask(int controltype, int stationIndex)
        {
            string hh;
            DataView p;
            // The query does not exclude the caller's own task, and the first row returned is
            // used.
            hh = "SELECT T_Monitor_Task.F_ManageTaskIndex   "
                   + " FROM T_Monitor_Task ,T_Manage_Task where T_Monitor_Task.F_ManageTaskIndex = T_Manage_Task.FID "
                   + " AND T_Monitor_Task.F_ManageTASKKINDINDEX = T_Manage_Task.F_ManageTaskKindIndex and FCONTROLTASKTYPE="
                   + controltype + " and F_NumParam2=" + stationIndex + " and F_DeviceIndex=1001 and F_DeviceCommandIndex=1";
            p = dbo.ExceSQL(hh).Tables[0].DefaultView;
            if (p.Count > 0)
            {
                return Convert.ToInt32(p[0]["F_ManageTaskIndex"]);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// True when both tasks end at the same kind of lane limit: each task's FEndCol equals its
        /// lane's forward limit, or each equals its lane's back limit. A missing task or lane row
        /// gives false.
        /// </summary>
        private bool IfInSameLimitX(int fid, int mfid, int manKind)
        {
            DataView dvQQ, dvQQ1;
            dvQQ = dbo.ExceSQL("SELECT F_ForwardLimitX,F_BackLimitX,FEndCol FROM T_Manage_Task,T_Base_LaneInfo WHERE T_Manage_Task.FLANEWAY "
                              + " = T_Base_LaneInfo.F_LaneDeviceIndex and (F_ManageTaskKindIndex = " + manKind + ") AND (FID = " + fid + ")").Tables[0].DefaultView;
            if (dvQQ.Count == 0)
            {
                return false;
            }
            dvQQ1 = dbo.ExceSQL("SELECT F_ForwardLimitX,F_BackLimitX,FEndCol FROM T_Manage_Task,T_Base_LaneInfo WHERE T_Manage_Task.FLANEWAY "
                           + " = T_Base_LaneInfo.F_LaneDeviceIndex and (F_ManageTaskKindIndex = " + manKind + ") AND (FID = " + mfid + ")").Tables[0].DefaultView;
            if (dvQQ1.Count == 0)
            {
                return false;
            }
            // Values are compared as text. For example, with forward limit 1 and back limit 40,
            // end columns 40 and 40 give true, while 1 and 40 give false.
            if (dvQQ[0]["FEndCol"].ToString() == dvQQ[0]["F_ForwardLimitX"].ToString()
                  && dvQQ1[0]["F_ForwardLimitX"].ToString() == dvQQ1[0]["FEndCol"].ToString())
            {
                return true;
            }
            if (dvQQ[0]["FEndCol"].ToString() == dvQQ[0]["F_BackLimitX"].ToString()
                && dvQQ1[0]["F_BackLimitX"].ToString() == dvQQ1[0]["FEndCol"].ToString())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 将文本转换为SQL字符串常量内容（单引号加倍）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlLiteral(object value)
        {
            // Doubles single quotes so the text can sit inside a quoted SQL literal, for example
            // "ab'c" becomes "ab''c". Null and DBNull both become an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
