/*
 * Converts ID3v2 text-style frames (plain text, described text, comments and lyrics with a
 * language code, URLs and terms of use) to and from TextFrame objects, driven by the static
 * XlateTable, whose rows pair an ID3 string id and major version with a type code, seven flags and
 * a FrameID. On read, ParseID3Frame finds the row for the incoming id, builds a TextFrame from
 * that row's flags and extracts the frame body with ID3Utils.ParseID3Frame. It then dispatches on
 * the row's type code to a ParseTypeN method, which decodes the body and adds the frame to the
 * tag. Those methods share their parse state through instance fields set at the start of each
 * ParseID3Frame call, so they are only meaningful inside that call, and one instance cannot run
 * two parses at once. On write, WriteID3Frame looks up the row by FrameID and version,
 * MakeTextFrameData lays out the body bytes by type code, and WriteID3FrameFromData emits the
 * frame.
 */
using Talritix.NTag;
using System;
using System.IO;

namespace Talritix.NTag.Processor.ID3 {
	/// <summary>
	/// TextFrame parser for ID3v2
	/// </summary>
	[ID3FrameParserAttribute()]
	internal class ID3TextFrameParser : ID3FrameParserBase {
		/// <summary>
		/// Set by the search loop in ParseID3Frame; after a match it is the matching row, and its
		/// typeIndex picks the ParseTypeN method.
		/// </summary>
		TextXlateItem xlate;	// XlateItem we used
		TextFrame tframe;		// "live" TextFrame while parsing
		/// <summary>
		/// Holds the value returned by ID3Utils.ParseID3Frame, which is added to offset so
		/// malformed-frame reports point past the header.
		/// </summary>
		int headerLen;			// Header length, used for offsets in malformed-frame reports
		int majorVer;           // Major version we are parsing
		string id3id;           // Frame id we are processing, for debug purpose
        /// <summary>
        /// Bytes of realFrameData not yet consumed from parseoff; ParseType5 reduces it as it steps
        /// through the encoding byte and language code.
        /// </summary>
        int remain;             // How much data we have left to read/parse
		ITag tag;				// Tag being parsed, for convenience

		// Current ID3 offset in file, parse offset, and unsynch flag.

		private int offset = -1;
		/// <summary>
		/// Index into realFrameData; -1 until a frame body has been extracted, then reset to 0 for
		/// each frame.
		/// </summary>
		private int parseoff = -1;
        private bool tagUnsynch = false;

		/// <summary>
		/// Translate frame ID to ID3V2.3 string
		/// </summary>
        /// <param name="frameID">FrameID to translate</param>
		/// <param name="majorVersion">ID3v2 major version to find the ID for</param>
		public static String GetID3IDForType(FrameID frameID, int majorVersion) {
            // Linear scan where the first row matching both version and FrameID wins.
            foreach (TextXlateItem xi in XlateTable) {
				if (xi.ver == majorVersion && xi.frameID == frameID) {
					return xi.id3id;
				}
			}
			// Null when the FrameID has no row for that version, e.g. Mood with version 2, since
			// only the version-3 row TMOO exists for it.
			return null;
		}

