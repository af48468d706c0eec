/*
 * Static logging facade: each level helper formats its message and passes it to Log, which wraps
 * it in LogSinkEventArgs and raises the AppLog event. Messages are dropped when no handler is
 * attached.
 */
using System;

using Talritix.NTag;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	///		Helper class for logging.
	/// </summary>
	public static class AppLogger
	{
		// Used to log events
		public static event LogSinkEventHandler AppLog;

		public static void Info(object sender, string format, params object[] args)
		{
			Log(sender, LogLevel.Info, null, format, args);
		}

		public static void Warn(object sender, string format, params object[] args)
		{
			Log(sender, LogLevel.Warning, null, format, args);
		}

		public static void Error(object sender, string format, params object[] args)
		{
			Log(sender, LogLevel.Error, null, format, args);
		}

		/// <summary>
		/// This is the only helper that passes an exception through to the event args; the others
		/// send null.
		/// </summary>
		public static void Error(object sender, Exception error, string format, params object[] args)
		{
			Log(sender, LogLevel.Error, error, format, args);
		}

		public static void Trace(object sender, string format, params object[] args)
		{
			Log(sender, LogLevel.Trace, null, format, args);
		}

		public static void Debug(object sender, string format, params object[] args)
		{
			Log(sender, LogLevel.Debug, null, format, args);
		}

		public static void Log(object sender, LogLevel level, Exception error, string format, params object[] args)
		{
			// Formatting runs before the listener check, so a format string whose placeholders
			// exceed args throws FormatException even with no subscribers.
			string message = String.Format(format, args);
			Log(sender, new LogSinkEventArgs(message, error, level));
		}

		// If any listeners, write out the logged event
		public static void Log(object sender, LogSinkEventArgs e)
		{
			// With no subscribers the event is null, so the message is discarded.
			if (AppLog != null)
			{
				AppLog(sender, e);
			}
		}
	}
}
