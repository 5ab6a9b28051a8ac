/*
 * Public surface of the BOM user control: it exposes the BOM contents, compare mode, date and type
 * selection, dirty and reorder flags, export data and paste support to the hosting explorer, and
 * keeps a tree control and a flat grid control in step. Most reads go through m_bomUIMgr, and each
 * answer depends on whether m_activeView is a TreeBomView or a ListBomView, so callers get
 * tree-shaped or flat results. OnViewStyleChanged derives matching grid and tree customizer
 * contexts from one style and may switch into or out of reference-designator display, after which
 * the active view is activated or repopulated. Export turns the visible columns of the active
 * control into a string matrix with a header row, and for the tree also a per-row indent list
 * cached in m_iIndentionList. Initialize creates the three BOM views and makes the tree view
 * active, so it must run before the views are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Common.Windows;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Objects;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item.Properties;
using Connectivity.Request.Foundation;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Item;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

using ViewStyleManager = Connectivity.Explorer.Framework.ViewStyleManager;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl : UserControl, IExportable, IPropertyEditor, IExplorerControl, ActiveControlObject, IPasteProvider, ICommandPlugin, ICustomExpandAll
	{
		// Utility method...
		public List<ItemRevision> getFinalList()
		{
			// Returns one ItemRevision per group in the manager's grid data source, taken from the
			// first object of each group; the tree view requests the source with true and the list
			// view with false. Yields null when no manager exists, when the source is null, or
			// when the active view is neither kind.
			if (m_bomUIMgr == null)
				return null;

			if (m_activeView is TreeBomView)
			{
				Dictionary<string, List<IExplorerObject>> allRows = m_bomUIMgr.GetGridDataSource(true);

				if (allRows == null)
					return null; // we ONLY get back null if we were a three level and we were going to show ref designators...don't save

				List<ItemRevision> finalList = new List<ItemRevision>();
				foreach (KeyValuePair<string, List<IExplorerObject>> obj in allRows)
				{
					ItemUIObject temp = null;
					List<IExplorerObject> list = obj.Value;
					// Null or empty groups are skipped, as is any first object that is not an
					// ItemUIObject.
					if (list != null && list.Count > 0)
						temp = list[0] as ItemUIObject;

					if (temp != null)
						finalList.Add(temp.ItemRevision.ItemRevision);
				}
				return finalList;
			}
			else if (m_activeView is ListBomView)
			{
				Dictionary<string, List<IExplorerObject>> allRows = m_bomUIMgr.GetGridDataSource(false);

				if (allRows == null)
					return null;

				List<ItemRevision> finalList = new List<ItemRevision>();
				foreach (KeyValuePair<string, List<IExplorerObject>> obj in allRows)
				{
					// Only groups whose first object is an ItemUIObject contribute a revision.
					ItemUIObject temp = obj.Value[0] as ItemUIObject;
					if (temp != null)
						finalList.Add(temp.ItemRevision.ItemRevision);
				}
				return finalList;
			}

			return null;
		}

		//Utility Method
		public List<ItemRevisionAndUsage> GetFinalIRUList()
		{
			// Passes straight through to the manager; null when no manager has been created.
			if (m_bomUIMgr == null)
				return null;

			return m_bomUIMgr.GetChildItemRevsAndUsages();
		}

		public List<ItemRevision> GetFullItemRevisionList()
		{
			// Collects every revision that appears as parent or child in the manager's dependency
			// links, looking each iteration ID up only once. Example: links A to B and A to C give
			// three lookups and three revisions, not four. An empty list comes back when there is
			// no manager or no links.
			List<ItemRevision> final = new List<ItemRevision>();

			if (m_bomUIMgr == null)
				return new List<ItemRevision>();

			List<ItemIterationDependency> links = m_bomUIMgr.Links;
			if (links == null)
				return new List<ItemRevision>();

			Dictionary<long, ItemRevision> IIDsToItemRev = new Dictionary<long, ItemRevision>();
			foreach (ItemIterationDependency link in links)
			{
				// add to mapping if not yet added (saves a call when it already exists)
				if (!IIDsToItemRev.ContainsKey(link.ParentItemIterationID))
					IIDsToItemRev[link.ParentItemIterationID] = m_itemDataMgr.GetItemRevisionByIterationID(link.ParentItemIterationID);

				if (!IIDsToItemRev.ContainsKey(link.ChildItemIterationID))
					IIDsToItemRev[link.ChildItemIterationID] = m_itemDataMgr.GetItemRevisionByIterationID(link.ChildItemIterationID);
			}

			return new List<ItemRevision>(IIDsToItemRev.Values);
		}

		public void ClearGrid()
		{
			// Both lookup tables are emptied together so no row-to-object mapping outlives its
			// row; Rows.Clear keeps the DataTable's columns, so the grid can be refilled without
			// rebuilding its schema.
			m_itemUIObjToRowLookupTable.Clear();
			m_rowToItemUIObjLookupTable.Clear();

			DataTable dt = m_ItemRevBomGridControl.DataSource as DataTable;
			if (dt != null)
				dt.Rows.Clear();
		}

		//Utility Method
		public void Synchronize()
		{
			try
			{
				// Reset comes before Populate so the view is rebuilt from scratch; a failure from
				// either is handed to ItemRestrictionUtility.HandleException instead of
				// propagating.
				m_activeView.Reset();
				m_activeView.Populate();
			}
			catch (Exception e)
			{
				ItemRestrictionUtility.HandleException(e, 14L);
			}
		}

		public void ClearSorting()
		{
			// Sorting is cleared on both controls and in each customizer's saved state, and Apply
			// pushes the emptied state back so the stored state matches the unsorted controls.
			m_ItemRevBomGridView.ClearSorting();
			if (m_itemsGridOptions != null)
			{
				m_itemsGridOptions.Customizer.State.SortedColumns.Clear();
				m_itemsGridOptions.Customizer.Apply();
			}
			m_ItemRevBomTreeList.ClearSorting();
			if (m_itemsTreeListOptions != null)
			{
				m_itemsTreeListOptions.Customizer.State.SortedColumns.Clear();
				m_itemsTreeListOptions.Customizer.Apply();
			}
		}

		public void SetCompareToItemRev(ItemRevision itemRev, DateTime compareDate, BOMLinkAndRevisions.BOMType compareType)
		{
			// A non-null revision turns compare mode on, stores its iteration ID, date and type,
			// and blocks drag and drop; null turns it off, keeps the last compare date and type,
			// and allows drag and drop again only in edit or new mode with reference designators
			// hidden.
			if (itemRev != null)
			{
				CompareMode = true;
				m_currentCompareToItemIterationId = itemRev.EntityIterationId;
				m_compareDate = compareDate;
				m_compareType = compareType;
				m_itemsTreeListOptions.DisableDragDrop();
			}
			else
			{
				CompareMode = false;

				if (m_mode.IsEditOrNewMode() && !m_showRefDes)
					m_itemsTreeListOptions.EnableDragDrop();
				else
					m_itemsTreeListOptions.DisableDragDrop();
			}

			m_itemsGridOptions.IsComparing = CompareMode;
			m_itemsTreeListOptions.IsComparing = CompareMode;

			// This is because the compare adds an icon to the first column of the tree and that messes up the sorting.
			m_ItemRevBomTreeList.ClearSorting();

			// The manager receives visible property IDs only while comparing; the last argument
			// tells it whether the tree view is active. Once a comparison is set, the diff node
			// list is rebuilt for it.
			if (m_bomUIMgr != null)
			{
				if (CompareMode == false)
				{
					if (m_activeView is TreeBomView)
						m_bomUIMgr.SetCompareToItemRev(itemRev, m_compareDate, m_compareType, null, true);
					else
						m_bomUIMgr.SetCompareToItemRev(itemRev, m_compareDate, m_compareType, null, false);
				}
				else
				{
					if (m_activeView is TreeBomView)
						m_bomUIMgr.SetCompareToItemRev(itemRev, m_compareDate, m_compareType, GetVisibleProperties(), true);
					else
						m_bomUIMgr.SetCompareToItemRev(itemRev, m_compareDate, m_compareType, GetVisibleProperties(), false);

					RebuildDiffNodesList();
				}
			}
		}

		public void SetDiffIndex(int index)
		{
			// Routes to tree or grid navigation by the active view; every non-tree view counts as
			// grid.
			if (m_activeView is TreeBomView)
				SetTreeDiffIndex(index);
			else
				SetGridDiffIndex(index);
		}

		// EditError indicates an error occured while updating this object.
		// The dirty flag will cause the document to fail to save unless this bool is cleared after successfully saving the document.
		public bool EditError
		{
			get { return m_bEditError; }
			set { m_bEditError = value; }
		}

		public List<long> SavedChildIIDsOrderList
		{
			get { return m_savedChildIIDsOrder; }
		}

		// IsRestored indicates that the last drag and drop was caused by an undo/redo command.
		// The handler should ignore the event.
		public bool IsRestoredOrder
		{
			get { return m_isRestoredOrder; }
			set { m_isRestoredOrder = value; }
		}

		public TreeListNode SelectedTreeListNode
		{
			get 
			{
				// An override node, when set, takes precedence over the tree's selection;
				// otherwise the first selected node is returned.
				if (m_overrideTreeListNode != null)
					return m_overrideTreeListNode;
				return m_ItemRevBomTreeList.Selection[0];
			}
		}

		public bool ShowDateControls
		{
			set
			{
				m_datePicker.Visible = value;
			}
		}

		// allows hiding the item rev selection drop down of this control
		public bool ShowItemRevSelectionControls
		{
			set
			{
				m_itemRevisionSelectionDropDownControl.Visible = value;
			}
		}

		public DateTime CurrentlySelectedBOMDate
		{
			get
			{
				return m_datePicker.DateTime;
			}
			set
			{
				// m_datePickerBeingSet is true only while the picker is written here, so code that
				// checks it can tell this programmatic change from user input. While the tip is
				// displayed the picker shows the today text instead of the date, yet the validated
				// date still records value.
				m_datePickerBeingSet = true;
				if (m_tipDisplayed)
					m_datePicker.Text = Resource.IDS_BOM_DATE_TODAY;
				else
					m_datePicker.DateTime = value;
				m_datePickerBeingSet = false;
				m_currentSelectedValidatedDate = value;
			}
		}

		public BOMLinkAndRevisions.BOMType CurrentlySelectedBOMType
		{
			get { return m_bomType; }
			set { m_bomType = value; }
		}

		public DateTime CurrentlySelectedCompareDate
		{
			get { return m_compareDate; }
		}

		public BOMLinkAndRevisions.BOMType CurrentlySelectedCompareType
		{
			get { return m_compareType; }
		}

		public bool IsDirty
		{
			get { return m_blnDirty; }
			set { m_blnDirty = value; }
		}

		public bool IsReordered
		{
			get { return m_isReordered; }
			set { m_isReordered = value; }
		}

		public IBomEditor BomEditor
		{
			get { return m_bomUIMgr; }
		}

		/// <summary>
		/// Hides Control.Parent with a separately stored object; code in this class that reads
		/// Parent, such as Initialize, gets m_parent rather than the Windows Forms parent.
		/// </summary>
		public new object Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		public ViewStyleManager.ViewStyleDefinition BomTreeViewStyle
		{
			get { return m_bomTreeViewStyle; }
		}

		/// <summary>
		/// Remembers the view that was active before switching into reference-designator display,
		/// so OnViewStyleChanged can return to it when leaving.
		/// </summary>
		private BaseBomView LastBomStructureView
		{
			get;
			set;
		}

		public void OnViewStyleChanged(ViewStyleChangedEventArgs eventArgs, ViewStyleManager.ViewStyleDefinition style)
		{
			// Both styles are rebuilt from the incoming one: a context ending in Grid gets a Tree
			// counterpart by replacing Grid with Tree, and the reverse; any other context is used
			// for both. Example: FooGrid gives grid context FooGrid and tree context FooTree.
			m_bomGridViewStyle = new ViewStyleManager.ViewStyleDefinition();
			m_bomTreeViewStyle = new ViewStyleManager.ViewStyleDefinition();

			if (style.ContextName.EndsWith("Grid"))
			{
				m_bomGridViewStyle.ContextName = style.ContextName;
				m_bomTreeViewStyle.ContextName = style.ContextName.Replace("Grid", "Tree");
			}
			else if (style.ContextName.EndsWith("Tree"))
			{
				m_bomGridViewStyle.ContextName = style.ContextName.Replace("Tree", "Grid");
				m_bomTreeViewStyle.ContextName = style.ContextName;
			}
			else
			{
				m_bomTreeViewStyle.ContextName = style.ContextName;
				m_bomGridViewStyle.ContextName = style.ContextName;
			}
			m_bomTreeViewStyle.DisplayName = style.DisplayName;
			m_bomGridViewStyle.DisplayName = style.DisplayName;

			// This method is not called until after the control has been initialized.
			if (m_itemsGridOptions == null || m_itemsTreeListOptions == null)
				return;

			// attemptedToActivate holds the result of EnableRefDesignators; when it is true the
			// method returns without activating or repopulating the view itself.
			bool attemptedToActivate = false;
			m_itemsGridOptions.Customizer.Context = m_bomGridViewStyle.ContextName;
			m_itemsTreeListOptions.Customizer.Context = m_bomTreeViewStyle.ContextName;

			// Entering the electrical grid context with reference designators available moves from
			// the tree view to the structure combo's third entry before enabling them; leaving it
			// while they are shown restores a remembered tree view and disables them.
			if (m_bomGridViewStyle.ContextName == ItemRevBomControl.ELECTRICAL_BOM_GRID_SERVICE_NAME)
			{
				// IF the customizer supports refdes...enable it
				if (m_itemDataMgr != null && m_itemDataMgr.RefDesAvailable == true)
				{
					LastBomStructureView = m_activeView;
					if (m_activeView is TreeBomView)
						m_activeView = m_structureComboBox.Properties.Items[2].Value as BaseBomView;

					attemptedToActivate = EnableRefDesignators(true);
				}
			}
			else if (m_showRefDes == true)
			{
				if ( LastBomStructureView is TreeBomView )
					m_activeView = LastBomStructureView;
				attemptedToActivate = EnableRefDesignators(false);
			}

			// Update the customizer with the new context and/or customizer
			UpdateCustomizer();

			if (attemptedToActivate == false)
			{
				if ( ! m_activeView.IsActivated )
					m_activeView.Activate();
				else
					m_activeView.Populate();
			}
			else
				return;
		}

		public bool LockBomViewFilterToOnRows
		{
			get { return m_lockBomViewFilterToOnRows; }
			set 
			{ 
				// Setting the lock reapplies the filter combo state at once.
				m_lockBomViewFilterToOnRows = value;
				SetOnOffRowFilterComboBoxEnable();
			}
		}

		private void SetOnOffRowFilterComboBoxEnable()
		{
			// While locked or showing reference designators, the combo is forced to ShowOnOnly and
			// disabled; otherwise it is only re-enabled and keeps whatever index it has.
			if (m_lockBomViewFilterToOnRows || m_showRefDes == true)
			{
				m_onOffRowFilterComboBox.SelectedIndex = m_filterValueToIndex[OnOffRowFilterBehavior.ShowOnOnly];
				m_onOffRowFilterComboBox.Enabled = false;
			}
			else
			{
				m_onOffRowFilterComboBox.Enabled = true;
			}
		}

		#region IPropertyEditor Members
		public bool IsPropertyEditable(IExplorerObject explorerObject, PropertyDefinition propDef)
		{
			// Only edit and new modes allow edits. There, every property is editable when not
			// comparing and the version is editable; otherwise edits are allowed only while the
			// focused tree node is at level 1. The object and property arguments are not
			// consulted.
			if (m_mode.IsEditOrNewMode())
			{
				if (!CompareMode && m_isEditableVersion)
					return true;
				else
				{
					TreeListNode focusedNode = m_ItemRevBomTreeList.FocusedNode;
					if (focusedNode != null && focusedNode.Level == 1)
						return true;
				}
			}
			return false;
		}

		public bool ValidatePropertyEdit(IExplorerObject explorerObject, PropertyDefinition propDef, object editValue, ref string errorText)
		{
			// Rejects every edit in preview and read-only modes and accepts all others; errorText
			// is never set.
			if (ComponentMode.PREVIEW_MODE == m_mode ||
				ComponentMode.OPEN_READONLY_MODE == m_mode)
				return false;
			else
				return true;
		}

		public void UpdateDisplayValue(PropertyDefinition propDef, ref object editValue)
		{
		}

		public void InitializePropertyEdit(IExplorerObject explorerObject, PropertyDefinition propDef, BaseEdit editor)
		{
		}
		#endregion

		#region IExportable Members

		public string[,] DataArray
		{
			get
			{
				// A ListBomView exports from the grid; every other active view, including the
				// tree, exports from the tree list.
				if (m_activeView is ListBomView)
					return DataArrayFromGridView();
				else
					return DataArrayFromTreeList();
			}
		}

		public int[] IndentionList
		{
			get
			{
				// For the tree, the indent list is built on first request as a side effect of
				// DataArrayFromTreeList; list views have no indentation and get null. Any other
				// view gets whatever was last cached.
				if (m_activeView is TreeBomView)
				{
					if (m_iIndentionList == null)
						DataArrayFromTreeList();
				}
				else if (m_activeView is ListBomView)
					return null;

				return m_iIndentionList;
			}
		}

		#endregion

		#region ICommandPlugin Members

		public bool IsEnabled(CommandProviderSet.ProviderType pt)
		{
			bool enabled = false;
			// Enabled only for the CurrentPosition provider, in edit or new mode, with the tree
			// displayed, and when a paste handler exists and reports paste as enabled.
			if (pt == CommandProviderSet.ProviderType.CurrentPosition && Mode.IsEditOrNewMode() && IsTreeDisplayed)
				enabled = PasteHandler != null && PasteHandler.IsPasteEnabled();
			return enabled;
		}

		#endregion
        #region IPasteProvider Members

        public IPasteHandler PasteHandler
		{
			get
			{
				// Takes the first handler registered for item.paste and points it at the active
				// explorer selection, or, when there is none, at the first object of the manager's
				// tree data. Any exception is swallowed, so the result may be null or a handler
				// whose destination was not set.
				IPasteHandler pasteHandler = null;
				string commandKey = "item.paste";

				try
				{
					pasteHandler = ExplorerApp.Instance.ExtHandlerManager.GetCommandHandler(commandKey, string.Empty, string.Empty)[0] as IPasteHandler;

					if (SelectionSet is ExplorerSelectionContainer && (SelectionSet as ExplorerSelectionContainer).ActiveSelection != null)
						pasteHandler.Destination = (SelectionSet as ExplorerSelectionContainer).ActiveSelection;
					else
					{
						List<ItemUIObject> nodeData = m_bomUIMgr.GetTreeData();
						if (nodeData.Count > 0)
						{
							pasteHandler.Destination = nodeData[0];
						}
					}
				}
				catch { }

				return pasteHandler;
			}
		}
        #endregion

        #region Data Copy Methods
        /// <summary>
        /// Gets the data array from GridView.
        /// </summary>
        /// <returns></returns>
        private string[,] DataArrayFromGridView()
		{
			// Counts columns left out of the export: any column whose type is not string, int,
			// float, DateTime, double or bool, plus the EntityIcon column whatever its type,
			// because && binds tighter than ||.
			int nonStringColumnCount = 0;
			foreach (GridColumn col in m_ItemRevBomGridView.Columns.View.VisibleColumns)
			{
				if ((col.ColumnType != typeof(string))
					&& (col.ColumnType != typeof(int))
					&& (col.ColumnType != typeof(float))
					&& (col.ColumnType != typeof(DateTime))
					&& (col.ColumnType != typeof(double))
					&& (col.ColumnType != typeof(bool))
					|| col.FieldName == "EntityIcon")
					nonStringColumnCount++;
			}

			// Row 0 holds headers, so there is one more row than the grid has. Example: 5 visible
			// columns including the icon and one image column give 3 export columns.
			string[,] dataArray = new string[m_ItemRevBomGridView.RowCount + 1, m_ItemRevBomGridView.Columns.View.VisibleColumns.Count - nonStringColumnCount];
			int columnIndex = 0;
			foreach (GridColumn col in m_ItemRevBomGridView.Columns.View.VisibleColumns)
			{
				// because of the size of the arrays, only consider string, int, and datetime columns
				if ((col.ColumnType == typeof(string))
					|| (col.ColumnType == typeof(int))
					|| (col.ColumnType == typeof(float))
					|| (col.ColumnType == typeof(DateTime))
					|| (col.ColumnType == typeof(double))
					|| (col.ColumnType == typeof(bool)))
				{
					if (col.FieldName == "EntityIcon")
						continue;

					// Headers use the property definition's display name, or an empty string when
					// the field has no definition.
					PropertyDefinition propDef = m_itemsGridOptions.Customizer.PropertyProvider.Definitions[col.FieldName];
					if (propDef != null)
						dataArray[0, columnIndex] = propDef.DisplayName;
					else
						dataArray[0, columnIndex] = string.Empty;
					columnIndex++;
				}
			}


			// Data row i reads grid row i - 1, using the same column filter as the header loop so
			// values line up under their headers.
			for (int i = 1; i < m_ItemRevBomGridView.RowCount + 1; ++i)
			{
				int columnIndex2 = 0;
				foreach (GridColumn gridCol in m_ItemRevBomGridView.Columns.View.VisibleColumns)
				{
					if ((gridCol.ColumnType == typeof(string))
						|| (gridCol.ColumnType == typeof(int))
						|| (gridCol.ColumnType == typeof(float))
						|| (gridCol.ColumnType == typeof(DateTime))
						|| (gridCol.ColumnType == typeof(double))
						|| (gridCol.ColumnType == typeof(bool)))
					{
                        if (gridCol.FieldName == "EntityIcon")
                            continue;

                        string strValue;
						object key = m_ItemRevBomGridView.GetRowCellValue(i - 1, gridCol);
						if (key == null)
							strValue = string.Empty;
						else if (gridCol.Caption == Resource.IDS_ITEM_NUMBER_COLUMN_HEADER)
						{
							// Item numbers are wrapped in double quotes, as in the tree export;
							// null cells become empty strings.
							strValue = "\"" + key.ToString() + "\"";
						}
						else
							strValue = key.ToString();
						dataArray[i, columnIndex2] = strValue;
						columnIndex2++;
					}
				}

			}


			return dataArray;
		}

		/// <summary>
		/// Gets the data array from TreeList.
		/// </summary>
		/// <returns></returns>
		private string[,] DataArrayFromTreeList()
		{
            // Width counts visible columns that are not byte-array properties; one extra column at
            // index 0 holds the level numbering and one extra row holds the headers.
            int totalNodeCount = 0;
            int numberOfColumns = 0;
            for (int colIndex = 0; colIndex < m_ItemRevBomTreeList.Columns.Count; ++colIndex)
            {
                PropertyDefinition pDef = m_itemsTreeListOptions.Customizer.PropertyProvider.Definitions[m_ItemRevBomTreeList.Columns[colIndex].FieldName];
                if (pDef != null && pDef.DataType == PropertyDefinition.EDataType.kByteArrayDataType && FoundationRequestWrapper.ConvertPropertyDefinitionDataTypeToManaged(pDef.DataType) == typeof(byte[]))
                    continue;

                if (m_ItemRevBomTreeList.Columns[colIndex].VisibleIndex >= 0)
                    numberOfColumns += 1;
            }

            string[,] dataArray = new string[m_ItemRevBomTreeList.AllNodesCount + 1, numberOfColumns + 1];

			int[] indentionList = new int[m_ItemRevBomTreeList.AllNodesCount + 1];
			indentionList[0] = 0;

			// The level header is column 0; the visible columns follow from column 1.
			dataArray[0, 0] = Resource.IDS_BOM_LEVEL_COLUMN_HEADER;

			int iColIndex = 1;
			foreach (TreeListColumn col in m_ItemRevBomTreeList.Columns)
			{
				if (col.VisibleIndex >= 0)
				{
					PropertyDefinition propDef = m_itemsTreeListOptions.Customizer.PropertyProvider.Definitions[col.FieldName];
					if (propDef != null)
					{
                        // A byte-array column is skipped without advancing iColIndex, matching the
                        // count made above.
                        if (propDef != null && propDef.DataType == PropertyDefinition.EDataType.kByteArrayDataType && FoundationRequestWrapper.ConvertPropertyDefinitionDataTypeToManaged(propDef.DataType) == typeof(byte[]))
                            continue;

                        dataArray[0, iColIndex] = propDef.DisplayName;
					}
					else
						dataArray[0, iColIndex] = string.Empty;
					iColIndex++;
				}
			}

			string currCounter = string.Empty;

			// Fills rows 1 onward depth-first and records each row's indent; the indent list is
			// then cached for IndentionList.
			SetValuesAndIndentions(currCounter, 0, m_ItemRevBomTreeList.Nodes, m_ItemRevBomTreeList, dataArray, indentionList, ref totalNodeCount);

			m_iIndentionList = indentionList;

			return dataArray;
		}

		/// <summary>
		/// Sets the values and indentions.
		/// </summary>
		/// <param name="strCounter">The STR counter.</param>
		/// <param name="iIndentValue">IN: Increases upon child node recursion. Updated value returned.</param>
		/// <param name="list">The tree node list.</param>
		/// <param name="treeList">The tree list.</param>
		/// <param name="objData">The string array for exporting data.</param>
		/// <param name="objIndentionIndex">The int array receiving the indent level of each row.</param>
		/// <param name="iNodesTraversed">The running count of rows written.</param>
		private void SetValuesAndIndentions(string strCounter, int iIndentValue, TreeListNodes list, TreeList treeList, string[,] objData, int[] objIndentionIndex, ref int iNodesTraversed)
		{
			// Writes each node in pre-order: its level number in column 0, its visible
			// non-byte-array values, then its children, with the shared iNodesTraversed counter
			// giving the next row. Example: root nodes A and B, where B has children C and D,
			// yield rows 1, 2, 2.1, 2.2 with indents 0, 0, 1, 1.
			int iCounter = 1;
			for (int i = 0; i < list.Count; ++i)
			{
				iNodesTraversed++;
				objData[iNodesTraversed, 0] = strCounter + iCounter;
				iCounter++;

				int j = 1;
				foreach (TreeListColumn objColForEach in treeList.Columns)
				{

                    PropertyDefinition pDef = m_itemsTreeListOptions.Customizer.PropertyProvider.Definitions[objColForEach.FieldName];
                    if (pDef != null && pDef.DataType == PropertyDefinition.EDataType.kByteArrayDataType && FoundationRequestWrapper.ConvertPropertyDefinitionDataTypeToManaged(pDef.DataType) == typeof(byte[]))
                        continue;

                    if (objColForEach.VisibleIndex >= 0)
                    {
                        if (list[i].GetValue(objColForEach.AbsoluteIndex) == null)
                        {
                            objData[iNodesTraversed, j] = string.Empty;
                        }
                        else if (objColForEach.Caption == Resource.IDS_ITEM_NUMBER_COLUMN_HEADER)
                        {
                            objData[iNodesTraversed, j] = "\"" + list[i].GetValue(objColForEach.AbsoluteIndex).ToString() + "\"";
                        }

                        else
                        {
                            objData[iNodesTraversed, j] = list[i].GetValue(objColForEach.AbsoluteIndex).ToString();
                        }
                           
                        // The indent is written once per visible column; a row with no visible
                        // value columns keeps the array's default of 0.
                        objIndentionIndex[iNodesTraversed] = iIndentValue;
                        j++;
                    }
                }

				if (list[i].HasChildren)
				{
					int iIndentValue2 = iIndentValue + 1;
					// iCounter was already advanced, so subtracting one gives this node's own
					// number as the prefix for its children.
					int iCounter2 = iCounter - 1;  
					string strCounter2 = strCounter + iCounter2 + ".";
					SetValuesAndIndentions(strCounter2, iIndentValue2, list[i].Nodes, treeList, objData, objIndentionIndex, ref iNodesTraversed);
				}
			}
		}

		#endregion

		private GridState State
		{
			get
			{
				// Returns the saved customizer state for the active view's family, or null when
				// the matching options object has not been created.
				if (m_activeView is ListBomView)
				{
					if (m_itemsGridOptions != null)
						return m_itemsGridOptions.Customizer.State;
				}
				else
				{
					if (m_itemsTreeListOptions != null)
						return m_itemsTreeListOptions.Customizer.State;
				}
				return null;
			}
		}
		
		protected void UpdateState()
		{
			if (m_activeView is ListBomView)
				UpdateStateFromGrid();
			else
				UpdateStateFromTree();
		}

		private string PersistentKeyTree
		{
			get
			{
				// Chooses the tree layout persistence key: a dedicated key in
				// add-from-change-order mode, the reference-designator key while those are shown,
				// the electrical key for the electrical tree context, and the mechanical key
				// otherwise. The null test is on the grid style, which OnViewStyleChanged assigns
				// together with the tree style.
				if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
					return ADD_BOM_FROM_CO_TREE_SERVICE_NAME;
				else
				{
					if (m_bomGridViewStyle != null)
					{
						if (this.m_showRefDes)
						{
							return SHOWREFDES_BOM_TREE_SERVICE_NAME;
						}
						else
						{
							if (m_bomTreeViewStyle.ContextName == MECHANICAL_BOM_TREE_SERVICE_NAME)
							{
								return MECHANICAL_BOM_TREE_SERVICE_NAME;
							}
							else if (m_bomTreeViewStyle.ContextName == ELECTRICAL_BOM_TREE_SERVICE_NAME)
							{
								return ELECTRICAL_BOM_TREE_SERVICE_NAME;
							}
							else
							{
								return MECHANICAL_BOM_TREE_SERVICE_NAME;
							}
						}
					}
					else
					{
						if (m_showRefDes)
							return SHOWREFDES_BOM_TREE_SERVICE_NAME;
						else
							return MECHANICAL_BOM_TREE_SERVICE_NAME;
					}
				}
			}
		}

		private string PersistentKeyGrid
		{
			get
			{
				// Same selection as PersistentKeyTree, but using the grid keys and the grid
				// context name.
				if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
					return ADD_BOM_FROM_CO_GRID_SERVICE_NAME;
				else
				{
					if (m_bomGridViewStyle != null)
					{
						if (this.m_showRefDes)
						{
							return SHOWREFDES_BOM_GRID_SERVICE_NAME;
						}
						else
						{
							if (m_bomGridViewStyle.ContextName == MECHANICAL_BOM_GRID_SERVICE_NAME)
							{
								return MECHANICAL_BOM_GRID_SERVICE_NAME;
							}
							else if (m_bomGridViewStyle.ContextName == ELECTRICAL_BOM_GRID_SERVICE_NAME)
							{
								return ELECTRICAL_BOM_GRID_SERVICE_NAME;
							}
							else
							{
								return MECHANICAL_BOM_GRID_SERVICE_NAME;
							}
						}
					}
					else
					{
						if (m_showRefDes)
							return SHOWREFDES_BOM_GRID_SERVICE_NAME;
						else
							return MECHANICAL_BOM_GRID_SERVICE_NAME;
					}
				}
			}
		}

		// This should return the ID's for the visible properties.
		private List<long> GetVisibleProperties()
		{
			// Maps each visible saved column, those with Index zero or above, other than
			// EntityIcon, to its property ID; null when no state exists.
			if (State == null)
				return null;

			List<long> visibleProps = new List<long>();
			foreach (GridState.GridColumnData gcd in State.Columns)
			{
				if (gcd.Index >= 0)
				{
					if (gcd.PropertyKey == "EntityIcon")
						continue;
					visibleProps.Add(ItemBomObjectType.GetIDForKey(gcd.PropertyKey));
				}
			}

			return visibleProps;
		}

		private void Initialize()
		{
			// Rebuilds the view list in a fixed order of tree, single list, then parts-only list,
			// with the tree as the active view, and refreshes the structure combo from it.
			m_bomViews.Clear();
			m_structureComboBox.Properties.SmallImages = m_structureImageList;

			// there should always be atleast one of these
			BaseBomView structViewObj = null;

			structViewObj = new TreeBomView(this);
			structViewObj.Image = FrameworkImages.GetImage(FrameworkImages.ImageIds16.Item_Structure_16);
			m_bomViews.Add(structViewObj);
			m_activeView = structViewObj;

			structViewObj = new SingleListBomView(this);
			structViewObj.Image = FrameworkImages.GetImage(FrameworkImages.ImageIds16.Item_Single_List_16);
			m_bomViews.Add(structViewObj);

			structViewObj = new PartsOnlyListBomView(this);
			structViewObj.Image = FrameworkImages.GetImage(FrameworkImages.ImageIds16.Item_Parts_Only_List_16);
			m_bomViews.Add(structViewObj);

			UpdateBomViewCombo();

			// Popup message to alert users that the list grid can't do a recursive open
			if (m_popupMsgControlSearch == null)
			{
				// The popup warning is created once, and only when Parent is an
				// ItemPreviewTabControl; it always starts hidden.
				ItemPreviewTabControl tabControl = Parent as ItemPreviewTabControl;
				if (tabControl != null)
				{
					m_popupMsgControlSearch = new PopupMessageBarThemed(tabControl);
					m_popupMsgControlSearch.Image = FrameworkImages.GetImage(FrameworkImages.ImageIds16.Item_Grey_16);
					m_popupMsgControlSearch.Message = Resource.ExpandAllWarning;
					m_popupMsgControlSearch.ResizeParent = false;
				}
			}

			HidePopupMsgControlSearch();	
		}

		internal void ActualizePopupMessageControl()
		{
			// Reruns the tree list's layout handler directly, with null event arguments.
			m_ItemRevBomTreeList_Layout(m_ItemRevBomTreeList, null);
		}

		private void ShowPopupMsgControlSearch()
		{
			// Shows the popup only if it exists and is hidden, and only while the tree options are
			// not populating unless m_ignoreGridPopulate overrides that; showing it clears both
			// m_canShowPopup and m_ignoreGridPopulate.
			if (m_popupMsgControlSearch != null && !m_popupMsgControlSearch.Visible)
			{
				if (!m_itemsTreeListOptions.IsPopulating || m_ignoreGridPopulate)
				{
					m_popupMsgControlSearch.Show();
					m_canShowPopup = m_ignoreGridPopulate = false;
				}
			}
        }

		private void HidePopupMsgControlSearch()
		{
			// m_canShowPopup is set back to true even when there is no popup or it was already
			// hidden.
			if (m_popupMsgControlSearch != null && m_popupMsgControlSearch.Visible)
			{
				m_popupMsgControlSearch.Hide();
			}
			m_canShowPopup = true;
		}
    }
}
