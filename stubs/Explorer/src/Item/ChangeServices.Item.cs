// Stand-in for the explorer program's change-category and change-revision dialogs' service interfaces
// (Connectivity.Explorer.Foundation.Services, Connectivity.Request.Foundation.Shared) and the item category
// update request: the members the dialogs call on the item extension's services.
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Shared;
using Connectivity.Services;

namespace Connectivity.Request.Foundation.Shared
{
    /// <summary>Finds the entities related to the ones a dialog starts from.</summary>
    public partial interface IRelationshipGatherer
    {
        List<IEntity> Entities { get; }
    }

    [System.Flags]
    public enum ERelationshipFeatures { None = 0, Parent = 1, Child = 2, Attachment = 4, Preferences = 8 }

    public partial class RelationshipFeatures
    {
        public RelationshipFeatures(ERelationshipFeatures features) { Features = features; }
        public ERelationshipFeatures Features { get; private set; }
    }

    public enum EViewOptions { None = 0, All = 1 }

    /// <summary>A revision scheme (the sequence of revision labels).</summary>
    public partial class RevisionScheme
    {
        public long ID { get; set; }
        public string Name { get; set; }
    }
}

namespace Connectivity.Explorer.Foundation.Services
{
    /// <summary>What the change-category dialog asks of the service of an entity kind.</summary>
    public partial interface IChangeCategoryService
    {
        bool OnUpdateCommand(ExplorerCommandContext context);
        bool PreOnExecuteCommand(ExplorerCommandContext context, List<IEntity> entities);
        long CategoryId(IEntity entity);
        IList<IEntity> SubmitChanges(Connection vdfConn, IEnumerable<IEntity> entities, List<EntityCategory> categories, string comments);
        PropertyProvider GetPropertyProvider();
    }

    /// <summary>What the change-revision dialog asks of the service of an entity kind.</summary>
    public partial interface IChangeRevisionService
    {
        bool OnUpdateCommand(ExplorerCommandContext context);
        bool PreOnExecuteCommand(ExplorerCommandContext context, List<IEntity> entities);
        string Revision(IEntity entity);
        List<IEntity> SetEntityRevisionNumbers(List<IEntity> changedEntities, List<string> changedEntityRevisionNumbers, string comment);
        List<IEntity> SetEntityRevisionDefinitionAndNumbers(List<IEntity> changedEntities, List<RevisionScheme> changedRevSchms, List<string> changedEntityRevisionNumbers, string comment);
    }
}

namespace Connectivity.Request.Foundation.Services
{
    /// <summary>Turns a server restriction into the text the dialogs show.</summary>
    public partial interface IRestrictionService
    {
        void BuildRestrictionAndReason(Autodesk.DataManagement.Client.Framework.Currency.ExceptionRestriction res, out string restriction, out string reason);
    }
}

namespace Connectivity.Request.Item.Requests.Lifecycles
{
    /// <summary>Moves item revisions to other categories; each item gets a new version in its new category.</summary>
    public partial class UpdateItemCategories : Connectivity.Request.Foundation.Requests.Request
    {
        readonly List<Connectivity.Services.Item.ItemRevision> m_itemRevisions;
        readonly List<EntityCategory> m_categories;

        public UpdateItemCategories(Connection connection, List<Connectivity.Services.Item.ItemRevision> itemRevisions, List<EntityCategory> categories, string comments)
        {
            m_itemRevisions = itemRevisions;
            m_categories = categories;
        }

        public List<Connectivity.Services.Item.ItemRevision> Result { get; private set; }

        public override void Run()
        {
            var store = ServerStore.Current;
            if (store.Fail) throw new ServerException(300, "The server is not reachable.");
            Result = new List<Connectivity.Services.Item.ItemRevision>();
            for (int i = 0; i < m_itemRevisions.Count; i++)
            {
                var item = m_itemRevisions[i];
                var category = m_categories[i < m_categories.Count ? i : m_categories.Count - 1];
                var tip = Connectivity.Services.Item.ItemServices.Instance.GetTipItemRevision(null, item.MasterID, true);
                if (tip == null || tip.IterationID != item.IterationID) throw new ServerException(1200, "Item " + item.Number + " is not the newest version.");
                var next = new Connectivity.Services.Item.ItemRevision
                {
                    IterationID = store.NextId(), MasterID = tip.MasterID, RevisionId = tip.RevisionId, Number = tip.Number, Title = tip.Title,
                    RevisionLabel = tip.RevisionLabel, LifecycleStateName = tip.LifecycleStateName, RevisionSchemeId = tip.RevisionSchemeId,
                    VersionNumber = tip.VersionNumber + 1, UnitOfMeasureId = tip.UnitOfMeasureId,
                    CategoryInfo = new Connectivity.Services.Item.ItemCategoryInfo { CategoryId = category.Id },
                };
                store.ItemRevisions.Add(next);
                Result.Add(next);
            }
        }
    }
}
