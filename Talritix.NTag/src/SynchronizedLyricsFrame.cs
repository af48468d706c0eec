using System;
using System.Collections.Generic;
using System.Globalization;

namespace Talritix.NTag
{
	/// <summary>
	/// The unit of synchronized lyrics timestamps (the SYLT format byte).
	/// </summary>
	public enum LyricsTimestampFormat { Frames = 1, Milliseconds = 2 }

	/// <summary>
	/// What synchronized lyrics hold (the SYLT content type byte).
	/// </summary>
	public enum LyricsContentType { Other = 0, Lyrics, TextTranscription, Movement, Events, Chord, Trivia, WebpageUrls, ImageUrls }

	/// <summary>
	/// One piece of synchronized text and the time it starts.
	/// </summary>
	[Serializable()]
	public sealed class SyncLyricPiece
	{
		private string text;
		private int time;

		public string Text { get { return text; } set { text = value; } }
		public int Time { get { return time; } set { time = value; } }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "{0}@{1}", NTagUtils.EscapeString(text), time );
		}
	}

	/// <summary>
	/// Synchronized lyrics or text (ID3v2 SYLT/SLT).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.LyricsSynch)]
	public class SynchronizedLyricsFrame : MetaFrameBase
	{
		private SyncLyricsDataValues activeData;
		private SyncLyricsDataValues backupData;

		public SynchronizedLyricsFrame() : base()
		{
			activeData = new SyncLyricsDataValues();
			activeData.Pieces = new List<SyncLyricPiece>();
			ID = FrameID.LyricsSynch;
		}

		#region Properties
		/// <summary>The ISO-639-2 language code.</summary>
		[FrameData]
		public string Language
		{
			get { return activeData.Language; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Language == newVal ) return;
				this.activeData.Language = newVal;
				this.SendPropertyChanged( "Language" );
			}
		}

		/// <summary>The unit of the piece times.</summary>
		[FrameData]
		public LyricsTimestampFormat TimestampFormat
		{
			get { return activeData.TimestampFormat; }
			set
			{
				if ( this.activeData.TimestampFormat == value ) return;
				this.activeData.TimestampFormat = value;
				this.SendPropertyChanged( "TimestampFormat" );
			}
		}

		/// <summary>What the pieces hold.</summary>
		[FrameData]
		public LyricsContentType ContentType
		{
			get { return activeData.ContentType; }
			set
			{
				if ( this.activeData.ContentType == value ) return;
				this.activeData.ContentType = value;
				this.SendPropertyChanged( "ContentType" );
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

		/// <summary>The pieces, in the order they were added.</summary>
		[FrameData(typeof(SyncLyricsDataConverter))]
		protected List<SyncLyricPiece> pieces
		{
			get { return activeData.Pieces; }
		}

		/// <summary>A copy of the pieces.</summary>
		public SyncLyricPiece[] Pieces
		{
			get { return pieces.ToArray(); }
		}

		/// <summary>Add a piece at the end of the list.</summary>
		public void AddPiece(SyncLyricPiece piece)
		{
			pieces.Add(piece);
			this.SendPropertyChanged( "Pieces" );
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<SyncLyricsDataValues>();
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

		#region SyncLyricsDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class SyncLyricsDataValues : DataValuesBase
		{
			string language, description;
			LyricsTimestampFormat timestampFormat;
			LyricsContentType contentType;
			List<SyncLyricPiece> pieces;

			public string Language { get { return language; } set { language = value; } }
			public LyricsTimestampFormat TimestampFormat { get { return timestampFormat; } set { timestampFormat = value; } }
			public LyricsContentType ContentType { get { return contentType; } set { contentType = value; } }
			public string Description { get { return description; } set { description = value; } }
			public List<SyncLyricPiece> Pieces { get { return pieces; } set { pieces = value; } }
		}
		#endregion
	}
}
