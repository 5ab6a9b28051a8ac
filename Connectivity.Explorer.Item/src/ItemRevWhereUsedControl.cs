/*
 * Shows where an item revision is used: each revision that uses it appears as a child node under
 * it, level by level, in a DevExpress tree. The data manager supplies the starting revision, which
 * a drop-down selection can override under a named context. BOMHelper builds the parent BOM, and a
 * recursive walk adds each level to a WhereUsedTreeDriver while counting entries for the info
 * control. The Mode setter creates the driver, so it must run before Repopulate, Populate or any
 * driver-backed property; ExplorerDataModel must also be assigned. In ADD_FROM_CO_MODE, clicks
 * toggle each revision's AddToCO state and right-click opens a change-order menu; other modes use
 * the default item revision menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Connectivity.Services.Item;
using Connectivity.Common;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;

namespace Connectivity.Explorer.Item
{
    public class ItemRevWhereUsedControl : UserControl, IExplorerControl
    {
        /// <summary>
        /// Receives TotalParents and DirectParents at the end of every Populate.
        /// </summary>
        private WhereUsedInfoControl m_WhereUsedInfoCtrl;
        /// <summary>
        /// Reset to zero by Populate and raised once for each node added below the root, across all
        /// levels. A revision reached through two branches is counted twice.
        /// </summary>
        private int m_TotalParents;
        private PropertyProvider m_Provider;
        /// <summary>
        /// Key under which the data manager stores an overridden target iteration. The drop-down
        /// handler sets it, and Repopulate(true) removes it.
        /// </summary>
        public const string OverrideContextName = "WhereUsedControl";
        /// <summary>
        /// Set on each Repopulate that finds a target. OnDataChange does nothing unless it is true.
        /// </summary>
        private bool m_isLatestVersion;
        /// <summary>
        /// Shared with the driver as its selection set and returned by SelectionProvider. Focus
        /// changes add to it, and a right-click in ADD_FROM_CO_MODE can give it an override
        /// selection.
        /// </summary>
        private ExplorerSelectionContainer m_ItemWhereUsedSelectionSet = new ExplorerSelectionContainer();
        private WhereUsedTreeDriver m_whereUsedTreeListOptions;
        public const string SERVICE_NAME = "Item RevWhereUsed TreeList";
        public const string ADD_PARENT_FROM_CO_SERVICE_NAME = "AddParentFromCO";
        private ItemDataMgr m_itemDataMgr;
        private DevExpress.XtraTreeList.TreeList m_ItemRevWhereUsedTreeList;
        private ImageList m_ImageList;
        /// <summary>
        /// Passed with m_selectedDate to GenerateParentBOM. The drop-down handler replaces both
        /// before it repopulates.
        /// </summary>
        BOMLinkAndRevisions.BOMType m_selectedType = BOMLinkAndRevisions.BOMType.WIP;
        DateTime m_selectedDate = DateTime.Now;
        ComponentMode m_mode;

        private bool m_enableContextMenu = true;

        private Label m_addParentsFromCOLbl;
        private ItemRevisionSelectionDropDownControl m_itemRevisionSelectionDropDownControl;
        private DevExpress.XtraGrid.Views.Grid.GridView itemRevisionSelectionDropDownControl1View;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Non-null only while a change-order context menu opened on an unselected node is showing.
        /// While it is set, GetSelectedTreeListNodes returns just this node.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_overrideTreeListNode;

        public ItemRevWhereUsedControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because the drop-down is created there.
            m_itemRevisionSelectionDropDownControl.SelectionChanged += new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);
        }


        public bool EnableContextMenu
        {
            get { return m_enableContextMenu; }

            set { m_enableContextMenu = value; }
        }


        #region IExplorerControl Members

        public IExplorerDataModel ExplorerDataModel
        {
            get { return m_itemDataMgr; }
            // The cast throws if a data model of any other type is assigned.
            set { m_itemDataMgr = (ItemDataMgr)value; }
        }

        public ICustomizer Customizer
        {
            // Returns null until the Mode setter has created the driver.
            get { return (m_whereUsedTreeListOptions != null) ? m_whereUsedTreeListOptions.Customizer : null; }
        }

        public CommandProviderSet DefaultProviderSet
        {
            // Dereferences the driver directly, so Mode must be assigned before this is read.
            get { return m_whereUsedTreeListOptions.DefaultProviderSet; }
        }


        /// <summary>
        /// Passing true drops any revision chosen in the drop-down and returns to the data
        /// manager's default target; the drop-down handler passes false to keep its choice. If no
        /// target revision exists, the tree is left as it was. The performance message is logged
        /// even when an exception propagates.
        /// </summary>
        public void Repopulate(bool clearOverride)
        {
            try
            {
                m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.ItemsArea));
                // Context menus for this tree are built in the MouseUp handler instead.
                m_whereUsedTreeListOptions.EnableExplorerObjectMenus = false;
                Connectivity.Services.Item.ItemRevision currItemRevision;

                if (clearOverride)
                {
                    m_itemDataMgr.RemoveTargetOverrideItemIterationId(OverrideContextName);
                }

                currItemRevision = m_itemDataMgr.GetCorrectTargetItemRevision(OverrideContextName, true);
                if (currItemRevision != null)
                {
                    this.m_isLatestVersion = m_itemDataMgr.IsLatestVersion(currItemRevision);
                    Populate();
                }
            }
            finally
            {
                PerformanceLoggingUtil.LogPerformanceMessage("ItemRevWhereUsedControl_Repopulate_Finished");
            }
        }

        #endregion

        /// <summary>
        /// Each assignment rebinds the data-change subscription and updates the driver's mode. The
        /// driver itself is created only on the first assignment, with a service name chosen by the
        /// mode at that moment. Later mode changes do not swap the service name or rewire events.
        /// </summary>
        public ComponentMode Mode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;
                if (CommonApp.DesignMode == false)
                {
                    // Removing first means repeated assignments leave at most one subscription;
                    // removing a handler that is not attached has no effect.
                    ExplorerApp.Application.DataChange -= OnDataChange;
                    if (this.IsInDialog == false || m_mode == ComponentMode.OPEN_READONLY_MODE)
                    {
                        ExplorerApp.Application.DataChange += OnDataChange;
                    }
                }

                if (m_whereUsedTreeListOptions != null)
                {
                    m_whereUsedTreeListOptions.Mode = value;
                }

                if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
                {
                    m_addParentsFromCOLbl.Visible = true;
                    // Hidden in ADD_FROM_CO_MODE; the else branch only hides the label and does
                    // not show the drop-down again.
                    m_itemRevisionSelectionDropDownControl.Visible = false;
                }
                else
                {
                    m_addParentsFromCOLbl.Visible = false;
                }

                if (m_whereUsedTreeListOptions == null)
                {
                    if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
                    {
                        m_whereUsedTreeListOptions = new WhereUsedTreeDriver(m_ItemRevWhereUsedTreeList, ADD_PARENT_FROM_CO_SERVICE_NAME, m_mode);
                    }
                    else
                    {
                        m_whereUsedTreeListOptions = new WhereUsedTreeDriver(m_ItemRevWhereUsedTreeList, SERVICE_NAME, m_mode);
                    }
                    m_whereUsedTreeListOptions.FocusChanged += new TreeListDriver.FocusChangedHandler(OnWhereUsedTreeListOptionsFocusChanged);
                    m_ItemRevWhereUsedTreeList.MouseDown += new MouseEventHandler(m_ItemRevWhereUsedTreeList_MouseDown);
                    m_ItemRevWhereUsedTreeList.MouseUp += new MouseEventHandler(m_ItemRevWhereUsedTreeList_MouseUp);

                    m_whereUsedTreeListOptions.SelectionSet = m_ItemWhereUsedSelectionSet;

                    m_whereUsedTreeListOptions.PopulateComplete += new EventHandler(m_whereUsedTreeListOptions_PopulateComplete);
                    m_whereUsedTreeListOptions.CellValueChanged += m_whereUsedTreeListOptions_CellValueChanged;

                    // Double-clicking a node does not run the default command.
                    m_whereUsedTreeListOptions.ExecuteDefaultCommandOnDblClk = false;
                }

                // The docked properties grid follows the focused node only in PREVIEW_MODE.
                m_whereUsedTreeListOptions.UpdateDockedPropertiesGrid = (m_mode == ComponentMode.PREVIEW_MODE);
            }
        }

        public bool IsInDialog { get; set; }

        void m_whereUsedTreeListOptions_CellValueChanged(WhereUsedTreeDriver sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            String sColumnName = e.Column.FieldName;
            DevExpress.XtraTreeList.Nodes.TreeListNode editNode = e.Node;
            object newValue = editNode.GetValue(sColumnName);
            ItemRevisionExplorerObject itemRevExplorerObject = editNode.Tag as ItemRevisionExplorerObject;


        }

        /// <summary>
        /// Loads the drop-down for a revision and preselects its first row. The SelectionChanged
        /// handler is detached during that selection, so the programmatic change does not start a
        /// Repopulate. Removing a freshly created delegate works because delegates compare equal by
        /// target and method. The drop-down is disabled in NEW_MODE.
        /// </summary>
        public void PopulateItemRevDropDown(Connectivity.Services.Item.ItemRevision itemRevision)
        {
            m_itemRevisionSelectionDropDownControl.ItemRevision = itemRevision;

            m_itemRevisionSelectionDropDownControl.SelectionChanged -= new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);
            if (m_itemRevisionSelectionDropDownControl.DataSource != null)
            {
                m_itemRevisionSelectionDropDownControl.SelectDataSourceByIndex(0);
            }
            m_itemRevisionSelectionDropDownControl.SelectionChanged += new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);

            m_itemRevisionSelectionDropDownControl.Enabled = !(m_mode == ComponentMode.NEW_MODE);
        }

        /// <summary>
        /// Rebuilds the tree from scratch with a fresh copy of the property provider. Callers must
        /// have set Mode and ExplorerDataModel, and a target revision must exist, which Repopulate
        /// checks first. For example, if the root's parents are A and B and A has parent C,
        /// TotalParents becomes 3 and DirectParents becomes 2.
        /// </summary>
        public void Populate()
        {
            m_TotalParents = 0;
            m_ItemRevWhereUsedTreeList.ClearNodes();

            m_Provider = (PropertyProvider)ExplorerApp.PropertyManager.GetProviderCopy(typeof(ItemRevisionExplorerObject));
            m_whereUsedTreeListOptions.SetContext(m_Provider, null, true);
            m_whereUsedTreeListOptions.ClearObjects();

            //Fill details about starting item..
            ItemRevisionExplorerObject currItemObj = m_itemDataMgr.GetCorrectTargetItemRevisionExplorerObject(OverrideContextName);
            // The returned cookie identifies the root node and is the parent for the first level
            // of where-used entries.
            long itemRevWhereUsedCookie = m_whereUsedTreeListOptions.AddObject(currItemObj, -1, currItemObj?.GetImage());

            BOMLinkAndRevisions.BOMViewEditOptions viewLastOption = BOMLinkAndRevisions.BOMViewEditOptions.DESIGN_VIEW;
            ItemRevisionAndUsage irau = null;

            // The two calls differ only in the sixth argument: false in ADD_FROM_CO_MODE and true
            // otherwise.
            if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
            {
                irau = BOMHelper.GenerateParentBOM(m_itemDataMgr, currItemObj.ItemRevision, this.CurrentlySelectedDate, this.CurrentlySelectedType, viewLastOption, false, true);
            }
            else
            {
                irau = BOMHelper.GenerateParentBOM(m_itemDataMgr, currItemObj.ItemRevision, this.CurrentlySelectedDate, this.CurrentlySelectedType, viewLastOption, true, true);
            }

            Connectivity.Services.Item.ItemRevision targetItemRevision = m_itemDataMgr.GetCorrectTargetItemRevision(OverrideContextName, true);
            // When the root object and the data manager's target are the same iteration, the
            // target's name, category, title, description and unit are copied from the root's
            // revision.
            if (currItemObj.ItemRevision.IterationID == targetItemRevision.IterationID)
            {
                targetItemRevision.Name = currItemObj.ItemRevision.Name;
                targetItemRevision.CategoryId = currItemObj.ItemRevision.CategoryId;
                targetItemRevision.Title = currItemObj.ItemRevision.Title;
                targetItemRevision.Description = currItemObj.ItemRevision.Description;
                targetItemRevision.Unit = currItemObj.ItemRevision.Unit;
            }

            // The walk runs before Apply, so the driver holds every object before the tree is
            // refreshed.
            RecursivelyPopulateTree(itemRevWhereUsedCookie, irau);
            m_WhereUsedInfoCtrl.TotalParents = m_TotalParents;
            m_whereUsedTreeListOptions.Apply();

            // Read after Apply: the number of child nodes under the first top-level node, which is
            // the root added above.
            m_WhereUsedInfoCtrl.DirectParents = m_ItemRevWhereUsedTreeList.Nodes[0].Nodes.Count;

        }

        /// <summary>
        /// Depth-first walk in which each child of an entry is a revision that uses it. Each child
        /// node is added under the parent's cookie, and the walk recurses with the child's cookie.
        /// It stops quietly at a null entry, a null revision or a null child list. Recursion depth
        /// equals the longest parent chain.
        /// </summary>
        private void RecursivelyPopulateTree(long cookie, ItemRevisionAndUsage irau)
        {
            //Get the list of parents for the Item using the new BOM Controller
            if (irau == null)
            {
                return;
            }

            Connectivity.Services.Item.ItemRevision currItemRev = irau.ItemRevision;
            if (currItemRev == null)
            {
                return;
            }
            List<ItemRevisionAndUsage> childList = irau.Children;
            if (childList == null)
            {
                return;
            }
            foreach (ItemRevisionAndUsage childIrau in childList)
            {
                m_TotalParents++;
                Connectivity.Services.Item.ItemRevision childItem = childIrau.ItemRevision;
                // Each node gets its own explorer object, even when the same revision appears in
                // several branches.
                long id = m_whereUsedTreeListOptions.AddObject(new ItemRevisionExplorerObject(childItem), cookie, new ItemRevisionExplorerObject(childItem).GetImage());
                RecursivelyPopulateTree(id, childIrau);
            }
        }

        /// <summary>
        /// Builds a row in the order item number, title, revision, lifecycle state name, category
        /// name.
        /// </summary>
        private object[] CreateTreeObject(ItemRevision currItemRev)
        {
            object[] tl_object = new Object[]
            {
                currItemRev.ItemNumber,
                currItemRev.Title,
                currItemRev.Revision,
                ItemUI.LifecycleStateName(currItemRev),
                ItemUI.ItemCategoryName(currItemRev)
            };
            return tl_object;
        }

        /// <summary>
        /// Always uses image index 0, the ItemsArea image that Repopulate adds to the list.
        /// </summary>
        private void GetSelectImage(object sender, DevExpress.XtraTreeList.GetSelectImageEventArgs e)
        {
            e.NodeImageIndex = 0;
        }
        private void GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
        {
            e.NodeImageIndex = 0;
        }

        public DateTime CurrentlySelectedDate
        {
            get { return m_selectedDate; }
            set { m_selectedDate = value; }
        }

        public BOMLinkAndRevisions.BOMType CurrentlySelectedType
        {
            get { return m_selectedType; }
            set { m_selectedType = value; }
        }


        /// <summary>
        /// Returns a one-element list holding the right-clicked node while a change-order menu
        /// override is active. Otherwise it returns the tree's current multi-selection.
        /// </summary>
        public IList GetSelectedTreeListNodes()
        {
            if (m_overrideTreeListNode != null)
            {
                List<DevExpress.XtraTreeList.Nodes.TreeListNode> overrideList = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                overrideList.Add(m_overrideTreeListNode);
                return overrideList;
            }

            return m_ItemRevWhereUsedTreeList.Selection.ToList();
        }


        /// <summary>
        /// Collects the revision of every node, root included. Nodes whose Tag is not an
        /// ItemRevisionExplorerObject yield null and are filtered out after Distinct. Repeats are
        /// removed using ItemRevision's equality.
        /// </summary>
        public List<Connectivity.Services.Item.ItemRevision> GetFullItemRevisionList()
        {
            return 
                m_ItemRevWhereUsedTreeList.GetNodeList().Select(l => (l.Tag as ItemRevisionExplorerObject)?.ItemRevision).Distinct().Where( l => l != null).ToList();
        }

        /// <summary>
        /// Only in ADD_FROM_CO_MODE: clears the selection and re-applies the driver so changed
        /// check states are redrawn.
        /// </summary>
        public void UpdateDataSourceAfterChangeCheckType()
        {
            if (this.Mode == ComponentMode.ADD_FROM_CO_MODE)
            {
                m_ItemRevWhereUsedTreeList.Selection.Clear();
                m_whereUsedTreeListOptions.Apply();
            }
        }

        /// <summary>
        /// Only ever sets a flag to true and never resets one, so a caller can start both at false
        /// and accumulate over many objects. States other than SELECT and NONSELECT, and
        /// non-revision objects, leave both flags unchanged.
        /// </summary>
        public void QueryItemRevExplorerObjectCheckState(IExplorerObject explorerObject, ref bool hasChecked, ref bool hasUnchecked)
        {
            ItemRevisionExplorerObject irExplorerObject = explorerObject as ItemRevisionExplorerObject;

            if (irExplorerObject != null)
            {
                if (irExplorerObject.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.SELECT)
                {
                    hasChecked = true;
                }
                else if (irExplorerObject.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.NONSELECT)
                {
                    hasUnchecked = true;
                }
            }
        }

        /// <summary>
        /// Returns true only when the object is a revision whose state is neither INVALID nor
        /// already the requested value. For example, NONSELECT to SELECT returns true, and a second
        /// SELECT returns false.
        /// </summary>
        public bool ChangeItemRevExplorerObjectCheckState(IExplorerObject explorerObject, ItemRevision.AddToCOTypes addToCOType)
        {
            ItemRevisionExplorerObject irExplorerObject = explorerObject as ItemRevisionExplorerObject;

            if (irExplorerObject != null && irExplorerObject.ItemRevision.AddToCO != ItemRevision.AddToCOTypes.INVALID && irExplorerObject.ItemRevision.AddToCO != addToCOType)
            {
                irExplorerObject.ItemRevision.AddToCO = addToCOType;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Layout: row 0 holds the info control, the change-order label and the drop-down in
        /// columns 0 to 2; row 1 holds the tree, spanning all three columns. Multi-select is
        /// enabled and ColumnChanged is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemRevWhereUsedControl));
            this.m_WhereUsedInfoCtrl = new WhereUsedInfoControl();
            this.m_ItemRevWhereUsedTreeList = new DevExpress.XtraTreeList.TreeList();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_addParentsFromCOLbl = new System.Windows.Forms.Label();
            this.m_itemRevisionSelectionDropDownControl = new Connectivity.Explorer.Item.ItemRevisionSelectionDropDownControl();
            this.itemRevisionSelectionDropDownControl1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevWhereUsedTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_itemRevisionSelectionDropDownControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemRevisionSelectionDropDownControl1View)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WhereUsedInfoCtrl
            // 
            resources.ApplyResources(this.m_WhereUsedInfoCtrl, "m_WhereUsedInfoCtrl");
            this.m_WhereUsedInfoCtrl.Name = "m_WhereUsedInfoCtrl";
            this.m_WhereUsedInfoCtrl.TabStop = false;
            // 
            // m_ItemRevWhereUsedTreeList
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_ItemRevWhereUsedTreeList, 3);
            resources.ApplyResources(this.m_ItemRevWhereUsedTreeList, "m_ItemRevWhereUsedTreeList");
            this.m_ItemRevWhereUsedTreeList.Name = "m_ItemRevWhereUsedTreeList";
            this.m_ItemRevWhereUsedTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_ItemRevWhereUsedTreeList.OptionsSelection.MultiSelect = true;
            this.m_ItemRevWhereUsedTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.m_ItemRevWhereUsedTreeList.SelectImageList = this.m_ImageList;
            this.m_ItemRevWhereUsedTreeList.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(this.m_ItemRevWhereUsedTreeList_ColumnChanged);
            // 
            // m_ImageList
            // 
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_ImageList, "m_ImageList");
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_addParentsFromCOLbl
            // 
            resources.ApplyResources(this.m_addParentsFromCOLbl, "m_addParentsFromCOLbl");
            this.m_addParentsFromCOLbl.Name = "m_addParentsFromCOLbl";
            // 
            // m_itemRevisionSelectionDropDownControl
            // 
            resources.ApplyResources(this.m_itemRevisionSelectionDropDownControl, "m_itemRevisionSelectionDropDownControl");
            this.m_itemRevisionSelectionDropDownControl.DataSource = null;
            this.m_itemRevisionSelectionDropDownControl.Name = "m_itemRevisionSelectionDropDownControl";
            this.m_itemRevisionSelectionDropDownControl.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_itemRevisionSelectionDropDownControl.Properties.Buttons"))))});
            this.m_itemRevisionSelectionDropDownControl.Properties.NullText = Resource.IDS_BULK_RESTRICTION_WARNING;
            this.m_itemRevisionSelectionDropDownControl.Properties.PopupFormMinSize = new System.Drawing.Size(174, 120);
            this.m_itemRevisionSelectionDropDownControl.Properties.View = this.itemRevisionSelectionDropDownControl1View;
            // 
            // itemRevisionSelectionDropDownControl1View
            // 
            this.itemRevisionSelectionDropDownControl1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.itemRevisionSelectionDropDownControl1View.Name = "itemRevisionSelectionDropDownControl1View";
            this.itemRevisionSelectionDropDownControl1View.OptionsCustomization.AllowColumnMoving = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsCustomization.AllowFilter = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsCustomization.AllowGroup = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsCustomization.AllowSort = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsMenu.EnableColumnMenu = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.itemRevisionSelectionDropDownControl1View.OptionsView.ShowGroupPanel = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_ItemRevWhereUsedTreeList, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_itemRevisionSelectionDropDownControl, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_WhereUsedInfoCtrl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_addParentsFromCOLbl, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ItemRevWhereUsedControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ItemRevWhereUsedControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevWhereUsedTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_itemRevisionSelectionDropDownControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemRevisionSelectionDropDownControl1View)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The drop-down row yields an effective revision, a revision and a WIP flag. Date and BOM
        /// type are set before Repopulate, because Populate reads them. The override is stored and
        /// Repopulate(false) keeps it.
        /// </summary>
        private void m_itemRevisionSelectionDropDownControl_SelectionChanged(object sender, EventArgs e)
        {
            ItemRevisionSelectionDropDownControl.IDataRow dataRow = m_itemRevisionSelectionDropDownControl.GetSelectedDataRow() as ItemRevisionSelectionDropDownControl.IDataRow;

            BOMEffectiveRevision bomeffrevision;
            Connectivity.Services.Item.ItemRevision selectionItemRevision;
            bool wipBOM;
            ItemRevisionSelectionDropDownControl.GetDataRowInfo(dataRow, m_itemDataMgr, out bomeffrevision, out selectionItemRevision, out wipBOM);

            // If either are null, then the newly selected row is of a different type,
            // and the user has yet to choose
            if (bomeffrevision == null || selectionItemRevision == null)
            {
                return;
            }

            this.CurrentlySelectedDate = bomeffrevision != null ? bomeffrevision.EffectiveDate : selectionItemRevision.CreateDate;
            if (wipBOM == true)
            {
                this.CurrentlySelectedType = BOMLinkAndRevisions.BOMType.WIP;
            }
            else
            {
                // Any row that is not WIP is treated as a BULK BOM.
                this.CurrentlySelectedType = BOMLinkAndRevisions.BOMType.BULK;
            }
            // Must come before Repopulate, which resolves the target through this override.
            m_itemDataMgr.SetTargetOverrideItemIterationId(OverrideContextName, selectionItemRevision.EntityIterationId);
            this.Repopulate(false);
        }

        /// <summary>
        /// Every non-null focused object is added to the shared selection container.
        /// </summary>
        private void OnWhereUsedTreeListOptionsFocusChanged(BaseDriver sender, Object o)
        {
            IExplorerObject selectedObj = o as IExplorerObject;
            if (selectedObj != null)
            {
                m_ItemWhereUsedSelectionSet.Add(o as IExplorerObject);
            }
        }

        /// <summary>
        /// Acts only when the shown revision is the latest version. It maps MasterID to the first
        /// tree object found for it. Each updated revision with a known MasterID replaces that
        /// object and is written to the cache. Apply runs once, after all updates. If two tree
        /// objects share MasterID 42, only the first one found is replaced by an update for 42.
        /// </summary>
        public void OnDataChange(object sender, DataChangeEventArgs args)
        {
            bool updatedCurrentItemRevision = false;

            if (m_isLatestVersion == true)
            {
                Dictionary<Int64, ItemRevisionExplorerObject> irevDict = new Dictionary<long, ItemRevisionExplorerObject>();

                // Populate dictionary with existing Item Revisions
                ICollection objects = m_whereUsedTreeListOptions.GetObjects();
                foreach (ItemRevisionExplorerObject existingItemRev in objects)
                {
                    if (irevDict.ContainsKey(existingItemRev.ItemRevision.MasterID) == false)
                    {
                        irevDict.Add(existingItemRev.ItemRevision.MasterID, existingItemRev);
                    }
                }

                // Check if any of the updates match existing Item Revisions
                // If so, replace the Explorer Object in the dictionary
                foreach (ExplorerChangeList.UpdateContext updateContext in args.ChangeList.Updates)
                {
                    ItemRevisionExplorerObject newItemRev = updateContext.Object as ItemRevisionExplorerObject;
                    if (newItemRev != null && irevDict.ContainsKey(newItemRev.ItemRevision.MasterID))
                    {
                        ItemRevisionExplorerObject oldItemRev = irevDict[newItemRev.ItemRevision.MasterID];
                        m_whereUsedTreeListOptions.ReplaceObject(oldItemRev, newItemRev);

                        // Update Item Revision Cache
                        List<ItemRevision> itemRevList = new List<ItemRevision>(1);
                        itemRevList.Add(newItemRev.ItemRevision);
                        m_itemDataMgr.AddItemRevisionsToCache(itemRevList);

                        updatedCurrentItemRevision = true;
                    }
                }

                // If at least one updated occurred, update tree list
                if (updatedCurrentItemRevision == true)
                {
                    m_whereUsedTreeListOptions.Apply();
                }
            }
        }

        /// <summary>
        /// Handles right-clicks on a cell or row whose node carries an explorer object, when
        /// context menus are enabled. Change-order mode shows the add-related menu. Other modes
        /// show a copy of the default item revision menu. A menu built from the node's dynamic
        /// context alone is the fallback.
        /// </summary>
        private void m_ItemRevWhereUsedTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            System.Drawing.Point mouseDownPoint = new System.Drawing.Point(e.X, e.Y);
            DevExpress.XtraTreeList.TreeListHitInfo info = m_ItemRevWhereUsedTreeList.CalcHitInfo(mouseDownPoint);

            if (e.Button == MouseButtons.Right && m_enableContextMenu == true)
            {
                // The hit test used client coordinates; the popup needs screen coordinates.
                mouseDownPoint = m_ItemRevWhereUsedTreeList.PointToScreen(mouseDownPoint);
                if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell
                        || info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Row)
                {
                    ExplorerContextMenu ecmenu = null;
                    IExplorerObject eo = TreeListDriver.GetExplorerObjectFromNode(info.Node);
                    if (eo == null)
                    {
                        return;
                    }

                    // If the right-clicked node is not part of the current selection,
                    // override the selection so the menu applies to the clicked node.
                    if (Mode == ComponentMode.ADD_FROM_CO_MODE)
                    {
                        bool currentlySelected = m_ItemRevWhereUsedTreeList.Selection.Contains(info.Node);
                        if (currentlySelected == false)
                        {
                            // These three overrides are set together here and cleared together in
                            // Menu_CloseUp.
                            m_overrideTreeListNode = info.Node;
                            m_ItemWhereUsedSelectionSet.OverrideSelection = eo;
                            m_whereUsedTreeListOptions.OverrideFocusedNode = m_overrideTreeListNode;
                        }

                        // In the change order dialog, show the add related commands.
                        ecmenu = CommandManager.CreateContextMenu(this, ExplorerApp.Application.CommandConfiguration, "ItemForCO.AddRelatedItemTreeViewMenu");
                        ecmenu = TreeContextMenuUtils.UpdateDynamicContext(info.Node, m_ItemRevWhereUsedTreeList, ecmenu);

                        if (ecmenu != null)
                        {
                            ecmenu.ShowPopup(mouseDownPoint);
                            ecmenu.CloseUp += new EventHandler(Menu_CloseUp);
                        }
                    }
                    else
                    {
                        IList<ExplorerContextMenu> irObj = ExplorerApp.Application.ContextManager.GetDefaultConfiguration<ExplorerContextMenu>(typeof(ItemRevisionExplorerObject));
                        if (irObj != null && irObj.Count > 0)
                        {
                            ExplorerContextMenu copy = CommandManager.CopyContextMenu(m_ItemRevWhereUsedTreeList, irObj[0]);

                            // put eo in context so we open it.
                            string defaultCommandID = copy.GetDefaultCommandID();
                            // The copy's default command is blanked while the menu is shown and
                            // restored afterwards, so the copied menu has no default command while
                            // it is open.
                            copy.SetDefaultCommand(String.Empty);
                            if (Mode != ComponentMode.ADD_FROM_CO_MODE)
                            {
                                ecmenu = copy = TreeContextMenuUtils.UpdateDynamicContext(info.Node, m_ItemRevWhereUsedTreeList, copy);
                                copy.ShowPopup(mouseDownPoint, m_ItemWhereUsedSelectionSet, eo);
                                //restore default command
                                copy.SetDefaultCommand(defaultCommandID);
                            }
                        }
                    }
                    // Reached when no menu was built, for example when no default menu
                    // configuration is registered for item revisions.
                    if (ecmenu == null)
                    {
                        ecmenu = TreeContextMenuUtils.UpdateDynamicContext(info.Node, m_ItemRevWhereUsedTreeList, null);

                        if (ecmenu != null)
                        {
                            ecmenu.ShowPopup(mouseDownPoint);
                        }
                    }




                }

            }

        }
        /// <summary>
        /// Clears all three overrides, so selection queries fall back to the tree's real selection.
        /// </summary>
        private void Menu_CloseUp(object sender, EventArgs e)
        {
            m_overrideTreeListNode = null;
            m_ItemWhereUsedSelectionSet.OverrideSelection = null;
            m_whereUsedTreeListOptions.OverrideFocusedNode = null;
        }
        /// <summary>
        /// In ADD_FROM_CO_MODE, a left click on a node's button toggles AddToCO between NONSELECT
        /// and SELECT and then clears the selection; other states are not changed. In other modes,
        /// a left click on a cell or row clears a multi-selection unless the modifier keys are
        /// exactly Control. Control+Shift therefore still clears it.
        /// </summary>
        private void m_ItemRevWhereUsedTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            System.Drawing.Point mouseDownPoint = new System.Drawing.Point(e.X, e.Y);
            DevExpress.XtraTreeList.TreeListHitInfo info = m_ItemRevWhereUsedTreeList.CalcHitInfo(mouseDownPoint);

            if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
            {
                DevExpress.XtraTreeList.TreeListHitInfo tli = m_ItemRevWhereUsedTreeList.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

                if (e.Button == MouseButtons.Left && tli.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Button)// button is check mark.
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode = tli.Node;
                    if (treeListNode != null)
                    {
                        ItemRevisionExplorerObject rowItemRev = treeListNode.Tag as ItemRevisionExplorerObject;

                        if (rowItemRev != null)
                        {
                            if (rowItemRev.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.NONSELECT)
                            {
                                rowItemRev.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.SELECT;
                            }
                            else if (rowItemRev.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.SELECT)
                            {
                                rowItemRev.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.NONSELECT;
                            }

                            m_ItemRevWhereUsedTreeList.Selection.Clear();
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Left && ModifierKeys != Keys.Control && m_ItemRevWhereUsedTreeList.Selection.Count > 1)
            {
                if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell
                        || info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Row)
                {
                    // Clear the selection, so that the context menu will only apply the
                    // selecting node/slected item (otherwise since multiselect is enabled
                    // the context menu will operate on all the nodes if the clicked node is
                    // within the list of selected nodes)
                    m_ItemRevWhereUsedTreeList.Selection.Clear();
                }
            }
        }

        /// <summary>
        /// After each driver population, the selection is reduced to the focused node alone, if
        /// there is one.
        /// </summary>
        private void m_whereUsedTreeListOptions_PopulateComplete(object sender, EventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = m_ItemRevWhereUsedTreeList.FocusedNode;
            if (node != null)
            {
                m_ItemRevWhereUsedTreeList.Selection.Clear();
                m_ItemRevWhereUsedTreeList.Selection.Add(node);
            }
        }




        #region IExplorerControl Members


        /// <summary>
        /// Keeps this property out of designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public ExplorerSelectionSet SelectionSet
        {
            get { return m_whereUsedTreeListOptions.SelectionSet; }
            // A value that is not an ExplorerSelectionContainer reaches the driver as null.
            // m_ItemWhereUsedSelectionSet, which SelectionProvider returns, is not changed.
            set { m_whereUsedTreeListOptions.SelectionSet = (value) as ExplorerSelectionContainer; }
        }

        #endregion



        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Never changes the selection and always reports false to the callback.
        /// </summary>
        public void SetSelection(IExplorerObject selection, SetSelectionCallback callback)
        {
            if (callback != null)
                callback(false);
        }

        /// <summary>
        /// After this, ExplorerDataModel must be assigned again before Repopulate, Populate or a
        /// drop-down change.
        /// </summary>
        public void Deactivate()
        {
            m_itemDataMgr = null;

            ExplorerApp.Application.DataChange -= OnDataChange;
        }


        public ISelectionProvider SelectionProvider
        {
            get
            {
                return m_ItemWhereUsedSelectionSet;
            }
        }


        /// <summary>
        /// Uses the same subscription rule as the Mode setter, removing first so there is never
        /// more than one subscription.
        /// </summary>
        public void Activate(IExplorerObject activatedObject)
        {
            ExplorerApp.Application.DataChange -= OnDataChange;

            if (this.IsInDialog == false || m_mode == ComponentMode.OPEN_READONLY_MODE)
            {
                ExplorerApp.Application.DataChange += OnDataChange;
            }
        }


        /// <summary>
        /// Same provider set as DefaultProviderSet, so Mode must already be set.
        /// </summary>
        public CommandProviderSet CommandProviders
        {
            get { return m_whereUsedTreeListOptions.DefaultProviderSet; }
        }

        /// <summary>
        /// Whenever any column changes, the column bound to "Number" is moved back to the first
        /// visible position.
        /// </summary>
        private void m_ItemRevWhereUsedTreeList_ColumnChanged(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
        {
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn tlc in m_ItemRevWhereUsedTreeList.Columns)
            {
                if (tlc.FieldName.Equals("Number") && tlc.VisibleIndex != 0)
                {
                    tlc.VisibleIndex = 0;
                }
            }
        }
    }
}
