/*
 * xUnit tests for finishing, deleting and simulating steps and manage tasks from the monitor-step
 * screen FrmModifyMonitor and the manage-task screen FrmModifyManage, through CGetState. Each test
 * checks the effects in the database: T_Monitor_Task, T_Manage_Task and its backup table,
 * IO_CONTROL, the cell status in ST_CELL and the device lock. The constructor fills the shared
 * test rows, and Task adds one manage task with its steps. Select loads a screen's grid, makes one
 * row current and runs the context menu's opening handler; Ui then invokes a menu item handler and
 * answers its confirmation box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ControlSystem;
using DBFactory;
using Model;
using Xunit;

namespace Tests.ControlState
{
    /// <summary>
    /// Steps and manage tasks finished or deleted from the task screens, through CGetState.
    /// Rows: conveyors 9601/9602, lane 9610 with cells "01-xx-yy", tasks and steps 960xx.
    /// </summary>
    public class CGetStateTests : IDisposable
    {
        static DBOperator dbo = CStaticClass.dbo;

        public CGetStateTests()
        {
            CGetInfo.AddIOControlStatus();
            Clean();
            Sql("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (9601,2,'测试输送机1'),(9602,2,'测试输送机2'),(9610,10,'测试巷道')");
            Sql("insert into ST_CELL (FID,FWAREHOUSE,FLaneWay,FCELLCODE,F_Z,F_X,F_Y,FCELLSTATUS,FRUNSTATUS) values " +
                "(96101,'1',9610,'01-01-01',1,1,1,1,'0'),(96102,'1',9610,'01-02-01',1,2,1,0,'0')");
            CGetInfo.AddDeviceInfo();
        }

        public void Dispose()
        {
            Clean();
        }

        static void Clean()
        {
            // The 96000–96999 ranges cover every fid and step index the tests use, and the barcode
            // pattern catches manage tasks whose fid falls outside it.
            Sql("delete from T_Monitor_Task where F_MonitorIndex between 96000 and 96999");
            Sql("delete from T_Manage_Task where FID between 96000 and 96999 or FPALLETBARCODE like 'T96%'");
            Sql("delete from T_Manage_Task_BAK where FID between 96000 and 96999");
            Sql("delete from IO_CONTROL where CONTROL_ID between 96000 and 96999");
            // Cell 01-01-01 is inserted occupied (status 1) and 01-02-01 empty (status 0), so each
            // test can see a cell change or stay.
            Sql("delete from ST_CELL where FLaneWay=9610");
            Sql("delete from T_Base_Device where F_DeviceIndex in (9601,9602,9610)");
        }

        /// <summary>Runs sql; values, when given, go in as its parameters @p0, @p1, ...</summary>
        static void Sql(string sql, params object[] values)
        {
            // Values bind by position: Sql("... @p0,@p1", 5, "x") passes @p0=5 and @p1="x".
            if (values.Length == 0) dbo.ExceSQL(sql);
            else dbo.ExecuteSql(sql, values.Select((v, i) => dbo.GetParameter("@p" + i, v)).ToArray());
        }

        static object One(string sql)
        {
            return dbo.GetSingle(sql);
        }

        /// <summary>Manage task fid of kind with its steps {monitorIndex, device, status}; kind 1 also gets IO_CONTROL.</summary>
        static void Task(int fid, int kind, int type, string startDevCell, string endDevCell, params int[][] steps)
        {
            // Only kind-1 tasks get an IO_CONTROL row, keyed by fid, with barcode "T"+fid and
            // status TASKRUN. The IO_CONTROL assertions in the tests rely on it.
            if (kind == 1)
            {
                Sql("insert into IO_CONTROL (CONTROL_ID,STOCK_BARCODE,CONTROL_STATUS) values (@p0,@p1,@p2)", fid, "T" + fid, CGeneralFunction.TASKRUN);
            }
            // Each side is "device:cell": "9610:01-02-01" gives device 9610 and cell "01-02-01",
            // while the tests pass "-" where no cell applies.
            string[] s = startDevCell.Split(':'), e = endDevCell.Split(':');
            // Every task is inserted with FSTATUS 1 and barcode "T"+fid.
            Sql("insert into T_Manage_Task (FID,F_ManageTaskKindIndex,FPALLETBARCODE,FCONTROLTASKTYPE,FSTARTDEVICE,FSTARTCELL,FENDDEVICE,FENDCELL,FSTATUS) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,1)",
                fid, kind, "T" + fid, type, int.Parse(s[0]), s[1], int.Parse(e[0]), e[1]);
            foreach (int[] st in steps)
            {
                // Each step is {monitorIndex, device, status}. The command index is always 1, and
                // the barcode goes into F_TxtParam.
                Sql("insert into T_Monitor_Task (F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_Status,F_TxtParam) values (@p0,@p1,@p2,@p3,1,@p4,@p5)",
                    st[0], fid, kind, st[1], st[2], "T" + fid);
                // The step's device is locked with the step's monitor index, so a test can check
                // that the lock drops back to 0.
                Sql("update T_Base_Device set F_LockedState=@p0 where F_DeviceIndex=@p1", st[0], st[1]);
            }
        }

        static int CellStatus(string code)
        {
            // Reads the status of a lane-9610 cell by code; the constructor inserts values 1 and
            // 0.
            return Convert.ToInt32(dbo.GetSingle("select FCELLSTATUS from ST_CELL where FLaneWay=9610 and FCELLCODE=@code", dbo.GetParameter("@code", code)));
        }

        /// <summary>Shows every row of the screen's grid, selects the row whose column holds value and opens the context menu.</summary>
        static void Select(Form f, string grid, string column, int value, string opening)
        {
            f.Show();
            Ui.Invoke(f, "button2_Click");
            DataGridView dgv = Ui.Field<DataGridView>(f, grid);
            foreach (DataGridViewRow r in dgv.Rows)
            {
                // Matches on the integer value of the named column; if several rows matched, the
                // last one would stay current.
                if (Convert.ToInt32(r.Cells[column].Value) == value) dgv.CurrentCell = r.Cells[column];
            }
            // The opening handler is called directly with a null sender and a fresh
            // CancelEventArgs, as the context menu would call it before showing.
            Ui.Invoke(f, opening, null, new CancelEventArgs());
        }

        [Fact]
        public void StepCompletedFromMonitorScreenFinishesItsTask()
        {
            // A kind-1 task with one running step (status 1) on conveyor 9601, ending at empty
            // cell 01-02-01.
            Task(96001, 1, 1, "9601:-", "9610:01-02-01", new[] { 96001, 9601, 1 });
            using (FrmModifyMonitor f = new FrmModifyMonitor())
            {
                Select(f, "dgvMonitor", "设备指令索引", 96001, "cmMonitor_Opening");
                Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "TSMmonitorOK_Click"));
            }
            // Finishing the only step removes it and its manage task. It sets IO_CONTROL to
            // TASKFINISH, fills the destination cell (0 to 1) and unlocks 9601.
            Assert.Null(One("select F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=96001"));
            Assert.Null(One("select FID from T_Manage_Task where FID=96001"));
            Assert.Equal(CGeneralFunction.TASKFINISH, Convert.ToInt32(One("select CONTROL_STATUS from IO_CONTROL where CONTROL_ID=96001")));
            Assert.Equal(1, CellStatus("01-02-01"));
            Assert.Equal(0, Convert.ToInt32(One("select F_LockedState from T_Base_Device where F_DeviceIndex=9601")));
        }

        [Fact]
        public void StepDeletedFromMonitorScreenLeavesTheCell()
        {
            // The same task shape, but its step is still waiting (status 0).
            Task(96002, 1, 1, "9601:-", "9610:01-02-01", new[] { 96002, 9601, 0 });
            using (FrmModifyMonitor f = new FrmModifyMonitor())
            {
                Select(f, "dgvMonitor", "设备指令索引", 96002, "cmMonitor_Opening");
                Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "TSMmonitorDel_Click"));
            }
            Assert.Null(One("select F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=96002"));
            Assert.Null(One("select FID from T_Manage_Task where FID=96002"));
            Assert.Equal(CGeneralFunction.TASKDELETE, Convert.ToInt32(One("select CONTROL_STATUS from IO_CONTROL where CONTROL_ID=96002")));
            // Deletion marks IO_CONTROL TASKDELETE and the destination cell stays empty at 0.
            Assert.Equal(0, CellStatus("01-02-01"));
        }

        [Fact]
        public void SimulatedRunCompletesOnlyTheStepTheDeviceReports()
        {
            // A kind-2 task with two waiting steps, on 9601 and then on 9602; the simulated run is
            // started on the first.
            Task(96031, 2, 2, "9601:-", "9602:-", new[] { 96031, 9601, 0 }, new[] { 96032, 9602, 0 });
            using (FrmModifyMonitor f = new FrmModifyMonitor())
            {
                Select(f, "dgvMonitor", "设备指令索引", 96031, "cmMonitor_Opening");
                CStaticClass.RealRefresh = false;// the monitor screen is not under test
                try { Ui.Invoke(f, "TSMSimulateRun_Click"); }
                finally { CStaticClass.RealRefresh = true; }
            }
            // Only the first step is removed and its device unlocked; the second stays waiting and
            // the manage task keeps FSTATUS 1.
            Assert.Null(One("select F_MonitorIndex from T_Monitor_Task where F_MonitorIndex=96031"));
            Assert.Equal(0, Convert.ToInt32(One("select F_Status from T_Monitor_Task where F_MonitorIndex=96032")));
            Assert.Equal(0, Convert.ToInt32(One("select F_LockedState from T_Base_Device where F_DeviceIndex=9601")));
            Assert.Equal(1, Convert.ToInt32(One("select FSTATUS from T_Manage_Task where FID=96031 and F_ManageTaskKindIndex=2")));
        }

        [Fact]
        public void ManageTaskCompletedFromManageScreenFreesItsStartCell()
        {
            // An automatic (kind 2) outbound task: one step running, one waiting.
            Task(96011, 2, 2, "9610:01-01-01", "9602:-", new[] { 96011, 9601, 1 }, new[] { 96012, 9602, 0 });
            using (FrmModifyManage f = new FrmModifyManage())
            {
                Select(f, "dgvManager", "调度任务索引", 96011, "cmManager_Opening");
                Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "TSMmanagerOK_Click"));
            }
            Assert.Null(One("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=96011"));
            Assert.Null(One("select FID from T_Manage_Task where FID=96011"));
            // The finished kind-2 task moves to T_Manage_Task_BAK with FSTATUS 999, and its start
            // cell 01-01-01 goes from 1 to 0.
            Assert.Equal(999, Convert.ToInt32(One("select FSTATUS from T_Manage_Task_BAK where FID=96011 and F_ManageTaskKindIndex=2")));
            Assert.Equal(0, CellStatus("01-01-01"));
        }

        [Fact]
        public void ManageTaskDeletedFromManageScreenKeepsThePalletInItsCell()
        {
            // A kind-1 task of type 2 leaving occupied cell 01-01-01 with one waiting step.
            Task(96021, 1, 2, "9610:01-01-01", "9602:-", new[] { 96021, 9601, 0 });
            using (FrmModifyManage f = new FrmModifyManage())
            {
                Select(f, "dgvManager", "调度任务索引", 96021, "cmManager_Opening");
                Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "toolStripMenuItem1_Click"));
            }
            Assert.Null(One("select F_MonitorIndex from T_Monitor_Task where F_ManageTaskIndex=96021"));
            Assert.Null(One("select FID from T_Manage_Task where FID=96021"));
            Assert.Equal(CGeneralFunction.TASKDELETE, Convert.ToInt32(One("select CONTROL_STATUS from IO_CONTROL where CONTROL_ID=96021")));
            // Deletion marks IO_CONTROL TASKDELETE while the start cell stays occupied at 1.
            Assert.Equal(1, CellStatus("01-01-01"));
        }
    }
}
