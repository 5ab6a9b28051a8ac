// Stand-in for what the where-used tab reads of the explorer program's item module and server item entity
// (Connectivity.Services.Item.ItemRevision, Connectivity.Explorer.Item.ItemRevisionExplorerObject and ItemUI): the
// add-to-change-order check state, the display fields, the item's icon and the item object type's properties.
using System.Drawing;
using System.Linq;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Item;

namespace Connectivity.Services.Item
{
    public partial class ItemRevision
    {
        /// <summary>Whether an item is added to a change order: one state under the names each view uses.</summary>
        public enum AddToCOTypes
        {
            NONSELECT = 0, NO = 0, excluded = 0, UncheckedByUser = 0,
            SELECT = 1, YES = 1, included = 1, CheckedByUser = 1,
            INVALID = 2, Disabled = 2,
        }

        /// <summary>Not chosen until the user checks it.</summary>
        public AddToCOTypes AddToCO { get; set; } = AddToCOTypes.NONSELECT;
        public string Name { get { return Number; } set { Number = value; } }
        public long CategoryId { get { return CategoryInfo.CategoryId; } set { CategoryInfo = new ItemCategoryInfo { CategoryId = value }; } }
        public string Description { get; set; } = string.Empty;
        /// <summary>The unit of measure's name.</summary>
        public string Unit
        {
            get { return ServerStore.Current.UnitsOfMeasure.FirstOrDefault(u => u.Id == UnitOfMeasureId)?.UnitName; }
            set { var unit = ServerStore.Current.UnitsOfMeasure.FirstOrDefault(u => u.UnitName == value); if (unit != null) UnitOfMeasureId = unit.Id; }
        }
    }
}

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevisionExplorerObject
    {
        public Image GetImage() { return VaultImages.GetImage(VaultImages.ImageIds16.Item); }
    }

    public static partial class ItemUI
    {
        public static string LifecycleStateName(ItemRevision itemRevision) { return itemRevision.LifecycleStateName; }
        public static string ItemCategoryName(ItemRevision itemRevision) { return ServerStore.Current.ItemCategories.FirstOrDefault(c => c.Id == itemRevision.CategoryId)?.Name; }
    }

    /// <summary>The item object type's properties: number, title, revision and state of the item revision.</summary>
    public partial class ItemRevisionObjectTypePropertyProvider : PropertyProvider
    {
        public ItemRevisionObjectTypePropertyProvider() : base("Items", new[]
        {
            new PropertyDefinition(30, "Number", "Number"), new PropertyDefinition(31, "Title", "Title"),
            new PropertyDefinition(32, "Revision", "Revision"), new PropertyDefinition(33, "LifecycleStateName", "State"),
        }) { }
    }
}
