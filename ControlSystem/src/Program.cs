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
            // Mono waits at its end for the workers that EndListen aborts, and one aborted inside a
            // read can block for good; the run has returned, so the process ends here.
            Environment.Exit(0);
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
