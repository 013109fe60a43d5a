/*
 * Starts ControlSystem's pieces as the program starts itself and checks the static state they
 * leave behind. The tests cover FrmMain's start-up caches and worker threads, the connection check
 * that runs before the main window, and status text posted from a worker thread. Caches on
 * CGetInfo and CStaticClass are set to null before start-up, so the asserts pass only if start-up
 * fills them again. Each test puts back what it changed in finally.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ControlSystem;
using DBFactory;
using Microsoft.VisualBasic.ApplicationServices;
using Model;
using Xunit;
using Ui = Tests.ControlState.Ui;

namespace Tests.ControlSystem
{
    public class StartupTests
    {
        static Thread Worker(Type worker)
        {
            // Reads the private static field mythread of the given worker type. If the type has no
            // such field, GetField returns null and the call throws NullReferenceException.
            return (Thread)worker.GetField("mythread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        // FrmMain's start-up loads the caches, points devinfo28 at the PLC block device and starts
        // the workers; its timer shows their errors; closing the main window ends them.
        [Fact]
        public void StartupLoadsCachesStartsWorkersAndClosingEndsThem()
        {
            DBOperator dbo = new DBOperator();
            dbo.ExceSQL("DELETE FROM T_Base_Device WHERE F_DeviceIndex=65534");
            // A kind-28 device using OPCClient with DBW2 address 0 and length 64; start-up is
            // expected to point devinfo28 at this row.
            dbo.ExceSQL("INSERT INTO T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_DBW2Address,F_DBWGetLength) VALUES (65534,28,'PLC','OPCClient',0,64)");
            CGetInfo.DeviceInfo = null;
            CGetInfo.DeviceErrors = null;
            CGetInfo.IOControlStatus = null;
            CStaticClass.devinfo28 = null;
            FrmTaskList.FormInstance = null;
            try
            {
                FrmMain frm = FrmMain.FormInstance;
                frm.Show();
                Assert.NotNull(CGetInfo.IOControlStatus);
                Assert.NotNull(CGetInfo.DeviceErrors);
                Assert.Equal(65534, CStaticClass.devinfo28.DeviceIndex);
                Assert.True(frm.notifyIcon1.Visible);
                Thread[] workers = { Worker(typeof(CParsePLCData)), Worker(typeof(CObtainTask)), Worker(typeof(CDisassembleTask)), Worker(typeof(CListenAGVState)) };
                Assert.All(workers, t => Assert.True(t.IsAlive));

                // The timer shows a worker's error text in the monitor's status bar.
                CDisassembleTask.DisassembleTaskError = "";
                // The other two error fields are emptied so that CObtainTaskError's text is the
                // only one the timer can show.
                CListenAGVState.TcpServerError = "";
                CObtainTask.CObtainTaskError = "获得调度任务失败！测试";
                // The tick handler is called directly, so the test does not wait for the timer
                // interval.
                Ui.Invoke(frm, "timerOrder_Tick");
                Assert.Equal("获得调度任务失败！测试", FrmControlMonitor.FormInstance.GetObjectText("tsStatus"));

                frm.Close();
                // Join(10000) returns true only if the thread ended within 10 seconds of closing
                // the window.
                Assert.All(workers, t => Assert.True(t.Join(10000)));
                Assert.False(frm.notifyIcon1.Visible);
            }
            finally
            {
                CObtainTask.CObtainTaskError = "";
                FrmTaskList.FormInstance = null;
                dbo.ExceSQL("DELETE FROM T_Base_Device WHERE F_DeviceIndex=65534");
            }
        }

        // The program's start checks the connections before the main window is shown: with a
        // ManConnString that can't connect it opens FrmConnectDB for "Manage", and its 取消 ends
        // the start without loading the main window (which had closed itself inside Load).
        [Fact]
        public void StartWithWrongManageConnectionOpensConnectDBAndNoMainWindow()
        {
            DBOperator config = new DBOperator(false);
            string man = config.GetValue("ManConnString");
            // The pattern replaces "database" plus any spaces, "=" and the text up to the next
            // ";". Server and credentials stay as they were, so only the database name is wrong.
            config.SetValue("ManConnString", Regex.Replace(man, "database *=[^;]*", "database = nosuch"));
            // The nested application type is not public, so Activator is asked to use a non-public
            // constructor.
            object app = Activator.CreateInstance(typeof(FrmMain).Assembly.GetType("ControlSystem.Program+SingleInstanceApplication"), true);
            string connectType = null;
            // While OnStartup waits on the dialog, this timer ticks on the same UI thread. It
            // finds the visible FrmConnectDB, records its ConnectType and presses 取消.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                FrmConnectDB dialog = Application.OpenForms.OfType<FrmConnectDB>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                connectType = dialog.ConnectType;
                Ui.Invoke(dialog, "btCancel_Click");
            };
            timer.Start();
            try
            {
                // OnStartup returns false, so the program's start ends there.
                Assert.False((bool)Ui.Invoke(app, "OnStartup", new StartupEventArgs(new ReadOnlyCollection<string>(new string[0]))));
                Assert.Equal("Manage", connectType);
                Assert.False(FrmMain.FormInstance.Visible);
                Assert.False(FrmMain.FormInstance.notifyIcon1.Visible);
            }
            finally
            {
                timer.Dispose();
                config.SetValue("ManConnString", man);
                FrmMain.FormInstance.Dispose();
            }
        }

        // A worker's status message is written to tsStatus on the UI thread.
        [Fact]
        public void StatusTextFromWorkerThreadReachesTsStatus()
        {
            FrmControlMonitor mon = FrmControlMonitor.FormInstance;
            mon.Show();
            MDevice devinfo28 = CStaticClass.devinfo28;
            // devinfo28 is set to null so GetAllReturns writes its message about the switch
            // signals, which the test then looks for.
            CStaticClass.devinfo28 = null;
            // With the check on, a direct write to tsStatus from the worker thread would throw
            // InvalidOperationException, which would land in error.
            Control.CheckForIllegalCrossThreadCalls = true;
            Exception error = null;
            try
            {
                Thread worker = new Thread(() =>
                {
                    try { CStaticClass.GetAllReturns(); }
                    catch (Exception ex) { error = ex; }
                });
                worker.Start();
                // Pumps the UI message loop while waiting, because a plain Join would block any
                // call the worker marshals onto the UI thread.
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                }
                Assert.Null(error);
                Assert.StartsWith("取得所有光电开关的信号时：", mon.GetObjectText("tsStatus"));
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                CStaticClass.devinfo28 = devinfo28;
                mon.Close();
            }
        }
    }
}
