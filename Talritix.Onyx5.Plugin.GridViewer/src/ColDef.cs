/*
 * Holds the settings for one grid column: its names, caption, alignment, value type, edit and
 * visibility flags, fixed width, cursor, editor index and frame. Every field is public and
 * mutable, and the constructor sets all of them except column.
 */
using System;

using Talritix.NTag;

using System.Windows.Forms;

namespace Talritix.Onyx5.Plugin.GridViewer
{
	internal sealed class ColDef
	{
		/// <summary>
		/// Starts null; the constructor does not set it.
		/// </summary>
		public DataGridViewColumn column = null;
		public string colname = default;
		public string mapname = default;
		public string caption = default;
		public DataGridViewContentAlignment align = DataGridViewContentAlignment.MiddleLeft;
		public Type coltype = null;
		public bool editable = default;
		public string format = default;
		public int fixWidth = default;
		public bool intiallyHidden = false;
		public bool alwaysHidden = false;
		public Cursor cursor = default;
		/// <summary>
		/// -1 unless the constructor is given another index.
		/// </summary>
		public int editorIndex = -1;
		/// <summary>
		/// FrameID.None is the default frame when none is given.
		/// </summary>
		public FrameID frame = FrameID.None;

		public ColDef(string colname, string mapname, string caption, 
			DataGridViewContentAlignment align, Type coltype, bool editable, string format,
			int fixWidth, bool intiallyHidden, bool alwaysHidden, Cursor cursor, int editorIndex, FrameID frame)
		{
			this.colname = colname;
			this.mapname = mapname;
			this.caption = caption;
			this.align = align;
			this.coltype = coltype;
			this.editable = editable;
			this.format = format;
			this.fixWidth = fixWidth;
			this.intiallyHidden = intiallyHidden;
			this.alwaysHidden = alwaysHidden;
			this.cursor = cursor;
			this.editorIndex = editorIndex;
			this.frame = frame;
		}
	}
}
