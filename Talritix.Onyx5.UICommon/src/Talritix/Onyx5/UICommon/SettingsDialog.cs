/*
 * Shows the settings object in a PropertyGrid and keeps OK and Apply enabled only while its hash
 * differs from the one taken when shown or at the last Apply. Each change in the grid triggers
 * that check again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.Onyx5.UICommon
{
	/// <summary>
	/// Edits a settings object in a property grid. The object is changed in place; OK and
	/// Apply raise OnSaveSettings, Cancel does not, so callers hand in a clone and take it
	/// over when the event comes.
	/// </summary>
	public class SettingsDialog : Form
	{
		private Panel panelBtns;
		private Button btnOK;
		private Button btnCancel;
		private Button btnApply;
		private PropertyGrid propCtl;

		private XmlOptionBase settings;
		/// <summary>
		/// Hash of the settings when shown or last applied; OK and Apply are enabled only while
		/// the current hash differs from it.
		/// </summary>
		private int loadHash;

		public event EventHandler OnSaveSettings;

		public SettingsDialog(XmlOptionBase settings, Icon icon, string title)
		{
			this.settings = settings;
			InitializeComponent();
			if (icon != null) {
				this.Icon = icon;
			}
			this.Text = title;
			propCtl.SelectedObject = settings;
			// Taken after SelectedObject is set, so both buttons start disabled until an edit
			// changes the hash.
			loadHash = settings.GetHashCode();
			SetControls();
		}

		private void InitializeComponent()
		{
			this.panelBtns = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnApply = new Button();
			this.propCtl = new PropertyGrid();
			this.panelBtns.SuspendLayout();
			this.SuspendLayout();
			//
			// panelBtns
			//
			this.panelBtns.BorderStyle = BorderStyle.Fixed3D;
			this.panelBtns.Controls.Add(this.btnApply);
			this.panelBtns.Controls.Add(this.btnCancel);
			this.panelBtns.Controls.Add(this.btnOK);
			this.panelBtns.Dock = DockStyle.Bottom;
			this.panelBtns.Name = "panelBtns";
			this.panelBtns.Size = new Size(457, 38);
			//
			// btnOK
			//
			this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(215, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(295, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			//
			// btnApply
			//
			this.btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnApply.Location = new Point(375, 5);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(75, 25);
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			//
			// propCtl
			//
			this.propCtl.Dock = DockStyle.Fill;
			this.propCtl.Name = "propCtl";
			this.propCtl.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propCtl_PropertyValueChanged);
			//
			// SettingsDialog
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(457, 402);
			this.Controls.Add(this.propCtl);
			this.Controls.Add(this.panelBtns);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(400, 300);
			this.Name = "SettingsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.panelBtns.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// btnOK carries DialogResult.OK, so the form closes once this handler has raised the
			// event.
			SendSaveSettings();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			SendSaveSettings();
			// The hash is taken again after the event, so the buttons turn off until the next
			// edit.
			loadHash = settings.GetHashCode();
			SetControls();
		}

		private void propCtl_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			SetControls();
		}

		private void SetControls()
		{
			bool isChanged = settings.GetHashCode() != loadHash;
			btnOK.Enabled = isChanged;
			btnApply.Enabled = isChanged;
		}

		private void SendSaveSettings()
		{
			if (OnSaveSettings != null) {
				OnSaveSettings(this, EventArgs.Empty);
			}
		}
	}
}
