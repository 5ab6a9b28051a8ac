namespace Autodesk.Bim360.Entities
{
    /// <summary>
    /// An entity that names its JSON type and the version of that type.
    /// </summary>
    public interface IVersionedEntity
    {
        int Version { get; }

        string Type { get; }
    }
}
