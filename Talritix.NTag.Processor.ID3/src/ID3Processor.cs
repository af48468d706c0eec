#define DEBUG

using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Diagnostics;
using System.Globalization;
using ICSharpCode.SharpZipLib.Zip.Compression;
using Talritix.NTag;

namespace Talritix.NTag.Processor.ID3
{
    /// <summary>
    /// Provides the ID3 tag processing
    /// </summary>
    [TagProcessorAttribute]
    class ID3Processor : ProcessorBase
    {
        #region Class Members and Constructor

        // overall refs
        private ID3CommonData id3com; // main common data object (for options etc)
        private FileStream stream = null; // the stream open on the MP3 file
        private string openFileName = null;
        private bool update = false; // are updates being processed?
        private bool started = false; // have we been started?
        private ResourceManager resman = null; // the resource manager for this assembly

        // active options
        private V2VersionType activeSaveV2Type;
        private bool activeSaveV1;
        private bool activeLogParsing = false;
        private bool activeLogUpdate = false;

        // parsing stuff
        private ParseResults results; // results
        private ID3Tag id3tag = null; // a reference to results.Tag as ID3Tag
        private FileMap map = null; // a refernce to results.Map
        private TagV1 v1 = null;
        public bool hasV1 = false; // tags are present?
        public bool hasV2 = false; // tags are present?
        public bool v2IsFooter = false; // true if the V2 tag is an ID3v2.4.0 footer
        public int v2HeaderOffset = -1; // the offset of the v2 header (relates to updating tags)
        public int endTagOffset = -1; // the end of the v2 tag offset from header but can be before sync bytes at end of mp3
        private byte[] buffer = null;
        public byte[] v2Header;
        private IID3FrameParser[] frameParsers = null;
        private IID3FrameParser unknownFrameParser = null;
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public ID3Processor()
        {
            id3com = ID3CommonData.Instance;
            resman = new ResourceManager(this.GetType().Namespace + ".id3", this.GetType().Assembly);
        }

        /// <summary>
        /// Called after all processors have been loaded and after Options are loaded (not on Librarian startup)
        /// </summary>
        public override void StartupProcessor()
        {
            // dynamically load frame parsers
            if (frameParsers == null) DynamicLoadFrameParsers();

            // we are started
            started = true;
        }

        /// <summary>
        /// Called when Librarian shuts down, after saving options
        /// </summary>
        public override void ShutdownProcessor()
        {
            UnloadFrameParsers();
            frameParsers = null;
            resman = null;
            started = false;
        }

        #endregion

        #region ITagProcessor Members

        /// <summary>
        /// Name of the processor
        /// </summary>
        public override string Name
        {
            get { return "ID3"; }
        }

        /// <summary>
        /// Decription for the procesor
        /// </summary>
        public override string Description
        {
            get { return "A processor for ID3 tags"; }
        }

        /// <summary>
        /// The priority for this tag processor
        /// </summary>
        public override int Priority
        {
            get { return 20; }
        }

        /// <summary>
        /// Check the file name is  a MP3 for ID3
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <returns>True for an ID3 file</returns>
        public override bool IsFileNameFamiliar(string fileName)
        {
            // When RecogniseTagExtension is off, the second entry duplicates ".mp3", so only .mp3
            // matches.
            string[] exts = { ".mp3", (id3com.Options.RecogniseTagExtension ? ".tag" : ".mp3") };
            return (Array.IndexOf(exts, Path.GetExtension(fileName).ToLower(CultureInfo.InvariantCulture)) >= 0);
        }

        /// <summary>
        /// Open the file and parse the tag headers
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <returns>A reference to the parsed tag</returns>
        public override ParseResults OpenParse(string fileName)
        {
            return this.OpenParse(fileName, false, id3com.Options.LogParsing, id3com.Options.LogUpdate);
        }

        /// <summary>
        /// Open the file and parse the tag headers
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <param name="update">Is this for an update?</param>
        /// <returns>A reference to the parsed tag</returns>
        public override ParseResults OpenParse(string fileName, bool update)
        {
            return this.OpenParse(fileName, update, id3com.Options.LogParsing, id3com.Options.LogUpdate);
        }

        /// <summary>
        /// Open the file and parse the tag headers
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <param name="update">Is this for an update?</param>
        /// <param name="logParsing">Logging options</param>
        /// <param name="logUpdate">Logging options</param>
        /// <returns>A reference to the parsed tag</returns>
        public override ParseResults OpenParse(string fileName, bool update, bool logParsing, bool logUpdate)
        {
            TagLogger.Trace(this, "OpenParse({0},{1}, {2},{3})", fileName, update, logParsing, logUpdate);
            activeLogParsing = logParsing;
            activeLogUpdate = logUpdate;
            // Parsing requires StartupProcessor to have run, because the frame parsers are only
            // loaded there.
            StateCheck(false);

            // close (just in case)
            this.Close();
            InnerFileOpen(fileName, update);
            openFileName = fileName;
            this.update = update;
            results = new ParseResults();
            id3tag = new ID3Tag();
            results.Tag = id3tag;
            results.Options = id3com.Options;

            FileInfo fi = new FileInfo(fileName);
            results.ProcessorName = this.Name;
            results.Picture = (System.Drawing.Bitmap)resman.GetObject("id3");
            // File sizes are kept as int, so all offsets in the map assume files under 2 GB.
            results.Map.FileSize = (int)fi.Length;
            results.Map.FileName = fi.FullName;
            results.Map.ReadOnly = !((fi.Attributes & FileAttributes.ReadOnly) == 0);
            results.Map.FileCreatedTimeUTC = fi.CreationTimeUtc;
            results.Map.FileModifiedTimeUTC = fi.LastWriteTimeUtc;
            this.map = results.Map;

            // find and scan the tags (with full detail)
            bool anyTags = FindID3Tags(true);

            // parse and add v2 tag metainformation
            ParseAndAddV2();

            // parse and add v1 tag metainformation
            ParseAndAddV1();

            // done
            if (!(hasV1 | hasV2))
            {
                map.AddSlice(new FileMapSlice(0, (int)fi.Length, SliceType.Data, "Full File"));
            }
            id3tag.V1Found = hasV1;
            id3tag.V2Found = hasV2;
            return results;
        }

        /// <summary>
        /// The status of the processor
        /// </summary>
        public override bool IsOpen
        {
            get { return stream != null; }
        }

