/*
 * Edits one of two stored database connection strings in a dialog. On load the form asks dbo for
 * the DBFactory value and for either ManConnString or ConnString, chosen by ConnectType, splits
 * that string into key=value pairs and fills four text boxes; which keys it looks for depends on
 * the factory type. On OK it checks the fields, rebuilds a connection string in that factory's
 * format, hands it to dbo under the same key and offers to quit the program. One shared form is
 * reachable through FormInstance: the constructor registers each new form there and Dispose clears
 * it. ConnectType has to be set before the form loads, because Load reads it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SystemConfig;

namespace SystemConfig
{
    /// <summary>
    /// 维护数据库连接配置文件
    /// </summary>
    public partial class FrmConnectDB : System.Windows.Forms.Form
    {
        #region 全局变量
        /// <summary>
        /// Shared by load and save: both read the DBFactory value and the connection string through
        /// it, and save writes the rebuilt string back through it.
        /// </summary>
        DBFactory.DBOperator dbo = new DBFactory.DBOperator(false);

        /// <summary>
        /// Compared only against "Manage"; null or any other value selects the ConnString element
        /// in both load and save.
        /// </summary>
        private string _connectType;
        /// <summary>
        /// 设置数据库连接类型(Control还是Manage)
        /// </summary>
        public string ConnectType
        {
            get { return _connectType; }
            set { _connectType = value; }
        }

        private static FrmConnectDB _formInstance;
        /// <summary>
        /// 维护数据库连接配置文件
        /// </summary>
        public static FrmConnectDB FormInstance
        {
            // Creates a form only when none is registered; because the constructor and Dispose
            // also set _formInstance, a disposed form is not handed out again from here.
            get
            {
                if (FrmConnectDB._formInstance == null)
                    FrmConnectDB._formInstance = new FrmConnectDB();
                return FrmConnectDB._formInstance;
            }
            set { _formInstance = value; }
        }
        #endregion

        #region FrmConnectDB 窗体
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmConnectDB()
        {
            InitializeComponent();
            // Any new FrmConnectDB, even one made directly with new, replaces the previously
            // shared instance.
            _formInstance = this; //加这句是为了构造函数就传递FormInstance
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <remarks>
        /// 	<list type="table">
        ///     <listheader>
        ///       <term>名称</term>
        ///       <description>描述</description>
        ///     </listheader>
        ///     <item>
        ///       <term>事件描述</term>
        ///       <description>页面加载触发，对控件属性做初始化设置</description>
        ///     </item>
        ///   </list>
        /// </remarks>
        private void FrmConnectDB_Load(object sender, EventArgs e)
        {
            try
            {
                // Read on every load, so a changed DBFactory value takes effect the next time the
                // form is shown.
                string DBCType = dbo.GetValue("DBFactory");
                string[] arrStr;
                string strServer = "";     //数据库服务器名
                string strdbService = "";  //服务名称
                string struid = "";        //用户名
                string strpwd = "";        //密码

                char[] cSeparat1 = { '=' };
                char[] cSeparat2 = { ';' };

                // The element chosen here must match the one chosen in btOK_Click, so the string
                // shown is the one that gets replaced.
                if (_connectType == "Manage")
                {
                    lblConnType.Text = "管理数据库连接配置信息维护";
                    arrStr = dbo.GetValue("ManConnString").Split(cSeparat2);
                }
                else
                {
                    lblConnType.Text = "监控数据库连接配置信息维护";
                    arrStr = dbo.GetValue("ConnString").Split(cSeparat2);
                }

                int I;
                // Keys are trimmed and compared case-sensitively, so "server" in lower case is not
                // recognised by the SQL Server branch; when a key appears twice, the later piece
                // wins.
                for (I = arrStr.GetLowerBound(0); I <= arrStr.GetUpperBound(0); I++)
                {
                    // Split at the first '=' only, so a value that itself contains '=' is kept
                    // whole in str[1].
                    string[] str = arrStr[I].Split(cSeparat1, 2);

                    // Split always returns at least one element, so the label is set from DBCType
                    // even when the stored string is empty.
                    switch (DBCType)
                    {
                        case "SQLServerDBFactory":
                            lblserver.Text = "数据库服务器计算机名";
                            switch (str[0].Trim())
                            {
                                case "Server":
                                    strServer = str[1].Trim();
                                    break;
                                case "database":
                                    strdbService = str[1].Trim();
                                    break;
                                case "uid":
                                    struid = str[1].Trim();
                                    break;
                                case "pwd":
                                    strpwd = str[1].Trim();
                                    break;
                            }
                            break;
                        case "OracleDBFactory":
                            lblserver.Text = "服务器名称（可以填任何值）";
                            switch (str[0].Trim())
                            {
                                case "Data Source":   //oracle此处为服务器名
                                    strdbService = str[1].Trim();
                                    break;
                                case "User ID":
                                    struid = str[1].Trim();
                                    break;
                                case "Password":
                                    strpwd = str[1].Trim();
                                    break;
                                default:
                                    // For Oracle the server box is never written on save, but
                                    // btOK_Click rejects it when empty; any unmatched key, such as
                                    // the "MAX Pool Size" that save always appends, fills it with
                                    // 127.0.0.1.
                                    strServer = "127.0.0.1";
                                    break;
                            }
                            break;
                        case "OleDBFactory":
                            lblserver.Text = "OLEDB数据库提供者";
                            switch (str[0].Trim())
                            {
                                case "Data Source":
                                    strdbService = str[1].Trim();
                                    break;
                                case "User ID":
                                    struid = str[1].Trim();
                                    break;
                                case "Password":
                                    strpwd = str[1].Trim();
                                    break;
                                case "Provider":
                                    strServer = str[1].Trim();
                                    break;
                            }
                            break;
                        // Unrecognised factory types, NpgsqlDBFactory among them, are read with
                        // the SQL Server key names.
                        default:
                            lblserver.Text = "数据库服务器计算机名";
                            switch (str[0].Trim())
                            {
                                case "Server":
                                    strServer = str[1].Trim();
                                    break;
                                case "database":
                                    strdbService = str[1].Trim();
                                    break;
                                case "uid":
                                    struid = str[1].Trim();
                                    break;
                                case "pwd":
                                    strpwd = str[1].Trim();
                                    break;
                                // Any other key resets server, user and database to these defaults
                                // at the point where it appears. Example: "Server = h ; uid = u ;
                                // pwd =p; database = d ; MAX Pool Size = 512 " ends on the
                                // pool-size piece, leaving (local), SA and SSWCMS with password p.
                                default:
                                    strServer = "(local)";
                                    struid = "SA";
                                    strdbService = "SSWCMS";
                                    break;
                            }
                            break;
                    }
                }
                // The boxes are filled only after the loop, so each shows the last value parsed; a
                // key absent from the string leaves its box empty.
                tbserver.Text = strServer;
                tbdbService.Text = strdbService;
                tbuid.Text = struid;
                tbpwd.Text = strpwd;
            }
            catch (Exception ex)
            {
                // Errors from reading or parsing, such as a matched key with no '=' so that str[1]
                // does not exist, are passed on to the caller.
                throw ex;
            }
        }
        #endregion

        #region 确认连接
        /// <summary>
        /// 确认连接数据库
        /// </summary>
        /// <remarks>
        /// 	<list type="table">
        ///     <listheader>
        ///       <term>名称</term>
        ///       <description>描述</description>
        ///     </listheader>
        ///     <item>
        ///       <term>事件描述</term>
        ///       <description>确认连接数据库</description>
        ///     </item>
        ///   </list>
        /// </remarks>
        private void btOK_Click(object sender, EventArgs e)
        {
            // The confirmation comes first; then server, service and user are checked in that
            // order, and the first empty one stops the save. The password may be empty.
            if (MessageBox.Show("您确认要保存数据库连接配置文件信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            if (tbserver.Text.Trim().Length == 0)
            {
                MessageBox.Show("数据库服务器计算机名不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (tbdbService.Text.Trim().Length == 0)
            {
                MessageBox.Show("数据库服务名称不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (tbuid.Text.Trim().Length == 0)
            {
                MessageBox.Show("登录数据库的用户名不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                string DBCType = dbo.GetValue("DBFactory");
                string EleName = "";      //节点名称
                string conStr = "";       //数据库连接配置字符串
                string Pwd = "";          //密码
                if (_connectType == "Manage")
                    EleName = "ManConnString";
                else
                    EleName = "ConnString";

                // A blank password becomes null; concatenating null adds nothing, so the result
                // contains "pwd =;" or "Password= ;".
                if (tbpwd.Text.Trim() == "")
                    Pwd = null;
                else
                    Pwd = tbpwd.Text.Trim();

                // For an unrecognised DBFactory the SQL Server format is written, matching how load
                // reads it.
                switch (DBCType)
                {
                    // Example: server h, user u, password p and database d give "Server = h ; uid
                    // = u ; pwd =p; database = d ; MAX Pool Size = 512 ".
                    case "SQLServerDBFactory":
                    default:
                        conStr = "Server = " + tbserver.Text.Trim() + " ; uid = " + tbuid.Text.Trim() +
                        " ; pwd =" + Pwd + "; database = " + tbdbService.Text.Trim() + " ; MAX Pool Size = 512 ";
                        break;
                    // Only service, user and password are written; the server box is validated but
                    // not used.
                    case "OracleDBFactory":
                        conStr = "Data Source=" + tbdbService.Text.Trim() + " ; User ID= " +
                        tbuid.Text.Trim() + " ; Password=" + Pwd + " ; MAX Pool Size = 512 ";
                        break;
                    case "OleDBFactory":
                        // For OLE DB the server box holds the provider name, matching how load
                        // fills it from "Provider".
                        conStr = "Provider=" + tbserver.Text.Trim() + ";Data Source=" + tbdbService.Text.Trim() +
                        " ; User ID= " + tbuid.Text.Trim() + " ; Password=" + Pwd + " ; MAX Pool Size = 512 ";
                        break;
                    case "NpgsqlDBFactory":
                        // Npgsql takes the SQL Server key names but rejects "MAX Pool Size".
                        conStr = "Server = " + tbserver.Text.Trim() + " ; uid = " + tbuid.Text.Trim() +
                        " ; pwd =" + Pwd + "; database = " + tbdbService.Text.Trim();
                        break;
                }
                // Only the string built above is passed, so keys from the old string other than
                // those built here are not carried over.
                dbo.SetValue(EleName, conStr);
                // OK calls Application.Exit so the program can be started again; Cancel only
                // closes this dialog.
                if (MessageBox.Show("数据库连接配置文件信息保存成功！确认要退出本系统，重新启动程序吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    Application.Exit();
                else
                    this.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closes without writing anything.
            this.Close();
        }

        #endregion

        #region 释放资源及动态事件
        /// <summary>
        /// 窗体释放
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            // Cleared after base disposal so the next FormInstance access builds a new form
            // instead of returning this disposed one.
            _formInstance = null; //释放类中的静态构建的实例
        }
        #endregion
    }
}
