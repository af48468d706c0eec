/*
 * Converts a fixed set of structured ID3v2 frames in both directions: from raw frame bytes into
 * typed frame objects added to a tag, and from those objects back into frame data. A single table
 * links each on-disk frame ID and tag version to a frame kind. The public ParseID3Frame and
 * WriteID3Frame search that table and call, by reflection, the private method named "Parse" or
 * "Write" plus the kind. Each parser first calls InnerFillHeader, which fills the header and
 * resets a cursor (off, remain, end) kept in instance fields. It then walks the data with that
 * cursor and either reports a malformed frame and returns false, or adds the built frame to the
 * tag. Because the cursor and the outputs of the shared helpers are instance fields, an instance
 * must parse one frame at a time.
 */
namespace Talritix.NTag.Processor.ID3 {
    using System;
    using System.Text;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;

    [ID3FrameParserAttribute]
    internal class ID3SpecialFrameParser : ID3FrameParserBase {
        /// <summary>
        /// One row of the dispatch table: it pairs an on-disk frame ID and its tag version with the
        /// in-memory kind whose name selects the Parse and Write methods.
        /// </summary>
        private sealed class SpecItem {
            /// <summary>
            /// The frame ID text exactly as it appears in the tag: three characters in the version
            /// 2 rows and four in the version 3 rows.
            /// </summary>
            public string id3id; 
            public int ver; // ID3v2 version this entry is good for
            public FrameID id; // in-memory id
            
            public SpecItem(string id3id, int ver, FrameID id) {
                this.id3id = id3id; this.ver = ver; this.id = id;
            }
        }
        
        /// <summary>
        /// Most kinds appear twice, once for each ID length; for example, Genre appears as "TCON"
        /// (3) and "TCO" (2). Parsing compares only id3id, so either spelling is accepted whatever
        /// the tag's version. Writing needs both kind and version to match, and that row supplies
        /// the ID that is written. A new row needs private Parse&lt;kind&gt; and Write&lt;kind&gt;
        /// methods with the exact parameter lists passed by the reflective calls below.
        /// </summary>
        private static SpecItem[] FrameIDs = new SpecItem[] {
            new SpecItem("TCON", 3, FrameID.Genre),
            new SpecItem("TCO", 2, FrameID.Genre), 
            new SpecItem("TMED", 3, FrameID.MediaSource),
            new SpecItem("TMT", 2, FrameID.MediaSource),
            new SpecItem("TRK", 2, FrameID.TrackNum),
            new SpecItem("TRCK", 3, FrameID.TrackNum),
            new SpecItem("TMCL", 3, FrameID.MusicianCredits),
            new SpecItem("TIPL", 3, FrameID.InvolvedPeople),
            new SpecItem("POPM", 3, FrameID.Popularimiter),
            new SpecItem("POP", 2, FrameID.Popularimiter),
            new SpecItem("RVRB", 3, FrameID.Reverb),
            new SpecItem("REV", 2, FrameID.Reverb),
            new SpecItem("RVAD", 3, FrameID.RelativeVolume),
            new SpecItem("RVA", 2, FrameID.RelativeVolume),
            new SpecItem("GEOB", 3, FrameID.GeneralObject),
            new SpecItem("PRIV", 3, FrameID.Private),
            new SpecItem("UFID", 3, FrameID.UniqueFileID),            
            new SpecItem("RBUF", 3, FrameID.BufferSize),            
            new SpecItem("BUF", 2, FrameID.BufferSize),            
            new SpecItem("ENCR", 3, FrameID.EncryptReg),            
            new SpecItem("GRID", 3, FrameID.GroupReg),            
            new SpecItem("AENC", 3, FrameID.Encryption),            
            new SpecItem("OWNE", 3, FrameID.Ownership),            
            new SpecItem("ETCO", 3, FrameID.EventTiming),
            new SpecItem("SYLT", 3, FrameID.LyricsSynch),
        };
        
        /// <summary>
        /// Starts at 0 after InnerFillHeader and moves forward as each field is consumed; it
        /// indexes realFrameData, not the tag buffer.
        /// </summary>
        private int off; // offset to start of data part of frame
        /// <summary>
        /// The parsers keep remain equal to end minus off, so after a terminator at nullpos it is
        /// recomputed as end - nullpos - terminator width.
        /// </summary>
        private int remain; // data bytes remaining 
        /// <summary>
        /// Length of the extracted data for the current frame; it stays fixed while the frame is
        /// parsed.
        /// </summary>
        private int end; // end of available frame
        /// <summary>
        /// Holds what ID3Utils.ParseID3Frame returned for the current frame.
        /// </summary>
        private int headerLen;
        /// <summary>
        /// Output of ParseStringByteData: the byte right after the string's terminator, read by
        /// callers as rating, method or group symbol.
        /// </summary>
        private byte sbdByte = 0;
        /// <summary>
        /// Output of InnerParsePrivStyle. It is reset to null at the start of each call, so it
        /// stays null when the owner text is empty.
        /// </summary>
        private string privOwner;
        /// <summary>
        /// Output of InnerParsePrivStyle: every byte after the owner terminator, which is an empty
        /// array rather than null when none follow.
        /// </summary>
        private byte[] privData;
        /// <summary>
        /// Null when the bytes before the terminator form an empty string.
        /// </summary>
        private string sbdString; // in string_byte_data shared data area
        
        /// <summary>
        /// Layout: email text, NUL, one rating byte, then a big-endian play counter. The minimum of
        /// 6 is 1 terminator + 1 rating + 4 counter bytes. Example: bytes "x", 00, C8, 00 00 01 00
        /// give Email "x", Rating 200, Counter 256.
        /// </summary>
        private bool ParsePopularimiter(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {
            PopularimiterFrame f = new PopularimiterFrame();
            
            f.ID = FrameID.Popularimiter;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain < 6) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }

            // get the email address and rating
            if (ParseStringByteData(majorVer, id3id, tagUnsynch, tag) == false) return false;

            // ParseStringByteData has already moved off past the rating, so remain is now exactly
            // the counter's byte count. That count must be from 4 to 8, and 8 is
            // Marshal.SizeOf(Int64).
            if (remain < 4 || remain > Marshal.SizeOf(typeof(Int64))) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' counter bad length {2} offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, remain, offset });
                return false;
            }

            // Only fill the frame after every check has passed; an early false return adds nothing
            // to the tag.
            f.Email = sbdString;
            f.Rating = sbdByte;
            f.Counter = NTagUtils.BigBytesToLong(realFrameData, off, remain);
            
            tag.Frames.Add(f);
                        
