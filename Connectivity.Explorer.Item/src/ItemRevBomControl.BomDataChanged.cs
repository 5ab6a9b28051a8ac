/*
 * Keeps the BOM tree and grid views in step with the changes that the BOM UI manager reports.
 * m_bomUIMgr_DataChangedListener branches on the change type. A new item revision or compare-to
 * target resets the diff state and repopulates the active view. Quantity, position number,
 * property value, order, item number, inclusion, add and delete changes instead edit cells of the
 * affected nodes, which are mostly found through m_treeNodeLookupTable, and most of these branches
 * also set m_blnDirty. ViewModeToContext and UpdateCustomizer derive the grid and tree customizer
 * context names from the active view, and SaveChildIIDsOrder records the top-level child order
 * that the delete branch checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Security.Principal;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;
using Autodesk.DataManagement.Client.Framework.Forms.UI;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Structures;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Document.Gui;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.ChangeOrderService;
using System.Windows.Forms.VisualStyles;
using DevExpress.XtraGrid;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.Request.Runtime;
using Connectivity.Explorer.Foundation.WindowsUI.PropertyEditors;
using Connectivity.Request.Document;
using Connectivity.Request.Item;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraTreeList.LayoutAnalyzer;
using DevExpress.XtraGrid.Views.Base;
using Connectivity.Explorer.Foundation;
using Connectivity.ClientShared.Doc.Presentation.API.FileBrowser;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl
    {
        /// <summary>
        /// Builds a context name from the tree style's context name. It first strips BOM_TREE,
        /// "ShowRefDes" and "PartsOnly", then appends "PartsOnly" for a parts-only list,
        /// "ShowRefDes" for a list view with m_showRefDes set, and finally BOM_TREE or BOM_GRID.
        /// For example, base name X plus BOM_TREE, in a ListBomView that is not a
        /// PartsOnlyListBomView and has ref des shown, gives X + "ShowRefDes" + BOM_GRID.
        /// </summary>
        private string ViewModeToContext()
        {
            // Without both styles there is no base name to work from, so null is returned;
            // UpdateCustomizer checks the same condition before calling.
            if (m_bomGridViewStyle == null || m_bomTreeViewStyle == null)
            {
                return null;
            }

            // Replace removes every occurrence, so stripping first keeps suffixes from stacking up
            // when the stored name already carries some of them.
            string context = m_bomTreeViewStyle.ContextName.Replace(BOM_TREE, "");
            context = context.Replace("ShowRefDes", "");
            context = context.Replace("PartsOnly", "");
            if (m_activeView is PartsOnlyListBomView)
            {
                context += "PartsOnly";
            }
            if (m_activeView is ListBomView && m_showRefDes)
            {
                context += "ShowRefDes";
            }
            // The last suffix tells tree from grid; UpdateCustomizer swaps these words to get the
            // context for the other view.
            context += (m_activeView is TreeBomView) ? BOM_TREE : BOM_GRID;
            return context;
        }

        /// <summary>
        /// Gives the grid options and the tree options matching contexts that differ only in the
        /// words Grid and Tree. When both view styles exist, the context comes from
        /// ViewModeToContext. Otherwise fixed service names are used, chosen by whether the active
        /// view is parts-only.
        /// </summary>
        private void UpdateCustomizer()
        {
            if (m_bomGridViewStyle != null && m_bomTreeViewStyle != null)
            {
                // Replace changes every "Tree" in the string, not only the suffix. The tree
                // context is derived from the grid string, so both always stay paired.
                m_itemsGridOptions.Customizer.Context = this.ViewModeToContext().Replace("Tree", "Grid");
                m_itemsTreeListOptions.Customizer.Context = m_itemsGridOptions.Customizer.Context.Replace("Grid", "Tree");
            }
            else
            {
                if (m_activeView is PartsOnlyListBomView)
                {
                    m_itemsGridOptions.Customizer.Context = MECHANICAL_PARTSONLY_BOM_GRID_SERVICE_NAME;
                    m_itemsTreeListOptions.Customizer.Context = MECHANICAL_PARTSONLY_BOM_TREE_SERVICE_NAME;
                }
                else
                {
                    m_itemsGridOptions.Customizer.Context = MECHANICAL_BOM_GRID_SERVICE_NAME;
                    m_itemsTreeListOptions.Customizer.Context = MECHANICAL_BOM_TREE_SERVICE_NAME;
                }
            }
        }

        /// <summary>
        /// Raises ViewSelection with this control as the sender; nothing happens when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnViewSelect(ViewSelectionEventArgs e)
        {
            if (ViewSelection != null)
            {
                ViewSelection(this, e);
            }
        }

        /// <summary>
        /// Refills m_savedChildIIDsOrder with the iteration IDs of the first visible node's
        /// children, in their current tree order. Nothing happens when m_ItemRevBomTreeList is
        /// null. The list is cleared before the root check, so an empty tree leaves it empty rather
        /// than stale.
        /// </summary>
        private void SaveChildIIDsOrder()
        {
            if (m_ItemRevBomTreeList != null)
            {
                m_savedChildIIDsOrder.Clear();

                // Visible index 0 is treated as the BOM root, so only top-level children are
                // recorded.
                DevExpress.XtraTreeList.Nodes.TreeListNode rootNode = this.TreeList.GetNodeByVisibleIndex(0);

                if (rootNode == null)
                {
                    return;
                }

                DevExpress.XtraTreeList.Nodes.TreeListNodes childrenNodes = rootNode.Nodes;

                if (childrenNodes == null)
                {
                    return;
                }

                long[] savedOrder = new long[childrenNodes.Count];

                foreach (TreeListNode node in childrenNodes)
                {
                    ItemUIObject itemUI = node.Tag as ItemUIObject;
                    if (itemUI != null)
                    {
                        // Children that are not item revisions add no ID, so the list can be
                        // shorter than the child count.
                        if (!itemUI.IsItemRevision)
                        {
                            continue;
                        }
                        
                        m_savedChildIIDsOrder.Add(itemUI.ItemRevision.ItemRevision.IterationID);
                    }
                }
            }
        }

        /// <summary>
        /// Handles each change reported by m_bomUIMgr. m_isBomNavigationSetUp stays false except in
        /// the revision and compare-to branch. m_dataChangeType is stored only after the finally
        /// block, so early returns on empty item lists and thrown exceptions leave it unchanged.
        /// </summary>
        void m_bomUIMgr_DataChangedListener(object sender, DataChangedEventArgs e)
        {
            m_isBomNavigationSetUp = false;
            try
            {
                // A new item revision or compare-to target needs the whole active view rebuilt
                // rather than per-node edits.
                if (e.ChangeType == DataChangedEventArgs.DataChangedType.SETITEMREV 
                    || e.ChangeType == DataChangedEventArgs.DataChangedType.SETCOMPARETO)
                {
                    m_isBomNavigationSetUp = true;

                    // When items were replaced, the focused path's leading key is swapped for the
                    // master key of the node stored at that path, keeping everything from the
                    // first colon on. For example, "12:34:56" whose node has master key 99 becomes
                    // "99:34:56".
                    if (e.ReplacementItems != null
                        && e.ReplacementItems.Any() && !string.IsNullOrEmpty(m_focusedNodePath))
                    {
                        var focusedNode = m_pathToNode[m_focusedNodePath].Tag as ItemUIObject;
                        m_focusedNodePath = focusedNode.MasterKey + m_focusedNodePath.Remove(0, m_focusedNodePath.IndexOf(":"));
                    }

                    // -1 clears the current diff position in both views before they are rebuilt.
                    m_treeDiffIndex = -1;
                    m_gridDiffIndex = -1;

                    m_itemsTreeListOptions.DiffIndex = m_treeDiffIndex;
                    m_itemsGridOptions.DiffIndex = m_gridDiffIndex;

                    // A running tree worker is asked to cancel before Populate, so it does not
                    // carry on with the old data.
                    if (m_activeView is TreeBomView && m_workerThread != null)
                    {
                        m_workerThread.CancelAsync();
                    }

                    m_activeView.Populate();
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEQTY)
                {
                    // update the item qty in the tree list view
                    List<ItemUIObject> AddedItems = e.AddedItems;
                    // With no items there is nothing to update, and the control is not marked
                    // dirty.
                    if (AddedItems == null || AddedItems.Count == 0)
                    {
                        return;
                    }

                    ExplorerDataModel = this.ExplorerDataModel;
                    List<TreeListNode> nodeArray = null;
                    foreach (ItemUIObject itemUi in AddedItems)
                    {
                        // m_treeNodeLookupTable maps a master key to a list of node instances for
                        // that item, and each instance gets the recomputed quantity written into
                        // ItemQty_BomRow as a string.
                        if (m_treeNodeLookupTable.TryGetValue(itemUi.MasterKey, out nodeArray))
                        {
                            foreach (TreeListNode nodeToUpdate in nodeArray)
                            {
                                ItemUIObject uiObject = nodeToUpdate.Tag as ItemUIObject;
                                if (uiObject != null)
                                {
                                    object qty = uiObject.GetQuantity(m_itemDataMgr).ToString();
                                    nodeToUpdate.SetValue("ItemQty_BomRow", qty);
                                }
                            }
                        }
                    }
                    m_blnDirty = true;

                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEPOSITIONNUMBER)
                {
                    // Update the item position number spreadsheet columns
                    List<ItemUIObject> addedItems = e.AddedItems; // list of items with new BomPosNumbers
                    if (addedItems == null || addedItems.Count == 0)
                    {
                        return;
                    }

                    // Changing the positional data
                    // Get a list of parent nodes which have the child (so we can update the dictionary)
                    // For a given (parent) tag, these need to be updated regardless of whether they are a content member or not
                    // when we change the number BOM gets some content items and some structure items. Both need to be changed.
                    List<TreeListNode> nodeArray = null; 
                    // Each item's node list is redrawn as one batch. ResumeDraw sits in finally so
                    // drawing restarts even if reading a position number throws.
                    foreach (ItemUIObject itemUi in addedItems)
                    {

                        if (m_treeNodeLookupTable.TryGetValue(itemUi.MasterKey, out nodeArray)) // actually locates all of the parents
                        {
                            try
                            {
                                m_itemsTreeListOptions.SuspendDraw();
                                foreach (TreeListNode nodeToUpdate in nodeArray)
                                {
                                    ItemUIObject uiObject = nodeToUpdate.Tag as ItemUIObject; // where we get data from
                                    if (uiObject != null)
                                    {
                                        var bomPosNumber = uiObject.GetPositionNumber(m_itemDataMgr);
                                        nodeToUpdate.SetValue("PositionNumber_BomRow", bomPosNumber);
                                    }
                                }
                            }
                            finally
                            {
                                m_itemsTreeListOptions.ResumeDraw();
                            }



                        }
                    }

                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEPROPERTYVALUE)
                {
                    // Modified items, not added items, carry this change. The value is written
                    // into the column whose name is the property definition's system name.
                    List<ItemUIObject> addedItems = e.ModifiedItems;
                    Connectivity.Request.Foundation.Currency.PropertyValue propertyValue = e.PropertyValue;
                    if (addedItems == null || addedItems.Count == 0 || propertyValue == null)
                    {
                        return;
                    }
                    try
                    {
                        //Suspending the draw so it only updates the UI once all the changes to propertyValue are done                        
                        m_itemsTreeListOptions.SuspendDraw();

                        List<TreeListNode> nodeArray = null;

                        //avoid updating the same node twice - it causes the Revision to be committed twice in BomPropertyManager
                        List<long> processedIds = new List<long>();
                        foreach (ItemUIObject itemUi in addedItems)
                        {
                            // processedIds holds master keys, so repeated entries for one item
                            // update its nodes once. A key is recorded even when no node matched
                            // it.
                            if (!processedIds.Contains(itemUi.MasterKey))
                            {
                                if (m_treeNodeLookupTable.TryGetValue(itemUi.MasterKey, out nodeArray))
                                {
                                    foreach (TreeListNode nodeToUpdate in nodeArray)
                                    {
                                        ItemUIObject uiObject = nodeToUpdate.Tag as ItemUIObject;
                                        if (uiObject != null)
                                        {
                                            nodeToUpdate.SetValue(propertyValue.PropertyDefinition.SystemName, propertyValue.Value);
                                        }
                                    }
                                }
                                processedIds.Add(itemUi.MasterKey);
                            }
                        }
                    }
                    finally
                    {
                        m_itemsTreeListOptions.ResumeDraw();
                    }

                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEBOMORDER)
                {
                    // The reordered node is m_overrideTreeListNode when set, otherwise the first
                    // selected node, and the order of its siblings on screen becomes the reference
                    // order.
                    DevExpress.XtraTreeList.Nodes.TreeListNode currentNode = null == m_overrideTreeListNode ? this.TreeList.Selection[0] : m_overrideTreeListNode;
                    DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = currentNode.ParentNode;
                    ItemUIObject parentUI = parentNode.Tag as ItemUIObject;
                    if (parentUI != null)
                    {                        
                        // Child keys are recorded in display order. That order is then applied to
                        // every instance of the same parent, so each copy shows the same BOM order
                        // values.
                        List<string> visibleNodeOrder = new List<string>();
                        foreach (TreeListNode childNode in parentNode.Nodes)
                        {
                            ItemUIObject childUI = childNode.Tag as ItemUIObject;
                            visibleNodeOrder.Add(childUI.Key);
                        }

                        List<TreeListNode> parentNodeInstances = null;
                        if (m_treeNodeLookupTable.TryGetValue(parentUI.MasterKey, out parentNodeInstances))
                        {
                            try
                            {
                                m_itemsTreeListOptions.SuspendDraw();
                                foreach (TreeListNode parentNodeInstance in parentNodeInstances)
                                {
                                    // Indexing nodeStore by each reference key requires every
                                    // parent instance to hold children with the same keys. Add
                                    // also requires keys to be unique among siblings.
                                    Dictionary<string, TreeListNode> nodeStore = new Dictionary<string, TreeListNode>();
                                    foreach (TreeListNode childNode in parentNodeInstance.Nodes)
                                    {
                                        ItemUIObject childUI = childNode.Tag as ItemUIObject;
                                        nodeStore.Add(childUI.Key, childNode);
                                    }
                                    int visualIndex = 0;
                                    foreach (var key in visibleNodeOrder)
                                    {
                                        TreeListNode childNode = nodeStore[key];
                                        visualIndex++;
                                        ItemUIObject childUI = childNode.Tag as ItemUIObject;
                                        // Children with no parent object are left as they are.
                                        if (childUI == null || childUI.Parent == null)
                                        {
                                            continue;
                                        }

                                        int bomOrder;
                                        // A pending order change held by m_itemDataMgr takes
                                        // precedence over the original BOM order, so reorders show
                                        // before they are committed.
                                        if (m_itemDataMgr.TryGetUncommittedOrderChange(childUI, out bomOrder))
                                        {
                                            childNode.SetValue("ItemBomOrder_BomRow", bomOrder.ToString());
                                        }
                                        else
                                        {
                                            childNode.SetValue("ItemBomOrder_BomRow", childUI.OriginalBOMOrder.ToString());
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                m_itemsTreeListOptions.ResumeDraw();
                            }
                        }
                    }

                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.RESETBOMORDER)
                {
                    // Discards all pending order changes first, then rewrites every node's
                    // ItemBomOrder_BomRow from GetBomOrder(null). Unlike the other edit branches,
                    // this one does not mark the control dirty.
                    try
                    {
                        m_itemsTreeListOptions.SuspendDraw();
                        m_itemDataMgr.ClearUncommittedOrderChanges();
                        TreeList.NodesIterator.DoOperation((TreeListNode node) =>
                        {
                            ItemUIObject uiObject = node.Tag as ItemUIObject;
                            if (uiObject != null)
                            {
                                node.SetValue("ItemBomOrder_BomRow", uiObject.GetBomOrder(null).ToString());
                            }
                        });
                    }
                    finally
                    {
                        m_itemsTreeListOptions.ResumeDraw();
                    }
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEITEMNUM)
                {
                    // refresh the tree/grid and its properties
                    if (m_activeView is TreeBomView)
                    {
                        // In the tree view only the selected nodes get their Number cell set from
                        // the item revision's number.
                        DevExpress.XtraTreeList.TreeListMultiSelection tlmSelectionSaveNum = this.TreeList.Selection;

                        foreach (TreeListNode tlSaveItemNum in tlmSelectionSaveNum)
                        {
                            // new .UpdateNumber code works on nodes not grid rows, so we have to change the number directly:
                            tlSaveItemNum.SetValue("Number", (tlSaveItemNum.Tag as ItemUIObject).ItemRevision.ItemRevision.ItemNumber);
                        }
                    }
                    else
                    {
                        // In the grid view each selected row's Number cell is set from that row's
                        // explorer object. Rows with no data row or no item object are skipped.
                        GridView gv = m_ItemRevBomGridView;
                        int[] rows = gv.GetSelectedRows();

                        for (int i = 0; i < rows.Length; i++)
                        {
                            DataRow selectedRow = gv.GetDataRow(rows[i]);
                            if (selectedRow != null)
                            {
                                string idFromGridRow = selectedRow.ItemArray[1] as string;

                                ItemUIObject rowIO = m_itemsGridOptions.GetRowExplorerObject(rows[i]) as ItemUIObject;
                                if (rowIO != null)
                                {
                                    gv.SetRowCellValue(rows[i], gv.Columns["Number"], rowIO.ItemRevision.ItemRevision.ItemNumber);
                                }
                            }
                        }
                    }
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.DELETEITEM)
                {
                    //to reorder we need to select an item its parent and grandparent
                    //then we need to get a collection of their children and compare against the saved child collection

                    List<IExplorerObject> selection = new List<IExplorerObject>();

                    // The override node is used on its own only when it is set and not already
                    // selected; otherwise every selected node is taken.
                    if (m_overrideTreeListNode != null && !m_ItemRevBomTreeList.Selection.Contains(m_overrideTreeListNode))
                    {
                        selection.Add(m_overrideTreeListNode.Tag as IExplorerObject);
                    }
                    else
                    {
                        foreach (TreeListNode node in this.TreeList.Selection)
                        {
                            selection.Add(node.Tag as IExplorerObject);
                        }
                    }

                    //compare number of currently selected nodes with saved collection
                    foreach (IExplorerObject selectedToDelObj in selection)
                    {
                        // A selected item that appears in the saved top-level order, when the
                        // saved count differs from its original BOM order, flags the BOM as
                        // reordered and not restored, and the check stops there. For example, five
                        // saved IDs and an original order of 3 set the flags.
                        ItemUIObject selectedToDel = selectedToDelObj as ItemUIObject;
                        if (m_savedChildIIDsOrder.Contains(selectedToDel.ItemRevision.ItemRevision.IterationID))
                        {
                            if (m_savedChildIIDsOrder.Count != selectedToDel.OriginalBOMOrder) //current child list doesnt match saved one
                            {
                                m_isReordered = true;
                                m_isRestoredOrder = false;
                                break;
                            }
                        }
                    }

                    //iterate the tree and gather the ui items for deletion
                    List<ItemUIObject> rowsToRemove = new List<ItemUIObject>();

                    // Every node sharing a BOM link master ID with a selected item is collected,
                    // so all instances of that link across the tree are removed.
                    this.TreeList.NodesIterator.DoOperation((DevExpress.XtraTreeList.Nodes.TreeListNode node) =>
                    {
                        ItemUIObject rowIO = node.Tag as ItemUIObject;
                        foreach (IExplorerObject selectedToDelObj in selection)
                        {
                            ItemUIObject selectedToDel = selectedToDelObj as ItemUIObject;
                            if (selectedToDel != null && rowIO != null && rowIO.ItemBOMLinkMasterId == selectedToDel.ItemBOMLinkMasterId)
                            {
                                rowsToRemove.Add(rowIO);
                            }
                        }
                    });

                    //call DeleteObject on all of the gathered ui items
                    try
                    {
                        // Objects are deleted one at a time through the tree options. An exception
                        // stops the loop and is discarded, and m_blnDirty is then left unset; the
                        // saved child order is refreshed afterwards in either case.
                        rowsToRemove.ForEach(delegate (ItemUIObject r)
                        {
                            m_itemsTreeListOptions.DeleteObject(r);
                        });

                        m_blnDirty = true;
                    }
                    catch (Exception)
                    {
                    }

                    //resave our child ids (ordered)
                    this.SaveChildIIDsOrder();
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.ADDITEM)
                {
                    // need to focus added node
                    ItemUIObject firstNode = e.ModifiedItems.First() as ItemUIObject;
                    // Focus goes to the first node of an added item whose parent node has the same
                    // BOM link ID as the first modified item. Finding a node ends both loops.
                    DevExpress.XtraTreeList.Nodes.TreeListNode nodeToFocus = null;
                    foreach (ItemUIObject item in e.AddedItems)
                    {
                        List<long> treeKeys = m_itemsTreeListOptions.GetTreeKeysFromExplorerObject(item);
                        foreach (long treeKey in treeKeys)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = m_itemsTreeListOptions.GetTreeNodeFromKey(treeKey);
                            if (treeNode.ParentNode != null)
                            {
                                ItemUIObject parentItem = treeNode.ParentNode.Tag as ItemUIObject;
                                if (firstNode.ItemBOMLinkId == parentItem.ItemBOMLinkId)
                                {
                                    nodeToFocus = treeNode;
                                    break;
                                }
                            }
                        }

                        if (nodeToFocus != null)
                        {
                            break;
                        }
                    }

                    // When no node matches, focus stays where it was but the control is still
                    // marked dirty.
                    if (nodeToFocus != null)
                    {
                        TreeList.FocusedNode = nodeToFocus;
                    }


                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.CHANGEINCLUDED)
                {
                    // Every tree instance of each item gets its included flag as a string, and
                    // FilterNodes then reapplies the filter using these new values.
                    foreach (ItemUIObject item in e.AddedItems)
                    {
                        List<long> treeKeys = m_itemsTreeListOptions.GetTreeKeysFromExplorerObject(item);
                        foreach (long treeKey in treeKeys)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode treeNode = m_itemsTreeListOptions.GetTreeNodeFromKey(treeKey);

                            // need to set explicit value since the it is still part of the filter process.
                            treeNode.SetValue("ItemIncluded_BomRow", item.GetIsIncludedInBOM(m_itemDataMgr).ToString());
                        }
                    }

                    TreeList.FilterNodes();

                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.ASSIGNCOMPTOITEM)
                {
                    m_blnDirty = true;
                }
                else if (e.ChangeType == DataChangedEventArgs.DataChangedType.REASSIGNITEM)
                {
                    m_blnDirty = true;
                }

            }
            finally
            {
                // The finished message names the change type and is logged whether the branch ends
                // normally, returns early or throws.
                PerformanceLoggingUtil.LogPerformanceMessage("ItemRevBomControl_DataChangedListener(" + e.ChangeType.ToString() + ")_Finished");
            }
            m_dataChangeType = e.ChangeType;
        }

        /// <summary>
        /// Rebuilds the BOM UI manager only when one already exists. It subscribes the listener on
        /// the new instance, resets the target override for OverrideContextName and repopulates.
        /// The reorder and dirty flags are reset in every case, even when nothing is rebuilt.
        /// </summary>
        public void RefreshData(global::Connectivity.Services.Item.ItemRevision ir)
        {
            if (m_bomUIMgr != null)
            {
                m_bomUIMgr = new BomUIMgr(m_itemDataMgr, m_dataModelTree, m_mode);
                m_bomUIMgr.Parent = this;
                m_bomUIMgr.DataChangedListener += new DataChangedEventHandler(m_bomUIMgr_DataChangedListener);  // install BOM Data Change listener
                // The override for OverrideContextName is removed before the target revision for
                // that context is requested again.
                m_itemDataMgr.RemoveTargetOverrideItemIterationId(OverrideContextName);

                m_itemDataMgr.GetCorrectTargetItemRevision(OverrideContextName, true);

                // Get module for BOM
                Repopulate(true);
            }

            m_isReordered = false;
            m_isRestoredOrder = true;
            m_blnDirty = false;            
        }
        /// <summary>
        /// Unregisters the control from the active control manager and from application data
        /// changes, whatever the disposing flag. It also detaches the tree customizer's handlers
        /// and node filter before base disposal; that step runs only when the tree options exist
        /// and their customizer is a BomTreeCustomizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ExplorerApp.Application.ActiveControlManager.RemoveControl(this);
            ExplorerApp.Application.DataChange -= OnDataChange;
            if (m_itemsTreeListOptions != null)
            {
                BomTreeCustomizer treeCustomizer = m_itemsTreeListOptions.Customizer as BomTreeCustomizer;
                if (treeCustomizer != null)
                {
                    treeCustomizer.PreCustomizerApplied -= customizer_PreCustomizerApplied;
                    treeCustomizer.CustomizerApplied -= customizer_CustomizerApplied;
                    treeCustomizer.ShouldFilterNodeHandler = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
