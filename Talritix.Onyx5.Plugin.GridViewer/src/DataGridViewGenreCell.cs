using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	/// <summary>
	/// Combo cell over a DataView whose value is the ValueMember and whose text is the
	/// DisplayMember. The framework's combo cell on Mono shows and parses the raw value, so the
	/// genre number would show as a number and a picked genre name would never be stored.
	/// </summary>
	public class DataGridViewGenreCell : DataGridViewComboBoxCell
	{
		private DataRowView FindItem(string member, object key)
		{
			foreach (DataRowView item in (DataView)DataSource)
			{
				if (Equals(item[member], key)) return item;
			}
			return null;
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			DataRowView item = FindItem(ValueMember, value);
			return item == null ? String.Empty : item[DisplayMember];
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			DataRowView item = FindItem(DisplayMember, formattedValue);
			return item == null ? cellStyle.DataSourceNullValue : item[ValueMember];
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			ComboBox combo = (ComboBox)DataGridView.EditingControl;
			combo.SelectedIndex = combo.FindStringExact((string)initialFormattedValue);
		}
	}
}
