/*
 * Carries one log entry (a level, an optional exception and a message built from a format string)
 * to handlers matching the delegate.
 */
using System;

using System.Windows.Forms;
using Talritix.Onyx5.Export;
using Talritix.NTag;

namespace Talritix.Onyx5.WinApp
{
	public delegate void PopLogMessageEventHandler(object sender, PopLogMessageEventArgs e);

	[Serializable]
	public class PopLogMessageEventArgs : EventArgs
	{
		private Exception ex;
		private string message;
		/// <summary>
		/// The parameterless constructor leaves this at Info, with a null exception and message.
		/// </summary>
		private LogLevel level = LogLevel.Info;

		public PopLogMessageEventArgs()
		{
		}

		public PopLogMessageEventArgs(LogLevel level, Exception ex, string format, params object[] args)
		{
			this.level = level;
			this.ex = ex;
			// Throws FormatException if format names a missing argument, such as "{1}" with one
			// arg.
			this.message = string.Format(format, args);
		}

		public Exception Ex
		{
			get { return ex; }
			set { ex = value; }
		}

		public LogLevel Level
		{
			get { return level; }
			set { level = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}

	}
}
