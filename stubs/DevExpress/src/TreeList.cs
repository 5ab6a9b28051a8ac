// Stand-in for the DevExpress tree list (DevExpress.XtraTreeList): a WinForms TreeView that shows each
// node's column values as one line (the nodes the filter keeps); nodes keep their values per column and raise the focus events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public partial class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    public partial class TreeList : UserControl
    {
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        TreeListNode m_focused;
        int m_updating;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Controls.Add(View);
            View.AfterSelect += (s, e) =>
            {
                if (e.Action != TreeViewAction.Unknown) SelectByUser(e.Node?.Tag as TreeListNode);
                FocusedNode = e.Node?.Tag as TreeListNode;
            };
        }

        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListNode FocusedNode
        {
            get { return m_focused; }
            set
            {
                if (m_focused == value) return;
                var old = m_focused;
                m_focused = value;
                if (value != null && View.SelectedNode != value.ViewNode) View.SelectedNode = value.ViewNode;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var values = nodeData as object[] ?? new object[] { nodeData };
            var list = parentNode == null ? Nodes : parentNode.Nodes;
            var node = new TreeListNode(this, parentNode);
            for (int i = 0; i < values.Length && i < Columns.Count; i++) node.SetValue(Columns[i], values[i]);
            list.Add(node);
            return node;
        }

        public void ClearNodes() { Nodes.Clear(); FocusedNode = null; }
        public void BeginUpdate() { m_updating++; View.BeginUpdate(); }
        public void EndUpdate() { if (m_updating > 0) m_updating--; View.EndUpdate(); FilterNodes(); }
        public void ExpandAll() { View.ExpandAll(); foreach (var n in GetNodeList()) n.Expanded = true; }

        /// <summary>All nodes, depth first.</summary>
        public List<TreeListNode> GetNodeList()
        {
            var result = new List<TreeListNode>();
            void Walk(TreeListNodes nodes) { foreach (TreeListNode n in nodes) { result.Add(n); Walk(n.Nodes); } }
            Walk(Nodes);
            return result;
        }

        public int AllNodesCount { get { return GetNodeList().Count; } }

        internal void RefreshText()
        {
            if (m_updating > 0) return;
            foreach (var n in GetNodeList()) n.ViewNode.Text = n.DisplayText;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn : DevExpress.Data.DataColumnBase
    {
        public TreeList TreeList { get; internal set; }
    }

    public partial class TreeListColumnCollection : DevExpress.Data.ColumnCollectionBase<TreeListColumn>
    {
        readonly TreeList m_owner;
        internal TreeListColumnCollection(TreeList owner) { m_owner = owner; }
        public TreeListColumn Add() { return AddColumn(new TreeListColumn { TreeList = m_owner }); }
        public TreeListColumn AddField(string fieldName) { var c = Add(); c.FieldName = fieldName; c.Caption = fieldName; return c; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        readonly Dictionary<TreeListColumn, object> m_values = new Dictionary<TreeListColumn, object>();
        internal readonly TreeNode ViewNode = new TreeNode();

        public TreeListNode(TreeList owner, TreeListNode parent)
        {
            TreeList = owner;
            ParentNode = parent;
            Nodes = new TreeListNodes(owner, this);
            ViewNode.Tag = this;
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; private set; }
        public object Tag { get; set; }
        bool m_visible = true;

        /// <summary>A hidden node leaves the tree view with the nodes below it; shown again, it goes back to its place.</summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value) return;
                m_visible = value;
                var siblings = ParentNode == null ? TreeList.Nodes : ParentNode.Nodes;
                if (siblings.IndexOf(this) < 0) return;
                if (!value) { ViewNode.Remove(); return; }
                int place = siblings.Cast<TreeListNode>().TakeWhile(n => n != this).Count(n => n.Visible);
                (ParentNode == null ? TreeList.View.Nodes : ParentNode.ViewNode.Nodes).Insert(place, ViewNode);
            }
        }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public TreeListNode FirstNode { get { return Nodes.Count > 0 ? Nodes[0] : null; } }
        public TreeListNode RootNode { get { return ParentNode == null ? this : ParentNode.RootNode; } }

        public bool Expanded
        {
            get { return ViewNode.IsExpanded; }
            set { if (value) ViewNode.Expand(); else ViewNode.Collapse(); }
        }

        public void ExpandAll() { Expanded = true; foreach (TreeListNode n in Nodes) n.ExpandAll(); }

        public object GetValue(object column)
        {
            var col = Column(column);
            object v;
            return col != null && m_values.TryGetValue(col, out v) ? v : null;
        }

        public void SetValue(object column, object value)
        {
            var col = Column(column);
            if (col == null) return;
            m_values[col] = value;
            ViewNode.Text = DisplayText;
        }

        /// <summary>
        /// Only Convert.ToString of the stored value, so a missing or null value gives an empty
        /// string and no column format or editor applies; DevExpress builds the display text
        /// through the column's editor and display format.
        /// </summary>
        public string GetDisplayText(object column) { return Convert.ToString(GetValue(column)); }

        internal string DisplayText
        {
            get { return string.Join(" | ", VisibleColumns.Select(c => GetDisplayText(c))); }
        }

        TreeListColumn Column(object column)
        {
            if (column is TreeListColumn c) return c;
            if (column is int i) return i >= 0 && i < TreeList.Columns.Count ? TreeList.Columns[i] : null;
            return TreeList.Columns[Convert.ToString(column)];
        }
    }

    public partial class TreeListNodes : IEnumerable
    {
        readonly List<TreeListNode> m_nodes = new List<TreeListNode>();
        readonly TreeList m_owner;
        readonly TreeListNode m_parent;

        internal TreeListNodes(TreeList owner, TreeListNode parent) { m_owner = owner; m_parent = parent; }

        public int Count { get { return m_nodes.Count; } }
        public TreeListNode this[int index] { get { return m_nodes[index]; } }
        public TreeListNode ParentNode { get { return m_parent; } }
        public TreeList TreeList { get { return m_owner; } }

        internal void Add(TreeListNode node)
        {
            m_nodes.Add(node);
            node.ParentNode = m_parent;
            if (node.Visible) (m_parent == null ? m_owner.View.Nodes : m_parent.ViewNode.Nodes).Add(node.ViewNode);
        }

        public void Remove(TreeListNode node) { m_nodes.Remove(node); node.ViewNode.Remove(); }
        public void Clear() { m_nodes.Clear(); (m_parent == null ? m_owner.View.Nodes : m_parent.ViewNode.Nodes).Clear(); }
        public int IndexOf(TreeListNode node) { return m_nodes.IndexOf(node); }
        public IEnumerator GetEnumerator() { return m_nodes.GetEnumerator(); }
    }
}
