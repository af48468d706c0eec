using System.Windows.Forms;
using Talritix.NTag;
using Talritix.NTag.FramesManager;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// Simple bind facility for frame editors.
	/// </summary>
	public class BindItem
	{
		/// <summary>
		/// Control property name. Example "SelectedValue" for a ComboBox.
		/// </summary>
		private string ctlProperty;
		/// <summary>Usually a DataRow.</summary>
		private object data;
		/// <summary>
		/// The name of the field in the above data object<code>data</code>
		/// </summary>
		private string dataProperty;


		/// <summary>
		/// Name of the control property to bind, such as "SelectedValue" on a ComboBox.
		/// </summary>
		public string CtlProperty
		{
			get { return ctlProperty; }
			set { ctlProperty = value; }
		}


		/// <summary>
		/// Source object, usually a DataRow; may be null.
		/// </summary>
		public object Data
		{
			get { return data; }
			set { data = value; }
		}


		public string DataProperty
		{
			get { return dataProperty; }
			set { dataProperty = value; }
		}


		public BindItem( string ctlProperty, object data, string dataProperty )
		{
			this.ctlProperty = ctlProperty;
			this.data = data;
			this.dataProperty = dataProperty;
		}


		/// <summary>
		/// Shows the data type name only, with an empty string when Data is null, e.g.
		/// "BindItem[SelectedValue,DataRow,PickName]".
		/// </summary>
		public override string ToString()
		{
			return string.Format( "{0}[{1},{2},{3}]", this.GetType().Name,
				ctlProperty,
				data == null ? string.Empty : data.GetType().Name,
				dataProperty );
		}
	}
}
