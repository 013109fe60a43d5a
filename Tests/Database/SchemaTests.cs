/*
 * Checks that CGetInfo's startup loaders read typed values from the device and device-state
 * tables. It inserts one device row and three device-state rows, then runs AddIOControlStatus,
 * AddDeviceInfo and AddDeviceErrors and reads back through GetDeviceInfo and GetErrorInfo. The
 * finally block deletes the rows and reruns both loaders, so the static caches no longer hold them
 * for later tests.
 */
using DBFactory;
using Model;
using Xunit;

namespace Tests.Database
{
    public class SchemaTests
    {
        static DBOperator dbo = new DBOperator();

        // Every program starts by loading the status codes, devices and fault codes into Model's
        // caches; the device loader unboxes (int), (decimal) and (string) from SELECT *.
        [Fact]
        public void StartupCachesLoad()
        {
            // Deleting these keys first lets the inserts succeed even after a run that stopped
            // before its finally block.
            dbo.ExecuteSql("delete from T_Base_Device where F_DeviceIndex=99801");
            dbo.ExecuteSql("delete from T_Base_Device_State where F_DeviceKindIndex in (99,991)");
            try
            {
                // The values cross types: 1.5 must come back as the decimal 1.5m, and '1' in
                // F_KeyDevice as the char '1'.
                dbo.ExecuteSql("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_DBWAddress,F_DBWSendLength,F_DBW2Address,F_DBWGetLength,F_SerialPort,F_LocalIP,F_LocalPort,F_RemoteIP,F_RemotePort,F_AppendBarcode,F_DeviceVisual,F_MaxSendCount,F_SendInterval,F_ErrorTaskNo,F_SplitByte,F_KeyDevice,F_NeedOptimize,F_DoubleFork) "
                    + "values (99801,1,'堆垛机1','SocketsTCPIP',10,4,20,1.5,1,'127.0.0.1',4001,'127.0.0.1',4002,0,1,3,500,0,0,'1','0','2')");
                // The lookups below fit a key of kind × 1000 + error number: 99×1000+31 = 99031,
                // 99×1000+131 = 99131 and 991×1000+31 = 991031, so no two collide.
                dbo.ExecuteSql("insert into T_Base_Device_State (F_ErrorIndex,F_DeviceKindIndex,F_DeviceErrorIndex,F_ErrorName,F_ErrorLevel,F_ManageStatus) values (1,99,31,'超时',2,903),(2,99,131,'急停',2,903),(3,991,31,'满载',2,903)");
                CGetInfo.AddIOControlStatus();
                CGetInfo.AddDeviceInfo();
                CGetInfo.AddDeviceErrors();
                Assert.Equal(25, CGetInfo.IOControlStatus.Count);
                MDevice dev = CGetInfo.GetDeviceInfo(99801);
                Assert.Equal(10, dev.Dbw1Address);
                Assert.Equal(1.5m, dev.Dbw2Getlength);
                Assert.Equal(4002, dev.RemotePort);
                Assert.Equal('1', dev.IfKeyDevice);
                // Kind 99 with error 131 and kind 991 with error 31 keep keys of their own.
                Assert.Equal("超时/急停/满载", CGetInfo.GetErrorInfo(99031).ErrorName + "/" + CGetInfo.GetErrorInfo(99131).ErrorName + "/" + CGetInfo.GetErrorInfo(991031).ErrorName);
            }
            finally
            {
                dbo.ExecuteSql("delete from T_Base_Device where F_DeviceIndex=99801");
                dbo.ExecuteSql("delete from T_Base_Device_State where F_DeviceKindIndex in (99,991)");
                // Reloading after the deletes drops device 99801 and kinds 99 and 991 from the
                // caches, which are static and outlive this test.
                CGetInfo.AddDeviceInfo();
                CGetInfo.AddDeviceErrors();
            }
        }
    }
}
