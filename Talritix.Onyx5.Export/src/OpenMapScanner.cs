/*
 * Parses each matched file that has a processor and keeps its results in a dictionary keyed by
 * full path. The dictionary is replaced at every scan start, so Map holds only the latest scan.
 */
using System.Collections.Generic;
using Talritix.NTag;

namespace Talritix.Onyx5.Export
{
	public sealed class OpenMapScanner : FileScanner
	{
		private Dictionary<string, ParseResults> map;

		private ProcessorManager manager;

		public OpenMapScanner(ProcessorManager manager) : base()
		{
			this.manager = manager;
		}

		public Dictionary<string, ParseResults> Map { get { return map; } }

		protected override void OnStarted(ScanEventArgs e)
		{
			map = new Dictionary<string,ParseResults>();
		}

		protected override void OnFileMatch(ScanEventArgs e)
		{
			ITagProcessor processor = manager.GetProcessorForFile(e.File.FullName);
			if (processor == null) {
				return;
			}

			ParseResults results = processor.OpenParse(e.File.FullName);
			processor.Close();

			// Dictionary.Add throws if the same path string matches twice in one scan; keys
			// compare with case.
			map.Add(e.File.FullName, results);
		}
	}
}
