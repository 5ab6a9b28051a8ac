using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Drives the BOM tree: the framework's tree-list driver with the BOM's edit events (a changed cell, the selection,
    /// the mouse), drag and drop switched on in edit modes, and the state the BOM control sets (comparing, the focused
    /// difference, editable version).
    /// </summary>
    public class BomTreeDriver : TreeListDriver
    {
        public delegate void CellValueChangedHandler(BomTreeDriver sender, CellValueChangedEventArgs e);
        public delegate void SelectionChangedEventHandler(object sender, EventArgs e);
        public delegate void MouseUpEventHandler(object sender, MouseEventArgs e);

        public BomTreeDriver(ItemDataMgr itemDataMgr, TreeList treeList, string persistentKey, PropertyProvider provider, ComponentMode mode)
            : base(treeList, persistentKey)
        {
            ItemDataMgr = itemDataMgr;
            Mode = mode;
            Customizer = new BomTreeCustomizer(provider);
            SetContext(provider, null, true);
            treeList.CellValueChanged += (s, e) => { if (CellValueChanged != null) CellValueChanged(this, e); };
            treeList.MouseUp += (s, e) => { if (MouseUp != null) MouseUp(this, e); };
            treeList.FilterNode += (s, e) => e.Node.Visible = !((BomTreeCustomizer)Customizer).ShouldFilterNode(e.Node);
            // The BOM control builds its own context menus and toggles on mouse-up; the selection set holds the selected rows.
            EnableExplorerObjectMenus = false;
            FocusChanged += (s, o) =>
            {
                foreach (IExplorerObject selected in GetSelectedObjects()) SelectionSet.Add(selected);
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            };
        }

        public ItemDataMgr ItemDataMgr { get; set; }
        public ComponentMode Mode { get; set; }
        public bool IsComparing { get; set; }
        public bool IsEditableVersion { get; set; }
        public int DiffIndex { get; set; } = -1;
        public bool DefaultToolTips { get; set; }
        public bool DragDropEnabled { get; private set; }
        public bool IsPopulating { get; private set; }
        public object ContextMenu { get; set; }
        public string ToolTip { get; set; }
        public bool HasValidateError { get; set; }

        public event CellValueChangedHandler CellValueChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event MouseUpEventHandler MouseUp;

        public void EnableDragDrop() { DragDropEnabled = true; TreeList.AllowDrop = true; }
        public void DisableDragDrop() { DragDropEnabled = false; TreeList.AllowDrop = false; }
        /// <summary>The drop handler learns on DragEnter whether the dragged rows come from this tree.</summary>
        public void SetDropHandler(BomDropHandler dropHandler)
        {
            DropHandler = dropHandler;
            TreeList.DragEnter += (s, e) =>
            {
                TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
                dropHandler.LocalDrop = node != null && node.TreeList == TreeList;
                e.Effect = DragDropEnabled ? DragDropEffects.Move : DragDropEffects.None;
            };
        }
        public BomDropHandler DropHandler { get; private set; }

        /// <summary>Raised once the tree shows the rows of the last Apply.</summary>
        public new event EventHandler PopulateComplete;

        /// <summary>
        /// Builds the nodes; the population counts as complete (IsPopulating false, PopulateComplete raised) once the
        /// tree's pending messages have run, after the caller's own work on the new nodes.
        /// </summary>
        public override void Apply()
        {
            IsPopulating = true;
            RemoveReplacedHeaders();
            base.Apply();
            Action complete = () =>
            {
                IsPopulating = false;
                if (PopulateComplete != null) PopulateComplete(this, EventArgs.Empty);
            };
            if (TreeList.IsHandleCreated) TreeList.BeginInvoke(complete);
            else complete();
        }

        public void SetFocus(TreeListNode node) { TreeList.FocusedNode = node; }
        public void ReconnectCustomDrawEvents(bool invalidate) { if (invalidate) TreeList.Invalidate(); }

        /// <summary>Adding from a change order, each item row shows a check box with its AddToCO state.</summary>
        protected override void InitNode(TreeListNode node, IExplorerObject obj)
        {
            TreeList.OptionsView.ShowCheckBoxes = Mode == ComponentMode.ADD_FROM_CO_MODE;
            ItemUIObject row = obj as ItemUIObject;
            if (Mode == ComponentMode.ADD_FROM_CO_MODE && row != null && row.IsItemRevision)
                node.Checked = row.ItemRevision.ItemRevision.AddToCO == Connectivity.Services.Item.ItemRevision.AddToCOTypes.CheckedByUser;
        }

        public IExplorerObject GetFocusedObject() { return GetExplorerObjectFromNode(OverrideFocusedNode ?? TreeList.FocusedNode); }
        public List<IExplorerObject> GetSelectedObjects() { return TreeList.Selection.Select(n => GetExplorerObjectFromNode(n)).Where(o => o != null).ToList(); }
        public void SetFocus(IExplorerObject obj) { TreeList.FocusedNode = TreeList.GetNodeList().FirstOrDefault(n => ReferenceEquals(n.Tag, obj)); }

        public void SuspendDraw() { TreeList.BeginUpdate(); }
        public void ResumeDraw() { TreeList.EndUpdate(); }
        public void DisconnectCustomDrawEvents() { }
        public void ReconnectCustomDrawEvents() { }
    }

    /// <summary>Applies the BOM tree's saved layout (its grid state) and asks the BOM control which rows to filter.</summary>
    public class BomTreeCustomizer : ICustomizer
    {
        public delegate bool ShouldFilterNodeDelegate(TreeListNode node, ref bool handled);

        public BomTreeCustomizer(PropertyProvider provider) { PropertyProvider = provider; }

        public event EventHandler PreCustomizerApplied;
        public event EventHandler CustomizerApplied;
        public ShouldFilterNodeDelegate ShouldFilterNodeHandler { get; set; }
        public PropertyProvider PropertyProvider { get; private set; }
        public GridState State { get; set; } = new GridState();
        public string Context { get; set; }
        public EPinStyle PinStyle { get; set; }
        public Capability DefaultCapabilities { get; set; }

        public void Apply()
        {
            if (PreCustomizerApplied != null) PreCustomizerApplied(this, EventArgs.Empty);
            if (CustomizerApplied != null) CustomizerApplied(this, EventArgs.Empty);
        }

        /// <summary>True when the BOM control filters the node out.</summary>
        public bool ShouldFilterNode(TreeListNode node)
        {
            bool handled = false;
            return ShouldFilterNodeHandler != null && ShouldFilterNodeHandler(node, ref handled);
        }
    }
}
