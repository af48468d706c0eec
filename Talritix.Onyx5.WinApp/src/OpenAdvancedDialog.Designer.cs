namespace Talritix.Onyx5.WinApp
{
    partial class OpenAdvancedDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.textFolder = new System.Windows.Forms.TextBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.chkRecurse = new System.Windows.Forms.CheckBox();
            this.chkIgnoreError = new System.Windows.Forms.CheckBox();
            this.spinMaxFiles = new System.Windows.Forms.NumericUpDown();
            this.labelMaxFiles = new System.Windows.Forms.Label();
            this.panelLow = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.textAddPattern = new System.Windows.Forms.TextBox();
            this.btnPattClear = new System.Windows.Forms.Button();
            this.btnPattDelete = new System.Windows.Forms.Button();
            this.btnPattAdd = new System.Windows.Forms.Button();
            this.listPatterns = new System.Windows.Forms.ListBox();
            this.openselDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.laypanAdvanced = new System.Windows.Forms.TableLayoutPanel();
            this.groupPatterns = new System.Windows.Forms.GroupBox();
            this.dropPatternType = new System.Windows.Forms.ComboBox();
            this.groupTop = new System.Windows.Forms.GroupBox();
            this.btnFolder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxFiles)).BeginInit();
            this.panelLow.SuspendLayout();
            this.laypanAdvanced.SuspendLayout();
            this.groupPatterns.SuspendLayout();
            this.groupTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // textFolder
            // 
            this.textFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFolder.Location = new System.Drawing.Point(15, 35);
            this.textFolder.Name = "textFolder";
            this.textFolder.Size = new System.Drawing.Size(292, 20);
            this.textFolder.TabIndex = 1;
            this.textFolder.TextChanged += new System.EventHandler(this.Trap_Change);
            // 
            // labelFolder
            // 
            this.labelFolder.Location = new System.Drawing.Point(15, 15);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(100, 20);
            this.labelFolder.TabIndex = 0;
            this.labelFolder.Text = "Folder";
            this.labelFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkRecurse
            // 
            this.chkRecurse.AutoSize = true;
            this.chkRecurse.Location = new System.Drawing.Point(15, 105);
            this.chkRecurse.Name = "chkRecurse";
            this.chkRecurse.Size = new System.Drawing.Size(100, 17);
            this.chkRecurse.TabIndex = 4;
            this.chkRecurse.Text = "Recursive scan";
            this.chkRecurse.UseVisualStyleBackColor = true;
            this.chkRecurse.CheckedChanged += new System.EventHandler(this.Trap_Change);
            // 
            // chkIgnoreError
            // 
            this.chkIgnoreError.AutoSize = true;
            this.chkIgnoreError.Location = new System.Drawing.Point(15, 130);
            this.chkIgnoreError.Name = "chkIgnoreError";
            this.chkIgnoreError.Size = new System.Drawing.Size(85, 17);
            this.chkIgnoreError.TabIndex = 5;
            this.chkIgnoreError.Text = "Ignore errors";
            this.chkIgnoreError.UseVisualStyleBackColor = true;
            this.chkIgnoreError.CheckedChanged += new System.EventHandler(this.Trap_Change);
            // 
            // spinMaxFiles
            // 
            this.spinMaxFiles.Location = new System.Drawing.Point(15, 75);
            this.spinMaxFiles.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinMaxFiles.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinMaxFiles.Name = "spinMaxFiles";
            this.spinMaxFiles.Size = new System.Drawing.Size(75, 20);
            this.spinMaxFiles.TabIndex = 3;
            this.spinMaxFiles.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinMaxFiles.ValueChanged += new System.EventHandler(this.Trap_Change);
            // 
            // labelMaxFiles
            // 
            this.labelMaxFiles.Location = new System.Drawing.Point(15, 55);
            this.labelMaxFiles.Name = "labelMaxFiles";
            this.labelMaxFiles.Size = new System.Drawing.Size(100, 20);
            this.labelMaxFiles.TabIndex = 2;
            this.labelMaxFiles.Text = "Maximum Files";
            this.labelMaxFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLow
            // 
            this.panelLow.Controls.Add(this.btnCancel);
            this.panelLow.Controls.Add(this.btnOK);
            this.panelLow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLow.Location = new System.Drawing.Point(3, 348);
            this.panelLow.Name = "panelLow";
            this.panelLow.Size = new System.Drawing.Size(352, 35);
            this.panelLow.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(181, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(96, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // textAddPattern
            // 
            this.textAddPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textAddPattern.Location = new System.Drawing.Point(15, 40);
            this.textAddPattern.Name = "textAddPattern";
            this.textAddPattern.Size = new System.Drawing.Size(235, 20);
            this.textAddPattern.TabIndex = 1;
            this.textAddPattern.TextChanged += new System.EventHandler(this.Trap_Change);
            // 
            // btnPattClear
            // 
            this.btnPattClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPattClear.Location = new System.Drawing.Point(265, 100);
            this.btnPattClear.Name = "btnPattClear";
            this.btnPattClear.Size = new System.Drawing.Size(65, 25);
            this.btnPattClear.TabIndex = 5;
            this.btnPattClear.Text = "&Clear";
            this.btnPattClear.UseVisualStyleBackColor = true;
            this.btnPattClear.Click += new System.EventHandler(this.btnPattClear_Click);
            // 
            // btnPattDelete
            // 
            this.btnPattDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPattDelete.Location = new System.Drawing.Point(265, 70);
            this.btnPattDelete.Name = "btnPattDelete";
            this.btnPattDelete.Size = new System.Drawing.Size(65, 25);
            this.btnPattDelete.TabIndex = 4;
            this.btnPattDelete.Text = "&Delete";
            this.btnPattDelete.UseVisualStyleBackColor = true;
            this.btnPattDelete.Click += new System.EventHandler(this.btnPattDelete_Click);
            // 
            // btnPattAdd
            // 
            this.btnPattAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPattAdd.Location = new System.Drawing.Point(265, 40);
            this.btnPattAdd.Name = "btnPattAdd";
            this.btnPattAdd.Size = new System.Drawing.Size(65, 25);
            this.btnPattAdd.TabIndex = 3;
            this.btnPattAdd.Text = "&Add";
            this.btnPattAdd.UseVisualStyleBackColor = true;
            this.btnPattAdd.Click += new System.EventHandler(this.btnPattAdd_Click);
            // 
            // listPatterns
            // 
            this.listPatterns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listPatterns.FormattingEnabled = true;
            this.listPatterns.Location = new System.Drawing.Point(15, 65);
            this.listPatterns.Name = "listPatterns";
            this.listPatterns.Size = new System.Drawing.Size(235, 95);
            this.listPatterns.Sorted = true;
            this.listPatterns.TabIndex = 2;
            this.listPatterns.SelectedIndexChanged += new System.EventHandler(this.Trap_Change);
            // 
            // openselDlg
            // 
            this.openselDlg.Description = "Select folder to scan for tagged files";
            this.openselDlg.ShowNewFolderButton = false;
            // 
            // laypanAdvanced
            // 
            this.laypanAdvanced.ColumnCount = 1;
            this.laypanAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.laypanAdvanced.Controls.Add(this.groupPatterns, 0, 1);
            this.laypanAdvanced.Controls.Add(this.panelLow, 0, 2);
            this.laypanAdvanced.Controls.Add(this.groupTop, 0, 0);
            this.laypanAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.laypanAdvanced.Location = new System.Drawing.Point(0, 0);
            this.laypanAdvanced.Name = "laypanAdvanced";
            this.laypanAdvanced.RowCount = 3;
            this.laypanAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.laypanAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.laypanAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.laypanAdvanced.Size = new System.Drawing.Size(358, 386);
            this.laypanAdvanced.TabIndex = 0;
            // 
            // groupPatterns
            // 
            this.groupPatterns.Controls.Add(this.dropPatternType);
            this.groupPatterns.Controls.Add(this.listPatterns);
            this.groupPatterns.Controls.Add(this.textAddPattern);
            this.groupPatterns.Controls.Add(this.btnPattAdd);
            this.groupPatterns.Controls.Add(this.btnPattClear);
            this.groupPatterns.Controls.Add(this.btnPattDelete);
            this.groupPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPatterns.Location = new System.Drawing.Point(6, 168);
            this.groupPatterns.Margin = new System.Windows.Forms.Padding(6, 3, 6, 0);
            this.groupPatterns.Name = "groupPatterns";
            this.groupPatterns.Size = new System.Drawing.Size(346, 177);
            this.groupPatterns.TabIndex = 1;
            this.groupPatterns.TabStop = false;
            // 
            // dropPatternType
            // 
            this.dropPatternType.FormattingEnabled = true;
            this.dropPatternType.Items.AddRange(new object[] {
            "No pattern matching",
            "Simple string patterns",
            "Regular expression patterns"});
            this.dropPatternType.Location = new System.Drawing.Point(15, 15);
            this.dropPatternType.Name = "dropPatternType";
            this.dropPatternType.Size = new System.Drawing.Size(235, 21);
            this.dropPatternType.TabIndex = 0;
            this.dropPatternType.SelectedIndexChanged += new System.EventHandler(this.dropPatternType_Changed);
            // 
            // groupTop
            // 
            this.groupTop.Controls.Add(this.btnFolder);
            this.groupTop.Controls.Add(this.labelFolder);
            this.groupTop.Controls.Add(this.spinMaxFiles);
            this.groupTop.Controls.Add(this.chkRecurse);
            this.groupTop.Controls.Add(this.labelMaxFiles);
            this.groupTop.Controls.Add(this.textFolder);
            this.groupTop.Controls.Add(this.chkIgnoreError);
            this.groupTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTop.Location = new System.Drawing.Point(6, 3);
            this.groupTop.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.groupTop.Name = "groupTop";
            this.groupTop.Size = new System.Drawing.Size(346, 159);
            this.groupTop.TabIndex = 0;
            this.groupTop.TabStop = false;
            // 
            // btnFolder
            // 
            this.btnFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFolder.Location = new System.Drawing.Point(311, 34);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(23, 22);
            this.btnFolder.TabIndex = 14;
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // OpenAdvancedDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(358, 386);
            this.Controls.Add(this.laypanAdvanced);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenAdvancedDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Open";
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxFiles)).EndInit();
            this.panelLow.ResumeLayout(false);
            this.laypanAdvanced.ResumeLayout(false);
            this.groupPatterns.ResumeLayout(false);
            this.groupPatterns.PerformLayout();
            this.groupTop.ResumeLayout(false);
            this.groupTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textFolder;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.CheckBox chkRecurse;
        private System.Windows.Forms.CheckBox chkIgnoreError;
        private System.Windows.Forms.NumericUpDown spinMaxFiles;
        private System.Windows.Forms.Label labelMaxFiles;
        private System.Windows.Forms.Panel panelLow;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox textAddPattern;
        private System.Windows.Forms.Button btnPattClear;
        private System.Windows.Forms.Button btnPattDelete;
        private System.Windows.Forms.Button btnPattAdd;
        private System.Windows.Forms.ListBox listPatterns;
        private System.Windows.Forms.FolderBrowserDialog openselDlg;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel laypanAdvanced;
        private System.Windows.Forms.GroupBox groupPatterns;
        private System.Windows.Forms.GroupBox groupTop;
        private System.Windows.Forms.ComboBox dropPatternType;
        private System.Windows.Forms.Button btnFolder;
    }
}
