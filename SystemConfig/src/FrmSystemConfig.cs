/*
 * A configuration window whose menu opens the two database connection dialogs and the maintenance
 * screens for devices, in/out task types, lane gates and per-lane animation info. One shared
 * window is kept in a static field. The FormInstance getter creates it on first use, the
 * constructor replaces it with every new window, and Dispose clears it so the next access builds a
 * fresh one. Each connection dialog is created for a single click and disposed afterwards. The
 * maintenance screens are their own shared instances, shown modally over this window.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SystemConfig
{
    /// <summary>
    /// 系统配置主界面：菜单打开各个维护界面
    /// </summary>
    public class FrmSystemConfig : Form
    {
        #region  窗体实例属性，用于实现窗体全局共享实例
        /// <summary>
        /// Written in three places: the getter's lazy creation, the constructor and Dispose, so it
        /// always points at the latest undisposed window.
        /// </summary>
        private static FrmSystemConfig _formInstance;//声明当前窗体类型的实例
        /// <summary>
        /// 获取或设置窗体实例的属性
        /// </summary>
        public static FrmSystemConfig FormInstance
        {
            get
            {
                // Any `new FrmSystemConfig()` made elsewhere also lands here through the
                // constructor, so the getter only creates one when none exists or the last one was
                // disposed.
                if (_formInstance == null)
                {
                    _formInstance = new FrmSystemConfig();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数。不访问数据库，连接配置有误时也能打开数据库连接配置界面
        /// </summary>
        public FrmSystemConfig()
        {
            InitializeComponent();
            // The most recently constructed window becomes the shared instance, even if an earlier
            // one is still open.
            _formInstance = this;
        }

        // Every screen is shown modal: FrmLaneGateEdit opens FrmDeviceEdit with ShowDialog, which
        // fails while that form is already shown.
        private void tsmConnControl_Click(object sender, EventArgs e)
        {
            using (FrmConnectDB frm = new FrmConnectDB())
            {
                // The same dialog class serves both menu items; only the ConnectType string
                // ("Control" here, "Manage" below) differs between them.
                frm.ConnectType = "Control";
                frm.ShowDialog(this);
            }
        }

        private void tsmConnManage_Click(object sender, EventArgs e)
        {
            using (FrmConnectDB frm = new FrmConnectDB())
            {
                frm.ConnectType = "Manage";
                frm.ShowDialog(this);
            }
        }

        private void tsmDevice_Click(object sender, EventArgs e)
        {
            // The device screen is a shared instance, so these flags keep whatever a previous
            // caller set; clearing them opens it in plain maintenance mode from the menu.
            FrmDeviceEdit.FormInstance.IsSelected = false;
            FrmDeviceEdit.FormInstance.LaneIndex = false;
            FrmDeviceEdit.FormInstance.LaneGateDeviceIndex = false;
            FrmDeviceEdit.FormInstance.ShowDialog(this);
        }

        private void tsmItemTaskType_Click(object sender, EventArgs e)
        {
            FrmItemTaskTypeEdit.FormInstance.ShowDialog(this);
        }

        private void tsmLaneGate_Click(object sender, EventArgs e)
        {
            FrmLaneGateEdit.FormInstance.ShowDialog(this);
        }

        private void tsmLaneFlash_Click(object sender, EventArgs e)
        {
            FrmLaneFlashInfo.FormInstance.ShowDialog(this);
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // Cleared only when disposing with a container present; InitializeComponent always
                // creates the container, so a normal close resets the shared instance.
                _formInstance = null; // 将窗体的实例置空
            }
            base.Dispose(disposing);
        }

        #region  Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmConnControl = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmConnManage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmBase = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmItemTaskType = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLaneGate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLaneFlash = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmSystem, this.tsmBase });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(624, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // tsmSystem
            // 
            this.tsmSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmConnControl, this.tsmConnManage, this.toolStripSeparator1, this.tsmExit });
            this.tsmSystem.Name = "tsmSystem";
            this.tsmSystem.Text = "系统设置";
            // 
            // tsmConnControl
            // 
            this.tsmConnControl.Name = "tsmConnControl";
            this.tsmConnControl.Text = "监控数据库连接配置";
            this.tsmConnControl.Click += new System.EventHandler(this.tsmConnControl_Click);
            // 
            // tsmConnManage
            // 
            this.tsmConnManage.Name = "tsmConnManage";
            this.tsmConnManage.Text = "管理数据库连接配置";
            this.tsmConnManage.Click += new System.EventHandler(this.tsmConnManage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsmExit
            // 
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.Text = "退出";
            this.tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
            // 
            // tsmBase
            // 
            this.tsmBase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmDevice, this.tsmItemTaskType, this.tsmLaneGate, this.tsmLaneFlash });
            this.tsmBase.Name = "tsmBase";
            this.tsmBase.Text = "基础信息维护";
            // 
            // tsmDevice
            // 
            this.tsmDevice.Name = "tsmDevice";
            this.tsmDevice.Text = "设备信息维护";
            this.tsmDevice.Click += new System.EventHandler(this.tsmDevice_Click);
            // 
            // tsmItemTaskType
            // 
            this.tsmItemTaskType.Name = "tsmItemTaskType";
            this.tsmItemTaskType.Text = "出入库类型维护";
            this.tsmItemTaskType.Click += new System.EventHandler(this.tsmItemTaskType_Click);
            // 
            // tsmLaneGate
            // 
            this.tsmLaneGate.Name = "tsmLaneGate";
            this.tsmLaneGate.Text = "巷道出入货口维护";
            this.tsmLaneGate.Click += new System.EventHandler(this.tsmLaneGate_Click);
            // 
            // tsmLaneFlash
            // 
            this.tsmLaneFlash.Name = "tsmLaneFlash";
            this.tsmLaneFlash.Text = "每个巷道的动画显示信息维护";
            this.tsmLaneFlash.Click += new System.EventHandler(this.tsmLaneFlash_Click);
            // 
            // FrmSystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmSystemConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统配置";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Created first in InitializeComponent; Dispose checks it before releasing it and
        /// resetting the shared instance.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmSystem;
        private System.Windows.Forms.ToolStripMenuItem tsmConnControl;
        private System.Windows.Forms.ToolStripMenuItem tsmConnManage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmExit;
        private System.Windows.Forms.ToolStripMenuItem tsmBase;
        private System.Windows.Forms.ToolStripMenuItem tsmDevice;
        private System.Windows.Forms.ToolStripMenuItem tsmItemTaskType;
        private System.Windows.Forms.ToolStripMenuItem tsmLaneGate;
        private System.Windows.Forms.ToolStripMenuItem tsmLaneFlash;
    }
}
