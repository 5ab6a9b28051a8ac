namespace Autodesk.Bim360.Entities.Viewer
{
    /// <summary>
    /// Length units of a model or a world; written to JSON by name (UnitTypeConverter).
    /// </summary>
    public enum UnitType
    {
        Micrometer,
        Millimeter,
        Centimeter,
        Meter
    }
}
