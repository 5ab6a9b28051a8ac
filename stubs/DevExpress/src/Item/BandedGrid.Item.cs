// Stand-in for DevExpress banded grid views, repository items and cell-edit events (DevExpress.XtraGrid.Views.
// BandedGrid, DevExpress.XtraEditors.Repository, DevExpress.Data) as the item extension's dialogs use them.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.Data
{
    public partial class SelectionChangedEventArgs : EventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem { public bool ReadOnly { get; set; } public bool Enabled { get; set; } = true; }
    public partial class RepositoryItemCheckEdit : RepositoryItem { }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public partial class ColumnView
    {
        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>Writes a cell (the data row's column, or the row object's property, of the column's field name) and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var row = GetRow(rowHandle);
            if (row is System.Data.DataRowView dataRow && dataRow.Row.Table.Columns.Contains(column.FieldName))
                dataRow[column.FieldName] = value ?? DBNull.Value;
            else
            {
                var prop = row?.GetType().GetProperty(column.FieldName);
                if (prop == null || !prop.CanWrite) return;
                prop.SetValue(row, value, null);
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            GridControl?.RefreshDataSource();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public partial class GridViewOptionsFilter { public bool AllowFilterEditor { get; set; } = true; }
    public partial class GridViewOptionsFind { public bool AllowFindPanel { get; set; } = true; }

    public partial class GridView
    {
        public GridViewOptionsFilter OptionsFilter { get; } = new GridViewOptionsFilter();
        public GridViewOptionsFind OptionsFind { get; } = new GridViewOptionsFind();
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;

        /// <summary>The editor of a cell: the column's, unless a CustomRowCellEdit handler picks another.</summary>
        public RepositoryItem GetRowCellEditor(int rowHandle, GridColumn column)
        {
            // With no ColumnEdit and no handler, this stub returns null, where DevExpress supplies
            // a default editor for the column's value type.
            var args = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            CustomRowCellEdit?.Invoke(this, args);
            return args.RepositoryItem;
        }

        /// <summary>Selects one row and raises SelectionChanged.</summary>
        public void SelectRow(int rowHandle)
        {
            // Selecting here only moves the focus, so this stub never holds more than the one
            // focused row as selected, while DevExpress adds the row to the current selection.
            FocusedRowHandle = rowHandle;
            SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn { public RepositoryItem ColumnEdit { get; set; } }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class OptionsBand { public bool FixedWidth { get; set; } public bool AllowSize { get; set; } = true; public bool AllowMove { get; set; } = true; }

    public partial class GridBand
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public int VisibleIndex { get; set; }
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public GridBandCollection Children { get; } = new GridBandCollection();
        public List<BandedGridColumn> Columns { get; } = new List<BandedGridColumn>();
    }

    public partial class GridBandCollection : List<GridBand>
    {
        public new void AddRange(IEnumerable<GridBand> bands) { base.AddRange(bands); }
    }

    public partial class BandedGridColumn : GridColumn { }

    /// <summary>A grid view whose columns sit under bands; the rows show the columns of all bands.</summary>
    public partial class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public GridBandCollection Bands { get; } = new GridBandCollection();
    }
}