        /// <summary>
        /// Close the parser and release all resources
        /// </summary>
        public override void Close()
        {
            if (stream != null)
            {
                InnerFileClose();
                stream = null;
            }
            openFileName = null;
        }

        /// <summary>
        /// Check if an update would result in a copy instead of an inplace update
        /// </summary>
        /// <param name="results">The tags</param>
        /// <returns>True if a copy is required</returns>
        public override bool UpdateCopyRequired(ParseResults results)
        {
            StateCheck(true);
            return InnerUpdate(results, false);
        }

        /// <summary>
        /// Write the tag contents information to the file
        /// </summary>
        /// <returns>bool indicating success</returns>
        public override bool Update(ParseResults results)
        {
            StateCheck(true);
            return InnerUpdate(results, true);
        }

        /// <summary>
        /// Get a tag buffer for copying to a new file when rebuilding files
        /// </summary>
        /// <param name="majorVersion">Major ID3 version</param>
        /// <param name="minorVersion">Minor ID3 version</param>
        /// <returns></returns>
        public override byte[] GetTagBuffer(int majorVersion, int minorVersion)
        {
            switch (majorVersion)
            {
                case 1:
                    switch (minorVersion)
                    {
                        case 1: return (v1 ?? new TagV1()).GenerateV1BufferFromFrames(results.Tag);
                    }
                    break;
                case 2:
                    switch (minorVersion)
                    {
                        case 3: return GetV2TagBytes(3);
                    }
                    break;
            }
            throw new NotSupportedException(string.Format("Create ID3 V{0}.{1} tag buffer", majorVersion, minorVersion));
        }

        /// <summary>
        /// Get a data buffer for copying to a new file when rebuilding files
        /// </summary>
        /// <param name="dataSliceIndex">The index of the buffer</param>
        /// <param name="offset">For reading into multiple outputs, the offset start here</param>
        /// <param name="length">How many bytes to read</param>
        /// <returns></returns>
        public override byte[] GetAudioBuffer(int dataSliceIndex, int offset, int length)
        {
            // there can only be 1 audio slice
            FileMapSlice[] slices = map.GetSlices(SliceType.Data);
            if (dataSliceIndex >= slices.Length) return null;
            FileMapSlice slice = slices[dataSliceIndex];
            if (length < 0) length = slice.Length;
            // offset is subtracted from the capped length, and the read starts offset bytes into
            // the slice. Example: slice length 1000, length -1, offset 200 reads the last 800 bytes
            // of the slice.
            int readLen = Math.Min(slice.Length, length) - offset;
            if (readLen < 0) throw new ArgumentOutOfRangeException(string.Format("Cannot copy {0}:{1} from {2} bytes", offset, length, slice.Length));
            int readcount = Read(slice.Offset + offset, readLen);
            byte[] output = new byte[readcount];
            // The bytes are copied out because buffer is reused by the next Read.
            System.Buffer.BlockCopy(buffer, 0, output, 0, readcount);
            return output;
        }

        public override IProcessorOptions Options
        {
            get { return id3com.Options; }
        }

        #endregion

        #region Internals

