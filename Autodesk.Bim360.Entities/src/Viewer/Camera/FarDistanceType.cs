namespace Autodesk.Bim360.Entities.Viewer.Camera
{
    /// <summary>
    /// CommonCamera writes this by member name, so renaming a member changes the JSON.
    /// </summary>
    public enum FarDistanceType
    {
        Auto,
        Absolute
    }
}
