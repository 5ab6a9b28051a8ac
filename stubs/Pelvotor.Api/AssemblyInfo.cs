// Stand-in for the viewer's managed API assembly: its identity, as the Resolver (016) checks it.
using System.Reflection;

[assembly: AssemblyTitle("Autodesk.Pelvotor.Api")]
[assembly: AssemblyVersion("23.0.0.0")]
[assembly: AssemblyFileVersion("23.0.0.0")]
