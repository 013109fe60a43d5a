/*
 * Lets an operator manually issue a paired RGV and conveyor handover. On load it fills the
 * conveyor name and conveyor command lists from the database. Choosing a conveyor binds the RGV
 * stored as that gate's channel and filters RGV commands by the gate's side; choosing a conveyor
 * command narrows them further to the opposite action. The button validates every choice, then
 * inserts two T_Monitor_Task rows of manage task kind 4, the second pointing at the first through
 * F_Associate. GetManageHandIdx and RecordMaxHandTaskFID share the hand-task counter table, and
 * each insert is followed by a record call so that the next number can advance.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DBFactory;

namespace ControlSystem
{
    public partial class FrmHandAssociateCommand : Form
    {
        /// <summary>
        /// Used only for GetMonitorIndex, which turns a hand task number into each row's monitor
        /// index.
        /// </summary>
        private CCommonFunction ccf = new CCommonFunction();
         /// <summary>
         /// Taken from CStaticClass, so this connection object is shared with any other code using
         /// that static; the constructor opens it before Load runs its queries.
         /// </summary>
         DBOperator dbo = CStaticClass.dbo; 
        
        private static FrmHandAssociateCommand _formInstance;
        /// <summary>
        /// 取得本Form的Instance
        /// </summary>
        public static FrmHandAssociateCommand FormInstance
        {
            // Creates the form lazily on first access. Setting the property to null makes the next
            // get build a fresh form.
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmHandAssociateCommand();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }

        public FrmHandAssociateCommand()
        {
            InitializeComponent();
            // Every new construction replaces the cached instance, not only the one created by
            // FormInstance.
            _formInstance = this;
            dbo.Open(); 
        }

        /// <summary>
        /// 启动窗口刷新界面设备名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmHandCommand_Load(object sender, EventArgs e)
        {
            DataView gate = dbo.ExceSQL("SELECT F_RGVGateDeviceIndex ,F_Address,F_DeviceName  FROM T_Base_RGV_Gate,T_Base_Device where F_RGVGateDeviceIndex=F_DeviceIndex").Tables[0].DefaultView;
            if (gate.Count > 0)
            {
                // DisplayMember and ValueMember are set before DataSource so that SelectedValue is
                // already the gate device index when binding selects the first row and raises
                // SelectedIndexChanged, which fills the RGV lists.
                cbConveyorName.DisplayMember = "F_DeviceName";
                cbConveyorName.ValueMember = "F_RGVGateDeviceIndex";
                cbConveyorName.DataSource = gate;
            }

            // Conveyor actions are commands of kind 1 or 2 for device kind 2. If either query
            // returns no rows, the matching list is left unbound and empty.
            DataView commend = dbo.ExceSQL("select F_DeviceCommandName,F_DeviceCommandIndex from T_Base_Device_Command where (F_DeviceCommandKind=1 or F_DeviceCommandKind=2) and (F_DeviceKindIndex=2)").Tables[0].DefaultView;
            if (commend.Count > 0)
            {
                cbConveyorCommand.DisplayMember = "F_DeviceCommandName";
                cbConveyorCommand.ValueMember = "F_DeviceCommandIndex";
                cbConveyorCommand.DataSource = commend;
            }
        }

        /// <summary>
        /// 获得手工命令任务号
        /// </summary>
        /// <returns></returns>
        private int GetManageHandIdx()
        {
            // Uses the highest FID among kind-4 manage tasks plus one; this branch has no upper
            // wrap.
            DataSet ds = dbo.ExceSQL("SELECT F_ManageTaskKindIndex, max(FID) as mFID FROM T_Manage_Task Where F_ManageTaskKindIndex=4 group by F_ManageTaskKindIndex");
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                return Convert.ToInt32(ds.Tables[0].DefaultView[0]["mFID"]) + 1;
            }
            else
            {
                // With no kind-4 manage task, it falls back to the stored counter. A next value of
                // 29998 or more wraps to 20001: a stored 29997 gives 20001, and a stored 25000
                // gives 25001.
                DataSet DV = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Base_Manage_Task_Index_Hand_Task");
                if (DV.Tables[0].DefaultView.Count > 0)
                {
                    if (Convert.ToInt32(DV.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1 >= 29998)
                        return 20001;
                    else
                        return Convert.ToInt32(DV.Tables[0].DefaultView[0]["F_ManageTaskIndex"]) + 1;
                }
                else
                {
                    // An empty counter table starts numbering at 20001.
                    return 20001;
                }
            }
        }

        /// <summary>
        /// 记录手工任务任务号
        /// </summary>
        /// <param name="fid"></param>
        private void RecordMaxHandTaskFID(int fid)
        {
            DataSet ds = dbo.ExceSQL("select F_ManageTaskIndex from T_Base_Manage_Task_Index_Hand_Task");
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Resets the counter to 20001 when fid reaches 29998, or when fid is 20001 because
                // the counter just wrapped. For example, a stored 29997 with fid 20001 gives 29998
                // >= 29998, so the counter is reset.
                if (fid == 29998 || (fid == 20001 && Convert.ToInt32(dv[0]["F_ManageTaskIndex"]) + 1 >= 29998))
                {
                    dbo.ExceSQL("UPDATE T_Base_Manage_Task_Index_Hand_Task SET F_ManageTaskIndex =20001");
                }
                else if (fid > Convert.ToInt32(dv[0]["F_ManageTaskIndex"]))
                {
                    dbo.ExceSQL("UPDATE T_Base_Manage_Task_Index_Hand_Task SET F_ManageTaskIndex =" + fid);
                }
            }
            else
            {
                // The first recorded number creates the table's single row, which the reads above
                // take as row 0.
                dbo.ExceSQL("INSERT INTO T_Base_Manage_Task_Index_Hand_Task (F_ManageTaskIndex)VALUES (" + fid + ")");
            }
        }

        /// <summary>
        /// 获取设备的区域
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private int GetRouteIDsub(int device)
        {
            // Returns F_RouteIDSub from the first matching row. The button handler treats -1 as
            // meaning the device has no route entry.
            DataView dv = dbo.ExceSQL("SELECT F_RouteIDSub, F_DeviceIndex, F_RouteID FROM T_Base_Route_Device where F_DeviceIndex=" + device + "").Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                return Convert.ToInt32(dv[0]["F_RouteIDSub"]);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 选择站台显示下拉系列命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbConveyorName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null while the list is unbound or has nothing selected.
            if (cbConveyorName.SelectedValue == null) return;
            // Reads the selected gate again to get its side flag and F_ChannelsIndex. That column
            // is then looked up as a device of kind 4, which is the RGV serving the gate.
            DataView gate = dbo.ExceSQL("SELECT F_IFChannelLeft,F_ChannelsIndex,F_RGVGateDeviceIndex ,F_Address,F_DeviceName  FROM T_Base_RGV_Gate,T_Base_Device where F_RGVGateDeviceIndex=F_DeviceIndex and F_DeviceIndex=" + cbConveyorName.SelectedValue+"").Tables[0].DefaultView;
            if (gate.Count > 0)
            {
                DataView RGV = dbo.ExceSQL("select F_DeviceIndex ,F_DeviceName from T_Base_Device where F_DeviceKindIndex=4 and F_DeviceIndex =" + gate[0]["F_ChannelsIndex"] + "").Tables[0].DefaultView;
                // If no kind-4 device matches, cbRGVName keeps whatever it was bound to before.
                if (RGV.Count > 0)
                {
                    cbRGVName.DisplayMember = "F_DeviceName";
                    cbRGVName.ValueMember = "F_DeviceIndex";
                    cbRGVName.DataSource = RGV;
                }
                
                string per = "";
                // An F_IFChannelLeft value of "1" selects the 左 prefix. Any other value, including
                // null or empty, selects 右.
                if (gate[0]["F_IFChannelLeft"].ToString() == "1")
                {
                    per = "左";
                }
                else
                {
                    per = "右";
                }
                // Lists only RGV commands whose names start with the side character, for example
                // '左%' for a left gate.
                DataView commend = dbo.ExceSQL("select F_DeviceCommandName,F_DeviceCommandIndex from T_Base_Device_Command where (F_DeviceCommandKind=1 or F_DeviceCommandKind=2) and (F_DeviceKindIndex=4) and (F_DeviceCommandName like '"+per+"%')").Tables[0].DefaultView;
                if (commend.Count > 0)
                {
                    cbRGVCommand.DisplayMember = "F_DeviceCommandName";
                    cbRGVCommand.ValueMember = "F_DeviceCommandIndex";
                    cbRGVCommand.DataSource = commend;
                }
            }
        }

        /// <summary>
        /// 选择命令修改RGV命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbConveyorCommand_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on the selected conveyor rather than the sender, because the gate row
            // supplies the side. During Load this fires when the command list is bound, which
            // happens after the conveyor list is bound.
            if (cbConveyorName.SelectedValue == null) return;
            DataView gate = dbo.ExceSQL("SELECT F_IFChannelLeft,F_ChannelsIndex,F_RGVGateDeviceIndex ,F_Address,F_DeviceName  FROM T_Base_RGV_Gate,T_Base_Device where F_RGVGateDeviceIndex=F_DeviceIndex and F_DeviceIndex=" + cbConveyorName.SelectedValue+"").Tables[0].DefaultView;
            if (gate.Count > 0)
            {
                string per = "";
                // Picks the complementary RGV action: a conveyor action containing 接 pairs with an
                // RGV action containing 送, and any other action pairs with 接.
                if (cbConveyorCommand.Text.Contains("接") == true)
                {
                    per = "送";
                }
                else
                {
                    per = "接";
                }
                string per1 = "";
                if (gate[0]["F_IFChannelLeft"].ToString() == "1")
                {
                    per1 = "左";
                }
                else
                {
                    per1 = "右";
                }
                // Combines both filters. A left gate with a receiving conveyor matches names like
                // '左…送…'.
                DataView commend = dbo.ExceSQL("select F_DeviceCommandName,F_DeviceCommandIndex from T_Base_Device_Command where (F_DeviceCommandKind=1 or F_DeviceCommandKind=2) and (F_DeviceKindIndex=4) and (F_DeviceCommandName like '" + per1 + "%') and (F_DeviceCommandName like '%"+per+"%')").Tables[0].DefaultView;
                if (commend.Count > 0)
                {
                    cbRGVCommand.DisplayMember = "F_DeviceCommandName";
                    cbRGVCommand.ValueMember = "F_DeviceCommandIndex";
                    cbRGVCommand.DataSource = commend;
                }
            }
        }


        /// <summary>
        /// 下达对接任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button7_Click(object sender, EventArgs e)
        {
            // Nothing is checked or written unless the operator confirms.
            if (MessageBox.Show("您确认要下达对接任务吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
            try
            {
                if (cbRGVName.Text.Trim() == "")
                {
                    MessageBox.Show("请选择RGV设备！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbRGVName.Focus();
                    return;
                }
                if (cbConveyorName.Text.Trim() == "")
                {
                    MessageBox.Show("请选择输送机设备！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbConveyorName.Focus();
                    return;
                }
                // Non-empty text alone does not guarantee a bound selection, so SelectedValue is
                // checked as well, because later steps convert it to a device index.
                if (cbConveyorName.SelectedValue==null)
                {
                    MessageBox.Show("请选择输送机设备！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbConveyorName.Focus();
                    return;
                }
                if (cbRGVCommand.Text.Trim() == "")
                {
                    MessageBox.Show("请选择RGV设备命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbRGVCommand.Focus();
                    return;
                }
                if (cbConveyorCommand.Text.Trim() == "")
                {
                    MessageBox.Show("请选择输送机设备命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbConveyorCommand.Focus();
                    return;
                }
                // Each device must appear in T_Base_Route_Device; its F_RouteIDSub becomes
                // F_RouteID of that device's monitor row.
                int routeIDsub = GetRouteIDsub(Convert.ToInt32(cbRGVName.SelectedValue));
                if (routeIDsub == -1)
                {
                    MessageBox.Show("您选择的设备错误！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                int routeIDsub2 = GetRouteIDsub(Convert.ToInt32(cbConveyorName.SelectedValue));
                if (routeIDsub2 == -1)
                {
                    MessageBox.Show("您选择的设备错误！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Refuses the request if any kind-4 monitor task is already queued for either
                // device.
                DataView dv = dbo.ExceSQL("SELECT F_ManageTASKKINDINDEX, F_DeviceIndex FROM T_Monitor_Task where F_ManageTASKKINDINDEX=4 and (F_DeviceIndex=" + Convert.ToInt32(cbRGVName.SelectedValue) + " or F_DeviceIndex=" + Convert.ToInt32(cbConveyorName.SelectedValue) + ")" + "").Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    MessageBox.Show("在调度队列中已经存在这个设备的手工命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }                 
                // The chosen command must belong to the device's own kind and must not be index
                // -1. The same check is repeated for the conveyor below.
                DataSet ds = dbo.ExceSQL("SELECT T_Base_Device.F_DeviceKindIndex, F_DeviceCommandName,F_DeviceCommandIndex FROM T_Base_Device , T_Base_Device_Command WHERE T_Base_Device.F_DeviceKindIndex= T_Base_Device_Command.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(cbRGVName.SelectedValue) + " and F_DeviceCommandIndex=" + Convert.ToInt32(cbRGVCommand.SelectedValue) + " and F_DeviceCommandIndex <> -1");
                if (ds.Tables[0].DefaultView.Count <= 0)
                {
                    MessageBox.Show("请选择设备和对应的有效命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ds = dbo.ExceSQL("SELECT T_Base_Device.F_DeviceKindIndex, F_DeviceCommandName,F_DeviceCommandIndex FROM T_Base_Device , T_Base_Device_Command WHERE T_Base_Device.F_DeviceKindIndex= T_Base_Device_Command.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(cbConveyorName.SelectedValue) + " and F_DeviceCommandIndex=" + Convert.ToInt32(cbConveyorCommand.SelectedValue) + " and F_DeviceCommandIndex <> -1");
                if (ds.Tables[0].DefaultView.Count <= 0)
                {
                    MessageBox.Show("请选择设备和对应的有效命令！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // idx numbers the first inserted row, and monitorIndex is that row's monitor
                // index, which the second row later stores as F_Associate.
                int idx = GetManageHandIdx();
                int monitorIndex = ccf.GetMonitorIndex(idx, 4);
                int associate = 0;
                // An RGV command containing 接 means the RGV row is inserted first; otherwise the
                // conveyor row comes first. In both rows F_NumParam1 holds the conveyor device
                // index.
                if (cbRGVCommand.Text.Contains("接") == true)
                {
                    string num = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1) values("+routeIDsub+","+idx+",4,"+monitorIndex+","+Convert.ToInt32(cbRGVName.SelectedValue)+","+Convert.ToInt32(cbRGVCommand.SelectedValue)+","+Convert.ToInt32(cbConveyorName.SelectedValue)+")";
                    dbo.ExceSQL(num);  
   
                    // Recording idx moves the stored counter, so when T_Manage_Task has no kind-4
                    // rows, the next GetManageHandIdx returns idx + 1 for the second row.
                    RecordMaxHandTaskFID(idx);
                    idx = GetManageHandIdx();
                    associate = ccf.GetMonitorIndex(idx, 4);
                    // The conveyor row is tied to the RGV row by storing monitorIndex in
                    // F_Associate.
                    string num1 = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_Associate) values(" + routeIDsub2 + "," + idx + ",4," + associate + "," + Convert.ToInt32(cbConveyorName.SelectedValue) + "," + Convert.ToInt32(cbConveyorCommand.SelectedValue) + "," + Convert.ToInt32(cbConveyorName.SelectedValue) + "," + monitorIndex+")";
                    dbo.ExceSQL(num1);
                   
                    RecordMaxHandTaskFID(idx);
                }
                else
                {                
                    string num = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1) values(" + routeIDsub2 + "," + idx + ",4," + monitorIndex + "," + Convert.ToInt32(cbConveyorName.SelectedValue) + "," + Convert.ToInt32(cbConveyorCommand.SelectedValue) + "," + Convert.ToInt32(cbConveyorName.SelectedValue) + ")";
                    
                   dbo.ExceSQL(num);
                   
                    RecordMaxHandTaskFID(idx);
                    idx = GetManageHandIdx();
                    associate = ccf.GetMonitorIndex(idx, 4);
                    // The RGV row is tied to the conveyor row by storing monitorIndex in
                    // F_Associate.
                    string num1 = "insert into T_Monitor_Task(F_RouteID,F_ManageTaskIndex,F_ManageTaskKindIndex,F_MonitorIndex,F_DeviceIndex,F_DeviceCommandIndex,F_NumParam1,F_Associate) values(" + routeIDsub + "," + idx + ",4," + associate + "," + Convert.ToInt32(cbRGVName.SelectedValue) + "," + Convert.ToInt32(cbRGVCommand.SelectedValue) + "," + Convert.ToInt32(cbConveyorName.SelectedValue) + "," + monitorIndex + ")";
                    dbo.ExceSQL(num1);
                   
                    RecordMaxHandTaskFID(idx);
                }
            }
            catch (Exception ex)
            {
               // Exceptions from any query or conversion are passed back to the caller of the
               // click handler; nothing inserted before the failure is removed.
               throw ex;
            }
        }
    }
}
