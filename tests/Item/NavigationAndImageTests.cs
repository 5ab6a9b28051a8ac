/*
 * Covers two things: navigating from an item or a change order into the explorer view, and the
 * skin-aware item image lookup. The navigation test swaps in a throwaway explorer form whose view
 * holds a bare grid, so GoToItem and GoToChangeOrder have somewhere to set the view and navigation
 * contexts. It puts the real form back in finally, so later tests still see it. The image test
 * switches themes to check the size sets and per-skin caching, and resets to the default theme
 * afterwards.
 */
using System;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Explorer.Item.Utils;
using Connectivity.Services;
using Xunit;
using Entities = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Tests.Item
{
    [Collection("Item")]
    public class NavigationAndImageTests
    {
        /// <summary>J13: go to an item shows the tip of its master; go to a change order shows it; both refused when their UI is off.</summary>
        [Fact]
        public void GoTo_ItemShowsTipOfMaster_ChangeOrderShowsIt_AndDisabledUIRefuses()
        {
            ServerStore.Reset();
            var grid = new DevExpress.XtraGrid.GridControl();
            var view = new Panel();
            view.Controls.Add(grid);
            var mainWindow = ExplorerApp.Application.ExplorerForm;
            ExplorerApp.Application.ExplorerForm = new ExplorerForm { ViewControl = new ControlActiveObject(view) };
            try
            {
                // The request names iteration 200 of master 20, yet the view shows iteration 210,
                // the tip of that master. The navigation pane holds the item master rather than
                // the requested revision.
                ExplorerUtil.GoToItem(null, new Entities.ItemRevision { EntityIterationId = 200, EntityMasterId = 20, ItemNumber = "100001" });
                var shown = (ItemRevisionExplorerObject)ExplorerApp.Application.ViewContext.Object;
                Assert.Equal(210, shown.ItemRevision.IterationID);
                Assert.IsType<ItemMaster>(ExplorerApp.Application.NavigationContext.Object);

                var co = ServerStore.Current.ChangeOrders[0];
                ExplorerUtil.GoToChangeOrder(new Entities.ChangeOrder { EntityIterationId = co.Id, Number = co.Number });
                Assert.Equal(co.Id, ((ChangeOrderExplorerObject)ExplorerApp.Application.ViewContext.Object).ChangeOrder.Id);

                // Turning off the item and change-order settings makes both navigation calls throw
                // NotSupportedException instead of changing the view.
                ServerStore.Current.Settings["ItemEnabled"] = false;
                ServerStore.Current.Settings["ChangeOrderEnabled"] = false;
                Assert.Throws<NotSupportedException>(() => ExplorerUtil.GoToItem(null, new Entities.ItemRevision { EntityIterationId = 201, EntityMasterId = 21 }));
                Assert.Throws<NotSupportedException>(() => ExplorerUtil.GoToChangeOrder(new Entities.ChangeOrder { EntityIterationId = co.Id }));
            }
            finally { ExplorerApp.Application.ExplorerForm = mainWindow; }
        }

        /// <summary>J16: the item icons come in 16 and 32 pixel sets, in the variant of the current skin.</summary>
        [Fact]
        public void ItemImages_FollowSizeSetAndSkin()
        {
            var theme = WinFormsTheme.Instance;
            theme.CurrentTheme = Theme.Default;
            // The id set decides the size: an ImageIds16 id gives a 16-pixel image and an
            // ImageIds32 id a 32-pixel one.
            var plain = ItemImages.GetImage(ItemImages.ImageIds16.AddWaterMarkItem);
            Assert.Equal(16, plain.Width);
            Assert.Equal(32, ItemImages.GetImage(ItemImages.ImageIds32.ItemPropertyWriteBack).Width);
            try
            {
                    // Under the dark theme, the same id returns a different image than under the
                    // default theme. Repeated calls return the same instance, and different ids
                    // return different images.
                    theme.CurrentTheme = Theme.Dark;
                    var dark = ItemImages.GetImage(ItemImages.ImageIds16.AddWaterMarkItem);
                    Assert.NotSame(plain, dark);
                    Assert.Same(dark, ItemImages.GetImage(ItemImages.ImageIds16.AddWaterMarkItem));
                    Assert.NotSame(dark, ItemImages.GetImage(ItemImages.ImageIds16.RemoveWaterMarkItem));
            }
                finally { theme.CurrentTheme = Theme.Default; }
        }
    }
}
