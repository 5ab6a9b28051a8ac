using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Application.VaultBase;
using Connectivity.Services.Item;
using static Connectivity.Services.Item.BOMLinkAndRevisions;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Builds BOM trees from the item service: the parents that use an item (where-used) and the children an item
    /// uses (BOM), each node an item revision with its usage.
    /// </summary>
    public static partial class BOMHelper
    {
        /// <summary>
        /// The item with the newest revisions that use it, as children of the returned node; with
        /// <paramref name="recursive"/> their parents below them in turn. Without <paramref name="includeLockedParents"/>
        /// parents that are locked are left out.
        /// </summary>
        public static ItemRevisionAndUsage GenerateParentBOM(ItemDataMgr itemDataMgr, ItemRevision itemRevision, DateTime date, BOMType bomType,
            BOMViewEditOptions viewOptions, bool includeLockedParents, bool recursive)
        {
            var root = new ItemRevisionAndUsage { ItemRevision = itemRevision };
            AddParents(itemDataMgr, root, includeLockedParents, recursive, new HashSet<long> { itemRevision.MasterID });
            return root;
        }

        /// <summary>A revision met twice is one object, the data manager's, so that a mark on it shows on each of its rows.</summary>
        private static void AddParents(ItemDataMgr itemDataMgr, ItemRevisionAndUsage node, bool includeLockedParents, bool recursive, HashSet<long> path)
        {
            foreach (ItemRevision parent in ItemServices.Instance.GetParentItemRevisions(ConnectionManager.Instance.Connection, node.ItemRevision.MasterID))
            {
                if ((!includeLockedParents && parent.Locked) || path.Contains(parent.MasterID)) continue;
                var child = new ItemRevisionAndUsage { ItemRevision = itemDataMgr.GetItemRevisionByIterationID(parent.IterationID) };
                node.Children.Add(child);
                if (recursive)
                {
                    path.Add(parent.MasterID);
                    AddParents(itemDataMgr, child, includeLockedParents, true, path);
                    path.Remove(parent.MasterID);
                }
            }
        }
    }
}
