/*
 * Holds an ID3v2 group identification registration: owner text, a group symbol and group-dependent
 * bytes, stored in a private values object. Setters change activeData and raise property-changed
 * only on a real change. The three edit overrides snapshot, restore and discard a deep clone of
 * that object, in begin-then-cancel-or-end order.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Group identification registration (ID3v2 GRID).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.GroupReg)]
	public class GroupRegFrame : MetaFrameBase
	{
		private GroupRegDataValues activeData;
		private GroupRegDataValues backupData;

		public GroupRegFrame() : base()
		{
			activeData = new GroupRegDataValues();
			ID = FrameID.GroupReg;
		}

		#region Properties
		/// <summary>The owner (an email address or url).</summary>
		[FrameData]
		public string Owner
		{
			get { return activeData.Owner; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Owner == newVal ) return;
				this.activeData.Owner = newVal;
				this.SendPropertyChanged( "Owner" );
			}
		}

		/// <summary>The group symbol frames refer to.</summary>
		[FrameData]
		public int Symbol
		{
			get { return activeData.Symbol; }
			set
			{
				// The symbol is stored as given; no range is enforced here.
				if ( this.activeData.Symbol == value ) return;
				this.activeData.Symbol = value;
				this.SendPropertyChanged( "Symbol" );
			}
		}

		/// <summary>The group dependent data.</summary>
		[FrameData]
		public byte[] Data
		{
			get { return activeData.Data; }
			set
			{
				// Equal contents skip the event; otherwise the caller's array is kept as is, not
				// copied.
				if ( NTagUtils.AreBuffersEqual(this.activeData.Data, value) ) return;
				this.activeData.Data = value;
				this.SendPropertyChanged( "Data" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			// The deep clone keeps the snapshot separate from activeData, so setter changes made
			// during the edit leave it untouched.
			this.backupData = activeData.DeepClone<GroupRegDataValues>();
		}

		protected override void OnCancelEdit()
		{
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion

		#region GroupRegDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class GroupRegDataValues : DataValuesBase
		{
			string owner;
			int symbol;
			byte[] data;

			public string Owner { get { return owner; } set { owner = value; } }
			public int Symbol { get { return symbol; } set { symbol = value; } }
			public byte[] Data { get { return data; } set { data = value; } }
		}
		#endregion
	}
}
