using System;
using System.IO;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Base of the frame parsers: holds the frame data extracted by ID3Utils.ParseID3Frame and
	/// raises the malformed-frame event for them.
	/// </summary>
	internal abstract class ID3FrameParserBase : IID3FrameParser
	{
		/// <summary>
		/// Set by ID3Utils.ParseID3Frame: true when realFrameData holds the frame payload.
		/// </summary>
		protected bool realDataExtracted;
		/// <summary>
		/// The frame payload (resynchronised and decompressed) of the frame being parsed.
		/// </summary>
		protected byte[] realFrameData;

		#region IID3FrameParser Members

		public event MalformedFrameEventHandler OnMalformedFrame;

		public abstract bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag);

		/// <summary>
		/// Writes nothing: a frame that is not this parser's own gives 0.
		/// </summary>
		public virtual int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms)
		{
			return 0;
		}

		#endregion

		/// <summary>
		/// Formats the message and raises OnMalformedFrame.
		/// </summary>
		protected void SendMalformedFrame(string format, params object[] args)
		{
			string message = string.Format(format, args);
			if (OnMalformedFrame != null) OnMalformedFrame(this, new MalformedFrameEventArgs(message));
		}

		/// <summary>
		/// Writes the frame header and the given data; a frame flagged as compressed has its data
		/// compressed here, since WriteFullID3Frame writes the data verbatim.
		/// </summary>
		/// <returns>The bytes written</returns>
		protected int WriteID3FrameFromData(int majorVer, IMetaFrame frame, MemoryStream ms, byte[] data, int offset, int length)
		{
			if (frame.Compressed)
			{
				data = ID3Utils.CompressBuffer(data, offset, length);
				offset = 0;
				length = data.Length;
			}
			return ID3Utils.WriteFullID3Frame(majorVer, frame, ms, data, offset, length);
		}
	}
}
