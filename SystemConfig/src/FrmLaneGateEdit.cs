/*
 * Edits rows of the T_Base_Lane_Gate table through a form kept as one shared instance. Save either
 * inserts a new row or updates the row matched by the gate device index, depending on the IfUpdate
 * flag. The grid's Edit menu item sets that flag and copies a row back into the fields, while Undo
 * and a successful update clear it. Query, Show All, Delete and Save all fill dataGridView1 from
 * SELECTs with the same column order. The edit and delete handlers read cells by that position.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace SystemConfig
{
    public partial class FrmLaneGateEdit : Form
    {
        /// <summary>
        /// True after the grid's Edit item loads a row, so Save runs an UPDATE instead of the
        /// duplicate check and INSERT.
        /// </summary>
        bool IfUpdate;
        static FrmLaneGateEdit _formInstance;
        /// <summary>
        /// Creates a form on first use or after Dispose has set _formInstance back to null, so
        /// callers always get a live instance.
        /// </summary>
        public static FrmLaneGateEdit FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmLaneGateEdit();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
             
        DBFactory.DBOperator dbo = CStaticClass.dbo;
        public FrmLaneGateEdit()
        {
            InitializeComponent();
            // Registers this instance even when it is built directly with new, so FormInstance
            // returns it instead of making a second form.
            _formInstance = this;
            dbo.Open();
        }
              
        private void FrmLaneGateEdit_Load(object sender, EventArgs e)
        {             
        }
               
        private void btLaneGateDeviceIndex_Click(object sender, EventArgs e)
        {
            // The flags are set before the modal ShowDialog so they are in place when that form
            // opens; this button sets LaneGateDeviceIndex and the other button sets LaneIndex.
            FrmDeviceEdit.FormInstance.LaneGateDeviceIndex = true;
            FrmDeviceEdit.FormInstance.LaneIndex = false;
            FrmDeviceEdit.FormInstance.IsSelected = true;
            FrmDeviceEdit.FormInstance.ShowDialog();
        }

        private void btLaneIndex_Click(object sender, EventArgs e)
        {
            FrmDeviceEdit.FormInstance.LaneIndex = true;
            FrmDeviceEdit.FormInstance.LaneGateDeviceIndex = false;
            FrmDeviceEdit.FormInstance.IsSelected = true;
            FrmDeviceEdit.FormInstance.ShowDialog();
        }

        /// <summary>
        /// Only the input fields are cleared; IfUpdate keeps its value, so after Edit a later Save
        /// is still an update.
        /// </summary>
        private void btNull_Click(object sender, EventArgs e)
        {
            tbLaneGateDeviceIndex.Text = "";
            tbLaneIndex.Text = "";
            tbX.Text = "";
            tbY.Text = "";
            tbZ.Text = "";
            chbInput.Checked = false;
            chbOutput.Checked = false;
        }

        private void btBack_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要保存出入货口信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)return;
            // IsNumeric also accepts text such as "12.5", which then makes Convert.ToInt32 below
            // throw a FormatException; the catch block shows that message.
            if (!Microsoft.VisualBasic.Information.IsNumeric(tbLaneGateDeviceIndex.Text))
            {
                MessageBox.Show("出入口处对应的设备索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbLaneGateDeviceIndex.Focus();
                return;
            }
            if (!Microsoft.VisualBasic.Information.IsNumeric(tbLaneIndex.Text))
            {
                MessageBox.Show("巷道对应的设备索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbLaneIndex.Focus();
                return;
            }
            if (!Microsoft.VisualBasic.Information.IsNumeric(tbX.Text))
            {
                MessageBox.Show("出入口ｘ坐标只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbX.Focus();
                return;
            }
            if (!Microsoft.VisualBasic.Information.IsNumeric(tbY.Text))
            {
                MessageBox.Show("出入口Y坐标只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbY.Focus();
                return;
            }
            if (!Microsoft.VisualBasic.Information.IsNumeric(tbZ.Text))
            {
                MessageBox.Show("出入口Z坐标只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbZ.Focus();
                return;
            }
            // Save stops only when neither box is checked; one checked box is enough.
            if (!chbInput.Checked && !chbOutput.Checked)
            {
                MessageBox.Show("必须选择“是出货口”和“是入货口”！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                // The flags go into the SQL as the digits 1 or 0.
                char tempInput;
                if (chbInput.Checked)
                    tempInput = '1';
                else tempInput = '0';
                char tempOutput;
                if (chbOutput.Checked)
                    tempOutput = '1';
                else tempOutput = '0';
                string sSQL;
                if (IfUpdate)
                {
                    // The row is located by the gate device index in the text box, so that value
                    // acts as the key and is never rewritten here. Coordinates are stored as one
                    // Z-X-Y string, for example Z=3, X=10, Y=2 gives "3-10-2".
                    sSQL = "UPDATE T_Base_Lane_Gate SET F_LaneIndex ="
                        + Convert.ToInt32(tbLaneIndex.Text) + ""
                        + ", F_ZXY ='" + tbZ.Text + "-" + tbX.Text + "-" + tbY.Text + "'"
                        + ", F_Input =" + tempInput + "" + ", F_Output =" + tempOutput + ""
                        + " where F_LaneGateDeviceIndex=" + Convert.ToInt32(tbLaneGateDeviceIndex.Text) + "";
                    dbo.ExceSQL(sSQL);
                    MessageBox.Show("出入货口信息修改成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Reset only after a successful update; if ExceSQL throws, the form stays in
                    // update mode.
                    this.IfUpdate = false;
                }
                else
                {
                    // The insert path checks for an existing gate device index first so that a
                    // second row with the same key is never added.
                    sSQL = "SELECT F_LaneGateDeviceIndex FROM T_Base_Lane_Gate where F_LaneGateDeviceIndex=" + Convert.ToInt32(tbLaneGateDeviceIndex.Text);
                    System.Data.DataSet dst = dbo.ExceSQL(sSQL);
                    if (dst.Tables[0].DefaultView.Count > 0)
                    {
                        MessageBox.Show("出入口处对应的设备索引在数据库已经存在，请不要重复录入数据！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        tbLaneGateDeviceIndex.Focus();
                        return;
                    }
                    dst.Clear();
                    sSQL = "INSERT INTO T_Base_Lane_Gate(F_LaneGateDeviceIndex, F_LaneIndex, F_ZXY, F_Input, F_Output)"
                        + "VALUES (" + Convert.ToInt32(tbLaneGateDeviceIndex.Text) + "," + Convert.ToInt32(tbLaneIndex.Text) + ",'"
                        + tbZ.Text + "-" + tbX.Text + "-" + tbY.Text + "'," + tempInput + "," + tempOutput + ")";
                    dbo.ExceSQL(sSQL);
                    MessageBox.Show("出入货口信息录入成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // After either branch, the grid shows only the row just saved.
                sSQL = "SELECT F_LaneGateDeviceIndex AS 出入口处对应的设备索引,F_LaneIndex AS 巷道对应的设备索引,"
                   + " F_ZXY AS  [出入口ｚ-ｘ-ｙ坐标], F_Input AS 是入货口, F_Output AS 是出货口 FROM T_Base_Lane_Gate"
                   + " where  F_LaneGateDeviceIndex=" + Convert.ToInt32(tbLaneGateDeviceIndex.Text) + "";
                System.Data.DataSet ds = dbo.ExceSQL(sSQL);
                this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btNullQuery_Click(object sender, EventArgs e)
        {
            tbContent.Text = "";
            cbField.Text = "";
        }

        private void btQuery_Click(object sender, EventArgs e)
        {
            // An empty search box returns without a message and leaves the grid as it is.
            if (tbContent.Text.Trim() == "")
            {
                return;
            }
            string fieldname;
            // Only the exact lane text selects F_LaneIndex; any other text, including a blank box,
            // searches by gate device index.
            if (cbField.Text == "巷道对应的设备索引")
                fieldname = "F_LaneIndex";
            else fieldname = "F_LaneGateDeviceIndex";
            int iContent;
            // The parsed integer, not the raw text, is placed into the WHERE clause.
            if (!int.TryParse(tbContent.Text, out iContent))
            {
                MessageBox.Show("查询内容只能是整数！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbContent.Focus();
                return;
            }
            string sSQL = "SELECT F_LaneGateDeviceIndex AS 出入口处对应的设备索引,F_LaneIndex AS 巷道对应的设备索引,"
                         + " F_ZXY AS  [出入口ｚ-ｘ-ｙ坐标], F_Input AS 是入货口, F_Output AS 是出货口 FROM T_Base_Lane_Gate"
                         + " where  " + fieldname + "='" + iContent + "'";
            System.Data.DataSet ds = dbo.ExceSQL(sSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// Cell positions follow the SELECT column order: 0 gate device index, 1 lane index, 2 the
        /// Z-X-Y text, 3 input flag, 4 output flag.
        /// </summary>
        private void tsmEdit_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount <= 0) return;
            char[] separator;
            string[] subStr;
            separator = new char[] { '-' };
            // Splitting relies on the Z-X-Y form written by Save, so index 0 is Z, 1 is X and 2 is
            // Y.
            subStr = dataGridView1.CurrentRow.Cells[2].Value.ToString().Split(separator);
            this.tabControl1.SelectTab("tabPage1");
            this.tbLaneIndex.Text = dataGridView1.CurrentRow.Cells[1].Value.ToString() + "";
            this.tbLaneGateDeviceIndex.Text = dataGridView1.CurrentRow.Cells[0].Value.ToString() + "";
            this.tbX.Text = subStr[1];
            this.tbY.Text = subStr[2];
            this.tbZ.Text = subStr[0];
            // A box is checked only when the value text is exactly "1"; any other value clears it.
            if (dataGridView1.CurrentRow.Cells[3].Value.ToString() == "1")
                this.chbInput.Checked = true;
            else this.chbInput.Checked = false;
            if (dataGridView1.CurrentRow.Cells[4].Value.ToString() == "1")
                this.chbOutput.Checked = true;
            else this.chbOutput.Checked = false;
            // Set last, after all fields are filled, so the next Save updates the row keyed by the
            // loaded gate device index.
            this.IfUpdate = true;
        }

        private void tsmDel_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount <= 0) return;
            if (MessageBox.Show("您确认要删除选中行的“出入货口："
                + dataGridView1.CurrentRow.Cells[0].Value.ToString() + "”信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            // The row is deleted by the gate device index in column 0 of the current row.
            dbo.ExceSQL("delete from T_Base_Lane_Gate " +
             " where F_LaneGateDeviceIndex =" + Convert.ToInt32(dataGridView1.CurrentRow.Cells[0].Value));

            // Reloads every row so the deleted one disappears from the grid.
            button2_Click(sender, e);
        }

        /// <summary>
        /// Only switches Save back to insert mode; the field values stay as they are.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.IfUpdate = false;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The same aliased column order as the other SELECTs, which the Edit and Delete
            // handlers rely on.
            string sSQL = "SELECT F_LaneGateDeviceIndex AS 出入口处对应的设备索引,F_LaneIndex AS 巷道对应的设备索引,"
                          + " F_ZXY AS  [出入口ｚ-ｘ-ｙ坐标], F_Input AS 是入货口, F_Output AS 是出货口 FROM T_Base_Lane_Gate";
            System.Data.DataSet ds = dbo.ExceSQL(sSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
        }
    }
}
