/*
 * Delegate for save events, passing a SaveEventArgs with the file name.
 */
namespace Talritix.Onyx5.Export
{
	public delegate void SaveEventHandler(object sender, SaveEventArgs e);
}
