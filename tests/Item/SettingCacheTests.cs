/*
 * Checks three caches of server settings against the in-memory store: the mode for assigning and
 * updating item links, the BOM grouping behaviour, and the units of measure. The constructor
 * resets the store and clears every cache, so each test reads the server afresh. The tests show
 * that setting a value writes the server first, and that reads answer from the cache until
 * ClearCache. A failure or an unknown server value is reported in a message and leaves the earlier
 * value in place.
 */
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using Connectivity.Services.Item;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Tests.Item
{
    /// <summary>J14: the server-setting caches read the server once, write it first, and re-read after ClearCache.</summary>
    [Collection("Item")]
    public class SettingCacheTests
    {
        public SettingCacheTests()
        {
            ServerStore.Reset();
            ItemAssignUpdateLinksCache.ClearCache();
            ItemGroupingBehaviorCache.ClearCache();
            UnitsOfMeasureCache.Instance.Clear();
        }

        [Fact]
        public void AssignUpdateLinks_WritesServerFirst_AndKeepsOldModeWhenServerRefuses()
        {
            // Nothing is cached yet, so this first read fetches File, the reset store's mode.
            Assert.Equal(ItemSubComponentLinkType.File, ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks);

            ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks = ItemSubComponentLinkType.Item;
            Assert.Equal(ItemSubComponentLinkType.Item, ServerStore.Current.ItemAssignUpdateLinks);

            // Another client changes the server; the cache answers its own value until cleared.
            ServerStore.Current.ItemAssignUpdateLinks = ItemSubComponentLinkType.File;
            Assert.Equal(ItemSubComponentLinkType.Item, ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks);
            ItemAssignUpdateLinksCache.ClearCache();
            Assert.Equal(ItemSubComponentLinkType.File, ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks);

            int shown = FormsLibrary.Shown.Count;
            ServerStore.Current.Fail = true;
            // While the server is failing, the set is refused: the cache keeps File and at least
            // one message is shown.
            ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks = ItemSubComponentLinkType.Item;
            Assert.Equal(ItemSubComponentLinkType.File, ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks);
            Assert.True(FormsLibrary.Shown.Count > shown);
        }

        [Fact]
        public void AssignUpdateLinks_UnknownServerValue_IsReportedAndLeavesDefault()
        {
            // Unknown from the server is not taken up. The read falls back to File and shows a
            // message that names the value.
            ServerStore.Current.ItemAssignUpdateLinks = ItemSubComponentLinkType.Unknown;
            int shown = FormsLibrary.Shown.Count;
            Assert.Equal(ItemSubComponentLinkType.File, ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks);
            Assert.Contains("Unknown", FormsLibrary.Shown.Last());
            Assert.True(FormsLibrary.Shown.Count > shown);
        }

        [Fact]
        public void GroupingBehavior_MapsServerBehaviourBothWays()
        {
            Assert.True(ItemGroupingBehaviorCache.Instance.GroupBomRowsLikeDesignBom);
            Assert.False(ItemGroupingBehaviorCache.Instance.AllowUserGroupEditing);

            // Turning off design-BOM-like grouping is written to the server as
            // RetireDesignBomLikeGroups. After the cache is cleared, that server value reads back
            // as false, so the mapping holds in both directions.
            ItemGroupingBehaviorCache.Instance.GroupBomRowsLikeDesignBom = false;
            Assert.Equal(ItemAutogroupBhv.RetireDesignBomLikeGroups, ServerStore.Current.ItemAutogroupBehavior);
            ItemGroupingBehaviorCache.ClearCache();
            Assert.False(ItemGroupingBehaviorCache.Instance.GroupBomRowsLikeDesignBom);
        }

        [Fact]
        public void UnitsOfMeasure_UnknownIdReloadsFromServer()
        {
            Assert.Equal("Each", UnitsOfMeasureCache.Instance.GetUnitOfMeasure(1).UnitName);
            // An id the server does not know, such as 424242, returns null rather than throwing.
            Assert.Null(UnitsOfMeasureCache.Instance.GetUnitOfMeasure(424242));

            // The new unit is added through the item services, not through the cache. Asking for
            // its id still finds it, and the full list grows to four, so the cache reloads from
            // the server for an id it does not hold.
            var added = ItemServices.Instance.AddUnitOfMeasure(null, "Inch", "in", 25.4, 2);
            Assert.Equal("Inch", UnitsOfMeasureCache.Instance.GetUnitOfMeasure(added.Id).UnitName);
            Assert.Equal(4, UnitsOfMeasureCache.Instance.GetUnitsOfMeasure().Count);
        }
    }
}
