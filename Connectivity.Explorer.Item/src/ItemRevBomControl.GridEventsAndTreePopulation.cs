/*
 * Drives the BOM control's grid and tree: it sets up the on/off row filter combo, the structure
 * view combo and the status label, and it handles grid selection and mouse events. Grid selection
 * and tree selection both build an `m_bomSelectionContext` that is passed out through the
 * BomSelection events. Tree population adds top-level rows first and loads children lazily through
 * BuildNextLevelTree, which registers every node cookie in `m_cookieKeyToItemUIObjLookupTable`.
 * SaveAllBomRowsToLookupTables and RestoreTreeNodesSettings later use that table to rebuild the
 * path and master-key maps and to re-expand and refocus nodes. In compare mode,
 * RebuildDiffHandleList and RebuildDiffNodesList number the differing rows, and SetGridDiffIndex
 * and SetTreeDiffIndex move focus to a row chosen by that number. initializeOnOffFilterComboBox
 * must run before loadOnOffFilterPreference, which reads the index map it fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.Connectivity.WebServicesTools;


// The change-order service namespaces (Connectivity.ChangeOrder.Services[.Common]) are not imported: a namespace
// Connectivity.ChangeOrder would hide the ChangeOrder entity type from the change-order extension; nothing here uses them.
using Connectivity.Common;
using Connectivity.Common.BatchPlot;
using Connectivity.Common.Windows;
using Connectivity.Explorer.Admin;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Objects;

using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Framework.CO;
using static Connectivity.Explorer.Framework.GridDriver;
using Connectivity.Explorer.Framework.TreeDriver;
using Connectivity.Explorer.ManageObjects;
using Connectivity.Explorer.Package;
using Connectivity.Explorer.Package.ImportExport;

using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using static Connectivity.Services.Item.BOMLinkAndRevisions;

using Connectivity.Services.LifeCyclesAndRevisions;
using Connectivity.Services.LifeCyclesAndRevisions.StateProperties;

using Connectivity.Explorer.Framework.TreeDriver.ImageComboBoxEdit;
using Connectivity.Explorer.Framework.ExceptionManagement;
using Connectivity.Application.VaultBase;


using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Nodes;

using DocumentEntity = Connectivity.Services.Document.Entity;
using Entity = Connectivity.Services.ChangeOrder.Entity;

using Connectivity.ClientShared.Doc.Presentation.API;

namespace Connectivity.Explorer.Item
{
   public partial class ItemRevBomControl
    {
      //Add the corresponding filter types to this dictionary
      private void initializeOnOffFilterComboBox()
      {
         // The three images are added in the order 0, 1, 2, which is the image index given to the
         // ShowAll, ShowOnOnly and ShowOffOnly items below.
         m_onOffFilterImageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.FILTER_SHOWALL));
         m_onOffFilterImageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.PACKAGING_INCLUDE));
         m_onOffFilterImageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.PACKAGING_EXCLUDE));

         m_onOffRowFilterComboBox.Properties.SmallImages = m_onOffFilterImageList;

         // Items.Add returns the position of the new item, so `m_filterValueToIndex` maps each
         // filter value to its combo index. Running this twice would throw on the duplicate
         // dictionary keys.
         m_filterValueToIndex.Add(OnOffRowFilterBehavior.ShowAll, m_onOffRowFilterComboBox.Properties.Items.Add(new ImageComboBoxItem(Resource.IDS_BOM_ROW_FILTER_SHOW_ALL, OnOffRowFilterBehavior.ShowAll, 0)));
         m_filterValueToIndex.Add(OnOffRowFilterBehavior.ShowOnOnly, m_onOffRowFilterComboBox.Properties.Items.Add(new ImageComboBoxItem(Resource.IDS_BOM_ROW_FILTER_SHOW_ON, OnOffRowFilterBehavior.ShowOnOnly, 1)));
         m_filterValueToIndex.Add(OnOffRowFilterBehavior.ShowOffOnly, m_onOffRowFilterComboBox.Properties.Items.Add(new ImageComboBoxItem(Resource.IDS_BOM_ROW_FILTER_SHOW_OFF, OnOffRowFilterBehavior.ShowOffOnly, 2)));
      }
      private void loadOnOffFilterPreference()
      {
         // The preference holds the enum name as text and defaults to "ShowAll" when absent. A
         // stored name that is not an OnOffRowFilterBehavior member makes Enum.Parse throw, and an
         // unmapped value makes the dictionary lookup throw.
         string onOffFilterPrefValue = Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationPreferences.Get(ITEM_REV_BOM_CONTROL_CATEGORY, ON_OFF_FILTER_VALUE_PREFERENCE, OnOffRowFilterBehavior.ShowAll.ToString());
         OnOffRowFilterBehavior onOffFilterPref = (OnOffRowFilterBehavior)Enum.Parse(typeof(OnOffRowFilterBehavior), onOffFilterPrefValue);
         m_onOffRowFilterComboBox.SelectedIndex = m_filterValueToIndex[onOffFilterPref];
      }


      protected void UpdateBomViewCombo()
      {
         // Every view is reset, including any tree view that is left out of the combo below.
         ResetViews();

         m_structureComboBox.Properties.Items.Clear();
         m_structureImageList.Images.Clear();

         for (int i = 0; i < m_bomViews.Count; i++)
         {
            BaseBomView bomView = m_bomViews[i];
            // While reference designators are shown, tree views are not offered as a structure
            // choice.
            if (m_showRefDes && bomView is TreeBomView)
            {
               continue;
            }
            BomViewImageComboBoxItem item = new BomViewImageComboBoxItem(bomView);
            m_structureImageList.Images.Add(bomView.Image);
            // With views [tree, grid] and reference designators shown, the tree at i=0 is skipped
            // and the grid at i=1 gets ImageIndex 0, the first image added to the list.
            if (m_showRefDes)
               item.ImageIndex = i - 1;
            else
               item.ImageIndex = i;
            m_structureComboBox.Properties.Items.Add(item);
         }
      }
      protected void ResetViews()
      {
         foreach (BaseBomView bomView in m_bomViews)
         {
            bomView.Reset();
         }
      }
      private void UpdateStatus()
      {
         // Does nothing when status display is turned off, so the label keeps its last text.
         if (m_displayStatus == false) return;

         int treeRowCount = 0;
         int gridRowCount = 0;
         int filteredCount = 0;
         // The active view type decides whether the manager counts tree rows. The format string
         // receives the tree, grid and filtered counts as arguments 0, 1 and 2.
         m_bomUIMgr.GetItemCounts(m_activeView is TreeBomView, out gridRowCount, out filteredCount, out treeRowCount);

         string displayFormat = Resource.IDS_ASSIGN_UPDATE_ITEM_STATUS;
         m_statusLabel.Text = string.Format(displayFormat, treeRowCount, gridRowCount, filteredCount);
      }

      private void SetFormFont()
      {
         // The system icon-title font is applied to both the normal and drop-down appearances of
         // the shared style controller, so controls bound to it pick it up.
         Font font = Connectivity.Common.SystemFonts.IconTitleFont;
         m_styleController.Appearance.Font = font;
         m_styleController.AppearanceDropDown.Font = font;
      }

      private void UpdateStateFromGrid()
      {
         // Copies the grid driver's customizer state onto the tree driver; UpdateStateFromTree
         // performs the opposite copy.
         m_itemsTreeListOptions.Customizer.State = m_itemsGridOptions.Customizer.State;
      }

      private void SetGridDiffIndex(int index)
      {
         // Callers pass a 1-based position that is stored 0-based; for example, 3 becomes 2. A
         // value of 0 or less gives -1, which only sets the index and refreshes.
         m_gridDiffIndex = index - 1;
         m_itemsGridOptions.DiffIndex = m_gridDiffIndex;
         if (m_gridDiffIndex >= 0)
         {
            List<ItemUIObject> diffRowlist = m_bomUIMgr.DiffRowList;

            // When the diff list has fewer entries than requested, the method returns here without
            // the refresh below.
            if (diffRowlist.Count < index) return;


            // Scans the data rows in view order for the row whose DiffIndex matches and that is
            // still in the diff list. It focuses that row and reports its diff state through
            // BomNavigationMessage.
            for (int i = 0; i < this.m_ItemRevBomGridView.DataRowCount; i++)
            {
               DataRowView row = this.m_ItemRevBomGridView.GetRow(i) as DataRowView;
               ItemUIObject itemUI = m_rowToItemUIObjLookupTable[row.Row] as ItemUIObject;
               if (itemUI.DiffIndex == m_gridDiffIndex
                     && diffRowlist.Contains(itemUI))
               {
                  this.m_itemsGridOptions.SetFocus(itemUI);
                  if (itemUI == null
                     || BomNavigationMessage == null)
                  {
                     break;
                  }
                  ItemUIObject.ItemUIDiffStates diffState = itemUI.DiffState;
                  BomNavigationMessage(this, new BomNavigationMessageArgs(diffState));
                  break;
               }
            }
         }
         // Refresh repaints the grid and RefreshDataSource reloads it from its source, so the new
         // DiffIndex on the grid options shows.
         this.m_ItemRevBomGridControl.Refresh();
         this.m_ItemRevBomGridControl.RefreshDataSource();
      }
      public void RebuildDiffHandleList()
      {
         // Numbers the differing rows 0, 1, 2, ... in the grid's current row order. For example,
         // rows with keys A, B, C and a diff list {A, C} give A=0 and C=1, and DiffRowList becomes
         // [A, C]. Rows not in the list keep whatever DiffIndex they had.
         int diffIndex = 0;
         List<ItemUIObject> diffRowlist = new List<ItemUIObject>();
         List<string> diffList = m_bomUIMgr.DiffItemNumList;
         for (int i = 0; i < this.m_ItemRevBomGridView.DataRowCount; i++)
         {
            DataRowView row = this.m_ItemRevBomGridView.GetRow(i) as DataRowView;
            // Every grid row is expected to have an entry in `m_rowToItemUIObjLookupTable`.
            ItemUIObject itemUI = m_rowToItemUIObjLookupTable[row.Row] as ItemUIObject;
            string key = itemUI.Key;
            if (diffList.Contains(key))
            {
               itemUI.DiffIndex = diffIndex;
               diffRowlist.Add(itemUI);
               diffIndex++;
            }
         }
         m_bomUIMgr.DiffRowList = diffRowlist;
      }
      public void RebuildDiffNodesList()
      {
         // Renumbers the tree's diff nodes in traversal order, keeping only nodes already in
         // `m_treeDiffNodesList`. The old list is replaced; it becomes empty when the tree has no
         // nodes or no diff nodes were recorded.
         int diffIndex = 0;
         List<TreeListNode> diffNodelist = new List<TreeListNode>();
         int nodeCount = 0;

         if (m_ItemRevBomTreeList.Nodes.Count > 0)
         {
            // Counts the descendants of the first top-level node only, which bounds the number of
            // MoveNext steps taken below.
            NodeCount(m_ItemRevBomTreeList.Nodes[0], ref nodeCount);

            TreeListNode rootNode = m_ItemRevBomTreeList.MoveFirst();

            if (m_treeDiffNodesList.Count > 0)
            {
               for (int i = 0; i < nodeCount; i++)
               {
                  rootNode = m_ItemRevBomTreeList.MoveNext();
                  if (m_treeDiffNodesList.Contains(rootNode))
                  {
                     ItemUIObject itemUI = rootNode.Tag as ItemUIObject;
                     itemUI.DiffIndex = diffIndex;
                     diffNodelist.Add(rootNode);
                     diffIndex++;
                  }
               }
            }
         }
         m_treeDiffNodesList = diffNodelist;
      }
      private void NodeCount(TreeListNode node, ref int nodeCount)
      {
         // Recursively adds the number of direct children at every level, so the total is all
         // descendants, not counting the node itself. For example, a root with 2 children, one of
         // which has 3 children, gives 3 + 2 = 5.
         foreach (TreeListNode childNode in node.Nodes)
         {
            if (childNode.Nodes.Count > 0)
            {
               NodeCount(childNode, ref nodeCount);
            }
         }

         nodeCount += node.Nodes.Count;
      }

      private void BuildSelectionContextFromGrid()
      {
         // A context is built only for a focused item that has an ItemRevision, outside compare
         // mode. Otherwise `m_bomSelectionContext` keeps its previous value.
         ItemUIObject selectedItemUIObj = m_itemsGridOptions.GetFocusedObject() as ItemUIObject;
         if (selectedItemUIObj != null
            && selectedItemUIObj.ItemRevision != null &&
            !this.CompareMode)
         {
            if (!selectedItemUIObj.IsBOMComponent && !selectedItemUIObj.IsItemRevision)
            {
               throw new Exception("ItemUIObject does not contain either ItemRevision or BomComponent");
            }
            m_bomSelectionContext = new BomSelectionContext();
            m_bomSelectionContext.SelectedItemUIObj = selectedItemUIObj;
            if (selectedItemUIObj.Parent != null)
            {
               m_bomSelectionContext.SelectionParent = selectedItemUIObj.Parent;
            }
            // Grid selections carry no root and use -1 as the selection index, unlike tree
            // selections, which record the position among siblings.
            m_bomSelectionContext.Root = null;
            m_bomSelectionContext.SelectionIndex = -1;
            m_bomSelectionContext.SelectedItemQty = selectedItemUIObj.GetQuantity(m_itemDataMgr);
         }
      }

      private void m_itemsGridOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // The context is dropped in compare mode, in edit mode on a non-editable version, and
         // unless exactly one row is selected. Listeners may therefore receive a null context.
         int[] SelectedRows = m_ItemRevBomGridView.GetSelectedRows();

         if (CompareMode
            || (!this.m_isEditableVersion && m_mode == ComponentMode.EDIT_MODE)
            || (SelectedRows == null || (SelectedRows.Length != 1)))
         {
            m_bomSelectionContext = null;
         }
         else
         {
            BuildSelectionContextFromGrid();
         }

         if (BomSelection != null)
         {
            // BomSelection receives the single-row context, and BomSelectionChanged receives the
            // whole selection set.
            BomSelection(this, new BomSelectionEventArgs(m_bomSelectionContext));
         }

         if (BomSelectionChanged != null)
         {
            BomSelectionChanged(this, new BomSelectionChangedEventArgs(BomSelectionSet));
         }
      }
      private void m_itemsGridOptions_CellValueChanged(BomGridDriver sender, CellValueChangedEventArgs e)
      {
         ItemUIObject itemUIOobj = m_itemsGridOptions.GetRowExplorerObject(e.RowHandle) as ItemUIObject;
         string FieldName = e.Column.FieldName;
      }
      private void m_itemsGridOptions_MouseDown(object sender, MouseEventArgs e)
      {
         Point point = new Point(e.X, e.Y);
         GridHitInfo hitInfo = m_ItemRevBomGridView.CalcHitInfo(point);
         // Remembers whether the press landed on the group panel or a group column, so the
         // matching MouseUp does nothing for those clicks.
         m_ignoreMouseUp = hitInfo.InGroupColumn || hitInfo.InGroupPanel;
      }
      private void m_itemsGridOptions_MouseUp(object sender, MouseEventArgs e)
      {
         if (m_ignoreMouseUp) return;

         Point point = new Point(e.X, e.Y);
         GridHitInfo hitInfo;
         // The hit test is recomputed at the release point rather than reusing the one taken on
         // MouseDown.
         hitInfo = m_ItemRevBomGridView.CalcHitInfo(point);

         // Handle left mouse button clicks on AddTo CO column.
         if ((Mode == ComponentMode.ADD_FROM_CO_MODE)
            && (e.Button == MouseButtons.Left)
            && (hitInfo.Column != null)
            && (hitInfo.Column.FieldName.Equals("EntityIcon")))
         {
            // Get the current item and set the properties.
            ItemUIObject itemUIObj = m_itemsGridOptions.GetRowExplorerObject(m_ItemRevBomGridView.FocusedRowHandle) as ItemUIObject;
            // Works on the focused row, not the hit row. AddToCO toggles between YES and NO, and
            // any other value is left unchanged. ReplaceObject and Apply then push the change back
            // into the grid.
            if (itemUIObj != null)
            {
               if (itemUIObj.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.NO)
               {
                  itemUIObj.ItemRevision.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.YES;
               }
               else if (itemUIObj.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.YES)
               {
                  itemUIObj.ItemRevision.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.NO;
               }
               m_itemsGridOptions.ReplaceObject(itemUIObj, itemUIObj, false);
               m_itemsGridOptions.Apply();
            }
         }
         // Handle right click
         else if (e.Button == MouseButtons.Right)
         {
            point = m_ItemRevBomGridControl.PointToScreen(point);

            // A right click on a column or band header outside compare mode focuses the grid,
            // updates state and records the column for header commands. It then returns without
            // showing a row menu.
            if (hitInfo.InColumn || hitInfo.HitTest == GridHitTest.BandHeader)
            {
               if (!this.CompareMode)
               {
                  m_ItemRevBomGridControl.Focus();

                  UpdateState();
                  m_currGridColumn = hitInfo.Column;
                  return;
               }
            }

            // Handle right click and make sure that the user
            // clicked on a grid row and not on the column headers.
            if (hitInfo.InRow)
            {
               // Menu choice in order: with no provider and reference designators shown, the
               // go-to-folder menu. With a provider and a selection context, the BOM menu, but
               // only when the provider is an EditCreateForm. Otherwise, outside add-from-CO mode,
               // the BOM menu. In add-from-CO mode with nothing chosen yet, the related-item menu.
               ExplorerContextMenu menu = null;

               // If no context menu provider was passed in, 
               // then simply exit without showing the popup menu
               // EXCEPT if this bomgrid is showing the refdesignator panel or of we are in add related item mode.
               if (m_contextMenuProvider == null && ShowRefDesignators)
               {
                  menu = CommandManager.CreateContextMenu(this, ExplorerApp.Application.CommandConfiguration, "Item.GoToFolderContextMenu");
               }
               else if (m_contextMenuProvider != null && m_bomSelectionContext != null)
               {
                  if (m_contextMenuProvider is EditCreateForm)
                     menu = CommandManager.CreateContextMenu(this, ExplorerApp.Application.CommandConfiguration, m_bomContextMenu);
               }
               else if (Mode != ComponentMode.ADD_FROM_CO_MODE)
               {
                  menu = CommandManager.CreateContextMenu(this, ExplorerApp.Application.CommandConfiguration, m_bomContextMenu);
               }

               if (menu == null && Mode == ComponentMode.ADD_FROM_CO_MODE)
               {
                  menu = CommandManager.CreateContextMenu(this, ExplorerApp.Application.CommandConfiguration, "ItemForCO.AddRelatedItemGridViewMenu");
               }
               if (menu != null)
               {
                  menu.ShowPopup(Cursor.Position);
                  // Need to unfocus the row so that the row selection rectangle 
                  // is removed after the context menu closes.
                  menu.CloseUp += new System.EventHandler(GridViewMenu_CloseUp);
                  menu.Dispose();
               }
            }
         }
      }

      private void GridViewMenu_CloseUp(object sender, EventArgs e)
      {
         // Resets the focus-row override to Int32.MinValue and drops any selection override, so
         // normal focus and selection apply once the menu closes.
         m_itemsGridOptions.OverrideFocusRowHandle = Int32.MinValue;
         if (this.m_itemsGridOptions.SelectionSet != null)
         {
            this.m_itemsGridOptions.SelectionSet.OverrideSelection = null;
         }
      }

      private void m_itemsGridOptions_PopulateComplete(object sender, EventArgs e)
      {
         // Diff rows are renumbered only after a SETCOMPARETO data change in compare mode, because
         // that is when the row set being compared changes.
         if (this.CompareMode
            && this.m_dataChangeType == DataChangedEventArgs.DataChangedType.SETCOMPARETO)
         {
            RebuildDiffHandleList();
         }

         IExplorerObject focusedObj = null;
         // A saved previous selection is used once and then cleared. Otherwise the current focused
         // object is reselected, so the selection survives repopulation.
         if (m_prevSelection != null)
         {
            focusedObj = m_prevSelection;
            m_prevSelection = null;
         }
         else
         {
            focusedObj = m_itemsGridOptions.GetFocusedObject();
         }

         if (focusedObj != null)
         {
            m_itemsGridOptions.SetSelection(focusedObj, null);
         }

         if (this.BomNavigationSetup != null && m_isBomNavigationSetUp)
         {
            // Reports the number of diff rows, with -1 as the second argument, once navigation has
            // been set up.
            BomNavigationSetup(this,
               new BomNavigationSetupArgs(m_bomUIMgr.DiffRowList.Count, -1));
         }
      }

      private void UpdateStateFromTree()
      {
         m_itemsGridOptions.Customizer.State = m_itemsTreeListOptions.Customizer.State;
      }
      private void PopulateTree()
      {
         // The focus handler is detached while nodes are cleared and re-added and is reattached at
         // the end, so rebuilding does not raise selection handling. The scroll position is saved
         // so it can be restored afterwards.
         m_ItemRevBomTreeList.FocusedNodeChanged -= this.m_ItemRevBomTreeList_FocusedNodeChanged;
         int topVisibleNodeIndex = this.m_ItemRevBomTreeList.TopVisibleNodeIndex;

         this.m_itemsTreeListOptions.ClearObjects();
         // The node lookups are replaced with fresh dictionaries, so nodes from the previous
         // population are not carried over.
         m_treeNodeLookupTable = new Dictionary<long, List<TreeListNode>>();
         this.m_pathToNode = new Dictionary<String, TreeListNode>();
         this.m_cookieKeyToItemUIObjLookupTable = new Dictionary<long, ItemUIObject>();
         m_expandedTreeNodesByKey.Clear();

         List<ItemUIObject> data = this.m_bomUIMgr.GetTreeData();

         m_dataModelTree = ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] as ItemBomObjectType;
         m_dataModelTree.Context = PersistentKeyTree;
         m_itemsTreeListOptions.SetContext(m_dataModelTree.PropertyProvider, null, true);
         long rootNodeCookie = -1;

         m_treeDiffKeysList.Clear();

         foreach (ItemUIObject itemUIObj in data)
         {
            long rowTableKey = m_itemsTreeListOptions.AddObject(itemUIObj, -1, itemUIObj.GetImageInfo(m_itemDataMgr));
            // Each top-level object gets an empty header entry with the home image, the same as
            // BuildNextLevelTree adds to children that have children of their own.
            m_itemsTreeListOptions.AddHeader(rowTableKey, string.Empty, FrameworkImages.GetImageInfo(FrameworkImages.ImageIds16.HOME));
            this.m_cookieKeyToItemUIObjLookupTable.Add(rowTableKey, itemUIObj);

            // Only the first top-level object's key is kept, and it is the node expanded after
            // population.
            if (rootNodeCookie == -1)
            {
               rootNodeCookie = rowTableKey;
            }

            // The cloaked-row flags are cleared and the warning re-evaluated for each top-level
            // object; BuildNextLevelTree sets the flags when it skips cloaked children.
            m_hasCloakedOffRows = false;
            m_hasCloakedOnRows = false;
            showCloakedWarningBasedOnRowFilter();
         }

         if (m_itemsTreeListOptions != null)
         {
            this.m_itemsTreeListOptions.Apply();
         }

         // Diff keys are turned into tree nodes only after Apply, when the nodes for those keys
         // exist.
         m_treeDiffNodesList = new List<TreeListNode>();

         for (int i = 0; i < m_treeDiffKeysList.Count; i++)
         {
            m_treeDiffNodesList.Add(this.m_itemsTreeListOptions.GetTreeNodeFromKey(m_treeDiffKeysList[i]));
         }

         if (this.Mode.IsEditOrNewMode() && !CompareMode)
         {
            // In edit or new mode outside compare mode, the current child order is saved after
            // population.
            this.SaveChildIIDsOrder();
         }

         if (rootNodeCookie != -1)
         {
            // Expansion is deferred through an async void call, so PopulateTree carries on
            // immediately and restores the scroll position before the root is expanded.
            TreeListNode rootNode = m_itemsTreeListOptions.GetTreeNodeFromKey(rootNodeCookie);

            //Expand first level nodes asynchronously
            ExpandNodeWhenTreeReady(rootNode);
         }

         this.m_ItemRevBomTreeList.TopVisibleNodeIndex = topVisibleNodeIndex;
         m_ItemRevBomTreeList.FocusedNodeChanged += this.m_ItemRevBomTreeList_FocusedNodeChanged;
      }

      public void ClearContents()
      {
         m_itemsTreeListOptions.ClearObjects();
         m_expandedTreeNodesByKey.Clear();

         // The grid is cleared only when its data source is a DataTable. The revision, date,
         // structure and filter controls are disabled in every case.
         DataTable dt = m_ItemRevBomGridControl.DataSource as DataTable;
         if (dt != null)
            ClearGrid();

         m_itemRevisionSelectionDropDownControl.Enabled = false;
         m_datePicker.Enabled = false;
         m_structureComboBox.Enabled = false;
         m_onOffRowFilterComboBox.Enabled = false;
      }

      //Expand first level nodes asynchronously
      private async void ExpandNodeWhenTreeReady(TreeListNode rootNode)
      {
         // A missing root node means there is nothing to expand.
         if (rootNode == null) return;

         // When started on the UI thread, the code after this await resumes on it, so Expanded is
         // set on the UI thread.
         await WaitUntilTreePopulated();

         // Prevent error when user closes the panel while BOM is populating, but before BOM is done populating. 
         if (!IsDisposed)
         {
            rootNode.Expanded = true;
         }
      }

      private Task WaitUntilTreePopulated()
      {
         // Runs on a thread-pool thread and spins for at most 1000 ms waiting for population to
         // finish. After the timeout it returns anyway; for example, if population takes 3 s, the
         // wait ends after 1 s and the root is expanded while still populating.
         return Task.Run(() =>
         {
            if (m_itemsTreeListOptions.IsPopulating)
            {
               SpinWait.SpinUntil(() => !m_itemsTreeListOptions.IsPopulating, 1000);
            }

            return;
         });
      }

      //to populate BOM row's child rows
      private void BuildNextLevelTree(long cookie, ItemUIObject currItem, List<long> treeDiffKeysList, bool expandAll, Dictionary<long, ItemUIObject> cookieKeyToItemUIObjLookupTable)
      {
         // Adds one level of children under the node with the given cookie, or the whole subtree
         // when expandAll or compare mode is on. It stops as soon as the worker thread reports a
         // pending cancellation.
         if (currItem == null) return;

         if (m_workerThread.CancellationPending)
         {
            return;
         }

         List<ItemUIObject> childrenList = currItem.GetChildren();
         if (!expandAll)
         {
            // Children are fetched lazily: when none are loaded but the row says it has children,
            // the manager loads them with BOM and reference-designator options for the selected
            // date and BOM type.
            if (childrenList == null || !childrenList.Any())
            {
               if (currItem.BomRow.CldHasCldren)
               {
                  List<ItemIterationDependency> refDesignatorLinks;
                  BOMLinkAndRevisions.BOMViewEditOptions options = BOMLinkAndRevisions.BOMViewEditOptions.BillOfMaterial
                     | BOMLinkAndRevisions.BOMViewEditOptions.ReferenceDesignator;

                  m_bomUIMgr.CreateChildrenTree(m_itemDataMgr, this.Mode, currItem, this.CurrentlySelectedBOMDate, CurrentlySelectedBOMType, options, out refDesignatorLinks);

                  if (m_bomUIMgr.Links != null)
                  {
                     // New reference-designator links are merged into the manager's links with
                     // Union, which removes duplicates. The merge happens only when the manager
                     // has a link list.
                     Links = m_bomUIMgr.Links.Union(refDesignatorLinks ?? Enumerable.Empty<ItemIterationDependency>()).ToList();
                  }
                  childrenList = currItem.GetChildren();
               }
            }
         }

         // exit if there are no children
         if (childrenList == null || !childrenList.Any()) return;

         foreach (ItemUIObject childItemUIObj in childrenList)
         {
            if (m_workerThread.CancellationPending)
            {
               // On cancellation mid-loop, the caller's cookie table is emptied so a partly built
               // level is not used.
               cookieKeyToItemUIObjLookupTable.Clear();
               return;
            }

            // Cloaked rows are never added and their subtrees are not walked. Cloaked item
            // revisions set the on or off flag according to BOM inclusion, while cloaked BOM
            // components always count as off.
            if ((childItemUIObj.IsItemRevision && childItemUIObj.ItemRevision.ItemRevision.IsCloaked))
            {
               if (childItemUIObj.GetIsIncludedInBOM(m_itemDataMgr))
               {
                  m_hasCloakedOnRows = true;
               }
               else
               {
                  m_hasCloakedOffRows = true;
               }
               continue;
            }
            else if (!childItemUIObj.IsItemRevision && childItemUIObj.BOMComponent.BOMComponent.IsCloaked)
            {
               m_hasCloakedOffRows = true;
               continue;
            }

            long childCookie = this.m_itemsTreeListOptions.AddObject(childItemUIObj, cookie, childItemUIObj.GetImageInfo(m_itemDataMgr));
            // The indexer, rather than Add, overwrites any earlier entry for the same cookie
            // instead of throwing.
            cookieKeyToItemUIObjLookupTable[childCookie] = childItemUIObj;

            if (!expandAll
               && childItemUIObj.BomRow.CldHasCldren
               && (!CompareMode))
            {
               // Outside compare mode and expand-all, a child with children gets a header entry
               // and its own children are loaded later, when it is reached again through this
               // method.
               this.m_itemsTreeListOptions.AddHeader(childCookie, string.Empty, FrameworkImages.GetImageInfo(FrameworkImages.ImageIds16.HOME));
            }

            if (this.CompareMode && childItemUIObj.DiffIndex >= 0)
            {
               // A child's cookie is appended only when the list is still shorter than the child's
               // DiffIndex or the slot at that index holds -1. For example, a list of 2 keys and
               // DiffIndex 2 appends the key as the third entry.
               if (treeDiffKeysList.Count <= childItemUIObj.DiffIndex
                  || treeDiffKeysList[childItemUIObj.DiffIndex] == -1)
               {
                  treeDiffKeysList.Add(childCookie);
               }
            }

            if (expandAll || this.CompareMode)
            {
               // Recursion happens only for expand-all or compare mode, so compare mode always
               // builds the full tree for diff navigation.
               BuildNextLevelTree(childCookie, childItemUIObj, treeDiffKeysList, expandAll, cookieKeyToItemUIObjLookupTable);
            }
         }
      }

      private void RestoreTreeNodesSettings()
      {
         // Capture new information and populate new lookup tables
         this.SaveAllBomRowsToLookupTables();

         // Expand all nodes as they should be
         foreach (String nodePath in this.m_expandedNodePaths)
         {
            TreeListNode expandedTreeListNode;

            // Saved paths with no matching node in the new tree are skipped, and nodes already
            // expanded are left alone.
            if (this.m_pathToNode.TryGetValue(nodePath, out expandedTreeListNode)
                && !expandedTreeListNode.Expanded)
            {
               expandedTreeListNode.Expanded = true;
            }
         }

         TreeListNode focusedNode;

         // Focus is moved only when a focused path was saved and still exists; the selection is
         // cleared first so only that node is selected.
         if (!string.IsNullOrEmpty(m_focusedNodePath) && m_pathToNode.TryGetValue(m_focusedNodePath, out focusedNode))
         {
            this.m_ItemRevBomTreeList.ClearSelection();
            this.m_ItemRevBomTreeList.SetFocusedNode(focusedNode);
         }
      }

      private void SaveAllBomRowsToLookupTables()
      {
         // Builds both lookups from every cookie registered during population. The path map keeps
         // one node per path, while the master-key map collects every node showing the same master
         // key.
         if (m_cookieKeyToItemUIObjLookupTable != null)
         {
            // Only the master-key table is emptied here; path entries are overwritten key by key
            // in AddNodeToLookupTables.
            this.ClearLookupTables(); // Clear node lookup tables

            foreach (KeyValuePair<long, ItemUIObject> row in m_cookieKeyToItemUIObjLookupTable)
            {
               long key = row.Key;
               ItemUIObject itemUIObj = row.Value;
               long masterKey = itemUIObj.MasterKey;

               TreeListNode node = this.m_itemsTreeListOptions.GetTreeNodeFromKey(key);

               // Set node and path then save to lookup tables.
               String nodePath = getNodePath(node);
               this.AddNodeToLookupTables(node, masterKey, nodePath);
            }
         }
      }

      private void AddNodeToLookupTables(TreeListNode node, Int64 masterKey, String nodePath)
      {
         // A later node with the same path replaces the earlier one in the path map.
         this.m_pathToNode[nodePath] = node;

         List<TreeListNode> nodes;

         if (this.m_treeNodeLookupTable.ContainsKey(masterKey))
         {
            // Get existing collection and add the node
            nodes = this.m_treeNodeLookupTable[masterKey];
            nodes.Add(node);
         }
         else
         {
            // Create a new collection containing the treenode and add it to the dictionary
            nodes = new List<TreeListNode>();
            nodes.Add(node);
            this.m_treeNodeLookupTable.Add(masterKey, nodes);
         }
      }

      private void ClearLookupTables()
      {
         this.m_treeNodeLookupTable.Clear();
      }
      private bool IsValidQty(string qtyString)
      {
         // Null or empty text is invalid. Conversion uses the current culture, any conversion
         // failure returns false and negative values are rejected, while zero is valid. For
         // example, "2.5" gives true and "-1" gives false.
         if (string.IsNullOrEmpty(qtyString)) return false;

         double qty = -1;

         try
         {
            qty = Convert.ToDouble(qtyString);
         }
         catch
         {
            return false;
         }

         if (qty < 0) return false;

         return true;
      }

      private void SetTreeDiffIndex(int index)
      {
         // Takes a 1-based position like SetGridDiffIndex; for example, 1 selects
         // `m_treeDiffNodesList[0]`. A position beyond the list makes the indexer throw.
         m_treeDiffIndex = index - 1;

         this.m_itemsTreeListOptions.DiffIndex = m_treeDiffIndex;
         if (m_treeDiffIndex >= 0)
         {
            TreeListNode node = m_treeDiffNodesList[m_treeDiffIndex];
            if (node != null)
            {
               this.m_itemsTreeListOptions.SetFocus(node);
               ItemUIObject itemUI = node.Tag as ItemUIObject;
               // After focusing the node, the driver's DiffIndex is set to the node's own
               // DiffIndex, which RebuildDiffNodesList may have renumbered.
               this.m_itemsTreeListOptions.DiffIndex = itemUI.DiffIndex;

               if (itemUI != null
                  && BomNavigationMessage != null)
               {
                  ItemUIObject.ItemUIDiffStates diffState = itemUI.DiffState;
                  BomNavigationMessage(this, new BomNavigationMessageArgs(diffState));

               }
            }
         }
         this.m_ItemRevBomTreeList.Refresh();
      }

      private void BuildSelectionContextFromTree()
      {
         TreeListNode selectedNode = null;
         // An override node, when set, takes precedence over the tree's first selected node.
         if (m_overrideTreeListNode == null)
         {
            DevExpress.XtraTreeList.TreeListMultiSelection selectedNodes = this.m_ItemRevBomTreeList.Selection;
            selectedNode = selectedNodes[0];
         }
         else
         {
            selectedNode = m_overrideTreeListNode;
         }

         if (selectedNode == null)
         {
            return;
         }

         ItemUIObject selectedItemUIObj = selectedNode.Tag as ItemUIObject;
         if (selectedItemUIObj == null)
         {
            return;
         }
         ItemRevision itemRev = selectedItemUIObj.ItemRevision != null ? selectedItemUIObj.ItemRevision.ItemRevision : null;

         TreeListNode parentNode = selectedNode.ParentNode;
         TreeListNode rootNode = selectedNode.RootNode;
         // The selection index is the node's position among its siblings and stays 0 for a
         // top-level node.
         int selectionIndex = 0;
         if (parentNode != null)
         {
            TreeListNodes nodes = parentNode.Nodes;
            selectionIndex = nodes.IndexOf(selectedNode);
         }
         // Items with neither a revision nor a BOM component are rejected with an exception before
         // any context is built.
         if (!selectedItemUIObj.IsItemRevision && !selectedItemUIObj.IsBOMComponent)
         {
            throw new Exception("ItemUIObject does not contain either ItemRevision or BomComponent");
         }
         m_bomSelectionContext = new BomSelectionContext();
         m_bomSelectionContext.SelectedItemUIObj = selectedItemUIObj;
         m_bomSelectionContext.SelectionParent = parentNode != null ? (ItemUIObject)parentNode.Tag : null;
         m_bomSelectionContext.Root = rootNode != null ? (ItemUIObject)rootNode.Tag : null;
         m_bomSelectionContext.SelectionIndex = selectionIndex;

         // The quantity arrives here as text and is parsed back into a double using the current
         // culture, matching the culture ToString used.
         Object qty = selectedItemUIObj.GetQuantity(m_itemDataMgr).ToString();
         if (qty == null) return;
         if (qty.GetType() == Type.GetType("System.Double"))
         {
            m_bomSelectionContext.SelectedItemQty = (double)qty;
         }
         else
         {
            m_bomSelectionContext.SelectedItemQty = double.Parse(qty.ToString());
         }
      }
   }
}
