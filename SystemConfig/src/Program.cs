using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace SystemConfig
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run starts the VB application model, which calls OnCreateMainForm to pick the main
            // form.
            SingleInstanceApplication.Application.Run(args);
        }

        // Using VB to control the single instance application.
        // Add a reference to Microsft.VisualBasic.dll
        class SingleInstanceApplication : WindowsFormsApplicationBase
        {
            private static SingleInstanceApplication application;
            internal static SingleInstanceApplication Application
            {
                get {
                    if (application == null)
                        application = new SingleInstanceApplication();
                    return application;
                }
            }

            public SingleInstanceApplication()
            {
                // With this set, a second launch does not open another window; the running
                // instance receives the startup instead.
                this.IsSingleInstance = true;
            }

            protected override void OnCreateMainForm()
            {
                // The main form comes from FrmSystemConfig's shared instance rather than a new
                // one.
                this.MainForm = FrmSystemConfig.FormInstance;
                // Under Mono, FrmConnectDB's Application.Exit disposes the main form from inside
                // the dialog, and the quit it posts is lost with the main form's window: once the
                // dialog has returned, the loop is ended here.
                Form mainForm = this.MainForm;
                System.Windows.Forms.Application.Idle += delegate
                {
                    if (mainForm.IsDisposed && this.ApplicationContext.MainForm != null)
                    {
                        this.ApplicationContext.MainForm = null;
                        System.Windows.Forms.Application.Exit();
                    }
                };
            }
        }
    }
}
