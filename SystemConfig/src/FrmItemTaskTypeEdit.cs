/*
 * Edits the T_ITEMTASKTYPE table through one shared form; each row holds a code, a route type, a
 * name and a soft-confirm flag. The first tab edits a single row, the second filters or lists rows
 * into the grid, and the grid's context menu loads the current row into the edit fields or deletes
 * it. The IfUpdate field ties these steps together: Edit sets it, Save reads it together with a
 * fresh existence check to choose UPDATE or INSERT, and Save and Cancel clear it. Text read from
 * the controls is escaped with SqlText before it is quoted into SQL run on the shared dbo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace SystemConfig
{
    /// <summary>
    /// 操作类型信息维护界面
    /// </summary>
    public class FrmItemTaskTypeEdit : Form
    {
        #region  窗体实例属性，用于实现窗体全局共享实例
        /// <summary>
        /// Null until FormInstance is first read, and again after Dispose, so callers get a new
        /// form once the old one is disposed.
        /// </summary>
        private static FrmItemTaskTypeEdit _formInstance;//声明当前窗体类型的实例
        /// <summary>
        /// 获取或设置窗体实例的属性
        /// </summary>
        public static FrmItemTaskTypeEdit FormInstance
        {
            get
            {
                // Created on first access. Dispose clears the field so the next access builds a
                // new form.
                if (_formInstance == null)
                {
                    _formInstance = new FrmItemTaskTypeEdit();
                }
                return _formInstance;
            }
            set
            {
                // Assigning null here has the same effect as Dispose on the next read: the getter
                // constructs a fresh form.
                _formInstance = value;
            }
        }
        #endregion

        /// <summary>
        /// Uses the shared DBOperator held in CStaticClass rather than one owned by this form.
        /// </summary>
        private DBFactory.DBOperator dbo = CStaticClass.dbo;
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmItemTaskTypeEdit()
        {
            // InitializeComponent builds the controls and wires their Click handlers; the Load
            // handler is empty, so the grid stays blank until a query, Show All or Save fills it.
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal, e.g. O'K becomes O''K.
        /// Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }


        //查询
      
        private void btQuery_Click(object sender, EventArgs e)
        {
            // One catch covers both a non-numeric search value and a failing query, and reports
            // either as a message box without touching the grid.
            try
            {

                // Blank search text leaves the grid unchanged.
                if (tbContent.Text.Trim() == "")
                {
                    return;
                }

                // The column name comes only from the two fixed strings below, so the search text
                // never reaches that part of the SQL.
                string colname;
                string sql;

                // Any other choice, including an empty one, searches by route type.
                if (cbField.Text == "管理程序的出入库类型的编码")
                {
                    colname = "FCODE";
                }
                else
                {
                    colname = "FINTERCODE";
                }

                // Non-numeric search text makes Convert.ToInt32 throw, and the catch shows the
                // error message.
                sql = "SELECT FCODE AS 管理程序的出入库类型的编码,FINTERCODE AS 搬运路径类型,FNAME AS  出入库类型名称,FSOFTCONFIRM AS 需要软确认 FROM T_ITEMTASKTYPE " + " where " + colname + "= " + Convert.ToInt32(tbContent.Text);
                // Example: choosing 搬运路径类型 and typing 091 runs "... where FINTERCODE= 91", since
                // Convert.ToInt32 drops the leading zero; the aliases give the grid its Chinese
                // headers.
                DataSet dsQuery = dbo.ExceSQL(sql);

                // Binding the first table's DefaultView replaces whatever the grid showed before,
                // including a full list from Show All.
                dataGridView1.DataSource = dsQuery.Tables[0].DefaultView;
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message, "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }




        }

        //查询重置
      
        private void btNullQuery_Click(object sender, EventArgs e)
        {
            // Clears only the criteria; the grid keeps the last result until another query or Show
            // All runs.
            cbField.Text = "";
            tbContent.Text = "";
        }


        //就地修改或新增出入库类型
      
        private void btSave_Click(object sender, EventArgs e)
        {
            // Cancelling here leaves every field and the IfUpdate flag untouched.
            if (System.Windows.Forms.MessageBox.Show("您确认要保存出入库类型的命令信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            string sql = "";


            // Only the code is checked for being numeric. It is still written as a quoted text
            // value.
            if (!Microsoft.VisualBasic.Information.IsNumeric(textBox4.Text))
            {
                MessageBox.Show("管理程序的出入库类型的编码只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }


            // The checks use the trimmed text, while the values saved below are taken as typed.
            if (comboBox1.Text.Trim().Length == 0)
            {
                MessageBox.Show("搬运路径类型不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (textBox1.Text.Trim().Length == 0)
            {
                MessageBox.Show("出入库类型名称不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Holds only '1' or '0', so it is placed into the SQL without going through SqlText.
            char FSOFTCONFIRM;
            DataSet dsq;


            char[] charSeparator = new char[] { ':' };


            string FCODE = textBox4.Text;
            // Splitting on ':' separates the numeric code from its label; only element 0 is used
            // below.
            string[] type = comboBox1.Text.Split(charSeparator);

            // Only the text before the first colon is stored, so "91:码盘入库" saves "91". Typed text
            // with no colon is stored whole.
            string FINTERCODE = type[0];
            string FNAME = textBox1.Text;


            if (checkBox1.Checked)
            {
                // Stored as '1' or '0'. Edit ticks the box only for "1".
                FSOFTCONFIRM = '1';
            }
            else
            {
                FSOFTCONFIRM = '0';
            }

            #region  数据库数据的修改维护
            // An update runs only when Edit loaded a row and a row with the typed code still
            // exists. Otherwise the flag is cleared and the save goes down the insert path.
            if (!dbo.Exists("SELECT FCODE, FINTERCODE, FNAME, FSOFTCONFIRM FROM T_ITEMTASKTYPE WHERE  FCODE = '" + SqlText(textBox4.Text.Trim()) + "'"))
            {
                IfUpdate = false;//判断此出入库命令是否存在
            }

            if (IfUpdate)
            {
                sql = "update T_ITEMTASKTYPE  set FNAME='" + SqlText(FNAME) + "',FSOFTCONFIRM='" + FSOFTCONFIRM + "',  FINTERCODE=  '" + SqlText(FINTERCODE) + "'  where FCODE='" + SqlText(FCODE) + "'";

                // The returned DataSet is not read; assigning it keeps dsq assigned for the Clear
                // after both branches.
                dsq = dbo.ExceSQL(sql);
                System.Windows.Forms.MessageBox.Show("出入库类型信息修改成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cleared after each update, so updating again needs a fresh Edit.
                IfUpdate = false;
            }
            else
            {
                // This path is also reached when the code was typed by hand rather than loaded
                // through Edit, so an existing code is refused instead of overwritten.
                if (dbo.Exists("SELECT FCODE, FINTERCODE, FNAME, FSOFTCONFIRM FROM T_ITEMTASKTYPE WHERE  FCODE = '" + SqlText(FCODE) + "'"))
                {
                    MessageBox.Show("管理程序的出入库类型的编码不允许输入重复的值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                sql = "INSERT INTO T_ITEMTASKTYPE (" +
                         "FCODE, FINTERCODE,FNAME,FSOFTCONFIRM" +
                         ")" +
                        "VALUES ('" + SqlText(FCODE) + "','" + SqlText(FINTERCODE) + "','" + SqlText(FNAME) + "','" + FSOFTCONFIRM + "')";
                // IfUpdate is already false on this path, so the next save is again an insert
                // unless Edit runs first.
                dsq = dbo.ExceSQL(sql);
                System.Windows.Forms.MessageBox.Show("设备类型信息录入成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }

            #endregion

            // Both branches assign dsq before this point. The grid is then reloaded with only the
            // saved row.
            dsq.Clear();
            //再次查询新添加的记录

            sql = "SELECT FCODE AS 管理程序的出入库类型的编码,FINTERCODE AS 搬运路径类型,FNAME AS  出入库类型名称,FSOFTCONFIRM AS 需要软确认 FROM T_ITEMTASKTYPE" + "  where  FCODE='" + SqlText(FCODE) + "'";
            // Example: saving code 12 reloads the grid with just the row whose FCODE is '12',
            // replacing any earlier filter or full list.
            dsq = dbo.ExceSQL(sql);
            dataGridView1.DataSource = dsq.Tables[0].DefaultView;


        }
        //出入库类型信息重置
       
        private void btNull_Click(object sender, EventArgs e)
        {
            // IfUpdate is not reset here, so after Edit and then Clear, saving any code that still
            // exists goes down the update path.
            textBox1.Text = "";
            textBox4.Text = "";
            comboBox1.Text = "";
            checkBox1.Checked = false;
        }

        //就地修改标志
        bool IfUpdate = false;//出入库类型是否存在的标志变量

        private void button1_Click(object sender, EventArgs e)
        {//撤销修改
            // Only clears the flag. The fields keep their values, so the next save is handled as
            // an insert and an existing code is refused.
            IfUpdate = false;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void FrmItemTaskTypeEdit_Load(object sender, EventArgs e)
        {


        }

        //修改
       
        private void tsmEdit_Click(object sender, EventArgs e)
        {
            string CommandName = "";

            // With no rows there is no current row to read, so Edit does nothing.
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }

            // Switches to the edit tab so the loaded values are visible where Save reads them.
            tabControl1.SelectTab("tabPage1");
            // Cells are read by their position in the SELECT (code, route type, name, soft
            // confirm). Reordering columns in the grid does not change these indexes.
            textBox4.Text = dataGridView1.CurrentRow.Cells[0].Value.ToString() + "";
            switch (dataGridView1.CurrentRow.Cells[1].Value.ToString())
            {
                case "1":
                    CommandName = ":入库";
                    break;
                case "2":
                    CommandName = ":出库";
                    break;
                case "3":
                    CommandName = ":倒库";
                    break;
                case "9":
                    CommandName = ":搬运货物";
                    break;
                case "91":
                    CommandName = ":码盘入库";
                    break;
                case "92":
                    CommandName = "::码盘出库";
                    break;

            }
            // Rebuilds the "code:name" form the combo items use, e.g. "3" becomes "3:倒库", so
            // saving splits back to the same code. Codes outside the switch show as the bare
            // number.
            comboBox1.Text = dataGridView1.CurrentRow.Cells[1].Value.ToString() + CommandName;
            textBox1.Text = dataGridView1.CurrentRow.Cells[2].Value.ToString() + "";

            // Any text other than "1", including an empty cell, leaves the box unticked, so saving
            // writes '0'.
            if (dataGridView1.CurrentRow.Cells[3].Value.ToString() == "1")
            {
                checkBox1.Checked = true;
            }
            else
            {
                checkBox1.Checked = false;
            }
            // Marks the loaded row so the next save updates it.
            IfUpdate = true;

        }
      
        private void tsmDel_Click(object sender, EventArgs e)
        {
            // Same guard as Edit: an empty grid has no current row to delete.
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }

            // The confirmation shows the code from column 0, the same value the DELETE matches on.
            if (System.Windows.Forms.MessageBox.Show("您确认要删除选中行的“管理程序出入库类型：" + dataGridView1.CurrentRow.Cells[0].Value.ToString() + "信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // Deletion is keyed on FCODE alone, so every row with that code is removed, and
            // IfUpdate is left as it was.
            dbo.ExceSQL("delete from T_ITEMTASKTYPE  where FCODE ='" + SqlText(Convert.ToString(dataGridView1.CurrentRow.Cells[0].Value)) + "'");//规则表中删除该记录
            // Reuses the show-all handler, so after a delete the grid lists every row whatever
            // filter was active.
            this.button2_Click(sender, e);//刷新数据表
        }


        //返回刷新数据表
     
        private void button2_Click(object sender, EventArgs e)
        {
            string sql;
            DataSet dsall;
            // Uses the same column order and aliases as the other queries, so Edit's cell indexes
            // 0 to 3 still line up after Show All.
            sql = "SELECT FCODE AS 管理程序的出入库类型的编码,FINTERCODE AS 搬运路径类型,FNAME AS  出入库类型名称,FSOFTCONFIRM AS 需要软确认 FROM T_ITEMTASKTYPE";
            dsall = dbo.ExceSQL(sql);
            dataGridView1.DataSource = dsall.Tables[0].DefaultView;

        }

        protected override void Dispose(bool disposing)
        {
            // The static instance is cleared only on this path; the constructor always runs
            // InitializeComponent, which creates components, so a normal Dispose reaches it.
            if (disposing && (components != null))
            {
                this.components.Dispose();
                _formInstance = null; // 将窗体的实例置空
            }
            base.Dispose(disposing);
        }

        #region  Windows 窗体设计器生成的代码
        /// <summary>
        /// Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            label4 = new System.Windows.Forms.Label();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            checkBox1 = new System.Windows.Forms.CheckBox();
            comboBox1 = new System.Windows.Forms.ComboBox();
            textBox4 = new System.Windows.Forms.TextBox();
            textBox1 = new System.Windows.Forms.TextBox();
            button1 = new System.Windows.Forms.Button();
            btSave = new System.Windows.Forms.Button();
            btNull = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            button2 = new System.Windows.Forms.Button();
            tbContent = new System.Windows.Forms.TextBox();
            btNullQuery = new System.Windows.Forms.Button();
            btQuery = new System.Windows.Forms.Button();
            label10 = new System.Windows.Forms.Label();
            cbField = new System.Windows.Forms.ComboBox();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            tsmDel = new System.Windows.Forms.ToolStripMenuItem();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(286, 15);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(77, 12);
            label4.TabIndex = 44;
            label4.Text = "搬运路径类型";
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Location = new System.Drawing.Point(12, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(515, 164);
            tabControl1.TabIndex = 23;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(checkBox1);
            tabPage1.Controls.Add(comboBox1);
            tabPage1.Controls.Add(textBox4);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(textBox1);
            tabPage1.Controls.Add(button1);
            tabPage1.Controls.Add(btSave);
            tabPage1.Controls.Add(btNull);
            tabPage1.Controls.Add(label3);
            tabPage1.Controls.Add(label2);
            tabPage1.Location = new System.Drawing.Point(4, 21);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(507, 139);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "维护出入库类型信息";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new System.Drawing.Point(207, 50);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size(120, 16);
            checkBox1.TabIndex = 48;
            checkBox1.Text = "此类型需要软确认";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "1:入库", "2:出库", "3:倒库", "9:搬运货物",
                        "91:码盘入库", "92:码盘出库"});
            comboBox1.Location = new System.Drawing.Point(369, 12);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(121, 20);
            comboBox1.TabIndex = 47;
            // 
            // textBox4
            // 
            textBox4.Location = new System.Drawing.Point(178, 12);
            textBox4.Name = "textBox4";
            textBox4.Size = new System.Drawing.Size(82, 21);
            textBox4.TabIndex = 46;
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(106, 45);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(82, 21);
            textBox1.TabIndex = 41;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(106, 89);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(64, 21);
            button1.TabIndex = 36;
            button1.Text = "撤销修改";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // btSave
            // 
            btSave.Location = new System.Drawing.Point(240, 90);
            btSave.Name = "btSave";
            btSave.Size = new System.Drawing.Size(54, 21);
            btSave.TabIndex = 35;
            btSave.Text = "保存";
            btSave.UseVisualStyleBackColor = true;
            btSave.Click += new System.EventHandler(btSave_Click);
            // 
            // btNull
            // 
            btNull.Location = new System.Drawing.Point(25, 89);
            btNull.Name = "btNull";
            btNull.Size = new System.Drawing.Size(54, 21);
            btNull.TabIndex = 34;
            btNull.Text = "清空";
            btNull.UseVisualStyleBackColor = true;
            btNull.Click += new System.EventHandler(btNull_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(11, 48);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(89, 12);
            label3.TabIndex = 30;
            label3.Text = "出入库类型名称";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(161, 12);
            label2.TabIndex = 27;
            label2.Text = "管理程序的出入库类型的编码";
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(button2);
            tabPage2.Controls.Add(tbContent);
            tabPage2.Controls.Add(btNullQuery);
            tabPage2.Controls.Add(btQuery);
            tabPage2.Controls.Add(label10);
            tabPage2.Controls.Add(cbField);
            tabPage2.Location = new System.Drawing.Point(4, 21);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(507, 139);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "查询出入库类型信息";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(323, 57);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(74, 21);
            button2.TabIndex = 40;
            button2.Text = "显示全部";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // tbContent
            // 
            tbContent.Location = new System.Drawing.Point(211, 21);
            tbContent.Name = "tbContent";
            tbContent.Size = new System.Drawing.Size(87, 21);
            tbContent.TabIndex = 39;
            // 
            // btNullQuery
            // 
            btNullQuery.Location = new System.Drawing.Point(127, 57);
            btNullQuery.Name = "btNullQuery";
            btNullQuery.Size = new System.Drawing.Size(54, 21);
            btNullQuery.TabIndex = 38;
            btNullQuery.Text = "清空";
            btNullQuery.UseVisualStyleBackColor = true;
            btNullQuery.Click += new System.EventHandler(btNullQuery_Click);
            // 
            // btQuery
            // 
            btQuery.Location = new System.Drawing.Point(224, 57);
            btQuery.Name = "btQuery";
            btQuery.Size = new System.Drawing.Size(74, 21);
            btQuery.TabIndex = 36;
            btQuery.Text = "开始查询";
            btQuery.UseVisualStyleBackColor = true;
            btQuery.Click += new System.EventHandler(btQuery_Click);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(6, 24);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(77, 12);
            label10.TabIndex = 35;
            label10.Text = "选择查询方法";
            // 
            // cbField
            // 
            cbField.FormattingEnabled = true;
            cbField.Items.AddRange(new object[] { "管理程序的出入库类型的编码", "搬运路径类型" });
            cbField.Location = new System.Drawing.Point(89, 21);
            cbField.Name = "cbField";
            cbField.Size = new System.Drawing.Size(116, 20);
            cbField.TabIndex = 34;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToOrderColumns = true;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.ContextMenuStrip = contextMenuStrip1;
            dataGridView1.Location = new System.Drawing.Point(12, 182);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowTemplate.Height = 23;
            dataGridView1.Size = new System.Drawing.Size(515, 223);
            dataGridView1.TabIndex = 24;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsmEdit, toolStripSeparator1, tsmDel });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(95, 54);
            // 
            // tsmEdit
            // 
            tsmEdit.Name = "tsmEdit";
            tsmEdit.Size = new System.Drawing.Size(94, 22);
            tsmEdit.Text = "修改";
            tsmEdit.Click += new System.EventHandler(tsmEdit_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(91, 6);
            // 
            // tsmDel
            // 
            tsmDel.Name = "tsmDel";
            tsmDel.Size = new System.Drawing.Size(94, 22);
            tsmDel.Text = "删除";
            tsmDel.Click += new System.EventHandler(tsmDel_Click);
            // 
            // FrmItemTaskTypeEdit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(578, 421);
            Controls.Add(tabControl1);
            Controls.Add(dataGridView1);
            Name = "FrmItemTaskTypeEdit";
            Text = "出入库类型维护";
            Load += new System.EventHandler(FrmItemTaskTypeEdit_Load);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Created in InitializeComponent; the context menu is added to it, so disposing it also
        /// disposes the menu.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btSave;
        private System.Windows.Forms.Button btNull;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox tbContent;
        private System.Windows.Forms.Button btNullQuery;
        private System.Windows.Forms.Button btQuery;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmDel;
        private System.Windows.Forms.Button button2;

    }
}
