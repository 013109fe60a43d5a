/*
 * Keeps the rows of T_Base_LaneInfo in step with a WinForms editor. Each row holds a lane number
 * with start and end column, left X and Y, total width, and shelf width and height. Save checks
 * the eight text boxes and converts them to integers. It then looks up the lane number and inserts
 * or updates, depending on the IfUpdate flag. The grid's context menu feeds that flow: Edit copies
 * the current row into the boxes and sets the flag, and Delete removes the row and reloads all
 * rows. Every query goes through the shared dbo, and each result is shown by rebinding the one
 * grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SystemConfig
{
    /// <summary>
    /// Maintenance form for the per-aisle animation layout rows in T_Base_LaneInfo, one row per
    /// lane number. The first tab edits a row and the second tab searches; both show results in the
    /// shared grid.
    /// </summary>
    public class FrmLaneFlashInfo : Form
    {
        /// <summary>
        /// True：是修改；False：是新增
        /// </summary>
        private bool IfUpdate;

        /// <summary>
        /// Shared instance handed out by FormInstance. The constructor also sets it, so the most
        /// recently built form is the one returned.
        /// </summary>
        private static FrmLaneFlashInfo _formInstance;
        /// <summary>
        /// Owns the context menu, which is created with this container, so disposing the container
        /// in Dispose also disposes the menu.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Search text for btQuery, compared against the lane number column.
        /// </summary>
        private TextBox tbContent;
        private TabPage tabPage2;
        private ComboBox cbField;
        private Label label10;
        private Button btNullQuery;
        private Button btQuery;
        public TextBox tbLaneDeviceIndex;
        private Label label1;
        private ToolStripMenuItem tsmEdit;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmDel;
        private ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// The one result view for both tabs. It is read-only and has no new-row line, so RowCount
        /// equals the number of bound rows, and its context menu carries Edit and Delete.
        /// </summary>
        private DataGridView dataGridView1;
        private TextBox tbLeftY;
        private Label label5;
        private Button btNull;
        /// <summary>
        /// Labelled as undoing an edit; its handler only clears IfUpdate.
        /// </summary>
        private Button button1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Button btSave;
        private TextBox tbLeftX;
        private Label label4;
        private TextBox tbEndCol;
        private Label label3;
        public TextBox tbStartCol;
        private Label label2;
        private TextBox tbTotalWidth;
        private Label label6;
        public TextBox tbShelfHeight;
        private Label label7;
        public TextBox tbShelfWidth;
        private Label label8;
        /// <summary>
        /// Show All; tsmDel_Click also calls its handler to refresh the grid after a delete.
        /// </summary>
        private Button button2;

        /// <summary>
        /// 全局访问的一个变量
        /// </summary>
        public static FrmLaneFlashInfo FormInstance
        {
            get
            {
                // Created on first access, and again after Dispose has cleared it.
                if (_formInstance == null)
                {
                    _formInstance = new FrmLaneFlashInfo();
                }
                return _formInstance;
            }
            // Assigning null makes the next get build a fresh form; assigning another instance
            // makes that one the shared form.
            set { _formInstance = value; }
        }

        /// <summary>
        /// Captured from CStaticClass.dbo when the form is constructed. ExceSQL runs both SELECTs,
        /// whose Tables[0] is bound to the grid, and INSERT, UPDATE and DELETE statements, whose
        /// returned value is ignored.
        /// </summary>
        private DBFactory.DBOperator dbo = CStaticClass.dbo;

        public FrmLaneFlashInfo()
        {
            // Must run before the assignment below and before any handler fires, since it creates
            // every control the handlers read and wires the Click and Load events.
            InitializeComponent();
            _formInstance = this;
        }

        /// <summary>
        /// Requires all eight fields, then inserts or updates a single row keyed by lane number.
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            // Cancelling here returns before any check or query, so the text boxes and IfUpdate
            // stay as they were.
            if (MessageBox.Show("您确认要保存巷道的动画显示信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                DialogResult.OK)
            {
                return;
            }
            // Checks run in on-screen order and stop at the first empty box, which gets focus.
            // Trim makes a box holding only spaces count as empty, while the conversion below
            // still accepts surrounding spaces, so " 12 " saves as 12.
            if (tbLaneDeviceIndex.Text.Trim().Length == 0)
            {
                MessageBox.Show("巷道编号不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbLaneDeviceIndex.Focus();
                return;
            }
            if (tbStartCol.Text.Trim().Length == 0)
            {
                MessageBox.Show("起始列不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbStartCol.Focus();
                return;
            }
            if (tbEndCol.Text.Trim().Length == 0)
            {
                MessageBox.Show("结束列不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbEndCol.Focus();
                return;
            }
            if (tbLeftX.Text.Trim().Length == 0)
            {
                MessageBox.Show("左侧X坐标不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbLeftX.Focus();
                return;
            }
            if (tbLeftY.Text.Trim().Length == 0)
            {
                MessageBox.Show("左侧Y坐标不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbLeftY.Focus();
                return;
            }
            if (tbTotalWidth.Text.Trim().Length == 0)
            {
                MessageBox.Show("整个巷道图片宽度不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbTotalWidth.Focus();
                return;
            }
            if (tbShelfWidth.Text.Trim().Length == 0)
            {
                MessageBox.Show("单元货架图片宽度不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbShelfWidth.Focus();
                return;
            }

            if (tbShelfHeight.Text.Trim().Length == 0)
            {
                MessageBox.Show("单元货架图片高度不允许输入空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbShelfHeight.Focus();
                return;
            }
            try
            {
                // Every field is converted before any query runs. Non-numeric text makes
                // Convert.ToInt32 throw, so nothing is written and the catch below shows a
                // warning instead.
                var lLaneDeviceIndex = Convert.ToInt32(tbLaneDeviceIndex.Text);
                var lStartCol = Convert.ToInt32(tbStartCol.Text);
                var lEndCol = Convert.ToInt32(tbEndCol.Text);
                var lLeftX = Convert.ToInt32(tbLeftX.Text);
                var lLeftY = Convert.ToInt32(tbLeftY.Text);
                var lShelfWidth = Convert.ToInt32(tbShelfWidth.Text);
                var lShelfHeight = Convert.ToInt32(tbShelfHeight.Text);
                var lTotalWidth = Convert.ToInt32(tbTotalWidth.Text);
                //查重
                string SQLFind = 
                               "SELECT F_LaneDeviceIndex AS 巷道编号, F_StartCol AS 起始列, F_EndCol AS 结束列, F_LeftX AS 左侧X坐标, F_LeftY AS 左侧Y坐标, F_TotalWidth AS 整个巷道图片宽度, F_ShelfWidth AS 单元货架图片宽度, F_ShelfHeight AS 单元货架图片高度 FROM T_Base_LaneInfo  Where F_LaneDeviceIndex='" +
                               tbLaneDeviceIndex.Text + "'";
                // Reaching this query means the lane text parsed as an integer, so it holds only
                // digits, a sign and spaces, and no quote can end the literal early.
                DataSet ds = dbo.ExceSQL(SQLFind);
                // A matching row only stops the save in add mode. In edit mode the same match
                // means the row is updated.
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    // Example: in add mode with lane 3 already stored, the lookup returns one row
                    // and the save stops here with the duplicate warning; in edit mode the same
                    // lookup leads to the UPDATE.
                    if (IfUpdate == false)
                    {
                        MessageBox.Show("巷道编号在数据库已经存在，请不要重复录入数据！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        tbLaneDeviceIndex.Focus();
                        return;
                    }
                }
                else
                {
                    // No row exists for this lane number, so any edit mode is dropped and the save
                    // becomes an insert. This covers a row deleted after Edit was chosen, or a
                    // lane number changed while editing.
                    IfUpdate = false;
                }
                // The duplicate-check result is no longer needed once the branch is chosen.
                ds.Clear();

                //修改数据库
                if (IfUpdate)
                {
                    String Sql;
                    // Rows are matched by lane number only. If the lane box was changed during an
                    // edit to another lane that exists, that other lane's row is updated and the
                    // row first loaded keeps its values.
                    Sql = "UPDATE T_Base_LaneInfo SET F_StartCol =" + lStartCol + ", F_EndCol =" +
                          lEndCol + ",F_LeftX=" + lLeftX + ",F_LeftY=" + lLeftY + ",F_ShelfWidth=" + lShelfWidth +
                          ",F_ShelfHeight=" + lShelfHeight + ",F_TotalWidth=" + lTotalWidth + " where F_LaneDeviceIndex=" + lLaneDeviceIndex;
                    dbo.ExceSQL(Sql);
                    MessageBox.Show("巷道的动画显示信息修改成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Back to add mode, so a second Save with the same entries is rejected as a
                    // duplicate.
                    IfUpdate = false;
                }
                else
                {
                    // Values follow this column list rather than the SELECT order, so total width
                    // goes last here but is the sixth column when read back.
                    string Sql2 = "INSERT INTO T_Base_LaneInfo(F_LaneDeviceIndex,F_StartCol, F_EndCol,  F_LeftX, F_LeftY,F_ShelfWidth,F_ShelfHeight,F_TotalWidth)VALUES (" + lLaneDeviceIndex + "," +
                                  lStartCol + "," +
                                  lEndCol + "," + lLeftX + "," +
                                  lLeftY + "," +  lShelfWidth + "," + lShelfHeight+ "," + lTotalWidth +
                                  ")";
                    dbo.ExceSQL(Sql2);
                    // IfUpdate was already false on this path, so the form stays in add mode and a
                    // repeat Save with the same lane is refused as a duplicate.
                    MessageBox.Show("堆垛机设备信息录入成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                //重新加载数据
                string SQLQuery =
                               "SELECT F_LaneDeviceIndex AS 巷道编号, F_StartCol AS 起始列, F_EndCol AS 结束列, F_LeftX AS 左侧X坐标, F_LeftY AS 左侧Y坐标, F_TotalWidth AS 整个巷道图片宽度, F_ShelfWidth AS 单元货架图片宽度, F_ShelfHeight AS 单元货架图片高度 FROM T_Base_LaneInfo  Where F_LaneDeviceIndex='" +
                               tbLaneDeviceIndex.Text + "'";
                // After saving, the grid holds only the saved lane's row, not the full list.
                ds = dbo.ExceSQL(SQLQuery);
                // Rebinding replaces whatever the grid showed before, including earlier search
                // results.
                dataGridView1.DataSource = ds.Tables[0].DefaultView;
            }
            catch (FormatException)
            {
                MessageBox.Show("输入的数据必须是整数！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (OverflowException)
            {
                // Raised for text outside the Int32 range, for example 2147483648.
                MessageBox.Show("输入的数据必须是整数！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // Other failures, such as one from the database calls, leave the handler here. If
                // the UPDATE itself throws, IfUpdate is still true, so the next Save tries the
                // update again.
                throw ex;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Leaves add mode on but keeps the text boxes as they are. A later Save with an
            // existing lane number is then refused as a duplicate.
            IfUpdate = false;
        }

        //清空输入框内容
        private void btNull_Click(object sender, EventArgs e)
        {
            // Clears the input fields only; edit mode is unchanged, so Save can still update.
            tbLaneDeviceIndex.Text = "";
            tbLeftX.Text = "";
            tbLeftY.Text = "";
            tbStartCol.Text = "";
            tbEndCol.Text = "";
            tbShelfHeight.Text = "";
            tbShelfWidth.Text = "";
            tbTotalWidth.Text = "";
        }

        //按条件查询
        private void btQuery_Click(object sender, EventArgs e)
        {
            // A blank search box runs no query and leaves the grid unchanged.
            if (tbContent.Text.Trim() == "")
            {
                return;
            }
            // The search is always on the lane number. The field combo offers only that choice and
            // is not read here. Single quotes are doubled so the text stays inside the string
            // literal.
            string SQLQuery =
                "SELECT F_LaneDeviceIndex AS 巷道编号, F_StartCol AS 起始列, F_EndCol AS 结束列, F_LeftX AS 左侧X坐标, F_LeftY AS 左侧Y坐标, F_TotalWidth AS 整个巷道图片宽度, F_ShelfWidth AS 单元货架图片宽度, F_ShelfHeight AS 单元货架图片高度 FROM T_Base_LaneInfo  Where F_LaneDeviceIndex='" +
                tbContent.Text.Replace("'", "''") + "'";
            // Only the blank check above trims; the text goes into the literal as typed, spaces
            // included.
            DataSet ds = dbo.ExceSQL(SQLQuery);
            // A search with no match binds a view with zero rows, which the Edit and Delete menu
            // items then ignore.
            dataGridView1.DataSource = ds.Tables[0].DefaultView;
        }

        //清空查询内容
        private void btNullQuery_Click(object sender, EventArgs e)
        {
            // The search handler never reads the combo, so blanking it changes nothing about what
            // the next search matches.
            cbField.Text = "";
            tbContent.Text = "";
        }

        /// <summary>
        /// Nothing loads here, so the grid stays empty until a search, Show All or a Save binds
        /// data.
        /// </summary>
        private void FrmLaneFlashInfo_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///修改当前行
        /// </summary>
        private void tsmEdit_Click(object sender, EventArgs e)
        {
            // Users cannot add rows to the grid, so zero rows means there is no current row to
            // read.
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }

            // SelectTab with a string matches the TabPage Name, so this switch depends on the name
            // given to tabPage1 in InitializeComponent.
            tabControl1.SelectTab("tabPage1");
            // The cell indexes follow the column order of the SELECT: 0 lane, 1 start column, 2
            // end column, 3 left X, 4 left Y, 5 total width, 6 cell width, 7 cell height. Columns
            // 5 and 6 are in a different order from the INSERT/UPDATE lists, so reordering the
            // SELECT means changing these indexes too.
            tbLaneDeviceIndex.Text = dataGridView1.CurrentRow.Cells[0].Value.ToString() + "";
            // A NULL column arrives as DBNull, whose ToString is empty, so Save would later refuse
            // that field as blank.
            tbStartCol.Text = dataGridView1.CurrentRow.Cells[1].Value.ToString() + "";
            tbEndCol.Text = dataGridView1.CurrentRow.Cells[2].Value.ToString() + "";
            // Dragging columns in the grid changes only their display order; Cells[i] still
            // indexes by column position in the bound table, so this mapping holds.
            tbLeftX.Text = dataGridView1.CurrentRow.Cells[3].Value.ToString() + "";
            tbLeftY.Text = dataGridView1.CurrentRow.Cells[4].Value.ToString() + "";
            tbTotalWidth.Text = dataGridView1.CurrentRow.Cells[5].Value.ToString() + "";
            tbShelfWidth.Text = dataGridView1.CurrentRow.Cells[6].Value.ToString() + "";
            tbShelfHeight.Text = dataGridView1.CurrentRow.Cells[7].Value.ToString() + "";
            // The next Save updates the row with this lane number instead of inserting.
            IfUpdate = true;
        }

        /// <summary>
        /// Deletes the grid's current row by lane number after confirmation, then reloads every
        /// row.
        /// </summary>
        private void tsmDel_Click(object sender, EventArgs e)
        {
            // Deleting needs a current row. The confirm text and the key both come from column 0.
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }
            if (
                MessageBox.Show("您确认要删除选中行的“巷道的动画显示信息："+dataGridView1.CurrentRow.Cells[0].Value.ToString()+"”信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                DialogResult.OK)
            {
                return;
            }
            // Column 0 holds the lane number, converted back to an integer so the WHERE compares
            // numbers, unlike the quoted text in the save lookup.
            string Sql = "delete from T_Base_LaneInfo  where F_LaneDeviceIndex =" +
                         Convert.ToInt32(dataGridView1.CurrentRow.Cells[0].Value);
            dbo.ExceSQL(Sql);

            // Reloads every lane after the delete, the same as the Show All button.
            button2_Click(sender, e);
        }

        /// <summary>
        /// Loads every row, with no filter.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            #region 重新加载数据

            //重新加载数据
            string SQLQuery =
                "SELECT F_LaneDeviceIndex AS 巷道编号, F_StartCol AS 起始列, F_EndCol AS 结束列, F_LeftX AS 左侧X坐标, F_LeftY AS 左侧Y坐标, F_TotalWidth AS 整个巷道图片宽度, F_ShelfWidth AS 单元货架图片宽度, F_ShelfHeight AS 单元货架图片高度 FROM T_Base_LaneInfo ";
            // With no WHERE or ORDER BY, every lane is listed in whatever order the database
            // returns.
            DataSet ds = dbo.ExceSQL(SQLQuery);
            dataGridView1.DataSource = ds.Tables[0].DefaultView;

            #endregion
        }

        protected override void Dispose(bool disposing)
        {
            // On the finalizer path, where disposing is false, neither the container nor the
            // shared reference is touched, and only the base class runs.
            if (disposing && (components != null))
            {
                components.Dispose();
                // Clearing the shared instance makes the next FormInstance access build a new form
                // instead of returning a disposed one. InitializeComponent always creates
                // components, so this runs on every disposing call.
                FrmLaneFlashInfo._formInstance = null;
            }
            // The base Form disposes the child controls, including the grid and both tab pages.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds every control, puts the eight edit boxes on tabPage1 and the search controls on
        /// tabPage2, attaches the context menu to the grid, and wires the Click and Load handlers.
        /// Layout is suspended while controls are added and resumed at the end, so positions are
        /// computed once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.tbContent = new System.Windows.Forms.TextBox();
            this.tabPage2= new System.Windows.Forms.TabPage();
            this.button2= new System.Windows.Forms.Button();
            this.cbField= new System.Windows.Forms.ComboBox();
            this.label10= new System.Windows.Forms.Label();
            this.btNullQuery= new System.Windows.Forms.Button();
            this.btQuery= new System.Windows.Forms.Button();
            this.tbLaneDeviceIndex= new System.Windows.Forms.TextBox();
            this.label1= new System.Windows.Forms.Label();
            this.tsmEdit= new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1= new System.Windows.Forms.ToolStripSeparator();
            this.tsmDel= new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1= new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dataGridView1= new System.Windows.Forms.DataGridView();
            this.tbLeftY= new System.Windows.Forms.TextBox();
            this.label5= new System.Windows.Forms.Label();
            this.btNull= new System.Windows.Forms.Button();
            this.button1= new System.Windows.Forms.Button();
            this.tabControl1= new System.Windows.Forms.TabControl();
            this.tabPage1= new System.Windows.Forms.TabPage();
            this.tbTotalWidth= new System.Windows.Forms.TextBox();
            this.label6= new System.Windows.Forms.Label();
            this.tbShelfHeight= new System.Windows.Forms.TextBox();
            this.label7= new System.Windows.Forms.Label();
            this.tbShelfWidth= new System.Windows.Forms.TextBox();
            this.label8= new System.Windows.Forms.Label();
            this.btSave= new System.Windows.Forms.Button();
            this.tbLeftX= new System.Windows.Forms.TextBox();
            this.label4= new System.Windows.Forms.Label();
            this.tbEndCol= new System.Windows.Forms.TextBox();
            this.label3= new System.Windows.Forms.Label();
            this.tbStartCol= new System.Windows.Forms.TextBox();
            this.label2= new System.Windows.Forms.Label();
            this.tabPage2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();

            //
            // tbContent 编码
            // 
            this.tbContent.Location = new System.Drawing.Point(335, 33);
            this.tbContent.Name = "tbContent";
            this.tbContent.Size = new System.Drawing.Size(87, 21);
            this.tbContent.TabIndex = 51;

            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.button2);
            this.tabPage2.Controls.Add(this.tbContent);
            this.tabPage2.Controls.Add(this.cbField);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.btNullQuery);
            this.tabPage2.Controls.Add(this.btQuery);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(629, 159);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "每个巷道的动画显示信息查询";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(471, 78);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(74, 21);
            this.button2.TabIndex = 52;
            this.button2.Text = "显示全部";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cbField
            // 
            this.cbField.FormattingEnabled = true;
            this.cbField.Items.AddRange(new object[] {
            "巷道编号"});
            this.cbField.Location = new System.Drawing.Point(145, 33);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(184, 20);
            this.cbField.TabIndex = 49;
            this.cbField.Text = "巷道编号";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(62, 36);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 50;
            this.label10.Text = "选择查询方法";
            // 
            // btNullQuery
            // 
            this.btNullQuery.Location = new System.Drawing.Point(183, 78);
            this.btNullQuery.Name = "btNullQuery";
            this.btNullQuery.Size = new System.Drawing.Size(54, 21);
            this.btNullQuery.TabIndex = 48;
            this.btNullQuery.Text = "清空";
            this.btNullQuery.UseVisualStyleBackColor = true;
            this.btNullQuery.Click += new System.EventHandler(this.btNullQuery_Click);
            // 
            // btQuery
            // 
            this.btQuery.Location = new System.Drawing.Point(348, 78);
            this.btQuery.Name = "btQuery";
            this.btQuery.Size = new System.Drawing.Size(74, 21);
            this.btQuery.TabIndex = 47;
            this.btQuery.Text = "开始查询";
            this.btQuery.UseVisualStyleBackColor = true;
            this.btQuery.Click += new System.EventHandler(this.btQuery_Click);
            // 
            // tbLaneDeviceIndex
            // 
            this.tbLaneDeviceIndex.Location = new System.Drawing.Point(86, 8);
            this.tbLaneDeviceIndex.Name = "tbLaneDeviceIndex";
            this.tbLaneDeviceIndex.Size = new System.Drawing.Size(100, 21);
            this.tbLaneDeviceIndex.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "巷道编号：";
            // 
            // tsmEdit
            // 
            this.tsmEdit.Name = "tsmEdit";
            this.tsmEdit.Size = new System.Drawing.Size(94, 22);
            this.tsmEdit.Text = "修改";
            this.tsmEdit.Click += new System.EventHandler(this.tsmEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(91, 6);
            // 
            // tsmDel
            // 
            this.tsmDel.Name = "tsmDel";
            this.tsmDel.Size = new System.Drawing.Size(94, 22);
            this.tsmDel.Text = "删除";
            this.tsmDel.Click += new System.EventHandler(this.tsmDel_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmEdit,
            this.toolStripSeparator1,
            this.tsmDel});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(95, 54);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Location = new System.Drawing.Point(9, 202);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(633, 219);
            this.dataGridView1.TabIndex = 42;
            // 
            // tbLeftY
            // 
            this.tbLeftY.Location = new System.Drawing.Point(262, 41);
            this.tbLeftY.Name = "tbLeftY";
            this.tbLeftY.Size = new System.Drawing.Size(100, 21);
            this.tbLeftY.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(192, 44);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "左侧Y坐标：";
            // 
            // btNull
            // 
            this.btNull.Location = new System.Drawing.Point(73, 132);
            this.btNull.Name = "btNull";
            this.btNull.Size = new System.Drawing.Size(54, 21);
            this.btNull.TabIndex = 36;
            this.btNull.Text = "清空";
            this.btNull.UseVisualStyleBackColor = true;
            this.btNull.Click += new System.EventHandler(this.btNull_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(174, 132);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(69, 21);
            this.button1.TabIndex = 38;
            this.button1.Text = "撤销修改";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(9, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(637, 184);
            this.tabControl1.TabIndex = 41;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tbTotalWidth);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.tbShelfHeight);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.tbShelfWidth);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.btSave);
            this.tabPage1.Controls.Add(this.btNull);
            this.tabPage1.Controls.Add(this.tbLeftY);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.tbLeftX);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tbEndCol);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.tbStartCol);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbLaneDeviceIndex);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(629, 159);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "每个巷道的动画显示信息编辑";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tbTotalWidth
            // 
            this.tbTotalWidth.Location = new System.Drawing.Point(490, 41);
            this.tbTotalWidth.Name = "tbTotalWidth";
            this.tbTotalWidth.Size = new System.Drawing.Size(88, 21);
            this.tbTotalWidth.TabIndex = 44;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(380, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(113, 12);
            this.label6.TabIndex = 43;
            this.label6.Text = "整个巷道图片宽度：";
            // 
            // tbShelfHeight
            // 
            this.tbShelfHeight.Location = new System.Drawing.Point(358, 78);
            this.tbShelfHeight.Name = "tbShelfHeight";
            this.tbShelfHeight.Size = new System.Drawing.Size(100, 21);
            this.tbShelfHeight.TabIndex = 42;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(248, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 12);
            this.label7.TabIndex = 41;
            this.label7.Text = "单元货架图片高度：";
            // 
            // tbShelfWidth
            // 
            this.tbShelfWidth.Location = new System.Drawing.Point(125, 76);
            this.tbShelfWidth.Name = "tbShelfWidth";
            this.tbShelfWidth.Size = new System.Drawing.Size(97, 21);
            this.tbShelfWidth.TabIndex = 40;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 81);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(113, 12);
            this.label8.TabIndex = 39;
            this.label8.Text = "单元货架图片宽度：";
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(382, 132);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(54, 21);
            this.btSave.TabIndex = 37;
            this.btSave.Text = "保存";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // tbLeftX
            // 
            this.tbLeftX.Location = new System.Drawing.Point(86, 41);
            this.tbLeftX.Name = "tbLeftX";
            this.tbLeftX.Size = new System.Drawing.Size(100, 21);
            this.tbLeftX.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "左侧X坐标：";
            // 
            // tbEndCol
            // 
            this.tbEndCol.Location = new System.Drawing.Point(429, 8);
            this.tbEndCol.Name = "tbEndCol";
            this.tbEndCol.Size = new System.Drawing.Size(88, 21);
            this.tbEndCol.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(380, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "结束列：";
            // 
            // tbStartCol
            // 
            this.tbStartCol.Location = new System.Drawing.Point(262, 8);
            this.tbStartCol.Name = "tbStartCol";
            this.tbStartCol.Size = new System.Drawing.Size(100, 21);
            this.tbStartCol.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(203, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "起始列：";






            // 
            // FrmLaneFlashInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 457);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.dataGridView1);
            this.Name = "FrmLaneFlashInfo";
            this.Text = "每个巷道的动画显示信息维护";
            this.Load += new System.EventHandler(this.FrmLaneFlashInfo_Load);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
