using System;
using System.Collections.Generic;

namespace Talritix.NTag
{
	/// <summary>
	/// Event timing codes (ID3v2 ETCO/ETC): the timestamp format and the list of timed events.
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.EventTiming)]
	public class EventTimingFrame : MetaFrameBase
	{
		private EventTimingDataValues activeData;
		private EventTimingDataValues backupData;

		public EventTimingFrame() : base()
		{
			activeData = new EventTimingDataValues();
			activeData.Items = new List<EventTimingItem>();
			ID = FrameID.EventTiming;
		}

		#region Properties
		/// <summary>The unit of the timestamps (MPEG frames or milliseconds).</summary>
		[FrameData]
		public EventTimestampFormat TimestampFormat
		{
			get { return activeData.TimestampFormat; }
			set
			{
				if ( this.activeData.TimestampFormat == value ) return;
				this.activeData.TimestampFormat = value;
				this.SendPropertyChanged( "TimestampFormat" );
			}
		}

		/// <summary>The events, in the order they were added.</summary>
		[FrameData(typeof(EventTimingsDataConverter))]
		protected List<EventTimingItem> items
		{
			get { return activeData.Items; }
		}

		/// <summary>A copy of the events.</summary>
		public EventTimingItem[] TimingItems
		{
			get { return items.ToArray(); }
		}

		/// <summary>Add an event at the end of the list.</summary>
		public void AddTimingItem(EventTimingItem item)
		{
			items.Add(item);
			this.SendPropertyChanged( "TimingItems" );
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<EventTimingDataValues>();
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

		#region EventTimingDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class EventTimingDataValues : DataValuesBase
		{
			EventTimestampFormat timestampFormat;
			List<EventTimingItem> items;

			public EventTimestampFormat TimestampFormat { get { return timestampFormat; } set { timestampFormat = value; } }
			public List<EventTimingItem> Items { get { return items; } set { items = value; } }
		}
		#endregion
	}
}
