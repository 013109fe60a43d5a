/*
 * Runs an AGV step end to end over real sockets. SendStep launches AgvController.exe under mono on
 * a free loopback port and inserts device 1001 with its gate, route, task and step rows. CControl
 * then sends step 9935. Each test starts CListenAGVState and polls the step's F_Status as the
 * controller's messages arrive. The constructor calls Dispose, so leftovers of an earlier test are
 * removed before and after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ControlSystem;
using DBFactory;
using Model;
using SocketsTCPIP;
using Xunit;

namespace Tests.Devices
{
    // An AGV step as ControlSystem runs it: CControl sends it to device 1001 through SocketsTCPIP,
    // the AGV controller stand-in (stubs/AgvController) queues and finishes it, and CListenAGVState
    // reads its messages 75 and 70. Rows: device 1001, gate 9931, route 9930, task and step 9935.
    public class AgvTests : IDisposable
    {
        static DBOperator dbo = CStaticClass.dbo;
        /// <summary>
        /// The controller process of the current test; Dispose kills it if it is still running.
        /// </summary>
        Process agv;

        public AgvTests()
        {
            // Loads the IO_CONTROL status cache before any step is sent.
            CGetInfo.AddIOControlStatus();
            Dispose();
        }

        public void Dispose()
        {
            CListenAGVState.EndListen();
            // Stops the listener and resets the static client flag along with the rows.
            CClientTCPIP.IfInit = false;
            // HasExited is checked first because Kill on a process that has ended throws.
            if (agv != null && !agv.HasExited) agv.Kill();
            dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex=9935");
            dbo.ExceSQL("delete from T_Manage_Task where FID=9935");
            dbo.ExceSQL("delete from T_Manage_Task_BAK where FID=9935");
            dbo.ExceSQL("delete from T_Base_Route_Device where F_RouteIDSub=9930");
            dbo.ExceSQL("delete from T_Base_Route where F_RouteID=9930");
            dbo.ExceSQL("delete from T_Base_AGV_Gate where F_AGVGateDeviceIndex=9931");
            dbo.ExceSQL("delete from T_Base_Device where F_DeviceIndex=1001");
        }

        static int FreePort()
        {
            // Binding port 0 lets the operating system choose an unused port. The listener is
            // stopped straight away so the controller or the device row can use that number.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static object Status()
        {
            // Returns null once the step row is gone, which is how the tests see a finished step.
            return dbo.GetSingle("select F_Status from T_Monitor_Task where F_MonitorIndex=9935");
        }

        // The stand-in answers 75 at once and 70 after runMilliseconds, with vehicle 3 (the order has none).
        void SendStep(int runMilliseconds)
        {
            int port = FreePort();
            // Arguments are the address, the port, vehicle 3 and the run time in milliseconds.
            agv = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AgvController.exe") + "\" 127.0.0.1 " + port + " 3 " + runMilliseconds)
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the first output line waits until the controller listens, so the send below
            // does not race its start.
            Assert.Contains("listening", agv.StandardOutput.ReadLine());

            // The remote port is the controller's; the local port is a second free port.
            dbo.ExecuteSql("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_RemoteIP,F_RemotePort,F_LocalIP,F_LocalPort) values (1001,6,'AGV','SocketsTCPIP','127.0.0.1',@remote,'127.0.0.1',@local)",
                dbo.GetParameter("@remote", port), dbo.GetParameter("@local", FreePort()));
            dbo.ExceSQL("insert into T_Base_AGV_Gate (F_AGVGateDeviceIndex,F_Address,F_IfChannelLeft,F_UseAwayFork,F_Sequence) values (9931,12,'1','0',1)");
            dbo.ExceSQL("insert into T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status) values (9930,1,9931,1001,1)");
            dbo.ExceSQL("insert into T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber) values (9930,9930,1001,1)");
            dbo.ExceSQL("insert into T_Manage_Task (FID,F_ManageTaskKindIndex,FPALLETBARCODE,FCONTROLTASKTYPE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FSTATUS) values (9935,2,'T9935',1,9931,'-',1001,'-',0)");
            // Order 4: pick at the gate in F_NumParam5 (EndX).
            dbo.ExceSQL("insert into T_Monitor_Task (F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_RouteID,F_NumParam5,F_TxtParam) values (9935,9935,2,1001,4,9930,9931,'T9935')");
            // Loaded after device 1001 is inserted, so the device cache includes it.
            CGetInfo.AddDeviceInfo();

            CControl cc = new CControl();
            // On failure the assert shows the monitor's status text as the reason.
            Assert.True(cc.SendMonitorTask(9935), FrmControlMonitor.FormInstance.GetObjectText("tsStatus"));
            Assert.Equal(1, Convert.ToInt32(Status()));
        }

        [Fact]
        public void AnAgvStepSentByCControlIsCompletedByCListenAGVState()
        {
            SendStep(2000);
            CListenAGVState.StartListen();
            // 75: queued.
            for (int i = 0; i < 50 && Convert.ToInt32(Status()) != 2; i++) Thread.Sleep(100);
            Assert.True(2 == Convert.ToInt32(Status()), CListenAGVState.TcpServerError);
            // 70: done; the step is completed and with it its task.
            for (int i = 0; i < 100 && Status() != null; i++) Thread.Sleep(100);
            Assert.True(Status() == null, CListenAGVState.TcpServerError);
            Assert.Null(dbo.GetSingle("select FID from T_Manage_Task where FID=9935"));
        }

        [Fact]
        public void MessagesThatArriveTogetherAreEachHandled()
        {
            // 75 and 70 come at once and wait in the socket: CListenAGVState reads both in one Receive.
            SendStep(0);
            // With a run time of 0 both messages are sent at once. The pause lets them sit in the
            // socket before listening starts.
            Thread.Sleep(500);
            CListenAGVState.StartListen();
            // Message 75 alone would leave the row in place, so its removal shows message 70 was
            // handled too.
            for (int i = 0; i < 50 && Status() != null; i++) Thread.Sleep(100);
            Assert.True(Status() == null, CListenAGVState.TcpServerError);
        }
    }
}
