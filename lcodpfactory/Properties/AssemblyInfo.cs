using System.Runtime.CompilerServices;

// The module's entry points are internal: its example and the tests call them.
[assembly: InternalsVisibleTo("FactoryLayout")]
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("TestsFactory")]
