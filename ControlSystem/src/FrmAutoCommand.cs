/*
 * A form for creating an automatic transport task, validated against the database and inserted as
 * one row of T_Manage_Task. The constructor loads the task types. Choosing a task type fills the
 * start and end device lists from T_Base_Route. Choosing a start or end device turns on its site
 * box: lane devices (kind 10) get a cell code through the shared cell panel, and AGV channel
 * devices (kind 11) get a list of gate devices. button1 checks the inputs and the route, works out
 * the fork value, and stores the new task id in AutoManageIdx, which button2 then uses as the
 * parent of an extra command row in IO_CONTROLDETAIL.
 */
using System.Windows.Forms;
using System;
using System.Data;
using DBFactory;
using CommonClassLib;
using Model;
namespace ControlSystem
{
    /// <summary>
    /// 下达自动搬运任务
    /// </summary>
    public class FrmAutoCommand : System.Windows.Forms.Form
    {
        #region 窗体控件
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox cbstartposition;
        private System.Windows.Forms.ComboBox cbendposition;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbtasktype;
        private System.Windows.Forms.ComboBox cbKind;
        private System.Windows.Forms.TextBox txtparm;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox tbFPALLETBARCODE;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel plCell;
        /// <summary>
        /// The start site box has two uses: for a lane it holds a cell code that is typed in or
        /// filled by the cell panel, and for an AGV channel it is bound to gate devices whose value
        /// is the device index.
        /// </summary>
        private System.Windows.Forms.ComboBox tbstartsite;
        private System.Windows.Forms.ComboBox tbendsite;
        private System.Windows.Forms.ComboBox cbChooseFork;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout built by the designer. Each position combo sends both SelectedIndexChanged and
        /// Click to the same handler, so clicking an entry that is already selected still reloads
        /// its site list and points the cell panel back at that side.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cbstartposition = new System.Windows.Forms.ComboBox();
            this.cbendposition = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbtasktype = new System.Windows.Forms.ComboBox();
            this.cbKind = new System.Windows.Forms.ComboBox();
            this.txtparm = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.tbFPALLETBARCODE = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.plCell = new System.Windows.Forms.Panel();
            this.tbstartsite = new System.Windows.Forms.ComboBox();
            this.tbendsite = new System.Windows.Forms.ComboBox();
            this.cbChooseFork = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "起点位置";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(864, 37);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(99, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "下达自动任务";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbstartposition
            // 
            this.cbstartposition.FormattingEnabled = true;
            this.cbstartposition.Location = new System.Drawing.Point(93, 34);
            this.cbstartposition.Name = "cbstartposition";
            this.cbstartposition.Size = new System.Drawing.Size(163, 20);
            this.cbstartposition.TabIndex = 3;
            this.cbstartposition.SelectedIndexChanged += new System.EventHandler(this.cbstartposition_SelectedIndexChanged);
            this.cbstartposition.Click += new System.EventHandler(this.cbstartposition_SelectedIndexChanged);
            // 
            // cbendposition
            // 
            this.cbendposition.FormattingEnabled = true;
            this.cbendposition.Location = new System.Drawing.Point(508, 39);
            this.cbendposition.Name = "cbendposition";
            this.cbendposition.Size = new System.Drawing.Size(160, 20);
            this.cbendposition.TabIndex = 6;
            this.cbendposition.SelectedIndexChanged += new System.EventHandler(this.cbendposition_SelectedIndexChanged);
            this.cbendposition.Click += new System.EventHandler(this.cbendposition_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(449, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "终点位置";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "搬运任务类型";
            // 
            // cbtasktype
            // 
            this.cbtasktype.FormattingEnabled = true;
            this.cbtasktype.Location = new System.Drawing.Point(93, 9);
            this.cbtasktype.Name = "cbtasktype";
            this.cbtasktype.Size = new System.Drawing.Size(323, 20);
            this.cbtasktype.TabIndex = 3;
            this.cbtasktype.SelectedIndexChanged += new System.EventHandler(this.cbtasktype_SelectedIndexChanged);
            // 
            // cbKind
            // 
            this.cbKind.FormattingEnabled = true;
            this.cbKind.Location = new System.Drawing.Point(69, 115);
            this.cbKind.Name = "cbKind";
            this.cbKind.Size = new System.Drawing.Size(204, 20);
            this.cbKind.TabIndex = 9;
            this.cbKind.Visible = false;
            // 
            // txtparm
            // 
            this.txtparm.Location = new System.Drawing.Point(279, 114);
            this.txtparm.Name = "txtparm";
            this.txtparm.Size = new System.Drawing.Size(100, 21);
            this.txtparm.TabIndex = 8;
            this.txtparm.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 118);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "特殊命令";
            this.label4.Visible = false;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(37, 141);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(99, 23);
            this.button2.TabIndex = 10;
            this.button2.Text = "追加特殊命令";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tbFPALLETBARCODE
            // 
            this.tbFPALLETBARCODE.Location = new System.Drawing.Point(508, 8);
            this.tbFPALLETBARCODE.MaxLength = 10;
            this.tbFPALLETBARCODE.Name = "tbFPALLETBARCODE";
            this.tbFPALLETBARCODE.Size = new System.Drawing.Size(321, 21);
            this.tbFPALLETBARCODE.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(449, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "托盘条码";
            // 
            // plCell
            // 
            this.plCell.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plCell.Location = new System.Drawing.Point(19, 75);
            this.plCell.Name = "plCell";
            this.plCell.Size = new System.Drawing.Size(1169, 653);
            this.plCell.TabIndex = 37;
            // 
            // tbstartsite
            // 
            this.tbstartsite.FormattingEnabled = true;
            this.tbstartsite.Location = new System.Drawing.Point(259, 34);
            this.tbstartsite.Name = "tbstartsite";
            this.tbstartsite.Size = new System.Drawing.Size(157, 20);
            this.tbstartsite.TabIndex = 3;
            // 
            // tbendsite
            // 
            this.tbendsite.FormattingEnabled = true;
            this.tbendsite.Location = new System.Drawing.Point(669, 39);
            this.tbendsite.Name = "tbendsite";
            this.tbendsite.Size = new System.Drawing.Size(160, 20);
            this.tbendsite.TabIndex = 3;
            // 
            // cbChooseFork
            // 
            this.cbChooseFork.FormattingEnabled = true;
            this.cbChooseFork.Items.AddRange(new object[] {
            "不指定",
            "近叉",
            "远叉"});
            this.cbChooseFork.Location = new System.Drawing.Point(835, 8);
            this.cbChooseFork.Name = "cbChooseFork";
            this.cbChooseFork.Size = new System.Drawing.Size(157, 20);
            this.cbChooseFork.TabIndex = 3;
            // 
            // FrmAutoCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 740);
            this.Controls.Add(this.plCell);
            this.Controls.Add(this.tbFPALLETBARCODE);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.cbKind);
            this.Controls.Add(this.txtparm);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbendposition);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbtasktype);
            this.Controls.Add(this.tbendsite);
            this.Controls.Add(this.cbChooseFork);
            this.Controls.Add(this.tbstartsite);
            this.Controls.Add(this.cbstartposition);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAutoCommand";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "自动任务";
            this.Load += new System.EventHandler(this.FrmAutoCommand_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Creates the form lazily on first read. The constructor also stores itself here, so the
        /// form built most recently is the one returned, and setting null makes the next read build
        /// a new form.
        /// </summary>
        public static FrmAutoCommand FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmAutoCommand();

                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
        #endregion

        #region Private Variable
        private static FrmAutoCommand _formInstance;
        /// <summary>
        /// Uses the shared operator from CStaticClass, so every query and insert in this form goes
        /// through the same database object.
        /// </summary>
        private DBFactory.DBOperator dbo = CStaticClass.dbo;
        private CCommonFunction ccf = new CCommonFunction();

        /// <summary>
        /// Set in button1_Click from the start device and then possibly the end device; it is only
        /// read there to work out the fork value.
        /// </summary>
        private Model.MDevice devinfo;
        //搬运任务ID
        private int AutoManageIdx;
        //缓存正在显示的货位信息
        UCellPanel cellPanel;
        #endregion

        #region 构造函数
        /// <summary>
        /// Opens the database before anything else, because binding the task type list runs
        /// queries. When T_ITEMTASKTYPE has no rows besides the '-' code, the list stays unbound
        /// and the start and end lists stay empty.
        /// </summary>
        public FrmAutoCommand()
        {
            dbo.Open();
            InitializeComponent();
            _formInstance = this;

            // 搬运任务类型
            System.Data.DataSet ds = dbo.ExceSQL("select * from T_ITEMTASKTYPE where FCODE !='-'");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                cbtasktype.ValueMember = "FCODE";
                cbtasktype.DisplayMember = "FNAME";
                // Binding a non-empty view selects its first row, which raises
                // cbtasktype_SelectedIndexChanged and fills the start and end position lists.
                cbtasktype.DataSource = ds.Tables[0].DefaultView;
            }

        }
        #endregion

