// Stand-in for the DevExpress grid's options, appearance, sorting, hit tests and custom-draw and menu events
// (DevExpress.XtraGrid.*) as the item extension's dialogs use them, over the WinForms DataGridView of GridControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near, Center, Far }

    public partial class AppearanceOptions { public bool UseBorderColor { get; set; } public bool UseTextOptions { get; set; } public bool UseFont { get; set; } }
    public partial class TextOptions { public HorzAlignment HAlignment { get; set; } }
    public partial class AppearanceObject
    {
        public Color BorderColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl : ISupportInitialize
    {
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        int m_updates;
        public void BeginUpdate() { m_updates++; }
        /// <summary>
        /// Calls nest through the counter, and only the outermost EndUpdate refreshes. An unmatched
        /// EndUpdate resets the count to zero and refreshes as well.
        /// </summary>
        public void EndUpdate() { if (--m_updates <= 0) { m_updates = 0; RefreshDataSource(); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, DevExpress.Data.ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public bool FixedWidth { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowEdit { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean AllowSort { get; set; }
    }

    public partial class GridColumn
    {
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public partial class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column, int rowHandle) { Graphics = graphics; Bounds = bounds; Column = column; RowHandle = rowHandle; }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public GridColumn Column { get; private set; }
        public int RowHandle { get; private set; }
        public bool Handled { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public partial class BaseView : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class ColumnView
    {
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsMenu OptionsMenu { get; } = new ColumnViewOptionsMenu();
        public ColumnViewOptionsView OptionsView { get; } = new ColumnViewOptionsView();
        public ColumnViewOptionsNavigation OptionsNavigation { get; } = new ColumnViewOptionsNavigation();
        public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
        /// <summary>The sort columns; the rows are shown in that order.</summary>
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
    }

    public partial class ColumnViewOptionsBehavior { public bool Editable { get; set; } = true; }
    public partial class ColumnViewOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; public bool EnableGroupPanelMenu { get; set; } = true; public bool ShowAutoFilterRowItem { get; set; } = true; }
    public partial class ColumnViewOptionsView { public ShowFilterPanelMode ShowFilterPanelMode { get; set; } public bool ShowGroupPanel { get; set; } = true; public bool ShowColumnHeaders { get; set; } = true; }
    public partial class ColumnViewOptionsNavigation { public bool UseTabKey { get; set; } = true; }
    public partial class ColumnViewOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true; public bool AllowQuickHideColumns { get; set; } = true; public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true; public DefaultBoolean AllowMergedGrouping { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, Column, BandHeader, GroupPanel }

    /// <summary>What lies under a point of the grid.</summary>
    public partial class GridHitInfo
    {
        public int RowHandle { get; set; } = -1;
        public GridColumn Column { get; set; }
        public GridHitTest HitTest { get; set; }
        public bool InRow { get { return RowHandle >= 0; } }
        public bool InColumn { get { return HitTest == GridHitTest.Column; } }
        /// <summary>
        /// Grouping is not imitated by this stub, so this is always false and no hit ever reports
        /// GroupPanel or BandHeader.
        /// </summary>
        public bool InGroupColumn { get { return false; } }
        public bool InGroupPanel { get { return HitTest == GridHitTest.GroupPanel; } }
    }

    public partial class GridColumnInfoArgs { public string Caption { get; set; } }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, RowFocus, CellFocus }
    public enum GridMenuType { User, Column, Group, Row, Summary }

    public partial class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column) { Graphics = graphics; Bounds = bounds; Column = column; Info = new GridColumnInfoArgs { Caption = column?.Caption }; }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public GridColumn Column { get; private set; }
        public GridColumnInfoArgs Info { get; private set; }
        /// <summary>
        /// DrawObject paints nothing in this stub. The header background is already painted before
        /// the handler runs.
        /// </summary>
        public HeaderPainter Painter { get; } = new HeaderPainter();
        public bool Handled { get; set; }
    }
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    /// <summary>Paints a column header's background.</summary>
    public partial class HeaderPainter { public void DrawObject(GridColumnInfoArgs info) { } }

    public partial class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, Point point) { MenuType = menuType; Point = point; }
        public GridMenuType MenuType { get; private set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public partial class GridView
    {
        /// <summary>The grid control showing the view; the designer code sets it.</summary>
        public new GridControl GridControl { get { return base.GridControl; } set { base.GridControl = value; } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        RowCellCustomDrawEventHandler m_customDrawCell;
        ColumnHeaderCustomDrawEventHandler m_customDrawColumnHeader;
        EventHandler m_doubleClick;
        PopupMenuShowingEventHandler m_popupMenuShowing;
        DataGridView m_hooked;

        /// <summary>
        /// Subscribing hooks the DataGridView that GridControl.View holds at that moment. A
        /// subscription made before that view exists hooks nothing until a later subscription.
        /// </summary>
        public event RowCellCustomDrawEventHandler CustomDrawCell { add { Hook(); m_customDrawCell += value; } remove { m_customDrawCell -= value; } }
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader { add { Hook(); m_customDrawColumnHeader += value; } remove { m_customDrawColumnHeader -= value; } }
        public event EventHandler DoubleClick { add { Hook(); m_doubleClick += value; } remove { m_doubleClick -= value; } }
        public event PopupMenuShowingEventHandler PopupMenuShowing { add { Hook(); m_popupMenuShowing += value; } remove { m_popupMenuShowing -= value; } }

        GridColumn ShownColumn(int index)
        {
            // A table column matches the grid column whose FieldName, or Name when FieldName is
            // null, equals the table column's Name.
            var name = index >= 0 && m_hooked != null && index < m_hooked.Columns.Count ? m_hooked.Columns[index].Name : null;
            return name == null ? null : Columns.Cast<GridColumn>().FirstOrDefault(c => (c.FieldName ?? c.Name ?? "") == name);
        }

        /// <summary>The row and column under a point of the grid control.</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var grid = GridControl?.View;
            if (grid == null) return new GridHitInfo();
            var hit = grid.HitTest(point.X, point.Y);
            // RowHandle is the table's row index, which is -1 on headers, so InRow is false there.
            // A header gives Column, a row cell gives RowCell, and anything else gives None.
            return new GridHitInfo
            {
                RowHandle = hit.RowIndex,
                Column = ShownColumn(hit.ColumnIndex),
                HitTest = hit.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column : hit.RowIndex >= 0 ? GridHitTest.RowCell : GridHitTest.None,
            };
        }

        /// <summary>Raises the custom-draw, double-click and menu events from the grid control's table.</summary>
        void Hook()
        {
            var grid = GridControl?.View;
            // Each table is hooked once. If the control's view changes, the next subscription
            // hooks the new table, and the old handlers stay on the old one.
            if (grid == null || grid == m_hooked) return;
            m_hooked = grid;
            grid.CellPainting += (s, e) =>
            {
                var column = ShownColumn(e.ColumnIndex);
                if (e.RowIndex < 0)
                {
                    if (m_customDrawColumnHeader == null || column == null) return;
                    e.PaintBackground(e.ClipBounds, false);
                    var args = new ColumnHeaderCustomDrawEventArgs(e.Graphics, e.CellBounds, column);
                    m_customDrawColumnHeader(this, args);
                    if (!args.Handled) e.PaintContent(e.ClipBounds);
                    // Setting Handled stops the table's own painting, which the handler's result
                    // has already taken care of.
                    e.Handled = true;
                }
                else if (m_customDrawCell != null && column != null)
                {
                    e.PaintBackground(e.ClipBounds, true);
                    // The stub never reads the args' Appearance after the handler, so appearance
                    // changes made there do not reach the painted cell, unlike DevExpress.
                    var args = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, column, e.RowIndex);
                    m_customDrawCell(this, args);
                    if (!args.Handled) e.PaintContent(e.ClipBounds);
                    e.Handled = true;
                }
            };
            grid.CellDoubleClick += (s, e) => m_doubleClick?.Invoke(this, EventArgs.Empty);
            grid.MouseUp += (s, e) =>
            {
                // On a right click, the row under the pointer is focused and the menu type is Row,
                // or Column off the rows. This stub shows no menu of its own and never reads
                // Allow.
                if (e.Button != MouseButtons.Right || m_popupMenuShowing == null) return;
                var hit = grid.HitTest(e.X, e.Y);
                if (hit.RowIndex >= 0) FocusedRowHandle = hit.RowIndex;
                m_popupMenuShowing(this, new PopupMenuShowingEventArgs(hit.RowIndex >= 0 ? GridMenuType.Row : GridMenuType.Column, e.Location));
            };
        }
    }

    public partial class GridViewAppearances { public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject(); }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumnCollection
    {
        public void AddRange(IEnumerable<GridColumn> columns) { foreach (var c in columns) Add(c); }
    }
}
