using System.Reflection;

[assembly: AssemblyTitle("Onyx5")]
[assembly: AssemblyDescription("Music file tag editor")]
[assembly: AssemblyCompany("Talritix")]
[assembly: AssemblyProduct("Onyx5")]
[assembly: AssemblyVersion("5.0.0.0")]
[assembly: AssemblyFileVersion("5.0.0.0")]
