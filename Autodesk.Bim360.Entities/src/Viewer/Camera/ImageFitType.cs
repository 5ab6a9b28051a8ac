namespace Autodesk.Bim360.Entities.Viewer.Camera
{
    /// <summary>
    /// Which extent of the view the image is fitted to.
    /// </summary>
    public enum ImageFitType
    {
        Vertical,
        Horizontal
    }
}