        private bool InnerUpdate(ParseResults results, bool update)
        {
            Trace(1, "InnerUpdateStream");

            #region Initial debug
            activeSaveV1 = id3com.Options.SaveV1;
            activeSaveV2Type = id3com.Options.SaveV2Version;

            if (!stream.CanWrite)
            {
                throw new NTagException("The file is open in readonly mode and cannot be updated");
            }
            if (activeSaveV2Type == V2VersionType.V22 || activeSaveV2Type == V2VersionType.V24)
            {
                throw new NTagException(string.Format("Update ID3 V{0} is not supported yet", activeSaveV2Type));
            }
            Trace(1, "saveV1={0} saveMajorV2Ver={1}", activeSaveV1, activeSaveV2Type);
            ID3Tag id3tag = (ID3Tag)results.Tag;
            FileMapSlice[] vslices = map.GetSlices(SliceType.Tag);
            FileMapSlice[] aslices = map.GetSlices(SliceType.Data);
            // Frames are sorted before the generator frame is updated and before GetV2TagBytes,
            // which sorts them again, so the write order is deterministic.
            id3tag.Frames.Sort();
            if (id3tag.Frames.Count == 0)
            {
                // no frames means no tag
                activeSaveV1 = false;
                activeSaveV2Type = V2VersionType.None;
            }
            else
            {
                UpdateGeneratorFrame();
                // UpdateGeneratorFrame can remove the generator frame when it is the only one, so
                // the count is checked again; an empty tag set writes neither V1 nor V2.
                if (id3tag.Frames.Count == 0)
                {
                    // no frames means no tag
                    activeSaveV1 = false;
                    activeSaveV2Type = V2VersionType.None;
                }
            }

            // generate a new v2 tag - which we will either write directly (or discard)
            byte[] newV2 = (activeSaveV2Type == V2VersionType.None ? null : GetV2TagBytes((int)activeSaveV2Type));

            // some assumptions..
            // Data is always one slice and only ever 0 (file start) or another slice (we copy around 0)
            // Tags are only ever at file start (V2) or file end (V1)
            if (aslices.Length > 1) throw new NTagException(string.Format("Updating an ID3 tag file with {0} data slices {1}", aslices.Length, map.ToString()));
            #endregion

            #region calculate copyRequired and stealV1

            // copyRequired is raised by each rule on its own and is never cleared again, so any
            // single rule forces a rewrite through the temporary file.
            bool copyRequired = false; // we don't care if it happens anyway in a copy
            bool stealV1 = false; // may only be possible for copy update
            Trace(1, "File had V2 {0} had V1 {1}, V2 size data {2} total {3}", hasV2, hasV1, id3tag.V2DataSize, id3tag.V2TotalSize);

            // rules to remove v2 requires a copy
            if (hasV2 && activeSaveV2Type == V2VersionType.None)
            {
                Trace(1, "Update copy required to remove an existing V2 tag");
                copyRequired = true;
            }

            // rules to add a v2 requires a copy
            if (!hasV2 && activeSaveV2Type != V2VersionType.None)
            {
                Trace(1, "Update copy required to write a new V2 tag");
                copyRequired = true;
            }

            // we have an in-place update - may require copy if v2 is a footer or change is too big
            if (hasV2 && activeSaveV2Type != V2VersionType.None)
            {
                // if it's a footer, require a copy to convert it to a header
                if (v2IsFooter)
                {
                    copyRequired = true;
                    Trace(1, "Update copy required to convert V2 tag footer at offset 0x{0:x} to a header tag", v2HeaderOffset);
                }
                else
                {
                    // do we have enough room
                    if (newV2.Length > id3tag.V2TotalSize)
                    {
                        copyRequired = true;
                        Trace(1, "Update copy required to write {0} bytes of V2 tag into {1} bytes", newV2.Length, id3tag.V2TotalSize);
                    }
                }
            }
            // V1 required to be written
            if (activeSaveV1 && !hasV1)
            {
                // there are two alternative - the file is too small or there is no space
                int available = 0;
                if (aslices.Length > 0) available = aslices[0].Length;
                if (available < TagV1.ID3V1TagLength)
                {
                    copyRequired = true;
                    Trace(1, "Update copy required to write a V1 into a {0} byte data slice", available);
                }
                else
                {
                    // The four-arm check works out whether the last 128 bytes of the audio slice
                    // can be reused for a V1 tag. Those bytes are read, and they only qualify if
                    // IsBufferFilled reports them as filled; otherwise a copy is needed.
                    int steal = aslices[0].Offset + aslices[0].Length - TagV1.ID3V1TagLength;
                    Read(steal, TagV1.ID3V1TagLength);
                    if (!NTagUtils.IsBufferFilled(buffer, 0, TagV1.ID3V1TagLength))
                    {
                        copyRequired = true;
                        Trace(1, "Update copy required to write a V1 tag (no room at data slice end 0x{0:x}:{1:x}", steal, TagV1.ID3V1TagLength);
                    }
                    else
                    {
                        Trace(1, "The V1 tag can be written into stolen 0x{0,2:x2} data bytes at offset 0x{1:x}", buffer[0], steal);
                        stealV1 = true; // we can do the steal trick for a copy (first time through we need lots of space)
                    }
                }
            }
            // When only the copy decision is wanted (UpdateCopyRequired), nothing is written and
            // no file is touched.
            if (!update) return copyRequired;
            #endregion

            // if we require a copy, we don't need to care about offsets etc
            if (copyRequired)
            {
                Trace(1, "copyRequired {0}, stealV1 {1}", copyRequired, stealV1);
                string tempName = string.Format("{0}.~tmp", stream.Name);
                string path = Path.Combine(tempName, tempName);
                Trace(1, "Using temporary file {0}", path);
                FileStream outStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                int v2Length = 0; // the padded V2 tag written, 0 for none
                try
                {
                    // write the header - in padding size blocks if writing an actual V2 tag
                    if (activeSaveV2Type != V2VersionType.None)
                    {
                        // calculate the greater of 2 blocks or padding rounded up size
                        double blocks = (double)newV2.Length / id3com.Options.PaddingSize + 0.5;
                        int paddedLength = (int)(id3com.Options.PaddingSize * Math.Ceiling(blocks));
                        byte[] paddedbuff = new byte[paddedLength];
                        NTagUtils.ZeroBuff(paddedbuff);
                        Buffer.BlockCopy(newV2, 0, paddedbuff, 0, newV2.Length);
                        Trace(1, "Writing V2 tag total size 0x{0:x} data size 0x{1:x}", paddedbuff.Length, newV2.Length);
                        outStream.Write(paddedbuff, 0, paddedbuff.Length);
                        v2Length = paddedbuff.Length;
                    }

                    // write the data in 1/2MB chunks
                    if (aslices.Length > 0)
                    {
                        int dataLength = aslices[0].Length;
                        // When a V1 tag is stolen, the last 128 audio bytes are left out so the
                        // appended V1 tag takes their place and the file does not grow.
                        if (stealV1) dataLength -= TagV1.ID3V1TagLength;
                        Debug.Assert(dataLength >= 0);
                        // The audio is copied in 524288-byte chunks followed by a remainder. Example:
                        // 1,200,000 bytes is 2 full chunks plus 151,424 bytes.
                        int loops = dataLength / 524288;
                        int remain = dataLength % 524288;
                        int offset = aslices[0].Offset;
                        Trace(1, "Writing data slice original size 0x{0:x} datalen 0x{1:x} BuffSize 0x{2:x} full=0x{3:x} remain=0x{4:x}", aslices[0].Length, dataLength, 524288, loops, remain);
                        for (int i = 0; i < loops; i++)
                        {
                            int readcount = Read(offset, 524288);
                            Debug.Assert(readcount == 524288);
                            Trace(1, "- Write 0x{0,8:x8} bytes from 0x{1,8:x8}", 524288, offset);
                            outStream.Write(buffer, 0, 524288);
                            offset += 524288;
                        }
                        if (remain > 0)
                        {
                            int readcount = Read(offset, remain);
                            Debug.Assert(readcount == remain);
                            Trace(1, "- Write 0x{0,8:x8} bytes from 0x{1,8:x8}", remain, offset);
                            outStream.Write(buffer, 0, remain);
                        }
                    }
                    if (activeSaveV1)
                    {
                        if (v1 == null) v1 = new TagV1();
                        byte[] v1Buffer = v1.GenerateV1BufferFromFrames(results.Tag);
                        Trace(1, "Writing V1 tag");
                        outStream.Write(v1Buffer, 0, TagV1.ID3V1TagLength);
                    }
                }
                finally
                {
                    outStream.Close();
                }
                Trace(1, "Closing {0}", openFileName);
                // The source stream must be closed before File.Delete and File.Move, because it
                // was opened with FileShare.None. It is then reopened so the processor keeps an
                // open stream on the new file.
                InnerFileClose();
                Trace(1, "Deleting {0}", openFileName);
                File.Delete(openFileName);
                Trace(1, "Moving {0} -> {1}", path, openFileName);
                File.Move(path, openFileName);
                Trace(1, "Re-opening {0}", openFileName);
                TagLogger.Info(this, "Updated '{0}' (copy required) V1={1} V2={2} stealV1={3}", openFileName, activeSaveV1, activeSaveV2Type, stealV1);
                InnerFileOpen(openFileName, update);
                // The map and the has* fields are set to describe the rewritten file, so a further
                // update on the open file works on its new layout.
                map = new FileMap();
                map.FileSize = (int)stream.Length;
                hasV2 = (v2Length > 0);
                v2IsFooter = false;
                hasV1 = activeSaveV1;
                id3tag.V2TotalSize = v2Length;
                if (hasV2) map.AddSlice(new FileMapSlice(0, v2Length, SliceType.Tag, "V2-Head"));
                if (hasV1) map.AddSlice(new FileMapSlice(map.FileSize - TagV1.ID3V1TagLength, TagV1.ID3V1TagLength, SliceType.Tag, "V1"));
            }
            else
            {
                // we may have to write a smaller tag - write zeroes to pad
                if (activeSaveV2Type != V2VersionType.None)
                {
                    // The in-place path always writes at offset 0 and fills the whole old tag
                    // area; the new tag is followed by zeroes up to V2TotalSize, so stale frame
                    // bytes never remain between the new tag and the audio.
                    byte[] zerobuff = new byte[id3tag.V2TotalSize];
                    Trace(1, "Updating V2 tag total size {0} with new data size {1} at file start", zerobuff.Length, newV2.Length);
                    NTagUtils.ZeroBuff(zerobuff);
                    Buffer.BlockCopy(newV2, 0, zerobuff, 0, newV2.Length);
                    Write(zerobuff, 0, zerobuff.Length);
                }
                // Write the Version 1 Tag (steal or overwrite)
                if (activeSaveV1)
                {
                    if (v1 == null) v1 = new TagV1();
                    byte[] v1Buffer = v1.GenerateV1BufferFromFrames(results.Tag);

                    int v1Offset = 0;
                    if (stealV1)
                    {
                        v1Offset = aslices[0].Offset + aslices[0].Length - TagV1.ID3V1TagLength;
                        Trace(1, "Writing V1 tag over stolen bytes at 0x{0:x}", v1Offset);
                        // the stolen bytes are a V1 tag from now on, for a further update
                        hasV1 = true;
                        map.AddSlice(new FileMapSlice(v1Offset, TagV1.ID3V1TagLength, SliceType.Tag, "V1"));
                    }
                    else
                    {
                        // Without a steal, the in-place path is only reached when a V1 tag already
                        // exists, so the last 128 bytes of the file are that tag.
                        v1Offset = (int)stream.Length - TagV1.ID3V1TagLength;
                        Trace(1, "Writing V1 tag over existing tag at 0x{0:x}", v1Offset);
                    }

                    Write(v1Buffer, v1Offset, TagV1.ID3V1TagLength);
                }
                else
                {
                    // erase the tag
                    if (hasV1)
                    {
                        byte[] v1Buffer = new byte[TagV1.ID3V1TagLength];
                        // When V1 is not wanted, the old tag is overwritten with the erase byte
                        // rather than truncated, because truncating the file would need a copy.
                        NTagUtils.FillBuff(v1Buffer, 0, -1, (byte)id3com.Options.V1TagEraseByte);
                        int v1Offset = (int)stream.Length - TagV1.ID3V1TagLength;
                        Trace(1, "Erasing V1 tag at 0x{0:x}", v1Offset);
                        Write(v1Buffer, v1Offset, v1Buffer.Length);
                    }
                }
                TagLogger.Info(this, "Updated '{0}' (in-place) V1={1} V2={2} stealV1={3}", openFileName, activeSaveV1, activeSaveV2Type, stealV1);
            }
            return copyRequired;
        }
        private void ParseAndAddV1()
        {
            Trace(0, "ParseAndAddV1 hasV1 {0}", hasV1);
            if (!hasV1) return;
            // For a file with only a V1 tag, the sizes are set to the fixed 128-byte V1 length so
            // size reporting is non-zero; a V2 tag found earlier keeps its own sizes.
            if (id3tag.V2DataSize == 0)
            {
                id3tag.V2DataSize = TagV1.ID3V1TagLength;
                id3tag.V2TotalSize = TagV1.ID3V1TagLength;
            }
            // MajorVer is 0 only when no V2 tag was parsed; a V2 version takes precedence over 1.
            if (id3tag.MajorVer == 0) id3tag.MajorVer = 1;
            v1.GenerateFrames(id3tag, false);
        }

