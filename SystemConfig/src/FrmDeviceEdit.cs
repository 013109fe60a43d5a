/*
 * Maintains the T_Base_Device table from one form: the query tab's search and show-all buttons
 * fill the grid from CommonSql, and the grid's context menu copies the current row into one of
 * five edit tabs. The main tab's save validates the boxes for the chosen communication type, then
 * runs an insert, or an update when an edit menu item has set IfUpdate. Each of the other edit
 * tabs writes one column (the binding list, f_loop, f_pause or f_containertype) and reloads the
 * grid with that device. Every query runs on the shared dbo connection, which the constructor
 * opens. FormInstance keeps a single form that callers can switch into selection mode.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DBFactory;
using Microsoft.VisualBasic;

namespace SystemConfig
{
    /// <summary>
    /// The form's working state is the IfUpdate flag, the three caller flags and the grid's current
    /// row. Handlers read values from that row or from the index boxes and write straight to the
    /// database with SQL text built in place.
    /// </summary>
    public class FrmDeviceEdit : Form   //设备信息维护
    {
        public FrmDeviceEdit()
        {
            InitializeComponent();
            // Recording the instance here means that a form built with new, and not through
            // FormInstance, also becomes the one that FormInstance hands out afterwards.
            _formInstance = this;
            // Opens the shared database connection as soon as the form is constructed. Load and
            // every handler then run their queries on it.
            dbo.Open();
        }

        #region 界面新增代码
        /// <summary>
        /// The component container holds only the context menu, the one control created with it.
        /// The other controls are released by the base Form through its control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
           {
               if (disposing)
               {
                   if (components != null)
                   {
                       components.Dispose();
                       _formInstance = null;
                   }
               }
               base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, wires each event handler and lays out six tab pages above the
        /// grid. The grid is read-only and refuses added or deleted rows, so rows change only
        /// through the handlers' SQL, and its context menu is the way into the five edit tabs. The
        /// three parameter group boxes share one position and start hidden. cbLockedState starts as
        /// "0:空闲", which btSave compares exactly. The serial and socket boxes start with sample
        /// values, and the update writes those whatever type is chosen unless they are changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.btBack = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chbCreateLock = new System.Windows.Forms.CheckBox();
            this.chbCollectPut = new System.Windows.Forms.CheckBox();
            this.chbNeedOptimize = new System.Windows.Forms.CheckBox();
            this.tbControlName = new System.Windows.Forms.TextBox();
            this.lblctrolname = new System.Windows.Forms.Label();
            this.lblpic = new System.Windows.Forms.Label();
            this.cbPicture = new System.Windows.Forms.ComboBox();
            this.pbPicture = new System.Windows.Forms.PictureBox();
            this.chbDeviceVisual = new System.Windows.Forms.CheckBox();
            this.chbWaitPallet = new System.Windows.Forms.CheckBox();
            this.chbEndNode = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cbLockedState = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btSave = new System.Windows.Forms.Button();
            this.btNull = new System.Windows.Forms.Button();
            this.tbDeviceName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btDeviceKind = new System.Windows.Forms.Button();
            this.tbDeviceKindIndex = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCommType = new System.Windows.Forms.ComboBox();
            this.tbDeviceIndex = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbCp5611 = new System.Windows.Forms.GroupBox();
            this.tbAddress2 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.tbGetLength = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbSendLength = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gbSerialPort = new System.Windows.Forms.GroupBox();
            this.tbCommSettings = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbSockects = new System.Windows.Forms.GroupBox();
            this.tbremoteport = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbremoteIP = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tblocalport = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tblocalIP = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.button2 = new System.Windows.Forms.Button();
            this.tbContent = new System.Windows.Forms.TextBox();
            this.btNullQuery = new System.Windows.Forms.Button();
            this.btQuery = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tbDeviceIndex1 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.button27 = new System.Windows.Forms.Button();
            this.button28 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button19 = new System.Windows.Forms.Button();
            this.button20 = new System.Windows.Forms.Button();
            this.button17 = new System.Windows.Forms.Button();
            this.button18 = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.cbBindingDeviceIndex = new System.Windows.Forms.ComboBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tbDeviceIndex2 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.btSaveJITLoop = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.cbLoopButton = new System.Windows.Forms.ComboBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tbDeviceIndex3 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.btSaveWIAPause = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.cbPauseWeighButton = new System.Windows.Forms.ComboBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tbDeviceIndex4 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btSaveContainer = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.cbContainerType = new System.Windows.Forms.ComboBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btSelectOK = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPicture)).BeginInit();
            this.gbCp5611.SuspendLayout();
            this.gbSerialPort.SuspendLayout();
            this.gbSockects.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmEdit,
            this.toolStripSeparator1,
            this.tsmDel,
            this.toolStripSeparator2,
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.toolStripMenuItem3,
            this.toolStripSeparator4,
            this.toolStripMenuItem2,
            this.toolStripSeparator5,
            this.toolStripMenuItem4});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(257, 166);
            // 
            // tsmEdit
            // 
            this.tsmEdit.Name = "tsmEdit";
            this.tsmEdit.Size = new System.Drawing.Size(256, 22);
            this.tsmEdit.Text = "修改设备信息";
            this.tsmEdit.Click += new System.EventHandler(this.tsmEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(253, 6);
            // 
            // tsmDel
            // 
            this.tsmDel.Name = "tsmDel";
            this.tsmDel.Size = new System.Drawing.Size(256, 22);
            this.tsmDel.Text = "删除设备信息";
            this.tsmDel.Click += new System.EventHandler(this.tsmDel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(253, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(256, 22);
            this.toolStripMenuItem1.Text = "修改捆绑设备信息";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(253, 6);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(256, 22);
            this.toolStripMenuItem3.Text = "修改WIA暂停称料请求信息";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(253, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(256, 22);
            this.toolStripMenuItem2.Text = "修改JIT开车到空位请求信息";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(253, 6);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(256, 22);
            this.toolStripMenuItem4.Text = "修改JIT/WIA容器类型检测光电信息";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // btBack
            // 
            this.btBack.Location = new System.Drawing.Point(919, 230);
            this.btBack.Name = "btBack";
            this.btBack.Size = new System.Drawing.Size(54, 21);
            this.btBack.TabIndex = 13;
            this.btBack.Text = "返回";
            this.btBack.UseVisualStyleBackColor = true;
            this.btBack.Click += new System.EventHandler(this.btBack_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Location = new System.Drawing.Point(12, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(901, 262);
            this.tabControl1.TabIndex = 16;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chbCreateLock);
            this.tabPage1.Controls.Add(this.chbCollectPut);
            this.tabPage1.Controls.Add(this.chbNeedOptimize);
            this.tabPage1.Controls.Add(this.tbControlName);
            this.tabPage1.Controls.Add(this.lblctrolname);
            this.tabPage1.Controls.Add(this.lblpic);
            this.tabPage1.Controls.Add(this.cbPicture);
            this.tabPage1.Controls.Add(this.pbPicture);
            this.tabPage1.Controls.Add(this.chbDeviceVisual);
            this.tabPage1.Controls.Add(this.chbWaitPallet);
            this.tabPage1.Controls.Add(this.chbEndNode);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.cbLockedState);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.btSave);
            this.tabPage1.Controls.Add(this.btNull);
            this.tabPage1.Controls.Add(this.tbDeviceName);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.btDeviceKind);
            this.tabPage1.Controls.Add(this.tbDeviceKindIndex);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.cbCommType);
            this.tabPage1.Controls.Add(this.tbDeviceIndex);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.gbCp5611);
            this.tabPage1.Controls.Add(this.gbSerialPort);
            this.tabPage1.Controls.Add(this.gbSockects);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(893, 237);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "维护设备信息";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chbCreateLock
            // 
            this.chbCreateLock.AutoSize = true;
            this.chbCreateLock.Location = new System.Drawing.Point(15, 184);
            this.chbCreateLock.Name = "chbCreateLock";
            this.chbCreateLock.Size = new System.Drawing.Size(138, 16);
            this.chbCreateLock.TabIndex = 67;
            this.chbCreateLock.Text = "禁止自动回收JIT空桶";
            this.chbCreateLock.UseVisualStyleBackColor = true;
            // 
            // chbCollectPut
            // 
            this.chbCollectPut.AutoSize = true;
            this.chbCollectPut.Location = new System.Drawing.Point(430, 118);
            this.chbCollectPut.Name = "chbCollectPut";
            this.chbCollectPut.Size = new System.Drawing.Size(132, 16);
            this.chbCollectPut.TabIndex = 66;
            this.chbCollectPut.Text = "此节点需要货物集放";
            this.chbCollectPut.UseVisualStyleBackColor = true;
            // 
            // chbNeedOptimize
            // 
            this.chbNeedOptimize.AutoSize = true;
            this.chbNeedOptimize.Location = new System.Drawing.Point(273, 118);
            this.chbNeedOptimize.Name = "chbNeedOptimize";
            this.chbNeedOptimize.Size = new System.Drawing.Size(132, 16);
            this.chbNeedOptimize.TabIndex = 65;
            this.chbNeedOptimize.Text = "此节点需要优化调度";
            this.chbNeedOptimize.UseVisualStyleBackColor = true;
            // 
            // tbControlName
            // 
            this.tbControlName.Location = new System.Drawing.Point(486, 150);
            this.tbControlName.Name = "tbControlName";
            this.tbControlName.Size = new System.Drawing.Size(76, 21);
            this.tbControlName.TabIndex = 64;
            this.tbControlName.Visible = false;
            // 
            // lblctrolname
            // 
            this.lblctrolname.AutoSize = true;
            this.lblctrolname.Location = new System.Drawing.Point(337, 154);
            this.lblctrolname.Name = "lblctrolname";
            this.lblctrolname.Size = new System.Drawing.Size(149, 12);
            this.lblctrolname.TabIndex = 63;
            this.lblctrolname.Text = "监控界面上的图形控件名称";
            this.lblctrolname.Visible = false;
            // 
            // lblpic
            // 
            this.lblpic.AutoSize = true;
            this.lblpic.Location = new System.Drawing.Point(117, 154);
            this.lblpic.Name = "lblpic";
            this.lblpic.Size = new System.Drawing.Size(65, 12);
            this.lblpic.TabIndex = 62;
            this.lblpic.Text = "图片源名称";
            this.lblpic.Visible = false;
            // 
            // cbPicture
            // 
            this.cbPicture.FormattingEnabled = true;
            this.cbPicture.Items.AddRange(new object[] {
            "Stack1.ico",
            "Conveyor1.bmp",
            "Conveyor2.bmp",
            "Conveyor3.bmp",
            "Conveyor4.bmp",
            "Conveyor5.bmp",
            "Conveyor6.bmp",
            "Conveyor7.bmp",
            "CARD3.bmp",
            "Scanner.bmp"});
            this.cbPicture.Location = new System.Drawing.Point(188, 151);
            this.cbPicture.Name = "cbPicture";
            this.cbPicture.Size = new System.Drawing.Size(86, 20);
            this.cbPicture.TabIndex = 61;
            this.cbPicture.Visible = false;
            this.cbPicture.SelectedIndexChanged += new System.EventHandler(this.cbPicture_SelectedIndexChanged);
            // 
            // pbPicture
            // 
            this.pbPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbPicture.Location = new System.Drawing.Point(273, 140);
            this.pbPicture.Name = "pbPicture";
            this.pbPicture.Size = new System.Drawing.Size(58, 30);
            this.pbPicture.TabIndex = 60;
            this.pbPicture.TabStop = false;
            this.pbPicture.Visible = false;
            // 
            // chbDeviceVisual
            // 
            this.chbDeviceVisual.AutoSize = true;
            this.chbDeviceVisual.Location = new System.Drawing.Point(15, 154);
            this.chbDeviceVisual.Name = "chbDeviceVisual";
            this.chbDeviceVisual.Size = new System.Drawing.Size(96, 16);
            this.chbDeviceVisual.TabIndex = 59;
            this.chbDeviceVisual.Text = "设备动画显示";
            this.chbDeviceVisual.UseVisualStyleBackColor = true;
            this.chbDeviceVisual.CheckedChanged += new System.EventHandler(this.chbDeviceVisual_CheckedChanged);
            // 
            // chbWaitPallet
            // 
            this.chbWaitPallet.AutoSize = true;
            this.chbWaitPallet.Location = new System.Drawing.Point(129, 118);
            this.chbWaitPallet.Name = "chbWaitPallet";
            this.chbWaitPallet.Size = new System.Drawing.Size(132, 16);
            this.chbWaitPallet.TabIndex = 58;
            this.chbWaitPallet.Text = "此节点可以暂停托盘";
            this.chbWaitPallet.UseVisualStyleBackColor = true;
            // 
            // chbEndNode
            // 
            this.chbEndNode.AutoSize = true;
            this.chbEndNode.Location = new System.Drawing.Point(15, 118);
            this.chbEndNode.Name = "chbEndNode";
            this.chbEndNode.Size = new System.Drawing.Size(108, 16);
            this.chbEndNode.TabIndex = 57;
            this.chbEndNode.Text = "是端头节点设备";
            this.chbEndNode.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 89);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 40;
            this.label15.Text = "设备状态";
            // 
            // cbLockedState
            // 
            this.cbLockedState.FormattingEnabled = true;
            this.cbLockedState.Items.AddRange(new object[] {
            "0:空闲",
            "-1:停用"});
            this.cbLockedState.Location = new System.Drawing.Point(72, 86);
            this.cbLockedState.Name = "cbLockedState";
            this.cbLockedState.Size = new System.Drawing.Size(110, 20);
            this.cbLockedState.TabIndex = 39;
            this.cbLockedState.Text = "0:空闲";
            this.cbLockedState.SelectedIndexChanged += new System.EventHandler(this.cbLockedState_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(354, 214);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(68, 21);
            this.button1.TabIndex = 37;
            this.button1.Text = "撤销修改";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(508, 214);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(54, 21);
            this.btSave.TabIndex = 35;
            this.btSave.Text = "保存";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // btNull
            // 
            this.btNull.Location = new System.Drawing.Point(236, 214);
            this.btNull.Name = "btNull";
            this.btNull.Size = new System.Drawing.Size(54, 21);
            this.btNull.TabIndex = 34;
            this.btNull.Text = "清空";
            this.btNull.UseVisualStyleBackColor = true;
            this.btNull.Click += new System.EventHandler(this.btNull_Click);
            // 
            // tbDeviceName
            // 
            this.tbDeviceName.Location = new System.Drawing.Point(442, 9);
            this.tbDeviceName.Name = "tbDeviceName";
            this.tbDeviceName.Size = new System.Drawing.Size(144, 21);
            this.tbDeviceName.TabIndex = 31;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(387, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 30;
            this.label3.Text = "设备名称";
            // 
            // btDeviceKind
            // 
            this.btDeviceKind.Location = new System.Drawing.Point(327, 9);
            this.btDeviceKind.Name = "btDeviceKind";
            this.btDeviceKind.Size = new System.Drawing.Size(54, 21);
            this.btDeviceKind.TabIndex = 29;
            this.btDeviceKind.Text = "检索";
            this.btDeviceKind.UseVisualStyleBackColor = true;
            this.btDeviceKind.Click += new System.EventHandler(this.btDeviceKind_Click);
            // 
            // tbDeviceKindIndex
            // 
            this.tbDeviceKindIndex.Location = new System.Drawing.Point(254, 9);
            this.tbDeviceKindIndex.Name = "tbDeviceKindIndex";
            this.tbDeviceKindIndex.Size = new System.Drawing.Size(76, 21);
            this.tbDeviceKindIndex.TabIndex = 28;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(173, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 27;
            this.label2.Text = "设备类型索引";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 33;
            this.label4.Text = "通讯接口类型";
            // 
            // cbCommType
            // 
            this.cbCommType.FormattingEnabled = true;
            this.cbCommType.Location = new System.Drawing.Point(89, 43);
            this.cbCommType.Name = "cbCommType";
            this.cbCommType.Size = new System.Drawing.Size(148, 20);
            this.cbCommType.TabIndex = 32;
            this.cbCommType.SelectedIndexChanged += new System.EventHandler(this.cbCommType_SelectedIndexChanged);
            // 
            // tbDeviceIndex
            // 
            this.tbDeviceIndex.Location = new System.Drawing.Point(89, 9);
            this.tbDeviceIndex.Name = "tbDeviceIndex";
            this.tbDeviceIndex.Size = new System.Drawing.Size(76, 21);
            this.tbDeviceIndex.TabIndex = 26;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 25;
            this.label1.Text = "设备唯一索引";
            // 
            // gbCp5611
            // 
            this.gbCp5611.Controls.Add(this.tbAddress2);
            this.gbCp5611.Controls.Add(this.label24);
            this.gbCp5611.Controls.Add(this.textBox1);
            this.gbCp5611.Controls.Add(this.tbGetLength);
            this.gbCp5611.Controls.Add(this.label9);
            this.gbCp5611.Controls.Add(this.tbSendLength);
            this.gbCp5611.Controls.Add(this.label7);
            this.gbCp5611.Controls.Add(this.tbAddress);
            this.gbCp5611.Controls.Add(this.label8);
            this.gbCp5611.Location = new System.Drawing.Point(243, 36);
            this.gbCp5611.Name = "gbCp5611";
            this.gbCp5611.Size = new System.Drawing.Size(473, 76);
            this.gbCp5611.TabIndex = 21;
            this.gbCp5611.TabStop = false;
            this.gbCp5611.Text = "CP5611卡通讯";
            this.gbCp5611.Visible = false;
            // 
            // tbAddress2
            // 
            this.tbAddress2.Location = new System.Drawing.Point(337, 11);
            this.tbAddress2.Name = "tbAddress2";
            this.tbAddress2.Size = new System.Drawing.Size(31, 21);
            this.tbAddress2.TabIndex = 13;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(240, 15);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(89, 12);
            this.label24.TabIndex = 12;
            this.label24.Text = "DBW2区起始地址";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 38);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(464, 35);
            this.textBox1.TabIndex = 11;
            this.textBox1.Text = "举例如下：DBX2.0，起始地址是2，接收字节数是1/8；DBX3.4起始地址是3，接收字节数是5/8";
            // 
            // tbGetLength
            // 
            this.tbGetLength.Location = new System.Drawing.Point(427, 11);
            this.tbGetLength.Name = "tbGetLength";
            this.tbGetLength.Size = new System.Drawing.Size(40, 21);
            this.tbGetLength.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(374, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 8;
            this.label9.Text = "接收字数";
            // 
            // tbSendLength
            // 
            this.tbSendLength.Location = new System.Drawing.Point(189, 11);
            this.tbSendLength.Name = "tbSendLength";
            this.tbSendLength.Size = new System.Drawing.Size(44, 21);
            this.tbSendLength.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(134, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "发送字数";
            // 
            // tbAddress
            // 
            this.tbAddress.Location = new System.Drawing.Point(97, 10);
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(33, 21);
            this.tbAddress.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(2, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 12);
            this.label8.TabIndex = 4;
            this.label8.Text = "DBW1区起始地址";
            // 
            // gbSerialPort
            // 
            this.gbSerialPort.Controls.Add(this.tbCommSettings);
            this.gbSerialPort.Controls.Add(this.label5);
            this.gbSerialPort.Controls.Add(this.tbPort);
            this.gbSerialPort.Controls.Add(this.label6);
            this.gbSerialPort.Location = new System.Drawing.Point(243, 36);
            this.gbSerialPort.Name = "gbSerialPort";
            this.gbSerialPort.Size = new System.Drawing.Size(343, 37);
            this.gbSerialPort.TabIndex = 36;
            this.gbSerialPort.TabStop = false;
            this.gbSerialPort.Text = "自由口通讯";
            this.gbSerialPort.Visible = false;
            // 
            // tbCommSettings
            // 
            this.tbCommSettings.Location = new System.Drawing.Point(189, 11);
            this.tbCommSettings.Name = "tbCommSettings";
            this.tbCommSettings.Size = new System.Drawing.Size(123, 21);
            this.tbCommSettings.TabIndex = 7;
            this.tbCommSettings.Text = "9600，None，8，One";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(108, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "通讯参数设置";
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(66, 10);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(37, 21);
            this.tbPort.TabIndex = 5;
            this.tbPort.Text = "1";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "串口编号";
            // 
            // gbSockects
            // 
            this.gbSockects.Controls.Add(this.tbremoteport);
            this.gbSockects.Controls.Add(this.label11);
            this.gbSockects.Controls.Add(this.tbremoteIP);
            this.gbSockects.Controls.Add(this.label14);
            this.gbSockects.Controls.Add(this.tblocalport);
            this.gbSockects.Controls.Add(this.label12);
            this.gbSockects.Controls.Add(this.tblocalIP);
            this.gbSockects.Controls.Add(this.label13);
            this.gbSockects.Location = new System.Drawing.Point(243, 36);
            this.gbSockects.Name = "gbSockects";
            this.gbSockects.Size = new System.Drawing.Size(343, 76);
            this.gbSockects.TabIndex = 38;
            this.gbSockects.TabStop = false;
            this.gbSockects.Text = "Sockets通讯";
            this.gbSockects.Visible = false;
            // 
            // tbremoteport
            // 
            this.tbremoteport.Location = new System.Drawing.Point(239, 44);
            this.tbremoteport.Name = "tbremoteport";
            this.tbremoteport.Size = new System.Drawing.Size(44, 21);
            this.tbremoteport.TabIndex = 11;
            this.tbremoteport.Text = "11000";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(185, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 10;
            this.label11.Text = "远程端口";
            // 
            // tbremoteIP
            // 
            this.tbremoteIP.Location = new System.Drawing.Point(53, 44);
            this.tbremoteIP.Name = "tbremoteIP";
            this.tbremoteIP.Size = new System.Drawing.Size(115, 21);
            this.tbremoteIP.TabIndex = 9;
            this.tbremoteIP.Text = "192.168.1.1";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(9, 50);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 12);
            this.label14.TabIndex = 8;
            this.label14.Text = "远程IP";
            // 
            // tblocalport
            // 
            this.tblocalport.Location = new System.Drawing.Point(239, 14);
            this.tblocalport.Name = "tblocalport";
            this.tblocalport.Size = new System.Drawing.Size(44, 21);
            this.tblocalport.TabIndex = 7;
            this.tblocalport.Text = "11000";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(185, 20);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 6;
            this.label12.Text = "本地端口";
            // 
            // tblocalIP
            // 
            this.tblocalIP.Location = new System.Drawing.Point(53, 14);
            this.tblocalIP.Name = "tblocalIP";
            this.tblocalIP.Size = new System.Drawing.Size(115, 21);
            this.tblocalIP.TabIndex = 5;
            this.tblocalIP.Text = "192.168.1.10";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(9, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "本地IP";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.button2);
            this.tabPage2.Controls.Add(this.tbContent);
            this.tabPage2.Controls.Add(this.btNullQuery);
            this.tabPage2.Controls.Add(this.btQuery);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.cbField);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(893, 237);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "查询设备信息";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(478, 105);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(74, 21);
            this.button2.TabIndex = 40;
            this.button2.Text = "显示全部";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tbContent
            // 
            this.tbContent.Location = new System.Drawing.Point(301, 63);
            this.tbContent.Name = "tbContent";
            this.tbContent.Size = new System.Drawing.Size(145, 21);
            this.tbContent.TabIndex = 39;
            // 
            // btNullQuery
            // 
            this.btNullQuery.Location = new System.Drawing.Point(227, 105);
            this.btNullQuery.Name = "btNullQuery";
            this.btNullQuery.Size = new System.Drawing.Size(54, 21);
            this.btNullQuery.TabIndex = 38;
            this.btNullQuery.Text = "清空";
            this.btNullQuery.UseVisualStyleBackColor = true;
            this.btNullQuery.Click += new System.EventHandler(this.btNullQuery_Click);
            // 
            // btQuery
            // 
            this.btQuery.Location = new System.Drawing.Point(372, 105);
            this.btQuery.Name = "btQuery";
            this.btQuery.Size = new System.Drawing.Size(74, 21);
            this.btQuery.TabIndex = 36;
            this.btQuery.Text = "开始查询";
            this.btQuery.UseVisualStyleBackColor = true;
            this.btQuery.Click += new System.EventHandler(this.btQuery_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(84, 67);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 35;
            this.label10.Text = "选择查询方法";
            // 
            // cbField
            // 
            this.cbField.FormattingEnabled = true;
            this.cbField.Items.AddRange(new object[] {
            "设备索引",
            "设备名称",
            "设备类型索引",
            "设备类型名称",
            "通讯接口类型"});
            this.cbField.Location = new System.Drawing.Point(167, 64);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(128, 20);
            this.cbField.TabIndex = 34;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.tbDeviceIndex1);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.button27);
            this.tabPage3.Controls.Add(this.button28);
            this.tabPage3.Controls.Add(this.listBox1);
            this.tabPage3.Controls.Add(this.button19);
            this.tabPage3.Controls.Add(this.button20);
            this.tabPage3.Controls.Add(this.button17);
            this.tabPage3.Controls.Add(this.button18);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.cbBindingDeviceIndex);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(893, 237);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "捆绑光电探物设备信息维护";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tbDeviceIndex1
            // 
            this.tbDeviceIndex1.Location = new System.Drawing.Point(93, 19);
            this.tbDeviceIndex1.Name = "tbDeviceIndex1";
            this.tbDeviceIndex1.Size = new System.Drawing.Size(72, 21);
            this.tbDeviceIndex1.TabIndex = 89;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(4, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(89, 12);
            this.label17.TabIndex = 88;
            this.label17.Text = "主设备唯一索引";
            // 
            // button27
            // 
            this.button27.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button27.Location = new System.Drawing.Point(370, 144);
            this.button27.Name = "button27";
            this.button27.Size = new System.Drawing.Size(42, 23);
            this.button27.TabIndex = 87;
            this.button27.Text = "↓";
            this.button27.UseVisualStyleBackColor = true;
            this.button27.Click += new System.EventHandler(this.button27_Click);
            // 
            // button28
            // 
            this.button28.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button28.Location = new System.Drawing.Point(370, 122);
            this.button28.Name = "button28";
            this.button28.Size = new System.Drawing.Size(42, 23);
            this.button28.TabIndex = 86;
            this.button28.Text = "↑";
            this.button28.UseVisualStyleBackColor = true;
            this.button28.Click += new System.EventHandler(this.button28_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(418, 58);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(185, 112);
            this.listBox1.TabIndex = 85;
            // 
            // button19
            // 
            this.button19.Location = new System.Drawing.Point(370, 80);
            this.button19.Name = "button19";
            this.button19.Size = new System.Drawing.Size(42, 23);
            this.button19.TabIndex = 84;
            this.button19.Text = "删除";
            this.button19.UseVisualStyleBackColor = true;
            this.button19.Click += new System.EventHandler(this.button19_Click);
            // 
            // button20
            // 
            this.button20.Location = new System.Drawing.Point(370, 58);
            this.button20.Name = "button20";
            this.button20.Size = new System.Drawing.Size(42, 23);
            this.button20.TabIndex = 83;
            this.button20.Text = "增加";
            this.button20.UseVisualStyleBackColor = true;
            this.button20.Click += new System.EventHandler(this.button20_Click);
            // 
            // button17
            // 
            this.button17.Location = new System.Drawing.Point(500, 191);
            this.button17.Name = "button17";
            this.button17.Size = new System.Drawing.Size(54, 21);
            this.button17.TabIndex = 82;
            this.button17.Text = "保存";
            this.button17.UseVisualStyleBackColor = true;
            this.button17.Click += new System.EventHandler(this.button17_Click);
            // 
            // button18
            // 
            this.button18.Location = new System.Drawing.Point(315, 191);
            this.button18.Name = "button18";
            this.button18.Size = new System.Drawing.Size(54, 21);
            this.button18.TabIndex = 81;
            this.button18.Text = "清空";
            this.button18.UseVisualStyleBackColor = true;
            this.button18.Click += new System.EventHandler(this.button18_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(171, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(197, 12);
            this.label16.TabIndex = 80;
            this.label16.Text = "与此设备捆绑在一起的光电探物开关";
            // 
            // cbBindingDeviceIndex
            // 
            this.cbBindingDeviceIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBindingDeviceIndex.FormattingEnabled = true;
            this.cbBindingDeviceIndex.Items.AddRange(new object[] {
            "入库",
            "出库"});
            this.cbBindingDeviceIndex.Location = new System.Drawing.Point(376, 18);
            this.cbBindingDeviceIndex.Name = "cbBindingDeviceIndex";
            this.cbBindingDeviceIndex.Size = new System.Drawing.Size(185, 20);
            this.cbBindingDeviceIndex.TabIndex = 79;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.tbDeviceIndex2);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Controls.Add(this.btSaveJITLoop);
            this.tabPage4.Controls.Add(this.label19);
            this.tabPage4.Controls.Add(this.cbLoopButton);
            this.tabPage4.Location = new System.Drawing.Point(4, 21);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(893, 237);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "JIT的开车到空位的请求按钮信息维护";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // tbDeviceIndex2
            // 
            this.tbDeviceIndex2.Location = new System.Drawing.Point(166, 30);
            this.tbDeviceIndex2.Name = "tbDeviceIndex2";
            this.tbDeviceIndex2.Size = new System.Drawing.Size(73, 21);
            this.tbDeviceIndex2.TabIndex = 94;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(77, 33);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(89, 12);
            this.label18.TabIndex = 93;
            this.label18.Text = "主设备唯一索引";
            // 
            // btSaveJITLoop
            // 
            this.btSaveJITLoop.Location = new System.Drawing.Point(611, 88);
            this.btSaveJITLoop.Name = "btSaveJITLoop";
            this.btSaveJITLoop.Size = new System.Drawing.Size(54, 21);
            this.btSaveJITLoop.TabIndex = 92;
            this.btSaveJITLoop.Text = "保存";
            this.btSaveJITLoop.UseVisualStyleBackColor = true;
            this.btSaveJITLoop.Click += new System.EventHandler(this.btSaveJITLoop_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(245, 33);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(275, 12);
            this.label19.TabIndex = 91;
            this.label19.Text = "与此设备捆绑在一起的JIT的开车到空位的请求按钮";
            // 
            // cbLoopButton
            // 
            this.cbLoopButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoopButton.FormattingEnabled = true;
            this.cbLoopButton.Items.AddRange(new object[] {
            "入库",
            "出库"});
            this.cbLoopButton.Location = new System.Drawing.Point(525, 30);
            this.cbLoopButton.Name = "cbLoopButton";
            this.cbLoopButton.Size = new System.Drawing.Size(185, 20);
            this.cbLoopButton.TabIndex = 90;
            this.cbLoopButton.SelectedIndexChanged += new System.EventHandler(this.cbLoopButton_SelectedIndexChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.tbDeviceIndex3);
            this.tabPage5.Controls.Add(this.label20);
            this.tabPage5.Controls.Add(this.btSaveWIAPause);
            this.tabPage5.Controls.Add(this.label21);
            this.tabPage5.Controls.Add(this.cbPauseWeighButton);
            this.tabPage5.Location = new System.Drawing.Point(4, 21);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(893, 237);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "WIA的请求暂停称料按钮信息维护";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // tbDeviceIndex3
            // 
            this.tbDeviceIndex3.Location = new System.Drawing.Point(165, 26);
            this.tbDeviceIndex3.Name = "tbDeviceIndex3";
            this.tbDeviceIndex3.Size = new System.Drawing.Size(73, 21);
            this.tbDeviceIndex3.TabIndex = 94;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(76, 29);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(89, 12);
            this.label20.TabIndex = 93;
            this.label20.Text = "主设备唯一索引";
            // 
            // btSaveWIAPause
            // 
            this.btSaveWIAPause.Location = new System.Drawing.Point(607, 88);
            this.btSaveWIAPause.Name = "btSaveWIAPause";
            this.btSaveWIAPause.Size = new System.Drawing.Size(54, 21);
            this.btSaveWIAPause.TabIndex = 92;
            this.btSaveWIAPause.Text = "保存";
            this.btSaveWIAPause.UseVisualStyleBackColor = true;
            this.btSaveWIAPause.Click += new System.EventHandler(this.btSaveWIAPause_Click);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(244, 29);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(251, 12);
            this.label21.TabIndex = 91;
            this.label21.Text = "与此设备捆绑在一起的WIA的请求暂停称料按钮";
            // 
            // cbPauseWeighButton
            // 
            this.cbPauseWeighButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPauseWeighButton.FormattingEnabled = true;
            this.cbPauseWeighButton.Items.AddRange(new object[] {
            "入库",
            "出库"});
            this.cbPauseWeighButton.Location = new System.Drawing.Point(516, 25);
            this.cbPauseWeighButton.Name = "cbPauseWeighButton";
            this.cbPauseWeighButton.Size = new System.Drawing.Size(185, 20);
            this.cbPauseWeighButton.TabIndex = 90;
            this.cbPauseWeighButton.SelectedIndexChanged += new System.EventHandler(this.cbPauseWeighButton_SelectedIndexChanged);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.tbDeviceIndex4);
            this.tabPage6.Controls.Add(this.label22);
            this.tabPage6.Controls.Add(this.btSaveContainer);
            this.tabPage6.Controls.Add(this.label23);
            this.tabPage6.Controls.Add(this.cbContainerType);
            this.tabPage6.Location = new System.Drawing.Point(4, 21);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(893, 237);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "JIT/WIA容器类型检测光电信息维护";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // tbDeviceIndex4
            // 
            this.tbDeviceIndex4.Location = new System.Drawing.Point(168, 29);
            this.tbDeviceIndex4.Name = "tbDeviceIndex4";
            this.tbDeviceIndex4.Size = new System.Drawing.Size(73, 21);
            this.tbDeviceIndex4.TabIndex = 94;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(80, 31);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(89, 12);
            this.label22.TabIndex = 93;
            this.label22.Text = "主设备唯一索引";
            // 
            // btSaveContainer
            // 
            this.btSaveContainer.Location = new System.Drawing.Point(613, 78);
            this.btSaveContainer.Name = "btSaveContainer";
            this.btSaveContainer.Size = new System.Drawing.Size(54, 21);
            this.btSaveContainer.TabIndex = 92;
            this.btSaveContainer.Text = "保存";
            this.btSaveContainer.UseVisualStyleBackColor = true;
            this.btSaveContainer.Click += new System.EventHandler(this.btSaveContainer_Click);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(247, 31);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(263, 12);
            this.label23.TabIndex = 91;
            this.label23.Text = "与此设备捆绑在一起的JIT/WIA容器类型检测光电";
            // 
            // cbContainerType
            // 
            this.cbContainerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbContainerType.FormattingEnabled = true;
            this.cbContainerType.Items.AddRange(new object[] {
            "入库",
            "出库"});
            this.cbContainerType.Location = new System.Drawing.Point(517, 28);
            this.cbContainerType.Name = "cbContainerType";
            this.cbContainerType.Size = new System.Drawing.Size(185, 20);
            this.cbContainerType.TabIndex = 90;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Location = new System.Drawing.Point(12, 276);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(1004, 351);
            this.dataGridView1.TabIndex = 17;
            // 
            // btSelectOK
            // 
            this.btSelectOK.Location = new System.Drawing.Point(915, 169);
            this.btSelectOK.Name = "btSelectOK";
            this.btSelectOK.Size = new System.Drawing.Size(70, 21);
            this.btSelectOK.TabIndex = 19;
            this.btSelectOK.Text = "确认选择";
            this.btSelectOK.UseVisualStyleBackColor = true;
            this.btSelectOK.Click += new System.EventHandler(this.btSelectOK_Click);
            // 
            // FrmDeviceEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 686);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btSelectOK);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btBack);
            this.Name = "FrmDeviceEdit";
            this.Text = "设备信息维护";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmDeviceEdit_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPicture)).EndInit();
            this.gbCp5611.ResumeLayout(false);
            this.gbCp5611.PerformLayout();
            this.gbSerialPort.ResumeLayout(false);
            this.gbSerialPort.PerformLayout();
            this.gbSockects.ResumeLayout(false);
            this.gbSockects.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmEdit;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmDel;
        private Button btBack;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private GroupBox gbCp5611;
        private TextBox tbGetLength;
        private Label label9;
        private TextBox tbSendLength;
        private Label label7;
        private TextBox tbAddress;
        private Label label8;
        private GroupBox gbSerialPort;
        private TextBox tbCommSettings;
        private Label label5;
        private TextBox tbPort;
        private Label label6;
        private Button btSave;
        private Button btNull;
        private Label label3;
        private Button btDeviceKind;
        private Label label2;
        private Label label4;
        private ComboBox cbCommType;
        private TextBox tbDeviceIndex;
        private Label label1;
        private Button btQuery;
        private Label label10;
        private ComboBox cbField;
        private DataGridView dataGridView1;
        private Button btNullQuery;
        private TextBox tbContent;
        /// <summary>
        /// Public, unlike most controls, so code outside the form can set the kind index directly.
        /// </summary>
        public TextBox tbDeviceKindIndex;
        /// <summary>
        /// Defaults to false, so a freshly built form inserts on save. Only btSave_Click reads it
        /// to choose between insert and update.
        /// </summary>
        private bool IfUpdate;
        private Button btSelectOK;
        private Button button1;
        private GroupBox gbSockects;
        private TextBox tbremoteport;
        private Label label11;
        private TextBox tbremoteIP;
        private Label label14;
        private TextBox tblocalport;
        private Label label12;
        private TextBox tblocalIP;
        private Label label13;
        private Label label15;
        private ComboBox cbLockedState;
        private CheckBox chbDeviceVisual;
        private CheckBox chbWaitPallet;
        private CheckBox chbEndNode;
        private TextBox tbControlName;
        private Label lblctrolname;
        private Label lblpic;
        private ComboBox cbPicture;
        private PictureBox pbPicture;
        private Button button2;
        private ToolStripMenuItem toolStripMenuItem2;
        private TabPage tabPage3;
        private Button button27;
        private Button button28;
        private ListBox listBox1;
        private Button button19;
        private Button button20;
        private Button button17;
        private Button button18;
        private Label label16;
        private ComboBox cbBindingDeviceIndex;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem1;
        private TextBox tbDeviceIndex1;
        private Label label17;
        private CheckBox chbNeedOptimize;
        /// <summary>
        /// Public like tbDeviceKindIndex, so another form can read or fill the device name.
        /// </summary>
        public TextBox tbDeviceName;
        private CheckBox chbCollectPut;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TextBox tbDeviceIndex2;
        private Label label18;
        private Button btSaveJITLoop;
        private Label label19;
        private ComboBox cbLoopButton;
        private TextBox tbDeviceIndex3;
        private Label label20;
        private Button btSaveWIAPause;
        private Label label21;
        private ComboBox cbPauseWeighButton;
        private TextBox tbDeviceIndex4;
        private Label label22;
        private Button btSaveContainer;
        private Label label23;
        private ComboBox cbContainerType;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem5;
        private CheckBox chbCreateLock;
        private TextBox textBox1;
        private TextBox tbAddress2;
        private Label label24;

        /// <summary>
        /// When set, btSelectOK writes the chosen index into the lane index box of FrmLaneGateEdit.
        /// This form never resets it, so it stays set on the kept instance until a caller changes
        /// it.
        /// </summary>
        private bool _laneIndex=false; //车道编辑
        public bool LaneIndex                                               //是否是车道设备     
        {
            get { return _laneIndex; }
            set { _laneIndex = value; }
        }

        /// <summary>
        /// When set, btSelectOK fills tbLaneGateDeviceIndex on FrmLaneGateEdit instead of the lane
        /// index box.
        /// </summary>
        private bool _laneGateDeviceIndex = false; //车道关位设备编辑
        public bool LaneGateDeviceIndex                                               //是否是车道关位设备     
        {
            get { return _laneGateDeviceIndex; }
            set { _laneGateDeviceIndex = value; }
        }

        /// <summary>
        /// Read only in Load, so a caller must set it before the form loads. A later change does
        /// not show or hide the confirm button.
        /// </summary>
        private bool _isSelected = false;             //是否被被界面调用(listbox选择界面)
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }

        }

        /// <summary>
        /// Only one instance is kept. The constructor records itself here, and Dispose clears the
        /// field, so the next FormInstance access builds a new form. Dispose clears it only when
        /// components is not null.
        /// </summary>
        private static FrmDeviceEdit _formInstance;             //创建到界面的实例，方便调用
        /// <summary>
        /// The setter replaces the kept form without closing or disposing the previous one.
        /// </summary>
        public static FrmDeviceEdit FormInstance
        {
            get
            {
                // Building a new form here also opens dbo again through the constructor.
                if (_formInstance == null)
                {
                    _formInstance = new FrmDeviceEdit();
                }
                return _formInstance;
            }
            set
            {
                _formInstance = value;
            }
        }
        #endregion
        #region
        /// <summary>
        /// The FROM clause lists both tables with no join condition. Every caller appends a WHERE
        /// that starts with the kind index equality, which turns the pairing into a join, so a
        /// device whose kind has no row in T_Base_Device_Kind never appears in the grid. Each
        /// Chinese alias becomes a grid column name, and the edit handlers and btSelectOK read
        /// cells by those names.
        /// </summary>
        string CommonSql = "SELECT  T_Base_Device.F_DeviceIndex AS 设备索引,  T_Base_Device.F_DeviceName AS 设备名称,  T_Base_Device.F_DeviceKindIndex AS 设备类型索引,  T_Base_Device_Kind.F_DeviceKindName AS 设备类型名称,  T_Base_Device.F_CommType AS 通讯接口方式,  T_Base_Device.F_DBWAddress AS DBW1区开始地址,  T_Base_Device.F_DBWSendLength AS 发送字数, T_Base_Device.F_DBWGetLength AS 接收字数,  T_Base_Device.F_SerialPort AS 串口编号,  T_Base_Device.F_CommSettings AS 通讯参数设置, T_Base_Device.F_LocalIP AS 本地IP地址,  T_Base_Device.F_LocalPort AS 本地端口, T_Base_Device.F_RemoteIP AS 远程IP地址,  T_Base_Device.F_RemotePort AS 远程端口,F_LockedState AS 设备状态, F_EndNode AS 是终端节点,F_WaitPallet AS 可以停盘, F_DeviceVisual AS 动画显示, F_Picture AS 图片源名称,F_ControlName AS 监控界面上的图形控件名称,  T_Base_Device.F_BindingDevice AS 捆绑设备索引,F_NeedOptimize AS 需要优化调度, F_CollectPut AS 需要积放,f_createlock as 禁用自动回收JIT空桶,T_Base_Device.F_DBW2Address AS DBW2区开始地址  FROM  T_Base_Device,T_Base_Device_Kind ";
        //数据库操作接口实例
        DBOperator dbo = CStaticClass.dbo;
        #endregion

        //SQL字符串中的单引号转义
        private static string SqlText(string value)
        {
            // Doubles each single quote so user text stays inside the quoted SQL literal it is
            // placed into. A null input returns null, and concatenating null adds nothing, so the
            // statement gets '' (an empty string literal) rather than NULL.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills the lookup lists: communication types from T_BASE_CommType, picture names from the
        /// embedded resources, and the four button lists from T_Base_Device. cbBindingDeviceIndex
        /// and cbContainerType list devices of kind 18. cbPauseWeighButton and cbLoopButton list
        /// devices of kind 14. Each list is ordered by device name.
        /// </summary>
        private void FrmDeviceEdit_Load(object sender, EventArgs e)
        {
            // The form opens on the query tab. The edit tabs are reached through the grid's
            // context menu.
            tabControl1.SelectTab("tabPage2");
            //如果是被界面调用赋值界面
            if (this._isSelected)
            {
                // The confirm button is shown only when another form opened this one to pick a
                // device.
                btSelectOK.Visible = true;
            }
            else
            {
                btSelectOK.Visible = false;
            }

            DataSet ds = dbo.ExceSQL("select * from T_BASE_CommType");  //通讯方式列表
            DataView dvBill = ds.Tables[0].DefaultView;
            if (dvBill.Count > 0)
            {
                // Value and display use the same column, so for a listed type Text and
                // SelectedValue hold the same string.
                cbCommType.DataSource = ds.Tables[0].DefaultView;
                cbCommType.ValueMember = "F_CommType";
                cbCommType.DisplayMember = "F_CommType";
            }
            // Binding selects the first row. Clearing the text leaves the type box blank, and
            // btSave refuses a blank type.
            cbCommType.Text = "";
            // The designer's fixed list of file names is discarded, so every name offered comes
            // from the embedded resources.
            cbPicture.Items.Clear();
            // Every resource key except those containing "Err" or "Goods" is offered as a picture
            // name. cbPicture_SelectedIndexChanged loads an image by that same key, so each listed
            // name must remain a resource key.
            ResourceManager rm = new System.Resources.ResourceManager("SystemConfig.Properties.Resources", this.GetType().Assembly);
            // createIfNotExists and tryParents are both true, so the set is loaded on demand. It
            // falls back to the neutral resources when the current culture has none of its own.
            ResourceSet rm1 = rm.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            // The enumerator yields key/value pairs in no guaranteed order, so the picture list is
            // not sorted.
            IDictionaryEnumerator em = rm1.GetEnumerator();
            while (em.MoveNext())
            {
                // The match is case-sensitive, so a key containing "err" in lower case is still
                // listed.
                if (em.Key.ToString().IndexOf("Err") < 0 && em.Key.ToString().IndexOf("Goods") < 0)
                    cbPicture.Items.Add(em.Key);
            }
            // Closing releases the resource set once the keys have been copied. The keys stay in
            // the combo.
            rm1.Close();
            //绑定设备可选下拉框
            DataView dv1 = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceName, F_DeviceKindIndex FROM T_Base_Device Where F_DeviceKindIndex=18 order by F_DeviceName").Tables[0].DefaultView;
            DataView dv2 = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceName, F_DeviceKindIndex FROM T_Base_Device Where F_DeviceKindIndex=14 order by F_DeviceName").Tables[0].DefaultView;
            DataView dv3 = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceName, F_DeviceKindIndex FROM T_Base_Device Where F_DeviceKindIndex=14 order by F_DeviceName").Tables[0].DefaultView;
            DataView dv4 = dbo.ExceSQL("SELECT F_DeviceIndex, F_DeviceName, F_DeviceKindIndex FROM T_Base_Device Where F_DeviceKindIndex=18 order by F_DeviceName").Tables[0].DefaultView;
            // All four lists get their data sources only when kind 18 returns rows. If it returns
            // none, all four lists stay unbound.
            if (dv1.Count > 0)
            {
                // Each list displays the device name and takes the device index as its value. The
                // three single-column saves store that value as text, and button20 combines it
                // with the shown name.
                cbBindingDeviceIndex.ValueMember = "F_DeviceIndex";
                cbBindingDeviceIndex.DisplayMember = "F_DeviceName";
                cbBindingDeviceIndex.DataSource = dv1;

                cbPauseWeighButton.ValueMember = "F_DeviceIndex";
                cbPauseWeighButton.DisplayMember = "F_DeviceName";
                cbPauseWeighButton.DataSource = dv2;

                cbLoopButton.ValueMember = "F_DeviceIndex";
                cbLoopButton.DisplayMember = "F_DeviceName";
                cbLoopButton.DataSource = dv3;

                cbContainerType.ValueMember = "F_DeviceIndex";
                cbContainerType.DisplayMember = "F_DeviceName";
                cbContainerType.DataSource = dv4;
            }
            // 0 is used as the "nothing chosen" value. It is the same value the edit menu items
            // assign when a device has no stored button.
            cbBindingDeviceIndex.SelectedValue = 0;
            cbPauseWeighButton.SelectedValue = 0;
            cbLoopButton.SelectedValue = 0;
            cbContainerType.SelectedValue = 0;

        }

        /// <summary>
        /// The three group boxes share one position on the tab, so showing more than one would
        /// overlap them.
        /// </summary>
        private void cbCommType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each communication type shows exactly one parameter group. An unknown type changes
            // nothing, so the groups already visible stay shown.
            switch (cbCommType.SelectedValue.ToString())
            {
                case "SimensSerialPort":
                    gbSerialPort.Visible = true;
                    gbCp5611.Visible = false;
                    gbSockects.Visible = false;
                    break;
                case "SimensCP5611":
                    gbSerialPort.Visible = false;
                    gbSockects.Visible = false;
                    gbCp5611.Visible = true;
                    break;
                // Symbol3204 devices are set up through the serial group, so they use the same
                // port and settings boxes as SimensSerialPort.
                case "Symbol3204":
                    gbSerialPort.Visible = true;
                    gbCp5611.Visible = false;
                    gbSockects.Visible = false;
                    break;
                // The three socket types share one group and the same four address and port boxes.
                case "SocketsUDP":
                    gbSerialPort.Visible = false;
                    gbCp5611.Visible = false;
                    gbSockects.Visible = true;
                    break;
                case "SocketsTCPIP":
                    gbSerialPort.Visible = false;
                    gbCp5611.Visible = false;
                    gbSockects.Visible = true;
                    break;
                case "SocketsTCPIPServer":
                    gbSerialPort.Visible = false;
                    gbCp5611.Visible = false;
                    gbSockects.Visible = true;
                    break;
                default:
                    break;
            }

        }

        private void btQuery_Click(object sender, EventArgs e)
        {
            // An empty or blank search text does nothing. An unknown field choice also returns,
            // through the default case.
            if (tbContent.Text.Trim() == "")
                return;
            try
            {
                // Example: choosing 设备索引 and typing 15 appends F_DeviceIndex= '15' order by
                // T_Base_Device.F_DeviceIndex after the join condition.
                string strfield = "";

                switch (cbField.Text)
                {
                    case "设备索引":
                        strfield = "F_DeviceIndex";
                        break;
                    case "设备名称":
                        strfield = "F_DeviceName";
                        break;
                    case "设备类型索引":
                        strfield = "T_Base_Device.F_DeviceKindIndex";
                        break;
                    case "设备类型名称":
                        strfield = "F_DeviceKindName";
                        break;
                    case "通讯接口类型":
                        strfield = "F_CommType";
                        break;
                    default:
                        return;
                }
                // The kind index column exists in both joined tables, so that field name is
                // qualified. The other search fields are left unqualified. The chosen field is
                // matched by exact equality against quoted text.
                string strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex  and  " +
                                strfield + "= '" + SqlText(tbContent.Text) + "' order by T_Base_Device.F_DeviceIndex";
                // The grid gets the new view only after the query returns. A failing query leaves
                // the previous rows on screen, and the catch below shows the error.
                DataSet dstemp = dbo.ExceSQL(strSQL);
                this.dataGridView1.DataSource = dstemp.Tables[0].DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }

        }

        /// <summary>
        /// Resets only the search inputs. The grid keeps its rows.
        /// </summary>
        private void btNullQuery_Click(object sender, EventArgs e)
        {
            cbField.Text = "";
            tbContent.Text = "";
        }

        /// <summary>
        /// Clears the identity and communication boxes, including their sample defaults. The flags,
        /// locked state, picture, control name and tbAddress2 keep their values. IfUpdate is not
        /// reset, so a save after a loaded edit still runs as an update.
        /// </summary>
        private void btNull_Click(object sender, EventArgs e)
        {
            tbDeviceIndex.Text = "";
            tbDeviceKindIndex.Text = "";
            tbDeviceName.Text = "";
            cbCommType.Text = "";
            this.tbAddress.Text = "";
            this.tbCommSettings.Text = "";
            this.tbGetLength.Text = "";
            this.tbPort.Text = "";
            this.tbSendLength.Text = "";
            this.tblocalIP.Text = "";
            this.tblocalport.Text = "";
            this.tbremoteIP.Text = "";
            this.tbremoteport.Text = "";
        }

        /// <summary>
        /// For a form shown with Show, Close also disposes it, which clears the kept instance. For
        /// a form shown modally, the instance is kept.
        /// </summary>
        private void btBack_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 保存设备信息
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            // Every conversion or database error in the save lands in the catch at the end and is
            // shown as a message. Example: "1.5" passes IsNumeric for the device index, but
            // Convert.ToInt32 then throws while the insert text is built, so the save stops before
            // any SQL runs.
            try
            {
                // Confirmation is asked before any check. A cancel leaves every box untouched,
                // while a confirmed save can still stop at the first failed check.
                if (MessageBox.Show("您确认要保存设备信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    return;
                }

                // strSQL ends up holding the insert or the update. strField first holds the kind
                // check and then the query that reloads the grid with this device.
                string strSQL = "";
                string strField = "";
                tbCommSettings.Text.Replace(',', '，');
                //设备索引不允许非数字
                if (Information.IsNumeric(tbDeviceIndex.Text) == false)
                {
                    MessageBox.Show("设备索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbDeviceIndex.Focus();
                    return;
                }               
                //设备类型索引不允许非数字
                if (Information.IsNumeric(tbDeviceKindIndex.Text) == false)
                {
                    MessageBox.Show("设备类型索引只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbDeviceKindIndex.Focus();
                    return;
                }
                //设备名称不允许为空
                if (tbDeviceName.Text.Trim().Length == 0)
                {
                    MessageBox.Show("设备名称不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbDeviceName.Focus();
                    return;
                }
                //通讯接口类型不允许为空
                if (cbCommType.Text.Trim().Length == 0)
                {
                    MessageBox.Show("通讯接口类型不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbCommType.Focus();
                    return;
                }
                int intlocked;
                // The locked state is 0 for idle or -1 for disabled. Any other integer is accepted
                // and stored as is; the warning text describes it as a device command index.
                // Anything non-numeric stops the save.
                if (cbLockedState.Text == "0:空闲")
                {
                    intlocked = 0;
                }
                else
                    if (cbLockedState.Text == "-1:停用")
                    {
                        intlocked = -1;
                    }
                    else
                    {
                        if (Information.IsNumeric(cbLockedState.Text) == false)
                        {
                            MessageBox.Show("只能是＂0:空闲＂，＂-1:停用＂或者是整型的设备指令索引！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            cbLockedState.Focus();
                            return;
                        }
                        else
                            intlocked = Convert.ToInt32(cbLockedState.Text.Trim());

                    }
                // The visual flag goes into the SQL as a bare 0 or 1, while the other flags below
                // are written as quoted '0' or '1' text.
                int intvisual;
                if (chbDeviceVisual.Checked)
                    intvisual = 1;
                else
                    intvisual = 0;
                string stisendnode;
                if (chbEndNode.Checked)
                    stisendnode ="1";
                else
                    stisendnode = "0";
                string stwaitpallet;
                if (chbWaitPallet.Checked)
                    stwaitpallet = "1";
                else
                    stwaitpallet = "0";
                string stneed;
                if (chbNeedOptimize.Checked)
                    stneed = "1";
                else
                    stneed = "0";
                string stcollect;
                if (chbCollectPut.Checked)
                    stcollect = "1";
                else
                    stcollect = "0";
                // An empty picture name is passed on as null, which SqlText returns unchanged.
                string strpicture;
                if (cbPicture.Text.Trim() == "")
                    strpicture = null;
                else
                    strpicture = cbPicture.Text.Trim();
                // When chbDeviceVisual is unchecked, its handler has already cleared both boxes,
                // so such a device saves '' for both the picture and the control name.
                string strcontrol;
                if (tbControlName.Text.Trim() == "")
                    strcontrol = null;
                else
                    strcontrol = tbControlName.Text.Trim();
                string strCreateLock;

                if (chbCreateLock.Checked)
                    strCreateLock = "1";
                else
                    strCreateLock = "0";
                #region 不同的通讯接口类型对通信参数分别处理

                // The insert writes only the columns of the communication group for the chosen
                // type. Columns of the other groups are left to the table's defaults.
                if (cbCommType.SelectedValue.ToString() == "SocketsUDP" ||
                    cbCommType.SelectedValue.ToString() == "SocketsTCPIP" || cbCommType.SelectedValue.ToString() == "SocketsTCPIPServer")
                {
                    // The port checks accept any text that IsNumeric accepts, and Convert.ToInt32
                    // runs only when the insert text is built. So "11000.5" passes this check but
                    // fails there, ending in the catch.
                    if (Information.IsNumeric(tblocalport.Text) == false)
                    {
                        MessageBox.Show("本地通讯端口只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        tblocalport.Focus();
                        return;
                    }
                    string[] str1 = tblocalIP.Text.Split('.');
                    // Requires at least four dot-separated parts, each numeric. "192.168.1" fails
                    // at j=3. Parts after the fourth are not checked, and each part's range is not
                    // checked.
                    for (int j = 0; j <= 3; j++)
                    {
                        if (j >= str1.Length || Information.IsNumeric(str1[j]) == false)
                        {

                            MessageBox.Show("本地Ip地址只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            tblocalIP.Focus();
                            return;
                        }
                    }


                    if (Information.IsNumeric(tbremoteport.Text) == false)
                    {
                        MessageBox.Show("远程通讯端口只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        tbremoteport.Focus();
                        return;
                    }
                    // The local checks run before the remote ones, so the focus goes to the first
                    // failing box in that order.
                    string[] str2 = tbremoteIP.Text.Split('.');
                    // Same four-part numeric check as the local address, applied to the remote
                    // address.
                    for (int j = 0; j <= 3; j++)
                    {
                        if (j >= str2.Length || Information.IsNumeric(str2[j]) == false)
                        {

                            MessageBox.Show("远程Ip地址只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            tbremoteIP.Focus();
                            return;
                        }
                    }


                    strSQL = "insert into T_Base_Device" +
                                   "(F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_LocalIP,F_LocalPort,F_RemoteIP,F_RemotePort,F_LockedState,F_EndNode,F_WaitPallet,F_DeviceVisual,F_Picture,F_ControlName,F_NeedOptimize,F_CollectPut,f_createlock" + ") " +
                                   " values(" + Convert.ToInt32(tbDeviceIndex.Text) + "," +
                                   Convert.ToInt32(tbDeviceKindIndex.Text) + ",'" + SqlText(tbDeviceName.Text) + "','" + cbCommType.SelectedValue.ToString() + "','" + SqlText(this.tblocalIP.Text) + "'," + Convert.ToInt32(this.tblocalport.Text) + ",'" + SqlText(this.tbremoteIP.Text) + "'," + Convert.ToInt32(tbremoteport.Text) + "," + intlocked + ",'" + stisendnode + "','" + stwaitpallet + "'" + "," + intvisual + ",'" + SqlText(strpicture) + "','" + SqlText(strcontrol) + "','" + stneed + "','" + stcollect + "','" + strCreateLock + "')";
                }
                else
                    if (cbCommType.SelectedValue.ToString() == "SimensSerialPort" || cbCommType.SelectedValue.ToString() == "Symbol3204")
                    {//检查端口号
                        // Both serial types go through the same two checks and the same insert.
                        // Only the stored F_CommType differs.
                        if (Information.IsNumeric(this.tbPort.Text) == false)
                        {
                            MessageBox.Show("串口编号只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            tbPort.Focus();
                            return;
                        }//检查通讯参数
                        // The settings text is only checked for being non-blank. Its format is not
                        // parsed here.
                        if (tbCommSettings.Text.Trim().Length == 0)
                        {
                            MessageBox.Show("通讯参数设置不允许是空值！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            tbCommSettings.Focus();
                            return;
                        }

                        // The serial port is stored as an integer. The settings text is stored
                        // exactly as typed, for example "9600，None，8，One".
                        strSQL = "insert into T_Base_Device" +
                                     "(F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_SerialPort,F_CommSettings,F_LockedState,F_EndNode,F_WaitPallet,F_DeviceVisual,F_Picture,F_ControlName,F_NeedOptimize,F_CollectPut,f_createlock" + ") " +
                                     " values(" + Convert.ToInt32(tbDeviceIndex.Text) + "," +
                                     Convert.ToInt32(tbDeviceKindIndex.Text) + ",'" + SqlText(tbDeviceName.Text) + "','" + cbCommType.SelectedValue.ToString() + "'," + Convert.ToInt32(this.tbPort.Text) + ",'"
                                     + SqlText(this.tbCommSettings.Text) + "'" + "," + intlocked + ",'" + stisendnode + "','" + stwaitpallet + "'," + intvisual + ",'" + SqlText(strpicture) + "','" + SqlText(strcontrol) + "'" + ",'" + stneed + "','" + stcollect + "','" + strCreateLock + "')";
                    }
                    else
                        if (cbCommType.SelectedValue.ToString() == "SimensCP5611")
                        {
                            // The CP5611 checks return without moving the focus, unlike the checks
                            // for the other types.
                            if (Information.IsNumeric(tbAddress.Text) == false)
                            {
                                MessageBox.Show("DBW1区起始地址只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (Information.IsNumeric(tbAddress2.Text) == false)
                            {
                                MessageBox.Show("DBW2区起始地址只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (Information.IsNumeric(this.tbGetLength.Text) == false)
                            {
                                // A receive count may be typed as a fraction of a word, as in the
                                // hint box: "5/8" becomes 0.625 and "1/8" becomes 0.125. The
                                // result is written back into the box so the insert below can read
                                // it as a double. IndexOf('/') > 0 requires text before the slash,
                                // so "/8" is rejected. Only the first two parts of the split are
                                // used, so "1/8/2" is read as 1/8.
                                char[] spi ={ '/' };
                                if (this.tbGetLength.Text.IndexOf('/') > 0)
                                {
                                    string[] str = tbGetLength.Text.Split(spi);
                                    double num1 = Convert.ToDouble(str[0]);
                                    double num2 = Convert.ToDouble(str[1]);
                                    double num3 = num1 / num2;
                                    tbGetLength.Text = num3.ToString();
                                }
                                else
                                {
                                    MessageBox.Show("接收字数只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;

                                }

                            }

                            if (Information.IsNumeric(this.tbSendLength.Text) == false)
                            {
                                // Same fraction rule as the receive count: "5/8" is stored as
                                // 0.625. The converted value replaces the box text before the
                                // insert reads it.
                                char[] spi ={ '/' };
                                if (this.tbSendLength.Text.IndexOf('/') > 0)
                                {
                                    string[] str = tbSendLength.Text.Split(spi);
                                    double num1 = Convert.ToDouble(str[0]);
                                    double num2 = Convert.ToDouble(str[1]);
                                    double num3 = num1 / num2;
                                    tbSendLength.Text = num3.ToString();
                                }
                                else
                                {
                                    MessageBox.Show("发送字数只能是数字类型！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);


                                    return;
                                }
                            }
                            // Both addresses are written as integers. The send and receive lengths
                            // are written as doubles, so fractional word counts survive.
                            strSQL = "insert into T_Base_Device" +
                                   "(F_DeviceIndex,F_DeviceKindIndex,F_DeviceName,F_CommType,F_DBWAddress,F_DBWSendLength,F_DBW2Address,F_DBWGetLength,F_LockedState,F_EndNode,F_WaitPallet,F_DeviceVisual,F_Picture,F_ControlName,F_NeedOptimize,F_CollectPut,f_createlock" + ") " +
                                   " values(" + Convert.ToInt32(tbDeviceIndex.Text) + "," +
                                  Convert.ToInt32(tbDeviceKindIndex.Text) + ",'" + SqlText(tbDeviceName.Text) + "','" + cbCommType.SelectedValue + "'," + Convert.ToInt32(this.tbAddress.Text) + "," + Convert.ToDouble(this.tbSendLength.Text) + "," + Convert.ToInt32(this.tbAddress2.Text) + "," + Convert.ToDouble(this.tbGetLength.Text) + "," + intlocked + ",'" + stisendnode + "','" + stwaitpallet + "'" + "," + intvisual + ",'" + SqlText(strpicture) + "','" + SqlText(strcontrol) + "','" + stneed + "','" + stcollect + "','" + strCreateLock + "')";
                        }
                        else//其它设备没有指定参数
                        {
                            // Types with no parameter group store only the common columns.
                            strSQL = "insert into T_Base_Device" +
                                   "(F_DeviceIndex,F_DeviceKindIndex,F_DeviceName, F_CommType,F_LockedState,F_EndNode,F_WaitPallet,F_DeviceVisual,F_Picture,F_ControlName,F_NeedOptimize,F_CollectPut,f_createlock" + ") " +
                                  " values(" + Convert.ToInt32(tbDeviceIndex.Text) + "," +
                                   Convert.ToInt32(tbDeviceKindIndex.Text) + ",'" + SqlText(tbDeviceName.Text) + "','" + cbCommType.SelectedValue + "'," + intlocked + ",'" + stisendnode + "','" + stwaitpallet + "'" + "," + intvisual + ",'" + SqlText(strpicture) + "','" + SqlText(strcontrol) + "','" + stneed + "','" + stcollect + "','" + strCreateLock + "')";
                        }



                #endregion
                //是否有这个设备类型
                strField = "SELECT F_DeviceKindIndex, F_GoodsMoveKindIndex, F_DeviceKindName " +
                           "FROM  T_Base_Device_Kind " +
                           "where F_DeviceKindIndex=" + Convert.ToInt32(tbDeviceKindIndex.Text);
                // The device kind must already exist before either an insert or an update is run.
                DataSet dstemp = dbo.ExceSQL(strField);
                // Example: kind index 99 with no row in T_Base_Device_Kind stops here. By then the
                // type checks above have passed, and any fraction in the length boxes has already
                // been rewritten as a decimal.
                if (dstemp.Tables[0].DefaultView.Count <= 0)
                {
                    MessageBox.Show("设备类型索引在数据库中不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The kind check result is cleared here. The same variable is then reused to
                // reload the grid after saving.
                dstemp.Clear();
                // This query, which selects this one device, is kept so the grid can be reloaded
                // with it after the insert or update.
                strField = CommonSql + " WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex  and  F_DeviceIndex =  " + Convert.ToInt32(tbDeviceIndex.Text);

                // IfUpdate is set by the edit menu items and cleared by button1 and after a
                // successful update. When it is true, the device index is taken as an existing row
                // and no existence check is made.
                if (this.IfUpdate == true)
                {

                    #region 修改表信息

                    // The update writes every communication column, whatever the chosen type. An
                    // empty box becomes 0, or null for the addresses, so values from another type
                    // that are still in the boxes are written too.
                    int intaddress1, intaddress2, intskt1, intskt2, intskt3, intskt4;
                    double getlength, sendlength;
                    string localip, remoteip;
                    intaddress1 = 0;
                    intaddress2 = 0;
                    intskt1 = 0;
                    intskt2 = 0;
                    intskt3 = 0;
                    intskt4 = 0;
                    getlength = 0;
                    sendlength = 0;
                    localip = null;
                    remoteip = null;
                    // Each box is converted only when it has text, so an empty box keeps the 0 or
                    // null default. Example: a CP5611 device with addresses 2 and 10, send length
                    // 4, receive "5/8" and empty socket boxes writes F_DBWAddress=2,
                    // F_DBW2Address=10, F_DBWSendLength=4, F_DBWGetLength=0.625, F_LocalIP='' and
                    // F_LocalPort=0.
                    if (tbAddress.Text.Length > 0)
                        intaddress1 = Convert.ToInt32(tbAddress.Text);
                    if (this.tbPort.Text.Length > 0)
                        intskt2 = Convert.ToInt32(tbPort.Text);
                    if (tbSendLength.Text.Length > 0)
                        sendlength = Convert.ToDouble(this.tbSendLength.Text);
                    if (tbAddress2.Text.Length > 0)
                        intaddress2 = Convert.ToInt32(tbAddress2.Text);
                    if (tbGetLength.Text.Length > 0)
                        getlength = Convert.ToDouble(this.tbGetLength.Text);
                    // A null address goes through SqlText and is written as '' inside the quotes,
                    // the same as the picture and control name.
                    if (this.tblocalIP.Text.Length > 0)
                        localip = this.tblocalIP.Text;
                    if (this.tblocalport.Text.Length > 0)
                        intskt3 = Convert.ToInt32(tblocalport.Text);
                    if (this.tbremoteIP.Text.Length > 0)
                        remoteip = this.tbremoteIP.Text;
                    if (this.tbremoteport.Text.Length > 0)
                        intskt4 = Convert.ToInt32(tbremoteport.Text);
                    // F_CommType is taken from the combo text here, while the inserts use
                    // SelectedValue. Both sides must stay in step with the display and value
                    // members set in Load.
                    strSQL = "update T_Base_Device set F_DeviceKindIndex=" + this.tbDeviceKindIndex.Text + ", F_DeviceName='"
                       + SqlText(tbDeviceName.Text) + "',F_CommType='" + SqlText(cbCommType.Text) + "',F_DBWAddress=" + intaddress1 + ",F_DBWSendLength=" +
                        sendlength + ",F_DBW2Address=" + intaddress2 + ",F_DBWGetLength=" + getlength + ",F_SerialPort=" + intskt2 + ",F_LocalIP='" + SqlText(localip) + "',F_LocalPort=" + intskt3 + ",F_RemoteIP='" + SqlText(remoteip) + "',F_RemotePort=" + intskt4
                        + ", F_CommSettings='" + SqlText(tbCommSettings.Text) + "',F_LockedState =" + intlocked + ", F_EndNode ='" + stisendnode + "', F_WaitPallet ='" + stwaitpallet + "'"
                        + ", F_DeviceVisual =" + intvisual + ", F_Picture ='" + SqlText(strpicture) + "', F_ControlName ='" + SqlText(strcontrol) + "'"
                        + ",F_NeedOptimize='" + stneed + "',F_CollectPut='" + stcollect + "',f_createlock ='" + strCreateLock + "'" +
                        " where F_DeviceIndex=" + Convert.ToInt32(tbDeviceIndex.Text);

                    // strSQL here replaces the insert text built earlier, but the type checks for
                    // that insert have already run, so an update must pass them too. The device
                    // index is only the WHERE key and is not itself changed. Editing the index box
                    // after loading a row therefore aims the update at the row with the typed
                    // index.
                    DataSet dstemp2 = dbo.ExceSQL(strSQL);
                    MessageBox.Show("设备信息修改成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Returns the form to insert mode, so the next save is checked as a new
                    // device.
                    IfUpdate = false;
                    #endregion
                }
                else
                {//先判断一下该设备是不是存在
                    // An insert is refused when the device index is already in the table.
                    DataSet dstemp1 = dbo.ExceSQL(strField);
                    if (dstemp1.Tables[0].DefaultView.Count > 0)
                    {
                        MessageBox.Show("设备索引在数据库中已经存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Clears the existence check result before the insert runs.
                    dstemp1.Clear();
                    //插入
                    DataSet dstemp2 = dbo.ExceSQL(strSQL);
                    MessageBox.Show("设备信息录入成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                //显示检索结果
                dstemp.Clear();
                // The grid is reloaded with this single device, so the saved values can be seen at
                // once.
                dstemp = dbo.ExceSQL(strField);
                this.dataGridView1.DataSource = dstemp.Tables[0].DefaultView;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }
        }

        private void tsmEdit_Click(object sender, EventArgs e)
        {
            // An empty grid returns at once. When rows exist, the handler reads CurrentRow, the
            // row that holds the current cell.
            if (this.dataGridView1.RowCount <= 0)
                return;

            tabControl1.SelectTab("tabPage1");
            // The cell names must equal the column aliases in CommonSql. Renaming an alias there
            // breaks every lookup here and in the other menu handlers.
            this.tbDeviceIndex.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "";
            this.tbDeviceName.Text = this.dataGridView1.CurrentRow.Cells["设备名称"].Value.ToString() + "";
            this.tbDeviceKindIndex.Text = this.dataGridView1.CurrentRow.Cells["设备类型索引"].Value.ToString() + "";
            this.cbCommType.Text = this.dataGridView1.CurrentRow.Cells["通讯接口方式"].Value.ToString() + "";
            // Called directly so that the group matching the loaded type is shown, even if setting
            // Text did not change the selection.
            this.cbCommType_SelectedIndexChanged(sender, e);
            // An empty stored type is shown as "-", so the combo does not stay blank.
            if (this.dataGridView1.CurrentRow.Cells["通讯接口方式"].Value.ToString() + "" == "")
                cbCommType.Text = "-";
            // A NULL column arrives as DBNull, whose ToString is empty, so NULL fields load as
            // empty boxes. The appended "" adds nothing.
            this.tbAddress.Text = this.dataGridView1.CurrentRow.Cells["DBW1区开始地址"].Value.ToString() + "";
            this.tbSendLength.Text = this.dataGridView1.CurrentRow.Cells["发送字数"].Value.ToString() + "";
            this.tbGetLength.Text = this.dataGridView1.CurrentRow.Cells["接收字数"].Value.ToString() + "";
            this.tbPort.Text = this.dataGridView1.CurrentRow.Cells["串口编号"].Value.ToString() + "";
            this.tbCommSettings.Text = this.dataGridView1.CurrentRow.Cells["通讯参数设置"].Value.ToString() + "";
            this.tblocalIP.Text = this.dataGridView1.CurrentRow.Cells["本地IP地址"].Value.ToString() + "";
            this.tblocalport.Text = this.dataGridView1.CurrentRow.Cells["本地端口"].Value.ToString() + "";
            this.tbremoteIP.Text = this.dataGridView1.CurrentRow.Cells["远程IP地址"].Value.ToString() + "";
            this.tbremoteport.Text = this.dataGridView1.CurrentRow.Cells["远程端口"].Value.ToString() + "";

            // Maps the stored states 0 and -1 back to the two list texts. Any other value is shown
            // as the raw number, which the save then accepts as an integer.
            if (this.dataGridView1.CurrentRow.Cells["设备状态"].Value.ToString() + "" == "0")
            {
                this.cbLockedState.Text = "0:空闲";
            }
            else
                if (this.dataGridView1.CurrentRow.Cells["设备状态"].Value.ToString() + "" == "-1")
                {
                    this.cbLockedState.Text = "-1:停用";
                }
                else
                {
                    // Example: a stored state of 5 shows as "5", and saving it keeps 5 through the
                    // integer branch of the locked-state check.
                    this.cbLockedState.Text = this.dataGridView1.CurrentRow.Cells["设备状态"].Value.ToString() + "";
                }
            // Flags are compared with "1" as text, matching the quoted '1' the save writes.
            // Anything else, NULL included, unchecks the box.
            if (this.dataGridView1.CurrentRow.Cells["是终端节点"].Value.ToString() + "" == "1")
            {
                this.chbEndNode.Checked = true;
            }
            else
            {
                this.chbEndNode.Checked = false;
            }
            if (this.dataGridView1.CurrentRow.Cells["可以停盘"].Value.ToString() + "" == "1")
            {
                this.chbWaitPallet.Checked = true;
            }
            else
            {
                this.chbWaitPallet.Checked = false;
            }
            if (this.dataGridView1.CurrentRow.Cells["动画显示"].Value.ToString() + "" == "1")
            {
                this.chbDeviceVisual.Checked = true;
            }
            else
            {
                this.chbDeviceVisual.Checked = false;
            }
            this.tbControlName.Text = this.dataGridView1.CurrentRow.Cells["监控界面上的图形控件名称"].Value.ToString() + "";
            // Setting the picture text raises the picture handler when the name matches a list
            // item, which loads the preview.
            this.cbPicture.Text = this.dataGridView1.CurrentRow.Cells["图片源名称"].Value.ToString() + "";
            if (this.dataGridView1.CurrentRow.Cells["需要优化调度"].Value.ToString() + "" == "1")
            {
                this.chbNeedOptimize.Checked = true;
            }
            else
            {
                this.chbNeedOptimize.Checked = false;
            }
            if (this.dataGridView1.CurrentRow.Cells["需要积放"].Value.ToString() + "" == "1")
            {
                this.chbCollectPut.Checked = true;
            }
            else
            {
                this.chbCollectPut.Checked = false;
            }
            if (this.dataGridView1.CurrentRow.Cells["禁用自动回收JIT空桶"].Value.ToString() + "" == "1")
            {
                this.chbCreateLock.Checked = true;
            }
            else
            {
                this.chbCreateLock.Checked = false;
            }
            this.tbAddress2.Text = this.dataGridView1.CurrentRow.Cells["DBW2区开始地址"].Value.ToString()+"";
            // From here on, Save updates this device instead of inserting a new one.
            IfUpdate = true;
        }

        /// <summary>
        /// Deletes the current row's device after confirmation, then shows all devices, whatever
        /// filter the grid had before.
        /// </summary>
        private void tsmDel_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount <= 0)
                return;
            if (MessageBox.Show("您确认要删除选中行的“设备索引：" + this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "”信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // Only this T_Base_Device row is deleted. Other rows whose F_BindingDevice, f_loop,
            // f_pause or f_containertype hold this index keep it. The binding menu then stops
            // loading at that index with its not-found message.
            string strSQL = "delete from T_Base_Device " +
                 " where F_DeviceIndex =" + Convert.ToInt32(dataGridView1.CurrentRow.Cells["设备索引"].Value);
            dbo.ExceSQL(strSQL);
            // button2_Click is called with this handler's sender and arguments, and it reads
            // neither.
            this.button2_Click(sender, e);
        }

        private void btDeviceKind_Click(object sender, EventArgs e)
        {
            // Opens the kind form in selection mode as a modal dialog, and waits for it to close.
            FrmDeviceKindEdit.FormInstance.IsSelected = true;
            FrmDeviceKindEdit.FormInstance.ShowDialog();//维护界面的调用方法

        }
        /// <summary>
        /// 把选中的设备索引赋给调用界面的文本框
        /// </summary>
        private void btSelectOK_Click(object sender, EventArgs e)
        {
            // The gate flag is checked first. If both flags are set, only the gate index box on
            // the lane form is filled.
            if (_laneGateDeviceIndex)
            {
                FrmLaneGateEdit.FormInstance.tbLaneGateDeviceIndex.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString();
            }
            else if (_laneIndex)
            {
                FrmLaneGateEdit.FormInstance.tbLaneIndex.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString();
            }
            // With neither lane flag set, the form closes without writing anything back.
            Close();
        }

        /// <summary>
        /// This button only switches back to insert mode. The boxes keep the loaded values, so a
        /// following save tries to insert them and is refused while that device index still exists.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.IfUpdate = false;
        }

        private void cbLockedState_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unchecking hides the picture and control name fields and clears them, so a save then
        /// stores them as empty.
        /// </summary>
        private void chbDeviceVisual_CheckedChanged(object sender, EventArgs e)
        {
            if (chbDeviceVisual.Checked)
            {
                lblctrolname.Visible = true;
                lblpic.Visible = true;
                cbPicture.Visible = true;
                tbControlName.Visible = true;
                pbPicture.Visible = true;
            }
            else
            {
                lblctrolname.Visible = false;
                lblpic.Visible = false;
                cbPicture.Visible = false;
                tbControlName.Visible = false;
                pbPicture.Visible = false;
                tbControlName.Text = "";
                cbPicture.Text = "";
            }
        }

        /// <summary>
        /// Loads the preview image by the resource key chosen in the combo. A name with no matching
        /// resource gives a null image.
        /// </summary>
        private void cbPicture_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the same resource name that Load enumerates, so every key listed there resolves
            // here. A new manager is built on each change.
            ResourceManager rm = new System.Resources.ResourceManager("SystemConfig.Properties.Resources", this.GetType().Assembly);
            pbPicture.BackgroundImage = (Image)rm.GetObject(cbPicture.Text.Trim());
        }

        /// <summary>
        /// Shows every device whose kind has a row in T_Base_Device_Kind, ordered by device index.
        /// tsmDel_Click also calls it to refresh the grid after a delete.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //检索全部
            string strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex  order by T_Base_Device.F_DeviceIndex";

            // The new view replaces the previous data source, and the columns follow the CommonSql
            // aliases.
            DataSet dstemp = dbo.ExceSQL(strSQL);
            this.dataGridView1.DataSource = dstemp.Tables[0].DefaultView;
        }


        private void button20_Click(object sender, EventArgs e)
        {
            // Convert.ToString turns a null SelectedValue into "", so an unbound list or an empty
            // selection adds nothing.
            if (Convert.ToString(this.cbBindingDeviceIndex.SelectedValue) == "")
            {
                return;
            }
            // List entries have the form "name=index", for example "Sensor A=15". Exact duplicates
            // are not added again. button17 takes the part after '=' when saving.
            string str = this.cbBindingDeviceIndex.Text.Trim() + "=" + this.cbBindingDeviceIndex.SelectedValue.ToString();
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (str == this.listBox1.Items[i].ToString())
                {
                    return;
                }
            }
            // New entries go to the end of the list, which is the last place in the saved order.
            listBox1.Items.Add(str);
        }

        /// <summary>
        /// Removes only the selected entry. The stored column changes only when button17 writes the
        /// list.
        /// </summary>
        private void button19_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex < 0)
            {
                return;
            }
            listBox1.Items.RemoveAt(listBox1.SelectedIndex);
        }

        private void button28_Click(object sender, EventArgs e)
        {
            //上移
            if (listBox1.SelectedIndex < 0)
            {
                return;
            }
            string str = this.listBox1.SelectedItem.ToString();
            // Example: list [A, B, C] with C selected. C is removed and reinserted at index 1,
            // giving [A, C, B] with index 1 selected.
            int index = listBox1.SelectedIndex - 1;
            if (index < 0)
            {
                return;
            }
            // The item is removed and then reinserted one place higher. The selection is moved
            // with it so repeated clicks keep moving the same item. The first item cannot move up.
            listBox1.Items.RemoveAt(listBox1.SelectedIndex);
            listBox1.Items.Insert(index, str);
            this.listBox1.SelectedIndex = index;
        }

        private void button27_Click(object sender, EventArgs e)
        {
            //下移
            if (listBox1.SelectedIndex >= listBox1.Items.Count || listBox1.SelectedIndex < 0)
            {
                return;
            }
            string str = this.listBox1.SelectedItem.ToString();
            // Example: list [A, B, C] with A selected. A is removed and reinserted at index 1,
            // giving [B, A, C] with index 1 selected.
            int index = listBox1.SelectedIndex + 1;

            // The last item cannot move down.
            if (index >= listBox1.Items.Count || index < 0)
            {
                return;
            }
            listBox1.Items.RemoveAt(listBox1.SelectedIndex);
            listBox1.Items.Insert(index, str);
            this.listBox1.SelectedIndex = index;
        }

        /// <summary>
        /// The list entries stay, so a save right after this would still write them.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            this.tbDeviceIndex1.Text = "";
            cbBindingDeviceIndex.Text = "";
            // Clears the text of the main index box and the binding combo. The items in the list
            // box are not removed.
            listBox1.Text = "";

        }

        /// <summary>
        /// Opens the binding tab for the current row and lists its bound devices. Each stored index
        /// is looked up in T_Base_Device, so the names shown are the current ones.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount <= 0)
                return;
            tabControl1.SelectTab("tabPage3");
            this.tbDeviceIndex1.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "";
            // The separator for the stored binding list. button17 joins the entries with the same
            // ';'.
            char[] str = { ';' };
            //如果捆绑设备为空
            if (this.dataGridView1.CurrentRow.Cells["捆绑设备索引"].Value.ToString() + "" == "")
            {
                this.listBox1.Items.Clear();
                return;
            }
            //捆绑设备不为空
            string strSQL = "SELECT * FROM  T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex1.Text.Trim());
            // The grid cell is tested first, then the column is read again from the table. A value
            // changed since the grid was loaded is therefore the one listed.
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // The grid cell was non-empty, but the table can now hold NULL. Both cases end
                // with an empty list.
                if (dv[0]["F_BindingDevice"] == System.DBNull.Value)
                {
                    this.listBox1.Items.Clear();
                    return;
                }
                listBox1.Items.Clear();
                // F_BindingDevice holds device indexes separated by ';', for example "12;15". They
                // are listed in stored order. Loading stops at the first index that has no device
                // row, leaving the list partly filled.
                string[] str1 = dv[0]["F_BindingDevice"].ToString().Split(str);
                for (int i = str1.GetLowerBound(0); i <= str1.GetUpperBound(0); i++)
                {
                    string str2 = "SELECT F_DeviceIndex,F_DeviceName FROM T_Base_Device Where  F_DeviceIndex=" + Convert.ToInt32(str1[i]);
                    DataSet ds1 = dbo.ExceSQL(str2);
                    DataView dv1 = ds1.Tables[0].DefaultView;
                    if (dv1.Count <= 0)
                    {
                        MessageBox.Show("捆绑设备索引在设备表不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    // Example: "12;15" runs two lookups and lists the entries as name=12 and
                    // name=15, the same name=index form that button20 adds.
                    listBox1.Items.Add(dv1[0]["F_DeviceName"].ToString() + "=" + dv1[0]["F_DeviceIndex"].ToString() + "");
                }
            }
            else
            {
                // No row for the main index also gives an empty list.
                listBox1.Items.Clear();
            }
            // Marks the form as editing an existing device. The save on this tab does not read the
            // flag.
            IfUpdate = true;
        }

        /// <summary>
        /// Writes the list to F_BindingDevice of the main device once the index is numeric and the
        /// device exists, then reloads the grid with that device. IfUpdate is not read.
        /// </summary>
        private void button17_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("您确认要保存捆绑设备信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // The index box is editable, so a typed index must still be numeric and exist in the
            // table before the list is written.
            if (Information.IsNumeric(this.tbDeviceIndex1.Text) == false)
            {
                MessageBox.Show("主设备索引只允许输入数字！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex1.Focus();
                return;
            }
            string strSQL = "SELECT * FROM  T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex1.Text.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count <= 0)
            {
                MessageBox.Show("主设备索引在数据库中不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex1.Focus();
                return;
            }
            // The existence result is released before the update, and ds is reused for the reload.
            ds.Clear();
            dv.Dispose();
            string sttemp = "";
            char[] spi = { '=' };
            if (listBox1.Items.Count > 0)
            {
                for (int i = 0; i < listBox1.Items.Count; i++)
                {
                    // Each entry is split on '='. The part after the first '=' is taken as the
                    // index, so a device name that contains '=' would give the wrong index.
                    string[] str = listBox1.Items[i].ToString().Split(spi);
                    // Builds ";12;15" from "A=12" and "B=15". The Substring below removes the
                    // leading ';', giving "12;15". An empty list leaves sttemp null, which the
                    // update stores as ''.
                    sttemp = sttemp + ";" + str[1];
                }
                sttemp = sttemp.Substring(1);
            }
            else
            {
                sttemp = null;
            }
            // Example: entries "A=12" and "B=15" with main device 7 run update t_base_device set
            // f_bindingdevice='12;15' where F_DeviceIndex=7. The saved order is the list order set
            // with the arrow buttons.
            dbo.ExceSQL("update t_base_device set f_bindingdevice='" + sttemp + "' where F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex1.Text.Trim()));
            // The grid is reloaded with only the main device, so the new binding column can be
            // checked at once.
            strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex1.Text.Trim());
            ds = dbo.ExceSQL(strSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            MessageBox.Show("捆绑设备信息保存成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens the pause tab for the current row and preselects the stored f_pause device in the
        /// kind-14 list.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount <= 0)
                return;
            tabControl1.SelectTab("tabPage5");
            this.tbDeviceIndex3.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "";
            // The is not NULL test makes an empty result cover both a missing row and a NULL
            // column. Both cases select 0.
            string strSQL = "SELECT f_pause FROM  T_Base_Device where f_pause is not NULL and F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex3.Text.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            // The combo shows the stored device when its index is among the listed F_DeviceIndex
            // values.
            if (dv.Count > 0)
            {
                // Converted to an integer, in the same way as the loop button value, so it
                // matches the F_DeviceIndex values of the list.
                this.cbPauseWeighButton.SelectedValue = Convert.ToInt32(dv[0]["f_pause"]);
            }
            else
            {
                cbPauseWeighButton.SelectedValue = 0;
            }
            // btSaveWIAPause does not read this flag. A later save on the main tab, however, would
            // update instead of insert.
            IfUpdate = true;

        }

        /// <summary>
        /// Same flow as the pause menu, for f_loop on the loop tab. It also leaves IfUpdate set for
        /// the main tab.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount <= 0)
                return;
            tabControl1.SelectTab("tabPage4");
            this.tbDeviceIndex2.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "";

            string strSQL = "SELECT f_loop  FROM  T_Base_Device where f_loop  is not NULL and F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex2.Text.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // f_loop is converted to an integer before it is assigned, so it matches the
                // F_DeviceIndex values of the list.
                this.cbLoopButton.SelectedValue = Convert.ToInt32(dv[0]["f_loop"]);
            }
            else
            {
                cbLoopButton.SelectedValue = 0;
            }
            IfUpdate = true;

        }

        /// <summary>
        /// Same flow for f_containertype, preselected in the kind-18 list.
        /// </summary>
        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount <= 0)
                return;
            tabControl1.SelectTab("tabPage6");
            this.tbDeviceIndex4.Text = this.dataGridView1.CurrentRow.Cells["设备索引"].Value.ToString() + "";

            string strSQL = "SELECT f_containertype FROM  T_Base_Device where f_containertype is not NULL and F_DeviceIndex=" + Convert.ToInt32(this.tbDeviceIndex4.Text.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count > 0)
            {
                // Converted to an integer, in the same way as the loop button value.
                this.cbContainerType.SelectedValue = Convert.ToInt32(dv[0]["f_containertype"]);
            }
            else
            {
                cbContainerType.SelectedValue = 0;
            }
            IfUpdate = true;
        }

        /// <summary>
        /// Writes the chosen loop button's device index into f_loop of the main device. The index
        /// text is read before the confirmation. Each failing check shows a message and moves the
        /// focus back to the index box.
        /// </summary>
        private void btSaveJITLoop_Click(object sender, EventArgs e)
        {
            string stdeviceindex = this.tbDeviceIndex2.Text;
            if (MessageBox.Show("您确认要保存JIT的开车到空位的请求按钮信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            if (Information.IsNumeric(stdeviceindex) == false)
            {
                MessageBox.Show("主设备索引只允许输入数字！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex2.Focus();
                return;
            }
            // The existence check selects only F_DeviceIndex, since nothing else from the row is
            // used.
            string strSQL = "SELECT F_DeviceIndex FROM  T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count <= 0)
            {
                MessageBox.Show("主设备索引在数据库中不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex2.Focus();
                return;
            }
            ds.Clear();
            dv.Dispose();
            // The selected device index is stored as text in f_loop. The same pattern is used for
            // f_pause and f_containertype below.
            if (cbLoopButton.SelectedValue == null)
                return;
            // Example: choosing a button whose F_DeviceIndex is 21 for main device 7 runs update
            // t_base_device set f_loop ='21' where F_DeviceIndex=7.
            string sttemp = cbLoopButton.SelectedValue.ToString();
            dbo.ExceSQL("update t_base_device set f_loop ='" + sttemp + "' where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim()));
            // Reloads the grid with the main device only. CommonSql does not select f_loop, so the
            // grid does not show the stored value.
            strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            ds = dbo.ExceSQL(strSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            MessageBox.Show("JIT的开车到空位的请求按钮信息保存成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }


        /// <summary>
        /// Same flow as btSaveJITLoop, writing the pause button's device index into f_pause.
        /// </summary>
        private void btSaveWIAPause_Click(object sender, EventArgs e)
        {
            string stdeviceindex = this.tbDeviceIndex3.Text;
            if (MessageBox.Show("您确认要保存WIA暂停称料的请求按钮信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            if (Information.IsNumeric(stdeviceindex) == false)
            {
                MessageBox.Show("主设备索引只允许输入数字！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex3.Focus();
                return;
            }
            string strSQL = "SELECT F_DeviceIndex FROM  T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count <= 0)
            {
                MessageBox.Show("主设备索引在数据库中不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex3.Focus();
                return;
            }
            ds.Clear();
            dv.Dispose();
            if (cbPauseWeighButton.SelectedValue == null)
                return;
            // A null SelectedValue, for example when Load left the list unbound, stops the save
            // after the checks with no message.
            string sttemp = cbPauseWeighButton.SelectedValue.ToString();
            dbo.ExceSQL("update t_base_device set f_pause  ='" + sttemp + "' where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim()));
            strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            ds = dbo.ExceSQL(strSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            MessageBox.Show("WIA暂停称料的请求按钮信息保存成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Same flow again, writing the detector's device index into f_containertype. The grid
        /// reload shows the device but not this column.
        /// </summary>
        private void btSaveContainer_Click(object sender, EventArgs e)
        {
            string stdeviceindex = this.tbDeviceIndex4.Text;
            if (MessageBox.Show("您确认要保存JIT/WIA容器类型检测光电信息吗？", "操作提示：", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            if (Information.IsNumeric(stdeviceindex) == false)
            {
                MessageBox.Show("主设备索引只允许输入数字！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex4.Focus();
                return;
            }
            string strSQL = "SELECT F_DeviceIndex FROM  T_Base_Device where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            DataSet ds = dbo.ExceSQL(strSQL);
            DataView dv = ds.Tables[0].DefaultView;
            if (dv.Count <= 0)
            {
                MessageBox.Show("主设备索引在数据库中不存在！", "误操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.tbDeviceIndex4.Focus();
                return;
            }
            ds.Clear();
            dv.Dispose();
            if (cbContainerType.SelectedValue == null)
                return;
            string sttemp = cbContainerType.SelectedValue.ToString();
            dbo.ExceSQL("update t_base_device set f_containertype  ='" + sttemp + "' where F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim()));
            strSQL = CommonSql + "  WHERE  T_Base_Device.F_DeviceKindIndex =  T_Base_Device_Kind.F_DeviceKindIndex and F_DeviceIndex=" + Convert.ToInt32(stdeviceindex.Trim());
            ds = dbo.ExceSQL(strSQL);
            this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            MessageBox.Show("JIT/WIA容器类型检测光电信息保存成功！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        private void cbLoopButton_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbPauseWeighButton_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
