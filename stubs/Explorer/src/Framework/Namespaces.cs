// Stand-in anchors: namespaces of the explorer program that the extensions import but take nothing from.
namespace Connectivity.Explorer.Foundation.ExtensionMethods { internal static class Anchor { } }
namespace Connectivity.Explorer.Foundation.Utils { internal static class Anchor { } }
namespace Connectivity.Explorer.Foundation { internal static class Anchor { } }
namespace Connectivity.Request.Common { internal static class Anchor { } }
namespace Connectivity.Request.Document.Currency { internal static class Anchor { } }
namespace Connectivity.Explorer.Admin.NewItem { internal static class Anchor { } }
