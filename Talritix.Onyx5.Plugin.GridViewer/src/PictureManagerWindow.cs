/*
 * Shows the picture frames held in the tags of a set of files, builds a list of new pictures,
 * applies them to every file in memory, and writes changed tags back on a background worker. On
 * first activation each row's file is parsed into a FileItem, and a hash of its frame collection
 * is recorded as the clean baseline. GenerateFileGrid rebuilds a DataTable with one column per
 * picture slot after every load, assign or removal. SetControls and the icon column compare
 * current hashes against that baseline to show what is dirty. A save writes only changed files,
 * reloads all of them, and raises AfterSave with the rows that were written.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;

using Talritix.NTag;
using static Talritix.Onyx5.Export.OpenDS;
using Talritix.Onyx5.UICommon;
using Talritix.Onyx5.Export;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	public partial class PictureManagerWindow : Form
	{
		/// <summary>
		/// One parsed file. loadHash is the frame collection's hash at parse time, later compared
		/// with the current hash to tell whether the tag was edited; gridRowIndex and row tie the
		/// item back to the caller's grid for AfterSave.
		/// </summary>
		private class FileItem
		{
			public ParseResults result;
			public int loadHash;
			public int gridRowIndex;
			public tblOpenRow row;

			public FileItem(ParseResults result)
			{
				this.result = result;
				loadHash = result.Tag.Frames.GetHashCode();
			}
		}

		/// <summary>
		/// One picture queued in the new-picture list box; InnerAssign copies each of its fields
		/// into a new PictureFrame for every file.
		/// </summary>
		private class SelItem
		{
			private string filename;
			private Bitmap picture;
			private PictureType type;
			private string imageFormat;
			private string mimeType;
			private string description;

			public string Filename
			{
				get { return filename; }
				set { filename = value; }
			}
			public Bitmap Picture
			{
				get { return picture; }
				set { picture = value; }
			}

			public PictureType Type
			{
				get { return type; }
				set { type = value; }
			}

			public string ImageFormat
			{
				get { return imageFormat; }
				set { imageFormat = value; }
			}

			public string MimeType
			{
				get { return mimeType; }
				set { mimeType = value; }
			}

			public string Description
			{
				get { return description; }
				set { description = value; }
			}
		}


		/// <summary>
		/// Positions of the DataTable and grid columns in the order GenerateFileGrid adds them;
		/// picture n sits at Pic00 + n, so the third picture (n = 2) is column 5.
		/// </summary>
		private enum ColPos
		{
			Icon = 0,
			Index = 1,
			File = 2,
			Pic00 = 3
		}

		/// <summary>
		/// Raised at the end of every save run with the grid row indexes and rows of the files
		/// written successfully.
		/// </summary>
		public event PictureManagerSaveEventHandler AfterSave;

		private string title;
		private ProcessorManager manager;
		private tblOpenRow[] rows;
		private List<FileItem> fileItems;
		/// <summary>
		/// Parallel to rows: entry i is the caller's grid row for rows[i], so both arrays must have
		/// the same length.
		/// </summary>
		private int[] gridRowIndexes;
		/// <summary>
		/// Counts activations so the files are parsed only on the first one.
		/// </summary>
		private int activateCount = 0;
		private DataSet ds = null;
		private DataTable dt = null;
		private ResxManager resman;
		private Bitmap bmpTagClean;
		private Bitmap bmpTagDirty;
		private SelItem currentSel = null;
		private bool editLoading = false;
		private GridSettings settings;
		/// <summary>
		/// Combined hash of all files at the last load; SetControls enables Save only while
		/// CalcFullHash differs from it.
		/// </summary>
		private int fullLoadHash = 0;
		/// <summary>
		/// Filled on the worker thread during DoWork and read by the completion handler to build
		/// the AfterSave arguments.
		/// </summary>
		private List<int> savedRowIndexes = null;
		private List<tblOpenRow> savedRows = null;

		/// <summary>
		/// Only stores the inputs and loads resources; no file is parsed until the form is first
		/// activated.
		/// </summary>
		public PictureManagerWindow(ProcessorManager manager, tblOpenRow[] rows, int[] gridRowIndexes, GridSettings settings)
		{
			this.manager = manager;
			this.rows = rows;
			this.gridRowIndexes = gridRowIndexes;
			this.settings = settings;
			InitializeComponent();
			// Columns are built by hand in GenerateFileGrid; auto-generation would add a second
			// set from the DataTable.
			gridFiles.AutoGenerateColumns = false;
			resman = new ResxManager(this.GetType().Namespace + ".grid", this.GetType().Assembly);
			this.Icon = resman.GetIcon("picman");
			title = resman.GetString("PictureManagerTitle");
			ShowProgress(null);
			bmpTagClean = resman.GetIconBitmapSmall("tag_clean");
			bmpTagDirty = resman.GetIconBitmapSmall("tag_dirty");
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// EditToSel and SelToEdit cast between the combo's SelectedIndex and PictureType, so
			// combo position i is taken to be the PictureType whose value is i.
			GuiUtils.EnumNamesToCombo(typeof(PictureType), dropSelEditType, false);
			SelToEdit();
			SetControls();
		}

		protected override void OnActivated(System.EventArgs e)
		{
			base.OnActivated(e);
			// Activated fires every time the form regains focus; only the first one parses and
			// builds the grid, so returning to the window does not discard unsaved edits.
			if (++activateCount == 1)
			{
				LoadTagsFromSelectedFiles();
				GenerateFileGrid();
			}
		}


		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing during a save asks the user first; answering no cancels the close.
			if (saveWorker.IsBusy)
			{
				if (!GuiUtils.PopQuestion(this, MessageBoxDefaultButton.Button2, 100, "The widow is busy. Do you want to close?"))
				{
					e.Cancel = true;
				}
			}
			base.OnClosing(e);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The save runs off the UI thread; DoWork disables the buttons itself by invoking
			// SetControls once it starts.
			saveWorker.RunWorkerAsync();
		}

		private void btnAssign_Click(object sender, System.EventArgs e)
		{
			InnerAssign();
		}


		private void panelSel_Resize(object sender, EventArgs e)
		{
			if (btnSelAdd != null)
			{
				// Add takes half the panel width and Remove, docked Fill, takes the rest; the list
				// is repainted so its pictures are centred again.
				btnSelAdd.Width = panelSel.Width / 2;
			}
			lbSel.Invalidate();
		}

		private void btnSelAdd_Click(object sender, EventArgs e)
		{
			// Each chosen file becomes one SelItem. A file that cannot be decoded gets a warning
			// and is never added, because the Add comes after the load.
			if (findPicDialog.ShowDialog(this) == DialogResult.OK)
			{
				foreach (string item in findPicDialog.FileNames)
				{
					SelItem sitem = new SelItem();
					sitem.Filename = item;
					try
					{
						sitem.Picture = (Bitmap)Image.FromFile(item);
						lbSel.Items.Add(sitem);
						// The type is guessed from the path, ignoring case, so a name such as
						// "Front.jpg" gets CoverFront.
						if (Regex.Match(item, "front", RegexOptions.IgnoreCase).Success)
						{
							sitem.Type = PictureType.CoverFront;
						}
						// When a name contains both words, the later match wins, so the type
						// becomes CoverBack.
						if (Regex.Match(item, "back", RegexOptions.IgnoreCase).Success)
						{
							sitem.Type = PictureType.CoverBack;
						}
					}
					catch (OutOfMemoryException oe)
					{
						GuiUtils.Popup(this, 100, MessageBoxIcon.Warning, oe, "Failed to load a picture from file {0}", item);
					}
					sitem.MimeType = "image/jpeg";
				}
				SetControls();
			}
		}

		private void btnSelDelete_Click(object sender, EventArgs e)
		{
			// The item's bitmap is disposed before the item leaves the list.
			if (lbSel.SelectedIndex >= 0)
			{
				((SelItem)lbSel.SelectedItem).Picture.Dispose();
				lbSel.Items.RemoveAt(lbSel.SelectedIndex);
			}
			SetControls();
		}

		private void lbSel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// currentSel is the item the edit panel writes into; when nothing is selected it is
			// null and EditToSel does nothing.
			currentSel = lbSel.SelectedIndex < 0 ? null : lbSel.SelectedItem as SelItem;
			SelToEdit();
			SetControls();
		}


		private void Trap_SelTextChanged(object sender, EventArgs e)
		{
			// While SelToEdit fills the controls, their change events would otherwise write
			// half-loaded values back into currentSel.
			if (editLoading)
			{
				return;
			}
			EditToSel();
		}



		/// <summary>
		/// Draws each item's picture centred in its 100-pixel-high slot. Pictures larger than the
		/// slot are scaled down by the factor from RectIntoRectScale; smaller ones are drawn at
		/// their own size.
		/// </summary>
		private void lbSel_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index < 0)
			{
				return;
			}
			e.DrawBackground();
			int maxW = e.Bounds.Width - 2;
			int maxH = lbSel.ItemHeight - 2;
			SelItem sitem = lbSel.Items[e.Index] as SelItem;
			if (sitem.Picture.Width > maxW || sitem.Picture.Height > maxH)
			{
				Rectangle from = new Rectangle(0, 0, sitem.Picture.Width, sitem.Picture.Height);
				Rectangle into = new Rectangle(0, 0, maxH, maxH);
				double scale = NTagUtils.RectIntoRectScale(from, into);
				int toW = Convert.ToInt32(scale * sitem.Picture.Width);
				int toH = Convert.ToInt32(scale * sitem.Picture.Height);
				int toX = (maxW - toW) / 2;
				int toY = (maxH - toH) / 2;
				e.Graphics.DrawImage(sitem.Picture, new Rectangle(e.Bounds.Left + toX, e.Bounds.Top + toY, toW, toH));
			}
			else
			{
				int toX = (maxW - sitem.Picture.Width) / 2;
				int toY = (maxH - sitem.Picture.Height) / 2;
				e.Graphics.DrawImageUnscaled(sitem.Picture, e.Bounds.Left + toX, e.Bounds.Top + toY);
			}
			e.DrawFocusRectangle();
		}



		private void LoadTagsFromSelectedFiles()
		{
			fileItems = new List<FileItem>();
			// Files with no processor are skipped silently and files that fail to parse are
			// reported and skipped, so fileItems can be shorter than rows; each item still takes
			// gridRowIndexes[i] for its own i.
			for (int i = 0; i < rows.Length; i++)
			{
				tblOpenRow row = rows[i];
				try
				{
					ITagProcessor processor = manager.GetProcessorForFile(row.FileName);
					if (processor != null)
					{
						FileItem item = new FileItem(processor.OpenParse(row.FileName));
						item.gridRowIndex = gridRowIndexes[i];
						item.row = row;
						fileItems.Add(item);
					}
				}
				catch (Exception ex)
				{
					GuiUtils.Popup(this, 100, MessageBoxIcon.Error, ex, "Failed to open and parse file {0}", row.FileName);
				}
			}
			// New clean baseline for Save's enabled state.
			fullLoadHash = CalcFullHash();
		}


		private void GenerateFileGrid()
		{
			// The whole DataSet is rebuilt each time so the number of picture columns follows the
			// current largest picture count.
			gridFiles.DataSource = null;
			gridFiles.Columns.Clear();
			if (ds != null)
			{
				ds.Dispose();
			}
			ds = new DataSet();
			dt = new DataTable("tableFile");
			ds.Tables.Add(dt);

			// This int column is never filled; CellPainting draws the clean or dirty tag bitmap
			// instead.
			DataColumn dc_icon = new DataColumn("colIcon", typeof(int));
			dt.Columns.Add(dc_icon);
			DataGridViewImageColumn gvc_icon = new DataGridViewImageColumn();
			gvc_icon.HeaderText = "";
			gvc_icon.DataPropertyName = dc_icon.ColumnName;
			gvc_icon.Visible = true;
			gvc_icon.Width = 24;
			gridFiles.Columns.Add(gvc_icon);

			DataColumn dc_index = new DataColumn("colIndex", typeof(int));
			dc_index.AllowDBNull = false;
			dt.Columns.Add(dc_index);
			DataGridViewTextBoxColumn gvc_index = new DataGridViewTextBoxColumn();
			gvc_index.HeaderText = "Index";
			gvc_index.DataPropertyName = dc_index.ColumnName;
			gvc_index.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gvc_index.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			// Hidden, but holds the item's position in fileItems, which every grid handler uses to
			// map a row back to its FileItem.
			gvc_index.Visible = false;
			gridFiles.Columns.Add(gvc_index);

			DataColumn dc_file = new DataColumn("colFile", typeof(string));
			dc_file.AllowDBNull = false;
			dt.Columns.Add(dc_file);
			DataGridViewTextBoxColumn gvc_file = new DataGridViewTextBoxColumn();
			gvc_file.HeaderText = "File";
			gvc_file.DataPropertyName = dc_file.ColumnName;
			gvc_file.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			gridFiles.Columns.Add(gvc_file);

			// One picture column per slot up to the most pictures any file has; files with fewer
			// pictures leave later cells DBNull.
			int maxPics = CalcMaxPics();
			for (int i = 0; i < maxPics; i++)
			{
				string colname = String.Format("colPic{0:00}", i);
				DataColumn dc_imgA = new DataColumn(colname, typeof(Byte[]));
				dt.Columns.Add(dc_imgA);
				DataGridViewImageColumn gvc_imgA = new DataGridViewImageColumn();
				gvc_imgA.HeaderText = String.Format("Pic{0:00}", i);
				gvc_imgA.DataPropertyName = colname;
				gvc_imgA.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				gvc_imgA.Resizable = DataGridViewTriState.False;
				// With 50-pixel rows, 50 × 1.414 = 70.7, so each picture column is 71 pixels wide.
				gvc_imgA.Width = Convert.ToInt32(gridFiles.RowTemplate.Height * 1.414);
				gridFiles.Columns.Add(gvc_imgA);
			}


			for (int i = 0; i < fileItems.Count; i++)
			{
				FileItem item = fileItems[i];
				DataRow drow = dt.NewRow();
				// Cells are filled by ColPos position, so the column order built above must match
				// the enum.
				drow[(int)ColPos.Index] = i;
				drow[(int)ColPos.File] = item.result.Map.FileName;
				PictureFrame[] pics = item.result.Tag.Frames.GetFramesByType<PictureFrame>();
				for (int p = 0; p < pics.Length; p++)
				{
					// Picture p goes into column p + 3 as raw bytes; CellPainting decodes them
					// when drawing.
					drow[p + (int)ColPos.Pic00] = pics[p].ImageBytes;
				}
				dt.Rows.Add(drow);
			}
			gridFiles.DataSource = dt;
		}

		/// <summary>
		/// Returns 0 when no files are loaded, which gives a grid with no picture columns.
		/// </summary>
		private int CalcMaxPics()
		{
			int maxPics = 0;
			if (fileItems != null)
			{
				foreach (FileItem item in fileItems)
				{
					int pics = item.result.Tag.Frames.GetFrameIDCount(FrameID.Picture);
					if (pics > maxPics)
					{
						maxPics = pics;
					}
				}
			}
			return maxPics;
		}


		private void gridFiles_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			// The icon and picture cells are drawn in CellPainting; an empty one (DBNull) has no
			// image to format.
			if (e.Value == DBNull.Value)
			{
				e.Value = null;
				e.FormattingApplied = true;
			}
		}

		private void gridFiles_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete removes the picture in the selected cell, as the context menu does.
			switch (e.KeyCode)
			{
				case Keys.Delete:
					InnerRemoveImage();
					break;
			}
		}

		private void gridFiles_CellToolTipTextNeeded(object sender, System.Windows.Forms.DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= gridFiles.Rows.Count)
			{
				return;
			}
			DataRow drow = ((DataRowView)(gridFiles.Rows[e.RowIndex].DataBoundItem)).Row;
			// The details come from the in-memory frame, not from the cell bytes.
			int index = (int)drow[(int)ColPos.Index];
			if (e.ColumnIndex >= (int)ColPos.Pic00)
			{
				PictureFrame[] pics = fileItems[index].result.Tag.Frames.GetFramesByType<PictureFrame>();
				int picIndex = e.ColumnIndex - (int)ColPos.Pic00;
				// Empty slots past a file's last picture get no tooltip.
				if (picIndex < pics.Length)
				{
					e.ToolTipText = String.Format(
						"Picture size = {0} bytes\nPicture Type = {1}\nImage Format = {2}\nMIME Type = {3}",
						pics[picIndex].ImageBytes.Length, pics[picIndex].Type, pics[picIndex].ImageFormat, pics[picIndex].MimeType);
				}
			}
		}


		private void gridFiles_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			DataGridViewRow gvrow = gridFiles.Rows[e.RowIndex];
			DataGridViewCell gvcell = gvrow.Cells[e.ColumnIndex];
			DataRow drow = ((DataRowView)(gridFiles.Rows[e.RowIndex].DataBoundItem)).Row;

			// Rows are 50 pixels high, so pictures are fitted into at most 47 pixels of height.
			int maxH = gridFiles.RowTemplate.Height - 3;

			if (e.ColumnIndex == (int)ColPos.Icon)
			{
				e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
				e.Handled = true;
				// The hidden Index column gives the file, whatever the sort order of the rows.
				int index = (int)drow[(int)ColPos.Index];
				int load = fileItems[index].loadHash;
				int tag = fileItems[index].result.Tag.Frames.GetHashCode();
				// The icon shows dirty when the frame collection's hash differs from the one taken
				// when the file was loaded.
				bool dirty = (load != tag);
				int toX = (e.CellBounds.Width - bmpTagClean.Width) / 2;
				int toY = (e.CellBounds.Height - bmpTagClean.Height) / 2;
				e.Graphics.DrawImageUnscaled(
						dirty ? bmpTagDirty : bmpTagClean,
						e.CellBounds.Left + toX, e.CellBounds.Top + toY);
			}
			if (e.ColumnIndex >= (int)ColPos.Pic00)
			{
				DataGridViewImageCell cel = gvcell as DataGridViewImageCell;

				e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
				e.Handled = true;
				// The bytes are decoded on every paint; the bitmap and stream are released after
				// drawing.
				if (NTagUtils.IsNotEmpty(cel.Value))
				{
					MemoryStream ms = new MemoryStream((Byte[])cel.Value);
					Bitmap bmp = new Bitmap(ms);

					int maxW = e.CellBounds.Width - 3;
					if (bmp.Height > maxH || bmp.Width > maxW)
					{
						Rectangle from = new Rectangle(0, 0, bmp.Width, bmp.Height);
						Rectangle into = new Rectangle(0, 0, maxW, maxH);
						double scale = NTagUtils.RectIntoRectScale(from, into);
						int toW = Convert.ToInt32(scale * bmp.Width);
						int toH = Convert.ToInt32(scale * bmp.Height);
						int toX = (e.CellBounds.Width - toW) / 2;
						int toY = (e.CellBounds.Height - toH) / 2;
						e.Graphics.DrawImage(bmp, new Rectangle(e.CellBounds.Left + toX, e.CellBounds.Top + toY, toW, toH));
					}
					else
					{
						int toX = (e.CellBounds.Width - bmp.Width) / 2;
						int toY = (e.CellBounds.Height - bmp.Height) / 2;
						e.Graphics.DrawImageUnscaled(bmp, e.CellBounds.Left + toX, e.CellBounds.Top + toY);
					}
					bmp.Dispose();
					ms.Close();
				}
			}
		}

		private void gridMenu_Opened(object sender, EventArgs e)
		{
			// Enabled only for a single selected cell in a picture column; InnerRemoveImage
			// repeats these checks because the Delete key reaches it without this menu.
			menuPictureRemove.Enabled = gridFiles.SelectedCells.Count == 1 && gridFiles.SelectedCells[0].ColumnIndex >= (int)ColPos.Pic00;
		}

		private void menuPictureRemove_Click(object sender, EventArgs e)
		{
			InnerRemoveImage();
		}

		/// <summary>
		/// Removes one frame from the in-memory tag only; the file on disk is unchanged until Save.
		/// It returns quietly for non-picture cells and for empty slots.
		/// </summary>
		private void InnerRemoveImage()
		{
			if (gridFiles.SelectedCells.Count != 1)
			{
				return;
			}
			DataGridViewCell selcell = gridFiles.SelectedCells[0];
			if (selcell.ColumnIndex < (int)ColPos.Pic00)
			{
				return;
			}
			int picIndex = selcell.ColumnIndex - (int)ColPos.Pic00;
			DataRow drow = ((DataRowView)(gridFiles.Rows[selcell.RowIndex].DataBoundItem)).Row;
			FileItem file = fileItems[(int)drow[(int)ColPos.Index]];
			PictureFrame[] pics = file.result.Tag.Frames.GetFramesByType<PictureFrame>();
			if (picIndex >= pics.Length)
			{
				return;
			}
			file.result.Tag.Frames.Remove(pics[picIndex]);
			// Rebuilding the grid drops a picture column if this file had the most pictures, and
			// repaints the icon as dirty.
			GenerateFileGrid();
			SetControls();
		}

		/// <summary>
		/// Adds every queued picture, in list order, to every loaded file; with the checkbox set,
		/// existing pictures are removed first, otherwise the new ones are appended. All changes
		/// stay in memory.
		/// </summary>
		private void InnerAssign()
		{
			foreach (FileItem file in fileItems)
			{
				if (chkClearBefore.Checked)
				{
					PictureFrame[] pics = file.result.Tag.Frames.GetFramesByType<PictureFrame>();
					// pics is an array taken before the removals, so removing frames does not
					// disturb the loop over it.
					Array.ForEach(pics, delegate(PictureFrame arg) { file.result.Tag.Frames.Remove(arg); });
				}
				for (int i = 0; i < lbSel.Items.Count; i++)
				{
					SelItem sitem = lbSel.Items[i] as SelItem;
					PictureFrame pframe = new PictureFrame();
					pframe.Description = sitem.Description;
					pframe.ImageFormat = sitem.ImageFormat;
					pframe.MimeType = sitem.MimeType;
					pframe.Type = sitem.Type;
					// The same Bitmap from the queued item is passed to SetImage for every file.
					pframe.SetImage(sitem.Picture);
					file.result.Tag.Frames.Add(pframe);
				}
			}
			GenerateFileGrid();
			SetControls();
		}


		/// <summary>
		/// Recomputes every enabled state from the worker's busy flag, the list selection and
		/// whether the combined hash has moved since the last load.
		/// </summary>
		private void SetControls()
		{
			bool busy = saveWorker.IsBusy;
			btnSelAdd.Enabled = !busy;
			btnSelDelete.Enabled = lbSel.SelectedIndex >= 0 && !busy;
			panelSelEditGroup.Enabled = lbSel.SelectedIndex >= 0 && !busy;
			chkClearBefore.Enabled = !busy;

			int hashNow = CalcFullHash();
			bool dirty = fullLoadHash != hashNow;

			btnAssign.Enabled = gridFiles.Rows.Count > 0 && lbSel.Items.Count > 0 && !busy;
			btnSave.Enabled = dirty && !busy;
			btnClose.Enabled = !busy;

		}

		/// <summary>
		/// XORs, per file, its frame hash and the hash of its file name joined with that frame
		/// hash; the order of files does not matter, and no files give 0.
		/// </summary>
		private int CalcFullHash()
		{
			int fullHash = 0;
			if (fileItems != null)
			{
				foreach (FileItem item in fileItems)
				{
					fullHash ^= item.result.Tag.Frames.GetHashCode();
					fullHash ^= String.Format("{0}{1}", item.result.Map.FileName, item.result.Tag.Frames.GetHashCode()).GetHashCode();
				}
			}
			return fullHash;
		}


		private void EditToSel()
		{
			if (currentSel != null)
			{
				// The combo position is cast straight to PictureType.
				currentSel.Type = (PictureType)dropSelEditType.SelectedIndex;
				// Empty text is stored as null rather than as an empty string.
				currentSel.MimeType = String.IsNullOrEmpty(textSelEditMime.Text) ? null : textSelEditMime.Text;
				currentSel.Description = String.IsNullOrEmpty(textSelEditDesc.Text) ? null : textSelEditDesc.Text;
			}
		}

		private void SelToEdit()
		{
			if (currentSel != null)
			{
				// The flag brackets the three assignments and is cleared afterwards so user edits
				// write through again.
				editLoading = true;
				dropSelEditType.SelectedIndex = (int)currentSel.Type;
				textSelEditMime.Text = currentSel.MimeType;
				textSelEditDesc.Text = currentSel.Description;
				editLoading = false;
			}
		}


		private void LogTrace(String format, params Object[] args)
		{
			AppLogger.Trace(this, format, args);
		}

		private void LogError(Exception ex, String format, params Object[] args)
		{
			AppLogger.Error(this, ex, format, args);
		}

		private void ShowProgress(string format, params object[] args)
		{
			// null restores the plain title; otherwise the formatted text follows " ... ", as in
			// "Saving" plus the file name.
			if (format == null)
			{
				this.Text = title;
			}
			else
			{
				this.Text = String.Format("{0} ... {1}", title, String.Format(format, args));
			}
		}

		private void saveWorker_DoWork(object sender, DoWorkEventArgs e)
		{

			// DoWork runs on the worker thread, so every control access goes through Invoke; the
			// short sleeps keep each progress caption visible.
			this.Invoke(new MethodInvoker(
				delegate()
				{
					SetControls();
				}));

			savedRowIndexes = new List<int>();
			savedRows = new List<tblOpenRow>();

			this.Invoke(new MethodInvoker(
				delegate()
				{
					ShowProgress("Preparing to save files");
				}));
			Thread.Sleep(300);
			for (int i = 0; i < fileItems.Count; i++)
			{
				// Only files whose frame hash differs from the hash at load are rewritten.
				bool hasChanged = fileItems[i].loadHash != fileItems[i].result.Tag.Frames.GetHashCode();
				if (hasChanged == false)
				{
					continue;
				}
				var filename = fileItems[i].result.Map.FileName;
				ITagProcessor processor = manager.GetProcessorForFile(filename);
				if (processor == null)
				{
					continue;
				}
				try
				{
					this.Invoke(new MethodInvoker(
						delegate()
						{
							ShowProgress("Saving {0}", filename);
						}));
					Thread.Sleep(200);
					// The file is parsed afresh, its frames replaced by the edited ones, and the
					// result written through Update.
					ParseResults wrResult = processor.OpenParse(filename, true);
					wrResult.Tag.Frames.Clear();
					Array.ForEach(fileItems[i].result.Tag.Frames.GetFrames(), delegate(IMetaFrame arg) { wrResult.Tag.Frames.Add(arg); });
					processor.Update(wrResult);
					processor.Close();
					savedRowIndexes.Add(fileItems[i].gridRowIndex);
					savedRows.Add(fileItems[i].row);
				}
				catch (Exception ex)
				{
					// A file that fails is closed, logged and left out of the saved lists, and the
					// loop moves on to the next file.
					processor.Close();
					LogError(ex, "Failed to open parse for update: {0}", filename);
				}
			}
			this.Invoke(new MethodInvoker(
				delegate()
				{
					ShowProgress("Reloading list");
				}));
			Thread.Sleep(200);
			// Reload runs on the UI thread, where the grid's handlers read fileItems, so the fresh
			// hashes become the new clean baseline before the completed handler rebuilds the grid.
			this.Invoke(new MethodInvoker(LoadTagsFromSelectedFiles));
		}

		/// <summary>
		/// Runs on the UI thread after DoWork: clears the progress caption, reports any error,
		/// rebuilds the grid from the reloaded items and notifies listeners.
		/// </summary>
		private void saveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ShowProgress(null);
			if (e.Error != null)
			{
				GuiUtils.Popup(this, 100, MessageBoxIcon.Error, e.Error, "Save processing failed");
			}
			else if (e.Cancelled)
			{
				GuiUtils.Popup(this, 100, MessageBoxIcon.Warning, "Save processing was cancelled");
			}
			GenerateFileGrid();
			SetControls();
			if (AfterSave != null)
			{
				PictureManagerSaveEventArgs args = new PictureManagerSaveEventArgs();
				// Only files written without an exception in this run are reported.
				args.UpdatedRowIndexes = savedRowIndexes.ToArray();
				args.UpdatedRows = savedRows.ToArray();
				AfterSave(this, args);
			}
			SetControls();
		}

	}
}
