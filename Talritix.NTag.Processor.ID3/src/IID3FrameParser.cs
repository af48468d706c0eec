using System.IO;
namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Raised for a frame that could not be read while parsing of the tag continues.
	/// </summary>
	public delegate void MalformedFrameEventHandler(object sender, MalformedFrameEventArgs e);

	/// <summary>
	/// Each parser reads one frame type into a tag and writes it back; frames outside its type are
	/// left to other parsers, which write 0 frames for them.
	/// </summary>
	interface IID3FrameParser
	{
		/// <summary>
		/// Parses a ID3 frame.
		/// </summary>
		/// <param name="id3id">The frame name from the raw reader.</param>
		/// <param name="majorVer">The major version number.</param>
		/// <param name="buffer">The buffer with the frame data.</param>
		/// <param name="offset">The offset of the header (i.e. the 'T' in "TIT2").</param>
		/// <param name="length">The length of the frame data following the header.</param>
		/// <param name="unsynch">True if the whole-tag unsync flag is set.</param>
		/// <param name="tag">The tag to which to add the frame.</param>
		/// <returns>True if the frame was correctly parsed, regardless of whether the frame type was recognised. False if there was a malformation or an inability to continue.</returns>
		bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool unsynch, ITag tag);

		/// <returns>Number of frames written</returns>
		int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms);

		/// <summary>
		/// Event when a malformed frame is hit, but overall parsing can continue.
		/// </summary>
		event MalformedFrameEventHandler OnMalformedFrame;
	}
}
