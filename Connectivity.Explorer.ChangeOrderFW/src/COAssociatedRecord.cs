/*
 * Wraps item revisions and file versions as records associated with a change order. This lets the
 * explorer list both kinds through ICOAssociatedRecord, each with its master id, iteration id and
 * change-order id. The object type builds the property providers for the associated-record grid
 * and maps record column keys to the property names of the underlying item or file. FilesOfCOMgr
 * gathers the file versions linked to each item revision. COAssociatedRecordUtils finds the active
 * detail form, reads the selected item revisions and refreshes items and files after a change
 * order changes state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>A record associated with a change order: an item revision or a file version.</summary>
    public interface ICOAssociatedRecord : IExplorerObject
    {
        /// <summary>
        /// The id shared across versions: an item's MasterID or a file's File.Id.
        /// </summary>
        long RecordMasterId { get; }
        /// <summary>
        /// The specific version: an item's IterationID or a file version's VersionId.
        /// </summary>
        long RecordIterationId { get; }
        long ChangeOrderId { get; }
        string Name { get; }
        string RecordType { get; }
    }

    public class COAssociatedRecordItem : ExplorerObject, ICOAssociatedRecord
    {
        public COAssociatedRecordItem(ItemRevision itemRevision, long changeOrderId)
            : base(itemRevision)
        {
            ChangeOrderId = changeOrderId;
        }

        public ItemRevision ItemRevision { get { return (ItemRevision)ContainedObject; } }
        public long RecordMasterId { get { return ItemRevision.MasterID; } }
        public long RecordIterationId { get { return ItemRevision.IterationID; } }
        public long ChangeOrderId { get; private set; }
        /// <summary>
        /// An item record is named by its number, which the Label override below also shows in the
        /// list.
        /// </summary>
        public string Name { get { return ItemRevision.Number; } }
        public string RecordType { get { return "Item"; } }
        public string Title { get { return ItemRevision.Title; } }
        public string State { get { return ItemRevision.LifecycleStateName; } }
        public override string Label { get { return Name; } }
    }

    public class COAssociatedRecordFile : ExplorerObject, ICOAssociatedRecord
    {
        public COAssociatedRecordFile(FileVersion fileVersion, long changeOrderId)
            : base(fileVersion)
        {
            ChangeOrderId = changeOrderId;
        }

        public FileVersion FileVersion { get { return (FileVersion)ContainedObject; } }
        /// <summary>
        /// Every version of one file returns the same master id, taken from its File.
        /// </summary>
        public long RecordMasterId { get { return FileVersion.File.Id; } }
        public long RecordIterationId { get { return FileVersion.VersionId; } }
        public long ChangeOrderId { get; private set; }
        public string Name { get { return FileVersion.Name; } }
        public string RecordType { get { return "File"; } }
        /// <summary>
        /// Files give no title here, so file rows show an empty Title.
        /// </summary>
        public string Title { get { return string.Empty; } }
        public string State { get { return FileVersion.LifecycleState; } }
        public override string Label { get { return Name; } }
    }

    /// <summary>
    /// The object type of associated records. Its grid columns are keyed by the record's own names;
    /// GetMappedSourcePropertyDefKey gives the property of the item or file behind a column.
    /// </summary>
    public class COAssociatedRecordObjectType : ExplorerObjectType
    {
        /// <summary>
        /// Maps a record column key to an item property. For example, column Name reads the item's
        /// Number, and State reads LifecycleStateName.
        /// </summary>
        private static readonly Dictionary<string, string> s_itemKeys = new Dictionary<string, string> { { "Name", "Number" }, { "Revision", "RevisionLabel" }, { "State", "LifecycleStateName" } };
        /// <summary>
        /// For files, Name and Revision are not mapped and keep their keys; only State maps, to
        /// LifecycleState.
        /// </summary>
        private static readonly Dictionary<string, string> s_fileKeys = new Dictionary<string, string> { { "State", "LifecycleState" } };

        public COAssociatedRecordObjectType()
        {
            List<PropertyDefinition> defs = ServerStore.Current.PropertyDefinitions;
            // Holds only the four named item properties. It is nested inside the Associated Items
            // provider, which has no properties of its own.
            PropertyProvider itemProvider = new PropertyProvider("Items", defs.Where(d => d.SystemName == "Number" || d.SystemName == "Title" || d.SystemName == "RevisionLabel" || d.SystemName == "LifecycleStateName"));
            AssociatedItemsPropProvider = new PropertyProvider("Associated Items", new PropertyDefinition[0]);
            AssociatedItemsPropProvider.Providers.Add(itemProvider);
            AssociatedFilesPropertyProvider = new PropertyProvider("Associated Files", defs.Where(d => d.SystemName == "Name" || d.SystemName == "Revision" || d.SystemName == "LifecycleState"));
            // The record-level provider offers just Name and Title.
            PropertyProvider = new PropertyProvider("Associated Records", defs.Where(d => d.SystemName == "Name" || d.SystemName == "Title"));
        }

        public override string Name { get { return "Associated Records"; } }
        public PropertyProvider AssociatedItemsPropProvider { get; private set; }
        public PropertyProvider AssociatedFilesPropertyProvider { get; private set; }

        /// <summary>The source property key behind a record column, or null when it is the same key.</summary>
        public string GetMappedSourcePropertyDefKey(Type objectType, string propertyKey)
        {
            // Any type that is not an item revision explorer object gets the file map. For
            // example, a file type with key Name is not in s_fileKeys, so the method returns null,
            // meaning the key is unchanged.
            Dictionary<string, string> map = typeof(ItemRevisionExplorerObject).IsAssignableFrom(objectType) ? s_itemKeys : s_fileKeys;
            string key;
            return map.TryGetValue(propertyKey, out key) ? key : null;
        }
    }

    /// <summary>The files of change-order items, keyed by item iteration id.</summary>
    public class FilesOfCOMgr
    {
        public static FilesOfCOMgr Instance { get; } = new FilesOfCOMgr();

        public Dictionary<long, List<FileAssociateOfCO>> GetAllFilesOfAllItem(List<ItemRevision> itemRevisions)
        {
            var result = new Dictionary<long, List<FileAssociateOfCO>>();
            foreach (ItemRevision rev in itemRevisions)
            {
                var files = new List<FileAssociateOfCO>();
                // Resolves each link with its own call, so an item with n file links makes n
                // version requests.
                foreach (ItemFileLink link in ItemServices.Instance.GetItemFileLinks(null, rev))
                {
                    foreach (FileVersion fv in DocServices.Instance.GetFileVersionsByIterationIds(null, new[] { link.FileIterationID }))
                        files.Add(new FileAssociateOfCO(fv, fv.VersionNumber, rev, false, link.Cloaked));
                }
                // Keyed by IterationID. An item with no links maps to an empty list, and a
                // repeated revision in the input replaces its earlier entry.
                result[rev.IterationID] = files;
            }
            return result;
        }
    }

    /// <summary>What the change-order commands need from the active change-order detail form.</summary>
    public static class COAssociatedRecordUtils
    {
        public static CODetailForm GetDetailForm(ExplorerCommandContext context)
        {
            // Returns null instead of throwing when any step of the context chain is missing.
            if (context == null || context.ActiveControl == null || context.ActiveControl.Control == null)
                return null;
            // The active control may be the detail form itself or a control inside one; FindForm
            // covers the second case.
            return context.ActiveControl.Control as CODetailForm ?? context.ActiveControl.Control.FindForm() as CODetailForm;
        }

        public static CORecordsTabControl GetRecordsTabControl(ExplorerCommandContext context)
        {
            CODetailForm form = GetDetailForm(context);
            // Null when no detail form is active.
            return form == null ? null : form.RecordsTab;
        }

        /// <summary>The item revisions among the selected records.</summary>
        public static List<ItemRevision> GetMultiSelectedItemRevisions(ExplorerCommandContext context)
        {
            // Returns null rather than an empty list when there is no selection set, so callers
            // must check for it.
            if (context == null || context.CurrentSelectionSet == null)
                return null;
            // OfType drops selected files and other objects, so a mixed selection yields only its
            // item revisions.
            return context.CurrentSelectionSet.Objects.Select(o => o.ContainedObject).OfType<ItemRevision>().ToList();
        }

        /// <summary>After a state change, the change order's items and files show their new values.</summary>
        public static void UpdateItemsAndFilesAfterChangeState(ExplorerCommandContext context, ChangeOrder changeOrder)
        {
            foreach (ItemRevision rev in ItemServices.Instance.GetItemRevisionsByItemIterationIds(null, changeOrder.ItemIterationIds))
            {
                // Clears cached properties before OnUpdate, so the updated node does not show
                // values from before the state change.
                FoundationRequestWrapper.ClearPropertyCacheByEntity(rev);
                context.ChangeList.OnUpdate(new ItemRevisionExplorerObject(rev), bUpdateNode: true);
            }
            // Fetches all file versions in one call by their ids and treats each the same way as
            // the items above.
            foreach (FileVersion fv in DocServices.Instance.GetFileVersionsByIDs(null, changeOrder.FileVersionIds.ToArray()))
            {
                FoundationRequestWrapper.ClearPropertyCacheByEntity(fv);
                context.ChangeList.OnUpdate(new FileVersionExplorerObject(fv), bUpdateNode: true);
            }
        }
    }
}
