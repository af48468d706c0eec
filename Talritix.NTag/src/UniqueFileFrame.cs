using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Unique file identifier of an owner's database (ID3v2 UFID/UFI).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.UniqueFileID)]
	public class UniqueFileFrame : MetaFrameBase
	{
		private UniqueFileDataValues activeData;
		private UniqueFileDataValues backupData;

		public UniqueFileFrame() : base()
		{
			activeData = new UniqueFileDataValues();
			ID = FrameID.UniqueFileID;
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
				if ( this.activeData.OwnerID == newVal ) return;
				this.activeData.OwnerID = newVal;
				this.SendPropertyChanged( "OwnerID" );
			}
		}

		/// <summary>The identifier, up to 64 bytes.</summary>
		[FrameData]
		public byte[] FileInfo
		{
			get { return activeData.FileInfo; }
			set
			{
				if ( NTagUtils.AreBuffersEqual(this.activeData.FileInfo, value) ) return;
				this.activeData.FileInfo = value;
				this.SendPropertyChanged( "FileInfo" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<UniqueFileDataValues>();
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

		#region UniqueFileDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class UniqueFileDataValues : DataValuesBase
		{
			string ownerID;
			byte[] fileInfo;

			public string OwnerID { get { return ownerID; } set { ownerID = value; } }
			public byte[] FileInfo { get { return fileInfo; } set { fileInfo = value; } }
		}
		#endregion
	}
}
