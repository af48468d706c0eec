/*
 * Defines tag frames that keep their field values in a private nested data object, plus a few
 * helper types. Property setters pass strings through ToCanonicalString and raise
 * SendPropertyChanged only when the stored value actually changes. Edit transactions run through
 * the overrides. OnBeginEdit snapshots the data object into a backup, OnCancelEdit swaps that
 * backup back in, and OnEndEdit discards it. MediaFrame validates and parses slash-separated media
 * names against the Media catalog. The helpers are a property descriptor that prefers a
 * ShortNameAttribute for its display name, a key holding case-insensitively unique names, and an
 * event timing item ordered by timestamp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;


namespace Talritix.NTag
{
	#region Frame Family
	#region MediaFrame
	[Serializable()]
	[FrameImplementer(FrameID.MediaSource)]
	public class MediaFrame : MetaFrameBase
	{
		// store the *actual* data stuffs elsewhere
		private MediaDataValues activeData;
		/// <summary>
		/// Holds the snapshot taken by OnBeginEdit until OnEndEdit or OnCancelEdit runs; it is null
		/// outside an edit.
		/// </summary>
		private MediaDataValues backupData;

		/// <summary>SPECIAL - no-arg ctor needed for DB deserialization</summary>
		public MediaFrame() : base()
		{
			// Every property reads through activeData, so it must exist before any access; the
			// FrameID constructor chains here for that reason.
			activeData = new MediaDataValues();
		}

		public MediaFrame( FrameID frameID ):this()
		{
			ID = frameID;
		}
		//----------

		#region Properties
		[FrameData]
		public string Primary
		{
			get { return activeData.Primary; }
			set 
			{
				// Comparing after canonicalizing means a value that differs only before
				// canonicalization raises no change notification.
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Primary == newVal ) return;
				this.activeData.Primary = newVal;
				this.SendPropertyChanged( "Primary" );
			}
		}

		[FrameData]
		public string Secondary
		{
			get { return activeData.Secondary; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Secondary == newVal ) return;
				this.activeData.Secondary = newVal;
				this.SendPropertyChanged( "Secondary" );
			}
		}

		[FrameData]
		public string Refinement
		{
			get { return activeData.Refinement; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Refinement == newVal ) return;
				this.activeData.Refinement = newVal;
				this.SendPropertyChanged( "Refinement" );
			}
		}


		/// <summary>Just Primary/Secondary</summary>
		public string StandardName
		{
			get
			{
				// Refinement is never part of this name; for example, Primary "A" with Secondary
				// "B" gives "A/B", and a null Secondary gives "A".
				if ( this.activeData.Primary == null ) return null;
				if ( this.activeData.Secondary != null ) return  String.Format( "{0}/{1}", this.activeData.Primary,this.activeData.Secondary);
				return this.activeData.Primary;
			}

			// Writes straight to the data object without SendPropertyChanged, storing the catalog
			// objects' Name values rather than the raw input text.
			set
			{
				// Null or empty clears Primary and Secondary only; Refinement keeps its value.
				if ( String.IsNullOrEmpty(value))
				{
					this.activeData.Primary = null; this.activeData.Secondary = null;
					return;
				}

				string pri =  null;
				string sec = null;
				// Segments after the second are ignored, and "A/" yields an empty second part, so
				// no secondary is looked up.
				string[] parts = value.Split("/".ToCharArray());
				MediaPrimary primary = Media.FindPrimary( parts[0] );
				// Both lookups happen before any assignment, so an unknown name throws
				// ArgumentException and leaves the stored values untouched.
				if ( primary == null ) throw new ArgumentException(String.Format("Primary media name '{0}' is unknown",parts[0]));
				pri = primary.Name;
				if ( parts.Length > 1 && parts[1].Length > 0 )
				{
					MediaSecondary secondary = primary.FindSecondary( parts[1] );
					if ( secondary == null ) throw new ArgumentException(String.Format("Seconday media name '{0}' is unknown",parts[1]));
					sec = secondary.Name;
				}
				this.activeData.Primary = pri;
				this.activeData.Secondary = sec;
			}
		}

		/// <summary>
		/// Joins whichever parts are set with "/"; for example, Primary "A", no Secondary and
		/// Refinement "r" give "A/r". A Secondary without a Primary is skipped, and an all-null
		/// state returns null rather than an empty string.
		/// </summary>
		public string ToDisplayString()
		{
			string s = string.Empty;
			if ( null != activeData.Primary )
			{
				s += activeData.Primary;
				if ( null != activeData.Secondary )
				{
					s = String.Format( "{0}/{1}", s, activeData.Secondary );
				}
			}
			if ( null != activeData.Refinement )
			{
				if ( s.Length > 0 ) s += "/";
				s += activeData.Refinement;
			}
			return s.Length == 0 ? null : s;
		}

		/// <summary>
		/// Overwrites all three fields, always returns true and raises no change notification.
		/// Traces: "A/B/c/d" with B a known secondary of A gives Secondary "B" and Refinement
		/// "c/d". "A/x/y" with x unknown gives Refinement "x/y". An unknown primary makes the whole
		/// string the Refinement, and null or empty clears everything.
		/// </summary>
		public bool FromDisplayString( string s)
		{
			string pri = null;
			string sec = null;
			string refinement = null;
			if ( !string.IsNullOrEmpty(s))
			{
				string[] parts = s.Split("/".ToCharArray());
				MediaPrimary primary =  Media.FindPrimary(parts[0]);// primary name check
				if ( null != primary )
				{
					pri = primary.Name;
					if ( parts.Length > 1 )
					{
						MediaSecondary secondary = primary.FindSecondary(parts[1]);
						if ( null == secondary ) 
							refinement = String.Join("/",parts,1,parts.Length-1);
						else
						{
							// Stores the raw text segment, whereas the StandardName setter stores
							// the catalog's secondary.Name.
							sec = parts[1];
							if ( parts.Length > 2 )
								refinement = String.Join("/",parts,2,parts.Length-2);
						}
					}
				}
				else
				{
					refinement = s;// just treat as a refinement
				}
			}
			this.activeData.Primary = pri;
			this.activeData.Secondary = sec;
			this.activeData.Refinement = refinement;
			return true;
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit() 
		{
			// A deep clone keeps later edits to activeData from reaching the snapshot.
			this.backupData = activeData.DeepClone<MediaDataValues>();
		}

		protected override void OnCancelEdit()
		{
			// OnBeginEdit must have run first; otherwise backupData is null and activeData would
			// become null.
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			// Committing keeps the edited activeData and just drops the snapshot.
			this.backupData = null;
		}
		#endregion
	
		#region MediaDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class MediaDataValues : DataValuesBase 
		{
			string primary, secondary, refinement;
			public string Primary { get { return primary; } set { primary = value; } }
			public string Secondary { get { return secondary; } set { secondary = value; } }
			public string Refinement { get { return refinement; } set { refinement = value; } }
		}
		#endregion
	}
	#endregion MediaFrame

	#region SupportUrlAttribute
	/// <summary>
	/// Allowed once per assembly; the constructor stores the URL exactly as given.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false) ]
	public sealed class SupportUrlAttribute : Attribute
	{
		private string url;
		public SupportUrlAttribute( string url ) { this.url = url; }
		public string Url { get { return this.url; } }
	}
	#endregion SupportUrlAttribute

	#region PopularimiterFrame
	[Serializable()]
	[FrameImplementer(FrameID.Popularimiter)]
	public class PopularimiterFrame : MetaFrameBase
	{
		// store the *actual* data stuffs elsewhere
		private PopularDataValues activeData;
		private PopularDataValues backupData;

		public PopularimiterFrame() : base()
		{
			activeData = new PopularDataValues();
			// The frame ID is fixed here, unlike MediaFrame, which takes it from its constructor
			// argument.
			ID = FrameID.Popularimiter;

		}
		//----------

		#region Properties
		[FrameData]
		public string Email
		{
			get { return activeData.Email; }
			set 
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Email == newVal ) return;
				this.activeData.Email = newVal;
				this.SendPropertyChanged( "Email" );
			}
		}

		[FrameData]
		public int Rating
		{
			get { return activeData.Rating; }
			set
			{
				// Any int is accepted; only equality with the stored value suppresses the
				// notification.
				if ( this.activeData.Rating == value ) return;
				this.activeData.Rating = value;
				this.SendPropertyChanged( "Rating" );
			}
		}


	
		[FrameData]
		public long Counter
		{
			get { return activeData.Counter; }
			set
			{
				// Counter is a long, and like Rating it skips ToCanonicalString.
				if ( this.activeData.Counter == value ) return;
				this.activeData.Counter = value;
				this.SendPropertyChanged( "Counter" );
			}
		}

		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit() 
		{
			this.backupData = activeData.DeepClone<PopularDataValues>();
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
	
		#region PopularDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class PopularDataValues : DataValuesBase 
		{
			string email;
			int rating;
			long counter;

			public string Email { get { return email; } set { email = value; } }
			public int Rating { get { return rating; } set { rating = value; } }
			public long Counter { get { return counter; } set { counter = value; } }
		}
		#endregion
	}
	#endregion PopularimiterFrame

	#region MCDIFrame

	[Serializable()]
	[FrameImplementer(FrameID.MCDI)]
	public class MCDIFrame : MetaFrameBase
	{
		private McdiDataValues activeData;
		private McdiDataValues backupData;

		public MCDIFrame() : base()
		{
			activeData = new McdiDataValues();
			ID = FrameID.MCDI;
		}

		/// <summary>
		/// Returns null when no TOC is stored; otherwise it decodes the whole buffer, from offset 0
		/// with length argument -1, and trims the result.
		/// </summary>
		public string GetCDTocString()
		{
			if ( activeData.Cdtoc == null ) return null;
			return NTagUtils.Trims(NTagUtils.UnicodeStringFromBytes(activeData.Cdtoc,0,-1));
		}

		[FrameData]
		public byte[] CDToc
		{
			get { return activeData.Cdtoc; }

			set
			{
				// Equal content is detected with AreBuffersEqual; a new value stores the caller's
				// array reference itself, and no SendPropertyChanged is raised.
				if ( NTagUtils.AreBuffersEqual(activeData.Cdtoc, value) ) return;
				activeData.Cdtoc = value;
			}
		}


		#region MetaFrameBase overrides

		protected override void OnBeginEdit() 
		{
			this.backupData = activeData.DeepClone<McdiDataValues>();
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
	
		#region McdiDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class McdiDataValues : DataValuesBase 
		{
			private byte[] cdtoc;
			public byte[] Cdtoc { get { return cdtoc; } set { cdtoc = value; } }

		}
		#endregion
	}
	#endregion MCDIFrame
	#endregion Frame Family

	#region Helpers

	#region OptionPropertyDescriptor
	[Serializable()]
	public class OptionPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Every member delegates to this wrapped descriptor except DisplayName.
		/// </summary>
		private PropertyDescriptor baseProp;
		public OptionPropertyDescriptor( PropertyDescriptor baseProp ) : base(baseProp)
		{
			this.baseProp = baseProp;
		}

		public override string DisplayName
		{
			get 
			{
				string shortName = null;
				// The first ShortNameAttribute found wins; without one, the wrapped descriptor's
				// display name is used.
				foreach ( Attribute ad in baseProp.Attributes )
				{
					if (ad is ShortNameAttribute)
					{
						shortName = ((ShortNameAttribute)ad).ShortName;
						break;
					}
				}
				return shortName == null ? baseProp.DisplayName : shortName;
			}
		}

		public override bool IsReadOnly
		{
			get { return baseProp.IsReadOnly; }
		}


		public override bool CanResetValue(object component)
		{
			return baseProp.CanResetValue( component );
		}

		public override void ResetValue(object component)
		{
			baseProp.ResetValue( component );
		}

		public override bool ShouldSerializeValue(object component)
		{
			return baseProp.ShouldSerializeValue( component );
		}

		public override object GetValue(object component)
		{
			return baseProp.GetValue( component );
		}

		public override void SetValue(object component, object value)
		{
			baseProp.SetValue( component, value );
		}

		public override Type PropertyType
		{
			get { return baseProp.PropertyType; }
		}

		public override Type ComponentType
		{
			get { return baseProp.ComponentType; }
		}

	}
	#endregion OptionPropertyDescriptor

	#region OneManyItem

	/// <summary>Helper object representing an item that is associated with zero or more other items; 
	/// for example, one primary geners MAY have many secondary ones
	/// </summary>
	[Serializable()]
	public class OneManyItem
	{
		/// <summary>
		/// Keeps insertion order; InnerAdd keeps entries unique ignoring case.
		/// </summary>
		private List<string> nameList;

		public OneManyItem()
		{
			nameList = new List<string>();
		}

		/// <summary>
		/// A null key throws, while null or empty names are allowed; duplicates are dropped
		/// case-insensitively, so ("k","a","A","b") stores a and b.
		/// </summary>
		public OneManyItem( string key, params string[] names ) : this()
		{
			if ( key == null ) throw new ArgumentNullException("key");
			this.key = key;
			if ( names != null && names.Length > 0 )
			{
				foreach ( string name in names )
				{
					InnerAdd( name );
				}
			}
		}

		public override string ToString()
		{
			return string.Format( "OneManyItem[{0},({1})]",
				key,
				NTagUtils.ConcatStringArray(GetNames(), ",") );
		}

		public override int GetHashCode()
		{
			// Built from the same key and ordered names that Equals compares, so equal items hash
			// equally.
			return string.Format( CultureInfo.InvariantCulture,"{0}({1})",key,NTagUtils.ConcatStringArray(GetNames(), ",")).GetHashCode();
		}

        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return false;
            } else if (!typeof(OneManyItem).IsAssignableFrom(obj.GetType())) {
                return false;
            }
            else 
			{
                // Equal items have the same key and the same names in the same order.
                OneManyItem other = (OneManyItem) obj;
                // This comparison is case-sensitive, unlike the case-insensitive uniqueness check
                // used when adding names.
                return key == other.key && nameList.SequenceEqual(other.nameList);
			}
        }

		//
		// keys/names
		// 
		// get set key
		private string key;
		/// <summary>
		/// Only the constructor rejects a null key; this setter accepts any value.
		/// </summary>
		public string Key {get { return key; } set { key = value; } }

		// get names
		public string[] GetNames()
		{
			// ToArray returns a new array, so changing it does not alter the stored list.
			return nameList.ToArray();
		}

		// add name
		public bool AddName( string name )
		{
			return InnerAdd( name );
		}

		public void Clear()
		{
			nameList.Clear();
		}

		// remove name
		public bool RemoveName( string name )
		{
			// Stops at the first case-insensitive match; InnerAdd guarantees there is at most one.
			for ( int i = 0; i < Count; i++ )
			{
				if ( String.Compare( nameList[i], name, true) == 0 )
				{
					nameList.RemoveAt( i );
					return true;
				}
			}
			return false;
		}

		// count
		public int Count 
		{
			get { return this.nameList.Count; }
		}

		// insert, enforcing name uniqueness
		private bool InnerAdd( string name )
		{
			// A duplicate returns false and the list stays unchanged.
			if ( DoesNameExistInsensitive( name) )  return false;
			nameList.Add( name );
			return true;
		}


		private bool DoesNameExistInsensitive( string name )
		{
			return nameList.Exists( delegate(string arg){ return String.Compare(arg, name, true) == 0; } );
		}
	}
	#endregion OneManyItem

	#region EventTimingItem

	/// <summary>Sortable item representing an event timing
	/// </summary>
	[Serializable()]
	public sealed class EventTimingItem : IComparable
	{
		private int eventType;
		private int timestamp;
		private string comment;

		public override string ToString()
		{
			return string.Format( "{0}[{1},{2},{3}]",
				GetType().Name, eventType, timestamp, comment );
		}

		public override int GetHashCode()
		{
			// The fields are joined with no separator, so items such as (1,23) and (12,3) with the
			// same comment share a hash.
			return string.Format( CultureInfo.InvariantCulture,
				"{0}{1}{2}",eventType,timestamp,comment ).GetHashCode();
		}

		// impl IComparable
		public int CompareTo( object obj )
		{
			// Orders by Timestamp alone, so items with equal timestamps compare as 0 whatever
			// their type or comment. Passing another type throws InvalidCastException, and passing
			// null throws when Timestamp is read.
			EventTimingItem other = (EventTimingItem) obj;
			if ( this.Timestamp < other.Timestamp ) return -1;
			else if ( this.Timestamp > other.Timestamp ) return 1;
			else return 0;
		}

		public int EventType
		{
			get { return eventType; }
			set { this.eventType = value; }
		}

		public int Timestamp
		{
			get { return timestamp; }
			set { this.timestamp = value; }
		}

		public string Comment
		{
			get { return comment; }
			set { this.comment = value; }
		}
	}
	#endregion EventTimingItem

	#endregion Helpers
}
