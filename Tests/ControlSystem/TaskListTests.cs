/*
 * Checks that pressing FrmTaskList's 显示全部 button resets the shared search condition
 * CStaticClass.Monstatus to " F_Status<>-1 ".
 */
using System.Reflection;
using System.Windows.Forms;
using ControlSystem;
using Xunit;

namespace Tests.ControlSystem
{
    public class TaskListTests
    {
        // 显示全部 drops the condition of a search, so the step list shows every step again.
        [Fact]
        public void ShowAllDropsTheSearchCondition()
        {
            FrmTaskList.FormInstance = null;
            FrmTaskList frm = FrmTaskList.FormInstance;
            frm.Show();
            try
            {
                // A search condition is set first, so the assert can tell whether the click
                // replaced it.
                CStaticClass.Monstatus = " 调度任务索引='0' ";
                // button2 is a private field read by reflection; PerformClick raises its Click as
                // a user's click does.
                Button showAll = (Button)typeof(FrmTaskList).GetField("button2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                showAll.PerformClick();
                Assert.Equal(" F_Status<>-1 ", CStaticClass.Monstatus);
            }
            finally
            {
                frm.Close();
                FrmTaskList.FormInstance = null;
            }
        }
    }
}
