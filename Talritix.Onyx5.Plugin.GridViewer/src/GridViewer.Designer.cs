namespace Talritix.Onyx5.Plugin.GridViewer
{
    partial class GridViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridViewer));
            this.gridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuConCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCutTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPasteTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRowedit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBigeditToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPicmanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTextSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTextFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTextAutowidthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTextRenumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuHideSelcolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnhideColsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerQuickFilter = new System.Windows.Forms.Timer(this.components);
            this.toolstripGrid = new System.Windows.Forms.ToolStrip();
            this.toolSepPrefix = new System.Windows.Forms.ToolStripSeparator();
            this.toolTextFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolBtnCopy = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnCut = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnPaste = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBtnSettings = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnFont = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnAutowidth = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnRenum = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnClear = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBtnRowedit = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnBigedit = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnPicman = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.toolBtnFixtitle = new Talritix.Onyx5.UICommon.SizableToolButton();
            this.menustripGrid = new System.Windows.Forms.MenuStrip();
            this.menuGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridCut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuGridRowedit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridBigedit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridPicman = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuGridSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridFont = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridAutowidth = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGridRenum = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTextClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgFont = new System.Windows.Forms.FontDialog();
            this.commander = new Talritix.Onyx5.UICommon.CommandProvider();
            this.timerLaySave = new System.Windows.Forms.Timer(this.components);
            this.gridFiles = new DataGridViewex();
            this.gridMenu.SuspendLayout();
            this.toolstripGrid.SuspendLayout();
            this.menustripGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // gridMenu
            // 
            this.gridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuConCopyToolStripMenuItem,
            this.menuCutTextToolStripMenuItem,
            this.menuPasteTextToolStripMenuItem,
            this.toolStripSeparator5,
            this.menuRowedit,
            this.menuBigeditToolStripMenuItem1,
            this.menuPicmanToolStripMenuItem,
            this.toolStripSeparator3,
            this.menuTextSettingsToolStripMenuItem,
            this.menuTextFontToolStripMenuItem,
            this.menuTextAutowidthToolStripMenuItem,
            this.menuTextRenumToolStripMenuItem,
            this.toolStripSeparator4,
            this.menuHideSelcolsToolStripMenuItem,
            this.menuUnhideColsToolStripMenuItem});
            this.gridMenu.Name = "gridMenu";
            this.gridMenu.Size = new System.Drawing.Size(184, 286);
            this.gridMenu.Opening += new System.ComponentModel.CancelEventHandler(this.gridMenu_Opening);
            // 
            // menuConCopyToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuConCopyToolStripMenuItem, "Copy");
            this.commander.SetMenuIconKey(this.menuConCopyToolStripMenuItem, "copy");
            this.menuConCopyToolStripMenuItem.Name = "menuConCopyToolStripMenuItem";
            this.menuConCopyToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuConCopyToolStripMenuItem.Text = "menuTextCopy";
            this.commander.SetTextKey(this.menuConCopyToolStripMenuItem, "menuTextCopy");
            // 
            // menuCutTextToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuCutTextToolStripMenuItem, "Cut");
            this.commander.SetMenuIconKey(this.menuCutTextToolStripMenuItem, "cut");
            this.menuCutTextToolStripMenuItem.Name = "menuCutTextToolStripMenuItem";
            this.menuCutTextToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuCutTextToolStripMenuItem.Text = "menuCutText";
            this.commander.SetTextKey(this.menuCutTextToolStripMenuItem, "menuCutText");
            // 
            // menuPasteTextToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuPasteTextToolStripMenuItem, "Paste");
            this.commander.SetMenuIconKey(this.menuPasteTextToolStripMenuItem, "paste");
            this.menuPasteTextToolStripMenuItem.Name = "menuPasteTextToolStripMenuItem";
            this.menuPasteTextToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuPasteTextToolStripMenuItem.Text = "menuPasteText";
            this.commander.SetTextKey(this.menuPasteTextToolStripMenuItem, "menuTextPaste");
            // 
            // toolStripSeparator5
            // 
            this.commander.SetCommandName(this.toolStripSeparator5, null);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(180, 6);
            this.commander.SetTextKey(this.toolStripSeparator5, null);
            // 
            // menuRowedit
            // 
            this.commander.SetCommandName(this.menuRowedit, "Rowedit");
            this.commander.SetMenuIconKey(this.menuRowedit, "rowedit");
            this.menuRowedit.Name = "menuRowedit";
            this.menuRowedit.Size = new System.Drawing.Size(183, 22);
            this.menuRowedit.Text = "menuRowedit";
            this.commander.SetTextKey(this.menuRowedit, "menuRowedit");
            // 
            // menuBigeditToolStripMenuItem1
            // 
            this.commander.SetCommandName(this.menuBigeditToolStripMenuItem1, "Bigedit");
            this.commander.SetMenuIconKey(this.menuBigeditToolStripMenuItem1, "bigedit");
            this.menuBigeditToolStripMenuItem1.Name = "menuBigeditToolStripMenuItem1";
            this.menuBigeditToolStripMenuItem1.Size = new System.Drawing.Size(183, 22);
            this.menuBigeditToolStripMenuItem1.Text = "menuBigedit";
            this.commander.SetTextKey(this.menuBigeditToolStripMenuItem1, "menuBigedit");
            // 
            // menuPicmanToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuPicmanToolStripMenuItem, "Picman");
            this.commander.SetMenuIconKey(this.menuPicmanToolStripMenuItem, "picman");
            this.menuPicmanToolStripMenuItem.Name = "menuPicmanToolStripMenuItem";
            this.menuPicmanToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuPicmanToolStripMenuItem.Text = "menuPicman";
            this.commander.SetTextKey(this.menuPicmanToolStripMenuItem, "menuPicman");
            // 
            // toolStripSeparator3
            // 
            this.commander.SetCommandName(this.toolStripSeparator3, null);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(180, 6);
            this.commander.SetTextKey(this.toolStripSeparator3, null);
            // 
            // menuTextSettingsToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuTextSettingsToolStripMenuItem, "Settings");
            this.commander.SetMenuIconKey(this.menuTextSettingsToolStripMenuItem, "settings");
            this.menuTextSettingsToolStripMenuItem.Name = "menuTextSettingsToolStripMenuItem";
            this.menuTextSettingsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuTextSettingsToolStripMenuItem.Text = "menuTextSettings";
            this.commander.SetTextKey(this.menuTextSettingsToolStripMenuItem, "menuTextSettings");
            // 
            // menuTextFontToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuTextFontToolStripMenuItem, "Font");
            this.commander.SetMenuIconKey(this.menuTextFontToolStripMenuItem, "font");
            this.menuTextFontToolStripMenuItem.Name = "menuTextFontToolStripMenuItem";
            this.menuTextFontToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuTextFontToolStripMenuItem.Text = "menuTextFont";
            this.commander.SetTextKey(this.menuTextFontToolStripMenuItem, "menuTextFont");
            // 
            // menuTextAutowidthToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuTextAutowidthToolStripMenuItem, "Autowidth");
            this.commander.SetMenuIconKey(this.menuTextAutowidthToolStripMenuItem, "autowidth");
            this.menuTextAutowidthToolStripMenuItem.Name = "menuTextAutowidthToolStripMenuItem";
            this.menuTextAutowidthToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuTextAutowidthToolStripMenuItem.Text = "menuTextAutowidth";
            this.commander.SetTextKey(this.menuTextAutowidthToolStripMenuItem, "menuTextAutowidth");
            // 
            // menuTextRenumToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuTextRenumToolStripMenuItem, "Renum");
            this.commander.SetMenuIconKey(this.menuTextRenumToolStripMenuItem, "renum");
            this.menuTextRenumToolStripMenuItem.Name = "menuTextRenumToolStripMenuItem";
            this.menuTextRenumToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuTextRenumToolStripMenuItem.Text = "menuTextRenum";
            this.commander.SetTextKey(this.menuTextRenumToolStripMenuItem, "menuTextRenum");
            // 
            // toolStripSeparator4
            // 
            this.commander.SetCommandName(this.toolStripSeparator4, null);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(180, 6);
            this.commander.SetTextKey(this.toolStripSeparator4, null);
            // 
            // menuHideSelcolsToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuHideSelcolsToolStripMenuItem, "HideSelcols");
            this.commander.SetMenuIconKey(this.menuHideSelcolsToolStripMenuItem, null);
            this.menuHideSelcolsToolStripMenuItem.Name = "menuHideSelcolsToolStripMenuItem";
            this.menuHideSelcolsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuHideSelcolsToolStripMenuItem.Text = "menuHideSelcols";
            this.commander.SetTextKey(this.menuHideSelcolsToolStripMenuItem, "menuHideSelcols");
            // 
            // menuUnhideColsToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuUnhideColsToolStripMenuItem, "UnhideCols");
            this.commander.SetMenuIconKey(this.menuUnhideColsToolStripMenuItem, null);
            this.menuUnhideColsToolStripMenuItem.Name = "menuUnhideColsToolStripMenuItem";
            this.menuUnhideColsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.menuUnhideColsToolStripMenuItem.Text = "menuUnhideCols";
            this.commander.SetTextKey(this.menuUnhideColsToolStripMenuItem, "menuUnhideCols");
            // 
            // timerQuickFilter
            // 
            this.timerQuickFilter.Interval = 200;
            this.timerQuickFilter.Tick += new System.EventHandler(this.QuickFilterTimer_Tick);
            // 
            // toolstripGrid
            // 
            this.toolstripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolSepPrefix,
            this.toolTextFilter,
            this.toolBtnCopy,
            this.toolBtnCut,
            this.toolBtnPaste,
            this.toolStripSeparator1,
            this.toolBtnSettings,
            this.toolBtnFont,
            this.toolBtnAutowidth,
            this.toolBtnRenum,
            this.toolBtnClear,
            this.toolStripSeparator7,
            this.toolBtnRowedit,
            this.toolBtnBigedit,
            this.toolBtnPicman,
            this.toolBtnFixtitle});
            this.toolstripGrid.Location = new System.Drawing.Point(0, 0);
            this.toolstripGrid.Name = "toolstripGrid";
            this.toolstripGrid.Size = new System.Drawing.Size(576, 25);
            this.toolstripGrid.TabIndex = 2;
            this.toolstripGrid.Visible = false;
            // 
            // toolSepPrefix
            // 
            this.commander.SetCommandName(this.toolSepPrefix, null);
            this.toolSepPrefix.Name = "toolSepPrefix";
            this.toolSepPrefix.Size = new System.Drawing.Size(6, 25);
            this.commander.SetTextKey(this.toolSepPrefix, null);
            // 
            // toolTextFilter
            // 
            this.toolTextFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.commander.SetCommandName(this.toolTextFilter, null);
            this.toolTextFilter.Name = "toolTextFilter";
            this.toolTextFilter.Size = new System.Drawing.Size(100, 25);
            this.commander.SetTextKey(this.toolTextFilter, null);
            this.toolTextFilter.TextChanged += new System.EventHandler(this.QuickFilter_TextChanged);
            // 
            // toolBtnCopy
            // 
            this.commander.SetButtonIconKey(this.toolBtnCopy, "copy");
            this.toolBtnCopy.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnCopy, "tipCopy");
            this.commander.SetCommandName(this.toolBtnCopy, "Copy");
            this.toolBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnCopy.Icon = null;
            this.toolBtnCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnCopy.Image")));
            this.toolBtnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnCopy.Name = "toolBtnCopy";
            this.toolBtnCopy.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnCopy, null);
            // 
            // toolBtnCut
            // 
            this.commander.SetButtonIconKey(this.toolBtnCut, "cut");
            this.toolBtnCut.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnCut, "tipCut");
            this.commander.SetCommandName(this.toolBtnCut, "Cut");
            this.toolBtnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnCut.Icon = null;
            this.toolBtnCut.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnCut.Image")));
            this.toolBtnCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnCut.Name = "toolBtnCut";
            this.toolBtnCut.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnCut, null);
            // 
            // toolBtnPaste
            // 
            this.commander.SetButtonIconKey(this.toolBtnPaste, "paste");
            this.toolBtnPaste.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnPaste, "tipPaste");
            this.commander.SetCommandName(this.toolBtnPaste, "Paste");
            this.toolBtnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnPaste.Icon = null;
            this.toolBtnPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnPaste.Image")));
            this.toolBtnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnPaste.Name = "toolBtnPaste";
            this.toolBtnPaste.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnPaste, null);
            // 
            // toolStripSeparator1
            // 
            this.commander.SetCommandName(this.toolStripSeparator1, null);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.commander.SetTextKey(this.toolStripSeparator1, null);
            // 
            // toolBtnSettings
            // 
            this.commander.SetButtonIconKey(this.toolBtnSettings, "settings");
            this.toolBtnSettings.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnSettings, "tipSettings");
            this.commander.SetCommandName(this.toolBtnSettings, "Settings");
            this.toolBtnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnSettings.Icon = null;
            this.toolBtnSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnSettings.Image")));
            this.toolBtnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnSettings.Name = "toolBtnSettings";
            this.toolBtnSettings.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnSettings, null);
            // 
            // toolBtnFont
            // 
            this.commander.SetButtonIconKey(this.toolBtnFont, "font");
            this.toolBtnFont.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnFont, "tipFont");
            this.commander.SetCommandName(this.toolBtnFont, "Font");
            this.toolBtnFont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFont.Icon = null;
            this.toolBtnFont.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnFont.Image")));
            this.toolBtnFont.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFont.Name = "toolBtnFont";
            this.toolBtnFont.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnFont, null);
            // 
            // toolBtnAutowidth
            // 
            this.commander.SetButtonIconKey(this.toolBtnAutowidth, "autowidth");
            this.toolBtnAutowidth.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnAutowidth, "tipAutowidth");
            this.commander.SetCommandName(this.toolBtnAutowidth, "Autowidth");
            this.toolBtnAutowidth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnAutowidth.Icon = null;
            this.toolBtnAutowidth.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnAutowidth.Image")));
            this.toolBtnAutowidth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnAutowidth.Name = "toolBtnAutowidth";
            this.toolBtnAutowidth.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnAutowidth, null);
            // 
            // toolBtnRenum
            // 
            this.commander.SetButtonIconKey(this.toolBtnRenum, "renum");
            this.toolBtnRenum.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnRenum, "tipRenum");
            this.commander.SetCommandName(this.toolBtnRenum, "Renum");
            this.toolBtnRenum.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnRenum.Icon = null;
            this.toolBtnRenum.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnRenum.Image")));
            this.toolBtnRenum.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnRenum.Name = "toolBtnRenum";
            this.toolBtnRenum.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnRenum, null);
            // 
            // toolBtnClear
            // 
            this.commander.SetButtonIconKey(this.toolBtnClear, "clear");
            this.toolBtnClear.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnClear, "tipClear");
            this.commander.SetCommandName(this.toolBtnClear, "Clear");
            this.toolBtnClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnClear.Icon = null;
            this.toolBtnClear.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnClear.Image")));
            this.toolBtnClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnClear.Name = "toolBtnClear";
            this.toolBtnClear.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnClear, null);
            // 
            // toolStripSeparator7
            // 
            this.commander.SetCommandName(this.toolStripSeparator7, null);
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            this.commander.SetTextKey(this.toolStripSeparator7, null);
            // 
            // toolBtnRowedit
            // 
            this.commander.SetButtonIconKey(this.toolBtnRowedit, "rowedit");
            this.toolBtnRowedit.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnRowedit, "tipRowedit");
            this.commander.SetCommandName(this.toolBtnRowedit, "Rowedit");
            this.toolBtnRowedit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnRowedit.Icon = null;
            this.toolBtnRowedit.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnRowedit.Image")));
            this.toolBtnRowedit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnRowedit.Name = "toolBtnRowedit";
            this.toolBtnRowedit.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnRowedit, null);
            // 
            // toolBtnBigedit
            // 
            this.commander.SetButtonIconKey(this.toolBtnBigedit, "bigedit");
            this.toolBtnBigedit.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnBigedit, "tipBigedit");
            this.commander.SetCommandName(this.toolBtnBigedit, "Bigedit");
            this.toolBtnBigedit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnBigedit.Icon = null;
            this.toolBtnBigedit.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnBigedit.Image")));
            this.toolBtnBigedit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnBigedit.Name = "toolBtnBigedit";
            this.toolBtnBigedit.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnBigedit, null);
            // 
            // toolBtnPicman
            // 
            this.commander.SetButtonIconKey(this.toolBtnPicman, "picman");
            this.toolBtnPicman.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnPicman, "tipPicman");
            this.commander.SetCommandName(this.toolBtnPicman, "Picman");
            this.toolBtnPicman.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnPicman.Icon = null;
            this.toolBtnPicman.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnPicman.Image")));
            this.toolBtnPicman.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnPicman.Name = "toolBtnPicman";
            this.toolBtnPicman.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnPicman, null);
            // 
            // toolBtnFixtitle
            // 
            this.commander.SetButtonIconKey(this.toolBtnFixtitle, "fixtitle");
            this.toolBtnFixtitle.ButtonSize = Talritix.Onyx5.UICommon.ToolButtonSize.Small;
            this.commander.SetButtonTipKey(this.toolBtnFixtitle, "tipFixtitle");
            this.commander.SetCommandName(this.toolBtnFixtitle, "Fixtitle");
            this.toolBtnFixtitle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFixtitle.Icon = null;
            this.toolBtnFixtitle.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnFixtitle.Image")));
            this.toolBtnFixtitle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFixtitle.Name = "toolBtnFixtitle";
            this.toolBtnFixtitle.Size = new System.Drawing.Size(23, 22);
            this.commander.SetTextKey(this.toolBtnFixtitle, null);
            // 
            // menustripGrid
            // 
            this.menustripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGrid});
            this.menustripGrid.Location = new System.Drawing.Point(0, 0);
            this.menustripGrid.Name = "menustripGrid";
            this.menustripGrid.Size = new System.Drawing.Size(576, 24);
            this.menustripGrid.TabIndex = 3;
            this.menustripGrid.Text = "menustripGrid";
            this.menustripGrid.Visible = false;
            // 
            // menuGrid
            // 
            this.commander.SetCommandName(this.menuGrid, null);
            this.menuGrid.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGridCopy,
            this.menuGridCut,
            this.menuGridPaste,
            this.toolStripSeparator6,
            this.menuGridRowedit,
            this.menuGridBigedit,
            this.menuGridPicman,
            this.toolStripSeparator2,
            this.menuGridSettings,
            this.menuGridFont,
            this.menuGridAutowidth,
            this.menuGridRenum,
            this.menuTextClearToolStripMenuItem});
            this.commander.SetMenuIconKey(this.menuGrid, null);
            this.menuGrid.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuGrid.MergeIndex = 2;
            this.menuGrid.Name = "menuGrid";
            this.menuGrid.Size = new System.Drawing.Size(41, 20);
            this.menuGrid.Text = "&Grid";
            this.commander.SetTextKey(this.menuGrid, "menuGrid");
            // 
            // menuGridCopy
            // 
            this.commander.SetCommandName(this.menuGridCopy, "Copy");
            this.commander.SetMenuIconKey(this.menuGridCopy, "copy");
            this.menuGridCopy.Name = "menuGridCopy";
            this.menuGridCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.menuGridCopy.Size = new System.Drawing.Size(197, 22);
            this.menuGridCopy.Text = "menuTextCopy";
            this.commander.SetTextKey(this.menuGridCopy, "menuTextCopy");
            // 
            // menuGridCut
            // 
            this.commander.SetCommandName(this.menuGridCut, "Cut");
            this.commander.SetMenuIconKey(this.menuGridCut, "cut");
            this.menuGridCut.Name = "menuGridCut";
            this.menuGridCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.menuGridCut.Size = new System.Drawing.Size(197, 22);
            this.menuGridCut.Text = "menuTextCut";
            this.commander.SetTextKey(this.menuGridCut, "menuTextCut");
            // 
            // menuGridPaste
            // 
            this.commander.SetCommandName(this.menuGridPaste, "Paste");
            this.commander.SetMenuIconKey(this.menuGridPaste, "paste");
            this.menuGridPaste.Name = "menuGridPaste";
            this.menuGridPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.menuGridPaste.Size = new System.Drawing.Size(197, 22);
            this.menuGridPaste.Text = "menuTextPaste";
            this.commander.SetTextKey(this.menuGridPaste, "menuTextPaste");
            // 
            // toolStripSeparator6
            // 
            this.commander.SetCommandName(this.toolStripSeparator6, null);
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(194, 6);
            this.commander.SetTextKey(this.toolStripSeparator6, null);
            // 
            // menuGridRowedit
            // 
            this.commander.SetCommandName(this.menuGridRowedit, "Rowedit");
            this.commander.SetMenuIconKey(this.menuGridRowedit, "rowedit");
            this.menuGridRowedit.Name = "menuGridRowedit";
            this.menuGridRowedit.Size = new System.Drawing.Size(197, 22);
            this.menuGridRowedit.Text = "menuRowedit";
            this.commander.SetTextKey(this.menuGridRowedit, "menuRowedit");
            // 
            // menuGridBigedit
            // 
            this.commander.SetCommandName(this.menuGridBigedit, "Bigedit");
            this.commander.SetMenuIconKey(this.menuGridBigedit, "bigedit");
            this.menuGridBigedit.Name = "menuGridBigedit";
            this.menuGridBigedit.Size = new System.Drawing.Size(197, 22);
            this.menuGridBigedit.Text = "menuBigedit";
            this.commander.SetTextKey(this.menuGridBigedit, "menuBigedit");
            // 
            // menuGridPicman
            // 
            this.commander.SetCommandName(this.menuGridPicman, "Picman");
            this.commander.SetMenuIconKey(this.menuGridPicman, "picman");
            this.menuGridPicman.Name = "menuGridPicman";
            this.menuGridPicman.Size = new System.Drawing.Size(197, 22);
            this.menuGridPicman.Text = "menuTextPicman";
            this.commander.SetTextKey(this.menuGridPicman, "menuTextPicman");
            // 
            // toolStripSeparator2
            // 
            this.commander.SetCommandName(this.toolStripSeparator2, null);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(194, 6);
            this.commander.SetTextKey(this.toolStripSeparator2, null);
            // 
            // menuGridSettings
            // 
            this.commander.SetCommandName(this.menuGridSettings, "Settings");
            this.commander.SetMenuIconKey(this.menuGridSettings, "settings");
            this.menuGridSettings.Name = "menuGridSettings";
            this.menuGridSettings.Size = new System.Drawing.Size(197, 22);
            this.menuGridSettings.Text = "menuTextSettings";
            this.commander.SetTextKey(this.menuGridSettings, "menuTextSettings");
            // 
            // menuGridFont
            // 
            this.commander.SetCommandName(this.menuGridFont, "Font");
            this.commander.SetMenuIconKey(this.menuGridFont, "font");
            this.menuGridFont.Name = "menuGridFont";
            this.menuGridFont.Size = new System.Drawing.Size(197, 22);
            this.menuGridFont.Text = "menuTextFont";
            this.commander.SetTextKey(this.menuGridFont, "menuTextFont");
            // 
            // menuGridAutowidth
            // 
            this.commander.SetCommandName(this.menuGridAutowidth, "Autowidth");
            this.commander.SetMenuIconKey(this.menuGridAutowidth, "autowidth");
            this.menuGridAutowidth.Name = "menuGridAutowidth";
            this.menuGridAutowidth.Size = new System.Drawing.Size(197, 22);
            this.menuGridAutowidth.Text = "menuTextAutowidth";
            this.commander.SetTextKey(this.menuGridAutowidth, "menuTextAutowidth");
            // 
            // menuGridRenum
            // 
            this.commander.SetCommandName(this.menuGridRenum, "Renum");
            this.commander.SetMenuIconKey(this.menuGridRenum, "renum");
            this.menuGridRenum.Name = "menuGridRenum";
            this.menuGridRenum.Size = new System.Drawing.Size(197, 22);
            this.menuGridRenum.Text = "menuTextRenum";
            this.commander.SetTextKey(this.menuGridRenum, "menuTextRenum");
            // 
            // menuTextClearToolStripMenuItem
            // 
            this.commander.SetCommandName(this.menuTextClearToolStripMenuItem, "Clear");
            this.commander.SetMenuIconKey(this.menuTextClearToolStripMenuItem, "clear");
            this.menuTextClearToolStripMenuItem.Name = "menuTextClearToolStripMenuItem";
            this.menuTextClearToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.menuTextClearToolStripMenuItem.Text = "menuTextClear";
            this.commander.SetTextKey(this.menuTextClearToolStripMenuItem, "menuTextClear");
            // 
            // dlgFont
            // 
            this.dlgFont.FontMustExist = true;
            // 
            // commander
            // 
            this.commander.Command += new Talritix.Onyx5.UICommon.CommandEventHandler(this.commander_Command);
            // 
            // timerLaySave
            // 
            this.timerLaySave.Interval = 250;
            this.timerLaySave.Tick += new System.EventHandler(this.timerLaySave_Tick);
            // 
            // gridFiles
            // 
            this.gridFiles.AllowUserToAddRows = false;
            this.gridFiles.AllowUserToDeleteRows = false;
            this.gridFiles.AllowUserToOrderColumns = true;
            this.gridFiles.AllowUserToResizeRows = false;
            this.gridFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFiles.ContextMenuStrip = this.gridMenu;
            this.gridFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridFiles.Location = new System.Drawing.Point(0, 0);
            this.gridFiles.Name = "gridFiles";
            this.gridFiles.RowHeadersVisible = false;
            this.gridFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridFiles.ShowEditingIcon = false;
            this.gridFiles.ShowRowErrors = false;
            this.gridFiles.Size = new System.Drawing.Size(576, 488);
            this.gridFiles.TabIndex = 0;
            this.gridFiles.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellValueChanged);
            this.gridFiles.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridFiles_CellMouseClick);
            this.gridFiles.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridFiles_CellBeginEdit);
            this.gridFiles.Sorted += new System.EventHandler(this.gridFiles_Sorted);
            this.gridFiles.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellLeave);
            this.gridFiles.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellMouseLeave);
            this.gridFiles.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellDoubleClick);
            this.gridFiles.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridFiles_CellMouseMove);
            this.gridFiles.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.gridFiles_PreviewKeyDown);
            this.gridFiles.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridFiles_ColumnDisplayIndexChanged);
            this.gridFiles.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridFiles_CellFormatting);
            this.gridFiles.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridFiles_CellValidating);
            this.gridFiles.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellMouseEnter);
            this.gridFiles.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellEndEdit);
            this.gridFiles.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridFiles_CellPainting);
            this.gridFiles.PickerCommand += new PickerCellEventHandler(this.gridFiles_PickerCommand);
            this.gridFiles.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.gridFiles_CellToolTipTextNeeded);
            this.gridFiles.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridFiles_CurrentCellDirtyStateChanged);
            this.gridFiles.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridFiles_CellEnter);
            this.gridFiles.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridFiles_ColumnWidthChanged);
            this.gridFiles.SelectionChanged += new System.EventHandler(this.gridFiles_SelectionChanged);
            // 
            // GridViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridFiles);
            this.Controls.Add(this.toolstripGrid);
            this.Controls.Add(this.menustripGrid);
            this.Name = "GridViewer";
            this.Size = new System.Drawing.Size(576, 488);
            this.gridMenu.ResumeLayout(false);
            this.toolstripGrid.ResumeLayout(false);
            this.toolstripGrid.PerformLayout();
            this.menustripGrid.ResumeLayout(false);
            this.menustripGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DataGridViewex gridFiles;
        private System.Windows.Forms.Timer timerQuickFilter;
        private System.Windows.Forms.ToolStrip toolstripGrid;
        private System.Windows.Forms.ToolStripTextBox toolTextFilter;
        private System.Windows.Forms.ToolStripSeparator toolSepPrefix;
        private System.Windows.Forms.MenuStrip menustripGrid;
        private System.Windows.Forms.ToolStripMenuItem menuGrid;
        private System.Windows.Forms.ToolStripMenuItem menuGridCopy;
        private System.Windows.Forms.ToolStripMenuItem menuGridCut;
        private System.Windows.Forms.ToolStripMenuItem menuGridPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuGridSettings;
        private System.Windows.Forms.ToolStripMenuItem menuGridFont;
        private System.Windows.Forms.FontDialog dlgFont;
        private System.Windows.Forms.ToolStripMenuItem menuGridAutowidth;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnSettings;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnFont;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnAutowidth;
        private Talritix.Onyx5.UICommon.CommandProvider commander;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnCopy;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnCut;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnPaste;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnRenum;
        private System.Windows.Forms.ToolStripMenuItem menuGridRenum;
        private System.Windows.Forms.Timer timerLaySave;
        private System.Windows.Forms.ContextMenuStrip gridMenu;
        private System.Windows.Forms.ToolStripMenuItem menuConCopyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuCutTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuPasteTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menuTextSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuTextFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuTextAutowidthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuTextRenumToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem menuHideSelcolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuUnhideColsToolStripMenuItem;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnRowedit;
        private System.Windows.Forms.ToolStripMenuItem menuRowedit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem menuGridRowedit;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnBigedit;
        private System.Windows.Forms.ToolStripMenuItem menuBigeditToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem menuGridBigedit;
        private System.Windows.Forms.ToolStripMenuItem menuTextClearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuGridPicman;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnClear;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnPicman;
        private System.Windows.Forms.ToolStripMenuItem menuPicmanToolStripMenuItem;
        private Talritix.Onyx5.UICommon.SizableToolButton toolBtnFixtitle;
    }
}
