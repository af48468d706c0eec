/*
 * Declares the delegate type for events that carry PickerCellEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	#region PickerCellEventHandler deleg
	public delegate void PickerCellEventHandler(Object sender, PickerCellEventArgs e);
	#endregion
}
