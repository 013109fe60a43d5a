/*
 * Lets the user browse and clear the stored device error log through the shared DBOperator.
 * Picking a column in cbField fills tbContent with that column's distinct values from
 * V_Device_Error_log. The query button then runs a LIKE search on the same column and binds the
 * rows to the grid. A single static instance is kept: the constructor sets it and Dispose clears
 * it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DBFactory;
using WeifenLuo.WinFormsUI.Docking;

namespace ControlSystem
{
    public partial class FrmDeviceErrorLog : Form
    {
        private static FrmDeviceErrorLog _formInstance;
        /// <summary>
        /// Creates the form lazily on first read. Disposal resets the field to null, so a later
        /// read builds a fresh form.
        /// </summary>
        public static FrmDeviceErrorLog FormInstance
        {
            get
            {
                if (_formInstance == null) { _formInstance = new FrmDeviceErrorLog(); };
                return _formInstance;
            }
            set { _formInstance = value; }
        }
        /// <summary>
        /// Taken from CStaticClass.dbo when the form is constructed.
        /// </summary>
        DBOperator dbo = CStaticClass.dbo;
        public FrmDeviceErrorLog()
        {
            InitializeComponent();
            _formInstance = this;
        }
        private void btQuery_Click(object sender, EventArgs e)
        {
            string DeviceErrorField;
            // Any text outside the five listed items, including empty text, falls back to the
            // first column, so only these names reach the SQL.
            switch (cbField.Text)
            {
                case "设备索引":
                    DeviceErrorField = "设备索引";
                    break;
                case "设备名称":
                    DeviceErrorField = "设备名称";
                    break;
                case "设备故障编号":
                    DeviceErrorField = "设备故障编号";
                    break;
                case "设备种类索引":
                    DeviceErrorField = "设备种类索引";
                    break;
                case "发生时间":
                    DeviceErrorField = "发生时间";
                    break;
                default:
                    DeviceErrorField = "设备索引";
                    break;
            }
            // Single quotes are doubled, so typing a'b gives like '%a''b%'. Empty content matches
            // every row whose column is not null.
            string strSql = "select * from V_Device_Error_log where " + DeviceErrorField + " like '%" + tbContent.Text.Replace("'", "''") + "%'";
            DataSet ds = dbo.ExceSQL(strSql);
            // Only the first returned table is shown.
            dataGridView1.DataSource = ds.Tables[0].DefaultView;
        }

        private void btNullQuery_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要清空数据库内记录的所有历史报警吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Deletes from the base table rather than the view, and only after OK is chosen.
                dbo.ExceSQL("delete from T_Base_Device_Error_Log");
            }
        }

        private void cbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            string DeviceErrorField;
            switch (cbField.Text)
            {
                case "设备索引":
                    DeviceErrorField = "设备索引";
                    break;
                case "设备名称":
                    DeviceErrorField = "设备名称";
                    break;
                case "设备故障编号":
                    DeviceErrorField = "设备故障编号";
                    break;
                case "设备种类索引":
                    DeviceErrorField = "设备种类索引";
                    break;
                case "发生时间":
                    DeviceErrorField = "发生时间";
                    break;
                default:
                    DeviceErrorField = "设备索引";
                    break;
            }
            // Uses the same mapping as the query, so the dropdown offers values of the column that
            // will be searched.
            string strSql = "select distinct "+DeviceErrorField+" from V_Device_Error_log ";
            DataView dv = dbo.ExceSQL(strSql).Tables[0].DefaultView;
            tbContent.DisplayMember = DeviceErrorField;
            tbContent.ValueMember = DeviceErrorField;
            tbContent.DataSource = dv;
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Without this reset, FormInstance would keep returning the disposed form.
            _formInstance = null;
        }
    }
}
