/*
 * Drives the SystemConfig screens as a user would, through the Ui helper, against the database
 * reached through CStaticClass.dbo. Each test fills a form's controls, runs its private click
 * handlers and checks the outcome with SQL row counts. It then removes its rows in a finally
 * block, using fixed test keys such as 9901 and 99001. Dialogs that a handler opens, such as the
 * device picker, are worked inside the callback given to Ui.Click. The connection-form tests save
 * the DBFactory config text first and restore it afterwards, because the forms rewrite that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DBFactory;
using SystemConfig;
using Xunit;

namespace Tests.SystemConfig
{
    /// <summary>
    /// The jobs of SystemConfig's screens, run through their own handlers against the database.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// The DBOperator held by CStaticClass; the helpers below insert and count rows through it.
        /// </summary>
        static DBOperator Db { get { return CStaticClass.dbo; } }

        /// <summary>
        /// Gives the row count of the first table the query returns; the tests expect 1 or 0 to
        /// prove that a row was saved or deleted.
        /// </summary>
        static int Count(string sql)
        {
            return Db.ExceSQL(sql).Tables[0].Rows.Count;
        }

        /// <summary>
        /// Parameterized insert of a minimal device row named 测试 followed by its index; callers add
        /// the kind first.
        /// </summary>
        static void AddDevice(int index, int kind)
        {
            Db.ExecuteSql("insert into T_Base_Device (F_DeviceIndex,F_DeviceKindIndex,F_DeviceName) values (@index,@kind,@name)",
                Db.GetParameter("@index", index), Db.GetParameter("@kind", kind), Db.GetParameter("@name", "测试" + index));
        }

        /// <summary>
        /// Inserts a device kind with goods-move kind 1 so that test devices can refer to it.
        /// </summary>
        static void AddKind(int kind)
        {
            Db.ExecuteSql("insert into T_Base_Device_Kind (F_DeviceKindIndex,F_DeviceKindName,F_GoodsMoveKindIndex) values (@kind,'测试类型',1)", Db.GetParameter("@kind", kind));
        }

        [Fact]
        public void MenuOpensEveryScreenAndExits()
        {
            // The main form comes from FormInstance and is shown before its menu handlers run.
            FrmSystemConfig main = FrmSystemConfig.FormInstance;
            main.Show();
            var opened = new List<string>();
            var forms = new List<Form>();
            // Each menu handler opens a modal form. Ui.Click hands that form to the callback,
            // which records it and closes it so the handler can return.
            foreach (string item in new[] { "tsmConnControl", "tsmConnManage", "tsmDevice", "tsmItemTaskType", "tsmLaneGate", "tsmLaneFlash" })
            {
                Ui.Click(main, item + "_Click", f =>
                {
                    // Both connection entries open FrmConnectDB, so they are told apart by the
                    // caption in lblConnType rather than by the form name.
                    opened.Add(f is FrmConnectDB ? Ui.Get<Label>(f, "lblConnType").Text : f.Name);
                    forms.Add(f);
                    f.Close();
                });
            }
            // Closing a modal form hides it without disposing it, so each one is disposed here.
            forms.ForEach(f => f.Dispose());
            Assert.Equal(new[] { "监控数据库连接配置信息维护", "管理数据库连接配置信息维护", "FrmDeviceEdit", "FrmItemTaskTypeEdit", "FrmLaneGateEdit", "FrmLaneFlashInfo" }, opened);
            // Exit is expected to dispose the main form, which the last assertion checks.
            Ui.Click(main, "tsmExit_Click");
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void DeviceIsSavedFoundChangedAndDeleted()
        {
            AddKind(9901);
            FrmDeviceEdit frm = FrmDeviceEdit.FormInstance;
            try
            {
                frm.Show();
                Ui.Set(frm, "tbDeviceIndex", "99001");
                // tbDeviceKindIndex and tbDeviceName are reached directly, while the private
                // controls go through Ui.
                frm.tbDeviceKindIndex.Text = "9901";
                frm.tbDeviceName.Text = "测试设备";
                // The communication type is chosen by SelectedValue, and the locked state by its
                // displayed text "0:空闲".
                Ui.Get<ComboBox>(frm, "cbCommType").SelectedValue = "IOControlStatus";
                Ui.Set(frm, "cbLockedState", "0:空闲");
                Ui.Click(frm, "btSave_Click");
                // After the first save, a query by device index fills the grid, and Select makes
                // row 99001 current. Edit then loads that row for a second save, which must update
                // the row rather than add one, as the count of one shows.
                Ui.Set(frm, "cbField", "设备索引");
                Ui.Set(frm, "tbContent", "99001");
                Ui.Click(frm, "btQuery_Click");
                Ui.Select(frm, 99001);
                Ui.Click(frm, "tsmEdit_Click");
                frm.tbDeviceName.Text = "改过的设备";
                Ui.Click(frm, "btSave_Click");
                Assert.Equal(1, Count("select * from T_Base_Device where F_DeviceIndex=99001 and F_DeviceName='改过的设备' and F_CommType='IOControlStatus'"));
                Ui.Click(frm, "tsmDel_Click");
                Assert.Equal(0, Count("select * from T_Base_Device where F_DeviceIndex=99001"));
            }
            finally
            {
                // Cleanup runs even when an assertion fails. It removes the device before its kind
                // and then disposes the singleton form.
                Db.ExceSQL("delete from T_Base_Device where F_DeviceIndex=99001");
                Db.ExceSQL("delete from T_Base_Device_Kind where F_DeviceKindIndex=9901");
                frm.Dispose();
            }
        }

        [Fact]
        public void DeviceKindIsSavedAndPickedIntoTheDeviceForm()
        {
            FrmDeviceKindEdit kind = FrmDeviceKindEdit.FormInstance;
            FrmDeviceEdit device = FrmDeviceEdit.FormInstance;
            try
            {
                // textBox4, textBox1 and comboBox1 carry the kind's index, name and goods-move
                // kind, as the query below checks.
                Ui.Set(kind, "textBox4", "9902");
                Ui.Set(kind, "textBox1", "测试类型");
                Ui.Set(kind, "comboBox1", "2");
                Ui.Click(kind, "btSave_Click");
                Assert.Equal(1, Count("select * from T_Base_Device_Kind where F_DeviceKindIndex=9902 and F_DeviceKindName='测试类型' and F_GoodsMoveKindIndex=2"));
                device.Show();
                // The kind picker opens as a modal dialog. Its second tab is chosen and button2 is
                // pressed so that row 9902 can be made current. The OK button, which must be
                // visible in this mode, then sends the index back to the device form.
                Ui.Click(device, "btDeviceKind_Click", f =>
                {
                    Ui.Get<TabControl>(f, "tabControl1").SelectedIndex = 1;
                    Ui.Click(f, "button2_Click");
                    Ui.Select(f, 9902);
                    Assert.True(Ui.Get<Button>(f, "btSelectOK").Visible);
                    Ui.Click(f, "btSelectOK_Click");
                });
                Assert.Equal("9902", device.tbDeviceKindIndex.Text);
            }
            finally
            {
                Db.ExceSQL("delete from T_Base_Device_Kind where F_DeviceKindIndex=9902");
                kind.Dispose();
                device.Dispose();
            }
        }

        [Fact]
        public void ItemTaskTypeIsSavedAndDeleted()
        {
            FrmItemTaskTypeEdit frm = FrmItemTaskTypeEdit.FormInstance;
            try
            {
                Ui.Set(frm, "textBox4", "9903");
                // The combo text pairs a code with a name; the query expects FINTERCODE 9 from
                // "9:搬运货物".
                Ui.Set(frm, "comboBox1", "9:搬运货物");
                Ui.Set(frm, "textBox1", "测试出入库");
                Ui.Click(frm, "btSave_Click");
                // FCODE is compared as a string, while FINTERCODE is compared as a number.
                Assert.Equal(1, Count("select * from T_ITEMTASKTYPE where FCODE='9903' and FINTERCODE=9 and FNAME='测试出入库'"));
                Ui.Click(frm, "tsmDel_Click");
                Assert.Equal(0, Count("select * from T_ITEMTASKTYPE where FCODE='9903'"));
            }
            finally
            {
                Db.ExceSQL("delete from T_ITEMTASKTYPE where FCODE='9903'");
                frm.Dispose();
            }
        }

        [Fact]
        public void LaneGateIsSavedWithDevicesPickedFromTheDeviceForm()
        {
            // Two devices under a new kind serve as the gate device and the lane picked below.
            AddKind(9904);
            AddDevice(99011, 9904);
            AddDevice(99012, 9904);
            FrmLaneGateEdit frm = FrmLaneGateEdit.FormInstance;
            try
            {
                frm.Show();
                // Each pick button opens the device form as a dialog. There, button2, a row
                // selection and OK copy that device's index into the matching text box.
                foreach (var pick in new[] { new { Button = "btLaneGateDeviceIndex_Click", Device = 99011 }, new { Button = "btLaneIndex_Click", Device = 99012 } })
                {
                    Ui.Click(frm, pick.Button, f =>
                    {
                        Ui.Click(f, "button2_Click");
                        Ui.Select(f, pick.Device);
                        Ui.Click(f, "btSelectOK_Click");
                    });
                }
                Assert.Equal(new[] { "99011", "99012" }, new[] { frm.tbLaneGateDeviceIndex.Text, frm.tbLaneIndex.Text });
                Ui.Set(frm, "tbZ", "1");
                Ui.Set(frm, "tbX", "12");
                Ui.Set(frm, "tbY", "3");
                Ui.Get<CheckBox>(frm, "chbInput").Checked = true;
                Ui.Click(frm, "btSave_Click");
                // Z, X and Y are stored joined by dashes in F_ZXY, and the checked Input box gives
                // F_Input '1' and F_Output '0'.
                Assert.Equal(1, Count("select * from T_Base_Lane_Gate where F_LaneGateDeviceIndex=99011 and F_LaneIndex=99012 and F_ZXY='1-12-3' and F_Input='1' and F_Output='0'"));
                // The grid is refilled after the save, with the joined ZXY value in column 2 of
                // the first row.
                Assert.Equal("1-12-3", Ui.Get<DataGridView>(frm, "dataGridView1").Rows[0].Cells[2].Value);
            }
            finally
            {
                Db.ExceSQL("delete from T_Base_Lane_Gate where F_LaneGateDeviceIndex=99011");
                Db.ExceSQL("delete from T_Base_Device where F_DeviceIndex in (99011,99012)");
                Db.ExceSQL("delete from T_Base_Device_Kind where F_DeviceKindIndex=9904");
                // The picker used above is FrmDeviceEdit's FormInstance, so it is disposed along
                // with the gate form.
                FrmDeviceEdit.FormInstance.Dispose();
                frm.Dispose();
            }
        }

        [Fact]
        public void LaneAnimationInfoIsSavedAndDeleted()
        {
            FrmLaneFlashInfo frm = FrmLaneFlashInfo.FormInstance;
            try
            {
                // Box i gets 99005 + i, in this order: lane 99005, start column 99006, end column
                // 99007, left X 99008, left Y 99009, total width 99010, shelf width 99011 and
                // shelf height 99012.
                string[] boxes = { "tbLaneDeviceIndex", "tbStartCol", "tbEndCol", "tbLeftX", "tbLeftY", "tbTotalWidth", "tbShelfWidth", "tbShelfHeight" };
                for (int i = 0; i < boxes.Length; i++)
                    Ui.Set(frm, boxes[i], (99005 + i).ToString());
                Ui.Click(frm, "btSave_Click");
                Assert.Equal(1, Count("select * from T_Base_LaneInfo where F_LaneDeviceIndex=99005 and F_StartCol=99006 and F_TotalWidth=99010 and F_ShelfHeight=99012"));
                Ui.Click(frm, "tsmDel_Click");
                Assert.Equal(0, Count("select * from T_Base_LaneInfo where F_LaneDeviceIndex=99005"));
            }
            finally
            {
                Db.ExceSQL("delete from T_Base_LaneInfo where F_LaneDeviceIndex=99005");
                frm.Dispose();
            }
        }

        [Fact]
        public void ConnectionFormRewritesTheConfigWithAWorkingString()
        {
            // The connection strings live in the DBFactory assembly's config. Its text is kept
            // here and written back in finally.
            string config = typeof(DBOperator).Assembly.Location + ".config";
            string original = File.ReadAllText(config);
            try
            {
                // ConnectType "Manage" makes the form edit the management connection, the one read
                // back below through ManConnString.
                using (FrmConnectDB frm = new FrmConnectDB { ConnectType = "Manage" })
                {
                    frm.Show();
                    // The database, user and password stand as Load read them from the file.
                    Ui.Set(frm, "tbserver", "127.0.0.1");
                    // The message that mentions a restart is cancelled, and any other message is
                    // answered OK.
                    Ui.Click(frm, "btOK_Click", answer: t => t.Contains("重新启动") ? DialogResult.Cancel : DialogResult.OK);
                }
                Assert.NotEqual(original, File.ReadAllText(config));
                // A fresh DBOperator built from ManConnString and ManDBFactory runs select 1,
                // which proves that the rewritten string connects.
                Assert.Equal(1, new DBOperator("ManConnString", "ManDBFactory").ExceSQL("select 1").Tables[0].Rows.Count);
            }
            finally
            {
                File.WriteAllText(config, original);
            }
        }

        // Both programs' connection forms read a password that holds '=' whole.
        [Theory]
        [InlineData(typeof(FrmConnectDB))]
        [InlineData(typeof(global::ControlSystem.FrmConnectDB))]
        public void ConnectionFormKeepsAPasswordWithAnEqualsSign(Type form)
        {
            string config = typeof(DBOperator).Assembly.Location + ".config";
            string original = File.ReadAllText(config);
            try
            {
                // Writes ConnString with the password a=b, whose value itself holds an equals
                // sign.
                new DBOperator(false).SetValue("ConnString", "Server = localhost ; uid = wcs ; pwd =a=b; database = wcs");
                // Showing the form runs its Load, which parses the string into the boxes; tbpwd
                // must keep everything after the first '=' of the pwd pair.
                using (Form frm = (Form)Activator.CreateInstance(form))
                {
                    frm.Show();
                    Assert.Equal("a=b", Ui.Get<TextBox>(frm, "tbpwd").Text);
                }
            }
            finally
            {
                File.WriteAllText(config, original);
            }
        }

        /// <summary>
        /// Each case puts one bad value into a field and expects the handler to refuse it with the
        /// given message box text. The form type is found by name in the SystemConfig assembly.
        /// </summary>
        [Theory]
        [InlineData("FrmDeviceEdit", "btSave_Click", "tbDeviceIndex", "abc", "设备索引只能是数字类型！")]
        [InlineData("FrmDeviceKindEdit", "btSave_Click", "textBox4", "abc", "设备类型索引只能是数字类型！")]
        [InlineData("FrmItemTaskTypeEdit", "btSave_Click", "textBox4", "abc", "管理程序的出入库类型的编码只能是数字类型！")]
        [InlineData("FrmLaneGateEdit", "btSave_Click", "tbLaneGateDeviceIndex", "abc", "出入口处对应的设备索引只能是数字类型！")]
        [InlineData("FrmLaneFlashInfo", "btSave_Click", "tbLaneDeviceIndex", "", "巷道编号不允许输入空值！")]
        [InlineData("FrmConnectDB", "btOK_Click", "tbserver", "", "数据库服务器计算机名不允许是空值！")]
        public void FormRefusesAWrongField(string form, string handler, string box, string text, string message)
        {
            // These forms are created directly, not through FormInstance, and are never shown.
            using (Form frm = (Form)Activator.CreateInstance(typeof(FrmSystemConfig).Assembly.GetType("SystemConfig." + form)))
            {
                Ui.Set(frm, box, text);
                // Ui.Click returns the text of every message box shown while the handler ran.
                Assert.Contains(message, Ui.Click(frm, handler));
            }
        }
    }
}
