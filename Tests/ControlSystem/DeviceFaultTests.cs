using System;
using CommLayerFactory;
using ControlSystem;
using DBFactory;
using ICommLayer;
using Model;
using OPCClient;
using Xunit;

namespace Tests.ControlSystem
{
    public class DeviceFaultTests
    {
        // Turntable 92001 (kind 1) reports its state at bytes 8.. of PLC block 92002 (kind 28);
        // a waiting step of task 9201 is on it, and fault code 39 of kind 1 is named.
        static readonly string[] Setup =
        {
            "INSERT INTO T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_S7Connection,F_DBW2Address,F_DBWGetLength) VALUES (92001,1,'转台92001','OPCClient','S7:[S7 connection_9]',8,12),(92002,28,'PLC','OPCClient','S7:[S7 connection_9]',0,32)",
            "INSERT INTO T_Base_Device_State (F_ErrorIndex,F_DeviceKindIndex,F_DeviceErrorIndex,F_ErrorName,F_ErrorLevel,F_ManageStatus) VALUES (139,1,39,'测试故障',1,0)",
            "INSERT INTO T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status) VALUES (9201,1,92001,92001,1)",
            "INSERT INTO T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber,F_DeviceOrder) VALUES (9201,9201,92001,1,6)",
            "INSERT INTO T_Manage_Task (FID,F_ManageTaskKindIndex) VALUES (9201,1)",
            "INSERT INTO T_Monitor_Task (F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_RouteID) VALUES (92011,9201,1,92001,6,9201)",
        };
        /// <summary>
        /// Deletes children before parents: steps, task, route devices, route, fault name, devices.
        /// It also runs before Setup, so leftovers from a failed run don't break the inserts.
        /// </summary>
        static readonly string[] Cleanup =
        {
            "DELETE FROM T_Monitor_Task WHERE F_ManageTaskIndex=9201",
            "DELETE FROM T_Manage_Task WHERE FID=9201",
            "DELETE FROM T_Base_Route_Device WHERE F_RouteIDSub=9201",
            "DELETE FROM T_Base_Route WHERE F_RouteID=9201",
            "DELETE FROM T_Base_Device_State WHERE F_DeviceKindIndex=1 AND F_DeviceErrorIndex=39",
            "DELETE FROM T_Base_Device WHERE F_DeviceIndex IN (92001,92002)",
        };

        // A state of 30 or more in the device's bytes of the PLC block stops its step and, once
        // per task, names the fault in tsStatus and in the task's FERRORCODE.
        [Fact]
        public void FaultStateInPlcBlockIsRaisedForTheWaitingStep()
        {
            DBOperator dbo = new DBOperator();
            foreach (string sql in Cleanup) dbo.ExceSQL(sql);
            foreach (string sql in Setup) dbo.ExceSQL(sql);
            // Saved so the finally block can put back the PLC device other code expects.
            MDevice devinfo28 = CStaticClass.devinfo28;
            FrmControlMonitor mon = FrmControlMonitor.FormInstance;
            mon.Show();
            try
            {
                CGetInfo.AddIOControlStatus();
                CGetInfo.AddDeviceInfo();
                CGetInfo.AddDeviceErrors();
                // During the test, CStaticClass.devinfo28 refers to the test's block device 92002.
                CStaticClass.devinfo28 = CGetInfo.GetDeviceInfo(92002);
                // The test needs that OPC server running on the local machine and fails here if
                // the connection can't be made.
                Assert.True(CCommonOPCClient.ConnectOPCServer("127.0.0.1", "OPC.SimaticNET"));
                CCommonOPCClient.PlcConnectionID = "S7:[S7 connection_9]";
                // Device 92001's bytes start at 8, so byte 9 is its state. Code 39 is at least 30
                // and matches the fault row inserted with F_DeviceErrorIndex 39.
                Assert.True(CommModeCreate.CreateSendDeviceOrder(92001).WriteDBData(new string[] { "DB2,byte9" }, new string[] { "39" }));
                // Clears tsStatus so the assertion below sees only text set by this pass.
                mon.FlashPanit("tsStatus", "", false);

                // FrmMain's timer pass: read the PLC block, then send what waits.
                CStaticClass.AutoOrder = true;
                CStaticClass.GetAllReturns();
                new CControl().StartOrder();

                // The status text is built from the device index and the fault name from
                // T_Base_Device_State.
                Assert.Equal("设备索引92001有故障：测试故障", mon.GetObjectText("tsStatus"));
                Assert.Equal("准备执行管理任务时：转台92001,92001测试故障", dbo.GetSingle("SELECT FERRORCODE FROM T_Manage_Task WHERE FID=9201").ToString());
                // The waiting step is not sent and stays at status 0.
                Assert.Equal("0", dbo.GetSingle("SELECT F_Status FROM T_Monitor_Task WHERE F_MonitorIndex=92011").ToString());
            }
            finally
            {
                // Switched off again so other tests don't send orders.
                CStaticClass.AutoOrder = false;
                CStaticClass.devinfo28 = devinfo28;
                mon.Close();
                foreach (string sql in Cleanup) dbo.ExceSQL(sql);
                // Reloaded after the deletes so the caches no longer hold the test devices or
                // fault name.
                CGetInfo.AddDeviceInfo();
                CGetInfo.AddDeviceErrors();
            }
        }

