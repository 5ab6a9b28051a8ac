// Stand-in anchors: DevExpress namespaces the BOM tab imports but takes nothing from.
namespace DevExpress.Utils.Drawing { internal static class BomAnchor { } }
namespace DevExpress.XtraEditors.Calendar { internal static class BomAnchor { } }
namespace DevExpress.XtraEditors.Mask { internal static class BomAnchor { } }
namespace DevExpress.XtraGrid.Views.Base.ViewInfo { internal static class BomAnchor { } }
namespace DevExpress.XtraGrid.Views.Layout { internal static class BomAnchor { } }
namespace DevExpress.XtraGrid.Views.Tile { internal static class BomAnchor { } }
namespace DevExpress.XtraPrinting { internal static class BomAnchor { } }
namespace DevExpress.XtraTreeList.Data { internal static class BomAnchor { } }
namespace DevExpress.XtraTreeList.LayoutAnalyzer { internal static class BomAnchor { } }
namespace DevExpress.XtraTreeList.Nodes.Operations { internal static class BomAnchor { } }
namespace DevExpress.XtraTreeList.ViewInfo { internal static class BomAnchor { } }
namespace DevExpress.XtraTreeList.Views { internal static class BomAnchor { } }
