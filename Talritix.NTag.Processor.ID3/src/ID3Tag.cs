using System;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// The tag read from an MP3 file: the frames of the V1 and V2 tags together with the details
	/// of the tags found.
	/// </summary>
	public class ID3Tag : TagBase
	{
		private bool v1Found;
		private bool v2Found;
		private int v2DataSize;
		private int v2TotalSize;
		private int majorVer;
		private int minorVer;
		private bool unsynch;
		private bool compress;
		private bool extended;
		private bool experimental;
		private bool footer;
		private int size;

		/// <summary>True when the file had a V1 tag.</summary>
		public bool V1Found
		{
			get { return v1Found; }
			set { v1Found = value; }
		}

		/// <summary>True when the file had a V2 tag.</summary>
		public bool V2Found
		{
			get { return v2Found; }
			set { v2Found = value; }
		}

		/// <summary>The V2 header and frame bytes (10 + the header's size).</summary>
		public int V2DataSize
		{
			get { return v2DataSize; }
			set { v2DataSize = value; }
		}

		/// <summary>The V2 tag room, padding included (the offset of the audio).</summary>
		public int V2TotalSize
		{
			get { return v2TotalSize; }
			set { v2TotalSize = value; }
		}

		/// <summary>The V2 major version (2, 3 or 4); 1 for a V1-only file, 0 for no tag.</summary>
		public int MajorVer
		{
			get { return majorVer; }
			set { majorVer = value; }
		}

		/// <summary>The V2 revision.</summary>
		public int MinorVer
		{
			get { return minorVer; }
			set { minorVer = value; }
		}

		/// <summary>The V2 header's unsynchronisation flag.</summary>
		public bool Unsynch
		{
			get { return unsynch; }
			set { unsynch = value; }
		}

		/// <summary>The V2.2 header's compression flag.</summary>
		public bool Compress
		{
			get { return compress; }
			set { compress = value; }
		}

		/// <summary>The V2.3/2.4 header's extended header flag.</summary>
		public bool Extended
		{
			get { return extended; }
			set { extended = value; }
		}

		/// <summary>The V2.3/2.4 header's experimental flag.</summary>
		public bool Experimental
		{
			get { return experimental; }
			set { experimental = value; }
		}

		/// <summary>The V2.4 header's footer flag.</summary>
		public bool Footer
		{
			get { return footer; }
			set { footer = value; }
		}

		/// <summary>The V2 header's size (without the 10 header bytes).</summary>
		public int Size
		{
			get { return size; }
			set { size = value; }
		}
	}
}
