using System;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The ViewerMessageEventHandler delegate for managing ViewerMessage events
	/// </summary>
	public delegate void ViewerMessageEventHandler(object sender, ViewerMessageEventArgs e);

	/// <summary>
	/// The ViewerChangedEventHandler delegate for managing ViewerChanged events
	/// </summary>
	public delegate void ViewerChangedEventHandler(object sender, ViewerChangedEventArgs e);

	/// <summary>
	/// Carries a status text from a viewer to the host.
	/// </summary>
	public sealed class ViewerMessageEventArgs : EventArgs
	{
		private string message;

		public ViewerMessageEventArgs(string message)
		{
			this.message = message;
		}

		public string Message { get { return message; } }
	}

	/// <summary>
	/// Tells the host that a viewer's data changed, and whether it now holds unsaved edits.
	/// </summary>
	public sealed class ViewerChangedEventArgs : EventArgs
	{
		private bool isDirty;
		private string reason;

		public ViewerChangedEventArgs(bool isDirty, string reason)
		{
			this.isDirty = isDirty;
			this.reason = reason;
		}

		public bool IsDirty { get { return isDirty; } }
		public string Reason { get { return reason; } }
	}
}