        private void ParseAndAddV2()
        {
            Trace(0, "ParseAndAddV2 hasV2 {0}", hasV2);
            if (!hasV2) return;
            // from the header we get the data size
            int v2DataSize = NTagUtils.SizeFromSynchSafe(v2Header, 6, 4);
            id3tag.V2DataSize = ID3Metrics.ID3V2HeaderLength + v2DataSize;
            if (v2DataSize < 0 || id3tag.V2DataSize > stream.Length)
            {
                throw new NTagException(string.Format("ID3V2 tag size 0x{0:x} exceeds the file length 0x{1:x}", id3tag.V2DataSize, stream.Length));
            }

            // either we have a footer or a header
            int headerStart = 0;
            // FindID3Tags sets v2HeaderOffset to 0 for a tag at the file start and to the footer's
            // offset for a footer, so a value above zero means a footer. The tag is then taken as
            // the V2DataSize bytes that end at the footer.
            if (v2HeaderOffset > 0)
            {
                // Example: a footer at 0x5000 with synch-safe size 0x100 gives V2DataSize 0x10A
                // and a header start of 0x4EF6.
                headerStart = v2HeaderOffset - id3tag.V2DataSize;
                if (headerStart < 0)
                {
                    throw new NTagException(string.Format("ID3V2 footer at 0x{0:x} describes a tag of 0x{1:x} bytes before the file start", v2HeaderOffset, id3tag.V2DataSize));
                }
                id3tag.V2TotalSize = id3tag.V2DataSize;
                map.AddSlice(new FileMapSlice(headerStart, id3tag.V2DataSize + ID3Metrics.ID3V2HeaderLength, SliceType.Tag, "V2-Tail"));
            }
            else
            {
                // To work out the total size (including padding), we need to scan through the buffers and find an audio header...
                // We use an overlap within the buffer to make sure we find all sync bits properly spanning buffers
                id3tag.V2TotalSize = 0;
                Trace(0, "Start looking for audio sync from 0x{0:x}", id3tag.V2DataSize);
                int syncOffset = id3tag.V2DataSize;
                while (true)
                {
                    // The scan reads in 10240-byte blocks from the end of the declared tag data,
                    // and stops when a read returns nothing at end of file.
                    int readLen = Read(syncOffset, 10240);
                    if (readLen == 0)
                    {
                        break;
                    }
                    // Starting at 1 lets each test look back at buffer[i - 1]. The first byte that
                    // is 0xFF and followed by a byte of 0xE0 or more is taken as the audio start,
                    // and everything before it, padding included, counts as the tag's total size.
                    for (int i = 1; i < readLen; i++)
                    {
                        // look for an audio header
                        if ((buffer[i - 1] == 0xFF) && (buffer[i] >= 0xe0))
                        {
                            // V2TotalSize is measured from file offset 0, because the header-style
                            // tag always starts the file; it is the offset of the 0xFF byte.
                            id3tag.V2TotalSize = syncOffset + i - 1;
                            Trace(0, "Audio sync found at 0x{0:x}", id3tag.V2TotalSize);
                            break;
                        }
                    }
                    if (id3tag.V2TotalSize > 0) break;
                    // Advancing by one byte less than the block size keeps the last byte of this
                    // block as the first byte of the next read, so a 0xFF at the very end of one
                    // block still pairs with the byte that follows it. Example: reads at 0x100,
                    // then 0x100 + 10239, and so on.
                    syncOffset += 10240 - 1;
                }
                // If no sync was found, zero is used as the marker for that, and the tag is
                // treated as having no padding.
                if (id3tag.V2TotalSize == 0)
                {
                    Trace(0, "Audio sync not found, assuming total size = data size 0x{0:x}", id3tag.V2DataSize);
                    id3tag.V2TotalSize = id3tag.V2DataSize;
                }
                map.AddSlice(new FileMapSlice(0, id3tag.V2TotalSize, SliceType.Tag, "V2-Head"));
            }

            // bring the tag into the buffer and parse it
            Read(headerStart, id3tag.V2DataSize);
            ParseV2xTag();
        }

