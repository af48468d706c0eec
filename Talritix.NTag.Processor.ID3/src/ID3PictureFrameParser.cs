/*
 * Parses an APIC or PIC payload into a PictureFrame and adds it to the tag, and writes a Picture
 * frame back as APIC. ID3Utils.ParseID3Frame first extracts the payload into realFrameData. A
 * position cursor then reads the encoding, the MIME type or image format, the picture type and the
 * encoded description, and the remaining bytes become the image. Writing builds the same layout in
 * a MemoryStream and hands it to WriteID3FrameFromData.
 */
using System;
using System.IO;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Attached picture frames, APIC (v2.3/2.4) and PIC (v2.2), read into and written from
	/// PictureFrame.
	/// </summary>
	[ID3FrameParserAttribute]
	internal class ID3PictureFrameParser : ID3FrameParserBase
	{
		/// <summary>
		/// APIC: encoding, MIME type + NUL, picture type, description + NUL (encoded), image data.
		/// PIC: encoding, 3-char image format, picture type, description + NUL (encoded), image data.
		/// </summary>
		public override bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag)
		{
			if (id3id != "APIC" && id3id != "PIC")
				return false;

			PictureFrame f = new PictureFrame();
			ID3Utils.ParseID3Frame(majorVer, id3id, buffer, offset, length, tagUnsynch, f, out realDataExtracted, ref realFrameData);
			if (!realDataExtracted)
			{
				// Returns true even though the payload could not be extracted, so the frame is
				// reported but nothing is added to the tag.
				SendMalformedFrame("V2.{0} {1} {2,4:x4}:{3,4:x4} data unparseable", majorVer, id3id, offset, length);
				return true;
			}

			byte[] data = realFrameData;
			int pos;
			// Six bytes is the smallest PIC payload: the encoding, a 3-character format, the type
			// and a one-byte terminator.
			if (data.Length < 6 || data[0] > 3)
			{
				SendMalformedFrame("ID3 Frame ID '{0}' bad picture data length {1} offset 0x{2,4:x4}", id3id, data.Length, offset);
				return false;
			}
			int enc = data[0];
			if (id3id == "PIC")
			{
				f.ImageFormat = NTagUtils.Trims(NTagUtils.StringFromBytes(data, 1, 3));
				pos = 4;
			}
			else
			{
				int nullpos = NTagUtils.FindNull(data, 1, data.Length - 1);
				// After the NUL there must be room for the type byte and at least one more byte.
				// For example, a 10-byte payload with its NUL at 8 fails, since 8 + 2 >= 10.
				if (nullpos < 0 || nullpos + 2 >= data.Length)
				{
					SendMalformedFrame("ID3 Frame ID '{0}' MIME type terminator not found offset 0x{1,4:x4}", id3id, offset);
					return false;
				}
				f.MimeType = NTagUtils.StringFromBytes(data, 1, nullpos - 1);
				pos = nullpos + 1;
			}
			f.Type = (PictureType)data[pos++];

			int descEnd = ID3Utils.FindEncodedNull(enc, data, pos, data.Length - pos);
			if (descEnd < 0)
			{
				SendMalformedFrame("ID3 Frame ID '{0}' picture description terminator not found offset 0x{1,4:x4}", id3id, offset);
				return false;
			}
			if (descEnd > pos)
			{
				string desc = ID3Utils.GetEncodedString(enc, data, pos, descEnd - pos);
				if (desc.Length > 0) f.Description = desc;
			}
			pos = descEnd + (ID3Utils.IsDoubleByteEncoding(enc) ? 2 : 1);

			// If the terminator ends the payload, pos equals data.Length and the image is empty
			// rather than of negative size.
			byte[] image = new byte[Math.Max(0, data.Length - pos)];
			Buffer.BlockCopy(data, pos, image, 0, image.Length);
			f.ImageBytes = image;

			tag.Frames.Add(f);
			return true;
		}

		/// <summary>
		/// Write a picture frame as APIC.
		/// </summary>
		public override int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms)
		{
			if (frame.ID != FrameID.Picture)
				return 0;

			ID3Utils.CheckFrameType(typeof(PictureFrame), frame);
			PictureFrame f = (PictureFrame)frame;
			f.ExternalID = "APIC";

			// a v2.2 picture has an image format instead of a MIME type
			string mime = f.MimeType;
			// For example, the format "JPG" becomes "image/jpeg" and "PNG" becomes "image/png".
			if (mime == null && f.ImageFormat != null)
				mime = (f.ImageFormat.ToUpperInvariant() == "JPG") ? "image/jpeg" : "image/" + f.ImageFormat.ToLowerInvariant();

			FrameEncoding enc = ID3Utils.SafeIsAscii(f.Description) ? FrameEncoding.ASCII : FrameEncoding.UnicodeBOM;
			MemoryStream data = new MemoryStream();
			data.WriteByte((byte)enc);
			ID3Utils.WriteEncodedString(mime, FrameEncoding.ASCII, false, false, data);
			data.WriteByte(0);
			data.WriteByte((byte)f.Type);
			ID3Utils.WriteEncodedString(f.Description, enc, false, true, data);
			data.WriteByte(0);
			// UnicodeBOM text needs a two-byte terminator, so a second zero follows.
			if (enc == FrameEncoding.UnicodeBOM) data.WriteByte(0);
			if (f.ImageBytes != null) data.Write(f.ImageBytes, 0, f.ImageBytes.Length);

			byte[] buff = data.ToArray();
			return WriteID3FrameFromData(majorVer, f, ms, buff, 0, buff.Length);
		}
	}
}
