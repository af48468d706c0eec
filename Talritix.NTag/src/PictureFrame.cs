/*
 * Defines a picture frame whose five data properties live in a private values object, plus a
 * picture type item class and static pick lists. Each string setter passes its value through
 * ToCanonicalString and raises a property change only when the stored value actually differs.
 * Images are stored as bytes made by NTagUtils.BitmapToBytes and are read back with BytesToBitmap.
 * OnBeginEdit keeps a DeepClone of the values object, OnCancelEdit makes that clone active again
 * and OnEndEdit drops it, so a cancel needs a prior begin.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace Talritix.NTag {
	/// <summary>
	/// Used to change picture type.
	/// </summary>
	[Serializable]
	public sealed class PicTypeItem {
		public int Number {
			get { return this.number; }
			set { number = value; }
		}
		public PictureType Type {
			get { return this.type; }
			set { type = value; }
		}
		public string Description {
			get { return this.description; }
			set { description = value; }
		}
		public PicTypeItem (PictureType type, string description) {
			// Number starts as the enum's integer value, but both can later be set separately and
			// need not stay in step.
			this.number = (int) type;
			this.type = type;
			this.description = description;
		}
		private int number;
		private PictureType type;
		private string description;
	}

	[FrameImplementer(FrameID.Picture)]
	[Serializable]
	public class PictureFrame : MetaFrameBase {

		public PictureFrame () {
			this.activeData = new PicDatavalues();
			this.ID = FrameID.Picture;
		}

		public Bitmap GetPicture () {
			if (activeData.ImageBytes == null) return null;
			// Returns null when no image bytes are stored yet.
			return NTagUtils.BytesToBitmap(activeData.ImageBytes);
		}

		public void SetImage (Bitmap bmp) {
			// A null bitmap leaves the stored bytes as they are; this path writes to the values
			// object directly, so no ImageBytes change is raised.
			if (bmp == null) return;
			activeData.ImageBytes = NTagUtils.BitmapToBytes(bmp);
		}

		public void SetImage (Image img) {
			if (img is Bitmap) {
				SetImage((Bitmap) img);
				return;
			}
			// Any other Image type is drawn into a temporary Bitmap, which is disposed once its
			// bytes are taken.
			using (Bitmap copy = new Bitmap(img)) SetImage(copy);
		}

		public void SetImage (string filename) {
			// The whole file is read into memory first, and both the stream and the bitmap are
			// disposed after the bytes are stored.
			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(filename)))
			using (Bitmap bmp = new Bitmap(ms))
				SetImage(bmp);
		}

		[FrameData]
		public string MimeType {
			get { return activeData.MimeType; }
			set {
				string newValue = ToCanonicalString(value);
				// The comparison uses the canonical form, so assigning a value that canonicalizes
				// to the current one raises no change.
				if (activeData.MimeType != newValue) {
					activeData.MimeType = newValue;
					SendPropertyChanged("MimeType");
				}
			}
		}

		[FrameData]
		public PictureType Type {
			get { return activeData.Type; }
			set {
				if (activeData.Type != value) {
					activeData.Type = value;
					SendPropertyChanged("Type");
				}
			}
		}

		[FrameData]
		public string ImageFormat {
			get { return activeData.ImageFormat; }
			set {
				string newValue = ToCanonicalString(value);
				if (activeData.ImageFormat != newValue) {
					activeData.ImageFormat = newValue;
					SendPropertyChanged("ImageFormat");
				}
			}
		}

		[FrameData]
		public string Description {
			get { return activeData.Description; }
			set {
				string newValue = ToCanonicalString(value);
				if (activeData.Description != newValue) {
					activeData.Description = newValue;
					SendPropertyChanged("Description");
				}
			}
		}

		[FrameData]
		public Byte[] ImageBytes {
			get { return activeData.ImageBytes; }
			set {
				// Buffers are compared by content, so a new array with equal bytes is not stored
				// and raises no change.
				if (NTagUtils.AreBuffersEqual(activeData.ImageBytes, value) == false) {
					activeData.ImageBytes = value;
					SendPropertyChanged("ImageBytes");
				}
			}
		}

		/// <summary>
		/// Return a picture type pick list ready to be set as item source of a combobox.
		/// </summary>
		public static PickDS GetTypePick () {
			PickDS picks = new PickDS();
			string[] names = Enum.GetNames(typeof (PictureType));
			Array values = Enum.GetValues(typeof (PictureType));
			// Enum members below zero are skipped; each remaining member becomes a row whose id is
			// its value and whose name is the enum name.
			int minValue = 0;
			for (int i = 0; i < names.Length; i++) {
				int value = (int) values.GetValue(i);
				if (value < minValue) continue;
				PickDS.tblPickRow row = picks.tblPick.NewtblPickRow();
				row.PickID = value;
				row.PickName = names[i];
				picks.tblPick.AddtblPickRow(row);
			}
			return picks;
		}

		/// <summary>
		/// Get Type value of type list. Return item of adequate name.
		/// </summary>
		public static PicTypeItem[] GetTypeArray () {
			// Items follow PicTypeEntries order, not enum order, and are new on each call, so callers may
			// change them.
			PicTypeItem[] items = new PicTypeItem[PicTypeEntries.Length];
			for (int i = 0; i < items.Length; i++) {
				items[i] = new PicTypeItem(PicTypeEntries[i].type, PicTypeEntries[i].description);
			}
			return items;
		}

		/// <summary>
		/// Holds one type and display text pair for the static table below; GetTypeArray turns each
		/// one into a PicTypeItem.
		/// </summary>
		private class PicTypeEntry {
			public PictureType type;
            public string description;
			public PicTypeEntry (PictureType type, string description) {
				this.type = type;
				this.description = description;
			}
		};

		//keep this order.Tested with other apps.
		private static PicTypeEntry[] PicTypeEntries = new PicTypeEntry[] {
			new PicTypeEntry(PictureType.Other,"Other"),
			new PicTypeEntry(PictureType.Icon, "Icon"),
			new PicTypeEntry(PictureType.OtherIcon, "Other Icon"),
			new PicTypeEntry(PictureType.CoverFront, "Front Cover"),
			new PicTypeEntry(PictureType.CoverBack, "Back Cover"),
			new PicTypeEntry(PictureType.LeafletPage, "Leaflet Page"),
			new PicTypeEntry(PictureType.Media, "Media"),
			new PicTypeEntry(PictureType.LeadArtist, "Lead Artist"),
			new PicTypeEntry(PictureType.Performer, "Performer"),
			new PicTypeEntry(PictureType.Conductor, "Conductor"),
			new PicTypeEntry(PictureType.Band, "Band"),
			new PicTypeEntry(PictureType.Composer, "Composer"),
			new PicTypeEntry(PictureType.Lyricist, "Lyricist"),
			new PicTypeEntry(PictureType.RecordingLocation, "Recording Location"),
			new PicTypeEntry(PictureType.DuringRecording, "During Recording"),
			new PicTypeEntry(PictureType.DuringPerformance, "During Performance"),
			new PicTypeEntry(PictureType.MovieScreenCapture, "Movie Screen Capture"),
			new PicTypeEntry(PictureType.ColouredFish, "Coloured Fish"),
			new PicTypeEntry(PictureType.Illustration, "Illustration"),
			new PicTypeEntry(PictureType.BandLogoType, "Band Logo Type"),
			new PicTypeEntry(PictureType.PublisherLogotype, "Publisher Logo Type"),
		};

		// avoid copying byte array back and forth for Undo support
		private sealed class PicDatavalues : DataValuesBase {
			private string mimeType;
			private PictureType type = PictureType.Other;
			private string imageFormat;
			private string description;
			private byte[] imageBytes;

			public string MimeType {
				get { return this.mimeType; }
				set { this.mimeType = value; }
			}
			public PictureType Type {
				get { return this.type; }
				set { this.type = value; }
			}
			public string ImageFormat {
				get { return this.imageFormat; }
				set { this.imageFormat = value; }
			}
			public string Description {
				get { return this.description; }
				set { this.description = value; }
			}
			public byte[] ImageBytes {
				get { return this.imageBytes; }
				set { this.imageBytes = value; }
			}
		}
		/// <summary>
		/// backupData is null outside an edit and holds the snapshot between OnBeginEdit and
		/// OnEndEdit.
		/// </summary>
		private PicDatavalues activeData;
		private PicDatavalues backupData;

		protected override void OnBeginEdit () {
			this.backupData = this.activeData.DeepClone<PicDatavalues>();
		}

		protected override void OnCancelEdit () {
			// The snapshot itself becomes active, so until the next begin or end both fields refer
			// to the same object.
			this.activeData = backupData;
		}

		protected override void OnEndEdit () {
			this.backupData = null;
		}
	}
}
