/*
 * Shows the storage cells of one laneway from ST_CELL as a grid and copies the clicked cell's code
 * into a ComboBox. The constructor builds only an empty DataGridView. Setting Laneway runs the
 * query and rebuilds the grid. Each grid row holds one F_Z/F_Y pair and each column one F_X, with
 * the back color taken from the run and cell status columns. A click on a filled cell writes its
 * FCELLCODE text into ControlCellCode, which can be replaced after construction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DBFactory;

namespace ControlSystem
{
    /// <summary>
    /// 货位选择：显示一个巷道的货位(ST_CELL)，选中的货位编码"z-x-y"写入指定的ComboBox
    /// </summary>
    public class UCellPanel : UserControl
    {
        private DBOperator dbo = CStaticClass.dbo;
        private DataGridView dgvCell;
        private Control _controlWareHouse;
        private string _wareHouse;
        /// <summary>
        /// ShowCells is called only from the Laneway setter, so the grid stays empty until a
        /// laneway is assigned.
        /// </summary>
        private string _laneway = "";

        /// <param name="owner">所在窗体</param>
        /// <param name="controlCellCode">接收货位编码的ComboBox</param>
        /// <param name="controlWareHouse">库房选择控件，可为null</param>
        /// <param name="wareHouse">库房，空值为所有库房</param>
        public UCellPanel(Form owner, ComboBox controlCellCode, Control controlWareHouse, string wareHouse)
        {
            _controlCellCode = controlCellCode;
            _controlWareHouse = controlWareHouse;
            _wareHouse = wareHouse;

            this.dgvCell = new DataGridView();
            this.dgvCell.Dock = DockStyle.Fill;
            this.dgvCell.AllowUserToAddRows = false;
            this.dgvCell.AllowUserToDeleteRows = false;
            this.dgvCell.AllowUserToResizeRows = false;
            this.dgvCell.ReadOnly = true;
            this.dgvCell.RowHeadersWidth = 110;
            this.dgvCell.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvCell.MultiSelect = false;
            this.dgvCell.CellClick += new DataGridViewCellEventHandler(this.dgvCell_CellClick);
            this.Controls.Add(this.dgvCell);
        }

        private string _taskType = "";
        /// <summary>
        /// 任务类型 (callers pass "100"; ST_CELL has no column it could select by)
        /// </summary>
        public string TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        private string _goodsName = "";
        /// <summary>
        /// 物料名称 (ST_CELL has no goods column)
        /// </summary>
        public string GoodsName
        {
            get { return _goodsName; }
            set { _goodsName = value; }
        }

        private bool _allowWareHouseChanged = true;
        /// <summary>
        /// 是否允许改变库房
        /// </summary>
        public bool AllowWareHouseChanged
        {
            get { return _allowWareHouseChanged; }
            set
            {
                _allowWareHouseChanged = value;
                // The warehouse control is optional; when it is null, only the flag is stored.
                if (_controlWareHouse != null)
                {
                    _controlWareHouse.Enabled = value;
                }
            }
        }

        private ComboBox _controlCellCode;
        /// <summary>
        /// 接收选中货位编码的ComboBox
        /// </summary>
        public ComboBox ControlCellCode
        {
            get { return _controlCellCode; }
            set { _controlCellCode = value; }
        }

        /// <summary>
        /// 巷道设备索引：设置后显示该巷道的货位
        /// </summary>
        public string Laneway
        {
            get { return _laneway; }
            set
            {
                // The value must be an integer string, because ShowCells converts it with
                // Convert.ToInt32; every assignment, even of the same value, clears and reloads
                // the grid.
                _laneway = value;
                ShowCells();
            }
        }

        /// <summary>
        /// 一行为一排(F_Z)的一层(F_Y)，上层在上；一列为一列(F_X)。空：白色，有货：蓝色，作业中：黄色
        /// </summary>
        private void ShowCells()
        {
            dgvCell.Rows.Clear();
            dgvCell.Columns.Clear();
            string sql = "SELECT FCELLCODE,F_Z,F_X,F_Y,FCELLSTATUS,FRUNSTATUS FROM ST_CELL WHERE FLaneWay=@laneway";
            if (_wareHouse != null && _wareHouse != "")
            {
                sql += " and FWAREHOUSE=@warehouse";
            }
            // The @warehouse parameter is passed every time, but the SQL names it only when a
            // warehouse was given. Sorting by F_Z, then F_Y descending, then F_X keeps each row's
            // cells together and puts higher levels first, which the row loop below needs.
            DataView dv = dbo.Query(sql + " order by F_Z asc,F_Y desc,F_X asc", dbo.GetParameter("@laneway", Convert.ToInt32(_laneway)), dbo.GetParameter("@warehouse", _wareHouse)).Tables[0].DefaultView;
            // The column count is the largest F_X; with no cells it stays 0, so no columns or rows
            // are made.
            int maxX = 0;
            for (int i = 0; i < dv.Count; i++)
            {
                maxX = Math.Max(maxX, Convert.ToInt32(dv[i]["F_X"]));
            }
            for (int x = 1; x <= maxX; x++)
            {
                dgvCell.Columns.Add("x" + x, "第" + x + "列");
                dgvCell.Columns[x - 1].Width = 64;
                dgvCell.Columns[x - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            string rowKey = "";
            DataGridViewRow row = null;
            for (int i = 0; i < dv.Count; i++)
            {
                int x = Convert.ToInt32(dv[i]["F_X"]);
                // Example: cells with F_Z=1, F_Y=3 and then F_Z=1, F_Y=2 give rows 第1排3层 and
                // 第1排2层; because of the sort, a key change always starts a new row.
                string key = dv[i]["F_Z"] + "排" + dv[i]["F_Y"] + "层";
                if (key != rowKey)
                {
                    row = dgvCell.Rows[dgvCell.Rows.Add()];
                    row.HeaderCell.Value = "第" + key;
                    rowKey = key;
                }
                // F_X=1 fills the first column; positions with no ST_CELL entry keep a null value
                // and the default color.
                DataGridViewCell cell = row.Cells[x - 1];
                cell.Value = dv[i]["FCELLCODE"].ToString();
                // Run status wins: a non-null FRUNSTATUS other than "0" shows yellow even when
                // FCELLSTATUS is "1"; a null FRUNSTATUS falls through to the cell status check.
                if (dv[i]["FRUNSTATUS"] != DBNull.Value && dv[i]["FRUNSTATUS"].ToString() != "0")
                {
                    cell.Style.BackColor = Color.Yellow;
                }
                else if (dv[i]["FCELLSTATUS"].ToString() == "1")
                {
                    cell.Style.BackColor = Color.LightSkyBlue;
                }
                else
                {
                    cell.Style.BackColor = Color.White;
                }
            }
        }

        private void dgvCell_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report index -1 and are ignored, as are all clicks while no target
            // ComboBox is set.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || _controlCellCode == null) return;
            object code = dgvCell.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (code != null)
            {
                _controlCellCode.Text = code.ToString();
            }
        }
    }
}
