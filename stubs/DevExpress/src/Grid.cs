// Stand-in for the DevExpress grid (DevExpress.XtraGrid): a WinForms DataGridView that shows the rows of
// the data source (an IList of objects, a DataView or a DataTable) that the view's row filter keeps, by the columns'
// field names, and raises the focused-row event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : UserControl
    {
        internal readonly DataGridView View = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
        };
        BaseView m_mainView;
        object m_dataSource;
        bool m_refreshing;

        public GridControl()
        {
            Controls.Add(View);
            View.CurrentCellChanged += (s, e) => { if (!m_refreshing) (m_mainView as ColumnView)?.SetFocusedFromView(View.CurrentCell?.RowIndex ?? -1); };
        }

        public BaseView MainView
        {
            get { return m_mainView; }
            set { m_mainView = value; if (value != null) value.GridControl = this; RefreshDataSource(); }
        }

        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; RefreshDataSource(); }
        }

        /// <summary>The rows shown: the data source's list, or a DataTable's default view.</summary>
        internal IList DataSourceRows { get { return (m_dataSource as DataTable)?.DefaultView ?? m_dataSource as IList; } }

        /// <summary>Shows the rows again; the focused row handle stays focused.</summary>
        public void RefreshDataSource()
        {
            m_refreshing = true;
            try { ShowRows(); }
            finally { m_refreshing = false; }
        }

        void ShowRows()
        {
            var view = m_mainView as ColumnView;
            View.Columns.Clear();
            View.Rows.Clear();
            if (view == null) return;
            view.FilterRows();
            // A view without columns gets one per column of a data row, or per public property of the rows.
            var first = DataSourceRows?.Cast<object>().FirstOrDefault();
            if (view.Columns.Count == 0 && first is DataRowView dataRow)
                foreach (DataColumn c in dataRow.Row.Table.Columns) view.Columns.AddField(c.ColumnName);
            else if (view.Columns.Count == 0 && first != null)
                foreach (var p in first.GetType().GetProperties()) view.Columns.AddField(p.Name);
            var shown = view.Columns.Cast<GridColumn>().Where(c => c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToList();
            foreach (GridColumn c in shown)
                View.Columns.Add(c.FieldName ?? c.Name ?? "", c.Caption ?? c.FieldName);
            for (int r = 0; r < view.RowCount; r++)
                View.Rows.Add(shown.Select(c => (object)Convert.ToString(view.GetRowCellValue(r, c))).ToArray());
            if (view.FocusedRowHandle >= 0 && view.FocusedRowHandle < View.Rows.Count && View.Columns.Count > 0)
                View.CurrentCell = View.Rows[view.FocusedRowHandle].Cells[0];
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn : DevExpress.Data.DataColumnBase
    {
        public ColumnView View { get; internal set; }
    }

    public partial class GridColumnCollection : DevExpress.Data.ColumnCollectionBase<GridColumn>
    {
        readonly ColumnView m_view;
        internal GridColumnCollection(ColumnView view) { m_view = view; }
        public GridColumn Add(GridColumn column) { column.View = m_view; return AddColumn(column); }
        public GridColumn AddField(string fieldName) { return Add(new GridColumn { FieldName = fieldName, Caption = fieldName }); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public partial class BaseView : System.ComponentModel.Component
    {
        public GridControl GridControl { get; internal set; }
        public string Name { get; set; }
    }

    public partial class ColumnView : BaseView
    {
        int m_focused = -1;
        public ColumnView() { Columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get; private set; }
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        IList Rows { get { return GridControl?.DataSourceRows; } }
        /// <summary>The list source rows the row filter kept, in order; null until it has run (then every row shows).</summary>
        List<int> m_shownRows;
        public int RowCount { get { return m_shownRows?.Count ?? Rows?.Count ?? 0; } }
        public object GetRow(int rowHandle) { int source = GetDataSourceRowIndex(rowHandle); var rows = Rows; return rows != null && source >= 0 && source < rows.Count ? rows[source] : null; }
        /// <summary>The list source row a row handle shows; -1 for none.</summary>
        public int GetDataSourceRowIndex(int rowHandle) { return m_shownRows == null ? rowHandle : rowHandle >= 0 && rowHandle < m_shownRows.Count ? m_shownRows[rowHandle] : -1; }
        /// <summary>The row handle of a list source row; -1 for a row the filter hides.</summary>
        public int GetRowHandle(int listSourceRow) { return m_shownRows == null ? listSourceRow : m_shownRows.IndexOf(listSourceRow); }

        /// <summary>Asks about every list source row (all of them reachable by handle meanwhile) and keeps the rows shown.</summary>
        internal void FilterRows()
        {
            m_shownRows = null;
            var shown = new List<int>();
            for (int i = 0; i < RowCount; i++) if (IsRowShown(i)) shown.Add(i);
            m_shownRows = shown;
        }

        /// <summary>Whether a list source row shows; without a row filter every row does.</summary>
        protected virtual bool IsRowShown(int listSourceRow) { return true; }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            var row = GetRow(rowHandle);
            if (row == null || column?.FieldName == null) return null;
            if (row is DataRowView dataRow) return dataRow.Row.Table.Columns.Contains(column.FieldName) ? dataRow[column.FieldName] : null;
            var prop = row.GetType().GetProperty(column.FieldName);
            return prop != null ? prop.GetValue(row, null) : null;
        }

        public object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName }); }

        public int FocusedRowHandle
        {
            get { return m_focused; }
            set
            {
                if (m_focused == value) return;
                int prev = m_focused;
                m_focused = value;
                var grid = GridControl?.View;
                if (grid != null && value >= 0 && value < grid.Rows.Count && grid.Columns.Count > 0 && grid.CurrentCell?.RowIndex != value)
                    grid.CurrentCell = grid.Rows[value].Cells[0];
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));
            }
        }

        internal void SetFocusedFromView(int row) { FocusedRowHandle = row; }
        public void RefreshData() { GridControl?.RefreshDataSource(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) { grid.MainView = this; }
    }
}