        /// <summary>
        /// Returns true when a table row claims the id, even if the frame turns out unreadable or
        /// empty, and false only when no row has the id. The fields are stored first because the
        /// ParseTypeN methods read them instead of taking parameters.
        /// </summary>
        public override bool ParseID3Frame(int majorVer, String id3id, byte[] buffer, int offset, int length,
			bool tagUnsynch, ITag tag) {
			// Local references for parsers
            this.majorVer=majorVer;
            this.id3id = id3id;
			this.offset = offset;
			this.tagUnsynch = tagUnsynch;
			this.tag = tag;

            // Rows are matched on the string id alone and majorVer is not compared; version-2 ids
            // in the table have three characters and version-3 ids four, so the string by itself
            // selects one row.
            for (int i=0;i<XlateTable.Length;i++) {
				xlate = XlateTable[i];

                if (xlate.id3id==id3id) {
					// make TextFrame with new Xlate options and use it
					tframe = new TextFrame(xlate.frameID,
						xlate.duplicatesAllowed,
						xlate.allowDescription,
						xlate.allowLanguage,
						xlate.allowTextUnicode,
						xlate.allowTextNewlines,
						xlate.allowDescriptionUnicode,
						xlate.allowDescriptionNewlines);

					// Parse one frame from the buffer
					headerLen = ID3Utils.ParseID3Frame(majorVer, id3id, buffer, offset, length, tagUnsynch,
						tframe, out realDataExtracted, ref realFrameData);

                    // Unparse-able as text-frame?
                    if (!realDataExtracted) {

						// Offset and length are printed as four hex digits. Returning true keeps
						// the frame claimed by this parser, but no TextFrame is added to the tag.
						SendMalformedFrame("V2.{0} {1} {2,4:x4}:{3,4:x4} data unparseable",
							new object[] { majorVer, id3id, offset, length });
						return true;
					}

					// Init parseoff and remaining length of data
					parseoff = 0;
					// remain counts the extracted body in realFrameData, not the length argument,
					// which also spans the header.
					remain = realFrameData.Length;
					// Zero length frame - allowed.
					if (remain == 0) {
						// An empty body is accepted without a report, and no frame is added to the
						// tag.
						return true;
					}

					// Parse frame data using type-code
                    switch (xlate.typeIndex) {
                        // The table uses only type codes 0 to 5, so a matched row always returns
                        // through one of these cases.
                        case 0: return ParseType0(); // encoded string, no description/language
			            case 1: return ParseType1(); // description + encoded string, no language
            			case 2: return ParseType2(); // encoded language/description/string
                        case 3: return ParseType3(); // Latin-1 string
                        case 4: return ParseType4(); // description + string, no language
                        case 5: return ParseType5(); // language + encoded string
                   }
                }
			}
			// No row carries this id, so the frame is left for other parsers.
			return false;
		}

		/// <summary>
		/// Byte 0 is the encoding, and the rest is decoded with it. Example: remain 4 gives
		/// encoding realFrameData[0] and a 3-byte string from index 1.
		/// </summary>
		bool ParseType0() {
			if (remain < 1) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-0 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

            byte enc = realFrameData[parseoff];

            // Trims is applied after decoding, so surrounding padding does not reach the frame.
            string text = NTagUtils.Trims(ID3Utils.GetEncodedString(enc, realFrameData, parseoff + 1, remain - 1));

            // If the text is empty after trimming, Text keeps its TextFrame default, but the frame
            // is still added below.
            if (text.Length > 0) tframe.Text = text;

			// A fresh TextFrame is built per call in ParseID3Frame, so each added frame is a
			// separate object.
			tag.Frames.Add(tframe);

			return true;
		}

        /// <summary>
        /// Described encoded text.
        /// </summary>
		bool ParseType1() {
			// At least the encoding byte plus one byte of description/text data is required.
			if (remain < 2) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-1 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

			// The encoding byte governs both the description and the text that follow it.
			byte enc = realFrameData[parseoff];

			// desc and text
			String[] dt = ID3Utils.StringPairFromBytes(enc, realFrameData, parseoff + 1, remain - 1);

			// Element 0 of the pair is the description and element 1 the text; both are assigned
			// even when empty, unlike type 0.
			tframe.Description = dt[0];
            tframe.Text = dt[1];
			tag.Frames.Add(tframe);

			return true;
		}

		/// <summary>
		/// Described encoded text + language code
		/// </summary>
		bool ParseType2() {
            // At least 5 bytes are required: encoding byte, 3-byte language, and at least one byte
            // for the description/text pair.
            if (remain < 5) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-2 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

            byte enc = realFrameData[parseoff];

			// The language code is read as raw bytes at index 1, independent of the encoding byte.
			String lang = NTagUtils.Trims(NTagUtils.StringFromBytes(realFrameData, parseoff + 1, ID3Metrics.LangLength));

			if (lang.Length > 0) tframe.Language = lang;

			// desc and text
            String[] dt = ID3Utils.StringPairFromBytes(enc, realFrameData, parseoff + 4, remain - 4);

			// The pair starts at index 4, just past the encoding byte and 3-byte language, so
			// remain 10 leaves 6 bytes for description and text.
			tframe.Description=dt[0];
			tframe.Text=dt[1];

			tag.Frames.Add(tframe);

			return true;
		}

