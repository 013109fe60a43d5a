/*
 * Shows two read-only grids, one bound to V_Manage_Task and one to V_Monitor_Task, each filtered
 * by a WHERE fragment held in CStaticClass (Manstatus and Monstatus). The radio buttons rewrite
 * Manstatus, and the search and show-all buttons rewrite Monstatus; then ManageTaskFilte or
 * MonitorTaskFilte sets CStaticClass.RealRefresh, re-queries, and passes the new DataView to
 * ManagerRefresh or MonitorRefresh. Those refresh methods move to the UI thread, compare the new
 * table with the bound one through CompareDataTable, and rebind only when they differ. The keyword
 * box's list is filled from the distinct values of the column picked in the kind box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DBFactory;

namespace ControlSystem
{
    public partial class FrmTaskList : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Every query in this form goes through this shared DBOperator taken from CStaticClass.
        /// </summary>
        private DBOperator dbo = CStaticClass.dbo;
        public FrmTaskList()
        {
            InitializeComponent();
            // Recording the instance here lets FormInstance return this form rather than build a
            // second one.
            _formInstance = this;

            // Both grids must start bound to a DataView, because the refresh methods cast the
            // current DataSource to DataView before comparing.
            this.dgvManager.DataSource = dbo.ExceSQL("select * from V_Manage_Task where " + CStaticClass.Manstatus).Tables[0].DefaultView;
            this.dgvMonitor.DataSource = dbo.ExceSQL("select * from V_Monitor_Task where " + CStaticClass.Monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView;
        }

        public void ManagerRefresh(Object dataSource)
        {
            // CObtainTask calls this from its own thread: the grid is rebound on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Object>(ManagerRefresh), dataSource);
                return;
            }
            // When both tables hold the same values, the old view stays bound and the grid is not
            // rebound.
            if (CompareDataTable(((DataView)dataSource).Table, ((DataView)this.dgvManager.DataSource).Table))
            {
                //此处是数据无改变
            }
            else
            {
                this.dgvManager.DataSource = dataSource;
            }
            dataSource = null;
        }

        public void MonitorRefresh(Object dataSource)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Object>(MonitorRefresh), dataSource);
                return;
            }
            if (CompareDataTable(((DataView)dataSource).Table, ((DataView)this.dgvMonitor.DataSource).Table))
            {
                //此处是数据无改变
            }
            else
            {
                this.dgvMonitor.DataSource = dataSource;
            }
            dataSource = null;
        }

        private void rbmanAll_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbTool = sender as RadioButton;
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked; only the checked one writes Manstatus, but ManageTaskFilte runs for both
            // events.
            if (rbTool != null && rbTool.Checked == true)
            {
                CStaticClass.Manstatus = " F_Status<>-1 ";
            }
            ManageTaskFilte();
        }

        private void rbmanRun_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbTool = sender as RadioButton;
            if (rbTool != null && rbTool.Checked == true)
            {
                CStaticClass.Manstatus = " (F_Status>=1) ";
            }
            ManageTaskFilte();
        }

        private void rbmanWait_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbTool = sender as RadioButton;
            if (rbTool != null && rbTool.Checked == true)
            {
                CStaticClass.Manstatus = " F_Status=0 ";
            }
            ManageTaskFilte();
        }

        /// <summary>
        /// Returns true only when both tables are non-null, have the same row and column counts,
        /// and every cell matches at the same position; the same rows in a different order count as
        /// a change, and column names are not compared.
        /// </summary>
        private bool CompareDataTable(DataTable newTable,DataTable oldTable)
        {
            if (newTable == null || oldTable == null)
            {
                return false;
            }
            if (newTable.Rows.Count != oldTable.Rows.Count)
            {
                return false;
            }
            if (newTable.Columns.Count != oldTable.Columns.Count)
            {
                return false;
            }
            for (int i = 0; i < newTable.Rows.Count; i++)
            {
                for (int j = 0; j < newTable.Columns.Count; j++)
                {
                    // Cells are compared by their string form, so DBNull (which prints as an empty
                    // string) equals an empty string.
                    if (!newTable.Rows[i][j].ToString().Equals(oldTable.Rows[i][j].ToString()))
                        return false;
                }
            }
            return true;


        }

        private void comboBox_Kind_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string str_condition = "";
                // Maps the chosen kind to a view column, for example 托盘条码 to 附加信息; any other text
                // returns and leaves the keyword list as it is.
                switch (comboBox_Kind.Text)
                {
                    case "托盘条码":
                        str_condition = "附加信息";
                        break;
                    case "调度任务索引":
                        str_condition = "调度任务索引";
                        break;
                    case "设备指令索引":
                        str_condition = "设备指令索引";
                        break;
                    default:
                        return;
                }
                string str_sql = "select distinct " + str_condition + " from V_Monitor_Task ";
                DataView dataView = this.dbo.ExceSQL(str_sql).Tables[0].DefaultView;
                // An empty result leaves the previous keyword list in place.
                if (dataView.Count > 0)
                {
                    // The binding is cleared first, so the display and value members change while
                    // nothing is bound, and only then is the view that has that column bound.
                    this.textBox_KeyWord.DataSource = null;
                    this.textBox_KeyWord.DisplayMember = str_condition;
                    this.textBox_KeyWord.ValueMember = str_condition;
                    this.textBox_KeyWord.DataSource = dataView;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void button_StartSearch_Click(object sender, EventArgs e)
        { 
            // A blank keyword leaves Monstatus and the grid unchanged.
            if (this.textBox_KeyWord.Text.Trim().Length == 0)
            {
                return;
            }
            // Single quotes are doubled so that the keyword stays inside the quoted literal, for
            // example A'1 becomes A''1.
            string keyWord = this.textBox_KeyWord.Text.Trim().Replace("'", "''");
            // If the kind text matches none of the three cases, Monstatus keeps its last value and
            // the old filter is queried again.
            if (this.comboBox_Kind.Text == "托盘条码")
            {
                CStaticClass.Monstatus = " 附加信息='" + keyWord + "' ";
            }
            if (this.comboBox_Kind.Text == "调度任务索引")
            {
                CStaticClass.Monstatus = " 调度任务索引='" + keyWord + "' ";
            }
            if (this.comboBox_Kind.Text == "设备指令索引")
            {
                CStaticClass.Monstatus = " 设备指令索引='" + keyWord + "' ";
            }
            MonitorTaskFilte();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // 显示全部: drops the search condition.
            CStaticClass.Monstatus = " F_Status<>-1 ";
            MonitorTaskFilte();
        }

        private void textBox_KeyWord_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void MonitorTaskFilte()
        {
            CStaticClass.RealRefresh = true;
            // The ordering by 设备指令索引 matches the constructor's query, so rows line up position by
            // position in CompareDataTable.
            MonitorRefresh(dbo.ExceSQL("select * from V_Monitor_Task where " + CStaticClass.Monstatus + " order by 设备指令索引 asc ").Tables[0].DefaultView);
        }

        private void ManageTaskFilte()
        {
            CStaticClass.RealRefresh = true;
            ManagerRefresh(dbo.ExceSQL("select * from V_Manage_Task where " + CStaticClass.Manstatus).Tables[0].DefaultView);
        }

        private static FrmTaskList _formInstance;//窗体的一个实例
        /// <summary>
        /// The first read with no instance creates a new form, and that form's constructor stores
        /// itself as the instance.
        /// </summary>
        public static FrmTaskList FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmTaskList();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }
    }
}
