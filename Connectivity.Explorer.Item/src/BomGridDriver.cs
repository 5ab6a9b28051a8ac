/*
 * Drives the BOM grid: it keeps a list of row objects and, on Apply, turns them into a DataTable.
 * Each provider definition becomes a column, and each object becomes a row with values fetched in
 * one batch. Apply also rebuilds the grid columns, binds the table's default view, refills the two
 * row maps and raises PopulateComplete. Row lookups map a grid row handle to its data-source index
 * and then to the object at that index in the list. Mouse events on the grid are raised again with
 * the driver as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Drives the BOM grid (the single-level and parts-only lists): the rows are the BOM rows, the columns those of
    /// the BOM object type's provider; it raises the BOM's edit, selection and mouse events.
    /// </summary>
    public class BomGridDriver : GridDriver
    {
        public delegate void CellValueChangedHandler(BomGridDriver sender, CellValueChangedEventArgs e);
        public delegate void MouseDownEventHandler(object sender, MouseEventArgs e);
        public delegate void MouseUpEventHandler(object sender, MouseEventArgs e);

        /// <summary>
        /// The order of this list is the order of the table rows. Data-source row i is always
        /// m_rows[i], and GetRowExplorerObject and SetFocus depend on that.
        /// </summary>
        private readonly List<IExplorerObject> m_rows = new List<IExplorerObject>();

        public BomGridDriver(ItemDataMgr itemDataMgr, GridControl grid, string persistentKey, PropertyProvider provider, ComponentMode mode)
            : base(persistentKey)
        {
            ItemDataMgr = itemDataMgr;
            Grid = grid;
            PropertyProvider = provider;
            Mode = mode;
            Customizer = new GridCustomizer(provider);
            // Grid mouse events are raised again with the driver, not the grid, as sender.
            grid.MouseDown += (s, e) => { if (MouseDown != null) MouseDown(this, e); };
            grid.MouseUp += (s, e) => { if (MouseUp != null) MouseUp(this, e); };
        }

        public GridControl Grid { get; private set; }
        public PropertyProvider PropertyProvider { get; private set; }
        public ItemDataMgr ItemDataMgr { get; set; }
        public ComponentMode Mode { get; set; }
        public bool IsComparing { get; set; }
        public bool IsEditableVersion { get; set; }
        public int DiffIndex { get; set; } = -1;
        public bool DefaultToolTips { get; set; }
        public Image ErrorIcon { get; set; }
        public object ContextMenu { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// -1 means no override. Any handle of 0 or more makes GetFocusedObject ignore the view's
        /// focused row.
        /// </summary>
        public int OverrideFocusRowHandle { get; set; } = -1;

        public event CellValueChangedHandler CellValueChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event MouseDownEventHandler MouseDown;
        public event MouseUpEventHandler MouseUp;
        public event EventHandler PopulateComplete;

        public void SetDropHandler(BomDropHandler dropHandler) { }
        /// <summary>
        /// This returns the live list, not a copy.
        /// </summary>
        public ICollection GetObjects() { return m_rows; }
        public void SetContext(PropertyProvider provider) { PropertyProvider = provider; ((GridCustomizer)Customizer).PropertyProvider = provider; }
        /// <summary>
        /// Clearing or adding changes only the list. The grid shows the change at the next Apply.
        /// </summary>
        public void ClearObjects() { m_rows.Clear(); }
        public void AddObjects(IEnumerable<IExplorerObject> objects) { m_rows.AddRange(objects); }

        /// <summary>The data row of each row object, as the last Apply made them; Apply refills these same dictionaries.</summary>
        public Dictionary<DataRow, IExplorerObject> RowsToExplorerObjects { get; } = new Dictionary<DataRow, IExplorerObject>();
        public Dictionary<IExplorerObject, object> ExplorerObjectsToRows { get; } = new Dictionary<IExplorerObject, object>();
        public DataTable Table { get; private set; }
        /// <summary>
        /// The handle is converted to a data-source index first. An index outside m_rows, such as a
        /// negative one, gives null.
        /// </summary>
        public IExplorerObject GetRowExplorerObject(int rowHandle) { int i = ((ColumnView)Grid.MainView).GetDataSourceRowIndex(rowHandle); return i >= 0 && i < m_rows.Count ? m_rows[i] : null; }
        /// <summary>
        /// For example, with OverrideFocusRowHandle 3 this returns the object of row 3, wherever
        /// the focus actually is.
        /// </summary>
        public IExplorerObject GetFocusedObject() { return GetRowExplorerObject(OverrideFocusRowHandle >= 0 ? OverrideFocusRowHandle : ((ColumnView)Grid.MainView).FocusedRowHandle); }
        /// <summary>
        /// The result holds at most one object, the focused one, so a multi-row selection is not
        /// reported here.
        /// </summary>
        public List<IExplorerObject> GetSelectedObjects() { var o = GetFocusedObject(); return o == null ? new List<IExplorerObject>() : new List<IExplorerObject> { o }; }
        public void SetFocus(IExplorerObject obj) { var view = (ColumnView)Grid.MainView; view.FocusedRowHandle = view.GetRowHandle(m_rows.IndexOf(obj)); }
        public void SetSelection(IExplorerObject obj, SetSelectionCallback callback)
        {
            SetFocus(obj);
            // The callback reports whether the object is among the rows. The list is searched with
            // Equals, as IndexOf does in SetFocus.
            if (callback != null) callback(m_rows.Contains(obj));
        }

        /// <summary>Puts a new object in the old one's row; with <paramref name="refresh"/> its values are read again.</summary>
        public void ReplaceObject(IExplorerObject oldObject, IExplorerObject newObject, bool refresh)
        {
            int i = m_rows.IndexOf(oldObject);
            // If the old object is not in the list, nothing is replaced, but a refresh still
            // rebuilds the whole table.
            if (i >= 0) m_rows[i] = newObject;
            if (refresh) Apply();
        }

        /// <summary>Shows the rows: a data table with one column per provider definition and one row per object.</summary>
        public void Apply()
        {
            var table = new DataTable("BOM");
            // Without a provider there are no definitions, so the table and the grid get no
            // columns.
            List<PropertyDefinition> definitions = PropertyProvider == null ? new List<PropertyDefinition>() : PropertyProvider.Definitions.Values.ToList();
            foreach (PropertyDefinition def in definitions) table.Columns.Add(def.SystemName, typeof(object)).Caption = def.DisplayName;
            // values is null when there are no rows or no provider. In both cases it is never
            // read: there are no rows to loop over, or no definitions to fill.
            PropertyProvider.PropertyRetrievalValues values = m_rows.Count == 0 || PropertyProvider == null ? null
                : PropertyProvider.GetPropertyValues(new PropertyProvider.PropertyRetrievalArguments(m_rows, definitions));
            // These are the same dictionary instances, so any code holding them sees the new
            // contents. Clearing them drops rows from the previous table.
            RowsToExplorerObjects.Clear();
            ExplorerObjectsToRows.Clear();
            foreach (IExplorerObject obj in m_rows)
            {
                DataRow row = table.NewRow();
                // A missing value is stored as DBNull.Value, the DataTable's empty cell.
                foreach (PropertyDefinition def in definitions) row[def.SystemName] = values.GetValue(obj, def.SystemName) ?? DBNull.Value;
                table.Rows.Add(row);
                RowsToExplorerObjects[row] = obj;
                // If an object appears twice in m_rows, both data rows map to it, but this map
                // keeps only the later row.
                ExplorerObjectsToRows[obj] = row;
            }
            Table = table;
            var view = (ColumnView)Grid.MainView;
            view.Columns.Clear();
            int index = 0;
            // The columns are rebuilt in definition order. Three definitions, for example, get
            // visible indexes 0, 1 and 2.
            foreach (PropertyDefinition def in definitions) view.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = def.SystemName, Caption = def.DisplayName, Visible = true, VisibleIndex = index++ });
            Grid.DataSource = table.DefaultView;
            // This is raised synchronously, after the grid is bound to the new view.
            if (PopulateComplete != null) PopulateComplete(this, EventArgs.Empty);
        }
    }
}
