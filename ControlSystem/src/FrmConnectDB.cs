/*
 * A settings dialog that edits the stored connection string for either the dispatch database or
 * the interface database. On load, ConnectType selects the pair of setting keys to use. The
 * factory name and the connection string are read through a DBOperator, and the string is split
 * into key/value parts that fill four text boxes; the factory decides which key fills which box
 * and what the server label says. On OK, the user confirms, the server, service and user boxes are
 * checked for non-empty values, and a string is rebuilt in the factory's format and written back
 * under the same key. The application then exits or the dialog closes. The constructor and Dispose
 * keep one static instance in step with the live form, and ConnectType must be set before the form
 * loads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace ControlSystem
{
    /// <summary>
    /// 编辑数据库连接信息界面
    /// </summary>
    public class FrmConnectDB : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btOK;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
		private Label lblConnType;
		/// <summary>
		/// Holds the server name for SQL Server and Npgsql, and the provider name for OLE DB. For
		/// Oracle it shows a placeholder and is not written back.
		/// </summary>
		private TextBox tbserver;
		private Label lblserver;
		private Label label3;
		/// <summary>
		/// Holds the database name for SQL Server and Npgsql, and the Data Source value for Oracle
		/// and OLE DB.
		/// </summary>
		private TextBox tbdbService;
		private Label label4;
		private TextBox tbuid;
		private Label label5;
		/// <summary>
		/// Masked with '*'. It is the only box that save accepts when blank.
		/// </summary>
		private TextBox tbpwd;
        private Button btCancel;
        /// <summary>
        /// 数据库连接类型(Monitor或Manage)
        /// </summary>
        private string _connectType;
        /// <summary>
        /// 数据库工厂类
        /// </summary>
        string dbf;
        /// <summary>
        /// Used here only to read and write the connection setting keys, through GetValue and
        /// SetValue.
        /// </summary>
        private DBFactory.DBOperator dbo = new DBFactory.DBOperator(false);

        #region Dispose
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
            // Clearing the static reference makes the FormInstance getter build a new form next
            // time, because a disposed form cannot be shown again.
            _formInstance = null;
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// ControlBox is off, so the dialog has no title-bar close button and is left through the
        /// two buttons. TopMost keeps it above the other windows.
        /// </summary>
        private void InitializeComponent()
        {
			this.btOK = new System.Windows.Forms.Button();
			this.lblConnType = new System.Windows.Forms.Label();
			this.tbserver = new System.Windows.Forms.TextBox();
			this.lblserver = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbdbService = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbuid = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbpwd = new System.Windows.Forms.TextBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(179, 196);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "确\u3000\u3000认";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // lblConnType
            // 
            this.lblConnType.AutoSize = true;
            this.lblConnType.Location = new System.Drawing.Point(13, 9);
            this.lblConnType.Name = "lblConnType";
            this.lblConnType.Size = new System.Drawing.Size(65, 12);
            this.lblConnType.TabIndex = 1;
            this.lblConnType.Text = "数据库连接";
            // 
            // tbserver
            // 
            this.tbserver.Location = new System.Drawing.Point(143, 32);
            this.tbserver.Name = "tbserver";
            this.tbserver.Size = new System.Drawing.Size(205, 21);
            this.tbserver.TabIndex = 2;
            // 
            // lblserver
            // 
            this.lblserver.AutoSize = true;
            this.lblserver.Location = new System.Drawing.Point(12, 35);
            this.lblserver.Name = "lblserver";
            this.lblserver.Size = new System.Drawing.Size(125, 12);
            this.lblserver.TabIndex = 3;
            this.lblserver.Text = "数据库服务器计算机名";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "数据库服务名称";
            // 
            // tbdbService
            // 
            this.tbdbService.Location = new System.Drawing.Point(143, 70);
            this.tbdbService.Name = "tbdbService";
            this.tbdbService.Size = new System.Drawing.Size(205, 21);
            this.tbdbService.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "登录数据库的用户名";
            // 
            // tbuid
            // 
            this.tbuid.Location = new System.Drawing.Point(143, 107);
            this.tbuid.Name = "tbuid";
            this.tbuid.Size = new System.Drawing.Size(205, 21);
            this.tbuid.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 151);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "登录数据库的密码";
            // 
            // tbpwd
            // 
            this.tbpwd.Location = new System.Drawing.Point(143, 148);
            this.tbpwd.Name = "tbpwd";
            this.tbpwd.Size = new System.Drawing.Size(205, 21);
            this.tbpwd.TabIndex = 8;
            this.tbpwd.PasswordChar = '*';
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(273, 196);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 10;
            this.btCancel.Text = "取\u3000\u3000消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // FrmConnectDB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 241);
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbpwd);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbuid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbdbService);
            this.Controls.Add(this.lblserver);
            this.Controls.Add(this.tbserver);
            this.Controls.Add(this.lblConnType);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConnectDB";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "维护数据库连接配置文件";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmConnectDB_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// 设置或获取连接类型（Monitor、Manage）
        /// </summary>
        public string ConnectType
        {
            // Read by load and by both button handlers. Setting it after the form has loaded does
            // not refill the boxes, because load runs only once.
            set { _connectType = value; }
            get { return _connectType; }
        }
		
        #region 实例
        /// <summary>
        /// 窗体实例
        /// </summary>
        private static FrmConnectDB _formInstance;
        /// <summary>
        /// 设置或获取窗体的静态实例
        /// </summary>
        public static FrmConnectDB FormInstance
        {
            get
            {
                // Creates a new form when there is none, or when Dispose has cleared the
                // reference.
                if (_formInstance == null)
                {
                    _formInstance = new FrmConnectDB();
                }
                return _formInstance;
            }
            set
            {
                // Lets a caller replace the shared instance or clear it to null.
                _formInstance = value;
            }
        }
        #endregion
		
		public FrmConnectDB()
		{
			InitializeComponent();
            // Creating the form with new also replaces the shared instance, so FormInstance always
            // returns the most recently constructed form.
            _formInstance = this;
		}
		
		/// <summary>
		/// Runs once, when the form first loads. Any field that no part matches stays an empty
		/// string, so its box is shown empty.
		/// </summary>
		private void FrmConnectDB_Load(object sender, System.EventArgs e)
		{
			try
			{
                string[] myArray, myDBArray;
                string dbSever = "";
                string database = "";
                string uid = "";
                string pwd = "";
                // Parts are split on ';' and each part on its first '=' only. A value that
                // contains '=' therefore stays whole.
                char[] C1 = { '=' };
                char[] C2 = { ';' };
                // Any value other than "Manage", including null and "Monitor", reads and writes
                // the dispatch keys DBFactory and ConnString.
                if (_connectType == "Manage")
                {
                    dbf = dbo.GetValue("ManDBFactory");
                    this.lblConnType.Text = "接口据库连接配置信息维护";
                    myDBArray = dbo.GetValue("ManConnString").Split(C2);
                }
                else
                {
                    dbf = dbo.GetValue("DBFactory");
                    this.lblConnType.Text = "调度数据库连接配置信息维护";
                    myDBArray = dbo.GetValue("ConnString").Split(C2);
                }
                // Each part is split at its first '=' and the key is trimmed and compared
                // case-sensitively, so "Server" matches but "server" does not. A trailing ';'
                // produces an empty part, whose key "" falls to the default branch.
                for (int i = myDBArray.GetLowerBound(0); i <= myDBArray.GetUpperBound(0); i++)
                {
                    myArray = myDBArray[i].Split(C1, 2);
                    // The factory is checked again for every part, so the label is set once per
                    // part, always to the same text.
                    switch (dbf)
                    {
                        // The "MAX Pool Size" part that save appends falls to the empty default
                        // and is dropped here. Save appends it again.
                        case "SQLServerDBFactory":
                            this.lblserver.Text = "数据库服务器计算机名";
                            switch (myArray[0].Trim())
                            {
                                case "Server":
                                    dbSever = myArray[1].Trim();
                                    break;
                                case "database":
                                    database = myArray[1].Trim();
                                    break;
                                case "uid":
                                    uid = myArray[1].Trim();
                                    break;
                                case "pwd":
                                    pwd = myArray[1].Trim();
                                    break;
                                default:
                                 break;
                            }
                            break;
                        case "OracleDBFactory":
                            // The label tells the user the server value does not matter, because
                            // Oracle save writes only Data Source, User ID and Password.
                            this.lblserver.Text = "服务器名称（任意值）";
                            switch (myArray[0].Trim())
                            {
                                case "Data Source":
                                    database = myArray[1].Trim();
                                    break;
                                case "User ID":
                                    uid = myArray[1].Trim();
                                    break;
                                case "Password":
                                    pwd = myArray[1].Trim();
                                    break;
                                default:
                                    // Oracle strings have no server part. Any unmatched part, such
                                    // as "Unicode" or "MAX Pool Size", fills a placeholder so that
                                    // the non-empty server check on save passes.
                                    dbSever = "DBServer";
                                 break;
                            }
                            break;
                        // The OLE DB "Provider" part fills the server box, so the server check on
                        // save also requires a provider.
                        case "OleDBFactory":
                            this.lblserver.Text = "OLEDB数据库提供者";
                            switch (myArray[0].Trim())
                            {
                                case "Data Source":
                                    database = myArray[1].Trim();
                                    break;
                                case "User ID":
                                    uid = myArray[1].Trim();
                                    break;
                                case "Password":
                                    pwd = myArray[1].Trim();
                                    break;
                                case "Provider":
                                    dbSever = myArray[1].Trim();
                                    break;
                                default:
                                 break;
                            }
                            break;
                        // NpgsqlDBFactory and unknown factories land here. The string saved for
                        // Npgsql holds only Server, uid, pwd and database, which all match, so the
                        // reset below is not triggered by it.
                        default:
                            this.lblserver.Text = "数据库服务器计算机名";
                            switch (myArray[0].Trim())
                            {
                                case "Server":
                                    dbSever = myArray[1].Trim();
                                    break;
                                case "database":
                                    database = myArray[1].Trim();
                                    break;
                                case "uid":
                                    uid = myArray[1].Trim();
                                    break;
                                case "pwd":
                                    pwd = myArray[1].Trim();
                                    break;
                                default:
                                    // Every unmatched part resets server, user and database to
                                    // these defaults, overwriting values read from earlier parts.
                                    // Part order therefore decides the result: "Server=S1;Foo=x"
                                    // shows "(local)".
                                    dbSever = "(local)";
                                    uid = "SA";
                                    database = "ELROMEX";
                                    break;
                            }
                            break;
                    }
                }
                // The boxes are filled after all parts are read, so when a key appears twice, the
                // later part wins.
                this.tbserver.Text = dbSever;
                this.tbdbService.Text = database;
                this.tbuid.Text = uid ;
                this.tbpwd.Text = pwd;
			}
			catch(Exception myError)
			{
				throw(myError);
			}
		}
        /// <summary>
        /// 使用修改并保存后的数据库连接信息登录
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            // The user confirms before the fields are checked, so a rejected field needs another
            // confirmation after it is corrected.
            if(System.Windows.Forms.MessageBox.Show("您确认要保存数据库连接配置文件信息吗？", "操作提示：", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK) return;
            // Text made only of spaces counts as empty. Each failed check shows its own warning
            // and leaves the form open for correction.
            if (tbserver.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("数据库服务器计算机名不允许是空值！", "误操作提示：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return ;
            }
            if (tbdbService.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("数据库服务名称不允许是空值！", "误操作提示：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            if (tbuid.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("登录数据库的用户名不允许是空值！", "误操作提示：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return ;
            }
            try
            {
                // The key is chosen the same way as on load: only "Manage" writes ManConnString.
                string KeyValue = "";
                string SetValue = "";
                string pwd = "";
                if (_connectType == "Manage")
                    KeyValue = "ManConnString";
                else
                    KeyValue = "ConnString";
                // An empty password becomes null. String concatenation turns null into "", so the
                // saved text reads "pwd =;".
                if (tbpwd.Text.Trim() == "")
                    pwd = null;
                else
                    pwd = tbpwd.Text.Trim();
                // For any other dbf value, the SQL Server format is written, matching how load
                // reads it.
                switch (dbf)
                {
                    case "SQLServerDBFactory":
                    default:
                        // Example: server S1, user u, password p, database D gives "Server = S1 ;
                        // uid = u ; pwd =p; database = D ; MAX Pool Size = 512 ". Load reads this
                        // back because it trims both keys and values.
                        SetValue = "Server = " + this.tbserver.Text.Trim() + " ; uid = " + this.tbuid.Text.Trim() + " ; pwd =" + pwd + "; database = " + this.tbdbService.Text.Trim() + " ; MAX Pool Size = 512 ";
                        break;
                    case "OracleDBFactory":
                        // The server box is not written for Oracle. Only the data source, user and
                        // password are kept.
                        SetValue = "Data Source=" + this.tbdbService.Text.Trim() + " ; User ID= " + this.tbuid.Text.Trim() + " ; Password=" + pwd + "; Unicode=True ; MAX Pool Size = 512 ";
                        break;
                    case "OleDBFactory":
                        // The server box holds the OLE DB provider name here, matching the
                        // "Provider" key read at load.
                        SetValue = "Provider=" + this.tbserver.Text.Trim() + ";Data Source=" + this.tbdbService.Text.Trim() + " ; User ID= " + this.tbuid.Text.Trim() + " ; Password=" + pwd + " ; MAX Pool Size = 512 ";
                        break;
                    // Load has no case for this factory and reads its string in the default
                    // branch, which matches exactly these four keywords.
                    case "NpgsqlDBFactory":
                        // Npgsql takes the SQL Server keywords, but not "MAX Pool Size".
                        SetValue = "Server = " + this.tbserver.Text.Trim() + " ; uid = " + this.tbuid.Text.Trim() + " ; pwd =" + pwd + "; database = " + this.tbdbService.Text.Trim() + " ";
                        break;

                }
                // The string is stored exactly as built, and nothing here opens a connection to
                // test it.
                dbo.SetValue(KeyValue, SetValue);  
                // The new settings are only stored here. OK exits the whole application so that
                // they are used on the next start.
                if (System.Windows.Forms.MessageBox.Show("数据库连接配置文件信息保存成功！确认要退出本系统，重新启动程序吗？", "操作提示：", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
                {
                    System.Windows.Forms.Application.Exit();
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception myError)
            {
                throw (myError);
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // The form is closed first. For Monitor, the application also exits when the main
            // form's tray icon is not visible.
            this.Close();
            // Only the exact value "Monitor" is compared. A null ConnectType, which load treats
            // like Monitor, therefore never exits here, and neither does "Manage".
            if (_connectType == "Monitor")
            {
                // When the main form's tray icon is visible, the application keeps running after
                // the dialog closes.
                if (FrmMain.FormInstance.notifyIcon1.Visible != true)
                {
                    System.Windows.Forms.Application.Exit();
                }
            }
        }
    }
}
