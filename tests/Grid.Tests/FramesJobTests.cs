/*
 * Tests the Big editor opened from the grid's Bigedit command, along with frame editors hosted
 * alone in a plain form. Each helper puts the click that opens a modal dialog inside a using block
 * for an OnDialog whose action receives that dialog. Inner controls are found by private field
 * name through GridFixture.Get, and GridFixture.Pump runs pending messages before the asserts.
 * Saved results are checked on the grid cell and by parsing the file again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Talritix.NTag;
using Talritix.NTag.FramesManager;
using Xunit;

namespace Grid.Tests
{
	/// <summary>Issue 7: the Big editor (FramesEditor and the frame editors) opened from the grid.</summary>
	public class FramesJobTests
	{
		/// <summary>Opens the Big editor on the first row and runs the action on it.</summary>
		static void BigEdit(GridFixture fx, Action<Form, FramesEditor> action)
		{
			// The OnDialog is created before the command runs, and its action gets the dialog
			// along with its FramesEditor. Every caller ends by clicking OK or Cancel so the modal
			// editor closes and the command returns.
			using (new OnDialog(f => action(f, GridFixture.Get<FramesEditor>(f, "framesCtl"))))
				fx.Command("Bigedit", fx.Cell(0, "TagTitle"));
		}

		static ListView Frames(FramesEditor ed) { return GridFixture.Get<ListView>(ed, "lvFrames"); }

		static void Select(FramesEditor ed, FrameID id)
		{
			ListView lv = Frames(ed);
			lv.SelectedItems.Clear();
			// Clearing first leaves one selection. Last picks the final row when an ID appears
			// more than once, and the pump lets the selection change switch the active editor.
			lv.Items.Cast<ListViewItem>().Last(i => i.Text == id.ToString()).Selected = true;
			GridFixture.Pump();
		}

		static object Active(FramesEditor ed) { return GridFixture.Get<IFrameEditor>(ed, "activeEditor"); }

		static void Click(Form f, string name) { GridFixture.Get<Button>(f, name).PerformClick(); }

		/// <summary>Adds a frame through Add and the FramePicker.</summary>
		static void AddFrame(FramesEditor ed, FrameID id)
		{
			using (new OnDialog(p =>
			{
				// The picker lists FrameID values, so the item is chosen by ID and then confirmed
				// with OK.
				ListBox lb = GridFixture.Get<ListBox>(p, "lbFrames");
				lb.SelectedItem = id;
				Click(p, "btnOK");
			}))
				GridFixture.Get<Button>(ed, "btnListAdd").PerformClick();
		}

		[Fact]
		public void BigEditorListsTheFramesAndShowsTheirEditors()
		{
			using (var fx = new GridFixture(1, true))
			{
				BigEdit(fx, (f, ed) =>
				{
					Select(ed, FrameID.Picture);
					Assert.IsType<PictureFrameEditor>(Active(ed));
					Select(ed, FrameID.Genre);
					Assert.IsType<GenresFrameEditor>(Active(ed));
					Select(ed, FrameID.MediaSource);
					Assert.IsType<MediaFrameEditor>(Active(ed));
					Select(ed, FrameID.Year);
					Assert.IsType<TimeFrameEditor>(Active(ed));
					Select(ed, FrameID.MusicianCredits);
					Assert.IsType<MusicianCreditsEditor>(Active(ed));
					Select(ed, FrameID.Title);
					// Each frame type maps to its own editor; Title, a plain text frame, gets the
					// UnsupportedFrameEditor.
					Assert.IsType<UnsupportedFrameEditor>(Active(ed));
					Click(f, "btnCancel");
				});
			}
		}

		[Fact]
		public void OkSavesTheEditedFrameAndTheGridRowShowsIt()
		{
			using (var fx = new GridFixture(1))
			{
				string file = (string)fx.Cell(0, "FileName").Value;
				string before = (string)fx.Cell(0, "TagMedia").Value;
				BigEdit(fx, (f, ed) =>
				{
					Select(ed, FrameID.MediaSource);
					ComboBox drop = GridFixture.Get<ComboBox>(Active(ed), "dropMedia");
					// Choosing the last entry changes the media value from what was loaded, which
					// makes the editor dirty. After OK, the new cell text matches the display
					// string of the first MediaFrame parsed back from the file.
					drop.SelectedIndex = drop.Items.Count - 1;
					Assert.True(ed.IsDirty);
					Click(f, "btnOK");
				});
				string after = (string)fx.Cell(0, "TagMedia").Value;
				Assert.NotEqual(before, after);
				Assert.Equal(after, fx.Parse(file).Tag.Frames.GetFramesByType<MediaFrame>()[0].ToDisplayString());
			}
		}

		[Fact]
		public void CancelLeavesTheFileAsItWas()
		{
			using (var fx = new GridFixture(1))
			{
				string file = (string)fx.Cell(0, "FileName").Value;
				// The file is compared byte for byte, so a cancelled edit must write nothing at
				// all.
				byte[] bytes = File.ReadAllBytes(file);
				BigEdit(fx, (f, ed) =>
				{
					Select(ed, FrameID.Genre);
					GridFixture.Get<CheckBox>(Active(ed), "chkRemix").Checked = true;
					Assert.True(ed.IsDirty);
					Click(f, "btnCancel");
				});
				Assert.Equal(bytes, File.ReadAllBytes(file));
			}
		}

		[Fact]
		public void FramesAreAddedAndDeleted()
		{
			using (var fx = new GridFixture(1))
			{
				string file = (string)fx.Cell(0, "FileName").Value;
				BigEdit(fx, (f, ed) =>
				{
					AddFrame(ed, FrameID.Composer);
					Assert.Contains(Frames(ed).Items.Cast<ListViewItem>(), i => i.Text == FrameID.Composer.ToString());
					Select(ed, FrameID.Album);
					// Deleting asks for confirmation. The button is found by its text with the "&"
					// accelerator stripped, so it matches "Yes".
					using (new OnDialog(m => m.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick()))
						GridFixture.Get<Button>(ed, "btnListDelete").PerformClick();
					Assert.DoesNotContain(Frames(ed).Items.Cast<ListViewItem>(), i => i.Text == FrameID.Album.ToString());
					Click(f, "btnOK");
				});
				var frames = fx.Parse(file).Tag.Frames;
				// OK saves both changes, so the file ends with exactly one Composer frame and no
				// Album frame.
				Assert.Equal(1, frames.GetFrameIDCount(FrameID.Composer));
				Assert.Equal(0, frames.GetFrameIDCount(FrameID.Album));
			}
		}

		[Fact]
		public void ANewTimeFrameOpensInTheTimeEditor()
		{
			using (var fx = new GridFixture(1))
			{
				BigEdit(fx, (f, ed) =>
				{
					AddFrame(ed, FrameID.ReleaseTime);
					Select(ed, FrameID.ReleaseTime);
					Assert.IsType<TimeFrameEditor>(Active(ed));
					// A new time frame starts at the current date, so the picker shows this year.
					Assert.Equal(DateTime.Today.Year, GridFixture.Get<DateTimePicker>(Active(ed), "datepickSingle").Value.Year);
					Click(f, "btnCancel");
				});
			}
		}

		[Fact]
		public void RenamingAMusicianToANameAlreadyThereKeepsIt()
		{
			var frame = (OneManyFrameBase)Talritix.NTag.Frames.CreateFrameForID(FrameID.MusicianCredits);
			OneManyItem item = frame.CreateNewItem("guitar", new[] { "Bob", "Al" });
			using (var host = new Form())
			using (var ed = new MusicianCreditsEditor())
			{
				host.Controls.Add(ed);
				ed.Startup();
				ed.Activate(frame);
				host.Show();
				TreeView tree = GridFixture.Get<TreeView>(ed, "treeCtl");
				// Nodes[0] is the guitar item and Nodes[1] its second name, Al. Renaming it to
				// "bob" is refused as a duplicate of "Bob" even though only the case differs, and
				// the item keeps both names.
				TreeNode al = tree.Nodes[0].Nodes[1];
				tree.LabelEdit = true;
				al.BeginEdit();
				GridFixture.Pump();
				tree.Controls.OfType<TextBox>().First().Text = "bob";
				al.EndEdit(false);
				GridFixture.Pump();
				Assert.Equal("Al", al.Text);
				// Names are sorted descending so the assert does not depend on the order GetNames
				// returns.
				Assert.Equal(new[] { "Bob", "Al" }, item.GetNames().OrderByDescending(n => n).ToArray());
			}
		}

		[Fact]
		public void ATagLoadedBeforeTheEditorIsCreatedStaysShown()
		{
			using (var fx = new GridFixture(1))
			using (var host = new Form())
			using (var ed = new FramesEditor())
			{
				ParseResults r = fx.Parse((string)fx.Cell(0, "FileName").Value);
				// All frames are removed and EditTag is called before the form shows. The editor
				// must still show its empty-tag text once its window is created.
				foreach (IMetaFrame frame in r.Tag.Frames.GetFrames()) r.Tag.Frames.Remove(frame);
				host.Controls.Add(ed);
				ed.EditTag(fx.Manager, r, FrameID.Title);
				host.Show();
				GridFixture.Pump();
				Assert.Equal("No frames exist", GridFixture.Get<Label>(ed, "labelTemp").Text);
			}
		}

		/// <summary>
		/// A minimal editor that binds a spin box to Number and counts each change reported by
		/// OnBindChange.
		/// </summary>
		class SpinEditor : FrameEditorBase
		{
			public readonly NumericUpDown Spin = new NumericUpDown();
			public int Number { get; set; }
			public int Changes;
			public void Bind() { CleanBindings(); SetBinding(Spin, "Value", this, "Number"); }
			protected override void OnBindChange(Control ctl, BindItem bind) { Changes++; }
		}

		[Fact]
		public void AnEditorShowingTheNextFrameKeepsNothingOfTheLast()
		{
			var remixed = (GenresFrame)Talritix.NTag.Frames.CreateFrameForID(FrameID.Genre);
			remixed.AddGenre(17);
			remixed.AddGenre(-1);
			var blues = (GenresFrame)Talritix.NTag.Frames.CreateFrameForID(FrameID.Genre);
			blues.AddGenre(0);
			using (var host = new Form())
			using (var ed = new GenresFrameEditor())
			using (var spin = new SpinEditor())
			{
				int changes = 0;
				ed.FrameChanged += delegate { changes++; };
				host.Controls.Add(ed);
				ed.Startup();
				host.Show();
				ed.Activate(remixed);
				ed.Activate(blues);
				// Activate alone raises no FrameChanged. After switching to the Blues frame, the
				// remix box is unchecked and the list holds only Blues, so nothing from the first
				// frame remains.
				Assert.Equal(0, changes);
				Assert.False(GridFixture.Get<CheckBox>(ed, "chkRemix").Checked);
				ListBox sel = GridFixture.Get<ListBox>(ed, "lbSel");
				Assert.Equal(new[] { "Blues" }, sel.Items.Cast<object>().Select(sel.GetItemText).ToArray());
				// Binding three times still yields one change per key press, because CleanBindings
				// drops the earlier bindings before each SetBinding.
				for (int i = 0; i < 3; i++) spin.Bind();
				GridFixture.Call(spin.Spin, "OnKeyPress", new KeyPressEventArgs('5'));
				Assert.Equal(1, spin.Changes);
			}
		}

		[Fact]
		public void AFileThatIsNoImageLeavesSaveMatchingThePicture()
		{
			using (var fx = new GridFixture(1, true))
			{
				string bad = Path.Combine(fx.Folder, "bad.png");
				File.WriteAllText(bad, "no image");
				BigEdit(fx, (f, ed) =>
				{
					Select(ed, FrameID.Picture);
					object pic = Active(ed);
					OnDialog error = null;
					using (new OnDialog(d =>
					{
						GridFixture.Get<ComboBox>(GridFixture.Get<OpenFileDialog>(pic, "loadDlg"), "fileNameComboBox").Text = bad;
						// The error OnDialog is armed inside the file dialog's action, so it
						// answers the message box that follows the failed load. It is disposed
						// once the load click returns.
						error = new OnDialog(m => m.Controls.OfType<Button>().First().PerformClick());
						d.AcceptButton.PerformClick();
					}))
						GridFixture.Get<Button>(pic, "btnLoad").PerformClick();
					error.Dispose();
					// Save stays enabled exactly when the picture box holds an image, whatever the
					// failed load did.
					Assert.Equal(GridFixture.Get<PictureBox>(pic, "picboxCtl").Image != null, GridFixture.Get<Button>(pic, "btnSave").Enabled);
					Click(f, "btnCancel");
				});
			}
		}

		[Fact]
		public void EscapeOnAYesNoQuestionDeletesAndAddsNothing()
		{
			using (var fx = new GridFixture(1))
			{
				// Escape sent through ProcessDialogKey answers each question without a Yes.
				Action<Form> escape = m => GridFixture.Call(m, "ProcessDialogKey", Keys.Escape);
				BigEdit(fx, (f, ed) =>
				{
					Select(ed, FrameID.Album);
					using (new OnDialog(escape))
						GridFixture.Get<Button>(ed, "btnListDelete").PerformClick();
					OnDialog question = null;
					using (new OnDialog(p =>
					{
						GridFixture.Get<ListBox>(p, "lbFrames").SelectedItem = FrameID.Album;
						question = new OnDialog(escape);
						Click(p, "btnOK");
					}))
						GridFixture.Get<Button>(ed, "btnListAdd").PerformClick();
					question.Dispose();
					// After Escape, the delete does nothing, and adding a second Album also adds
					// nothing, so exactly one Album row remains.
					Assert.Single(Frames(ed).Items.Cast<ListViewItem>(), i => i.Text == FrameID.Album.ToString());
					Select(ed, FrameID.MusicianCredits);
					TreeView tree = GridFixture.Get<TreeView>(Active(ed), "treeCtl");
					foreach (string menu in new[] { "menuChildDelete", "menuParentDelete" })
					{
						tree.SelectedNode = menu == "menuChildDelete" ? tree.Nodes[0].Nodes[0] : tree.Nodes[0];
						using (new OnDialog(escape))
							GridFixture.Get<ToolStripMenuItem>(Active(ed), menu).PerformClick();
					}
					Assert.Equal("Bob", tree.Nodes[0].Nodes[0].Text);
					// Escaping both the child and parent delete menus keeps Bob, and the editor is
					// still clean.
					Assert.False(ed.IsDirty);
					Click(f, "btnCancel");
				});
			}
		}
	}
}
