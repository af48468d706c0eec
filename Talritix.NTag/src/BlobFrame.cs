using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Keeps a frame the processor has no parser for as its raw data bytes, so it is written back unchanged.
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.Unknown)]
	public class BlobFrame : MetaFrameBase
	{
		private BlobDataValues activeData;
		private BlobDataValues backupData;

		public BlobFrame() : base()
		{
			activeData = new BlobDataValues();
			ID = FrameID.Unknown;
		}

		#region Properties
		/// <summary>The frame's raw data.</summary>
		[FrameData]
		public byte[] Blob
		{
			get { return activeData.Blob; }
			set
			{
				if ( NTagUtils.AreBuffersEqual(this.activeData.Blob, value) ) return;
				this.activeData.Blob = value;
				this.SendPropertyChanged( "Blob" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<BlobDataValues>();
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

		#region BlobDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class BlobDataValues : DataValuesBase
		{
			byte[] blob;

			public byte[] Blob { get { return blob; } set { blob = value; } }
		}
		#endregion
	}
}
