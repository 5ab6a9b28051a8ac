// Stand-in for the DevExpress tree list's selection, hit test, options and events (DevExpress.XtraTreeList) as the
// item extension's where-used tab calls them: the selected nodes, what a point of the list hits, the column-change,
// cell-value-change and node-image events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Row, Button, CheckBox, Column, BehindColumn, RowIndicator }
    public enum DrawFocusRectStyle { None, RowFocus, CellFocus }

    /// <summary>What a point of the tree list hits: the node and the part of its row.</summary>
    public partial class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    public partial class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public partial class TreeListOptionsView
    {
        readonly TreeView m_view;
        internal TreeListOptionsView(TreeView view) { m_view = view; }
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        /// <summary>A check box before each node.</summary>
        public bool ShowCheckBoxes { get { return m_view.CheckBoxes; } set { m_view.CheckBoxes = value; } }
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public partial class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> m_nodes = new List<TreeListNode>();
        public int Count { get { return m_nodes.Count; } }
        /// <summary>The selected node at an index; null past the end (an empty selection has no first node).</summary>
        public TreeListNode this[int index] { get { return index >= 0 && index < m_nodes.Count ? m_nodes[index] : null; } }
        public void Add(TreeListNode node) { if (node != null && !m_nodes.Contains(node)) m_nodes.Add(node); }
        public void Clear() { m_nodes.Clear(); }
        public bool Contains(TreeListNode node) { return m_nodes.Contains(node); }
        public IEnumerator<TreeListNode> GetEnumerator() { return m_nodes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
    public partial class ColumnChangedEventArgs : EventArgs
    {
        public ColumnChangedEventArgs(TreeListColumn column) { Column = column; }
        public TreeListColumn Column { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public partial class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public partial class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; }
    }

    public partial class GetSelectImageEventArgs : GetStateImageEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node) : base(node) { }
    }

    public partial class TreeList : ISupportInitialize
    {
        ImageList m_selectImages;
        TreeListOptionsView m_optionsView;

        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get { return m_optionsView ?? (m_optionsView = new TreeListOptionsView(View)); } }
        public event ColumnChangedEventHandler ColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>The node images: the tree view shows them beside each node.</summary>
        public object SelectImageList
        {
            get { return m_selectImages; }
            set { m_selectImages = value as ImageList; View.ImageList = m_selectImages; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        bool m_mouseForwarded;

        /// <summary>Clicks land on the inner tree view; the list's own mouse events pass them on.</summary>
        public new event MouseEventHandler MouseDown { add { ForwardMouse(); base.MouseDown += value; } remove { base.MouseDown -= value; } }
        public new event MouseEventHandler MouseUp { add { ForwardMouse(); base.MouseUp += value; } remove { base.MouseUp -= value; } }

        void ForwardMouse()
        {
            if (m_mouseForwarded) return;
            m_mouseForwarded = true;
            View.MouseDown += (s, e) => OnMouseDown(e);
            View.MouseUp += (s, e) => OnMouseUp(e);
        }

        /// <summary>What a click on a node's check mark is: its check Button.</summary>
        protected virtual HitInfoType CheckMarkHitInfoType { get { return HitInfoType.Button; } }

        /// <summary>The node and row part at a point of the list: the check mark is CheckMarkHitInfoType, the text Cell, the rest of the row Row.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var hit = View.HitTest(point - (Size)View.Location);
            var info = new TreeListHitInfo { Node = hit.Node?.Tag as TreeListNode };
            if (info.Node == null) { info.HitInfoType = HitInfoType.Empty; return info; }
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = CheckMarkHitInfoType; break;
                case TreeViewHitTestLocations.Label: info.HitInfoType = HitInfoType.Cell; info.Column = ColumnAt(hit.Node, point.X - View.Location.X); break;
                default: info.HitInfoType = HitInfoType.Row; break;
            }
            return info;
        }

        /// <summary>
        /// The column under x of a node's label: the label shows the visible columns' texts left to right, joined by " | ";
        /// each column takes its text and the separator after it, scaled to the label's drawn width.
        /// </summary>
        TreeListColumn ColumnAt(TreeNode viewNode, int x)
        {
            var node = (TreeListNode)viewNode.Tag;
            var columns = node.VisibleColumns;
            if (columns.Count == 0) return null;
            var font = viewNode.NodeFont ?? View.Font;
            double scale = viewNode.Bounds.Width / (double)Math.Max(1, TextRenderer.MeasureText(node.DisplayText, font).Width);
            string text = string.Empty;
            for (int i = 0; i < columns.Count - 1; i++)
            {
                text += node.GetDisplayText(columns[i]) + " |";
                if (x < viewNode.Bounds.Left + TextRenderer.MeasureText(text, font).Width * scale) return columns[i];
                text += " ";
            }
            return columns[columns.Count - 1];
        }

        /// <summary>A row the user clicks or moves to becomes the selection; with Control held in a multi-select list it is added.</summary>
        void SelectByUser(TreeListNode node)
        {
            if (node == null) return;
            if (!OptionsSelection.MultiSelect || ModifierKeys != Keys.Control) Selection.Clear();
            Selection.Add(node);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        /// <summary>The node's check box, shown when the list's OptionsView.ShowCheckBoxes is on.</summary>
        public bool Checked { get { return ViewNode.Checked; } set { ViewNode.Checked = value; } }
        /// <summary>The columns the node's label shows, in the order it shows them.</summary>
        internal List<TreeListColumn> VisibleColumns { get { return TreeList.Columns.Cast<TreeListColumn>().Where(c => c.Visible).ToList(); } }
    }
}
