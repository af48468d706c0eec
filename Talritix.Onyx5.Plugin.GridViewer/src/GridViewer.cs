using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using static Talritix.Onyx5.Export.OpenDS;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.Plugin.GridViewer
{
    /// <summary>
    /// GridViewer class
    /// </summary>
    [ViewerControl("Grid", Description="A grid style viewer of tags")]
    public sealed partial class GridViewer : ViewerBase
    {
        /// <summary>
        /// What kind of cell event was fired during grid editing
        /// </summary>
        private enum CellEvent
        {
            Undefined = 0,
            Enter = 1,
            PreviewKeyDown = 2,
            BeginEdit = 3,
            DirtyStateChanged = 4,
            Leave = 5,
            Validating = 6,
            ValueChanged = 7,
            EndEdit = 8
        }

        private const decimal GridLayoutVersion = 1.0m;         // version of the persisted grid layout

        private ColDef[] coldefs;                               // information about the grid columns
        private FileEditDef[] editdefs;                         // information about the editors
        private ScanResultSet result;                           // result set being edited
        private StringBuilder sb;
        private ResxManager resman;                             // resource manager for the grid viewer
        private GridSettings gridset;                           // grid viewer's settings object
        private GridSettings tempset;                           // temporary copy of settings for editing
        private string settingsFile;                            // full file name of settings file instance
        private DataView view;                                  // the DataView to manage the result set
        private SizableToolButton btnGrid;                      // button for the grid viewer instance
        private bool quickTimerRunning = false;                 // true if quick filter timer running
        private bool gridFilling = false;                       // true if grid being filled
        private bool gridLoading = false;                       // true if grid loading
        private bool laysaveTimerRunning = false;               // true if layout saving timer running
        private int editRowIndex = -1;                          // row edit - which visible grid row
        private int editOpenID = -1;                            // row edit - working copy of openID
        private GenrePickDS genrePickSet;                       // Fast access to genrePickSet.tblPick table
        private bool singleCellSelect = false;                  // true if exactly one cell selected
        private bool singleRowSelect = false;                   // true if cells are in exactly one row
        private bool singleColumnSelect = false;                // true if cells are in exactly one column
        private bool singleSolidColumnSelect = false;           // true if cells are in exactly one column and not single cell, and all cells
        private int minrow = int.MaxValue;                      // row selection range - low end
        private int maxrow = int.MinValue;                      // row selection range - high end
        private int mincol = int.MaxValue;                      // column selection range - low end
        private int maxcol = int.MinValue;                      // column selection range - high end
        private Cursor oldCursor;                               // cursor to restore when leaving a link cell
        private Cursor newCursor;                               // cursor shown over a link cell
        private ProcessorManager manager;                       // the tag processor manager
        private ITagProcessor processor;                        // the tag processor in use
        private UniqueProductInfo uniqueInfo;                   // help us determine special files
        private DataGridViewCellStyle lockCellStyle;            // the cell style for editing disabled cells
        private LogSink sink;                                   // A LogSink for the file rename's trace and error messages
        private bool cancelSaving = false;                      // set to true if the user cancelles a save by error
        private List<tblOpenRow> uniqueSelectedDataRows;        // Unique list of selected rows that update data
        private List<int> uniqueSelectedRowIndexes;             // Unique list of selected row indexes
        private CellEvent lastCellEvent;                        // last cell event
        private string lastCellError;                           // last cell error shown in this edit
        private tblOpenRow editRow;                             // row being edited by the row editor
        private int selectCellCount;                            // count of selected cells
        private int readonlyCellCount;                          // count of selected read-only cells
        private int imageCellCount;                             // count of selected image cells, which give no clipboard text
        private int hiddenColumnCount;                          // count of hidden columns, visible == false
        private SaveRowCallback callback;                       // for saving rows on event secondary thread

        // workaround for preserving the state image cell values. The
        // DataGridView likes to set it back to empty so we use this as a work around.
        private Bitmap bmpWma;
        private Bitmap bmpId3_00_0;
        private Bitmap bmpId3_00_1;
        private Bitmap bmpId3_22_0;
        private Bitmap bmpId3_23_0;
        private Bitmap bmpId3_24_0;
        private Bitmap bmpId3_22_1;
        private Bitmap bmpId3_23_1;
        private Bitmap bmpId3_24_1;

        private TagImageDef[] imgdefs;

        /// <summary>
        /// GridViewer constructor
        /// </summary>
        /// <exception cref="NTagException">if something major fails</exception>
        public GridViewer()
        {
            sink = new LogSink();
            sink.OnLog += new LogSinkEventHandler(sink_TagLog);

            sb = new StringBuilder();
            resman = new ResxManager(GetType().Namespace + ".grid", GetType().Assembly);
            gridset = new GridSettings();
            gridset.OnOptionsChanged += new EventHandler(Settings_OnOptionsChanged);

            InitializeComponent();

            uniqueInfo = new UniqueProductInfo(Application.CompanyName);
            settingsFile = uniqueInfo.GetUniqueFile("gridview.xml", true);
            genrePickSet = Genres.GetGenrePickSet(true, true);

            lockCellStyle = new DataGridViewCellStyle();
            lockCellStyle.BackColor = Color.Gainsboro;

            // Loading the state images this way is an unbelievable kludge. The
            // DataGridView's way of loading the specs from the DataType string
            // don't work, in that it loads it, but then sets it back to empty
            // eventually.
            bmpWma = resman.GetBitmap("wma");
            bmpId3_00_0 = resman.GetBitmap("id3_00_0");
            bmpId3_00_1 = resman.GetBitmap("id3_00_1");
            bmpId3_22_0 = resman.GetBitmap("id3_22_0");
            bmpId3_23_0 = resman.GetBitmap("id3_23_0");
            bmpId3_24_0 = resman.GetBitmap("id3_24_0");
            bmpId3_22_1 = resman.GetBitmap("id3_22_1");
            bmpId3_23_1 = resman.GetBitmap("id3_23_1");
            bmpId3_24_1 = resman.GetBitmap("id3_24_1");

            imgdefs = new TagImageDef[]
            {
                new TagImageDef("WMA", false, false, 0.0m, bmpWma),
                new TagImageDef("ID3", true, false, 0.0m, bmpId3_00_0),
                new TagImageDef("ID3", true, true, 0.0m, bmpId3_00_1),
                new TagImageDef("ID3", true, false, 2.2m, bmpId3_22_0),
                new TagImageDef("ID3", true, false, 2.3m, bmpId3_23_0),
                new TagImageDef("ID3", true, false, 2.4m, bmpId3_24_0),
                new TagImageDef("ID3", true, true, 2.2m, bmpId3_22_1),
                new TagImageDef("ID3", true, true, 2.3m, bmpId3_23_1),
                new TagImageDef("ID3", true, true, 2.4m, bmpId3_24_1),
            };

            // define our menu/tool bar buttons and do the magic resource stuff
            btnGrid = new SizableToolButton();
            btnGrid.Name = "toolBtnGrid";
            commander.SetButtonIconKey(btnGrid, "viewer_grid");
            commander.SetButtonTipKey(btnGrid, "tipGrid");
            commander.SetCommandName(btnGrid, "Grid");
            // resman must already exist here, since the commander takes its text and icons from
            // it.
            commander.ApplyResources(resman);

            // build the meta data for the grid
            MakeColumnDefs();

            // prepare the grid
            PrepareGrid();
            // Settings are loaded after the grid and its columns exist, because ApplySettings
            // styles those columns.
            gridset.Load(settingsFile);
            ApplySettings();
        }

        /// <summary>
        /// Gets the name of the viewer
        /// </summary>
        public override string ViewerName
        {
            get
            {
                return "Grid";
            }
        }

        /// <summary>
        /// Gets the menu text for the viewer
        /// </summary>
        public override string ViewerMenuText
        {
            get
            {
                return "&Grid";
            }
        }

        /// <summary>
        /// Returns the description of the viewer
        /// </summary>
        public override string ViewerDescription
        {
            get
            {
                return "A view of tags as a grid";
            }
        }
        
        /// <summary>
        /// Gets the sequence number of the viewer
        /// </summary>
        public override int ViewerSequence
        {
             get
            {
                return 100;
            }
        }

        /// <summary>
        /// Gets the dirty count for the user interface
        /// </summary>
        public override int DirtyCount
        {
            get
            {
                return GetDirtyRowCount();
            }
        }

        /// <summary>
        /// Gets the button to represent the grid viewer
        /// </summary>
        /// <value>The viewer's button</value>
        public override SizableToolButton ViewerButton
        {
            get
            {
                return btnGrid;
            }
        }

        /// <summary>
        /// Gets the viewer's menu
        /// </summary>
        public override MenuStrip ViewerMenu
        {
            get
            {
                return menustripGrid;
            }
        }

        /// <summary>
        /// Gets the viewer's buttons
        /// </summary>
        public override ToolStrip ViewerButtons
        {
            get
            {
                return toolstripGrid;
            }
        }

        /// <summary>
        /// Handle the OnStartup event
        /// </summary>
        /// <param name="manager">processor manager instance</param>
        protected override void OnStartup(ProcessorManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Handle the OnActivate event
        /// </summary>
        /// <param name="activateSequence"></param>
        protected override void OnActivate(int activateSequence)
        {
        }


        /// <summary>
        /// Handle the OnDeactivate event
        /// </summary>
        protected override void OnDeactivate()
        {
        }

        /// <summary>
        /// Handle the OnShutdown event
        /// </summary>
        protected override void OnShutdown()
        {
        }

        /// <summary>
        /// Handle the OnSetOpenResults event
        /// </summary>
        /// <param name="result">open results</param>
        protected override void OnSetOpenResults(ScanResultSet result)
        {
            this.result = result;

            // Layout saves are suppressed while FillGrid and ApplyGridLayout change widths and
            // order, so the layout being loaded is not saved back straight away.
            gridLoading = true;

            FillGrid();
            // This runs after FillGrid so the saved widths and order replace the ones set by
            // autowidth and font scaling.
            ApplyGridLayout();

            gridLoading = false;

            PostGridChange("Grid loaded");
        }

        /// <summary>
        /// Handle the OnSaveAll event.
        /// </summary>
        protected override bool OnSaveAll()
        {
            return InnerSaveAll();
        }

        /// <summary>
        /// Set command states based on the current selection
        /// </summary>
        public override void SetMenuStates()
        {
            string content = GuiUtils.GetClipboardText();

            // 'Copy' is enabled only when exactly one cell is selected and it is not an image cell
            commander.SetEnabled("Copy", singleCellSelect && imageCellCount == 0);
            // 'Cut' is enabled only when there is one readable cell, and NO selected cells are read only
            commander.SetEnabled("Cut", singleCellSelect && readonlyCellCount == 0 && imageCellCount == 0);
            // 'Paste' is enabled only when there is a string in the clipboard, and NO selected cells are read only
            commander.SetEnabled("Paste", selectCellCount > 0 && readonlyCellCount == 0 && content != null);
            // 'Autowidth' is enabled only when the grid has rows
            commander.SetEnabled("Autowidth", gridFiles.Rows.Count > 0);
            // 'Renum' is enabled only when there is more than one row in selection, and all selected are the same column, and NO cells are read only
            commander.SetEnabled("Renum", singleSolidColumnSelect && readonlyCellCount == 0);
            // 'Clear' is enabled only when NO selected cells are read only
            commander.SetEnabled("Clear", readonlyCellCount == 0);
            // 'Hide Columns' is enabled only when some cells is selected
            commander.SetEnabled("HideSelcols", gridFiles.SelectedCells.Count > 0);
            // 'Unhide Columns' is enabled only when some columns are hidden
            commander.SetEnabled("UnhideCols", hiddenColumnCount > 0);
            // 'Row edit' is only enabled when there is exactly 1 row selected
            commander.SetEnabled("Rowedit", singleRowSelect);
            // 'Bigedit' is only enabled when there is exactly 1 row selected
            commander.SetEnabled("Bigedit", singleRowSelect);
            // 'Picman' is enabled only when some cells selected
            commander.SetEnabled("Picman", gridFiles.SelectedCells.Count > 0);
            // 'Fixtitle' is enabled only when some cells selected
            commander.SetEnabled("Fixtitle", gridFiles.SelectedCells.Count > 0);
        }

        /// <summary>
        /// Copy seleced cell content into clipboard
        /// </summary>
        private void DoCommandCopy(object sender, CommandEventArgs e)
        {
            // A null cell value gives null clipboard text.
            string text = gridFiles.CurrentCell.Value == null ? null : gridFiles.CurrentCell.Value.ToString();
            GuiUtils.SetClipboardText(text);
            AppLogger.Trace(this, "clipboard now '{0}'", NTagUtils.EscapeString(text));
        }

        /// <summary>
        /// Copy seleced cell content into clipboard then clear the cell
        /// </summary>
        private void DoCommandCut(object sender, CommandEventArgs e)
        {
            if (!WillCellAccept("Cut", gridFiles.CurrentCell, null, false))
            {
                GuiUtils.Popup(this, 100, MessageBoxIcon.Exclamation, "Cutting the contents out of this cell is not permitted. The cell is not allowed to be empty.");
                return;
            }

            // rather than do it myself, just invoke the copy
            // function first to get the value into the clipboard,
            // then just set the cell to null
            DoCommandCopy(sender, e);

            gridFiles.CurrentCell.Value = null;
            UpdateRowAppearanceByIndex(gridFiles.CurrentCell.RowIndex);
            PostGridChange("Cell cut");
        }

        /// <summary>
        /// Paste the content of the clipboard into the current selected cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoCommandPaste(object sender, CommandEventArgs e)
        {
            string clipText = GuiUtils.GetClipboardText();

            // verify all cells happy to accept paste
            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];

                if (!WillCellAccept("Paste", cell, clipText, false))
                {
                    GuiUtils.Popup(this, 100, MessageBoxIcon.Exclamation, "Pasting is not permitted, as the destination cell(s) would contain invalid values.");
                    return;                    
                }
            }

            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];
                // The genre cells hold genre numbers, so a pasted genre name is stored as its number.
                GenreItem genre = gridFiles.Columns[cell.ColumnIndex].DataPropertyName == "TagGenre" ? Genres.FindGenreForName(clipText, false) : null;
                cell.Value = genre == null ? clipText : genre.ID;
                UpdateRowAppearanceByIndex(cell.RowIndex);
                PostGridChange("Cell paste");
            }
        }

        /// <summary>
        /// Edit a row by index
        /// </summary>
        private void DoCommandRowedit(object sender, CommandEventArgs e)
        {
            EditRowData(gridFiles.CurrentCell.RowIndex);
        }

        /// <summary>
        /// Big edit of the current cell in a BigEditorWindow
        /// </summary>
        private void DoCommandBigedit(object sender, CommandEventArgs e)
        {
            DataGridViewCell cell = gridFiles.CurrentCell;
            OpenFileEditor(null, editdefs[0], cell.RowIndex, gridFiles.Columns[cell.ColumnIndex].Name);
        }

        /// <summary>
        /// Launch the picture manager window
        /// </summary>
        private void DoCommandPicman(object sender, CommandEventArgs e)
        {
            FillUniqueSelectedLists();

            PictureManagerWindow win = new PictureManagerWindow(manager, uniqueSelectedDataRows.ToArray(), uniqueSelectedRowIndexes.ToArray(), gridset);
            win.AfterSave += new PictureManagerSaveEventHandler(win_AfterSave);

            if (gridset.PicmanRect.IsEmpty == false)
            {
                win.StartPosition = FormStartPosition.Manual;
                win.Location = gridset.PicmanRect.Location;
                win.Size = gridset.PicmanRect.Size;
            }

            win.ShowDialog(this);
            win.AfterSave -= new PictureManagerSaveEventHandler(win_AfterSave);

            // The window bounds are kept so the next picture manager opens in the same place.
            gridset.PicmanRect = win.Bounds;
            gridset.SendChanged(this);
            win.Dispose();
        }

        /// <summary>
        /// Sets the selected file titles to match the file name with a smart formula
        /// </summary>
        private void DoCommandFixtitle(object sender, CommandEventArgs e)
        {
            FillUniqueSelectedLists();

            // The patterns are tried in order and the first match supplies group 1 as the title.
            // For example, "01-03 - my song" becomes "My Song". Because the regex finds the
            // leftmost match, "A - B - C" becomes "B - C" under the fourth pattern.
            string[] set = new string[] {
                "^\\d+-\\d+\\s+-\\s+(.*)$",
                "^\\d+-\\d+\\s+(.*)$",
                "-+\\s+\\d+-\\d+\\s+-\\s+(.*)$",
                "\\s+-+\\s+(.+?)$",
                "\\[\\d+\\]\\s+(.+?)$"
            };

            foreach (tblOpenRow row in uniqueSelectedDataRows)
            {
                // With CopyFullTitle set, the whole file name without its extension becomes the
                // title, in title case.
                string title = ToTitle(Path.GetFileNameWithoutExtension(row.FileName));

                if (gridset.CopyFullTitle == false)
                {
                    for (int i = 0; i < set.Length; i++)
                    {
                        Match match = Regex.Match(title, set[i], RegexOptions.IgnoreCase);

                        if (match.Success)
                        {
                            title = ToTitle(match.Groups[1].Value);
                            break;
                        }
                    }
                }

                // Unchanged titles are skipped, so they do not post a change or repaint.
                if (!row.IsTagTitleNull() && row.TagTitle == title) continue;
                row.TagTitle = title;
                UpateRowAppearanceByID(row.OpenID);
                PostGridChange("Fix title");
            }
        }

        /// <summary>
        /// Converts a string to title case. Returns null if null passed in
        /// </summary>
        private string ToTitle(string s)
        {
            // Empty and null both give null, so an empty name clears the title instead of setting
            // "".
            return string.IsNullOrEmpty(s) ? null : System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s);
        }


        /// <summary>
        /// Picture Manager AfterSave just refreshes rows as needed
        /// </summary>
        private void win_AfterSave(object sender, PictureManagerSaveEventArgs e)
        {
            if (e.UpdatedRowIndexes != null)
            {
                for (int i = 0; i < e.UpdatedRowIndexes.Length; i++)
                {
                    RefreshRowDataByIndex(e.UpdatedRowIndexes[i]);
                    UpdateRowAppearanceByIndex(e.UpdatedRowIndexes[i]);
                }
            }
        }

 
        /// <summary>
        /// Fill in the unique selected lists to use for picman, since all the 
        /// picman code seems to want to operate on tblOpenRow logic
        /// </summary>
        private void FillUniqueSelectedLists()
        {
            // logic shared by both the picman and fixtitle functionality
            if (uniqueSelectedDataRows == null)
                uniqueSelectedDataRows = new List<tblOpenRow>();
            uniqueSelectedDataRows.Clear();

            if (uniqueSelectedRowIndexes == null)
                uniqueSelectedRowIndexes = new List<int>();
            uniqueSelectedRowIndexes.Clear();

            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];

                DataGridViewRow grow = gridFiles.Rows[cell.RowIndex];
                DataRowView rowview = grow.DataBoundItem as DataRowView;
                tblOpenRow orow = rowview.Row as tblOpenRow;

                // Several selected cells in one row add that row only once, with the row index of
                // the first such cell.
                if (uniqueSelectedDataRows.Contains(orow)== false)
                {
                    uniqueSelectedDataRows.Add(orow);
                    uniqueSelectedRowIndexes.Add(cell.RowIndex);
                }
            }

            // Data rows are ordered by OpenID. uniqueSelectedRowIndexes stays in selection order.
            uniqueSelectedDataRows.Sort(delegate(tblOpenRow r1, tblOpenRow r2)
            {
                return r1.OpenID.CompareTo(r2.OpenID);
            });
        }

        /// <summary>
        /// Show the viewer's settings dialog
        /// </summary>
        private void DoCommandSettings(object sender, CommandEventArgs e)
        {
            // The dialog edits a clone, so the live settings change only when the dialog saves.
            tempset = (GridSettings)gridset.Clone();
            SettingsDialog dlg = new SettingsDialog(tempset, resman.GetIcon("viewer_grid"), "Grid Viewer Settings");
            dlg.OnSaveSettings += new EventHandler(SettingsDialog_OnSaveSettings);
            dlg.ShowDialog(this);
            dlg.Dispose();
        }

        /// <summary>
        /// Show the viewer's font selection dialog
        /// </summary>
        private void DoCommandFont(object sender, CommandEventArgs e)
        {
            dlgFont.Font = gridFiles.Font;

            if (dlgFont.ShowDialog(this) == DialogResult.OK)
            {
                gridset.GridFont = dlgFont.Font;
                gridset.SendChanged(this);

                // make sure row sizes and widths are adjusted.
                GetAndAdjustForFont(gridset.GridFont);
            }
        }

        /// <summary>
        /// Autofit the grid column widths
        /// </summary>
        private void DoCommandAutowidth(object sender, CommandEventArgs e)
        {
            if (gridFiles.Rows.Count == 0) return;

            gridFiles.AutoResizeColumns();

            // the "MaxColumnAutoWidth" setting is designed to cap the
            // width to prevent extremely long downstream columns from
            // appearing when the auto width function is toggled on
            // Similarly, we need the fixed width stuff back in too.
            if (gridset.MaxColumnAutoWidth > 0)
            {
                foreach (ColDef def in coldefs)
                {
                    // AutoResizeColumns also resizes fixed-width columns, so their width is put
                    // back here. This only happens when a cap is set.
                    if (def.fixWidth > 0) def.column.Width = def.fixWidth;
                    if (def.column.Width > gridset.MaxColumnAutoWidth)
                        def.column.Width = gridset.MaxColumnAutoWidth;
                }
            }

            // needed for Genre autosizing stuff
            // each genre dropdown needs to be at least as wide
            // as the longest genre name
            int longestwidth = 0;

            // get a decent minimum width for the auto-sized genre column by
            // taking the width at cell row 0 and using it as the smallest we want
            int glyphWidth = gridFiles.Rows.Count == 0 ? 16 : gridFiles.Rows[0].Height;

            using (Graphics g = gridFiles.CreateGraphics())
            {
                for (int i = 0; i < genrePickSet.tblPick.Count; i++)
                {
                    SizeF sz = g.MeasureString(genrePickSet.tblPick[i].GenreName, gridFiles.Font);
                    if (sz.Width > longestwidth)
                        longestwidth = (int)Math.Ceiling(sz.Width);
                }
            }

            // For example, a longest name of 120 px and rows 20 px high give a genre column 140 px
            // wide.
            gridFiles.Columns["DropGenre"].Width = longestwidth + glyphWidth;
        }

        /// <summary>
        /// Renumber the track number information
        /// </summary>
        private void DoCommandRenum(object sender, CommandEventArgs e)
        {
            // Renum depends on singleSolidColumnSelect, which makes the selection one unbroken
            // column run from minrow to maxrow. For example, rows 3 to 7 give 5 tracks, numbered 1
            // to 5 with a total of 5.
            int tracks = maxrow - minrow + 1;

            // verify all rows happy to accept renumbering
            for (int i = 0; i < tracks; i++)
            {
                string newval = TrackNumFrame.TrackNumToCanonicalString(i + 1, tracks);
                DataGridViewCell cell = gridFiles.Rows[minrow + i].Cells[mincol];

                // we assume they're all the same type thank god
                if (!WillCellAccept("Renum", cell, newval, false))
                {
                    GuiUtils.Popup(this, 100, MessageBoxIcon.Exclamation, "Renumbering is not permitted, as the destination cell(s) would contain invalid values.");
                    return;
                }
            }

            for (int i = 0; i < tracks; i++)
            {
                string newval = TrackNumFrame.TrackNumToCanonicalString(i + 1, tracks);
                DataGridViewCell cell = gridFiles.Rows[minrow + i].Cells[mincol];
                cell.Value = newval;
            }
        }

        /// <summary>
        /// Clear the selected cells if possible
        /// </summary>
        private void DoCommandClear(object sender, CommandEventArgs e)
        {
            // verify all cells happy to accept clearing
            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];

                // The reason text is not used by any check in WillCellAccept, so Clear shares the
                // paste rules with a null value.
                if (!WillCellAccept("Paste", cell, null, false))
                {
                    GuiUtils.Popup(this, 100, MessageBoxIcon.Exclamation, "Clearing is not permitted, as the destination cell(s) would contain invalid values.");
                    return;
                }
            }

            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];
                DataGridViewColumn column = gridFiles.Columns[cell.ColumnIndex];

                if (column.DataPropertyName == "TagGenre")
                {
                    // interestingly enough, if you attempt to simply clear the cell value
                    // by setting the content to null, then the valuetype DataGridViewComboBoxCell
                    // seems to go back to selecting the first value in the list rather than
                    // set the cell to empty, so use the unspecified genre ID
                    cell.Value = -3;
                }
                else
                    cell.Value = null;
            }
        }

        /// <summary>
        /// Hide columns with selected cells
        /// </summary>
        private void DoCommandHideSelcols(object sender, CommandEventArgs e)
        {
            for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
            {
                DataGridViewCell cell = gridFiles.SelectedCells[i];
                gridFiles.Columns[cell.ColumnIndex].Visible = false;
            }

            SaveGridLayout("Hide columns");
        }

        /// <summary>
        /// Show columns with hidden state by setting the visible state back
        /// to true, which is the same as the normal (none) state
        /// </summary>
        private void DoCommandUnhideCols(object sender, CommandEventArgs e)
        {
            for (int i = 0; i < coldefs.Length; i++)
            {
                ColDef def = coldefs[i];

                if (def.alwaysHidden) continue;
                if (def.column.Visible) continue;

                def.column.Visible = true;
            }

            SaveGridLayout("Unhide columns");
        }

        /// <summary>
        /// Make the coldefs array full of definitions. A bit neater this way, and allows us
        /// to create the dynamic columns easily
        /// </summary>
        private void MakeColumnDefs()
        {
            coldefs = new ColDef[]
            {
                new ColDef(null, "OpenID", "ID", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef("StateImage", null, "", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewImageColumn), false, null, 22, false, false, Cursors.Hand, 0, FrameID.None),
                new ColDef(null, "ProcessorName", "Processor", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "TagID3V2Version", "ID3 V2", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "TagID3V1Version", "ID3 V1", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "FileName", "File Name", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.None),
                new ColDef(null, "FileLength", "Length", DataGridViewContentAlignment.MiddleRight, typeof(DataGridViewTextBoxColumn), false, null, 0, false, false, null, -1, FrameID.None),
                new ColDef(null, "ReadOnly", "R/O", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewCheckBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "CreateTime", "Created", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, "G", 0, true, false, null, -1, FrameID.None),
                new ColDef(null, "ModifyTime", "Modified", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, "G", 0, true, false, null, -1, FrameID.None),
                new ColDef(null, "TagTitle", "Title", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Title),
                new ColDef(null, "TagLeadArtist", "Lead Artist", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.LeadArtist),
                new ColDef(null, "TagAlbum", "Album", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Album),
                new ColDef(null, "TagTrack", "Track", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.TrackNum),
                new ColDef(null, "TagYear", "Year", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), true, "yyyy", 0, false, false, null, -1, FrameID.Year),
                // NOTE TagGenre column is hidden because the DropGenre will take over.
                // If DropGenre is removed, remember to turn TagGenre back on in the grid initialisation logic
                new ColDef(null, "TagGenre", "Genre", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.Genre),
                // NOTE. The DropGenre combo column will be taken over with a direct query of the genre pick table. When editing the DropGenre
                // column then the TagGenre may need to be changed (but not saved)
                new ColDef("DropGenre", null, "Genre", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewComboBoxColumn), true, null, 0, false, false, null, -1, FrameID.Genre),
                new ColDef(null, "TagComment", "Comment", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Comment),
                new ColDef(null, "TagComposer", "Composer", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Composer),
                new ColDef(null, "TagOrigArtist", "Original Artist", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.OriginalArtist),
                new ColDef(null, "TagCopyright", "Copyright", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Copyright),
                new ColDef(null, "TagEncodedBy", "Encoded By", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.EncodedBy),
                new ColDef(null, "TagUserUrl", "User URL", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.UrlUser),
                new ColDef(null, "TagBand", "Band", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Band),
                new ColDef(null, "TagConductor", "Conductor", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.Conductor),
                new ColDef(null, "TagOwner", "Owner", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), true, null, 0, false, false, null, -1, FrameID.FileOwner),
                new ColDef(null, "TagMedia", "Media", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.MediaSource),       // readonly text
                new ColDef("MediaEdit", "TagMedia", "Media", DataGridViewContentAlignment.MiddleLeft, typeof(DataGridViewPickerColumn), false, null, 0, false, false, Cursors.Hand, 2, FrameID.MediaSource),
                new ColDef(null, "TagPicCount", "Pic Count", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "TagLyricCount", "Lyric Count", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.LyricsUnsync),
                new ColDef("PicCount", null, "Pictures", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewImageColumn), false, null, 0, false, false, Cursors.Hand, 0, FrameID.Picture),
                new ColDef("LyricCount", null, "Lyrics", DataGridViewContentAlignment.MiddleCenter, typeof(DataGridViewImageColumn), false, null, 0, false, false, Cursors.Hand, 1, FrameID.LyricsUnsync),
                new ColDef(null, "CurrHash", "Curr Hash", DataGridViewContentAlignment.MiddleRight, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None),
                new ColDef(null, "LoadHash", "Load Hash", DataGridViewContentAlignment.MiddleRight, typeof(DataGridViewTextBoxColumn), false, null, 0, true, true, null, -1, FrameID.None)
            };

            editdefs = new FileEditDef[]
            {
                new FileEditDef(0, typeof(BigEditorWindow)),
                new FileEditDef(1, typeof(BigEditorWindow)),
                new FileEditDef(2, typeof(BigEditorWindow)),
            };
        }
        
        /// <summary>
        /// Get the ColDef for a given column index
        /// </summary>
        /// <param name="columnIndex">column index for the column</param>
        /// <returns>matching ColDef or Invalid size array exception</returns>
        private ColDef GetColDef(int columnIndex)
        {
            // coldefs index equals grid column Index because PrepareGrid adds the columns in array
            // order. Moving columns on screen changes only DisplayIndex.
            return coldefs[columnIndex];
        }

        /// <summary>
        /// Attempt to get a ColDef for a given column name
        /// </summary>
        /// <param name="name">column name</param>
        /// <returns>matching ColDef or null if not matching</returns>
        private ColDef GetColDef(string name)
        {
            foreach (ColDef def in coldefs)
            {
                if (def.colname != null && def.colname == name)
                    return def;
                else if (def.colname == null && def.mapname != null && def.mapname == name)
                    return def;
            }

            return null;
        }

        /// <summary>
        /// Prepare the grid for binding
        /// </summary>
        private void PrepareGrid()
        {
            gridFiles.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            gridFiles.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            gridFiles.AutoGenerateColumns = false;

            for (int i = 0; i < coldefs.Length; i++)
            {
                ColDef def = GetColDef(i);

                // NOTE: Missing catch blocks here, since we absolutely should throw up the
                // screen if we get errors here

                def.column = (DataGridViewColumn)Activator.CreateInstance(def.coltype);
                // A column with only a map name takes it as its name. Columns with a name but no
                // map name are unbound and filled in code.
                if (def.colname == null && def.mapname != null) def.colname = def.mapname;
                if (def.mapname != null) def.column.DataPropertyName = def.mapname;
                if (def.colname != null) def.column.Name = def.colname;
                def.column.HeaderText = def.caption;

                def.column.DefaultCellStyle.Alignment = def.align;

                if (def.editable == false)
                    def.column.ReadOnly = true;

                if (def.format != null)
                    def.column.DefaultCellStyle.Format = def.format;

                def.column.MinimumWidth = 15;

                if (def.fixWidth > 0)
                {
                    def.column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    def.column.Width = def.fixWidth;
                }

                if (def.alwaysHidden)
                    def.column.Visible = false;

                gridFiles.Columns.Add(def.column);
            }

            // The state image column is frozen so it stays in view when scrolling sideways.
            gridFiles.Columns["StateImage"].Frozen = true;
        }

        /// <summary>
        /// Connect the Genre dropdown in the DataGrid to the Genre query databse
        /// </summary>
        private void PrepareGenreDrop()
        {
            DataView view = genrePickSet.tblPick.DefaultView;
            view.Sort = "GenreName ASC";

            DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)gridFiles.Columns["DropGenre"];
            column.CellTemplate = new DataGridViewGenreCell();
            column.DataSource = view;
            column.ValueMember = "GenreNumber";
            column.DisplayMember = "GenreName";
            // DropGenre is bound to the same TagGenre field as the hidden TagGenre text column.
            // Picking a genre writes the genre number to the row.
            column.DataPropertyName = "TagGenre";

            // only show the drop down style on the current cell
            column.DisplayStyleForCurrentCellOnly = true;
            column.AutoComplete = true;
        }

        /// <summary>
        /// Fill the grid with the scanset information
        /// </summary>
        private void FillGrid()
        {
            gridFilling = true;
            DataSet set = view == null ? null : view.Table.DataSet;   // the set shown until now

            int currRow = -1;
            int currCol = -1;
            DataGridViewCell cell = gridFiles.CurrentCell;

            if (cell != null)
            {
                currRow = cell.RowIndex;
                currCol = cell.ColumnIndex;
            }

            view = result.Scanset.tblOpen.DefaultView;

            PrepareGenreDrop();
            gridFiles.DataSource = view;

            SetQuickFilter();

            if (set != null && set != result.Scanset) set.Dispose();

            if (currRow >= 0 && currCol >= 0)
            {
                // The previous current cell is restored only if its row and column still exist
                // after rebinding.
                if (gridFiles.Rows.Count > 0 && currRow < gridFiles.Rows.Count && gridFiles.Columns.Count > 0 && currCol < gridFiles.Columns.Count)
                {
                    gridFiles.CurrentCell = gridFiles.Rows[currRow].Cells[currCol];
                }
            }


            // The sender and args are not used by the autowidth code, so it can be called with
            // null.
            DoCommandAutowidth(this, null);

            GetAndAdjustForFont(gridFiles.Font);
            UpdateAllRowsAppearance();
            gridFilling = false;
        }

        /// <summary>
        /// Apply grid layout from the settings
        /// </summary>
        private void ApplyGridLayout()
        {
            GridLayout layout = LoadGridLayout();

            if (layout == null)
            {
                foreach (ColDef def in coldefs)
                {
                    // With no saved layout, a column is shown unless its ColDef marks it as always
                    // or initially hidden.
                    def.column.Visible = def.alwaysHidden == false && def.intiallyHidden == false;
                }
            }
            else
            {
                foreach (DataGridViewColumn col in gridFiles.Columns)
                {
                    for (int i = 0; i < layout.cols.Length; i++)
                    {
                        // Columns are matched by name. Grid columns that are not in the saved
                        // layout keep their current width, order and visibility.
                        if (col.Name == layout.cols[i].name)
                        {
                            col.DisplayIndex = layout.cols[i].displayIndex;
                            col.Width = layout.cols[i].width;
                            col.Visible = layout.cols[i].visible;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cell entered
        /// </summary>
        private void gridFiles_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            lastCellEvent = CellEvent.Enter;
        }

        /// <summary>
        /// Preview key down in grid - used to get the preview keys like Escape and stuff
        /// (Fired before CellBegin/Validate etc)
        /// </summary>
        private void gridFiles_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            lastCellEvent = CellEvent.PreviewKeyDown;
        }

        /// <summary>
        /// Cell begin edit (Fired before cell validate (which leads to dirty state events))
        /// </summary>
        private void gridFiles_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            lastCellEvent = CellEvent.BeginEdit;
            lastCellError = null;
        }

        /// <summary>
        /// Current cell went dirty
        /// </summary>
        private void gridFiles_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Only a dirty change that directly follows BeginEdit is committed, so a combo or
            // check box choice reaches the data row at once when AutoCommitChanges is set. A dirty
            // change caused by anything else is left for the normal end of the edit.
            if (lastCellEvent == CellEvent.BeginEdit)
            {
                if (gridset.AutoCommitChanges)
                {
                    gridFiles.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }

            lastCellEvent = CellEvent.DirtyStateChanged;
        }

        /// <summary>
        /// Cell left
        /// </summary>
        private void gridFiles_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            lastCellEvent = CellEvent.Leave;
        }

        /// <summary>
        /// Cell validating
        /// </summary>
        private void gridFiles_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridViewColumn column = gridFiles.Columns[e.ColumnIndex];
            DataGridViewRow grow = gridFiles.Rows[e.RowIndex];
            DataGridViewCell cell = grow.Cells[e.ColumnIndex];
            DataRowView rowview = grow.DataBoundItem as DataRowView;
            tblOpenRow row = rowview.Row as tblOpenRow;

            if (IsCellReadOnly(e.RowIndex, e.ColumnIndex) == false)
            {
                // Filename must be specialcased to do actual file movement
                if (column.DataPropertyName == "FileName")
                {
                    // The cell holds the full path, so the user's text must keep the same folder
                    // and only change the file name part.
                    string filenameNew = (string)e.FormattedValue;

                    if (string.IsNullOrEmpty(filenameNew))
                    {
                        PopCellError(e.RowIndex, e.ColumnIndex, filenameNew, "The file name cannot be blank.");
                        e.Cancel = true;
                        return;
                    }

                    string fileOldFoldr = Path.GetDirectoryName(row.FileName);
                    string fileNewFoldr = null;

                    // argh - the user could type ANYTHING here
                    try
                    {
                        fileNewFoldr = Path.GetDirectoryName(filenameNew);
                    }
                    catch (ArgumentException)
                    {
                        PopCellError(e.RowIndex, e.ColumnIndex, filenameNew, "The new file name is incorrectly formatted.");
                        e.Cancel = true;
                        return;
                    }

                    // The comparison ignores case, as Windows paths do. Changing only the case of
                    // the folder part is accepted, not rejected as a move.
                    if (String.Compare(fileOldFoldr, fileNewFoldr, true) != 0)
                    {
                        PopCellError(e.RowIndex, e.ColumnIndex, filenameNew, "The folder name cannot be changed. Only the file name can changed during a rename.");
                        e.Cancel = true;
                        return;
                    }

                    string fileOldName = Path.GetFileName(row.FileName);
                    string fileNewName = Path.GetFileName(filenameNew);

                    // File names are case-sensitive, so changing only the case of the file name
                    // is a rename too.
                    if (String.Compare(fileOldName, fileNewName, false) != 0)
                    {
                        sink.Trace(this, "## {0} -> {1}", row.FileName, filenameNew);

                        try
                        {
                            // The file is renamed during validation, before the new value reaches
                            // the row. On success the method returns here and skips the tag checks
                            // below.
                            File.Move(row.FileName, filenameNew);
                            return;
                        }
                        catch (Exception ex)
                        {
                            PopCellError(e.RowIndex, e.ColumnIndex, filenameNew, "File rename failed: {0}", ex.Message);
                            sink.Error(this, ex, "Failed to rename file");
                            e.Cancel = true;
                        }
                    }
                }

                // For all editable columns, WillCellAccept checks that the value is accepted
                // for the associated tag or frame.
                try
                {
                    // do the non simple case
                    // The value being validated is the event's, not the cell's committed value.
                    this.WillCellAccept("CellValidating", cell, e.FormattedValue, true);
                }
                catch (ArgumentException ex)
                {
                    PopCellError(e.RowIndex, e.ColumnIndex, e.FormattedValue, ex.Message);
                    e.Cancel = true;
                }
            }

            lastCellEvent = CellEvent.Validating;
        }

        /// <summary>
        /// Cell value changed
        /// </summary>
        private void gridFiles_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn column = gridFiles.Columns[e.ColumnIndex];

            // Binding and filling fire value changes. gridFilling keeps those from marking rows
            // dirty or posting changes.
            if (gridFilling == false && IsCellReadOnly(e.RowIndex, e.ColumnIndex) == false && column.ReadOnly == false)
            {
                gridFiles.InvalidateRow(e.RowIndex);
                UpdateRowAppearanceByIndex(e.RowIndex);
                PostGridChange("Cell changed");
            }

            lastCellEvent = CellEvent.ValueChanged;
        }

        /// <summary>
        /// Cell end edit
        /// </summary>
        private void gridFiles_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            lastCellEvent = CellEvent.EndEdit;
        }

        /// <summary>
        /// Format the cell for display
        /// </summary>
        private void gridFiles_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative indexes are header cells, which have no data row.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                // do nothing
            }
            else
            {
                try
                {
                    DataGridViewRow row = gridFiles.Rows[e.RowIndex];
                    DataGridViewColumn col = gridFiles.Columns[e.ColumnIndex];
                    tblOpenRow dataRow = (row.DataBoundItem as DataRowView).Row as tblOpenRow;

                    if (col.Name == "TagComment")
                    {
                        if (!dataRow.IsTagCommentNull() && NTagUtils.IsMultiLine(dataRow.TagComment))
                        {
                            // A multi-line comment cannot be edited in a one-line cell, so the
                            // cell is locked and shown flattened to one line. The bound row value
                            // is not changed.
                            SetCellReadOnly(e.RowIndex, col.Name, true);
                            e.Value = NTagUtils.StringToSingleLineDisplay((string)e.Value);
                        }
                        else
                        {
                            SetCellReadOnly(e.RowIndex, col.Name, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.Error(this, ex, "Failed to format cell {0}:{1}", e.RowIndex, e.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// Picker command support
        /// </summary>
        private void gridFiles_PickerCommand(object sender, PickerCellEventArgs e)
        {
            Trace.WriteLine(string.Format("gridFiles_PickerCommand {0}:{1}", e.ColumnIndex, e.RowIndex));
            ColDef def = FindColDef(e.ColumnIndex);

            if (def.editorIndex != -1)
            {
                OpenFileEditor(def, editdefs[def.editorIndex], e.RowIndex, def.colname);
            }
        }

        /// <summary>
        /// Handle cell mouse clicked event
        /// </summary>
        private void gridFiles_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ColDef def = FindColDef(e.ColumnIndex);

            if (def.editorIndex != -1)
            {
                OpenFileEditor(def, editdefs[def.editorIndex], e.RowIndex, def.colname);
            }
        }

        /// <summary>
        /// Cell mouse enter, which change the cursor to the link cursor to indicate
        /// that we can do editing or something
        /// </summary>
        private void gridFiles_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            ColDef def = FindColDef(e.ColumnIndex);

            if (def.cursor != null)
            {
                // The cursor in use is remembered so leaving a link cell restores it.
                oldCursor = Cursor.Current;
                newCursor = def.cursor;
                Cursor = newCursor;
            }
        }

        /// <summary>
        /// Cell mouse leave, which sets the cursor back to the standard arrow (hopefully??)
        /// </summary>
        private void gridFiles_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            ColDef def = FindColDef(e.ColumnIndex);

            if (def.cursor != null)
            {
                Cursor = oldCursor;
                newCursor = null;
            }
        }

        /// <summary>
        /// Cell mouse move handler - mainly needed to prevent toggling between the link and arrow cursor constantly
        /// </summary>
        private void gridFiles_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // mouse move event just resets the link cursor each time encase it was changed
            // behind our backs, which it is, every bloody time you move the mouse over the
            // content cell, not the empty cell :(
            if (newCursor != null)
                Cursor = newCursor;
        }

        /// <summary>
        /// Column display index changed
        /// </summary>
        private void gridFiles_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            SaveGridLayout("Column {0} display index changed {1}", e.Column.Name, e.Column.DisplayIndex);
        }

        /// <summary>
        /// Column display width changed
        /// </summary>
        private void gridFiles_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            SaveGridLayout("Column {0} width changed {1}", e.Column.Name, e.Column.Width);
        }

        /// <summary>
        /// Selection changed in grid
        /// </summary>
        private void gridFiles_SelectionChanged(object sender, EventArgs e)
        {
            UpdateGridSelectionValues();
            SetMenuStates();
        }

        /// <summary>
        /// Set up the tool tip text
        /// </summary>
        private void gridFiles_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // unhandled
            if (e.RowIndex < 0) return;

            string tip = string.Empty;
            DataGridViewColumn col = gridFiles.Columns[e.ColumnIndex];
            // The hidden OpenID column must hold a positive int. Tool tips and appearance updates
            // find the data row through it.
            int id = (int)(gridFiles.Rows[e.RowIndex].Cells["OpenID"].Value);
            Debug.Assert(id > 0);

            tblOpenRow row = result.Scanset.tblOpen.FindByOpenID(id);

            switch (col.Name)
            {
                case "StateImage":
                    // show a list of all text content data in this file
                    sb.Length = 0;
                    DataGridViewRow grow = gridFiles.Rows[e.RowIndex];

                    for (int i = 0; i < grow.Cells.Count; i++)
                    {
                        DataGridViewCell cell = grow.Cells[i];
                        DataGridViewColumn gvcol = gridFiles.Columns[i];

                        // column type must be textbox
                        if (!(gvcol is DataGridViewTextBoxColumn))
                            continue;
                        // if null, skip
                        if (NTagUtils.IsEmpty(cell.Value))
                            continue;

                        if (sb.Length > 0) sb.Append("\n");
                        string val = NTagUtils.EscapeString(cell.FormattedValue.ToString());
                        // Long values are cut to 60 characters plus "..." to keep the tool tip
                        // small.
                        if (val.Length > 60) val = val.Substring(0, 60) + "...";
                        sb.AppendFormat("{0} : {1}", gvcol.HeaderText, val);
                    }

                    tip = sb.ToString();
                    break;

                case "PicCount":
                    if (row.TagPicCount == 0) tip = "The are no pictures in the tag";
                    if (row.TagPicCount == 1) tip = "There is one picture in the tag";
                    if (row.TagPicCount > 1) tip = $"There are {row.TagPicCount} pictures in the tag";
                    break;

                case "LyricCount":
                    if (row.TagLyricCount == 0) tip = "The are no lyrics in the tag";
                    if (row.TagLyricCount == 1) tip = "There is one lyric in the tag";
                    if (row.TagLyricCount > 1) tip = $"There are {row.TagLyricCount} lyrics in the tag";
                    break;

                default:
                    break;
            }

            e.ToolTipText = tip;
        }

        /// <summary>
        /// We want the beaviour of firing the cell editor on double click like Windows, so this
        /// is a replacement for the lost edit control, by simply mapping it onto the row editor
        /// </summary>
        private void gridFiles_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The hit test is at the cursor, so double clicks on headers or empty grid space do
            // not open the row editor.
            Point p = gridFiles.PointToClient(Cursor.Position);
            DataGridView.HitTestInfo dti = gridFiles.HitTest(p.X, p.Y);
            if (dti.Type != DataGridViewHitTestType.Cell) return;

            // Need to ignore double click on the DropGenre column because bad things happen
            // when both this and the dropdown gets activated
            if (gridFiles.Columns[e.ColumnIndex].Name == "DropGenre")
                return;

            EditRowData(e.RowIndex);
        }

        /// <summary>
        /// Re-colour all the rows when an event triggers it
        /// </summary>
        private void gridFiles_Sorted(object sender, EventArgs e)
        {
            UpdateAllRowsAppearance();
            GetAndAdjustForFont(gridset.GridFont);
        }

        /// <summary>
        /// Paint the dirty glyph into the state cell
        /// </summary>
        private void gridFiles_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

            string colname = gridFiles.Columns[e.ColumnIndex].Name;

            if (colname == "StateImage")
            {
                DataGridViewRow grow = gridFiles.Rows[e.RowIndex];

                if (gridset.DrawDirtyGlyph)
                {
                    // Both casts need the hidden LoadHash and CurrHash columns to exist and to
                    // hold ints. Removing those columns from coldefs breaks this painting.
                    int loadHash = (int)grow.Cells["LoadHash"].Value;
                    int currHash = (int)grow.Cells["CurrHash"].Value;

                    if (loadHash != currHash)
                    {
                        // do the background manually so it mimics a 
                        // real cell as close as possible
                        e.PaintBackground(e.ClipBounds, true);

                        // form the glyph
                        int height = e.CellBounds.Height / 2;
                        Point[] polyPoints = new Point[3];
                        polyPoints[0].X = e.CellBounds.Right - 1;
                        polyPoints[0].Y = e.CellBounds.Bottom - height - 1;
                        polyPoints[1].X = e.CellBounds.Right - 1;
                        polyPoints[1].Y = e.CellBounds.Bottom - 1;
                        polyPoints[2].X = e.CellBounds.Right - height - 1;
                        polyPoints[2].Y = e.CellBounds.Bottom - 1;

                        // draw the glyph
                        SolidBrush brush = new SolidBrush(gridset.DirtyGlyphColor);
                        e.Graphics.FillPolygon(brush, polyPoints);
                        brush.Dispose();

                        // paint the content
                        e.PaintContent(e.ClipBounds);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// QuickFilter control text was changed - set/start timer off
        /// to introduce a delay for user typing more text (which would
        /// reset the timing)
        /// </summary>
        private void QuickFilter_TextChanged(object sender, EventArgs e)
        {
            // The timer starts on the first keystroke and is not restarted by later ones. The
            // filter runs 200 ms later using whatever text is in the box then.
            if (quickTimerRunning) return;
            timerQuickFilter.Start();
            quickTimerRunning = true;
        }

        /// <summary>
        /// Timer invocation of the filter was "fired" activate the SetQuickFilter
        /// </summary>
        private void QuickFilterTimer_Tick(object sender, EventArgs e)
        {
            timerQuickFilter.Stop();
            quickTimerRunning = false;

            SetQuickFilter();

        }

        /// <summary>
        /// Set the actual quick filter instance
        /// </summary>
        private void SetQuickFilter()
        {
            if (toolTextFilter == null || string.IsNullOrEmpty(toolTextFilter.Text))
            {
                // An empty or missing filter box shows all rows.
                view.RowFilter = null;
            }
            else
            {
                // escape the ' character in the filter text
                try
                {
                    // Single quotes are doubled so the text cannot end the DataView filter
                    // literal.
                    view.RowFilter = String.Format("FileName LIKE '%{0}%'", toolTextFilter.Text.Replace("'", "''"));
                }
                catch (Exception ex)
                {
                    AppLogger.Error(this, ex, "Failed to apply the row filter");
                }
            }

            UpdateAllRowsAppearance();
            GetAndAdjustForFont(gridset.GridFont);
        }

        /// <summary>
        /// Layout save trigger - sets/resets a timer
        /// </summary>
        private void SaveGridLayout(string format, params object[] args)
        {
            // Avoid save layout as load of grid launches the timer. Need to turn
            // it off for exactly read loads
            if (gridLoading) return;
            if (result == null) return;
            // Only the first change starts the timer. A burst of width or order changes therefore
            // produces one save 250 ms later, and that save records the state as it is at that
            // moment.
            if (laysaveTimerRunning) return;
            AppLogger.Info(this, "Start layout save timer - {0}", string.Format(format, args));
            laysaveTimerRunning = true;
            // The layout is saved in timerLaySave_Tick, which also clears laysaveTimerRunning.
            timerLaySave.Start();
        }

        /// <summary>
        /// Timer event, launch write of the layout
        /// </summary>
        private void timerLaySave_Tick(object sender, EventArgs e)
        {
            timerLaySave.Stop();
            InnerSaveLayout();
            laysaveTimerRunning = false;
        }

        /// <summary>
        /// Save the grid layout to a persistent XML file
        /// </summary>
        private void InnerSaveLayout()
        {
            GridLayout layout = new GridLayout();
            layout.version = GridLayoutVersion;
            layout.folderName = result.FolderName;

            layout.cols = new GridLayoutCol[gridFiles.Columns.Count];

            for (int i = 0; i < gridFiles.Columns.Count; i++)
            {
                DataGridViewColumn col = gridFiles.Columns[i];
                layout.cols[i] = new GridLayoutCol();
                layout.cols[i].name = col.Name;
                layout.cols[i].width = col.Width;
                layout.cols[i].visible = col.Visible;
                layout.cols[i].displayIndex = col.DisplayIndex;
            }

            // There is one layout file per folder, and its name comes from the hashed folder path.
            string filename = string.Format("grid_layout_{0}.xml", NTagUtils.HashPath(result.FolderName));
            XmlSerializer ser = new XmlSerializer(typeof(GridLayout));

            StreamWriter writer = null;

            try
            {
                string path = uniqueInfo.GetUniqueFile(filename, true);
                writer = new StreamWriter(path);
                ser.Serialize(writer, layout);
                AppLogger.Info(this, "Grid layout saved to {0}", path);
            }
            catch (IOException ex)
            {
                AppLogger.Error(this, ex, "Failed to save grid layout");
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Load the grid layout from a persistent XML file. Returns null if
        /// not found or invalid version
        /// </summary>
        private GridLayout LoadGridLayout()
        {
            string filename = string.Format("grid_layout_{0}.xml", NTagUtils.HashPath(result.FolderName));
            string path = uniqueInfo.GetUniqueFile(filename, true);
            // With no layout file the method returns null, and the default visibility applies.
            if (File.Exists(path) == false) return null;

            XmlSerializer ser = new XmlSerializer(typeof(GridLayout));
            GridLayout layout = null;
            StreamReader reader = null;

            try
            {
                reader = new StreamReader(path);
                layout = (GridLayout)ser.Deserialize(reader);
                AppLogger.Info(this, "Grid layout loaded from {0}", path);
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException)
            {
                AppLogger.Error(this, ex, "Failed to load grid layout");
                return null;
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            // A layout saved under a different GridLayoutVersion is ignored, so the default
            // visibility applies. Raise the version whenever the saved layout format changes.
            if (layout.version != GridLayoutVersion)
                return null;

            return layout;
        }

        /// <summary>
        /// Update row appearance for all rows
        /// </summary>
        private void UpdateAllRowsAppearance()
        {
            for (int i = 0; i < gridFiles.Rows.Count; i++)
            {
                UpdateRowAppearanceByIndex(i);
            }
        }

        /// <summary>
        /// Update the row appearance (wrapper code) for the row with ID = id
        /// </summary>
        /// <param name="id">row ID</param>
        private void UpateRowAppearanceByID(int id)
        {
            UpdateRowAppearanceByIndex(FindRowIndexForID(id));
        }

        /// <summary>
        /// Update the row appearance (work code) for the row by grid row index
        /// </summary>
        /// <param name="rowIndex">grid row index</param>
        private void UpdateRowAppearanceByIndex(int rowIndex)
        {
            // NOTE: This function depends on grid row indexes, gets the open ID,
            // then finds the matching row in the scan result set
            DataGridViewRow grow = gridFiles.Rows[rowIndex];
            int openID = (int)grow.Cells["OpenID"].Value;
            Debug.Assert(openID > 0);
            tblOpenRow row = result.Scanset.tblOpen.FindByOpenID(openID);

            if (row == null)
            {
                // BUG if this happens.
                AppLogger.Debug(this, "WARNING (BUG?) - no row for ID {0}", openID);
                return;
            }

            if (OpenSetScanner.IsRowDirty(row) && gridset.DrawDirtyColor)
            {
                grow.Cells["StateImage"].Style.BackColor = gridset.DirtyBackColor;
            }
            else
            {
                // Style is cleared only when the cell has its own style, because reading Style on
                // an unstyled cell creates an empty one.
                if (grow.Cells["StateImage"].HasStyle) grow.Cells["StateImage"].Style = null;
            }

            // set the Tag ID3 V2 image appropriately
            SetProcessorTagImage(grow, row);

            // set the state of the cells depending on the readonly state
            if (row.ReadOnly)
            {
                grow.ReadOnly = true;
                grow.DefaultCellStyle.BackColor = gridset.LockCellBackColor;
                grow.DefaultCellStyle.ForeColor = gridset.LockCellTextColor;
            }
            else
            {
                // Same rule for the row: a row default style is only dropped when one exists.
                if (grow.HasDefaultCellStyle) grow.DefaultCellStyle = null;
            }

            // set the state of the picture hyperlink
            DataGridViewImageCell pcell = (DataGridViewImageCell)gridFiles.Rows[rowIndex].Cells["PicCount"];

            switch (row.TagPicCount)
            {
                case 0:
                    pcell.Value = resman.GetBitmap("pic_none");
                    break;
                case 1:
                    pcell.Value = resman.GetBitmap("pic_one");
                    break;
                default:
                    pcell.Value = resman.GetBitmap("pic_multi");
                    break;
            }

            // set the state of the lyric hyperlink
            DataGridViewImageCell lcell = (DataGridViewImageCell)gridFiles.Rows[rowIndex].Cells["LyricCount"];

            switch (row.TagLyricCount)
            {
                case 0:
                    lcell.Value = resman.GetBitmap("lyric_none");
                    break;
                case 1:
                    lcell.Value = resman.GetBitmap("lyric_one");
                    break;
                default:
                    lcell.Value = resman.GetBitmap("lyric_multi");
                    break;
            }

            // Force a repaint of the row in case the colouring changed and we want the
            // new state to be showing w/o user intervention
            gridFiles.InvalidateRow(rowIndex);
        }

        /// <summary>
        /// Set the processor tag image in the supplied grid data row
        /// </summary>
        private void SetProcessorTagImage(DataGridViewRow grow, tblOpenRow drow)
        {
            // A missing V2 version is treated as 0.0, so a file with only a V1 tag matches the
            // ("ID3", true, true, 0.0) entry.
            bool v1 = !drow.IsTagID3V1VersionNull() && drow.TagID3V1Version > 0.0m;
            decimal v2ver = drow.IsTagID3V2VersionNull() ? 0.0m : drow.TagID3V2Version;
            DataGridViewCell cell = grow.Cells["StateImage"];

            // imgdefs is searched in order and the first match wins. WMA matches on processor name
            // alone. ID3 needs both the V1 flag and the V2 version to match exactly. If nothing
            // matches, the cell keeps its previous image.
            for (int i = 0; i < imgdefs.Length; i++)
            {
                TagImageDef def = imgdefs[i];

                if (def.processorName == drow.ProcessorName)
                {
                    if (def.verMatch)
                    {
                        if (def.v1 == v1 &&
                            def.v2ver == v2ver)
                        {
                            cell.Value = def.bmp;
                            return;
                        }
                    }
                    else
                    {
                        cell.Value = def.bmp;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Edit the row data in the viewer, launching the row window
        /// </summary>
        /// <param name="rowIndex">row index of the of item in the set</param>
        private void EditRowData(int rowIndex)
        {
            // A cell edit still open would be committed over the row editor's values.
            gridFiles.EndEdit();
            editRowIndex = rowIndex;
            editOpenID = (int)gridFiles.Rows[rowIndex].Cells["OpenID"].Value;
            editRow = result.Scanset.tblOpen.FindByOpenID(editOpenID);

            RowEditorWindow win = new RowEditorWindow(editRow, editRow.ReadOnly);
            win.RowUpdated += new EventHandler(RowEdit_RowUpdated);
            win.EditorClosed += new EditorClosedEventHandler(rowedwin_EditorClosed);

            // Respect the previous position and size if we have it. Since we
            // throw the window away after we close it, we use the settings to
            // track our own version
            if (gridset.RowEditRect.IsEmpty == false)
            {
                win.StartPosition = FormStartPosition.Manual;
                win.Location = gridset.RowEditRect.Location;
                win.Size = gridset.RowEditRect.Size;
            }

            win.ShowDialog(this);
            win.Dispose();
        }

        /// <summary>
        /// Row editor windows has deactivated so we can save the window rectangle out
        /// </summary>
        private void rowedwin_EditorClosed(object sender, EditorClosedEventArgs e)
        {
            gridset.RowEditRect = e.WindowRect;
            gridset.SendChanged(this);
        }

        /// <summary>
        /// The row editor informed us of an update to the data row, so we copy it back to
        /// the tag, the grid and the settings
        /// </summary>
        private void RowEdit_RowUpdated(object sender, EventArgs e)
        {
            // NOTE. No editRow.AcceptChanges() because we want the hash to remain constant
            UpdateRowAppearanceByIndex(editRowIndex);
            PostGridChange("Row updated");
        }

        /// <summary>
        /// Launch or the correct editor to edit an item within the tag
        /// </summary>
        private void OpenFileEditor(ColDef def, FileEditDef fdef, int rowIndex, string columnName)
        {
            if (rowIndex < 0) return;

            int openID = (int)gridFiles.Rows[rowIndex].Cells["OpenID"].Value;
            tblOpenRow row = result.Scanset.tblOpen.FindByOpenID(openID);

            // A row is dirty when its hashes differ. The editors work from the file, so the user
            // is offered a save first. Cancel abandons opening the editor.
            if (row.LoadHash != row.CurrHash)
            {
                string msg = "This file has changes pending save. Do you want to save the changes before opening the file editor?";

                switch (MessageBox.Show(this, NTagUtils.ExpandWrapString(msg, 80), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Yes:
                        SaveRow(row);
                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }

            // The editor type must have a constructor that takes the ProcessorManager. Its
            // editorIndex selects which saved window rectangle in gridset.WindowRects is used.
            IRowEditor win = (IRowEditor)Activator.CreateInstance(fdef.editorClass, manager);
            win.PrepareEditor(fdef.editorIndex);
            FrameID frame = def == null ? FrameID.None : def.frame;
            win.EditRow(result.FolderName, result.Scanset.tblOpen.FindByOpenID(openID), columnName, frame);
            win.RowUpdated += new EventHandler(FileEdit_RowUpdated);
            win.EditorClosed += new EditorClosedEventHandler(FileEdit_EditorClosed);
            Form f = (Form)win;

            if (gridset.WindowRects[fdef.editorIndex].IsEmpty == false)
            {
                f.StartPosition = FormStartPosition.Manual;
                f.Location = gridset.WindowRects[fdef.editorIndex].Location;
                f.Size = gridset.WindowRects[fdef.editorIndex].Size;
            }

            f.ShowDialog(this);
            win.RowUpdated -= new EventHandler(FileEdit_RowUpdated);
            win.EditorClosed -= new EditorClosedEventHandler(FileEdit_EditorClosed);
            f.Dispose();
        }

        /// <summary>
        /// Update the in memory data when it's changed behind our back
        /// </summary>
        private void FileEdit_RowUpdated(object sender, EventArgs e)
        {
            // Editors are opened for the current cell's row, so that row is the one refreshed.
            int editrow = gridFiles.CurrentCell.RowIndex;
            //NOTE. No acceptchanges() because we want the hash to remain constant
            RefreshRowDataByIndex(editrow);
            UpdateRowAppearanceByIndex(editrow);
            PostGridChange("Editor update");
        }

        /// <summary>
        /// Update the editor window position correctly
        /// </summary>
        private void FileEdit_EditorClosed(object sender, EditorClosedEventArgs e)
        {
            gridset.WindowRects[e.EditorIndex] = e.WindowRect;
            gridset.SendChanged(this);
        }

        /// <summary>
        /// Find the row index for the supplied id
        /// </summary>
        private int FindRowIndexForID(int id)
        {
            for (int i = 0; i < gridFiles.Rows.Count; i++)
            {
                DataGridViewRow grow = gridFiles.Rows[i];
                if ((int)grow.Cells["OpenID"].Value == id) return i;
            }

            return -1;
        }

        /// <summary>
        /// Find the gridview row for the supplied id
        /// </summary>
        private DataGridViewRow FindGridRowforID(int id)
        {
            for (int i = 0; i < gridFiles.Rows.Count; i++)
            {
                DataGridViewRow grow = gridFiles.Rows[i];
                if ((int)grow.Cells["OpenID"].Value == id) return grow;
            }

            return null;
        }

        /// <summary>
        /// ColDef of the col clicked from the column index
        /// </summary>
        /// <param name="columnIndex">column ordinal</param>
        /// <returns>ColDef, may be null if not found</returns>
        private ColDef FindColDef(int columnIndex)
        {
            string colname = gridFiles.Columns[columnIndex].Name;


            for (int i = 0; i < coldefs.Length; i++)
            {
                // The lookup is by column name. Callers use the result without a null check, so
                // every grid column needs a matching ColDef.
                if (coldefs[i].colname == colname)
                    return coldefs[i];
            }

            return null;
        }

        /// <summary>
        /// Update the menu states correctly
        /// </summary>
        private void gridMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpdateGridSelectionValues();
            SetMenuStates();
        }

        /// <summary>
        /// Settings are applied so get a copy
        /// </summary>
        private void SettingsDialog_OnSaveSettings(object sender, EventArgs e)
        {
            // The edited copy replaces the live settings and then notifies, which applies and
            // saves them.
            gridset = tempset;
            gridset.SendChanged(this);
            gridFiles.Invalidate();
        }

        /// <summary>
        /// Options changed, so apply and save them
        /// </summary>
        private void Settings_OnOptionsChanged(object sender, EventArgs e)
        {
            ApplySettings();
            gridset.Save(settingsFile);
        }

        /// <summary>
        /// Commander
        /// </summary>
        private void commander_Command(object sender, CommandEventArgs e)
        {
            // Commands are dispatched by name, so command "Copy" runs DoCommandCopy. Renaming a
            // DoCommand method, or a command name in the designer, quietly disables that command,
            // because a method that is not found is ignored.
            MethodInfo mi = GetType().GetMethod("DoCommand" + e.CommandName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi != null)
            {
                mi.Invoke(this, new object[] { sender, e });
            }
        }

        /// <summary>
        /// Indicate that the cell is to be read-only, and make it look unlike the others
        /// so the user can tell the edit has been removed.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnName"></param>
        public void SetCellReadOnly(int rowIndex, string columnName, bool readOnly)
        {
            DataGridViewCell cell = gridFiles.Rows[rowIndex].Cells[columnName];

            if (readOnly)
            {
                cell.Style = lockCellStyle;
                cell.ReadOnly = true;
            }
            else
            {
                // Only cells that carry a style, that is, cells locked by this method, are
                // unlocked. Other cells are left alone.
                if (cell.HasStyle)
                {
                    cell.Style = null;
                    cell.ReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Apply settings from the gridset
        /// </summary>
        private void ApplySettings()
        {
            gridFiles.BackgroundColor = gridset.GridBackColor;

            for (int i = 0; i < gridFiles.Columns.Count; i++)
            {
                DataGridViewColumn col = gridFiles.Columns[i];

                if (col.ReadOnly == true)
                {
                    col.DefaultCellStyle.BackColor = gridset.LockCellBackColor;
                    col.DefaultCellStyle.ForeColor = gridset.LockCellTextColor;
                }
                else
                {
                    col.DefaultCellStyle.BackColor = gridset.CellBackColor;
                    col.DefaultCellStyle.ForeColor = gridset.CellTextColor;
                }
            }

            UpdateAllRowsAppearance();

            if (gridset.GridFont != null)
            {
                GetAndAdjustForFont(gridset.GridFont);
            }
        }

        /// <summary>
        /// Refresh the row data by scanning it from the database
        /// </summary>
        private void RefreshRowDataByIndex(int rowIndex)
        {
            int id = (int)gridFiles.Rows[rowIndex].Cells["OpenID"].Value;
            RefreshRowData(result.Scanset.tblOpen.FindByOpenID(id));
        }

        /// <summary>
        /// Refresh a data row by scanning its file; the row need not be shown in the grid
        /// </summary>
        private void RefreshRowData(tblOpenRow row)
        {
            ParseResults results;

            try
            {
                // processor is a field, so the finally block closes whichever processor was
                // fetched last.
                processor = manager.GetProcessor(row.ProcessorName);
                results = processor.OpenParse(row.FileName);
            }
            catch (NTagException ex)
            {
                AppLogger.Error(this, ex, "Failed to refresh row ID {0} data for file {1}", row.OpenID, row.FileName);
                return;
            }
            finally
            {
                processor.Close();
            }

            // The row is updated from the file only when parsing succeeded.
            OpenSetScanner.ParseDataToRow(results, row);
        }

         /// <summary>
        /// Post grid change state back
        /// </summary>
        private void PostGridChange(string reason)
        {
            SendViewerChanged(GetDirtyRowCount() > 0, reason);
        }

        /// <summary>
        /// Update the grid values of the selected cell and the selected cell count
        /// </summary>
        private void UpdateGridSelectionValues()
        {
            sb.Length = 0;
            // Only visible selected cells are counted.
            selectCellCount = gridFiles.GetCellCount(DataGridViewElementStates.Selected | DataGridViewElementStates.Visible);

            string cellText = "(none)";
            if (gridFiles.CurrentCell != null) cellText = string.Format("{0}:{1}", gridFiles.CurrentCell.RowIndex, gridFiles.CurrentCell.ColumnIndex);

            string range = "(none)";
            readonlyCellCount = 0;
            imageCellCount = 0;
            // These are reset to extreme values so the first visible cell sets both ends. If no
            // visible cell is selected they stay at int.MaxValue and int.MinValue.
            minrow = int.MaxValue;
            maxrow = int.MinValue;
            mincol = int.MaxValue;
            maxcol = int.MinValue;

            // from column0 to column1, from row0 to row1
            if (gridFiles.SelectedCells.Count > 0)
            {
                for (int i = 0; i < gridFiles.SelectedCells.Count; i++)
                {
                    DataGridViewCell cell = gridFiles.SelectedCells[i];

                    // Cells in hidden columns can still be selected. They are left out of the
                    // counts and the range, so hidden data does not block or widen commands.
                    if (cell.Visible == false)
                    {
                        // do not count when selected on hidden column
                    }
                    else
                    {
                        // Image cells cannot give clipboard text, so they are counted as read-only
                        // as well. This disables Cut, Paste and Clear on them.
                        bool isimage = gridFiles.Columns[cell.ColumnIndex] is DataGridViewImageColumn;
                        if (isimage) imageCellCount++;

                        if (cell.ReadOnly || isimage)
                            readonlyCellCount++;

                        if (cell.RowIndex < minrow) minrow = cell.RowIndex;
                        if (cell.RowIndex > maxrow) maxrow = cell.RowIndex;
                        if (cell.ColumnIndex < mincol) mincol = cell.ColumnIndex;
                        if (cell.ColumnIndex > maxcol) maxcol = cell.ColumnIndex;
                    }
                }

                range = string.Format("{0}:{1} - {2}:{3}", minrow, mincol, maxrow, maxcol);
            }

            sb.AppendFormat("Cell {0} Count {1} Range {2}", cellText, selectCellCount, range);
            SendViewerMessage(sb.ToString());

            // Count hidden columns
            hiddenColumnCount = 0;

            for (int i = 0; i < coldefs.Length; i++)
            {
                if (coldefs[i].alwaysHidden) continue;
                if (coldefs[i].column.Visible == false)
                    hiddenColumnCount++;
            }

            // Special states
            singleCellSelect = gridFiles.SelectedCells.Count == 1;
            singleRowSelect = gridFiles.SelectedCells.Count > 0 && minrow == maxrow;
            singleColumnSelect = gridFiles.SelectedCells.Count > 0 && mincol == maxcol;
            // A solid column selection has no gaps. For example, rows 2 to 5 of one column give 4
            // cells, which equals 5 - 2 + 1. Leaving out row 4 gives 3 cells, so the flag is
            // false.
            singleSolidColumnSelect = singleColumnSelect && !singleCellSelect && gridFiles.SelectedCells.Count == (maxrow - minrow) + 1;
        }

        /// <summary>
        /// Post a cell edit error to the user
        /// </summary>
        private void PopCellError(int rowIndex, int columnIndex, object val, string message, params object[] args)
        {
            // NOTE: Not static/global to preserve access to the grid columns
            string strMessage = string.Format(message, args);
            string colName = gridFiles.Columns[columnIndex].HeaderText;

            string errTxt = string.Format("The value '{0}' in the {1} column is invalid.\n\n{2}\n\nEnter a new value or press the Escape key to restore the original value",
                val, colName, strMessage);

            // Under Mono, closing the box gives the focus back to the grid, which validates the
            // same cell again; the same refusal in one edit is shown only once.
            if (errTxt == lastCellError) return;
            lastCellError = errTxt;

            GuiUtils.Popup(this, 100, MessageBoxIcon.Exclamation, "{0}", errTxt);
        }

        /// <summary>
        /// Get the row height of a font and adjust all the rows for it
        /// </summary>
        private void GetAndAdjustForFont(Font f)
        {
            if (f == null) f = gridFiles.Font;

            // Work out the ratio we need for the column widths since
            // the grid only stores column widths paritally. We do it
            // empirically by measuring a sample string in the old and
            // the new font.
            Graphics g = gridFiles.CreateGraphics();
            SizeF origsize = g.MeasureString("MWIjpy", gridFiles.Font);
            SizeF newsize = g.MeasureString("MWIjpy", f);

            // Change the gridview font here so it propagates; Mono takes the cells' font from
            // the grid only once, so the cell style gets it too
            gridFiles.Font = f;
            gridFiles.DefaultCellStyle.Font = f;

            // Change the row heights and grid view font
            int newRowHeight = (int)Math.Ceiling(newsize.Height);
            for (int i = 0; i < gridFiles.Rows.Count; i++)
            {
                // The 4 px added to the measured text height keeps the text off the row borders.
                gridFiles.Rows[i].Height = newRowHeight + 4;
            }

            // Adjust column widths and adjust for the new font size
            double widthratio = newsize.Width / origsize.Width;

            foreach (ColDef def in coldefs)
            {
                // Fixed-width columns always keep their set width, whatever the font.
                if (def.fixWidth > 0)
                    def.column.Width = def.fixWidth;
                else
                    def.column.Width = Math.Max(def.column.MinimumWidth, (int)(def.column.Width * widthratio));
            }

            g.Dispose();
        }

        /// <summary>
        /// Returns true if the cell is readonly (and you are not allowed to edit it)
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        private bool IsCellReadOnly(int rowIndex, int columnIndex)
        {
            // A row or cell counts as read-only only when it also has its own style.
            // SetCellReadOnly and UpdateRowAppearanceByIndex always set the style together with
            // ReadOnly.
            return gridFiles.Columns[columnIndex].ReadOnly ||
                (gridFiles.Rows[rowIndex].HasDefaultCellStyle && gridFiles.Rows[rowIndex].ReadOnly) ||
                (gridFiles.Rows[rowIndex].Cells[columnIndex].HasStyle && gridFiles.Rows[rowIndex].Cells[columnIndex].ReadOnly);
        }

        /// <summary>
        /// Get the dirty row count
        /// </summary>
        private int GetDirtyRowCount()
        {
            int dirtyCount = 0;

            for (int i = 0; i < result.Scanset.tblOpen.Rows.Count; i++)
            {
                tblOpenRow row = result.Scanset.tblOpen[i];
                // A row is dirty exactly when its current hash differs from its load hash.
                if (row.CurrHash != row.LoadHash) dirtyCount++;
            }

            return dirtyCount;
        }

        /// <summary>
        /// Centralised validation of a proposed cell value. Returns false if the
        /// value is rejected, or throws an ArgumentException describing the
        /// problem if throwReject is true
        /// </summary>
        private bool WillCellAccept(string reason, DataGridViewCell cell, object proposedValue, bool throwReject)
        {
            // Values are compared as text, whatever their cell type.
            string proposedString = proposedValue == null ? null : proposedValue.ToString();
            DataGridViewColumn column = gridFiles.Columns[cell.ColumnIndex];

            // Certain types have specialised type safe checks performed when the
            // true value is required (as say an int) irrespective of the column
            // editing type
            if (column.DataPropertyName == "TagYear")
            {
                // MakeReasonableYear returns -1 for a value it rejects.
                int year = TimeFrame.MakeReasonableYear(proposedString);

                if (year == -1)
                {
                    if (throwReject)
                        throw new ArgumentException(string.Format("The year must be blank, or a 4 digit value in the range 1900 to {0}", DateTime.Now.Year + 2));

                    return false;
                }
            }

            if (column.DataPropertyName == "TagTrack")
            {
                if (!TrackNumFrame.IsValidTrackNum(proposedString))
                {
                    if (throwReject)
                        throw new ArgumentException(
                            "The track number must be blank, a single track number, or a pair of numbers in the form nn/nn (specifying number/total) where all numbers are from 1 to 99");

                    return false;
                }
            }

            // The genre must be blank, a known genre name or a known genre ID
            if (column.DataPropertyName == "TagGenre")
            {
                // A blank genre is always accepted. Otherwise the value must be a known genre
                // name, or an integer that is a known genre ID.
                if (!string.IsNullOrEmpty(proposedString))
                {
                    GenreItem genre = Genres.FindGenreForName(proposedString, false);

                    if (genre == null)
                    {
                        int genreid = -3;

                        if (!int.TryParse(proposedString, out genreid))
                        {
                            if (throwReject)
                                throw new ArgumentException("The genre is not recognised (invalid Genre ID)");

                            return false ;
                        }

                        if (Genres.FindGenre(genreid, false) == null)
                        {
                            if (throwReject)
                                throw new ArgumentException("The genre is not recognised (unknown Genre ID)");

                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Catch logging events and pass on
        /// </summary>
        private void sink_TagLog(object sender, LogSinkEventArgs e)
        {
            AppLogger.Log(sender, e);
        }

        /// <summary>
        /// Save all the dirty rows. Returns false if nothing needed saving
        /// </summary>
        private bool InnerSaveAll()
        {
            // False is returned only when no row is dirty.
            if (GetDirtyRowCount() == 0) return false;

            Trace.WriteLine(string.Format("InnerSaveAll InvokeRequired {0}", InvokeRequired));
            cancelSaving = false;

            // Only dirty rows are written. Saving stops when the user cancels after an error, or
            // when SendSave returns false. The method still returns true, because something was
            // dirty.
            for (int i = 0; i < result.Scanset.tblOpen.Rows.Count; i++)
            {
                tblOpenRow row = result.Scanset.tblOpen[i];
                if (row.CurrHash == row.LoadHash) continue;

                SaveRow(row);
                if (cancelSaving) break;
                if (!SendSave(row.FileName)) break;
            }

            return true;
        }

        /// <summary>
        /// Save a single row back to its file, marshalling to the UI thread if needed
        /// </summary>
        private void SaveRow(tblOpenRow row)
        {
            // Saves may arrive from another thread. The work is marshalled to the UI thread, and
            // the delegate is built once and reused.
            if (InvokeRequired)
            {
                if (callback == null) callback = new SaveRowCallback(SaveRow);
                Invoke(callback, new object[] { row });
                return;
            }

            try
            {
                processor = manager.GetProcessorForFile(row.FileName);
                // The file is re-read, the row's values are laid over the parsed data, and the
                // result is written back. The row is then refreshed from the file, so its hashes
                // match again.
                ParseResults results = processor.OpenParse(row.FileName, true, true, true);
                OpenSetScanner.RowToParseData(row, results);
                processor.Update(results);
                processor.Close();
                AppLogger.Info(this, "Updated {0}", row.FileName);

                // A row hidden by the quick filter has no grid index; its data is refreshed all the
                // same.
                RefreshRowData(row);
                int rowIndex = FindRowIndexForID(row.OpenID);
                if (rowIndex >= 0) UpdateRowAppearanceByIndex(rowIndex);
                PostGridChange("Row saved and data refreshed");
            }
            catch (NTagException ex)
            {
                processor.Close();
                AppLogger.Error(this, ex, "Failed to save {0}", row.FileName);
                string msg = string.Format("Failed to save '{0}'\n\n{1} : {2}\n\nClick OK to ignore the error. Click Cancel to abort and cancel further saves.",
                    row.FileName, ex.GetType().Name, ex.Message);

                // Cancel sets cancelSaving, which stops InnerSaveAll after this row. OK carries on
                // with the next row.
                if (MessageBox.Show(this, NTagUtils.ExpandWrapString(msg, 80), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                {
                    cancelSaving = true;
                }
            }
        }

        /// <summary>
        /// Callback for saving a row on the UI thread
        /// </summary>
        private delegate void SaveRowCallback(tblOpenRow row);
    }
}
