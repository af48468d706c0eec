using System.Reflection;
using System.Runtime.InteropServices;
using Talritix.NTag;

// Read by the ID3 processor for the TagGenerator frame written on save.
[assembly: AssemblyTitle("Talritix.NTag.Processor.ID3")]
[assembly: AssemblyProduct("Talritix NTag")]
[assembly: Guid("3f6a1c2e-8b4d-4e7a-9c15-2d0b7e5a6f41")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: SupportUrl("")]
