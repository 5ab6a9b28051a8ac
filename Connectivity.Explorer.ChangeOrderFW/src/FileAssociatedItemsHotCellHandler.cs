using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.Item;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation.Utils;

using Connectivity.Request.Foundation.Currency;

using Connectivity.Services.Item;
using Connectivity.Services.Document;

namespace Connectivity.Explorer.ChangeOrderFW
{
    // This class manages the navigation from a file to the item(s) that it is associated to
    public class FileAssociatedItemsHotCellHandler : IHotCellNavigatorHandler, IHotCellHandler
    {
        List<Control> m_controls = new List<Control>();

        #region IHotCellHandler
        /// <summary>
        /// Adds the navigation hint only to ItemLinked cells whose value reads "True".
        /// </summary>
        public string GetHotCellToolTip(IExplorerObject explorerObject, PropertyDefinition propDef, object currentValue, string currentToolTip)
        {
            string toolTip = currentToolTip;
            if (propDef.SystemName == "ItemLinked")
            {
                // If there is an item associated to the file, show the tooltip message to inform the user can click to show that item.
                if (currentValue != null && currentValue.ToString() == "True")
                {
                    toolTip += "\n" + Resource.viewFileAssociatedItems;
                }
            }
            return toolTip;
        }

        public bool IsHotCell(IExplorerObject row, PropertyDefinition propDef, object currentValue)
        {
            bool isHotCell = false;
            if (propDef.SystemName == "ItemLinked")
            {
                // Set the hot cell only if there is an item associated to the file.
                if (currentValue != null && currentValue.ToString() == "True")
                {
                    isHotCell = true;
                }
            }
            return isHotCell;
        }

        public void OnHotCellClicked(IExplorerObject row, PropertyDefinition propDef, object currentValue, bool shiftKeyDown)
        {
        }

        /// <summary>
        /// Navigates from a file version row, when the handler or the property asks for its items.
        /// </summary>
        public void Navigate(INavigatorHandler handler, IExplorerObject row, PropertyDefinition propDef, object currentValue)
        {
            try
            {
                if (((handler is FileAttachmentControl) || (propDef.SystemName == "ItemLinked")) && (row is FileVersionExplorerObject))
                {
                    // Get the associated item using the file version Id.
                    List<ItemRevision> itemRevisions = ItemServices.Instance.GetItemRevisionsByFileId(
                        ConnectionManager.Instance.Connection, ((FileVersionExplorerObject)row).FileVersion.VersionId);

                    // A null result ends navigation; an empty list instead leads to navigating
                    // with a null target.
                    if (itemRevisions == null)
                    {
                        return; // There are no associated item, do nothing.
                    }

                    // Find the associated item that was not cloaked. If there are several associated items, the first one is
                    // activated. If all are cloaked the item is also cloaked, and the user will need to reset the cloaking property
                    // to be able to see that item.
                    FileVersion fv = ((FileVersionExplorerObject)row).FileVersion;
                    ItemRevision rev = null;
                    foreach (ItemRevision iRev in itemRevisions)
                    {
                        List<ItemFileLink> itFlinks = ItemServices.Instance.GetItemFileLinks(
                            ConnectionManager.Instance.Connection, iRev);
                        // A revision counts only when one of its primary or secondary links points
                        // to this exact file version.
                        bool cloaked = itFlinks.Exists(link => link.FileIterationID == fv.VersionId && (link.Type == ItemFileLinkType.Primary || link.Type == ItemFileLinkType.Secondary));
                        if (cloaked)
                        {
                            rev = iRev;
                            break; // just pick the first non-cloaked item
                        }
                    }

                    // When no revision qualifies, the handler is still called with a null target.
                    IExplorerObject exRow = (rev == null ? null : new ItemRevisionExplorerObject(rev));
                    handler.Navigate(row, exRow);
                }
            }
            catch (Exception ex)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
            }
        }
        #endregion
    }
}
