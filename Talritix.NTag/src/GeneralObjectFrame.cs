/*
 * Holds an ID3v2 general encapsulated object as a MIME type, file name, description and raw bytes,
 * kept in one private values object. Each setter writes into activeData and raises a
 * property-changed event only when the value really changes. OnBeginEdit snapshots activeData by
 * deep clone, OnCancelEdit swaps that snapshot back in, and OnEndEdit drops it, so a begin must
 * come before either of the other two.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// General encapsulated object (ID3v2 GEOB/GEO).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.GeneralObject)]
	public class GeneralObjectFrame : MetaFrameBase
	{
		/// <summary>
		/// The whole object is replaced on cancel, so every property reads through this field
		/// rather than keeping its own copy of a value.
		/// </summary>
		private GeneralObjectDataValues activeData;
		private GeneralObjectDataValues backupData;

		public GeneralObjectFrame() : base()
		{
			activeData = new GeneralObjectDataValues();
			ID = FrameID.GeneralObject;
		}

		#region Properties
		/// <summary>The MIME type of the object.</summary>
		[FrameData]
		public string MimeType
		{
			get { return activeData.MimeType; }
			set
			{
				// Because the canonical form is what gets compared, setting an equivalent string
				// raises no event.
				string newVal = ToCanonicalString(value);
				if ( this.activeData.MimeType == newVal ) return;
				this.activeData.MimeType = newVal;
				this.SendPropertyChanged( "MimeType" );
			}
		}

		/// <summary>The object's file name.</summary>
		[FrameData]
		public string FileName
		{
			get { return activeData.FileName; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.FileName == newVal ) return;
				this.activeData.FileName = newVal;
				this.SendPropertyChanged( "FileName" );
			}
		}

		/// <summary>The content description.</summary>
		[FrameData]
		public string Description
		{
			get { return activeData.Description; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Description == newVal ) return;
				this.activeData.Description = newVal;
				this.SendPropertyChanged( "Description" );
			}
		}

		/// <summary>The object.</summary>
		[FrameData]
		public byte[] Data
		{
			get { return activeData.Data; }
			set
			{
				// Contents are compared, not references; the caller's array itself is stored, so
				// later changes the caller makes to it alter the frame without an event.
				if ( NTagUtils.AreBuffersEqual(this.activeData.Data, value) ) return;
				this.activeData.Data = value;
				this.SendPropertyChanged( "Data" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<GeneralObjectDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// After this, activeData and backupData refer to the same object until OnEndEdit or
			// the next OnBeginEdit.
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion

		#region GeneralObjectDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class GeneralObjectDataValues : DataValuesBase
		{
			string mimeType;
			string fileName;
			string description;
			byte[] data;

			public string MimeType { get { return mimeType; } set { mimeType = value; } }
			public string FileName { get { return fileName; } set { fileName = value; } }
			public string Description { get { return description; } set { description = value; } }
			public byte[] Data { get { return data; } set { data = value; } }
		}
		#endregion
	}
}
