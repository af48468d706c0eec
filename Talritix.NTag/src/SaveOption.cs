/*
 * Holds one save option (an identifier, a selected flag exposed as OptionSelected, and a
 * description) as plain mutable data.
 */
using Talritix;

namespace Talritix.NTag {
	public class SaveOption: ExportBase {
		private string id;
		private bool selected;
		private string description;

		public SaveOption() {
		}

		public SaveOption(string id,bool selected,string description) {
			this.id = id;
			this.selected = selected;
			this.description = description;
		}

		public override string ToString() {
			return (
				StringFormInv(
					"SaveOption[{0},{1},{2}]",
					((id == null) ? "(null)" : id),
					selected,
					((description == null) ? "(null)" : description)
					));
		}

		/// <summary>
		/// The hash comes from the id, flag and description text run together, so two options with
		/// the same values give the same hash.
		/// </summary>
		public override int GetHashCode() {
			return (StringFormInv("{0}{1}{2}",id,selected,description).GetHashCode());
		}

		public string ID {
			get {
				return (id);
			}
			set {
				id = value;
			}
		}

		public bool OptionSelected {
			get {
				return (selected);
			}
			set {
				selected = value;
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

	}
}
