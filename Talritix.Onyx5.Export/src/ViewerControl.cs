/*
 * Declares what a viewer plug-in offers the host: names and menu texts, an order value,
 * dirty-state reporting, its own button, menu and toolbar, lifecycle calls, scan display and
 * saving. It also defines the pattern matching modes used by OpenParameters.
 */
using System.Windows.Forms;

using Talritix.NTag;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.Export
{
	public interface IViewerControl : IBaseControl
	{
		event ViewerMessageEventHandler OnViewerMessage;
		event ViewerChangedEventHandler OnViewerChanged;
		event SaveEventHandler OnSave;

		string ViewerName { get; }
		string ViewerMenuText { get; }
		string ViewerDescription { get; }
		int ViewerSequence { get; }
		string ViewerMessage { get; }
		bool IsDirty { get; }
		int DirtyCount { get; }
		SizableToolButton ViewerButton { get; }
		MenuStrip ViewerMenu { get; }
		ToolStrip ViewerButtons { get; }

		void Startup(ProcessorManager manager);
		void Activate();
		void Deactivate();
		void Shutdown();
		void DisplayScanResults(ScanResultSet result);
		bool SaveAll();
		void SetMenuStates();
	}

	public enum OpenPatternMatching
	{
		None,
		Simple,	// Case-insensitive * and ?
		Regex   // Standard RegEx pattern
	}
}
