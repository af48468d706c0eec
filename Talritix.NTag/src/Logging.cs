using System;
using System.Collections.Generic;
using System.Threading;

namespace Talritix.NTag
{
	/// <summary>
	/// Severity of a log message.
	/// </summary>
	public enum LogLevel
	{
		Undefined = 0,
		Debug,
		Trace,
		Info,
		Warning,
		Error,
		Exception,
		Fatal,
		Audit
	}

	/// <summary>
	/// Receives log messages from a LogSink or the TagLogger.
	/// </summary>
	public delegate void LogSinkEventHandler(object sender, LogSinkEventArgs e);

	/// <summary>
	/// One log message, with the time and thread it was sent on.
	/// </summary>
	[Serializable]
	public class LogSinkEventArgs : EventArgs
	{
		private string message;
		private Exception ex;
		private LogLevel level;
		private DateTime time;
		private int threadId;

		public LogSinkEventArgs(string message, Exception ex, LogLevel level)
		{
			this.message = message;
			this.ex = ex;
			this.level = level;
			this.time = DateTime.Now;
			this.threadId = Thread.CurrentThread.ManagedThreadId;
		}

		public string Message { get { return message; } }
		public Exception Ex { get { return ex; } }
		public LogLevel Level { get { return level; } }
		public DateTime Time { get { return time; } }
		public int ThreadId { get { return threadId; } }

		/// <summary>
		/// Split a log message into display lines: one per line of the message, then one per
		/// exception in the chain (type and message), all with the message's time, level and thread.
		/// </summary>
		public static LogItem[] ExpandToLines(object sender, LogSinkEventArgs e)
		{
			List<LogItem> items = new List<LogItem>();
			string msg = e.Message == null ? string.Empty : e.Message;
			foreach (string line in msg.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None)) {
				items.Add(new LogItem(sender, e.Time, e.Level, e.ThreadId, line));
			}
			for (Exception x = e.Ex; x != null; x = x.InnerException) {
				items.Add(new LogItem(sender, e.Time, e.Level, e.ThreadId,
					string.Format("  {0}: {1}", x.GetType().FullName, x.Message)));
			}
			return items.ToArray();
		}

		/// <summary>
		/// The text of a message: the format as is when there are no arguments, else formatted.
		/// </summary>
		internal static string Format(string format, object[] args)
		{
			if (format == null) return string.Empty;
			if (args == null || args.Length == 0) return format;
			return string.Format(format, args);
		}
	}

	/// <summary>
	/// An instance log: whatever is logged is raised on OnLog for the listeners.
	/// </summary>
	public class LogSink
	{
		public event LogSinkEventHandler OnLog;

		public void Trace(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Trace, format, args);
		}

		public void Info(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Info, format, args);
		}

		public void Warn(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Warning, format, args);
		}

		public void Error(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Error, format, args);
		}

		public void Error(object sender, Exception ex, string format, params object[] args)
		{
			Log(sender, ex, LogLevel.Error, format, args);
		}

		public void Log(object sender, Exception ex, LogLevel level, string format, params object[] args)
		{
			LogSinkEventHandler h = OnLog;
			if (h != null) h(sender, new LogSinkEventArgs(LogSinkEventArgs.Format(format, args), ex, level));
		}
	}

	/// <summary>
	/// The library's own log: processors and the ProcessorManager log here, and programs listen on
	/// TagLog.
	/// </summary>
	public static class TagLogger
	{
		public static event LogSinkEventHandler TagLog;

		public static void Trace(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Trace, format, args);
		}

		public static void Info(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Info, format, args);
		}

		public static void Warn(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Warning, format, args);
		}

		public static void Error(object sender, string format, params object[] args)
		{
			Log(sender, null, LogLevel.Error, format, args);
		}

		public static void Error(object sender, Exception ex, string format, params object[] args)
		{
			Log(sender, ex, LogLevel.Error, format, args);
		}

		public static void Log(object sender, Exception ex, LogLevel level, string format, params object[] args)
		{
			LogSinkEventHandler h = TagLog;
			if (h != null) h(sender, new LogSinkEventArgs(LogSinkEventArgs.Format(format, args), ex, level));
		}
	}

	/// <summary>
	/// Keeps the last log messages in a ring of fixed size.
	/// </summary>
	public class LogCyclicBuffer
	{
		private LogBufferItem[] ring = new LogBufferItem[1000];
		private int next;
		private int count;

		public void Add(object sender, LogSinkEventArgs e)
		{
			lock (this) {
				ring[next] = new LogBufferItem(sender, e);
				next = (next + 1) % ring.Length;
				if (count < ring.Length) count++;
			}
		}

		/// <summary>
		/// The kept messages, oldest first, or newest first when <paramref name="descending"/>.
		/// </summary>
		public LogBufferItem[] GetBuffer(bool descending)
		{
			lock (this) {
				LogBufferItem[] items = new LogBufferItem[count];
				int start = (next - count + ring.Length) % ring.Length;
				for (int i = 0; i < count; i++) {
					items[i] = ring[(start + i) % ring.Length];
				}
				if (descending) Array.Reverse(items);
				return items;
			}
		}

		public void Clear()
		{
			lock (this) {
				Array.Clear(ring, 0, ring.Length);
				next = 0;
				count = 0;
			}
		}
	}
}
