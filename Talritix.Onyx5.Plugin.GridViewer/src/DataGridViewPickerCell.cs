/*
 * A text box cell that, while it has focus, draws a push button against its right edge and passes
 * clicks on that button, and presses of the Space key, to the owning grid as a picker command.
 * Paint works out the button square again on each repaint, and OnMouseDown tests the cursor
 * against the square from the last paint. Flags for focus, mouse press and key press decide
 * whether the button is drawn and whether it looks pushed, and each change to them invalidates the
 * cell. The cell must sit in a DataGridViewex, because FireCommand casts its grid to that type.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Talritix.Onyx5.Plugin.GridViewer
{
    public class DataGridViewPickerCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Set in OnEnter and cleared in OnLeave; the button is drawn only while this is true.
        /// </summary>
        private bool hasEnter = false;
        private bool pressed = false;
        private bool keyed = false;
        /// <summary>
        /// Counts Space KeyDown events since the last key up, so that a held, auto-repeating key
        /// fires the command only once.
        /// </summary>
        private int keyedCount = 0;
        /// <summary>
        /// Button square in grid client coordinates, as last computed by Paint.
        /// </summary>
        private Rectangle buttonRect = new Rectangle();

        public DataGridViewPickerCell() : base(){}

        protected override void OnEnter(int rowIndex, bool throughMouseClick)
        {
            base.OnEnter(rowIndex, throughMouseClick);

            hasEnter = true;
            Trace("OnEnter hasEnter = true");
            this.DataGridView.InvalidateCell(this);
        }
        protected override void OnLeave(int rowIndex, bool throughMouseClick)
        {
            base.OnLeave(rowIndex, throughMouseClick);

            hasEnter = false;
            pressed = false;
            Trace("OnLeave hasEnter = false, pressed = false");
            this.DataGridView.InvalidateCell(this);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // The cursor is converted to grid client coordinates to match buttonRect, which is
            // built from the grid-relative cellBounds.
            Point p = DataGridView.PointToClient(Cursor.Position);
            if (buttonRect.Contains(p))
            {
                pressed = true;
                Trace("OnMouseDown pressed = true");
                FireCommand();
                this.DataGridView.InvalidateCell(this);
                // On a button hit base.OnMouseDown is skipped, so CellClick is raised here
                // directly.
                this.RaiseCellClick(new DataGridViewCellEventArgs(this.ColumnIndex, this.RowIndex));
            }
            else
                base.OnMouseDown(e);
        }
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);

            if(pressed)
            {
                pressed = false;
                Trace("OnMouseUp pressed = false");
                this.DataGridView.InvalidateCell(this);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            base.OnKeyDown(e, rowIndex);
            if (e.KeyData == Keys.Space)
            {
                keyed = true;
                // Holding Space gives counts 1, 2, 3 and so on, and only count 1 fires; OnKeyUp
                // sets the count back to 0, so the next press fires again.
                if (++this.keyedCount == 1)
                {
                    FireCommand();
                }
                Trace("OnKeyDown keyed = true count {0}", keyedCount);
                this.DataGridView.InvalidateCell(this);
            }
        }
        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        {
            base.OnKeyUp(e, rowIndex);
            // Any key up clears the state, since only Space sets keyed.
            if (keyed)
            {
                keyed = false;
                Trace("OnKeyUp keyed = false");
                keyedCount = 0;
                this.DataGridView.InvalidateCell(this);
            }
        }

        private void FireCommand()
        {
            // No command text is sent; the grid raises PickerCommand with this cell's column and
            // row.
            Trace("FIRE COMMAND ---->");
            ((DataGridViewex)this.DataGridView).SendPickerCommand(
                this.ColumnIndex, this.RowIndex, null);
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A square as tall as the cell, against the right edge: bounds X=100, Width=80,
            // Height=20 give a 20x20 button at X=160.
            buttonRect.Width = cellBounds.Height;
            buttonRect.Height = cellBounds.Height;
            buttonRect.X = cellBounds.Right - buttonRect.Width;
            buttonRect.Y = cellBounds.Top;

            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // Drawn after the base paint so the button sits over the cell text.
            if (hasEnter)
            {
                ControlPaint.DrawButton(g, buttonRect,
                    pressed || keyed ? ButtonState.Pushed : ButtonState.Normal);
            }
        }
        /// <summary>
        /// Writes to the diagnostics trace with time, then row:column, then the formatted message.
        /// </summary>
        private void Trace(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("## {0:HH:mm:ss.fff} {1}:{2} {3}",
                DateTime.Now, this.RowIndex, this.ColumnIndex, string.Format(format, args)));
        }
    }
}
