/*
 * Main window that checks both database connections before start-up. It then loads the device
 * caches, docks the monitor and task list forms, starts the worker listeners and drives command
 * sending with timerOrder. Program calls ConnectDBsOK first, and the Load handler runs StartUp.
 * The tray icon becoming visible marks a finished start-up, which FormClosing checks before
 * EndWorkers stops the timer and the listeners. Each 200 ms tick reads the PLC returns, runs one
 * pass of CControl.StartOrder and shows any new worker error on the monitor's status strip.
 */
using System;
using System.Windows.Forms;
using DBFactory;
using Model;

namespace ControlSystem
{
    /// <summary>
    /// 主界面：启动和关闭各线程，打开各功能界面
    /// </summary>
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Set by the constructor and cleared in Dispose, so the getter builds a new form only when
        /// none is alive.
        /// </summary>
        private static FrmMain _formInstance;
        /// <summary>
        /// 主窗体的静态实例
        /// </summary>
        public static FrmMain FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmMain();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }

        /// <summary>
        /// 发送设备指令的控制任务（定时器每次执行一遍StartOrder）
        /// </summary>
        private CControl cc;

        public FrmMain()
        {
            InitializeComponent();
            _formInstance = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            _formInstance = null;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            StartUp();
        }

        /// <summary>
        /// 检查两个数据库连接配置，不能连接时打开连接配置界面并返回false
        /// </summary>
        /// <remarks>Program calls this before the main form is shown: a form closed in its own Load,
        /// or by FrmConnectDB's Application.Exit, can't be shown afterwards.</remarks>
        public bool ConnectDBsOK()
        {
            // CStaticClass and the workers open their connections in static initialisers, so the
            // settings are checked before anything touches them.
            if (!ConnectDBOK("ConnString", "DBFactory"))
            {
                // The interface database is checked only after the scheduling database opens.
                ShowConnectDB("Monitor");
                return false;
            }
            if (!ConnectDBOK("ManConnString", "ManDBFactory"))
            {
                ShowConnectDB("Manage");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载缓存，创建监控界面和任务列表，启动各线程
        /// </summary>
        private void StartUp()
        {
            // A method of its own: Mono initialises the classes a method uses when it compiles it,
            // and CStaticClass must not be initialised before the settings are checked.
            //加载设备信息、本位机IO状态码和设备故障信息
            CGetInfo.AddIOControlStatus();
            CGetInfo.AddDeviceInfo();
            CGetInfo.AddDeviceErrors();
            //取得所有光电开关信号的PLC数据块设备
            CStaticClass.devinfo28 = CGetInfo.GetDeviceInfo(65534);
            //监控界面和任务列表在界面线程上创建
            ShowInMain(FrmTaskList.FormInstance, DockStyle.Bottom);
            // BringToFront moves the Fill form to the front of the z-order, so it is docked last
            // and takes only the space the menu and task list leave.
            ShowInMain(FrmControlMonitor.FormInstance, DockStyle.Fill);
            FrmControlMonitor.FormInstance.BringToFront();
            //启动各线程
            CParsePLCData.StartListen();
            CObtainTask.StartListen();
            CDisassembleTask.StartListen();
            CListenAGVState.StartListen();
            // cc is created before the timer is enabled, because every tick uses it.
            cc = new CControl();
            timerOrder.Enabled = true;
            // FrmConnectDB's cancel leaves the program running once this icon is visible.
            notifyIcon1.Visible = true;
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a completed start-up has workers to end.
            if (notifyIcon1.Visible == true)
            {
                EndWorkers();
            }
        }

        /// <summary>
        /// 停止定时器，结束各线程
        /// </summary>
        private void EndWorkers()
        {
            // The timer stops first, so no tick calls cc or reads worker errors while the workers
            // end; hiding the icon then marks them as stopped.
            timerOrder.Enabled = false;
            CListenAGVState.EndListen();
            CObtainTask.EndListen();
            CDisassembleTask.EndListen();
            CParsePLCData.EndListen();
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// 检查数据库连接配置，能打开连接返回true
        /// </summary>
        private bool ConnectDBOK(string connString, string dbFactory)
        {
            // A non-empty DBConnInfo is treated as a failed connection; only a working connection
            // is closed here.
            DBOperator dbTest = new DBOperator(connString, dbFactory);
            if (dbTest.DBConnInfo != null && dbTest.DBConnInfo != "")
            {
                return false;
            }
            dbTest.Close();
            return true;
        }

        private void ShowConnectDB(string connectType)
        {
            FrmConnectDB frm = FrmConnectDB.FormInstance;
            frm.ConnectType = connectType;
            // ShowDialog blocks until the settings form closes; the form is then disposed.
            frm.ShowDialog();
            frm.Dispose();
        }

        private void ShowInMain(Form frm, DockStyle dock)
        {
            // A Form can be added to Controls only once TopLevel is false.
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = dock;
            this.Controls.Add(frm);
            frm.Show();
        }

        private void ShowForm(Form frm)
        {
            frm.Show();
            // Activate brings a tool form that is already open to the front.
            frm.Activate();
        }

        /// <summary>
        /// 读取PLC数据块，然后执行一遍发送设备指令
        /// </summary>
        private void timerOrder_Tick(object sender, EventArgs e)
        {
            try
            {
                // An exception from either call is stored in cc.CControlError instead of escaping,
                // so the timer keeps ticking.
                CStaticClass.GetAllReturns();
                cc.StartOrder();
            }
            catch (Exception ex)
            {
                cc.CControlError = "发送命令时：" + ex.Message;
            }
            //各线程的错误信息显示在状态栏
            ShowError(CParsePLCData.CParsePLCError);
            ShowError(CObtainTask.CObtainTaskError);
            ShowError(CDisassembleTask.DisassembleTaskError);
            ShowError(CListenAGVState.TcpServerError);
        }

        private void ShowError(string error)
        {
            // An error already contained in the status text is skipped. This stops a message
            // repeated every 200 ms from being rewritten and resetting its blink on each tick; a
            // different message replaces the current one.
            if (!string.IsNullOrEmpty(error) && FrmControlMonitor.FormInstance.GetObjectText("tsStatus").IndexOf(error) < 0)
            {
                FrmControlMonitor.FormInstance.FlashPanit("tsStatus", error, true);
            }
        }

        private void tsmAutoOrder_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the item copies its check state to CStaticClass.AutoOrder.
            CStaticClass.AutoOrder = tsmAutoOrder.Checked;
        }

        private void tsmConnectMonitor_Click(object sender, EventArgs e)
        {
            ShowConnectDB("Monitor");
        }

        private void tsmConnectManage_Click(object sender, EventArgs e)
        {
            ShowConnectDB("Manage");
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void tsmTaskList_CheckedChanged(object sender, EventArgs e)
        {
            // The item starts checked to match the task list docked at start-up; toggling it hides
            // or shows that form.
            FrmTaskList.FormInstance.Visible = tsmTaskList.Checked;
        }

        private void tsmModifyManage_Click(object sender, EventArgs e)
        {
            ShowForm(FrmModifyManage.FormInstance);
        }

        private void tsmModifyMonitor_Click(object sender, EventArgs e)
        {
            ShowForm(FrmModifyMonitor.FormInstance);
        }

        private void tsmAutoCommand_Click(object sender, EventArgs e)
        {
            // This form does not clear its instance when it is closed.
            if (FrmAutoCommand.FormInstance.IsDisposed)
            {
                FrmAutoCommand.FormInstance = null;
            }
            ShowForm(FrmAutoCommand.FormInstance);
        }

        private void tsmHandAssociateCommand_Click(object sender, EventArgs e)
        {
            // Same reset as for FrmAutoCommand: a disposed instance is dropped before the form is
            // shown.
            if (FrmHandAssociateCommand.FormInstance.IsDisposed)
            {
                FrmHandAssociateCommand.FormInstance = null;
            }
            ShowForm(FrmHandAssociateCommand.FormInstance);
        }

        private void tsmRelativeIDSet_Click(object sender, EventArgs e)
        {
            ShowForm(FrmRelativeIDSet.FormInstance);
        }

        private void tsmDeviceErrorLog_Click(object sender, EventArgs e)
        {
            ShowForm(FrmDeviceErrorLog.FormInstance);
        }
    }
}
