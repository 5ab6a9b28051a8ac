// Stand-in for the DevExpress grid members the BOM tab's list views use (DevExpress.XtraGrid): data rows of a
// DataTable source (bound as its DataView), selected rows, sorting, row filter and column-change events, view hit test.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        /// <summary>The view under a point: the main view anywhere on the control.</summary>
        public BaseView GetViewAt(Point point) { return ClientRectangle.Contains(point) ? MainView : null; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        /// <summary>The type of the column's values (string unless set).</summary>
        public Type ColumnType { get; set; } = typeof(string);
    }

    public partial class GridColumnCollection
    {
        public ColumnView View { get { return m_view; } }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class ColumnView
    {
        public List<GridColumn> VisibleColumns { get { return Columns.Cast<GridColumn>().Where(c => c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToList(); } }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridViewAppearances
    {
        public DevExpress.Utils.AppearanceObject HorzLine { get; } = new DevExpress.Utils.AppearanceObject();
        public DevExpress.Utils.AppearanceObject VertLine { get; } = new DevExpress.Utils.AppearanceObject();
    }

    public partial class GridView
    {
        public event EventHandler ColumnChanged;
        public event RowFilterEventHandler CustomRowFilter;
        public int DataRowCount { get { return RowCount; } }
        /// <summary>The data row of a row handle when the source is a DataTable's view.</summary>
        public DataRow GetDataRow(int rowHandle) { return (GetRow(rowHandle) as DataRowView)?.Row; }
        public int[] GetSelectedRows() { return FocusedRowHandle >= 0 ? new[] { FocusedRowHandle } : new int[0]; }
        public void ClearSorting() { SortInfo.Clear(); }

        /// <summary>CustomRowFilter decides a row it handles; a row it leaves unhandled shows.</summary>
        protected override bool IsRowShown(int listSourceRow)
        {
            var args = new RowFilterEventArgs(listSourceRow);
            CustomRowFilter?.Invoke(this, args);
            return !args.Handled || args.Visible;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemGridLookUpEdit
    {
        public GridView PopupView { get { return View; } set { View = value; } }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class LabelControl
    {
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
    }

    public partial class StyleController
    {
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
        public DevExpress.Utils.AppearanceObject AppearanceDropDown { get; } = new DevExpress.Utils.AppearanceObject();
    }
}