        private void ParseV2xTag()
        {
            // The version bytes come from the saved header copy, because buffer may already hold
            // later reads.
            id3tag.MajorVer = v2Header[3];
            id3tag.MinorVer = v2Header[4];
            switch (id3tag.MajorVer)
            {
                case 2: ParseMajorVer2Tag(); break;
                case 3: ParseMajorVer34Tag(); break;
                case 4: ParseMajorVer34Tag(); break;
                default:
                    throw new NTagException(string.Format("{0} Processor does not support the ID3V2.{1}.{2} Tag version", Name, id3tag.MajorVer, id3tag.MinorVer));
            }
        }

        private void ParseMajorVer2Tag()
        {
            Trace(0, "ParseMajorVer2Tag");
            int pos = 0; // always starts from the start

            // Process flags - ID3 v2.2 tags have unsync and compression in the header
            id3tag.Unsynch = ((buffer[5] & 0x80) == 0 ? false : true);
            id3tag.Compress = ((buffer[5] & 0x40) == 0 ? false : true);
            Trace(0, " V2 unsynch={0} compress={1}", id3tag.Unsynch, id3tag.Compress);
            if (id3tag.Compress)
            {
                throw new NTagException(string.Format("ID3V2.{0}.{1} Tag compression not supported", id3tag.MajorVer, id3tag.MinorVer));
            }

            // work out the ending offset, by getting the Size and subtracting both from the start offset of the whole tag
            // the buffer - need to remove the 10 header bytes to get the actual tag data size and add those back
            id3tag.Size = NTagUtils.SizeFromSynchSafe(buffer, 6, 4);
            // The end offset is relative to the start of the buffer: the 10-byte header plus the
            // declared size.
            endTagOffset = ID3Metrics.ID3V2HeaderLength + id3tag.Size;
            Trace(0, " V2 size bytes {0} unsync to {1} (0x{1:x}) endTagOffset 0x{2:x}", NTagUtils.PrintByteArray(buffer, 6, 4), id3tag.Size, endTagOffset);
            // This rejects a declared size that is negative or larger than what is in the buffer,
            // before any frame is indexed.
            CheckTagEnd();

            // move pos after the header to the first frame
            pos += ID3Metrics.ID3V2HeaderLength;
            int frameCount = 0;

            // keep looking until the BUFFER length is reached - NOT the specified tagged size
            // note the spec says extended header is "optional"
            while (pos < endTagOffset)
            {
                // The loop condition stops at once for a tag of exactly 10 bytes (no frames); later
                // the end is checked after parsing each frame. CheckFrameLength is the guard
                // against running past the tag end.
                string id3id = NTagUtils.StringFromBytes(buffer, pos, 3);
                // version 2.2 has a three byte id and 3 byte length
                int frameLen = NTagUtils.BigBytes3ToInt32(buffer, pos + 3) + ID3Metrics.V22FrameHeaderLength;
                CheckFrameLength(id3id, pos, frameLen, ID3Metrics.V22FrameHeaderLength);
                ParseFrame(id3id, pos, frameLen, id3tag.Unsynch);
                pos += frameLen;
                if (pos >= endTagOffset)
                {
                    Trace(0, " End Loop: offset 0x{0,4:x4} reached endTagOffset 0x{1,4:x4}", pos, endTagOffset);
                    break;
                }
                // A zero byte where a frame ID should be means padding has started.
                if (buffer[pos] == 0)
                {
                    Trace(0, " End Loop: hit zero at offset 0x{0,4:x4} before endTagOffset 0x{1,4:x4}", pos, endTagOffset);
                    break;
                }
                frameCount++;
            }
        }

