namespace ControlSystem
{
    partial class FrmTaskList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            textBox_KeyWord = new System.Windows.Forms.ComboBox();
            button_StartSearch = new System.Windows.Forms.Button();
            comboBox_Kind = new System.Windows.Forms.ComboBox();
            label_MonitorTask = new System.Windows.Forms.Label();
            panel_sort = new System.Windows.Forms.Panel();
            button2 = new System.Windows.Forms.Button();
            label_ManageTask = new System.Windows.Forms.Label();
            rbmanWait = new System.Windows.Forms.RadioButton();
            rbmanRun = new System.Windows.Forms.RadioButton();
            rbmanAll = new System.Windows.Forms.RadioButton();
            splitContainer_TaskList = new System.Windows.Forms.SplitContainer();
            dgvManager = new System.Windows.Forms.DataGridView();
            dgvMonitor = new System.Windows.Forms.DataGridView();
            panel_sort.SuspendLayout();
            splitContainer_TaskList.Panel1.SuspendLayout();
            splitContainer_TaskList.Panel2.SuspendLayout();
            splitContainer_TaskList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvMonitor).BeginInit();
            SuspendLayout();
            // 
            // textBox_KeyWord
            // 
            textBox_KeyWord.Anchor = System.Windows.Forms.AnchorStyles.Right;
            textBox_KeyWord.FormattingEnabled = true;
            textBox_KeyWord.Location = new System.Drawing.Point(993, 3);
            textBox_KeyWord.Name = "textBox_KeyWord";
            textBox_KeyWord.Size = new System.Drawing.Size(160, 20);
            textBox_KeyWord.TabIndex = 226;
            textBox_KeyWord.SelectedIndexChanged += new System.EventHandler(textBox_KeyWord_SelectedIndexChanged);
            // 
            // button_StartSearch
            // 
            button_StartSearch.Anchor = System.Windows.Forms.AnchorStyles.Right;
            button_StartSearch.Location = new System.Drawing.Point(1159, 0);
            button_StartSearch.Name = "button_StartSearch";
            button_StartSearch.Size = new System.Drawing.Size(64, 25);
            button_StartSearch.TabIndex = 224;
            button_StartSearch.Text = "开始查询";
            button_StartSearch.UseVisualStyleBackColor = true;
            button_StartSearch.Click += new System.EventHandler(button_StartSearch_Click);
            // 
            // comboBox_Kind
            // 
            comboBox_Kind.Anchor = System.Windows.Forms.AnchorStyles.Right;
            comboBox_Kind.FormattingEnabled = true;
            comboBox_Kind.Items.AddRange(new object[] { "托盘条码", "调度任务索引", "设备指令索引" });
            comboBox_Kind.Location = new System.Drawing.Point(884, 3);
            comboBox_Kind.Name = "comboBox_Kind";
            comboBox_Kind.Size = new System.Drawing.Size(102, 20);
            comboBox_Kind.TabIndex = 222;
            comboBox_Kind.Text = "调度任务索引";
            comboBox_Kind.SelectedIndexChanged += new System.EventHandler(comboBox_Kind_SelectedIndexChanged);
            // 
            // label_MonitorTask
            // 
            label_MonitorTask.AutoSize = true;
            label_MonitorTask.Location = new System.Drawing.Point(719, 7);
            label_MonitorTask.Name = "label_MonitorTask";
            label_MonitorTask.Size = new System.Drawing.Size(149, 12);
            label_MonitorTask.TabIndex = 221;
            label_MonitorTask.Text = "设备指令队列信息  查询：";
            // 
            // panel_sort
            // 
            panel_sort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            panel_sort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel_sort.Controls.Add(textBox_KeyWord);
            panel_sort.Controls.Add(button2);
            panel_sort.Controls.Add(button_StartSearch);
            panel_sort.Controls.Add(comboBox_Kind);
            panel_sort.Controls.Add(label_MonitorTask);
            panel_sort.Controls.Add(label_ManageTask);
            panel_sort.Controls.Add(rbmanWait);
            panel_sort.Controls.Add(rbmanRun);
            panel_sort.Controls.Add(rbmanAll);
            panel_sort.Location = new System.Drawing.Point(3, 3);
            panel_sort.Name = "panel_sort";
            panel_sort.Size = new System.Drawing.Size(1389, 28);
            panel_sort.TabIndex = 1563;
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(1312, 1);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(64, 25);
            button2.TabIndex = 225;
            button2.Text = "显示全部";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // label_ManageTask
            // 
            label_ManageTask.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label_ManageTask.Location = new System.Drawing.Point(5, 7);
            label_ManageTask.Name = "label_ManageTask";
            label_ManageTask.Size = new System.Drawing.Size(89, 12);
            label_ManageTask.TabIndex = 215;
            label_ManageTask.Text = "调度任务信息：";
            // 
            // rbmanWait
            // 
            rbmanWait.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbmanWait.AutoSize = true;
            rbmanWait.Location = new System.Drawing.Point(343, 5);
            rbmanWait.Name = "rbmanWait";
            rbmanWait.Size = new System.Drawing.Size(71, 16);
            rbmanWait.TabIndex = 214;
            rbmanWait.Text = "等待任务";
            rbmanWait.UseVisualStyleBackColor = true;
            rbmanWait.CheckedChanged += new System.EventHandler(rbmanWait_CheckedChanged);
            // 
            // rbmanRun
            // 
            rbmanRun.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbmanRun.AutoSize = true;
            rbmanRun.Location = new System.Drawing.Point(242, 5);
            rbmanRun.Name = "rbmanRun";
            rbmanRun.Size = new System.Drawing.Size(71, 16);
            rbmanRun.TabIndex = 213;
            rbmanRun.Text = "运行任务";
            rbmanRun.UseVisualStyleBackColor = true;
            rbmanRun.CheckedChanged += new System.EventHandler(rbmanRun_CheckedChanged);
            // 
            // rbmanAll
            // 
            rbmanAll.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbmanAll.AutoSize = true;
            rbmanAll.Checked = true;
            rbmanAll.Location = new System.Drawing.Point(141, 5);
            rbmanAll.Name = "rbmanAll";
            rbmanAll.Size = new System.Drawing.Size(71, 16);
            rbmanAll.TabIndex = 212;
            rbmanAll.TabStop = true;
            rbmanAll.Text = "全部任务";
            rbmanAll.UseVisualStyleBackColor = true;
            rbmanAll.CheckedChanged += new System.EventHandler(rbmanAll_CheckedChanged);
            // 
            // splitContainer_TaskList
            // 
            splitContainer_TaskList.Dock = System.Windows.Forms.DockStyle.Left;
            splitContainer_TaskList.Location = new System.Drawing.Point(0, 0);
            splitContainer_TaskList.Name = "splitContainer_TaskList";
            // 
            // splitContainer_TaskList.Panel1
            // 
            splitContainer_TaskList.Panel1.Controls.Add(dgvManager);
            // 
            // splitContainer_TaskList.Panel2
            // 
            splitContainer_TaskList.Panel2.Controls.Add(dgvMonitor);
            splitContainer_TaskList.Size = new System.Drawing.Size(1430, 244);
            splitContainer_TaskList.SplitterDistance = 715;
            splitContainer_TaskList.TabIndex = 1564;
            // 
            // dgvManager
            // 
            dgvManager.AllowUserToAddRows = false;
            dgvManager.AllowUserToDeleteRows = false;
            dgvManager.AllowUserToOrderColumns = true;
            dgvManager.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            dgvManager.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvManager.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            dgvManager.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dgvManager.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            dgvManager.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvManager.Location = new System.Drawing.Point(3, 32);
            dgvManager.MultiSelect = false;
            dgvManager.Name = "dgvManager";
            dgvManager.ReadOnly = true;
            dgvManager.RowTemplate.Height = 23;
            dgvManager.Size = new System.Drawing.Size(709, 209);
            dgvManager.TabIndex = 215;
            // 
            // dgvMonitor
            // 
            dgvMonitor.AllowUserToAddRows = false;
            dgvMonitor.AllowUserToDeleteRows = false;
            dgvMonitor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            dgvMonitor.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvMonitor.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            dgvMonitor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dgvMonitor.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            dgvMonitor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvMonitor.Location = new System.Drawing.Point(3, 32);
            dgvMonitor.MultiSelect = false;
            dgvMonitor.Name = "dgvMonitor";
            dgvMonitor.ReadOnly = true;
            dgvMonitor.RowTemplate.Height = 23;
            dgvMonitor.Size = new System.Drawing.Size(709, 209);
            dgvMonitor.TabIndex = 149;
            // 
            // FrmTaskList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1392, 244);
            CloseButtonVisible = false;
            Controls.Add(panel_sort);
            Controls.Add(splitContainer_TaskList);
            DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Name = "FrmTaskList";
            Text = "任务列表";
            ToolTipText = "";
            panel_sort.ResumeLayout(false);
            panel_sort.PerformLayout();
            splitContainer_TaskList.Panel1.ResumeLayout(false);
            splitContainer_TaskList.Panel2.ResumeLayout(false);
            splitContainer_TaskList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvMonitor).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.ComboBox textBox_KeyWord;
        private System.Windows.Forms.Button button_StartSearch;
        private System.Windows.Forms.ComboBox comboBox_Kind;
        private System.Windows.Forms.Label label_MonitorTask;
        private System.Windows.Forms.Panel panel_sort;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label_ManageTask;
        private System.Windows.Forms.RadioButton rbmanWait;
        private System.Windows.Forms.RadioButton rbmanRun;
        private System.Windows.Forms.RadioButton rbmanAll;
        private System.Windows.Forms.SplitContainer splitContainer_TaskList;
        private System.Windows.Forms.DataGridView dgvManager;
        private System.Windows.Forms.DataGridView dgvMonitor;
    }
}
