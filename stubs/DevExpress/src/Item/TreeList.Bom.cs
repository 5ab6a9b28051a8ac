// Stand-in for the DevExpress tree list, grid and tooltip events the BOM tab handles (DevExpress.XtraTreeList,
// DevExpress.XtraGrid.Views.Base, DevExpress.Utils): node, expand, custom-draw, node-filter, row-filter and tooltip events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public partial class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public partial class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { CanExpand = true; }
        public bool CanExpand { get; set; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public partial class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column) { Node = node; Column = column; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
        public Rectangle Bounds { get; set; }
        public Graphics Graphics { get; set; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);
    public partial class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow) { ListSourceRow = listSourceRow; }
        public int ListSourceRow { get; private set; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }
}

namespace DevExpress.Utils
{
    public partial class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; private set; }
        public string Text { get; private set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
    public partial class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point point) { SelectedControl = control; ControlMousePosition = point; }
        public Control SelectedControl { get; private set; }
        public Point ControlMousePosition { get; private set; }
        public ToolTipControlInfo Info { get; set; }
    }

    public partial class ToolTipController
    {
        public int AutoPopDelay { get; set; }
        public int InitialDelay { get; set; }
        public int ReshowDelay { get; set; }
        /// <summary>
        /// Never raised in this stub, and the three delays above are stored without reaching the
        /// inner ToolTip; DevExpress raises GetActiveObjectInfo while the mouse rests on a client
        /// control, to learn which tooltip to show.
        /// </summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
    }
}

