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
}
