/*
 * Event data for a picker command: the column and row of the cell, and an optional command string,
 * which SendPickerCommand passes as null from picker cells.
 */
using System;

namespace Talritix.Onyx5.Plugin.GridViewer
{
    public sealed class PickerCellEventArgs : EventArgs
    {
        public PickerCellEventArgs() { }
        public PickerCellEventArgs(string command)
        {
            this.command = command;
        }
        /// <summary>
        /// Chains to the command constructor so the command is stored first, then the column and
        /// row; the parameterless form leaves both indexes 0.
        /// </summary>
        public PickerCellEventArgs(int columnIndex, int rowIndex, string command)
            : this(command)
        {
            this.columnIndex = columnIndex;
            this.rowIndex = rowIndex;
        }

        private int columnIndex;
        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }
        private int rowIndex;
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }
        private string command;
        public string Command
        {
            get { return command; }
            set { command = value; }
        }
    }
}