            return true;
        }
        
        /// <summary>
        /// Builds email, NUL, rating, then a counter of exactly four big-endian bytes taken from
        /// the low 32 bits of Counter. Four is the shortest counter length the parser accepts.
        /// </summary>
        private int WritePopularimiter(int majorVer, IMetaFrame frame, 
            MemoryStream ms) {
            
            ID3Utils.CheckFrameType(typeof(PopularimiterFrame), frame);

            PopularimiterFrame f = (PopularimiterFrame)frame;
            byte[] data = new byte[4];
            NTagUtils.Int32ToBigBytes((int)f.Counter, data, 0);
            byte[] temp = WriteStringByteData(f.Email, f.Rating, data);
            return WriteID3FrameFromData(majorVer, f, ms, temp, 0, temp.Length);
        }
        
        /// <summary>
        /// Reads an encoding byte, then text describing a media source as a primary code, an
        /// optional secondary code and free refinement text. The patterns below are tried in order,
        /// and the first that matches sets the parts. Codes match only upper-case letters and
        /// digits, so lower-case text matches no code pattern and ends up whole in refinement.
        /// </summary>
        private bool ParseMediaSource(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            MediaFrame f = new MediaFrame();
            
            f.ID = FrameID.MediaSource;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain < 1) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, remain, offset });
                return false;
            }
                   
            // The first data byte selects the text encoding of the rest of the frame; the text is
            // trimmed before matching.
            int enc = realFrameData[off];
            string s = NTagUtils.Trims(ID3Utils.GetEncodedString(enc, realFrameData, off + 1, remain - 1));
            string primary = null, secondary = null, refinement = null;

            Match m = Regex.Match(s, @"^\(([A-Z0-9]+)\)$");        
            if (m.Success) {
                primary = m.Groups[1].Value; // "(LP)"
            }
            if (!m.Success) { 
                // Parenthesised primary and secondary with nothing after them; for example,
                // "(CAS/I)" gives primary "CAS" and secondary "I".
                m = Regex.Match(s, @"^\(([A-Z0-9]+)/([A-Z0-9]+)\)$");
                if (m.Success) {
                    primary = m.Groups[1].Value;
                    secondary = m.Groups[2].Value;
                }
            }
            if (!m.Success) {
                // The lazy code group cannot cross '/' or ')', so text like "(CAS/I)x" fails here
                // and is handled by the next pattern.
                m = Regex.Match(s, @"^\(([A-Z0-9]+?)\)(.+)$");
                if (m.Success) {
                    primary = m.Groups[1].Value; // "(CAS)HinkyTinkyParlourWoo"
                    refinement = m.Groups[2].Value;
                }
            }
            if (!m.Success) {
                // Example: "(CAS/I)Extra" gives primary "CAS", secondary "I" and refinement
                // "Extra".
                m = Regex.Match(s, @"^\(([A-Z0-9]+?)/([A-Z0-9]+)\)(.+)$");
                if (m.Success) {
                    primary = m.Groups[1].Value;
                    secondary = m.Groups[2].Value;
                    refinement = m.Groups[3].Value;
                }
            }        
            if (!m.Success) {
                // Unparenthesised forms start here; these are the shapes the version 4 branch of
                // WriteMediaSource produces.
                m = Regex.Match(s, @"^([A-Z0-9]+)$");
                if (m.Success) {
                    primary = m.Groups[1].Value; // "LP"
                }
            }
            if (!m.Success) {
                m = Regex.Match(s, @"^([A-Z0-9]+)/([A-Z0-9]+)$");
                if (m.Success) {
                    primary = m.Groups[1].Value; // "LP"
                    secondary = m.Groups[2].Value; // "LP"
                }
            }
            if (!m.Success) {
                 // The third group may be empty, so "LP/ST/" yields refinement "" rather than
                 // null.
                 m = Regex.Match(s, @"^([A-Z0-9]+)/([A-Z0-9]+)/(.*)$");
                 if (m.Success) {
                     primary = m.Groups[1].Value; // "LP"
                     secondary = m.Groups[2].Value;
                     refinement = m.Groups[3].Value;
                }
            }
            // None of the seven shapes matched, so the whole text becomes refinement and primary
            // and secondary stay null.
            if (!m.Success) {
                refinement = s;
            }
        
            // Look it up.
            MediaPrimary mprim = Media.FindPrimary(primary);
            // A primary found by Media.FindPrimary is kept. A secondary that the primary does not
            // recognise is folded into the refinement. For example, primary "LP", secondary "ZZ"
            // and refinement "x", where FindSecondary returns null, become refinement "ZZ/x".
            if (mprim != null) {
                if (secondary != null) {
                    MediaSecondary msec = mprim.FindSecondary(secondary);
                    if (msec == null) {
                        if (null == refinement) {
                            refinement = secondary;
                        } else {
                            refinement = secondary + "/" + refinement;
                        }
                        secondary = null;
                    }
                }
            } else {
                // add the unparsed string.
                primary = null;
                secondary = null;
                refinement = s;               
            }        
            f.Primary = primary;
            f.Secondary = secondary;
            f.Refinement = refinement;

            tag.Frames.Add(f);

            return true;
        }
                
        /// <summary>
        /// Rebuilds the media text from the parts present, written as ASCII.
        /// </summary>
        private int WriteMediaSource(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(MediaFrame), frame);
                
            MediaFrame m = (MediaFrame)frame;
            string s = null;
            // Bit 0 marks a primary, bit 1 a secondary and bit 2 a refinement. For example,
            // Primary "CAS" with Refinement "Extra" gives flags 5, written as "(CAS)Extra" for
            // versions other than 4.
            int flags = (m.Primary == null) ? 0 : 1; // 1
            flags |= (m.Secondary != null) ? 2 : 0; // 2
            flags |= (m.Refinement != null) ? 4 : 0; // 4
            // With no parts set, nothing is written and 0 is returned in place of a byte count.
            if (flags == 0) {
                return 0; // no data do not save
            }
            
            // Version 4 output uses bare slash-separated codes, and other versions put the codes
            // in parentheses. Flags 2 and 6 (a secondary without a primary) reach the default
            // branch, where String.Format writes each null part as empty; for example, a lone
            // Secondary "S" gives "/S/".
            if (majorVer == 4) {
                switch (flags) {
                case 1: s = String.Format("{0}", m.Primary); break;
                case 3: s = String.Format("{0}/{1}", m.Primary, m.Secondary); break;
                case 4: s = String.Format("{0}", m.Refinement); break;
                case 5: s = String.Format("{0}/{1}", m.Primary, m.Refinement); break;
                case 7: s = String.Format("{0}/{1}/{2}", m.Primary, m.Secondary, m.Refinement); break;
                default: s = String.Format("{0}/{1}/{2}", m.Primary, m.Secondary, m.Refinement); break;
                }
            } else {
                switch (flags) {
                case 1: s = String.Format("({0})", m.Primary); break;
                case 3: s = String.Format("({0}/{1})", m.Primary, m.Secondary); break;
                case 4: s = String.Format("{0}", m.Refinement); break;
                case 5: s = String.Format("({0}){1}", m.Primary, m.Refinement); break;
                case 7: s = String.Format("({0}/{1}){2}", m.Primary, m.Secondary, m.Refinement); break;
                default: s = String.Format("{0}/{1}/{2}", m.Primary, m.Secondary, m.Refinement); break;
                }
            }
            
            byte[] data = ID3Utils.GetEncodedStringBuff(s, FrameEncoding.ASCII, true, true);
                 
            return WriteID3FrameFromData(majorVer, frame, ms, data, 0, data.Length);
        }
        
        /// <summary>
        /// Layout: one flag byte, one bit-count byte, then right change, left change, right peak
        /// and left peak. Each of the four values is bitCount/8 bytes, big-endian.
        /// </summary>
        private bool ParseRelativeVolume(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            RelativeVolumeFrame f = new RelativeVolumeFrame();
            
            f.ID = FrameID.RelativeVolume;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            // ident[2] bitsUsed[1] right[bits/8] left[bits/8] rightpeak[bits/8] leftpeak[bits/8]
            
            // bit 0 increment/decrement right channel
            // bit 1 increment/decrement left channel
            
            if (remain < 10) {
                SendMalformedFrame(
                    "Frame ID '{0}' bad data length {1} offset 0x{2,4:x4}", 
                        new object[] { id3id, remain, offset });
                return false;
            }
            
            // Bit 1 of the flag byte is the left channel's increment flag and bit 0 the right's.
            f.LeftIncrement = ((realFrameData[off] & 2) != 0);
            f.RightIncrement = ((realFrameData[off] & 1) != 0);
            ++off;
            --remain;
                        
            f.BitCount = realFrameData[off];
            // Only whole-byte sizes are read; for example, 16 gives 2 bytes per value, while 12 or
            // 0 is rejected.
            if (f.BitCount == 0 || f.BitCount%8 != 0) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' unsupported bit count {2} offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, f.BitCount, offset });
                return false;
            }
            ++off;
            --remain;
            
            int bytes = f.BitCount/8;
            // All four values must fit after the two header bytes; with 16 bits that means at
            // least 8 bytes remain.
            if (remain < 4*bytes) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' truncated after bit count offset 0x{2,4:x4}", 
                        new object[] { majorVer, id3id, offset });
                return false;
            }

            // The values are stored in int, so a size above 32 bits keeps only what the (int) cast
            // of the long leaves.
            f.ChangeRight = (int) NTagUtils.BigBytesToLong(realFrameData, off, bytes);
            f.ChangeLeft = (int) NTagUtils.BigBytesToLong(realFrameData, off+bytes, bytes);
            f.PeakRight = (int) NTagUtils.BigBytesToLong(realFrameData, off+2*bytes, bytes);
            f.PeakLeft = (int) NTagUtils.BigBytesToLong(realFrameData, off+3*bytes, bytes);
            
            tag.Frames.Add(f);
                        
            return true;
        }
        
        private int WriteRelativeVolume(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(RelativeVolumeFrame), frame);
            RelativeVolumeFrame f = (RelativeVolumeFrame)frame;

            return 0; // NYI
        }

        /// <summary>
        /// Accepts a bare track number or a number and a track count joined by a separator;
        /// anything else is reported unless the text is empty.
        /// </summary>
        private bool ParseTrackNum(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            TrackNumFrame f = new TrackNumFrame();
            
            f.ID = FrameID.TrackNum;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain < 1) {
                SendMalformedFrame(
                    "Frame ID '{0}' bad data length {1} offset 0x{2,4:x4}", 
                        new object[] { id3id, remain, offset });
                return false;
            }            
            
            int enc = realFrameData[off];
            string s = NTagUtils.Trims(ID3Utils.GetEncodedString(enc, realFrameData, off + 1, remain - 1));

            // 3    "1", "01", "001"      Track number.
            Match m = Regex.Match(s, @"^\d{1,3}$", RegexOptions.None);
            if (m.Success) { 
                f.TrackNumber = Int32.Parse(s, NumberFormatInfo.InvariantInfo);
                tag.Frames.Add(f);
                return true;
            }

            // 5    "1/10" "07/16" "7/16"    A Track number followed by "/" followed by no of tracks in set.
            m = Regex.Match(s, @"^(\d{1,3})[\W_](\d{1,3})$", RegexOptions.None);
            if (m.Success) { 
                f.TrackNumber = Int32.Parse(m.Groups[1].Value, NumberFormatInfo.InvariantInfo);
                f.TrackCount = Int32.Parse(m.Groups[2].Value, NumberFormatInfo.InvariantInfo);
                tag.Frames.Add(f);
                return true;
            }
        
            // an empty text is no track number; any other form is reported and kept unparsed
            if (s.Length == 0) return true;
            SendMalformedFrame(
                "ID3V2.{0} Frame ID '{1}' unparsable track number '{2}' offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, s, offset });
            return false;
        }
                
        /// <summary>
        /// A frame whose number and count are both 0 writes nothing and returns 0. Otherwise
        /// TrackNumFrame supplies the canonical text, which is encoded as ASCII.
        /// </summary>
        private int WriteTrackNum(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(TrackNumFrame), frame);
                
            TrackNumFrame f = (TrackNumFrame)frame;
            if (f.TrackCount == 0 && f.TrackNumber == 0) // unset/invalid, do not save
                return 0;

            string s = TrackNumFrame.TrackNumToCanonicalString(f.TrackNumber, f.TrackCount);
                                
            byte[] data = ID3Utils.GetEncodedStringBuff(s, FrameEncoding.ASCII, true, true);
            
            return WriteID3FrameFromData(majorVer, frame, ms, data, 0, data.Length);
        }
                
        /// <summary>
        /// Layout: one timestamp-format byte, then records of 5 bytes, each an event-type byte
        /// followed by a 4-byte big-endian timestamp.
        /// </summary>
        private bool ParseEventTiming(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            EventTimingFrame f = new EventTimingFrame();
            
            f.ID = FrameID.EventTiming;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain < 1) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, remain, offset });
                return false;
            }
            
            // The format byte is cast to the enum without a range check, so unknown values pass
            // through unchanged.
            f.TimestampFormat = (EventTimestampFormat)realFrameData[off++];
            --remain;
            
            // After the format byte, the data must be whole records. For example, 10 bytes give 2
            // events, while 7 is rejected.
            if ( (remain%5) != 0) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad length {2} (not a multiple of 5) offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, remain, offset });
                return false;
            }
            
            int count = remain/5;
            for (int b = 0; b < count; b++) {
                // Byte index of record b; for example, with off 1 the second record starts at 6.
                int f0 = 5*b + off;
                
                EventTimingItem item = new EventTimingItem();
                item.EventType = realFrameData[f0];
                item.Timestamp = NTagUtils.BigBytesToInt32(realFrameData, f0+1);
                
                f.AddTimingItem(item);
            }
            
            tag.Frames.Add(f);                        
            return true;
        }
                
        /// <summary>
        /// Writes the format byte and then each item as type plus big-endian timestamp, so 2 items
        /// take 1 + 2*5 = 11 bytes. The event type is cast to byte, so only its low 8 bits are
        /// written.
        /// </summary>
        private int WriteEventTiming(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(EventTimingFrame), frame);
            EventTimingFrame f = (EventTimingFrame)frame;
            EventTimingItem[] items = f.TimingItems;
            
            int len = 1 + items.Length*5;
            byte[] data = new byte[len];
            
            int off = 0;
            data[off++] = (byte)f.TimestampFormat;
            for (int b = 0; b < items.Length; b++) {
                data[off++] = (byte)items[b].EventType;
                NTagUtils.Int32ToBigBytes(items[b].Timestamp, data, off);
                off += 4;
            }
            
            return WriteID3FrameFromData(majorVer, f, ms, data, 0, data.Length);
        }

        /// <summary>
        /// The reverb body is fixed at 12 bytes: two 16-bit big-endian delays followed by eight
        /// single-byte settings. Any other length is rejected.
        /// </summary>
        private bool ParseReverb(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            ReverbFrame f = new ReverbFrame();
            
            f.ID = FrameID.Reverb;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain != 12) {
                SendMalformedFrame(
                    "Frame ID '{0}' bad data length {1} offset 0x{2,4:x4}", 
                        new object[] { id3id, remain, offset });
                return false;
            }
        
            // Big-endian 16-bit values; for example, bytes 01 F4 give 500.
            f.Left = realFrameData[off]<<8 | realFrameData[off+1];
            f.Right = realFrameData[off+2]<<8 | realFrameData[off+3];
            f.BouncesLeft = realFrameData[off+4];
            f.BouncesRight = realFrameData[off+5];
            f.FeedbackLeftToLeft = realFrameData[off+6];
            f.FeedbackLeftToRight = realFrameData[off+7];
            f.FeedbackRightToRight = realFrameData[off+8];
            f.FeedbackRightToLeft = realFrameData[off+9];
            f.PremixLeftToRight = realFrameData[off+10];
            f.PremixRightToLeft = realFrameData[off+11];

            tag.Frames.Add(f);
                        
            return true;
        }

        private int WriteReverb(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(ReverbFrame), frame);

            ReverbFrame f = (ReverbFrame)frame;
            
            // The writer mirrors the parser's byte order. The delays are masked to 16 bits and the
            // other settings are cast to byte, so out-of-range values lose their high bits.
            byte[] fdata = new byte[12];
            fdata[0] = (byte)((f.Left & 0xff00)>>8);
            fdata[1] = (byte)(f.Left & 0x00ff);
            fdata[2] = (byte)((f.Right & 0xff00)>>8);
            fdata[3] = (byte)(f.Right & 0x00ff);
            fdata[4] = (byte)(f.BouncesLeft);
            fdata[5] = (byte)(f.BouncesRight);
            fdata[6] = (byte)(f.FeedbackLeftToLeft);
            fdata[7] = (byte)(f.FeedbackLeftToRight);
            fdata[8] = (byte)(f.FeedbackRightToRight);
            fdata[9] = (byte)(f.FeedbackRightToLeft);
            fdata[10] = (byte)(f.PremixLeftToRight);
            fdata[11] = (byte)(f.PremixRightToLeft);

            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }
        
        /// <summary>
        /// Layout: owner text, NUL, 2-byte preview start, 2-byte preview end, then optional
        /// trailing data. The minimum of 5 is the terminator plus the four preview bytes.
        /// </summary>
        private bool ParseEncryption(int majorVer, string id3id, byte[] buffer, 
                    int offset, int length, bool tagUnsynch, ITag tag) {
            EncryptionFrame f = new EncryptionFrame();
            
            f.ID = FrameID.Encryption;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (remain < 5) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }

            // get the owner
            int nullpos = NTagUtils.FindNull(realFrameData, off, remain);
            // NTagUtils.FindNull returns an absolute index into realFrameData, which is why
            // nullpos - off is the owner's length.
            if (nullpos == -1) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' owner terminator not found offset 0x{2,4:x4}", 
                        new object[] { majorVer, id3id, offset });
                return false;
            }
            
            string s = NTagUtils.StringFromBytes(realFrameData, off, nullpos - off);
            if (s.Length > 0) f.Owner = s;
            off = nullpos + 1;
            // Example: end 20 and owner "ab" ending at index 2 give off 3 and remain 17.
            remain = end - nullpos - 1;
            
            // the rest is whatever
            if (remain < 4) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' truncated after owner 0x{2,4:x4}", 
                        new object[] { majorVer, id3id, offset });
                return false;
            }
            
            // Each preview field is two bytes, big-endian.
            f.PreviewStart = (int)NTagUtils.BigBytesToLong(realFrameData, off, 2);
            f.PreviewEnd = (int)NTagUtils.BigBytesToLong(realFrameData, off+2, 2);
            
            off += 4;
            remain -= 4;
            // Data stays null when the frame ends right after the preview fields.
            if (remain > 0) {
                f.Data = new byte[remain];
                System.Buffer.BlockCopy(realFrameData, off, f.Data, 0, remain);
            }
            tag.Frames.Add(f);

            return true;
        }

        /// <summary>
        /// Serialises in the same order the parser reads: owner, NUL, the two 16-bit preview
        /// fields, then the data bytes if there are any.
        /// </summary>
        private int WriteEncryption(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(EncryptionFrame), frame);
            
            EncryptionFrame f = (EncryptionFrame)frame;
            
            // The ASCII owner length plus 1 for its terminator, then 4 for the preview fields. For
            // example, owner "ab" with 3 data bytes gives 3 + 4 + 3 = 10.
            int slen = ID3Utils.GetStringLength(f.Owner, FrameEncoding.ASCII, false, true) + 1;
            slen += 4;
            if (f.Data != null) slen += f.Data.Length;
            
            byte[] fdata = new byte[slen];
            int off = 0;
            
            off += ID3Utils.WriteEncodedStringToBuff(f.Owner, FrameEncoding.ASCII, false, true, fdata, off);
            fdata[off++] = 0;
            
            // Only the low 16 bits of each preview value are written, high byte first.
            fdata[off] = (byte)((f.PreviewStart >> 8) & 0xff);
            fdata[off+1] = (byte)(f.PreviewStart & 0xff);
            fdata[off+2] = (byte)((f.PreviewEnd >> 8) & 0xff);
            fdata[off+3] = (byte)(f.PreviewEnd & 0xff);
            
            off += 4;
            
            if (f.Data != null) Buffer.BlockCopy(f.Data, 0, fdata, off, f.Data.Length);
            
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// Layout: owner text, NUL, one method byte, then optional data. Two bytes (terminator and
        /// method) is the shortest valid body.
        /// </summary>
        private bool ParseEncryptReg(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            EncryptRegFrame f = new EncryptRegFrame();
            
            f.ID = FrameID.EncryptReg;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
        
            if (remain < 2) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }

            // get the owner and symbol
            if (ParseStringByteData(majorVer, id3id, tagUnsynch, tag) == false) return false;
            
            // Taken from the helper's shared outputs, which are only valid right after a
            // successful ParseStringByteData call.
            f.Owner = sbdString;
            f.Method = sbdByte;
            // Anything after the method byte is copied; with nothing left, Data stays null.
            if (remain > 0) {
                f.Data = new byte[remain];
                System.Buffer.BlockCopy(realFrameData, off, f.Data, 0, remain);
            }
            tag.Frames.Add(f);
                        
            return true;
        }
        
        /// <summary>
        /// Reverses ParseEncryptReg through the shared string, byte and data writer.
        /// </summary>
        private int WriteEncryptReg(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(EncryptRegFrame), frame);
            
            EncryptRegFrame f = (EncryptRegFrame)frame;
                        
            byte[] fdata = WriteStringByteData(f.Owner, f.Method, f.Data);
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }
        
        /// <summary>
        /// because the tables of one/many are the same, this is the same
        /// code to handle them
        /// </summary>
        private bool ParseMusicianCredits(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            
            MusicianListFrame f = new MusicianListFrame();
            
            f.ID = FrameID.MusicianCredits;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            // The frame's own CreateNewItem builds each entry, so musician and involved-people
            // frames share one reader.
            if (ParseOneManyType(f, majorVer, id3id, tagUnsynch, tag) == false) return false;
            
            tag.Frames.Add(f);
            
            return true;
        }
        /// <summary>
        /// Serialises the items with the shared key and name-list writer and writes the result as
        /// the frame data.
        /// </summary>
        private int WriteMusicianCredits(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(MusicianListFrame), frame);
            
            MusicianListFrame f = (MusicianListFrame)frame;
            
            byte[] temp = WriteOneManyType(majorVer, f.Items);
            return WriteID3FrameFromData(majorVer, f, ms, temp, 0, temp.Length);
        }

        /// <summary>
        /// Same layout as ParseMusicianCredits, but with a different frame type receiving the
        /// items.
        /// </summary>
        private bool ParseInvolvedPeople(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            
            InvolvedPeopleFrame f = new InvolvedPeopleFrame();
            
            f.ID = FrameID.InvolvedPeople;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            if (ParseOneManyType(f, majorVer, id3id, tagUnsynch, tag) == false) return false;
            
            tag.Frames.Add(f);
                        
            return true;
        }
        /// <summary>
        /// Uses the same key and name-list writer as WriteMusicianCredits.
        /// </summary>
        private int WriteInvolvedPeople(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(InvolvedPeopleFrame), frame);
            
            InvolvedPeopleFrame f = (InvolvedPeopleFrame)frame;
            
            byte[] temp = WriteOneManyType(majorVer, f.Items);
            return WriteID3FrameFromData(majorVer, f, ms, temp, 0, temp.Length);
        }

        /// <summary>
        /// Layout: 3-byte buffer size, 1 flag byte and 4-byte next-tag offset. Each field is read
        /// only if enough bytes remain, and missing ones keep the frame's default. This parser
        /// never reports a malformed frame.
        /// </summary>
        private bool ParseBufferSize(int majorVer, string id3id, byte[] buffer, 
                    int offset, int length, bool tagUnsynch, ITag tag) {

            BufferSizeFrame f = new BufferSizeFrame();
            
            f.ID = FrameID.BufferSize;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            // [3]bufSize [1]flags [4]nextoff
            
            if (remain >= 3) {
                // 3-byte big-endian value, so the largest value it can hold is 0xFFFFFF.
                f.BufferSize = NTagUtils.BigBytes3ToInt32(realFrameData, off);
                off += 3;
                remain -= 3;
            }

            if (remain >= 1) {
                f.Flags = realFrameData[off];
                off += 1;
                remain -= 1;
            }

            if (remain >= 4) {
                f.NextTagOffset = NTagUtils.BigBytesToInt32(realFrameData, off);
                off += 4;
                remain -= 4;
            }
            
            tag.Frames.Add(f);

            return true;
        }
                
        /// <summary>
        /// Always writes all 8 bytes, including the optional next-tag offset that the parser may
        /// not have found.
        /// </summary>
        private int WriteBufferSize(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(BufferSizeFrame), frame);
            
            BufferSizeFrame f = (BufferSizeFrame)frame;
            
            byte[] fdata = new byte[8];
            NTagUtils.Int32ToBigBytes3(f.BufferSize, fdata, 0);
            fdata[3] = (byte)f.Flags;
            NTagUtils.Int32ToBigBytes(f.NextTagOffset, fdata, 4);
            
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// Same layout and checks as ParseEncryptReg, with the byte after the owner stored as the
        /// group symbol.
        /// </summary>
        private bool ParseGroupReg(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            GroupRegFrame f = new GroupRegFrame();
            
            f.ID = FrameID.GroupReg;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
        
            if (remain < 2) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }

            // get the owner and symbol
            if (ParseStringByteData(majorVer, id3id, tagUnsynch, tag) == false) return false;
            
            // Read from the helper's shared outputs right after it succeeds.
            f.Owner = sbdString;
            f.Symbol = sbdByte;
            if (remain > 0) {
                f.Data = new byte[remain];
                System.Buffer.BlockCopy(realFrameData, off, f.Data, 0, remain);
            }
            tag.Frames.Add(f);
                        
            return true;
        }
        
        /// <summary>
        /// Reverses ParseGroupReg through the shared string, byte and data writer.
        /// </summary>
        private int WriteGroupReg(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(GroupRegFrame), frame);
            
            GroupRegFrame f = (GroupRegFrame)frame;
                        
            byte[] fdata = WriteStringByteData(f.Owner, f.Symbol, f.Data);
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// Every parser must call this first: it fills the frame header and loads the frame body
        /// into realFrameData. It then resets off, remain and end for the new body, so later reads
        /// never see the previous frame's cursor.
        /// </summary>
        private void InnerFillHeader(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, IMetaFrame frame) {
            // fill out the header values
            headerLen = ID3Utils.ParseID3Frame(majorVer, id3id, buffer, offset, length, tagUnsynch, frame, out realDataExtracted, ref realFrameData);
            // data that was not extracted is taken as empty, so the frame's length check rejects it
            if (!realDataExtracted) realFrameData = new byte[0];
            // With the cursor reset, off is 0 and remain and end are the body length, so the
            // length checks in each parser work on this frame alone.
            off  = 0;
            remain = realFrameData.Length;
            end  = remain;
        }
                
        /// <summary>
        /// Genres, credits, involved people. And the one implies the other, too.
        /// </summary>
        private bool ParseOneManyType(OneManyFrameBase frame, int majorVer, string id3id, bool tagUnsynch, ITag tag) {
            // At least an encoding byte and one byte of text are needed.
            if (remain < 2) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2}", 
                    new object[] { majorVer, id3id, remain });
                return false;
            }
            // The first byte selects the encoding of all the text that follows.
            int enc = realFrameData[off];
            
            // just split on \0 and pass all odds on to the vanity layer frame constructor,
            // which we are given.
            string s = ID3Utils.GetEncodedString(enc, realFrameData, off+1, remain-1);

            // The text alternates keys and comma-separated name lists. For example,
            // "Guitar\0A,B\0Drums\0C\0" splits into ["Guitar", "A,B", "Drums", "C", ""], which
            // gives two items.
            string[] elements = s.Split("\0".ToCharArray());
            
            for (int b = 0; b < elements.Length; b += 2) {
                string key = elements[b].Length == 0 ? null : elements[b];
                // An empty key ends the loop, which also covers the empty element left after a
                // final terminator.
                if (key == null) break;

                string[] values = null;
                // A key with no following element gets null values rather than an empty array.
                if (b+1 < elements.Length) {
                    values = elements[b+1].Split(",".ToCharArray());
                }
                
                frame.CreateNewItem(key, values);                
            }
            return true;
        }   
        
        /// <summary>
        /// Builds the body that ParseOneManyType reads: an encoding byte, then for each item the
        /// key, a NUL, the comma-joined names and a NUL. No items gives an empty array.
        /// </summary>
        private byte[] WriteOneManyType(int majorVer, OneManyItem[] items) {
            if (items == null || items.Length == 0) return new byte[0];
            
            // find an encoding that'll cover them all.
            FrameEncoding enc = FrameEncoding.ASCII;
            // ASCII is used unless a key or a name is not ASCII, in which case UnicodeBOM is used
            // for every string. A non-ASCII key ends the scan at once.
            for (int b = 0; b < items.Length; b++) {
                OneManyItem item = items[b];
                if (ID3Utils.SafeIsAscii(item.Key) == false) {
                    enc = FrameEncoding.UnicodeBOM;
                    break;
                }
                string[] names = item.GetNames();
                if (names != null) {
                    foreach (string s in names) {
                        if (ID3Utils.SafeIsAscii(s) == false) {
                            enc = FrameEncoding.UnicodeBOM;
                            break;
                        }
                    }
                }
            }
            
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)enc);
            for (int b = 0; b < items.Length; b++) {
                OneManyItem item = items[b];
                // one encoded string in all: the BOM leads it, and the separators take the width
                // of a character in the encoding
                ID3Utils.WriteEncodedString(item.Key, enc, false, b == 0, ms);
                ID3Utils.WriteEncodedString("\0", enc, false, false, ms);
                string[] names = item.GetNames();
                for (int s = 0; s < names.Length; s++) {
                    if (s > 0) ID3Utils.WriteEncodedString(",", enc, false, false, ms);
                    ID3Utils.WriteEncodedString(names[s], enc, false, false, ms);
                }
                ID3Utils.WriteEncodedString("\0", enc, false, false, ms);
            }
            return ms.ToArray();            
        }
                        
        /// <summary>
        /// Reads a NUL-terminated single-byte string and the one byte after it into sbdString and
        /// sbdByte, leaving off on the first byte after them. Example: "a@b", 00, C8, ... gives
        /// sbdString "a@b", sbdByte 200 and off 5. The outputs are cleared first, so a failed call
        /// leaves them at null and 0.
        /// </summary>
        private bool  ParseStringByteData(int majorVer, string id3id, bool tagUnsynch, ITag tag) {
                        
            sbdString = null;
            sbdByte = 0;
            
            // get the email address
            int nullpos = NTagUtils.FindNull(realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' email terminator not found", 
                        new object[] { majorVer, id3id });
                return false;
            }
            
            string s = NTagUtils.StringFromBytes(realFrameData, off, nullpos - off);
            if (s.Length > 0) sbdString = s;
            off = nullpos + 1;
            // The terminator is not counted, so the next field starts at nullpos + 1.
            remain = end - nullpos - 1;
            
            // The byte after the string must exist; a body ending at the terminator is rejected.
            if (remain < 1) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' truncated after string", 
                    new object[] { majorVer, id3id });
                return false;
            }
            sbdByte = realFrameData[off];
            --remain;
            ++off;

            return true;
        }
        
        /// <summary>
        /// Returns string, NUL, one byte, then indata; for example, "a@b" with 4 data bytes takes 3
        /// + 1 + 1 + 4 = 9 bytes. Only the low 8 bits of byteValue are kept.
        /// </summary>
        private byte[] WriteStringByteData(string s, int byteValue, byte[] indata) {
            // shortstring\0x00\byte[(indata == null) ? 0 : indata.Length];
            int len = ID3Utils.GetStringLength(s, FrameEncoding.ASCII, false, true) + 1;
            len++;
            if (indata != null) len += indata.Length;
            
            byte[] fdata = new byte[len];
            int off = 0;
            
            off += ID3Utils.WriteEncodedStringToBuff(s, FrameEncoding.ASCII, false, true, fdata, off);
            fdata[off++] = 0;
            fdata[off++] = (byte)byteValue;
            if (indata != null) Buffer.BlockCopy(indata, 0, fdata, off, indata.Length);

            return fdata;
        }
    
        /// <summary>
        /// Splits a body into a NUL-terminated owner string and all bytes after it, storing them in
        /// privOwner and privData for the UFID and PRIV parsers.
        /// </summary>
        private bool InnerParsePrivStyle(int majorVer, string id3id, bool tagUnsynch, ITag tag) {

            privOwner = null;
            privData = null;
                        
            // read the owner string
            if (remain < 1) {
                SendMalformedFrame(
                    "Frame ID '{0}' bad data length {1}", 
                        new object[] { id3id, remain });
                return false;
            } 
            
            int nullpos = NTagUtils.FindNull(realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "Frame ID '{0}' owner null not found", 
                        new object[] { id3id });
                return false;
            }
            string s = NTagUtils.StringFromBytes(realFrameData, off, nullpos - off);
            if (s.Length > 0) privOwner = s;
            off = nullpos + 1;
            remain = end - nullpos - 1;

            // Unlike the other parsers, this gives an empty array rather than null when nothing
            // follows the owner.
            privData = new byte[remain];
            Buffer.BlockCopy(realFrameData, off, privData, 0, remain);
            
            return true;
        }

        /// <summary>
        /// Reverses InnerParsePrivStyle: ASCII text, one zero byte, then the data if present. For
        /// example, a 3-character owner with 5 data bytes takes 9 bytes.
        /// </summary>
        private byte[] InnerWritePrivStyle(string text, byte[] privdata) {
            int len = ID3Utils.GetStringLength(text, FrameEncoding.ASCII, false, true);
            len++;
            if (privdata != null) len += privdata.Length;
            byte[] fdata = new byte[len];
            int off = 0;
            off += ID3Utils.WriteEncodedStringToBuff(text, FrameEncoding.ASCII, false, true, fdata, off);
            fdata[off++] = 0;
            if (privdata != null) Buffer.BlockCopy(privdata, 0, fdata, off, privdata.Length);
            return fdata;
        }
        
        // return true to indicate keep scanning.
        public override bool ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            // Linear search of the table by frame ID text only; the first row whose id3id matches
            // decides the parser.
            for (int b = 0; b < FrameIDs.Length; b++) {
                SpecItem si = FrameIDs[b];
                if (si.id3id == id3id) {
                    // Concatenating the enum gives its member name, so Genre selects the private
                    // instance method ParseGenre.
                    MethodInfo mi = this.GetType().GetMethod("Parse" + si.id, BindingFlags.NonPublic | BindingFlags.Instance);
                    try {
                        // Returns the parser's result: true once the frame is handled, and false
                        // after a malformed frame has been reported.
                        return (bool)mi.Invoke(this, new object[] {majorVer, id3id, buffer, offset, length, tagUnsynch, tag});
                    }
                    catch (TargetInvocationException ex) {
                        // Reflection wraps exceptions thrown by the parser; this rethrows the
                        // inner exception with its original stack trace. The following throw only
                        // satisfies the compiler.
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        throw;
                    }
                }
            }
            // No row has this frame ID, so this parser does not handle the frame.
            return false;
        } // ParseID3Frame
                                
        /// <summary>
        /// Do what we can to help us out.
        /// </summary>
        public override int WriteID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms) {
            // Only a row whose kind and version both equal the frame's can write it; otherwise the
            // base class handles the frame.
            for (int b = 0; b < FrameIDs.GetLength(0); ++b) {
                SpecItem si = FrameIDs[b];
                if (si.id == frame.ID && si.ver == majorVer) {                
                    // set the external
                    frame.ExternalID = si.id3id;
                    
                    // The method name is built the same way as in ParseID3Frame, and the Write
                    // method returns what WriteID3FrameFromData or it returns, where 0 means
                    // nothing was written.
                    MethodInfo mi = this.GetType().GetMethod("Write" + si.id, BindingFlags.NonPublic | BindingFlags.Instance);
                    if (mi != null) {
                        try {
                            return (int)mi.Invoke(this, new object[] {majorVer, frame, ms});
                        }
                        catch (TargetInvocationException ex) {
                            // Rethrows the writer's own exception with its stack trace instead of
                            // the reflection wrapper.
                            ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                            throw;
                        }
                    }
                }
            }
            // Reached when no row matches both the kind and the version.
            return base.WriteID3Frame(majorVer, frame, ms);
        }

        /// <summary>
        /// Several text shapes are tried in order, and each shape that matches adds the frame and
        /// returns.
        /// </summary>
        private bool ParseGenre(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            GenresFrame f = new GenresFrame();
            
            f.ID = FrameID.Genre;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
    
            if (remain < 2) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, remain, offset });
                return false;
            }
            int enc = realFrameData[off];
            string s = NTagUtils.Trims(ID3Utils.GetEncodedString(enc, realFrameData, off + 1, remain - 1));

            // Deal with the following variations:
            // 3    "21"                  Numeric string.
            Match m = null;
            // A bare number of one to three digits; for example, "21" adds genre 21.
            m = Regex.Match(s, @"^\d{1,3}$", RegexOptions.None);
            if (m.Success) { 
                f.AddGenre(Int32.Parse(s));
                tag.Frames.Add(f);
                return true;
            }
            
            // 4   "Fusion"               Word.
            m = Regex.Match(s, @"^[\-a-zA-Z_]+$", RegexOptions.None);
            // Enum.IsDefined compares member names case-sensitively; a word that is not a GenreID
            // name is kept as refinement text.
            if (m.Success) {
                if (Enum.IsDefined(typeof(GenreID), s) == false) {
                    f.Refinement = s;
                } else {
                    f.AddGenre((int)Enum.Parse(typeof(GenreID), s));
                }
                tag.Frames.Add(f);
                return true;
            } 
            
            // 5   "(21)"                 Numeric string inside parenthesis.
            // 7   "(26)(53)(34)Fusion"   Several numeric strings inside parenthesis, maybe followed by refinement.
            m = Regex.Match(s, @"^((\((?:\d+|RX|CR)\))*)([^\x00]*)$", RegexOptions.None);
            if (m.Success == true && m.Groups.Count == 4) {
                if (m.Groups[3].Value.Length > 0) f.Refinement = m.Groups[3].Value;
                
                // Splitting "(26)(53)" on both parentheses gives ["", "26", "", "", "53", ""]; the
                // empty pieces are skipped, leaving 26 and 53.
                string[] gids = m.Groups[1].Value.Split("()".ToCharArray());
                for (int b = 0; b < gids.Length; b++) {
                    if (gids[b].Length == 0) continue;
                    switch (gids[b]) {
                    // The two letter codes map to their own GenreID members instead of a number.
                    case "RX": f.AddGenre(GenreID.RX); break;
                    case "CR": f.AddGenre(GenreID.CR); break;
                    default: f.AddGenre(Int32.Parse(gids[b])); break;
                    }
                }
                tag.Frames.Add(f);
                return true;
            }
            
            // 2.3 suggests null separated values. handle \0 delim here.
            int valCount = 0;
            // NUL-separated values: each numeric piece or GenreID name becomes a genre, and any
            // other piece replaces the refinement, so the last one wins. For example, "17\0Fusion"
            // adds 17 and then treats "Fusion" as a name or as refinement.
            string[] gstrs = s.Split("\0".ToCharArray());
            for (int b = 0; b < gstrs.Length; b ++) {
                if (gstrs.Length == 0) continue;
                if (NTagUtils.IsNumericString(gstrs[b])) {
                    valCount++;
                    f.AddGenre(Int32.Parse(gstrs[b]));
                    continue;
                }
                if (Enum.IsDefined(typeof(GenreID), gstrs[b])) {
                    valCount++;
                    f.AddGenre((int)Enum.Parse(typeof(GenreID), gstrs[b]));
                    continue;
                }
                valCount++;
                f.Refinement = gstrs[b];
                
            }
            if (valCount > 0) {
                tag.Frames.Add(f);
                return true;
            }
            
            SendMalformedFrame(
                "ID3V2.{0} Frame ID '{1}' unparsable genre '{2}' offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, s, offset });
            return false;
        }
                
        /// <summary>
        /// Writes each genre as "(n)", with RX and CR written by name, followed by the refinement.
        /// For example, genres 26 and 53 with "Fusion" give "(26)(53)Fusion", which the parenthesis
        /// pattern in ParseGenre reads back.
        /// </summary>
        private int WriteGenre(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(GenresFrame), frame);
            GenresFrame f = (GenresFrame)frame;
            StringBuilder sb = new StringBuilder();
            int[] gids = f.Genres;
            for (int b = 0; b < gids.Length; b++) {
                switch (gids[b]) {
                case (int)GenreID.RX: sb.Append("(RX)"); break;
                case (int)GenreID.CR: sb.Append("(CR)"); break;
                default: sb.AppendFormat("({0})", gids[b]); break;
                }
            }
            if (f.Refinement != null) {
                sb.AppendFormat("{0}", f.Refinement);
            }
            
            // The text is always encoded as ASCII, whatever the refinement contains.
            byte[] data = ID3Utils.GetEncodedStringBuff(sb.ToString(), FrameEncoding.ASCII, true, true);
            return WriteID3FrameFromData(majorVer, frame, ms, data, 0, data.Length);
        }

        /// <summary>
        /// Layout: encoding byte, price text of a 3-letter currency plus an amount with a NUL, an
        /// 8-byte yyyyMMdd purchase date, then the seller in the chosen encoding.
        /// </summary>
        private bool ParseOwnership(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            OwnershipFrame f = new OwnershipFrame();
            
            f.ID = FrameID.Ownership;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            // 13 is 1 encoding byte + 3 currency letters + 1 terminator + 8 date bytes, with an
            // empty amount and no seller.
            if (remain < 13) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }
            
            int enc = realFrameData[off];
            off++; remain--;
            
            // The price text is read as single bytes and ends at the first zero byte, whatever the
            // encoding byte says.
            int nullpos = NTagUtils.FindNull(realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' price terminator not found offset 0x{2,4:x4}", 
                        new object[] { majorVer, id3id, offset });
                return false;
            }        
            string s = NTagUtils.StringFromBytes(realFrameData, off, nullpos - off);
            if (s.Length < 3) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad price string '{2}' length {3} offset 0x{4,4:x4}", 
                        new object[] { majorVer, id3id, NTagUtils.EscapeString(s), s.Length, offset });
                return false;
            }
            // For example, "USD12.50" gives currency "USD" and the amount text "12.50".
            f.CurrencyCode = s.Substring(0, 3);
            s = s.Substring(3);
            
            // An empty amount is allowed and leaves Price unset. Otherwise invariant rules apply,
            // so "12,50" does not read as twelve and a half.
            if (s.Length > 0) {
                try {
                    f.Price = Decimal.Parse(s, NumberFormatInfo.InvariantInfo);
                } catch (FormatException) {
                    SendMalformedFrame(
                        "ID3V2.{0} Frame ID '{1}' bad price string '{2}' offset 0x{3,4:x4}", 
                            new object[] { majorVer, id3id, NTagUtils.EscapeString(s), offset });
                    return false;
                }
            }
                        
            off = nullpos + 1;
            remain = end - nullpos - 1;
            
            // urgh, the string
            if (remain < 8) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' truncated after price offset 0x{2,4:x4}", 
                        new object[] { majorVer, id3id, offset });
                return false;
            }               
            // Exactly eight characters must form a real calendar date in yyyyMMdd form; "20231301"
            // fails because month 13 does not exist.
            s = NTagUtils.StringFromBytes(realFrameData, off, 8);
            DateTime dt;
            if (DateTime.TryParseExact(s, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false) {
                SendMalformedFrame(
                    "ID3V2.{0} Frame ID '{1}' bad purchase date '{2}' offset 0x{3,4:x4}", 
                        new object[] { majorVer, id3id, NTagUtils.EscapeString(s), offset });
                return false;
            }
            f.Purchased = dt;
            off += 8; remain -= 8;
            
            // and the seller 
            if (remain > 0) {
                // Any bytes after the date are the seller, read in the encoding from the first
                // byte.
                s = ID3Utils.GetEncodedString(enc, realFrameData, off, remain);
                if (s.Length > 0) f.Seller = s;
            }
            tag.Frames.Add(f);
            
            return true;
        }

        /// <summary>
        /// Builds the same layout ParseOwnership reads: encoding, currency, amount, NUL, date,
        /// seller.
        /// </summary>
        private int WriteOwnership(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(OwnershipFrame), frame);
                
            OwnershipFrame f = (OwnershipFrame)frame;
            // Invariant formatting keeps '.' as the decimal mark, matching the invariant parse.
            string pr = f.Price.ToString(NumberFormatInfo.InvariantInfo);
            // The encoding byte applies only to the seller; the price and date are always written
            // as ASCII.
            FrameEncoding fe = ID3Utils.SafeIsAscii(f.Seller) ? FrameEncoding.ASCII : FrameEncoding.UnicodeBOM;
            
            // one byte encoding [8]Purchased 
            int slen = 4;
            slen += ID3Utils.GetStringLength(pr, FrameEncoding.ASCII, false, true);
            ++slen;
            slen += 8;
            slen += ID3Utils.GetStringLength(f.Seller, fe, false, true);
            
            byte[] fdata = new byte[slen];
            int off = 0;
            fdata[off++] = (byte)fe;
            off += ID3Utils.WriteEncodedStringToBuff(f.CurrencyCode, FrameEncoding.ASCII, false, true, fdata, off);
            off += ID3Utils.WriteEncodedStringToBuff(pr, FrameEncoding.ASCII, false, true, fdata, off);
            fdata[off++] = 0;
            
            // The date has the same fixed eight-character form the parser requires.
            string datestr = f.Purchased.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
            off += ID3Utils.WriteEncodedStringToBuff(datestr, FrameEncoding.ASCII, false, true, fdata, off);
            
            off += ID3Utils.WriteEncodedStringToBuff(f.Seller, fe, false, true, fdata, off);
            
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// Layout: encoding byte, ASCII MIME type with a single NUL, file name and description in
        /// the chosen encoding each ending in a terminator of that width, then the object bytes. 4
        /// is the shortest body: the encoding byte and three one-byte terminators.
        /// </summary>
        private bool ParseGeneralObject(int majorVer, string id3id, byte[] buffer, 
            int offset, int length, bool tagUnsynch, ITag tag) {

            GeneralObjectFrame f = new GeneralObjectFrame();

            f.ID = FrameID.GeneralObject;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);

            if (remain < 4) {
                SendMalformedFrame(
                    "Frame ID '{0}' bad data length {1} offset 0x{2,4:x4}", 
                        new object[] { id3id, remain, offset });
                return false;
            }
            
            // encoding[1] mimetype\000 filename\000 desc\000 data[nodeclare]

            int enc = realFrameData[off];
            
            // Double-byte encodings end their strings with two zero bytes, so the cursor must skip
            // 2 after the file name and description.
            int nullLength = ID3Utils.IsDoubleByteEncoding(enc) ? 2 : 1;
            ++off; --remain;
            
            // mime type
            int nullpos = NTagUtils.FindNull(realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "Frame ID '{0}' mime type terminator not found offset 0x{1,4:x4}", 
                        new object[] { id3id, offset });
                return false;
            }    
            string s = NTagUtils.StringFromBytes(realFrameData, off, nullpos - off);
            if (s.Length > 0) f.MimeType = s;
            off = nullpos + 1;
            remain = end - nullpos - 1;
            
            if (remain < 2) {
                SendMalformedFrame(
                    "Frame ID '{0}' truncated after mime type offset 0x{1,4:x4}", 
                        new object[] { id3id, offset });
                return false;
            }            
            // file name
            nullpos = ID3Utils.FindEncodedNull(enc, realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "Frame ID '{0}' filename terminator not found offset 0x{1,4:x4}", 
                        new object[] { id3id, offset });
                return false;
            }
            s = ID3Utils.GetEncodedString(enc, realFrameData, off, nullpos - off);
            if (s.Length > 0) f.FileName = s;
            // Skip the whole terminator. For example, UTF-16 with a terminator at 20 puts the
            // description at 22.
            off = nullpos + nullLength; 
            remain = end - nullpos - nullLength;
            
            if (remain < 1) {
                SendMalformedFrame(
                    "Frame ID '{0}' truncated after filename offset 0x{1,4:x4}", 
                        new object[] { id3id, offset });
                return false;
            }
            // description
            nullpos = ID3Utils.FindEncodedNull(enc, realFrameData, off, remain);
            if (nullpos == -1) {
                SendMalformedFrame(
                    "Frame ID '{0}' description terminator not found offset 0x{1,4:x4}", 
                        new object[] { id3id, offset });
                return false;
            }
            s = ID3Utils.GetEncodedString(enc, realFrameData, off, nullpos - off);
            if (s.Length > 0) f.Description = s;
            off = nullpos + nullLength;
            remain = end - nullpos - nullLength;

            // Object data is optional; with nothing left, Data stays null.
            if (remain > 0) {
                f.Data = new byte[remain];
                Buffer.BlockCopy(realFrameData, off, f.Data, 0, remain);
            }
            tag.Frames.Add(f);
            
            return true;
        }
        
        /// <summary>
        /// Writes in the order the parser reads. The file name and description share one encoding,
        /// ASCII only when both are ASCII, while the MIME type is always ASCII.
        /// </summary>
        private int WriteGeneralObject(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(GeneralObjectFrame), frame);
            
            GeneralObjectFrame f = (GeneralObjectFrame)frame;
            bool fnSafe = ID3Utils.SafeIsAscii(f.FileName);
            bool dsSafe = ID3Utils.SafeIsAscii(f.Description);
            bool oneByte = fnSafe && dsSafe;
            FrameEncoding fe = oneByte ? FrameEncoding.ASCII : FrameEncoding.UnicodeBOM;
            
            // encoding[1] mimetype\000 filename\000 desc\000 data[nodeclare]
            int slen = 1;
            slen += ID3Utils.GetStringLength(f.MimeType, FrameEncoding.ASCII, false, true);
            ++slen; // mimetype terminator
            slen += ID3Utils.GetStringLength(f.FileName, fe, false, true);
            // Terminator widths match the chosen encoding: 1 byte for ASCII and 2 for UnicodeBOM,
            // as the parser expects.
            slen += oneByte ? 1 : 2; // length of terminator
            slen += ID3Utils.GetStringLength(f.Description, fe, false, true);
            slen += oneByte ? 1 : 2; // length of terminator
            slen += f.Data == null ? 0 : f.Data.Length;
            
            byte[] fdata = new byte[slen];
            int off = 0;
            
            fdata[off] = (byte)fe; ++off;
            
            off += ID3Utils.WriteEncodedStringToBuff(f.MimeType, FrameEncoding.ASCII, false, true, fdata, off);
            fdata[off++] = 0;
            off += ID3Utils.WriteEncodedStringToBuff(f.FileName, fe, false, true, fdata, off);
            // The second zero completes the two-byte terminator when the strings are written as
            // UnicodeBOM.
            fdata[off++] = 0; 
            if (oneByte == false) fdata[off++] = 0;
            off += ID3Utils.WriteEncodedStringToBuff(f.Description, fe, false, true, fdata, off);
            fdata[off++] = 0; 
            if (oneByte == false) fdata[off++] = 0;
            
            if (f.Data != null) Buffer.BlockCopy(f.Data, 0, fdata, off, f.Data.Length);
            
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// UFID uses the owner-and-data layout shared with PRIV: the owner text becomes OwnerID and
        /// the remaining bytes become FileInfo.
        /// </summary>
        private bool ParseUniqueFileID(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            UniqueFileFrame f = new UniqueFileFrame();

            f.ID = FrameID.UniqueFileID;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);

            if (InnerParsePrivStyle(majorVer, id3id, tagUnsynch, tag) == false) return false;
            f.OwnerID = privOwner;
            f.FileInfo = privData;
            tag.Frames.Add(f);
                        
            return true;
        }
        
        /// <summary>
        /// Writes the owner, a zero byte and FileInfo through the shared owner-and-data writer.
        /// </summary>
        private int WriteUniqueFileID(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(UniqueFileFrame), frame);
            
            UniqueFileFrame f = (UniqueFileFrame)frame;
            byte[] fdata = InnerWritePrivStyle(f.OwnerID, f.FileInfo);
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }
        
        /// <summary>
        /// Same owner-and-data layout as UFID, with the bytes stored as the frame's Data.
        /// </summary>
        private bool ParsePrivate(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            PrivateFrame f = new PrivateFrame();

            f.ID = FrameID.Private;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);

            if (InnerParsePrivStyle(majorVer, id3id, tagUnsynch, tag) == false) return false;
            f.OwnerID = privOwner;
            f.Data = privData;
            tag.Frames.Add(f);

            return true;
        }
        
        /// <summary>
        /// Writes the owner, a zero byte and Data through the shared owner-and-data writer.
        /// </summary>
        private int WritePrivate(int majorVer, IMetaFrame frame, MemoryStream ms) {
            ID3Utils.CheckFrameType(typeof(PrivateFrame), frame);
            
            PrivateFrame f = (PrivateFrame)frame;
            byte[] fdata = InnerWritePrivStyle(f.OwnerID, f.Data);
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }

        /// <summary>
        /// Layout: encoding byte, 3-byte language, timestamp-format byte, content-type byte, a
        /// description with its terminator, then pieces of text, terminator and a 4-byte big-endian
        /// time. The first six bytes are fixed.
        /// </summary>
        private bool ParseLyricsSynch(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, ITag tag) {
            SynchronizedLyricsFrame f = new SynchronizedLyricsFrame();

            f.ID = FrameID.LyricsSynch;
            InnerFillHeader(majorVer, id3id, buffer, offset, length, tagUnsynch, f);
            
            // encoding[1] lang[3] type[1] ctype[1] desc\000 (text00 time[4])*
            if (remain < 11) {
                SendMalformedFrame("ID3V2.{0} Frame ID '{1}' bad length {2} offset 0x{3,4:x4}", 
                    new object[] { majorVer, id3id, remain, offset });
                return false;
            }
            string s = null;
            int enc = realFrameData[off];
            // The language is taken as raw single-byte text from bytes 1 to 3 and kept only when
            // it is not empty after trimming.
            s = NTagUtils.Trims(NTagUtils.StringFromBytes(realFrameData, off + 1, ID3Metrics.LangLength));
            if (string.IsNullOrEmpty(s) == false) f.Language = s;
            
            // Both type bytes are cast to their enums unchecked, so unknown values pass through.
            f.TimestampFormat = (LyricsTimestampFormat) realFrameData[off+4];
            f.ContentType = (LyricsContentType) realFrameData[off+5];
            off += 6; remain -= 6;
            
            int nullLength = ID3Utils.IsDoubleByteEncoding(enc) ? 2 : 1;
            
            // description
            int nextNull = ID3Utils.FindEncodedNull(enc, realFrameData, off, remain);
            if (nextNull == -1) {
                SendMalformedFrame(
                    "Frame ID '{0}' description terminator not found offset 0x{1:x}",
                        new object[] { id3id, offset + off });
                return false;
            }
            s = ID3Utils.GetEncodedString(enc, realFrameData, off, nextNull - off);
            if (s.Length > 0) f.Description = s;
            // The cursor jumps past the terminator, whose width depends on the encoding.
            off = nextNull + nullLength;
            remain = end - nextNull - nullLength;
            
            // The smallest piece is one single-byte character, a terminator and a 4-byte time,
            // which is 6 bytes.
            if (remain < 6) {
                SendMalformedFrame(
                    "Frame ID '{0}' truncated after description offset 0x{1,4:x4}", 
                        new object[] { id3id, offset + off });
                return false;
            }   
            
            // u1[b(ascii|00 00)0 u1i i i i]
            do {
                // Each pass reads one piece. It ends once 5 or fewer bytes remain, too few for
                // another piece.
                nextNull = ID3Utils.FindEncodedNull(enc, realFrameData, off, remain);
                if (nextNull == -1) {
                    SendMalformedFrame(
                        "Frame ID '{0}' lyrics piece terminator not found offset 0x{1:x}",
                            new object[] { id3id, offset + off });
                    return false;
                }
                int sublen = nextNull - off;
                s = ID3Utils.GetEncodedString(enc, realFrameData, off, nextNull - off);
                
                // because unicode or not
                SyncLyricPiece slp = new SyncLyricPiece();
                // A piece with empty text is not added, yet the cursor below still skips 4 bytes
                // for its time.
                if (string.IsNullOrEmpty(s) == false) {
                    // Checks that the 4-byte time after the terminator lies within the frame
                    // before reading it.
                    if (end - nextNull - nullLength < 4) {
                        SendMalformedFrame(
                            "Frame ID '{0}' lyrics piece timestamp truncated offset 0x{1:x}",
                                new object[] { id3id, offset + off });
                        return false;
                    }
                    slp.Text = s;
                    slp.Time = NTagUtils.BigBytesToInt32(realFrameData, nextNull + nullLength);
                    f.AddPiece(slp);
                }
                
                // Advance by text, terminator and time. For example, "ab", NUL, time, "c", NUL,
                // time is 13 bytes: after the first piece 6 remain, and after the second 0 remain
                // and the loop stops.
                off += sublen + nullLength + 4;
                remain -= sublen + nullLength + 4;
            } while (remain > 5);
            
            tag.Frames.Add(f);            
            return true;
        }
                
        // encoding[1] lang[3] type[1] ctype[1] desc\000 (text00 time[4])*
        private int WriteLyricsSynch(int majorVer, IMetaFrame frame, MemoryStream ms) {
            // Builds the same layout ParseLyricsSynch reads, collecting it in a MemoryStream
            // because the length depends on the chosen encoding.
            ID3Utils.CheckFrameType(typeof(SynchronizedLyricsFrame), frame);
            
            SynchronizedLyricsFrame f = (SynchronizedLyricsFrame)frame;
            MemoryStream temp = new MemoryStream();
            FrameEncoding fe = FrameEncoding.ASCII;
            
            SyncLyricPiece[] pcs = f.Pieces;
            
            // UnicodeBOM is chosen when the description or any piece's text is not ASCII;
            // otherwise everything is ASCII.
            if (ID3Utils.SafeIsAscii(f.Description)) {
                for (int b = 0; b < pcs.Length; b++) {
                    if (ID3Utils.SafeIsAscii(pcs[b].Text) == false) {
                        fe = FrameEncoding.UnicodeBOM;
                        break;
                    }
                }
            } else {
                fe = FrameEncoding.UnicodeBOM;
            }
            
            temp.WriteByte((byte)fe); // encoding

            // A language that is missing or not exactly ID3Metrics.LangLength characters is
            // written as three zero bytes, keeping the later fields at fixed offsets.
            if (string.IsNullOrEmpty(f.Language) || f.Language.Length != ID3Metrics.LangLength) {
                temp.Write(new byte[] {0x00, 0x00, 0x00}, 0, 3);
            } else ID3Utils.WriteEncodedString(f.Language, FrameEncoding.ASCII, false, false, temp);

            temp.WriteByte((byte)f.TimestampFormat);
            temp.WriteByte((byte)f.ContentType);
            
            // write the desc
            if (f.Description != null) ID3Utils.WriteEncodedString(f.Description, fe, false, true, temp);
            // pad the null (two bytes in UTF-16)
            temp.WriteByte(0);
            // A second zero completes the two-byte terminator for UnicodeBOM text.
            if (fe != FrameEncoding.ASCII) temp.WriteByte(0);
            
            byte[] ts = new byte[4];
            for (int b = 0; b < pcs.Length; b++) {
                SyncLyricPiece sp = pcs[b];
                // Pieces without text are left out, just as the parser adds none for empty text.
                if (string.IsNullOrEmpty(sp.Text)) continue;
                // write the text
                ID3Utils.WriteEncodedString(sp.Text, fe, false, true, temp);
                temp.WriteByte(0);
                if (fe != FrameEncoding.ASCII) temp.WriteByte(0);
                // The time is written as 4 big-endian bytes right after each text's terminator,
                // which is where the parser reads it.
                NTagUtils.Int32ToBigBytes(sp.Time, ts, 0);
                temp.Write(ts, 0, 4);
            }
            
            byte[] fdata = temp.ToArray();
            
            return WriteID3FrameFromData(majorVer, f, ms, fdata, 0, fdata.Length);
        }
    } // class ID3SpecialFrameParser
}
