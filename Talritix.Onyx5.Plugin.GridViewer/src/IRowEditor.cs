/*
 * The contract for row editors: PrepareEditor and EditRow set up state, and RowUpdated and
 * EditorClosed report edits and closing.
 */
using Talritix.NTag;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public interface IRowEditor
	{
		event System.EventHandler RowUpdated;
		event EditorClosedEventHandler EditorClosed;

		void PrepareEditor(int editorIndex);
		void EditRow(string rootFolder, Export.OpenDS.tblOpenRow drow, string columnName, FrameID frame);
	}

}
