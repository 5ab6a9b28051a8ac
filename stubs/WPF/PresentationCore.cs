// Stand-in for WPF's PresentationCore (System.Windows.Media.ImageSource), which Mono does not have.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    /// <summary>An image a view shows.</summary>
    public abstract class ImageSource { }
}
