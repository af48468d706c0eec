using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Talritix.NTag
{
	/// <summary>
	/// Byte, text and misc helpers shared by the core, the processors and the clients.
	/// A length of -1 means "to the end of the buffer" wherever a method takes an offset and a length.
	/// </summary>
	public static class NTagUtils
	{
		/// <summary>ISO-8859-1, the ID3 "ASCII" encoding (never Encoding.Default).</summary>
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		private static int RealLength(byte[] buffer, int offset, int length)
		{
			return length < 0 ? buffer.Length - offset : length;
		}

		#region Buffers

		/// <summary>Content compare; two nulls are equal.</summary>
		public static bool AreBuffersEqual(byte[] a, byte[] b)
		{
			if (a == null || b == null) return a == b;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i]) return false;
			return true;
		}

		/// <summary>Big-endian 4 byte integer.</summary>
		public static int BigBytesToInt32(byte[] buffer, int offset)
		{
			return (int)BigBytesToLong(buffer, offset, 4);
		}

		/// <summary>Big-endian 3 byte integer.</summary>
		public static int BigBytes3ToInt32(byte[] buffer, int offset)
		{
			return (int)BigBytesToLong(buffer, offset, 3);
		}

		/// <summary>Big-endian integer of count bytes.</summary>
		public static long BigBytesToLong(byte[] buffer, int offset, int count)
		{
			long v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 8) | buffer[offset + i];
			return v;
		}

		/// <summary>Write a big-endian 4 byte integer.</summary>
		public static void Int32ToBigBytes(int value, byte[] buffer, int offset)
		{
			for (int i = 3; i >= 0; i--, value >>= 8)
				buffer[offset + i] = (byte)value;
		}

		/// <summary>Write a big-endian 3 byte integer.</summary>
		public static void Int32ToBigBytes3(int value, byte[] buffer, int offset)
		{
			for (int i = 2; i >= 0; i--, value >>= 8)
				buffer[offset + i] = (byte)value;
		}

		/// <summary>Decode a synch-safe integer (7 bits per byte).</summary>
		public static int SizeFromSynchSafe(byte[] buffer, int offset, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 7) | (buffer[offset + i] & 0x7f);
			return v;
		}

		/// <summary>Encode a synch-safe integer (7 bits per byte).</summary>
		public static void SizeToSyncSafe(int size, byte[] buffer, int offset, int count)
		{
			for (int i = count - 1; i >= 0; i--, size >>= 7)
				buffer[offset + i] = (byte)(size & 0x7f);
		}

		/// <summary>Undo ID3 unsynchronisation: every FF 00 becomes FF.</summary>
		public static byte[] SynchronizeBuffer(byte[] buffer)
		{
			MemoryStream ms = new MemoryStream(buffer.Length);
			for (int i = 0; i < buffer.Length; i++) {
				ms.WriteByte(buffer[i]);
				if (buffer[i] == 0xff && i + 1 < buffer.Length && buffer[i + 1] == 0)
					i++;
			}
			return ms.ToArray();
		}

		public static void ZeroBuff(byte[] buffer)
		{
			Array.Clear(buffer, 0, buffer.Length);
		}

		public static void ZeroBuff(byte[] buffer, int offset, int length)
		{
			Array.Clear(buffer, offset, RealLength(buffer, offset, length));
		}

		public static void FillBuff(byte[] buffer, int offset, int length, byte fill)
		{
			length = RealLength(buffer, offset, length);
			for (int i = offset; i < offset + length; i++)
				buffer[i] = fill;
		}

		/// <summary>True when every byte of the range equals the first one (a uniform fill).</summary>
		public static bool IsBufferFilled(byte[] buffer, int offset, int length)
		{
			length = RealLength(buffer, offset, length);
			for (int i = offset + 1; i < offset + length; i++)
				if (buffer[i] != buffer[offset]) return false;
			return true;
		}

		/// <summary>Absolute index of the first 0 byte in the range, -1 if none.</summary>
		public static int FindNull(byte[] buffer, int offset, int length)
		{
			length = RealLength(buffer, offset, length);
			return Array.IndexOf<byte>(buffer, 0, offset, Math.Max(0, Math.Min(length, buffer.Length - offset)));
		}

		/// <summary>UTF-8 never holds a 0 byte inside a character, so this is FindNull.</summary>
		public static int FindUtf8Null(byte[] buffer, int offset, int length)
		{
			return FindNull(buffer, offset, length);
		}

		/// <summary>Absolute index of the first 00 00 pair aligned on offset, -1 if none.</summary>
		public static int FindUnicodeNull(byte[] buffer, int offset, int length)
		{
			int end = Math.Min(offset + RealLength(buffer, offset, length), buffer.Length);
			for (int i = offset; i + 1 < end; i += 2)
				if (buffer[i] == 0 && buffer[i + 1] == 0) return i;
			return -1;
		}

		#endregion

		#region Strings from and to bytes

		/// <summary>Latin-1 decode.</summary>
		public static string StringFromBytes(byte[] buffer, int offset, int length)
		{
			if (buffer == null) return null;
			return Latin1.GetString(buffer, offset, RealLength(buffer, offset, length));
		}

		/// <summary>UTF-8 decode, skipping a leading BOM.</summary>
		public static string Utf8StringFromBytes(byte[] buffer, int offset, int length)
		{
			if (buffer == null) return null;
			length = RealLength(buffer, offset, length);
			if (length >= 3 && buffer[offset] == 0xef && buffer[offset + 1] == 0xbb && buffer[offset + 2] == 0xbf) {
				offset += 3; length -= 3;
			}
			return Encoding.UTF8.GetString(buffer, offset, length);
		}

		/// <summary>UTF-16 decode: FF FE little-endian, FE FF big-endian, no BOM little-endian.</summary>
		public static string UnicodeStringFromBytes(byte[] buffer, int offset, int length)
		{
			if (buffer == null) return null;
			length = RealLength(buffer, offset, length);
			Encoding enc = Encoding.Unicode;
			if (length >= 2 && buffer[offset] == 0xfe && buffer[offset + 1] == 0xff) {
				enc = Encoding.BigEndianUnicode;
				offset += 2; length -= 2;
			}
			else if (length >= 2 && buffer[offset] == 0xff && buffer[offset + 1] == 0xfe) {
				offset += 2; length -= 2;
			}
			return enc.GetString(buffer, offset, length & ~1);
		}

		/// <summary>Write the Latin-1 bytes of s (e.g. a frame id) at offset.</summary>
		public static void StringToBytes(string s, byte[] buffer, int offset)
		{
			if (s != null)
				Latin1.GetBytes(s, 0, s.Length, buffer, offset);
		}

		/// <summary>
		/// Split the range at its terminators into [first, second]; the second part ends at the
		/// next terminator or the range end. termSize is 1 (Latin-1, UTF-8) or 2 (UTF-16).
		/// </summary>
		private static string[] SplitPair(byte[] buffer, int offset, int length, int termSize,
			Func<byte[], int, int, string> first, Func<byte[], int, int, string> second)
		{
			length = RealLength(buffer, offset, length);
			int end = offset + length;
			int term1 = termSize == 2 ? FindUnicodeNull(buffer, offset, length) : FindNull(buffer, offset, length);
			if (term1 < 0)
				return new string[] { first(buffer, offset, length), string.Empty };
			int start2 = term1 + termSize;
			int term2 = termSize == 2 ? FindUnicodeNull(buffer, start2, end - start2) : FindNull(buffer, start2, end - start2);
			int len2 = (term2 < 0 ? end : term2) - start2;
			return new string[] { first(buffer, offset, term1 - offset), len2 > 0 ? second(buffer, start2, len2) : string.Empty };
		}

		public static string[] StringPairFromBytes(byte[] buffer, int offset, int length)
		{
			return SplitPair(buffer, offset, length, 1, StringFromBytes, StringFromBytes);
		}

		public static string[] Utf8StringPairFromBytes(byte[] buffer, int offset, int length)
		{
			return SplitPair(buffer, offset, length, 1, Utf8StringFromBytes, Utf8StringFromBytes);
		}

		/// <summary>Each half of the pair may carry its own BOM.</summary>
		public static string[] UnicodeStringPairFromBytes(byte[] buffer, int offset, int length)
		{
			return SplitPair(buffer, offset, length, 2, UnicodeStringFromBytes, UnicodeStringFromBytes);
		}

		/// <summary>UTF-8 description, then a Latin-1 text (the WXXX url).</summary>
		public static string[] SplitUtf8TextPair(byte[] buffer, int offset, int length)
		{
			return SplitPair(buffer, offset, length, 1, Utf8StringFromBytes, StringFromBytes);
		}

		/// <summary>UTF-16 description, then a Latin-1 text (the WXXX url).</summary>
		public static string[] SplitUnicodeTextPair(byte[] buffer, int offset, int length)
		{
			return SplitPair(buffer, offset, length, 2, UnicodeStringFromBytes, StringFromBytes);
		}

		#endregion

		#region Dumps

		/// <summary>Hex digits without separators, e.g. "0a1bff".</summary>
		public static string BytesToStringhex(byte[] buffer, int offset, int length)
		{
			if (buffer == null) return string.Empty;
			length = Math.Min(RealLength(buffer, offset, length), buffer.Length - offset);
			StringBuilder sb = new StringBuilder(length * 2);
			for (int i = offset; i < offset + length; i++)
				sb.Append(buffer[i].ToString("x2", CultureInfo.InvariantCulture));
			return sb.ToString();
		}

		public static string PrintByteArray(byte[] buffer, int offset, int length)
		{
			return PrintByteArray(buffer, offset, length, int.MaxValue);
		}

		/// <summary>Space separated hex bytes, at most max of them, then "...(+n)" for the rest.</summary>
		public static string PrintByteArray(byte[] buffer, int offset, int length, int max)
		{
			if (buffer == null) return string.Empty;
			length = Math.Min(RealLength(buffer, offset, length), buffer.Length - offset);
			StringBuilder sb = new StringBuilder();
			int shown = Math.Min(length, max);
			for (int i = 0; i < shown; i++) {
				if (i > 0) sb.Append(' ');
				sb.Append(buffer[offset + i].ToString("x2", CultureInfo.InvariantCulture));
			}
			if (shown < length)
				sb.AppendFormat(CultureInfo.InvariantCulture, "...(+{0})", length - shown);
			return sb.ToString();
		}

		public static string DumpDataSet(DataSet ds)
		{
			return ds == null ? string.Empty : ds.GetXml();
		}

		#endregion

		#region Text

		/// <summary>Trim spaces and NULs; null stays null.</summary>
		public static string Trims(string s)
		{
			return s == null ? null : s.Trim(' ', '\0');
		}

		/// <summary>Printable, single-line form: control characters escaped as \r, \n, \t, \0 or \xNN.</summary>
		public static string EscapeString(string s)
		{
			if (s == null) return string.Empty;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s) {
				switch (c) {
				case '\r': sb.Append("\\r"); break;
				case '\n': sb.Append("\\n"); break;
				case '\t': sb.Append("\\t"); break;
				case '\0': sb.Append("\\0"); break;
				default:
					if (char.IsControl(c)) sb.AppendFormat(CultureInfo.InvariantCulture, "\\x{0:x2}", (int)c);
					else sb.Append(c);
					break;
				}
			}
			return sb.ToString();
		}

		public static bool IsNonAsciiString(string s)
		{
			if (s == null) return false;
			foreach (char c in s)
				if (c > 127) return true;
			return false;
		}

		public static bool IsNumericString(string s)
		{
			if (string.IsNullOrEmpty(s)) return false;
			foreach (char c in s)
				if (c < '0' || c > '9') return false;
			return true;
		}

		/// <summary>Same rule as TimeFrame.MakeReasonableYear.</summary>
		public static bool IsReasonableYear(string s)
		{
			return TimeFrame.MakeReasonableYear(s) > 0;
		}

		private static readonly string[] Formats8601 = {
			"yyyy", "yyyy-MM", "yyyy-MM-dd", "yyyy-MM-dd'T'HH", "yyyy-MM-dd'T'HH:mm", "yyyy-MM-dd'T'HH:mm:ss" };

		/// <summary>ID3v2.4 timestamp (ISO 8601 subset); MinValue when it does not parse.</summary>
		public static DateTime Parse8601(string s)
		{
			DateTime dt;
			if (s != null && DateTime.TryParseExact(s.Trim(), Formats8601, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
				return dt;
			return DateTime.MinValue;
		}

		/// <summary>The shortest ID3v2.4 timestamp that keeps the value (a bare year stays a year).</summary>
		public static string To8601(DateTime dt)
		{
			if (dt == DateTime.MinValue) return string.Empty;
			string format = "yyyy-MM-dd'T'HH:mm:ss";
			if (dt.TimeOfDay == TimeSpan.Zero)
				format = (dt.Month == 1 && dt.Day == 1) ? "yyyy" : "yyyy-MM-dd";
			else if (dt.Second == 0)
				format = "yyyy-MM-dd'T'HH:mm";
			return dt.ToString(format, CultureInfo.InvariantCulture);
		}

		public static string ConcatStringArray(string[] items, string separator)
		{
			return items == null ? string.Empty : string.Join(separator, items);
		}

		public static string DecimalArrayToString(decimal[] items, string separator)
		{
			return items == null ? string.Empty : string.Join(separator, Array.ConvertAll(items, d => d.ToString(CultureInfo.InvariantCulture)));
		}

		public static string IntArrayToString(int[] items, string separator)
		{
			return items == null ? string.Empty : string.Join(separator, Array.ConvertAll(items, i => i.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>Word-wrap each line of s at width characters (for message boxes).</summary>
		public static string ExpandWrapString(string s, int width)
		{
			if (string.IsNullOrEmpty(s) || width <= 0) return s;
			StringBuilder sb = new StringBuilder();
			string[] lines = s.Replace("\r\n", "\n").Split('\n');
			for (int l = 0; l < lines.Length; l++) {
				if (l > 0) sb.Append(Environment.NewLine);
				string line = lines[l];
				while (line.Length > width) {
					int cut = line.LastIndexOf(' ', width);
					if (cut <= 0) cut = width;
					sb.Append(line.Substring(0, cut).TrimEnd()).Append(Environment.NewLine);
					line = line.Substring(cut).TrimStart();
				}
				sb.Append(line);
			}
			return sb.ToString();
		}

		/// <summary>File size as text: "532 bytes", "1.30 KB", "12.5 MB".</summary>
		public static string NStrFormatByteSize(long size)
		{
			if (size < 1024) return string.Format(CultureInfo.CurrentCulture, "{0} bytes", size);
			string[] units = { "KB", "MB", "GB", "TB", "PB" };
			double v = size / 1024.0;
			int u = 0;
			while (v >= 1024 && u < units.Length - 1) {
				v /= 1024;
				u++;
			}
			string format = v < 10 ? "0.00" : (v < 100 ? "0.0" : "0");
			return v.ToString(format, CultureInfo.CurrentCulture) + " " + units[u];
		}

		public static bool IsMultiLine(string s)
		{
			return s != null && s.IndexOfAny(new char[] { '\r', '\n' }) >= 0;
		}

		/// <summary>Line breaks shown as ¶ (pairs) and • (single characters).</summary>
		public static string StringToSingleLineDisplay(string s)
		{
			if (s == null) return null;
			return s.Replace("\r\n", "¶").Replace("\n\r", "¶").Replace("\r", "•").Replace("\n", "•");
		}

		/// <summary>Null, DBNull, an empty string or an empty array.</summary>
		public static bool IsEmpty(object o)
		{
			if (o == null || o is DBNull) return true;
			if (o is string) return ((string)o).Length == 0;
			if (o is Array) return ((Array)o).Length == 0;
			return false;
		}

		public static bool IsNotEmpty(object o)
		{
			return !IsEmpty(o);
		}

		#endregion

		#region Exceptions, dates, hashes, pictures

		/// <summary>The messages of ex and its inner exceptions.</summary>
		public static string ConcatExceptionMessages(Exception ex, string separator)
		{
			List<string> msgs = new List<string>();
			for (; ex != null; ex = ex.InnerException)
				msgs.Add(ex.Message);
			return string.Join(separator, msgs.ToArray());
		}

		/// <summary>ex and its inner exceptions as lines: type and message, then the stack trace.</summary>
		public static string[] UnstringException(Exception ex)
		{
			List<string> lines = new List<string>();
			for (; ex != null; ex = ex.InnerException) {
				lines.Add(string.Format("{0}: {1}", ex.GetType().FullName, ex.Message));
				if (ex.StackTrace != null)
					lines.AddRange(ex.StackTrace.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
			}
			return lines.ToArray();
		}

		/// <summary>Culture-free date text for XML.</summary>
		public static string CanonicalDate(DateTime dt)
		{
			return XmlConvert.ToString(dt, XmlDateTimeSerializationMode.RoundtripKind);
		}

		/// <summary>Hash of a row's values, leaving out the named columns.</summary>
		public static int HashDataRow(DataRow row, params string[] excludedColumns)
		{
			List<string> excluded = new List<string>(excludedColumns ?? new string[0]);
			int hash = 17;
			foreach (DataColumn col in row.Table.Columns) {
				if (excluded.Contains(col.ColumnName)) continue;
				object v = row[col];
				hash = unchecked(hash * 31 + (v == null || v is DBNull ? 0 : v.GetHashCode()));
			}
			return hash;
		}

		/// <summary>A stable, file-name-safe hash of a path (MD5 hex).</summary>
		public static string HashPath(string path)
		{
			using (MD5 md5 = MD5.Create()) {
				return BytesToStringhex(md5.ComputeHash(Encoding.UTF8.GetBytes((path ?? string.Empty).ToLowerInvariant())), 0, -1);
			}
		}

		/// <summary>Scale that fits from inside into, keeping the aspect ratio.</summary>
		public static double RectIntoRectScale(Rectangle from, Rectangle into)
		{
			return Math.Min((double)into.Width / from.Width, (double)into.Height / from.Height);
		}

		/// <summary>Image bytes in the bitmap's own format when it can be encoded, else JPEG.</summary>
		public static byte[] BitmapToBytes(Bitmap bmp)
		{
			ImageFormat format = ImageFormat.Jpeg;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
				if (codec.FormatID == bmp.RawFormat.Guid) format = bmp.RawFormat;
			using (MemoryStream ms = new MemoryStream()) {
				bmp.Save(ms, format);
				return ms.ToArray();
			}
		}

		/// <summary>The stream stays with the bitmap, as GDI+ needs it for the bitmap's life.</summary>
		public static Bitmap BytesToBitmap(byte[] data)
		{
			return new Bitmap(new MemoryStream(data));
		}

		#endregion
	}
}
