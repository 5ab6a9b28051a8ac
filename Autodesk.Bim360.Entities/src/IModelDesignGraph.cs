using System.Collections.Generic;

namespace Autodesk.Bim360.Entities
{
    /// <summary>
    /// A design graph whatever its kind of id.
    /// </summary>
    public interface IModelDesignGraph
    {
        IEnumerable<IModelDesignObject> DesignObjects { get; }
    }

    /// <summary>
    /// A design graph whose objects are named by ids of type TId.
    /// </summary>
    public interface IModelDesignGraph<TId> : IModelDesignGraph
    {
        TId RootId { get; }
    }
}
