/*
 * Supplies the inherited one-to-many tree editor with the musician credits settings: three icons,
 * a title, and the words "Instrument" for top-level entries and "Musician" for the names under
 * them. The class is tagged with the FrameEditor attribute for FrameID.MusicianCredits, and all
 * tree editing comes from the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	[FrameEditor(FrameID.MusicianCredits)]
	public class MusicianCreditsEditor : OneManyFrameEditor 
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MusicianCreditsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MusicianCreditsEditor";
			this.Size = new System.Drawing.Size(453, 431);
			this.ResumeLayout(false);

		}
		public MusicianCreditsEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base class calls this on every activation, and the names feed its menu and status
		/// texts, for example "&amp;New Instrument" and "Ne&amp;w Musician".
		/// </summary>
		protected override OneManyConfig GetConfig()
		{
			OneManyConfig config = new OneManyConfig();

			config.parentIconClosed = GetIconMedium("musparent_closed");
			config.parentIconOpen = GetIconMedium("musparent_open");
			config.childIcon = GetIconMedium("mus_child");
			
			config.title = "Musician Credits List - A list of instruments and the artists who played them";
			config.parentName = "Instrument";
			config.childName = "Musician";
			return config;
		}

	}
}
