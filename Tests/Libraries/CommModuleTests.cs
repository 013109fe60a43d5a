/*
 * Tests which module class CommModeCreate builds from a device's F_CommType, and what each module
 * does with a device row. Each test inserts rows through the Device and Sql helpers, with keys
 * inside the ranges Dispose deletes. It then calls the factory and checks the result: an
 * IO_CONTROL status, a frame caught by a loopback TcpListener, or bytes written to an OPC data
 * block. xUnit builds a new instance for each test and calls Dispose after it. The constructor
 * also calls Dispose, so each test starts and ends without these rows and with CClientTCPIP's
 * static state reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CommLayerFactory;
using DBFactory;
using ICommLayer;
using Model;
using OPCClient;
using SocketsTCPIP;
using Xunit;

namespace Tests.Libraries
{
    // The communication modules as ControlSystem reaches them: CommModeCreate loads the assembly a
    // device's F_CommType names (here from the test output, the test host's application base).
    public class CommModuleTests : IDisposable
    {
        DBOperator dbo = new DBOperator();

        public CommModuleTests()
        {
            // Clears rows left by a run that ended before its own Dispose.
            Dispose();
            CGetInfo.AddIOControlStatus();
        }

        public void Dispose()
        {
            dbo.ExecuteSql("DELETE FROM T_Base_Device WHERE F_DeviceIndex BETWEEN 9901 AND 9909");
            dbo.ExecuteSql("DELETE FROM T_Base_AGV_Gate WHERE F_AGVGateDeviceIndex = 9911");
            dbo.ExecuteSql("DELETE FROM T_Monitor_Task WHERE F_MonitorIndex IN (9950, 9951)");
            dbo.ExecuteSql("DELETE FROM IO_CONTROL WHERE CONTROL_ID = 9951");
            // CClientTCPIP keeps its socket, init flag and failure count in static fields.
            // Resetting them keeps one test's connection or failed attempts from carrying into the
            // next.
            if (CClientTCPIP.ClientSocket != null) CClientTCPIP.ClientSocket.Close();
            CClientTCPIP.IfInit = false;
            CClientTCPIP.TcpIPInitCount = 0;
        }

        /// <summary>Runs sql with values as its parameters @p0, @p1, ...</summary>
        void Sql(string sql, params object[] values)
        {
            // Binds each value by position: Sql("... @p0, @p1", a, b) gives a as @p0 and b as @p1.
            dbo.ExecuteSql(sql, values.Select((v, i) => dbo.GetParameter("@p" + i, v)).ToArray());
        }

        void Device(int index, int kind, string commType, string columns = "", params object[] values)
        {
            object[] all = new object[] { index, kind, commType }.Concat(values).ToArray();
            Sql("INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_CommType" + columns + ") VALUES ("
                + string.Join(", ", all.Select((v, i) => "@p" + i)) + ")", all);
            // Reloads the device cache so that it holds the new row before any factory call.
            CGetInfo.AddDeviceInfo();
        }

        [Fact]
        public void CommModeCreateBuildsTheModuleTheCommTypeNames()
        {
            Device(9901, 9, "IOControlStatus");
            Device(9902, 6, "SocketsTCPIP");
            Device(9903, 28, "OPCClient");
            // Kind does not pick the class; the factory returns IOControlStatus, SocketsTCPIP or
            // OPCClient types after F_CommType.
            Assert.IsType<IOControlStatus.CGetDeviceState>(CommModeCreate.CreateGetDeviceState(9901));
            Assert.IsType<SocketsTCPIP.CSendDeviceOrder>(CommModeCreate.CreateSendDeviceOrder(9902));
            Assert.IsType<OPCClient.CGetDeviceState>(CommModeCreate.CreateGetDeviceState(9903));
        }

        [Fact]
        public void CommModeCreateFailsForACommTypeWithoutModule()
        {
            Device(9904, 2, "SocketsUDP");
            // No assembly named SocketsUDP is in the application base, so loading it throws.
            Assert.Throws<FileNotFoundException>(() => CommModeCreate.CreateSendDeviceOrder(9904));
        }

        [Fact]
        public void IOControlStatusReportsAConfirmedOutboundTask()
        {
            Device(9901, 9, "IOControlStatus");
            dbo.ExecuteSql("INSERT INTO T_Monitor_Task (F_MonitorIndex, F_ManageTaskIndex, F_ManageTaskKindIndex, F_DeviceIndex) VALUES (9951, 9951, 1, 9901)");
            Sql("INSERT INTO IO_CONTROL (CONTROL_ID, CONTROL_STATUS) VALUES (9951, @p0)", CGeneralFunction.TASKOUTCONFIRM);
            IGetDeviceState gds = CommModeCreate.CreateGetDeviceState(9901);
            // The state puts the IO_CONTROL status at index 1, the task number at 2 and the device
            // at 5.
            Assert.Equal(new int[] { 0, CGeneralFunction.TASKOUTCONFIRM, 9951, 0, 0, 9901 }, gds.GetDeviceState(9901, 9951));

            // Not confirmed yet: no state.
            Sql("UPDATE IO_CONTROL SET CONTROL_STATUS = @p0 WHERE CONTROL_ID = 9951", CGeneralFunction.TASKWAIT);
            Assert.Null(gds.GetDeviceState(9901, 9951));

            // The objects the factory makes for each query and order share the module's connections.
            CommModeCreate.CreateSendDeviceOrder(9901);
            // Counts PostgreSQL sessions on this database; an unchanged count after six more
            // factory calls means none of them opened a connection.
            string connections = "SELECT count(*) FROM pg_stat_activity WHERE datname = current_database()";
            object before = dbo.GetSingle(connections);
            for (int i = 0; i < 3; i++)
            {
                CommModeCreate.CreateGetDeviceState(9901);
                CommModeCreate.CreateSendDeviceOrder(9901);
            }
            Assert.Equal(before, dbo.GetSingle(connections));
        }

        static byte[] Receive(TcpListener listener, int length)
        {
            listener.Server.ReceiveTimeout = 5000;
            using (TcpClient client = listener.AcceptTcpClient())
            {
                // The timeout turns a frame that never arrives into a failure instead of a hang.
                client.ReceiveTimeout = 5000;
                byte[] frame = new byte[length];
                int n = 0;
                while (n < length) n += client.GetStream().Read(frame, n, length - n);
                return frame;
            }
        }

        [Fact]
        public void SocketsTCPIPSendsAnAGVOrderFrame()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Device(9902, 6, "SocketsTCPIP", ", F_RemoteIP, F_RemotePort", "127.0.0.1", port);
            // The gate's F_Address 12 appears as byte 4 of the frame.
            dbo.ExecuteSql("INSERT INTO T_Base_AGV_Gate (F_AGVGateDeviceIndex, F_Address, F_IfChannelLeft, F_UseAwayFork) VALUES (9911, 12, '1', '0')");
            dbo.ExecuteSql("INSERT INTO T_Monitor_Task (F_MonitorIndex, F_ManageTaskIndex, F_ManageTaskKindIndex, F_DeviceIndex, F_AgvNo) VALUES (9950, 1, 1, 9902, 3)");

            ISendDeviceOrder sdo = CommModeCreate.CreateSendDeviceOrder(9902);
            // Order 4: pick at the gate of EndX.
            Assert.True(sdo.SendDeviceOrder(1, 9950, 4, 9902, 0, 0, 0, 9911, 0, 0));
            // 'H' is 0x48. Task 9950 is 0x26DE, sent low byte first as DE 26. Then come the gate
            // address 12, 0xFFFF, and AGV 3 from F_AgvNo.
            Assert.Equal(new byte[] { 0x48, 0, 0xDE, 0x26, 12, 0, 0xFF, 0xFF, 3, 0 }, Receive(listener, 10));
            listener.Stop();
        }

        [Fact]
        public void SocketsTCPIPStopsConnectingAfterFourFailuresUntilReset()
        {
            // Starting and stopping a listener yields a port with nothing listening, so every
            // connect attempt fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Device(9902, 6, "SocketsTCPIP", ", F_RemoteIP, F_RemotePort", "127.0.0.1", port);
            ISendDeviceOrder sdo = CommModeCreate.CreateSendDeviceOrder(9902);
            // Order 3 (stop) with no AGV task on record: 'K', 0, 65535.
            for (int i = 0; i < 4; i++) Assert.False(sdo.SendDeviceOrder(1, 9950, 3, 9902, 0, 0, 0, 0, 0, 0));

            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            // A listener is up again, yet the send is refused because four failures were already
            // counted.
            Assert.False(sdo.SendDeviceOrder(1, 9950, 3, 9902, 0, 0, 0, 0, 0, 0));
            Assert.Contains("三次连接失败", sdo.CommLayerError);

            // Only resetting the static failure count lets the module connect again.
            CClientTCPIP.TcpIPInitCount = 0;
            Assert.True(sdo.SendDeviceOrder(1, 9950, 3, 9902, 0, 0, 0, 0, 0, 0), sdo.CommLayerError);
            Assert.Equal(new byte[] { 0x4B, 0, 0xFF, 0xFF, 0xFF, 0xFF }, Receive(listener, 6));
            listener.Stop();
        }

        [Fact]
        public void OPCClientReadsADeviceBlockAndAString()
        {
            const string conn = "S7:[S7 connection_9]";
            // Device 9903 reads 8 bytes from DB2 at offset 0; device 9905 reads text from DB2 at
            // offset 20.
            Device(9903, 28, "OPCClient", ", F_S7Connection, F_DBW2Address, F_DBWGetLength", conn, 0, 8);
            Device(9905, 7, "OPCClient", ", F_S7Connection, F_DBW2Address", conn, 20);
            // The test host's Application.ExecutablePath is not ControlSystem.exe, so its OPCProgID
            // setting is not there to find: connect under that setting's value first.
            Assert.True(CCommonOPCClient.ConnectOPCServer("127.0.0.1", "OPC.SimaticNET"));
            IGetDeviceState gds = CommModeCreate.CreateGetDeviceState(9903);

            // Points the direct writes at the same S7 connection as the devices.
            CCommonOPCClient.PlcConnectionID = conn;
            Assert.True(CCommonOPCClient.SyncWriteAllItemValue(new string[] { "DB2,byte0", "DB2,byte1" }, new string[] { "1", "65" }));
            int[] block = gds.GetDeviceState(9903, 0);
            Assert.Equal(new int[] { 1, 65 }, new int[] { block[0], block[1] });
            // The block length follows F_DBWGetLength, 8.
            Assert.Equal(8, block.Length);

            string[] names = new string[11];
            string[] values = new string[11];
            for (int i = 0; i < 11; i++) { names[i] = "DB2,byte" + (20 + i); values[i] = "32"; }
            // Byte 20 is the flag 1, then 72 'H', 105 'i' and eight spaces (32), giving ten
            // characters of text.
            values[0] = "1"; values[1] = "72"; values[2] = "105";
            Assert.True(CCommonOPCClient.SyncWriteAllItemValue(names, values));
            Assert.Equal("Hi        ", gds.GetStringData(9905, 0));
            // The flag is written back as 2, so the same text is not read twice.
            Assert.Equal((byte)2, CCommonOPCClient.SyncReadItemValues(new string[] { "DB2,byte20" })[0]);
            // With the flag now 2, the same bytes are not returned again.
            Assert.Null(gds.GetStringData(9905, 0));
        }
    }
}
