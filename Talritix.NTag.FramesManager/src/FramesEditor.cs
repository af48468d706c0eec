/*
 * A WinForms user control for viewing and editing the frames of a parsed tag. EditTag fills a
 * frame list, a property grid bound to the parse options and a text dump, then records a hash of
 * the frame collection. Selecting a single list item looks up an editor type by
 * FrameEditorAttribute, creates and caches it on first use and docks it in the editor panel. Zero
 * or several selected items show a message instead. Edits from an editor, added frames and deleted
 * frames all go through CommonChanged, which recomputes the dirty and valid state, raises
 * DataChanged and refreshes the Delete button.
 */
namespace Talritix.NTag.FramesManager {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using NTag;

	public class FramesEditor : UserControl {
		/// <summary>
		/// Both flags change only in CommonChanged. The host reads them through IsDirty, IsValid
		/// and the DataChanged arguments.
		/// </summary>
		bool isDirty = false;
		bool isValid = true;

		public event DataChangedEventHandler DataChanged;
		public event LogSinkEventHandler FrameLog;
		public event IgnoreAcceptKeyEventHandler IgnoreAcceptKey;

		ProcessorManager manager = null;
		ParseResults parsedata = null;
		FrameID startFrameID;
		/// <summary>
		/// CommonChanged compares the current hash with this value, so an edit that brings the
		/// collection back to a state with the same hash clears the dirty flag again.
		/// </summary>
		int loadHash;

		/// <summary>
		/// Holds one editor per type, either a type found by FrameEditorAttribute or
		/// UnsupportedFrameEditor. Entries are only ever added, so each editor created stays in
		/// panelEdHold for the life of this control.
		/// </summary>
		Dictionary<Type, IFrameEditor> editors = new Dictionary<Type, IFrameEditor>();
		/// <summary>
		/// Stays set while a message is shown in place of an editor, so the next ActivateEditor
		/// still hides it and calls Deactivate.
		/// </summary>
		IFrameEditor activeEditor;

		private System.ComponentModel.IContainer components = null;

		public FramesEditor() {
			InitializeComponent();
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();

			// EditTag may come before the control is created; what it shows then stays.
			if (parsedata == null) DisplayNonEditMessage("Loading...");
		}

		public bool IsDirty {
			get {
				return isDirty;
			}
		}

		public bool IsValid {
			get {
				return isValid;
			}
		}

		/// <summary>
		/// parsedata must not be null, since its Options and Tag are read at once. Calling again
		/// replaces the tag and resets the baseline hash, but the cached editors are kept.
		/// </summary>
		public void EditTag(ProcessorManager manager, ParseResults parsedata, FrameID startFrameID) {
			this.manager = manager;
			this.parsedata = parsedata;
			this.startFrameID = startFrameID;

			// The property grid edits parsedata.Options directly. No handler is attached to it, so
			// option changes do not go through CommonChanged or affect the dirty flag.
			saveoptsCtl.SelectedObject = parsedata.Options;

			DataToDisplay();

			// The hash must be taken after DataToDisplay and before CommonChanged, so the freshly
			// loaded tag counts as clean and the first DataChanged reports not dirty.
			loadHash = CalcHash();

			CommonChanged();
			SetControls();
		}

		void DataToDisplay() {
			richTemp.Text = parsedata.Print();

			IMetaFrame[] frames = parsedata.Tag.Frames.GetFrames();
			// Setting Selected inside the update raises SelectedIndexChanged, which activates the
			// editor. For example, with frames A, B, C and startFrameID B, index 1 is selected and
			// B's editor opens.
			lvFrames.BeginUpdate();
			lvFrames.Items.Clear();
			int selInd = -1;
			for (int i = 0; i < frames.Length; i++) {
				AddFrameToList(frames[i]);
				// Only the first frame with the start ID is chosen; with no match the first frame
				// in the list is selected instead.
				if ((selInd == -1) && (frames[i].ID == startFrameID)) selInd = i;
			}
			if (lvFrames.Items.Count > 0) {
				lvFrames.Items[selInd == -1 ? 0 : selInd].Selected = true;
			} else {
				DisplayNonEditMessage("No frames exist");
			}
			lvFrames.EndUpdate();
		}

