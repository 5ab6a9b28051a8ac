// Stand-in for the client library's entity records (Autodesk.DataManagement.Client.Framework.Vault.Currency.
// Entities) that the item extension hands between the explorer's parts: an item revision, a change order and
// an entity category, each by its server ids.
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    public partial class ItemRevision
    {
        public long EntityIterationId { get; set; }
        public long EntityMasterId { get; set; }
        public string ItemNumber { get; set; }
    }

    public partial class ChangeOrder
    {
        public long EntityIterationId { get; set; }
        public string Number { get; set; }
    }

    public partial class EntityCategory
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsEnabled { get; set; } = true;
        public override string ToString() { return Name; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>A kind of entity (file, item, ...) that categories belong to.</summary>
    public partial class EntityClass
    {
        public long Id { get; set; }
        public string ServerId { get; set; }
        public string DisplayName { get; set; }
        public override string ToString() { return DisplayName; }
    }
}

// A namespace the item extension imports but takes nothing from.
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Settings { internal static class ItemAnchor { } }
