using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.ComponentModel;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Calendar;

using Connectivity.Request.Foundation;
using Connectivity.Explorer.Foundation;
using Connectivity.Services.Item;
using static Connectivity.Services.Item.BOMLinkAndRevisions;
using Connectivity.Common.Windows;
using Connectivity.Request.Foundation.Analysis;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Currency.Properties.XmlSchemeDefinition;
using Connectivity.Request.Foundation.Shared;

using Autodesk.Connectivity.WebServices;

using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;

using Connectivity.Explorer.Framework.ModelPanel;
using static Connectivity.Explorer.Framework.GridState;
using Connectivity.Explorer.Framework.BrowserPanel;
using Connectivity.Explorer.Document.Objects;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Common.BatchPlot;
using Connectivity.Explorer.Admin;
using Autodesk.DataManagement.Client.Framework.Services;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Controller that displays the reference/structural file relationships of an item revision.
    /// The display consists of
    /// 1.  Tree or Grid view.  The Tree view shows a tree of itemRevisions that are iterations of
    /// items attached to a document that are related to the selected parent document through a
    /// "reference" relationship.  The tree is expandable/collapsable on a node by node basis.
    /// The grid view show a flattened version of the tree( only one level of references at the time ).
    /// The currently selected itemRevision is set by drilling down/up.
    /// 2.  Selectable ViewMode.  This allows the view of the file hierarchy to be specified in terms of
    /// the iteration viewing mode (Tip, Latest, Released, Numbered).  In addition it allows some
    /// filtering by "usage",  Primary or Secondary.
    /// 3.  Date.  A date can be chosen and the Primary reference hierarchy can be viewed as it would
    /// have looked on that date.  This is from the standpoint of which itemRevision is the Tip iteration
    /// at that date and how its is related to other itemRevisions.  This is from the standpoint of the
    /// commit dates of the iterations of the itemRevisions.  Selecting a date enable the datepicker
    /// control.
    /// </summary>
    public partial class ItemRevBomControl
    {
		/// <summary>
		/// Runs on the background worker. Builds the next level for each requested key found in the
		/// lookup table; keys missing from the table are skipped silently.
		/// </summary>
		void WorkerThread_ExpandNodes(object sender, DoWorkEventArgs e)
		{
			ExpandRequestArgs expandArgs = e.Argument as ExpandRequestArgs;
			
			// One cache is shared by every BuildNextLevelTree call in this pass. It is copied into
			// the lookup table only after all nodes are built, so the table is not changed while
			// the loop still reads it.
			Dictionary<long,ItemUIObject> parentObjCache = new Dictionary<long,ItemUIObject>();

			foreach (long nodeToExpand in expandArgs.NodeToExpandKeys)
			{
				if(m_cookieKeyToItemUIObjLookupTable.ContainsKey(nodeToExpand))
				{
					ItemUIObject itemUIObj = m_cookieKeyToItemUIObjLookupTable[nodeToExpand];
					BuildNextLevelTree(nodeToExpand, itemUIObj, m_treeDiffKeysList,
						expandArgs.ExpandAll, parentObjCache);
				}
			}
			
			// Update the look up cache with the changes that WorkerThread have made earlier.
			foreach(KeyValuePair<long,ItemUIObject> item in parentObjCache)
			{
				// The indexer overwrites entries with the same key instead of throwing on
				// duplicates.
				m_cookieKeyToItemUIObjLookupTable[item.Key] = item.Value;
			}

			// Passes the requested keys, the expand-all flag and the top visible index back
			// unchanged for the completion handler.
			e.Result = new ItemRevBomControl.ExpandResults(expandArgs.NodeToExpandKeys,
				expandArgs.ExpandAll, expandArgs.TopVisibleNodeIndex);
		}
		
		/// <summary>
		/// A placeholder is a TreeListHeader whose name is null or empty.
		/// </summary>
		bool IsPlaceholderHeader(TreeListNode node)
		{
			IExplorerObject eobj = TreeListDriver.GetExplorerObjectFromNode(node);
			
			if (eobj != null && eobj is TreeListHeader && String.IsNullOrEmpty(eobj.Name))
			{
				return true;
			}
			else
			{
				return false;
			}			
		}

        #region AfterExpand/AfterCollapse Events

        /// <summary>
        /// The key is built by getNodePath, as on expand, so collapsing removes the same string
        /// that expanding added.
        /// </summary>
        private void m_ItemRevBomTreeList_AfterCollapse(object sender, NodeEventArgs e)
        {
            string pathKey = getNodePath(e.Node);
            m_expandedNodePaths.Remove(pathKey);
        }

        private void m_ItemRevBomTreeList_AfterExpand(object sender, NodeEventArgs e)
        {
            string pathKey = getNodePath(e.Node);
            m_expandedNodePaths.Add(pathKey);
        }

        /// <summary>
        /// Builds a key from the MasterKey of the node and each ancestor, starting at the node, so
        /// the root's key comes last. For example, root 10, child 20, grandchild 30 gives
        /// "30:20:10" for the grandchild. Ancestors whose Tag is not an ItemUIObject add no
        /// segment.
        /// </summary>
        private string getNodePath(TreeListNode node)
        {
            List<long> reversedKeys = new List<long>();

            //Recall that the onscreen tree is hierarchically constructed of
            //itemUIObjects, where each object contains a reference to its parent
            //object, ParentObject.  Therefore, build the item reference chain by following this
            //attribute down until the root ItemUIObject of the tree if found.
            for (TreeListNode p = node; p != null; p = p.ParentNode)
            {
                ItemUIObject itemUIObj = p.Tag as ItemUIObject;

                if (itemUIObj != null)
                {
                    reversedKeys.Add(itemUIObj.MasterKey);
                }
            }

            //Return the encoded path.
            string value = String.Join(":", reversedKeys.ToArray());
            return value;
        }

        private void m_ItemRevBomGridView_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            DataRowView rowView = m_ItemRevBomGridView.GetRow(m_ItemRevBomGridView.GetRowHandle(e.ListSourceRow)) as DataRowView;
            DataRow row = rowView.Row;
            //Grab the corresponding item revision object.
            ItemUIObject itemUIObj = m_rowToItemUIObjLookupTable[row] as ItemUIObject;

            // shouldFilterItem returns true to hide, so visibility is its negation.
            e.Visible = !shouldFilterItem(itemUIObj); //the row is visible if the associated item revision is included since we are doing include filtering
            // Handled is set only for hidden rows. Rows kept here are left unhandled, so the
            // grid's own filter criteria still apply to them, while hidden rows stay hidden
            // whatever that filter says.
            e.Handled = !e.Visible; //handle this event if the row is not visible
        }

        private bool shouldFilterItem(ItemUIObject itemUIObj)
        {
            ImageComboBoxItem selectedItem = m_onOffRowFilterComboBox.SelectedItem as ImageComboBoxItem;

            if (itemUIObj == null || selectedItem == null)
            {
                // A missing item or filter selection hides the row.
                return true; // just return true if we can't get the ItemUIbj or comboBox item
            }

            // The combo item's Value must be a boxed OnOffRowFilterBehavior, or this cast throws.
            OnOffRowFilterBehavior selectedValue = (OnOffRowFilterBehavior)selectedItem.Value;

            if (selectedValue == OnOffRowFilterBehavior.ShowAll || itemUIObj.IsRootObject)
                return false; // always show all if show all is true; always show the root item even if it is off

            if (selectedValue == OnOffRowFilterBehavior.ShowOffOnly && itemUIObj.GetIsIncludedInBOM(m_itemDataMgr))
            {
                return true; // filter out on items because showOffOnly
            }

            if (selectedValue == OnOffRowFilterBehavior.ShowOnOnly && !itemUIObj.GetIsIncludedInBOM(m_itemDataMgr)) //filter behavior is show "on" only and object is off.
            {
                return true; // filter out off items because showonly
            }

            return false; // return false; show this items because we haven't met any criteria to filter it out.
        }

        // To support difference messages it is necessary to have the DisplayVersionNumber set - it does not come back with the BOM diff data
        private void SupplyItemRevisonDisplayVersion(ItemRevision itemRev)
        {
          // Zero is treated as "not set". The value is derived from the tip committed iteration,
          // e.g. a tip at VersionNumber 4 gives DisplayVersionNumber 5. If that iteration is not
          // found, it stays 0. This changes the revision object passed in.
          if (itemRev.DisplayVersionNumber == 0)
            {
                ItemRevision refItemRev = ItemDataMgr.EditModeInstance.GetItemRevisionByIterationID(itemRev.TipCommittedIterationId);

                if (refItemRev != null)
                    itemRev.DisplayVersionNumber = refItemRev.VersionNumber + 1;
            }
        }
        
        /// <summary>
        /// Returns null when either revision is missing, and an empty string for states other than
        /// ADDED, DELETED and PROPCHANGED. Callers treat null and empty alike as "no tooltip".
        /// </summary>
        public string GetBomDiffMessage(ItemUIObject.ItemUIDiffStates state, ItemRevision compareToItemRev, ItemRevision baseItemRev, ItemUIObject itemUIObj)
        {
            string bomDiffMessage = null;
            try
            {
                if (compareToItemRev == null || compareToItemRev.Equals(string.Empty))
                    return bomDiffMessage;
                if (baseItemRev == null || baseItemRev.Equals(string.Empty))
                    return bomDiffMessage;

                if (state == ItemUIObject.ItemUIDiffStates.ADDED)
                {
                    SupplyItemRevisonDisplayVersion(compareToItemRev);
                    SupplyItemRevisonDisplayVersion(baseItemRev);

                    // ADDED and DELETED share one format string, with the base and compare-to
                    // revisions in swapped order.
                    bomDiffMessage = string.Format(Resource.IDS_BOMDIFF_STRUCTURAL, baseItemRev.Revision, baseItemRev.DisplayVersionNumber, baseItemRev.ItemNumber,
                                        compareToItemRev.Revision, compareToItemRev.DisplayVersionNumber, compareToItemRev.ItemNumber);
                }
                else if (state == ItemUIObject.ItemUIDiffStates.DELETED)
                {
                    SupplyItemRevisonDisplayVersion(compareToItemRev);
                    SupplyItemRevisonDisplayVersion(baseItemRev);

                    bomDiffMessage = string.Format(Resource.IDS_BOMDIFF_STRUCTURAL, compareToItemRev.Revision, compareToItemRev.DisplayVersionNumber, compareToItemRev.ItemNumber,
                                        baseItemRev.Revision, baseItemRev.DisplayVersionNumber, baseItemRev.ItemNumber);
                }
                else if (state == ItemUIObject.ItemUIDiffStates.PROPCHANGED)
                {
                    // Without a UI object only the generic data message can be given.
                    if (itemUIObj == null)
                        bomDiffMessage = Resource.IDS_BOMDIFF_DATA;
                    else
                    {
                        bomDiffMessage = string.Empty;
                        bool addedWithSpaceAnsi = false;
                        foreach (GridColumnData gridColumnData in State.Columns)
                        {
                            // A negative Index marks a column that is not shown. The icon column
                            // is never reported.
                            if ((gridColumnData.Index >= 0)&&(gridColumnData.PropertyKey != "EntityIcon"))
                            {
                                //we found a grid column that is visible
                                //get the item uiobject property value for this column
                                //for BomDiff we now set the value of DataDifference to the itemuiobjs value (this matches the SetValue override in itemUIObj) 
                                //so we can check to see if the value is a DataDifference type.
                                DataDifference valDiff = itemUIObj.GetCompareToValue(gridColumnData.PropertyKey) as DataDifference;
                                // A PROPCHANGED row with no differing visible column yields an
                                // empty message.
                                if (valDiff != null) // valDiff will be null if there is no difference between items
                                {
                                    PropertyDefinition propDef = m_dataModelTree.PropertyProvider.Definitions[gridColumnData.PropertyKey];

                                    if (propDef != null)
                                    {
                                        string propertyDescriptionMsg = string.Format(Resource.IDS_DIFF_FOR_PROPERTY_MSG, propDef.DisplayName);

                                        string val1 = null;
                                        if (valDiff.Value1 != null)
                                            val1 = valDiff.Value1.ToString();

                                        string val2 = null;
                                        if (valDiff.Value2 != null)
                                            val2 = valDiff.Value2.ToString();

                                        string diffMsgForProperty = string.Format(Resource.IDS_COMPARED_TO_STRING, val1, val2);

                                        // The first difference starts the message and later ones
                                        // go on new lines. For example, two differing columns give
                                        // "A ...\nB ...".
                                        if (addedWithSpaceAnsi)
                                            bomDiffMessage += "\n" + propertyDescriptionMsg + " " + diffMsgForProperty;
                                        else
                                            bomDiffMessage = propertyDescriptionMsg + " " + diffMsgForProperty;
                                        addedWithSpaceAnsi = true;
                                    }
                                }
                            }
                                
                        }
                    }
                }
                else
                    bomDiffMessage = string.Empty;
            }
            catch (Exception e)
            {
                throw e;
            }

            return bomDiffMessage;
        }        

        private void m_customBomToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            //only display tool tips for the diff and edit modes
            if (!CompareMode && !Mode.IsEditOrNewMode())
                return;

            // info is never assigned, so e.Info is always set to null. The text reaches the user
            // through the ToolTip property of the grid or tree options instead.
            ToolTipControlInfo info = null;

            if (CompareMode)
            {
                if (e.SelectedControl == m_ItemRevBomGridControl)
                {
                    try
                    {
                        // Returning here still runs the finally block below.
                        if (!(m_ItemRevBomGridControl.GetViewAt(e.ControlMousePosition) is GridView view))
                            return;
                        GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);

                        if (hi != null && hi.InRow)
                        {
                            int rowHandle = hi.RowHandle;

                            ItemRevision compareToItemRev = m_bomUIMgr.GetCompareToItemRev();
                            ItemRevision baseItemRev = null;

                            // The base revision comes from the selection context root when there
                            // is one, otherwise from the first entry of the tree data.
                            if (m_bomSelectionContext != null && m_bomSelectionContext.Root != null)
                            {
                                baseItemRev = m_bomSelectionContext.Root.ItemRevision.ItemRevision;
                            }
                            else
                            {
                                List<ItemUIObject> itemUIObj = m_bomUIMgr.GetTreeData();
                                baseItemRev = itemUIObj[0].ItemRevision.ItemRevision;
                            }

                            string bomDiffMessage = null;

                            if (view.GetRow(rowHandle) is DataRowView rowView)
                            {                                
                                ItemUIObject itemUIObj = m_rowToItemUIObjLookupTable[rowView.Row] as ItemUIObject;
                                if (itemUIObj != null && compareToItemRev != null && baseItemRev != null)
                                {
                                    ItemUIObject.ItemUIDiffStates state = itemUIObj.DiffState;
                                    bomDiffMessage = GetBomDiffMessage(state, compareToItemRev, baseItemRev, itemUIObj);

                                    if (bomDiffMessage != null && !bomDiffMessage.Equals(string.Empty))
                                    {
                                        m_itemsGridOptions.ToolTip = bomDiffMessage;
                                        return;
                                    }
                                    else
                                        m_itemsGridOptions.ToolTip = null;
                                }
                            }
                        }
                    }
                    finally
                    {
                        e.Info = info;
                    }
                }
                else
                {
                    string bomDiffMessage = null;
                    try
                    {
                        TreeListHitInfo hi = m_ItemRevBomTreeList.CalcHitInfo(e.ControlMousePosition);

                        if (hi != null)
                        {
                            // Unlike the grid, the tree also answers hovers over the row
                            // indicator.
                            if (hi.HitInfoType == HitInfoType.RowIndicator || hi.HitInfoType == HitInfoType.Cell) //hit event in cell or row indicator
                            {
                                ItemRevision compareToItemRev = m_bomUIMgr.GetCompareToItemRev();
                                ItemRevision baseItemRev = null;

                                if (m_bomSelectionContext != null && m_bomSelectionContext.Root != null)
                                {
                                    baseItemRev = m_bomSelectionContext.Root.ItemRevision.ItemRevision;
                                }
                                else
                                {
                                    List<ItemUIObject> itemUIObj = m_bomUIMgr.GetTreeData();

                                    if (itemUIObj.Count > 0)
                                        baseItemRev = itemUIObj[0].ItemRevision.ItemRevision;
                                }

                                TreeListNode node = hi.Node;
                                if (node == null)
                                    return;

                                if (node.Tag is ItemUIObject itemUIObj1 && compareToItemRev != null && baseItemRev != null)
                                {
                                    ItemUIObject.ItemUIDiffStates state = itemUIObj1.DiffState;
                                    bomDiffMessage = GetBomDiffMessage(state, compareToItemRev, baseItemRev, itemUIObj1);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // This runs on every exit, including the early return on a null node, so
                        // the tree tooltip is cleared whenever no message was produced.
                        e.Info = info;

                        if (bomDiffMessage != null && !bomDiffMessage.Equals(string.Empty))
                        {
                            m_itemsTreeListOptions.ToolTip = bomDiffMessage;
                        }
                        else
                            m_itemsTreeListOptions.ToolTip = null;
                    }
                }
            }
            else if (Mode.IsEditOrNewMode() && e.SelectedControl == m_ItemRevBomTreeList)
            {
                string bomDiffMessage = null;
                try
                {
                    TreeListHitInfo hi = m_ItemRevBomTreeList.CalcHitInfo(e.ControlMousePosition);

                    if (hi != null)
                    {
                        if (hi.HitInfoType == HitInfoType.Cell) //hit event in cell
                        {
                            // In edit mode only the tree list gets hints.
                            ItemUIObject itemUIObj = hi.Node.Tag as ItemUIObject;
                            if (itemUIObj == null)
                                return;

                            // The Included column gives an on/off hint, the Number column only an
                            // unassignable reason, and the glyph, icon and thumbnail columns none.
                            // Every other column is handled by the item data manager.
                            if (hi.Column.FieldName == "ItemIncluded_BomRow" || hi.Column.FieldName == "Number")
                            {
                                if (hi.Column.FieldName == "ItemIncluded_BomRow")
                                {
                                    if (itemUIObj.IsRootObject)
                                    {
                                        bomDiffMessage = null; // don't allow turning off the root item
                                        // The root cannot be switched off, so it gets no hint. The
                                        // finally block clears the tooltip.
                                        return;
                                    }

                                    if (itemUIObj.GetIsIncludedInBOM(m_itemDataMgr)) //determine UI state
                                    {
                                        bomDiffMessage = Resource.IDS_BOM_ON_ROW_EDIT_TOOLTIP;
                                        return;
                                    }
                                    else
                                    {
                                        bomDiffMessage = Resource.IDS_BOM_OFF_ROW_EDIT_TOOLTIP;
                                        return;
                                    }
                                }
                                else if (hi.Column.FieldName == "Number")
                                {
                                    if (itemUIObj.IsBOMComponent)
                                    {
                                        if (itemUIObj.BOMComponent.BOMComponent.IsUnassignable)
                                        {
                                            bomDiffMessage = Resource.unassignableComponentReason;
                                            return;
                                        }
                                    }
                                }
                            }
                            else if (hi.Column.FieldName != "Number" && hi.Column.FieldName != "Thumbnail" && hi.Column.FieldName != "EntityIcon"
                                && hi.Column.FieldName != "CategoryGlyph" && hi.Column.FieldName != "CategoryGlyph(Ver)" && hi.Column.FieldName != "StateGlyph"
                                && hi.Column.FieldName != "StateGlyph(Ver)" && hi.Column.FieldName != "File!VaultStatus")
                            {
                                //handle property cases
                                //delegate this to the item data manager
                                bomDiffMessage =
                                m_itemDataMgr.GetEditErrorToolTip(itemUIObj, hi.Column.FieldName);
                            }
                        }
                    }
                }
                finally
                {
                    e.Info = info;

                    if (!string.IsNullOrEmpty(bomDiffMessage))
                    {
                        m_itemsTreeListOptions.ToolTip = bomDiffMessage;
                    }
                    else
                        m_itemsTreeListOptions.ToolTip = null;
                }
            }
        }

        /// <summary>
        /// Every branch sets HasValidateError and m_bEditError together. An unchanged value clears
        /// both.
        /// </summary>
        private void m_ItemRevBomTreeList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            //Grab focused node in the tree.
            TreeListNode focusedNode = m_ItemRevBomTreeList.FocusedNode;
            // the root node of an attach to change order BOM may be null at this point.
            if (focusedNode == null || Connectivity.Explorer.Framework.ExplorerApp.Application.GetVdfConnection() == null)
            {
                return;
            }
  
            string focusedColumnFieldname = m_ItemRevBomTreeList.FocusedColumn.FieldName;

            if (focusedColumnFieldname == null)
                return;

            if (string.Compare(focusedColumnFieldname, "ItemQty_BomRow") == 0)
            {
                // A null original value returns without touching the error flags, so any earlier
                // error state stays.
                object originalValue = focusedNode.GetValue("ItemQty_BomRow"); // get the original value

                if (originalValue == null)
                    return;

                if (!originalValue.Equals(e.Value))
                {
                    // e.Value is cast to string, so the editor must supply a string for this
                    // column.
                    bool isValidItemQty = IsValidQty((string)e.Value);

                    if (!isValidItemQty)
                    {
                        e.Valid = false;
                        e.ErrorText = Connectivity.Explorer.Item.Resource.IDS_INVALID_BOM_QTY_MSG;

                        m_itemsTreeListOptions.HasValidateError = true;
                        m_bEditError = true;
                        return;
                    }
                    else
                    {
                        m_itemsTreeListOptions.HasValidateError = false;
                        m_bEditError = false;
                    }
                }
                else
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                }
            }
            else if (string.Compare(focusedColumnFieldname, "ItemBomOrder_BomRow") == 0)
            {
                object originalValue = focusedNode.GetValue("ItemBomOrder_BomRow"); // get the original value

                if (originalValue == null)
                    return;

                if (!originalValue.Equals(e.Value))
                {
                    bool isValidValue = true;

                    try
                    {                        
                            // Only parseability is checked. For example "12" passes, while "1.5",
                            // "" or "abc" throw and are rejected. Convert.ToInt32 returns 0 for a
                            // null string, so null passes.
                            Convert.ToInt32((string)e.Value);
                    }
                    catch
                    {
                        isValidValue = false;
                    }

                    if (!isValidValue)
                    {
                        e.Valid = false;
                        e.ErrorText = Connectivity.Explorer.Item.Resource.IDS_INVALID_BOM_ORDER_MSG;

                        m_itemsTreeListOptions.HasValidateError = true;
                        m_bEditError = true;
                        return;
                    }
                    else
                    {
                        m_itemsTreeListOptions.HasValidateError = false;
                        m_bEditError = false;
                    }
                }
                else
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                }
            }
            // The Included and Position columns are not validated here
            else if (string.Compare(focusedColumnFieldname, "ItemIncluded_BomRow") == 0 ||
                     string.Compare(focusedColumnFieldname, "PositionNumber_BomRow") == 0)
            {
            }
            else
            {
                //determine if this propDef is really changing first
                object oVal = focusedNode.GetValue(focusedColumnFieldname);

                // Two nulls, or equal values, count as unchanged.
                if ((oVal == null && e.Value == null) || (oVal != null && oVal.Equals(e.Value)))
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                    return;
                }

                PropertyDefinition pDef = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetPropertyDefinition(focusedColumnFieldname);
                if (pDef == null)
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                    return;
                }

                //get the item property value
                ItemUIObject theUIObject = focusedNode.Tag as ItemUIObject;
                if (theUIObject == null)
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                    return;
                }

                object valueToValidate = e.Value;

                string sErrorMessage = null;

                // The constraint test returns whether the value passes and may replace
                // valueToValidate with an adjusted value.
                bool converted = TestForConstraintViolation(pDef, theUIObject,
                    ref valueToValidate, out sErrorMessage);
                //Convert if needed

                IEntity owner = pDef.IsBOMRowPropDef() ? (IEntity)theUIObject.BomRow : (IEntity)theUIObject.ItemRevision.ItemRevision;
                // BOM row properties are read from the BOM row and other properties from the item
                // revision, so the native value matches the entity the property belongs to.
                PropertyValues propVals = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetPropertyValues(new List<IEntity>(new IEntity[] { owner }), new List<PropertyDefinition> { pDef });
                object oNativeValue = propVals.GetValue(owner, pDef);
                // A cleared value counts as passing when the stored value is also null, even if
                // the constraint test failed, so that case still goes through conversion.
                if (!converted && valueToValidate == null && oNativeValue == null)
                {
                    converted = true;
                }

                if (converted) 
                {
                   // On this path the conversion's message replaces whatever the constraint test
                   // wrote. When the constraint test fails and the path is skipped, its own
                   // message is the one shown.
                   converted = ConvertValueToProperDataType(pDef, oNativeValue, ref valueToValidate, out sErrorMessage);
                }

                if (!converted)
                {
                    //show error and cancel edit
                    e.Valid = false;
                    e.ErrorText = sErrorMessage;

                    m_itemsTreeListOptions.HasValidateError = true;
                    m_bEditError = true;
                    return;
                }
                else
                {
                    m_itemsTreeListOptions.HasValidateError = false;
                    m_bEditError = false;
                }

            }
        }

        /// <summary>
        /// Closing the editor clears both flags, so they only describe the editor that is open.
        /// </summary>
        private void m_ItemRevBomTreeList_HiddenEditor(object sender, EventArgs e)
        {
            m_itemsTreeListOptions.HasValidateError = false;
            m_bEditError = false;
        }

        #endregion AfterExpand/AfterCollapse Events

        #region DataChange Event

        /// <summary>
        /// Apart from resetting the date, nothing happens unless the editable version is shown.
        /// </summary>
        public void OnDataChange(object sender, DataChangeEventArgs args)
        {
            bool shouldRefresh = false;

            if (TipBomDisplayed)
            {
                // Moving the date to now makes the tip BOM reload with current values.
                DateOfInterest = DateTime.Now; //updates the date to get the top items with the latest values in case there was an update when the window was activated
            }

            //update the object data cache before the full refresh occurs
            //iterate through the objects in the current data control
            //check the master id and revision id of each object with the data in the mdb and 
            //update the object data with the new information from the mdb if the ids match and
            //the revision is different
            List<ItemRevision> newItemRevsToSetActive = new List<ItemRevision>();

            if (m_isEditableVersion)
            {
                Dictionary<long, ItemUIObject> items = new Dictionary<long, ItemUIObject>(); //MasterId to ItemUIObject children

                ICollection itemRevObjects = null;

                //build a hashtable for easy lookup of uiobjects
                if (m_activeView is ListBomView)
                {
                    itemRevObjects = m_itemsGridOptions.GetObjects();
                }
                else
                {
                    itemRevObjects = m_itemsTreeListOptions.GetObjects();
                }

                foreach (ItemUIObject item in itemRevObjects)
                {
                    // Objects without a revision are skipped. For a repeated MasterID the first
                    // object wins.
                    if (item.ItemRevision != null && !items.ContainsKey(item.ItemRevision.ItemRevision.MasterID))
                        items.Add(item.ItemRevision.ItemRevision.MasterID, item);
                }

                foreach (Connectivity.Explorer.Framework.ExplorerChangeList.UpdateContext context in args.ChangeList.Updates)
                {
                    ItemRevisionExplorerObject item = context.Object as ItemRevisionExplorerObject;
                    if (item != null && item != null && items.ContainsKey(item.ItemRevision.MasterID))
                    {
                        ItemUIObject itemObject = items[item.ItemRevision.MasterID];
                        // The UI object takes the updated revision, and the data manager cache is
                        // refreshed with it before the view is reactivated.
                        itemObject.ItemRevision = item;

                        List<ItemRevision> iList = new List<ItemRevision>(1);
                        iList.Add(item.ItemRevision);
                        m_itemDataMgr?.AddItemRevisionsToCache(iList, true);
                        shouldRefresh = true;

                        // An updated root becomes the new root revision list used when refreshing.
                        if (itemObject.IsRootObject)
                            newItemRevsToSetActive.Add(itemObject.ItemRevision.ItemRevision);
                    }
                }

                foreach (Connectivity.Explorer.Framework.ExplorerChangeList.RemoveContext toremove in args.ChangeList.Removals)
                {
                    //check if we are removing a item in the BOM
                    ItemRevisionExplorerObject item = toremove.Object as ItemRevisionExplorerObject;
                    if (item != null && items.ContainsKey(item.ItemRevision.MasterID))
                    {
                        ItemUIObject itemObject = items[item.ItemRevision.MasterID];
                        // "&&" binds tighter than "||", so this reads as (tree object and root) or
                        // (not a tree object). Any matching removal in the flat list, or of the
                        // tree's root, ends the scan and leaves no refresh, even if earlier
                        // updates had asked for one.
                        if (itemObject.IsTreeObject && itemObject.IsRootObject || !itemObject.IsTreeObject)
                        {
                            shouldRefresh = false; //if the removal is the top of the tree BOM, be sure the whole BOM is shown
                            break;
                        }
                        else
                            shouldRefresh = true;
                    }
                }

                if (shouldRefresh)
                {
                    //set the date so that the current displayed view mode, date of interest are used to retrieve the BOM
                    CurrentlySelectedBOMType = BOMType.Primary;

                    if (m_activeView is ListBomView)
                    {
                        // The selection is saved before the root list is reset and the view
                        // reactivated. The selection context is rebuilt only after Activate.
                        m_prevSelection = m_itemsGridOptions.GetFocusedObject() as ItemUIObject;
                        if (m_bomUIMgr != null && newItemRevsToSetActive.Count > 0)
                            m_bomUIMgr.SetRootItemRevisionList(newItemRevsToSetActive, false, true);
                    }
                    else
                    {
                        TreeListMultiSelection sel = m_ItemRevBomTreeList.Selection;
                        if (sel != null && sel.Count > 0)
                            m_prevSelection = sel[0].Tag as IExplorerObject;

                        if (m_bomUIMgr != null && newItemRevsToSetActive.Count > 0)
                            m_bomUIMgr.SetRootItemRevisionList(newItemRevsToSetActive, true, true);
                    }
                    m_activeView.Activate();

                    if (m_activeView is Connectivity.Explorer.Item.ItemRevBomControl.ListBomView)
                        BuildSelectionContextFromGrid();
                    else
                        BuildSelectionContextFromTree();
                }
            }
        }
        #endregion

        /// <summary>
        /// A set override node takes the place of the whole selection. The flat list view returns
        /// null.
        /// </summary>
        public IList GetSelectedTreeListNodes()
        {
            if (m_activeView is Connectivity.Explorer.Item.ItemRevBomControl.TreeBomView)
            {
                if (m_overrideTreeListNode == null)
                {
                    return m_ItemRevBomTreeList.Selection.ToList<TreeListNode>();
                }
                else
                {
                    List<TreeListNode> nodes = new List<TreeListNode>();
                    nodes.Add(m_overrideTreeListNode);
                    return nodes;
                }
            }
            return null;
        }

        public void UpdateDataSourceAfterChangeCheckType(IList<IExplorerObject> updatedExplorerObjects)
        {
            // Only the add-from-change-order mode keeps check states here.
            if(ComponentMode.ADD_FROM_CO_MODE!=Mode)
                return;

            if (m_activeView is TreeBomView)
            {
                TreeListMultiSelection treeSelection = (TreeListMultiSelection)m_ItemRevBomTreeList.Selection;
                // The tree selection is cleared before Apply.
                treeSelection.Clear();
                m_itemsTreeListOptions.Apply();
            }
            else
            {
                if (updatedExplorerObjects != null)
                {
                    bool isDirty = false;
                    foreach (IExplorerObject obj in updatedExplorerObjects)
                    {
                        if (obj as ItemUIObject is ItemUIObject item)
                        {
                            // Each object is replaced with itself so the grid picks up its new
                            // check state. Apply runs only if at least one object was replaced.
                            m_itemsGridOptions.ReplaceObject(item, item, false);
                            isDirty = true;
                        }
                    }
                    if (isDirty) m_itemsGridOptions.Apply();
                }
            }
        }

        /// <summary>
        /// Only ever sets a flag to true and never resets it, so a caller can collect the result
        /// over many objects. States other than CheckedByUser and UncheckedByUser leave both flags
        /// untouched.
        /// </summary>
        public void QueryItemUIObjectCheckState(IExplorerObject explorerObject, ref bool hasChecked, ref bool hasUnchecked)
        {
            if (explorerObject as ItemUIObject is ItemUIObject obj)
            {
                if (obj.ItemRevision.ItemRevision.AddToCO == Connectivity.Services.Item.ItemRevision.AddToCOTypes.CheckedByUser)
                {
                    hasChecked = true;
                    return;
                }
                else if (obj.ItemRevision.ItemRevision.AddToCO == Connectivity.Services.Item.ItemRevision.AddToCOTypes.UncheckedByUser)
                {
                    hasUnchecked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true only when the state actually changed. Disabled objects are never changed,
        /// and asking for the current state returns false.
        /// </summary>
        public bool ChangeItemUIObjectCheckState(IExplorerObject explorerObject, Connectivity.Services.Item.ItemRevision.AddToCOTypes addToCOType)
        {
            if (explorerObject as ItemUIObject is ItemUIObject obj)
            {
                if (obj.ItemRevision.ItemRevision.AddToCO != Connectivity.Services.Item.ItemRevision.AddToCOTypes.Disabled && obj.ItemRevision.ItemRevision.AddToCO != addToCOType) //not disabled
                {
                    obj.ItemRevision.ItemRevision.AddToCO = addToCOType;
                    return true;
                }
            }
            return false;
        }

        #region ActiveControlObject Members        
        public ExplorerSelectionSet SelectionSet
        {
            get
            {
                if (this.m_activeView is ItemRevBomControl.ListBomView)
                {
                    if (m_itemsGridOptions != null)
                    {
                        return m_itemsGridOptions.SelectionSet;
                    }
                }
                else if (m_itemsTreeListOptions != null)
                {
                    return m_itemsTreeListOptions.SelectionSet;
                }
                return null;
            }
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Only the flat list view can select. In the tree view the callback is told false.
        /// </summary>
        public void SetSelection(IExplorerObject selection, SetSelectionCallback callback)
        {
            if (m_activeView is Connectivity.Explorer.Item.ItemRevBomControl.ListBomView)
            {
                m_itemsGridOptions.SetSelection(selection, callback);
            }
            else if (callback != null)
                callback(false);
        }

        public virtual void Deactivate()
        {
            // After this the data manager reference is null until it is set again.
            m_itemDataMgr = null;
            //sink the DataChange event for changes in the data model
            ExplorerApp.Application.DataChange -= OnDataChange;
        }

        /// <summary>
        ///  Gets the current provider of Selection.  This may be different from the control itself.
        /// </summary>
        public ISelectionProvider SelectionProvider
        {
            get
            {
                return m_itemSelectionSet;
            }
        }

        public virtual void Activate(IExplorerObject activatedObject)
        {
            //sink the DataChange event for changes in the data model            
            ExplorerApp.Application.DataChange -= OnDataChange;
            // The handler is removed first so that repeated Activate calls leave only one
            // subscription; removing a handler that was never added does nothing. It is attached
            // outside dialogs, or inside one in read-only mode.
            if (!IsInDialog || (m_mode == ComponentMode.OPEN_READONLY_MODE)) //assembly editor does not Activate viewer in checkin dialog.         
                ExplorerApp.Application.DataChange += OnDataChange;

            m_itemRevisionSelectionDropDownControl.Enabled = true;
            m_datePicker.Enabled = true;
            m_structureComboBox.Enabled = true;
            m_onOffRowFilterComboBox.Enabled = true;
        }

        void IExplorerControl.Refresh()
        {
            return;
        }

        #endregion

        public CommandProviderSet CommandProviders
        {
            get
            {
                if (m_activeView is ItemRevBomControl.ListBomView)
                {
                    if (m_gridCommandProviders == null)
                    {
                        // Each view's provider set is created once and given this control as paste
                        // provider. Later calls return the same set.
                        m_gridCommandProviders = m_itemsGridOptions.DefaultProviderSet;
                        m_gridCommandProviders.PasteProvider = this;
                    }
                    return m_gridCommandProviders;

                }
                else
                {
                    if (m_treeCommandProviders == null)
                    {
                        m_treeCommandProviders = m_itemsTreeListOptions.DefaultProviderSet;
                        m_treeCommandProviders.PasteProvider = this;
                    }
                    return m_treeCommandProviders;
                }

            }
        }

        void customizer_PreCustomizerApplied(object sender, EventArgs e)
        {
            if (m_itemsTreeListOptions.Customizer != null && m_itemsTreeListOptions.Customizer.State != null)
                m_itemsTreeListOptions.Customizer.State.OnGridAttached(m_itemsTreeListOptions.Customizer);
        }

        void customizer_CustomizerApplied(object sender, EventArgs e)
        {
            //clear out the path to node cache
            m_pathToNode.Clear();
            //save the all the bom row data to look up tables for further access
            SaveAllBomRowsToLookupTables();

			// prevent expanding group node if user is allowed to filter by vault status
			foreach (TreeListColumn column in TreeList.Columns)
			{
				// Column filtering is turned off so a filter, such as by vault status, cannot
				// expand group nodes.
				column.OptionsFilter.AllowFilter = false;
				column.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
			}
		}

        bool customizer_ShouldFilterNode(TreeListNode node, ref bool handled)
        {
            // A node already handled is never filtered here.
            if (node == null || handled) //handled is true if the node is a folder
                return false;

            ImageComboBoxItem selectedItem = m_onOffRowFilterComboBox.SelectedItem as ImageComboBoxItem;

            if (selectedItem == null)
            {
                // With no filter selected, or a node that is not an item, the node keeps its
                // current visibility.
                return !node.Visible; 
            }

            ItemUIObject itemUIObj = node.Tag as ItemUIObject;
            if (itemUIObj == null)
            {
                return !node.Visible;
            }

            // The root is marked handled so it always stays shown.
            if (itemUIObj.IsRootObject)
            {
                //don't filter out the root
                handled = true;
                return false;
            }

            OnOffRowFilterBehavior selectedValue = (OnOffRowFilterBehavior)selectedItem.Value;

            if (selectedValue == OnOffRowFilterBehavior.ShowAll)
            {
                // ShowAll leaves handled as it was.
                return false; // always show all if show all is true
            }

            bool shouldFilter = shouldFilterItem(itemUIObj);
            // handled mirrors the result, so it is true only for nodes being hidden.
            handled = shouldFilter;
            return shouldFilter;
        }
    }
}
