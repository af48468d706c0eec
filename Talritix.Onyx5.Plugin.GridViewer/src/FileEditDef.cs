#region

using System;

#endregion

namespace Talritix.Onyx5.Plugin.GridViewer {
    /// <summary>
    /// This class defines a file editor.
    /// </summary>
    public class FileEditDef {
        public Type editorClass;
        /// <summary>
        /// The only constructor always assigns editorIndex, so this -1 never survives construction.
        /// </summary>
        public int editorIndex = -1;

        public FileEditDef(int editorIndex, Type editorClass) {
            this.editorIndex = editorIndex;
            this.editorClass = editorClass;
        }
    }
}
