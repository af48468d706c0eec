using System;
using System.IO;

namespace Talritix.NTag.Processor.ID3
{
	[ID3FrameParserAttribute]
	class ID3TimeFrameParser : ID3FrameParserBase
	{
		// Data format types
		const int TYEAR = 1;
		const int TIMESTAMP = 2;

		// The frame IDs that we handle
		string[] ID3FrameIDs = new string[]{"TYE", "TYER", "TOR", "TORY", "TDRC", "TDOR", "TDEN", "TDRL", "TDTG"};
		FrameID[] MetaFrameIDs = new FrameID[]{FrameID.Year, FrameID.Year, FrameID.ReleaseOriginalTime, FrameID.ReleaseOriginalTime,
												  FrameID.RecordingTime, FrameID.ReleaseOriginalTime, FrameID.ReleaseTime, FrameID.Year,FrameID.TaggingTime};
		int[] FormatTypes = new int[] {TYEAR, TYEAR, TYEAR, TYEAR,TIMESTAMP, TIMESTAMP, TIMESTAMP, TIMESTAMP, TIMESTAMP};
		int[] MajorVers = new int[]{          2,      3,  2,       3,      3,      4,       3,       4,      3};
		bool[] Replaces = new bool[] {      false,  false, false, false,   true,    true,     true,    true,  true};

		/// <summary>
		/// Parse an ID3V2 frame from the given byte array.
		/// </summary>
		/// <param name="majorVer">The ID3 major version of the frame </param>
		/// <param name="id3id">the 3-byte or 4-byte ID3 frame ID</param>
		/// <param name="buffer">Buffer containing frame</param>
		/// <param name="offset">Offset to first byte of frame</param>
		/// <param name="length">The length of this frame in bytes (including header)</param>
		/// <param name="tagUnsynch">If true, the ID3 tag has the Unsynchronisation flag set.</param> 
		/// <param name="tag">The tag to add this frame to.</param> 
		/// <returns>true if the given frame </returns>
		public override bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag)
		{
			
			int idx = Array.IndexOf(ID3FrameIDs, id3id);
			if(idx < 0) {
				// Not one of ours
				return false;
			}

			TimeFrame frame = new TimeFrame();
			frame.ID = MetaFrameIDs[idx];
		
			int headerLength = ID3Utils.ParseID3Frame(majorVer, id3id, buffer, offset, length, tagUnsynch, frame, out realDataExtracted, ref realFrameData);
			if(!realDataExtracted) {
				SendMalformedFrame("V2.{0} {1} {2,4:x4}:{3,4:x4} data unparseable", majorVer, id3id, offset, length);
				return true;
			}
			// Now get the year
			int datalen = realFrameData.Length;
			bool didProcess = false;

			// check for string containing year name as 
			if((datalen % 2 == 1) && (ID3Utils.IsDoubleByteEncoding(realFrameData[0]))) {
				int enc = realFrameData[0];
				string s = ID3Utils.GetEncodedString(enc, realFrameData, 1, datalen-1).Trim(new char[]{' ', '\0'});
				s = s.Trim(new char[]{' ', '\0'});
				if(s.Length == 0) {
					return true;
				}

				if(!NTagUtils.IsReasonableYear(s)) {
					SendMalformedFrame("ID3 Frame {0} bad 11 byte unicode year {1,4:x4}:{2,4:x4}", id3id, offset, length);
					return false;
				}
				frame.Timestamp = new DateTime(int.Parse(s), 1, 1);

				didProcess = true;

			}

			if(!didProcess) {
				switch(FormatTypes[idx]) {
					case TYEAR:

						// Only the four characters after the encoding byte are read and any extra
						// bytes are ignored, so "2004" needs datalen of at least 5.
						if(datalen < 5) {
							SendMalformedFrame("ID3 Frame ID '{0}' bad data length {1}", id3id, datalen);
							return false;
						}
						string s = NTagUtils.StringFromBytes(realFrameData, 1, 4).Trim(new char[]{' ', '\0'});
						if(s.Length == 0) {
							return true;
						}
						if(!NTagUtils.IsReasonableYear(s)) {
							SendMalformedFrame("ID3 Frame {0} invalid year {1}", id3id,  NTagUtils.EscapeString(s));
							return false;
						}

						frame.Timestamp = new DateTime(int.Parse(s), 1, 1);
						break;

					case TIMESTAMP:
						// This allows the encoding byte plus 4 to 19 characters;
						// "yyyy-MM-ddTHH:mm:ss" is 19 characters, giving 20.
						if(datalen < 5 || datalen > 20) {
							SendMalformedFrame("ID3 Frame ID '{0}' bad data length {1}", id3id, datalen);
							return false;
						}
						string timeString = NTagUtils.StringFromBytes(realFrameData, 1, datalen-1).Trim(new char[]{' ', '\0'});
						frame.Timestamp = NTagUtils.Parse8601(timeString);
						// DateTime.MinValue is taken as Parse8601's failure result.
						if(frame.Timestamp == DateTime.MinValue) {
							SendMalformedFrame("ID3 Frame ID '{0}' bad ISO 8601 string '{1}'", id3id, timeString);
							return false;
						}
						break;

				}
			}

			// Add it

			// If we're not in a 'replacing' situation, AND there's one already, then don't add another
			if(!Replaces[idx] && tag.Frames.GetFrameIDCount(frame.ID) > 0)
				return true;

			tag.Frames.Add(frame);
			return true;
		}

		// write a single ID3 frame from the given frame
		public override int WriteID3Frame(int majorVer, IMetaFrame frame, System.IO.MemoryStream ms)
		{
			int idx = -1;
			for(int i = 0; i < MetaFrameIDs.Length; i++) {
				// The first entry matching both version and ID wins. Year is written as "TYE" for
				// V2.2, "TYER" for V2.3 and "TDRL" for V2.4, and an ID with no entry for the
				// version writes nothing (returns 0).
				if(majorVer == MajorVers[i] && MetaFrameIDs[i] == frame.ID) {
					idx = i;
					break;
				}
			}
			if(idx < 0) {
				return 0;
			}

			ID3Utils.CheckFrameType(typeof(TimeFrame), frame);
			TimeFrame tf = (TimeFrame)frame;
			tf.ExternalID = ID3FrameIDs[idx];

			// Work out the data string
			string s = String.Empty;
			switch(FormatTypes[idx]) {
				case TYEAR:
					// An unset timestamp produces no year frame at all, rather than writing year
					// 0001.
					if(tf.Timestamp == DateTime.MinValue)
						return 0;
					s = tf.Timestamp.ToString("yyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
					break;
				
				case TIMESTAMP:
					s = NTagUtils.To8601(tf.Timestamp);
					break;
			}

			// The text is always written as ISO-8859-1 with a leading encoding byte. That encoding
			// has no preamble, so the data is the encoding byte followed by one byte per
			// character.
			byte[] data = ID3Utils.GetEncodedStringBuff(s, FrameEncoding.ASCII, true, true);
			return WriteID3FrameFromData(majorVer, tf, ms, data, 0, data.Length);
		}

	}

}