        private void ParseMajorVer34Tag()
        {
            Trace(0, "ParseMajorVer34Tag");
            int pos = 0; // always starts from the start

            // Process flags - ID3 v2.3 and v2.4 tags have unsync, extended and experimental in the header
            id3tag.Unsynch = ((buffer[5] & 0x80) == 0 ? false : true);
            id3tag.Extended = ((buffer[5] & 0x40) == 0 ? false : true);
            id3tag.Experimental = ((buffer[5] & 0x20) == 0 ? false : true);
            Trace(0, " V3/4 unsynch={0} extended={1} experimental={2}", id3tag.Unsynch, id3tag.Extended, id3tag.Experimental);
            if (id3tag.MajorVer == 4)
            {
                id3tag.Footer = ((buffer[5] & 0x10) == 0 ? false : true);
                Trace(0, " V4 footer={0}", id3tag.Footer);
            }

            // work out the ending offset, by getting the Size and subtracting both from the start offset of the whole tag
            // the buffer - need to remove the 10 header bytes to get the actual tag data size and add those back
            id3tag.Size = NTagUtils.SizeFromSynchSafe(buffer, 6, 4);
            endTagOffset = ID3Metrics.ID3V2HeaderLength + id3tag.Size;
            Trace(0, " V3/4 size bytes {0} unsync to {1} (0x{1:x}) endTagOffset 0x{2:x}", NTagUtils.PrintByteArray(buffer, 6, 4), id3tag.Size, endTagOffset);
            CheckTagEnd();

            // move pos after the header
            pos += ID3Metrics.ID3V2HeaderLength;

            // parse any extended bits
            if (id3tag.Extended)
            {
                switch (id3tag.MajorVer)
                {
                    case 3: pos += ParseV3ExtendedHeader(pos); break;
                    case 4: pos += ParseV4ExtendedHeader(pos); break;
                }
            }
            int frameCount = 0;

            // keep looking until the BUFFER length is reached - NOT the specified tagged size
            while (true)
            {
                if (pos >= endTagOffset)
                {
                    Trace(0, " End Loop: offset 0x{0,4:x4} reached endTagOffset 0x{1,4:x4}", pos, endTagOffset);
                    break;
                }
                if (buffer[pos] == 0)
                {
                    Trace(0, " End Loop: hit zero at offset 0x{0,4:x4} before endTagOffset 0x{1,4:x4}", pos, endTagOffset);
                    break;
                }
                // Trailing NULs and spaces are trimmed before the ID is matched against
                // ValidFrameIDPattern.
                string id3id = NTagUtils.StringFromBytes(buffer, pos, 4).TrimEnd("\0 ".ToCharArray());
                if (!System.Text.RegularExpressions.Regex.Match(id3id, id3com.Options.ValidFrameIDPattern).Success)
                {
                    string message = string.Format("Invalid ID3 Frame ID '{0}' at buffer offset 0x{1:x}", id3id, pos);
                    TagLogger.Error(this, message);
                    // A bad ID either ends parsing quietly, keeping the frames already read, or
                    // aborts the whole parse with an exception, depending on StopLoadBadID.
                    if (id3com.Options.StopLoadBadID)
                    {
                        Trace(0, " end parsing for bad frame ID (possible tag corruption)");
                        break;
                    }
                    else
                    {
                        throw new NTagException(message);
                    }
                }

                // v2.3/2.4 frame headers are 10 bytes: a 4-byte ID, a 4-byte size (plain
                // big-endian in v2.3, synch-safe in v2.4), and 2 flag bytes.
                int frameLen = (id3tag.MajorVer == 4 ? NTagUtils.SizeFromSynchSafe(buffer, pos + 4, 4) : NTagUtils.BigBytesToInt32(buffer, pos + 4)) + 10;
                CheckFrameLength(id3id, pos, frameLen, 10);
                ParseFrame(id3id, pos, frameLen, id3tag.Unsynch);
                pos += frameLen;
                frameCount++;
            }
        }

        private int ParseV3ExtendedHeader(int offset)
        {
            // this should be safe synch (but apparently isn't sometimes)
            int size = NTagUtils.BigBytesToInt32(buffer, offset);
            // The extended header's size field does not count its own 4 bytes, so the header
            // occupies size + 4 bytes; both the check and the return value use that total.
            if (size < 0 || size + 4 > endTagOffset - offset)
            {
                throw new NTagException(string.Format("Invalid ID3V2.3 extended header length 0x{0:x} at buffer offset 0x{1:x}", size, offset));
            }
            int headerPadSize = NTagUtils.BigBytesToInt32(buffer, offset + 6);
            Trace(0, "V2.3 extended header offset 0x{0:x} length 0x{1:x} pad length 0x{2:x} dump {3}", offset, size, headerPadSize, NTagUtils.BytesToStringhex(buffer, offset, size + 4));
            bool hasCRC = ((buffer[offset + 4] & 0x80) == 0 ? false : true);
            if (hasCRC)
            {
                int crc32 = NTagUtils.BigBytesToInt32(buffer, offset + 10);
                Trace(0, "V2.3 extended header crc 0x{0,8:x8}", crc32);
            }
            return size + 4; // why 4 lost bytes?
        }

        private int ParseV4ExtendedHeader(int offset)
        {
            // this should be safe synch (but apparently isn't sometimes)
            TagLogger.Warn(this, "Parsing an ID3 V2.4 extended header is not supported yet");
            int size = NTagUtils.SizeFromSynchSafe(buffer, offset, 4);
            // Here the synch-safe size is returned as is, without the extra 4 bytes added in the
            // V3 case.
            if (size < 0 || size > endTagOffset - offset)
            {
                throw new NTagException(string.Format("Invalid ID3V2.4 extended header length 0x{0:x} at buffer offset 0x{1:x}", size, offset));
            }
            Trace(0, "Skip parsing V2.4 extended header offset 0x{0:x} length 0x{1:x}", offset, size);
            return size;
        }

        private byte[] GetV2TagBytes(int majorVer)
        {
            // we only handle v2.3.0
            MemoryStream output = new MemoryStream(4096);
            ID3Utils.WriteEncodedString(ID3Metrics.TagHeaderEyeCatcher, FrameEncoding.ASCII, false, false, output);
            output.WriteByte(3); // Version 2.3...
            output.WriteByte(0); // ...Revision 0
            output.WriteByte(0); // no flags
            // The size is first written as zeroes and patched after all frames are written, as a
            // synch-safe count that excludes the 10 header bytes. The sum variable is not used for
            // that.
            output.Write(new byte[]{0,0,0,0}, 0, 4); // wrtie the tag size (reset when we know it)
            int sum = ID3Metrics.ID3V2HeaderLength;
            id3tag.Frames.Sort();
            for (int i = 0; i < id3tag.Frames.Count; i++)
            {
                IMetaFrame frame = id3tag.Frames[i];
                // allow each parser to write a v2.3.0 frame
                for (int j = 0; j < frameParsers.Length; j++)
                {
                    sum += frameParsers[j].WriteID3Frame(majorVer, frame, output);
                }
                // fallback to allow the unknown frame parser to write out any unknown frames
                sum += unknownFrameParser.WriteID3Frame(majorVer, frame, output);
            }
            byte[] outputBuff = output.ToArray();
            output.Close();
            NTagUtils.SizeToSyncSafe(outputBuff.Length - ID3Metrics.ID3V2HeaderLength, outputBuff, 6, 4);
            return outputBuff;
        }