        // Conveyor 93101 (kind 2) reports at bytes 8.. of the PLC block 65534 on its own S7
        // connection, and is the one device of route 9310, which faults may switch.
        [Fact]
        public void PlcBlockBytesGiveTheDeviceStateErrorCodeAndRoute()
        {
            // Used both before the inserts and in finally.
            string[] clean =
            {
                "DELETE FROM T_Base_Route_Device WHERE F_RouteID=9310",
                "DELETE FROM T_Base_Route WHERE F_RouteID=9310",
                "DELETE FROM T_Base_Device WHERE F_DeviceIndex IN (93101,65534)",
            };
            DBOperator dbo = new DBOperator();
            foreach (string sql in clean) dbo.ExceSQL(sql);
            dbo.ExceSQL("INSERT INTO T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_S7Connection,F_DBW2Address,F_DBWGetLength) VALUES (93101,2,'输送机93101','OPCClient','S7:[S7 connection_8]',8,4),(65534,28,'PLC','OPCClient','S7:[S7 connection_8]',0,64)");
            // The route row sets F_AutoUpdate to 1.
            dbo.ExceSQL("INSERT INTO T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status,F_AutoUpdate) VALUES (9310,1,93101,93101,1,1)");
            dbo.ExceSQL("INSERT INTO T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber) VALUES (9310,9310,93101,1)");
            MDevice devinfo28 = CStaticClass.devinfo28;
            FrmControlMonitor mon = FrmControlMonitor.FormInstance;
            mon.Show();
            try
            {
                CGetInfo.AddDeviceInfo();
                CStaticClass.devinfo28 = CGetInfo.GetDeviceInfo(65534);
                Assert.True(CCommonOPCClient.ConnectOPCServer("127.0.0.1", "OPC.SimaticNET"));
                ISendDeviceOrder plc = CommModeCreate.CreateSendDeviceOrder(93101);
                CCommonOPCClient.PlcConnectionID = "S7:[S7 connection_8]";
                // Joins the device's error code and the route's status as "code,status" for the
                // two checks below.
                string status = "SELECT F_ErrorCode||','||F_Status FROM T_Base_Device,T_Base_Route WHERE F_DeviceIndex=93101 AND F_RouteID=9310";

                // State byte 9: 41 is a fault, 1 is running again; bytes 10..11 the task number.
                Assert.True(plc.WriteDBData(new string[] { "DB2,byte9", "DB2,byte10", "DB2,byte11" }, new string[] { "41", "1", "44" }));
                CStaticClass.GetAllReturns();
                CParsePLCData.SetDeviceState();
                MDevice dev = CGetInfo.GetDeviceInfo(93101);
                // Bytes 10 and 11 form a 16-bit task number, 1×256+44 = 300. The fault code 41
                // puts the device in run state 2.
                Assert.Equal("41/2/300", dev.ErrorCode + "/" + dev.RunState + "/" + dev.TaskNo);
                // In the database the fault sets the device error code to 41 and takes route 9310
                // out of use (status 0).
                Assert.Equal("41,0", dbo.GetSingle(status).ToString());

                Assert.True(plc.WriteDBData(new string[] { "DB2,byte9" }, new string[] { "1" }));
                CStaticClass.GetAllReturns();
                CParsePLCData.SetDeviceState();
                // dev is not fetched again; the assertion expects the object returned earlier to
                // carry the new state after this pass.
                Assert.Equal("1/1", dev.ErrorCode + "/" + dev.RunState);
                // State 1 resets the stored error code to 0 and puts the route back in use (status
                // 1).
                Assert.Equal("0,1", dbo.GetSingle(status).ToString());
            }
            finally
            {
                CStaticClass.devinfo28 = devinfo28;
                mon.Close();
                foreach (string sql in clean) dbo.ExceSQL(sql);
                // Reloading after the deletes keeps later tests from seeing devices 93101 and
                // 65534.
                CGetInfo.AddDeviceInfo();
            }
        }
    }
}
