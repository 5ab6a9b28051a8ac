using System.Collections.Generic;

namespace Autodesk.Bim360.Entities
{
    /// <summary>
    /// This non-generic view lets references be read without knowing the id type.
    /// </summary>
    public interface IModelDesignObject
    {
        IEnumerable<IModelDesignReference> References { get; }
    }

    public interface IModelDesignObject<TId> : IModelDesignObject
    {
        TId Id { get; }
    }
}
