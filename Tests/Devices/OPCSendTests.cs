using System;
using CommLayerFactory;
using DBFactory;
using ICommLayer;
using Model;
using OPCClient;
using Xunit;

namespace Tests.Devices
{
    // Orders and handshakes to an OPC device as ControlSystem sends them: through the module that
    // CommModeCreate builds from F_CommType 'OPCClient', into the OPC stand-in's data blocks.
    public class OPCSendTests : IDisposable
    {
        DBOperator dbo = new DBOperator();
        const string conn = "S7:[S7 connection_8]";

        public OPCSendTests()
        {
            Dispose();
            CGetInfo.AddIOControlStatus();
        }

        public void Dispose()
        {
            dbo.ExecuteSql("DELETE FROM T_Base_Device WHERE F_DeviceIndex IN (9921, 9922)");
            CCommonOPCClient.ConnectCount = 0;
        }

        void Device(int index, int kind, object dbwAddress, int sendLength, int dbw2Address, int getLength)
        {
            dbo.ExecuteSql("INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_CommType, F_S7Connection, F_DBWAddress, F_DBWSendLength, F_DBW2Address, F_DBWGetLength) VALUES "
                + "(@index, @kind, 'OPCClient', @conn, @dbw, @sendLength, @dbw2, @getLength)",
                dbo.GetParameter("@index", index), dbo.GetParameter("@kind", kind), dbo.GetParameter("@conn", conn), dbo.GetParameter("@dbw", dbwAddress),
                dbo.GetParameter("@sendLength", sendLength), dbo.GetParameter("@dbw2", dbw2Address), dbo.GetParameter("@getLength", getLength));
            CGetInfo.AddDeviceInfo();
        }

        [Fact]
        public void AnOrderLandsInDB1AndAHandshakeByteIsReadBack()
        {
            Device(9921, 2, 10, 16, 4, 6);
            Device(9922, 28, null, 0, 0, 12);
            // The test host's Application.ExecutablePath is not ControlSystem.exe: connect under the
            // OPCProgID setting's value first.
            Assert.True(CCommonOPCClient.ConnectOPCServer("127.0.0.1", "OPC.SimaticNET"));
            ISendDeviceOrder sdo = CommModeCreate.CreateSendDeviceOrder(9921);

            // Task 300 (0x012C), order 2, from (1,2,3) to (4,5,262): DB1 from byte 10, 16 bytes.
            Assert.True(sdo.SendDeviceOrder(1, 300, 2, 9921, 1, 2, 3, 4, 5, 262), sdo.CommLayerError);
            string[] names = new string[16];
            for (int i = 0; i < 16; i++) names[i] = "DB1,byte" + (10 + i);
            object[] db1 = CCommonOPCClient.SyncReadItemValues(names);
            Assert.Equal(new byte[] { 1, 2, 1, 0x2C, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 1, 6 }, Array.ConvertAll(db1, o => (byte)o));

            // CStaticClass answers a device's request with a code at its DB2 byte; the next read
            // of the kind-28 block shows it at the device's offset.
            Assert.True(sdo.WriteDBData(new string[] { "DB2,byte4" }, new string[] { "30" }), sdo.CommLayerError);
            int[] block = CommModeCreate.CreateGetDeviceState(9922).GetDeviceState(9922, 0);
            Assert.Equal(30, block[4]);

            // The OPC client refuses once the PLC link has failed twice: the order fails with its error.
            CCommonOPCClient.ConnectCount = 2;
            Assert.False(sdo.SendDeviceOrder(1, 300, 2, 9921, 17));
            Assert.Contains("OPC Server没连接到PLC", sdo.CommLayerError);
        }
    }
}
