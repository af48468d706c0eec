/*
 * Holds one save format entry: an identifier, a selected flag, the group it belongs to, a
 * description and a major version number. The properties read and write the fields directly.
 * ToString and GetHashCode both build their text from these field values through the inherited
 * StringFormInv helper.
 */
using Talritix;

namespace Talritix.NTag {
	public class SaveFormat: ExportBase {
		private string id;
		private bool selected;
		private string groupID;
		private string description;
		private int majorVer;

		public SaveFormat() {
		}

		public SaveFormat(string id,bool selected,string groupID,string description,int majorVer) {
			this.id = id;
			this.selected = selected;
			this.groupID = groupID;
			this.description = description;
			this.majorVer = majorVer;
		}

		/// <summary>
		/// A null id, group or description prints as "(null)", and the major version is not part of
		/// the text.
		/// </summary>
		public override string ToString() {
			return (
				StringFormInv(
					"SaveFormat[{0},{1},{2},{3}]",
					((id == null) ? "(null)" : id),
					selected,
					((groupID == null) ? "(null)" : groupID),
					((description == null) ? "(null)" : description)
					));
		}

		public override int GetHashCode() {
			return (StringFormInv("{0}{1}{2}{3}",id,selected,groupID,description,majorVer).GetHashCode());
		}

		public string ID {
			get {
				return (id);
			}
			set {
				id = value;
			}
		}

		public bool Selected {
			get {
				return (selected);
			}
			set {
				selected = value;
			}
		}

		public string GroupID {
			get {
				return (groupID);
			}
			set {
				groupID = value;
			}
		}

		public string Description {
			get {
				return (description);
			}
			set {
				description = value;
			}
		}

		public int MajorVer {
			get {
				return (majorVer);
			}
			set {
				majorVer = value;
			}
		}

	}
}