        #region 下达自动任务事件
        /// <summary>
        /// Runs every check in order and returns at the first failure with a warning, so nothing is
        /// written until all checks pass. A site that is not used keeps "-", and that text is what
        /// gets stored as the start or end cell.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string sql;
            string taskType = "-";//任务类型
            string startPosition;//起始位置
            string startSite = "-";//起始子位置  此处子位置指的巷道坐标
            string endPosition;//目的位置
            string endSite = "-";//终点子位置指的巷道生产


            if (System.Windows.Forms.MessageBox.Show("您确认要增加自动任务吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // 提示设备信息
            if (this.tbFPALLETBARCODE.Text.Trim().Length < 10)
            {
                System.Windows.Forms.MessageBox.Show("托盘条码不够十位字符！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //数据校验
            if (cbtasktype.Text.Trim().Length == 0 || cbstartposition.Text.Trim().Length == 0 || cbendposition.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("搬运任务类型、起点位置、终点位置都不允许保持空值！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;

            }
            if (tbstartsite.Enabled && tbstartsite.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("起点位置是巷道，所以必须指定货架位置！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;

            }
            if (tbendsite.Enabled && tbendsite.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("终点位置是巷道，所以必须指定货架位置！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;

            }
            //新增立库特殊出库命令的校验
            if (cbKind.Text.Trim().Length > 0 && txtparm.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("特殊命令如果不是空值，必须指定特殊参数！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }



            // 起始站点编码
            startPosition = cbstartposition.SelectedValue.ToString();
            // 目的站点编码
            endPosition = cbendposition.SelectedValue.ToString();

            //任务类型
            taskType = cbtasktype.SelectedValue.ToString();
            System.Data.DataSet ds;

            int iLaneIdx = 0;//巷道索引
            int iStackIdx = 0;//列索引


            string strFormWareHouseIdx, strTargetWareHouseIdx;//起始库房和目标库房
            int iFromDeviceIdx, iTargetDeviceIdx;//起始设备和目标设备
            string strUseAwayFork;//出入库是否使用外叉。立体库才有外叉，AGV出入库要根据路线进行设置

            string startTime;//此刻的时间

            try
            {
                //计算起始虚拟位置--立库的巷道和货位;AGV的AGVGateDeviceIndex
                //起始货位
                //立库且选择了巷道站点
                if (tbstartsite.Enabled && ccf.GetDeviceKindIdx(Convert.ToInt32(startPosition)) == 10)
                {
                    startSite = tbstartsite.Text;
                    //取得巷道索引
                    iLaneIdx = Convert.ToInt32(startPosition);

                    //确认由立体库巷道标识和库位标识确认的虚拟货位是否在数据表中有记录
                    if (!dbo.Exists("SELECT FID FROM ST_CELL where FLaneWay=" + iLaneIdx + " and FCELLCODE='" + EscapeSql(startSite) + "'"))
                    {
                        System.Windows.Forms.MessageBox.Show("起始位置和起始货位编码在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }
                }
                //终点货位
                //立库且选择了巷道站点
                if (tbendsite.Enabled && ccf.GetDeviceKindIdx(Convert.ToInt32(endPosition)) == 10)
                {
                    endSite = tbendsite.Text;
                    //取得巷道索引
                    iLaneIdx = Convert.ToInt32(endPosition);

                    //确认由立体库巷道标识和库位标识确认的虚拟货位是否在数据表中有记录
                    if (!dbo.Exists("SELECT FID FROM ST_CELL where FLaneWay=" + iLaneIdx + " and FCELLCODE='" + EscapeSql(endSite) + "'"))
                    {
                        System.Windows.Forms.MessageBox.Show("终点位置和终点货位编码在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }

                }

                //AGV的节点位置
                //起始货位
                //AGV且选择了非巷道
                if (tbstartsite.Enabled && ccf.GetDeviceKindIdx(Convert.ToInt32(startPosition)) == 11)
                {
                    //起始站点AGVGateDeviceIndex指定门机设备的装卸站点
                    startSite = tbstartsite.SelectedValue.ToString();

                    //测试此时对应站点的AGVGateDeviceIndex是否符合要求
                    if (!dbo.Exists("SELECT F_AGVGateDeviceIndex FROM T_Base_AGV_Gate WHERE (F_ChannelsIndex = " + startPosition + ") AND (F_AGVGateDeviceIndex = " + startSite + ")"))
                    {
                        System.Windows.Forms.MessageBox.Show("AGV站点设备在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }

                }
                //终点货位
                //AGV且选择了非巷道
                if (tbendsite.Enabled && ccf.GetDeviceKindIdx(Convert.ToInt32(endPosition)) == 11)
                {
                    //终点站点的装卸站点
                    endSite = tbendsite.SelectedValue.ToString();

                    //测试此时对应站点的AGVGateDeviceIndex是否符合要求
                    if (!dbo.Exists("SELECT F_AGVGateDeviceIndex FROM T_Base_AGV_Gate WHERE (F_ChannelsIndex = " + endPosition + ") AND (F_AGVGateDeviceIndex = " + endSite + ")"))
                    {
                        System.Windows.Forms.MessageBox.Show("AGV站点设备在数据库中没有记录！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }

                }

                //在此之前应该确认目标路径存在，否则不采集任务，以免出现问题
                sql = "SELECT F_RouteID FROM T_Base_Route WHERE (F_StartDevice = " + startPosition +
                                        ") AND (F_EndDevice = " + endPosition + ")";

                // Returns the same DataSet that ExceSQL produced; only the row count is used.
                ds = dbo.ExceSQL(sql).Tables[0].DataSet;

                //支持多条路径，但必须插入一条
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    strFormWareHouseIdx = startSite;
                    strTargetWareHouseIdx = endSite;
                    iFromDeviceIdx = Convert.ToInt32(startPosition);
                    iTargetDeviceIdx = Convert.ToInt32(endPosition);
                    // "-" means no fork was chosen. The start device decides first, and the target
                    // device is asked only if the start device left the value at "-".
                    strUseAwayFork = "-";

                    devinfo = CGetInfo.GetDeviceInfo(iFromDeviceIdx);
                    if (devinfo != null)
                    {
                        // For device indices 3801 and 2801 the fork comes from the gate row of the
                        // chosen site rather than from the device's DoubleFork value.
                        if (iFromDeviceIdx == 3801 || iFromDeviceIdx == 2801)
                        {
                            strUseAwayFork = dbo.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE ( F_AGVGateDeviceIndex= " + strFormWareHouseIdx + ")").ToString();
                        }
                        else
                        {
                            //单叉可以出入库-远叉出库为1
                            if (devinfo.DoubleFork == "1")
                                strUseAwayFork = "0";
                            //单叉可以入出库-近叉入库为0
                            else if (devinfo.DoubleFork == "2")
                                strUseAwayFork = "1";
                        }
                    }

                    if (strUseAwayFork == "-")
                    {
                        devinfo = CGetInfo.GetDeviceInfo(iTargetDeviceIdx);
                        if (devinfo != null)
                        {
                            if (iTargetDeviceIdx == 3801 || iTargetDeviceIdx == 2801)
                            {
                                strUseAwayFork = dbo.GetSingle("SELECT F_UseAwayFork FROM T_Base_AGV_Gate WHERE ( F_AGVGateDeviceIndex= "
                                                                          + strTargetWareHouseIdx + ")").ToString();

                            }
                            else
                            {
                                //单叉可以出入库-远叉出库为1
                                if (devinfo.DoubleFork == "1")
                                    strUseAwayFork = "0";
                                //单叉可以入出库-近叉入库为0
                                else if (devinfo.DoubleFork == "2")
                                    strUseAwayFork = "1";
                            }

                        }
                    }


                    //确认立库中的列
                    iStackIdx = Convert.ToInt32(dbo.GetSingle("SELECT F_StackIndex FROM T_Base_LaneInfo WHERE (F_LaneDeviceIndex = " + iLaneIdx + ")"));

                    DateTime d = System.DateTime.Now;
                    startTime = d.ToString("u");
                    // Format "u" gives yyyy-MM-dd HH:mm:ssZ without converting DateTime.Now to
                    // UTC. Dropping the last character removes the Z and leaves local time in
                    // yyyy-MM-dd HH:mm:ss form.
                    startTime = startTime.Substring(0, startTime.Length - 1);

                    // The id is stored in the field before the insert, so button2 attaches its
                    // detail rows to this task. The field keeps the new id even if the insert
                    // below fails.
                    AutoManageIdx = ccf.GetTempManageIdx();

                    // F_ManageTaskKindIndex is fixed at 2. Both the start and end warehouse use
                    // the same value from GetWarehouseIndex. The cell columns receive the site
                    // text, which is a cell code, a gate index, or "-".
                    sql = @"insert into T_Manage_Task
                                              (FID,
                                               FPALLETBARCODE,
                                               FCONTROLTASKTYPE,
                                               F_ManageTaskKindIndex,
                                               FSTARTWAREHOUSE,
                                               FSTARTDEVICE,
                                               FSTARTCELL,
                                               FENDWAREHOUSE,
                                               FENDDEVICE,
                                               FENDCELL,
                                               FLANEWAY,
                                               FSTACK,
                                               FUseAwayFork,
                                               FBEGTIME)
                                            values(" + AutoManageIdx + ",'" + EscapeSql(tbFPALLETBARCODE.Text) + "','" + taskType + @"'
                                                   ,2,'" + ccf.GetWarehouseIndex() + @"','" + startPosition + @"'
                                                   ,'" + EscapeSql(strFormWareHouseIdx) + "','" +
                                                         ccf.GetWarehouseIndex() + @"','" + endPosition + @"'
                                                   ,'" + EscapeSql(strTargetWareHouseIdx) + @"'," + iLaneIdx + @"," +
                                                         iStackIdx + @",'" + strUseAwayFork + @"','" + startTime + @"')";

                    ds = dbo.ExceSQL(sql);

                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("起始位置和结束位置不在有效路径的范围内！", "误操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception ex)
            {
                // Failures from the database calls reach the caller of the click handler instead
                // of being shown as a warning.
                throw ex;
            }

        }

        #endregion

        #region 下达特殊出入库命令：立库
        /// <summary>
        /// Adds one detail row under the task most recently created by button1_Click. If no task
        /// has been created yet, AutoManageIdx is still 0.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            try
            {
                //数据库操作变量
                string sql, strCmdType, strCmdParm;
                int iDetailidx;

                //任务类型代码
                switch (cbKind.Text.Trim())
                {
                    case "条码比对":
                        strCmdType = "003";
                        break;
                    case "称重回传":
                        strCmdType = "004";
                        break;
                    default:
                        strCmdType = "003";
                        break;
                }
                strCmdParm = txtparm.Text.Trim();

                //在库内进行调整时插入的特殊命令，一定要是同一个站点设备的
                if (strCmdType != "005")
                {
                    //数据库
                    iDetailidx = GetIOControlDetailFid(1, AutoManageIdx);

                    sql = "insert into IO_CONTROLDETAIL" +
                                        "(FID," +
                                        "FCONTROLID," +
                                        "F_ManageTaskKindIndex" +
                                        ",FKIND" +
                                        ",FINDEX" +
                                        ",FVALUE) " +
                                        "values(" + iDetailidx + "," + AutoManageIdx + ",1" + ",'" + strCmdType +
                                        @"',0,'" + EscapeSql(strCmdParm) + @"')";

                    dbo.ExceSQL(sql);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        #endregion

        /// <summary>
        /// Creates the cell panel only if a position handler has not already made one, so the form
        /// keeps a single panel in plCell. A panel made here starts out bound to the start site
        /// box.
        /// </summary>
        private void FrmAutoCommand_Load(object sender, EventArgs e)
        {
            if (this.cellPanel == null)
            {
                this.cellPanel = new UCellPanel(this, this.tbstartsite, null, string.Empty);

                this.cellPanel.TaskType = "100";
                this.cellPanel.GoodsName = "";
                this.cellPanel.Dock = DockStyle.Fill;
                this.cellPanel.AllowWareHouseChanged = false;
                this.plCell.Controls.Add(this.cellPanel);
            }
            this.cellPanel.Visible = true;
        }


        /// <summary>
        /// 搬运任务类型变化时引起起讫点变化
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void cbtasktype_SelectedIndexChanged(object sender, EventArgs e)
        {
            //恢复托盘条码可输入
            tbFPALLETBARCODE.Enabled = true;
            tbFPALLETBARCODE.Text = "";

            //查询路线
            CCommonFunction ccf = new CCommonFunction();
            // A separate CCommonFunction is created here; the field ccf is not used in this
            // method.
            Int32 iIoType = Convert.ToInt32(ccf.GetIOType(cbtasktype.SelectedValue.ToString()));

            //起讫点变化
            System.Data.DataView dv_LogIndex = dbo.ExceSQL("SELECT DISTINCT F_StartDevice,F_DeviceName FROM T_Base_Route,T_Base_Device where F_StartDevice = F_DeviceIndex and T_Base_Route.F_RouteKind = " + iIoType).Tables[0].DefaultView;
            cbstartposition.ValueMember = "F_StartDevice";
            cbstartposition.DisplayMember = "F_DeviceName";
            // Rebinding the start list raises its SelectedIndexChanged, so the start site box is
            // reset and set up for the first start device. The end list does the same below.
            cbstartposition.DataSource = dv_LogIndex;

            System.Data.DataView dv_LogIndex1 = dbo.ExceSQL("SELECT DISTINCT F_EndDevice,F_DeviceName FROM T_Base_Route,T_Base_Device where F_EndDevice = F_DeviceIndex and T_Base_Route.F_RouteKind = " + iIoType).Tables[0].DefaultView;
            cbendposition.ValueMember = "F_EndDevice";
            cbendposition.DisplayMember = "F_DeviceName";
            cbendposition.DataSource = dv_LogIndex1;
        }


        /// <summary>
        /// 起始位置变化-->选择巷道还是AGVGATE站点
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void cbstartposition_SelectedIndexChanged(object sender, EventArgs e)
        {

            tbstartsite.DataSource = null;
            tbstartsite.Text = "";
            //如果起始站点处于设备站点状态，只能选择巷道，否则无法输入
            DataSet ds = this.dbo.ExceSQL("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=10 and  F_DeviceIndex=" + Convert.ToInt32(cbstartposition.SelectedValue) + "");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                tbstartsite.Enabled = true;
                plCell.Enabled = true;
                if (this.cellPanel == null)
                {
                    this.cellPanel = new UCellPanel(this, this.tbstartsite, null, string.Empty);

                    this.cellPanel.TaskType = "100";
                    this.cellPanel.GoodsName = "";
                    this.cellPanel.Dock = DockStyle.Fill;
                    this.cellPanel.AllowWareHouseChanged = false;
                    this.plCell.Controls.Add(this.cellPanel);
                }
                // The start and end handlers share one panel. Whichever side changed last becomes
                // its target, so a cell picked in the panel fills that side's site box and uses
                // that side's lane.
                this.cellPanel.ControlCellCode = this.tbstartsite;
                this.cellPanel.Laneway = cbstartposition.SelectedValue.ToString();
                this.cellPanel.Visible = plCell.Visible;
            }
            else
            {
                plCell.Enabled = false;
                tbstartsite.Enabled = false;
            }

            DataView dv_LogIndex = dbo.ExceSQL("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=11 and  F_DeviceIndex=" + Convert.ToInt32(cbstartposition.SelectedValue) + "").Tables[0].DefaultView;
            if (dv_LogIndex.Count > 0)
            {
                // Runs after the kind 10 check, so for an AGV channel this turns the site box back
                // on after the else branch above turned it off.
                tbstartsite.Enabled = true;
                dv_LogIndex = dbo.ExceSQL("SELECT T_Base_Device.F_DeviceName, T_Base_Device.F_DeviceIndex FROM T_Base_AGV_Gate,T_Base_Device " +
                                                            "WHERE T_Base_AGV_Gate.F_AGVGateDeviceIndex = T_Base_Device.F_DeviceIndex " +
                                                            "and F_ChannelsIndex=" + cbstartposition.SelectedValue + "").Tables[0].DefaultView;
                tbstartsite.DisplayMember = "F_DeviceName";
                tbstartsite.ValueMember = "F_DeviceIndex";
                tbstartsite.DataSource = dv_LogIndex;
            }
        }

        /// <summary>
        /// 终点位置变化-->选择巷道还是AGVGATE站点
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void cbendposition_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbendsite.DataSource = null;
            tbendsite.Text = "";
            //如果起始站点处于设备站点状态，只能选择巷道，否则无法输入
            DataSet ds = this.dbo.ExceSQL("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=10 and  F_DeviceIndex= " + Convert.ToInt32(cbendposition.SelectedValue) + "");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                tbendsite.Enabled = true;
                plCell.Enabled = true;
                if (this.cellPanel == null)
                {
                    this.cellPanel = new UCellPanel(this, this.tbendsite, null, string.Empty);

                    this.cellPanel.TaskType = "100";
                    this.cellPanel.GoodsName = "";
                    this.cellPanel.Dock = DockStyle.Fill;
                    this.cellPanel.AllowWareHouseChanged = false;
                    this.plCell.Controls.Add(this.cellPanel);
                }
                this.cellPanel.ControlCellCode = this.tbendsite;
                this.cellPanel.Laneway = cbendposition.SelectedValue.ToString();
                this.cellPanel.Visible = plCell.Visible;
            }
            else
            {
                plCell.Enabled = false;
                tbendsite.Enabled = false;
            }

            // The gate list is bound with the device index as its value, which button1_Click reads
            // through SelectedValue.
            DataView dv_LogIndex = dbo.ExceSQL("select F_DeviceIndex,F_DeviceKindIndex from T_Base_Device where F_DeviceKindIndex=11 and  F_DeviceIndex=" + Convert.ToInt32(cbendposition.SelectedValue) + "").Tables[0].DefaultView;
            if (dv_LogIndex.Count > 0)
            {
                tbendsite.Enabled = true;
                dv_LogIndex = dbo.ExceSQL("SELECT T_Base_Device.F_DeviceName, T_Base_Device.F_DeviceIndex FROM T_Base_AGV_Gate,T_Base_Device " +
                                                            "WHERE T_Base_AGV_Gate.F_AGVGateDeviceIndex = T_Base_Device.F_DeviceIndex " +
                                                            "and F_ChannelsIndex=" + cbendposition.SelectedValue + "").Tables[0].DefaultView;
                tbendsite.DisplayMember = "F_DeviceName";
                tbendsite.ValueMember = "F_DeviceIndex";
                tbendsite.DataSource = dv_LogIndex;
            }
        }



        /// <summary>
        /// 获得控制流水索引--NACachFirstIssue类里面的衍生代码
        /// </summary>
        /// <param name="ManageTaskKindIndex">固定设备管理任务类型为1</param>
        /// <param name="FCONTROLID">单据索引</param>
        /// <returns></returns>
        private int GetIOControlDetailFid(int ManageTaskKindIndex, int FCONTROLID)
        {
            System.Data.DataSet ds = this.dbo.ExceSQL("SELECT MAX(FID) AS MaxFID " +
                                                "FROM IO_CONTROLDETAIL " +
                                                "GROUP BY F_ManageTaskKindIndex, FCONTROLID " +
                                                "HAVING (F_ManageTaskKindIndex = " + ManageTaskKindIndex + ") AND (FCONTROLID = " + FCONTROLID + ")");
            if (ds.Tables[0].DefaultView.Count > 0)
                return Convert.ToInt32(ds.Tables[0].DefaultView[0]["MaxFID"]) + 1;
            else
                return 1;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal; for
            // example, A'B becomes A''B. A null value is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
