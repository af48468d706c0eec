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


}
