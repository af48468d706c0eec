/*
 * Keeps an owner identifier and a raw byte payload in one PrivateDataValues object, and each
 * setter raises a property-changed notice only when the stored value really changes. Edits are
 * undone by snapshot: OnBeginEdit stores a DeepClone copy as the backup, OnCancelEdit puts that
 * backup back as the active data, and OnEndEdit drops it.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Private data of an owner (ID3v2 PRIV).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.Private)]
	public class PrivateFrame : MetaFrameBase
	{
		/// <summary>
		/// Every field value lives in this one object, so cancelling an edit only has to replace
		/// this reference.
		/// </summary>
		private PrivateDataValues activeData;
		private PrivateDataValues backupData;

		public PrivateFrame() : base()
		{
			activeData = new PrivateDataValues();
			ID = FrameID.Private;
		}

		#region Properties
		/// <summary>The owner identifier (an email address or url).</summary>
		[FrameData]
		public string OwnerID
		{
			get { return activeData.OwnerID; }
			set
			{
				string newVal = ToCanonicalString(value);
				// The comparison uses the canonical form, so assigning a value that canonicalizes
				// to the stored one sends no notice.
				if ( this.activeData.OwnerID == newVal ) return;
				this.activeData.OwnerID = newVal;
				this.SendPropertyChanged( "OwnerID" );
			}
		}

		/// <summary>The private data.</summary>
		[FrameData]
		public byte[] Data
		{
			get { return activeData.Data; }
			set
			{
				// Compares the buffers' contents, not their references, so assigning an equal copy
				// sends no notice.
				if ( NTagUtils.AreBuffersEqual(this.activeData.Data, value) ) return;
				this.activeData.Data = value;
				this.SendPropertyChanged( "Data" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<PrivateDataValues>();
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

		#region PrivateDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class PrivateDataValues : DataValuesBase
		{
			string ownerID;
			byte[] data;

			public string OwnerID { get { return ownerID; } set { ownerID = value; } }
			public byte[] Data { get { return data; } set { data = value; } }
		}
		#endregion
	}
}
