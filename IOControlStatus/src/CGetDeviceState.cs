/*
 * Looks up a device's state in the management database. GetDeviceState converts a monitor task
 * number into a management task number and task kind. For kind 1 only, it queries IO_CONTROL for
 * that ID at the out-task-confirm status. A match yields a six-element status array. Any other
 * kind, no match or an exception yields null, and an exception's text is kept for callers in
 * CommLayerError.
 */
using System;
using ICommLayer;
using Model;
using DBFactory;

namespace IOControlStatus
{
    public class CGetDeviceState:IGetDeviceState
    {

        private string _commLayerError;
        public string CommLayerError
        {
            get
            {
                return _commLayerError;
            }
            set
            {
                _commLayerError = value;
            }
        }
      
        //测试管理数据库
        static DBOperator dbo = new DBOperator();

        /// <summary>
        /// Static, so every instance queries through this single operator built from the named
        /// connection and factory settings.
        /// </summary>
        static DBOperator dboM = new DBOperator("ManConnString", "ManDBFactory");
        public CGetDeviceState()
        {
        }
        #region IGetDeviceState 成员

        /// <param name="DeviceIndex">设备名称</param>
        /// <param name="TaskIndex">监控任务编号</param>
        public int[] GetDeviceState(int DeviceIndex, int TaskIndex)
        {
            try
            {
                int ID = CGeneralFunction.GetManageTaskIndexfromMonitor(TaskIndex);//得到该任务在管理平台上的任务编号
                int Type = CGeneralFunction.GetManageTaskKindIndexFromMonitor(TaskIndex);
                // Only task kind 1 is checked; any other kind returns null without touching the
                // database.
                if (Type == 1)
                {
                    // The query result is only compared with null, so any matching row counts as
                    // confirmed.
                    object O = dboM.GetSingle("SELECT CONTROL_ID FROM IO_CONTROL WHERE (CONTROL_ID = " + ID + ") AND (CONTROL_STATUS = " + CGeneralFunction.TASKOUTCONFIRM + ")");//在管理数据库IO_CONTROL表中查询该记录
                    if (O != null)
                    {
                        // Index 1 holds the confirm status, index 2 echoes TaskIndex and index 5
                        // echoes DeviceIndex; for task 5 on device 12 this is {0, TASKOUTCONFIRM,
                        // 5, 0, 0, 12}.
                        return new int[6] { 0, CGeneralFunction.TASKOUTCONFIRM, TaskIndex,0, 0,DeviceIndex };//返回设备状态--表示出库作业已确认
                    }
                    else
                    {
                        return null;
                    }

                }
                else//其他情况暂不考虑
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Callers only get null, so the message, prefixed with the type name, is left here
                // for them to read.
                _commLayerError = this.ToString() + ":" + "GetDeviceState---" + ex.Message;
                return null;
            }
        }

        public string GetStringData(int DeviceIndex, int TaskIndex)
        {
            return "";
        }
        #endregion

    }
}
