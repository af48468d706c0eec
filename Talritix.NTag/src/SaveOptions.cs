/*
 * Groups arrays of save formats and save options, prints and hashes them, and looks up formats by
 * id or group. The lookup and deselect methods walk formats in array order and return the first
 * match. They need formats to be non-null, since both arrays are public fields filled by callers.
 */
using Talritix;

namespace Talritix.NTag {
	public class SaveOptions: ExportBase {
		public SaveFormat[] formats;
		public SaveOption[] options;

		/// <summary>
		/// Kept between ToString calls and emptied at the start of each one, so the buffer is
		/// reused.
		/// </summary>
		private System.Text.StringBuilder sb;


		public SaveOptions() {
		}

		public override string ToString() {
			int cx;

			if (sb == null) {
				sb = new System.Text.StringBuilder();
			} else {
				sb.Length = 0;
			}

			sb.AppendFormat(
				"SaveOptions format count {0}, option count {1}\n",
				(formats == null) ? "(null)" : NumStr(formats.Length),
				(options == null) ? "(null)" : NumStr(options.Length));

			if (formats != null) {
				for (cx = 0; (cx < formats.Length); cx++) {
					sb.AppendFormat(" {0}\n", formats[cx].ToString());
				}
			}

			if (options != null) {
				for (cx = 0; (cx < options.Length); cx++) {
					sb.AppendFormat(" {0}\n", options[cx].ToString());
				}
			}

			return (sb.ToString());
		}

		/// <summary>
		/// XOR makes the result independent of entry order, and two entries with equal hashes
		/// cancel each other out.
		/// </summary>
		public override int GetHashCode() {
			int hc;

			hc = 0;
			if (formats != null) {
				foreach (SaveFormat sfmt in formats) {
					hc = hc^sfmt.GetHashCode();
				}
			}

			if (options != null) {
				foreach (SaveOption sopt in options) {
					hc = hc^sopt.GetHashCode();
				}
			}

			return (hc);
		}

		public SaveFormat GetFormat(string id) {
			foreach (SaveFormat sfmt in formats) {
				if (sfmt.ID == id) {
					return (sfmt);
				}
			}
			return (null);
		}

		public SaveFormat GetFirstSelectedFormatInGroup(string group) {
			foreach (SaveFormat sfmt in formats) {
				if ((sfmt.GroupID == group) && sfmt.Selected) {
					return (sfmt);
				}
			}
			return (null);
		}

		// not efficient, but OK unless there are thousands of formats
		public bool IsIDSelected(string id) {
			SaveFormat sfmt;

			sfmt = GetFormat(id);
			return ((sfmt != null) && sfmt.Selected);
		}

		/// <summary>
		/// Clears Selected on every matching format and returns the count; for example, two
		/// selected out of three in the group gives 2.
		/// </summary>
		public int DeselectGroupFormats(string group) {
			int cx;

			cx = 0;
			foreach (SaveFormat sfmt in formats) {
				if ((sfmt.GroupID == group) && sfmt.Selected) {
					sfmt.Selected = false;
					cx++;
				}
			}
			
			return (cx);
		}

	}
}
