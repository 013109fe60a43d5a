/*
 * Finishes a device command once its device reports it done. ActionComplete deletes the command's
 * row from T_Monitor_Task and releases the locks the command held. When the command is the last
 * one of its management task and RouteSearchMode is "0", it also writes the outcome to IO_Control
 * and calls ReturnManageInfo to settle the storage cells and archive the task.
 * RefreshControlMonitor is the entry point for one device report held in _States: it completes the
 * command whose report reads State_ActionComplete, then reloads the task list views. dbo reaches
 * the scheduling tables and dboM the interface table, both shared from CStaticClass.
 */
using System;
using System.Data;
using DBFactory;
using Model;

namespace ControlSystem
{
    /// <summary>
    /// 设备状态报告(CGetState._States)的下标
    /// </summary>
    public enum enumManageTask
    {
        MonitorIndex,//设备指令索引
        DeviceIndex,//设备索引
        DeviceOP,//设备状态，enumDeviceOP
        NumParam2,//货位号
        NumParam3//层号
    }

    /// <summary>
    /// 设备状态
    /// </summary>
    public enum enumDeviceOP
    {
        // The PLC state word as CParsePLCData.SetDeviceState and CParseStack read it: 0 idle,
        // 1 running, 2 HOME位 (the goods are at the device's end position and it is free again,
        // cached as RunState 5 有物空闲), 30 and above the faults of T_Base_Device_State.
        State_ActionComplete = 2//动作完成
    }

    /// <summary>
    /// 任务完成类：设备指令完成、删除，调度任务回写
    /// </summary>
    public class CGetState
    {
        /// <summary>
        /// Shared connection to the scheduling tables: T_Monitor_Task, T_Base_Device, T_Manage_Task
        /// and ST_CELL.
        /// </summary>
        private DBOperator dbo = CStaticClass.dbo;
        /// <summary>
        /// Shared connection to the interface database; IO_Control is the only table written
        /// through it.
        /// </summary>
        private DBOperator dboM = CStaticClass.dboM;

        /// <summary>
        /// One device report, 14 slots indexed by enumManageTask.
        /// </summary>
        public int[] _States;

