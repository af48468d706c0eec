using System;
using System.IO;

namespace Talritix.Onyx5.Export
{
	public sealed class ScanEventArgs : EventArgs
	{
		private ScanEventType type;
		private int fileSequence, totalFiles;
		private long totalBytes;
		private FileInfo file;
		private object userdata;
		private bool cancel;

		/// <summary>
		/// Fields keep their defaults: Type is the enum's zero value, counts are 0, File and
		/// Userdata are null, and Cancel is false.
		/// </summary>
		public ScanEventArgs() {}
		public ScanEventArgs(ScanEventType type) : this()
		{
			this.type = type;
		}

		/// <summary>
		/// Gets or sets <see cref="ScanEventType"/>.
		/// </summary>
		public ScanEventType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the index of the current file.
		/// </summary>
		public int FileSequence
		{
			get { return fileSequence; }
			set { fileSequence = value; }
		}

		/// <summary>
		/// Gets or sets the total number of files.
		/// </summary>
		public int TotalFiles
		{
			get { return totalFiles; }
			set { totalFiles = value; }
		}

		/// <summary>
		/// Gets or sets the total number of bytes.
		/// </summary>
		public long TotalBytes
		{
			get { return totalBytes; }
			set { totalBytes = value; }
		}

		/// <summary>
		/// Gets or sets the file that is being acted upon.
		/// </summary>
		public FileInfo File
		{
			get { return file; }
			set { file = value; }
		}

		/// <summary>
		/// Gets or sets a value that can be used to relay information to, or from
		/// the scanner.
		/// </summary>
		public object Userdata
		{
			get { return userdata; }
			set { userdata = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to cancel the subsequent operation.
		/// </summary>
		public bool Cancel
		{
			// Nothing here acts on this flag. The raiser must read it back after handlers return,
			// which works because every handler receives this same instance.
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
