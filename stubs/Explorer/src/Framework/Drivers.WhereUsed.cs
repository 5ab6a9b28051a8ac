// Stand-in for the explorer program's view drivers (Connectivity.Explorer.Framework.BaseDriver, TreeListDriver): a
// driver keeps the explorer objects a view shows, with their parent rows, and on Apply fills the tree list with one
// node per object and one column per property of its provider, the node's Tag being the object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Explorer.Framework
{
    /// <summary>What every view driver has: the selection it reports, its command providers and switches.</summary>
    public abstract partial class BaseDriver
    {
        protected BaseDriver(string serviceName) { ServiceName = serviceName; }

        /// <summary>The name the view's settings and commands are kept under.</summary>
        public string ServiceName { get; private set; }
        public ExplorerSelectionContainer SelectionSet { get; set; } = new ExplorerSelectionContainer();
        public ICustomizer Customizer { get; set; }
        public CommandProviderSet DefaultProviderSet { get; } = new CommandProviderSet();
        public bool EnableExplorerObjectMenus { get; set; } = true;
        public bool ExecuteDefaultCommandOnDblClk { get; set; } = true;
        public bool UpdateDockedPropertiesGrid { get; set; }
    }

    /// <summary>Drives a tree list: objects are added under a parent's cookie (-1 for a root) and shown on Apply.</summary>
    public partial class TreeListDriver : BaseDriver
    {
        public delegate void FocusChangedHandler(BaseDriver sender, object o);

        sealed class Row
        {
            public long Cookie;
            public long ParentCookie;
            public IExplorerObject Object;
        }

        readonly List<Row> m_rows = new List<Row>();
        long m_nextCookie;
        List<PropertyDefinition> m_columns = new List<PropertyDefinition>();

        public TreeListDriver(TreeList treeList, string serviceName) : base(serviceName)
        {
            TreeList = treeList;
            TreeList.FocusedNodeChanged += OnFocusedNodeChanged;
        }

        public TreeList TreeList { get; private set; }
        public PropertyProvider PropertyProvider { get; private set; }
        /// <summary>The node the commands work on while a context menu is open for it.</summary>
        public TreeListNode OverrideFocusedNode { get; set; }

        public event FocusChangedHandler FocusChanged;
        public event EventHandler PopulateComplete;

        /// <summary>The explorer object a node shows.</summary>
        public static IExplorerObject GetExplorerObjectFromNode(TreeListNode node) { return node?.Tag as IExplorerObject; }

        /// <summary>The provider that gives the columns and values; the columns are the saved layout's, else all of the provider's definitions.</summary>
        public void SetContext(PropertyProvider provider, GridState gridState = null, bool rebuildColumns = true)
        {
            PropertyProvider = provider;
            if (!rebuildColumns && m_columns.Count > 0) return;
            var definitions = provider == null ? new List<PropertyDefinition>() : provider.Definitions.Values.ToList();
            m_columns = gridState == null ? definitions
                : gridState.Columns.Where(c => c.Index >= 0).OrderBy(c => c.Index).Select(c => provider?.Definitions[c.PropertyKey]).Where(d => d != null).ToList();
        }

        /// <summary>Adds an object below the row of <paramref name="parentCookie"/> (-1: a root row) and returns the new row's cookie;
        /// the list shows no node images.</summary>
        public long AddObject(IExplorerObject obj, long parentCookie, Image image)
        {
            if (parentCookie != -1 && !m_rows.Any(r => r.Cookie == parentCookie))
                throw new ArgumentException("No row has the cookie " + parentCookie + ".", nameof(parentCookie));
            var row = new Row { Cookie = ++m_nextCookie, ParentCookie = parentCookie, Object = obj };
            m_rows.Add(row);
            return row.Cookie;
        }

        public void ClearObjects() { m_rows.Clear(); }

        /// <summary>The objects of all rows, in the order they were added.</summary>
        public ICollection GetObjects() { return m_rows.Select(r => r.Object).ToList(); }

        /// <summary>Puts a new object in place of an old one in every row that shows it.</summary>
        public void ReplaceObject(IExplorerObject oldObject, IExplorerObject newObject)
        {
            foreach (var row in m_rows.Where(r => ReferenceEquals(r.Object, oldObject))) row.Object = newObject;
        }

        /// <summary>Fills the tree list from the rows: columns, then one node per row with its property values, all expanded.</summary>
        public virtual void Apply()
        {
            var objects = m_rows.Select(r => r.Object).Where(o => o != null).Distinct().ToList();
            var values = PropertyProvider == null || objects.Count == 0 ? null
                : PropertyProvider.GetPropertyValues(new PropertyProvider.PropertyRetrievalArguments(objects, m_columns));
            TreeList.BeginUpdate();
            try
            {
                TreeList.ClearNodes();
                TreeList.Columns.Clear();
                foreach (var def in m_columns) TreeList.Columns.AddField(def.SystemName).Caption = def.DisplayName;
                var nodes = new Dictionary<long, TreeListNode>();
                foreach (var row in m_rows)
                {
                    TreeListNode parent = row.ParentCookie == -1 ? null : nodes[row.ParentCookie];
                    object[] cells = m_columns.Select(d => row.Object == null ? null : values?.GetValue(row.Object, d.SystemName)).ToArray();
                    TreeListNode node = TreeList.AppendNode(cells, parent);
                    node.Tag = row.Object;
                    InitNode(node, row.Object);
                    nodes[row.Cookie] = node;
                }
                TreeList.ExpandAll();
                if (TreeList.Nodes.Count > 0) TreeList.FocusedNode = TreeList.Nodes[0];
            }
            finally
            {
                TreeList.EndUpdate();
            }
            PopulateComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Sets up a new node for its object (check box, image); nothing here.</summary>
        protected virtual void InitNode(TreeListNode node, IExplorerObject obj) { }

        void OnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // The focused object becomes the selection; FocusChanged handlers may add to it.
            SelectionSet?.Clear();
            FocusChanged?.Invoke(this, GetExplorerObjectFromNode(e.Node));
        }
    }
}
