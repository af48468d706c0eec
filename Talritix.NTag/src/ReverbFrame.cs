/*
 * Holds reverb settings as plain ints: a delay and a bounce count for each side, four feedback
 * values and two premix values. The ten values sit in one private ReverbDataValues object that
 * every property reads and writes, so all of them are swapped together when an edit is cancelled.
 * A setter returns at once when the new value equals the stored one; otherwise it stores the value
 * and calls SendPropertyChanged with the property's name. OnBeginEdit must run before
 * OnCancelEdit, because cancel makes the clone taken at begin the active data.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Reverb settings (ID3v2 RVRB/REV).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.Reverb)]
	public class ReverbFrame : MetaFrameBase
	{
		private ReverbDataValues activeData;
		private ReverbDataValues backupData;

		public ReverbFrame() : base()
		{
			// All ten values start at 0, since ReverbDataValues sets none of its fields.
			activeData = new ReverbDataValues();
			// Sets the same FrameID that the FrameImplementer attribute on the class names.
			ID = FrameID.Reverb;
		}

		#region Properties
		/// <summary>The left reverb delay in milliseconds.</summary>
		[FrameData]
		public int Left
		{
			get { return activeData.Left; }
			set
			{
				// Example: with Left at 0, setting 20 stores it and sends one "Left" change;
				// setting 20 again returns here and sends nothing.
				if ( this.activeData.Left == value ) return;
				this.activeData.Left = value;
				this.SendPropertyChanged( "Left" );
			}
		}

		/// <summary>The right reverb delay in milliseconds.</summary>
		[FrameData]
		public int Right
		{
			get { return activeData.Right; }
			set
			{
				if ( this.activeData.Right == value ) return;
				this.activeData.Right = value;
				this.SendPropertyChanged( "Right" );
			}
		}

		/// <summary>The left reverb bounces.</summary>
		[FrameData]
		public int BouncesLeft
		{
			get { return activeData.BouncesLeft; }
			set
			{
				if ( this.activeData.BouncesLeft == value ) return;
				this.activeData.BouncesLeft = value;
				this.SendPropertyChanged( "BouncesLeft" );
			}
		}

		/// <summary>The right reverb bounces.</summary>
		[FrameData]
		public int BouncesRight
		{
			get { return activeData.BouncesRight; }
			set
			{
				if ( this.activeData.BouncesRight == value ) return;
				this.activeData.BouncesRight = value;
				this.SendPropertyChanged( "BouncesRight" );
			}
		}

		/// <summary>The feedback left to left.</summary>
		[FrameData]
		public int FeedbackLeftToLeft
		{
			get { return activeData.FeedbackLeftToLeft; }
			set
			{
				// Values are not limited to any range: every int, negatives included, is stored as
				// given.
				if ( this.activeData.FeedbackLeftToLeft == value ) return;
				this.activeData.FeedbackLeftToLeft = value;
				this.SendPropertyChanged( "FeedbackLeftToLeft" );
			}
		}

		/// <summary>The feedback left to right.</summary>
		[FrameData]
		public int FeedbackLeftToRight
		{
			get { return activeData.FeedbackLeftToRight; }
			set
			{
				if ( this.activeData.FeedbackLeftToRight == value ) return;
				this.activeData.FeedbackLeftToRight = value;
				this.SendPropertyChanged( "FeedbackLeftToRight" );
			}
		}

		/// <summary>The feedback right to right.</summary>
		[FrameData]
		public int FeedbackRightToRight
		{
			get { return activeData.FeedbackRightToRight; }
			set
			{
				if ( this.activeData.FeedbackRightToRight == value ) return;
				this.activeData.FeedbackRightToRight = value;
				this.SendPropertyChanged( "FeedbackRightToRight" );
			}
		}

		/// <summary>The feedback right to left.</summary>
		[FrameData]
		public int FeedbackRightToLeft
		{
			get { return activeData.FeedbackRightToLeft; }
			set
			{
				if ( this.activeData.FeedbackRightToLeft == value ) return;
				this.activeData.FeedbackRightToLeft = value;
				this.SendPropertyChanged( "FeedbackRightToLeft" );
			}
		}

		/// <summary>The premix left to right.</summary>
		[FrameData]
		public int PremixLeftToRight
		{
			get { return activeData.PremixLeftToRight; }
			set
			{
				if ( this.activeData.PremixLeftToRight == value ) return;
				this.activeData.PremixLeftToRight = value;
				this.SendPropertyChanged( "PremixLeftToRight" );
			}
		}

		/// <summary>The premix right to left.</summary>
		[FrameData]
		public int PremixRightToLeft
		{
			get { return activeData.PremixRightToLeft; }
			set
			{
				if ( this.activeData.PremixRightToLeft == value ) return;
				this.activeData.PremixRightToLeft = value;
				this.SendPropertyChanged( "PremixRightToLeft" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			// Setters only write through activeData, and the object DeepClone returns here is what
			// OnCancelEdit later restores.
			this.backupData = activeData.DeepClone<ReverbDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// After this, activeData and backupData refer to the same object until OnEndEdit or
			// the next OnBeginEdit replaces backupData.
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			// With the backup cleared, a later OnCancelEdit needs a new OnBeginEdit first.
			this.backupData = null;
		}
		#endregion

		#region ReverbDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class ReverbDataValues : DataValuesBase
		{
			int left;
			int right;
			int bouncesLeft;
			int bouncesRight;
			int feedbackLeftToLeft;
			int feedbackLeftToRight;
			int feedbackRightToRight;
			int feedbackRightToLeft;
			int premixLeftToRight;
			int premixRightToLeft;

			/// <summary>
			/// Plain storage with no checks; the frame's setters do the comparison and send the
			/// change notification.
			/// </summary>
			public int Left { get { return left; } set { left = value; } }
			public int Right { get { return right; } set { right = value; } }
			public int BouncesLeft { get { return bouncesLeft; } set { bouncesLeft = value; } }
			public int BouncesRight { get { return bouncesRight; } set { bouncesRight = value; } }
			public int FeedbackLeftToLeft { get { return feedbackLeftToLeft; } set { feedbackLeftToLeft = value; } }
			public int FeedbackLeftToRight { get { return feedbackLeftToRight; } set { feedbackLeftToRight = value; } }
			public int FeedbackRightToRight { get { return feedbackRightToRight; } set { feedbackRightToRight = value; } }
			public int FeedbackRightToLeft { get { return feedbackRightToLeft; } set { feedbackRightToLeft = value; } }
			public int PremixLeftToRight { get { return premixLeftToRight; } set { premixLeftToRight = value; } }
			public int PremixRightToLeft { get { return premixRightToLeft; } set { premixRightToLeft = value; } }
		}
		#endregion
	}
}
