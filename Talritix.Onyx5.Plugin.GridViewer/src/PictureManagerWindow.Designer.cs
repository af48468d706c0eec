namespace Talritix.Onyx5.Plugin.GridViewer
{
	partial class PictureManagerWindow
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
			System.Windows.Forms.DataGridViewCellStyle gridColHeadStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnClose = new System.Windows.Forms.Button();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.chkClearBefore = new System.Windows.Forms.CheckBox();
			this.btnAssign = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.panelBack = new System.Windows.Forms.Panel();
			this.panelPair = new System.Windows.Forms.Panel();
			this.splitPair = new System.Windows.Forms.Splitter();
			this.gridFiles = new System.Windows.Forms.DataGridView();
			this.gridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuPictureRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.panelSel = new System.Windows.Forms.Panel();
			this.laypanSel = new System.Windows.Forms.TableLayoutPanel();
			this.labelSelcaption = new System.Windows.Forms.Label();
			this.panelSelEditGroup = new System.Windows.Forms.Panel();
			this.textSelEditDesc = new System.Windows.Forms.TextBox();
			this.textSelEditMime = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.dropSelEditType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lbSel = new System.Windows.Forms.ListBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnSelDelete = new System.Windows.Forms.Button();
			this.btnSelAdd = new System.Windows.Forms.Button();
			this.findPicDialog = new System.Windows.Forms.OpenFileDialog();
			this.tipCtl = new System.Windows.Forms.ToolTip(this.components);
			this.saveWorker = new System.ComponentModel.BackgroundWorker();
			this.panelBottom.SuspendLayout();
			this.panelBack.SuspendLayout();
			this.panelPair.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridFiles)).BeginInit();
			this.gridMenu.SuspendLayout();
			this.panelSel.SuspendLayout();
			this.laypanSel.SuspendLayout();
			this.panelSelEditGroup.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(5, 5);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 28);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelBottom.Controls.Add(this.chkClearBefore);
			this.panelBottom.Controls.Add(this.btnAssign);
			this.panelBottom.Controls.Add(this.btnSave);
			this.panelBottom.Controls.Add(this.btnClose);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 433);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(642, 40);
			this.panelBottom.TabIndex = 0;
			// 
			// chkClearBefore
			// 
			this.chkClearBefore.AutoSize = true;
			this.chkClearBefore.Checked = true;
			this.chkClearBefore.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkClearBefore.Location = new System.Drawing.Point(250, 11);
			this.chkClearBefore.Name = "chkClearBefore";
			this.chkClearBefore.Size = new System.Drawing.Size(194, 17);
			this.chkClearBefore.TabIndex = 3;
			this.chkClearBefore.Text = "Clear existing pictures before assign";
			this.tipCtl.SetToolTip(this.chkClearBefore, "Check this option to clear any existing pictures from the file(s)before the new o" +
        "nes are assigned");
			this.chkClearBefore.UseVisualStyleBackColor = true;
			// 
			// btnAssign
			// 
			this.btnAssign.Location = new System.Drawing.Point(165, 5);
			this.btnAssign.Name = "btnAssign";
			this.btnAssign.Size = new System.Drawing.Size(75, 28);
			this.btnAssign.TabIndex = 2;
			this.btnAssign.Text = "Assign";
			this.tipCtl.SetToolTip(this.btnAssign, "Assigns the new pictures to the file(s)");
			this.btnAssign.UseVisualStyleBackColor = true;
			this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(85, 5);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 28);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// panelBack
			// 
			this.panelBack.Controls.Add(this.panelPair);
			this.panelBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBack.Location = new System.Drawing.Point(0, 0);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(642, 433);
			this.panelBack.TabIndex = 3;
			// 
			// panelPair
			// 
			this.panelPair.Controls.Add(this.splitPair);
			this.panelPair.Controls.Add(this.gridFiles);
			this.panelPair.Controls.Add(this.panelSel);
			this.panelPair.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPair.Location = new System.Drawing.Point(0, 0);
			this.panelPair.Name = "panelPair";
			this.panelPair.Size = new System.Drawing.Size(642, 433);
			this.panelPair.TabIndex = 1;
			// 
			// splitPair
			// 
			this.splitPair.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitPair.Location = new System.Drawing.Point(462, 0);
			this.splitPair.MinExtra = 200;
			this.splitPair.MinSize = 126;
			this.splitPair.Name = "splitPair";
			this.splitPair.Size = new System.Drawing.Size(3, 433);
			this.splitPair.TabIndex = 1;
			this.splitPair.TabStop = false;
			// 
			// gridFiles
			// 
			this.gridFiles.AllowUserToAddRows = false;
			this.gridFiles.AllowUserToDeleteRows = false;
			this.gridFiles.AllowUserToResizeRows = false;
			this.gridFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			gridColHeadStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			gridColHeadStyle.BackColor = System.Drawing.SystemColors.Control;
			gridColHeadStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			gridColHeadStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			gridColHeadStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			gridColHeadStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			gridColHeadStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridFiles.ColumnHeadersDefaultCellStyle = gridColHeadStyle;
			this.gridFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridFiles.ContextMenuStrip = this.gridMenu;
			this.gridFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridFiles.Location = new System.Drawing.Point(0, 0);
			this.gridFiles.MultiSelect = false;
			this.gridFiles.Name = "gridFiles";
			this.gridFiles.ReadOnly = true;
			this.gridFiles.RowHeadersVisible = false;
			this.gridFiles.RowTemplate.Height = 50;
			this.gridFiles.ShowCellErrors = false;
			this.gridFiles.ShowEditingIcon = false;
			this.gridFiles.ShowRowErrors = false;
			this.gridFiles.Size = new System.Drawing.Size(465, 433);
			this.gridFiles.TabIndex = 0;
			this.gridFiles.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridFiles_CellFormatting);
			this.gridFiles.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridFiles_CellPainting);
			this.gridFiles.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.gridFiles_CellToolTipTextNeeded);
			this.gridFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridFiles_KeyDown);
			// 
			// gridMenu
			// 
			this.gridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPictureRemove});
			this.gridMenu.Name = "gridMenu";
			this.gridMenu.Size = new System.Drawing.Size(158, 26);
			this.gridMenu.Opened += new System.EventHandler(this.gridMenu_Opened);
			// 
			// menuPictureRemove
			// 
			this.menuPictureRemove.Name = "menuPictureRemove";
			this.menuPictureRemove.Size = new System.Drawing.Size(157, 22);
			this.menuPictureRemove.Text = "&Remove Picture";
			this.menuPictureRemove.Click += new System.EventHandler(this.menuPictureRemove_Click);
			// 
			// panelSel
			// 
			this.panelSel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelSel.Controls.Add(this.laypanSel);
			this.panelSel.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelSel.Location = new System.Drawing.Point(465, 0);
			this.panelSel.Margin = new System.Windows.Forms.Padding(0);
			this.panelSel.Name = "panelSel";
			this.panelSel.Size = new System.Drawing.Size(177, 433);
			this.panelSel.TabIndex = 0;
			this.panelSel.Resize += new System.EventHandler(this.panelSel_Resize);
			// 
			// laypanSel
			// 
			this.laypanSel.ColumnCount = 1;
			this.laypanSel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanSel.Controls.Add(this.labelSelcaption, 0, 0);
			this.laypanSel.Controls.Add(this.panelSelEditGroup, 0, 3);
			this.laypanSel.Controls.Add(this.lbSel, 0, 1);
			this.laypanSel.Controls.Add(this.panel1, 0, 2);
			this.laypanSel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.laypanSel.Location = new System.Drawing.Point(0, 0);
			this.laypanSel.Name = "laypanSel";
			this.laypanSel.Padding = new System.Windows.Forms.Padding(3);
			this.laypanSel.RowCount = 4;
			this.laypanSel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.laypanSel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanSel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.laypanSel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this.laypanSel.Size = new System.Drawing.Size(173, 429);
			this.laypanSel.TabIndex = 0;
			// 
			// labelSelcaption
			// 
			this.labelSelcaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSelcaption.Location = new System.Drawing.Point(6, 3);
			this.labelSelcaption.Name = "labelSelcaption";
			this.labelSelcaption.Size = new System.Drawing.Size(161, 20);
			this.labelSelcaption.TabIndex = 0;
			this.labelSelcaption.Text = "New Pictures";
			this.labelSelcaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelSelEditGroup
			// 
			this.panelSelEditGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSelEditGroup.Controls.Add(this.textSelEditDesc);
			this.panelSelEditGroup.Controls.Add(this.textSelEditMime);
			this.panelSelEditGroup.Controls.Add(this.label4);
			this.panelSelEditGroup.Controls.Add(this.label3);
			this.panelSelEditGroup.Controls.Add(this.dropSelEditType);
			this.panelSelEditGroup.Controls.Add(this.label1);
			this.panelSelEditGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSelEditGroup.Location = new System.Drawing.Point(6, 289);
			this.panelSelEditGroup.Name = "panelSelEditGroup";
			this.panelSelEditGroup.Size = new System.Drawing.Size(161, 134);
			this.panelSelEditGroup.TabIndex = 3;
			// 
			// textSelEditDesc
			// 
			this.textSelEditDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textSelEditDesc.Location = new System.Drawing.Point(10, 100);
			this.textSelEditDesc.Name = "textSelEditDesc";
			this.textSelEditDesc.Size = new System.Drawing.Size(139, 20);
			this.textSelEditDesc.TabIndex = 7;
			this.textSelEditDesc.TextChanged += new System.EventHandler(this.Trap_SelTextChanged);
			// 
			// textSelEditMime
			// 
			this.textSelEditMime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textSelEditMime.Location = new System.Drawing.Point(10, 60);
			this.textSelEditMime.Name = "textSelEditMime";
			this.textSelEditMime.Size = new System.Drawing.Size(139, 20);
			this.textSelEditMime.TabIndex = 5;
			this.textSelEditMime.Text = "image/jpeg";
			this.textSelEditMime.TextChanged += new System.EventHandler(this.Trap_SelTextChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 85);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Description";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 45);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(35, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "MIME";
			// 
			// dropSelEditType
			// 
			this.dropSelEditType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dropSelEditType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropSelEditType.FormattingEnabled = true;
			this.dropSelEditType.Location = new System.Drawing.Point(10, 20);
			this.dropSelEditType.Name = "dropSelEditType";
			this.dropSelEditType.Size = new System.Drawing.Size(139, 21);
			this.dropSelEditType.TabIndex = 1;
			this.dropSelEditType.SelectedIndexChanged += new System.EventHandler(this.Trap_SelTextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Type";
			// 
			// lbSel
			// 
			this.lbSel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbSel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbSel.FormattingEnabled = true;
			this.lbSel.IntegralHeight = false;
			this.lbSel.ItemHeight = 100;
			this.lbSel.Location = new System.Drawing.Point(6, 26);
			this.lbSel.Name = "lbSel";
			this.lbSel.Size = new System.Drawing.Size(161, 225);
			this.lbSel.TabIndex = 1;
			this.tipCtl.SetToolTip(this.lbSel, "A list of pictures that will be assigned to the file(s)");
			this.lbSel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbSel_DrawItem);
			this.lbSel.SelectedIndexChanged += new System.EventHandler(this.lbSel_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnSelDelete);
			this.panel1.Controls.Add(this.btnSelAdd);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(6, 257);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(161, 26);
			this.panel1.TabIndex = 2;
			// 
			// btnSelDelete
			// 
			this.btnSelDelete.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnSelDelete.Location = new System.Drawing.Point(75, 0);
			this.btnSelDelete.Name = "btnSelDelete";
			this.btnSelDelete.Size = new System.Drawing.Size(86, 26);
			this.btnSelDelete.TabIndex = 1;
			this.btnSelDelete.Text = "Remove";
			this.tipCtl.SetToolTip(this.btnSelDelete, "Remove theselected picture from the new picture list");
			this.btnSelDelete.UseVisualStyleBackColor = true;
			this.btnSelDelete.Click += new System.EventHandler(this.btnSelDelete_Click);
			// 
			// btnSelAdd
			// 
			this.btnSelAdd.Dock = System.Windows.Forms.DockStyle.Left;
			this.btnSelAdd.Location = new System.Drawing.Point(0, 0);
			this.btnSelAdd.Name = "btnSelAdd";
			this.btnSelAdd.Size = new System.Drawing.Size(75, 26);
			this.btnSelAdd.TabIndex = 0;
			this.btnSelAdd.Text = "Add";
			this.tipCtl.SetToolTip(this.btnSelAdd, "Add a new picture to the new picture list");
			this.btnSelAdd.UseVisualStyleBackColor = true;
			this.btnSelAdd.Click += new System.EventHandler(this.btnSelAdd_Click);
			// 
			// findPicDialog
			// 
			this.findPicDialog.Filter = "Picture Files|*.jpg;*.gif;*.bmp|All Files|*.*";
			this.findPicDialog.Multiselect = true;
			this.findPicDialog.Title = "Select Pictures";
			// 
			// saveWorker
			// 
			this.saveWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.saveWorker_DoWork);
			this.saveWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.saveWorker_RunWorkerCompleted);
			// 
			// PictureManagerWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(642, 473);
			this.Controls.Add(this.panelBack);
			this.Controls.Add(this.panelBottom);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(650, 500);
			this.Name = "PictureManagerWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Picture Manager";
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.panelBack.ResumeLayout(false);
			this.panelPair.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridFiles)).EndInit();
			this.gridMenu.ResumeLayout(false);
			this.panelSel.ResumeLayout(false);
			this.laypanSel.ResumeLayout(false);
			this.panelSelEditGroup.ResumeLayout(false);
			this.panelSelEditGroup.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelBack;
		private System.Windows.Forms.Panel panelPair;
		private System.Windows.Forms.Panel panelSel;
		private System.Windows.Forms.ListBox lbSel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnSelDelete;
		private System.Windows.Forms.Button btnSelAdd;
		private System.Windows.Forms.Label labelSelcaption;
		private System.Windows.Forms.OpenFileDialog findPicDialog;
		private System.Windows.Forms.DataGridView gridFiles;
		private System.Windows.Forms.CheckBox chkClearBefore;
		private System.Windows.Forms.Button btnAssign;
		private System.Windows.Forms.ToolTip tipCtl;
		private System.Windows.Forms.Splitter splitPair;
		private System.Windows.Forms.Panel panelSelEditGroup;
		private System.Windows.Forms.TextBox textSelEditDesc;
		private System.Windows.Forms.TextBox textSelEditMime;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox dropSelEditType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TableLayoutPanel laypanSel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ContextMenuStrip gridMenu;
		private System.Windows.Forms.ToolStripMenuItem menuPictureRemove;
		private System.ComponentModel.BackgroundWorker saveWorker;

	}
}
