/*
 * Shows an about dialog with two tabs: a browser page filled from the "about" string resource and
 * a read-only grid with the name and version of each loaded assembly outside the global assembly
 * cache and the Windows folder. The constructor builds the controls, then sets the icon, the title
 * and a grid style in which a selected cell looks unselected. OnCreateControl fills both pages
 * when the control is first created. The OK button carries DialogResult.Cancel and is the form's
 * CancelButton, so both it and Escape close the dialog.
 */
namespace Talritix.Onyx5.WinApp
{
	/// <summary>Our version of AboutBox.</summary>
	public class AboutDialog : BaseWindow
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel panelBtns;
		private System.Windows.Forms.WebBrowser browserAbout;
		private System.Windows.Forms.Panel panelInfo;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabpageNotes;
		private System.Windows.Forms.TabPage tabpageVersions;
		private System.Windows.Forms.DataGridView gridVersions;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colVer;

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			// components stays null unless the designer adds one, hence the check.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelBtns = new System.Windows.Forms.Panel();
			this.browserAbout = new System.Windows.Forms.WebBrowser();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabpageNotes = new System.Windows.Forms.TabPage();
			this.tabpageVersions = new System.Windows.Forms.TabPage();
			this.gridVersions = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelBtns.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabpageNotes.SuspendLayout();
			this.tabpageVersions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridVersions)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.Location = new System.Drawing.Point(159, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// panelBtns
			// 
			this.panelBtns.Controls.Add(this.btnOK);
			this.panelBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBtns.Location = new System.Drawing.Point(0, 340);
			this.panelBtns.Name = "panelBtns";
			this.panelBtns.Size = new System.Drawing.Size(392, 35);
			this.panelBtns.TabIndex = 1;
			// 
			// browserAbout
			// 
			this.browserAbout.AllowWebBrowserDrop = false;
			this.browserAbout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browserAbout.Location = new System.Drawing.Point(0, 0);
			this.browserAbout.Margin = new System.Windows.Forms.Padding(0);
			this.browserAbout.MinimumSize = new System.Drawing.Size(20, 20);
			this.browserAbout.Name = "browserAbout";
			this.browserAbout.Size = new System.Drawing.Size(380, 310);
			this.browserAbout.TabIndex = 3;
			// 
			// panelInfo
			// 
			this.panelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelInfo.Controls.Add(this.browserAbout);
			this.panelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelInfo.Location = new System.Drawing.Point(0, 0);
			this.panelInfo.Margin = new System.Windows.Forms.Padding(0);
			this.panelInfo.Name = "panelInfo";
			this.panelInfo.Size = new System.Drawing.Size(384, 314);
			this.panelInfo.TabIndex = 4;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabpageNotes);
			this.tabControl1.Controls.Add(this.tabpageVersions);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(392, 340);
			this.tabControl1.TabIndex = 5;
			// 
			// tabpageNotes
			// 
			this.tabpageNotes.Controls.Add(this.panelInfo);
			this.tabpageNotes.Location = new System.Drawing.Point(4, 22);
			this.tabpageNotes.Margin = new System.Windows.Forms.Padding(0);
			this.tabpageNotes.Name = "tabpageNotes";
			this.tabpageNotes.Size = new System.Drawing.Size(384, 314);
			this.tabpageNotes.TabIndex = 0;
			this.tabpageNotes.Text = "Notes";
			this.tabpageNotes.UseVisualStyleBackColor = true;
			// 
			// tabpageVersions
			// 
			this.tabpageVersions.Controls.Add(this.gridVersions);
			this.tabpageVersions.Location = new System.Drawing.Point(4, 22);
			this.tabpageVersions.Margin = new System.Windows.Forms.Padding(0);
			this.tabpageVersions.Name = "tabpageVersions";
			this.tabpageVersions.Size = new System.Drawing.Size(384, 314);
			this.tabpageVersions.TabIndex = 1;
			this.tabpageVersions.Text = "Versions";
			this.tabpageVersions.UseVisualStyleBackColor = true;
			// 
			// gridVersions
			// 
			this.gridVersions.AllowUserToAddRows = false;
			this.gridVersions.AllowUserToDeleteRows = false;
			this.gridVersions.AllowUserToResizeRows = false;
			this.gridVersions.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gridVersions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gridVersions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridVersions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colVer});
			this.gridVersions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridVersions.Location = new System.Drawing.Point(0, 0);
			this.gridVersions.MultiSelect = false;
			this.gridVersions.Name = "gridVersions";
			this.gridVersions.ReadOnly = true;
			this.gridVersions.RowHeadersVisible = false;
			this.gridVersions.ShowCellErrors = false;
			this.gridVersions.ShowCellToolTips = false;
			this.gridVersions.ShowEditingIcon = false;
			this.gridVersions.ShowRowErrors = false;
			this.gridVersions.Size = new System.Drawing.Size(384, 314);
			this.gridVersions.TabIndex = 0;
			// 
			// colName
			// 
			this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colName.DataPropertyName = "Name";
			this.colName.HeaderText = "Name";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colVer
			// 
			this.colVer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colVer.DataPropertyName = "Version";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colVer.DefaultCellStyle = dataGridViewCellStyle3;
			this.colVer.FillWeight = 30F;
			this.colVer.HeaderText = "Version";
			this.colVer.Name = "colVer";
			this.colVer.ReadOnly = true;
			this.colVer.Width = 67;
			// 
			// AboutDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(392, 375);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panelBtns);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 375);
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutDialog";
			this.panelBtns.ResumeLayout(false);
			this.panelInfo.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabpageNotes.ResumeLayout(false);
			this.tabpageVersions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridVersions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		public AboutDialog()
		{
			InitializeComponent();
			// Set after InitializeComponent, so the resource icon replaces whatever the designer
			// gave the form.
			this.Icon = ComData.ResMan.GetIcon("onyx5");
			// Replaces the designer's "AboutDialog" title with the application's product name.
			this.Text = string.Format("About {0}", System.Windows.Forms.Application.ProductName);

			// Remove default grid cell selection formatting
			gridVersions.DefaultCellStyle.SelectionBackColor = gridVersions.DefaultCellStyle.BackColor;
			gridVersions.DefaultCellStyle.SelectionForeColor = gridVersions.DefaultCellStyle.ForeColor;
			// Headers are centred to match the Version cells, which the designer's cell style
			// centres.
			gridVersions.ColumnHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		}

		/// <summary>Called when the window is created.</summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The notes page is the "about" string resource.
			browserAbout.DocumentText = (string)ComData.ResMan.GetObject("about");

			// Populate the version info
			var verlist = new System.Collections.Generic.List<VerItem>();
			// The Windows directory is turned to forward slashes because CodeBase is a file URI,
			// so a plain path would never match.
			string sys32path = (System.Environment.GetEnvironmentVariable("windir") ?? string.Empty).Replace("\\", "/");
			// Only assemblies already loaded at this moment are listed; one loaded later does not
			// appear.
			foreach (var assem in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				// Ignore .NET Framework components
				if (assem.GlobalAssemblyCache || (sys32path.Length > 0 && assem.CodeBase.IndexOf(sys32path) >= 0))
				{
					continue;
				}

				System.Reflection.AssemblyName assname = assem.GetName();
				verlist.Add(new VerItem(assname.Name, assname.Version.ToString()));
			}
			// Binding a list sorts nothing, so rows keep the load order of the domain; colName and
			// colVer find the Name and Version properties by name.
			gridVersions.DataSource = verlist;
		}

		/// <summary>One version info row.</summary>
		private class VerItem
		{
			private string name;
			private string version;

			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public string Version
			{
				get { return version; }
				set { version = value; }
			}

			public VerItem(string name, string version)
			{
				this.name = name;
				this.version = version;
			}
		} // End of inner class
	}
}
