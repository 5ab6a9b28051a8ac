/*
 * Navigates the explorer to an item or a change order that arrives as a Vault framework entity.
 * Each public entry point throws NotSupportedException when the cached UI enablement for its
 * object type is off, and otherwise wraps the entity in this program's own types. Item navigation
 * goes through GoToItemInternal, which swaps in the tip revision, selects a shortcut and then
 * focuses a grid in the view.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Framework.ShortcutMgr;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Item;
using System;

namespace Connectivity.Explorer.Item.Utils
{
    public class ExplorerUtil
    {
        public static void GoToItem(Connection connection, Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ItemRevision item)
        {
            if (!ItemCOUIEnablementCache.Instance.ItemEnabled)
            {
                throw new NotSupportedException();
            }

            // The Vault revision is wrapped in the services type that GoToItemInternal expects.
            var itemRev = new Connectivity.Services.Item.ItemRevision(item);

            GoToItemInternal(connection, itemRev);
        }

        /// <summary>
        /// A null revision does nothing. The tip revision is fetched by master ID, so the target
        /// can carry a different version number than the revision passed in.
        /// </summary>
        public static void GoToItemInternal(Connection connection, Connectivity.Services.Item.ItemRevision itemRev)
        {
            if (itemRev != null)
            {
                // Conversion of the selected item to tip version of same revision of item (could be a different number)
                Connectivity.Services.Item.ItemRevision tipRevOfMasterItem = ItemServices.Instance.GetTipItemRevision(connection, itemRev.MasterID, true);

                // The navigation context is a fresh item master location, while the view context
                // points at the tip revision's explorer object.
                LocationContext itemMLCtxt = new LocationContext(new ItemMaster());

                var gotoLocation = new ItemRevisionExplorerObject(tipRevOfMasterItem);
                LocationContext lc = new LocationContext(gotoLocation);

                var goToShortcut = new Shortcut();
                goToShortcut.ViewContext = lc;
                goToShortcut.NavigationContext = itemMLCtxt;
                // Selecting the shortcut carries out the navigation using both contexts set above.
                goToShortcut.Select();

                // Trying to focus the grid control so that the itemRev will be selected and can display the properties in the property sheet.
                foreach (var ctrl in Connectivity.Explorer.Framework.ExplorerApp.Application.ExplorerForm.ViewControl.Control.Controls)
                {
                    var grid = ctrl as DevExpress.XtraGrid.GridControl;
                    if (grid != null)
                    {
                        grid.Focus();
                        return;
                    }
                }
            }
        }

        public static void GoToChangeOrder(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ChangeOrder changeOrder)
        {
            if (!ItemCOUIEnablementCache.Instance.COEnabled)
            {
                throw new NotSupportedException();
            }

            // The Vault change order is wrapped twice, first as a services object and then as an
            // explorer object, before URL-object navigation.
            var changeOrderObject = new ChangeOrderExplorerObject(new Connectivity.Services.ChangeOrder.ChangeOrder(changeOrder));

            FrameworkUtils.GoToUrlObject(changeOrderObject);
        }
    }
}
