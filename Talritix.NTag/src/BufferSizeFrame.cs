/*
 * Keeps the buffer size, flags and next-tag offset in a private data-values object and supports
 * edit transactions by swapping that object. Each setter returns early when the value is
 * unchanged, so SendPropertyChanged fires only on a real change. OnBeginEdit stores a deep clone,
 * OnCancelEdit puts it back and OnEndEdit drops it.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Recommended buffer size (ID3v2 RBUF/BUF).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.BufferSize)]
	public class BufferSizeFrame : MetaFrameBase
	{
		/// <summary>
		/// On cancel this reference is replaced by the clone rather than copied into, so every
		/// access must go through this field.
		/// </summary>
		private BufferSizeDataValues activeData;
		private BufferSizeDataValues backupData;

		public BufferSizeFrame() : base()
		{
			activeData = new BufferSizeDataValues();
			ID = FrameID.BufferSize;
		}

		#region Properties
		/// <summary>The buffer size in bytes.</summary>
		[FrameData]
		public int BufferSize
		{
			get { return activeData.BufferSize; }
			set
			{
				// An equal value returns before notifying, so setting the same size twice raises
				// at most one event.
				if ( this.activeData.BufferSize == value ) return;
				this.activeData.BufferSize = value;
				this.SendPropertyChanged( "BufferSize" );
			}
		}

		/// <summary>The flags byte (bit 0: embedded info).</summary>
		[FrameData]
		public int Flags
		{
			get { return activeData.Flags; }
			set
			{
				if ( this.activeData.Flags == value ) return;
				this.activeData.Flags = value;
				this.SendPropertyChanged( "Flags" );
			}
		}

		/// <summary>The offset to the next tag.</summary>
		[FrameData]
		public int NextTagOffset
		{
			get { return activeData.NextTagOffset; }
			set
			{
				if ( this.activeData.NextTagOffset == value ) return;
				this.activeData.NextTagOffset = value;
				this.SendPropertyChanged( "NextTagOffset" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<BufferSizeDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// Restores the values cloned at the start of the edit; this method itself sends no
			// property-change notification.
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion

		#region BufferSizeDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class BufferSizeDataValues : DataValuesBase
		{
			int bufferSize;
			int flags;
			int nextTagOffset;

			public int BufferSize { get { return bufferSize; } set { bufferSize = value; } }
			public int Flags { get { return flags; } set { flags = value; } }
			public int NextTagOffset { get { return nextTagOffset; } set { nextTagOffset = value; } }
		}
		#endregion
	}
}
