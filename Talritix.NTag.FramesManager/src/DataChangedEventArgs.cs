using System;

namespace Talritix.NTag.FramesManager
{
	public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);

	/// <summary>
	/// Sent by FramesEditor on every change of the edited tag.
	/// </summary>
	public class DataChangedEventArgs : EventArgs
	{
		private bool isDirty;
		private bool isValid;

		public DataChangedEventArgs(bool isDirty, bool isValid)
		{
			this.isDirty = isDirty;
			this.isValid = isValid;
		}

		public bool IsDirty
		{
			get { return isDirty; }
		}

		public bool IsValid
		{
			get { return isValid; }
		}
	}
}
