using System.Runtime.CompilerServices;

// The native callers of Module1 are in this module; the example and the tests stand in for them.
[assembly: InternalsVisibleTo("OdViewExample")]
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("TestsNative")]
