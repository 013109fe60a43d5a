/*
 * Holds the status strip where worker threads post their messages. It consists of a lazily created
 * single instance, read and write methods that switch to the UI thread through Invoke, and a timer
 * that blinks the last written item. FlashPanit stores the item that timerFlash_Tick toggles, and
 * only FlashPanit enables the timer, so the tick always has an item to work on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlSystem
{
    /// <summary>
    /// 监控界面：状态栏tsStatus显示各线程的提示信息
    /// </summary>
    public partial class FrmControlMonitor : Form
    {
        private static FrmControlMonitor _formInstance;
        /// <summary>
        /// 窗体的静态实例；必须在界面线程上先创建，工作线程才能调用它
        /// </summary>
        public static FrmControlMonitor FormInstance
        {
            // If no form exists, the getter creates one on the calling thread; Dispose clears the
            // field, so the next access builds a fresh form.
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmControlMonitor();
                }
                return _formInstance;
            }
            set { _formInstance = value; }
        }

        public FrmControlMonitor()
        {
            InitializeComponent();
            _formInstance = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            _formInstance = null;
        }

        /// <summary>
        /// 取得状态栏项目的文本
        /// </summary>
        /// <param name="objectName">状态栏项目名称，如tsStatus</param>
        public string GetObjectText(string objectName)
        {
            // The workers call this from their own threads: the read is done on the UI thread.
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, then returns its string.
                return (string)this.Invoke(new Func<string, string>(GetObjectText), objectName);
            }
            // An unknown name yields a null item, so reading Text throws.
            return statusStrip1.Items[objectName].Text;
        }

        /// <summary>
        /// 在状态栏项目上显示文本，flash为真时闪烁
        /// </summary>
        /// <param name="objectName">状态栏项目名称，如tsStatus</param>
        /// <param name="text">显示的文本</param>
        /// <param name="flash">是否闪烁</param>
        public void FlashPanit(string objectName, string text, bool flash)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string, string, bool>(FlashPanit), objectName, text, flash);
                return;
            }
            // Each call resets the item to the normal colour; passing flash as false stops the
            // blinking but keeps the text.
            flashItem = statusStrip1.Items[objectName];
            flashItem.Text = text;
            flashItem.BackColor = SystemColors.Control;
            timerFlash.Enabled = flash;
        }

        private ToolStripItem flashItem;

        private void timerFlash_Tick(object sender, EventArgs e)
        {
            // Each 500 ms tick swaps between red and the system colour, so the item blinks once
            // per second.
            flashItem.BackColor = (flashItem.BackColor == Color.Red) ? SystemColors.Control : Color.Red;
        }
    }
}
