/*
 * Converts a frame value held as a List<SyncLyricPiece> to text and clears it in place; the full
 * string joins the pieces with commas and no brackets, and the short one is e.g. "pieces:2".
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Talritix.NTag {
	
	public sealed class SyncLyricsDataConverter : IFrameDataConverter {

		public int GetDataHash (string name, object data) {
			// The hash comes from the full text, so an empty list and any other empty text hash
			// alike.
			return GetDataString(name, data, true).GetHashCode();
		}

		public string GetDataString (string name, object data, bool fullExpand) {
			List<SyncLyricPiece> pieces = (List<SyncLyricPiece>) data;
			if (fullExpand == false) {
				return System.String.Format("pieces:{0}", pieces.Count);
			} else {
				System.Text.StringBuilder sb = new StringBuilder();
				for (int i = 0; i < pieces.Count; i++) {
					if (i > 0) sb.Append(",");
					sb.Append(pieces[i].ToString());
				}
				return sb.ToString();
			}
		}

		public void ClearData (object data) {
			List<SyncLyricPiece> pieces = (List<SyncLyricPiece>) data;
			pieces.Clear();
		}
	}
}
