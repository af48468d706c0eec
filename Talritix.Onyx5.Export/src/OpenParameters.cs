/*
 * Holds the search settings for a file scan: folder, recursion, error handling, a file limit, name
 * patterns and their matching mode. The defaults are recursion on, errors not ignored, a limit of
 * 0, no patterns and matching None, and Reset restores exactly these.
 */
using Talritix.NTag;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// The OpenParameters class is used to specify a set of search
	/// parameters for the FileScanner class.
	/// </summary>
	public class OpenParameters
	{
		private string folderName = null;
		private bool   recursive = true;
		private bool   ignoreErrors = false;
		private int    maximumFiles = 0;
		private string[] patterns = null;
		private OpenPatternMatching matching = OpenPatternMatching.None;

		public OpenParameters()
		{
		}

		public OpenParameters(string folderName)
		{
			this.folderName = folderName;
		}

		public override string ToString()
		{
			// Null patterns print as empty; otherwise NTagUtils.ConcatStringArray joins them with
			// commas.
			return string.Format("{0}[{1},recursive:{2},ignoreErrors:{3},maximumFiles:{4},patterns:{5},matching:{6}]",
					GetType().Name,
					folderName,
					recursive,
					ignoreErrors,
					maximumFiles,
					patterns == null ? string.Empty : NTagUtils.ConcatStringArray(patterns, ","),
					matching);
		}

		public void Reset()
		{
			folderName = null;
			recursive = true;
			ignoreErrors = false;
			maximumFiles = 0;
			patterns = null;
			matching = OpenPatternMatching.None;
		}

		/// <summary>
		/// False for both a null array and a zero-length one.
		/// </summary>
		public bool HasPatterns { get { return patterns != null && patterns.Length > 0; } }
		public string FolderName { get { return folderName; } set { folderName = value; } }
		public bool Recursive { get { return recursive; } set { recursive = value; } }
		public bool IgnoreErrors { get { return ignoreErrors; } set { ignoreErrors = value; } }
		public int MaximumFiles { get { return maximumFiles; } set { maximumFiles = value; } }
		/// <summary>
		/// Returns the stored array itself, so editing its elements changes these parameters.
		/// </summary>
		public string[] Patterns { get { return patterns; } set { patterns = value; } }
		public OpenPatternMatching Matching { get { return matching; } set { matching = value; } }
	}
}
