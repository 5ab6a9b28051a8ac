// Stand-in for the explorer program's navigation (Connectivity.Explorer.Framework, .ShortcutMgr): location
// contexts, shortcuts and "go to" of an object; the program records where it was sent.
using System.Drawing;
using Connectivity.Explorer.Framework;

namespace Connectivity.Application.VaultBase
{
    public partial class ApplicationClass
    {
        /// <summary>Where the navigation pane and the main view were last sent.</summary>
        public LocationContext NavigationContext { get; set; }
        public LocationContext ViewContext { get; set; }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>A place in the explorer, given by the object shown there.</summary>
    public partial class LocationContext
    {
        public LocationContext(IExplorerObject obj) { Object = obj; }
        public IExplorerObject Object { get; private set; }
    }

    /// <summary>The item master list (the "Items" node of the navigation pane).</summary>
    public partial class ItemMaster : ExplorerObject
    {
        public ItemMaster() : base("Items") { }
    }

    public static partial class FrameworkUtils
    {
        /// <summary>Shows the object in the main view, with its own location in the navigation pane.</summary>
        public static void GoToUrlObject(IExplorerObject obj)
        {
            ExplorerApp.Application.NavigationContext = new LocationContext(obj);
            ExplorerApp.Application.ViewContext = new LocationContext(obj);
        }

        public static void DrawCenteredImage(Graphics graphics, Rectangle bounds, Image image, bool disabled)
        {
            if (image == null) return;
            graphics.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}

namespace Connectivity.Explorer.Framework.ShortcutMgr
{
    /// <summary>A saved place: Select sends the navigation pane and the main view there.</summary>
    public partial class Shortcut
    {
        public LocationContext ViewContext { get; set; }
        public LocationContext NavigationContext { get; set; }
        public void Select()
        {
            ExplorerApp.Application.NavigationContext = NavigationContext;
            ExplorerApp.Application.ViewContext = ViewContext;
        }
    }
}
