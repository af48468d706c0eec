/*
 * Converts a frame value held as a List<EventTimingItem> to text for display and hashing, and
 * clears it in place; a non-full string gives only the count, e.g. "timings:3".
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Talritix.NTag {

	public sealed class EventTimingsDataConverter : IFrameDataConverter {

		public int GetDataHash(string name, object data) {
			// The hash is taken from the fully expanded text, so lists whose items print the same,
			// in the same order, hash alike.
			return GetDataString(name, data, true).GetHashCode();
		}

		public string GetDataString(string name, object data, bool fullExpand) {
			List<EventTimingItem> pieces = (List<EventTimingItem>) data;
			if (fullExpand == false) {
				return String.Format("timings:{0}", pieces.Count);
			} else {
				StringBuilder sb = new StringBuilder();
				sb.Append("timings[");
				for (int i = 0; i < pieces.Count; i++) {
					if (i > 0) sb.Append(",");
					sb.Append(pieces[i].ToString());
				}
				sb.Append("]");
				return sb.ToString();
			}
		}

		public void ClearData(object data) {
			List<EventTimingItem> pieces = (List<EventTimingItem>) data;
			pieces.Clear();
		}
	}
}
