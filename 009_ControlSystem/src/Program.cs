using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace ControlSystem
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
                this.IsSingleInstance = true;
            }

            protected override bool OnStartup(StartupEventArgs eventArgs)
            {
                return FrmMain.FormInstance.ConnectDBsOK();
            }

            protected override void OnCreateMainForm()
            {
                this.MainForm = FrmMain.FormInstance;
            }
        }
    }
}
