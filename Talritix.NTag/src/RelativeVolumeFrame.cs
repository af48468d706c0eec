/*
 * Holds a relative volume adjustment: an increment flag for each channel, a bit count, and a
 * change and a peak value for the left and right channels. All seven values live in one private
 * RelativeVolumeDataValues object. Each setter returns early when the value is unchanged;
 * otherwise it stores the value and calls SendPropertyChanged with its own name. OnBeginEdit keeps
 * a DeepClone of that object, OnCancelEdit puts the clone back as the active data, and OnEndEdit
 * drops it, so begin has to come before cancel.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Relative volume adjustment (ID3v2.3 RVAD/RVA).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.RelativeVolume)]
	public class RelativeVolumeFrame : MetaFrameBase
	{
		/// <summary>
		/// A new frame starts with every value at its default: both flags false and all five
		/// numbers 0.
		/// </summary>
		private RelativeVolumeDataValues activeData;
		private RelativeVolumeDataValues backupData;

		public RelativeVolumeFrame() : base()
		{
			activeData = new RelativeVolumeDataValues();
			// Marks the frame with the same FrameID that the FrameImplementer attribute on the
			// class names.
			ID = FrameID.RelativeVolume;
		}

		#region Properties
		/// <summary>True when the left channel change is an increment.</summary>
		[FrameData]
		public bool LeftIncrement
		{
			get { return activeData.LeftIncrement; }
			set
			{
				if ( this.activeData.LeftIncrement == value ) return;
				this.activeData.LeftIncrement = value;
				// The string is this property's name, so renaming the property means changing the
				// string too.
				this.SendPropertyChanged( "LeftIncrement" );
			}
		}

		/// <summary>True when the right channel change is an increment.</summary>
		[FrameData]
		public bool RightIncrement
		{
			get { return activeData.RightIncrement; }
			set
			{
				if ( this.activeData.RightIncrement == value ) return;
				this.activeData.RightIncrement = value;
				this.SendPropertyChanged( "RightIncrement" );
			}
		}

		/// <summary>The bits used for each volume value.</summary>
		[FrameData]
		public int BitCount
		{
			get { return activeData.BitCount; }
			set
			{
				// No range is checked here: any int, including 0 or a negative, is stored, and the
				// other values are not adjusted to fit it.
				if ( this.activeData.BitCount == value ) return;
				this.activeData.BitCount = value;
				this.SendPropertyChanged( "BitCount" );
			}
		}

		/// <summary>The right channel volume change.</summary>
		[FrameData]
		public int ChangeRight
		{
			get { return activeData.ChangeRight; }
			set
			{
				if ( this.activeData.ChangeRight == value ) return;
				this.activeData.ChangeRight = value;
				this.SendPropertyChanged( "ChangeRight" );
			}
		}

		/// <summary>The left channel volume change.</summary>
		[FrameData]
		public int ChangeLeft
		{
			get { return activeData.ChangeLeft; }
			set
			{
				if ( this.activeData.ChangeLeft == value ) return;
				this.activeData.ChangeLeft = value;
				this.SendPropertyChanged( "ChangeLeft" );
			}
		}

		/// <summary>The right channel peak volume.</summary>
		[FrameData]
		public int PeakRight
		{
			get { return activeData.PeakRight; }
			set
			{
				if ( this.activeData.PeakRight == value ) return;
				this.activeData.PeakRight = value;
				this.SendPropertyChanged( "PeakRight" );
			}
		}

		/// <summary>The left channel peak volume.</summary>
		[FrameData]
		public int PeakLeft
		{
			get { return activeData.PeakLeft; }
			set
			{
				if ( this.activeData.PeakLeft == value ) return;
				this.activeData.PeakLeft = value;
				this.SendPropertyChanged( "PeakLeft" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<RelativeVolumeDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// Needs an OnBeginEdit before it: backupData is null at construction and after
			// OnEndEdit, and assigning it then would leave activeData null.
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			// Dropping the backup makes the changes made since OnBeginEdit final.
			this.backupData = null;
		}
		#endregion

		#region RelativeVolumeDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class RelativeVolumeDataValues : DataValuesBase
		{
			bool leftIncrement;
			bool rightIncrement;
			int bitCount;
			int changeRight;
			int changeLeft;
			int peakRight;
			int peakLeft;

			public bool LeftIncrement { get { return leftIncrement; } set { leftIncrement = value; } }
			public bool RightIncrement { get { return rightIncrement; } set { rightIncrement = value; } }
			public int BitCount { get { return bitCount; } set { bitCount = value; } }
			public int ChangeRight { get { return changeRight; } set { changeRight = value; } }
			public int ChangeLeft { get { return changeLeft; } set { changeLeft = value; } }
			public int PeakRight { get { return peakRight; } set { peakRight = value; } }
			public int PeakLeft { get { return peakLeft; } set { peakLeft = value; } }
		}
		#endregion
	}
}