        /// <summary>
        /// ClearZero selects the outcome: Model.CGeneralFunction.TASKDELETE marks a deleted task,
        /// and 1 (as RefreshControlMonitor passes) also clears the management error text. All
        /// lookups run before the command's row is deleted at the end, because they read that row.
        /// </summary>
        public void ActionComplete(int DeviceIdx, int TaskIdx, int ClearZero)
        {
            int kind = CListenAGVState.GetDeviceKindIdx(DeviceIdx);
            int order = CListenAGVState.GetDeviceOrderFromMonitor(TaskIdx);
            int fid = CListenAGVState.GetManageTaskIndexfromMonitor(TaskIdx);
            int manTaskKind = CListenAGVState.GetManageTaskKindIndexFromMonitor(TaskIdx);
            int DeviceIndex = 0;
            // F_NumParam5 is kept only when it names a device of kind 2; otherwise DeviceIndex
            // stays 0 and the goods flag below is skipped.
            object obj = dbo.GetSingle("SELECT F_NumParam5 FROM T_Monitor_Task WHERE (F_MonitorIndex = " + TaskIdx + ") ");
            if (obj != null)
            {
                if (CListenAGVState.GetDeviceKindIdx(Convert.ToInt32(obj)) == 2)
                {
                    DeviceIndex = Convert.ToInt32(obj);
                }
            }
            string caption;

            // An exception number above 900 takes precedence over the finish or delete status
            // written to IO_Control.
            int exCept = CListenAGVState.GetExceptionNOFromManageTask(fid, manTaskKind);

            try
            {
                //本任务结束后，对应的同一个任务下没有监控任务
                DataView manageDV = dbo.ExceSQL("select count(F_MonitorIndex) as counts from T_Monitor_Task  where F_ManageTaskIndex =" + fid + " and F_ManageTaskKindIndex= " + manTaskKind + "").Tables[0].DefaultView;
                // The count is taken before this command's own row is deleted, so a count of 1
                // means it is the last command of its management task. For example, with three
                // steps the first two finish with counts 3 and 2, and only the third writes back.
                if (manageDV.Count > 0 && Convert.ToInt32(manageDV[0]["counts"]) == 1 && CStaticClass.RouteSearchMode == "0")
                {
                    // Only kind 1 updates IO_Control here, with precedence: exception above 900,
                    // then delete, then finish.
                    if (manTaskKind == 1)
                    {
                        caption = "调度任务";
                        if (exCept > 900)
                        {
                            dboM.ExceSQL("update IO_Control set Control_STATUS=" + exCept + " where Control_ID=" + fid + "");
                        }
                        else if (ClearZero == Model.CGeneralFunction.TASKDELETE)
                        {
                            dboM.ExceSQL("update IO_Control set Control_STATUS=" + Model.CGeneralFunction.TASKDELETE + " where Control_ID=" + fid + "");
                        }
                        else
                        {
                            dboM.ExceSQL("update IO_Control set Control_STATUS=" + Model.CGeneralFunction.TASKFINISH + " where Control_ID=" + fid + "");
                        }
                    }
                    else if (manTaskKind == 4)
                    {
                        caption = "手工任务";
                    }
                    else
                    {
                        caption = "临时任务";
                    }

                    // A deletion passes IFOK false, so ReturnManageInfo closes the task without
                    // changing any cells.
                    if (ClearZero ==Model.CGeneralFunction.TASKDELETE)
                    {
                        ReturnManageInfo(fid, manTaskKind, caption, false);
                    }
                    else
                    {
                        ReturnManageInfo(fid, manTaskKind, caption, true);
                    }
                }
                #region 不论主任务是否结束，只要每一个钩爪任务得到结束信息，就要解除设备锁定状态。
               
               
                // Runs whether or not the management task ended: order 2 with a kind-2 device from
                // F_NumParam5 marks that device as carrying goods.
                if (DeviceIndex > 0 && order == 2)//置运载台载物状态
                {

                    dbo.ExceSQL("update T_Base_Device set F_HaveGoods=1 where F_DeviceIndex=" + DeviceIndex + " ");
                }
                // Every device locked by this command's index is released, not only DeviceIdx.
                dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_LockedState=" + TaskIdx);

                #endregion

                dbo.ExceSQL("update T_Base_Device set F_CreateLock='0' where F_DeviceIndex=" + DeviceIdx);
                // The status<900 filter keeps the error text of tasks that carry an exception
                // status.
                if (ClearZero == 1 && manTaskKind == 1)
                {
                    dboM.ExceSQL("UPDATE IO_CONTROL  SET  ERROR_TEXT =''  WHERE Control_ID=" + fid + " and Control_STATUS<900");
                }
                // The row is deleted last so the count above still sees it; an exception before
                // this line leaves the row in place.
                dbo.ExceSQL("delete from T_Monitor_Task   where F_MonitorIndex=" + TaskIdx + "");//初始化监控任务
            }
            catch (Exception e)
            {
                // Reported by the caller: CListenAGVState in TcpServerError, FrmModifyManage in tsStatus.
                throw e;
            }
        }