        /// <summary>
        /// Update the generator frame to add all information
        /// </summary>
        private void UpdateGeneratorFrame()
        {
            // find the generator frame (removed if it is the only frame or is not to be saved)
            IMetaFrame[] frames = id3tag.Frames.GetFramesByID(FrameID.UserText);
            TextFrame generatorFrame = null;
            // The as-cast assumes every UserText frame is a TextFrame; any other type gives a null
            // tf and a NullReferenceException on the Description check.
            Array.ForEach(frames, delegate(IMetaFrame arg)
            {
                TextFrame tf = arg as TextFrame;
                if (tf.Description == "TagGenerator")
                {
                    generatorFrame = tf;
                    if (id3tag.Frames.Count == 1 || !id3com.Options.SaveTagGeneratorFrame)
                    {
                        id3tag.Frames.Remove(generatorFrame);
                    }
                }
            });

            // dont add a new one
            if (!id3com.Options.SaveTagGeneratorFrame) return;

            System.Reflection.Assembly asm = this.GetType().Assembly;
            string myTitle = GetAttr(asm, typeof(System.Reflection.AssemblyTitleAttribute), "Title");
            string myProduct = GetAttr(asm, typeof(System.Reflection.AssemblyProductAttribute), "Product");
            string myGuid = GetAttr(asm, typeof(System.Runtime.InteropServices.GuidAttribute), "Value");
            string myVer = asm.GetName().Version.ToString();
            string myUrl = GetAttr(asm, typeof(SupportUrlAttribute), "Url");
            string val = string.Format("LibraryTitle={0},LibraryProduct={1},LibraryGuid={2},LibraryVersion={3},Url={4}", myTitle, myProduct, myGuid, myVer, myUrl);
            // The entry assembly can be null, for example when the code is hosted from unmanaged
            // code, so the application fields are only added when it exists.
            asm = System.Reflection.Assembly.GetEntryAssembly();
            if (asm != null)
            {
                string appTitle = GetAttr(asm, typeof(System.Reflection.AssemblyTitleAttribute), "Title");
                string appProduct = GetAttr(asm, typeof(System.Reflection.AssemblyProductAttribute), "Product");
                string appGuid = GetAttr(asm, typeof(System.Runtime.InteropServices.GuidAttribute), "Value");
                string appVer = (asm == null ? null : asm.GetName().Version.ToString());
                val = string.Format("{0},AppTitle={1},AppProduct={2},AppGuid={3},AppVersion={4}", val, appTitle, appProduct, appGuid, appVer);
            }
            if (generatorFrame == null)
            {
                generatorFrame = new TextFrame(FrameID.UserText);
                generatorFrame.Description = "TagGenerator";
                generatorFrame.Text = val;
                id3tag.Frames.Add(generatorFrame);
            }
            else
            {
                generatorFrame.Text = val;
            }
        }

        private string GetAttr(System.Reflection.Assembly asm, Type attrType, string propertyName)
        {
            if (asm == null) return null;
            object[] attrs = asm.GetCustomAttributes(attrType, false);
            if (attrs.Length > 0)
            {
                // This takes the first attribute only and assumes the named property exists and is
                // not null.
                return attrs[0].GetType().GetProperty(propertyName).GetValue(attrs[0], null).ToString();
            }
            return null;
        }
        #region Frames

        private void CheckTagEnd()
        {
            if (id3tag.Size < 0 || endTagOffset > buffer.Length)
            {
                throw new NTagException(string.Format("ID3V2 tag end 0x{0:x} lies outside the tag data read (0x{1:x} bytes)", endTagOffset, buffer.Length));
            }
        }

        private void CheckFrameLength(string id3id, int frameOffset, int frameLen, int headerLen)
        {
            // A frame must at least hold its own header, and must end within the tag.
            if (frameLen < headerLen || frameLen > endTagOffset - frameOffset)
            {
                throw new NTagException(string.Format("Invalid ID3 Frame length 0x{0:x} for '{1}' at buffer offset 0x{2:x} (tag end 0x{3:x})", frameLen, id3id, frameOffset, endTagOffset));
            }
        }

        private bool ParseFrame(string id3id, int frameOffset, int frameLen, bool unsynch)
        {
            Trace(0, "ParseFrame V2.{0}.{1} ID '{2}' offset 0x{3,4:x4} len 0x{4,4:x4} {5}", id3tag.MajorVer, id3tag.MinorVer, id3id, frameOffset, frameLen, NTagUtils.PrintByteArray(buffer, frameOffset, frameLen, 64));
            for (int i = 0; i < frameParsers.Length; i++)
            {
                if (frameParsers[i].ParseID3Frame(id3tag.MajorVer, id3id, buffer, frameOffset, frameLen, unsynch, id3tag))
                {
                    return true;
                }
            }
            // Frames that no registered parser claims are still kept, through the unknown parser,
            // so they can be written back on save.
            unknownFrameParser.ParseID3Frame(id3tag.MajorVer, id3id, buffer, frameOffset, frameLen, unsynch, id3tag);
            return false;
        }

        /// <summary>
        /// Handle notification from frame parsers of a malformed (e.g. 0 length) frame
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrameParser_OnMalformedFrame(object sender, MalformedFrameEventArgs e)
        {
            string msg = string.Format("{0} - {1}", stream.Name, e.Message);
            // Depending on the ThrowOnMalformedFrame option, a malformed frame either aborts the
            // parse (the exception passes out of the parser's event) or is only logged.
            if (id3com.Options.ThrowOnMalformedFrame)
            {
                throw new NTagException(msg);
            }
            else
            {
                TagLogger.Warn(sender, msg);
            }
        }

        #endregion
        #region File

        /// <summary>
        /// Open the stream based on the stored filename - sets the stream
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <param name="update">Is this for an update?</param>
        private void InnerFileOpen(string fileName, bool update)
        {
            try
            {
                // Update mode opens with FileShare.None so no other process can read or write
                // while tag bytes are rewritten; read mode lets other readers share the file.
                if (update)
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                else
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException ex)
            {
                throw new NTagException(string.Format("IO Error accessing '{0}'", fileName), ex);
            }
            catch (UnauthorizedAccessException uex)
            {
                throw new NTagException(string.Format("Unauthorised access '{0}'", fileName), uex);
            }
            catch (System.Security.SecurityException sex)
            {
                throw new NTagException(string.Format("Security Error accessing '{0}'", fileName), sex);
            }
        }

        private void InnerFileClose()
        {
            stream.Close();
        }

        #endregion
        #region ID3 handling

