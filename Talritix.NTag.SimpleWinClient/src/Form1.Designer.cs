using System.Windows.Forms;

namespace Talritix.NTag.SimpleWinClient
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.MenuStrip menustripGrid;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        private System.Windows.Forms.Panel panelScanBack;
        private System.Windows.Forms.Panel panelResults;
        private System.Windows.Forms.DataGridView gridCtl;
        private System.Windows.Forms.Panel panelInput;
        private System.Windows.Forms.StatusBarPanel statpaneInfo;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.NumericUpDown spinMaxFiles;
        private System.Windows.Forms.CheckBox chkRecurse;
        private Label label1;
        private System.Windows.Forms.FolderBrowserDialog folderDlg;
        private System.Windows.Forms.StatusBarPanel statpaneTime;
        private System.Windows.Forms.Timer timerMain;
        private System.Windows.Forms.BindingSource binderGrid;
        private ResultsDS resultsDS;
        private System.Windows.Forms.StatusBarPanel statpaneCount;
        private ToolStripMenuItem menuFileScan;
        private ToolStripSeparator toolStripSeparator1;
        private TabControl tabctlMain;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ListView lvLog;
        private ContextMenuStrip menuLog;
        private ToolStripMenuItem menuLogClear;
        private ToolStripMenuItem menuLogCopyText;
        private DataGridViewTextBoxColumn colSeq;
        private DataGridViewTextBoxColumn colFileName;
        private DataGridViewTextBoxColumn colSize;
        private DataGridViewTextBoxColumn colTitle;
        private DataGridViewTextBoxColumn colArtist;
        private DataGridViewTextBoxColumn colAlbum;
        private DataGridViewTextBoxColumn colTrack;
        private DataGridViewTextBoxColumn colMedia;
        private DataGridViewTextBoxColumn colUserUrl;
        private DataGridViewTextBoxColumn colPicCount;
        private DataGridViewTextBoxColumn colComment;
        private DataGridViewTextBoxColumn colUserText;
        private ColumnHeader colheadTime;
        private ColumnHeader colheadLevel;
        private ColumnHeader colheadSender;
        private ColumnHeader colheadMessage;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statpaneInfo = new System.Windows.Forms.StatusBarPanel();
            this.statpaneCount = new System.Windows.Forms.StatusBarPanel();
            this.statpaneTime = new System.Windows.Forms.StatusBarPanel();
            this.menustripGrid = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileScan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.panelScanBack = new System.Windows.Forms.Panel();
            this.panelResults = new System.Windows.Forms.Panel();
            this.gridCtl = new System.Windows.Forms.DataGridView();
            this.colSeq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colArtist = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAlbum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTrack = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMedia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserUrl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPicCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.binderGrid = new System.Windows.Forms.BindingSource(this.components);
            this.resultsDS = new ResultsDS();
            this.panelInput = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.spinMaxFiles = new System.Windows.Forms.NumericUpDown();
            this.chkRecurse = new System.Windows.Forms.CheckBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.timerMain = new System.Windows.Forms.Timer(this.components);
            this.tabctlMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lvLog = new System.Windows.Forms.ListView();
            this.colheadTime = new System.Windows.Forms.ColumnHeader();
            this.colheadLevel = new System.Windows.Forms.ColumnHeader();
            this.colheadSender = new System.Windows.Forms.ColumnHeader();
            this.colheadMessage = new System.Windows.Forms.ColumnHeader();
            this.menuLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuLogClear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLogCopyText = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.statpaneInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statpaneCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statpaneTime)).BeginInit();
            this.menustripGrid.SuspendLayout();
            this.panelScanBack.SuspendLayout();
            this.panelResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.binderGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsDS)).BeginInit();
            this.panelInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxFiles)).BeginInit();
            this.tabctlMain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.menuLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 573);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statpaneInfo,
            this.statpaneCount,
            this.statpaneTime});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(904, 22);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 1;
            // 
            // statpaneInfo
            // 
            this.statpaneInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statpaneInfo.Name = "statpaneInfo";
            this.statpaneInfo.Text = "Ready";
            this.statpaneInfo.Width = 798;
            // 
            // statpaneCount
            // 
            this.statpaneCount.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.statpaneCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statpaneCount.Name = "statpaneCount";
            this.statpaneCount.Text = "0 Files";
            this.statpaneCount.Width = 48;
            // 
            // statpaneTime
            // 
            this.statpaneTime.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.statpaneTime.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statpaneTime.Name = "statpaneTime";
            this.statpaneTime.Text = "00:00:00";
            this.statpaneTime.Width = 58;
            // 
            // menustripGrid
            // 
            this.menustripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuHelp});
            this.menustripGrid.Location = new System.Drawing.Point(0, 0);
            this.menustripGrid.Name = "menustripGrid";
            this.menustripGrid.Size = new System.Drawing.Size(904, 24);
            this.menustripGrid.TabIndex = 0;
            this.menustripGrid.Text = "menustripGrid";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileScan,
            this.toolStripSeparator1,
            this.menuFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(35, 20);
            this.menuFile.Text = "&File";
            // 
            // menuFileScan
            // 
            this.menuFileScan.Name = "menuFileScan";
            this.menuFileScan.Size = new System.Drawing.Size(142, 22);
            this.menuFileScan.Text = "&Scan Folder...";
            this.menuFileScan.Click += new System.EventHandler(this.DoCommandFileScan);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // menuFileExit
            // 
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Size = new System.Drawing.Size(142, 22);
            this.menuFileExit.Text = "E&xit";
            this.menuFileExit.Click += new System.EventHandler(this.DoCommandFileExit);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(40, 20);
            this.menuHelp.Text = "&Help";
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Size = new System.Drawing.Size(103, 22);
            this.menuHelpAbout.Text = "&About";
            this.menuHelpAbout.Click += new System.EventHandler(this.DoCommandHelpAbout);
            // 
            // panelScanBack
            // 
            this.panelScanBack.Controls.Add(this.panelResults);
            this.panelScanBack.Controls.Add(this.panelInput);
            this.panelScanBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelScanBack.Location = new System.Drawing.Point(0, 0);
            this.panelScanBack.Margin = new System.Windows.Forms.Padding(0);
            this.panelScanBack.Name = "panelScanBack";
            this.panelScanBack.Size = new System.Drawing.Size(896, 523);
            this.panelScanBack.TabIndex = 2;
            // 
            // panelResults
            // 
            this.panelResults.Controls.Add(this.gridCtl);
            this.panelResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResults.Location = new System.Drawing.Point(0, 40);
            this.panelResults.Margin = new System.Windows.Forms.Padding(0);
            this.panelResults.Name = "panelResults";
            this.panelResults.Size = new System.Drawing.Size(896, 483);
            this.panelResults.TabIndex = 1;
            // 
            // gridCtl
            // 
            this.gridCtl.AllowUserToAddRows = false;
            this.gridCtl.AllowUserToDeleteRows = false;
            this.gridCtl.AllowUserToOrderColumns = true;
            this.gridCtl.AllowUserToResizeRows = false;
            this.gridCtl.AutoGenerateColumns = false;
            this.gridCtl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridCtl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridCtl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCtl.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSeq,
            this.colFileName,
            this.colSize,
            this.colTitle,
            this.colArtist,
            this.colAlbum,
            this.colTrack,
            this.colMedia,
            this.colUserUrl,
            this.colPicCount,
            this.colComment,
            this.colUserText});
            this.gridCtl.DataSource = this.binderGrid;
            this.gridCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCtl.Location = new System.Drawing.Point(0, 0);
            this.gridCtl.MultiSelect = false;
            this.gridCtl.Name = "gridCtl";
            this.gridCtl.ReadOnly = true;
            this.gridCtl.RowHeadersVisible = false;
            this.gridCtl.ShowCellErrors = false;
            this.gridCtl.ShowCellToolTips = false;
            this.gridCtl.ShowEditingIcon = false;
            this.gridCtl.ShowRowErrors = false;
            this.gridCtl.Size = new System.Drawing.Size(896, 483);
            this.gridCtl.TabIndex = 0;
            this.gridCtl.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridCtl_CellFormatting);
            // 
            // colSeq
            // 
            this.colSeq.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSeq.DataPropertyName = "LoadSeq";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colSeq.DefaultCellStyle = dataGridViewCellStyle4;
            this.colSeq.HeaderText = "Seq";
            this.colSeq.Name = "colSeq";
            this.colSeq.ReadOnly = true;
            this.colSeq.Width = 51;
            // 
            // colFileName
            // 
            this.colFileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colFileName.DataPropertyName = "FileName";
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colFileName.DefaultCellStyle = dataGridViewCellStyle1;
            this.colFileName.HeaderText = "File Name";
            this.colFileName.Name = "colFileName";
            this.colFileName.ReadOnly = true;
            this.colFileName.Width = 79;
            // 
            // colSize
            // 
            this.colSize.DataPropertyName = "FileLength";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colSize.DefaultCellStyle = dataGridViewCellStyle2;
            this.colSize.HeaderText = "Size";
            this.colSize.Name = "colSize";
            this.colSize.ReadOnly = true;
            // 
            // colTitle
            // 
            this.colTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colTitle.DataPropertyName = "TagTitle";
            this.colTitle.HeaderText = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.ReadOnly = true;
            this.colTitle.Width = 52;
            // 
            // colArtist
            // 
            this.colArtist.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colArtist.DataPropertyName = "TagArtist";
            this.colArtist.HeaderText = "Artist";
            this.colArtist.Name = "colArtist";
            this.colArtist.ReadOnly = true;
            this.colArtist.Width = 55;
            // 
            // colAlbum
            // 
            this.colAlbum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colAlbum.DataPropertyName = "TagAlbum";
            this.colAlbum.HeaderText = "Album";
            this.colAlbum.Name = "colAlbum";
            this.colAlbum.ReadOnly = true;
            this.colAlbum.Width = 61;
            // 
            // colTrack
            // 
            this.colTrack.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colTrack.DataPropertyName = "TagTrackNum";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colTrack.DefaultCellStyle = dataGridViewCellStyle5;
            this.colTrack.HeaderText = "Track";
            this.colTrack.Name = "colTrack";
            this.colTrack.ReadOnly = true;
            this.colTrack.Width = 60;
            // 
            // colMedia
            // 
            this.colMedia.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMedia.DataPropertyName = "TagMedia";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colMedia.DefaultCellStyle = dataGridViewCellStyle6;
            this.colMedia.HeaderText = "Media";
            this.colMedia.Name = "colMedia";
            this.colMedia.ReadOnly = true;
            this.colMedia.Width = 61;
            // 
            // colUserUrl
            // 
            this.colUserUrl.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colUserUrl.DataPropertyName = "TagUserUrl";
            this.colUserUrl.HeaderText = "User Url";
            this.colUserUrl.Name = "colUserUrl";
            this.colUserUrl.ReadOnly = true;
            this.colUserUrl.Width = 70;
            // 
            // colPicCount
            // 
            this.colPicCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPicCount.DataPropertyName = "TagPicCount";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colPicCount.DefaultCellStyle = dataGridViewCellStyle7;
            this.colPicCount.HeaderText = "Pic Count";
            this.colPicCount.Name = "colPicCount";
            this.colPicCount.ReadOnly = true;
            this.colPicCount.Width = 78;
            // 
            // colComment
            // 
            this.colComment.DataPropertyName = "TagComment";
            this.colComment.HeaderText = "Comment";
            this.colComment.Name = "colComment";
            this.colComment.ReadOnly = true;
            this.colComment.Width = 500;
            // 
            // colUserText
            // 
            this.colUserText.DataPropertyName = "TagUserText";
            this.colUserText.HeaderText = "User Text";
            this.colUserText.Name = "colUserText";
            this.colUserText.ReadOnly = true;
            this.colUserText.Width = 500;
            // 
            // binderGrid
            // 
            this.binderGrid.AllowNew = false;
            this.binderGrid.DataMember = "tblResults";
            this.binderGrid.DataSource = this.resultsDS;
            // 
            // resultsDS
            // 
            this.resultsDS.DataSetName = "ResultsDS";
            this.resultsDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // panelInput
            // 
            this.panelInput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelInput.Controls.Add(this.label1);
            this.panelInput.Controls.Add(this.spinMaxFiles);
            this.panelInput.Controls.Add(this.chkRecurse);
            this.panelInput.Controls.Add(this.btnLoad);
            this.panelInput.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInput.Location = new System.Drawing.Point(0, 0);
            this.panelInput.Margin = new System.Windows.Forms.Padding(0);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new System.Drawing.Size(896, 40);
            this.panelInput.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(100, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Maxmimum Files";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // spinMaxFiles
            // 
            this.spinMaxFiles.Location = new System.Drawing.Point(195, 8);
            this.spinMaxFiles.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinMaxFiles.Name = "spinMaxFiles";
            this.spinMaxFiles.Size = new System.Drawing.Size(75, 20);
            this.spinMaxFiles.TabIndex = 2;
            this.spinMaxFiles.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // chkRecurse
            // 
            this.chkRecurse.AutoSize = true;
            this.chkRecurse.Checked = true;
            this.chkRecurse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRecurse.Location = new System.Drawing.Point(290, 10);
            this.chkRecurse.Name = "chkRecurse";
            this.chkRecurse.Size = new System.Drawing.Size(102, 17);
            this.chkRecurse.TabIndex = 3;
            this.chkRecurse.Text = "Recursive Scan";
            this.chkRecurse.UseVisualStyleBackColor = true;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(10, 6);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(80, 25);
            this.btnLoad.TabIndex = 0;
            this.btnLoad.Text = "Scan Folder";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // folderDlg
            // 
            this.folderDlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // timerMain
            // 
            this.timerMain.Interval = 500;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // tabctlMain
            // 
            this.tabctlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabctlMain.Controls.Add(this.tabPage1);
            this.tabctlMain.Controls.Add(this.tabPage2);
            this.tabctlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabctlMain.Location = new System.Drawing.Point(0, 24);
            this.tabctlMain.Margin = new System.Windows.Forms.Padding(0);
            this.tabctlMain.Name = "tabctlMain";
            this.tabctlMain.SelectedIndex = 0;
            this.tabctlMain.Size = new System.Drawing.Size(904, 549);
            this.tabctlMain.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panelScanBack);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(896, 523);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Folder Scan";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lvLog);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(759, 476);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Logging";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lvLog
            // 
            this.lvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colheadTime,
            this.colheadLevel,
            this.colheadSender,
            this.colheadMessage});
            this.lvLog.ContextMenuStrip = this.menuLog;
            this.lvLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvLog.Location = new System.Drawing.Point(0, 0);
            this.lvLog.MultiSelect = false;
            this.lvLog.Name = "lvLog";
            this.lvLog.Size = new System.Drawing.Size(759, 476);
            this.lvLog.TabIndex = 0;
            this.lvLog.UseCompatibleStateImageBehavior = false;
            this.lvLog.View = System.Windows.Forms.View.Details;
            // 
            // colheadTime
            // 
            this.colheadTime.Text = "Time";
            this.colheadTime.Width = 125;
            // 
            // colheadLevel
            // 
            this.colheadLevel.Text = "Level";
            this.colheadLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colheadLevel.Width = 50;
            // 
            // colheadSender
            // 
            this.colheadSender.Text = "Sender";
            this.colheadSender.Width = 140;
            // 
            // colheadMessage
            // 
            this.colheadMessage.Width = 1000;
            // 
            // menuLog
            // 
            this.menuLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLogClear,
            this.menuLogCopyText});
            this.menuLog.Name = "menuLog";
            this.menuLog.Size = new System.Drawing.Size(139, 48);
            this.menuLog.Opened += new System.EventHandler(this.menuLog_Opened);
            // 
            // menuLogClear
            // 
            this.menuLogClear.Name = "menuLogClear";
            this.menuLogClear.Size = new System.Drawing.Size(138, 22);
            this.menuLogClear.Text = "&Clear";
            this.menuLogClear.Click += new System.EventHandler(this.menuLogClear_Click);
            // 
            // menuLogCopyText
            // 
            this.menuLogCopyText.Name = "menuLogCopyText";
            this.menuLogCopyText.Size = new System.Drawing.Size(138, 22);
            this.menuLogCopyText.Text = "Copy as &Text";
            this.menuLogCopyText.Click += new System.EventHandler(this.menuLogCopyText_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 595);
            this.Controls.Add(this.tabctlMain);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.menustripGrid);
            this.MainMenuStrip = this.menustripGrid;
            this.MinimumSize = new System.Drawing.Size(500, 450);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NTag Demo";
            ((System.ComponentModel.ISupportInitialize)(this.statpaneInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statpaneCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statpaneTime)).EndInit();
            this.menustripGrid.ResumeLayout(false);
            this.menustripGrid.PerformLayout();
            this.panelScanBack.ResumeLayout(false);
            this.panelResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCtl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.binderGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsDS)).EndInit();
            this.panelInput.ResumeLayout(false);
            this.panelInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxFiles)).EndInit();
            this.tabctlMain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.menuLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
