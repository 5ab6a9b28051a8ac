// Stand-in anchors: data-management client namespaces the BOM tab imports but takes nothing from.
namespace Autodesk.Connectivity.WebServicesTools { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Forms.UI { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Services { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Extensions { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Library { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Structures { internal static class BomAnchor { } }
namespace Autodesk.DataManagement.Client.Framework.Vault.Results { internal static class BomAnchor { } }
