using System.Data;
using DBFactory;
using Xunit;

namespace Tests.Database
{
    // The calls every job makes through DBOperator, against the database db/schema.sql makes.
    public class DBOperatorTests
    {
        static DBOperator dbo = new DBOperator();

        [Fact]
        public void InsertReadAndDeleteMonitorTask()
        {
            dbo.ExecuteSql("delete from T_Monitor_Task where F_MonitorIndex=99901");
            // Inserts like the hand-command ones: F_Status, F_SendCount and the levels come from defaults.
            int rows = dbo.ExecuteSql("insert into T_Monitor_Task (F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_DeviceIndex,F_DeviceCommandIndex,F_StartTime) values (99901,20001,4,1001,2,@time)", dbo.GetParameter("@time", System.DateTime.Now));
            Assert.Equal(1, rows);
            Assert.True(dbo.Exists("select count(*) from T_Monitor_Task where F_MonitorIndex='99901'"));
            Assert.Equal(0, (int)dbo.GetSingle("select F_Status from dbo.T_Monitor_Task where F_MonitorIndex=99901"));
            DataView dv = dbo.ExceSQL("select F_SendCount,F_NumParam1 from T_Monitor_Task where F_MonitorIndex=99901").Tables[0].DefaultView;
            Assert.Equal(0, (int)dv[0]["F_SendCount"]);
            // GetMaxID takes the condition value as a value, not as SQL text.
            dbo.ExecuteSql("update T_Monitor_Task set F_TxtParam='条码99901' where F_MonitorIndex=99901");
            Assert.Equal(99902, dbo.GetMaxID("F_MonitorIndex", "T_Monitor_Task", "F_TxtParam", "条码99901"));
            dbo.ExceSQL("delete from T_Monitor_Task where F_MonitorIndex=99901");
            Assert.False(dbo.Exists("select count(*) from T_Monitor_Task where F_MonitorIndex=99901"));
            Assert.Null(dbo.GetSingle("select F_Status from T_Monitor_Task where F_MonitorIndex=99901"));
        }

        // CDisassembleTask and CControl roll back their transaction on failure and go on using
        // the same DBOperator, which still holds the finished transaction.
        [Fact]
        public void RolledBackTransactionLeavesNothingAndConnectionGoesOn()
        {
            dbo.TransBegin();
            dbo.ExecuteSql("insert into IO_CONTROL_APPLY (CONTROL_ID,CONTROL_APPLY_TYPE,CREATE_TIME) values (99902,1,@time)", dbo.GetParameter("@time", System.DateTime.Now));
            Assert.True(dbo.Exists("select count(*) from IO_CONTROL_APPLY where CONTROL_ID=99902"));
            dbo.TransRollback();
            Assert.False(dbo.Exists("select count(*) from IO_CONTROL_APPLY where CONTROL_ID=99902"));
            dbo.ExceSQL("update T_Base_Monitor_Task_Index set F_MonitorIndex=F_MonitorIndex");
        }

        // The T-SQL forms the code sends that PostgreSQL itself rejects.
        [Fact]
        public void TSqlFormsRun()
        {
            dbo.ExecuteSql("delete from T_Monitor_Task where F_MonitorIndex in (99903,99904)");
            dbo.ExecuteSql("insert into T_Monitor_Task (F_MonitorIndex,F_ManageTaskIndex,F_ManageTaskKindIndex,F_Status) values (99904,20002,4,1),(99903,20002,4,0)");
            // CControl.StartOrder: TOP with ORDER BY takes the lowest step.
            DataView dv = dbo.ExceSQL("select top 1  F_MonitorIndex as minMidx,f_status from T_Monitor_Task where F_ManageTaskIndex = 20002 ORDER BY F_MonitorIndex ASC").Tables[0].DefaultView;
            Assert.Equal(1, dv.Count);
            Assert.Equal(99903, (int)dv[0]["minMidx"]);
            Assert.Equal("0", dv[0]["F_Status"].ToString());
            // CCommonFunction.SendOrderSuccess: a number run into "and".
            dbo.ExceSQL("update T_Monitor_Task set F_Status=2 where F_MonitorIndex=" + 99904 + "and F_MonitorIndex<>" + 99903);
            Assert.Equal(2, (int)dbo.GetSingle("select F_Status from T_Monitor_Task where F_MonitorIndex=99904"));
            // FrmLaneGateEdit: a [bracketed] alias keeps its name; a bracket inside a literal stays.
            dv = dbo.ExceSQL("SELECT F_MonitorIndex AS  [出入口ｚ-ｘ-ｙ坐标], '[x]2and' AS t FROM T_Monitor_Task where F_MonitorIndex=99904").Tables[0].DefaultView;
            Assert.Equal("出入口ｚ-ｘ-ｙ坐标", dv.Table.Columns[0].ColumnName);
            Assert.Equal("[x]2and", dv[0]["t"]);
            dbo.ExecuteSql("delete from T_Monitor_Task where F_MonitorIndex in (99903,99904)");
        }
    }
}
