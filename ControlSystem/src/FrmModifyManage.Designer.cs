using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Resources;

using DBFactory;
using Model;

using CommonClassLib;
namespace ControlSystem
{
    public class FrmModifyManage : Form
    {
        private static FrmModifyManage _formInstance;
        public static FrmModifyManage FormInstance
        {
            get 
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmModifyManage();
                }
                return FrmModifyManage._formInstance; 
            }
            set { FrmModifyManage._formInstance = value; }
        }

        DBOperator dbo = CStaticClass.dbo;
        DBOperator dboM = CStaticClass.dboM;

        string _manstatus = " F_Status<>-1 ";

        private MDevice devinfo;

        public FrmModifyManage()
        {
            InitializeComponent();

            _formInstance = this;

        }

        #region 调度任务管理
        private void rbmanAll_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
            {
                _manstatus = " F_Status<>-1 ";
            }

            TSMrefresh_Click(sender, e);
        }

        private void TSMrefresh_Click(object sender, EventArgs e)
        {
            CStaticClass.RealRefresh = true;

            dgvManager.DataSource = dbo.ExceSQL("select * from V_Manage_Task where " + _manstatus).Tables[0].DefaultView;
        }

        private void rbmanRun_CheckedChanged(object sender, EventArgs e)
        {
            if (rbmanRun.Checked)
            {
                _manstatus = " F_Status>=1 ";
            }

            TSMrefresh_Click(sender, e);
        }

        private void rbmanWait_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
            {
                _manstatus = " F_Status=0 ";
            }

            TSMrefresh_Click(sender, e);
        }


        private void button1_Click(object sender, EventArgs e)
        {
            if (textBox1.Text.Trim().Length == 0)
            {
                return;
            }
            string searchText = textBox1.Text.Trim().Replace("'", "''");
            if (comboBox1.Text == "托盘条码")
            {
                _manstatus = " 托盘条码='" + searchText + "' ";
            }
            if (comboBox1.Text == "调度任务索引")
            {
                _manstatus = " 调度任务索引='" + searchText + "' ";

            }

            TSMrefresh_Click(sender, e);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            _manstatus = " F_Status<>-1 ";

            TSMrefresh_Click(sender, e);
        }

        private void dgvManager_DataSourceChanged(object sender, EventArgs e)
        {
            dgvManager.Columns["f_status"].Visible = false;
        }

        private void cmManager_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (dgvManager.CurrentRow == null) //为了在待执行任务内并没有选中任何任务的时候不会弹出菜单
            {
                TSMmanagerOK.Visible = false;
                TSManager.Visible = false;
                toolStripSeparator1.Visible = false;

                toolStripMenuItem1.Visible = false;
                toolStripSeparator2.Visible = false;

                return;
            }
            if (Convert.ToInt32(dgvManager.CurrentRow.Cells[0].Value) > 0)
            {
                TSMmanagerOK.Visible = true;
                TSManager.Visible = true;
                toolStripSeparator1.Visible = true;

                toolStripSeparator2.Visible = true;
                toolStripMenuItem1.Visible = true;


                TSManager.Text = "任务类型：" + dgvManager.CurrentRow.Cells[1].Value.ToString() + "；调度任务索引：" + dgvManager.CurrentRow.Cells[0].Value.ToString();
            }
        }

        private void TSMmanagerOK_Click(object sender, EventArgs e)
        {
            try
            {
                char[] chars = { '：' };
                string[] strs = TSManager.Text.Split(chars);
                if (strs[1] == "" || strs[2] == "")
                {
                    return;
                }
                char[] chars2 = { '；' };

                string[] strs2 = strs[1].Split(chars2);
                int kind = 0;
                int index = Convert.ToInt32(strs[2]);

                if (strs2[0] == "")
                {
                    return;
                } 

                switch (strs2[0])
                {
                    case "调度任务":
                        kind = 1;
                        break;

                    case "自动任务":
                        kind = 2;
                        break;

                    case "临时任务":
                        kind = 3;
                        break;
                    case "手工任务":
                        kind = 4;
                        break;
                }

                string taskkind = strs2[0];

                string faimi = "";

                if (dgvManager.CurrentRow.Cells["终点货位"].Value.ToString() != "-")
                {
                    faimi = ",终点货位:" + dgvManager.CurrentRow.Cells["终点货位"].Value.ToString();
                }

                if (MessageBox.Show("您确认托盘条码：“" + dgvManager.CurrentRow.Cells["托盘条码"].Value.ToString() +
                    "”，" + taskkind + strs[2] + "已经被搬运到终点设备“" + dgvManager.CurrentRow.Cells["终点"].Value.ToString() + faimi + "”了吗？",
                    "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    CGetState cg = new CGetState();

                    dbo.ExceSQL("update T_Monitor_Task set F_STATUS=-1 where F_ManageTaskKindIndex=" + kind + " and F_ManageTaskIndex=" + index +" and F_STATUS=0");

                    DataView mdv = dbo.ExceSQL("SELECT F_ManageTaskKindIndex, F_ManageTaskIndex,F_DeviceIndex,F_MonitorIndex,F_Status,F_DeviceCommandIndex" +
                        " ,F_NumParam2,F_NumParam5,F_TxtParam FROM T_Monitor_Task Where  F_ManageTaskIndex=" + index +
                        " and F_ManageTaskKindIndex= " + kind).Tables[0].DefaultView;
                    if (mdv.Count > 0)
                    {
                        string log = "调度任务索引:" + index.ToString();
                        CCarryConvert.WriteDarkCasket("调度任务管理", "调度任务手工报告完成", "托盘条码：" + dgvManager.CurrentRow.Cells["托盘条码"].Value.ToString(), log);

                        for (int i = 0; i < mdv.Count; i++)
                        {
                            if (Convert.ToInt32(mdv[i]["F_DeviceIndex"]) == 1001)
                            {
                                cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), CGeneralFunction.TASKFINISH);
                                if (Convert.ToInt32(mdv[i]["F_DeviceCommandIndex"]) == 1)
                                {
                                    DataTable dtX_QiNext = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = " + Convert.ToInt32(mdv[i]["F_NumParam5"]) + "").Tables[0];
                                    if (dtX_QiNext.Rows.Count > 0)
                                    {
                                        dbo.ExecuteSql("UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='" + Convert.ToString(mdv[i]["F_TxtParam"]).Replace("'", "''") + "',F_HAVEGOODS = 1 WHERE F_DEVICEINDEX = " + Convert.ToInt32(dtX_QiNext.Rows[0]["F_AGVGateDeviceIndex"]) + "");
                                    }
                                }
                                if (Convert.ToInt32(mdv[i]["F_DeviceCommandIndex"]) == 2 || Convert.ToInt32(mdv[i]["F_DeviceCommandIndex"]) == 3)
                                {
                                    DataTable dtX_QiNext = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = " + Convert.ToInt32(mdv[i]["F_NumParam2"]) + "").Tables[0];
                                    if (dtX_QiNext.Rows.Count > 0)
                                    {
                                        if (kind == 1)
                                        {
                                            dboM.ExecuteSql("UPDATE T_ITEMDEVICE SET devicestatus  ='0' WHERE devicecode = '" + dtX_QiNext.Rows[0]["F_AGVGateDeviceIndex"] + "'");
                                        }
                                        dbo.ExecuteSql("UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='-',F_HAVEGOODS = 0 WHERE F_DEVICEINDEX = " + Convert.ToInt32(dtX_QiNext.Rows[0]["F_AGVGateDeviceIndex"]) + "");

                                    }
                                }

                            }
                            else
                            {
                                if (Convert.ToInt32(mdv[i]["F_Status"]) >= 1)
                                {
                                    cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), 1);
                                }
                                else
                                {
                                    cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), CGeneralFunction.TASKFINISH);
                                }
                            }
                        }
                    }
                    else
                    {

                        if (kind == 1)
                        {
                            dboM.ExceSQL("update IO_Control set  Control_STATUS=" + CGeneralFunction.TASKFINISH + " where Control_ID=" + index);
                        }

                        cg.ReturnManageInfo(index, kind, taskkind, true);
                    }
                    dgvManager.DataSource = dbo.ExceSQL("select * from V_Manage_Task where " + _manstatus).Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("调度任务手工完成时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "调度任务手工完成时：" + ex.Message, true);
                }

            }
        }

        private void TSMmanagerDisassemble_Click(object sender, EventArgs e)
        {
            try
            {
                char[] chars = { '：' };
                string[] strs = TSManager.Text.Split(chars);
                if (strs[1] == "" || strs[2] == "")
                {
                    return;
                }
                char[] chars2 = { '；' };

                string[] strs2 = strs[1].Split(chars2);
                int kind = 0;
                int index = Convert.ToInt32(strs[2]);

                if (strs2[0] == "")
                {
                    return;
                }

                switch (strs2[0])
                {
                    case "调度任务":
                        kind = 1;
                        break;

                    case "自动任务":
                        kind = 2;
                        break;

                    case "临时任务":
                        kind = 3;
                        break;
                    case "手工任务":
                        kind = 4;
                        break;
                }

                if (kind == 1)
                {
                    dbo.ExceSQL("update T_Manage_Task set FIntoStepOK='0' where FID=" + index + " and FIntoStepOK='-' ");
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("手工拆分调度任务时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "手工拆分调度任务时：" + ex.Message, true);
                }

            }
        }

        private void FrmModifyManage_Load(object sender, EventArgs e)
        {
            rbmanRun_CheckedChanged(sender, e);
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                char[] chars = { '：' };
                string[] strs = TSManager.Text.Split(chars);
                if (strs[1] == "" || strs[2] == "")
                {
                    return;
                }
                char[] chars2 = { '；' };

                string[] strs2 = strs[1].Split(chars2);
                int kind = 0;
                int index = Convert.ToInt32(strs[2]);

                if (strs2[0] == "")
                {
                    return;
                } 

                switch (strs2[0])
                {
                    case "调度任务":
                        kind = 1;
                        break;

                    case "自动任务":
                        kind = 2;
                        break;

                    case "临时任务":
                        kind = 3;
                        break;
                    case "手工任务":
                        kind = 4;
                        break;
                }

                string yimi = "";

                if (dgvManager.CurrentRow.Cells["起点货位"].Value.ToString() != "-")
                {
                    yimi = ",起点货位:" + dgvManager.CurrentRow.Cells["起点货位"].Value.ToString();
                }

                string taskkind = strs2[0];

                if (MessageBox.Show("您确认托盘条码：“" + dgvManager.CurrentRow.Cells["托盘条码"].Value.ToString() +
                    "”，" + taskkind + strs[2] + "已经被取消操作，而且人工搬运托盘退回到起点设备“" + dgvManager.CurrentRow.Cells["起点"].Value.ToString() + yimi + "”了吗？",
                    "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    CGetState cg = new CGetState();

                    dbo.ExceSQL("update T_Manage_Task set FExceptionNO=" + CGeneralFunction.TASKDELETE + " where (F_ManageTaskKindIndex = " + kind + ") AND (FID = " + index + ")");
                    dbo.ExceSQL("update T_Monitor_Task set F_STATUS=-1 where F_ManageTaskKindIndex=" + kind + " and F_ManageTaskIndex=" + index + " and F_STATUS=0");

                    DataView mdv = dbo.ExceSQL("SELECT F_ManageTaskKindIndex, F_ManageTaskIndex,F_DeviceIndex,F_MonitorIndex,F_Status,F_DeviceCommandIndex" +
                        " ,F_NumParam2,F_NumParam5,F_TxtParam FROM T_Monitor_Task Where  F_ManageTaskIndex=" + index +
                        " and F_ManageTaskKindIndex= " + kind).Tables[0].DefaultView;
                    if (mdv.Count > 0)
                    {
                        string log = "调度任务索引:" + index.ToString();
                        CCarryConvert.WriteDarkCasket("调度任务管理", "调度任务被手工删除！", "托盘条码：" + dgvManager.CurrentRow.Cells["托盘条码"].Value.ToString(), log);

                        for (int i = 0; i < mdv.Count; i++)
                        {
                            if (Convert.ToInt32(mdv[i]["F_DeviceIndex"]) == 1001)
                            {
                                cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), CGeneralFunction.TASKDELETE);
                                if (Convert.ToInt32(mdv[i]["F_DeviceCommandIndex"]) == 2 || Convert.ToInt32(mdv[i]["F_DeviceCommandIndex"]) == 3)
                                {
                                    DataTable dtX_QiNext = dbo.ExceSQL("SELECT F_AGVGateDeviceIndex FROM T_BASE_AGV_GATE WHERE F_ADDRESS = " + Convert.ToInt32(mdv[i]["F_NumParam2"]) + "").Tables[0];
                                    if (dtX_QiNext.Rows.Count > 0)
                                    {
                                        dbo.ExecuteSql("UPDATE T_BASE_DEVICE SET F_PALLETBARCODE='" + Convert.ToString(mdv[i]["F_TxtParam"]).Replace("'", "''") + "',F_HAVEGOODS = 1 WHERE F_DEVICEINDEX = " + Convert.ToInt32(dtX_QiNext.Rows[0]["F_AGVGateDeviceIndex"]) + "");
                                    }
                                }
                            }
                            else
                            {
                                if (Convert.ToInt32(mdv[i]["F_Status"]) >= 1)
                                {
                                    cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), 1);
                                }
                                else
                                {
                                    cg.ActionComplete(Convert.ToInt32(mdv[i]["F_DeviceIndex"]), Convert.ToInt32(mdv[i]["F_MonitorIndex"]), CGeneralFunction.TASKDELETE);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (dgvManager.CurrentRow.Cells["终点"].Value.ToString() == "2240")
                        {
                            dbo.ExceSQL("update T_Base_Device set F_CreateLock='0' where F_DeviceIndex=" + dgvManager.CurrentRow.Cells["终点"].Value);
                        }



                        if (kind == 1)
                        {
                            dboM.ExceSQL("update IO_Control set Control_STATUS=" + CGeneralFunction.TASKDELETE + " where Control_ID=" + index);
                        }

                        cg.ReturnManageInfo(index, kind, taskkind, false);
                    }
                    dgvManager.DataSource = dbo.ExceSQL("select * from V_Manage_Task where " + _manstatus).Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                if (FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf("调度任务手工完成时：" + ex.Message) < 0)
                {
                    FrmControlMonitor.FormInstance.FlashPanit("tsStatus", "调度任务手工完成时：" + ex.Message, true);
                }

            }
        }

        #region 设备情况判断
        private int GetDeviceKindIdx(int devIdx)
        {
            try
            {
                devinfo = CGetInfo.GetDeviceInfo(devIdx);
                return devinfo.DeviceKind;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region 通过Monitor_index获取ManageIndex
        private int GetManageTaskIndexfromMonitor(int monitorIdx)
        {
            DataView dv = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " +
                monitorIdx + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
                return Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
            else
                return -1;
        }
        #endregion
        #region 通过Monitor_index获取ManageTaskKindIndex
        private int GetManageTaskKindIndexFromMonitor(int monitorIdx)
        {
            DataView dv = dbo.ExceSQL("SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " +
                monitorIdx + ")").Tables[0].DefaultView;
            if (dv.Count > 0)
                return Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
            else
                return -1;
        }
        #endregion
        #region 获取监控任务的DeviceCommand类型
        private int GetDeviceOrderFromMonitor(int MonitorIndex)
        {
            try
            {
                string sql = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex;

                DataView dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
                if (dv.Count > 0)
                    return Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
                else
                    return -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string combotext = "";

                switch (comboBox1.Text)
                {
                    case "托盘条码":
                        combotext = "托盘条码";
                        break;
                    case "调度任务索引":
                        combotext = "调度任务索引";
                        break;

                    default:
                        return;

                }

                string manage_sql = "select distinct " + combotext + " from V_Manage_Task ";
                DataView dbh_dv = dbo.ExceSQL(manage_sql).Tables[0].DefaultView;
                if (dbh_dv.Count > 0)
                {
                    textBox1.DataSource = null;

                    textBox1.DisplayMember = combotext;
                    textBox1.ValueMember = combotext;

                    textBox1.DataSource = dbh_dv;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void dgvManager_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.Button == MouseButtons.Right)
            {
                dgvManager.ClearSelection(); //清除其他行的选中状态
                dgvManager.Rows[e.RowIndex].Selected = true; //当前行设置为选中状态
                dgvManager.CurrentCell = dgvManager.Rows[e.RowIndex].Cells[e.ColumnIndex];//就在右键被点击的单元格上弹出 ContextMenuStrip
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            _formInstance = null;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.rbmanWait = new System.Windows.Forms.RadioButton();
            this.rbmanRun = new System.Windows.Forms.RadioButton();
            this.rbmanAll = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvManager = new System.Windows.Forms.DataGridView();
            this.cmManager = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TSManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMmanagerOK = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMmanagerDisassemble = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvManager)).BeginInit();
            this.cmManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Controls.Add(this.label18);
            this.panel2.Controls.Add(this.rbmanWait);
            this.panel2.Controls.Add(this.rbmanRun);
            this.panel2.Controls.Add(this.rbmanAll);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.comboBox1);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(31, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1001, 31);
            this.panel2.TabIndex = 217;
            // 
            // textBox1
            // 
            this.textBox1.FormattingEnabled = true;
            this.textBox1.Location = new System.Drawing.Point(643, 5);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(161, 20);
            this.textBox1.TabIndex = 225;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 9);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(89, 12);
            this.label18.TabIndex = 224;
            this.label18.Text = "调度任务信息：";
            // 
            // rbmanWait
            // 
            this.rbmanWait.AutoSize = true;
            this.rbmanWait.Location = new System.Drawing.Point(339, 7);
            this.rbmanWait.Name = "rbmanWait";
            this.rbmanWait.Size = new System.Drawing.Size(71, 16);
            this.rbmanWait.TabIndex = 223;
            this.rbmanWait.Text = "等待任务";
            this.rbmanWait.UseVisualStyleBackColor = true;
            this.rbmanWait.CheckedChanged += new System.EventHandler(this.rbmanWait_CheckedChanged);
            // 
            // rbmanRun
            // 
            this.rbmanRun.AutoSize = true;
            this.rbmanRun.Checked = true;
            this.rbmanRun.Location = new System.Drawing.Point(232, 7);
            this.rbmanRun.Name = "rbmanRun";
            this.rbmanRun.Size = new System.Drawing.Size(71, 16);
            this.rbmanRun.TabIndex = 222;
            this.rbmanRun.TabStop = true;
            this.rbmanRun.Text = "运行任务";
            this.rbmanRun.UseVisualStyleBackColor = true;
            this.rbmanRun.CheckedChanged += new System.EventHandler(this.rbmanRun_CheckedChanged);
            // 
            // rbmanAll
            // 
            this.rbmanAll.AutoSize = true;
            this.rbmanAll.Location = new System.Drawing.Point(136, 7);
            this.rbmanAll.Name = "rbmanAll";
            this.rbmanAll.Size = new System.Drawing.Size(71, 16);
            this.rbmanAll.TabIndex = 221;
            this.rbmanAll.Text = "全部任务";
            this.rbmanAll.UseVisualStyleBackColor = true;
            this.rbmanAll.CheckedChanged += new System.EventHandler(this.rbmanAll_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(911, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(64, 25);
            this.button2.TabIndex = 220;
            this.button2.Text = "显示全部";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(810, 1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 25);
            this.button1.TabIndex = 219;
            this.button1.Text = "开始查询";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "托盘条码",
            "调度任务索引"});
            this.comboBox1.Location = new System.Drawing.Point(499, 5);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(138, 20);
            this.comboBox1.TabIndex = 217;
            this.comboBox1.Text = "调度任务索引";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(434, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 216;
            this.label1.Text = "任务查询：";
            // 
            // dgvManager
            // 
            this.dgvManager.AllowUserToAddRows = false;
            this.dgvManager.AllowUserToDeleteRows = false;
            this.dgvManager.AllowUserToOrderColumns = true;
            this.dgvManager.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvManager.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgvManager.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvManager.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvManager.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            this.dgvManager.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvManager.ContextMenuStrip = this.cmManager;
            this.dgvManager.Location = new System.Drawing.Point(31, 49);
            this.dgvManager.MultiSelect = false;
            this.dgvManager.Name = "dgvManager";
            this.dgvManager.ReadOnly = true;
            this.dgvManager.RowTemplate.Height = 23;
            this.dgvManager.Size = new System.Drawing.Size(1001, 492);
            this.dgvManager.TabIndex = 218;
            this.dgvManager.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvManager_CellMouseDown);
            this.dgvManager.DataSourceChanged += new System.EventHandler(this.dgvManager_DataSourceChanged);
            // 
            // cmManager
            // 
            this.cmManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSManager,
            this.toolStripSeparator1,
            this.TSMmanagerOK,
            this.TSMmanagerDisassemble,
            this.toolStripSeparator2,
            this.toolStripMenuItem1});
            this.cmManager.Name = "cmManager";
            this.cmManager.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.cmManager.Size = new System.Drawing.Size(143, 104);
            this.cmManager.Opening += new System.ComponentModel.CancelEventHandler(this.cmManager_Opening);
            // 
            // TSManager
            // 
            this.TSManager.Name = "TSManager";
            this.TSManager.Size = new System.Drawing.Size(142, 22);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // TSMmanagerOK
            // 
            this.TSMmanagerOK.Name = "TSMmanagerOK";
            this.TSMmanagerOK.Size = new System.Drawing.Size(142, 22);
            this.TSMmanagerOK.Text = "【任务完成】";
            this.TSMmanagerOK.Click += new System.EventHandler(this.TSMmanagerOK_Click);
            // 
            // TSMmanagerDisassemble
            // 
            this.TSMmanagerDisassemble.Name = "TSMmanagerDisassemble";
            this.TSMmanagerDisassemble.Size = new System.Drawing.Size(142, 22);
            this.TSMmanagerDisassemble.Text = "【分解任务】";
            this.TSMmanagerDisassemble.Visible = false;
            this.TSMmanagerDisassemble.Click += new System.EventHandler(this.TSMmanagerDisassemble_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(139, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(142, 22);
            this.toolStripMenuItem1.Text = "【任务删除】";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // FrmModifyManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1092, 589);
            this.Controls.Add(this.dgvManager);
            this.Controls.Add(this.panel2);
            this.Name = "FrmModifyManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "调度任务管理";
            this.Load += new System.EventHandler(this.FrmModifyManage_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvManager)).EndInit();
            this.cmManager.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgvManager;
        private System.Windows.Forms.ContextMenuStrip cmManager;
        private System.Windows.Forms.ToolStripMenuItem TSManager;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem TSMmanagerOK;
        private System.Windows.Forms.ToolStripMenuItem TSMmanagerDisassemble;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.RadioButton rbmanWait;
        private System.Windows.Forms.RadioButton rbmanRun;
        private System.Windows.Forms.RadioButton rbmanAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ComboBox textBox1;
    }
}
