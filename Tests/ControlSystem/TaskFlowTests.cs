/*
 * Moves one task through the scheduler's three stages by calling them directly in order:
 * CObtainTask.GetManagerTask, CDisassembleTask.MyTaskIntoSteps, then CControl.StartOrder. After
 * each stage it checks the rows left in IO_CONTROL, T_Manage_Task and T_Monitor_Task. The rows use
 * id 9101 and conveyors 91001/91002. Cleanup runs before Setup and again in finally.
 */
using System;
using System.Data;
using ControlSystem;
using DBFactory;
using Model;
using Xunit;

namespace Tests.ControlSystem
{
    public class TaskFlowTests
    {
        // Conveyor 91001 hands the pallet to conveyor 91002 (route 9101). Both talk through the
        // IOControlStatus module, which accepts every order.
        static readonly string[] Setup =
        {
            "INSERT INTO T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_KeyDevice) VALUES (91001,2,'输送机91001','IOControlStatus','0'),(91002,2,'输送机91002','IOControlStatus','1')",
            "INSERT INTO T_Base_Device_Command (F_DeviceKindIndex,F_DeviceCommandIndex,F_DeviceCommandName) VALUES (2,6,'送出') ON CONFLICT DO NOTHING",
            "INSERT INTO T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status,F_AutoUpdate) VALUES (9101,1,91001,91002,1,1)",
            "INSERT INTO T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber,F_DeviceOrder,F_UnControl) VALUES (9101,9101,91001,1,6,'0'),(9101,9101,91002,2,3,'0')",
            "INSERT INTO IO_CONTROL (CONTROL_ID,STOCK_BARCODE,MANAGE_TASK_TYPE,CONTROL_TASK_TYPE,START_WAREHOUSE_CODE,START_DEVICE_CODE,END_WAREHOUSE_CODE,END_DEVICE_CODE,CONTROL_STATUS) VALUES (9101,'T000009101','1',1,'1','91001','1','91002',0)",
        };
        /// <summary>
        /// Removes task rows before the route and device rows they name. The command row for kind 2
        /// command 6 is never deleted, which is why Setup inserts it with ON CONFLICT DO NOTHING.
        /// </summary>
        static readonly string[] Cleanup =
        {
            "DELETE FROM T_Monitor_Task WHERE F_ManageTaskIndex=9101",
            "DELETE FROM T_Manage_Task WHERE FID=9101",
            "DELETE FROM T_Base_Manage_Task_Index_Auto_Task WHERE F_ManageTaskIndex=9101",
            "DELETE FROM IO_CONTROL WHERE CONTROL_ID=9101",
            "DELETE FROM T_Base_Route_Device WHERE F_RouteIDSub=9101",
            "DELETE FROM T_Base_Route WHERE F_RouteID=9101",
            "DELETE FROM T_Base_Device WHERE F_DeviceIndex IN (91001,91002)",
        };

        // A task waiting in IO_CONTROL is taken into T_Manage_Task by CObtainTask, split into
        // T_Monitor_Task steps by CDisassembleTask, and its first step is sent by StartOrder only
        // while AutoOrder is on.
        [Fact]
        public void TaskIsTakenSplitAndSentOnlyWhileAutoOrderIsOn()
        {
            DBOperator dbo = new DBOperator();
            // Cleanup first removes leftovers of a failed earlier run, so the plain inserts in
            // Setup do not hit existing keys.
            foreach (string sql in Cleanup) dbo.ExceSQL(sql);
            foreach (string sql in Setup) dbo.ExceSQL(sql);
            try
            {
                // The caches are loaded first; the asserts read IO_CONTROL status ids by name
                // through GetIOControlStatus.
                CGetInfo.AddIOControlStatus();
                CGetInfo.AddDeviceInfo();
                CGetInfo.AddDeviceErrors();
                FrmTaskList.FormInstance = null;

                // Copies IO_CONTROL 9101 into T_Manage_Task as kind 1 with FID 9101, takes
                // FENDDEVICE from END_DEVICE_CODE, and marks the IO_CONTROL row TASKCONTROLREADED.
                CObtainTask.GetManagerTask();
                DataView man = dbo.ExceSQL("SELECT FSTARTDEVICE,FENDDEVICE,FIntoStepOK FROM T_Manage_Task WHERE FID=9101 AND F_ManageTaskKindIndex=1").Tables[0].DefaultView;
                Assert.Equal(1, man.Count);
                Assert.Equal("91002", man[0]["FENDDEVICE"].ToString());
                Assert.Equal(CGetInfo.GetIOControlStatus("TASKCONTROLREADED").StatusID.ToString(), dbo.GetSingle("SELECT CONTROL_STATUS FROM IO_CONTROL WHERE CONTROL_ID=9101").ToString());

                // Splits the task into a single step on 91001. Its command 6 is that device's
                // F_DeviceOrder on route 9101, F_NumParam4 holds the next device 91002, and
                // FIntoStepOK is set to 1.
                CDisassembleTask.MyTaskIntoSteps();
                DataView steps = dbo.ExceSQL("SELECT F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam4,F_Status FROM T_Monitor_Task WHERE F_ManageTaskIndex=9101 AND F_ManageTaskKindIndex=1").Tables[0].DefaultView;
                Assert.Equal(1, steps.Count);
                Assert.Equal(91001, Convert.ToInt32(steps[0]["F_DeviceIndex"]));
                Assert.Equal(6, Convert.ToInt32(steps[0]["F_DeviceCommandIndex"]));
                Assert.Equal(91002, Convert.ToInt32(steps[0]["F_NumParam4"]));
                Assert.Equal("1", dbo.GetSingle("SELECT FIntoStepOK FROM T_Manage_Task WHERE FID=9101 AND F_ManageTaskKindIndex=1").ToString());

                // Reads the step's current status by its generated monitor index, passed as a
                // parameter.
                Func<object> step = () => dbo.GetSingle("SELECT F_Status FROM T_Monitor_Task WHERE F_MonitorIndex=@index", dbo.GetParameter("@index", steps[0]["F_MonitorIndex"]));
                CControl cc = new CControl();
                CStaticClass.AutoOrder = false;
                // With AutoOrder off, StartOrder sends nothing and the step stays at status 0.
                cc.StartOrder();
                Assert.Equal("0", step().ToString());

                CStaticClass.AutoOrder = true;
                // With AutoOrder on, the step is sent (status 1) and IO_CONTROL moves to TASKRUN.
                cc.StartOrder();
                Assert.Equal("1", step().ToString());
                Assert.Equal(CGetInfo.GetIOControlStatus("TASKRUN").StatusID.ToString(), dbo.GetSingle("SELECT CONTROL_STATUS FROM IO_CONTROL WHERE CONTROL_ID=9101").ToString());
            }
            finally
            {
                // AutoOrder is static, so it is switched off again to keep later tests from
                // sending orders.
                CStaticClass.AutoOrder = false;
                FrmTaskList.FormInstance = null;
                foreach (string sql in Cleanup) dbo.ExceSQL(sql);
            }
        }
    }
}
