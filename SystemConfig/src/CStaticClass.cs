using DBFactory;
using System.Data.SqlClient;

namespace SystemConfig
{ /// <summary>
  /// 静态类 public static 存放全局变量
  /// </summary>
    public static class CStaticClass
    {
        /// <summary>
        /// One shared DBOperator, which FrmItemTaskTypeEdit takes instead of creating its own.
        /// </summary>
        public static DBOperator dbo = new DBOperator();
       
    }
}
