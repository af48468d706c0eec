/*
 * Edits a picture frame in a WinForms panel. OnStartup fills the picture-type list, OnActivate
 * binds the type, MIME type, format and description boxes to the frame and shows its picture, and
 * OnDeactivate drops those bindings. Loading a file replaces the frame's image, disposes the
 * previous one, refreshes the preview and the Save state, and reports the change. Saving writes
 * the shown image as a bitmap. The pframe field, set on activation, is the state that the load and
 * display methods share.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace Talritix.NTag.FramesManager
{
	[FrameEditor(FrameID.Picture)]
	public class PictureFrameEditor : FrameEditorBase
	{
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel laypanPic;
		private Panel panelPicAttrs;
		private TextBox textDesc;
		private TextBox textFormat;
		private TextBox textMimeType;
		private Label labelDesc;
		private Label label5;
		private Label labelFormat;
		private ComboBox dropPicType;
		private Label labelMimeType;
		private Label labelPicType;
		private Panel panelImage;
		private PictureBox picboxCtl;
		private ContextMenuStrip menuPic;
		private ToolStripMenuItem menuSave;
		private ToolStripMenuItem menuLoad;
		private SaveFileDialog saveDlg;
		private OpenFileDialog loadDlg;
		private Panel panelPic2;
		private Label labelInfo;
		private Button btnLoad;
		private Button btnSave;


		/// <summary>
		/// Frame being edited, assigned in OnActivate; ImagePick, ShowFramePic and ShowPicture read
		/// it, so they need an activation first.
		/// </summary>
		PictureFrame pframe;

		int loadHash;





		// --------------------------------
		#region Init

		public PictureFrameEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.laypanPic = new System.Windows.Forms.TableLayoutPanel();
			this.panelPicAttrs = new System.Windows.Forms.Panel();
			this.textDesc = new System.Windows.Forms.TextBox();
			this.textFormat = new System.Windows.Forms.TextBox();
			this.textMimeType = new System.Windows.Forms.TextBox();
			this.labelDesc = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labelFormat = new System.Windows.Forms.Label();
			this.dropPicType = new System.Windows.Forms.ComboBox();
			this.labelMimeType = new System.Windows.Forms.Label();
			this.labelPicType = new System.Windows.Forms.Label();
			this.panelImage = new System.Windows.Forms.Panel();
			this.picboxCtl = new System.Windows.Forms.PictureBox();
			this.menuPic = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuLoad = new System.Windows.Forms.ToolStripMenuItem();
			this.panelPic2 = new System.Windows.Forms.Panel();
			this.labelInfo = new System.Windows.Forms.Label();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.saveDlg = new System.Windows.Forms.SaveFileDialog();
			this.loadDlg = new System.Windows.Forms.OpenFileDialog();
			this.laypanPic.SuspendLayout();
			this.panelPicAttrs.SuspendLayout();
			this.panelImage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picboxCtl)).BeginInit();
			this.menuPic.SuspendLayout();
			this.panelPic2.SuspendLayout();
			this.SuspendLayout();
			// 
			// laypanPic
			// 
			this.laypanPic.ColumnCount = 1;
			this.laypanPic.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanPic.Controls.Add(this.panelPicAttrs, 0, 0);
			this.laypanPic.Controls.Add(this.panelImage, 0, 1);
			this.laypanPic.Controls.Add(this.panelPic2, 0, 2);
			this.laypanPic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.laypanPic.Location = new System.Drawing.Point(0, 0);
			this.laypanPic.Name = "laypanPic";
			this.laypanPic.Padding = new System.Windows.Forms.Padding(5);
			this.laypanPic.RowCount = 3;
			this.laypanPic.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 180F));
			this.laypanPic.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.laypanPic.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.laypanPic.Size = new System.Drawing.Size(529, 522);
			this.laypanPic.TabIndex = 0;
			// 
			// panelPicAttrs
			// 
			this.panelPicAttrs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPicAttrs.Controls.Add(this.textDesc);
			this.panelPicAttrs.Controls.Add(this.textFormat);
			this.panelPicAttrs.Controls.Add(this.textMimeType);
			this.panelPicAttrs.Controls.Add(this.labelDesc);
			this.panelPicAttrs.Controls.Add(this.label5);
			this.panelPicAttrs.Controls.Add(this.labelFormat);
			this.panelPicAttrs.Controls.Add(this.dropPicType);
			this.panelPicAttrs.Controls.Add(this.labelMimeType);
			this.panelPicAttrs.Controls.Add(this.labelPicType);
			this.panelPicAttrs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPicAttrs.Location = new System.Drawing.Point(8, 8);
			this.panelPicAttrs.Name = "panelPicAttrs";
			this.panelPicAttrs.Size = new System.Drawing.Size(513, 174);
			this.panelPicAttrs.TabIndex = 0;
			// 
			// textDesc
			// 
			this.textDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textDesc.Location = new System.Drawing.Point(105, 85);
			this.textDesc.Multiline = true;
			this.textDesc.Name = "textDesc";
			this.textDesc.Size = new System.Drawing.Size(393, 75);
			this.textDesc.TabIndex = 8;
			// 
			// textFormat
			// 
			this.textFormat.Location = new System.Drawing.Point(105, 60);
			this.textFormat.Name = "textFormat";
			this.textFormat.Size = new System.Drawing.Size(165, 20);
			this.textFormat.TabIndex = 5;
			// 
			// textMimeType
			// 
			this.textMimeType.Location = new System.Drawing.Point(105, 35);
			this.textMimeType.Name = "textMimeType";
			this.textMimeType.Size = new System.Drawing.Size(165, 20);
			this.textMimeType.TabIndex = 3;
			// 
			// labelDesc
			// 
			this.labelDesc.Location = new System.Drawing.Point(10, 85);
			this.labelDesc.Name = "labelDesc";
			this.labelDesc.Size = new System.Drawing.Size(90, 20);
			this.labelDesc.TabIndex = 7;
			this.labelDesc.Text = "Description";
			this.labelDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(280, 60);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(175, 20);
			this.label5.TabIndex = 6;
			this.label5.Text = "(Not saved by some Tag formats)";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelFormat
			// 
			this.labelFormat.Location = new System.Drawing.Point(10, 60);
			this.labelFormat.Name = "labelFormat";
			this.labelFormat.Size = new System.Drawing.Size(90, 20);
			this.labelFormat.TabIndex = 4;
			this.labelFormat.Text = "Format";
			this.labelFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropPicType
			// 
			this.dropPicType.FormattingEnabled = true;
			this.dropPicType.Location = new System.Drawing.Point(105, 10);
			this.dropPicType.Name = "dropPicType";
			this.dropPicType.Size = new System.Drawing.Size(165, 21);
			this.dropPicType.TabIndex = 1;
			// 
			// labelMimeType
			// 
			this.labelMimeType.Location = new System.Drawing.Point(10, 35);
			this.labelMimeType.Name = "labelMimeType";
			this.labelMimeType.Size = new System.Drawing.Size(90, 20);
			this.labelMimeType.TabIndex = 2;
			this.labelMimeType.Text = "MIME Type";
			this.labelMimeType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPicType
			// 
			this.labelPicType.Location = new System.Drawing.Point(10, 10);
			this.labelPicType.Name = "labelPicType";
			this.labelPicType.Size = new System.Drawing.Size(90, 20);
			this.labelPicType.TabIndex = 0;
			this.labelPicType.Text = "Picture Type";
			this.labelPicType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelImage
			// 
			this.panelImage.AutoScroll = true;
			this.panelImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelImage.Controls.Add(this.picboxCtl);
			this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelImage.Location = new System.Drawing.Point(8, 188);
			this.panelImage.Name = "panelImage";
			this.panelImage.Size = new System.Drawing.Size(513, 286);
			this.panelImage.TabIndex = 0;
			// 
			// picboxCtl
			// 
			this.picboxCtl.ContextMenuStrip = this.menuPic;
			this.picboxCtl.Location = new System.Drawing.Point(0, 0);
			this.picboxCtl.Name = "picboxCtl";
			this.picboxCtl.Size = new System.Drawing.Size(220, 210);
			this.picboxCtl.TabIndex = 0;
			this.picboxCtl.TabStop = false;
			// 
			// menuPic
			// 
			this.menuPic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuSave,
			this.menuLoad});
			this.menuPic.Name = "menuPic";
			this.menuPic.Size = new System.Drawing.Size(154, 48);
			this.menuPic.Opening += new System.ComponentModel.CancelEventHandler(this.menuPic_Opening);
			// 
			// menuSave
			// 
			this.menuSave.Name = "menuSave";
			this.menuSave.Size = new System.Drawing.Size(153, 22);
			this.menuSave.Text = "&Save as...";
			this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
			// 
			// menuLoad
			// 
			this.menuLoad.Name = "menuLoad";
			this.menuLoad.Size = new System.Drawing.Size(153, 22);
			this.menuLoad.Text = "&Load from File...";
			this.menuLoad.Click += new System.EventHandler(this.menuLoad_Click);
			// 
			// panelPic2
			// 
			this.panelPic2.Controls.Add(this.labelInfo);
			this.panelPic2.Controls.Add(this.btnLoad);
			this.panelPic2.Controls.Add(this.btnSave);
			this.panelPic2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPic2.Location = new System.Drawing.Point(8, 480);
			this.panelPic2.Name = "panelPic2";
			this.panelPic2.Size = new System.Drawing.Size(513, 34);
			this.panelPic2.TabIndex = 1;
			// 
			// labelInfo
			// 
			this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelInfo.Location = new System.Drawing.Point(160, 7);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(345, 20);
			this.labelInfo.TabIndex = 1;
			this.labelInfo.Text = "No Picture";
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnLoad
			// 
			this.btnLoad.Location = new System.Drawing.Point(85, 5);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(65, 25);
			this.btnLoad.TabIndex = 0;
			this.btnLoad.Text = "Load";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.menuLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(10, 5);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(65, 25);
			this.btnSave.TabIndex = 0;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.menuSave_Click);
			// 
			// saveDlg
			// 
			this.saveDlg.Filter = "Bitmap Files|*.bmp|All Files|*.*";
			this.saveDlg.RestoreDirectory = true;
			this.saveDlg.Title = "Save Picture";
			// 
			// loadDlg
			// 
			this.loadDlg.Filter = "Image Files (*.bmp;*.jpg;*.gif)|*.bmp;*.jpg;*.gif|All Files|*.*";
			this.loadDlg.RestoreDirectory = true;
			this.loadDlg.Title = "Load Image";
			// 
			// PictureFrameEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.laypanPic);
			this.Name = "PictureFrameEditor";
			this.Size = new System.Drawing.Size(529, 522);
			this.laypanPic.ResumeLayout(false);
			this.panelPicAttrs.ResumeLayout(false);
			this.panelPicAttrs.PerformLayout();
			this.panelImage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picboxCtl)).EndInit();
			this.menuPic.ResumeLayout(false);
			this.panelPic2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion








		// --------------------------------
		#region Control Events

		protected override void OnStartup()
		{
			// Each entry's Type becomes the combo's value and its Description the shown text, so
			// the SelectedValue binding in OnActivate exchanges the Type value with the frame.
			dropPicType.DataSource = PictureFrame.GetTypeArray();
			dropPicType.ValueMember = "Type";
			dropPicType.DisplayMember = "Description";
		}


		protected override void OnActivate(IMetaFrame frame)
		{
			// The cast throws InvalidCastException if a frame of another kind is passed in.
			pframe = (PictureFrame)frame;
			loadHash = pframe.GetHashCode();

			// don't forget to cleanup in CleanBindings
			SetBinding(dropPicType, "SelectedValue", pframe, "Type");
			SetBinding(textMimeType, "Text", pframe, "MimeType");
			SetBinding(textFormat, "Text", pframe, "ImageFormat");
			SetBinding(textDesc, "Text", pframe, "Description");

			// ShowFramePic must run before SetControls, because the Save state is read from
			// picboxCtl.Image, which ShowFramePic sets.
			ShowFramePic();
			SetControls();
		}


		/// <summary>
		/// Removes the bindings set in OnActivate so edits stop reaching the previous frame.
		/// </summary>
		protected override void OnDeactivate()
		{
			CleanBindings();
		}


		/// <summary>
		/// Raised for edits made through the bound controls; image loads do not pass through
		/// bindings and notify in ImagePick instead.
		/// </summary>
		protected override void OnBindChange(Control ctl, BindItem bind)
		{
			// something has changed in the edit panel...
			SendFrameChanged();
		}

		private void SetControls()
		{
			btnSave.Enabled = (picboxCtl.Image != null);
		}


		private void menuPic_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Same check as SetControls, repeated each time the menu opens, because the image may
			// have changed since.
			menuSave.Enabled = (picboxCtl.Image != null);
		}

		private void menuSave_Click(object sender, System.EventArgs e)
		{
			// always saved as a bitmap
			if (saveDlg.ShowDialog(this) == DialogResult.OK)
			{
				// Written as BMP whatever extension the user typed. The menu item and button are
				// disabled while there is no image.
				picboxCtl.Image.Save(saveDlg.FileName, ImageFormat.Bmp);
			}
		}


		private void menuLoad_Click(object sender, System.EventArgs e)
		{
			ImagePick();
		}

		#endregion









		// --------------------------------


		private void ImagePick()
		{
			try
			{
				if (loadDlg.ShowDialog(this) == DialogResult.OK)
				{
					// Read the old picture before SetImage replaces it, so it can be disposed once
					// the frame holds the new one.
					Image oldPic = null;
					try
					{
						oldPic = pframe.GetPicture();
					}
					catch (ArgumentException)
					{
						// no 'old picture' to dispose
					}
					// If FromFile or SetImage throws, the dispose below is skipped and control
					// goes to the outer catch.
					pframe.SetImage(Image.FromFile(loadDlg.FileName));

					if (oldPic != null)
						oldPic.Dispose();

					ShowFramePic();
					SetControls();
					// Needed because replacing the image bypasses the bindings, so OnBindChange
					// would not report it.
					SendFrameChanged();
				}
			}
			catch (Exception ex)
			{
				// not a valid image
				ShowFramePic();
				SetControls();
				// Any failure, from the dialog to SetImage, leaves the frame as it was, so its
				// picture is shown again before reporting.
				PopError("The data cannot be converted into an image.", ex);
			}
		}



		private void ShowFramePic()
		{
			try
			{
				// display the current picture
				ShowPicture(pframe.GetPicture());
			}
			catch (Exception ex)
			{
				// not valid...
				ShowNothing();
				// ShowNothing runs first so the preview and label are cleared before the error is
				// reported.
				PopError("Failed to extract the picture from the frame", ex);
			}
		}


		private void ShowPicture(Image picture)
		{
			// A null picture from the frame is handled like a missing one: the box is hidden and
			// the label reset.
			if (picture == null)
			{
				ShowNothing();
			}
			else
			{
				picboxCtl.Image = picture;
				picboxCtl.Visible = true;
				// Sizing the box to the image lets panelImage's AutoScroll show scrollbars for
				// pictures larger than the panel.
				picboxCtl.Size = new Size(picture.Width, picture.Height);

				// The byte count is the frame's stored data, not width times height, e.g. "Size
				// 300 x 200 - 15000 Bytes".
				labelInfo.Text = string.Format("Size {0} x {1} - {2} Bytes", picture.Width, picture.Height, pframe.ImageBytes.Length);
			}
		}


		private void ShowNothing()
		{
			// With Image null, SetControls and menuPic_Opening disable Save.
			picboxCtl.Image = null;
			picboxCtl.Visible = false;
			labelInfo.Text = "No Picture";
		}

	}
}
