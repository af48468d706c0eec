namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// One row of the text frame table: the ID3 frame ID, its layout type, the ID3v2 version it
	/// belongs to, the TextFrame allow flags and the frame ID it maps to.
	/// </summary>
	internal class TextXlateItem
	{
		public string id3id;
		public int typeIndex;
		public int ver;
		public bool duplicatesAllowed;
		public bool allowDescription;
		public bool allowLanguage;
		public bool allowTextUnicode;
		public bool allowTextNewlines;
		public bool allowDescriptionUnicode;
		public bool allowDescriptionNewlines;
		public FrameID frameID;

		public TextXlateItem(string id3id, int typeIndex, int ver, bool duplicatesAllowed, bool allowDescription, bool allowLanguage,
			bool allowTextUnicode, bool allowTextNewlines, bool allowDescriptionUnicode, bool allowDescriptionNewlines, FrameID frameID)
		{
			this.id3id = id3id;
			this.typeIndex = typeIndex;
			this.ver = ver;
			this.duplicatesAllowed = duplicatesAllowed;
			this.allowDescription = allowDescription;
			this.allowLanguage = allowLanguage;
			this.allowTextUnicode = allowTextUnicode;
			this.allowTextNewlines = allowTextNewlines;
			this.allowDescriptionUnicode = allowDescriptionUnicode;
			this.allowDescriptionNewlines = allowDescriptionNewlines;
			this.frameID = frameID;
		}
	}
}
