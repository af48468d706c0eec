using Talritix.TagCommon;

namespace Talritix.NTag
{
    /// <summary>
    /// Frames starts at 1, so an unset zero value matches no member.
    /// </summary>
    public enum EventTimestampFormat { Frames = 1, Milliseconds }

    /// <summary>
    /// Undefined is zero, so a default TriState means unset rather than False.
    /// </summary>
    public enum TriState { Undefined = 0, False, True }

    public interface ISaveOptions
    {
        string Print();
    }

    public abstract class SaveOptionsBase : ISaveOptions
    {
        #region ISaveOptions Members

        public virtual string Print()
        {
            return "No Options";
        }

        #endregion
    }

    /// <summary>
    /// A tag read by a processor: its frames and the format versions found in the file.
    /// </summary>
    public interface ITag
    {
        IFrameSet Frames { get; }
        decimal[] Versions { get; }
        string Print();
    }

    /// <summary>
    /// The ordered set of meta frames of a tag.
    /// </summary>
    public interface IFrameSet
    {
        int Count { get; }
        IMetaFrame this[int index] { get; }
        void Add(IMetaFrame frame);
        bool Remove(IMetaFrame frame);
        void Clear();
        /// <summary>Sorts the frames by FrameID; frames with the same ID keep their order.</summary>
        void Sort();
        /// <summary>A snapshot of the frames in their current order.</summary>
        IMetaFrame[] GetFrames();
        IMetaFrame[] GetFramesByID(FrameID id);
        T[] GetFramesByType<T>();
        IMetaFrame GetFirstFrameByID(FrameID id);
        T GetFirstFrameByID<T>(FrameID id);
        TextFrame GetFirstTextFrame(FrameID id);
        int GetFrameIDCount(FrameID id);
        string Print();
    }

    /// <summary>
    /// A single frame of a tag, plus the header state of the external format it came from so a
    /// processor can write it back the same way.
    /// </summary>
    public interface IMetaFrame
    {
        FrameID ID { get; set; }
        bool Unsynch { get; set; }
        int ExternalVersion { get; set; }
        string ExternalID { get; set; }
        int ExternalOffset { get; set; }
        bool TagAlterDiscard { get; set; }
        bool FileAlterDiscard { get; set; }
        bool ReadOnly { get; set; }
        bool Compressed { get; set; }
        bool Encrypted { get; set; }
        bool Grouped { get; set; }
        int EncryptID { get; set; }
        int GroupID { get; set; }
        /// <summary>Processor data carried along with the frame (e.g. its raw bytes).</summary>
        object Luggage { get; set; }
    }

    /// <summary>
    /// Turns a [FrameData] member of a frame into a hash and a canonical string.
    /// </summary>
    public interface IFrameDataConverter
    {
        int GetDataHash(string name, object data);
        string GetDataString(string name, object data, bool fullExpand);
    }

    /// <summary>
    /// A tag processor plug-in: it recognises, parses and updates the tags of one family of files.
    /// </summary>
    public interface ITagProcessor
    {
        string Name { get; }
        string Description { get; }
        /// <summary>Lower numbers are tried first.</summary>
        int Priority { get; }
        void StartupProcessor();
        void ShutdownProcessor();
        bool IsFileNameFamiliar(string fileName);
        ParseResults OpenParse(string fileName);
        ParseResults OpenParse(string fileName, bool update);
        ParseResults OpenParse(string fileName, bool update, bool logParsing, bool logUpdate);
        bool IsOpen { get; }
        void Close();
        bool UpdateCopyRequired(ParseResults results);
        bool Update(ParseResults results);
        byte[] GetTagBuffer(int major, int minor);
        byte[] GetAudioBuffer(int dataSliceIndex, int offset, int length);
        IProcessorOptions Options { get; }
    }

    /// <summary>
    /// Options of a tag processor, set by name and edited in a property grid.
    /// </summary>
    public interface IProcessorOptions : System.ComponentModel.IEditableObject
    {
        void SetOption(string name, object value);
    }
}
