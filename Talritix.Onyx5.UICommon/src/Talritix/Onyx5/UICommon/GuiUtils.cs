using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.Onyx5.UICommon
{
	public delegate void CtlCallback(Control ctl);

	public static class GuiUtils
	{
		// Display an informational popup message of the style used by Windows.
		public static void Popup(IWin32Window owner, int maxLineLen, MessageBoxIcon icon, string format, params object[] args)
		{
			Popup(owner, maxLineLen, icon, null, format, args);
		}

		// Display an informational popup message of the style used by Windows,
		// and append one or more exception messages.
		public static void Popup(IWin32Window owner, int maxLineLen, MessageBoxIcon icon, Exception ex, string format, params object[] args)
		{
			string msg = string.Format(format, args);
			if(ex != null)
			{
				msg += "\n\n";
				msg += NTagUtils.ConcatExceptionMessages(ex, "\n");
			}

			MessageBox.Show(owner, NTagUtils.ExpandWrapString(msg, maxLineLen), Application.ProductName, MessageBoxButtons.OK, icon);
		}

		// Display a question message box of the style used by Windows.
		public static bool PopQuestion(IWin32Window owner, MessageBoxDefaultButton defaultButton, int maxLineLen, string format, params object[] args)
		{
			string msg = string.Format(format, args);
			DialogResult res = MessageBox.Show(owner, NTagUtils.ExpandWrapString(msg, maxLineLen), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
			return (DialogResult.Yes == res);
		}

		/// <summary>
		/// Shared by every HashControls call, so hashing is not reentrant and must stay on the UI
		/// thread.
		/// </summary>
		static StringBuilder sb = new StringBuilder(1024);

		// Digest the current state of Windows Form controls by concatenating their names and values,
		// then taking the hash value of the result string.
		// Useful for detecting changes in the state between calls.
		public static int HashControls(Control ctl)
		{
			// Reset the shared builder so text from an earlier scan does not leak into this hash.
			sb.Length = 0;
			ControlNestedScan(ctl, new CtlCallback(HashCalcCallback));
			// String.GetHashCode is only stable within one process run, so compare hashes taken in
			// the same session only.
			return sb.ToString().GetHashCode();
		}
		
		static void HashCalcCallback(Control ctl)
		{
			// Unnamed controls are skipped, so their changes never alter the hash.
			if(ctl.Name.Length == 0) return;
			string val = null;
			if(ctl is TextBox)			{ val = ctl.Text; }
			if(ctl is RichTextBox)		{ val = ctl.Text; }
			if(ctl is ComboBox)			{ val = ctl.Text; }
			if(ctl is CheckBox)			{ val = ((CheckBox)ctl).Checked.ToString(); }
			if(ctl is RadioButton)		{ val = ((RadioButton)ctl).Checked.ToString(); }
			if(ctl is DateTimePicker)	{ val = ((DateTimePicker)ctl).Value.ToString(); }
			if(ctl is NumericUpDown)	{ val = ((NumericUpDown)ctl).Value.ToString(); }
			// Control types not listed above leave val null and add nothing to the digest.
			if(val != null)
				sb.AppendFormat("{0}{1}", ctl.Name, val);
		}

		// Recursively scan the control tree and call the delegate with each control encounterd.
		public static void ControlNestedScan(Control parentCtl, CtlCallback callback)
		{
			// The parent itself is visited before its children, so the root control is included
			// too.
			callback(parentCtl);
			if(parentCtl.HasChildren)
				for(int i=0; i < parentCtl.Controls.Count; ++i)
					ControlNestedScan(parentCtl.Controls[i], callback);
		}

		// It's a terrible oversight that Windows Forms doesn't provide a simple method
		// for listviews to auto-set the column widths such that the contents are scaled
		// to fit.
		public static void SetListViewAutoWidths(ListView lv, int extra, bool hasImages)
		{
			if(lv == null) return;
			Graphics g = lv.CreateGraphics();

			// determine the max width required for each column...
			int[] mx = new int[lv.Columns.Count];
			for(int i=0; i < mx.Length; ++i)
				mx[i] = Convert.ToInt32(g.MeasureString(lv.Columns[i].Text, lv.Font).Width);

			for(int i=0; i < lv.Columns.Count; ++i)
			{
				for(int j=0; j < lv.Items.Count; ++j)
				{
					// Assumes every item has at least as many subitems as there are columns; a
					// shorter item throws.
					string txt = lv.Items[j].SubItems[i].Text;
					if(txt != null && txt.Length > 0)
					{
						int w = Convert.ToInt32(g.MeasureString(txt, lv.Font).Width);
						if(w > mx[i]) mx[i] = w;
					}
				}

				// Apply the column size. 
				// Note: for some strange reason, the first column always seems to have room for a bitmap item in it...
				lv.Columns[i].Width = mx[i] + extra + (i==0&&hasImages ? 20 : 0);
			}
			g.Dispose();
		}

		// Auto size the columns of a listview according to the column contents.
		public static void SetListViewAutoWidths(ListView lv)
		{
			SetListViewAutoWidths(lv, 8, false);
		}

		// Do a cursory estimate of how much space the specified control's window will take up and
		// set the initial window size appropriately...
		public static void SizeWindowToControl(Control childControl, Control containerControl, Form parentForm, int extraWidth, int extraHeight, int pad)
		{
			Size sz = childControl.Size;
			// Width counts both side borders; height counts one border plus the caption bar.
			sz.Width += 2 * SystemInformation.BorderSize.Width	+ extraWidth	+ pad;
			sz.Height += SystemInformation.BorderSize.Height	+ SystemInformation.CaptionHeight	+ extraHeight	+ pad;
		
			containerControl.Controls.Add(childControl);
			childControl.Dock = DockStyle.Fill;
		
			// The same size becomes the minimum, so the user can enlarge the form but never shrink
			// it below this estimate.
			parentForm.Size = sz;
			parentForm.MinimumSize = sz;
		}

		// Retrieve a text string from the clipboard
		public static string GetClipboardText()
		{
			IDataObject data = Clipboard.GetDataObject();
			// Returns null when the clipboard is empty or holds no text format.
			if(data == null || !data.GetDataPresent(DataFormats.Text)) return null;
			return (string)data.GetData(DataFormats.Text, true);
		}

		// Set a text string to the clipboard
		public static void SetClipboardText(string text)
		{
            // The true argument keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(new DataObject(DataFormats.Text, text), true);            
		}

		// Load names of an enumerated type into a combo box
		public static void EnumNamesToCombo(Type enumType, ComboBox combo, bool clear)
		{
			// Values are listed, and their ToString gives the names; values sharing a number may
			// show the same name twice.
			Array names = Enum.GetValues(enumType);
			if(clear) combo.Items.Clear();
			for(int i=0; i < names.Length; i++)
			{
				string nm = names.GetValue(i).ToString();
				combo.Items.Add(nm);
			}
			// A drop-down list cannot hold free text, so the first entry is selected; an empty
			// enum would throw here.
			if(combo.DropDownStyle == ComboBoxStyle.DropDownList)
				combo.SelectedIndex = 0;
		}

	}
}
