/*
 * Keeps a log event's sender together with its LogSinkEventArgs as one storable entry. Both values
 * are plain settable fields, and the parameterless constructor leaves them null.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Represents a buffered log entry
	/// </summary>
	[Serializable()]
	public sealed class LogBufferItem
	{
		private object sender;
		private LogSinkEventArgs args;

		/// <summary/>
		public LogBufferItem()
		{
		}

		/// <summary/>
		public LogBufferItem(object sender, LogSinkEventArgs args) : this()
		{
			this.sender = sender;
			this.args = args;
		}

		/// <summary/>
		public object Sender
		{
			get { return this.sender; }
			set { this.sender = value; }
		}

		/// <summary/>
		public LogSinkEventArgs Args
		{
			get { return this.args; }
			set { this.args = value; }
		}
	}
}
