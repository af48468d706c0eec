using System;

namespace Talritix.NTag.FramesManager
{
    /// <summary>
    /// Marks an editor class with the frame it edits; it applies to classes only, once per frame
    /// the class edits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class FrameEditorAttribute : Attribute
    {
        private FrameID frameID;

        public FrameEditorAttribute(FrameID frameID)
        {
            this.frameID = frameID;
        }

        public FrameID MetaFrameID
        {
            get { return frameID; }
        }
    }
}
