/*
 * xUnit tests that drive the auto-task entry screen FrmAutoCommand against the live database
 * through CStaticClass.dbo. The constructor deletes leftovers, then inserts a conveyor 9602, a
 * lane 9610 with three cells, task type 96 and route 96 from 9610 to 9602, and reloads the
 * CGetInfo caches so the screen can see these rows. Dispose deletes the same rows again. Each test
 * opens the screen with Open and works its private controls and handlers through Ui. It then
 * checks what, if anything, was written to T_Manage_Task.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ControlSystem;
using DBFactory;
using Model;
using Xunit;

namespace Tests.ControlState
{
    /// <summary>
    /// FrmAutoCommand with its cell picker: task type 96 runs from lane 9610 to conveyor 9602.
    /// </summary>
    public class AutoCommandTests : IDisposable
    {
        static DBOperator dbo = CStaticClass.dbo;

        public AutoCommandTests()
        {
            // Cleaning before inserting lets a run that was aborted earlier start over without
            // duplicate-key failures on the fixed ids.
            Clean();
            // The cell rows give cells 01-01-01 and 01-02-01 status 1 and 01-01-02 status 0, all
            // with run status '0'.
            dbo.ExceSQL("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (9602,2,'测试输送机2'),(9610,10,'测试巷道')");
            dbo.ExceSQL("insert into ST_CELL (FID,FWAREHOUSE,FLaneWay,FCELLCODE,F_Z,F_X,F_Y,FCELLSTATUS,FRUNSTATUS) values " +
                "(96101,'1',9610,'01-01-01',1,1,1,1,'0'),(96102,'1',9610,'01-02-01',1,2,1,1,'0'),(96103,'1',9610,'01-01-02',1,1,2,0,'0')");
            dbo.ExceSQL("insert into T_ITEMTASKTYPE (FCODE,FINTERCODE,FNAME) values ('96',96,'测试出库')");
            dbo.ExceSQL("insert into T_Base_Route (F_RouteID,F_RouteKind,F_StartDevice,F_EndDevice,F_Status) values (96,96,9610,9602,1)");
            // The caches are reloaded only after the inserts, so the new devices and route are
            // part of what the screen reads.
            CGetInfo.AddIOControlStatus();
            CGetInfo.AddDeviceInfo();
        }

        public void Dispose()
        {
            Clean();
        }

        static void Clean()
        {
            // The 'T96%' pattern covers the barcodes of both tests, T960000001 and T96000001.
            dbo.ExceSQL("delete from T_Manage_Task where FPALLETBARCODE like 'T96%'");
            dbo.ExceSQL("delete from T_Base_Route where F_RouteID=96");
            dbo.ExceSQL("delete from T_ITEMTASKTYPE where FCODE='96'");
            dbo.ExceSQL("delete from ST_CELL where FLaneWay=9610");
            dbo.ExceSQL("delete from T_Base_Device where F_DeviceIndex in (9602,9610)");
        }

        /// <summary>Opens the screen on task type 96; its start lane shows its cells.</summary>
        static FrmAutoCommand Open()
        {
            FrmAutoCommand f = new FrmAutoCommand();
            f.Show();
            Ui.Field<ComboBox>(f, "cbtasktype").SelectedValue = "96";
            return f;
        }

        [Fact]
        public void PickedCellIsTheStartOfTheEnteredTask()
        {
            using (FrmAutoCommand f = Open())
            {
                UCellPanel panel = Ui.Field<UCellPanel>(f, "cellPanel");
                DataGridView dgv = Ui.Field<DataGridView>(panel, "dgvCell");
                // Scans every grid cell for the text "01-02-01" and sends the panel's click
                // handler that cell's coordinates, as a mouse click on it would.
                foreach (DataGridViewRow r in dgv.Rows)
                    foreach (DataGridViewCell c in r.Cells)
                        if ((c.Value as string) == "01-02-01")
                            Ui.Invoke(panel, "dgvCell_CellClick", dgv, new DataGridViewCellEventArgs(c.ColumnIndex, c.RowIndex));
                // The click on the picker fills the form's start-site box with the cell code.
                Assert.Equal("01-02-01", Ui.Field<ComboBox>(f, "tbstartsite").Text);

                Ui.Field<TextBox>(f, "tbFPALLETBARCODE").Text = "T960000001";
                // OK answers the confirmation box; the list holding only that one text shows that
                // no warning was raised before the task was added.
                var shown = Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "button1_Click"));
                Assert.Equal(new[] { "您确认要增加自动任务吗？" }, shown);
            }
            // One kind-2 row is expected. Its start device 9610 and end device 9602 are those of
            // route 96, and its start cell is the one picked.
            var dv = dbo.ExceSQL("select FSTARTDEVICE,FSTARTCELL,FENDDEVICE from T_Manage_Task where F_ManageTaskKindIndex=2 and FPALLETBARCODE='T960000001'").Tables[0].DefaultView;
            Assert.Equal("9610/01-02-01/9602", Assert.Single(dv.Table.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + "/" + r[1] + "/" + r[2])));
        }

        [Fact]
        public void ShortBarcodeIsRefused()
        {
            using (FrmAutoCommand f = Open())
            {
                Ui.Field<ComboBox>(f, "tbstartsite").Text = "01-02-01";
                // "T96000001" has nine characters, one short of the ten the screen demands, so the
                // last box shown is the length warning.
                Ui.Field<TextBox>(f, "tbFPALLETBARCODE").Text = "T96000001";
                var shown = Ui.Answer(DialogResult.OK, () => Ui.Invoke(f, "button1_Click"));
                Assert.Equal("托盘条码不够十位字符！", shown[shown.Count - 1]);
            }
            // No task row exists for the refused barcode.
            Assert.Null(dbo.GetSingle("select FID from T_Manage_Task where FPALLETBARCODE='T96000001'"));
        }
    }
}
