/*
 * Scan result holding a dictionary of parse results. Count reports -1 while no map is assigned,
 * which sets that case apart from an empty map's 0.
 */
using System.Collections.Generic;
using Talritix.NTag;

namespace Talritix.Onyx5.Export
{
	public sealed class ScanResultMap : ScanResultBase
	{
		private Dictionary<string, ParseResults> map;

		public ScanResultMap() : base()
		{}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", GetType().Name, base.ToString());
		}

		public Dictionary<string,ParseResults> Map { get { return map; } set { map = value; } }

		public override int Count { get { return map == null ? -1 : map.Count; } }
	}
}
