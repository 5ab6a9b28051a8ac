/*
 * Supplies the item-revision behaviour for the change-category dialog. It decides whether the
 * command is enabled, turns the explorer selection into the list of entities the dialog edits,
 * answers per-row questions (editable, locked, initial check state, current category) and submits
 * the chosen categories as one request. The update path and the execute path both run the same
 * validation. The execute path then resolves the selection through an ItemDataMgr and overwrites
 * the caller's list. Cloaked revisions disable the command, and in the grid they are read-only,
 * unchecked and locked; several dialog hooks do nothing or return fixed values.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation.Services;
using Connectivity.Explorer.Item.ViewModel;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Services;
using Connectivity.Request.Foundation.Services.Spec;
using Connectivity.Request.Foundation.Shared;
using Connectivity.Request.Item.Requests.Lifecycles;
using Connectivity.Services.Item;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ViewChangedEventArgs = DevExpress.XtraGrid.Views.Base.ViewOperationEventArgs;

namespace Connectivity.Explorer.Item.Services
{
    public class ItemChangeCategoryService : IChangeCategoryService
    {
        /// <summary>
        /// Command refresh uses the same rules as the pre-execute check, but it does not resolve
        /// revisions through a data manager.
        /// </summary>
        public bool OnUpdateCommand(ExplorerCommandContext context)
        {
            return CommonValidate(context);
        }

        /// <summary>
        /// Validates again, then resolves the selection with an ItemDataMgr and this command's
        /// caption resource. If nothing resolves it returns false and leaves the caller's list
        /// untouched.
        /// </summary>
        public bool PreOnExecuteCommand(ExplorerCommandContext context, List<IEntity> entities)
        {
            if (!CommonValidate(context)) return false;

            ItemDataMgr dataManager = new ItemDataMgr();
            List<ItemRevisionExplorerObject> selectedItemRevs = ItemRevCommandBase.GetItemRevsFromMultiSel(context, dataManager, true, true, Resource.cmdChangeCategoryText);

            if (selectedItemRevs == null || selectedItemRevs.Count < 1)
            {
                return false;
            }

            // Clearing first makes the list hold only this selection, even when the caller passed
            // in a list that already had entries.
            entities.Clear();
            selectedItemRevs.ForEach(ir => entities.Add(ir.ItemRevision));
            return true;
        }

        /// <summary>
        /// Refused when an edit/create dialog is open, editing is not allowed from this context,
        /// the selection set fails the multi-revision check, or an advanced find runs during edit;
        /// only after that is the selection scanned for cloaked revisions.
        /// </summary>
        private bool CommonValidate(ExplorerCommandContext context)
        {
            bool bDisallow = EditCreateForm.EditModeDialogExists ||
                                        !(ItemRevCommandBase.EditAllowedFromCurrentContext(context)) ||
                                        !ItemRevCommandBase.EnableMultiItemRev(context.CurrentSelectionSet) ||
                                        ItemRevCommandBase.IsAdvanceFindDuringEdit(context);

            if (bDisallow)
            {
                return false;
            }

            // Lightweight resolution: no data manager, both flags false and an empty caption.
            List<ItemRevisionExplorerObject> selectedItemRevs = ItemRevCommandBase.GetItemRevsFromMultiSel(context, null, false, false, string.Empty);

            // One cloaked revision anywhere disables the whole command; for example, three
            // selected revisions with one cloaked gives false.
            var selRow = selectedItemRevs.Find(ent => ((ItemRevisionExplorerObject)ent).ItemRevision.IsCloaked);
            if (selRow != null)
            {
                return false;
            }
            return true;
        }

        public RelationshipFeatures GetSupportedRelationshipFeatures()
        {
            // Parent, child and attachment relationships and preferences are OR-ed into one flags
            // value.
            var features = (ERelationshipFeatures.Parent | ERelationshipFeatures.Child | ERelationshipFeatures.Attachment | ERelationshipFeatures.Preferences);
            return new RelationshipFeatures(features);
        }

        public EViewOptions GetSupportedViewOptions()
        {
            return EViewOptions.All;
        }

        public string RelationshipPreferencesCategoryName()
        {
            // Key for the relationship options saved by this dialog; it differs from the key the
            // revision service returns.
            return "ChangeItemCategory Dialog RelationshipOptions";
        }

        public bool SupportsCategoryRules()
        {
            return true;
        }

        public IRelationshipGatherer CreateRelationshipGatherer(System.Collections.Generic.List<IEntity> entities)
        {
            IRelationshipGatherer gatherer = new ItemRevisionRelationshipGatherer(entities);
            return gatherer;
        }

        /// <summary>
        /// Empty body, so restricted IDs are ignored and the list is left as passed in.
        /// </summary>
        public void RemoveRestrictedEntities(IEnumerable<long> restrictedIDs, ref List<IEntity> entities)
        {
        }

        public System.Collections.Generic.IList<IEntity> SubmitChanges(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vdfConn, System.Collections.Generic.IEnumerable<IEntity> entities, System.Collections.Generic.List<EntityCategory> categories, string comments)
        {
            // Each entity is cast with `as`, so the list keeps the same count and order as the
            // input.
            System.Collections.Generic.List<Connectivity.Services.Item.ItemRevision> itemRevs = entities.Select((IEntity e) => e as Connectivity.Services.Item.ItemRevision).ToList();
            Connectivity.Request.Item.Requests.Lifecycles.UpdateItemCategories request = new Connectivity.Request.Item.Requests.Lifecycles.UpdateItemCategories(vdfConn, itemRevs, categories, comments);
            // The categories and the comment travel in one UpdateItemCategories request, which
            // goes through the shared request executor before its Result is read.
            Connectivity.Common.RequestRuntimeManager.Instance.RequestExecutor.Execute(request);
            return request.Result.Cast<IEntity>().ToList();
        }

        /// <summary>
        /// Cloaked revisions are read-only in the grid; every other revision is editable.
        /// </summary>
        public bool IsColumnEditable(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = entity as Connectivity.Services.Item.ItemRevision;
            if (itemRev.IsCloaked)
            {
                return false;
            }

            return true;
        }

        public bool SupportsComments()
        {
            return true;
        }

        public bool SupportsLinks()
        {
            return false;
        }

        public long CategoryId(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = entity as Connectivity.Services.Item.ItemRevision;
            return itemRev.CategoryInfo.CategoryId;
        }

        /// <summary>
        /// Together with GetInitialCheckState, this makes a cloaked row start unchecked with its
        /// checkbox locked.
        /// </summary>
        public bool IsCheckStateLocked(IEntity entity)
        {
            if (entity.IsCloaked)
            {
                return true;
            }

            return false;
        }

        public bool GetInitialCheckState(IEntity entity)
        {
            if (entity.IsCloaked)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both outputs start as null and stay null when no IRestrictionService is registered;
        /// otherwise that service fills them from the restriction.
        /// </summary>
        public void BuildRestrictionAndReason(Autodesk.DataManagement.Client.Framework.Currency.ExceptionRestriction res, out string restriction, out string reason)
        {
            restriction = null;
            reason = null;
            IRestrictionService restrictionSvc = CommonApp.Instance.Services.Get<IRestrictionService>();
            if (restrictionSvc != null)
            {
                restrictionSvc.BuildRestrictionAndReason(res, out restriction, out reason);
            }
        }

        public void ShowingUI()
        {
        }

        public void UpdateBulkRestrictions(object restrictionManagerObj, List<IEntity> entities)
        {
        }

        /// <summary>
        /// Returns OK for any list without inspecting it.
        /// </summary>
        public System.Windows.Forms.DialogResult ClosingUI(List<IEntity> entities)
        {
            return DialogResult.OK;
        }

        public string MultipleObjectsTitle(IEntity entity)
        {
            return Resource.ChangeBehaviorForMultipleItemsTitle;
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through
        /// IChangeCategoryService; it returns the cached property provider for item revision
        /// explorer objects.
        /// </summary>
        PropertyProvider IChangeCategoryService.GetPropertyProvider()
        {
            return ExplorerApp.PropertyManager.GetProviderCache(typeof(ItemRevisionExplorerObject));
        }
    }
}
