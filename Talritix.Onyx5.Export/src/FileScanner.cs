using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The FileScanner class walks a folder (or takes a list of files), counts the files that
	/// match the patterns, and then hands each one to OnFileMatch. Progress goes out through
	/// ScanEvent in this order: Start, Traverse per counted file, ScanBegin, ScanFile per file
	/// (ScanRejection for a file left out), ScanComplete. A handler that sets Cancel on a
	/// Traverse or ScanFile event ends the scan, and StartScan returns false.
	/// </summary>
	public abstract class FileScanner
	{
		public event ScanEventHandler ScanEvent;

		private bool ignoreErrors;

		protected FileScanner()
		{
		}

		/// <summary>
		/// Gets or sets whether a file that fails in OnFileMatch is passed over with a
		/// ScanRejection event instead of ending the scan with the exception.
		/// </summary>
		public bool IgnoreErrors
		{
			get { return ignoreErrors; }
			set { ignoreErrors = value; }
		}

		protected virtual void OnStarted(ScanEventArgs e)
		{
		}

		protected virtual void OnFileMatch(ScanEventArgs e)
		{
		}

		/// <summary>
		/// Scans the folder, or only the given files when files is not null. A maxFiles of zero
		/// or less sets no limit. Returns false when the scan was cancelled.
		/// </summary>
		public bool StartScan(string folder, string[] files, bool recursive, int maxFiles, object userdata,
								string[] patterns, OpenPatternMatching matching)
		{
			Regex[] matchers = MakeMatchers(patterns, matching);

			ScanEventArgs e = NewEvent(ScanEventType.Start, userdata);
			OnStarted(e);
			SendEvent(e);

			//
			// Count the files to scan
			//
			List<FileInfo> found = new List<FileInfo>();
			long totalBytes = 0;
			bool cancelled = false;

			Func<FileInfo, bool> take = delegate(FileInfo file)
			{
				if (maxFiles > 0 && found.Count >= maxFiles) {
					return false;
				}
				if (!IsMatch(file.Name, matchers)) {
					ScanEventArgs re = NewEvent(ScanEventType.ScanRejection, userdata);
					re.File = file;
					SendEvent(re);
					return true;
				}
				ScanEventArgs te = NewEvent(ScanEventType.Traverse, userdata);
				te.File = file;
				te.TotalFiles = found.Count;
				SendEvent(te);
				if (te.Cancel) {
					cancelled = true;
					return false;
				}
				found.Add(file);
				totalBytes += file.Length;
				return true;
			};

			if (files != null) {
				foreach (string name in files) {
					if (!take(new FileInfo(name))) {
						break;
					}
				}
			}
			else {
				new SafeRecursiveDirScan(recursive).Scan(new DirectoryInfo(folder), take);
			}

			if (cancelled) {
				SendEvent(NewEvent(ScanEventType.Cancelled, userdata));
				return false;
			}

			//
			// Scan the counted files
			//
			e = NewEvent(ScanEventType.ScanBegin, userdata);
			e.TotalFiles = found.Count;
			e.TotalBytes = totalBytes;
			SendEvent(e);

			for (int n = 0; n < found.Count; n++) {
				e = NewEvent(ScanEventType.ScanFile, userdata);
				e.File = found[n];
				e.FileSequence = n + 1;
				e.TotalFiles = found.Count;
				e.TotalBytes = totalBytes;
				SendEvent(e);
				if (e.Cancel) {
					SendEvent(NewEvent(ScanEventType.Cancelled, userdata));
					return false;
				}

				try {
					OnFileMatch(e);
				}
				catch (Exception ex) {
					if (!ignoreErrors) {
						throw;
					}
					AppLogger.Error(this, ex, "File {0} was passed over", found[n].FullName);
					ScanEventArgs re = NewEvent(ScanEventType.ScanRejection, userdata);
					re.File = found[n];
					SendEvent(re);
				}
			}

			e = NewEvent(ScanEventType.ScanComplete, userdata);
			e.TotalFiles = found.Count;
			e.TotalBytes = totalBytes;
			SendEvent(e);

			return true;
		}

		private static ScanEventArgs NewEvent(ScanEventType type, object userdata)
		{
			ScanEventArgs e = new ScanEventArgs(type);
			e.Userdata = userdata;
			return e;
		}

		private void SendEvent(ScanEventArgs e)
		{
			if (ScanEvent != null) {
				ScanEvent(this, e);
			}
		}

		/// <summary>
		/// Simple patterns take * and ? and ignore case; Regex patterns are used as written.
		/// No matching, or no patterns, lets every file through.
		/// </summary>
		private static Regex[] MakeMatchers(string[] patterns, OpenPatternMatching matching)
		{
			if (matching == OpenPatternMatching.None || patterns == null || patterns.Length == 0) {
				return null;
			}

			Regex[] matchers = new Regex[patterns.Length];
			for (int n = 0; n < patterns.Length; n++) {
				if (matching == OpenPatternMatching.Simple) {
					string rx = "^" + Regex.Escape(patterns[n]).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
					matchers[n] = new Regex(rx, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				}
				else {
					matchers[n] = new Regex(patterns[n]);
				}
			}
			return matchers;
		}

		private static bool IsMatch(string name, Regex[] matchers)
		{
			if (matchers == null) {
				return true;
			}
			foreach (Regex rx in matchers) {
				if (rx.IsMatch(name)) {
					return true;
				}
			}
			return false;
		}
	}
}
