using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ID3.Tests
{
	/// <summary>Builds small MP3 files (tags + a little audio) from bytes; the other test projects link this file.</summary>
	static class Mp3
	{
		public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		public static byte[] Cat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
		public static byte[] L1(string s) => Latin1.GetBytes(s);
		public static byte[] B(params int[] b) => b.Select(x => (byte)x).ToArray();

		/// <summary>Latin-1 text body: encoding 0 + text.</summary>
		public static byte[] Text(string s) => Cat(B(0), L1(s));

		/// <summary>v2.3/2.4 frame: ID, big-endian size, flags.</summary>
		public static byte[] F(string id, byte[] body, int flags2 = 0)
		{
			int n = body.Length;
			return Cat(L1(id), B(n >> 24, n >> 16, n >> 8, n), B(0, flags2), body);
		}

		/// <summary>v2.2 frame: 3-char ID, 3-byte size.</summary>
		public static byte[] F22(string id, byte[] body)
		{
			int n = body.Length;
			return Cat(L1(id), B(n >> 16, n >> 8, n), body);
		}

		public static byte[] SynchSafe(int n) => B((n >> 21) & 0x7f, (n >> 14) & 0x7f, (n >> 7) & 0x7f, n & 0x7f);

		/// <summary>V2 tag: header, frames, zero padding.</summary>
		public static byte[] V2(int major, int padding, params byte[][] frames)
		{
			byte[] body = Cat(Cat(frames), new byte[padding]);
			return Cat(L1("ID3"), B(major, 0, 0), SynchSafe(body.Length), body);
		}

		/// <summary>Latin-1 text frames from ID, text pairs.</summary>
		public static byte[][] Texts(params string[] pairs) => Enumerable.Range(0, pairs.Length / 2).Select(i => F(pairs[2 * i], Text(pairs[2 * i + 1]))).ToArray();

		/// <summary>Writes a v2.3 tag of the frames and the audio to the file, making its folder; returns the path.</summary>
		public static string Save(string path, params byte[][] frames)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Cat(V2(3, 64, frames), Audio()));
			return path;
		}

		/// <summary>Audio: a frame sync then non-uniform bytes (so no V1 "steal").</summary>
		public static byte[] Audio() => Cat(B(0xFF, 0xFB, 0x90, 0x64), Enumerable.Range(0, 2000).Select(i => (byte)i).ToArray());

		public static byte[] V1(string title, string artist, string album, string year, string comment, int track, int genre)
		{
			byte[] t = new byte[128];
			void Put(int off, int len, string s) { byte[] b = L1(s); Buffer.BlockCopy(b, 0, t, off, Math.Min(len, b.Length)); }
			Put(0, 3, "TAG"); Put(3, 30, title); Put(33, 30, artist); Put(63, 30, album); Put(93, 4, year); Put(97, 28, comment);
			t[126] = (byte)track; t[127] = (byte)genre;
			return t;
		}

		/// <summary>zlib data as a v2.3 compressed frame body: 4-byte size + deflated bytes.</summary>
		public static byte[] Zip(byte[] data)
		{
			var ms = new MemoryStream();
			var dos = new DeflaterOutputStream(ms);
			dos.Write(data, 0, data.Length);
			dos.Finish();
			int n = data.Length;
			return Cat(B(n >> 24, n >> 16, n >> 8, n), ms.ToArray());
		}

		/// <summary>The v2.3 + V1.1 file of the tests.</summary>
		public static byte[] Full(int padding = 256, params byte[][] extra) => Cat(
			V2(3, padding, new[] {
				F("TIT2", Text("Hello")), F("TPE1", Text("World")),
				F("TALB", Cat(B(1, 0xFF, 0xFE), Encoding.Unicode.GetBytes("Albüm"))),
				F("TYER", Text("2004")), F("TRCK", Text("3/12")), F("TCON", Text("(17)")),
				F("COMM", Cat(B(0), L1("eng"), B(0), L1("Nice song"))),
				F("TXXX", Cat(B(0), L1("MyKey"), B(0), L1("MyValue"))),
				F("APIC", Cat(B(0), L1("image/png"), B(0, 3), L1("cover"), B(0), B(1, 2, 3, 4, 5))),
				F("XYZW", B(1, 2, 3, 4)) }.Concat(extra).ToArray()),
			Audio(),
			V1("V1 Title", "V1 Artist", "V1 Album", "1999", "V1 comment", 7, 13));
	}
}