		/// <summary>
		/// Latin-1 (only) unencoded text
		/// </summary>
		bool ParseType3() {
			if (remain < 1) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-3 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

			// Type 3 has no encoding byte; the whole body from parseoff is read as a plain string,
			// matching case 3 of MakeTextFrameData.
			String text = NTagUtils.Trims(NTagUtils.StringFromBytes(realFrameData, parseoff, remain));

			if (text.Length > 0) tframe.Text = text;

			tag.Frames.Add(tframe);

			return true;
		}

		/// <summary>
		/// Encoded description and string pair.
		/// </summary>
		bool ParseType4() {
			if (remain < 2) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-4 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

			// The encoding byte picks the splitting routine, because the description terminator
			// differs per encoding.
			byte enc = realFrameData[parseoff];
			String[] dt = null;
			switch (enc) {
				case (int)FrameEncoding.ASCII: // Latin-1
					dt = ID3Utils.StringPairFromBytes(enc, realFrameData, parseoff + 1, remain - 1);
					tframe.Description = dt[0];
					tframe.Text = dt[1];
					break;
				case (int)FrameEncoding.UTF8: // utf8
					// utf8 splits differently
					dt = NTagUtils.SplitUtf8TextPair(realFrameData, parseoff + 1, remain - 1);
					// Only non-empty parts replace the TextFrame defaults.
					if (dt[0].Length>0) tframe.Description = dt[0];
					if (dt[1].Length > 0) tframe.Text=dt[1];
					break;
				// An encoding byte matching none of these cases leaves Description and Text unset,
				// yet the frame is still added below.
				case (int)FrameEncoding.UnicodeBOM: case (int)FrameEncoding.Unicode:	// Unicode/unicodebom are the same here
					dt = NTagUtils.SplitUnicodeTextPair(realFrameData, parseoff + 1, remain - 1);
					if (dt[0].Length>0) tframe.Description = dt[0];
					if (dt[1].Length > 0) tframe.Text=dt[1];
					break;
			}
            tag.Frames.Add(tframe);

			return true;
		}

		/// <summary>
		/// Encoded string with language code.
		/// </summary>
		bool ParseType5() {
			// At least 4 bytes are required: the encoding byte and the 3-byte language code; the
			// text may be absent.
			if (remain < 4) {
				SendMalformedFrame("ID3 Frame ID '{0}' type-5 text frame bad length {1} offset 0x{2,4:x4}",
					new object[] { id3id, remain, offset + headerLen });
				return false;
			}

			// The post-increment reads the encoding byte and moves parseoff to the language, while
			// remain is reduced in step.
			byte enc = realFrameData[parseoff++];
			--remain;
			String lang = NTagUtils.Trims(NTagUtils.StringFromBytes(realFrameData, parseoff, ID3Metrics.LangLength));
			if (lang.Length > 0) tframe.Language = lang;
			// parseoff and remain advance together so the text starts right after the language.
			// Example: remain 7 leaves 3 bytes of text at index 4.
			parseoff += ID3Metrics.LangLength;
			remain -= ID3Metrics.LangLength;

			// A body that is exactly 4 bytes yields a language-only frame with Text left at its
			// default.
			if (remain > 0) {
                String text = NTagUtils.Trims(ID3Utils.GetEncodedString(enc, realFrameData, parseoff, remain));
				if (text.Length > 0) tframe.Text = text;
			}
			tag.Frames.Add(tframe);

			return true;
		}


		/// <summary>
		/// Write an ID3v2 text frame
		/// </summary>
		/// <param name="majorVer">ID3v2 major version to use</param>
        /// <param name="frame">Frame to write to ms</param>
		/// <param name="ms">MemoryStream to write frame to</param>
		/// <returns>Bytes written</returns>
		public override int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms) {
			// Ensure the Frame/xlate we have is usable 
			TextXlateItem xitem = FindTXItemByFrameID(majorVer, frame.ID);
			// A FrameID with no row for this version falls back to the base writer, and the
			// external id is left untouched.
			if (xitem is null) {
				return base.WriteID3Frame(majorVer, frame, ms);
			}

			// Use the ID3 id of the matching table entry
			frame.ExternalID = xitem.id3id;

			// Check type first
			ID3Utils.CheckFrameType(typeof(TextFrame), frame);

			// Ensure we can encode the frame into some version of ID3      
			byte[] data = MakeTextFrameData(xitem, majorVer, (TextFrame)frame);

			// Write whatever we made to stream
			return WriteID3FrameFromData(majorVer, frame, ms, data, 0, data.Length);
		}

