using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Talritix.NTag
{
	/// <summary>
	/// Track number frame data manipulator
	/// </summary>
	[Serializable]
	[FrameImplementer(FrameID.TrackNum)]
	public class TrackNumFrame : MetaFrameBase
	{
		/// <summary>
		/// Holds the editable state as its own object, so BeginEdit can deep-clone it and
		/// CancelEdit can swap it back.
		/// </summary>
		private sealed class TracknumDataValues : DataValuesBase
		{
			private int trackNumber;
			public int TrackNumber
			{
				get { return this.trackNumber; }
				set { this.trackNumber = value; }
			}
			private int trackCount;
			public int TrackCount
			{
				get { return this.trackCount; }
				set { this.trackCount = value; }
			}
		}

		/// <summary>
		/// Parse format
		/// </summary>
		public enum TrackNumParseFormat
		{
			/// <summary>String is invalid</summary>
			Invalid,
			/// <summary>String is empty</summary>
			Empty,
			/// <summary>Number like "1"</summary>
			Single,
			/// <summary>Number like "1/12"</summary>
			Pair
		}

		private TracknumDataValues activeData;
		private TracknumDataValues backupData;

		/// <summary>constructor</summary>
		public TrackNumFrame()
		{
			activeData = new TracknumDataValues();
			this.ID = FrameID.TrackNum;
		}
		
		/// <summary>
		/// The track number
		/// </summary>
		[FrameData]
		public int TrackNumber
		{
			get { return this.activeData.TrackNumber; }
			set
			{
				// Setting the same value again raises no change notification.
				if (this.activeData.TrackNumber == value) return;
				this.activeData.TrackNumber= value;
				this.SendPropertyChanged("TrackNumber");
			}
		}

		/// <summary>
		/// The track count
		/// </summary>
		[FrameData]
		public int TrackCount
		{
			get { return this.activeData.TrackCount; }
			set
			{
				if (this.activeData.TrackCount == value) return;
				this.activeData.TrackCount= value;
				this.SendPropertyChanged("TrackCount");
			}
		}
		
		/// <summary>
		/// Converts to a canonical string without padding.
		/// e.g. 
		/// -1,-1 = null
		/// -1, xx = null
		/// xx, -1 = "xx"
		/// xx, yy = "xx/yy"
		/// </summary>
		/// <param name="trackNumber"></param>
		/// <param name="trackCount"></param>
		/// <returns></returns>
		public static string TrackNumToCanonicalString(int trackNumber, int trackCount)
		{
			// Any non-positive number with no count gives null. A positive count with no valid
			// number also gives null, so (0,5) yields null.
			if(trackNumber <= 0)
			{
				return null;
			}
			else if ( trackCount <= 0 )
			{
				// For example (7,0) gives "7" and (7,12) gives "7/12".
				return string.Format(CultureInfo.InvariantCulture, "{0}", trackNumber );
			}
			else
			{
				return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", trackNumber, trackCount );
			}
		}

		/// <summary>
		/// Parses a string and sets track nubers
		/// </summary>
		/// <param name="s">String to try</param>
		/// <param name="frame">Frame to set</param>
		/// <param name="throwOnError"> if true will thow an exception on error</param>
		/// <returns>true on success</returns>
		public static bool SetTrackNumbers(string s, TrackNumFrame frame, bool throwOnError )
		{
			switch( TrackNumFrame.GetParseFormat(s) )
			{
				case TrackNumFrame.TrackNumParseFormat.Invalid:
				case TrackNumFrame.TrackNumParseFormat.Empty:
				{
					// Empty input fails the same way as invalid input here, although
					// IsValidTrackNum accepts empty.
					if(throwOnError) throw new NTagException("String is not in a track number format");
					return false;
				}
				case TrackNumFrame.TrackNumParseFormat.Single:
				{
					frame.TrackNumber = int.Parse(s,NumberFormatInfo.InvariantInfo);
					// A single number clears the count to 0, the "no count" value.
					frame.TrackCount = 0;
					break;
				}
				case TrackNumFrame.TrackNumParseFormat.Pair:
				{
					// GetParseFormat already confirmed two 1–2 digit parts, so both parses
					// succeed.
					string[] parts = s.Split("/".ToCharArray());
					frame.TrackNumber= int.Parse(parts[0],NumberFormatInfo.InvariantInfo);
					frame.TrackCount = int.Parse(parts[1],NumberFormatInfo.InvariantInfo);
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Retrurns true if s in a valid parseable format
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool IsValidTrackNum( string s )
		{
			// Empty or null strings count as valid here.
			return !(GetParseFormat(s) == TrackNumFrame.TrackNumParseFormat.Invalid);
		}

		/// <summary>
		/// Determines the TrackNumParseFormat format type 
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static TrackNumParseFormat GetParseFormat( string s )
		{
			if(string.IsNullOrEmpty(s)) return TrackNumParseFormat.Empty;
			// Only 1–99 is accepted. "0" and "00" match the pattern but fail the range check, and
			// three digits never match.
			Match m = Regex.Match(s, @"^([0-9]{1,2})$");
			if(m.Success)
			{
				int trackNumber= int.Parse(m.Groups[1].Value,NumberFormatInfo.InvariantInfo);
				if(trackNumber < 1 || trackNumber > 99 )
				{
					return TrackNumParseFormat.Invalid;
				}
				return TrackNumParseFormat.Single;
			}
			else
			{
				m = Regex.Match(s, @"^([0-9]{1,2})/([0-9]{1,2})$");
				if(m.Success)
				{
					int trackNumber = int.Parse(m.Groups[1].Value,NumberFormatInfo.InvariantInfo);
					int trackCount = int.Parse(m.Groups[2].Value,NumberFormatInfo.InvariantInfo);
					// The number may be larger than the count, for example "12/5" is accepted as a
					// pair.
					if(trackNumber < 1 || trackNumber > 99 || trackCount < 1 || trackCount > 99 )
					{
						return TrackNumParseFormat.Invalid;
					}
					return TrackNumParseFormat.Pair;
				}
				else return TrackNumParseFormat.Invalid;
			}
		}
		
		protected override void OnBeginEdit()
		{
			// A deep copy is needed so edits to activeData do not also change the backup.
			this.backupData = this.activeData.DeepClone<TracknumDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// This restores the snapshot without raising property-change notifications for the
			// reverted values.
			activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
	}
}
