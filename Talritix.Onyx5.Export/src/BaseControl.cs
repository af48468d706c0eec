using System.Windows.Forms;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The user control every plug-in control derives from.
	/// </summary>
	public class BaseControl : UserControl, IBaseControl
	{
		public BaseControl()
		{
		}
	}
}
