/*
 * Supplies the item-revision behaviour for the change-revision dialog. It enables the command,
 * resolves the selection into revisions, and reports each revision's scheme, revision label,
 * version, category, consumable state and tip status. New revision numbers, optionally with new
 * schemes, are written through ItemServices on the current connection. Rows that are not the tip
 * version of their current revision are locked, and restricted rows that are not suppressed are
 * drawn in red with the restriction message as their tooltip. Every per-entity accessor casts with
 * `as` through one private helper, and many dialog hooks return fixed values or do nothing.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation.Services;
using Connectivity.Explorer.Item.ViewModel;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Request.Foundation.Shared;
using Connectivity.Services.Item;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ViewChangeEventArgs = DevExpress.XtraGrid.Views.Base.ViewOperationEventArgs;

namespace Connectivity.Explorer.Item.Services
{
    public class ItemChangeRevisionService : IChangeRevisionService
    {
        /// <summary>
        /// Enabled only when common validation passes, the selection set passes the multi-revision
        /// check and no advanced find runs during edit. Outside an edit context the selection must
        /// also contain no reserved items. For example, a reserved item selected outside edit
        /// disables the command; inside edit it does not.
        /// </summary>
        public bool OnUpdateCommand(ExplorerCommandContext context)
        {
            if (!CommonValidate(context)) return false;
            bool bEnable = ItemRevCommandBase.EnableMultiItemRev(context.CurrentSelectionSet);

            if (ItemRevCommandBase.IsInEditContext(context))
            {
                return bEnable && !ItemRevCommandBase.IsAdvanceFindDuringEdit(context);
            }
            else
            {
                return bEnable && !ItemRevCommandBase.IsAdvanceFindDuringEdit(context) && !ItemRevCommandBase.SelectionContainsReservedItems(context);
            }
        }

        /// <summary>
        /// Narrower than the category service's check: it only looks for an open edit dialog and
        /// whether editing is allowed from this context.
        /// </summary>
        private bool CommonValidate(ExplorerCommandContext context)
        {
            return !EditCreateForm.EditModeDialogExists && ItemRevCommandBase.EditAllowedFromCurrentContext(context);
        }

        private Connectivity.Services.Item.ItemRevision ItemRevision(IEntity entity)
        {
            return entity as Connectivity.Services.Item.ItemRevision;
        }

        public bool IsConsumable(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRevision = ItemRevision(entity);
            // A revision with no lifecycle info counts as not consumable.
            return (itemRevision.LifecycleInfo != null) ? itemRevision.LifecycleInfo.IsConsumable : false;
        }

        public bool IsTipVersionOfCurrentRevision(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRevision = ItemRevision(entity);
            return itemRevision.IsTipVersionOfCurrentRevision;
        }

        /// <summary>
        /// Each scheme is reduced to its ID before the call. The entity, scheme-ID and number lists
        /// are passed as parallel lists, and the returned revisions are cast back to IEntity.
        /// </summary>
        public List<IEntity> SetEntityRevisionDefinitionAndNumbers(List<IEntity> changedEntities, List<RevisionScheme> changedRevSchms, List<string> changedEntityRevisionNumbers, string comment)
        {
            return ItemServices.Instance.UpdateRevisionDefinitionsAndNumbers(ConnectionManager.Instance.Connection, changedEntities, changedRevSchms.Select(scheme => scheme.ID).ToList(), changedEntityRevisionNumbers, comment).Cast<IEntity>().ToList();
        }

        /// <summary>
        /// Like the method above, but no scheme IDs are sent; only the entities, numbers and
        /// comment are passed.
        /// </summary>
        public List<IEntity> SetEntityRevisionNumbers(List<IEntity> changedEntities, List<string> changedEntityRevisionNumbers, string comment)
        {
            return ItemServices.Instance.UpdateItemRevisionNumbers(ConnectionManager.Instance.Connection, changedEntities, changedEntityRevisionNumbers, comment).Cast<IEntity>().ToList();
        }

        public string Revision(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = ItemRevision(entity);
            return itemRev.Revision;
        }

        public long RevisionSchemeId(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = ItemRevision(entity);
            return itemRev.RevisionSchemeId;
        }

        public long VersionNumber(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = ItemRevision(entity);
            return itemRev.VersionNumber;
        }

        public long CategoryId(IEntity entity)
        {
            Connectivity.Services.Item.ItemRevision itemRev = ItemRevision(entity);
            return itemRev.CategoryInfo.CategoryId;
        }

        public bool IsHistorySelection(ExplorerCommandContext context)
        {
            ExplorerSelectionSet ess = context.CurrentSelectionSet;
            if (ess != null && ess.Objects != null)
            {
                if (ess.Objects.Count > 0)
                {
                    return false;
                }

            }

            return false;
        }

        public IRelationshipGatherer CreateRelationshipGatherer(List<IEntity> entities)
        {
            return new ItemRevisionRelationshipGatherer(entities);
        }

        public bool CheckedOut(IEntity entity)
        {
            return false;
        }

        public void UpdateBulkRestrictions(object restrictionManagerObj, List<IEntity> entities)
        {
        }

        public void ShowingUI()
        {
        }

        public DialogResult ClosingUI(List<IEntity> entities)
        {
            return DialogResult.OK;
        }

        public string MultipleObjectsTitle(IEntity entity)
        {
            return Resource.ChangeBehaviorForMultipleItemsTitle;
        }

        /// <summary>
        /// Unlike OnUpdateCommand, this skips the multi-revision, advanced-find and reserved-item
        /// checks before resolving the selection with this command's caption resource.
        /// </summary>
        public bool PreOnExecuteCommand(ExplorerCommandContext context, List<IEntity> entities)
        {
            if (!CommonValidate(context)) return false;

            if (entities == null)
            {
                entities = new List<IEntity>();
            }

            ItemDataMgr dataManager = new ItemDataMgr();
            List<ItemRevisionExplorerObject> selectedItemRevs = ItemRevCommandBase.GetItemRevsFromMultiSel(context, dataManager, true, true, Resource.cmdItemChangeRevisionText);

            if (selectedItemRevs == null || selectedItemRevs.Count == 0)
            {
                return false;
            }

            // The caller's list is replaced by the revisions of this selection, in selection
            // order.
            entities.Clear();
            selectedItemRevs.ForEach(ir => entities.Add(ir.ItemRevision));
            return true;
        }

        public void CustomizeAppearance(IEntity entity, bool bIsFocused, DevExpress.Utils.AppearanceObject appearance, object restrictionObj)
        {
            // Only an EntityRestriction that is not suppressed turns the row text red; any other
            // object or null leaves the appearance unchanged.
            var er = restrictionObj as Connectivity.Explorer.Document.EntityRestrictionManager.EntityRestriction;
            if (er != null && er.Suppressed == false)
            {
                appearance.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Mirrors CustomizeAppearance: it returns the restriction message for unsuppressed
        /// restrictions and an empty string otherwise.
        /// </summary>
        public string GetToolTip(IEntity entity, object restrictionObj)
        {
            var er = restrictionObj as Connectivity.Explorer.Document.EntityRestrictionManager.EntityRestriction;
            if (er != null && er.Suppressed == false)
            {
                return er.RestrictionMessage;
            }

            return string.Empty;
        }

        /// <summary>
        /// A row is locked when it is not the tip version of its current revision; the original
        /// selection is not consulted.
        /// </summary>
        public bool IsCheckStateLocked(IEntity entity, System.Collections.Generic.List<IEntity> originalSelectedEntities)
        {
            Connectivity.Services.Item.ItemRevision iRevision = ItemRevision(entity);

            return !iRevision.IsTipVersionOfCurrentRevision;
        }

        /// <summary>
        /// Every row starts checked, including locked ones.
        /// </summary>
        public bool GetInitialCheckState(IEntity entity, System.Collections.Generic.List<IEntity> originalSelectedEntities)
        {
            return true;
        }

        public bool IsDesignVisualization(IEntity entity)
        {
            return false;
        }

        public string GetImageCode(IEntity entity)
        {
            return null;
        }

        public EViewOptions GetSupportedViewOptions()
        {
            return EViewOptions.All;
        }

        public RelationshipFeatures GetSupportedRelationshipFeatures()
        {
            var features = (ERelationshipFeatures.Parent | ERelationshipFeatures.Child | ERelationshipFeatures.Attachment | ERelationshipFeatures.Preferences);
            return new RelationshipFeatures(features);
        }

        public PropertyProvider GetPropertyProvider()
        {
            return ExplorerApp.PropertyManager.GetProviderCache(typeof(ItemRevisionExplorerObject));
        }

        public string RelationshipPreferencesCategoryName()
        {
            // Key for the relationship options saved by this dialog; it differs from the
            // change-category dialog key.
            return "ChangeItemRevision Dialog RelationshipOptions";
        }
    }
}
