namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The ScanEventType enumeration is used to specify the type of
	/// each scan event.
	/// </summary>
	public enum ScanEventType
	{
		Undefined,
		/// <summary>
		/// Start is raised before any ScanFile, which is why scanners reset their state there.
		/// </summary>
		Start,
		Traverse,
		ScanBegin,
		ScanFile,
		ScanRejection,
		ScanComplete,
		Cancelled
	}
}
