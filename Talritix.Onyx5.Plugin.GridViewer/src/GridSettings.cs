/*
 * Holds user options for the grid viewer: colours for the grid and for normal, selected, locked
 * and dirty cells, the dirty-row indicators, a column auto-size limit, a font and editing
 * behaviour. It also keeps window rectangles that are hidden from browsing. Each option is a plain
 * field behind a get/set property, with no validation and no change notification. The attributes
 * give category, description and default to tools that read them, such as a PropertyGrid. The
 * field initializer is what actually sets the starting value, so it must agree with the
 * DefaultValue attribute beside it.
 */
using System.ComponentModel;
using System.Drawing;

using Talritix.NTag;

namespace Talritix.Onyx5.Plugin.GridViewer
{
    public sealed class GridSettings : XmlOptionBase
    {
        #region Grid
        /// <summary>
        /// The DefaultValue string is turned into a Color by name, so "Beige" has to name the same
        /// colour as this initializer.
        /// </summary>
        private Color gridBackColor = Color.Beige;
        [Category("Grid")]
        [ShortName("Background Colour")]
        [Description("The background colour of the grid")]
        [DefaultValue(typeof(Color),"Beige")]
        public Color GridBackColor
        {
            get { return gridBackColor; }
            set { gridBackColor = value; }
        }

        /// <summary>
        /// System colours follow the current Windows colour scheme, and the DefaultValue name
        /// "Window" refers to the same known colour.
        /// </summary>
        private Color cellBackColor = SystemColors.Window;
        [Category("Grid")]
        [ShortName("Cell Backround Colour")]
        [Description("The background colour of normal editable cells")]
        [DefaultValue(typeof(Color), "Window")]
        public Color CellBackColor
        {
            get { return cellBackColor; }
            set { cellBackColor = value; }
        }

        private Color cellTextColor = SystemColors.WindowText;
        [Category("Grid")]
        [ShortName("Cell Text Colour")]
        [Description("The text colour of normal editable cells")]
        [DefaultValue(typeof(Color), "WindowText")]
        public Color CellTextColor
        {
            get { return cellTextColor; }
            set { cellTextColor = value; }
        }

        private Color cellSelectBackColor = SystemColors.Highlight;
        [Category("Grid")]
        [ShortName("Selected Cell Background Colour")]
        [Description("The background colour of selected cells")]
        [DefaultValue(typeof(Color), "Highlight")]
        public Color CellSelectBackColor
        {
            get { return cellSelectBackColor; }
            set { cellSelectBackColor = value; }
        }

        private Color cellSelectTextColor = SystemColors.HighlightText;
        [Category("Grid")]
        [ShortName("Selected Cell Text Colour")]
        [Description("The text colour of selected cells")]
        [DefaultValue(typeof(Color), "HighlightText")]
        public Color CellSelectTextColor
        {
            get { return cellSelectTextColor; }
            set { cellSelectTextColor = value; }
        }

        /// <summary>
        /// Locked cells get their own colours so that read-only cells stand apart from editable
        /// ones.
        /// </summary>
        private Color lockCellBackColor = Color.WhiteSmoke;
        [Category("Grid")]
        [ShortName("Lock Cell Background Colour")]
        [Description("The background colour of locked non-editable cells")]
        [DefaultValue(typeof(Color), "WhiteSmoke")]
        public Color LockCellBackColor
        {
            get { return lockCellBackColor; }
            set { lockCellBackColor = value; }
        }

        private Color lockCellTextColor = SystemColors.WindowText;
        [Category("Grid")]
        [ShortName("Lock Cell Text Colour")]
        [Description("The text colour of locked non-editable cells")]
        [DefaultValue(typeof(Color), "WindowText")]
        public Color LockCellTextColor
        {
            get { return lockCellTextColor; }
            set { lockCellTextColor = value; }
        }

        /// <summary>
        /// Glyph drawing and dirty background colour are separate flags, so both, either or neither
        /// can be on; by default only the glyph is drawn.
        /// </summary>
        private bool drawDirtyGlyph = true;
        [Category("Grid")]
        [ShortName("Draw Dirty Cell Glyph")]
        [Description("Specifies if a glyph will be drawn in the image column for dirty rows")]
        [DefaultValue(true)]
        public bool DrawDirtyGlyph
        {
            get { return drawDirtyGlyph; }
            set { drawDirtyGlyph = value; }
        }

