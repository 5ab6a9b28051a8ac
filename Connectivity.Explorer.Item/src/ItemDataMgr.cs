using System.Collections.Generic;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The item data model of the item views: item revisions read from the item service, kept by
    /// iteration id so that a revision is read from the server once per data manager.
    /// </summary>
    public partial class ItemDataMgr : IExplorerDataModel
    {
        private static ItemDataMgr m_editModeInstance;
        private readonly Dictionary<long, ItemRevision> m_itemRevisionCache = new Dictionary<long, ItemRevision>();

        /// <summary>
        /// The data manager shared by the edit dialogs.
        /// </summary>
        public static ItemDataMgr EditModeInstance
        {
            get
            {
                if (m_editModeInstance == null)
                {
                    m_editModeInstance = new ItemDataMgr();
                }
                return m_editModeInstance;
            }
        }

        public void AddItemRevisionsToCache(IEnumerable<ItemRevision> itemRevisions)
        {
            foreach (ItemRevision itemRevision in itemRevisions)
            {
                m_itemRevisionCache[itemRevision.Id] = itemRevision;
            }
        }

        /// <summary>
        /// The cached revision, or the server's when it is not cached yet; null for an unknown id.
        /// </summary>
        public ItemRevision GetItemRevisionByIterationID(long iterationId)
        {
            ItemRevision itemRevision;
            if (!m_itemRevisionCache.TryGetValue(iterationId, out itemRevision))
            {
                itemRevision = ItemServices.Instance.GetItemRevisionByIterationId(ConnectionManager.Instance.Connection, iterationId);
                if (itemRevision != null)
                {
                    m_itemRevisionCache[iterationId] = itemRevision;
                }
            }
            return itemRevision;
        }

        /// <summary>
        /// True when the server holds the item reserved for editing.
        /// </summary>
        public bool IsReserved(ItemRevision itemRevision)
        {
            return itemRevision != null && ItemServices.Instance.IsItemReserved(ConnectionManager.Instance.Connection, itemRevision.MasterID);
        }
    }
}
