namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// ScanEventHandler is the delegate that is used to subscribe to the ScanEvents
	/// provided by the FileScanner class.
	/// </summary>
	public delegate void ScanEventHandler(object sender, ScanEventArgs e);
}
