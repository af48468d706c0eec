/*
 * Stores one log entry's time, sender, level, thread id and message and formats them as text.
 * Print joins the five printable parts with a separator, and each part comes from its own
 * property. An unset time (DateTime.MinValue) and a null or empty sender both print as "-".
 */
using System;

namespace Talritix.NTag {
	/// <summary>
	/// A single log line with custom information.
	/// </summary>
	public sealed class LogItem {

		public LogItem (object sender, DateTime time, LogLevel level, int threadId, string msg) {
			this.logTime = time;
			this.sender = sender;
			this.msg = msg;
			this.level = level;
			this.threadId = threadId;
		}

		public override string ToString () {
			return Print();
		}

		public string Print () {
			return Print(" ");
		}

		/// <summary>
		/// Join time, level, thread id, sender and message together with some string
		/// </summary>
		public string Print (string join) {
			// Argument 0 is the separator, so with join "|" the result reads
			// time|level|thread|sender|message, and a null message prints as empty text.
			return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}",
								 join,
								 this.PrintTime,
								 this.PrintLevel,
								 this.PrintThreadId,
								 this.PrintSender,
								 this.PrintMessage);
		}

		public string PrintSender {
			get { return MakePrintableSender(this.sender); }
		}

		public string PrintTime {
			get {
				if (this.logTime == DateTime.MinValue) {
					return "-";
				} else {
					// In a custom format the '/' is replaced by the current culture's date
					// separator, so the output depends on culture.
					return this.logTime.ToString("yy/MM/dd HH:mm:ss.fff");
				}
			}
		}

		public string PrintTimeShort {
			get {
				if (this.logTime == DateTime.MinValue) {
					return "-";
				} else {
					return this.logTime.ToString("HH:mm:ss.fff");
				}
			}
		}

		public string PrintLevel {
			// Only the first letter of the level's enum name is kept, e.g. Info prints as "I".
			get { return this.level.ToString().Substring(0, 1); }
		}

		public string PrintThreadId {
			get { return this.threadId.ToString(); }
		}

		public string PrintMessage {
			get { return this.msg; }
		}

		public DateTime LogTime {
			get { return this.logTime; }
		}

		public object Sender {
			get { return this.sender; }
		}

		public string Msg {
			get { return this.msg; }
		}

		public int ThreadId {
			set { this.threadId = value; }
			get { return this.threadId; }
		}

		public LogLevel Level {
			get { return this.level; }
		}

		private int threadId;
		private DateTime logTime = DateTime.MinValue;
		private object sender = null;
		private string msg = null;
		private LogLevel level = LogLevel.Info;

		/// <summary>
		/// Strings print as themselves, Type objects by their own name, and any other object by its
		/// runtime type name, so an instance of LogItem prints "LogItem".
		/// </summary>
		public static string MakePrintableSender (object sender) {
			if (sender == null) {
				return "-";
			} else if (sender is string) {
				string str = (string) sender;
				return str.Length == 0 ? "-" : str;
			} else if (sender is Type) {
				return ((Type) sender).Name;
			} else {
				return sender.GetType().Name;
			}
		}
	}
}
