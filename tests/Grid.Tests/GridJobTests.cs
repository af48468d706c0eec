/*
 * Drives each Grid viewer job through the real grid, toolbar and dialogs of a GridFixture, which
 * shows a temp folder of tagged MP3s in a form. Edits go in through the grid's editing control,
 * and toolbar commands go through GridFixture.Command after cells are selected. Modal windows are
 * answered by OnDialog or by a UI timer that presses Escape. Assertions read the grid cells, the
 * viewer's DirtyCount and, after SaveAll, the files on disk parsed again. Tests that change the
 * shared settings folder put the settings back before they end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.Plugin.GridViewer;
using Talritix.Onyx5.UICommon;
using Xunit;

namespace Grid.Tests
{
	/// <summary>Issue 6: the Grid viewer's jobs, driven through its grid, toolbar and windows.</summary>
	public class GridJobTests
	{
		/// <summary>
		/// Commits a typed value the way a user edit does: marking the cell dirty before EndEdit
		/// makes the grid push the editor text into the cell, and the final pump lets the viewer's
		/// handlers run before the caller asserts.
		/// </summary>
		static void Edit(GridFixture fx, DataGridViewCell cell, string text)
		{
			fx.Grid.CurrentCell = cell;
			fx.Grid.BeginEdit(true);
			fx.Grid.EditingControl.Text = text;
			fx.Grid.NotifyCurrentCellDirty(true);
			fx.Grid.EndEdit();
			GridFixture.Pump();
		}

		/// <summary>
		/// The quick filter box is found by its item name on the viewer's toolbar; setting its Text
		/// is how the filter tests narrow the rows.
		/// </summary>
		static ToolStripTextBox Filter(GridFixture fx) { return (ToolStripTextBox)fx.Viewer.ViewerButtons.Items["toolTextFilter"]; }

		[Fact]
		public void OpeningAFolderFillsTheGrid()
		{
			using (var fx = new GridFixture())
			{
				// The default fixture writes three files, so row 1 holds "02 - Song 2.mp3" with
				// title "Song 2", and its TCON text "(17)" shows up as the number 17 in TagGenre.
				Assert.Equal(3, fx.Grid.Rows.Count);
				Assert.Equal("Song 2", fx.Cell(1, "TagTitle").Value);
				Assert.Equal("Artist", fx.Cell(1, "TagLeadArtist").Value);
				Assert.Equal(17, fx.Cell(1, "TagGenre").Value);
				Assert.Equal(0, fx.Viewer.DirtyCount);
			}
		}

		[Fact]
		public void EditingTagCellsMarksRowsDirty()
		{
			using (var fx = new GridFixture())
			{
				// Two cells of row 0 are edited but DirtyCount only reaches 1, so the count is of
				// rows, not of edited cells.
				Edit(fx, fx.Cell(0, "TagTitle"), "New Title");
				Edit(fx, fx.Cell(0, "TagComment"), "A comment");
				Assert.Equal(1, fx.Viewer.DirtyCount);
				Edit(fx, fx.Cell(2, "TagYear"), "1999");
				Assert.Equal(2, fx.Viewer.DirtyCount);
				// Picking "Acoustic" in the genre drop-down also rewrites the numeric TagGenre
				// cell of the same row, here to 99.
				Edit(fx, fx.Cell(1, "DropGenre"), "Acoustic");
				Assert.Equal("Acoustic", fx.Cell(1, "DropGenre").FormattedValue);
				Assert.Equal(99, fx.Cell(1, "TagGenre").Value);
				Assert.Equal(3, fx.Viewer.DirtyCount);
				Assert.True(((IViewerControl)fx.Viewer).IsDirty);
			}
		}

		[Fact]
		public void EditingTheFileNameRenamesTheFile()
		{
			using (var fx = new GridFixture())
			{
				string old = (string)fx.Cell(0, "FileName").Value;
				string renamed = Path.Combine(fx.Folder, "renamed.mp3");
				// The full new path is typed into FileName, and the file is renamed on disk at
				// once, with no SaveAll.
				Edit(fx, fx.Cell(0, "FileName"), renamed);
				Assert.True(File.Exists(renamed));
				Assert.False(File.Exists(old));
			}
		}

		[Fact]
		public void BigEditorOfAFileNoProcessorClaimsShowsTheErrorAndCloses()
		{
			using (var fx = new GridFixture(1))
			using (var timer = new Timer { Interval = 50 })
			{
				// After the rename the file ends in .txt, so no tag processor claims it, which is
				// the case the big editor must report.
				Edit(fx, fx.Cell(0, "FileName"), Path.Combine(fx.Folder, "song.txt"));
				int boxes = 0;
				// The command below opens the big editor modally, so this timer answers its
				// message box: each tick looks for a visible form owned by a BigEditorWindow,
				// sends it Escape and counts it.
				timer.Tick += delegate
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Owner is BigEditorWindow);
					if (box != null) { boxes++; GridFixture.Call(box, "ProcessDialogKey", Keys.Escape); }
				};
				timer.Start();
				fx.Command("Bigedit", fx.Cell(0, "TagTitle"));
				// Exactly one box must have been shown, and no BigEditorWindow may be left open
				// once the command returns.
				Assert.Equal(1, boxes);
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is BigEditorWindow);
			}
		}

		[Fact]
		public void TheGridStaysBelowItsShownStrips()
		{
			using (var fx = new GridFixture(1))
			{
				// Both strips are shown together, and the grid's top must clear the lower of their
				// two bottoms.
				fx.Viewer.ViewerMenu.Visible = fx.Viewer.ViewerButtons.Visible = true;
				GridFixture.Pump();
				Assert.True(fx.Grid.Top >= Math.Max(fx.Viewer.ViewerMenu.Bottom, fx.Viewer.ViewerButtons.Bottom), "the strips cover the grid");
			}
		}

		[Fact]
		public void QuickFilterShowsMatchingFileNames()
		{
			using (var fx = new GridFixture())
			{
				Filter(fx).Text = "Song 2";
				// Half a second of pumping gives the filter time to apply before rows are counted;
				// "Song 2" matches only the second file.
				GridFixture.Pump(500);
				Assert.Equal(1, fx.Grid.Rows.Count);
				Assert.Equal("Song 2", fx.Cell(0, "TagTitle").Value);
			}
		}

		[Fact]
		public void SaveAllWritesDirtyRowsEvenWhenTheFilterHidesThem()
		{
			using (var fx = new GridFixture())
			{
				Edit(fx, fx.Cell(0, "TagTitle"), "Saved One");
				Edit(fx, fx.Cell(2, "TagTrack"), "7/9");
				Edit(fx, fx.Cell(1, "DropGenre"), "Acoustic");
				// "Song 3" leaves only row 2 visible, so the other dirty rows are hidden when
				// SaveAll runs.
				Filter(fx).Text = "Song 3";
				GridFixture.Pump(500);

				Assert.True(((IViewerControl)fx.Viewer).SaveAll());

				Assert.Equal(0, fx.Viewer.DirtyCount);
				// Sorting the paths puts "01 - Song 1.mp3" at index 0 and "03 - Song 3.mp3" at
				// index 2, matching the rows edited above.
				string[] files = Directory.GetFiles(fx.Folder).OrderBy(f => f).ToArray();
				Assert.Equal("Saved One", fx.TextOf(files[0], FrameID.Title));
				var track = (TrackNumFrame)fx.Parse(files[2]).Tag.Frames.GetFramesByID(FrameID.TrackNum)[0];
				// "7/9" typed into TagTrack is stored as track 7 of 9.
				Assert.Equal(new[] { 7, 9 }, new[] { track.TrackNumber, track.TrackCount });
				// Reopening and clearing the filter shows the values read back from disk,
				// including the genre number set through the drop-down.
				fx.Open();
				Filter(fx).Text = "";
				GridFixture.Pump(500);
				Assert.Equal("Saved One", fx.Cell(0, "TagTitle").Value);
				Assert.Equal(99, fx.Cell(1, "TagGenre").Value);
			}
		}

		[Fact]
		public void CopyAndPasteIntoSeveralCells()
		{
			using (var fx = new GridFixture())
			{
				fx.Command("Copy", fx.Cell(0, "TagTitle"));
				Assert.Equal("Song 1", GuiUtils.GetClipboardText());
				// Pasting one copied value into two selected cells fills both and marks both rows
				// dirty.
				fx.Command("Paste", fx.Cell(1, "TagAlbum"), fx.Cell(2, "TagAlbum"));
				Assert.Equal("Song 1", fx.Cell(1, "TagAlbum").Value);
				Assert.Equal("Song 1", fx.Cell(2, "TagAlbum").Value);
				Assert.Equal(2, fx.Viewer.DirtyCount);
			}
		}

		[Fact]
		public void CutCopiesAndEmptiesTheCell()
		{
			using (var fx = new GridFixture())
			{
				fx.Command("Cut", fx.Cell(1, "TagLeadArtist"));
				Assert.Equal("Artist", GuiUtils.GetClipboardText());
				Assert.True(NTagUtils.IsEmpty(fx.Cell(1, "TagLeadArtist").Value));
				Assert.Equal(1, fx.Viewer.DirtyCount);
			}
		}

		[Fact]
		public void ClearEmptiesTheCells()
		{
			using (var fx = new GridFixture())
			{
				fx.Command("Clear", fx.Cell(0, "TagAlbum"), fx.Cell(0, "TagYear"), fx.Cell(0, "DropGenre"));
				// Clearing the genre drop-down leaves TagGenre at -3 rather than an empty value.
				Assert.Equal(-3, fx.Cell(0, "TagGenre").Value);
				Assert.True(NTagUtils.IsEmpty(fx.Cell(0, "TagAlbum").Value));
				Assert.True(NTagUtils.IsEmpty(fx.Cell(0, "TagYear").Value));
			}
		}

		[Fact]
		public void RenumberWritesNumberOfTotalDownTheColumn()
		{
			using (var fx = new GridFixture())
			{
				// With the three track cells selected top to bottom, each gets its position and
				// the count: 1/3, 2/3, 3/3.
				fx.Command("Renum", fx.Cell(0, "TagTrack"), fx.Cell(1, "TagTrack"), fx.Cell(2, "TagTrack"));
				Assert.Equal(new[] { "1/3", "2/3", "3/3" }, Enumerable.Range(0, 3).Select(i => (string)fx.Cell(i, "TagTrack").Value).ToArray());
			}
		}

		[Fact]
		public void FixTitleTakesTheTitleFromTheFileName()
		{
			using (var fx = new GridFixture())
			{
				fx.Cell(1, "TagTitle").Value = "wrong";
				// The expected "Song 2" is "02 - Song 2.mp3" without the number prefix and the
				// extension.
				fx.Command("Fixtitle", fx.Cell(1, "TagTitle"));
				Assert.Equal("Song 2", fx.Cell(1, "TagTitle").Value);
			}
		}

		[Fact]
		public void HideAndUnhideColumns()
		{
			using (var fx = new GridFixture())
			{
				// Only the TagAlbum cell is selected, so hiding acts on that one column; both
				// commands are invoked by reflection with null sender and arguments.
				fx.Grid.CurrentCell = fx.Cell(0, "TagAlbum");
				fx.Grid.ClearSelection();
				fx.Cell(0, "TagAlbum").Selected = true;
				GridFixture.Call(fx.Viewer, "DoCommandHideSelcols", null, null);
				Assert.False(fx.Grid.Columns["TagAlbum"].Visible);
				GridFixture.Call(fx.Viewer, "DoCommandUnhideCols", null, null);
				Assert.True(fx.Grid.Columns["TagAlbum"].Visible);
			}
		}

		[Fact]
		public void FontIsPickedAndKept()
		{
			float picked;
			using (var fx = new GridFixture())
			{
				// Mono's dialog has no 13 pt and picks a smaller size: the columns shrink
				fx.Grid.Font = new System.Drawing.Font(fx.Grid.Font.FontFamily, 13f);
				// The font dialog is accepted as it opens, so whatever size it settles on becomes
				// the size the grid and its default cell style must both take.
				using (new OnDialog(f => f.AcceptButton.PerformClick()))
					fx.Command("Font", fx.Cell(0, "TagTitle"));
				picked = GridFixture.Get<FontDialog>(fx.Viewer, "dlgFont").Font.Size;
				Assert.Equal(picked, fx.Grid.Font.Size);
				Assert.Equal(picked, fx.Grid.DefaultCellStyle.Font.Size);
			}
			// a new viewer takes the font from gridview.xml
			using (var fx = new GridFixture())
			{
				GridSettings gridset = GridFixture.Get<GridSettings>(fx.Viewer, "gridset");
				Assert.Equal(picked, gridset.GridFont.Size);
				Assert.Equal(picked, fx.Grid.Font.Size);
				// The settings folder is shared by every fixture in the run, so the font is reset
				// and the change announced to keep the picked font out of later tests.
				gridset.GridFont = null;
				gridset.SendChanged(fx.Viewer);
			}
		}

		[Fact]
		public void AutoWidthFitsTheColumns()
		{
			using (var fx = new GridFixture())
			{
				// Shrinking the column to its minimum first means any gain in width afterwards
				// comes from the auto-width command.
				fx.Grid.Columns["TagTitle"].Width = fx.Grid.Columns["TagTitle"].MinimumWidth;
				fx.Command("Autowidth", fx.Cell(0, "TagTitle"));
				Assert.True(fx.Grid.Columns["TagTitle"].Width > fx.Grid.Columns["TagTitle"].MinimumWidth);
			}
		}

		[Fact]
		public void SettingsAreEditedAndKeptInGridviewXml()
		{
			using (var fx = new GridFixture())
			{
				string file = GridFixture.Get<string>(fx.Viewer, "settingsFile");
				// Inside the settings dialog the option is set on the property grid's object, the
				// dialog's controls are refreshed from it and OK is pressed.
				using (new OnDialog(f =>
				{
					((GridSettings)GridFixture.Get<PropertyGrid>(f, "propCtl").SelectedObject).CopyFullTitle = true;
					GridFixture.Call(f, "SetControls");
					GridFixture.Get<Button>(f, "btnOK").PerformClick();
				}))
					fx.Command("Settings", fx.Cell(0, "TagTitle"));
				Assert.True(GridFixture.Get<GridSettings>(fx.Viewer, "gridset").CopyFullTitle);
				// The option must reach both the live settings and the file, and a fresh
				// GridSettings loaded from that file must see it too.
				Assert.Contains("CopyFullTitle", File.ReadAllText(file));
				var again = new GridSettings();
				again.Load(file);
				Assert.True(again.CopyFullTitle);
				// Writing false back restores the shared settings file for the tests that follow.
				again.CopyFullTitle = false;
				again.Save(file);
			}
		}

		[Fact]
		public void ColumnLayoutIsKeptPerFolder()
		{
			using (var fx = new GridFixture())
			{
				fx.Grid.Columns["TagAlbum"].Width = 171;
				// The pump gives the viewer time to act on the new width before the folder is
				// reopened and the width checked.
				GridFixture.Pump(700);
				fx.Open();
				Assert.Equal(171, fx.Grid.Columns["TagAlbum"].Width);
				// a spoilt layout file is passed over
				string dir = Path.GetDirectoryName(GridFixture.Get<string>(fx.Viewer, "settingsFile"));
				// The layout file name is built from a hash of the folder path; it is overwritten
				// with truncated XML, and reopening must still fill all three rows.
				File.WriteAllText(Path.Combine(dir, "grid_layout_" + NTagUtils.HashPath(fx.Folder) + ".xml"), "<GridLayout><version>x");
				fx.Open();
				Assert.Equal(3, fx.Grid.Rows.Count);
			}
		}

		[Fact]
		public void RowEditorOkWritesTheRow()
		{
			using (var fx = new GridFixture())
			{
				// a double-click also opens the cell's own edit under Mono
				fx.Grid.CurrentCell = fx.Cell(1, "TagTitle");
				fx.Grid.BeginEdit(true);
				using (new OnDialog(f =>
				{
					GridFixture.Get<TextBox>(f, "textTitle").Text = "Title Edited";
					GridFixture.Get<TextBox>(f, "textAlbum").Text = "Row Edited";
					GridFixture.Get<Button>(f, "btnOK").PerformClick();
				}))
					fx.Command("Rowedit", fx.Cell(1, "TagTitle"));
				// Ending the grid's own edit after the row editor closes lets the cell show the
				// value the dialog wrote.
				fx.Grid.EndEdit();
				Assert.Equal("Title Edited", fx.Cell(1, "TagTitle").Value);
				Assert.Equal("Row Edited", fx.Cell(1, "TagAlbum").Value);
				// Title and album change in the same row, so only one row is dirty.
				Assert.Equal(1, fx.Viewer.DirtyCount);
			}
		}

		[Fact]
		public void PictureManagerAddsAndRemovesPicturesAndSaves()
		{
			// Two files, each already carrying one embedded picture.
			using (var fx = new GridFixture(2, true))
			{
				string png = Path.Combine(fx.Folder, "front.png");
				File.WriteAllBytes(png, GridFixture.Png());
				// The picture manager opens modally; this handler adds front.png through a nested
				// file dialog, assigns it without clearing first, removes one picture from the
				// first file, saves and waits for the save worker before closing.
				using (new OnDialog(f =>
				{
					GridFixture.Call(f, "OnActivated", EventArgs.Empty);   // the window manager activates it
					using (new OnDialog(d =>
					{
						// The path is typed into the open-file dialog's name box by reflection
						// before the dialog is accepted.
						GridFixture.Get<ComboBox>(GridFixture.Get<OpenFileDialog>(f, "findPicDialog"), "fileNameComboBox").Text = png;
						d.AcceptButton.PerformClick();
					}))
						GridFixture.Get<Button>(f, "btnSelAdd").PerformClick();
					GridFixture.Get<CheckBox>(f, "chkClearBefore").Checked = false;
					GridFixture.Get<Button>(f, "btnAssign").PerformClick();
					DataGridView grid = GridFixture.Get<DataGridView>(f, "gridFiles");
					// Column 3 of row 0 in the manager's file list is the picture the remove menu
					// item acts on.
					grid.CurrentCell = grid.Rows[0].Cells[3];
					GridFixture.Get<ToolStripMenuItem>(f, "menuPictureRemove").PerformClick();
					GridFixture.Get<Button>(f, "btnSave").PerformClick();
					while (GridFixture.Get<System.ComponentModel.BackgroundWorker>(f, "saveWorker").IsBusy) GridFixture.Pump(50);
					GridFixture.Pump(100);
					f.Close();
				}))
					fx.Command("Picman", fx.Cell(0, "TagTitle"), fx.Cell(1, "TagTitle"));
				string[] files = Directory.GetFiles(fx.Folder, "*.mp3").OrderBy(f => f).ToArray();
				PictureFrame[] pics = fx.Parse(files[0]).Tag.Frames.GetFramesByType<PictureFrame>();
				// The first file is left with a single front-cover picture, while the second keeps
				// its old picture plus the added one.
				Assert.Equal(PictureType.CoverFront, pics.Single().Type);
				Assert.Equal(2, fx.Parse(files[1]).Tag.Frames.GetFramesByType<PictureFrame>().Length);
				Assert.Equal(2, fx.Cell(1, "TagPicCount").Value);
			}
		}

		/// <summary>Types into the cell as under Mono (the grid is not told the cell is dirty) and ends the edit; then
		/// the grid leaves the cell as when the focus comes back from a box. Returns the boxes shown (closed by Escape).</summary>
		static int Type(GridFixture fx, DataGridViewCell cell, string text)
		{
			int boxes = 0;
			// Forms already open are remembered, so only a box raised by this edit is counted and
			// closed.
			var before = Application.OpenForms.Cast<Form>().ToList();
			using (var timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
					if (box != null) { boxes++; GridFixture.Call(box, "ProcessDialogKey", Keys.Escape); }
				};
				timer.Start();
				fx.Grid.CurrentCell = cell;
				fx.Grid.BeginEdit(true);
				fx.Grid.EditingControl.Text = text;
				fx.Grid.EndEdit();
				GridFixture.Pump(200);
				// OnLeave is raised directly, and the pumps around it let any box from EndEdit or
				// from leaving appear and be closed by the timer.
				GridFixture.Call(fx.Grid, "OnLeave", EventArgs.Empty);
				GridFixture.Pump(200);
			}
			if (fx.Grid.IsCurrentCellInEditMode) fx.Grid.CancelEdit();    // Escape restores a refused value
			return boxes;
		}

		[Fact]
		public void TypedValuesAreCheckedEachRefusalShowsOneBoxAndEditsSave()
		{
			using (var fx = new GridFixture())
			{
				// Five refusals: a year with a stray brace, a non-numeric track, an empty file
				// name, a path into a "sub" folder the fixture never creates, and row 1's existing
				// file name; each must show exactly one box and leave the cell as it was.
				string[] cols = { "TagYear", "TagTrack", "FileName", "FileName", "FileName" };
				string[] bad = { "20{4", "abc", "", Path.Combine(fx.Folder, "sub", "a.mp3"), (string)fx.Cell(1, "FileName").Value };
				for (int i = 0; i < bad.Length; i++)
				{
					object old = fx.Cell(0, cols[i]).Value;
					Assert.Equal(1, Type(fx, fx.Cell(0, cols[i]), bad[i]));
					Assert.Equal(old, fx.Cell(0, cols[i]).Value);
				}
				// Setting the cell directly goes around the check, so the bad year "20x4" is in
				// place; typing a valid year over it must raise no box.
				fx.Cell(0, "TagYear").Value = "20x4";
				Assert.Equal(0, Type(fx, fx.Cell(0, "TagYear"), "1999"));
				fx.Command("Clear", fx.Cell(2, "DropGenre"));
				// After a clear, a genre typed into the drop-down is accepted without a box and,
				// once saved and reopened, reads back as 123.
				Assert.Equal(0, Type(fx, fx.Cell(2, "DropGenre"), "A Cappella"));
				Assert.True(((IViewerControl)fx.Viewer).SaveAll());
				fx.Open();
				Assert.Equal("1999", fx.Cell(0, "TagYear").Value);
				Assert.Equal(123, fx.Cell(2, "TagGenre").Value);
			}
		}

		[Fact]
		public void ChangingOnlyTheCaseOfTheFileNameRenamesTheFile()
		{
			using (var fx = new GridFixture(1))
			{
				// Only the letter case differs from "01 - Song 1.mp3", and afterwards the folder
				// must list exactly the new spelling.
				string upper = Path.Combine(fx.Folder, "01 - SONG 1.mp3");
				Edit(fx, fx.Cell(0, "FileName"), upper);
				Assert.Equal(new[] { upper }, Directory.GetFiles(fx.Folder));
				Edit(fx, fx.Cell(0, "TagTitle"), "Upper");
				// The save after the rename must write to the file under its new name.
				Assert.True(((IViewerControl)fx.Viewer).SaveAll());
				Assert.Equal("Upper", fx.TextOf(upper, FrameID.Title));
			}
		}
	
}
}
