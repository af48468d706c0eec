/*
 * Implements one frame class for many tag frame kinds: plain text, URL, comment, lyrics and
 * terms-of-use frames all map to it. Text, description and language live together in a nested
 * value object, and each setter canonicalizes its input and raises a change event only when the
 * stored value really changes. Edits are transactional: OnBeginEdit snapshots the value object,
 * OnCancelEdit restores that snapshot, and OnEndEdit drops it. OnBeginEdit must run before
 * OnCancelEdit, since cancelling replaces the active values with whatever backupData holds.
 */
using System;
namespace Talritix.NTag
{
	// Each FrameImplementer attribute registers this class for one more FrameID, so URL and
	// comment frames share the same three-field shape as text frames.
	[Serializable()]
	[FrameImplementer(FrameID.UserText)]
	[FrameImplementer(FrameID.UrlPayment)]
	[FrameImplementer(FrameID.UrlPublisher)]
	[FrameImplementer(FrameID.OriginalAlbum)]
	[FrameImplementer(FrameID.Album)]
	[FrameImplementer(FrameID.AlbumSortOrder)]
	[FrameImplementer(FrameID.AudioFileType)]
	[FrameImplementer(FrameID.Band)]
	[FrameImplementer(FrameID.Composer)]
	[FrameImplementer(FrameID.Conductor)]
	[FrameImplementer(FrameID.ContentGroup)]
	[FrameImplementer(FrameID.Copyright)]
	[FrameImplementer(FrameID.EncodedBy)]
	[FrameImplementer(FrameID.EncoderSettings)]
	[FrameImplementer(FrameID.FileOwner)]
	[FrameImplementer(FrameID.InitialKey)]
	[FrameImplementer(FrameID.Language)]
	[FrameImplementer(FrameID.LeadArtist)]
	[FrameImplementer(FrameID.Lyricist)]
	[FrameImplementer(FrameID.MixArtist)]
	[FrameImplementer(FrameID.Mood)]
	[FrameImplementer(FrameID.NetRadioOwner)]
	[FrameImplementer(FrameID.NetRadioStation)]
	[FrameImplementer(FrameID.Title)]
	[FrameImplementer(FrameID.OriginalArtist)]
	[FrameImplementer(FrameID.OriginalFile)]
	[FrameImplementer(FrameID.OriginalLyricist)]
	[FrameImplementer(FrameID.PartNum)]
	[FrameImplementer(FrameID.PerformerSortOrder)]
	[FrameImplementer(FrameID.ProducedNotice)]
	[FrameImplementer(FrameID.Publisher)]
	[FrameImplementer(FrameID.RecordingCode)]
	[FrameImplementer(FrameID.SubTitle)]
	[FrameImplementer(FrameID.UrlAudiofile)]
	[FrameImplementer(FrameID.TitleSortOrder)]
	[FrameImplementer(FrameID.Comment)]
	[FrameImplementer(FrameID.LyricsUnsync)]
	[FrameImplementer(FrameID.UrlArtist)]
	[FrameImplementer(FrameID.UrlCopyright)]
	[FrameImplementer(FrameID.TermsOfUse)]
	[FrameImplementer(FrameID.UrlCommercial)]
	[FrameImplementer(FrameID.UrlAudioSource)]
	[FrameImplementer(FrameID.UrlRadio)]
	[FrameImplementer(FrameID.UrlUser)]
	public class TextFrame : MetaFrameBase
	{
		// Keeps the three editable values in one serializable object, so a single deep clone
		// captures all of them for an edit snapshot.
		[Serializable()]
		private sealed class TextDataValues : DataValuesBase
		{
			private string text;
			public string Text
			{
				get { return this.text; }
				set { this.text = value; }
			}
			private string description;
			public string Description
			{
				get { return this.description; }
				set { this.description = value; }
			}
			private string language;
			public string Language
			{
				get { return this.language; }
				set { this.language = value; }
			}
		}
		// activeData is what the properties read and write. backupData is set only by OnBeginEdit
		// and cleared by OnEndEdit.
		private TextDataValues activeData;
		private TextDataValues backupData;
		
