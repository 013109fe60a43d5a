/*
 * Drives ControlSystem screens and the connection dialog against the live database. Each test sets
 * the controls, invokes the private click handlers through the shared Ui helper, and then checks
 * the rows those handlers wrote. Every test deletes its own rows, inserts them, and deletes them
 * again in finally. Those rows use test-only indices in the 930xx range, so reruns start from the
 * same state. Message boxes are answered through Ui.Answer, which also returns their texts so a
 * test can assert on them.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ControlSystem;
using DBFactory;
using Xunit;
using Ui = Tests.ControlState.Ui;

namespace Tests.ControlSystem
{
    /// <summary>
    /// The jobs of ControlSystem's 任务, 设备 and 系统 screens, each opened as FrmMain opens it
    /// (FormInstance) and run through its own handlers against the database.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// Reads CStaticClass.dbo on every access, so the tests query through the same DBOperator
        /// the screens use.
        /// </summary>
        static DBOperator Db { get { return CStaticClass.dbo; } }

        /// <summary>
        /// Runs the statements in the given order. Each clean list depends on that order, because
        /// it deletes tasks, route devices, commands and gates before the device rows they name.
        /// </summary>
        static void Run(params string[] sqls)
        {
            foreach (string sql in sqls) Db.ExceSQL(sql);
        }

        static string Rows(string sql)
        {
            // Rows flattens a result into one string with a "v1,v2,...;" part per row, so a whole
            // query can be compared at once. For example, rows (1,2) and (3,4) give "1,2;3,4;".
            DataTable t = Db.ExceSQL(sql).Tables[0];
            string text = "";
            // A DBNull item turns into empty text. That is why the expected RGV row below ends in
            // ",;", where its F_Associate is null.
            foreach (DataRow r in t.Rows) text += string.Join(",", r.ItemArray) + ";";
            return text;
        }

        // Conveyor 93001 at a left gate of RGV 93002: the conveyor sends, the RGV receives.
        [Fact]
        public void AssociateCommandQueuesTheReceiverFirstAndRefusesASecondOrder()
        {
            // The same list runs before the setup, to remove leftovers of a failed run, and again
            // in finally.
            string[] clean =
            {
                "delete from T_Monitor_Task where F_DeviceIndex in (93001,93002)",
                "delete from T_Base_Route_Device where F_RouteID=9301",
                "delete from T_Base_Device_Command where F_DeviceCommandIndex in (931,932,933,934)",
                "delete from T_Base_RGV_Gate where F_RGVGateDeviceIndex=93001",
                "delete from T_Base_Device where F_DeviceIndex in (93001,93002)",
            };
            Run(clean);
            // The gate row places conveyor 93001 at address 1 on the left side (F_IFChannelLeft
            // '1') of RGV 93002. Commands 931/932 belong to kind 2 and 933/934 to kind 4. Route
            // 9301 has sub-route 9301 for the RGV and 9302 for the conveyor.
            Run("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (93001,2,'测试输送机93001'),(93002,4,'测试RGV93002')",
                "insert into T_Base_RGV_Gate (F_RGVGateDeviceIndex,F_ChannelsIndex,F_Address,F_IFChannelLeft) values (93001,93002,1,'1')",
                "insert into T_Base_Device_Command (F_DeviceKindIndex,F_DeviceCommandIndex,F_DeviceCommandName,F_DeviceCommandKind) values (2,931,'接货',1),(2,932,'送货',1),(4,933,'左接货',1),(4,934,'左送货',1)",
                "insert into T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber) values (9301,9301,93002,1),(9302,9301,93001,1)");
            // Cleared so the test gets a freshly opened form from FormInstance.
            FrmHandAssociateCommand.FormInstance = null;
            FrmHandAssociateCommand frm = FrmHandAssociateCommand.FormInstance;
            try
            {
                frm.Show();
                Ui.Field<ComboBox>(frm, "cbConveyorName").SelectedValue = 93001;
                // Choosing conveyor 93001 and its 送货 command 932 makes the form pick the matching
                // RGV command. At a left gate that command is 左接货 (933).
                Ui.Field<ComboBox>(frm, "cbConveyorCommand").SelectedValue = 932;
                Assert.Equal("左接货", Ui.Field<ComboBox>(frm, "cbRGVCommand").Text);
                // button7_Click asks exactly one confirmation. Answering OK queues the pair of
                // steps.
                Assert.Equal(new[] { "您确认要下达对接任务吗？" }, Ui.Answer(DialogResult.OK, () => Ui.Invoke(frm, "button7_Click")));
                // The RGV step's monitor index is generated, so it is read back; the conveyor row
                // must carry it in F_Associate.
                string rgv = Db.GetSingle("select F_MonitorIndex from T_Monitor_Task where F_DeviceIndex=93002").ToString();
                // The RGV row (93002, 933, sub-route 9301, F_NumParam1 93001) has no association.
                // The conveyor row (93001, 932, sub-route 9302) points at the RGV step. PostgreSQL
                // sorts nulls first in descending order, so the RGV row comes first.
                Assert.Equal("93002,933,9301,93001,;93001,932,9302,93001," + rgv + ";",
                    Rows("select F_DeviceIndex,F_DeviceCommandIndex,F_RouteID,F_NumParam1,F_Associate from T_Monitor_Task where F_ManageTaskKindIndex=4 and F_DeviceIndex in (93001,93002) order by F_Associate desc"));

                // A second press for the same devices is refused with this message, and the count
                // check shows nothing more was queued.
                Assert.Contains("在调度队列中已经存在这个设备的手工命令！", Ui.Answer(DialogResult.OK, () => Ui.Invoke(frm, "button7_Click")));
                Assert.Equal("2", Db.GetSingle("select count(*) from T_Monitor_Task where F_DeviceIndex in (93001,93002)").ToString());
            }
            finally
            {
                frm.Dispose();
                Run(clean);
            }
        }

        // Station 93011: route 9311 (in) starts there, route 9312 (out) ends there.
        [Fact]
        public void StationDirectionSwitchesItsInAndOutRoutes()
        {
            string[] clean =
            {
                "delete from IO_CONTROL_ROUTE where CONTROL_ROUTE_ID in (9311,9312)",
                "delete from T_Base_Route_Device where F_RouteID in (9311,9312)",
                "delete from T_Base_Route where F_RouteID in (9311,9312)",
                "delete from T_Base_Device where F_DeviceIndex=93011",
            };
            Run(clean);
            // Route 9311 (kind 1) starts at station 93011 and begins switched off. Route 9312
            // (kind 2) ends there and begins switched on. IO_CONTROL_ROUTE holds one row per route
            // with the same status.
            Run("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (93011,2,'测试站台93011')",
                "insert into T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status,F_AutoUpdate) values (9311,1,93011,93019,0,0),(9312,2,93018,93011,1,1)",
                "insert into T_Base_Route_Device (F_RouteIDSub,F_RouteID,F_DeviceIndex,F_SerialNumber) values (9311,9311,93011,1),(9312,9312,93011,2)",
                "insert into IO_CONTROL_ROUTE (CONTROL_ROUTE_ID,START_DEVICE,END_DEVICE,CONTROL_ROUTE_STATUS) values (9311,93011,93019,0),(9312,93018,93011,1)");
            FrmRelativeIDSet.FormInstance = null;
            FrmRelativeIDSet frm = FrmRelativeIDSet.FormInstance;
            // Joins each route with its IO_CONTROL_ROUTE row, so one string shows F_Status,
            // F_AutoUpdate and CONTROL_ROUTE_STATUS together.
            string routes = "select r.F_RouteID,F_Status,F_AutoUpdate,CONTROL_ROUTE_STATUS from T_Base_Route r,IO_CONTROL_ROUTE c where c.CONTROL_ROUTE_ID=r.F_RouteID and r.F_RouteID in (9311,9312) order by r.F_RouteID";
            try
            {
                frm.Show();
                // comboBoxFar picks the station and comboBoxNear's text picks its kind;
                // button1_Click_1 applies the choice.
                Ui.Field<ComboBox>(frm, "comboBoxFar").SelectedValue = 93011;
                Ui.Field<ComboBox>(frm, "comboBoxNear").Text = "入库站台";
                Ui.Invoke(frm, "button1_Click_1");
                // 入库站台 switches on every column of the route that starts at the station (9311) and
                // switches off 9312.
                Assert.Equal("9311,1,1,1;9312,0,0,0;", Rows(routes));
                Ui.Field<ComboBox>(frm, "comboBoxNear").Text = "出库站台";
                Ui.Invoke(frm, "button1_Click_1");
                // 出库站台 turns it the other way round: 9311 off, 9312 on.
                Assert.Equal("9311,0,0,0;9312,1,1,1;", Rows(routes));
                // A picking station takes both directions.
                Ui.Field<ComboBox>(frm, "comboBoxNear").Text = "拣选站台";
                Ui.Invoke(frm, "button1_Click_1");
                Assert.Equal("9311,1,1,1;9312,1,1,1;", Rows(routes));
            }
            finally
            {
                frm.Dispose();
                Run(clean);
            }
        }

        [Fact]
        public void DeviceErrorLogFindsByFieldAndClearsAll()
        {
            // Adds two error-log rows for 93021 (errors 39 and 40) and one for 93022, so the
            // search must exclude a device of the same kind.
            Run("delete from T_Base_Device where F_DeviceIndex in (93021,93022)",
                "insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (93021,2,'测试输送机93021'),(93022,2,'测试输送机93022')",
                "insert into T_Base_Device_Error_Log (F_DeviceIndex,F_DeviceKindIndex,F_DeviceErrorIndex) values (93021,2,39),(93021,2,40),(93022,2,39)");
            FrmDeviceErrorLog frm = FrmDeviceErrorLog.FormInstance;
            try
            {
                frm.Show();
                Ui.Field<ComboBox>(frm, "cbField").SelectedItem = "设备名称";
                // The search text is only part of the name 测试输送机93021. Finding its two rows, and
                // not 93022's, shows the query matches on part of the name.
                Ui.Field<ComboBox>(frm, "tbContent").Text = "输送机93021";
                Ui.Invoke(frm, "btQuery_Click");
                DataView found = (DataView)Ui.Field<DataGridView>(frm, "dataGridView1").DataSource;
                Assert.Equal(new[] { "93021", "93021" }, found.Cast<DataRowView>().Select(r => r["设备索引"]));

                // After the OK answer, btNullQuery_Click empties the whole T_Base_Device_Error_Log
                // table, not only the test rows, as the count below checks.
                Ui.Answer(DialogResult.OK, () => Ui.Invoke(frm, "btNullQuery_Click"));
                Assert.Equal("0", Db.GetSingle("select count(*) from T_Base_Device_Error_Log").ToString());
            }
            finally
            {
                frm.Dispose();
                Run("delete from T_Base_Device_Error_Log where F_DeviceIndex in (93021,93022)", "delete from T_Base_Device where F_DeviceIndex in (93021,93022)");
            }
        }

        // 系统 → 调度数据库连接配置: the form shows ConnString and 确认 writes it back in the layout
        // that NpgsqlDBFactory reads; ManConnString is left as it was.
        [Fact]
        public void ConnectDBShowsAndRewritesTheMonitorConnection()
        {
            // The settings live in the DBFactory assembly's .config file. Its text is kept and
            // written back in finally, so the rewritten connection does not outlast the test.
            string config = typeof(DBOperator).Assembly.Location + ".config";
            string original = File.ReadAllText(config);
            DBOperator settings = new DBOperator(false);
            string man = settings.GetValue("ManConnString");
            try
            {
                FrmConnectDB frm = FrmConnectDB.FormInstance;
                // Set before Show: "Monitor" makes the form load ConnString and show the 调度 title.
                frm.ConnectType = "Monitor";
                frm.Show();
                Assert.Equal("调度数据库连接配置信息维护", Ui.Field<Label>(frm, "lblConnType").Text);
                // The four boxes show server, database, user and password taken apart from
                // ConnString.
                Assert.Equal("localhost/wcs/wcs/wcs", string.Join("/", new[] { "tbserver", "tbdbService", "tbuid", "tbpwd" }.Select(n => Ui.Field<TextBox>(frm, n).Text)));
                Ui.Field<TextBox>(frm, "tbserver").Text = "127.0.0.1";
                // Answers each message box by its text: Cancel for the one about 重新启动, OK for any
                // other.
                global::Tests.SystemConfig.Ui.Click(frm, "btOK_Click", answer: t => t.Contains("重新启动") ? DialogResult.Cancel : DialogResult.OK);
                Assert.True(frm.IsDisposed);
                // ConnString is written back in exactly this spaced layout, with only the server
                // changed.
                Assert.Equal("Server = 127.0.0.1 ; uid = wcs ; pwd =wcs; database = wcs ", settings.GetValue("ConnString"));
                Assert.Equal(man, settings.GetValue("ManConnString"));
                // A new DBOperator can still query, so the rewritten string connects.
                Assert.Equal(1, new DBOperator().ExceSQL("select 1").Tables[0].Rows.Count);
            }
            finally
            {
                File.WriteAllText(config, original);
            }
        }
    }
}
