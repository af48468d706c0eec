using System.Windows.Forms;

namespace Talritix.Onyx5.WinApp
{
	/// <summary>
	/// The base of the program's windows: gives each one the process-wide common data.
	/// </summary>
	public class BaseWindow : Form
	{
		public BaseWindow()
		{
		}

		/// <summary>
		/// The process-wide resources, settings and processor manager.
		/// </summary>
		protected AppCommonData ComData
		{
			get { return AppCommonData.Instance; }
		}
	}
}
