/*
 * Event data an editor sends when it closes: its window bounds and its editor index. The index
 * stays -1 if the parameterless constructor is used. BigEditorWindow fills both from its location,
 * size and PrepareEditor index.
 */
using System;
using System.Drawing;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public delegate void EditorClosedEventHandler(Object sender, EditorClosedEventArgs e);

	[Serializable]
	public class EditorClosedEventArgs : EventArgs
	{
		private System.Drawing.Rectangle windowRect;
		private int editorIndex = -1;

		public EditorClosedEventArgs()
			: base()
		{
		}

		public EditorClosedEventArgs(System.Drawing.Rectangle windowRect, int editorIndex)
			: base()
		{
			this.windowRect = windowRect;
			this.editorIndex = editorIndex;
		}

		public System.Drawing.Rectangle WindowRect
		{
			get
			{
				return windowRect;
			}
			set
			{
				windowRect = value;
			}
		}

		public int EditorIndex
		{
			get
			{
				return editorIndex;
			}
			set
			{
				editorIndex = value;
			}
		}
	}
}
