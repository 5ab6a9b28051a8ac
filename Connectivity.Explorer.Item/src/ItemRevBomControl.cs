using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Common.Interfaces.ESRD;
using Connectivity.Common.ProgressMonitor;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Document.Profiler;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;
using Connectivity.Request.Item;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;

using ViewStyleManager = Connectivity.Explorer.Framework.ViewStyleManager;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl
        : System.Windows.Forms.UserControl, IExportable, IPropertyEditor, IExplorerControl, ActiveControlObject, IPasteProvider, ICommandPlugin, ICustomExpandAll
    {

        #region Constant Values

        /// <summary>
        /// Class name for help context. 
        /// </summary>
        public const string HELP_CONTEXT = "I_BOM";

        public const string NO_EFFCTIVE_EXCEPTION_CODE = "1417";

        #endregion

        #region Static Methods and Fields

        /// <summary>
        /// The first image in this list becomes the grid driver's error icon when Mode first builds
        /// that driver, so the list must hold at least one image by then.
        /// </summary>
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.ImageList m_structureImageList;

        private long m_currentCompareToItemIterationId;
        private bool m_blnDirty = false;
        private bool m_expandingAll;
        private System.ComponentModel.BackgroundWorker m_workerThread = null;

        /// <summary>
        /// Set only through ExplorerDataModel, which casts it to ItemDataMgr and pushes it into
        /// each helper object that already exists. Many members here use it without a null test.
        /// </summary>
        private ItemDataMgr m_itemDataMgr = null;
        /// <summary>
        /// Created once by the Mode setter. Until then ItemRevisionList drops any assignment, and
        /// Links needs it to exist.
        /// </summary>
        protected BomUIMgr m_bomUIMgr = null;


        private System.ComponentModel.IContainer components = null;
        private System.Collections.Generic.Dictionary<System.Data.DataRow, IExplorerObject> m_rowToItemUIObjLookupTable;
        private System.Collections.Generic.Dictionary<IExplorerObject, object> m_itemUIObjToRowLookupTable;
        private bool m_bComparing;
        private Dictionary<long, List<DevExpress.XtraTreeList.Nodes.TreeListNode>> m_treeNodeLookupTable = new Dictionary<long, List<DevExpress.XtraTreeList.Nodes.TreeListNode>>();
        private readonly HashSet<long> m_expandedTreeNodesByKey = new HashSet<long>();
        private List<DevExpress.XtraTreeList.Nodes.TreeListNode> m_treeDiffNodesList = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
        private List<long> m_treeDiffKeysList = new List<long>();
        private int m_treeDiffIndex = -1;
        private int m_gridDiffIndex = -1;
        private DataChangedEventArgs.DataChangedType m_dataChangeType = DataChangedEventArgs.DataChangedType.SETITEMREV;
        /// <summary>
        /// Copied from the target revision in Repopulate and mirrored to both drivers. It also
        /// gates drag and drop and AllowDropOrPaste. When Repopulate finds no target revision, it
        /// keeps its last value.
        /// </summary>
        private bool m_isEditableVersion;
        private ComponentMode m_mode;
        /// <summary>
        /// A single selection container, handed to both the tree driver and the grid driver when
        /// the Mode setter builds them.
        /// </summary>
        private ExplorerSelectionContainer m_itemSelectionSet = new ExplorerSelectionContainer();
        private BomSelectionContext m_bomSelectionContext;
        private DateTime m_compareDate = DateTime.Now;
        private global::Connectivity.Services.Item.BOMLinkAndRevisions.BOMType m_compareType = global::Connectivity.Services.Item.BOMLinkAndRevisions.BOMType.ePrimary;
        private IContextMenuProvider m_contextMenuProvider = null;
        protected bool m_bTreeCellChanging = false;
        private int[] m_iIndentionList;
        private List<long> m_pendingExpands = new List<long>();
        private IExplorerObject m_prevSelection = null;
        private GridColumn m_currGridColumn;
        private TreeListColumn m_currTreeColumn;
        protected List<BaseBomView> m_bomViews = new List<BaseBomView>();
        protected CommandProviderSet m_gridCommandProviders = null;
        protected CommandProviderSet m_treeCommandProviders = null;

        /// <summary>
        /// Both drivers stay null until Mode is first set, which is why many members below test
        /// them for null before use.
        /// </summary>
        protected BomGridDriver m_itemsGridOptions = null;
        protected BomTreeDriver m_itemsTreeListOptions = null;
        private const string ITEM_REV_BOM_CONTROL_CATEGORY = "ItemRevBomControl";
        private const string ON_OFF_FILTER_VALUE_PREFERENCE = "OnOffFilterValue";
        private bool m_hasCloakedOnRows;
        private bool m_hasCloakedOffRows;

        // these Must be the same as AddInDataPacket.cs
        public const string MECHANICAL_BOM_TREE_SERVICE_NAME = "MechanicalBOMTree";
        public const string MECHANICAL_BOM_GRID_SERVICE_NAME = "MechanicalBOMGrid";
        public const string ELECTRICAL_BOM_TREE_SERVICE_NAME = "ElectricalBOMTree";
        public const string ELECTRICAL_BOM_GRID_SERVICE_NAME = "ElectricalBOMGrid";
        public const string SHOWREFDES_BOM_TREE_SERVICE_NAME = "ShowRefDesBOMTree";
        public const string SHOWREFDES_BOM_GRID_SERVICE_NAME = "ShowRefDesBOMGrid";
        public const string ADD_BOM_FROM_CO_TREE_SERVICE_NAME = "AddBOMFromCOTree";
        public const string ADD_BOM_FROM_CO_GRID_SERVICE_NAME = "AddBOMFromCOGrid";
        public const string MECHANICAL_PARTSONLY_BOM_TREE_SERVICE_NAME = "MechanicalPartsOnlyBOMTree";
        public const string MECHANICAL_PARTSONLY_BOM_GRID_SERVICE_NAME = "MechanicalPartsOnlyBOMGrid";

        /// <summary>
        /// Readonly, so only the string constructor can replace it. That constructor runs after the
        /// parameterless one, which builds the control with this default.
        /// </summary>
        private readonly string m_bomContextMenu = "Item.BomRevisionContextMenu";

        public const string BOM_TREE = "BOMTree";
        public const string BOM_GRID = "BOMGrid";

        /// <summary>
        /// The tree and grid data models are looked up from the explorer type manager by the Mode
        /// setter and given the tree or the grid persistent key as their Context. Each is looked up
        /// only while its field is null.
        /// </summary>
        private ItemBomObjectType m_dataModelTree;
        private ItemBomObjectType m_dataModelGrid;

        private DevExpress.Utils.ToolTipController m_customBomToolTipController;
        private bool m_bEditError;
        private bool m_isReordered;
        private ViewStyleManager.ViewStyleDefinition m_bomGridViewStyle;
        private ViewStyleManager.ViewStyleDefinition m_bomTreeViewStyle;
        protected BaseBomView m_activeView;
        private Dictionary<long, ItemUIObject> m_cookieKeyToItemUIObjLookupTable;
        private bool m_ignoreMouseUp;
        private bool m_isRestoredOrder;
        private System.Windows.Forms.Panel panel1;
        protected DevExpress.XtraEditors.ImageComboBoxEdit m_structureComboBox;
        private System.Windows.Forms.Panel m_statusPanel;
        private System.Windows.Forms.Label m_statusLabel;
        protected DevExpress.XtraGrid.GridControl m_ItemRevBomGridControl;
        protected DevExpress.XtraGrid.Views.Grid.GridView m_ItemRevBomGridView;
        protected CustomTreeList m_ItemRevBomTreeList;
        private DevExpress.XtraEditors.StyleController m_styleController;
        private DevExpress.XtraEditors.DateEdit m_datePicker;
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_overrideTreeListNode;
        private bool m_datePickerBeingSet;
        private ItemRevisionSelectionDropDownControl m_itemRevisionSelectionDropDownControl;
        private DevExpress.XtraGrid.Views.Grid.GridView itemRevisionSelectionDropDownControl1View;
        /// <summary>
        /// Remembered revision used by Populate in compare mode. Its RevisionDisplay text selects
        /// the matching row in the revision drop-down.
        /// </summary>
        private global::Connectivity.Services.Item.BOMEffectiveRevision m_prevSelectedBomEffRev;
        private global::Connectivity.Services.Item.ItemRevision m_prevSelectedItemRevision;
        private DevExpress.XtraEditors.ImageComboBoxEdit m_onOffRowFilterComboBox;
        private System.Windows.Forms.ImageList m_onOffFilterImageList;
        private BomDropHandler m_bomDropHandler;
        private DevExpress.Utils.ImageCollection imageCollection1;
        /// <summary>
        /// Set to null by Repopulate when it is asked to clear tree state.
        /// </summary>
        private string m_focusedNodePath;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private bool m_lockBomViewFilterToOnRows;
        /// <summary>
        /// While set, drag and drop on the tree is disabled, and AllowDropOrPaste refuses local
        /// drops.
        /// </summary>
        private bool m_showRefDes;
        private PopupMessageBarThemed m_popupMsgControlSearch;
        private bool m_canShowPopup;
        private bool m_ignoreGridPopulate;
        private bool m_isBomNavigationSetUp;
        private List<long> m_savedChildIIDsOrder = new List<long>();
        private DateTime m_currentSelectedValidatedDate = DateTime.Now;
        private global::Connectivity.Services.Item.BOMLinkAndRevisions.BOMType m_bomType = global::Connectivity.Services.Item.BOMLinkAndRevisions.BOMType.ePrimary;
        private Dictionary<OnOffRowFilterBehavior, int> m_filterValueToIndex = new Dictionary<OnOffRowFilterBehavior, int>();
        /// <summary>
        /// Repopulate replaces this with a new empty set when clearTreeState is true, rather than
        /// clearing the existing set in place.
        /// </summary>
        protected HashSet<string> m_expandedNodePaths = new HashSet<string>();
        private Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> m_pathToNode = new Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode>();

        /// <summary>
        /// Do not use Object initializer &amp; Collection initializer as the order of creation is important.
        /// </summary>
        public List<global::Connectivity.Services.Item.ItemRevision> ItemRevisionList
        {
            // Accepts assignments only. No getter exists, so the list lives in the BomUIMgr and
            // not in this control.
            set
            {
                // Assignments made before the Mode setter has built the BomUIMgr are ignored
                // without notice.
                if (m_bomUIMgr == null) return;
                // Pushes the current data manager again so the BomUIMgr reads from the same one
                // the rest of the control uses.
                m_bomUIMgr.ItemDataMgr = m_itemDataMgr;
                // Only the second argument differs: true while a TreeBomView is active, false for
                // any other view or for no view at all, since a null field fails the is test.
                if (m_activeView is TreeBomView)
                {
                    m_bomUIMgr.SetRootItemRevisionList(value, true, false);
                }
                else
                {
                    m_bomUIMgr.SetRootItemRevisionList(value, false, false);
                }
                // View selection and status refresh run after the new root list is handed over, so
                // both see it.
                SelectActiveView();
                UpdateStatus();
            }
        }


        /// <summary>
        /// Returns the item iteration in context represented by BomControl
        /// </summary>
        public global::Connectivity.Services.Item.ItemRevision ItemRevision
        {
            // Asks the data manager on each read; nothing is cached here. ExplorerDataModel must
            // have been set first.
            get { return m_itemDataMgr.GetTargetItemRevision(true); }
        }

        public BomSelectionContext Context
        {
            get { return m_bomSelectionContext; }
            set { m_bomSelectionContext = value; }
        }

        /// <summary>
        /// Typed enumerable list of selected BOM components.
        /// </summary>
        public List<BomSelectionContext> BomSelectionSet
        {
            get
            {
                // Compare mode returns null rather than an empty list, as an empty selection does
                // below, so callers must test for null.
                if (CompareMode) return null;
                IList selectedItems;
                // Reads the grid driver only when a ListBomView is active; any other view, or
                // none, falls back to the tree driver.
                if (m_activeView is ListBomView)
                {
                    selectedItems = m_itemsGridOptions.GetSelectedObjects();
                }
                else
                {
                    selectedItems = m_itemsTreeListOptions.GetSelectedObjects();
                }
                if (selectedItems == null || selectedItems.Count == 0) return null;
                List<BomSelectionContext> bomSelectionSet = new List<BomSelectionContext>(selectedItems.Count);
                // Each selected object is cast to ItemUIObject. An object that holds neither an
                // item revision nor a BOM component aborts the whole read with an exception.
                foreach (ItemUIObject item in selectedItems)
                {
                    if (!item.IsItemRevision && !item.IsBOMComponent) throw new Exception("ItemUIObject does not contain either ItemRevision or BomComponent");
                    BomSelectionContext ctx = new BomSelectionContext();
                    ctx.SelectedItemUIObj = item;
                    // Top-level rows have no parent, so their SelectionParent stays at its
                    // default.
                    if (item.Parent != null)
                    {
                        ctx.SelectionParent = (ItemUIObject)item.Parent;
                    }
                    // Root and index are left unset as null and -1. The quantity is worked out
                    // through the data manager for each row. For example, three selected rows
                    // yield three contexts in selection order.
                    ctx.Root = null;
                    ctx.SelectionIndex = -1;
                    ctx.SelectedItemQty = item.GetQuantity(m_itemDataMgr);
                    bomSelectionSet.Add(ctx);
                }
                return bomSelectionSet;
            }
        }

        #endregion

        #region Instance Methods and Properties

        /// <summary>
        /// Constructor 1
        /// </summary>
        /// <param name="contextMenu">Context menu id to the BOM</param>
        public ItemRevBomControl(string contextMenu)
            : this()
        {
            // Runs after the parameterless constructor, so the control is already built, wired and
            // registered when the menu id is replaced.
            m_bomContextMenu = contextMenu;
        }

        /// <summary>
        ///  Do not use Object initializer &amp; Collection initializer as the order of creation is important.
        /// </summary>
        public ItemRevBomControl()
        {
            // Designer controls must exist before the filter combo box is set up and the drop-down
            // event is wired below.
            InitializeComponent();
            // Setup that needs the running application is skipped in the designer; the font and
            // the drop-down event are still applied.
            if (!CommonApp.DesignMode)
            {
                initializeOnOffFilterComboBox();
            }
            this.SetFormFont();

            //Electronic Search/Replace dialog needs to know when user selection changes
            this.m_itemRevisionSelectionDropDownControl.SelectionChanged += new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);
            if (!CommonApp.DesignMode)
            {
                // Registration with the application's active control manager happens once for each
                // instance, and only at run time.
                ExplorerApp.Application.ActiveControlManager.AddControl(this);
            }
        }

        /// <summary>
        /// Repopulates the BOM Explorer with the specified Data Mgr. -Populates the entire control, so TreeList or GridControl is
        /// never null after executing.
        /// Do not use Object initializer &amp; Collection initializer as the order of creation is important.
        /// </summary>
        public virtual void Populate(IExplorerDataModel explorerDataModel, ComponentMode mode, global::Connectivity.Services.Item.ItemRevision itemRevision, bool clearTreeState)
        {
            // Stays true unless the drop-down has a data source and the compare branch does not
            // apply. In that branch index 0 is selected with the SelectionChanged handler still
            // attached, and Repopulate is not called here.
            bool reloadBom = true;
            try
            {
                this.ExplorerDataModel = explorerDataModel;
                // Cached BOM use is paired with EndUsingCachedBom in the finally block, so that
                // call runs even if a later step throws.
                m_itemDataMgr.StartUsingCachedBom();

                // Each population starts from the primary BOM type before the drop-down is loaded.
                CurrentlySelectedBOMType = global::Connectivity.Services.Item.BOMLinkAndRevisions.BOMType.ePrimary;
                m_itemRevisionSelectionDropDownControl.ItemRevision = itemRevision;
                // The revision drop-down is disabled in NEW_MODE.
                this.m_itemRevisionSelectionDropDownControl.Enabled = !(mode == ComponentMode.NEW_MODE);
                // Set after the data manager, so the helper objects the Mode setter creates on
                // first use receive it.
                this.Mode = mode;
                if (m_itemRevisionSelectionDropDownControl.DataSource != null)
                {
                    if (this.CompareMode && m_prevSelectedBomEffRev != null)
                    {
                        // when dealing with two different items, want to find the equivalent revision
                        m_itemRevisionSelectionDropDownControl.SelectionChanged -= new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);
                        // The handler is detached around this programmatic selection so it does
                        // not fire. Matching uses the display text, so a remembered revision shown
                        // as B selects the row whose Revision equals B.
                        int index = m_itemRevisionSelectionDropDownControl.DataSource.FindIndex(delegate (ItemRevisionSelectionDropDownControl.IDataRow dataRow)
                        { return dataRow.Revision.Equals(m_prevSelectedBomEffRev.RevisionDisplay); });
                        // If FindIndex finds no match it returns -1, and the first row, index 0,
                        // is used instead.
                        index = index == -1 ? 0 : index; // if not found, pick first revision.
                        m_itemRevisionSelectionDropDownControl.SelectDataSourceByIndex(index);
                        reloadBom = true;
                        // Attached again after the selection, so later changes by the user reach
                        // the handler.
                        m_itemRevisionSelectionDropDownControl.SelectionChanged += new EventHandler(m_itemRevisionSelectionDropDownControl_SelectionChanged);
                    }
                    else
                    {
                        m_itemRevisionSelectionDropDownControl.SelectDataSourceByIndex(0);
                        reloadBom = false;
                    }
                }
                // Population always starts on the tip BOM, which disables the date picker and
                // overrides the date picker state the Mode setter chose.
                this.TipBomDisplayed = true;
                if (reloadBom)
                {
                    // clearTreeState is passed through and decides whether the remembered expanded
                    // and focused paths are kept.
                    this.Repopulate(clearTreeState);
                }
            }
            finally
            {
                // Runs whether or not the body threw, matching the StartUsingCachedBom call above.
                m_itemDataMgr.EndUsingCachedBom();
                PerformanceLoggingUtil.LogPerformanceMessage("ItemRevBomControl_Populate_Finished");
            }
        }

        /// <summary>
        /// Reloads the BOM of the current target item revision, optionally forgetting the expanded and focused tree nodes.
        /// </summary>
        public void Repopulate(bool clearTreeState)
        {
            try
            {
                // The on/off filter preference is loaded again on each repopulation, before any
                // data is fetched.
                loadOnOffFilterPreference();
                // When clearTreeState is false, the remembered focused path and expanded paths are
                // left as they were.
                if (clearTreeState)
                {
                    m_focusedNodePath = null;
                    m_expandedNodePaths = new HashSet<string>();
                }
                // Reloads definitions for each data model that exists. Either model may still be
                // null if Mode has not yet been set.
                if (this.m_dataModelTree != null && this.m_dataModelTree.PropertyProvider != null)
                {
                    this.m_dataModelTree.PropertyProvider.ReloadDefinitions();
                }
                if (this.m_dataModelGrid != null && this.m_dataModelGrid.PropertyProvider != null)
                {
                    this.m_dataModelGrid.PropertyProvider.ReloadDefinitions();
                }
                List<global::Connectivity.Services.Item.ItemRevision> itemRevisions = new List<global::Connectivity.Services.Item.ItemRevision>();
                // A target revision is fetched only when the data manager reports a positive
                // iteration id for the override context. Otherwise an empty list is assigned
                // below.
                if (m_itemDataMgr.GetCorrectItemIterationId(OverrideContextName) > 0)
                {
                    global::Connectivity.Services.Item.ItemRevision targetItemRevision = m_itemDataMgr.GetCorrectTargetItemRevision(OverrideContextName, true);
                    // Copies the revision's editability to both drivers. A revision that cannot be
                    // edited makes the data manager return only actual BOM property values.
                    m_isEditableVersion = targetItemRevision.IsEditableVersion;
                    m_itemsGridOptions.IsEditableVersion = m_isEditableVersion;
                    m_itemsTreeListOptions.IsEditableVersion = m_isEditableVersion;
                    m_itemDataMgr.OnlyReturnActualBomPropValues = !m_isEditableVersion;
                    itemRevisions.Add(targetItemRevision);
                }
                // The active view is reset before the new data arrives.
                if (m_activeView != null)
                {
                    m_activeView.Reset();
                }
                // Assigning through the property hands the list to the BomUIMgr and selects the
                // view again.
                this.ItemRevisionList = itemRevisions;
                // In ADD_FROM_CO_MODE the first root node is collapsed after loading. Each link of
                // the chain is tested, so an empty tree is skipped.
                if (this.Mode == ComponentMode.ADD_FROM_CO_MODE && m_ItemRevBomTreeList != null && m_ItemRevBomTreeList.Nodes != null && m_ItemRevBomTreeList.Nodes.FirstNode != null)
                {
                    m_ItemRevBomTreeList.Nodes.FirstNode.Expanded = false;
                }
                // Drag and drop setup is skipped until Mode has built the tree driver.
                if (this.m_itemsTreeListOptions == null) return;
                // Order of precedence: a revision that cannot be edited disables drag and drop
                // first. Next, reference designator display, read-only, preview or compare mode
                // disable it. Only an editable revision in edit or new mode enables it. For
                // example, an editable revision in OPEN_READONLY_MODE is disabled, and any
                // unmatched case keeps the previous setting.
                if (!m_isEditableVersion)
                {
                    this.m_itemsTreeListOptions.DisableDragDrop();
                }
                else if (this.m_showRefDes || m_mode == ComponentMode.OPEN_READONLY_MODE || m_mode == ComponentMode.PREVIEW_MODE || this.CompareMode)
                {
                    this.m_itemsTreeListOptions.DisableDragDrop();
                }
                else if (m_mode.IsEditOrNewMode())
                {
                    this.m_itemsTreeListOptions.EnableDragDrop();
                }
            }
            finally
            {
                // The finish message is logged even if the body threw.
                PerformanceLoggingUtil.LogPerformanceMessage("ItemRevBomControl_Repopulate_Finished");
            }
        }

        #region Event Handlers

        public event EventHandler ColumnsChanged;

        public event EventHandler StructureViewChanged;

        public event EventHandler<SelectedRevisionChangedEventArgs> SelectedRevisionChanged;
        /// <summary>
        /// Holds either the selected drop-down row or a BOM effective revision, depending on which
        /// constructor was used; the other property stays null.
        /// </summary>
        public class SelectedRevisionChangedEventArgs : EventArgs
        {
            public ItemRevisionSelectionDropDownControl.IDataRow SelectedRow { get; set; }
            public SelectedRevisionChangedEventArgs(ItemRevisionSelectionDropDownControl.IDataRow row) { this.SelectedRow = row; }
            public SelectedRevisionChangedEventArgs(BOMEffectiveRevision effRev)
            {
                BOMEffectiveRevision = effRev;
            }
            public Connectivity.Services.Item.BOMEffectiveRevision BOMEffectiveRevision { get;private set; }
        }

        public event ViewSelectionEventHandler ViewSelection;

        public event BomSelectionEventHandler BomSelection;

        public event BomSelectionChangedEventHandler BomSelectionChanged;

        public event BomNavigationSetupHandler BomNavigationSetup;

        public event BomNavigationMessageHandler BomNavigationMessage;

        #endregion

        #region Properties

        public bool IsExpanding { get; private set; }

        private Object m_parent = null;

        /// <summary>
        /// Reads and writes go through the tree data model, which exists only after Mode has been
        /// set.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public System.DateTime DateOfInterest
        {
            get { return m_dataModelTree.DateOfInterest; }
            set { m_dataModelTree.DateOfInterest = value; }
        }

        private bool m_tipDisplayed = true;

        private bool m_ignoreClearOccurrence = true;

        public bool TipBomDisplayed
        {
            get { return m_tipDisplayed; }
            set
            {
                // The flag is stored even before the tree data model exists. The date picker is
                // enabled only while the tip BOM is not shown, so setting false enables date
                // selection.
                m_tipDisplayed = value;
                if (m_dataModelTree != null)
                {
                    m_dataModelTree.TipBomDisplayed = value;
                }
                this.m_datePicker.Enabled = !m_tipDisplayed;
            }
        }

        public IExplorerDataModel ExplorerDataModel
        {
            get { return m_itemDataMgr; }
            set
            {
                // A null value is ignored and the previous manager is kept. A value that is not an
                // ItemDataMgr fails the cast. Helper objects built later by Mode take the manager
                // from the field.
                if (value != null)
                {
                    m_itemDataMgr = (ItemDataMgr)value;
                    if (this.m_dataModelTree != null)
                    {
                        m_dataModelTree.SetDataMgr(m_itemDataMgr);
                    }

                    if (this.m_dataModelGrid != null)
                    {
                        m_dataModelGrid.SetDataMgr(m_itemDataMgr);
                    }

                    if (this.m_itemsTreeListOptions != null)
                    {
                        this.m_itemsTreeListOptions.ItemDataMgr = m_itemDataMgr;
                    }
                    if (this.m_itemsGridOptions != null)
                    {
                        this.m_itemsGridOptions.ItemDataMgr = m_itemDataMgr;
                    }
                    if (this.m_bomUIMgr != null)
                    {
                        this.m_bomUIMgr.ItemDataMgr = m_itemDataMgr;
                    }
                }
            }
        }

        /// <summary>
        /// The Mode setter reads this flag to decide whether to subscribe to application data
        /// changes, so it must be set before Mode.
        /// </summary>
        public bool IsInDialog
        {
            get;
            set;
        }

        /// <summary>
        /// Returns enum value indicating bom grid type.  Defaults to MultiLevel when no view is active.
        /// </summary>
        public BomGridType BomGridType
        {
            get
            {
                BaseBomView activeView = m_activeView;
                if (activeView != null)
                {
                    return activeView.GridType;
                }
                return BomGridType.MultiLevel;
            }
        }

        private bool m_displayStatus = false;
        public bool DisplayStatus
        {
            get { return m_displayStatus; }
            set
            {
                m_displayStatus = value;
                // Hiding the status area stretches both views to the bottom of the control. Their
                // height becomes the control height minus the tree list's top. For example, a
                // control 400 high with the tree at Y 60 gives both a height of 340, and the width
                // stays that of the tree list. Showing the status again does not shrink the views
                // back.
                if (!m_displayStatus)
                {
                    m_statusPanel.Visible = false;
                    m_statusLabel.Visible = false;
                    System.Drawing.Size sz = m_ItemRevBomTreeList.Size;
                    sz.Height = this.Size.Height - m_ItemRevBomTreeList.Location.Y;
                    this.m_ItemRevBomTreeList.Size = sz;
                    this.m_ItemRevBomGridControl.Size = sz;
                }
                else
                {
                    m_statusPanel.Visible = true;
                    m_statusLabel.Visible = true;
                }
            }
        }
        public bool CompareMode
        {
            get { return m_bComparing; }
            set
            {
                m_bComparing = value;
                // Tree tooltips are on only outside compare mode and outside edit or new mode,
                // while grid tooltips depend only on compare mode. Drag and drop is not updated
                // here; Repopulate and the Mode setter check CompareMode again.
                if (this.m_itemsTreeListOptions != null) this.m_itemsTreeListOptions.DefaultToolTips = !value && !this.Mode.IsEditOrNewMode();
                if (this.m_itemsGridOptions != null) this.m_itemsGridOptions.DefaultToolTips = !value;
            }
        }

        public bool AllowDropOrPaste(bool bLocal)
        {
            // The target revision is fetched on each call.
            global::Connectivity.Services.Item.ItemRevision _iteratorTargetItemRevision = m_itemDataMgr.GetCorrectTargetItemRevision(OverrideContextName, true);

            // All five conditions must hold. bLocal matters only while reference designators are
            // shown: a local drop is then refused, while one from outside passes if the other four
            // conditions hold.
            return (_iteratorTargetItemRevision != null && 
                m_isEditableVersion && 
                m_mode.IsEditOrNewMode() && 
                !this.CompareMode && 
                !(this.m_showRefDes && bLocal));
        }

        public IList GetSelectedObjects()
        {
            // Uses the opposite test from BomSelectionSet: the tree driver only for a TreeBomView,
            // and the grid driver for anything else, including no active view.
            if (m_activeView is TreeBomView)
            {
                return this.m_itemsTreeListOptions.GetSelectedObjects();
            }
            else
            {
                return this.m_itemsGridOptions.GetSelectedObjects();
            }
        }

        public bool IsEditableVersionDisplayed { get { return m_isEditableVersion; } }
        /// <summary>
        /// If using the control in a dialog that doesn't already handle DataChange events,
        /// assign IsInDialog in code to true.  If using via PropertyEditorExplorerControl
        /// type formats, NOT as the default editors in the dialog like ExplorerDropDowns does,
        /// then leave IsInDialog = false.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public ComponentMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
                // Read-only and preview modes clear the edit error flag.
                if (m_mode == ComponentMode.OPEN_READONLY_MODE || m_mode == ComponentMode.PREVIEW_MODE)
                {
                    m_bEditError = false;
                }
                // Removing the handler first keeps at most one OnDataChange subscription, however
                // often Mode is set. It is added back outside dialogs, and in read-only mode even
                // inside one.
                ExplorerApp.Application.DataChange -= new EventHandler<DataChangeEventArgs>(OnDataChange);
                if (this.IsInDialog == false || m_mode == ComponentMode.OPEN_READONLY_MODE)
                {
                    ExplorerApp.Application.DataChange += new EventHandler<DataChangeEventArgs>(this.OnDataChange);
                }
                if (this.m_itemsTreeListOptions != null)
                {
                    this.m_itemsTreeListOptions.Mode = m_mode;
                }
                if (this.m_itemsGridOptions != null)
                {
                    this.m_itemsGridOptions.Mode = m_mode;
                }

                // ADD_FROM_CO_MODE hides the revision drop-down and the on/off filter. Other modes
                // do not make them visible again here.
                if (m_mode == ComponentMode.ADD_FROM_CO_MODE)
                {
                    this.m_itemRevisionSelectionDropDownControl.Visible = false;
                    this.m_onOffRowFilterComboBox.Visible = false;
                }
                // The date picker is disabled in NEW_MODE. A later TipBomDisplayed assignment can
                // override this.
                this.m_datePicker.Enabled = !(this.Mode == ComponentMode.NEW_MODE);

                // Helper objects are created once, on the first Mode assignment, in order: data
                // models, then the BomUIMgr, then the drivers that need each model's property
                // provider, then the drop handler for both drivers. Later assignments only pass on
                // the new mode.
                if (this.m_dataModelTree == null)
                {
                    // The lookup result is cast with as and its Context is set at once, so the
                    // type manager must return an ItemBomObjectType here.
                    this.m_dataModelTree = ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] as ItemBomObjectType;
                    this.m_dataModelTree.Context = PersistentKeyTree;
                    if (m_itemDataMgr != null)
                    {
                        this.m_dataModelTree.SetDataMgr(m_itemDataMgr);
                    }
                }
                if (this.m_dataModelGrid == null)
                {
                    this.m_dataModelGrid = ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] as ItemBomObjectType;
                    this.m_dataModelGrid.Context = PersistentKeyGrid;
                    if (m_itemDataMgr != null)
                    {
                        this.m_dataModelGrid.SetDataMgr(m_itemDataMgr);
                    }
                }

                if (m_bomUIMgr == null)
                {
                    // The BomUIMgr is built with the tree data model, and its data-changed events
                    // are routed back to this control.
                    m_bomUIMgr = new BomUIMgr(m_itemDataMgr, m_dataModelTree, m_mode);
                    m_bomUIMgr.Parent = this;
                    m_bomUIMgr.DataChangedListener += new DataChangedEventHandler(m_bomUIMgr_DataChangedListener);
                }
                else
                {
                    m_bomUIMgr.Mode = m_mode;
                }

                if (m_itemsTreeListOptions == null)
                {
                    m_itemsTreeListOptions = new BomTreeDriver(m_itemDataMgr, m_ItemRevBomTreeList, PersistentKeyTree, m_dataModelTree.PropertyProvider, m_mode);
                    // Both drivers get box pinning, the pinnable capability added to their
                    // defaults, and the shared selection container.
                    m_itemsTreeListOptions.Customizer.PinStyle = EPinStyle.BOX;
                    m_itemsTreeListOptions.Customizer.DefaultCapabilities |= Capability.PINABLE;
                    m_itemsTreeListOptions.SelectionSet = m_itemSelectionSet;
                    m_itemsTreeListOptions.CellValueChanged += new BomTreeDriver.CellValueChangedHandler(m_itemsTreeListOptions_CellValueChanged);
                    m_itemsTreeListOptions.SelectionChanged += new BomTreeDriver.SelectionChangedEventHandler(m_itemsTreeListOptions_SelectionChanged);
                    m_itemsTreeListOptions.MouseUp += new BomTreeDriver.MouseUpEventHandler(m_itemsTreeListOptions_MouseUp);
                    m_itemsTreeListOptions.PopulateComplete += new EventHandler(m_itemsTreeListOptions_PopulateComplete);
                    // The pre-apply, apply and node-filter hooks are attached only when the tree
                    // customizer is a BomTreeCustomizer.
                    BomTreeCustomizer bomTreeCustomizer = m_itemsTreeListOptions.Customizer as BomTreeCustomizer;
                    if (bomTreeCustomizer != null)
                    {
                        bomTreeCustomizer.PreCustomizerApplied += new System.EventHandler(this.customizer_PreCustomizerApplied);
                        bomTreeCustomizer.CustomizerApplied += new System.EventHandler(this.customizer_CustomizerApplied);
                        bomTreeCustomizer.ShouldFilterNodeHandler = customizer_ShouldFilterNode;
                    }
                }
                if (m_itemsGridOptions == null)
                {
                    m_itemsGridOptions = new BomGridDriver(m_itemDataMgr, m_ItemRevBomGridControl, PersistentKeyGrid, m_dataModelGrid.PropertyProvider, m_mode);
                    m_itemsGridOptions.Customizer.PinStyle = EPinStyle.BOX;
                    m_itemsGridOptions.Customizer.DefaultCapabilities |= Capability.PINABLE;
                    m_itemsGridOptions.SelectionSet = m_itemSelectionSet;
                    // Uses the first image of the image list as the grid's error icon.
                    m_itemsGridOptions.ErrorIcon = m_ImageList.Images[0];
                    m_itemsGridOptions.CellValueChanged += new BomGridDriver.CellValueChangedHandler(m_itemsGridOptions_CellValueChanged);
                    m_itemsGridOptions.SelectionChanged += new EventHandler<GridDriver.SelectionChangedEventArgs>(m_itemsGridOptions_SelectionChanged);
                    m_itemsGridOptions.MouseDown += new BomGridDriver.MouseDownEventHandler(m_itemsGridOptions_MouseDown);
                    m_itemsGridOptions.MouseUp += new BomGridDriver.MouseUpEventHandler(m_itemsGridOptions_MouseUp);
                    m_itemsGridOptions.PopulateComplete += new EventHandler(m_itemsGridOptions_PopulateComplete);
                }
                if (m_bomDropHandler == null)
                {
                    // One drop handler serves both views and is created only after both drivers
                    // exist.
                    m_bomDropHandler = new BomDropHandler(this);
                    this.m_itemsGridOptions.SetDropHandler(m_bomDropHandler);
                    this.m_itemsTreeListOptions.SetDropHandler(m_bomDropHandler);
                }

                // Same precedence as in Repopulate, minus the editability test, which Repopulate
                // applies once the target revision is known.
                if (this.m_showRefDes || m_mode == ComponentMode.OPEN_READONLY_MODE || m_mode == ComponentMode.PREVIEW_MODE || this.CompareMode)
                {
                    this.m_itemsTreeListOptions.DisableDragDrop();
                }
                else if (m_mode.IsEditOrNewMode())
                {
                    this.m_itemsTreeListOptions.EnableDragDrop();
                }

                if (this.m_itemsTreeListOptions != null)
                {
                    // Recomputes tree tooltips from the new mode, by the same rule CompareMode
                    // uses.
                    this.m_itemsTreeListOptions.DefaultToolTips = !value.IsEditOrNewMode() && !CompareMode;
                }
                // Either view updates the docked properties grid only in PREVIEW_MODE.
                this.m_itemsTreeListOptions.UpdateDockedPropertiesGrid = m_mode == ComponentMode.PREVIEW_MODE;
                this.m_itemsGridOptions.UpdateDockedPropertiesGrid = m_mode == ComponentMode.PREVIEW_MODE;
            }
        }

        /// <summary>
        /// Used to simulate the "where used" capability on a per BOM basis.  Since the
        /// primary key into the bom tables is actually item iteration it will display an
        /// item revision if every revision of an item is used in that BOM.
        /// </summary>
        public List<ItemIterationDependency> Links
        {
            set
            {
                // Requires the BomUIMgr, so Mode must have been set before Links is assigned.
                m_bomUIMgr.Links = value;
            }
        }

        public IContextMenuProvider ContextMenuProvider
        {
            set
            {
                // The provider is stored and passed to whichever drivers exist now. Drivers built
                // later by the Mode setter do not receive it from this field.
                m_contextMenuProvider = value;
                if (this.m_itemsGridOptions != null)
                {
                    m_itemsGridOptions.ContextMenu = value;
                }
                if (this.m_itemsTreeListOptions != null)
                {
                    m_itemsTreeListOptions.ContextMenu = value;
                }
            }
            get { return m_contextMenuProvider; }
        }

        public CommandProviderSet DefaultProviderSet
        {
            get
            {
                if (m_activeView is ListBomView)
                {
                    // Returns null when the chosen driver has not been built yet.
                    return (this.m_itemsGridOptions != null) ? this.m_itemsGridOptions.DefaultProviderSet : null;
                }
                else
                {
                    return (this.m_itemsTreeListOptions != null) ? this.m_itemsTreeListOptions.DefaultProviderSet : null;
                }
            }
        }

        /// <summary>
        /// Used to determine whether the current displayed control is the tree list or grid control.
        /// Used in Compare to update the options to correct control type.
        /// </summary>
        public bool IsTreeDisplayed
        {
            get
            {
                // True only for a TreeBomView; false for a grid view or when no view is active.
                if (m_activeView is TreeBomView) return true;
                return false;
            }
        }

        public TreeList TreeList { get { return this.m_ItemRevBomTreeList; } }

        public ICustomizer Customizer
        {
            get
            {
                if (m_activeView is ListBomView)
                {
                    // Uses the same routing as DefaultProviderSet. The as cast yields null if the
                    // driver's customizer is not an ICustomizer, and so does a driver that has not
                    // been built.
                    return (this.m_itemsGridOptions != null) ? this.m_itemsGridOptions.Customizer as ICustomizer : null;
                }
                else
                {
                    return (this.m_itemsTreeListOptions != null) ? this.m_itemsTreeListOptions.Customizer as ICustomizer : null;
                }
            }
        }
       
        #endregion Properties
        #endregion

    }

}
