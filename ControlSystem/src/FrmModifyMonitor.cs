/*
 * Provides a Windows Forms screen for viewing device command queue rows from V_Monitor_Task and
 * manually completing, resending, deleting or AGV-reporting them. The grid is always filled by one
 * query whose WHERE clause is the _monstatus string; the radio buttons, the search button and the
 * show-all button rewrite that string and then call TSMMonitorRefresh_Click. The right-click menu
 * is set up in cmMonitor_Opening from the current row, and it writes the selected command index
 * into the TSMonitor item text. The complete, resend and delete handlers later parse that text
 * back. Each action asks for confirmation, writes a log entry through
 * CCarryConvert.WriteDarkCasket, and then changes state through CGetState.ActionComplete, device
 * orders or direct SQL updates. A static field tracks the open form instance; the constructor sets
 * it and Dispose clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonClassLib;
using Model;

namespace ControlSystem
{
    public partial class FrmModifyMonitor : Form
    {
        #region   定义变量
        //状态查询条件
        private string _monstatus = " F_Status<>-1 ";
        /// <summary>
        /// 任务完成类
        /// </summary>
        CGetState gs = new CGetState();
        /// <summary>
        /// Main database connection shared through CStaticClass, used for T_Monitor_Task,
        /// T_Base_Device, T_Manage_Task and the view.
        /// </summary>
        private DBFactory.DBOperator dbo = CStaticClass.dbo;
        /// <summary>
        /// Second shared connection, used here only to update IO_CONTROL and T_ITEMDEVICE.
        /// </summary>
        private DBFactory.DBOperator dboM = CStaticClass.dboM;
        /// <summary>
        /// 公共函数操作类
        /// </summary>
        CCommonFunction ccf = new CCommonFunction();
        #endregion
        #region     定义属性
        /// <summary>
        /// Holds the form returned by FormInstance. The constructor and Dispose keep it in step
        /// with the form's lifetime.
        /// </summary>
        private static FrmModifyMonitor _formInstance = null;
        /// <summary>
        /// Lazily creates a form when none is registered. Because Dispose resets the field, the
        /// first access after the window is closed builds a new form instead of returning a
        /// disposed one.
        /// </summary>
        public static FrmModifyMonitor FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmModifyMonitor();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
        #endregion
        #region    构造函数
        /// <summary>
        /// Builds the controls and registers itself as the shared instance.
        /// </summary>
        public FrmModifyMonitor()
        {
            InitializeComponent();
            // Registering here means that a form created directly with new is also the one
            // FormInstance returns.
            _formInstance = this;
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Cleared after base disposal so FormInstance never hands out this disposed form
            // again.
            _formInstance = null;
        }

        #region 我的右键菜单
        /// <summary>
        /// 菜单弹出触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmMonitor_Opening(object sender, CancelEventArgs e)
        {
            // With no current row, every item is hidden and the method returns. e.Cancel is not
            // set, so the strip still opens, but with nothing visible.
            if (dgvMonitor.CurrentRow == null)
            {
                TSMonitor.Visible = false;
                TSMManager.Visible = false;
                TSMSimulateRun.Visible = false;

                TSMmonitorOK.Visible = false;
                TSMRestore.Visible = false;
                TSMmonitorDel.Visible = false;
                toolStripSeparator2.Visible = false;

                tsmAGV.Visible = false;
                tsmAGVGet.Visible = false;
                tsmAGVSend.Visible = false;
                tsmAGVBank.Visible = false;
                tsmAGVGoods.Visible = false;
                return;
            }
            // Cell 0 holds the scheduling task index, cell 1 the task type and cell 2 the device
            // command index. Items are shown only for a positive scheduling index; otherwise the
            // command items are hidden and the command index text is cleared.
            if (Convert.ToInt32(dgvMonitor.CurrentRow.Cells[0].Value) > 0)
            {
                TSMonitor.Visible = true;
                TSMManager.Visible = true;
                TSMmonitorOK.Visible = true;
                TSMmonitorDel.Visible = true;
                TSMRestore.Visible = true;
                toolStripSeparator2.Visible = true;
                // The header text is informational only. It shows the task type from cell 1 and
                // the scheduling task index from cell 0.
                TSMManager.Text = "任务类型：" + dgvMonitor.CurrentRow.Cells[1].Value.ToString() + "；调度任务索引：" + dgvMonitor.CurrentRow.Cells[0].Value.ToString();
                // The command handlers split this text on the full-width colon and read element 1.
                // The prefix must therefore contain no other full-width colon, and the index must
                // follow it directly. Example: "设备指令索引：123" yields "123".
                TSMonitor.Text = "设备指令索引：" + dgvMonitor.CurrentRow.Cells[2].Value.ToString();
                // The AGV items are hidden in this branch. The else branch does not touch them, so
                // there they keep whatever visibility they last had.
                tsmAGV.Visible = false;
                tsmAGVGet.Visible = false;
                tsmAGVSend.Visible = false;
                tsmAGVBank.Visible = false;
                tsmAGVGoods.Visible = false;
            }
            else
            {
                TSMonitor.Visible = false;
                TSMManager.Visible = false;
                TSMmonitorOK.Visible = false;
                TSMmonitorDel.Visible = false;
                TSMRestore.Visible = false;
                toolStripSeparator2.Visible = false;
                // Clearing the index part leaves element 1 empty, so the complete, resend and
                // delete handlers return at once if they are invoked.
                TSMonitor.Text = "设备指令索引：";
            }

        }
        /// <summary>
        /// 菜单【指令完成】：设备指令强制命令执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMmonitorOK_Click(object sender, EventArgs e)
        {
            // The command index comes from the menu text set in cmMonitor_Opening, not from the
            // grid row.
            string[] Mindex = TSMonitor.Text.Split('：');
            if (Mindex[1] == "") return;
            // Reloads the full command row so the barcode, device, status and manage-task keys
            // come from the table, not the view.
            DataView dv = dbo.ExceSQL("SELECT * FROM T_Monitor_Task Where F_MonitorIndex=" + Convert.ToInt32(Mindex[1])).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                //任务量总货位，比如入库的左右货位
                DataView ddv = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + dv[0]["F_ManageTaskIndex"] + ") AND (F_ManageTASKKINDINDEX = " + dv[0]["F_ManageTASKKINDINDEX"] + ")").Tables[0].DefaultView;
                // ddv holds the smallest command index belonging to the same manage task and task
                // kind. If that minimum is not this command, earlier commands of the task are
                // still queued. Example: commands 101, 102 and 103; completing 103 gives mmi 101,
                // which is not "103", so a warning appears.
                if (ddv.Count > 0)
                {
                    // The comparison is made as strings, and a NULL minimum skips the warning.
                    if (ddv[0]["mmi"] != DBNull.Value && ddv[0]["mmi"].ToString() != Mindex[1])
                    {
                        if (MessageBox.Show("托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【动作完成】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                ddv = null;
                // A second confirmation is always asked, even after the early-completion warning
                // has been accepted.
                if (MessageBox.Show("您确认托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”已经操作完成了吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    //保存工作日志至数据库

                    string sMgStr = "设备索引:" + dv[0]["F_DeviceIndex"].ToString() +";设备指令索引:" + dv[0]["F_MonitorIndex"].ToString();
                   
                    // The log entry is written before the completion is applied.
                    CCarryConvert.WriteDarkCasket("设备指令管理", "手工报告完成", "托盘条码：" + dv[0]["F_TxtParam"].ToString(), sMgStr);
                    // AssociateComplete chooses the completion code from the row's F_Status and
                    // also completes any command linked through F_Associate.
                    AssociateComplete(Convert.ToInt32(dv[0]["F_DeviceIndex"]), Convert.ToInt32(dv[0]["F_MonitorIndex"]), Convert.ToInt32(dv[0]["F_Status"]));
                    // Rebinds the grid with the current filter so the completed row disappears or
                    // updates.
                    dgvMonitor.DataSource = dbo.ExceSQL("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
                }
            }
        }
        /// <summary>
        /// 菜单【指令重发】：设备复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMRestore_Click(object sender, EventArgs e)
        {
            string[] strMonitorIndex = TSMonitor.Text.Split('：');
            if (strMonitorIndex[1] == "") return;
            // Convert.ToInt32 throws if the text after the colon is not numeric.
            int monitorIndex = Convert.ToInt32(strMonitorIndex[1]);
            // The manage task index and kind are looked up separately from the command index. They
            // drive the early-command check and the error-text resets at the end.
            int tid = ccf.GetManageTaskIndexfromMonitor(monitorIndex);
            int tksid = ccf.GetManageTaskKindIndexFromMonitor(monitorIndex);
            DataView dv = dbo.ExceSQL("select * from T_Monitor_Task where F_MonitorIndex=" + monitorIndex).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
            
                //任务量总货位，比如入库的左右货位
                DataView ddv = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + tid + ") AND (F_ManageTASKKINDINDEX = " + tksid + ")").Tables[0].DefaultView;
                // Same early-command check as in the complete handler. Here the minimum is
                // compared with the parsed index as a string.
                if (ddv.Count > 0)
                {
                    if (ddv[0]["mmi"] != DBNull.Value && ddv[0]["mmi"].ToString() != monitorIndex.ToString())
                    {
                        if (MessageBox.Show("托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【复位】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                ddv = null;
                if (MessageBox.Show("您确认托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”需要被重新发送和设备清零吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                       // Device kind 6 gets an extra confirmation when an AGV number is already
                       // stored in F_AgvNo. A NULL F_AgvNo skips it.
                       int deviceKindIdx = ccf.GetDeviceKindIdx(Convert.ToInt32(dv[0]["F_DeviceIndex"]));   //设备类型
                       if (deviceKindIdx == 6)
                       {
                           if (dv[0]["F_AgvNo"] != DBNull.Value)
                               if (MessageBox.Show("您要复位的AGV任务已经分配AGV车号：" + dv[0]["F_AgvNo"].ToString() + "，确认要继续重新下达AGV命令吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                               {
                                   return;
                               }
                       }
                    //保存工作日志至数据库
                       string sMgStr = "设备索引:" + dv[0]["F_DeviceIndex"].ToString() + ";设备指令索引:" + dv[0]["F_MonitorIndex"].ToString();
                        
                        // The log entry is written only after every confirmation has passed, just
                        // before any device or table is reset.
                        CCarryConvert.WriteDarkCasket("设备指令管理", "手工复位", "托盘条码:" + dv[0]["F_TxtParam"].ToString(), sMgStr);

                    //开始执行
                    DataView olddv = dbo.ExceSQL("select F_DeviceIndex,F_Associate from T_Monitor_Task where F_Associate IS NOT NULL and F_MonitorIndex=" + monitorIndex).Tables[0].DefaultView;
                    // There are three cases. If this command has an F_Associate, the associated
                    // command is reset first and then this one. If another command's F_Associate
                    // points at this one, this command is reset and then that one. Otherwise only
                    // this command is reset.
                    if (olddv.Count > 0)
                    {
                        // Looks up the command named by this row's F_Associate, so its device can
                        // be cleared together with this one.
                        DataView oldv = dbo.ExceSQL("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=" + Convert.ToInt32(olddv[0]["F_Associate"])).Tables[0].DefaultView;
                        if (oldv.Count > 0)
                        {
                            int devido = Convert.ToInt32(oldv[0]["F_DeviceIndex"]);                 //设备索引
                            int kindidx = ccf.GetDeviceKindIdx(devido);
                            // Kinds 2 and 4 get the five-argument SendDeviceOrder, and kind 1 gets
                            // the ten-argument overload. Other kinds send no order, but the
                            // database reset below still runs.
                            if (kindidx == 2 || kindidx == 4)
                            {
                                ICommLayer.ISendDeviceOrder isdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devido);
                                //Write 设备指示寄存器 =0
                                isdo.SendDeviceOrder(2, 0, 0, devido, 0);
                            }
                            if (kindidx == 1)
                            {
                                ICommLayer.ISendDeviceOrder isdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devido);
                                //Write 设备指示寄存器 =0
                                isdo.SendDeviceOrder(2, 0, 0, devido, 0,0,0,0,0,0);
                            }
                            //设备置成完成状态
                            dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(oldv[0]["F_DeviceIndex"]));
                            // Setting F_Status and F_SendCount to 0 puts the command back into the
                            // state the waiting filter (F_Status=0) shows. The device lock is also
                            // released by the preceding update.
                            dbo.ExceSQL("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(oldv[0]["F_MonitorIndex"]));
                        }
                        // After the associated command, this row's own device receives the same
                        // clear order and table reset.
                        int devid = Convert.ToInt32(dv[0]["F_DeviceIndex"]);                 //设备索引
                        int kid = ccf.GetDeviceKindIdx(devid);
                        if (kid == 2 || kid == 4)
                        {
                            ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                            //Write 设备指示寄存器 =0
                            isdo2.SendDeviceOrder(2, 0, 0, devid, 0);
                        }
                        if (kid == 1)
                        {
                            ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                            //Write 设备指示寄存器 =0
                            isdo2.SendDeviceOrder(2, 0, 0, devid, 0,0,0,0,0,0);
                        }
                        dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dv[0]["F_DeviceIndex"]));
                        dbo.ExceSQL("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(dv[0]["F_MonitorIndex"]));
                    }
                    else
                    {
                        // Reverse lookup: finds a command whose F_Associate holds this index. The
                        // value is compared as a quoted string.
                        DataView v = dbo.ExceSQL("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_Associate ='" + monitorIndex + "'").Tables[0].DefaultView;
                        if (v.Count > 0)
                        {

                            // In this branch the selected command's device is cleared first, then
                            // the device of the command that references it.
                            int devido = Convert.ToInt32(dv[0]["F_DeviceIndex"]);                 //设备索引
                            int kindidx = ccf.GetDeviceKindIdx(devido);
                            if (kindidx == 2 || kindidx == 4)
                            {
                                ICommLayer.ISendDeviceOrder isdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devido);
                                //Write 设备指示寄存器 =0
                                isdo.SendDeviceOrder(2, 0, 0, devido, 0);
                            }
                            if (kindidx == 1)
                            {
                                ICommLayer.ISendDeviceOrder isdo = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devido);
                                //Write 设备指示寄存器 =0
                                isdo.SendDeviceOrder(2, 0, 0, devido, 0, 0, 0, 0, 0, 0);
                            }
                            dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dv[0]["F_DeviceIndex"]));
                            dbo.ExceSQL("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + monitorIndex);

                            int devid = Convert.ToInt32(v[0]["F_DeviceIndex"]);                 //设备索引
                            int kid = ccf.GetDeviceKindIdx(devid);
                            if (kid == 2 || kid == 4)
                            {
                                ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                                //Write 设备指示寄存器 =0
                                isdo2.SendDeviceOrder(2, 0, 0, devid, 0);
                            }
                            if (kid == 1)
                            {
                                ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                        //Write 设备指示寄存器 =0
                                isdo2.SendDeviceOrder(2, 0, 0, devid, 0, 0, 0, 0, 0, 0);
                            }
                            dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(v[0]["F_DeviceIndex"]));
                            dbo.ExceSQL("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + Convert.ToInt32(v[0]["F_MonitorIndex"]));
                        }
                        else
                        {
                            // No link in either direction, so only the selected command's device
                            // and row are reset.
                            int devid = Convert.ToInt32(dv[0]["F_DeviceIndex"]);                 //设备索引
                            int kid = ccf.GetDeviceKindIdx(devid);
                            if (kid == 2 || kid == 4)
                            {
                                ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                                //Write 设备指示寄存器 =0
                                isdo2.SendDeviceOrder(2, 0, 0, devid, 0);
                            }
                            if (kid == 1)
                            {
                                ICommLayer.ISendDeviceOrder isdo2 = CommLayerFactory.CommModeCreate.CreateSendDeviceOrder(devid);
                                //Write 设备指示寄存器 =0
                                isdo2.SendDeviceOrder(2, 0, 0, devid, 0, 0, 0, 0, 0, 0);
                            }
                            dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_DeviceIndex=" + Convert.ToInt32(dv[0]["F_DeviceIndex"]));
                            dbo.ExceSQL("update T_Monitor_Task set F_SendCount=0,F_Status=0 where F_MonitorIndex=" + monitorIndex);
                        }
                    }
                    //出入库的堆垛机位置任务反馈
                    if (tksid == 1)
                    {
                        // For task kind 1, the error text kept on the dboM side is cleared, keyed
                        // by CONTROL_ID equal to the manage task index.
                        dboM.ExceSQL("UPDATE IO_CONTROL  SET  ERROR_TEXT =''  WHERE CONTROL_ID=" + tid + "");
                    }

                    // Clears the manage task's error code so the task no longer shows as faulted
                    // after the reset.
                    dbo.ExceSQL("UPDATE T_Manage_Task  SET  FERRORCODE =''  WHERE FID=" + tid + " and F_ManageTaskKindIndex=" + tksid + "");
                }
                else
                {
                    // Cancelling the final confirmation returns without refreshing the grid.
                    return;
                }
            }
            // The refresh also runs when the command row was not found in T_Monitor_Task.
            dgvMonitor.DataSource = dbo.ExceSQL("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
        }
        /// <summary>
        /// 菜单【模拟运行】
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMSimulateRun_Click(object sender, EventArgs e)
        {
            // This item is hidden in the designer, and cmMonitor_Opening only ever hides it.
            string[] Mindex = TSMonitor.Text.Split('：');
            if (Mindex[1] == "") return;
            // Creates a local CCommonFunction, and later a local CGetState, instead of using the
            // form's fields.
            CCommonFunction ccf = new CCommonFunction();
            DataSet ds = dbo.ExceSQL("SELECT F_ManageTaskIndex, F_ManageTaskKindIndex, F_MonitorIndex, F_DeviceIndex,F_NumParam2,F_NumParam3 FROM T_Monitor_Task Where F_MonitorIndex=" + Convert.ToInt32(Mindex[1]));
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Marks the command as sent through SendOrderSuccess before faking the device's
                // reply.
                ccf.SendOrderSuccess(Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]), Convert.ToInt32(dv[0]["F_ManageTaskIndex"]), Convert.ToInt32(dv[0]["F_MonitorIndex"]), Convert.ToInt32(dv[0]["F_DeviceIndex"]), 0);
                CGetState gs = new CGetState();
                // Fills a fresh 14-slot state array, indexed by enumManageTask, as if the device
                // had reported action complete. It sets the command index, the two numeric
                // parameters and the device index. RefreshControlMonitor then processes that array
                // for the device.
                gs._States = new int[14];
                gs._States[(int)enumManageTask.DeviceOP] = (int)enumDeviceOP.State_ActionComplete;
                gs._States[(int)enumManageTask.MonitorIndex] = Convert.ToInt32(dv[0]["F_MonitorIndex"]);
                gs._States[(int)enumManageTask.NumParam2] = Convert.ToInt32(dv[0]["F_NumParam2"]);//货位号
                gs._States[(int)enumManageTask.NumParam3] = Convert.ToInt32(dv[0]["F_NumParam3"]);//层号
                gs._States[(int)enumManageTask.DeviceIndex] = Convert.ToInt32(dv[0]["F_DeviceIndex"]);
                gs.RefreshControlMonitor(Convert.ToInt32(dv[0]["F_DeviceIndex"]));
            }
        }
        /// <summary>
        /// 菜单刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbmonAll_CheckedChanged(object sender, EventArgs e)
        {
            // The cast assumes the event always comes from a RadioButton.
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked == true)
            {
                _monstatus = " F_Status<>-1 ";
            }
            // Refreshes on both checking and unchecking. Switching radio buttons therefore runs
            // more than one query, and only the newly checked button changes the filter.
            TSMMonitorRefresh_Click(sender, e);
        }
        private void TSMMonitorRefresh_Click(object sender, EventArgs e)
        {
            // Sets the shared CStaticClass.RealRefresh flag before querying.
            CStaticClass.RealRefresh = true;
            // Every grid load goes through this query. _monstatus is inserted verbatim as the
            // WHERE clause, and rows are sorted by command index ascending.
            dgvMonitor.DataSource = dbo.ExceSQL("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
        }
        private void rbmonRun_CheckedChanged(object sender, EventArgs e)
        {
            if (rbmonRun.Checked)
            {
                // The running queue is every command with status 1 or higher.
                _monstatus = " (F_Status>=1) ";
            }
            TSMMonitorRefresh_Click(sender, e);
        }

        private void rbmonWait_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked == true)
            {
                // The waiting queue is commands with status exactly 0.
                _monstatus = " F_Status=0 ";
            }
            TSMMonitorRefresh_Click(sender, e);
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {   
            // Blank search text leaves both the filter and the grid unchanged.
            if (textBox1.Text.Trim().Length == 0) return;
            // The search filter replaces the status condition entirely, so matches of any status
            // are shown. Single quotes in the input are doubled before being embedded.
            if (comboBox1.Text == "托盘条码") _monstatus = " 附加信息='" + textBox1.Text.Trim().Replace("'", "''") + "' ";
            if (comboBox1.Text == "设备指令索引") _monstatus = " 设备指令索引='" + textBox1.Text.Trim().Replace("'", "''") + "' ";
            // If the combo text matches none of the three options, _monstatus keeps its previous
            // value and the grid is refreshed with it.
            if (comboBox1.Text == "调度任务索引") _monstatus = " 调度任务索引='" + textBox1.Text.Trim().Replace("'", "''") + "' ";
            TSMMonitorRefresh_Click(sender, e);
        }
        /// <summary>
        /// 显示全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Resets to the all-queues condition, which excludes only status -1.
            _monstatus = " F_Status<>-1 ";
            TSMMonitorRefresh_Click(sender, e);
        }

        private void dgvMonitor_DataSourceChanged(object sender, EventArgs e)
        {
            // Hides the status column after every rebind. DataBindingComplete still reads it to
            // colour rows.
            dgvMonitor.Columns["f_status"].Visible = false;
            
        }


        private void FrmModifyMonitor_Load(object sender, EventArgs e)
        {
            // The designer checks rbmonRun, so the form opens on the running queue.
            rbmonRun_CheckedChanged(sender, e);
        }

        /// <summary>
        /// 手动报告AGV叉货完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAGVGet_Click(object sender, EventArgs e)
        {
            string sqlstr = "";
            // Only commands of device 1001 are accepted. Any other row falls through to the
            // warning in the else branch.
            DataTable dtAgvCmd = dbo.ExceSQL("SELECT F_NumParam2,F_AgvTask,F_AgvNo FROM T_MONITOR_TASK WHERE F_DeviceIndex=1001 and F_MonitorIndex=" + dgvMonitor.CurrentRow.Cells[2].Value + "").Tables[0];
            if (dtAgvCmd.Rows.Count > 0)
            {
                if (MessageBox.Show("您确认手工报告AGV叉货完成吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return; 
                }
                // The status is set to 2 directly in the table, without going through CGetState.
                sqlstr = "UPDATE T_Monitor_Task SET F_Status = 2 WHERE (F_MonitorIndex =" + dgvMonitor.CurrentRow.Cells[2].Value+")";
                dbo.ExceSQL(sqlstr);
                 // F_NumParam2 is used as the gate address to find the gate device.
                 DataTable gatedtable = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = " + Convert.ToInt32(dtAgvCmd.Rows[0]["F_NumParam2"]) + "").Tables[0];
                if (gatedtable.Rows.Count > 0)
                {
                    if (MessageBox.Show("您确定要把设备:" + gatedtable.Rows[0]["F_AGVGateDeviceIndex"] + "置成【无托盘】状态吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        // Declining the gate prompt returns after the status update has already
                        // been written, and no log entry is made.
                        return;
                    }
                    // Marks the gate device as empty: barcode "-" and HAVEGOODS 0.
                    dbo.ExecuteSql("UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='-',F_HAVEGOODS = 0 WHERE F_DEVICEINDEX = " + Convert.ToInt32(gatedtable.Rows[0]["F_AGVGateDeviceIndex"]) + "");
                    // For task kind 1, the gate's status is also set to '0' in T_ITEMDEVICE on the
                    // dboM side.
                    if (ccf.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value)) == 1)
                    {
                        dboM.ExecuteSql("UPDATE T_ITEMDEVICE SET devicestatus  ='0' WHERE devicecode = '" + gatedtable.Rows[0]["F_AGVGateDeviceIndex"] + "'");
                    }

                }

                string sMgStr = "AGV车号:" + dtAgvCmd.Rows[0]["F_AgvNo"].ToString() + ";设备指令索引:" + dgvMonitor.CurrentRow.Cells[2].Value.ToString();
                // The log entry uses the AGV number as its subject instead of a pallet barcode.
                CCarryConvert.WriteDarkCasket("设备指令管理", "手工报告AGV叉货完成", dtAgvCmd.Rows[0]["F_AgvNo"].ToString() + "号车", sMgStr);
                
            }
            else
            {
                MessageBox.Show("只有AGV任务才可以手工报告AGV叉货完成！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
            }
        }

        /// <summary>
        /// 手动报告AGV卸货完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAGVSend_Click(object sender, EventArgs e)
        {
            // Same device 1001 check as the pick-up report. F_NumParam5 serves as the destination
            // gate address.
            DataTable dtAgvCmd = dbo.ExceSQL("SELECT F_TxtParam,F_NumParam5,F_AgvTask,F_AgvNo FROM T_MONITOR_TASK WHERE F_DeviceIndex=1001 and F_MonitorIndex=" + dgvMonitor.CurrentRow.Cells[2].Value + "").Tables[0];
            if (dtAgvCmd.Rows.Count > 0)
            {
                if (MessageBox.Show("您确认手工报告AGV卸货完成吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        return;
                    }
                DataTable gateBackdtable = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = " + Convert.ToInt32(dtAgvCmd.Rows[0]["F_NumParam5"]) + "").Tables[0];
                if (gateBackdtable.Rows.Count > 0)
                {
                    // If no gate matches, the barcode update is skipped, but the log entry and
                    // completion still run.
                    if (MessageBox.Show("您确定要把设备:" + gateBackdtable.Rows[0]["F_AGVGateDeviceIndex"] + "置成【有托盘】状态吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        return;
                    }
                        //更新托盘条码
                    dbo.ExecuteSql("UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='" + dtAgvCmd.Rows[0]["F_TxtParam"].ToString().Replace("'", "''") + "',F_HAVEGOODS = 1 WHERE F_DEVICEINDEX = " + Convert.ToInt32(gateBackdtable.Rows[0]["F_AGVGateDeviceIndex"]) + "");
                }
                string sMgStr = "AGV车号:" + dtAgvCmd.Rows[0]["F_AgvNo"].ToString() + ";设备指令索引:" + dgvMonitor.CurrentRow.Cells[2].Value.ToString();
                CCarryConvert.WriteDarkCasket("设备指令管理", "手工报告AGV卸货完成", dtAgvCmd.Rows[0]["F_AgvNo"].ToString() + "号车", sMgStr);
                // Finishes the command through CGetState with the finish code, reporting against
                // device 1001.
                gs.ActionComplete(1001, Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value), CGeneralFunction.TASKFINISH);
            }
            else
            {
                MessageBox.Show("只有AGV任务才可以手工报告AGV放货完成！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// 放空盘操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAGVBank_Click(object sender, EventArgs e)
        {
           
            // Completes the selected command with the finish code directly, with no confirmation
            // or log entry.
            gs.ActionComplete(1001, Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value), CGeneralFunction.TASKFINISH);
        }
        /// <summary>
        /// 放残盘操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAGVGoods_Click(object sender, EventArgs e)
        {
           
            // Performs the same completion as the empty-pallet item, also without confirmation or
            // log entry.
            gs.ActionComplete(1001, Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value), CGeneralFunction.TASKFINISH);
        }
        #endregion
        /// <summary>
        /// 通过索引取得设备类型
        /// </summary>
        /// <param name="devIdx">设备索引</param>
        /// <returns></returns>
        private int GetDeviceKindIdx(int devIdx)
        {
            // Uses CGetInfo and keeps the result in devinfo. The menu handlers call
            // ccf.GetDeviceKindIdx instead.
            try
            {
                devinfo = CGetInfo.GetDeviceInfo(devIdx);
                return devinfo.DeviceKind;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Holds the device info from the most recent GetDeviceKindIdx call.
        /// </summary>
        private Model.MDevice devinfo;
        /// <summary>
        /// 由设备指令表 取得任务表索引
        /// </summary>
        /// <param name="monitorIdx">设备指令表索引</param>
        /// <returns></returns>
        private int GetManageTaskIndexfromMonitor(int monitorIdx)
        {
            // Returns -1 when the command index has no row.
            DataView dvDevicemanage = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
            if (dvDevicemanage.Count > 0)
            {
                return Convert.ToInt32(dvDevicemanage[0]["F_ManageTaskIndex"]);
            }
            return -1;
        }
        /// <summary>
        /// 由设备指令表 取得任务类索引
        /// </summary>
        /// <param name="monitorIdx">设备指令表索引</param>
        /// <returns></returns>
        private int GetManageTaskKindIndexFromMonitor(int monitorIdx)
        {
            // Returns -1 when the command index has no row.
            DataView dvDevicemanage = dbo.ExceSQL("SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx + ")").Tables[0].DefaultView;
            if (dvDevicemanage.Count > 0)
            {
                return Convert.ToInt32(dvDevicemanage[0]["F_ManageTaskKindIndex"]);
            }
            return -1;
        }
        /// <summary>
        /// 取得设备指令
        /// </summary>
        /// <param name="MonitorIndex">设备指令索引</param>
        private int GetDeviceOrderFromMonitor(int MonitorIndex)
        {
            try
            {
                // Rows with a NULL command index are filtered out, so they also return -1.
                string sqlstr = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;
                DataView dv = dbo.ExceSQL(sqlstr).Tables[0].DefaultView;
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
        }
        /// <summary>
        /// 关联任务完成
        /// </summary>
        /// <param name="deviceIdx">设备索引</param>
        /// <param name="mindex">设备指令索引</param>
        /// <param name="status">设备指令状态</param>
        private void AssociateComplete(int deviceIdx, int mindex, int status)
        {

            // The completion code depends on the current status. A command at status 1 or higher
            // gets code 1, and anything lower gets TASKFINISH. Example: status 2 gives 1, and
            // status 0 gives TASKFINISH.
            int state = 0;
            if (status >= 1)
            {
                state = 1;
            }
            else
            {
                state = CGeneralFunction.TASKFINISH;
            }
            int devID = deviceIdx;
            int kID;
            // If the command row is missing, nothing is completed.
            DataView v = dbo.ExceSQL("select F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam4 from T_Monitor_Task where F_MonitorIndex=" + mindex).Tables[0].DefaultView;
            if (v.Count > 0)
            {
                // v2 has a row only when this command's F_Associate is set. The associated command
                // is then completed before this one.
                DataView v2 = dbo.ExceSQL("select F_DeviceIndex,F_Associate from T_Monitor_Task where F_Associate IS NOT NULL and F_MonitorIndex=" + mindex).Tables[0].DefaultView;
                if (v2.Count > 0)
                {
                    DataView v3 = dbo.ExceSQL("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=" + Convert.ToInt32(v2[0]["F_Associate"])).Tables[0].DefaultView;
                    if (v3.Count > 0)
                    {
                        devID = Convert.ToInt32(v3[0]["F_DeviceIndex"]);
                        kID = ccf.GetDeviceKindIdx(devID);
                        gs.ActionComplete(devID, Convert.ToInt32(v3[0]["F_MonitorIndex"]), state);
                    }
                    // This command is completed even when the associated index finds no row.
                    devID = Convert.ToInt32(v[0]["F_DeviceIndex"]);
                    kID = ccf.GetDeviceKindIdx(devID);
                    gs.ActionComplete(devID, mindex, state);
                }
                else
                {
                    // Reverse link: a command whose F_Associate names this one. This command is
                    // completed first, then that one.
                    DataView v3 = dbo.ExceSQL("select F_DeviceIndex,F_MonitorIndex from T_Monitor_Task where F_Associate ='" + mindex + "'").Tables[0].DefaultView;
                    if (v3.Count > 0)
                    {
                        devID = Convert.ToInt32(v[0]["F_DeviceIndex"]);
                        kID = ccf.GetDeviceKindIdx(devID);
                        gs.ActionComplete(devID, mindex, state);
                        devID = Convert.ToInt32(v3[0]["F_DeviceIndex"]);
                        kID = ccf.GetDeviceKindIdx(devID);
                        gs.ActionComplete(devID, Convert.ToInt32(v3[0]["F_MonitorIndex"]), state);

                    }
                    else
                    {
                        // With no link either way, ActionComplete is normally reported against the
                        // row's own device.
                        devID = Convert.ToInt32(v[0]["F_DeviceIndex"]);
                        kID = ccf.GetDeviceKindIdx(devID);
                        // A kind 2 device running command 6 with a positive F_NumParam4 is
                        // completed against the device index in F_NumParam4 instead. Example:
                        // F_NumParam4 = 12 gives ActionComplete(12, mindex, state).
                        if (kID == 2 && Convert.ToInt32(v[0]["F_NumParam4"]) > 0 && v[0]["F_DeviceCommandIndex"].ToString() == "6")
                        {
                            devID = Convert.ToInt32(v[0]["F_NumParam4"]);
                        }
                        gs.ActionComplete(devID, mindex, state);
                    }
                }
            }
        }
        /// <summary>
        /// 判断是否异常，超过30变色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvMonitor_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Colours rows red when their hidden status is 30 or more. Each rebind creates new
            // rows, so earlier colouring does not carry over.
            foreach (DataGridViewRow r in dgvMonitor.Rows)
            {
                if (r != null)
                {
                    if (Convert.ToInt32(r.Cells["f_status"].Value) >= 30)
                    {
                        r.DefaultCellStyle.BackColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// 删除设备指令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMmonitorDel_Click(object sender, EventArgs e)
        {
            // Parses the command index from the menu text, like the other command handlers.
            string[] Mindex = TSMonitor.Text.Split('：');
            if (Mindex[1] == "") return;
            DataView dv = dbo.ExceSQL("SELECT * FROM T_Monitor_Task Where F_MonitorIndex=" + Convert.ToInt32(Mindex[1])).Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                //任务量总货位，比如入库的左右货位
                DataView ddv = dbo.ExceSQL("SELECT MIN(F_MonitorIndex) AS mmi FROM dbo.T_Monitor_Task WHERE (F_ManageTaskIndex = " + dv[0]["F_ManageTaskIndex"] + ") AND (F_ManageTASKKINDINDEX = " + dv[0]["F_ManageTASKKINDINDEX"] + ")").Tables[0].DefaultView;
                if (ddv.Count > 0)
                {
                    if (ddv[0]["mmi"] != DBNull.Value && ddv[0]["mmi"].ToString() != Mindex[1])
                    {
                        if (MessageBox.Show("托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”之前还有没执行完成的调度任务，提前【删除设备指令】会造成调度任务混乱，您确认要继续操作吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                ddv = null;
                if (MessageBox.Show("您确认托盘条码：" + dv[0]["F_TxtParam"].ToString() + "，设备名称:“" + dgvMonitor.CurrentRow.Cells["设备名称"].Value.ToString() + ";设备命令:" + dgvMonitor.CurrentRow.Cells["设备命令名称"].Value.ToString() + "”已经不需要设备执行了吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    //保存工作日志至数据库
                    string sMgStr = "设备索引:" + dv[0]["F_DeviceIndex"].ToString() + ";设备指令索引:" + dv[0]["F_MonitorIndex"].ToString();
                    CCarryConvert.WriteDarkCasket("设备指令管理", "手工删除设备指令", "托盘条码：" + dv[0]["F_TxtParam"].ToString(), sMgStr);
                    // Uses the delete code instead of finish. Linked commands are not handled
                    // here, unlike in AssociateComplete.
                    gs.ActionComplete(Convert.ToInt32(dv[0]["F_DeviceIndex"]), Convert.ToInt32(dv[0]["F_MonitorIndex"]), CGeneralFunction.TASKDELETE);
                    // Rebinds with the current filter after deletion.
                    dgvMonitor.DataSource = dbo.ExceSQL("select * from V_Monitor_Task where " + _monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
                }
            }
        }

        /// <summary>
        /// 任务查询选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string str = "";
                // Maps each search option to a view column. The barcode option searches the 附加信息
                // column; the other two use their own names.
                switch (comboBox1.Text)
                {
                    case "托盘条码":
                        str = "附加信息";
                        break;
                    case "调度任务索引":
                        str = "调度任务索引";
                        break;
                    case "设备指令索引":
                        str = "设备指令索引";
                        break;
                    default:
                        return;
                }
                // Loads every distinct value of that column from the view as suggestions for the
                // search box.
                string txt = "select distinct " + str + " from V_Monitor_Task ";
                DataView dv = dbo.ExceSQL(txt).Tables[0].DefaultView;
                // An empty result leaves the previous suggestion list in place.
                if (dv.Count > 0)
                {
                    // The data source is detached before the display and value members are
                    // changed, then reattached.
                    textBox1.DataSource = null;
                    textBox1.DisplayMember = str;
                    textBox1.ValueMember = str;
                    textBox1.DataSource = dv;
                }
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }

        private void dgvMonitor_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Selects the clicked row and makes it current on any mouse button. cmMonitor_Opening
            // and the handlers then read the row under the pointer.
            if (e.RowIndex >= 0)
            {
                dgvMonitor.ClearSelection();
                dgvMonitor.Rows[e.RowIndex].Selected = true;
                dgvMonitor.CurrentCell = dgvMonitor.Rows[e.RowIndex].Cells[0];
            }
            if (e.RowIndex >= 0)
            {
                // Cell 3 equal to "1001" shows the AGV number box. Any other row hides it.
                if (dgvMonitor.CurrentRow.Cells[3].Value.ToString() == "1001")
                {
                    groupBox1.Visible = true;
                    int tid = ccf.GetManageTaskIndexfromMonitor(Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value));
                    int tksid = ccf.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value));
                    // If the manage task starts or ends at device 3801, the choices become 3 and
                    // 4, with 3 preselected.
                    DataView dvTids = dbo.ExceSQL("SELECT FSTARTDEVICE FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = " + tksid + ") AND (FID = " + tid + ") and ((FSTARTDEVICE = '3801') or (FENDDEVICE = '3801'))").Tables[0].DefaultView;
                    if (dvTids.Count > 0)
                    {
                        cobAGVno.Items.Clear();
                        cobAGVno.Items.Add(3);
                        cobAGVno.Items.Add(4);
                        cobAGVno.Text = "3";
                    }
                    // The 2801 check runs after the 3801 one, so its choices of 1 and 2 win when
                    // both match. If neither matches, the list keeps its previous items.
                    dvTids = dbo.ExceSQL("SELECT FSTARTDEVICE FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = " + tksid + ") AND (FID = " + tid + ") and ((FSTARTDEVICE = '2801') or (FENDDEVICE = '2801'))").Tables[0].DefaultView;
                    if (dvTids.Count > 0)
                    {
                        cobAGVno.Items.Clear();
                        cobAGVno.Items.Add(1);
                        cobAGVno.Items.Add(2);
                        cobAGVno.Text = "1";
                    }
                }
                else
                {
                    groupBox1.Visible = false; 
                }

            }
        }

        private void btAGVNO_Click(object sender, EventArgs e)
        {
            // Returns if no cell is current.
            if (dgvMonitor.CurrentCell == null) return;
            int dd = 0;
            // A non-numeric entry shows an error and changes nothing.
            if (int.TryParse(cobAGVno.Text, out dd))
            {
                int tid = ccf.GetManageTaskIndexfromMonitor(Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value));
                int tksid = ccf.GetManageTaskKindIndexFromMonitor(Convert.ToInt32(dgvMonitor.CurrentRow.Cells[2].Value));
                if (MessageBox.Show("您确认要修改【" + dgvMonitor.CurrentRow.Cells[1].Value.ToString() + ",调度任务索引：" + tid.ToString() + "】的AGV车号吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }
                // Finds a manage task of the same kind whose relation field points at this task.
                // tidd stays 0 when there is none or the value is not numeric.
                object ID = dbo.GetSingle("SELECT FID FROM T_Manage_Task WHERE (F_ManageTaskKindIndex = " + tksid + ") AND (F_RELATIVECONTORLID = " + tid + ")");
                int tidd = 0;
                if (ID == null)
                {
                    tidd = 0;
                }
                else
                {
                    int.TryParse(ID.ToString(), out tidd);
                }
                // Writes the AGV number to every device 1001 command of this task and of the
                // related task. When no related task exists, the second condition matches manage
                // task index 0.
                dbo.ExecuteSql("update T_Monitor_Task set F_AgvNo=" + dd + " where (F_DeviceIndex=1001) and (F_ManageTASKKINDINDEX=" + tksid + ") and (F_ManageTaskIndex=" + tid + " or F_ManageTaskIndex=" + tidd + ") ");
            }
            else
            {
                MessageBox.Show("AGV车号只能是数字！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
