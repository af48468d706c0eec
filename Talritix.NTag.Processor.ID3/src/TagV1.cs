using System;
using System.Text;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// The ID3 V1 / V1.1 tag: the last 128 bytes of the file.
	/// "TAG", title 30, artist 30, album 30, year 4, comment 30 (V1.1: comment 28, 0, track), genre.
	/// </summary>
	internal class TagV1
	{
		/// <summary>The length of a V1 tag.</summary>
		public const int ID3V1TagLength = 128;

		// V1 text is Latin-1
		private static readonly Encoding latin1 = Encoding.GetEncoding(28591);

		private int fileOffset = -1;
		private string title;
		private string artist;
		private string album;
		private string year;
		private string comment;
		private int track;
		private int genre = 255;
		private decimal tagVersion = 1.0m;

		public TagV1()
		{
		}

		/// <summary>
		/// Read a V1 tag from the start of the buffer. The fields are copied at once, so the buffer
		/// may be reused afterwards.
		/// </summary>
		/// <param name="buffer">The buffer holding the 128 tag bytes from index 0</param>
		/// <param name="fileOffset">The offset of the tag in the file</param>
		/// <returns>The tag, or null if the buffer does not start with "TAG"</returns>
		public static TagV1 LoadFromBuffer(byte[] buffer, int fileOffset)
		{
			if (buffer == null || buffer.Length < ID3V1TagLength) return null;
			if (buffer[0] != 'T' || buffer[1] != 'A' || buffer[2] != 'G') return null;
			TagV1 v1 = new TagV1();
			v1.fileOffset = fileOffset;
			v1.title = GetField(buffer, 3, 30);
			v1.artist = GetField(buffer, 33, 30);
			v1.album = GetField(buffer, 63, 30);
			v1.year = GetField(buffer, 93, 4);
			// V1.1: a zero before a non-zero last comment byte marks the track number
			if (buffer[125] == 0 && buffer[126] != 0)
			{
				v1.tagVersion = 1.1m;
				v1.comment = GetField(buffer, 97, 28);
				v1.track = buffer[126];
			}
			else
			{
				v1.comment = GetField(buffer, 97, 30);
			}
			v1.genre = buffer[127];
			return v1;
		}

		private static string GetField(byte[] buffer, int offset, int length)
		{
			// the field ends at the first NUL; trailing spaces are padding
			int end = Array.IndexOf(buffer, (byte)0, offset, length);
			if (end < 0) end = offset + length;
			return latin1.GetString(buffer, offset, end - offset).TrimEnd(' ', '\0');
		}

		/// <summary>1.1 for a tag with a track number, else 1.0.</summary>
		public decimal TagVersion
		{
			get { return tagVersion; }
		}

		public override string ToString()
		{
			return string.Format("ID3V{0} at 0x{1:x} title '{2}' artist '{3}' album '{4}' year '{5}' comment '{6}' track {7} genre {8}",
				tagVersion, fileOffset, title, artist, album, year, comment, track, genre).Replace("{", "(").Replace("}", ")");
		}

		/// <summary>
		/// Add the V1 values to the tag as frames. A value is added only when the tag has no frame
		/// of its ID yet, unless replace is set, when it takes the place of those frames.
		/// </summary>
		public void GenerateFrames(ITag tag, bool replace)
		{
			AddText(tag, replace, FrameID.Title, title);
			AddText(tag, replace, FrameID.LeadArtist, artist);
			AddText(tag, replace, FrameID.Album, album);
			AddText(tag, replace, FrameID.Comment, comment);
			int y = TimeFrame.MakeReasonableYear(year);
			if (y > 0 && Allowed(tag, replace, FrameID.Year))
			{
				TimeFrame tf = new TimeFrame();
				tf.ID = FrameID.Year;
				tf.Timestamp = new DateTime(y, 1, 1);
				tag.Frames.Add(tf);
			}
			if (track > 0 && Allowed(tag, replace, FrameID.TrackNum))
			{
				TrackNumFrame tn = new TrackNumFrame();
				tn.TrackNumber = track;
				tag.Frames.Add(tn);
			}
			if (genre != 255 && Allowed(tag, replace, FrameID.Genre))
			{
				GenresFrame gf = new GenresFrame();
				gf.AddGenre(genre);
				tag.Frames.Add(gf);
			}
		}

		private static void AddText(ITag tag, bool replace, FrameID id, string text)
		{
			if (string.IsNullOrEmpty(text) || !Allowed(tag, replace, id)) return;
			TextFrame f = new TextFrame(id);
			f.Text = text;
			tag.Frames.Add(f);
		}

		// true when a frame of the id may be added; with replace, the old ones are removed first
		private static bool Allowed(ITag tag, bool replace, FrameID id)
		{
			if (replace)
			{
				foreach (IMetaFrame f in tag.Frames.GetFramesByID(id)) tag.Frames.Remove(f);
				return true;
			}
			return tag.Frames.GetFrameIDCount(id) == 0;
		}

		/// <summary>
		/// Make a V1.1 tag from the tag's frames.
		/// </summary>
		/// <returns>The 128 tag bytes</returns>
		public byte[] GenerateV1BufferFromFrames(ITag tag)
		{
			byte[] buff = new byte[ID3V1TagLength];
			SetField(buff, 0, 3, "TAG");
			SetField(buff, 3, 30, GetText(tag, FrameID.Title));
			SetField(buff, 33, 30, GetText(tag, FrameID.LeadArtist));
			SetField(buff, 63, 30, GetText(tag, FrameID.Album));
			TimeFrame tf = GetFirst(tag, FrameID.Year) as TimeFrame;
			if (tf != null && tf.Timestamp != DateTime.MinValue)
			{
				SetField(buff, 93, 4, tf.Timestamp.Year.ToString("0000", System.Globalization.CultureInfo.InvariantCulture));
			}
			SetField(buff, 97, 28, GetText(tag, FrameID.Comment));
			buff[125] = 0;
			TrackNumFrame tn = GetFirst(tag, FrameID.TrackNum) as TrackNumFrame;
			if (tn != null && tn.TrackNumber > 0 && tn.TrackNumber < 256) buff[126] = (byte)tn.TrackNumber;
			buff[127] = 255;
			GenresFrame gf = GetFirst(tag, FrameID.Genre) as GenresFrame;
			if (gf != null)
			{
				int g = gf.GetLowestStandardGenre();
				if (g >= 0 && g < 255) buff[127] = (byte)g;
			}
			return buff;
		}

		private static IMetaFrame GetFirst(ITag tag, FrameID id)
		{
			IMetaFrame[] frames = tag.Frames.GetFramesByID(id);
			return (frames == null || frames.Length == 0) ? null : frames[0];
		}

		private static string GetText(ITag tag, FrameID id)
		{
			TextFrame tf = GetFirst(tag, id) as TextFrame;
			return tf == null ? null : tf.Text;
		}

		// Latin-1 text cut to the field length; the rest of the field stays zero
		private static void SetField(byte[] buff, int offset, int length, string s)
		{
			if (string.IsNullOrEmpty(s)) return;
			byte[] b = latin1.GetBytes(s);
			Buffer.BlockCopy(b, 0, buff, offset, Math.Min(b.Length, length));
		}
	}
}
