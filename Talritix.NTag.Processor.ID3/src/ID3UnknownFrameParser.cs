/*
 * Keeps frames of unrecognised type as raw bytes: parsing extracts the frame body via ID3Utils
 * into an Unknown-ID BlobFrame added to the tag, and writing passes that whole blob to
 * WriteID3FrameFromData.
 */
using System.IO;
namespace Talritix.NTag.Processor.ID3
{
	internal class ID3UnknownFrameParser : ID3FrameParserBase
	{
		#region IID3FrameParser Members

		override public bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag)
		{
			BlobFrame f=new BlobFrame();
			f.ID=FrameID.Unknown;

			ID3Utils.ParseID3Frame(majorVer, id3id, buffer, offset, length, tagUnsynch, f, out realDataExtracted, ref realFrameData);

			// Reports the frame as malformed but still returns true, so parsing continues and the
			// frame is dropped.
			if(!realDataExtracted)
			{
				SendMalformedFrame("V2.{0} {1} {2,4:x4}:{3,4:x4} data unparseable", majorVer, id3id, offset, length);
				return true;
			}
			f.Blob=realFrameData;

			tag.Frames.Add(f);
			return true;
		}

		public override int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms)
		{
			// Returning 0 means no frame was written.
			if(frame.ID!=FrameID.Unknown)
				return 0;
			BlobFrame bf=(BlobFrame)frame;
			return WriteID3FrameFromData(majorVer, bf, ms, bf.Blob, 0, bf.Blob.Length);
		}

		#endregion
	}
}
