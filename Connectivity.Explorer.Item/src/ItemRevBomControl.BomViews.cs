/*
 * Drives the item revision BOM control's view switching, date picker, on/off row filter and a few
 * shared UI pieces. Each BOM view pairs a display name and grid type with two steps: Activate has
 * the BOM UI manager regenerate its data, and Populate loads that data into either the tree list
 * or the grid and shows the matching control. Changing the date picker re-activates the active
 * view, and an error with the no-effectivity code restores the last date that activated cleanly.
 * The grid views record whether cloaked rows were dropped, and the on/off filter setting decides
 * whether the parent preview tab shows its popup message for them. The file also declares the
 * event argument types the control raises and a generic grid lookup drop-down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Connectivity.Common.Utils;
using Connectivity.Common.Windows.Commands;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Objects;
using Connectivity.Services.Item;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.LifeCyclesAndRevisions;
using Connectivity.Services.LifeCyclesAndRevisions.LfcObject;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Admin;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Connectivity.Application.VaultBase;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Views;

using Connectivity.Explorer.Package.ImportExport;
using AD = Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Vault.Extensions;
using Connectivity.Common;
using Connectivity.Common.Windows;
using As = Autodesk.DataManagement.Client.Framework;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl
    {
        /// <summary>
        /// Public static and not readonly, so any code can reassign this name.
        /// </summary>
        public static string OverrideContextName = "BomControl";

        #region Public methods and properties

        /// <summary>
        /// Keeps any column whose FieldName is "Number" pinned as the first visible column, then
        /// passes the same event arguments on to ColumnsChanged subscribers.
        /// </summary>
        private void m_ItemRevBomTreeList_ColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            foreach (TreeListColumn treeListColumn in m_ItemRevBomTreeList.Columns)
            {
                if (treeListColumn.FieldName.Equals("Number") && treeListColumn.VisibleIndex != 0)
                {
                    treeListColumn.VisibleIndex = 0;
                }
            }
            ColumnsChanged?.Invoke(this, e);
        }

        #endregion

        #region Date Picker event handling

        /// <summary>
        /// While m_datePickerBeingSet is true, m_datePicker_EditValueChanged returns at once, so
        /// setting the date here does not re-activate the view.
        /// </summary>
        private void SetDatePicker_SuppressEvent(DateTime dt)
        {
            m_datePickerBeingSet = true; // Use a flag to suppress the execution of event handling (prevent recursion)
            m_datePicker.DateTime = dt;
            m_datePickerBeingSet = false;
        }

        /// <summary>
        /// Moves the chosen date to its last tick, so that date counts as a whole day. For example,
        /// day D at 10:30 becomes D plus one day at midnight, minus one tick, which is D
        /// 23:59:59.9999999. Text that reads as the "today" resource string is left as typed.
        /// </summary>
        private void AdjustDatePickerValueToEndOfDay()
        {
            if (IsDatePickerSetToToday())
            {
                return; // Just leave it alone
            }

            DateTime dt = m_datePicker.DateTime;
            DateTime effectiveTime = dt.Date.AddDays(1).AddTicks(-1);

            // We've silently adjusted this date to 23:59:59. But we don't want to prompt with
            // "Do you really want to do this?" message when user switching to other tabs.
            SetDatePicker_SuppressEvent(effectiveTime);
        }

        /// <summary>
        /// Only text that matches the "today" resource string is marked handled, so the editor
        /// keeps it instead of parsing it. Any other text goes through the editor's normal date
        /// parsing.
        /// </summary>
        private void m_datePicker_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            // prevent custom edit value strings from being entered to date edit box
            if (IsValueToday(e.Value.ToString()))
            {
                e.Handled = true; // accept the entered text
            }
        }

        /// <summary>
        /// The order matters here. The date is first snapped to end of day, then the active view
        /// regenerates and repopulates for it. Only after activation succeeds is the date recorded
        /// as the last validated one, so a failed activation never overwrites the last good date.
        /// </summary>
        private void m_datePicker_EditValueChanged(object sender, EventArgs e)
        {
            if (m_datePickerBeingSet)
            {
                return; // No further processing if the caller's purposefully setting the date to "today"
            }

            try
            {
                AdjustDatePickerValueToEndOfDay();
                m_activeView.Activate();
                m_currentSelectedValidatedDate = m_datePicker.DateTime;
            }
            catch (Exception ex)
            {

                // An error with the no-effectivity code is shown to the user, and the last
                // validated date is restored without firing this handler again. Any other
                // exception is rethrown.
                if (AD.Library.ExceptionParser.GetErrorCode(ex).Trim().Equals(NO_EFFCTIVE_EXCEPTION_CODE))
                {
                    AD.Forms.Library.ShowError(ex);
                    SetDatePicker_SuppressEvent(m_currentSelectedValidatedDate);
                    return;
                }
                throw;
            }

        }

        /// <summary>
        /// Resets unparseable text to the last validated date when focus leaves. This assignment
        /// does not go through SetDatePicker_SuppressEvent, so m_datePicker_EditValueChanged runs
        /// for it and re-activates the view.
        /// </summary>
        private void m_datePicker_Leave(object sender, EventArgs e)
        {
            if (!IsValidDate())
            {
                string title = Resource.IDS_INVALID_DATE;
                string message = Resource.IDS_INVALID_DATE_MESSAGE;
                AD.Forms.Library.ShowError(message, title);
                m_datePicker.DateTime = m_currentSelectedValidatedDate;
            }
        }

        private bool IsDatePickerSetToToday()
        {
            return IsValueToday(this.m_datePicker.Text);
        }

        /// <summary>
        /// Trims the input and upper-cases both sides, so input that differs from the resource text
        /// only in case or in surrounding spaces still counts as today.
        /// </summary>
        private bool IsValueToday(string value)
        {
            return value.Trim().ToUpper() == Resource.IDS_BOM_DATE_TODAY.ToUpper();
        }

        /// <summary>
        /// Valid means either the "today" text or an EditValue that Convert.ToDateTime accepts. Any
        /// conversion exception is caught and reported as false.
        /// </summary>
        private bool IsValidDate()
        {
            try
            {
                if (IsDatePickerSetToToday()) // "Today" is a valid "date" when we set the m_datePicker.text property
                    return true;

                DateTime dt = Convert.ToDateTime(m_datePicker.EditValue);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Public methods to control drawing

        /// <summary>
        /// Paired with ResumeDrawing: this disconnects the tree options' custom draw events until
        /// they are reconnected. Both methods do nothing while m_itemsTreeListOptions is null.
        /// </summary>
        public void SuppressDrawing()
        {
            if (m_itemsTreeListOptions != null)
            {
                m_itemsTreeListOptions.DisconnectCustomDrawEvents();
            }
        }

        public void ResumeDrawing(bool invalidate)
        {
            if (m_itemsTreeListOptions != null)
            {
                m_itemsTreeListOptions.ReconnectCustomDrawEvents(invalidate);
            }
        }

        #endregion


        #region OnlyOn/Only off rows settings

        /// <summary>
        /// The filter combo box items carry these values, and the selected one is stored in
        /// preferences by its name through ToString.
        /// </summary>
        private enum OnOffRowFilterBehavior
        {
            ShowAll,
            ShowOnOnly,
            ShowOffOnly
        }

        /// <summary>
        /// The choice is saved to preferences only while the filter is not locked to on rows and
        /// reference designators are hidden. In either case, the tree nodes are then re-filtered
        /// and the grid data refreshed before the cloaked-row warning is updated.
        /// </summary>
        protected virtual void m_onOffRowFilterComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            ImageComboBoxItem boxItem = m_onOffRowFilterComboBox.SelectedItem as ImageComboBoxItem;
            OnOffRowFilterBehavior behavior = (OnOffRowFilterBehavior)boxItem.Value;

            // we don't store any preferences when this is locked.
            if (!(m_lockBomViewFilterToOnRows || m_showRefDes))
            {
                AD.Forms.Library.ApplicationPreferences.Set(ITEM_REV_BOM_CONTROL_CATEGORY, ON_OFF_FILTER_VALUE_PREFERENCE, behavior.ToString());
            }
            m_ItemRevBomTreeList.FilterNodes();
            m_ItemRevBomGridView.RefreshData();

            showCloakedWarningBasedOnRowFilter();
        }

        /// <summary>
        /// Shows the parent preview tab's popup only when cloaked rows of the kind the filter lets
        /// through were removed. For example, if only cloaked off rows were found and the filter is
        /// ShowOnOnly, the popup is hidden. The method does nothing when the parent is not an
        /// ItemPreviewTabControl.
        /// </summary>
        private void showCloakedWarningBasedOnRowFilter()
        {
            ImageComboBoxItem boxItem = m_onOffRowFilterComboBox.SelectedItem as ImageComboBoxItem;
            OnOffRowFilterBehavior behavior = (OnOffRowFilterBehavior)boxItem.Value;

            ItemPreviewTabControl previewTabControl = Parent as ItemPreviewTabControl;

            if (previewTabControl == null)
                return;

            // The cloaked-row flags read here are set by ListBomView.ApplyOptions each time a grid
            // view is populated.
            switch (behavior)
            {
                case OnOffRowFilterBehavior.ShowAll:
                    if (m_hasCloakedOffRows || m_hasCloakedOnRows)
                    {
                        previewTabControl.ShowPopupMsgControl();
                    }
                    else
                    {
                        previewTabControl.HidePopupMsgControl();
                    }
                    break;
                case OnOffRowFilterBehavior.ShowOffOnly:
                    if (m_hasCloakedOffRows)
                    {
                        previewTabControl.ShowPopupMsgControl();
                    }
                    else
                    {
                        previewTabControl.HidePopupMsgControl();
                    }
                    break;
                case OnOffRowFilterBehavior.ShowOnOnly:
                    if (m_hasCloakedOnRows)
                    {
                        previewTabControl.ShowPopupMsgControl();
                    }
                    else
                    {
                        previewTabControl.HidePopupMsgControl();
                    }
                    break;
                default:
                    return;
            }
        }

        #endregion

        #region Tree list event handling

        private void m_ItemRevBomTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Keeps the focused node's path in m_focusedNodePath, computed by getNodePath.
            m_focusedNodePath = getNodePath(e.Node);
        }

        /// <summary>
        /// TreeBomView enables the tree and the list views disable it, so cells are drawn grey
        /// while a grid view is showing.
        /// </summary>
        private void m_ItemRevBomTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // draw the cells greyed out while the tree is disabled
            if (!m_ItemRevBomTreeList.Enabled)
            {
                e.Appearance.ForeColor = SystemColors.GrayText;
            }
        }

        #endregion

        #region Event Handling
        #endregion
        #region BaseBomView classes

        /// <summary>
        /// Copies the key list it is given, so later changes to the caller's list do not reach it.
        /// ExpandResults below keeps the list reference it receives instead.
        /// </summary>
        private class ExpandRequestArgs
        {
            public ExpandRequestArgs(List<long> nodeToExpandKeys, bool expandAll, int topVisibleNodeIndex)
            {
                NodeToExpandKeys = new List<long>(nodeToExpandKeys);
                ExpandAll = expandAll;
                TopVisibleNodeIndex = topVisibleNodeIndex;
            }
            public List<long> NodeToExpandKeys { get; private set; }
            public int TopVisibleNodeIndex { get; private set; }
            public bool ExpandAll { get; private set; }
        }

        private class ExpandResults
        {
            public ExpandResults(List<long> nodeToExpandKeys, bool expandAll, int topVisibleNodeIndex)
            {
                NodeToExpandKeys = nodeToExpandKeys;
                ExpandAll = expandAll;
                TopVisibleNodeIndex = topVisibleNodeIndex;
            }
            public List<long> NodeToExpandKeys { get; private set; }
            public bool ExpandAll { get; private set; }
            public int TopVisibleNodeIndex { get; private set; }
        }

        // base
        protected abstract class BaseBomView
        {
            /// <summary>
            /// Subclasses plug into two hooks: DoActivate regenerates data through the BOM UI
            /// manager, and DoPopulate displays it. Activate and Populate are separate calls, and
            /// only Populate marks the view as activated.
            /// </summary>
            public BaseBomView(ItemRevBomControl control)
            {
                m_control = control;
            }

            string m_displayName = String.Empty;
            public string DisplayName
            {
                get { return m_displayName; }
                set { m_displayName = value; }
            }

            /// <summary>
            /// Returns null when the view has no owning control.
            /// </summary>
            public BomUIMgr BomUIMgr
            {
                get
                {
                    if (m_control == null) return null;
                    return m_control.m_bomUIMgr;
                }
            }

            public bool IsActivated
            {
                get
                {
                    return m_activated;
                }
            }

            public override string ToString()
            {
                return DisplayName;
            }

            /// <summary>
            /// Shows a wait cursor while it runs, and does nothing without an owning control. In
            /// compare mode it re-applies the compare-to revision after DoActivate, looked up by
            /// the stored iteration id and using the stored compare date and type. This refreshes
            /// revision properties for newly cloaked items.
            /// </summary>
            public void Activate()
            {
                if (m_control == null) return;
                using (new CurrentCursorChanger(Cursors.WaitCursor))
                {
                    DoActivate();

                    if (m_control.CompareMode)
                    {
                        // the revision properties still need to refreshed for previously populated BomViews with new cloaked items
                        // Calling SetCompareToItemRev will do the job. We cannot reset after compare because then the comparing properties

                        Connectivity.Services.Item.ItemRevision CompareToItemRev = m_control.m_itemDataMgr.GetItemRevisionByIterationID(m_control.m_currentCompareToItemIterationId);
                        m_control.SetCompareToItemRev(CompareToItemRev, m_control.m_compareDate, m_control.m_compareType);
                    }
                }
            }
            /// <summary>
            /// Sets the activated flag before DoPopulate runs. Afterwards, drag and drop is turned
            /// off when reference designators are shown, in read-only, preview or compare mode. It
            /// is turned on in edit or new mode, and otherwise left as it was.
            /// </summary>
            public void Populate()
            {
                m_activated = true;
                DoPopulate();

                if (m_control.m_showRefDes || m_control.m_mode == ComponentMode.OPEN_READONLY_MODE || m_control.m_mode == ComponentMode.PREVIEW_MODE || m_control.CompareMode)
                {
                    m_control.m_itemsTreeListOptions.DisableDragDrop();
                }
                else if (m_control.m_mode.IsEditOrNewMode())
                {
                    m_control.m_itemsTreeListOptions.EnableDragDrop();
                }

            }

            protected virtual void DoPopulate()
            {
            }

            /// <summary>
            /// Clears only the activated flag, and keeps the generated data.
            /// </summary>
            public void Reset()
            {
                m_activated = false;
            }

            protected virtual void DoActivate()
            {
            }

            private Image m_image = null;
            public Image Image
            {
                get { return m_image; }
                set { m_image = value; }
            }

            public BomGridType GridType { get; set; }

            protected ItemRevBomControl m_control = null;

            private bool m_activated = false;

        }

        // drived
        protected class TreeBomView : BaseBomView
        {
            /// <summary>
            /// Multi-level view that shows the BOM as a tree in the tree list control.
            /// </summary>
            public TreeBomView(ItemRevBomControl control)
                : base(control)
            {
                DisplayName = Resource.IDS_MULTI_LEVEL_NAME;
                GridType = BomGridType.MultiLevel;
            }

            /// <summary>
            /// Generates the tree with reference designators off, then unlocks the on/off filter
            /// and reloads the saved filter preference.
            /// </summary>
            protected override void DoActivate()
            {
                // generate the tree object list
                if (m_control != null && BomUIMgr != null)
                {
                    BomUIMgr.ShowRefDes = false;
                    BomUIMgr.GenerateTree(true);

                    m_control.LockBomViewFilterToOnRows = false;
                    m_control.loadOnOffFilterPreference();
                }
            }

            protected override void DoPopulate()
            {
                // apply the objects to the tree
                if (m_control != null && BomUIMgr != null)
                {
                    m_control.PopulateTree();
                }

                UpdateUI();
            }

            /// <summary>
            /// Shows and enables the tree, hides and disables the grid, and turns off reference
            /// designators, which this view cannot show.
            /// </summary>
            private void UpdateUI()
            {
                // control visibility
                m_control.TreeList.Visible = false;
                m_control.TreeList.Visible = true; // trigger painting
                m_control.TreeList.Enabled = true;

                m_control.m_ItemRevBomGridControl.Visible = false;
                m_control.m_ItemRevBomGridControl.Enabled = false;

                m_control.CanShowRefDesignators = false;
                m_control.ShowRefDesignators = false;
            }
        }

        protected class ListBomView : BaseBomView
        {
            public ListBomView(ItemRevBomControl control)
                : base(control)
            {
            }

            /// <summary>
            /// Flattens the manager's grid mapping into one list, in the dictionary's enumeration
            /// order. The initial capacity is only the number of keys, not the number of rows.
            /// </summary>
            protected List<IExplorerObject> GetGridDataSource()
            {
                // refresh the list from current tree
                Dictionary<string, List<IExplorerObject>> mappings = null;
                if (m_control != null && BomUIMgr != null)
                {
                    mappings = BomUIMgr.GetGridDataSource(false);
                }
                // build a flat list from dictionary
                List<IExplorerObject> itemsList = new List<IExplorerObject>(mappings.Count);
                foreach (List<IExplorerObject> list in mappings.Values)
                {
                    itemsList.AddRange(list);
                }

                return itemsList;
            }

            // common method to populate grid rows
            protected void ApplyOptions(PropertyProvider provider = null)
            {
                // assign the items to grid control
                BomGridDriver options = m_control.m_itemsGridOptions;

                // When no provider is passed, the grid data model's default property provider is
                // used. PartsOnlyListBomView passes its own.
                if (provider == null)
                    provider = m_control.m_dataModelGrid.PropertyProvider;

                // Rows are loaded into the grid driver only when both the driver and a provider
                // exist. UpdateUI below runs either way.
                if (options != null && provider != null)
                {
                    options.SetContext(provider);
                    List<IExplorerObject> itemsList = GetGridDataSource();
                    List<IExplorerObject> cloakedRowsList = new List<IExplorerObject>();

                    // The flags are reset on every population, so they describe only the rows
                    // loaded this time.
                    m_control.m_hasCloakedOffRows = false;
                    m_control.m_hasCloakedOnRows = false;

                    foreach (IExplorerObject obj in itemsList)
                    {
                        ItemUIObject itemObj = obj as ItemUIObject;
                        // A cloaked item revision row counts as on or off depending on whether it
                        // is included in the BOM. A cloaked BOM component row always counts as
                        // off. Either way the row is taken out of the grid.
                        if (itemObj.IsItemRevision)
                        {
                            if (itemObj.ItemRevision.ItemRevision.IsCloaked)
                            {
                                cloakedRowsList.Add(obj);
                                if (itemObj.GetIsIncludedInBOM(m_control.m_itemDataMgr))
                                {
                                    m_control.m_hasCloakedOnRows = true;
                                }
                                else
                                {
                                    m_control.m_hasCloakedOffRows = true;
                                }
                            }
                        }
                        else if (itemObj.BOMComponent.BOMComponent.IsCloaked)
                        {
                            cloakedRowsList.Add(obj);
                            m_control.m_hasCloakedOffRows = true;
                        }
                    }

                    // Cloaked rows are removed after the loop because the foreach cannot change
                    // itemsList while enumerating it.
                    cloakedRowsList.ForEach(item => itemsList.Remove(item));

                    // Runs with the freshly computed flags before the grid rows are replaced.
                    m_control.showCloakedWarningBasedOnRowFilter();

                    options.ClearObjects();
                    options.AddObjects(itemsList);

                    // update lookup table if necessary
                    m_control.m_rowToItemUIObjLookupTable = options.RowsToExplorerObjects;
                    m_control.m_itemUIObjToRowLookupTable = options.ExplorerObjectsToRows;

                    options.Apply();
                }

                UpdateUI();
            }

            /// <summary>
            /// Reference designators can be shown only when the data manager reports them
            /// available, and the option is forced off when they are not. The grid is then shown
            /// and enabled, and the tree hidden and disabled.
            /// </summary>
            private void UpdateUI()
            {
                if (m_control.m_itemDataMgr != null)
                {
                    // update ref des related UI control based on Inventor install and active document
                    m_control.CanShowRefDesignators = m_control.m_itemDataMgr.RefDesAvailable;
                    if (!m_control.m_itemDataMgr.RefDesAvailable)
                    {
                        m_control.ShowRefDesignators = false;
                    }
                }
                // control visibility
                m_control.TreeList.Visible = false;
                m_control.TreeList.Enabled = false;

                m_control.m_ItemRevBomGridControl.Visible = true;
                m_control.m_ItemRevBomGridControl.Enabled = true;
            }
        }

        // derived
        protected class SingleListBomView : ListBomView
        {
            /// <summary>
            /// First-level grid view that shows only the direct children of the revision.
            /// </summary>
            public SingleListBomView(ItemRevBomControl control)
                : base(control)
            {
                DisplayName = Resource.IDS_SINGLE_LEVEL_NAME;
                GridType = BomGridType.FirstLevel;
            }

            /// <summary>
            /// Generates a single-level flat list that follows the control's reference designator
            /// setting. It then unlocks the on/off filter and reloads the saved preference.
            /// </summary>
            protected override void DoActivate()
            {
                // generate the flatlist
                if (m_control != null && BomUIMgr != null)
                {
                    BomUIMgr.ShowRefDes = m_control.ShowRefDesignators;
                    BomUIMgr.ShowSingleLevel = true;
                    BomUIMgr.GenerateFlatlist();

                    // apply ui preferences for onlyOn and onlyOff rows.
                    m_control.LockBomViewFilterToOnRows = false;

                    m_control.loadOnOffFilterPreference();
                }
            }

            /// <summary>
            /// Fetches the ItemUIObject data model from the type manager and sets its context to
            /// the grid's persistent key. It then fills the grid with the default provider.
            /// </summary>
            protected override void DoPopulate()
            {
                // create and apply the flat display options
                m_control.m_dataModelGrid = ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] as ItemBomObjectType;
                m_control.m_dataModelGrid.Context = m_control.PersistentKeyGrid;
                ApplyOptions();
            }
        }

        // derived
        protected class PartsOnlyListBomView : ListBomView
        {
            /// <summary>
            /// Parts-only grid view, built from a multi-level flat list.
            /// </summary>
            public PartsOnlyListBomView(ItemRevBomControl control)
                : base(control)
            {
                DisplayName = Resource.IDS_PARTS_LIST_NAME;
                GridType = BomGridType.PartsOnly;
            }

            /// <summary>
            /// Generates a flat list that is not limited to a single level, and locks the filter to
            /// on rows. The saved filter preference is not loaded, and while locked, changes to the
            /// filter are not saved.
            /// </summary>
            protected override void DoActivate()
            {
                // generate the flatlist
                if (m_control != null && BomUIMgr != null)
                {
                    BomUIMgr.ShowRefDes = m_control.ShowRefDesignators;
                    BomUIMgr.ShowSingleLevel = false;
                    BomUIMgr.GenerateFlatlist();

                    // lock filtering to on rows only.
                    m_control.LockBomViewFilterToOnRows = true;
                }
            }

            protected override void DoPopulate()
            {
                // create and apply the flat display options
                m_control.m_dataModelGrid = ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] as ItemBomObjectType;
                m_control.m_dataModelGrid.Context = m_control.PersistentKeyGrid;
                // Uses the data model's parts-only property provider instead of the default one.
                ApplyOptions(m_control.m_dataModelGrid.PartsOnlyPropertyProvider);
            }
        }

        /// <summary>
        /// The item's Value is the view itself, so the selected combo box entry gives the view
        /// directly. Description copies DisplayName when the item is built, so later name changes
        /// do not show.
        /// </summary>
        private class BomViewImageComboBoxItem : ImageComboBoxItem
        {
            public BomViewImageComboBoxItem(BaseBomView bomView, int imageIndex)
            {
                Value = bomView;
                Description = bomView.DisplayName;
                ImageIndex = imageIndex;
            }

            public BomViewImageComboBoxItem(BaseBomView bomView)
            {
                Value = bomView;
                Description = bomView.DisplayName;
            }

        }

        protected enum BomViewType
        {
            AllItems,
            NewItems,
            UpdatedItems,
        }
        #endregion
    }

    /// <summary>
    /// Carries which kind of view, tree or list, was chosen.
    /// </summary>
    public class ViewSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// The values start at 1, so default(ViewSelectType), which is 0, matches neither member.
        /// </summary>
        public enum ViewSelectType
        {
            TreeView = 1,
            ListView = 2
        };

        private ViewSelectType m_activeViewType;
        public ViewSelectionEventArgs(ViewSelectType viewType)
        {
            m_activeViewType = viewType;
        }

        public ViewSelectType ViewSelectionType
        {
            get { return m_activeViewType; }
        }
    }

    public class BomSelectionEventArgs : EventArgs
    {
        private BomSelectionContext m_context;
        public BomSelectionEventArgs(BomSelectionContext context)
        {
            m_context = context;
        }

        public BomSelectionContext Context
        {
            get { return m_context; }
        }
    }

    /// <summary>
    /// Holds the list reference it receives, so later changes to that list show through Selection.
    /// </summary>
    public class BomSelectionChangedEventArgs : EventArgs
    {
        private List<BomSelectionContext> m_selection;
        public BomSelectionChangedEventArgs(List<BomSelectionContext> selection)
        {
            m_selection = selection;
        }

        public List<BomSelectionContext> Selection
        {
            get { return m_selection; }
        }
    }

    /// <summary>
    /// Carries the difference count and the current difference for the BOM navigation controls.
    /// </summary>
    public class BomNavigationSetupArgs : EventArgs
    {
        private int m_numDiffs;
        private int m_currDiff;
        public BomNavigationSetupArgs(int numDiffs, int currDiff)
        {
            m_numDiffs = numDiffs;
            m_currDiff = currDiff;
        }

        public int NumDiffs
        {
            get { return m_numDiffs; }
        }

        public int CurrDiff
        {
            get { return m_currDiff; }
        }
    }

    /// <summary>
    /// Carries the diff state of an ItemUIObject for a navigation message.
    /// </summary>
    public class BomNavigationMessageArgs : EventArgs
    {
        private ItemUIObject.ItemUIDiffStates m_state;
        public BomNavigationMessageArgs(ItemUIObject.ItemUIDiffStates state)
        {
            m_state = state;
        }

        public ItemUIObject.ItemUIDiffStates State
        {
            get { return m_state; }
        }
    }


    /// <summary>
    /// Grid lookup editor whose rows are TDataRow objects, with a tooltip showing the selected
    /// row's ToString text.
    /// </summary>
    public class ItemRevisionGridDropDownControl<TDataRow> : GridLookUpEdit
    {
        bool IsInitialCalcPopupFormSize = true;
        private int m_popupDefaultWidth = 350;

        /// <summary>
        /// Turns off column moving, filtering, grouping, sorting and the column menu in the
        /// drop-down grid. It also registers its own tooltip controller for this control.
        /// </summary>
        public ItemRevisionGridDropDownControl()
        {
            Properties.NullText = string.Empty;
            Properties.View.OptionsCustomization.AllowColumnMoving = false;
            Properties.View.OptionsCustomization.AllowFilter = false;
            Properties.View.OptionsCustomization.AllowGroup = false;
            Properties.View.OptionsCustomization.AllowSort = false;
            Properties.View.OptionsMenu.EnableColumnMenu = false;
            m_toolTip = new ToolTipController();
            m_toolTip.AddClientControl(this);
            ToolTipController = m_toolTip;
        }

        /// <summary>
        /// While the initial-size flag is set and the default width is positive, each call gives
        /// the popup that width and the minimum height. For example, a control 200 wide has a
        /// minimum size of 200 by 120, so the popup opens at 350 by 120. Without a popup form, the
        /// base sizing is used.
        /// </summary>
        protected override System.Drawing.Size CalcPopupFormSize()
        {
            if (PopupForm != null)
            {
                if (IsInitialCalcPopupFormSize)
                {
                    if (m_popupDefaultWidth > 0)
                    {
                        PopupForm.Size = new Size(m_popupDefaultWidth, Properties.PopupFormMinSize.Height);
                    }
                    else
                    {
                        PopupForm.Size = Properties.PopupFormMinSize;
                        IsInitialCalcPopupFormSize = false;
                    }
                }
                return PopupForm.Size;
            }
            else
            {
                return base.CalcPopupFormSize();
            }
        }

        /// <summary>
        /// Keeps the minimum popup width equal to the control's width, with a fixed minimum height
        /// of 120.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Properties.PopupFormMinSize = new Size(this.Width, 120);
        }

        private ToolTipController m_toolTip = null;

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Updates the tooltip to the selected row's text, or empty when nothing is selected. It
        /// then raises SelectionChanged with null event arguments.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            TDataRow selected = SelectedDataSource;
            this.ToolTip = (selected == null) ? string.Empty : selected.ToString();
            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        /// <summary>
        /// Returns null both when no data source is set and when the data source is not a
        /// List&lt;TDataRow&gt;.
        /// </summary>
        public List<TDataRow> DataSource
        {
            get
            {
                if (Properties.DataSource == null) return null;
                return Properties.DataSource as List<TDataRow>;
            }
            set
            {
                Properties.DataSource = value;
            }
        }

        /// <summary>
        /// Ignores negative or out-of-range indices. With three rows, index 3 leaves the selection
        /// unchanged.
        /// </summary>
        public void SelectDataSourceByIndex(int idx)
        {
            if (idx < 0) return;

            List<TDataRow> dataSourceList = this.DataSource;
            if (dataSourceList == null || dataSourceList.Count <= idx) return;

            this.EditValue = dataSourceList[idx];
        }

        /// <summary>
        /// Returns default(TDataRow) when nothing is selected, and otherwise casts EditValue to
        /// TDataRow.
        /// </summary>
        public TDataRow SelectedDataSource
        {
            get { return (this.EditValue == null) ? default(TDataRow) : (TDataRow)this.EditValue; }
        }
    }
}
