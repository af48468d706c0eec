/*
 * Wraps a designer ByteViewer in a user control. SetBytes shows a byte array in it, and Mode reads
 * or changes its display mode.
 */
using System.Windows.Forms;

namespace Talritix.NTag.FramesManager {
	public class HexEditor : UserControl {
		public HexEditor() {
			InitializeComponent();
			
			// The viewer is added after InitializeComponent and docked to fill, so it resizes with
			// this control.
			viewer = new System.ComponentModel.Design.ByteViewer();
			this.Controls.Add(viewer);
			viewer.Dock = DockStyle.Fill;
		}
		
		protected override void OnCreateControl() {
			base.OnCreateControl();
		}


		
		#region Public
		
		public void SetBytes(byte[] bytes) {
			viewer.SetBytes(bytes);
		}
		
		/// <summary>
		/// Each access goes directly to the viewer; this control keeps no copy of the mode.
		/// </summary>
		public System.ComponentModel.Design.DisplayMode Mode {
			get { return viewer.GetDisplayMode(); }
			set { viewer.SetDisplayMode(value); }
		}
		#endregion
		


		#region Component/Windows Control Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// HexEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "HexEditor";
			this.Size = new System.Drawing.Size(296, 296);
			this.ResumeLayout(false);
		}
		#endregion
		
		
		System.ComponentModel.Design.ByteViewer viewer;
		private System.ComponentModel.IContainer components = null;
	}
}
