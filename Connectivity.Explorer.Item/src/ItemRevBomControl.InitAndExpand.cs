/*
 * Builds the BOM view's controls: a grid and a tree list that share one tooltip controller, plus a
 * toolbar of revision, date, structure and row-filter pickers. It wires their events and fills
 * tree nodes lazily as they are expanded. Expanding a node whose only child is a placeholder
 * records the node's key, removes the placeholder and, on a later message-loop pass, starts a
 * background worker. The worker's completion handler reapplies the tree options, restores the
 * scroll position and focus handling, and then rechecks whether a find-panel search hides unloaded
 * nodes. ExpandAll instead builds a node's whole child tree synchronously and merges the resulting
 * links.
 */
namespace Connectivity.Explorer.Item
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Connectivity.WebServices;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraTreeList.Nodes;

    using Connectivity.Application.VaultBase;
    using Connectivity.Explorer.Framework;
    using Connectivity.Explorer.Document;
    using Connectivity.Services.Item;
    using Connectivity.Common;
    using Connectivity.Services.ChangeOrder;
    using DevExpress.Data;
    using Connectivity.Services.LifeCyclesAndRevisions;
    using DevExpress.Utils;
    using System.Linq;
    using Connectivity.Request.Item;
    using System.ComponentModel;
    using Connectivity.Explorer.Document.Objects;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using Connectivity.ClientShared.Doc.Presentation.API;
    using DocRequest = Connectivity.Request.Document;
    using ItemRequest = Connectivity.Request.Item;
    using System.Text;
    using Object = System.Object;
    using Connectivity.Common.Windows;
    using DevExpress.Utils.Drawing;

    public partial class ItemRevBomControl
    {
        /// <summary>
        /// Each control is created first and its properties are set between BeginInit/SuspendLayout
        /// and EndInit/ResumeLayout, so the property changes are applied as one batch once every
        /// control exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemRevBomControl));
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_structureImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_onOffRowFilterComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.m_structureComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.m_styleController = new DevExpress.XtraEditors.StyleController(this.components);
            this.m_datePicker = new DevExpress.XtraEditors.DateEdit();
            this.m_itemRevisionSelectionDropDownControl = new Connectivity.Explorer.Item.ItemRevisionSelectionDropDownControl();
            this.itemRevisionSelectionDropDownControl1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_statusPanel = new System.Windows.Forms.Panel();
            this.m_statusLabel = new System.Windows.Forms.Label();
            this.m_ItemRevBomGridControl = new DevExpress.XtraGrid.GridControl();
            this.m_ItemRevBomGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_ItemRevBomTreeList = new Autodesk.DataManagement.Client.Framework.Forms.Controls.CustomTreeList();
            this.m_onOffFilterImageList = new System.Windows.Forms.ImageList(this.components);
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_onOffRowFilterComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_structureComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_styleController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_datePicker.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_datePicker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_itemRevisionSelectionDropDownControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemRevisionSelectionDropDownControl1View)).BeginInit();
            this.m_statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.Images.SetKeyName(0, "");
            // 
            // m_structureImageList
            // 
            this.m_structureImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_structureImageList, "m_structureImageList");
            this.m_structureImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_onOffRowFilterComboBox, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_structureComboBox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_datePicker, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_itemRevisionSelectionDropDownControl, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_onOffRowFilterComboBox
            // 
            resources.ApplyResources(this.m_onOffRowFilterComboBox, "m_onOffRowFilterComboBox");
            this.m_onOffRowFilterComboBox.Name = "m_onOffRowFilterComboBox";
            this.m_onOffRowFilterComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_onOffRowFilterComboBox.Properties.Buttons"))))});
            this.m_onOffRowFilterComboBox.SelectedValueChanged += new System.EventHandler(this.m_onOffRowFilterComboBox_SelectedValueChanged);
            // 
            // m_structureComboBox
            // 
            resources.ApplyResources(this.m_structureComboBox, "m_structureComboBox");
            this.m_structureComboBox.Name = "m_structureComboBox";
            this.m_structureComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_structureComboBox.Properties.Buttons"))))});
            this.m_structureComboBox.StyleController = this.m_styleController;
            this.m_structureComboBox.SelectedIndexChanged += new System.EventHandler(this.m_structureComboBox_SelectedIndexChanged);
            // 
            // m_datePicker
            // 
            resources.ApplyResources(this.m_datePicker, "m_datePicker");
            this.m_datePicker.Name = "m_datePicker";
            this.m_datePicker.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.m_datePicker.Properties.Appearance.Options.UseFont = true;
            this.m_datePicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_datePicker.Properties.Buttons"))))});
            this.m_datePicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_datePicker.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("m_datePicker.Properties.Mask.MaskType")));
            this.m_datePicker.EditValueChanged += new System.EventHandler(this.m_datePicker_EditValueChanged);
            this.m_datePicker.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(this.m_datePicker_ParseEditValue);
            this.m_datePicker.Leave += new System.EventHandler(this.m_datePicker_Leave);
            // 
            // m_itemRevisionSelectionDropDownControl
            // 
            this.m_itemRevisionSelectionDropDownControl.DataSource = null;
            resources.ApplyResources(this.m_itemRevisionSelectionDropDownControl, "m_itemRevisionSelectionDropDownControl");
            this.m_itemRevisionSelectionDropDownControl.Name = "m_itemRevisionSelectionDropDownControl";
            this.m_itemRevisionSelectionDropDownControl.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_itemRevisionSelectionDropDownControl.Properties.Buttons"))))});
            this.m_itemRevisionSelectionDropDownControl.Properties.NullText = resources.GetString("m_itemRevisionSelectionDropDownControl.Properties.NullText");
            this.m_itemRevisionSelectionDropDownControl.Properties.PopupFormMinSize = new System.Drawing.Size(150, 120);
            this.m_itemRevisionSelectionDropDownControl.Properties.PopupView = this.itemRevisionSelectionDropDownControl1View;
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
            // m_statusPanel
            // 
            this.m_statusPanel.Controls.Add(this.m_statusLabel);
            resources.ApplyResources(this.m_statusPanel, "m_statusPanel");
            this.m_statusPanel.Name = "m_statusPanel";
            // 
            // m_statusLabel
            // 
            resources.ApplyResources(this.m_statusLabel, "m_statusLabel");
            this.m_statusLabel.Name = "m_statusLabel";
            // 
            // m_ItemRevBomGridControl
            // 
            resources.ApplyResources(this.m_ItemRevBomGridControl, "m_ItemRevBomGridControl");
            this.m_ItemRevBomGridControl.MainView = this.m_ItemRevBomGridView;
            this.m_ItemRevBomGridControl.Name = "m_ItemRevBomGridControl";
            this.m_ItemRevBomGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_ItemRevBomGridView});
            // 
            // m_ItemRevBomGridView
            // 
            this.m_ItemRevBomGridView.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_ItemRevBomGridView.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_ItemRevBomGridView.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_ItemRevBomGridView.Appearance.VertLine.Options.UseBackColor = true;
            this.m_ItemRevBomGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.m_ItemRevBomGridView.GridControl = this.m_ItemRevBomGridControl;
            this.m_ItemRevBomGridView.Name = "m_ItemRevBomGridView";
            this.m_ItemRevBomGridView.OptionsNavigation.UseTabKey = false;
            this.m_ItemRevBomGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_ItemRevBomGridView.ColumnChanged += new System.EventHandler(this.M_ItemRevBomGridView_ColumnChanged);
            this.m_ItemRevBomGridView.OptionsSelection.MultiSelect = true;
            this.m_ItemRevBomGridView.OptionsView.ShowGroupPanel = false;
            // 
            // m_ItemRevBomTreeList
            // 
            this.m_ItemRevBomTreeList.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_ItemRevBomTreeList.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_ItemRevBomTreeList.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_ItemRevBomTreeList.Appearance.VertLine.Options.UseBackColor = true;
            resources.ApplyResources(this.m_ItemRevBomTreeList, "m_ItemRevBomTreeList");
            this.m_ItemRevBomTreeList.Name = "m_ItemRevBomTreeList";
            this.m_ItemRevBomTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_ItemRevBomTreeList.OptionsSelection.MultiSelect = true;
            this.m_ItemRevBomTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.m_ItemRevBomTreeList.SelectImageList = this.m_ImageList;
            this.m_ItemRevBomTreeList.UseDisabledStatePainter = false;
            this.m_ItemRevBomTreeList.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(this.m_ItemRevBomTreeList_ColumnChanged);
            this.m_ItemRevBomTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.m_ItemRevBomTreeList_FocusedNodeChanged);
            this.m_ItemRevBomTreeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.m_ItemRevBomTreeList_CustomDrawNodeCell);
            this.m_ItemRevBomTreeList.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.m_propertiesGridView_CellValueChanging);
            // 
            // m_onOffFilterImageList
            // 
            this.m_onOffFilterImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.m_onOffFilterImageList, "m_onOffFilterImageList");
            this.m_onOffFilterImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            // 
            // ItemRevBomControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ItemRevBomTreeList);
            this.Controls.Add(this.m_ItemRevBomGridControl);
            this.Controls.Add(this.m_statusPanel);
            this.Controls.Add(this.panel1);
            this.Name = Connectivity.Explorer.Item.ItemRevBomControl.ITEM_REV_BOM_CONTROL_CATEGORY;
            this.Load += new System.EventHandler(this.ItemRevBomControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_onOffRowFilterComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_structureComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_styleController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_datePicker.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_datePicker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_itemRevisionSelectionDropDownControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemRevisionSelectionDropDownControl1View)).EndInit();
            this.m_statusPanel.ResumeLayout(false);
            this.m_statusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemRevBomTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);

        }       

        void M_ItemRevBomGridView_ColumnChanged(object sender, EventArgs e)
        {
            // The null check lets column changes in the grid pass silently when nothing has
            // subscribed to ColumnsChanged.
            if (this.ColumnsChanged != null)
                this.ColumnsChanged(this, e);
        }

        #region Init and Populate for the treelist

        void ItemRevBomControl_Load(object sender, EventArgs e)
        {
            // In design mode the method returns before images, handlers or Initialize are set up,
            // so the designer never runs the data-loading path.
            if (CommonApp.DesignMode)
                return;
            // The tree list is the view shown at first, and the grid stays hidden.
            m_ItemRevBomGridControl.Visible = false;
            m_ItemRevBomTreeList.Visible = true;
            // A single controller serves both views; the delays are in milliseconds, so a tip
            // appears after 100 and closes after 5000.
            this.m_customBomToolTipController = new DevExpress.Utils.ToolTipController();
            this.m_ItemRevBomGridControl.ToolTipController = m_customBomToolTipController;
            this.m_ItemRevBomTreeList.ToolTipController = m_customBomToolTipController;
            this.m_customBomToolTipController.AutoPopDelay = 5000;
            this.m_customBomToolTipController.InitialDelay = 100;
            this.m_customBomToolTipController.ReshowDelay = 100;
            this.m_customBomToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(m_customBomToolTipController_GetActiveObjectInfo);
            m_ItemRevBomTreeList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(m_ItemRevBomTreeList_ValidatingEditor);
            m_ItemRevBomTreeList.HiddenEditor += new EventHandler(m_ItemRevBomTreeList_HiddenEditor);
            m_ItemRevBomTreeList.DragDrop += new System.Windows.Forms.DragEventHandler(m_ItemRevBomTreeList_DragDrop);
            m_ItemRevBomTreeList.MouseDown += new MouseEventHandler(m_ItemRevBomTreeList_MouseDown);
            m_ItemRevBomTreeList.GiveFeedback += ItemRevBomTreeList_GiveFeedback;
            m_ItemRevBomGridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(m_ItemRevBomGridView_CustomRowFilter);
            m_ItemRevBomTreeList.BeforeExpand += m_ItemRevBomTreeList_BeforeExpand;
            m_ItemRevBomTreeList.Layout += new LayoutEventHandler(m_ItemRevBomTreeList_Layout);
            m_ItemRevBomTreeList.AfterExpand += m_ItemRevBomTreeList_AfterExpand;
            m_ItemRevBomTreeList.AfterCollapse += m_ItemRevBomTreeList_AfterCollapse;
            m_ItemRevBomTreeList.OptionsBehavior.KeepSelectedOnClick = false;

            
            // 0 -- Child Item
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.Item));
            // 1 -- Child Item BASED ON FILE Adopted
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.ItemBasedOnFile));
            // 2 -- Child FILE ITEM
            m_ImageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.iCad));
            // 3 -- Child FILE
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.Cad));
            //4 -- Child Proxy
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.Proxy));
            //5 -- Child Substitute
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.Substitute));
            //6 -- Child Substitute Adopted
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.SubstituteAdopted));
            //7 -- Child Substitute Cosmetic Substitute
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.SubstituteCosmetic));
            //8 -- Child Substitute Resolved
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.SubstituteResolved));
            //9 -- Child Substitute Cosmetic Substitute Adopted
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.SubstituteCosmeticAdopted));
            //10 -- Child Substitute Cosmetic Substitute Resolved
            m_ImageList.Images.Add(VaultImages.GetImage(VaultImages.ImageIds16.SubstituteCosmeticResolved));

            // Initialize runs only after every handler and image is in place.
            Initialize();
        }

        /// <summary>
        /// The popup is checked once per expansion: BeforeExpand sets m_canShowPopup and this check
        /// clears it, so later layout passes leave the popup as it is until the next expansion.
        /// </summary>
        void m_ItemRevBomTreeList_Layout(object sender, LayoutEventArgs e)
        {
            // Popup msg if Item Search filter hides placeholder nodes
            if (m_popupMsgControlSearch == null) return;

            var treeList = sender as TreeList;
            if (treeList == null) return;
            if (!treeList.Visible)
            {
                HidePopupMsgControlSearch();
                return;
            }

            if (treeList.IsFindPanelVisible)
            {
                if (m_canShowPopup)
                {
                    var parents = new List<TreeListNode>();
                    IdentifyParentsOfDummyNodesRecursively(treeList.Nodes, parents);
                    if (parents.Any())
                    {
                        ShowPopupMsgControlSearch();
                    }
                    else
                    {
                        HidePopupMsgControlSearch();
                    }

                    m_canShowPopup = false;
                }
            }
            else
            {
                HidePopupMsgControlSearch();
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first node whose only child is a placeholder, so
        /// parents never holds more than one node; for example, if root A has child B whose sole
        /// child is a placeholder, B is added and every loop breaks out.
        /// </summary>
        void IdentifyParentsOfDummyNodesRecursively(TreeListNodes nodes, List<TreeListNode> parents)
        {
            if (parents.Any()) return;

            foreach (TreeListNode node in nodes)
            {
                if (node.Nodes.Count == 0) continue;

                if (node.Nodes.Count == 1 && IsPlaceholderHeader(node.FirstNode))
                {
                    parents.Add(node);
                    break;
                }

                IdentifyParentsOfDummyNodesRecursively(node.Nodes, parents);

                if (parents.Any()) break;
            }
        }

        void m_ItemRevBomTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (IsDisposed) return;

            // A key of -1 means the node is not mapped to a tree key, so the expansion is left to
            // run without lazy loading.
            long key = m_itemsTreeListOptions.GetTreeKeyFromNode(e.Node);
            if (key == -1)
            {
                return;
            }

            // Anything already expanded should be lazy loaded already.
            if (!m_expandedTreeNodesByKey.Contains(key)
                && e.Node.Nodes.Count == 1
                && IsPlaceholderHeader(e.Node.FirstNode))
            {
                // While the tree is being populated the expansion is refused.
                if (m_itemsTreeListOptions.IsPopulating)
                {
                    // The key is not recorded and the placeholder stays, so a later attempt after
                    // population ends takes this path again.
                    e.CanExpand = false;
                    return;
                }

                m_expandedTreeNodesByKey.Add(key);
                m_pendingExpands.Add(key);
                // The placeholder is removed before loading so that it is not shown alongside the
                // real children.
                e.Node.Nodes.RemoveAt((0));
                IsExpanding = m_pendingExpands.Count > 0;
                // BeginInvoke lets the expand event return before the worker starts. Expansions
                // made in the meantime are added to m_pendingExpands and handled as one batch, and
                // any queued call that later finds the list empty just returns.
                BeginInvoke(new Action<bool>(InvokeNodeExpanding), m_expandingAll);
            }
            
            m_canShowPopup = true;
        }

        public void ExpandAll(Object node)
        {
            // The node must be a TreeListNode whose Tag is an ItemUIObject; otherwise a cast
            // throws before any state changes.
            TreeListNode tNode = (TreeListNode)node;
            // While this flag is set, each BeforeExpand raised by tNode.ExpandAll queues its
            // worker with expandAll set to true.
            m_expandingAll = true;
            ItemUIObject itemUIObj = (ItemUIObject)tNode.Tag;

            List<ItemIterationDependency> _mBomLinksTemp;
            m_bomUIMgr.CreateChildrenTree(m_itemDataMgr, Mode, itemUIObj, CurrentlySelectedBOMDate, CurrentlySelectedBOMType, BOMLinkAndRevisions.BOMViewEditOptions.IncludeHidden, out _mBomLinksTemp);

            if (m_bomUIMgr.Links != null)
            {
                var t = m_bomUIMgr.Links;
                var x = _mBomLinksTemp;
                // Union drops duplicate links, and a null temporary list is treated as empty;
                // Links is replaced only when the manager's own Links is non-null.
                this.Links = t.Union(x ?? Enumerable.Empty<ItemIterationDependency>()).ToList();
            }

            tNode.ExpandAll();
            m_expandingAll = false;
        }

        private void InvokeNodeExpanding(bool expandAll)
        {
            if (m_pendingExpands.Count == 0)
            {
                return;
            }

            // CancelAsync only requests that the previous worker stop; it does not wait for it.
            if (m_workerThread != null)
                m_workerThread.CancelAsync();

            Cursor.Current = Cursors.WaitCursor;

            //makes sense to untie the node focus selection event because it gets updated later on
            m_ItemRevBomTreeList.Enabled = false;
            // The handler is detached while the tree is disabled and reattached in the completion
            // handler, so focus events raised during the reload are not handled.
            m_ItemRevBomTreeList.FocusedNodeChanged -= m_ItemRevBomTreeList_FocusedNodeChanged;

            // The top visible index is captured here so the scroll position can be restored after
            // the reload.
            var expandRequestArgs = new ExpandRequestArgs(m_pendingExpands, expandAll, m_ItemRevBomTreeList.TopVisibleNodeIndex);
            m_pendingExpands.Clear();

            m_workerThread = new BackgroundWorker();
            m_workerThread.WorkerReportsProgress = false;
            m_workerThread.WorkerSupportsCancellation = true;
            m_workerThread.DoWork += WorkerThread_ExpandNodes;
            m_workerThread.RunWorkerCompleted += WorkerThread_ExpandNodesCompleted;
            m_workerThread.RunWorkerAsync(expandRequestArgs);
        }

        private void WorkerThread_ExpandNodesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var res = e.Result as ExpandResults;
            showCloakedWarningBasedOnRowFilter();
            m_itemsTreeListOptions.Apply();
            // Starting at the current node count fills in nodes only for keys added since the last
            // pass, which keeps the two lists aligned by index; with 3 nodes and 5 keys, nodes are
            // looked up for keys[3] and keys[4].
            for (int j = m_treeDiffNodesList.Count; j < m_treeDiffKeysList.Count; ++j)
            {
                m_treeDiffNodesList.Add(m_itemsTreeListOptions.GetTreeNodeFromKey(m_treeDiffKeysList[j]));
            }
            if (Mode.IsEditOrNewMode() && !CompareMode)
            {
                // The child order is saved only in edit or new mode, and never while comparing.
                SaveChildIIDsOrder();
            }
            if (res.ExpandAll)
            {
                // BeginUpdate and EndUpdate batch the repaints of all the full expansions into
                // one.
                m_ItemRevBomTreeList.BeginUpdate();
                foreach (long key in res.NodeToExpandKeys)
                {
                    var treeListNode = m_itemsTreeListOptions.GetTreeNodeFromKey(key);
                    treeListNode.ExpandAll();
                }
                m_ItemRevBomTreeList.EndUpdate();
            }
            m_ItemRevBomTreeList.Enabled = true;
            Cursor.Current = Cursors.Default;
            m_ItemRevBomTreeList.TopVisibleNodeIndex = res.TopVisibleNodeIndex;

            m_ItemRevBomTreeList.FocusedNodeChanged += m_ItemRevBomTreeList_FocusedNodeChanged;

            m_ignoreGridPopulate = true;
            // Calling the layout handler directly reruns the placeholder search check now that the
            // new children are in the tree.
            m_ItemRevBomTreeList_Layout(m_ItemRevBomTreeList, null);

            // This flag is cleared last, after the tree is enabled and its handlers are back in
            // place.
            IsExpanding = false;
        }
        #endregion
    }
}
