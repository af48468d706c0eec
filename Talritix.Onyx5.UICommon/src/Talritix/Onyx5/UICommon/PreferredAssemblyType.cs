/*
 * Names five assembly choices, None through Type, numbered zero to four.
 */
using System;

namespace Talritix.Onyx5.UICommon
{
	public enum PreferredAssemblyType { None, Entry, Calling, Executing, Type }
}
