// Stand-in anchors: DevExpress namespaces the item extension imports but takes nothing from.
namespace DevExpress.XtraEditors.Controls { internal static class ItemAnchor { } }
