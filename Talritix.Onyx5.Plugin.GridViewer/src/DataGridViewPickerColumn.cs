/*
 * A text-box column whose new cells are built from a DataGridViewPickerCell template.
 */
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public class DataGridViewPickerColumn : DataGridViewTextBoxColumn
	{
		public DataGridViewPickerColumn() : base()
		{
			this.CellTemplate = new DataGridViewPickerCell();
		}
	}
}
