/*
 * Event data carrying the file name of a save and a Cancel flag that handlers may set; Cancel
 * starts false.
 */
using System;

namespace Talritix.Onyx5.Export
{
	[Serializable]
	public sealed class SaveEventArgs : EventArgs
	{
		private string filename;
		private bool cancel;

		public SaveEventArgs()
		{
		}

		public SaveEventArgs(string filename)
		{
			this.filename = filename;
		}

		public string Filename { get { return filename; } set { filename = value; } }
		public bool Cancel { get { return cancel; } set { cancel = value; } }
	}
}
