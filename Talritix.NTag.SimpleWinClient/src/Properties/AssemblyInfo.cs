using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("NTag Demo")]
[assembly: AssemblyDescription("Scans a folder and shows the tags of its music files")]
[assembly: AssemblyProduct("NTag Demo")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
