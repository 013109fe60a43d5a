 /*
  * Lets an operator assign a station device one of three roles (inbound, outbound or picking) and
  * turns its routes on or off to match. Device choices are loaded into the far combo box when the
  * form is built. The save handler checks both inputs, then writes route status to two databases:
  * the local t_base_route table, through dbo, and the central IO_CONTROL_ROUTE table, through
  * dboM. One shared form instance lives in a static field. The constructor sets it, Dispose clears
  * it, and FormInstance rebuilds it when it is empty.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ControlSystem
{
    public class FrmRelativeIDSet : Form
    {
        #region 成员变量及属性
        /// <summary>
        /// Local database connection taken from the shared static holder; dboM is the central
        /// control database.
        /// </summary>
        DBFactory.DBOperator dbo = CStaticClass.dbo;
        DBFactory.DBOperator dboM = CStaticClass.dboM;
        #endregion
        /// <summary>
        /// Single shared instance. Dispose clears it so the next FormInstance access builds a new
        /// form.
        /// </summary>
        private static FrmRelativeIDSet _formInstance;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Cleared after base disposal so FormInstance never hands back a disposed form.
            _formInstance = null;
        }

        #region Windows 窗体设计器生成的代码
        private IContainer components;
        private Label label11;
        /// <summary>
        /// Bound to the device view, so SelectedValue is an F_DeviceIndex, and that value is pasted
        /// into every SQL statement the save handler builds.
        /// </summary>
        private ComboBox comboBoxFar;
        /// <summary>
        /// Only its Text is read, never SelectedValue. The style is left at its default, so typed
        /// text also reaches the checks in the save handler.
        /// </summary>
        private ComboBox comboBoxNear;
        private Label label1;
        private Button button1;
        private GroupBox groupBox1;
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxFar = new System.Windows.Forms.ComboBox();
            this.comboBoxNear = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(29, 24);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(101, 12);
            this.label11.TabIndex = 37;
            this.label11.Text = "远叉调度任务索引";
            // 
            // comboBoxFar
            // 
            this.comboBoxFar.FormattingEnabled = true;
            this.comboBoxFar.Location = new System.Drawing.Point(136, 21);
            this.comboBoxFar.Name = "comboBoxFar";
            this.comboBoxFar.Size = new System.Drawing.Size(184, 20);
            this.comboBoxFar.TabIndex = 36;
            // 
            // comboBoxNear
            // 
            this.comboBoxNear.FormattingEnabled = true;
            this.comboBoxNear.Items.AddRange(new object[] {
            "出库站台",
            "入库站台",
            "拣选站台"});
            this.comboBoxNear.Location = new System.Drawing.Point(136, 81);
            this.comboBoxNear.Name = "comboBoxNear";
            this.comboBoxNear.Size = new System.Drawing.Size(184, 20);
            this.comboBoxNear.TabIndex = 36;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 37;
            this.label1.Text = "近叉调度任务索引";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(245, 149);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 34);
            this.button1.TabIndex = 38;
            this.button1.Text = "保  存";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.comboBoxNear);
            this.groupBox1.Controls.Add(this.comboBoxFar);
            this.groupBox1.Location = new System.Drawing.Point(12, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(366, 208);
            this.groupBox1.TabIndex = 39;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "双叉任务关联";
            // 
            // FrmRelativeIDSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 228);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRelativeIDSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "双叉任务关联";
            this.Load += new System.EventHandler(this.FrmRelativeIDSet_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        public static FrmRelativeIDSet FormInstance
        {
            get {
                // Created lazily on first access. The constructor also stores itself, so a form
                // made with new becomes the shared one.
                if (_formInstance == null) {
                    _formInstance = new FrmRelativeIDSet();
                }
                return _formInstance;
            }
            // Setting null makes the next get build and register a new form.
            set { _formInstance = value; }
        }
        /// <summary>
        /// 加载设备对象
        /// </summary>
         public FrmRelativeIDSet()
        {
            InitializeComponent();

            System.Data.DataView dvw = new DataView();
            string str;
            // Only devices of kind 2 are offered as stations.
            str = "select F_DeviceIndex,F_DeviceName from T_Base_Device where F_DeviceKindIndex=2";
            // The first table of the returned set is exposed as a DataView, so the combo box binds
            // to its rows directly.
            dvw = dbo.ExceSQL(str).Tables[0].DefaultView;
            // With no rows the far list keeps no data source, and saving stops at the first check.
            if (dvw.Count > 0)
            {
                // The display and value members are set before the data source, so the list shows
                // names and SelectedValue yields device indexes as soon as it binds.
                comboBoxFar.DisplayMember = "F_DeviceName";
                comboBoxFar.ValueMember = "F_DeviceIndex";
                comboBoxFar.DataSource = dvw;
            }
            // Registers this form as the shared instance even when it is created directly.
            _formInstance = this;
        }

        /// <summary>
        /// Runs three input checks, then branches on the role text to update routes by start or end
        /// device. It then queries every route of the matching kind that includes the device and
        /// updates those routes one by one.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            // SelectedValue stays null when no device rows were loaded, because the data source is
            // then never set.
            if (comboBoxFar.SelectedValue == null)
            {
                MessageBox.Show("请选择出入库站台！", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxFar.Focus();
                return;
            }
            else if (comboBoxNear.Text.Trim() == "")
            {
                MessageBox.Show("请选择出入库属性！", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxNear.Focus();
                return;
            }
            else if ("出库站台入库站台拣选站台".IndexOf(comboBoxNear.Text.Trim()) < 0)
            {
                MessageBox.Show("请选择出入库属性！", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxNear.Focus();
                return;
            }
            //更新附加的调度任务的配置状态
            String strSQL = " (T_Base_Route.F_RouteKind <> 0) ";
            // Inbound enables routes starting at the device and disables routes ending there. Both
            // the local and the central database are written, and the local row also gets
            // F_AutoUpdate.
            if (comboBoxNear.Text.Trim() == "入库站台")
            { 
                // strSQL holds the route-kind filter for the later route query: 1 for inbound, 2
                // for outbound, and any nonzero kind otherwise.
                strSQL = " (T_Base_Route.F_RouteKind = 1) ";
                // For device 12 as an inbound station, routes starting at 12 get status 1 and
                // routes ending at 12 get status 0. The same happens in the central table.
                dbo.ExecuteSql(@"update t_base_route set F_Status=1,F_AutoUpdate=1  where F_StartDevice=" + comboBoxFar.SelectedValue);
                dboM.ExceSQL(@"update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where START_DEVICE=" + comboBoxFar.SelectedValue);
                dbo.ExecuteSql(@"update t_base_route set F_Status=0,F_AutoUpdate=0  where F_EndDevice=" + comboBoxFar.SelectedValue);
                dboM.ExceSQL(@"update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where END_DEVICE=" + comboBoxFar.SelectedValue);
            }
            else if (comboBoxNear.Text.Trim() == "出库站台")
            {
                strSQL = " (T_Base_Route.F_RouteKind = 2) ";
                dbo.ExecuteSql(@"update t_base_route set F_Status=1,F_AutoUpdate=1  where F_EndDevice=" + comboBoxFar.SelectedValue);
                dboM.ExceSQL(@"update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where END_DEVICE=" + comboBoxFar.SelectedValue);
                dbo.ExecuteSql(@"update t_base_route set F_Status=0,F_AutoUpdate=0  where F_StartDevice=" + comboBoxFar.SelectedValue);
                dboM.ExceSQL(@"update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where START_DEVICE=" + comboBoxFar.SelectedValue);
            }
            else 
            {
                // Every role text that is neither inbound nor outbound lands here. Routes in both
                // directions are enabled and none are disabled.
                strSQL = " (T_Base_Route.F_RouteKind <> 0) ";
                dbo.ExecuteSql(@"update t_base_route set F_Status=1,F_AutoUpdate=1  where ((F_EndDevice=" + comboBoxFar.SelectedValue + @") or (F_StartDevice=" + comboBoxFar.SelectedValue + @"))");
                dboM.ExceSQL(@"update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where ((End_Device=" + comboBoxFar.SelectedValue + @") or (Start_Device=" + comboBoxFar.SelectedValue + @"))");
            }
            System.Data.DataView dvw = new DataView();
            string str;
            // The query joins routes to their device lists. DISTINCT merges repeated rows when a
            // route lists the same device more than once, so each route is updated once per kind.
            str = "SELECT DISTINCT T_Base_Route.F_RouteID, T_Base_Route.F_RouteKind, " +
                                " T_Base_Route_Device.F_DeviceIndex" +
                                " FROM T_Base_Route,T_Base_Route_Device where T_Base_Route.F_RouteID = T_Base_Route_Device.F_RouteID and " +
                                strSQL + " AND (T_Base_Route_Device.F_DeviceIndex = " + comboBoxFar.SelectedValue + ")";
            dvw = dbo.ExceSQL(str).Tables[0].DefaultView;
            // For every route of the chosen kind that passes through the device, enable it; for an
            // inbound or outbound station, then disable every route of the opposite kind through the
            // same device. The disable runs after the enable, so an opposite-kind route ends up off.
            for (int i = 0; i < dvw.Count; i++)
            {
                // The local row gets both F_Status and F_AutoUpdate. The central row carries only
                // a status column.
                dbo.ExecuteSql(@"update t_base_route set F_Status=1,F_AutoUpdate=1  where f_routeid=" + dvw[i]["F_RouteID"]);
                // The central table keys routes by text, so the ID is quoted. The status filter
                // touches only rows still in the other state.
                dboM.ExceSQL("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=1 where CONTROL_ROUTE_ID='" + dvw[i]["F_RouteID"] + "' and CONTROL_ROUTE_STATUS=0");
                // The kind is compared as a string, so the test does not depend on the column's
                // numeric type.
                if (dvw[i]["F_RouteKind"].ToString() == "1" && comboBoxNear.Text.Trim() != "拣选站台")//入出库站台
                {
                    System.Data.DataView dvw1 = new DataView();
                    // This query depends only on the device, not on i. Each kind-1 route in the
                    // outer list therefore repeats the same set of kind-2 disables.
                    dvw1 = dbo.ExceSQL(@"SELECT DISTINCT T_Base_Route.F_RouteID, T_Base_Route.F_RouteKind,  T_Base_Route_Device.F_DeviceIndex" +
                                " FROM T_Base_Route,T_Base_Route_Device where T_Base_Route.F_RouteID = T_Base_Route_Device.F_RouteID and T_Base_Route.F_RouteKind = 2 " +
                                " AND (T_Base_Route_Device.F_DeviceIndex = " + comboBoxFar.SelectedValue + ")").Tables[0].DefaultView;
                    for (int j = 0; j < dvw1.Count; j++)
                    {
                        // The local update has no status filter and rewrites both flags, while the
                        // central update changes only rows still at status 1.
                        dbo.ExecuteSql(@"update t_base_route set F_Status=0,F_AutoUpdate=0  where f_routeid=" + dvw1[j]["F_RouteID"]);
                        dboM.ExceSQL("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where CONTROL_ROUTE_ID='" + dvw1[j]["F_RouteID"] + "' and CONTROL_ROUTE_STATUS=1");
                    }
                }
                else if (dvw[i]["F_RouteKind"].ToString() == "2" && comboBoxNear.Text.Trim() != "拣选站台")//出入库站台
                {
                    System.Data.DataView dvw1 = new DataView();
                    // Mirrors the kind-1 case: a kind-2 route through the device turns off every
                    // kind-1 route through it.
                    dvw1 = dbo.ExceSQL(@"SELECT DISTINCT T_Base_Route.F_RouteID, T_Base_Route.F_RouteKind,  T_Base_Route_Device.F_DeviceIndex" +
                                " FROM T_Base_Route,T_Base_Route_Device where T_Base_Route.F_RouteID = T_Base_Route_Device.F_RouteID and T_Base_Route.F_RouteKind = 1 " +
                                " AND (T_Base_Route_Device.F_DeviceIndex = " + comboBoxFar.SelectedValue + ")").Tables[0].DefaultView;
                    for (int j = 0; j < dvw1.Count; j++)
                    {
                        dbo.ExecuteSql(@"update t_base_route set F_Status=0,F_AutoUpdate=0  where f_routeid=" + dvw1[j]["F_RouteID"]);
                        dboM.ExceSQL("update IO_CONTROL_ROUTE set CONTROL_ROUTE_STATUS=0 where CONTROL_ROUTE_ID='" + dvw1[j]["F_RouteID"] + "' and CONTROL_ROUTE_STATUS=1");
                    }
                }
            }
          
        }

        /// <summary>
        /// Has no body; the device list is loaded in the constructor instead.
        /// </summary>
        private void FrmRelativeIDSet_Load(object sender, EventArgs e)
        { 

        }

        
     
    }
    
}
