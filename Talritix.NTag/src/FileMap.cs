using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Talritix.NTag {
	/// <summary>
	/// Holds ordered tag and data slices of the audio file.
	/// </summary>
	public class FileMap {

		public override int GetHashCode () {
			// The hash follows ToString, so it changes whenever the name, size, read-only flag or
			// any slice changes.
			return ToString().GetHashCode();
		}

		public override string ToString () {
			if (sb == null) sb = new StringBuilder();
			// One builder is reused across calls, so it is emptied first.
			sb.Length = 0;
			FileMapSlice[] sa = slices.ToArray();
			for (int i = 0; i < sa.Length; i++) {
				if (i > 0) sb.Append(",");
				sb.Append(sa[i].ToString());
			}
			return String.Format(CultureInfo.InvariantCulture, "FileMap[{0},{1},{2},[{3}]]",
				FileName, FileSize, ReadOnly, sb.ToString());
		}

		public string Print () {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}\n  fileName: {1}\n  fileSize: {2}\n  slice count: {3}\n  readonly: {4}", 
				GetType().Name, 
				(this.fileName == null) ? "(null)" : fileName, 
				fileSize, 
				slices.Count, 
				readOnly);
			for (int i = 0; i < slices.Count; i++) {
				sb.AppendFormat("\n    {0}. {1}",i, slices[i].ToString());
			}
			return sb.ToString();
		}

		public FileMap () {
			slices = new List<FileMapSlice>();
		}
		/// <summary>
		/// avoid duplicates in the file...
		/// </summary>
		public bool AddSlice (FileMapSlice slice) {
			for (int i = 0; i < slices.Count; i++) {
				// A slice already present by == is rejected and the map is not rebuilt.
				if (slice == slices[i]) return false;
			}
			List<FileMapSlice> before = new List<FileMapSlice>(slices);
			slices.Add(slice);
			// Throws while FileSize is still -1, so set FileSize before adding slices. A slice that
			// makes the map throw is taken back out, and the map is left as it was.
			try {
				this.AdjustMap();
			} catch (NTagException) {
				slices = before;
				throw;
			}
			return true;
		}

		public FileMapSlice[] GetSlices (SliceType type) {
			this.findType = type;
			return slices.FindAll((FileMapSlice slice) => slice.Type == type).ToArray();
		}

		protected List<FileMapSlice> slices;
		private StringBuilder sb;
		private string fileName;
		private DateTime fileCreatedTimeUTC;
		private DateTime fileModifiedTimeUTC;
		private SliceType findType = SliceType.Tag;
		/// <summary>
		/// -1 means the size has not been set yet.
		/// </summary>
		private int fileSize = -1;
		private bool readOnly = false;

		public int Count {
			get { return slices.Count; }
		}

		public int FileSize {
			get { return this.fileSize; }
			set { this.fileSize = value; }
		}

		public string FileName {
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		public bool ReadOnly {
			get { return readOnly; }
			set { this.readOnly = value; }
		}

		public DateTime FileCreatedTimeUTC {
			get { return this.fileCreatedTimeUTC; }
			set { this.fileCreatedTimeUTC = value; }
		}

		public DateTime FileModifiedTimeUTC {
			get { return this.fileModifiedTimeUTC; }
			set { this.fileModifiedTimeUTC = value; }
		}

		// adjust slices - remove data, then add them missing
		private void AdjustMap () {
			if (this.fileSize == -1) {
				throw new NTagException(NTagCommon.GetString("FileMapNoLength"));
			}
			//since we would be reading and adjusting constantly
			FileMapSlice[] saWhole = slices.ToArray();
			// Data slices are dropped and rebuilt from the tags on every call, so only tag slices
			// persist.
			slices.Clear();
			//now add only tags
			foreach (FileMapSlice slice in saWhole) {
				if (slice.Type == SliceType.Tag) slices.Add(slice);
			}
			//sort all tag slices
			slices.Sort();
			int tcount = slices.Count;
			if (tcount == 0) {
				// no tag slices, return whole as data
				slices.Add(new FileMapSlice(0, this.fileSize, SliceType.Data, "Whole File"));
				return;
			}
			// Data slices are appended past tcount, so slices[i + 1] below is always the next tag.
			for (int i = 0; i < tcount; i++) {
				FileMapSlice tagSlice = slices[i];
				//make sure only tag slices are here
				if (tagSlice.Type == SliceType.Data) {
					throw new NTagException(NTagCommon.GetString("FileMapComplete", i, tagSlice.Offset, tagSlice.Length));
				}
				if (i == 0) {
					int gap = tagSlice.Offset;//add start -> my offset
					if (gap > 0) {
						slices.Add(new FileMapSlice(0, gap, SliceType.Data, "Data File Start"));
					}
				}
				if (i >= 0 && i < tcount - 1) {
					// distance to next
					FileMapSlice next = slices[i + 1];
					// Tag at 0 with length 10 and next tag at 25 gives a data slice at 10 with
					// length 15; touching tags give 0 and no slice.
					int gap = next.Offset - tagSlice.Offset - tagSlice.Length;
					if (gap < 0) {
						throw new NTagException(NTagCommon.GetString("FileMapOverlap", i, tagSlice.Offset, tagSlice.Length, i + 1, next.Offset, next.Length));
					}
					if (gap > 0) {
						slices.Add(new FileMapSlice(tagSlice.Offset + tagSlice.Length, gap, SliceType.Data, "Data"));
					}
				}
				if (i == tcount - 1) {
					// A 1000-byte file with its last tag at 900 and length 128 gives -28, an
					// overrun.
					int gap = this.fileSize - tagSlice.Offset - tagSlice.Length;//last tag -> end
					if (gap < 0) {
						throw new NTagException(NTagCommon.GetString("FileMapOverrun", i, tagSlice.Offset, tagSlice.Length));
					}
					if (gap > 0) {
						slices.Add(new FileMapSlice(tagSlice.Offset + tagSlice.Length, gap, SliceType.Data, "Data File End"));
					}
				}
			}
			// Re-sorts so the new data slices sit between the tags.
			slices.Sort();
		}
	}
}
