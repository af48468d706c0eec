namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Indicates which encodings are permissible in a text frame.
	/// </summary>
	public enum FrameEncoding
	{
		/// <summary>
		/// ASCII (Latin-1) only, coded in one byte per character
		/// </summary>
		ASCII=0,
		/// <summary>
		/// Unicode, with a BOM at the beginning coded in two bytes per character. Start with 0xffff, little-endian.
		/// Null character at end is 0x0000 0000
		/// Known as Unicode-16, UCS-2
		/// </summary>
		UnicodeBOM=1,
		/// <summary>
		/// Unicode coded in two bytes per character without a BOM. Start with 0x0000. Null character at end is 0x0000 0000.
		/// Known as Unicode-16, UCS-2
		/// </summary>
		Unicode=2,
		/// <summary>
		/// UTF-8 (UTF-8), Coded in one to three bytes per character without a BOM.
		/// </summary>
		UTF8=3
	}
}
