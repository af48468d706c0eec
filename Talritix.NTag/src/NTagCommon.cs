using System;
using System.Reflection;
using System.Resources;

namespace Talritix.NTag
{
	// NTagCommon //////////////////////////////////////////////////////
	/// <summary>
	/// Contains static utility methods that are useful thoughout the NTag library.
	/// </summary>
	internal static class NTagCommon
	{
		//Methods
		public static string GetString(string key, params object[] args)
		{
			// Resources are looked up under "Talritix.NTag.ntag". A missing key yields null.
			string str = resman.GetString(key);

			if(  str == null        )	return str;
			// Without arguments the text is returned unformatted, so braces in it are never
			// parsed.
			if(  args == null			)	return str;
			if(  args.Length == 0	)	return str;

			//Ok do the formatting
			return String.Format(str, args);
		}

		// Members
		static ResourceManager resman =
			new ResourceManager(
				typeof(NTagCommon).Namespace + ".ntag",
				typeof(NTagCommon).Assembly
			);
	}
}
