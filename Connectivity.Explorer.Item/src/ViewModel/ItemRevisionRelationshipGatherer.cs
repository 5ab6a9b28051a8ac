using System.Collections.Generic;
using Connectivity.Request.Foundation.Shared;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Explorer.Item.ViewModel
{
    /// <summary>
    /// Hands the change-category and change-revision dialogs the item revisions they start from.
    /// </summary>
    public class ItemRevisionRelationshipGatherer : IRelationshipGatherer
    {
        private readonly List<IEntity> m_entities;

        public ItemRevisionRelationshipGatherer(List<IEntity> entities)
        {
            m_entities = entities;
        }

        public List<IEntity> Entities
        {
            get { return m_entities; }
        }
    }
}
