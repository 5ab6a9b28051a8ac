using System.Collections.Generic;
using Connectivity.Explorer.Framework;
using DevExpress.XtraTreeList.Nodes;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevBomControl
    {
        /// <summary>
        /// Shows rows added to a parent's BOM (a paste) in the tree, under every loaded node of the parent; a node not
        /// loaded yet reads them with its other rows when it is expanded.
        /// </summary>
        internal void AddTreeRows(ItemUIObject parent, List<ItemUIObject> rows)
        {
            if (!(m_activeView is TreeBomView)) return;
            foreach (long parentKey in m_itemsTreeListOptions.GetTreeKeysFromExplorerObject(parent))
            {
                TreeListNode parentNode = m_itemsTreeListOptions.GetTreeNodeFromKey(parentKey);
                if (parentNode == null || (parentNode.Nodes.Count == 1 && IsPlaceholderHeader(parentNode.FirstNode))) continue;
                foreach (ItemUIObject row in rows)
                {
                    long key = m_itemsTreeListOptions.AddObject(row, parentKey, row.GetImageInfo(m_itemDataMgr));
                    m_cookieKeyToItemUIObjLookupTable[key] = row;
                    if (row.BomRow.CldHasCldren) m_itemsTreeListOptions.AddHeader(key, string.Empty, FrameworkImages.GetImageInfo(FrameworkImages.ImageIds16.HOME));
                }
            }
            m_itemsTreeListOptions.Apply();
        }
    }
}