        private Color dirtyGlyphColor = Color.DarkRed;
        [Category("Grid")]
        [ShortName("Dirty Cell Glyph Colour")]
        [Description("The colour of the image column glyph indicating a dirty row")]
        [DefaultValue(typeof(Color), "DarkRed")]
        public Color DirtyGlyphColor
        {
            get { return dirtyGlyphColor; }
            set { dirtyGlyphColor = value; }
        }

        private bool drawDirtyColor = false;
        [Category("Grid")]
        [ShortName("Draw Dirty Cell Color")]
        [Description("Specifies if the dirty background colour will be drawn in the image column for dirty rows")]
        [DefaultValue(false)]
        public bool DrawDirtyColor
        {
            get { return drawDirtyColor; }
            set { drawDirtyColor = value; }
        }

        private Color dirtyBackColor = Color.LightPink;
        [Category("Grid")]
        [ShortName("Dirty Cell background Colour")]
        [Description("The background colour of cells that indicate a row is dirty (modified since it was loaded)")]
        [DefaultValue(typeof(Color), "LightPink")]
        public Color DirtyBackColor
        {
            get { return dirtyBackColor; }
            set { dirtyBackColor = value; }
        }

        /// <summary>
        /// No range check is made; zero or negative values are stored as given.
        /// </summary>
        private int maxColumnAutoWidth = 450;
        [Category("Grid")]
        [ShortName("Max Column Autosize Width")]
        [Description("The maximum width of any column after the grid is loaded and the columns are auto-sized to their contents (prevents accidental very wide columns)")]
        [DefaultValue(450)]
        public int MaxColumnAutoWidth
        {
            get { return maxColumnAutoWidth; }
            set { maxColumnAutoWidth = value; }
        }

        /// <summary>
        /// Null by default, meaning no font has been chosen here; Browsable(false) keeps it out of
        /// a PropertyGrid.
        /// </summary>
        private Font gridFont;
        [Category("Grid")]
        [ShortName("Grid Font")]
        [Description("The font to be used in the tag editing grid")]
        [Browsable(false)]
        [DefaultValue(null)]
        public Font GridFont
        {
            get { return gridFont; }
            set { gridFont = value; }
        }

        /// <summary>
        /// Off by default, so edits wait for the cell to be left unless this is turned on.
        /// </summary>
        private bool autoCommitChanges = false;
        [Category("Grid")]
        [ShortName("Auto-Commit Changes")]
        [Description("Specifies if changes to a cell will be auto-committed without waiting for a cell leave event (Experimental Only)")]
        [DefaultValue(false)]
        public bool AutoCommitChanges
        {
            get { return autoCommitChanges; }
            set { autoCommitChanges = value; }
        }

        /// <summary>
        /// False by default, so the fix title command tries to parse the last part of the file
        /// name.
        /// </summary>
        private bool copyFullTitle = false;
        [Category("Grid")]
        [ShortName("Copy Full Title")]
        [Description("Specifies if the 'fix title' command will copy the full file name to the title or it will attempt to parse the last part of the file name.")]
        [DefaultValue(false)]
        public bool CopyFullTitle
        {
            get { return copyFullTitle; }
            set { copyFullTitle = value; }
        }
        #endregion // Grid

        /// <summary>
        /// Internal rectangles are hidden from browsing; Rectangle.Empty matches the "0,0,0,0"
        /// default.
        /// </summary>
        [Category("Internal")]
        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        [Browsable(false)]
        public Rectangle RowEditRect
        {
            get { return rowEditRect; }
            set { rowEditRect = value; }
        }
        private Rectangle rowEditRect = Rectangle.Empty;

        [Category("Internal")]
        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        [Browsable(false)]
        public Rectangle PicmanRect
        {
            get { return picmanRect; }
            set { picmanRect = value; }
        }
        private Rectangle picmanRect = Rectangle.Empty;

        [Category("Internal")]
        [DefaultValue(null)]
        [Browsable(false)]
        public Rectangle[] WindowRects
        {
            get { return windowRects; }
            set { windowRects = value; }
        }
        /// <summary>
        /// Starts as eight empty rectangles; the setter accepts an array of any length, or null.
        /// </summary>
        private Rectangle[] windowRects = new Rectangle[8];
    }
}
