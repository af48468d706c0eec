using System;

namespace Talritix.NTag.FramesManager
{
    /// <summary>
    /// Marks an editor class with the frame it edits; it applies to classes only and, by default,
    /// once per class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FrameEditorAttribute : Attribute
    {
        private FrameID frameID;

        public FrameEditorAttribute(FrameID frameID)
        {
            this.frameID = frameID;
        }

        public FrameID FrameID
        {
            get { return frameID; }
        }
    }
}
