// Stand-in for WPF's PresentationFramework (System.Windows.Window), which Mono does not have.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>A top-level window; here only a type a view model can hold.</summary>
    public class Window { }
}
