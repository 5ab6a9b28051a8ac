namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// A media info storage consists of a height and a width.  There is no internal meaning assigned to
    /// height and width, other than that they are the two insthe of the media.
    /// 
    /// Arguably media information should contain the data about the media (the MIME type for example), but
    /// since the media information is very easily separated from the file information, it has an attribute of its own.
    /// </summary>
    public interface IMedieaInfo
    {
        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        int Height { get; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        int Width { get; }
    }
}
