using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Talritix.NTag.Processor.ID3
{

	public static class ID3Utils
	{

		/// <summary>
		/// Extract the data with header from the given buffer and fill out the given metaframe
		/// </summary>
		/// <remarks>
		/// <para>
		/// The 'realDataExtracted' and 'realFrameData' are used if the frame is modified during the extraction - e.g. desynchronised,
		/// or decompressed.
		/// If 'realDataExtracted' is false, the returned value is the length of
		/// the the modified frame header - i.e. the offset of the extracted payload of realFrameData. The caller should extract 
		/// this data from the source buffer.
		/// If 'realDataExtracted' is true, then the modification has been done so the caller should process 'realFrameData' from
		/// index 0 to realFrameData.Length.
		/// </para>
		/// </remarks>
		/// <param name="majorVer"></param>
		/// <param name="id3id"></param>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <param name="tagUnsynch"></param>
		/// <param name="frame"></param>
		/// <param name="realDataExtracted"></param>
		/// <param name="realFrameData"></param>
		/// <returns></returns>
		public static int ParseID3Frame(int majorVer, string id3id, byte[] buffer, int offset, int length, bool tagUnsynch, 
								IMetaFrame frame, out bool realDataExtracted, ref byte[] realFrameData) {
			int headerLength;

			// As a default, no data is extracted
			realDataExtracted = false;

			// for a V2 header, the header is the ID and the length - no flags or other stuff
			if(majorVer == 2) {
				// No big deal
				frame.Unsynch = tagUnsynch;
				
				// Header length is absolutely standard 
				headerLength = ID3Metrics.V22FrameHeaderLength;
				int payloadLength = length - headerLength;

				frame.ExternalVersion = majorVer;
				frame.ExternalID = id3id;
				frame.ExternalOffset = offset;

				byte[] payload = new byte[payloadLength];
				System.Buffer.BlockCopy(buffer, offset+headerLength, payload, 0, payloadLength);

				if(frame.Unsynch)
					realFrameData = NTagUtils.SynchronizeBuffer(payload);
				else
					realFrameData = payload;

				realDataExtracted = true;

			}
			else if(majorVer == 3) {

				frame.Unsynch = tagUnsynch;

				// Set the flags
				frame.TagAlterDiscard = (buffer[offset + 8] & 0x80) != 0;
				frame.FileAlterDiscard = (buffer[offset + 8] & 0x40) != 0;
				frame.ReadOnly = (buffer[offset + 8] & 0x20) != 0;
				frame.Compressed = (buffer[offset + 9] & 0x80) != 0;
				frame.Encrypted = (buffer[offset + 9] & 0x40) != 0;
				frame.Grouped = (buffer[offset + 9] & 0x20) != 0;

				// length 'extra' bytes for compressed, encrypted, grouped header data
				int extraBytes = 0;
				// The extra fields after the V2.3 header come in a fixed order: a 4-byte
				// decompressed size, then the encryption method, then the group ID. Each read
				// offset depends on the fields before it; for a compressed, grouped frame the
				// group ID sits 4 bytes past the header.
				if(frame.Compressed) {
					int UncompressedSize = NTagUtils.BigBytesToInt32(buffer, offset + ID3Metrics.V23FrameHeaderLength + extraBytes);
					extraBytes +=4;
				}
				if(frame.Encrypted) {
					frame.EncryptID = buffer[offset + ID3Metrics.V23FrameHeaderLength + extraBytes];
					extraBytes++;
				}
				if(frame.Grouped ) {
					frame.GroupID = buffer[offset + ID3Metrics.V23FrameHeaderLength + extraBytes];
					extraBytes++;
				}

				headerLength = ID3Metrics.V23FrameHeaderLength + extraBytes;
				int rawLength = length - headerLength;
				byte[] rawBuffer = new byte[rawLength];
				System.Buffer.BlockCopy(buffer, offset + headerLength, rawBuffer, 0, rawLength);
				// Resynchronising comes before decompressing, because unsynchronisation was
				// applied to the stored, compressed bytes.
				if(frame.Unsynch) {
					rawBuffer = NTagUtils.SynchronizeBuffer(rawBuffer);
				}

				if(frame.Compressed) {
					
					realFrameData = ID3Utils.DecompressBuffer(rawBuffer, 0, rawBuffer.Length);
				}
				else {
					realFrameData = rawBuffer;
				}

				frame.ExternalVersion = majorVer;
				frame.ExternalID = id3id;
				frame.ExternalOffset = offset;

				realDataExtracted = true;

			}
			else if(majorVer == 4) {

				// Set the header flags
				frame.TagAlterDiscard = (buffer[offset + 8] & 0x40) != 0;
				frame.FileAlterDiscard = (buffer[offset + 8] & 0x20) != 0;
				frame.ReadOnly = (buffer[offset + 8] & 0x10) != 0;
				frame.Grouped = (buffer[offset + 9] & 0x40) != 0;
				frame.Compressed = (buffer[offset + 9] & 0x08) != 0;
				frame.Encrypted = (buffer[offset + 9] & 0x04) != 0;
				frame.Unsynch = (buffer[offset + 9] & 0x02) != 0;
				bool hasDataLengthIndicator = (buffer[offset + 9] & 0x01) != 0;

				// length 'extra' bytes for compressed, encrypted, grouped header data
				int extraBytes = 0;
				// In V2.4 the group ID comes before the encryption method, and the data length
				// indicator follows both, which differs from the V2.3 order above.
				if(frame.Grouped ) {
					frame.GroupID = buffer[offset+ID3Metrics.V24FrameHeaderLength+extraBytes];
					extraBytes++;
				}

				if(frame.Encrypted) {
					frame.EncryptID = buffer[offset+ID3Metrics.V24FrameHeaderLength+extraBytes];
					extraBytes++;
				}

				// these come as 4-byte big-endian synch-safe integers
				if(hasDataLengthIndicator) {
					// A synch-safe integer carries 7 bits per byte; for example, bytes 00 00 02 01
					// give 2*128+1 = 257.
					int UncompressedSize = NTagUtils.SizeFromSynchSafe(buffer, offset+ID3Metrics.V24FrameHeaderLength+extraBytes, 4);
					extraBytes +=4;
				}

				headerLength = ID3Metrics.V24FrameHeaderLength+extraBytes;
				int rawLength = length - headerLength;
				// Unsynchronised V2.4 frames are not extracted here. The caller must resynchronise
				// the data starting at offset+headerLength, and the External* properties are not
				// set on this path.
				if(frame.Unsynch) {
					// Let outer loop do this  
					realDataExtracted = false;
					return headerLength;
				}
				else {

					if(frame.Compressed) {
						// Without unsynchronisation, the data is inflated straight from the source
						// buffer without an intermediate copy.
						realFrameData = ID3Utils.DecompressBuffer(buffer, offset + headerLength, rawLength);
					}
					else {
						realFrameData = new byte[rawLength];
						System.Buffer.BlockCopy(buffer, offset + headerLength, realFrameData, 0, rawLength);
					}

					frame.ExternalVersion = majorVer;
					frame.ExternalID = id3id;
					frame.ExternalOffset = offset;

					realDataExtracted = true;
				}
			}
			else {
				// Only major versions 2, 3 and 4 are parsed.
				throw new NotSupportedException(string.Format("Cannot parse an ID3V2.{0} frame", majorVer));
			}

			return headerLength;
		}
		
		/// <summary>
		/// get the length of the ID3 frame for the given frame with data of the given length
		/// </summary>
		/// <param name="majorVer"></param>
		/// <param name="frame"></param>
		/// <param name="dataLength"></param>
		/// <returns></returns>
		public static int GetID3FrameLength(int majorVer, IMetaFrame frame, int dataLength) {
			
			// Only V2.3 is sized here. Compression adds a 4-byte size field, and encryption and
			// grouping add one byte each; for example, a compressed, grouped frame with 100 data
			// bytes is the header plus 105.
			if(majorVer == 3) {
				// Start off at the ID3 frame header
				int frameLen = ID3Metrics.V23FrameHeaderLength;

				// Each extra flag takes up a byte
				if(frame.Compressed)
					frameLen += 4;
				if(frame.Encrypted)
					frameLen ++;
				if(frame.Grouped)
					frameLen ++;

				// Add the on-disk size of the buff
				frameLen += dataLength;
				
				return frameLen;
			}	
			else {
				throw new NotImplementedException(string.Format("Calculating major version {0} ID3 frame size not supported", majorVer));
			}
		}

		/// <summary>
		/// Write the given data as an ID3 frame of the given major version, using the ID3 frame header of the given frame. 
		/// The length of this frame is provided in 'dataLength'.
		/// 
		/// Compression etc is done before this is called, so the data is written verbatim.
		/// </summary>
		/// <param name="majorVer"></param>
		/// <param name="frame">MetaFrame from which to derive the ID3 frame header info.</param>
		/// <param name="ms">MemoryStream to write the frame into</param>
		/// <param name="data">Data to write into ID3 frame, or use frame's Luggage if null</param>
		/// <param name="dataOffset">Offset to first byte in data buffer.</param>
		/// <param name="dataLength">Length of data to write, or remaining buffer if -1</param>
		/// <returns></returns>
		public static int WriteFullID3Frame(int majorVer, IMetaFrame frame, MemoryStream ms, byte[] data, int dataOffset, int dataLength) {

			if(majorVer == 3) {

				// Passing a data length of 0 sizes the buffer for just the header and its extra
				// fields.
				byte[] buff = new byte[GetID3FrameLength(majorVer, frame, 0)];
				NTagUtils.ZeroBuff(buff, 0, buff.Length);

				// Write the ID into the first four bytes of the buffer
				NTagUtils.StringToBytes(frame.ExternalID, buff, 0);

				// Set the extra bits
				if(frame.TagAlterDiscard)
					buff[ 8] |= 0x80;
				if(frame.FileAlterDiscard)
					buff[8] |= 0x40;
				if(frame.ReadOnly)
					buff[8] |= 0x20;

				// Length 'extra' byte for possibly-erased length 
				int extraBytes =0;
				if(frame.Compressed) {
					buff[9] |= 0x80;
					// This writes a zero placeholder, which is overwritten further down once the
					// data, and so its decompressed size, is known.
					NTagUtils.Int32ToBigBytes(0,buff, ID3Metrics.V23FrameHeaderLength+extraBytes);
					extraBytes += 4;
				}
				if(frame.Encrypted) {
					buff[9] |= 0x40;
					buff[ID3Metrics.V23FrameHeaderLength + extraBytes] = (byte)frame.EncryptID;
					extraBytes ++;
				}
				if(frame.Grouped ) {
					buff[9] |= 0x20;
					buff[ID3Metrics.V23FrameHeaderLength + extraBytes] = (byte)frame.GroupID;
					extraBytes ++;
				}

				// Luggage must then hold a byte array, and all of it is written.
				if(data == null) {
					// Use luggage
					data = (byte[]) frame.Luggage;
					dataLength = data.Length;
					dataOffset = 0;
				}
				else {
					// Use remaining buffer here?
					if(dataLength < 0)
						dataLength = data.Length - dataOffset;
				}

				// The data is compressed by now, so the decompressed size (the first extra field)
				// is taken from it
				if(frame.Compressed)
					NTagUtils.Int32ToBigBytes(DecompressBuffer(data, dataOffset, dataLength).Length, buff, ID3Metrics.V23FrameHeaderLength);

				// Write in the length of *this frame's*
				NTagUtils.Int32ToBigBytes(dataLength + extraBytes, buff, 4);

				// OK - write out the 10 header bytes plus the compressed, encoded etc extra bytes
				ms.Write(buff, 0, ID3Metrics.V23FrameHeaderLength + extraBytes);
			
				// Write out  the frame data itself
				ms.Write(data, dataOffset, dataLength);

				// Return the total length
				return ID3Metrics.V23FrameHeaderLength + extraBytes + dataLength;
			}
			else {
				throw new NotSupportedException(string.Format("Writing frame ID3 header major version {0} not supported", majorVer));
			}
		}

		/// <summary>
		/// Check, and throw if invalid, that the given frame is of the expected type
		/// </summary>
		/// <param name="expectedType">Expected type derived from IMetaFrame</param>
		/// <param name="frame">Frame whose type is to be checked</param>
		public static void CheckFrameType(Type expectedType, IMetaFrame frame)
		{
			if(expectedType == null) {
				throw new ArgumentNullException("expectedType");
			}
			if(frame == null) {
				throw new ArgumentNullException("frame");
			}
			
			// IsAssignableFrom also accepts subclasses of the expected type.
			if(!expectedType.IsAssignableFrom(frame.GetType())) {
				throw new InvalidOperationException(string.Format("A frame of type {0} (ID={1}) cannot be converted to the expected type {2}"
												, frame.GetType().Name, frame.ID, expectedType.Name));
			}

		}
		
		/// <summary>
		/// Code that writes out a string must howto treat the text encoding. For 'normal' encodings 
		/// (ISO, ASCII and UTF8) the 'write encoding' flag is added in the first byte of data to indicate
		/// the encoding. For unicode encodings this isn't needed as the first the two bytes compose a
		/// byte-order-mark.
		/// This routine checks for unicode encodings.
		/// </summary>
		/// <param name="encoding"></param>
		/// <returns>True if encoding is unicode type</returns>
		public static bool IsDoubleByteEncoding(int encoding)
		{
			// Only the four known encoding bytes are accepted, so callers passing a raw frame byte
			// must expect ArgumentException.
			switch(encoding) {
				case (int)FrameEncoding.ASCII:
				case (int)FrameEncoding.UTF8:
					return false;
				case (int)FrameEncoding.UnicodeBOM:
				case (int)FrameEncoding.Unicode:
					return true;
				default:
					throw new ArgumentException(string.Format("IsDoubleByteEncoding {0} is not a valid ID3 encoding", encoding));
			}
		}

		/// <summary>
		/// Makes two zero-terminated strings from the input buffer, with the appropriate encoding
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string[] StringPairFromBytes(int encoding, byte[] buffer, int offset, int length)
		{
			string[] s = null;
			switch(encoding) {
				case (int)FrameEncoding.ASCII:
					s = NTagUtils.StringPairFromBytes(buffer,offset,length);
					break;

				case (int)FrameEncoding.UTF8:
					s = NTagUtils.Utf8StringPairFromBytes(buffer,offset,length);
					break;

				case (int)FrameEncoding.UnicodeBOM:
				case (int)FrameEncoding.Unicode:
					s = NTagUtils.UnicodeStringPairFromBytes(buffer,offset,length);
					break;
				default:
					throw new ArgumentException(string.Format("StringPairFromBytes {0} is not a valid ID3 encoding", encoding));
			}
			// Empty strings become null, so callers need to test only for null.
			if(s[0] != null && s[0].Length == 0)
				s[0] = null;
			if(s[1] != null && s[1].Length == 0)
				s[1] = null;

			return s;
		}

		/// <summary>
		/// From the given location, find the end of the ASCII or UTF-8 encoded string. 
		/// Returns the index of the first byte OF the terminator.
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static int FindEncodedNull(int encoding, byte[] buffer, int offset, int length) 
		{

			// A negative length means "to the end of the buffer".
			if (length < 0)
				length = buffer.Length - offset;
			switch(encoding) {
				case (int)FrameEncoding.ASCII:
					return NTagUtils.FindNull(buffer, offset, length);
					
				case (int)FrameEncoding.UTF8:
					return NTagUtils.FindUtf8Null(buffer, offset, length);
					
				case (int)FrameEncoding.UnicodeBOM:
				case (int)FrameEncoding.Unicode:
					return NTagUtils.FindUnicodeNull(buffer, offset, length);
					
				default:
					throw new ArgumentException(string.Format("FindEncodedNull {0} is not a valid ID3 encoding", encoding));
			}
		}

		/// <summary>
		/// Get the string represented in the given encoded buffer - this deals with the various encode pages and handles BOM stuff for unicode
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string GetEncodedString(int encoding, byte[] buffer, int offset, int length) {
			if(length < 0)
				length = buffer.Length - offset;
			switch(encoding) {
				case (int)FrameEncoding.ASCII:
					return NTagUtils.StringFromBytes(buffer, offset, length);
				case (int)FrameEncoding.UTF8:
					return NTagUtils.Utf8StringFromBytes(buffer, offset, length);
				
				case (int)FrameEncoding.UnicodeBOM:
				case (int)FrameEncoding.Unicode:
					return NTagUtils.UnicodeStringFromBytes(buffer, offset, length);
					
				default:
					throw new ArgumentException(string.Format("GetString {0} is not a valid ID3 encoding", encoding));
			}
		}

		/// <summary>
		/// Get the length of the data buffer to store the given string in the given encoding
		/// </summary>
		/// <param name="s"></param>
		/// <param name="enc"></param>
		/// <param name="writeEnc"></param>
		/// <param name="writePreamble"></param>
		/// <returns></returns>
		public static int GetStringLength(string s, FrameEncoding enc, bool writeEnc, bool writePreamble) {

			int size = 0;
			if(writeEnc)
				size ++;
			// The encoding byte is counted even for a null string, but the preamble only for a
			// non-null one. For example, "ab" in Unicode with both flags is 1 + 2 + 4 = 7 bytes.
			Encoding e = ID3Utils.GetEncoderForID3Enc(enc);
			if(writePreamble && s != null)
				size += e.GetPreamble().Length;
			if(s != null)
				size += e.GetBytes(s).Length;

			return size;
		}

		/// <summary>
		/// Write the encoded version of given string in the given encoding into the given byte buffer 
		/// at the given location.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="enc"></param>
		/// <param name="writeEnc"></param>
		/// <param name="writePreamble"></param>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static int WriteEncodedStringToBuff(string s, FrameEncoding enc, bool writeEnc, bool writePreamble, 
										byte[] buffer, int offset) {
			int size = 0;
			// The buffer must have room for GetStringLength's result with the same flags; nothing
			// here checks its size.
			if(writeEnc) {
				buffer[offset] = (byte)enc;
				size ++;
			}
			if(s != null) {
				Encoding e = ID3Utils.GetEncoderForID3Enc(enc);
				if(writePreamble) {
					byte[] bom = e.GetPreamble();
					System.Buffer.BlockCopy(bom, 0, buffer, offset + size, bom.Length);
					size += bom.Length;
				}

				size += e.GetBytes(s, 0, s.Length, buffer, offset+size);
			}

			return size;
		}

		/// <summary>
		/// Write an encoded string to the given memory stream. Cater for encoding byte and write preamble etc
		/// </summary>
		/// <param name="s"></param>
		/// <param name="enc"></param>
		/// <param name="writeEnc"></param>
		/// <param name="writePreamble"></param>
		/// <param name="ms"></param>
		/// <returns></returns>
		public static int WriteEncodedString(string s, FrameEncoding enc, bool writeEnc, bool writePreamble, MemoryStream ms) {

			int size = 0;
			if(writeEnc) {
				ms.WriteByte((byte)enc);
				size ++;
			}
			if(s != null) {
				Encoding e = ID3Utils.GetEncoderForID3Enc(enc);
				if(writePreamble) {
					byte[] bom = e.GetPreamble();
					ms.Write(bom, 0, bom.Length);
					size += bom.Length;
				}

				byte[] bytes = e.GetBytes(s);
				ms.Write(bytes, 0, bytes.Length);
				size += bytes.Length;
			}
			return size;
		}

		/// <summary>
		/// Get a buffer containing the encoded given encoded string, with options for encoding etc.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="enc"></param>
		/// <param name="writeEnc"></param>
		/// <param name="writePreamble"></param>
		/// <returns></returns>
		public static byte[] GetEncodedStringBuff(string s, FrameEncoding enc, bool writeEnc, bool writePreamble) {
		
			int size = 0;
			Encoding e  = null;
			byte[] preamble = null;
			if(writeEnc)
				size++;
			if(s != null) {
				e = ID3Utils.GetEncoderForID3Enc(enc);
				if(writePreamble) {
					preamble = e.GetPreamble();
					size += preamble.Length;
				}
				// GetByteCount sizes the buffer exactly, so GetBytes fills it to the end. A null
				// string leaves e null, and the result is then just the optional encoding byte.
				size += e.GetByteCount(s);
			}
			byte[] buff = new byte[size];
			size = 0;
			if(writeEnc) {
				buff[0] = (byte)enc;
				size ++;
			}
			if(e != null) {
				if(preamble != null) {
					System.Buffer.BlockCopy(preamble, 0, buff, size, preamble.Length);
					size += preamble.Length;

				}
				e.GetBytes(s, 0, s.Length, buff, size);
			}
			return buff;
		}


		/// <summary>
		/// Return an encoder for the given ID3 encoding type for string output writing.
		/// </summary>
		/// <param name="enc"></param>
		/// <returns></returns>
		public static Encoding GetEncoderForID3Enc(FrameEncoding enc)
		{
			switch(enc) {
				case FrameEncoding.ASCII:
					// ISO-8859-1: one byte per character and no preamble
					return Encoding.GetEncoding(28591);
				case FrameEncoding.Unicode:
					return Encoding.Unicode;
				case FrameEncoding.UnicodeBOM:
					return Encoding.Unicode;
				case FrameEncoding.UTF8:
					return Encoding.UTF8;
			}
			// Unlisted values yield null rather than throwing.
			return null;
		}


		/// <summary>
		/// Determine is string is all ascii chars - safely. Null string returns true
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool SafeIsAscii(string s)
		{
			if(s == null)
				return true;
			return !NTagUtils.IsNonAsciiString(s);
		}

		/// <summary>
		/// Compress a buffer with ZLib
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static byte[] CompressBuffer(byte[] buffer, int offset, int length) {
			// Only -1 exactly means "the rest of the buffer".
			if(length == -1) {
				length = buffer.Length - offset;
			}

			MemoryStream outputStream = new MemoryStream();
			Deflater compressor = new Deflater(Deflater.BEST_COMPRESSION);
			DeflaterOutputStream os = new DeflaterOutputStream(outputStream, compressor);
			os.Write(buffer, offset, length);
			// Finish must come before ToArray, otherwise the final deflate block and the zlib
			// trailer are missing from the output.
			os.Finish();
			byte[] compressed = outputStream.ToArray();
			
			os.Close();
			return compressed;	
		}

		/// <summary>
		/// Decompress the given compressed buffer using ZLib
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static byte[] DecompressBuffer(byte[] buffer, int offset, int length) {
			if(length == -1) {
				length = buffer.Length - offset;
			}
			MemoryStream inputStream = new MemoryStream(buffer, offset, length);
			InflaterInputStream inf = new InflaterInputStream(inputStream);
			MemoryStream os = new MemoryStream();
			// The inflated size is not known in advance, so the data is read in 32 KB chunks until
			// Read returns 0.
			byte[] buf = new byte[32768];
			while(true) {
				int count = inf.Read(buf, 0, 32768);
				 
				if(count > 0) {
					os.Write(buf, 0, count);
				}
				else {
					break;
				}
			}
			inputStream.Close();
			os.Seek(0L, SeekOrigin.Begin);
			byte[] outBuffer = os.ToArray();
			os.Close();
			return outBuffer;
		}
	}
}
