namespace Talritix.Onyx5.Plugin.GridViewer {
	partial class RowEditorWindow {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panelLow = new System.Windows.Forms.Panel();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelBorder = new System.Windows.Forms.Panel();
			this.dropMedia = new System.Windows.Forms.ComboBox();
			this.textComment = new System.Windows.Forms.RichTextBox();
			this.dropGenre = new System.Windows.Forms.ComboBox();
			this.textMediaRefinement = new System.Windows.Forms.TextBox();
			this.textOwner = new System.Windows.Forms.TextBox();
			this.textConductor = new System.Windows.Forms.TextBox();
			this.labelMedia = new System.Windows.Forms.Label();
			this.textBand = new System.Windows.Forms.TextBox();
			this.labelOwner = new System.Windows.Forms.Label();
			this.textUserUrl = new System.Windows.Forms.TextBox();
			this.labelConductor = new System.Windows.Forms.Label();
			this.textEncodedBy = new System.Windows.Forms.TextBox();
			this.labelBand = new System.Windows.Forms.Label();
			this.textCopyright = new System.Windows.Forms.TextBox();
			this.labelUserUrl = new System.Windows.Forms.Label();
			this.textOrigArtist = new System.Windows.Forms.TextBox();
			this.labelEncodedBy = new System.Windows.Forms.Label();
			this.textComposer = new System.Windows.Forms.TextBox();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.labelOrigArtist = new System.Windows.Forms.Label();
			this.textYear = new System.Windows.Forms.TextBox();
			this.textTrack = new System.Windows.Forms.TextBox();
			this.textAlbum = new System.Windows.Forms.TextBox();
			this.labelComposer = new System.Windows.Forms.Label();
			this.labelGenre = new System.Windows.Forms.Label();
			this.labelYear = new System.Windows.Forms.Label();
			this.labelComment = new System.Windows.Forms.Label();
			this.labelTrack = new System.Windows.Forms.Label();
			this.labelAlbum = new System.Windows.Forms.Label();
			this.textLeadArtist = new System.Windows.Forms.TextBox();
			this.labelLeadArtist = new System.Windows.Forms.Label();
			this.textTitle = new System.Windows.Forms.TextBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.errorCtl = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelLow.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.panelBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorCtl)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLow
			// 
			this.panelLow.Controls.Add(this.btnApply);
			this.panelLow.Controls.Add(this.btnCancel);
			this.panelLow.Controls.Add(this.btnOK);
			this.panelLow.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelLow.Location = new System.Drawing.Point(0, 462);
			this.panelLow.Name = "panelLow";
			this.panelLow.Size = new System.Drawing.Size(438, 35);
			this.panelLow.TabIndex = 1;
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply.Location = new System.Drawing.Point(361, 5);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(70, 25);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(286, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(211, 5);
            this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(70, 25);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelBorder);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
			this.panelMain.Size = new System.Drawing.Size(438, 462);
			this.panelMain.TabIndex = 0;
			// 
			// panelBorder
			// 
			this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelBorder.Controls.Add(this.dropMedia);
			this.panelBorder.Controls.Add(this.textComment);
			this.panelBorder.Controls.Add(this.dropGenre);
			this.panelBorder.Controls.Add(this.textMediaRefinement);
			this.panelBorder.Controls.Add(this.textOwner);
			this.panelBorder.Controls.Add(this.textConductor);
			this.panelBorder.Controls.Add(this.labelMedia);
			this.panelBorder.Controls.Add(this.textBand);
			this.panelBorder.Controls.Add(this.labelOwner);
			this.panelBorder.Controls.Add(this.textUserUrl);
			this.panelBorder.Controls.Add(this.labelConductor);
			this.panelBorder.Controls.Add(this.textEncodedBy);
			this.panelBorder.Controls.Add(this.labelBand);
			this.panelBorder.Controls.Add(this.textCopyright);
			this.panelBorder.Controls.Add(this.labelUserUrl);
			this.panelBorder.Controls.Add(this.textOrigArtist);
			this.panelBorder.Controls.Add(this.labelEncodedBy);
			this.panelBorder.Controls.Add(this.textComposer);
			this.panelBorder.Controls.Add(this.labelCopyright);
			this.panelBorder.Controls.Add(this.labelOrigArtist);
			this.panelBorder.Controls.Add(this.textYear);
			this.panelBorder.Controls.Add(this.textTrack);
			this.panelBorder.Controls.Add(this.textAlbum);
			this.panelBorder.Controls.Add(this.labelComposer);
			this.panelBorder.Controls.Add(this.labelGenre);
			this.panelBorder.Controls.Add(this.labelYear);
			this.panelBorder.Controls.Add(this.labelComment);
			this.panelBorder.Controls.Add(this.labelTrack);
			this.panelBorder.Controls.Add(this.labelAlbum);
			this.panelBorder.Controls.Add(this.textLeadArtist);
			this.panelBorder.Controls.Add(this.labelLeadArtist);
			this.panelBorder.Controls.Add(this.textTitle);
			this.panelBorder.Controls.Add(this.labelTitle);
			this.panelBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBorder.Location = new System.Drawing.Point(5, 5);
			this.panelBorder.Name = "panelBorder";
			this.panelBorder.Size = new System.Drawing.Size(428, 457);
			this.panelBorder.TabIndex = 0;
			// 
			// dropMedia
			// 
			this.dropMedia.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dropMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropMedia.FormattingEnabled = true;
			this.dropMedia.Location = new System.Drawing.Point(85, 360);
			this.dropMedia.Name = "dropMedia";
			this.dropMedia.Size = new System.Drawing.Size(171, 21);
			this.dropMedia.TabIndex = 29;
			this.dropMedia.SelectedIndexChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textComment
			// 
			this.textComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textComment.Location = new System.Drawing.Point(85, 385);
			this.textComment.Name = "textComment";
			this.textComment.Size = new System.Drawing.Size(321, 60);
			this.textComment.TabIndex = 32;
			this.textComment.Text = "";
			this.textComment.Enter += new System.EventHandler(this.textComment_Enter);
			this.textComment.Leave += new System.EventHandler(this.textComment_Leave);
			this.textComment.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// dropGenre
			// 
			this.dropGenre.FormattingEnabled = true;
			this.dropGenre.Location = new System.Drawing.Point(85, 135);
			this.dropGenre.Name = "dropGenre";
			this.dropGenre.Size = new System.Drawing.Size(220, 21);
			this.dropGenre.TabIndex = 11;
			this.dropGenre.SelectedIndexChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textMediaRefinement
			// 
			this.textMediaRefinement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textMediaRefinement.Location = new System.Drawing.Point(261, 360);
			this.textMediaRefinement.Name = "textMediaRefinement";
			this.textMediaRefinement.Size = new System.Drawing.Size(145, 20);
			this.textMediaRefinement.TabIndex = 30;
			this.textMediaRefinement.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textOwner
			// 
			this.textOwner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textOwner.Location = new System.Drawing.Point(85, 335);
			this.textOwner.Name = "textOwner";
			this.textOwner.Size = new System.Drawing.Size(321, 20);
			this.textOwner.TabIndex = 27;
			this.textOwner.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textConductor
			// 
			this.textConductor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textConductor.Location = new System.Drawing.Point(85, 310);
			this.textConductor.Name = "textConductor";
			this.textConductor.Size = new System.Drawing.Size(321, 20);
			this.textConductor.TabIndex = 25;
			this.textConductor.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelMedia
			// 
			this.labelMedia.Location = new System.Drawing.Point(5, 360);
			this.labelMedia.Name = "labelMedia";
			this.labelMedia.Size = new System.Drawing.Size(75, 20);
			this.labelMedia.TabIndex = 28;
			this.labelMedia.Text = "Media";
			this.labelMedia.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBand
			// 
			this.textBand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBand.Location = new System.Drawing.Point(85, 285);
			this.textBand.Name = "textBand";
			this.textBand.Size = new System.Drawing.Size(321, 20);
			this.textBand.TabIndex = 23;
			this.textBand.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelOwner
			// 
			this.labelOwner.Location = new System.Drawing.Point(5, 335);
			this.labelOwner.Name = "labelOwner";
			this.labelOwner.Size = new System.Drawing.Size(75, 20);
			this.labelOwner.TabIndex = 26;
			this.labelOwner.Text = "Owner";
			this.labelOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textUserUrl
			// 
			this.textUserUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textUserUrl.Location = new System.Drawing.Point(85, 260);
			this.textUserUrl.Name = "textUserUrl";
			this.textUserUrl.Size = new System.Drawing.Size(321, 20);
			this.textUserUrl.TabIndex = 21;
			this.textUserUrl.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelConductor
			// 
			this.labelConductor.Location = new System.Drawing.Point(5, 310);
			this.labelConductor.Name = "labelConductor";
			this.labelConductor.Size = new System.Drawing.Size(75, 20);
			this.labelConductor.TabIndex = 24;
			this.labelConductor.Text = "Conductor";
			this.labelConductor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textEncodedBy
			// 
			this.textEncodedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textEncodedBy.Location = new System.Drawing.Point(85, 235);
			this.textEncodedBy.Name = "textEncodedBy";
			this.textEncodedBy.Size = new System.Drawing.Size(321, 20);
			this.textEncodedBy.TabIndex = 19;
			this.textEncodedBy.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelBand
			// 
			this.labelBand.Location = new System.Drawing.Point(5, 285);
			this.labelBand.Name = "labelBand";
			this.labelBand.Size = new System.Drawing.Size(75, 20);
			this.labelBand.TabIndex = 22;
			this.labelBand.Text = "Band";
			this.labelBand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textCopyright
			// 
			this.textCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textCopyright.Location = new System.Drawing.Point(85, 210);
			this.textCopyright.Name = "textCopyright";
			this.textCopyright.Size = new System.Drawing.Size(321, 20);
			this.textCopyright.TabIndex = 17;
			this.textCopyright.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelUserUrl
			// 
			this.labelUserUrl.Location = new System.Drawing.Point(5, 260);
			this.labelUserUrl.Name = "labelUserUrl";
			this.labelUserUrl.Size = new System.Drawing.Size(75, 20);
			this.labelUserUrl.TabIndex = 20;
			this.labelUserUrl.Text = "User URL";
			this.labelUserUrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textOrigArtist
			// 
			this.textOrigArtist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textOrigArtist.Location = new System.Drawing.Point(85, 185);
			this.textOrigArtist.Name = "textOrigArtist";
			this.textOrigArtist.Size = new System.Drawing.Size(321, 20);
			this.textOrigArtist.TabIndex = 15;
			this.textOrigArtist.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelEncodedBy
			// 
			this.labelEncodedBy.Location = new System.Drawing.Point(5, 235);
			this.labelEncodedBy.Name = "labelEncodedBy";
			this.labelEncodedBy.Size = new System.Drawing.Size(75, 20);
			this.labelEncodedBy.TabIndex = 18;
			this.labelEncodedBy.Text = "Encoded By";
			this.labelEncodedBy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textComposer
			// 
			this.textComposer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textComposer.Location = new System.Drawing.Point(85, 160);
			this.textComposer.Name = "textComposer";
			this.textComposer.Size = new System.Drawing.Size(321, 20);
			this.textComposer.TabIndex = 13;
			this.textComposer.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(5, 210);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(75, 20);
			this.labelCopyright.TabIndex = 16;
			this.labelCopyright.Text = "Copyright";
			this.labelCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelOrigArtist
			// 
			this.labelOrigArtist.Location = new System.Drawing.Point(5, 185);
			this.labelOrigArtist.Name = "labelOrigArtist";
			this.labelOrigArtist.Size = new System.Drawing.Size(75, 20);
			this.labelOrigArtist.TabIndex = 14;
			this.labelOrigArtist.Text = "Original Artist";
			this.labelOrigArtist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textYear
			// 
			this.textYear.Location = new System.Drawing.Point(85, 110);
			this.textYear.MaxLength = 4;
			this.textYear.Name = "textYear";
			this.textYear.Size = new System.Drawing.Size(65, 20);
			this.textYear.TabIndex = 9;
			this.textYear.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textTrack
			// 
			this.textTrack.Location = new System.Drawing.Point(85, 85);
			this.textTrack.MaxLength = 5;
			this.textTrack.Name = "textTrack";
			this.textTrack.Size = new System.Drawing.Size(65, 20);
			this.textTrack.TabIndex = 7;
			this.textTrack.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// textAlbum
			// 
			this.textAlbum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textAlbum.Location = new System.Drawing.Point(85, 60);
			this.textAlbum.Name = "textAlbum";
			this.textAlbum.Size = new System.Drawing.Size(321, 20);
			this.textAlbum.TabIndex = 5;
			this.textAlbum.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelComposer
			// 
			this.labelComposer.Location = new System.Drawing.Point(5, 160);
			this.labelComposer.Name = "labelComposer";
			this.labelComposer.Size = new System.Drawing.Size(75, 20);
			this.labelComposer.TabIndex = 12;
			this.labelComposer.Text = "Composer";
			this.labelComposer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelGenre
			// 
			this.labelGenre.Location = new System.Drawing.Point(5, 135);
			this.labelGenre.Name = "labelGenre";
			this.labelGenre.Size = new System.Drawing.Size(75, 20);
			this.labelGenre.TabIndex = 10;
			this.labelGenre.Text = "Genre";
			this.labelGenre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelYear
			// 
			this.labelYear.Location = new System.Drawing.Point(5, 110);
			this.labelYear.Name = "labelYear";
			this.labelYear.Size = new System.Drawing.Size(75, 20);
			this.labelYear.TabIndex = 8;
			this.labelYear.Text = "Year";
			this.labelYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelComment
			// 
			this.labelComment.Location = new System.Drawing.Point(5, 385);
			this.labelComment.Name = "labelComment";
			this.labelComment.Size = new System.Drawing.Size(75, 20);
			this.labelComment.TabIndex = 31;
			this.labelComment.Text = "Comment";
			this.labelComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTrack
			// 
			this.labelTrack.Location = new System.Drawing.Point(5, 85);
			this.labelTrack.Name = "labelTrack";
			this.labelTrack.Size = new System.Drawing.Size(75, 20);
			this.labelTrack.TabIndex = 6;
			this.labelTrack.Text = "Track";
			this.labelTrack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelAlbum
			// 
			this.labelAlbum.Location = new System.Drawing.Point(5, 60);
			this.labelAlbum.Name = "labelAlbum";
			this.labelAlbum.Size = new System.Drawing.Size(75, 20);
			this.labelAlbum.TabIndex = 4;
			this.labelAlbum.Text = "Album";
			this.labelAlbum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textLeadArtist
			// 
			this.textLeadArtist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textLeadArtist.Location = new System.Drawing.Point(85, 35);
			this.textLeadArtist.Name = "textLeadArtist";
			this.textLeadArtist.Size = new System.Drawing.Size(321, 20);
			this.textLeadArtist.TabIndex = 3;
			this.textLeadArtist.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelLeadArtist
			// 
			this.labelLeadArtist.Location = new System.Drawing.Point(5, 35);
			this.labelLeadArtist.Name = "labelLeadArtist";
			this.labelLeadArtist.Size = new System.Drawing.Size(75, 20);
			this.labelLeadArtist.TabIndex = 2;
			this.labelLeadArtist.Text = "Lead Artist";
			this.labelLeadArtist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textTitle
			// 
			this.textTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textTitle.Location = new System.Drawing.Point(85, 10);
			this.textTitle.Name = "textTitle";
			this.textTitle.Size = new System.Drawing.Size(321, 20);
			this.textTitle.TabIndex = 1;
			this.textTitle.TextChanged += new System.EventHandler(this.Trap_TextChanged);
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(5, 10);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(75, 20);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Title";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// errorCtl
			// 
			this.errorCtl.ContainerControl = this;
			// 
			// RowEditorWindow
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(438, 497);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelLow);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(435, 524);
			this.Name = "RowEditorWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "RowEditorWindow";
			this.panelLow.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.panelBorder.ResumeLayout(false);
			this.panelBorder.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorCtl)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panelLow;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Panel panelBorder;
		private System.Windows.Forms.TextBox textLeadArtist;
		private System.Windows.Forms.Label labelLeadArtist;
		private System.Windows.Forms.TextBox textTitle;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.TextBox textAlbum;
		private System.Windows.Forms.Label labelAlbum;
		private System.Windows.Forms.Label labelTrack;
		private System.Windows.Forms.Label labelGenre;
		private System.Windows.Forms.TextBox textComposer;
		private System.Windows.Forms.Label labelComposer;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.TextBox textCopyright;
		private System.Windows.Forms.TextBox textOrigArtist;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelOrigArtist;
		private System.Windows.Forms.TextBox textUserUrl;
		private System.Windows.Forms.TextBox textEncodedBy;
		private System.Windows.Forms.Label labelUserUrl;
		private System.Windows.Forms.Label labelEncodedBy;
		private System.Windows.Forms.TextBox textConductor;
		private System.Windows.Forms.TextBox textBand;
		private System.Windows.Forms.Label labelConductor;
		private System.Windows.Forms.Label labelBand;
		private System.Windows.Forms.TextBox textOwner;
		private System.Windows.Forms.Label labelMedia;
		private System.Windows.Forms.Label labelOwner;
		private System.Windows.Forms.ComboBox dropGenre;
		private System.Windows.Forms.TextBox textTrack;
		private System.Windows.Forms.TextBox textYear;
		private System.Windows.Forms.Label labelYear;
		private System.Windows.Forms.ErrorProvider errorCtl;
		private System.Windows.Forms.RichTextBox textComment;
		private System.Windows.Forms.ComboBox dropMedia;
		private System.Windows.Forms.TextBox textMediaRefinement;
	}
}
