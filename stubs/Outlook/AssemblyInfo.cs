// Stand-in for Microsoft.Office.Interop.Outlook: the assembly's identity. Its version is the version the stand-in Outlook reports.
using System.Reflection;

[assembly: AssemblyTitle("Microsoft.Office.Interop.Outlook (in-process stand-in)")]
[assembly: AssemblyVersion("16.0.0.0")]
[assembly: AssemblyFileVersion("16.0.0.0")]
