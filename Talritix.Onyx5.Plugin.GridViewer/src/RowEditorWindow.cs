/*
 * Edits the tag columns of one tblOpenRow in a dialog. The constructor binds the genre and media
 * pick lists and, for a read-only row, disables the panel that holds every field. OnLoad copies
 * the row into the controls, stores a hash of the control state and then sets the button state.
 * The input controls' change events all lead to SetControls, which enables OK and Apply only when
 * the current hash differs from the stored one and both year and track validate. OK and Apply
 * write the controls back to the row and raise RowUpdated; closing raises EditorClosed with the
 * window bounds.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using Talritix.NTag;
using Talritix.Onyx5.Export;
using static Talritix.Onyx5.Export.OpenDS;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.Plugin.GridViewer {

    public partial class RowEditorWindow : Form {
		public event EditorClosedEventHandler EditorClosed;
		public event EventHandler RowUpdated;

		/// <summary>
		/// Hash of the control values at the last load or apply; SetControls treats any difference
		/// from it as an unsaved edit.
		/// </summary>
		int loadHash = 0;
		ResxManager resman;
		tblOpenRow drow;
		bool readOnly = false;
		StringBuilder sb;
		GenrePickDS genrePickSet;

		public RowEditorWindow(tblOpenRow drow, bool readOnly)
			: base() {
			this.drow = drow;
			this.readOnly = readOnly;
			sb = new StringBuilder();
			InitializeComponent();
			resman = new ResxManager(this.GetType().Namespace + ".grid", this.GetType().Assembly);
			this.Icon = resman.GetIcon("viewer_grid");
			this.Text = Path.GetFileName(drow.FileName);
			if (readOnly)
				this.Text += " (Read Only)";
			genrePickSet = Genres.GetGenrePickSet(true, true);
			// Bound through the table's DefaultView with GenreNumber as value, so SelectedValue
			// holds the number that ControlsToRow casts to int.
			dropGenre.DataSource = genrePickSet.tblPick.DefaultView;
			dropGenre.ValueMember = "GenreNumber";
			dropGenre.DisplayMember = "GenreName";
			// Media drop down is always the same trivial list.
			dropMedia.DataSource = Media.GetListSet("<none>", "<none>").tblPick;
			dropMedia.ValueMember = "PickName";
			dropMedia.DisplayMember = "PickDescription";
			// The buttons sit outside this panel, so Cancel still works; since no field can
			// change, the hash stays equal to loadHash and OK and Apply stay disabled.
			if (readOnly) {
				panelBorder.Enabled = false;
			}
		}

		#region Event Handling

		/// <summary>
		/// RowToControls must run before CalcHash so the loaded values form the baseline. The
		/// change events it fires meanwhile compare against a loadHash of 0, so the final
		/// SetControls recomputes the button state.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			RowToControls();
			loadHash = CalcHash();
			SetControls();
		}

		protected override void OnClosed(EventArgs e) {
			if (this.EditorClosed != null) {
				this.EditorClosed(this, new EditorClosedEventArgs(new Rectangle(this.Location, this.Size), -1));
			}
			base.OnClosed(e);
		}

		#endregion

		#region Button Clicks

		/// <summary>
		/// The button's DialogResult is OK, so a modal dialog closes once this handler returns.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
			ControlsToRow();
			SendUpdated();
		}

		private void btnApply_Click(object sender, EventArgs e) {
			ControlsToRow();
			SendUpdated();
			// Re-hashing makes the applied values the new baseline, so OK and Apply turn off until
			// the next edit.
			loadHash = CalcHash();
			SetControls();
		}

		#endregion

		#region Methods

		private void SendUpdated() {
			if (this.RowUpdated != null) {
				this.RowUpdated(this, new EventArgs());
			}
		}

		/// <summary>
		/// A null column becomes an empty box; ControlsToRow reverses this by writing null for
		/// empty text.
		/// </summary>
		private void RowToControls() {
			textTitle.Text = drow.IsTagTitleNull() ? null : drow.TagTitle;
			textLeadArtist.Text = drow.IsTagLeadArtistNull() ? null : drow.TagLeadArtist;
			textAlbum.Text = drow.IsTagAlbumNull() ? null : drow.TagAlbum;
			textTrack.Text = drow.IsTagTrackNull() ? null : drow.TagTrack;
			textYear.Text = drow.IsTagYearNull() ? null : drow.TagYear;
			dropGenre.SelectedValue = drow.TagGenre;
			textComposer.Text = drow.IsTagComposerNull() ? null : drow.TagComposer;
			textOrigArtist.Text = drow.IsTagOrigArtistNull() ? null : drow.TagOrigArtist;
			textCopyright.Text = drow.IsTagCopyrightNull() ? null : drow.TagCopyright;
			textEncodedBy.Text = drow.IsTagEncodedByNull() ? null : drow.TagEncodedBy;
			textUserUrl.Text = drow.IsTagUserUrlNull() ? null : drow.TagUserUrl;
			textBand.Text = drow.IsTagBandNull() ? null : drow.TagBand;
			textConductor.Text = drow.IsTagConductorNull() ? null : drow.TagConductor;
			textOwner.Text = drow.IsTagOwnerNull() ? null : drow.TagOwner;
			// A null media value selects the first list entry; otherwise the stored display string
			// is split into a standard name for the drop-down and a refinement for the text box.
			if ( drow.IsTagMediaNull() ) {
				dropMedia.SelectedIndex = 0;
			} else {
				MediaFrame frame = new MediaFrame();
				frame.FromDisplayString(drow.TagMedia);
				dropMedia.SelectedValue = frame.StandardName;
				textMediaRefinement.Text = frame.Refinement;
			}
			textComment.Text = drow.IsTagCommentNull() ? null : drow.TagComment;
		}

		private void ControlsToRow() {
			if (string.IsNullOrEmpty(textTitle.Text))
				drow.SetTagTitleNull();
			else
				drow.TagTitle = textTitle.Text;
			if (string.IsNullOrEmpty(textLeadArtist.Text))
				drow.SetTagLeadArtistNull();
			else
				drow.TagLeadArtist = textLeadArtist.Text;
			if (string.IsNullOrEmpty(textAlbum.Text))
				drow.SetTagAlbumNull();
			else
				drow.TagAlbum = textAlbum.Text;
			if (string.IsNullOrEmpty(textTrack.Text))
				drow.SetTagTrackNull();
			else
				drow.TagTrack = textTrack.Text;
			if (string.IsNullOrEmpty(textYear.Text))
				drow.SetTagYearNull();
			else
				drow.TagYear = textYear.Text;
			// Typed text that names no listed genre selects nothing; the genre is then kept.
			if (dropGenre.SelectedValue != null)
				drow.TagGenre = (int)dropGenre.SelectedValue;
			if (string.IsNullOrEmpty(textComposer.Text))
				drow.SetTagComposerNull();
			else
				drow.TagComposer = textComposer.Text;
			if (string.IsNullOrEmpty(textOrigArtist.Text))
				drow.SetTagOrigArtistNull();
			else
				drow.TagOrigArtist = textOrigArtist.Text;
			if (string.IsNullOrEmpty(textCopyright.Text))
				drow.SetTagCopyrightNull();
			else
				drow.TagCopyright = textCopyright.Text;
			if (string.IsNullOrEmpty(textEncodedBy.Text))
				drow.SetTagEncodedByNull();
			else
				drow.TagEncodedBy = textEncodedBy.Text;
			if (string.IsNullOrEmpty(textUserUrl.Text))
				drow.SetTagUserUrlNull();
			else
				drow.TagUserUrl = textUserUrl.Text;
			if (string.IsNullOrEmpty(textBand.Text))
				drow.SetTagBandNull();
			else
				drow.TagBand = textBand.Text;
			if (string.IsNullOrEmpty(textConductor.Text))
				drow.SetTagConductorNull();
			else
				drow.TagConductor = textConductor.Text;
			if (string.IsNullOrEmpty(textOwner.Text))
				drow.SetTagOwnerNull();
			else
				drow.TagOwner = textOwner.Text;
			MediaFrame frameVal = new MediaFrame();
			// Index 0 is the entry chosen for a null media value, so it leaves StandardName unset.
			if ( dropMedia.SelectedIndex > 0 ) {
				frameVal.StandardName = (string) dropMedia.SelectedValue;
			}
			frameVal.Refinement = string.IsNullOrEmpty(textMediaRefinement.Text) ? null : textMediaRefinement.Text;
			string val = frameVal.ToDisplayString();
			// When the frame's display string comes back null, the column is set to null instead
			// of being stored.
			if ( val == null ) {
				this.drow.SetTagMediaNull();
			} else {
				this.drow.TagMedia = frameVal.ToDisplayString();
			}
			if (string.IsNullOrEmpty(textComment.Text))
				drow.SetTagCommentNull();
			else
				drow.TagComment = textComment.Text;
		}
		#endregion

		/// <summary>
		/// While the multi-line comment box has focus, Enter must insert a line break instead of
		/// pressing OK; Leave restores the accept button.
		/// </summary>
		private void textComment_Enter(object sender, EventArgs e){
			AcceptButton = null;
		}

		private void textComment_Leave(object sender, EventArgs e) {
			AcceptButton = btnOK;
		}

		#region Methods
		private void Trap_TextChanged(object sender, EventArgs e) {
			this.SetControls();
		}

		private int CalcHash() {
			return GuiUtils.HashControls(this);
		}
		/// <summary>
		/// Example: editing the title changes the hash, but if the year then fails validation, both
		/// buttons remain disabled until it is corrected.
		/// </summary>
		private void SetControls() {
			int hashNow = CalcHash();
			bool valuesChanged = (hashNow != loadHash);
			bool valuesValid = IsValid();
			btnOK.Enabled = btnApply.Enabled = (valuesChanged && valuesValid);
		}

		/// <summary>
		/// Both checks run before combining, so each box gets its own error icon, and passing an
		/// empty string clears an icon left from an earlier failure.
		/// </summary>
		private bool IsValid() {
			// First check the year.
			bool yearOk = (TimeFrame.MakeReasonableYear(textYear.Text) != -1);
			// Now check the track.
			bool trackOk = TrackNumFrame.IsValidTrackNum(textTrack.Text);
			// Set the error text.
			errorCtl.SetError(textYear, yearOk ? string.Empty : string.Format("The year must be in the range 1900 to {0}", DateTime.Now.Year + 2));
			errorCtl.SetError(textTrack, trackOk ? string.Empty : "The track must be a single number from 1-99 or a pair of such numbers separated by a slash");
			return yearOk && trackOk;
		}
		#endregion
	}
}
