using System.Collections.Generic;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Base of the item revision commands, with their shared tests: what the selection holds, and
    /// whether items may be edited from where the command was started.
    /// </summary>
    public partial class ItemRevCommandBase : ExplorerCommand
    {
        /// <summary>
        /// Items may be edited when the item user interface is enabled.
        /// </summary>
        public static bool EditAllowedFromCurrentContext(ExplorerCommandContext context)
        {
            return context != null && ItemCOUIEnablementCache.Instance.ItemEnabled;
        }

        /// <summary>
        /// True when something is selected and every selected object is an item revision.
        /// </summary>
        public static bool EnableMultiItemRev(ExplorerSelectionSet selectionSet)
        {
            if (selectionSet == null || selectionSet.Objects == null || selectionSet.Objects.Count == 0) return false;
            foreach (IExplorerObject obj in selectionSet.Objects)
            {
                if (!(obj is ItemRevisionExplorerObject)) return false;
            }
            return true;
        }

        /// <summary>
        /// The command runs inside an item edit dialog.
        /// </summary>
        public static bool IsInEditContext(ExplorerCommandContext context)
        {
            return FormOf(context) is EditCreateForm;
        }

        /// <summary>
        /// The command comes from a find dialog opened while an item is being edited.
        /// </summary>
        public static bool IsAdvanceFindDuringEdit(ExplorerCommandContext context)
        {
            Form form = FormOf(context);
            return EditCreateForm.EditModeDialogExists && form != null && !(form is EditCreateForm)
                && form != ExplorerApp.Application.ExplorerForm;
        }

        /// <summary>
        /// True when one of the selected items is reserved for editing on the server.
        /// </summary>
        public static bool SelectionContainsReservedItems(ExplorerCommandContext context)
        {
            ItemDataMgr dataMgr = new ItemDataMgr();
            foreach (ItemRevisionExplorerObject itemRev in GetItemRevsFromMultiSel(context, null, false, false, string.Empty))
            {
                if (dataMgr.IsReserved(itemRev.ItemRevision)) return true;
            }
            return false;
        }

        /// <summary>
        /// The selected item revisions. With getLatest the data manager reads each again from the
        /// server; with reportErrors a revision that can't be read any more (deleted or cloaked)
        /// is left out and reported under the command's name.
        /// </summary>
        public static List<ItemRevisionExplorerObject> GetItemRevsFromMultiSel(ExplorerCommandContext context, ItemDataMgr dataMgr, bool getLatest, bool reportErrors, string commandName)
        {
            List<ItemRevisionExplorerObject> itemRevs = new List<ItemRevisionExplorerObject>();
            if (context == null || context.CurrentSelectionSet == null) return itemRevs;
            List<string> failed = new List<string>();
            foreach (IExplorerObject obj in context.CurrentSelectionSet.Objects)
            {
                ItemRevisionExplorerObject itemRevObj = obj as ItemRevisionExplorerObject;
                if (itemRevObj == null) continue;
                if (getLatest && dataMgr != null)
                {
                    ItemRevision latest = dataMgr.GetItemRevisionByIterationID(itemRevObj.ItemRevision.Id);
                    if (latest == null || latest.IsCloaked)
                    {
                        failed.Add(itemRevObj.ItemRevision.ItemNumber);
                        continue;
                    }
                    itemRevObj = new ItemRevisionExplorerObject(latest);
                }
                itemRevs.Add(itemRevObj);
            }
            if (reportErrors && failed.Count > 0)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(string.Join(System.Environment.NewLine, failed), commandName);
            }
            return itemRevs;
        }

        private static Form FormOf(ExplorerCommandContext context)
        {
            if (context == null || context.ActiveControl == null || context.ActiveControl.Control == null) return null;
            return context.ActiveControl.Control as Form ?? context.ActiveControl.Control.FindForm();
        }
    }
}