        /// <summary>
        /// Cell status is updated by task type: 1 occupies the end cell, 2 frees the start cell, 3
        /// does both. Other types leave cells unchanged. IFOK false (a deleted task whose pallet
        /// went back to its start) leaves the cells as they are.
        /// </summary>
        public void ReturnManageInfo(int fid, int mti, string cap, bool IFOK)
        {
            DataView dv = null;
            try
            {
                
                // Reads the management row for its type and cells; with no row, or with IFOK
                // false, only the status, backup and delete steps below run.
                dv = dbo.ExceSQL("SELECT FID, F_ManageTaskKindIndex,FCONTROLTASKTYPE, FSTARTDEVICE,FSTARTCELL, FENDDEVICE,FENDCELL FROM T_Manage_Task where F_ManageTaskKindIndex=" + mti + " and FID=" + fid + "").Tables[0].DefaultView;
                if (dv.Count > 0 && IFOK)
                {
                    switch (dv[0]["FCONTROLTASKTYPE"].ToString())
                    {
                        //入库的时候为目的货位占有，源货位空闲
                        case "1":
                            // Cell codes have their single quotes doubled so they stay inside the
                            // SQL string literal.
                            dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS = 1 WHERE (FLaneWay=" + dv[0]["FENDDEVICE"] + " and FCELLCODE = '" + dv[0]["FENDCELL"].ToString().Replace("'", "''") + "')");
                            break;
                        //出库的时候源货位空闲，目标货位占有，
                        case "2":
                            dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS =0 WHERE (FLaneWay=" + dv[0]["FSTARTDEVICE"] + " and FCELLCODE = '" + dv[0]["FSTARTCELL"].ToString().Replace("'", "''") + "')");
                            break;
                        // Type 3 moves a pallet from cell to cell: the end cell becomes occupied
                        // and the start cell free.
                        case "3":
                            dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS = 1 WHERE (FLaneWay=" + dv[0]["FENDDEVICE"] + " and FCELLCODE = '" + dv[0]["FENDCELL"].ToString().Replace("'", "''") + "')");
                            dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS =0 WHERE (FLaneWay=" + dv[0]["FSTARTDEVICE"] + " and FCELLCODE = '" + dv[0]["FSTARTCELL"].ToString().Replace("'", "''") + "')");
                            break;

                    }
                }
                DateTime curDateTime = DateTime.Now;
                // "u" gives the pattern yyyy-MM-dd HH:mm:ssZ; dropping the last character removes
                // the Z, leaving a plain time stamp.
                string mephis = curDateTime.ToString("u");
                mephis = mephis.Substring(0, mephis.Length - 1);
                // Status 999 and the end time are written before the copy, so the backup row
                // carries them.
                dbo.ExceSQL("update T_Manage_Task set FSTATUS=999,FENDTIME='" + mephis + "'  where  FID=" + fid + " and F_ManageTaskKindIndex= " + mti + "");
                #region 如果调度任务正常结束，删除调度任务对中的正常调度机器人任务，保留故障的调度任务资料
                // The copy takes every row of this FID whose kind is not 1, whatever mti is, while
                // the delete removes only the mti row; kind 1 rows are not copied here.
                dbo.ExecuteSql("INSERT INTO T_Manage_Task_BAK SELECT * FROM T_Manage_Task where  FID=" + fid + " and F_ManageTaskKindIndex<>1");
                dbo.ExceSQL("delete from T_Manage_Task   where  FID=" + fid + " and F_ManageTaskKindIndex= " + mti + "");
                #endregion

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
        /// 处理设备状态报告：动作完成的设备指令结束，并刷新监控
        /// </summary>
        public void RefreshControlMonitor(int DeviceIdx)
        {
            // A device that reports its command done is completed like a running step (ClearZero
            // 1 also clears the management error text).
            if (_States[(int)enumManageTask.DeviceOP] == (int)enumDeviceOP.State_ActionComplete)
            {
                ActionComplete(DeviceIdx, _States[(int)enumManageTask.MonitorIndex], 1);
            }
            // RealRefresh gates the reload; Monstatus and Manstatus are WHERE filters appended
            // exactly as stored.
            if (CStaticClass.RealRefresh == true)//如果当前窗口有效，则实时刷新监控
            {
                FrmTaskList.FormInstance.MonitorRefresh(dbo.ExceSQL("select * from V_Monitor_Task where " + CStaticClass.Monstatus).Tables[0].DefaultView);
                FrmTaskList.FormInstance.ManagerRefresh(dbo.ExceSQL("select * from V_Manage_Task where " + CStaticClass.Manstatus).Tables[0].DefaultView);
            }
        }
    }
}
