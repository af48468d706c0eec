#region

using System.Drawing;

#endregion

namespace Talritix.Onyx5.Plugin.GridViewer {
    /// <summary>
    /// This class contains all information pertaining to a tag, namely the processor it belongs to, the version,
    /// and image.
    /// </summary>
    internal sealed class TagImageDef {
        public string processorName;
        public decimal v2ver;
        public Bitmap bmp;

        /// <summary>
        /// Both flags stay false unless the five-argument constructor or a caller sets them.
        /// </summary>
        public bool verMatch = false;
        public bool v1 = false;

        /// <summary>
        /// Leaves processorName and bmp null and v2ver at zero, so callers using this constructor
        /// must set those fields themselves.
        /// </summary>
        public TagImageDef() {
        }

        public TagImageDef(string processorName, bool verMatch, bool v1, decimal v2ver, Bitmap bmp) {
            this.processorName = processorName;
            this.verMatch = verMatch;
            this.v1 = v1;
            this.v2ver = v2ver;
            this.bmp = bmp;
        }
    }
}