namespace DevExpress.XtraTreeList
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public partial class TreeListAppearanceCollection
    {
        public DevExpress.Utils.AppearanceObject HorzLine { get; } = new DevExpress.Utils.AppearanceObject();
        public DevExpress.Utils.AppearanceObject VertLine { get; } = new DevExpress.Utils.AppearanceObject();
    }

    public partial class TreeListOptionsBehavior
    {
        /// <summary>
        /// Neither flag is read in this stub, so EditCell edits a cell even when Editable is false;
        /// in DevExpress, Editable set to false keeps cells from being edited.
        /// </summary>
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool Editable { get; set; } = true;
    }

    /// <summary>Runs an operation on every node, depth first.</summary>
    public partial class TreeListNodesIterator
    {
        readonly TreeList m_owner;
        internal TreeListNodesIterator(TreeList owner) { m_owner = owner; }
        public void DoOperation(Action<TreeListNode> operation) { foreach (var n in m_owner.GetNodeList()) operation(n); }
    }

    public partial class TreeList
    {
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public bool UseDisabledStatePainter { get; set; }
        public bool IsFindPanelVisible { get; set; }
        public TreeListColumn FocusedColumn { get; set; }
        public TreeListNodesIterator NodesIterator { get { return new TreeListNodesIterator(this); } }

        /// <summary>
        /// Never raised in this stub, since the inner TreeView draws its own nodes; DevExpress
        /// raises it for each cell it paints.
        /// </summary>
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CellValueChangedEventHandler CellValueChanging;
        public event DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler HiddenEditor;
        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;

        bool m_expandEventsHooked;
        void HookExpandEvents()
        {
            if (m_expandEventsHooked) return;
            m_expandEventsHooked = true;
            View.BeforeExpand += (s, e) =>
            {
                var node = e.Node.Tag as TreeListNode;
                if (node == null || BeforeExpand == null) return;
                var args = new BeforeExpandEventArgs(node);
                BeforeExpand(this, args);
                if (!args.CanExpand) e.Cancel = true;
            };
            View.AfterExpand += (s, e) => { var node = e.Node.Tag as TreeListNode; if (node != null) AfterExpand?.Invoke(this, new NodeEventArgs(node)); };
            View.AfterCollapse += (s, e) => { var node = e.Node.Tag as TreeListNode; if (node != null) AfterCollapse?.Invoke(this, new NodeEventArgs(node)); };
            // A node dragged with the mouse is carried as the TreeListNode; drops on the view are the list's.
            View.AllowDrop = true;
            View.ItemDrag += (s, e) => { if (AllowDrop && (e.Item as TreeNode)?.Tag is TreeListNode node) View.DoDragDrop(new DataObject(typeof(TreeListNode).FullName, node), DragDropEffects.Move); };
            View.DragEnter += (s, e) => OnDragEnter(e);
            View.DragOver += (s, e) => OnDragOver(e);
            View.DragDrop += (s, e) => OnDragDrop(e);
        }

        /// <summary>Drops one node on another as the mouse does: DragEnter and DragDrop at the target's screen point.</summary>
        public void DropNode(TreeListNode source, TreeListNode target)
        {
            HookExpandEvents();
            var bounds = target.ViewNode.Bounds;
            var point = View.PointToScreen(new System.Drawing.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            var data = new DataObject(typeof(TreeListNode).FullName, source);
            OnDragEnter(new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move));
            OnDragDrop(new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        protected override void OnCreateControl() { base.OnCreateControl(); HookExpandEvents(); }

        /// <summary>Sets a cell the way the in-place editor does: CellValueChanging, the value, then CellValueChanged.</summary>
        public void EditCell(TreeListNode node, TreeListColumn column, object value)
        {
            HookExpandEvents();
            var args = new CellValueChangedEventArgs(column, node, value);
            CellValueChanging?.Invoke(this, args);
            var validate = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(value);
            FocusedNode = node;
            FocusedColumn = column;
            Selection.Clear();
            Selection.Add(node);
            ValidatingEditor?.Invoke(this, validate);
            EditorErrorText = validate.Valid ? null : validate.ErrorText;
            if (!validate.Valid) return;
            node.SetValue(column, validate.Value);
            CellValueChanged?.Invoke(this, args);
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The error the editor showed for the last refused value; null after an accepted one.</summary>
        public string EditorErrorText { get; private set; }

        public void ClearSorting() { foreach (TreeListColumn c in Columns) c.SortOrder = SortOrder.None; }
        public void ClearSelection() { Selection.Clear(); }
        /// <summary>Raised for each node when the nodes are filtered: the handler sets the node's Visible.</summary>
        public event NodeEventHandler FilterNode;

        /// <summary>Filters every node (as EndUpdate does once the nodes are built), then shows their texts.</summary>
        public void FilterNodes()
        {
            if (m_updating > 0) return;
            foreach (var node in GetNodeList()) FilterNode?.Invoke(this, new NodeEventArgs(node));
            RefreshText();
        }

        /// <summary>
        /// Takes the sorted columns in their collection order, and nothing in this stub sorts the
        /// nodes by SortOrder; DevExpress orders the sort columns by SortIndex and sorts the nodes
        /// by them.
        /// </summary>
        public TreeListColumn GetSortColumn(int index)
        {
            var sorted = new List<TreeListColumn>();
            foreach (TreeListColumn c in Columns) if (c.SortOrder != SortOrder.None) sorted.Add(c);
            return index >= 0 && index < sorted.Count ? sorted[index] : null;
        }

        /// <summary>The visible nodes: those whose parents are all expanded.</summary>
        List<TreeListNode> VisibleNodes()
        {
            var result = new List<TreeListNode>();
            void Walk(TreeListNodes nodes) { foreach (TreeListNode n in nodes) { if (!n.Visible) continue; result.Add(n); if (n.Expanded) Walk(n.Nodes); } }
            Walk(Nodes);
            return result;
        }

        public TreeListNode GetNodeByVisibleIndex(int index) { var v = VisibleNodes(); return index >= 0 && index < v.Count ? v[index] : null; }
        /// <summary>The node's index among its siblings.</summary>
        public int GetNodeIndex(TreeListNode node) { return (node.ParentNode == null ? Nodes : node.ParentNode.Nodes).IndexOf(node); }
        /// <summary>
        /// Only stored in this stub: setting it does not scroll the tree view, as it does in
        /// DevExpress.
        /// </summary>
        public int TopVisibleNodeIndex { get; set; }

        public TreeListNode MoveFirst() { var first = Nodes.Count > 0 ? Nodes[0] : null; FocusedNode = first; return first; }

        /// <summary>Focuses the node after the focused one (depth first); null at the end.</summary>
        public TreeListNode MoveNext()
        {
            var all = GetNodeList();
            int i = FocusedNode == null ? -1 : all.IndexOf(FocusedNode);
            // Steps through GetNodeList, which holds collapsed and filtered-out nodes too;
            // DevExpress moves focus to the next visible node.
            var next = i + 1 < all.Count ? all[i + 1] : null;
            if (next != null) FocusedNode = next;
            return next;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumnOptionsFilter { public bool AllowFilter { get; set; } = true; }

    public partial class TreeListColumn
    {
        public TreeListColumnOptionsFilter OptionsFilter { get; } = new TreeListColumnOptionsFilter();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public SortOrder SortOrder { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        public bool HasChildren { get { return Nodes.Count > 0; } }
    }

    public partial class TreeListNodes
    {
        public TreeListNode FirstNode { get { return Count > 0 ? this[0] : null; } }
        public void RemoveAt(int index) { Remove(this[index]); }
    }
}
