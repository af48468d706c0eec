using System.Drawing;
using System.Windows.Forms;

namespace Talritix.Onyx5.UICommon
{
	/// <summary>
	/// A tool strip button whose image is drawn from an icon at the chosen button size,
	/// so a toolbar can switch between small and larger icons.
	/// </summary>
	public class SizableToolButton : ToolStripButton
	{
		private ToolButtonSize buttonSize = ToolButtonSize.Small;
		private Icon icon;

		public SizableToolButton()
		{
		}

		/// <summary>
		/// Gets or sets the pixel size the icon is drawn at.
		/// </summary>
		public ToolButtonSize ButtonSize
		{
			get { return buttonSize; }
			set { buttonSize = value; UpdateImage(); }
		}

		/// <summary>
		/// Gets or sets the icon the button image is made from; null leaves the image as it is.
		/// </summary>
		public Icon Icon
		{
			get { return icon; }
			set { icon = value; UpdateImage(); }
		}

		private void UpdateImage()
		{
			if (icon != null) {
				Image = new Icon(icon, (int)buttonSize, (int)buttonSize).ToBitmap();
			}
		}
	}
}