		void AddFrameToList(IMetaFrame frame) {
			ListViewItem lvi = new ListViewItem();
			// The frame object itself is kept in Tag; the selection and delete handlers cast it
			// back to IMetaFrame.
			lvi.Text = frame.ID.ToString();
			lvi.Tag = frame;
			lvFrames.Items.Add(lvi);
		}

		/// <summary>
		/// When the selection moves to another item, this can fire first with nothing selected,
		/// briefly showing the message before the new editor is activated.
		/// </summary>
		private void lvFrames_SelectedIndexChanged(object sender, EventArgs e) {
			SetControls();

			if (lvFrames.SelectedIndices.Count == 0) {
				DisplayNonEditMessage("No Frame Selected");
			} else if (lvFrames.SelectedIndices.Count == 1) {
				ActivateEditor((IMetaFrame) lvFrames.SelectedItems[0].Tag);
			} else if (lvFrames.SelectedIndices.Count > 1) {
				DisplayNonEditMessage("Multiple Frames Selected");
			}
		}

		void ActivateEditor(IMetaFrame frame) {
			// The previous editor is hidden and deactivated even when the same editor type is
			// about to be reused for another frame.
			if (activeEditor != null) {
				((Control) activeEditor).Visible = false;

				activeEditor.Deactivate();
			}

			// Look for a specific editor

			Type[] types = this.GetType().Assembly.GetTypes();
			for (int i = 0; i < types.Length; i++) {
				// Scans every type in this assembly on each activation; the first type whose
				// FrameEditorAttribute matches the frame ID wins, so two editors declaring the
				// same ID resolve by reflection order.
				FrameEditorAttribute[] attList = (FrameEditorAttribute[]) types[i].GetCustomAttributes(typeof(FrameEditorAttribute), true);
				for (int j = 0; j < attList.Length; j++) {
					if (attList[j].MetaFrameID == frame.ID) {
						InnerActivateEditor(types[i], frame);
						return;
					}
				}
			}

			// Not found, try unsupported frame

			InnerActivateEditor(typeof(UnsupportedFrameEditor), frame);
		}

		/// <summary>
		/// Editors are created once per type and cached in editors, then reused for later frames of
		/// that type; the handlers are attached only on creation so they are never subscribed
		/// twice.
		/// </summary>
		void InnerActivateEditor(Type t, IMetaFrame frame) {
			// Cached path: the existing instance only receives the new frame through Activate
			// before it is shown.
			if (editors.ContainsKey(t)) {
				activeEditor = editors[t];

				activeEditor.Activate(frame);

				((Control) activeEditor).Visible = true;
				labelTemp.Visible = false;
			} else {
				// The type needs a public parameterless constructor, must implement IFrameEditor
				// and must derive from Control, or this line or the casts below throw.
				activeEditor = (IFrameEditor) Activator.CreateInstance(t);
				editors.Add(t, activeEditor);

				activeEditor.FrameChanged += new EventHandler(activeEditor_FrameChanged);
				activeEditor.IgnoreAcceptKey += new IgnoreAcceptKeyEventHandler(activeEditor_IgnoreAcceptKey);

				// Startup runs before the first Activate and only once per editor instance.
				activeEditor.Startup();

				activeEditor.Activate(frame);

				Control ctl = (Control) activeEditor;

				// The editor is added to the panel only on creation. Dock Fill lets it take the
				// space that the hidden labelTemp leaves.
				panelEdHold.Controls.Add(ctl);
				ctl.Dock = DockStyle.Fill;

				ctl.Visible = true;

				labelTemp.Visible = false;
			}
		}

		private void activeEditor_FrameLog(object sender, LogSinkEventArgs e) {
			if (FrameLog != null) {
				FrameLog(sender, e);
			}
		}

		/// <summary>
		/// Passes the editor's request to the host unchanged, with the editor as sender.
		/// </summary>
		private void activeEditor_IgnoreAcceptKey(object sender, IgnoreAcceptKeyEventArgs e) {
			if (IgnoreAcceptKey != null) IgnoreAcceptKey(sender, e);
		}

		/// <summary>
		/// Any edit inside an editor reruns the hash-based dirty check.
		/// </summary>
		private void activeEditor_FrameChanged(object sender, EventArgs e) {
			CommonChanged();
		}

