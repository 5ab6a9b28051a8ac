// Stand-in for the explorer program's tree-list driver (Connectivity.Explorer.Framework.TreeListDriver): the row keys
// (cookies) of the nodes it built, placeholder header rows, and removing an object's rows, as the BOM tree uses them.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;

namespace Connectivity.Explorer.Framework
{
    public partial class TreeListDriver
    {
        /// <summary>Adds a placeholder row (a TreeListHeader) under a row, to show an expand button before its children are read.</summary>
        public long AddHeader(long parentCookie, string name, Image image)
        {
            return AddObject(new TreeListHeader(name), parentCookie, image);
        }

        /// <summary>Drops the placeholder header rows of rows whose children have been added since.</summary>
        protected void RemoveReplacedHeaders()
        {
            m_rows.RemoveAll(r => r.Object is TreeListHeader && m_rows.Any(o => o.ParentCookie == r.ParentCookie && !(o.Object is TreeListHeader)));
        }

        /// <summary>The node of each row's cookie: Apply appends each row's node after the earlier rows of the same parent.</summary>
        Dictionary<long, TreeListNode> NodesByCookie()
        {
            var map = new Dictionary<long, TreeListNode>();
            var used = new Dictionary<long, int>();
            foreach (var row in m_rows)
            {
                TreeListNodes siblings = row.ParentCookie == -1 ? TreeList.Nodes : (map.TryGetValue(row.ParentCookie, out var p) ? p.Nodes : null);
                if (siblings == null) continue;
                used.TryGetValue(row.ParentCookie, out int index);
                used[row.ParentCookie] = index + 1;
                if (index < siblings.Count && ReferenceEquals(siblings[index].Tag, row.Object)) map[row.Cookie] = siblings[index];
            }
            return map;
        }

        public TreeListNode GetTreeNodeFromKey(long cookie) { return NodesByCookie().TryGetValue(cookie, out var node) ? node : null; }

        /// <summary>The cookie of a node's row; -1 for a node no row has.</summary>
        public long GetTreeKeyFromNode(TreeListNode node)
        {
            foreach (var pair in NodesByCookie()) if (pair.Value == node) return pair.Key;
            return -1;
        }

        /// <summary>The cookies of every row that shows an object.</summary>
        public List<long> GetTreeKeysFromExplorerObject(IExplorerObject obj)
        {
            return m_rows.Where(r => ReferenceEquals(r.Object, obj)).Select(r => r.Cookie).ToList();
        }

        /// <summary>Removes the rows that show an object, with the rows below them, and their nodes.</summary>
        public void DeleteObject(IExplorerObject obj)
        {
            var nodes = NodesByCookie();
            var removed = new HashSet<long>(m_rows.Where(r => ReferenceEquals(r.Object, obj)).Select(r => r.Cookie));
            bool grew = true;
            while (grew) { grew = false; foreach (var r in m_rows) if (!removed.Contains(r.Cookie) && removed.Contains(r.ParentCookie)) { removed.Add(r.Cookie); grew = true; } }
            foreach (long cookie in removed)
                if (nodes.TryGetValue(cookie, out var node) && node.ParentNode == null) TreeList.Nodes.Remove(node);
                else if (nodes.TryGetValue(cookie, out node) && !removed.Contains(m_rows.First(r => r.Cookie == cookie).ParentCookie)) node.ParentNode.Nodes.Remove(node);
            m_rows.RemoveAll(r => removed.Contains(r.Cookie));
        }
    }
}
