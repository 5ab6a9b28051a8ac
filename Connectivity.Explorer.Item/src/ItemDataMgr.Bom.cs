using System.Collections.Generic;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The target part of the item data model: the item revision the views show, and per view (context name) an
    /// override iteration that a revision drop-down picked.
    /// </summary>
    public partial class ItemDataMgr
    {
        private readonly Dictionary<string, long> m_targetOverrides = new Dictionary<string, long>();

        /// <summary>The iteration the views show unless a context overrides it.</summary>
        public long TargetItemIterationId { get; set; }

        public ItemRevision GetTargetItemRevision(bool useCache)
        {
            return TargetItemIterationId > 0 ? GetItemRevisionByIterationID(TargetItemIterationId) : null;
        }

        public void SetTargetOverrideItemIterationId(string contextName, long iterationId)
        {
            m_targetOverrides[contextName] = iterationId;
        }

        public void RemoveTargetOverrideItemIterationId(string contextName)
        {
            m_targetOverrides.Remove(contextName);
        }

        /// <summary>The context's override iteration, else the target's.</summary>
        public long GetCorrectItemIterationId(string contextName)
        {
            long iterationId;
            return m_targetOverrides.TryGetValue(contextName, out iterationId) ? iterationId : TargetItemIterationId;
        }

        public ItemRevision GetCorrectTargetItemRevision(string contextName, bool useCache)
        {
            long iterationId = GetCorrectItemIterationId(contextName);
            return iterationId > 0 ? GetItemRevisionByIterationID(iterationId) : null;
        }

        public ItemRevisionExplorerObject GetCorrectTargetItemRevisionExplorerObject(string contextName)
        {
            ItemRevision itemRevision = GetCorrectTargetItemRevision(contextName, true);
            return itemRevision == null ? null : new ItemRevisionExplorerObject(itemRevision);
        }

        /// <summary>Caches the revisions; with <paramref name="replace"/> a cached copy gives way to the new one.</summary>
        public void AddItemRevisionsToCache(IEnumerable<ItemRevision> itemRevisions, bool replace)
        {
            foreach (ItemRevision itemRevision in itemRevisions)
            {
                if (replace || !m_itemRevisionCache.ContainsKey(itemRevision.Id))
                {
                    m_itemRevisionCache[itemRevision.Id] = itemRevision;
                }
            }
        }

        /// <summary>True for the newest iteration of the item.</summary>
        public bool IsLatestVersion(ItemRevision itemRevision)
        {
            ItemRevision tip = ItemServices.Instance.GetTipItemRevision(ConnectionManager.Instance.Connection, itemRevision.MasterID, true);
            return tip != null && tip.IterationID == itemRevision.IterationID;
        }
    }
}