		private void btnListAdd_Click(object sender, EventArgs e) {
			using (FramePicker fpg = new FramePicker())
			if (fpg.ShowDialog(this) == DialogResult.OK) {
				FrameID id = fpg.SelectedFrameID;

				IMetaFrame[] existingFrames = parsedata.Tag.Frames.GetFramesByID(id);
				if (existingFrames.Length > 0) {
					// Duplicates are allowed after confirmation because some formats accept
					// repeated frames of a type.
					string txt = string.Format("Are you sure you want to create a duplicate {0} frame?\n\nSome tag formats will not save duplicate frames of certain types. Click Yes only if you are sure this duplicate frame is allowed.", id);
					if (MessageBox.Show(this, NTagUtils.ExpandWrapString(txt, 80), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
				}

				// The new frame is appended to the tag and the list but not selected, so the
				// current editor stays shown.
				IMetaFrame frame = Frames.CreateFrameForID(id);
				parsedata.Tag.Frames.Add(frame);
				AddFrameToList(frame);
				CommonChanged();
			}
		}

		private void btnListDelete_Click(object sender, EventArgs e) {
			// Assumes exactly one selected item; SetControls enables the Delete button only in
			// that case.
			ListViewItem lvi = lvFrames.Items[lvFrames.SelectedIndices[0]];
			IMetaFrame frame = (IMetaFrame) lvi.Tag;

			string txt = string.Format("Are you sure you want to remove the {0} frame from the tag?", frame.ID);
			if (MessageBox.Show(this, NTagUtils.ExpandWrapString(txt, 80), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

			bool removed = parsedata.Tag.Frames.Remove(frame);
			// The list item is removed only if the tag actually dropped the frame, keeping the
			// list and the tag in step.
			if (removed) {
				lvFrames.Items.Remove(lvi);
			}
			// Runs even when Remove returned false; it then just recomputes the unchanged state.
			CommonChanged();

			// Reselecting the first item refreshes the editor panel, since removing the selected
			// item leaves nothing selected.
			if (lvFrames.Items.Count > 0) lvFrames.Items[0].Selected = true;
		}

		/// <summary>
		/// The text passes through string.Format, so literal braces in format must be doubled.
		/// </summary>
		void DisplayNonEditMessage(string format, params object[] args) {
			panelEdHold.SuspendLayout();

			// Hides every cached editor, not just the active one, so the message label is the only
			// thing shown.
			foreach (KeyValuePair<Type, IFrameEditor> kp in editors) {
				((Control) kp.Value).Visible = false;
			}

			labelTemp.Text = string.Format(format, args);
			labelTemp.Visible = true;
			// Suspending layout around the visibility changes lets the panel lay out once.
			panelEdHold.ResumeLayout();
		}

		/// <summary>
		/// Both flags are set before DataChanged is raised, so handlers reading IsDirty or IsValid
		/// see the new values.
		/// </summary>
		void CommonChanged() {
			isDirty = (CalcHash() != loadHash);
			isValid = CalcValid();

			SendDataChanged();

			SetControls();
		}

		void SendDataChanged() {
			if (DataChanged != null) DataChanged(this, new DataChangedEventArgs(IsDirty, IsValid));
		}

		int CalcHash() {
			// The dirty check compares only this hash against the one taken at load, so it relies
			// on the frame collection's GetHashCode changing when its contents change; if it does
			// not, edits never mark the control dirty. A null parsedata hashes as 0.
			return (parsedata == null) ? 0 : parsedata.Tag.Frames.GetHashCode();
		}

		/// <summary>
		/// Every state is reported as valid here, so IsValid stays true.
		/// </summary>
		bool CalcValid() {
			return true;
		}

		/// <summary>
		/// The Add button is never disabled; only Delete depends on the selection count.
		/// </summary>
		void SetControls() {
			btnListDelete.Enabled = (lvFrames.SelectedIndices.Count == 1);
		}

		private void panelFrames_SizeChanged(object sender, EventArgs e) {
			// SizeChanged can fire while InitializeComponent is still building the layout, before
			// panelEdList exists.
			if (panelEdList == null) return;

			// Keeps at least splitEd.MinExtra (200) pixels for the editor: with panelFrames 533
			// wide and a 3 pixel splitter, the list shrinks to 330.
			if (panelEdHold.Width < splitEd.MinExtra) {
				panelEdList.Width = panelFrames.Width - splitEd.Width - splitEd.MinExtra;
			}
		}

		/// <summary>
		/// components holds the tooltip. The cached editors are children of panelEdHold, so the
		/// base Dispose disposes them with the other child controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls are added to panelFrames in Fill, splitter, Left order. WinForms docks the last
		/// added control first, so this puts the list at the left, the splitter beside it and the
		/// editor panel in the remaining space. Changing the order moves the splitter out of place.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panelBack = new System.Windows.Forms.Panel();
			this.tabctlMain = new System.Windows.Forms.TabControl();
			this.tabpageFrames = new System.Windows.Forms.TabPage();
			this.panelFrames = new System.Windows.Forms.Panel();
			this.panelEdHold = new System.Windows.Forms.Panel();
			this.labelTemp = new System.Windows.Forms.Label();
			this.splitEd = new System.Windows.Forms.Splitter();
			this.panelEdList = new System.Windows.Forms.Panel();
			this.lvFrames = new System.Windows.Forms.ListView();
			this.colheadFrame = new System.Windows.Forms.ColumnHeader();
			this.panelListBtns = new System.Windows.Forms.Panel();
			this.btnListDelete = new System.Windows.Forms.Button();
			this.btnListAdd = new System.Windows.Forms.Button();
			this.tabpageProcessor = new System.Windows.Forms.TabPage();
			this.panelProcessor = new System.Windows.Forms.Panel();
			this.saveoptsCtl = new System.Windows.Forms.PropertyGrid();
			this.tabpageDump = new System.Windows.Forms.TabPage();
			this.richTemp = new System.Windows.Forms.RichTextBox();
			this.tipCtl = new System.Windows.Forms.ToolTip(this.components);
			this.panelBack.SuspendLayout();
			this.tabctlMain.SuspendLayout();
			this.tabpageFrames.SuspendLayout();
			this.panelFrames.SuspendLayout();
			this.panelEdHold.SuspendLayout();
			this.panelEdList.SuspendLayout();
			this.panelListBtns.SuspendLayout();
			this.tabpageProcessor.SuspendLayout();
			this.panelProcessor.SuspendLayout();
			this.tabpageDump.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBack
			// 
			this.panelBack.Controls.Add(this.tabctlMain);
			this.panelBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBack.Location = new System.Drawing.Point(0, 0);
			this.panelBack.Margin = new System.Windows.Forms.Padding(0);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(541, 470);
			this.panelBack.TabIndex = 0;
			// 
			// tabctlMain
			// 
			this.tabctlMain.Controls.Add(this.tabpageFrames);
			this.tabctlMain.Controls.Add(this.tabpageProcessor);
			this.tabctlMain.Controls.Add(this.tabpageDump);
			this.tabctlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabctlMain.Location = new System.Drawing.Point(0, 0);
			this.tabctlMain.Margin = new System.Windows.Forms.Padding(0);
			this.tabctlMain.Name = "tabctlMain";
			this.tabctlMain.SelectedIndex = 0;
			this.tabctlMain.Size = new System.Drawing.Size(541, 470);
			this.tabctlMain.TabIndex = 1;
			// 
			// tabpageFrames
			// 
			this.tabpageFrames.Controls.Add(this.panelFrames);
			this.tabpageFrames.Location = new System.Drawing.Point(4, 22);
			this.tabpageFrames.Margin = new System.Windows.Forms.Padding(0);
			this.tabpageFrames.Name = "tabpageFrames";
			this.tabpageFrames.Size = new System.Drawing.Size(533, 444);
			this.tabpageFrames.TabIndex = 0;
			this.tabpageFrames.Text = "Frames";
			this.tabpageFrames.UseVisualStyleBackColor = true;
			// 
			// panelFrames
			// 
			this.panelFrames.Controls.Add(this.panelEdHold);
			this.panelFrames.Controls.Add(this.splitEd);
			this.panelFrames.Controls.Add(this.panelEdList);
			this.panelFrames.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFrames.Location = new System.Drawing.Point(0, 0);
			this.panelFrames.Margin = new System.Windows.Forms.Padding(0);
			this.panelFrames.Name = "panelFrames";
			this.panelFrames.Size = new System.Drawing.Size(533, 444);
			this.panelFrames.TabIndex = 3;
			this.panelFrames.SizeChanged += new System.EventHandler(this.panelFrames_SizeChanged);
			// 
			// panelEdHold
			// 
			this.panelEdHold.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelEdHold.Controls.Add(this.labelTemp);
			this.panelEdHold.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelEdHold.Location = new System.Drawing.Point(143, 0);
			this.panelEdHold.Margin = new System.Windows.Forms.Padding(0);
			this.panelEdHold.Name = "panelEdHold";
			this.panelEdHold.Size = new System.Drawing.Size(390, 444);
			this.panelEdHold.TabIndex = 2;
			// 
			// labelTemp
			// 
			this.labelTemp.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTemp.Location = new System.Drawing.Point(0, 0);
			this.labelTemp.Name = "labelTemp";
			this.labelTemp.Size = new System.Drawing.Size(386, 50);
			this.labelTemp.TabIndex = 0;
			this.labelTemp.Text = "No Frame Selected";
			this.labelTemp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// splitEd
			// 
			this.splitEd.Location = new System.Drawing.Point(140, 0);
			this.splitEd.MinExtra = 200;
			this.splitEd.MinSize = 140;
			this.splitEd.Name = "splitEd";
			this.splitEd.Size = new System.Drawing.Size(3, 444);
			this.splitEd.TabIndex = 1;
			this.splitEd.TabStop = false;
			// 
			// panelEdList
			// 
			this.panelEdList.Controls.Add(this.lvFrames);
			this.panelEdList.Controls.Add(this.panelListBtns);
			this.panelEdList.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelEdList.Location = new System.Drawing.Point(0, 0);
			this.panelEdList.Margin = new System.Windows.Forms.Padding(0);
			this.panelEdList.Name = "panelEdList";
			this.panelEdList.Size = new System.Drawing.Size(140, 444);
			this.panelEdList.TabIndex = 0;
			// 
			// lvFrames
			// 
			this.lvFrames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colheadFrame});
			this.lvFrames.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvFrames.FullRowSelect = true;
			this.lvFrames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvFrames.HideSelection = false;
			this.lvFrames.Location = new System.Drawing.Point(0, 40);
			this.lvFrames.Name = "lvFrames";
			this.lvFrames.Size = new System.Drawing.Size(140, 404);
			this.lvFrames.TabIndex = 0;
			this.lvFrames.UseCompatibleStateImageBehavior = false;
			this.lvFrames.View = System.Windows.Forms.View.Details;
			this.lvFrames.SelectedIndexChanged += new System.EventHandler(this.lvFrames_SelectedIndexChanged);
			// 
			// colheadFrame
			// 
			this.colheadFrame.Text = "Frame";
			this.colheadFrame.Width = 124;
			// 
			// panelListBtns
			// 
			this.panelListBtns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelListBtns.Controls.Add(this.btnListDelete);
			this.panelListBtns.Controls.Add(this.btnListAdd);
			this.panelListBtns.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelListBtns.Location = new System.Drawing.Point(0, 0);
			this.panelListBtns.Name = "panelListBtns";
			this.panelListBtns.Size = new System.Drawing.Size(140, 40);
			this.panelListBtns.TabIndex = 1;
			// 
			// btnListDelete
			// 
			this.btnListDelete.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnListDelete.Location = new System.Drawing.Point(73, 6);
			this.btnListDelete.Name = "btnListDelete";
			this.btnListDelete.Size = new System.Drawing.Size(55, 25);
			this.btnListDelete.TabIndex = 0;
			this.btnListDelete.Text = "Delete";
			this.btnListDelete.UseVisualStyleBackColor = true;
			this.btnListDelete.Click += new System.EventHandler(this.btnListDelete_Click);
			// 
			// btnListAdd
			// 
			this.btnListAdd.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnListAdd.Location = new System.Drawing.Point(8, 6);
			this.btnListAdd.Name = "btnListAdd";
			this.btnListAdd.Size = new System.Drawing.Size(55, 25);
			this.btnListAdd.TabIndex = 0;
			this.btnListAdd.Text = "Add";
			this.btnListAdd.UseVisualStyleBackColor = true;
			this.btnListAdd.Click += new System.EventHandler(this.btnListAdd_Click);
			// 
			// tabpageProcessor
			// 
			this.tabpageProcessor.Controls.Add(this.panelProcessor);
			this.tabpageProcessor.Location = new System.Drawing.Point(4, 22);
			this.tabpageProcessor.Margin = new System.Windows.Forms.Padding(0);
			this.tabpageProcessor.Name = "tabpageProcessor";
			this.tabpageProcessor.Size = new System.Drawing.Size(533, 444);
			this.tabpageProcessor.TabIndex = 2;
			this.tabpageProcessor.Text = "Processor";
			this.tabpageProcessor.UseVisualStyleBackColor = true;
			// 
			// panelProcessor
			// 
			this.panelProcessor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelProcessor.Controls.Add(this.saveoptsCtl);
			this.panelProcessor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelProcessor.Location = new System.Drawing.Point(0, 0);
			this.panelProcessor.Name = "panelProcessor";
			this.panelProcessor.Size = new System.Drawing.Size(533, 444);
			this.panelProcessor.TabIndex = 0;
			// 
			// saveoptsCtl
			// 
			this.saveoptsCtl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.saveoptsCtl.Location = new System.Drawing.Point(0, 0);
			this.saveoptsCtl.Name = "saveoptsCtl";
			this.saveoptsCtl.Size = new System.Drawing.Size(529, 440);
			this.saveoptsCtl.TabIndex = 0;
			// 
			// tabpageDump
			// 
			this.tabpageDump.Controls.Add(this.richTemp);
			this.tabpageDump.Location = new System.Drawing.Point(4, 22);
			this.tabpageDump.Margin = new System.Windows.Forms.Padding(0);
			this.tabpageDump.Name = "tabpageDump";
			this.tabpageDump.Size = new System.Drawing.Size(533, 444);
			this.tabpageDump.TabIndex = 1;
			this.tabpageDump.Text = "Dump";
			this.tabpageDump.UseVisualStyleBackColor = true;
			// 
			// richTemp
			// 
			this.richTemp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTemp.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.richTemp.Location = new System.Drawing.Point(0, 0);
			this.richTemp.Name = "richTemp";
			this.richTemp.ReadOnly = true;
			this.richTemp.Size = new System.Drawing.Size(533, 444);
			this.richTemp.TabIndex = 0;
			this.richTemp.Text = "No Data";
			this.richTemp.WordWrap = false;
			// 
			// FramesEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelBack);
			this.Name = "FramesEditor";
			this.Size = new System.Drawing.Size(541, 470);
			this.panelBack.ResumeLayout(false);
			this.tabctlMain.ResumeLayout(false);
			this.tabpageFrames.ResumeLayout(false);
			this.panelFrames.ResumeLayout(false);
			this.panelEdHold.ResumeLayout(false);
			this.panelEdList.ResumeLayout(false);
			this.panelListBtns.ResumeLayout(false);
			this.tabpageProcessor.ResumeLayout(false);
			this.panelProcessor.ResumeLayout(false);
			this.tabpageDump.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.Panel panelBack;
		private System.Windows.Forms.RichTextBox richTemp;
		private System.Windows.Forms.TabControl tabctlMain;
		private System.Windows.Forms.TabPage tabpageFrames;
		private System.Windows.Forms.TabPage tabpageDump;
		private System.Windows.Forms.Panel panelEdHold;
		private System.Windows.Forms.Panel panelEdList;
		private System.Windows.Forms.ListView lvFrames;
		private System.Windows.Forms.ColumnHeader colheadFrame;
		private System.Windows.Forms.Label labelTemp;
		private System.Windows.Forms.Panel panelFrames;
		private System.Windows.Forms.Splitter splitEd;
		private System.Windows.Forms.Panel panelListBtns;
		private System.Windows.Forms.Button btnListAdd;
		private System.Windows.Forms.Button btnListDelete;
		private System.Windows.Forms.TabPage tabpageProcessor;
		private System.Windows.Forms.Panel panelProcessor;
		private System.Windows.Forms.PropertyGrid saveoptsCtl;
		private System.Windows.Forms.ToolTip tipCtl;
	}
}