        /// <summary>
        /// Find the ID3V1 and ID3V2 tags for the open file
        /// </summary>
        /// <param name="silent">If true, do not trace the tags found</param>
        /// <returns>True if any tag was found</returns>
        private bool FindID3Tags(bool silent)
        {
            hasV1 = false;
            hasV2 = false;
            v2IsFooter = false;
            v1 = null;
            v2HeaderOffset = -1;
            v2Header = null;

            // look for a V1 tag at the end of the file
            if (stream.Length >= TagV1.ID3V1TagLength)
            {
                int offset = (int)stream.Length - TagV1.ID3V1TagLength;
                Read(offset, TagV1.ID3V1TagLength);
                v1 = TagV1.LoadFromBuffer(buffer, offset);
                if (v1 != null)
                {
                    hasV1 = true;
                    id3tag.AddVersion(v1.TagVersion);
                    id3tag.IncrementTagCount();
                    if (!silent) Trace(0, v1.ToString());
                    if (map != null) map.AddSlice(new FileMapSlice(offset, TagV1.ID3V1TagLength, SliceType.Tag, "V1"));
                }
            }

            // got to be big enough for another header
            if (stream.Length >= ID3Metrics.ID3V2HeaderLength)
            {
                Read(0, ID3Metrics.ID3V2HeaderLength);

                // try to parse a front tag
                string id3 = NTagUtils.StringFromBytes(buffer, 0, ID3Metrics.TagHeaderEyeCatcher.Length);
                if (id3 == ID3Metrics.TagHeaderEyeCatcher)
                {
                    hasV2 = true;
                    // The reported version is 2 + major/10. Example: major byte 3 gives 2.3.
                    id3tag.AddVersion(2 + buffer[3] / 10.0m);
                    id3tag.IncrementTagCount();
                    v2HeaderOffset = 0;
                    v2Header = new byte[ID3Metrics.ID3V2HeaderLength];
                    Buffer.BlockCopy(buffer, 0, v2Header, 0, v2Header.Length);
                    if (!silent) Trace(0, "ID3V2.{0}.{1} Header found at {2}", buffer[3], buffer[4], v2HeaderOffset);
                    // A header at the file start wins; when it is found, no footer search is made.
                    return true;
                }

                // try to parse a rear tag
                // the 10 bytes before the V1 tag (or the end of the file) may be a V2 footer
                int footerOffset = (int)stream.Length - (hasV1 ? TagV1.ID3V1TagLength : 0) - ID3Metrics.ID3V2HeaderLength;
                if (footerOffset >= 0)
                {
                    Read(footerOffset, ID3Metrics.ID3V2HeaderLength);

                    // note reversed: V2 footer
                    id3 = NTagUtils.StringFromBytes(buffer, 0, ID3Metrics.TagFooterEyeCatcher.Length);
                    if (id3 == ID3Metrics.TagFooterEyeCatcher)
                    {
                        hasV2 = true;
                        v2IsFooter = true;
                        id3tag.AddVersion(2 + buffer[3] / 10.0m);
                        id3tag.IncrementTagCount();
                        v2HeaderOffset = footerOffset;
                        v2Header = new byte[ID3Metrics.ID3V2HeaderLength];
                        Buffer.BlockCopy(buffer, 0, v2Header, 0, v2Header.Length);
                        if (!silent) Trace(0, "ID3V2.{0}.{1} Footer found at {2}", this.buffer[3], this.buffer[4], v2HeaderOffset);
                        return true;
                    }
                }
            }
            return hasV1 || hasV2;
        }

        #endregion

        #region Frame Parsers

        /// <summary>
        /// Dynamic loading of frame parser support
        /// </summary>
        void DynamicLoadFrameParsers()
        {
            unknownFrameParser = new ID3UnknownFrameParser();
            unknownFrameParser.OnMalformedFrame += new MalformedFrameEventHandler(FrameParser_OnMalformedFrame);

            // dynamic loading
            List<IID3FrameParser> parsers = new List<IID3FrameParser>();
            Type[] types = this.GetType().Assembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                ID3FrameParserAttribute[] atts = (ID3FrameParserAttribute[])types[i].GetCustomAttributes(typeof(ID3FrameParserAttribute), false);
                // Each type carrying exactly one ID3FrameParserAttribute is instantiated through
                // its parameterless constructor, and its malformed-frame event is routed to this
                // processor.
                if (atts.Length == 1)
                {
                    IID3FrameParser parser = (IID3FrameParser)Activator.CreateInstance(types[i]);
                    parser.OnMalformedFrame += new MalformedFrameEventHandler(FrameParser_OnMalformedFrame);
                    parsers.Add(parser);
                }
            }
            this.frameParsers = parsers.ToArray();
        }

        void UnloadFrameParsers()
        {
        }

        #endregion

        /// <summary>
        /// Check the state of the processor
        /// </summary>
        /// <param name="checkHaveStream">If True, and the stream is null, throw with "opened" error</param>
        void StateCheck(bool checkHaveStream)
        {
            if (!started) throw new NTagException("The ID3 tag processor has not been started");
            if (checkHaveStream && stream == null) throw new NTagException("The ID3 tag processor does not have a file open");
        }

        /// <summary>
        /// Every read goes into the shared field buffer starting at index 0, so each call
        /// overwrites whatever the previous read left there; callers must consume or copy the bytes
        /// before the next Read. The buffer only grows, in 10240-byte blocks: a request for 10
        /// bytes allocates 10240, and a request for 524288 allocates 524288 (exactly 512 blocks).
        /// The return value is the count actually read, which is smaller than length near the end
        /// of the file.
        /// </summary>
        private int Read(long offset, int length)
        {
            // ensure a reader of at least the give length exists
            if (buffer == null || buffer.Length < length)
            {
                // ensure the read is always of a blocked size
                double blockdouble = (double)length / 10240d;
                long newlen = (int)Math.Ceiling(blockdouble) * 10240;
                this.buffer = new byte[newlen];
            }
            stream.Seek(offset, SeekOrigin.Begin);
            return stream.Read(buffer, 0, length);
        }

        /// <summary>
        /// The length argument is not used; the whole of the passed array is written at offset.
        /// Callers therefore always pass an array whose size equals the region they mean to
        /// overwrite.
        /// </summary>
        private void Write(byte[] buffer, long offset, int length)
        {
            if (buffer == null) return;
            stream.Seek(offset, SeekOrigin.Begin);
            stream.Write(buffer, 0, buffer.Length);
        }
        private void Trace(int category, string format, params object[] args)
        {
            // Category 0 is parse tracing and category 1 is update tracing, each gated by its own
            // log option for the current OpenParse call.
            if (category == 0 && !activeLogParsing) return;
            if (category == 1 && !activeLogUpdate) return;
            TagLogger.Trace(this, format, args);
        }

        #endregion
    }
}
