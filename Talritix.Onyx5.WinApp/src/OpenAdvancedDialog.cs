/*
 * Lets the user edit an OpenParameters object supplied by the caller. The constructor copies its
 * values into the controls. Every control change calls SetControls, which decides which buttons
 * are enabled and whether OK is allowed. Only the OK click writes the control values back into
 * that same object, so Cancel leaves it as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Talritix.Onyx5.Export;

namespace Talritix.Onyx5.WinApp
{
    ///----------------------------------------------------------------------
    /// <summary>
    /// The advanced open dialog.
    /// </summary>
    public partial class OpenAdvancedDialog : BaseWindow
    {
        #region Instance data

        /// <summary>
        /// Shared with the caller and changed in place by ControlsToSettings, so the caller sees
        /// the edits without any return value.
        /// </summary>
        OpenParameters openParams;  // The open definition
        /// <summary>
        /// Lets OnActivated run its setup only on the first activation.
        /// </summary>
        int activateCount = 0;      // Count of activations    

        #endregion

        #region Construction

        //------------------------------------------------------------------
        public OpenAdvancedDialog(Export.OpenParameters openParams)
        {
            this.openParams = openParams;

            InitializeComponent();
            Icon = ComData.ResMan.GetIcon("onyx5");
            btnFolder.Image = ComData.ResMan.GetIconSmall("folder_openex").ToBitmap();

            // Must follow InitializeComponent, because the controls it fills only exist after that
            // call.
            SettingsToControls();
        }

        #endregion

        #region Event handlers

        //------------------------------------------------------------------
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Only the first activation moves focus and validates. Later activations, such as
            // returning from the folder browser, leave focus where the user put it.
            if (++activateCount == 1)
            {
                textFolder.Focus();
                SetControls();
            }
        }

        //==================================================================
        #region Trappers

        //------------------------------------------------------------------
        void Trap_Change(object sender, EventArgs e)
        {
            SetControls();
        }

        //------------------------------------------------------------------
        void dropPatternType_Changed(object sender, EventArgs e)
        {
            SetControls();
        }

        #endregion

        //==================================================================
        #region Button handlers

        //------------------------------------------------------------------
        void btnPattAdd_Click(object sender, EventArgs e)
        {
            listPatterns.Items.Add(textAddPattern.Text);
            textAddPattern.Text = null;
            SetControls();
        }

        //------------------------------------------------------------------
        void btnPattDelete_Click(object sender, EventArgs e)
        {
            // Relies on SetControls disabling Delete while nothing is selected, because
            // RemoveAt(-1) would throw.
            listPatterns.Items.RemoveAt(listPatterns.SelectedIndex);
            SetControls();
        }

        //------------------------------------------------------------------
        void btnPattClear_Click(object sender, EventArgs e)
        {
            listPatterns.Items.Clear();
            SetControls();
        }

        //------------------------------------------------------------------
        void btnFolder_Click(object sender, EventArgs e)
        {
            // Starts from the saved FolderName, not from whatever is typed in textFolder. If that
            // is empty, it starts from the user's Personal folder.
            openselDlg.SelectedPath = string.IsNullOrEmpty(openParams.FolderName) ?
                Environment.GetFolderPath(Environment.SpecialFolder.Personal) : openParams.FolderName;

            if (openselDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Setting the text raises TextChanged, so SetControls checks the chosen folder
                // again.
                textFolder.Text = openselDlg.SelectedPath;
            }
        }

        //------------------------------------------------------------------
        void btnOK_Click(object sender, EventArgs e)
        {
            ControlsToSettings();
        }

        #endregion

        #endregion

        #region Methods

        //------------------------------------------------------------------
        void SettingsToControls()
        {
            textFolder.Text = openParams.FolderName;
            
            // NumericUpDown throws if the value falls outside its Minimum and Maximum, which the
            // designer sets to 10 and 10000.
            spinMaxFiles.Value = openParams.MaximumFiles;
            
            chkRecurse.Checked = openParams.Recursive;
            chkIgnoreError.Checked = openParams.IgnoreErrors;

            // The enum value is used directly as the combo index, so its order must match the
            // three items: none, simple, regular expression.
            dropPatternType.SelectedIndex = (int)openParams.Matching;

            if (openParams.Patterns != null)
            {
                foreach (string patt in openParams.Patterns)
                {
                    listPatterns.Items.Add(patt);
                }
            }
        }

        //------------------------------------------------------------------
        void ControlsToSettings()
        {
            // Save control values:
            openParams.FolderName = textFolder.Text;
            // The spin box's whole-number range fits in an int, so this cast loses nothing.
            openParams.MaximumFiles = (int)spinMaxFiles.Value;
            openParams.Recursive = chkRecurse.Checked;
            openParams.IgnoreErrors = chkIgnoreError.Checked;
            openParams.Matching = (OpenPatternMatching)dropPatternType.SelectedIndex;

            // An empty list is stored as null rather than as a zero-length array.
            openParams.Patterns = null;

            if (listPatterns.Items.Count > 0)
            {
                openParams.Patterns = new string[listPatterns.Items.Count];

                for (int i = 0; i < listPatterns.Items.Count; i++)
                {
                    // listPatterns is Sorted, so patterns are saved in alphabetical order, not in
                    // the order they were added.
                    openParams.Patterns[i] = (string)listPatterns.Items[i];
                }
            }
        }

        //------------------------------------------------------------------
        void SetControls()
        {
            // Counts the problems that must block OK. Any value above zero disables it.
            int badCount = 0;

            // Check folder:
            if (string.IsNullOrEmpty(textFolder.Text))
            {
                badCount++;
            }
            else
            {
                if (!Directory.Exists(textFolder.Text))
                {
                    badCount++;
                    textFolder.ForeColor = Color.Firebrick;
                }
                else
                {
                    textFolder.ForeColor = SystemColors.ControlText;
                }
            }

            // Index 0 is "No pattern matching". Index 1 or 2 turns on the pattern editor.
            bool any_pattern = dropPatternType.SelectedIndex > 0;

            textAddPattern.Enabled = any_pattern;
            listPatterns.Enabled = any_pattern;

            btnPattAdd.Enabled = !string.IsNullOrEmpty(textAddPattern.Text) && any_pattern;
            btnPattDelete.Enabled = listPatterns.Items.Count > 0 && listPatterns.SelectedIndex >= 0 && any_pattern;
            btnPattClear.Enabled = listPatterns.Items.Count > 0 && any_pattern;

            // Pending text that matches a listed pattern, ignoring case, blocks OK; for example
            // "*.MP3" typed while "*.mp3" is listed. This check runs even when pattern matching is
            // off.
            for (int i = 0; i < listPatterns.Items.Count; i++)
            {
                if (string.Compare(textAddPattern.Text, (string)listPatterns.Items[i], true) == 0)
                {
                    badCount++;
                    break;
                }
            }

            btnOK.Enabled = badCount == 0;
        }
        #endregion
    }
}
