// Stand-in for DevExpress appearance and view-operation types (DevExpress.Utils.AppearanceObject,
// DevExpress.XtraGrid.Views.Base.ViewOperationEventArgs) as the item extension uses them.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>How a cell or a control is painted.</summary>
    public partial class AppearanceObject
    {
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Font Font { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class ViewOperationEventArgs : EventArgs { }
}
