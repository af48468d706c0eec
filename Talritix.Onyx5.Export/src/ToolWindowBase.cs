using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// Base window for tool plug-ins: a Form that implements IToolPlugin.  A tool
	/// class derives from it, carries a ToolPluginAttribute and has a constructor
	/// taking the host's ProcessorManager.
	/// </summary>
	public class ToolWindowBase : Form, IToolPlugin
	{
		private bool activated;

		public event EventHandler ToolClosed;
		public event EventHandler StartLongProcess;
		public event EventHandler EndLongProcess;

		public ToolWindowBase()
		{
		}

		/// <summary>
		/// The window the host shows for this tool: the tool itself.
		/// </summary>
		public Form Form
		{
			get { return this; }
		}

		/// <summary>
		/// Official tool name, no spaces in it.
		/// </summary>
		public virtual string ToolName
		{
			get { return Name; }
		}

		/// <summary>
		/// Menu item text.
		/// </summary>
		public virtual string ToolMenuText
		{
			get { return Text; }
		}

		/// <summary>
		/// Longer description.
		/// </summary>
		public virtual string ToolDescription
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Is this a modal window?  Tools are modeless unless they say otherwise.
		/// </summary>
		public virtual bool ModalWindow
		{
			get { return false; }
		}

		/// <summary>
		/// Icon for the tool menu and the window's title bar.
		/// </summary>
		public virtual Icon ToolIcon
		{
			get { return null; }
		}

		/// <summary>
		/// Invoked the first time the window is activated.
		/// </summary>
		protected virtual void OnFirstActivate()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			if (ToolIcon != null)
				Icon = ToolIcon;
			base.OnLoad(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (!activated)
			{
				activated = true;
				OnFirstActivate();
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// tell the host the tool is gone
			if (ToolClosed != null)
				ToolClosed(this, EventArgs.Empty);
		}
	}
}
