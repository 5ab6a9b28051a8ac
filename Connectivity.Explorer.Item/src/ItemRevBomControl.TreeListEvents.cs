using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

using Connectivity.Application.Objects.CO;
using Connectivity.Application.VaultBase;
using Connectivity.ClientShared.Doc.Presentation.API;
using Connectivity.Common;
using Connectivity.Common.BatchPlot;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Objects;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Shared;
using Connectivity.Request.Foundation.Requests;
using Connectivity.Request.Item.Requests;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Folder;
using Connectivity.Services.Item;
using static Connectivity.Services.Item.BOMLinkAndRevisions;
using Connectivity.Services.LifeCyclesAndRevisions;
using Connectivity.Explorer.Admin.Reports;

using CMW = Autodesk.DataManagement.Client.Framework.Forms.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;


namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl
    {
        #region Context Menu: Drag n Drop
        private void m_ItemRevBomTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            TreeListHitInfo ht = ((TreeList)m_ItemRevBomTreeList).CalcHitInfo(pt);

            if (this.Mode == ComponentMode.ADD_FROM_CO_MODE)
            {
                if (e.Button == MouseButtons.Left && ht.HitInfoType == HitInfoType.CheckBox)
                {
                    TreeListNode currNode = ht.Node;
                    if (currNode != null)
                    {
                        // Only included and excluded swap. Any other AddToCO state is left
                        // unchanged by a checkbox click.
                        ItemUIObject itemUIObj = currNode.Tag as ItemUIObject;
                        if (itemUIObj != null)
                        {
                            //toggle modification status
                            if (itemUIObj.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.included)
                            {
                                itemUIObj.ItemRevision.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.excluded;
                            }
                            else if (itemUIObj.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.excluded)
                            {
                                itemUIObj.ItemRevision.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.included;
                            }

                            //remove any selection that might make it more confusing for the user
                            m_ItemRevBomTreeList.Selection.Clear();
                        }
                    }
                }
            }
            else if (this.m_mode.IsEditOrNewMode())
            {
                // allowing for checkbox changes and popups
                if (ht.HitInfoType == HitInfoType.Cell && ht.Column.FieldName.Equals("ItemIncluded_BomRow"))
                    return;
                // Reached only for clicks outside the included column. That column returns early
                // above, so a multi-selection survives the click; the included toggle in MouseUp
                // applies to the whole SelectionSet.
                TreeListMultiSelection selections = m_ItemRevBomTreeList.Selection;

                // A plain left click on a row or cell collapses an existing multi-selection. When
                // exactly Control is held, the selection is kept for extending.
                if (selections.Count > 1 && ModifierKeys != Keys.Control && e.Button == System.Windows.Forms.MouseButtons.Left
                    && (ht.HitInfoType == HitInfoType.Row || ht.HitInfoType == HitInfoType.Cell))
                {
                    m_ItemRevBomTreeList.Selection.Clear();
                }

            }
        }
        #endregion Context Menu: Drag n Drop

        #region Context Menu: Pass To Commands

        private void m_itemsTreeListOptions_SelectionChanged(object sender, EventArgs e)
        {
            //when in compare mode, clear out selection set
            TreeListMultiSelection sel = m_ItemRevBomTreeList.Selection;
            // A selection context exists only for exactly one selected row, outside compare mode,
            // and not for a read-only version in edit mode. Otherwise it is null, and both events
            // below still fire with that null context.
            if (CompareMode || (!m_isEditableVersion && m_mode == ComponentMode.EDIT_MODE) || sel == null || sel.Count != 1)
            {
                m_bomSelectionContext = null;
            }
            else
            {
                BuildSelectionContextFromTree();
            }

            if (BomSelection != null)
            {
                BomSelection(this, new BomSelectionEventArgs(m_bomSelectionContext));
            }

            if (BomSelectionChanged != null)
            {
                BomSelectionChanged(this, new BomSelectionChangedEventArgs(this.BomSelectionSet));
            }
        }
        #endregion Context Menu: Pass To Commands

        #region DrgDrop - Cursor correction
        private void ItemRevBomTreeList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
        }
        #endregion

        #region Drag n Drop for Edit BOM Modes
        private void m_ItemRevBomTreeList_DragDrop(object sender, DragEventArgs e)
        {
            System.Drawing.Point p = m_ItemRevBomTreeList.PointToClient(new System.Drawing.Point(e.X, e.Y));
            TreeListHitInfo ht = ((TreeList)m_ItemRevBomTreeList).CalcHitInfo(p);

            if (m_bomDropHandler.LocalDrop)
            {
                IDataObject data = e.Data;
                TreeListNode sourceNode = (TreeListNode)data.GetData(typeof(TreeListNode));
                TreeListNode targetNode = ht.Node;

                //If the source and destination is the same node, then we don't want to do the drag drop operation
                //to avoid checking in the item revision unnecessarily.
                if (sourceNode.Equals(targetNode))
                    return;

                ItemUIObject dragItemUIObj = sourceNode.Tag as ItemUIObject;
                if (dragItemUIObj == null) return;
                // The order that changes belongs to the dragged row's parent, which must be an
                // item revision. Top rows and rows under non-revision objects cannot be reordered.
                ItemUIObject dropParentItemUIObj = dragItemUIObj.Parent;
                if (dropParentItemUIObj == null || !dropParentItemUIObj.IsItemRevision) return;

                TreeListColumn sortColumn = ((TreeList)m_ItemRevBomTreeList).GetSortColumn(0);

                // Drop positions map to BOM order only when the first sort column is BOM order.
                // Under any other sort, the visual index would be stored as an order number, so
                // the drop is refused with a message.
                if (sortColumn == null || sortColumn.FieldName != "ItemBomOrder_BomRow")
                {
                    Library.ShowError(string.Format(Resource.SortColumnRequiredToPerformReorderError, ItemPropertyDefinitionIdentifiers.PROP_ITEM_BOMORDER_NAME), null);
                    return;
                }

                bool autoCheckedOut = false;

                // Reserving is attempted only when the parent is not reserved yet. autoCheckedOut
                // records whether this call did the reserving, and is passed on to SetBOMOrder.
                if (m_itemDataMgr.ItemFailedReserve(dropParentItemUIObj.ItemRevision.ItemRevision.EntityMasterId))
                    return; // when we fail to reserve, reset status is already called.
                if (!m_itemDataMgr.IsReserved(dropParentItemUIObj.ItemRevision.ItemRevision))
                {
                    try
                    {
                        autoCheckedOut = m_bomUIMgr.ReserveItemUIObj(dropParentItemUIObj, false, true);
                    }
                    catch (System.Exception ex)
                    {
                        ItemRestrictionUtility.HandleException(ex, 14);
                        return;
                    }
                }
                // Set only after reservation succeeded or was not needed; any exception above
                // returns before this point.
                dropParentItemUIObj.HasUnsavedChildOrder = true;

                int sourceIndex = TreeList.GetNodeIndex(sourceNode);
                int targetIndex = TreeList.GetNodeIndex(targetNode);
                int siblingCount = sourceNode.ParentNode.Nodes.Count;
                // Reorder works in ascending positions, so a drop in a descending view is mirrored
                // first. With 5 siblings, visual index 0 becomes 4 and visual index 3 becomes 1.
                // The target is then made 1-based, so a drop on visual row 1 of 5 in a descending
                // view asks for order 4. siblingCount comes from the source's parent, so the
                // mirroring assumes the target row shares that parent.
                if (sortColumn.SortOrder == SortOrder.Descending)
                {
                    //convert source/target indexes
                    sourceIndex = siblingCount - sourceIndex - 1;
                    targetIndex = siblingCount - targetIndex - 1;
                }

                // Marks the order as user-changed, replacing any earlier restored-order state.
                // These flags stay set even if the reorder below throws.
                m_isReordered = true;
                m_isRestoredOrder = false;
                try
                {
                    //set target 1-based order to set drop position
                    m_bomUIMgr.SetBOMOrder(dragItemUIObj,
                        true,
                        (targetIndex + 1),
                        autoCheckedOut);
                }
                catch (Exception ex)
                {
                    ItemRestrictionUtility.HandleException(ex, 14);
                }
            }
        }
        #endregion DrgDrop

        #region BOM Grid Cell Edit

        private bool ConvertValueToProperDataType(PropertyDefinition propDef, object originalPropVal, ref object value, out string errorMessage)
        {
            errorMessage = String.Empty;

            // Blank grid cells can arrive as DBNull. Mapping them to null lets the caller's null
            // comparisons treat them the same as a missing vault value.
            if (value == System.DBNull.Value)
                value = null;

            if (value != null)
            {
                //test the validity of the input value.
                string txt = value.ToString();                

                // Only String, Bool, DateTime and Numeric are converted; any other data type
                // passes through unchanged. In every branch, empty text becomes null. A failed
                // parse leaves value as it came in and sets the error message.
                switch (propDef.DataType)
                {
                    case PropertyDefinition.EDataType.String:
                        {
                            if (!(value is string))
                                value = txt;
                        } break;
                    case PropertyDefinition.EDataType.Bool:
                        {
                            if (!(value is bool))
                            {
                                try
                                {
                                    if (String.IsNullOrEmpty(txt))
                                        value = null;
                                    else
                                        value = System.Boolean.Parse(txt);
                                }
                                catch
                                {
                                    errorMessage = string.Format(Resource.InvalidBoolean);
                                }
                            }
                        } break;
                    case PropertyDefinition.EDataType.DateTime:
                        {
                            if (!(value is DateTime))
                            {
                                try
                                {
                                    if (String.IsNullOrEmpty(txt))
                                        value = null;
                                    else
                                        value = System.DateTime.Parse(txt);
                                }
                                catch
                                {
                                    errorMessage = string.Format(Resource.InvalidDate);
                                }
                            }
                        } break;
                    case PropertyDefinition.EDataType.Numeric:
                        {
                            // The branch is chosen by the stored value's runtime type, not by the
                            // property definition. With an int in the vault, "7" becomes 7, "3.5"
                            // fails with InvalidNumber, and "3000000000" overflows into the
                            // InvalidNumberRange message. With a double or null stored value,
                            // "3.5" parses as 3.5.
                            if (originalPropVal is int && !(value is int))
                            {
                                try
                                {
                                    if (String.IsNullOrEmpty(txt))
                                        value = null;
                                    else
                                        value = System.Int32.Parse(txt);
                                }
                                catch (System.OverflowException)
                                {
                                    errorMessage = string.Format(Resource.InvalidNumberRange, System.Int32.MinValue, System.Int32.MaxValue);
                                }
                                catch
                                {
                                    errorMessage = string.Format(Resource.InvalidNumber);
                                }
                            }
                            else if (!(value is double))
                            {
                                // This will handle all remaining cases of numeric data types.
                                try
                                {
                                    if (String.IsNullOrEmpty(txt))
                                        value = null;
                                    else
                                        value = System.Double.Parse(txt);
                                }
                                catch (System.OverflowException)
                                {
                                    errorMessage = string.Format(Resource.InvalidNumberRange, System.Double.MinValue, System.Double.MaxValue);
                                }
                                catch
                                {
                                    errorMessage = string.Format(Resource.InvalidNumber);
                                }
                            }
                        } break;
                }
            }

            // Success is signalled only by an empty message, so every failure path must set one.
            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Determines if the proposed value, if set, will result in a constraint violation
        /// </summary>
        /// <param name="propDef">the prop def to test</param>
        /// <param name="itemUIObj">the editted itemUIObj</param>
        /// <param name="propVal">the proposed value</param>
        /// <param name="errorMessage">error message detailing constraint violation, if there is one</param>
        /// <returns>true if no constraint violation was detected, false otherwise</returns>
        private bool TestForConstraintViolation(PropertyDefinition propDef, ItemUIObject itemUIObj, ref object propVal, out string errorMessage)
        {
            errorMessage = String.Empty;

            //BOM row constraints do not exist
            if (PropertyUtils.IsBOMRowPropDef(propDef))
                return true;

            //constraints are concerned with items only - not association property edits.
            if (!itemUIObj.IsItemRevision)
                return true;
            
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory cat = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetCategoryFromId(itemUIObj.ItemRevision.ItemRevision.CategoryId);
            // Stays false when the property definition or the category cannot be resolved. An
            // unresolvable category therefore rejects the edit with an empty message.
            bool noConstraintViolation = false;

            if (propDef != null && cat != null)
            {
                //standardize propVal
                object valToTest = propVal;
                // Enumerated values are unwrapped for the rule check only.
                if (propVal is PropertyDefinition.EnumeratedValue)
                    valToTest = (propVal as PropertyDefinition.EnumeratedValue).Value;

                TestForConstraintViolation req = new TestForConstraintViolation(propDef, cat, valToTest, true);
                RequestRuntimeManager.Instance.RequestExecutor.Execute(req);

                if (req.Result.Result)
                {
                    //no constraint violation, but there was a value change, so use that instead
                    if (req.Result.ChangedValue != null)
                    {
                        // A replacement from the rule is written into the same EnumeratedValue
                        // object instead of replacing it. Through the ref parameter, it becomes
                        // the value the caller stores and writes back to the cell.
                        if (propVal is PropertyDefinition.EnumeratedValue)
                            (propVal as PropertyDefinition.EnumeratedValue).Value = req.Result.ChangedValue;
                        else
                            propVal = req.Result.ChangedValue;
                    }
                    noConstraintViolation = true;
                }
                else
                {
                    errorMessage = req.Result.RestrictionMessage;
                    noConstraintViolation = false;
                }
            }

            return noConstraintViolation;
        }

        private void m_propertiesGridView_CellValueChanging(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            m_blnDirty = true;
        }


        private void m_itemsTreeListOptions_CellValueChanged(BomTreeDriver sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            try
            {
                // Reentrancy guard. The handler writes back into the tree with SetValue, which
                // raises this event again. While the flag is set, those nested calls return at
                // once.
                if (m_bTreeCellChanging)
                {
                    // Exit chaining.
                    return;
                }

                m_bTreeCellChanging = true;
                TreeListNode targetNode = e.Node;
                string colKey = e.Column.FieldName;
                object value = targetNode.GetValue(colKey);
                ItemUIObject targetIUIO = targetNode.Tag as ItemUIObject;
                if (targetIUIO == null) return;

                //handle non-custom property columns
                if (!colKey.Equals("ItemQty_BomRow") &&
                    !colKey.Equals("ItemBomOrder_BomRow") &&
                    !colKey.Equals("PositionNumber_BomRow"))
                {
                    PropertyDefinition propDef = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetPropertyDefinition(colKey);
                    if (propDef == null)
                        return;

                    //init entity
                    IEntity itemOrBOMRow;
                    // BOM row properties live on the row between parent and child; everything else
                    // goes to the child's item revision. The same test below decides whether the
                    // parent or the row's own item is reserved.
                    if (!PropertyUtils.IsBOMRowPropDef(propDef))
                        itemOrBOMRow = targetIUIO.ItemRevision.ItemRevision;
                    else
                        itemOrBOMRow = targetIUIO.BomRow;

                    //ensure that values coming out of the grid are all propperly null'd in order to correctly compare
                    string errorMessage = null;
                    object propVal = value;
                    // Dates are cut to their day part before comparing, so a time of day from the
                    // editor does not register as a change against the stored date.
                    if (propVal is DateTime)
                        propVal = ((DateTime)propVal).Date;

                    //get existing value from vault so that data type change/error detection can be ascertained.
                    PropertyValues vaultPropVals = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetPropertyValues(
                        new List<IEntity>() { itemOrBOMRow }, 
                        new List<PropertyDefinition>() { propDef });
                    object vaultValue = vaultPropVals.GetValue(itemOrBOMRow, propDef);

                    //test value for constraints violation
                    bool noConstraintViolation = TestForConstraintViolation(propDef, targetIUIO, ref propVal, out errorMessage);

                    //check for null on value types, write error message as needed
                    // Bug2905 if the outgoing value and the vault values are null then 
                    // set constraint violation to true to allow for saving of blank values.
                    if (!noConstraintViolation && propVal == null && vaultValue == null)
                    {
                        // A blank entry over a blank stored value is let through even when the
                        // rule rejects it. Clearing an already empty field therefore never blocks
                        // saving.
                        noConstraintViolation = true;
                    }

                    //verify that the value passes proper data type conversion if there is no constraint violation
                    if (noConstraintViolation)
                    {
                        // The stored vault value decides the numeric parse. If the vault holds an
                        // int, the text is parsed as Int32; otherwise it is parsed as double. This
                        // runs only after the constraint test, so a ChangedValue from the rule is
                        // what gets converted.
                        noConstraintViolation = ConvertValueToProperDataType(propDef, vaultValue, ref propVal, out errorMessage);
                    }

                    //only go through sequence of action if the property change does not violate constraints
                    if (noConstraintViolation)
                    {
                        bool autoCheckedOut = false;
                        // is it a BOM row? Then we have to reserve the parent instead.
                        if (PropertyUtils.IsBOMRowPropDef(propDef))
                            autoCheckedOut = m_bomUIMgr.ReserveParentUIObj(ref targetIUIO, false); // return false when failing to reserve... Error is shown....
                        else
                            autoCheckedOut = m_bomUIMgr.ReserveItemUIObj(targetIUIO,
                                false,
                                true);
                        // Reserving can swap the entity on the UI object, so the target is read
                        // again. Otherwise the property value would be attached to the old entity.
                        if (autoCheckedOut)
                        {
                            //re-acquire entity object in case it has been replaced during reserve operation.
                            if (!PropertyUtils.IsBOMRowPropDef(propDef))
                                itemOrBOMRow = targetIUIO.ItemRevision.ItemRevision;
                            else
                                itemOrBOMRow = targetIUIO.BomRow;
                        }

                        //add or remove the prop val from the change collection
                        if ((propVal == null && vaultValue == null) || (propVal != null && vaultValue != null && propVal.Equals(vaultValue)))
                        {
                            // An edit that lands back on the stored value drops the pending change
                            // instead of recording a no-op. Two nulls count as equal here.
                            m_itemDataMgr.ClearUncommittedPropValueChange(targetIUIO, propDef);
                        }
                        else
                        {
                            m_itemDataMgr.AddUncommittedPropValueChange(targetIUIO, propDef, propVal);
                        }

                        // Check target IUIO parent to determine it is parent item revision object. If so store off in Prop values change list.
                        // When save changes are done these are reconcliled into the database.
                        if (targetIUIO.Parent == null)
                        {
                            // The row without a parent is the item being edited, so its value is
                            // also kept in ChangedPropValues for reconciliation on save.
                            m_itemDataMgr.ChangedPropValues.SetValue(targetIUIO.ItemRevision.ItemRevision, propDef, propVal);
                        }

                        PropertyValue pv = new PropertyValue(itemOrBOMRow, propDef, propVal);
                        // Right after this, the node is rewritten with propVal, since rule
                        // normalization and type conversion may have changed what was typed. The
                        // reentrancy guard keeps that write from re-entering.
                        m_bomUIMgr.SetPropertyValue(targetIUIO, pv, autoCheckedOut);

                        // propVal passes through normalization routines and can be complely changed. Set the new value after normalization.
                        targetNode.SetValue(colKey, propVal);
                        
                    }
                    else
                    {
                        //reset node value back to actual prop value
                        
                        object temp;
                        // On rejection, the cell falls back to a still-pending edit if one exists,
                        // and only otherwise to the stored vault value. An earlier accepted edit
                        // is therefore not lost from the display.
                        if (m_itemDataMgr.TryGetUncommittedPropValueChange(targetIUIO, propDef, out temp))
                            value = temp;
                        else
                            value = vaultValue;
                            
                        targetNode.SetValue(colKey, value);
                    }
                }
                else if (colKey.Equals("ItemQty_BomRow"))
                {
                    string currentValue = string.Empty;
                    // objValue is already a string here, and the quantity is compared as text. A
                    // different spelling of the same number counts as a change and calls
                    // SetQuantity again.
                    object objValue = targetIUIO.GetQuantity(m_itemDataMgr).ToString();
                    if (objValue != null)
                        currentValue = (objValue).ToString();

                    bool isValid = IsValidQty((string)value);
                    if (!isValid)
                    {
                        // Flags the failed edit and puts the previous text back in the cell.
                        m_bEditError = true;

                        // Invalid value was entered.. Set back to the original value.
                        targetNode.SetValue(colKey, objValue);
                    }
                    else if (!value.Equals(currentValue))
                    {
                        // The value should be valid at this point as they were verified in the CellValueChanging event.
                        double itemQuantity = double.Parse(value.ToString());

                        // Reached only after IsValidQty accepted the text. The tree is then given
                        // the parsed double rather than the typed text.
                        m_bomUIMgr.SetQuantity(new List<ItemUIObject>() { targetIUIO }, itemQuantity);

                        //this may get changed by the IItemBomRow.Quantity called above, so we need to drive the tree again
                        targetNode.SetValue(colKey, itemQuantity);

                    }
                }
                else if (colKey.Equals("PositionNumber_BomRow"))
                {
                    string currentValue = string.Empty;
                    object objValue = targetIUIO.GetPositionNumber(m_itemDataMgr);
                    if (objValue != null)
                        currentValue = (objValue).ToString();

                    // there is no restriction on entering Position Number..so...
                    if (!value.Equals(currentValue))
                    {
                        // Any text is accepted. The change is applied only when it differs, as
                        // text, from the current position number.
                        string itemPositionValue = value.ToString();

                        m_bomUIMgr.SetPositionNumber(targetIUIO, itemPositionValue);

                        targetNode.SetValue(colKey, itemPositionValue);
                    }
                }
                else if (colKey.Equals("ItemBomOrder_BomRow"))
                {
                    ItemUIObject parIUIO = targetIUIO.Parent;
                    if (parIUIO == null || !parIUIO.IsItemRevision) return;

                    bool autoCheckedOut = false;
                    //Yes, we need a check to see if the currently viewed Item is reserved.
                    //The Item we are editting may be a different context than what we are viewing.
                    if (m_itemDataMgr.ItemFailedReserve(parIUIO.ItemRevision.ItemRevision.EntityMasterId))
                        return; // when we fail to reserve, reset status is already called.
                    // Reservation is needed on the parent, whose child order changes, not on the
                    // edited row. A master that already failed to reserve ends the edit without
                    // another attempt.
                    if (!m_itemDataMgr.IsReserved(parIUIO.ItemRevision.ItemRevision))
                    {
                        try
                        {
                            autoCheckedOut = m_bomUIMgr.ReserveItemUIObj(parIUIO,
                            false,
                            true);
                        }
                        catch (System.Exception ex)
                        {
                            ItemRestrictionUtility.HandleException(ex, 14);
                            return;
                        }
                    }
                    int currentValue = (targetIUIO.GetBomOrder(m_itemDataMgr));
                    int newValue;
                    try
                    {
                        // Unparseable text falls back to the current order. SetBOMOrder still runs
                        // and re-sorts the siblings without moving this row.
                        newValue = int.Parse((string)value);
                    }
                    catch
                    {
                        newValue = currentValue;
                    }

                    //Since we will only reach this space if the data hasn't changed or the ItemRevision was already checked out
                    //we don't have to do anything else.
                    //We don't compare the current value with "value" because even if those values are the same we still need to
                    //reset the BOMs to ensure that they are in the correct order.
                    m_bomUIMgr.SetBOMOrder(targetIUIO,
                        false,
                        newValue,
                        autoCheckedOut);
                }

                m_bTreeCellChanging = false;
            }
            finally
            {
                // Several branches return early after the flag is raised: no tag, unknown
                // property, no item-revision parent, or a failed reserve. This finally block is
                // what guarantees the guard is lowered for the next edit.
                m_bTreeCellChanging = false;
            }
        }
        #endregion BOM Grid Cell Edit

        #region Context Menu: Pass To Mini Manager
        private void m_itemsTreeListOptions_MouseUp(object sender, MouseEventArgs e)
        {
            // When explorer object menus are on, selection and menus are left entirely to them.
            if (m_itemsTreeListOptions.EnableExplorerObjectMenus)
            {
                return;
            }

            //have to re-build selections, since MouseUp always follows Click, at which point selection has been updated.
            BuildSelectionContextFromTree();

            System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);

            TreeListHitInfo ht = ((TreeList)m_ItemRevBomTreeList).CalcHitInfo(p);

            if (e.Button == MouseButtons.Right)
            {
                p = m_ItemRevBomTreeList.PointToScreen(p);

                // Right-clicks on headers or blank area only record the column under the cursor
                // (null when not on a header) and refresh state. No menu is built here.
                if ((ht.HitInfoType == HitInfoType.Column
                    || ht.HitInfoType == HitInfoType.BehindColumn
                    || ht.HitInfoType == HitInfoType.Empty)
                    && (!CompareMode))
                {
                    if (ht.HitInfoType == HitInfoType.Column)
                        m_currTreeColumn = ht.Column;
                    else
                        m_currTreeColumn = null;

                    UpdateState();

                    //let Explorer framework worry about context menus for In-CO mode
                    return;
                }

                //need to show empty context menu in add from CO mode, not just for the selected row
                if (ht.HitInfoType == HitInfoType.CheckBox || ht.HitInfoType == HitInfoType.Row || ht.HitInfoType == HitInfoType.Cell)
                {
                    ExplorerContextMenu cm = null;
                    TreeListColumn col = ht.Column;
                    // The quantity menu needs all of the following: edit or new mode, an
                    // EditCreateForm host, an editable version, and a row that has a parent.
                    if (ht.HitInfoType == HitInfoType.Cell && this.m_mode.IsEditOrNewMode() && col.FieldName.Equals("ItemQty_BomRow")
                        && m_contextMenuProvider != null && m_contextMenuProvider is EditCreateForm && this.m_isEditableVersion
                        && ht.Node.ParentNode != null)
                    {
                        cm = CommandManager.CreateContextMenu(this,
                           ExplorerApp.Application.CommandConfiguration,
                            "Item.BomQuantityContextMenu");
                    }
                    else if (m_bomSelectionContext != null && m_contextMenuProvider != null)
                    {
                        // With a single-row selection context, a menu is built only inside
                        // EditCreateForm. In other hosts cm stays null here.
                        if (m_contextMenuProvider is EditCreateForm)
                        {
                            cm = CommandManager.CreateContextMenu(this,
                            ExplorerApp.Application.CommandConfiguration,
                            m_bomContextMenu);
                        }
                    }
                    else if (this.Mode != ComponentMode.ADD_FROM_CO_MODE)
                    {
                        cm = CommandManager.CreateContextMenu(this,
                            ExplorerApp.Application.CommandConfiguration,
                            m_bomContextMenu);
                    }

                    // special additive case for add from CO mode, where menu is empty otherwise and this node needs a context menu.
                    if (cm == null && this.Mode == ComponentMode.ADD_FROM_CO_MODE)
                    {
                        cm = CommandManager.CreateContextMenu(this,
                            ExplorerApp.Application.CommandConfiguration,
                            "ItemForCO.AddRelatedItemTreeViewMenu");
                    }

                    cm = TreeContextMenuUtils.UpdateDynamicContext(ht.Node, m_ItemRevBomTreeList, cm);

                    if (cm != null)
                    {
                        // On an editable version, the right-clicked node overrides the selection
                        // for the menu's commands. TreeViewMenu_CloseUp clears it again and
                        // rebuilds the selection context.
                        if (this.m_isEditableVersion)
                            m_overrideTreeListNode = ht.Node;
                        cm.CloseUp += new EventHandler(TreeViewMenu_CloseUp);
                        cm.ShowPopup(Cursor.Position);
                        cm.Dispose();
                        return;
                    }
                }
            }
            else
            {
                // A left click on a header changes the sort. This counts as a reorder and drops
                // the restored-order state.
                if (ht.HitInfoType == HitInfoType.Column)
                {
                    m_isReordered = true;
                    m_isRestoredOrder = false;
                    return;
                }
                else if (!CompareMode && m_isEditableVersion && this.m_mode.IsEditOrNewMode()
                    && ht.HitInfoType == HitInfoType.Cell && ht.Column.FieldName == "ItemIncluded_BomRow")
                {
                    //without the vault dialogs, we never know exactly if the user wanted to mark for delete OR exclude the item
                    bool newIncluded = !Convert.ToBoolean(ht.Node.GetValue(ht.Column));
                    //exclude the item
                    try
                    {
                        // The new state is the opposite of the clicked cell, but it is applied to
                        // every selected row. A mixed selection therefore ends up entirely with
                        // the clicked row's flipped value.
                        m_bomUIMgr.SetIncluded(SelectionSet, newIncluded);
                    }
                    catch (ItemUIObjectToMultiSelectionOperationFailuresException multiSelError)
                    {
                        // these are multi-line errors
                        ItemRestrictionUtility.HandleItemUIObjectToMultiSelectionOperationFailuresException(
                            multiSelError,
                            Resource.CommitFailureDialogTitleSingular,
                            Resource.CommitFailureSingleInfoText,
                            Resource.CommitFailureDialogTitlePlural,
                            Resource.CommitFailureMultipleInfoText,
                            Resource.CommitFailureInfo2Text,
                            Resource.CommitFailureListHeaderText
                            );

                        // Check for exception cicular reference error and pass it up to the editcreateform
                        // level to prevent save.
                        foreach (Exception ex in multiSelError.ExceptionsDictionary.Values)
                        {
                            // Circular references are recognized only by comparing the message
                            // text with the resource string.
                            if (ex.Message == Resource.ErrorCircularReferenceDetected)
                            {
                                // Walk up the tree looking for an instance of the editcreateform.
                                // we are so deeply buried in the base that its easier to walk the tree 
                                // than it is to define the REFERENCE from here.  
                                EditCreateForm ecf = null;
                                // Climbs the parent chain until an EditCreateForm is found or the
                                // top is reached. The first circular error found is recorded on
                                // it, and the loop stops.
                                for (Control c = this; c != null && ecf == null; c = c.Parent)
                                {
                                    ecf = c as EditCreateForm;
                                }

                                if (ecf != null)
                                {
                                    ecf.SaveDisabledError = ex; // Flag that form to prevent save.   
                                    break;
                                }
                            }
                        }

                    }
                    catch (System.Exception ex)
                    {
                        ItemRestrictionUtility.HandleException(ex, 14);
                    }
                }
            }
        }

        private void TreeViewMenu_CloseUp(object sender, EventArgs e)
        {
            if (m_isEditableVersion)
            {
                m_overrideTreeListNode = null;
                BuildSelectionContextFromTree();
            }
            // Focus and selection overrides are cleared in every mode. The node override and the
            // rebuild happen only for editable versions, matching where MouseUp set it.
            m_itemsTreeListOptions.OverrideFocusedNode = null;
            if (m_itemsTreeListOptions.SelectionSet != null)
            {
                m_itemsTreeListOptions.SelectionSet.OverrideSelection = null;
            }
        }
        #endregion Context Menu: Pass To Mini Manager

        #region BOM Tree Population Complete
        private void m_itemsTreeListOptions_PopulateComplete(object sender, EventArgs e)
        {
            IExplorerObject selObj = null;

            // A remembered selection is used once and then cleared; later populates fall back to
            // the focused object.
            if (m_prevSelection != null)
            {
                selObj = m_prevSelection;
                m_prevSelection = null;
            }
            else
            {
                selObj = m_itemsTreeListOptions.GetFocusedObject() as IExplorerObject;
            }

            if (selObj != null)
            {
                List<long> keys = m_itemsTreeListOptions.GetTreeKeysFromExplorerObject(selObj);

                if (keys != null && keys.Count > 0)
                {

                    // Only the first tree key is selected, even when the object appears in several
                    // places in the structure.
                    TreeListNode selNode = m_itemsTreeListOptions.GetTreeNodeFromKey(keys[0]);
                    m_ItemRevBomTreeList.Selection.Clear();
                    m_ItemRevBomTreeList.Selection.Add(selNode);
                    m_ItemRevBomTreeList.FocusedNode = selNode;
                }
            }

            RestoreTreeNodesSettings();

            if (this.BomNavigationSetup != null && this.m_isBomNavigationSetUp)
            {
                BomNavigationSetup(this, new BomNavigationSetupArgs(m_treeDiffNodesList.Count, -1));
            }
        }

        #endregion BOM Tree Population Complete

        #region ItemRevisionSelection
        // Called when user selects a new structure or version context.
        private void m_itemRevisionSelectionDropDownControl_SelectionChanged(object sender, System.EventArgs e)
        {
            PerformanceLoggingUtil.LogPerformanceMessage("ItemRevBomControl_ItemRevisionSelectionDropDownControlSelectionChanged_Start");
            ItemRevisionSelectionDropDownControl.IDataRow selectedRow = m_itemRevisionSelectionDropDownControl.GetSelectedDataRow() as ItemRevisionSelectionDropDownControl.IDataRow;
            BOMEffectiveRevision selectedBomEffRev = null;
            ItemRevision selectedItemRevision = null;
            bool isTipBOM = false;
            ItemRevisionSelectionDropDownControl.GetDataRowInfo(selectedRow, m_itemDataMgr, out selectedBomEffRev, out selectedItemRevision, out isTipBOM);

            if (selectedBomEffRev == null || selectedItemRevision == null)
                return;

            bool performLoad = true;
            // Reload is skipped only when both master and revision match the previous choice. The
            // stored previous values and the tip flag are updated either way.
            if (m_prevSelectedItemRevision != null
                && m_prevSelectedItemRevision.EntityMasterId == selectedItemRevision.EntityMasterId
                && m_prevSelectedItemRevision.RevisionID == selectedItemRevision.RevisionID)
            {
                performLoad = false;
            }
            m_prevSelectedBomEffRev = selectedBomEffRev;
            m_prevSelectedItemRevision = selectedItemRevision;
            TipBomDisplayed = isTipBOM;

            //added for CO mini manager Tip option - use the selected Item revision create date as cutoff point
            this.DateOfInterest = selectedItemRevision.CreateDate;

            // Capture prior to any changes.
            CurrentlySelectedBOMDate = selectedItemRevision.CreateDate;

            // If isTipBOM is true, then the bom type is set to tip; otherwise it is the same as active
            // select a version in the history and toggle between tips and actives in the browser
            // Bug 2466 when isTip is false, it does not mean we should set it to be Active because 
            // it MIGHT be in the WhereUsed view and we want live bom selection            
            if (!isTipBOM)
            {
                // The date picker's minimum moves to the revision's creation date only for non-tip
                // selections. A tip selection leaves the previous minimum in place.
                m_datePicker.Properties.MinValue = selectedItemRevision.CreateDate;
            }

            if (isTipBOM)
            {
                CurrentlySelectedBOMType = Connectivity.Services.Item.BOMLinkAndRevisions.BOMType.Tip;
            }
            else
                CurrentlySelectedBOMType = Connectivity.Services.Item.BOMLinkAndRevisions.BOMType.Active;

            // This is done in order to handle when the bom structure, bom date and bom type is changed all it once the 
            // "target?" iteration id is correct for the current selected item revision
            m_itemDataMgr.SetTargetOverrideItemIterationId(OverrideContextName, selectedItemRevision.EntityIterationId);
            Repopulate(performLoad);
            // If the performLoad flag is false, the Repopulate sub doesn't complete populate the switch occurrence list so
            // need to re-get it, otherwise, the next Load will return no results so no grid refresh and the timestamps and
            // estimated totals remain the same in bom grid. 

            // Bug 2420: With ADD_FROM_CO_MODE, Do the refresh anyway. The Pertinent entities have been filtered and 
            // the CO list of items added to the bom.
            if (!performLoad && m_itemDataMgr.BomStructureDef.Enumeration == StructureEnumeration.ALL
                && (Mode != ComponentMode.ADD_FROM_CO_MODE))
            {
                m_itemDataMgr.RefreshSwitchOccurrences(this.ReportingItemMasterIds, this.ReportingBehavior, this.BomStructureContext, this.ReportingBomType, m_activeView is AsBuiltView, this.ReportingDateContext);
            }

            // Fire any as required
            if (SelectedRevisionChanged != null)
            {
                SelectedRevisionChanged(this,
                    new SelectedRevisionChangedEventArgs(selectedBomEffRev));
            }

        }

        /// <summary>
        /// Called when the Structure selection gets changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void m_structureComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Select the associated view

                ImageComboBoxItem selectedItem = m_structureComboBox.SelectedItem as ImageComboBoxItem;
                if (selectedItem == null) return;

                // One-shot flag: when set, this single change keeps the switch occurrences and
                // lowers the flag.
                if (m_ignoreClearOccurrence)
                {
                    m_ignoreClearOccurrence = false;
                }
                else
                {
                    // Clear switch occurrences - they are a view level thing.
                    m_itemDataMgr.ClearOccurrences();
                }

                //Logic for not re-populating when the same view was clicked
                if (selectedItem.Value != null && m_activeView != selectedItem.Value)
                {

                    // The outgoing view is reset before the new one is assigned. Choosing the view
                    // that is already active skips this block entirely.
                    if (m_activeView.IsActivated)
                    {
                        m_activeView.Reset();
                    }

                    m_activeView = selectedItem.Value as BaseBomView;

                    UpdateState();

                    UpdateCustomizer();

                    m_activeView.Activate();

                    if (StructureViewChanged != null)
                        StructureViewChanged(this, EventArgs.Empty);
                }

            }
            catch (Autodesk.Connectivity.WebServices.VaultServiceErrorException ex)
            {
                // Handle the ED000001:You have selected to display BOM structure for a future effective version date, version date must be less than the tip version". This is throwns when selecting: Where Used > Only Latest Effective > Tip (or From Version History) > Cost Summary > Structured BOM.
                ItemRestrictionUtility.HandleException(ex, 21);

                try
                {
                    // refresh the item source to restart the bom
                    SetCompareToItemRev((ItemRevision)null, this.m_compareDate, this.m_compareType);

                    ItemPreviewTabControl previewControl = this.Parent as ItemPreviewTabControl;
                    if (previewControl != null)
                    {
                        previewControl.BomDiffNavigator.SetCompareToItemRev(null);
                        previewControl.SetBomDiffNavVisibility(false);
                    }
                }
                catch (Autodesk.Connectivity.WebServices.VaultServiceErrorException)
                {
                    // Handle the ED000004:The specified view is not available. Choose a different view. This is thrownwhen selecting: Where Used > Tip (or From Version History) > Structured BOM.
                    ClearContents();
                }
            }
            catch (System.Exception ex)
            {
                ItemRestrictionUtility.HandleException(ex, 14);
            }
        }

        protected virtual bool SelectActiveView()
        {
            bool activated = false;

            int currIndex = -1;
            bool found = false;
            if (m_activeView != null)
            {
                foreach (ImageComboBoxItem item in m_structureComboBox.Properties.Items)
                {
                    currIndex++;
                    if (item.Value == m_activeView)
                    {
                        found = true;
                        break;
                    }
                }
            }
            // When the remembered view is no longer in the list, the first entry becomes the
            // active view and is reset.
            if (!found && m_structureComboBox.Properties.Items.Count > 0)
            {
                m_structureComboBox.SelectedIndex = 0;

                m_activeView = m_structureComboBox.Properties.Items[0].Value as BaseBomView;
                m_activeView.Reset();
            }
            else
            {
                m_structureComboBox.SelectedIndex = currIndex;
            }

            // Returns true only when this call activated the view; a view that was already active
            // yields false.
            if (!m_activeView.IsActivated)
            {
                m_activeView.Activate();
                activated = true;
            }

            return activated;
        }
        #endregion ItemRevisionSelection

             private void m_showRefDesCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
             // Same refresh sequence as EnableRefDesignators, but m_showRefDes is not changed
             // here.
             UpdateCustomizer();          
             UpdateBomViewCombo();
            SelectActiveView();
            UpdateState();
            SetOnOffRowFilterComboBoxEnable();
        }

        #region IRefDesOption

        /// <summary>
        /// Gets a value indicating whether [can show ref designators].
        /// </summary>
        /// <value><c>true</c> if [can show ref designators]; otherwise, <c>false</c>.</value>
        public bool CanShowRefDesignators
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets or sets a value indicating whether [show ref designators].
        /// </summary>
        /// <value><c>true</c> if [show ref designators]; otherwise, <c>false</c>.</value>
        public bool ShowRefDesignators
        {
            get { return this.m_showRefDes; }
            set
            {
                // Setting this only stores the flag and refreshes the row filter combo. The view
                // list and customizer are rebuilt only through EnableRefDesignators or the
                // checkbox handler.
                this.m_showRefDes = value;
                SetOnOffRowFilterComboBoxEnable();
            }
        }
        /// <summary>
        /// Enables / Disables Reference Designator View
        /// </summary>
        /// <param name="bShow">if set to <c>true</c> [b show].</param>
        /// <returns></returns>
        public bool EnableRefDesignators(bool bShow)
        {
            bool bEnabled = false;
            this.m_showRefDes = bShow;
            UpdateCustomizer();
            UpdateBomViewCombo();
            // The return value reports whether reselecting the view activated it, not whether
            // reference designators are shown.
            bEnabled= SelectActiveView();
            UpdateState();
            SetOnOffRowFilterComboBoxEnable();
            return bEnabled;

        }
        #endregion
    }
}
