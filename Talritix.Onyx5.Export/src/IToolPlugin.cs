using System;
using System.Windows.Forms;
using System.Drawing;

using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// IToolPlugin: Interface used to define external tools that integrate with ID3Ed
	/// </summary>	
	public interface IToolPlugin
	{		
		event EventHandler ToolClosed;
		event EventHandler StartLongProcess;
		event EventHandler EndLongProcess;

		/// <summary>
		/// The window the host shows for this tool.
		/// </summary>
		Form Form { get; }

		// Official tool name, no spaces in it.
		string ToolName { get; }	

		// Menu item text
		string ToolMenuText { get; }				

		// Longer description
		string ToolDescription { get; }

		// Is this a modal window?
		bool ModalWindow { get; }			

		// Icon for your tool deserialized from a resource (.ico)
		Icon ToolIcon { get; }				
	}
}
