/*
 * Maintains the T_Base_Device_Kind table. The query tab searches or lists rows into dataGridView1,
 * and the maintenance tab saves an index, a name and a goods move kind index. FormInstance hands
 * out one shared form, and Dispose clears it again. The grid's context menu copies the current row
 * into the edit fields and sets IfUpdate, which turns the next save into an update instead of an
 * insert. When IsSelected is set before loading, a confirm button passes the chosen index back to
 * FrmDeviceEdit's kind text box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace SystemConfig
{
    /// <summary>
    /// 设备类型信息维护界面
    /// </summary>
    public class FrmDeviceKindEdit : Form
    {
        #region  窗体实例属性，用于实现窗体全局共享实例
        /// <summary>
        /// Created on the first FormInstance read; Dispose nulls it, so a later read builds a fresh
        /// form instead of returning a disposed one.
        /// </summary>
        private static FrmDeviceKindEdit _formInstance;//声明当前窗体类型的实例
        /// <summary>
        /// 获取或设置窗体实例的属性
        /// </summary>
        public static FrmDeviceKindEdit FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmDeviceKindEdit();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
        #endregion

        /// <summary>
        /// Must be set before the form loads, because the Load handler reads it only once to show
        /// or hide btSelectOK.
        /// </summary>
        private bool _isSelected = false;             //是否被设备信息维护界面调用(选择设备类型)
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        private DBFactory.DBOperator dbo = CStaticClass.dbo;
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmDeviceKindEdit()
        {
            InitializeComponent();
        }

        //查询
        private void btQuery_Click(object sender, EventArgs e)
        {
            // Empty search text returns at once, and the grid keeps whatever it showed before.
            if (tbContent.Text.Trim() == "")
            {
                return;
            }
            string where;
            object value;
            // Any other cbField text, including an empty one, searches by index. For example, a
            // blank field with text "3" queries F_DeviceKindIndex = 3, while "abc" shows the
            // integer warning.
            if (cbField.Text == "设备类型名称")
            {
                where = "F_DeviceKindName = @value";
                value = tbContent.Text;
            }
            else
            {
                where = "F_DeviceKindIndex = @value";
                int index;
                if (!int.TryParse(tbContent.Text, out index))
                {
                    MessageBox.Show("查询内容只能是整数！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tbContent.Focus();
                    return;
                }
                value = index;
            }
            // The where fragment is one of two fixed strings; the user's text reaches the SQL only
            // through the @value parameter.
            string sql = "SELECT F_DeviceKindIndex AS 设备类型索引,F_DeviceKindName AS 设备类型名称,F_GoodsMoveKindIndex AS 货物移动类型索引 FROM T_Base_Device_Kind where " + where;
            DataSet dsQuery = dbo.Query(sql, dbo.GetParameter("@value", value));
            dataGridView1.DataSource = dsQuery.Tables[0].DefaultView;
        }

        //查询重置
        private void btNullQuery_Click(object sender, EventArgs e)
        {
            cbField.Text = "";
            tbContent.Text = "";
        }

        //就地修改或新增设备类型
        private void btSave_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要保存设备类型信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // Both index fields are checked with the Visual Basic IsNumeric before Convert.ToInt32
            // below turns them into ints.
            if (!Microsoft.VisualBasic.Information.IsNumeric(textBox4.Text))
            {
                MessageBox.Show("设备类型索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (!Microsoft.VisualBasic.Information.IsNumeric(comboBox1.Text))
            {
                MessageBox.Show("货物移动类型索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (textBox1.Text.Trim().Length == 0)
            {
                MessageBox.Show("设备类型名称不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            int kindIndex = Convert.ToInt32(textBox4.Text);
            int goodsMoveKind = Convert.ToInt32(comboBox1.Text);
            string sql;
            // The save path depends on this existence check together with IfUpdate. If the index
            // exists and IfUpdate is set, the row is updated. If the index is absent, a new row is
            // inserted even after a menu edit. For example, editing row 3 and changing the index
            // to an absent 7 inserts row 7 and leaves row 3 in place.
            bool exists = dbo.Exists("SELECT count(*) FROM T_Base_Device_Kind WHERE F_DeviceKindIndex = @kind", dbo.GetParameter("@kind", kindIndex));
            if (!exists)
            {
                IfUpdate = false;
            }
            if (IfUpdate)
            {
                sql = "update T_Base_Device_Kind set F_DeviceKindName=@name,F_GoodsMoveKindIndex=@goodsmove where F_DeviceKindIndex=@kind";
                dbo.ExecuteSql(sql, dbo.GetParameter("@name", textBox1.Text), dbo.GetParameter("@goodsmove", goodsMoveKind), dbo.GetParameter("@kind", kindIndex));
                MessageBox.Show("设备类型信息修改成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Clearing the flag makes the next save an insert again unless the edit menu is
                // used once more.
                IfUpdate = false;
            }
            else
            {
                // On the insert path an existing index is refused, so one index is never stored
                // twice through this form.
                if (exists)
                {
                    MessageBox.Show("设备类型索引不允许输入重复的值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                sql = "INSERT INTO T_Base_Device_Kind (F_DeviceKindIndex,F_DeviceKindName,F_GoodsMoveKindIndex) VALUES (@kind,@name,@goodsmove)";
                dbo.ExecuteSql(sql, dbo.GetParameter("@kind", kindIndex), dbo.GetParameter("@name", textBox1.Text), dbo.GetParameter("@goodsmove", goodsMoveKind));
                MessageBox.Show("设备类型信息录入成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            //再次查询新添加的记录
            sql = "SELECT F_DeviceKindIndex AS 设备类型索引,F_DeviceKindName AS 设备类型名称,F_GoodsMoveKindIndex AS 货物移动类型索引 FROM T_Base_Device_Kind where F_DeviceKindIndex=@kind";
            // The grid is reloaded with only the saved row, which shows the stored values after an
            // update or insert.
            dataGridView1.DataSource = dbo.Query(sql, dbo.GetParameter("@kind", kindIndex)).Tables[0].DefaultView;
        }

        //设备类型信息重置
        private void btNull_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
            textBox4.Text = "";
            comboBox1.Text = "";
        }

        //就地修改标志
        bool IfUpdate = false;

        private void button1_Click(object sender, EventArgs e)
        {//撤销修改
            // Only the flag is cleared and the fields keep their text, so saving now takes the
            // insert path, which refuses an index that exists.
            IfUpdate = false;
        }

        /// <summary>
        /// 窗体加载：被设备信息维护界面调用时才显示“确认选择”
        /// </summary>
        private void FrmDeviceKindEdit_Load(object sender, EventArgs e)
        {
            btSelectOK.Visible = _isSelected;
        }

        //修改
        private void tsmEdit_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }
            tabControl1.SelectTab("tabPage1");
            // Cells 0, 1 and 2 follow the SELECT column order: index, name and goods move kind.
            textBox4.Text = dataGridView1.CurrentRow.Cells[0].Value.ToString() + "";
            textBox1.Text = dataGridView1.CurrentRow.Cells[1].Value.ToString() + "";
            comboBox1.Text = dataGridView1.CurrentRow.Cells[2].Value.ToString() + "";
            // The next save updates the row whose index is then in textBox4, which need not be the
            // row copied here.
            IfUpdate = true;
        }

        private void tsmDel_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount <= 0)
            {
                return;
            }
            if (MessageBox.Show("您确认要删除选中行的“设备类型索引：" + dataGridView1.CurrentRow.Cells[0].Value.ToString() + "”信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // Deletes by the index in the current row, then reloads every row so the grid no
            // longer shows the deleted one.
            dbo.ExecuteSql("delete from T_Base_Device_Kind where F_DeviceKindIndex =@kind", dbo.GetParameter("@kind", Convert.ToInt32(dataGridView1.CurrentRow.Cells[0].Value)));
            this.button2_Click(sender, e);//刷新数据表
        }

        //显示全部
        private void button2_Click(object sender, EventArgs e)
        {
            string sql = "SELECT F_DeviceKindIndex AS 设备类型索引,F_DeviceKindName AS 设备类型名称,F_GoodsMoveKindIndex AS 货物移动类型索引 FROM T_Base_Device_Kind order by F_DeviceKindIndex";
            // Runs without parameters and orders the rows by index.
            dataGridView1.DataSource = dbo.ExceSQL(sql).Tables[0].DefaultView;
        }

        /// <summary>
        /// 把选中的设备类型索引赋给设备信息维护界面的文本框
        /// </summary>
        private void btSelectOK_Click(object sender, EventArgs e)
        {
            // Writes into the shared FrmDeviceEdit instance, so that form's text box changes
            // whether or not it is shown.
            FrmDeviceEdit.FormInstance.tbDeviceKindIndex.Text = dataGridView1.CurrentRow.Cells[0].Value.ToString();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
                // Reached only when components is non-null; InitializeComponent always creates it,
                // so the static instance is cleared on every disposing call.
                _formInstance = null; // 将窗体的实例置空
            }
            base.Dispose(disposing);
        }

        #region  Windows 窗体设计器生成的代码
        /// <summary>
        /// comboBox1 offers "1" and "2" but keeps the default drop-down style, so any typed text
        /// can reach btSave_Click, which checks it with IsNumeric.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            label4 = new System.Windows.Forms.Label();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            comboBox1 = new System.Windows.Forms.ComboBox();
            textBox4 = new System.Windows.Forms.TextBox();
            textBox1 = new System.Windows.Forms.TextBox();
            button1 = new System.Windows.Forms.Button();
            btSave = new System.Windows.Forms.Button();
            btNull = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            btSelectOK = new System.Windows.Forms.Button();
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
            label4.Location = new System.Drawing.Point(210, 15);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(101, 12);
            label4.TabIndex = 44;
            label4.Text = "货物移动类型索引";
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
            tabPage1.Text = "维护设备类型信息";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "1", "2" });
            comboBox1.Location = new System.Drawing.Point(317, 12);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(121, 20);
            comboBox1.TabIndex = 47;
            // 
            // textBox4
            // 
            textBox4.Location = new System.Drawing.Point(106, 12);
            textBox4.Name = "textBox4";
            textBox4.Size = new System.Drawing.Size(82, 21);
            textBox4.TabIndex = 46;
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(106, 45);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(154, 21);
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
            label3.Size = new System.Drawing.Size(77, 12);
            label3.TabIndex = 30;
            label3.Text = "设备类型名称";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(77, 12);
            label2.TabIndex = 27;
            label2.Text = "设备类型索引";
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(btSelectOK);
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
            tabPage2.Text = "查询设备类型信息";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // btSelectOK
            // 
            btSelectOK.Location = new System.Drawing.Point(417, 57);
            btSelectOK.Name = "btSelectOK";
            btSelectOK.Size = new System.Drawing.Size(74, 21);
            btSelectOK.TabIndex = 41;
            btSelectOK.Text = "确认选择";
            btSelectOK.UseVisualStyleBackColor = true;
            btSelectOK.Click += new System.EventHandler(btSelectOK_Click);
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
            cbField.Items.AddRange(new object[] { "设备类型索引", "设备类型名称" });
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
            // FrmDeviceKindEdit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(578, 421);
            Controls.Add(tabControl1);
            Controls.Add(dataGridView1);
            Name = "FrmDeviceKindEdit";
            Text = "设备类型维护";
            Load += new System.EventHandler(FrmDeviceKindEdit_Load);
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
        /// Owns the context menu built in InitializeComponent; Dispose checks it before releasing
        /// its components and clearing the shared instance.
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
        private System.Windows.Forms.Button btSelectOK;
        private System.Windows.Forms.TextBox tbContent;
        private System.Windows.Forms.Button btNullQuery;
        private System.Windows.Forms.Button btQuery;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmDel;
        private System.Windows.Forms.Button button2;
    }
}
