/*
 * Opens one file row in a frames editor and saves it through a tag processor. The caller builds
 * the window with a ProcessorManager, then calls PrepareEditor and EditRow, which only store
 * state. OnLoad opens and parses the file in SafeOpen, which keeps the processor and parse results
 * in fields until SafeClose releases them. OK writes the edits back, closes the processor and
 * raises RowUpdated. Closing raises EditorClosed with the window bounds and editor index.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Talritix.Onyx5.Export;
using static Talritix.Onyx5.Export.OpenDS;
using Talritix.Onyx5.UICommon;

using Talritix.NTag;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public partial class BigEditorWindow : Form, IRowEditor
	{
		#region Members
		/// <summary>
		/// Stays -1 until PrepareEditor sets it, and is reported back unchanged in
		/// EditorClosedEventArgs.
		/// </summary>
		private int editorIndex = -1;

		string rootFolder = null;
		tblOpenRow drow = null;
		string columnName = null;
		/// <summary>
		/// Handed to framesCtl.EditTag to pick the frame shown first.
		/// </summary>
		FrameID startFrameID = FrameID.None;

		ResxManager resman = null;

		#region Tag Stuff
		/// <summary>
		/// Set together with processor in SafeOpen; btnOK_Click writes these results back through
		/// that same processor.
		/// </summary>
		ParseResults parsedata = null;
		ITagProcessor processor = null;
		ProcessorManager manager = null;
		LogSink sink = null;
		#endregion
		#endregion

		#region Events

		public event EventHandler RowUpdated;
		public event EditorClosedEventHandler EditorClosed;
		#endregion

		#region Constructor

		public BigEditorWindow(ProcessorManager manager)
		{
			#region Tag Stuff
			this.manager = manager;
			// Log entries from this sink are forwarded to AppLogger by sink_TagLog.
			this.sink = new LogSink();
			sink.OnLog += new LogSinkEventHandler(sink_TagLog);
			#endregion

			InitializeComponent();
		}
		#endregion

		#region Public Methods
		public void PrepareEditor(int editorIndex)
		{
			this.editorIndex = editorIndex;
		}

		/// <summary>
		/// Nothing is opened here; OnLoad reads these fields, so this must be called before the
		/// form is shown.
		/// </summary>
		public void EditRow(string rootFolder, tblOpenRow drow, string columnName, FrameID startFrame)
		{
			this.rootFolder = rootFolder;
			this.drow = drow;
			this.columnName = columnName;
			this.startFrameID = startFrame;
		}
		#endregion

		#region OnLoad/OnClosed
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			resman = new ResxManager(this.GetType().Namespace + ".grid", this.GetType().Assembly);
			this.Icon = resman.GetIcon("viewer_grid");

			this.Text = drow.FileName;
			if (drow.ReadOnly) this.Text += " (Read Only)";

			// On failure SafeOpen has already shown the error, so the window just closes; on
			// success the OK button state is computed from the freshly loaded editor.
			if (!SafeOpen())
			{
				this.Close();
			}
			else
				SetControls();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Releases the processor before the event is raised; after OK it is already null, so
			// this does nothing.
			SafeClose();

			if (EditorClosed != null)	// send an event to interested callers, that this editor has closed.
			{
				EditorClosed(this, new EditorClosedEventArgs(new Rectangle(this.Location, this.Size), editorIndex));
			}

			base.OnClosed(e);
		}

		#endregion

		#region OK/OpenParse/SafeClose

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Update must run before SafeClose, because SafeClose closes the processor and sets it
			// to null.
			processor.Update(parsedata);
			SafeClose();
			SendUpdated();
			// Set here, after the save: under Mono a button's DialogResult closes the window (and
			// its processor) before Click runs.
			this.DialogResult = DialogResult.OK;
		}
		private void SendUpdated()
		{
			if (RowUpdated != null)
			{
				RowUpdated(this, new EventArgs());	// Tell Grid viewer that the row has been edited.
			}
		}

		private bool SafeOpen()
		{
			if (drow == null) return true;	// no file was ever loaded. We're automatic mode and had to unload the file that was open 

			string filename = drow.FileName;
			this.Text = Path.GetFileName(filename);
			if (drow.ReadOnly) this.Text += " (Read Only)";

			try
			{
				// The manager picks a processor from the file name; a null result becomes an
				// NTagException, so the catch below reports it like a parse failure.
				processor = this.manager.GetProcessorForFile(filename);
				if (processor == null)
				{
					throw new NTagException(String.Format("No tag processor found for file {0}", filename));
				}

				// The file is opened writable only when the row is not read-only.
				parsedata = processor.OpenParse(filename, !drow.ReadOnly, true, true);

				framesCtl.EditTag(manager, parsedata, startFrameID);

				AppLogger.Info(this, "Opened and parsed {0}", filename);
				return true;
			}
			catch (NTagException x)
			{
				AppLogger.Error(this, x, "Failed to open and parse file");
				GuiUtils.Popup(this, 100, MessageBoxIcon.Error, x, "Failed to open and parse file");
				return false;
			}

		}

		private void SafeClose()
		{
			// The null check lets this run twice, from btnOK_Click and then from OnClosed, closing
			// the processor only once.
			if (processor != null)
			{
				processor.Close();
				processor = null;
			}
		}
		#endregion


		#region OnFrameChanged event handlers
		#region Message Filter

		private void framesCtl_DataChanged(object sender, global::Talritix.NTag.FramesManager.DataChangedEventArgs e)
		{
			SetControls();
		}

		private void framesCtl_IgnoreAcceptKey(object sender, global::Talritix.NTag.FramesManager.IgnoreAcceptKeyEventArgs e)
		{
			// While the editor asks for it, Enter no longer triggers OK; otherwise OK is restored
			// as the accept button.
			this.AcceptButton = e.IgnoreAcceptKey ? null : this.btnOK;
		}
		#endregion

		#region Logger
		private void sink_TagLog(object sender, LogSinkEventArgs e)
		{
			AppLogger.Log(sender, e);
		}
		#endregion

		#region helpers
		private void SetControls()
		{
			// Dirty and valid edits on a read-only row still leave OK disabled.
			this.btnOK.Enabled = this.framesCtl.IsDirty && this.framesCtl.IsValid && !drow.ReadOnly;
		}
		#endregion
		#endregion
	}
}
