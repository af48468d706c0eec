using System;
using System.Globalization;

namespace Talritix.TagCommon
{
	/// <summary>
	/// Formatting and parsing helpers for exported text. Numbers are written and read with the
	/// invariant culture, so an export reads back the same on any machine.
	/// </summary>
	public static class Utils
	{
		/// <summary>string.Format in the current culture.</summary>
		public static string StringForm(string format, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>string.Format in the invariant culture.</summary>
		public static string StringFormInv(string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		public static string NumStr(int number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		public static string NumStr(long number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		public static string NumStr(decimal number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		public static string BoolStr(bool b)
		{
			return b ? "true" : "false";
		}

		public static int ParseInt(string s)
		{
			return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static decimal ParseDecimal(string s)
		{
			return decimal.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
		}
	}
}
