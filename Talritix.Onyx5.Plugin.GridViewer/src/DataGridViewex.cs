/*
 * A DataGridView that lets its cells raise a PickerCommand event; SendPickerCommand packs column,
 * row and command into PickerCellEventArgs and does nothing when no handler is attached.
 */
using System.Windows.Forms;


namespace Talritix.Onyx5.Plugin.GridViewer
{
    public class DataGridViewex : DataGridView
    {
        public event PickerCellEventHandler PickerCommand;

        public void SendPickerCommand(int columnIndex, int rowIndex, string command)
        {
            if (PickerCommand != null)
            {
                PickerCommand(this, new PickerCellEventArgs(columnIndex, rowIndex, command));
            }
        }

    }
}
