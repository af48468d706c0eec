/*
 * Event data for a save: the updated rows and a separate array of row indexes. Both start null and
 * are set only through their properties.
 */
using static Talritix.Onyx5.Export.OpenDS;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public delegate void PictureManagerSaveEventHandler(object sender, PictureManagerSaveEventArgs e);

	[System.Serializable]
	public class PictureManagerSaveEventArgs : System.EventArgs
	{
		private tblOpenRow[] updatedRows = null;
		private int[] updatedRowIndexes = null;

		public PictureManagerSaveEventArgs() : base()
		{
		}

		public tblOpenRow[] UpdatedRows
		{
			get
			{
				return updatedRows;
			}
			set
			{
				updatedRows = value;
			}
		}

		public int[] UpdatedRowIndexes
		{
			get
			{
				return updatedRowIndexes;
			}
			set
			{
				updatedRowIndexes = value;
			}
		}
	}
}
