using System.Drawing;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// What a OneManyFrameEditor subclass shows: the tree icons, the title and the names of the
	/// parent and child kinds.
	/// </summary>
	public class OneManyConfig
	{
		public Icon parentIconClosed;
		public Icon parentIconOpen;
		public Icon childIcon;
		public string title;
		public string parentName;
		public string childName;
	}
}
