namespace Autodesk.Bim360.Entities
{
    /// <summary>
    /// A reference from one design object to another, whatever its kind of id.
    /// </summary>
    public interface IModelDesignReference
    {
    }

    public interface IModelDesignReference<TId> : IModelDesignReference
    {
        TId Id { get; }
    }
}
