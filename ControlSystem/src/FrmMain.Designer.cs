namespace ControlSystem
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAutoOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmConnectMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmConnectManage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTask = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTaskList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmModifyManage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmModifyMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAutoCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmHandAssociateCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRelativeIDSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeviceErrorLog = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerOrder = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSystem,
            this.tsmTask,
            this.tsmDevice});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1024, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // tsmSystem
            // 
            this.tsmSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAutoOrder,
            this.toolStripSeparator1,
            this.tsmConnectMonitor,
            this.tsmConnectManage,
            this.toolStripSeparator2,
            this.tsmExit});
            this.tsmSystem.Name = "tsmSystem";
            this.tsmSystem.Text = "系统(&S)";
            // 
            // tsmAutoOrder
            // 
            this.tsmAutoOrder.CheckOnClick = true;
            this.tsmAutoOrder.Name = "tsmAutoOrder";
            this.tsmAutoOrder.Text = "自动下达命令";
            this.tsmAutoOrder.CheckedChanged += new System.EventHandler(this.tsmAutoOrder_CheckedChanged);
            // 
            // tsmConnectMonitor
            // 
            this.tsmConnectMonitor.Name = "tsmConnectMonitor";
            this.tsmConnectMonitor.Text = "调度数据库连接配置";
            this.tsmConnectMonitor.Click += new System.EventHandler(this.tsmConnectMonitor_Click);
            // 
            // tsmConnectManage
            // 
            this.tsmConnectManage.Name = "tsmConnectManage";
            this.tsmConnectManage.Text = "接口数据库连接配置";
            this.tsmConnectManage.Click += new System.EventHandler(this.tsmConnectManage_Click);
            // 
            // tsmExit
            // 
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.Text = "退出";
            this.tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
            // 
            // tsmTask
            // 
            this.tsmTask.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmTaskList,
            this.tsmModifyManage,
            this.tsmModifyMonitor,
            this.tsmAutoCommand,
            this.tsmHandAssociateCommand,
            this.tsmRelativeIDSet});
            this.tsmTask.Name = "tsmTask";
            this.tsmTask.Text = "任务(&T)";
            // 
            // tsmTaskList
            // 
            this.tsmTaskList.Checked = true;
            this.tsmTaskList.CheckOnClick = true;
            this.tsmTaskList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmTaskList.Name = "tsmTaskList";
            this.tsmTaskList.Text = "任务列表";
            this.tsmTaskList.CheckedChanged += new System.EventHandler(this.tsmTaskList_CheckedChanged);
            // 
            // tsmModifyManage
            // 
            this.tsmModifyManage.Name = "tsmModifyManage";
            this.tsmModifyManage.Text = "调度任务管理";
            this.tsmModifyManage.Click += new System.EventHandler(this.tsmModifyManage_Click);
            // 
            // tsmModifyMonitor
            // 
            this.tsmModifyMonitor.Name = "tsmModifyMonitor";
            this.tsmModifyMonitor.Text = "设备指令管理";
            this.tsmModifyMonitor.Click += new System.EventHandler(this.tsmModifyMonitor_Click);
            // 
            // tsmAutoCommand
            // 
            this.tsmAutoCommand.Name = "tsmAutoCommand";
            this.tsmAutoCommand.Text = "自动任务";
            this.tsmAutoCommand.Click += new System.EventHandler(this.tsmAutoCommand_Click);
            // 
            // tsmHandAssociateCommand
            // 
            this.tsmHandAssociateCommand.Name = "tsmHandAssociateCommand";
            this.tsmHandAssociateCommand.Text = "手工任务---交接设备命令";
            this.tsmHandAssociateCommand.Click += new System.EventHandler(this.tsmHandAssociateCommand_Click);
            // 
            // tsmRelativeIDSet
            // 
            this.tsmRelativeIDSet.Name = "tsmRelativeIDSet";
            this.tsmRelativeIDSet.Text = "站台方向设置";
            this.tsmRelativeIDSet.Click += new System.EventHandler(this.tsmRelativeIDSet_Click);
            // 
            // tsmDevice
            // 
            this.tsmDevice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDeviceErrorLog});
            this.tsmDevice.Name = "tsmDevice";
            this.tsmDevice.Text = "设备(&D)";
            // 
            // tsmDeviceErrorLog
            // 
            this.tsmDeviceErrorLog.Name = "tsmDeviceErrorLog";
            this.tsmDeviceErrorLog.Text = "设备故障记录";
            this.tsmDeviceErrorLog.Click += new System.EventHandler(this.tsmDeviceErrorLog_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = global::ControlSystem.Properties.Resources.OOFL;
            this.notifyIcon1.Text = "控制系统";
            // 
            // timerOrder
            // 
            this.timerOrder.Interval = 200;
            this.timerOrder.Tick += new System.EventHandler(this.timerOrder_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 740);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = global::ControlSystem.Properties.Resources.OOFL;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.Text = "控制系统";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmSystem;
        private System.Windows.Forms.ToolStripMenuItem tsmAutoOrder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmConnectMonitor;
        private System.Windows.Forms.ToolStripMenuItem tsmConnectManage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmExit;
        private System.Windows.Forms.ToolStripMenuItem tsmTask;
        private System.Windows.Forms.ToolStripMenuItem tsmTaskList;
        private System.Windows.Forms.ToolStripMenuItem tsmModifyManage;
        private System.Windows.Forms.ToolStripMenuItem tsmModifyMonitor;
        private System.Windows.Forms.ToolStripMenuItem tsmAutoCommand;
        private System.Windows.Forms.ToolStripMenuItem tsmHandAssociateCommand;
        private System.Windows.Forms.ToolStripMenuItem tsmRelativeIDSet;
        private System.Windows.Forms.ToolStripMenuItem tsmDevice;
        private System.Windows.Forms.ToolStripMenuItem tsmDeviceErrorLog;
        /// <summary>
        /// 托盘图标，设备故障时弹出提示；启动成功后才可见
        /// </summary>
        public System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Timer timerOrder;
    }
}