		/// <summary>
		/// Builds the body bytes for one frame according to the row's type code; each branch's
		/// layout comment gives the byte order, and the reader for each type expects the same
		/// order.
		/// </summary>
		byte[] MakeTextFrameData(TextXlateItem xitem, int majorVer, TextFrame tframe) {
			// Null text or description becomes empty so the encoders and length checks always
			// receive a string.
			String text = (tframe.Text is null) ? String.Empty : tframe.Text;
			String desc = (tframe.Description is null) ? String.Empty : tframe.Description;

			bool textIsAscii = !NTagUtils.IsNonAsciiString(text);
			bool descIsAscii = !NTagUtils.IsNonAsciiString(desc);
			// Keep track of encoding used to pass to writer
            bool encUnicode = !textIsAscii || !descIsAscii;

			// Track string lengths
			int textlen = tframe.Text is null ? 0 : tframe.Text.Length;
			int desclen = tframe.Description is null ? 0 : tframe.Description.Length;

			int datalen = 0;

			byte[] data = null;

			// Types 0 and 5 choose the encoding from the text alone, type 4 from the description
			// alone, type 3 is always ASCII, and types 1 and 2 use encUnicode.
			switch (xitem.typeIndex) {
			case 0:
				if (textIsAscii) {	// 1(enc) + textlen
					// Make buffer for total length with 1-byte enc
					int enclen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, true, true);
					data = new byte[enclen];
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, true, true, data, 0);
				}
				else {	// 1(enc) + textlen*2
					int enclen = ID3Utils.GetStringLength(text, FrameEncoding.UnicodeBOM, true, true);
					data = new byte[enclen];
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.UnicodeBOM, true, true, data, 0);
				}
				break;
			case 1:
				// Example with description "ab" and text "cd": enclen 3 (encoding byte plus
				// description), terminator at index 3, text at 4 and 5, total 6 bytes.
				if (!encUnicode) {		// :1(enc) + desclen + :1(nul) + textlen
                    int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.ASCII, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);

					data = new byte[enclen+1+datalen];

					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.ASCII, true, true, data, 0);
					data[enclen]=0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, enclen+1);
				} 
				else {	// :1(enc) + desclen*2 + :2(nullull) + textlen*2
					int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.UnicodeBOM, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.UnicodeBOM, false, true);
				    
					// The Unicode description is ended by two zero bytes, so the text starts at
					// enclen+2.
					data = new byte[enclen+2+datalen];

					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.UnicodeBOM, true, true, data, 0);
					data[enclen]=0;
					data[enclen+1]=0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.UnicodeBOM, false, true, data, enclen+2);
				}
				break;
			case 2:
				if (!encUnicode) {		// :1(enc) + :3(lang) + desclen + :1(nul) + textlen
                    int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.ASCII, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);

					// enclen was measured with the leading encoding byte but the description is
					// written at index 4 without it, so 3+enclen lands just past the description.
					// Example: description "ab" gives enclen 3, description at 4 and 5, zero at 6,
					// text from 7.
					data = new byte[3+enclen+1+datalen];
					// The null string call supplies only the encoding byte at index 0, and
					// WriteLang then fills indexes 1 to 3.
					ID3Utils.WriteEncodedStringToBuff(null, FrameEncoding.ASCII, true, true, data, 0);
					WriteLang(tframe.Language, data, 1);
					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.ASCII, false, true, data, 4);
					data[3+enclen] = 0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, 3+enclen+1);
				}
				else {		// :1(enc) + :3(lang) + desclen*2 + :2(nullnull) + textlen*2
					int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.UnicodeBOM, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.UnicodeBOM, false, true);

					data = new byte[3+enclen+2+datalen];
					ID3Utils.WriteEncodedStringToBuff(null, FrameEncoding.UnicodeBOM, true, true, data, 0);
					WriteLang(tframe.Language, data, 1);
					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.UnicodeBOM, false, true, data, 4);
					data[3+enclen] = 0;
					data[3+enclen+1] = 0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.UnicodeBOM, false, true, data, 3+enclen+2);
				}
				break;
			case 3:
				// No encoding byte and no terminator, matching ParseType3, which reads the whole
				// body as one plain string.
				datalen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);
				data = new byte[datalen];
				ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, 0);
				break;
			case 4:
				// Only the description decides the encoding; the text is always written as ASCII,
				// with no zero after it.
				if (descIsAscii) {	// :1(enc) + desclen + :1(nul) + textlen
					int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.ASCII, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);

					data = new byte[enclen+1+datalen];
					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.ASCII, true, true, data, 0);
					data[enclen] = 0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, enclen+1);
				}
				else {	// :1(enc) + desclen*2 + :2(nullnull) + textlen
					int enclen = ID3Utils.GetStringLength(desc, FrameEncoding.UnicodeBOM, true, true);
					datalen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);

					data = new byte[enclen+2+datalen];

					ID3Utils.WriteEncodedStringToBuff(desc, FrameEncoding.UnicodeBOM, true, true, data, 0);
					data[enclen] = 0;
					data[enclen+1] = 0;
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, enclen+2);
				}
				break;
			case 5:
				if (textIsAscii) {	// :1(enc) + :3(lang) + textlen
					// The length includes the encoding byte, so 3+enclen adds room for the 3-byte
					// language; the text begins at index 4.
					int enclen = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, true, true);

					data = new byte[3+enclen];
					ID3Utils.WriteEncodedStringToBuff(null, FrameEncoding.ASCII, true, true, data, 0);
					WriteLang(tframe.Language, data, 1);
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, data, 4);
				} 
				else {		// :1(enc) + :3(lang) + textlen*2
					int enclen = ID3Utils.GetStringLength(text, FrameEncoding.UnicodeBOM, true, true);

					data = new byte[3+enclen];
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.UnicodeBOM, true, true, data, 0);
					WriteLang(tframe.Language, data, 1);
					ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.UnicodeBOM, false, true, data, 4);
				}
				break;
			}
		return data;
	}

		/// <summary>
		/// Writes the language code into a fixed LangLength-byte slot with no encoding byte or
		/// terminator.
		/// </summary>
		void WriteLang(String lang, byte[] buffer, int offset) {
			// Zeroing the slot first pads a short code and leaves all zero bytes for null.
			// Example: "en" becomes 'e', 'n', 0.
			NTagUtils.ZeroBuff(buffer, offset, ID3Metrics.LangLength);
			// if lang is null, leave the 3 zeroed bytes
            if (lang is null) {
			} else ID3Utils.WriteEncodedStringToBuff(lang, FrameEncoding.ASCII, false, false, buffer, offset);
		}

		// ################################################    Pick up xlate item for frame
		TextXlateItem FindTXItemByFrameID(int majorVer,FrameID frameID) {
            // Same match rule as GetID3IDForType, but it returns the whole row so the writer can
            // read its typeIndex.
            for (int i=0;i<XlateTable.Length;i++) {
				if (XlateTable[i].frameID == frameID && XlateTable[i].ver == majorVer) {
                    return XlateTable[i];
                }
            }
			// Null makes WriteID3Frame defer to the base implementation.
			return null;
		}

		// Columns: ID3v2 string id, type(0..5), ver(2|3), seven allow-flags, frame id.
		//   Version 2.3 = 3, 2.2 = 2
		//   Type:  0-enctext, 1-desc+enctext, 2-desc+enc string+lang, 
		//       3-unenc text, 4-Desc+text, 5-lang+enctext

        /// <summary>
        /// The definition table of the frames.
        /// </summary>
		static TextXlateItem[] XlateTable = new TextXlateItem[]{
		new TextXlateItem("TALB", 0, 3, false, false, false, true, false, false, false, FrameID.Album),
		new TextXlateItem("TAL", 0, 2, false, false, false, true, false, false, false, FrameID.Album),
		new TextXlateItem("TSOA", 0, 3, false, false, false, true, false, false, false, FrameID.AlbumSortOrder),
		new TextXlateItem("TFLT", 0, 3, false, false, false, true, false, false, false, FrameID.AudioFileType),
		new TextXlateItem("TFT", 0, 2, false, false, false, true, false, false, false, FrameID.AudioFileType),
		new TextXlateItem("TPE2", 0, 3, false, false, false, true, false, false, false, FrameID.Band),
		new TextXlateItem("TP2", 0, 2, false, false, false, true, false, false, false, FrameID.Band),
		new TextXlateItem("TCOM", 0, 3, false, false, false, true, false, false, false, FrameID.Composer),
		new TextXlateItem("TCM", 0, 2, false, false, false, true, false, false, false, FrameID.Composer),
		new TextXlateItem("TPE3", 0, 3, false, false, false, true, false, false, false, FrameID.Conductor),
		new TextXlateItem("TP3", 0, 2, false, false, false, true, false, false, false, FrameID.Conductor),
		new TextXlateItem("TIT1", 0, 3, false, false, false, true, false, false, false, FrameID.ContentGroup),
		new TextXlateItem("TT1", 0, 2, false, false, false, true, false, false, false, FrameID.ContentGroup),
		new TextXlateItem("TCOP", 0, 3, false, false, false, true, false, false, false, FrameID.Copyright),
		new TextXlateItem("TCR", 0, 2, false, false, false, true, false, false, false, FrameID.Copyright),
		new TextXlateItem("TENC", 0, 3, false, false, false, true, false, false, false, FrameID.EncodedBy),
		new TextXlateItem("TEN", 0, 2, false, false, false, true, false, false, false, FrameID.EncodedBy),
		new TextXlateItem("TSSE", 0, 3, false, false, false, true, false, false, false, FrameID.EncoderSettings),
		new TextXlateItem("TSS", 0, 2, false, false, false, true, false, false, false, FrameID.EncoderSettings),
		new TextXlateItem("TOWN", 0, 3, false, false, false, true, false, false, false, FrameID.FileOwner),
		new TextXlateItem("TKEY", 0, 3, false, false, false, true, false, false, false, FrameID.InitialKey),
		new TextXlateItem("TKE", 0, 2, false, false, false, true, false, false, false, FrameID.InitialKey),
		new TextXlateItem("TLAN", 0, 3, false, false, false, true, false, false, false, FrameID.Language),
		new TextXlateItem("TLA", 0, 2, false, false, false, true, false, false, false, FrameID.Language),
		new TextXlateItem("TPE1", 0, 3, false, false, false, true, false, false, false, FrameID.LeadArtist),
		new TextXlateItem("TP1", 0, 2, false, false, false, true, false, false, false, FrameID.LeadArtist),
		new TextXlateItem("TEXT", 0, 3, false, false, false, true, false, false, false, FrameID.Lyricist),
		new TextXlateItem("TXT", 0, 2, false, false, false, true, false, false, false, FrameID.Lyricist),
		new TextXlateItem("TPE4", 0, 3, false, false, false, true, false, false, false, FrameID.MixArtist),
		new TextXlateItem("TP4", 0, 2, false, false, false, true, false, false, false, FrameID.MixArtist),
		new TextXlateItem("TMOO", 0, 3, false, false, false, true, false, false, false, FrameID.Mood),
		new TextXlateItem("TRSO", 0, 3, false, false, false, true, false, false, false, FrameID.NetRadioOwner),
		new TextXlateItem("TRSN", 0, 3, false, false, false, true, false, false, false, FrameID.NetRadioStation),
		new TextXlateItem("TOAL", 0, 3, false, false, false, true, false, false, false, FrameID.OriginalAlbum),
		new TextXlateItem("TOT", 0, 2, false, false, false, true, false, false, false, FrameID.OriginalAlbum),
		new TextXlateItem("TOPE", 0, 3, false, false, false, true, false, false, false, FrameID.OriginalArtist),
		new TextXlateItem("TOA", 0, 2, false, false, false, true, false, false, false, FrameID.OriginalArtist),
		new TextXlateItem("TOFN", 0, 3, false, false, false, true, false, false, false, FrameID.OriginalFile),
		new TextXlateItem("TOF", 0, 2, false, false, false, true, false, false, false, FrameID.OriginalFile),
		new TextXlateItem("TOLY", 0, 3, false, false, false, true, false, false, false, FrameID.OriginalLyricist),
		new TextXlateItem("TOL", 0, 2, false, false, false, true, false, false, false, FrameID.OriginalLyricist),
		new TextXlateItem("TPOS", 0, 3, false, false, false, true, false, false, false, FrameID.PartNum),
		new TextXlateItem("TPA", 0, 2, false, false, false, true, false, false, false, FrameID.PartNum),
		new TextXlateItem("TSOP", 0, 3, false, false, false, true, false, false, false, FrameID.PerformerSortOrder),
		new TextXlateItem("TPRO", 0, 3, false, false, false, true, false, false, false, FrameID.ProducedNotice),
		new TextXlateItem("TPUB", 0, 3, false, false, false, true, false, false, false, FrameID.Publisher),
		new TextXlateItem("TPB", 0, 2, false, false, false, true, false, false, false, FrameID.Publisher),
		new TextXlateItem("TSRC", 0, 3, false, false, false, true, false, false, false, FrameID.RecordingCode),
		new TextXlateItem("TSC", 0, 2, false, false, false, true, false, false, false, FrameID.RecordingCode),
		new TextXlateItem("TIT3", 0, 3, false, false, false, true, false, false, false, FrameID.SubTitle),
		new TextXlateItem("TT3", 0, 2, false, false, false, true, false, false, false, FrameID.SubTitle),
		new TextXlateItem("TIT2", 0, 3, false, false, false, true, false, false, false, FrameID.Title),
		new TextXlateItem("TT2", 0, 2, false, false, false, true, false, false, false, FrameID.Title),
		new TextXlateItem("TSOT", 0, 3, false, false, false, true, false, false, false, FrameID.TitleSortOrder),

		// Encoded string desc/val pair. No language, no multi
		new TextXlateItem("TXXX",1,3,true,true,false,true,false,true,false,FrameID.UserText),
		new TextXlateItem("TXX",1,2,true,true,false,true,false,true,false,FrameID.UserText),

		// Encoded string desc/val2 pair plus language. Multi.
		new TextXlateItem("COMM",2,3,true,true,true,true,true,true,false,FrameID.Comment),
		new TextXlateItem("COM",2,2,true,true,true,true,true,true,false,FrameID.Comment),

		new TextXlateItem("USLT",2,3,true,true ,true ,true ,true ,true, false, FrameID.LyricsUnsync),
		new TextXlateItem("ULT",2,2,true,true ,true ,true ,true ,true, false, FrameID.LyricsUnsync),

		// URLs, all Latin-1 chars, so encoding set to 0, no encoding to declare
		new TextXlateItem("WOAR", 3, 3, false, false, false, false, false, false, false, FrameID.UrlArtist),
		new TextXlateItem("WAR", 3, 2, false, false, false, false, false, false, false, FrameID.UrlArtist),
		new TextXlateItem("WOAF", 3, 3, false, false, false, false, false, false, false, FrameID.UrlAudiofile),
		new TextXlateItem("WAF", 3, 2, false, false, false, false, false, false, false, FrameID.UrlAudiofile),
		new TextXlateItem("WOAS", 3, 3, false, false, false, false, false, false, false, FrameID.UrlAudioSource),
		new TextXlateItem("WAS", 3, 2, false, false, false, false, false, false, false, FrameID.UrlAudioSource),
		new TextXlateItem("WCOM", 3, 3, false, false, false, false, false, false, false, FrameID.UrlCommercial),
		new TextXlateItem("WCM", 3, 2, false, false, false, false, false, false, false, FrameID.UrlCommercial),
		new TextXlateItem("WCOP", 3, 3, false, false, false, false, false, false, false, FrameID.UrlCopyright),
		new TextXlateItem("WCP", 3, 2, false, false, false, false, false, false, false, FrameID.UrlCopyright),
		new TextXlateItem("WPAY", 3, 3, false, false, false, false, false, false, false, FrameID.UrlPayment),
		new TextXlateItem("WPUB", 3, 3, false, false, false, false, false, false, false, FrameID.UrlPublisher),
		new TextXlateItem("WPB", 3, 2, false, false, false, false, false, false, false, FrameID.UrlPublisher),
		new TextXlateItem("WORS", 3, 3, false, false, false, false, false, false, false, FrameID.UrlRadio),

		// URLs, description is encoded.
		new TextXlateItem("WXXX", 4, 3, true, true, false, false, false, true, false, FrameID.UrlUser),
		new TextXlateItem("WXX", 4, 2, true, true, false, false, false, true, false, FrameID.UrlUser),

		// USER is encoded, no description.
		new TextXlateItem("USER", 5, 3, true, false, false, true, false, false, false, FrameID.TermsOfUse),
		};
	}
}
