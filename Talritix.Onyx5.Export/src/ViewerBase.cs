using System;
using System.Windows.Forms;

using Talritix.NTag;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The base of every viewer plug-in. The host calls the IViewerControl members; each one
	/// hands on to the protected On... member a viewer overrides.
	/// </summary>
	public abstract class ViewerBase : BaseControl, IViewerControl
	{
		public event ViewerMessageEventHandler OnViewerMessage;
		public event ViewerChangedEventHandler OnViewerChanged;
		public event SaveEventHandler OnSave;

		private string viewerMessage;
		private bool isDirty;
		private int activateCount;

		protected ViewerBase()
		{
		}

		public abstract string ViewerName { get; }
		public abstract string ViewerMenuText { get; }
		public abstract string ViewerDescription { get; }
		public abstract int ViewerSequence { get; }
		public abstract SizableToolButton ViewerButton { get; }

		public virtual int DirtyCount { get { return 0; } }
		public virtual MenuStrip ViewerMenu { get { return null; } }
		public virtual ToolStrip ViewerButtons { get { return null; } }

		/// <summary>
		/// The last text the viewer sent.
		/// </summary>
		public string ViewerMessage { get { return viewerMessage; } }

		/// <summary>
		/// The flag of the last change the viewer sent.
		/// </summary>
		public bool IsDirty { get { return isDirty; } }

		public void Startup(ProcessorManager manager)
		{
			OnStartup(manager);
		}

		public void Activate()
		{
			OnActivate(++activateCount);
		}

		public void Deactivate()
		{
			OnDeactivate();
		}

		public void Shutdown()
		{
			OnShutdown();
		}

		public void DisplayScanResults(ScanResultSet result)
		{
			OnSetOpenResults(result);
		}

		public bool SaveAll()
		{
			return OnSaveAll();
		}

		public virtual void SetMenuStates()
		{
		}

		protected virtual void OnStartup(ProcessorManager manager)
		{
		}

		protected virtual void OnActivate(int activateSequence)
		{
		}

		protected virtual void OnDeactivate()
		{
		}

		protected virtual void OnShutdown()
		{
		}

		protected abstract void OnSetOpenResults(ScanResultSet result);

		protected virtual bool OnSaveAll()
		{
			return false;
		}

		protected void SendViewerChanged(bool isDirty, string reason)
		{
			this.isDirty = isDirty;
			if (OnViewerChanged != null) {
				OnViewerChanged(this, new ViewerChangedEventArgs(isDirty, reason));
			}
		}

		protected void SendViewerMessage(string message)
		{
			viewerMessage = message;
			if (OnViewerMessage != null) {
				OnViewerMessage(this, new ViewerMessageEventArgs(message));
			}
		}

		/// <summary>
		/// Tells the host a file is about to be saved; false when a handler cancelled it.
		/// </summary>
		protected bool SendSave(string fileName)
		{
			SaveEventArgs e = new SaveEventArgs(fileName);
			if (OnSave != null) {
				OnSave(this, e);
			}
			return !e.Cancel;
		}
	}
}