		public TextFrame()
		{
			this.activeData = new TextDataValues();
		}
		public TextFrame(FrameID frameID)
			: this()
		{
			this.ID = frameID;
		}
		// Stores the seven nullable flags exactly as given. They can only be set here and are
		// exposed read-only, and nothing in this class checks the values against them.
		public TextFrame(FrameID frameID, bool? allowDuplicates, bool? allowDescription, bool? allowLanguage, bool? allowTextUnicode, bool? allowTextNewlines, bool? allowDescriptionUnicode, bool? allowDescriptionNewlines)
			: this(frameID)
		{
			this.allowDuplicates = allowDuplicates;
			this.allowDescription = allowDescription;
			this.allowLanguage = allowLanguage;
			this.allowTextUnicode = allowTextUnicode;
			this.allowTextNewlines = allowTextNewlines;
			this.allowDescriptionUnicode = allowDescriptionUnicode;
			this.allowDescriptionNewlines = allowDescriptionNewlines;
		}
		
		// Casts the result of the base clone back to TextFrame. DeepCopy below does the same with
		// the base deep clone.
		public virtual TextFrame Copy()
		{
			return (TextFrame)base.Clone();
		}
		public virtual TextFrame DeepCopy()
		{
			return (TextFrame)base.DeepClone();
		}

		[FrameData()]
		public string Text
		{
			get { return this.activeData.Text; }
			set
			{
				// The value is canonicalized before the comparison, so an input that canonicalizes
				// to the stored value leaves the frame unchanged and sends no notification.
				var canonicalValue = MetaFrameBase.ToCanonicalString(value);
				if (this.activeData.Text == canonicalValue) return;
				this.activeData.Text = canonicalValue;
				this.SendPropertyChanged("Text");
			}
		}
		[FrameData()]
		public string Description
		{
			get { return this.activeData.Description; }
			set
			{
				var canonicalValue = MetaFrameBase.ToCanonicalString(value);
				if (this.activeData.Description == canonicalValue) return;
				this.activeData.Description = canonicalValue;
				this.SendPropertyChanged("Description");
			}
		}
		[FrameData()]
		public string Language
		{
			get { return this.activeData.Language; }
			set
			{
				var canonicalValue = MetaFrameBase.ToCanonicalString(value);
				if (this.activeData.Language == canonicalValue) return;
				this.activeData.Language = canonicalValue;
				this.SendPropertyChanged("Language");
			}
		}
		
		// Without the eight-argument constructor, every one of these flags stays null.
		private bool? allowDuplicates;
		public bool? AllowDuplicates { get { return this.allowDuplicates; } }
		private bool? allowDescription;
		public bool? AllowDescription { get { return this.allowDescription; } }
		private bool? allowLanguage;
		public bool? AllowLanguage { get { return this.allowLanguage; } }
		private bool? allowTextUnicode;
		public bool? AllowTextUnicode { get { return this.allowTextUnicode; } }
		private bool? allowTextNewlines;
		public bool? AllowTextNewlines { get { return this.allowTextNewlines; } }
		private bool? allowDescriptionUnicode;
		public bool? AllowDescriptionUnicode { get { return this.allowDescriptionUnicode; } }
		private bool? allowDescriptionNewlines;
		public bool? AllowDescriptionNewlines { get { return this.allowDescriptionNewlines; } }
		
		protected override void OnBeginEdit()
		{
			// A deep clone is used so that later writes to activeData cannot reach the snapshot.
			this.backupData = this.activeData.DeepClone<TextDataValues>();
		}
		protected override void OnCancelEdit()
		{
			// Swaps the snapshot back in as the active object. No property-changed events are
			// raised for the restored values.
			this.activeData = this.backupData;
		}
		protected override void OnEndEdit()
		{
			// Dropping the snapshot keeps the edited values in activeData.
			this.backupData = null;
		}
	}
}
