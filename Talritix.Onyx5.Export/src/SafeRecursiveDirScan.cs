using System;
using System.Collections.Generic;
using System.IO;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// Walks a folder, and its sub folders when recursive, handing each file to a callback.
	/// A folder that cannot be read is skipped rather than ending the walk; the callback
	/// returns false to stop.
	/// </summary>
	public sealed class SafeRecursiveDirScan
	{
		private bool recursive;

		public SafeRecursiveDirScan(bool recursive)
		{
			this.recursive = recursive;
		}

		/// <summary>
		/// Returns false when the callback stopped the walk.
		/// </summary>
		public bool Scan(DirectoryInfo folder, Func<FileInfo, bool> fileCallback)
		{
			FileInfo[] files;
			DirectoryInfo[] subs;
			try {
				files = folder.GetFiles();
				Array.Sort(files, delegate(FileInfo a, FileInfo b) { return string.CompareOrdinal(a.Name, b.Name); });
				subs = recursive ? folder.GetDirectories() : new DirectoryInfo[0];
				Array.Sort(subs, delegate(DirectoryInfo a, DirectoryInfo b) { return string.CompareOrdinal(a.Name, b.Name); });
			}
			catch (UnauthorizedAccessException) {
				return true;
			}
			catch (IOException) {
				return true;
			}

			foreach (FileInfo file in files) {
				if (!fileCallback(file)) {
					return false;
				}
			}

			foreach (DirectoryInfo sub in subs) {
				if (!Scan(sub, fileCallback)) {
					return false;
				}
			}

			return true;
		}
	}
}
