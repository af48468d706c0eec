namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Represents the major version of the ID3 V2 spec, where available.
	/// </summary>
	public enum V2VersionType
	{
		/// <summary>
		/// Unknown or no version. Can have versions higher than V2.4, but won't get parsed.
		/// </summary>
		None=0,
		/// <summary>
		/// ID3 V2.2
		/// </summary>
		V22=2,
		/// <summary>
		/// ID3 V2.3
		/// </summary>
		V23=3,
		/// <summary>
		/// ID3 V2.4
		/// </summary>
		V24=4
	}
}
