// Stand-in for what the item extension reads of the server entities (Connectivity.Request.Foundation.Currency.
// IEntity.IsCloaked, Connectivity.Services.*): whether the user may not see an entity, and a change order made
// from a client-library change order record.
namespace Connectivity.Request.Foundation.Currency
{
    public partial interface IEntity
    {
        /// <summary>The user has no access to the entity (it is listed, not shown).</summary>
        bool IsCloaked { get; }
    }
}

namespace Connectivity.Services.Document
{
    public partial class FileVersion { public bool IsCloaked { get { return File != null && File.Cloaked; } } }
}

namespace Connectivity.Services.ChangeOrder
{
    public partial class ChangeOrder
    {
        public ChangeOrder() { }
        /// <summary>The service's copy of a client-library change order, by its id.</summary>
        public ChangeOrder(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ChangeOrder changeOrder)
        {
            Id = changeOrder.EntityIterationId;
            Number = changeOrder.Number;
        }
        public bool IsCloaked { get { return false; } }
    }
}
