namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// A file info is information that describes a network file resource.  The relative path
    /// is the related address of the data within the resource, the MIME type tells the precise
    /// content type known by the communication protocol(s).  The size tells how much data
    /// we have.
    /// </summary>
    /// <seealso cref="Autodesk.ABus.Infosets.IMedieaInfo" />
    public interface IFileInfo 
    {
        /// <summary>
        /// Gets the type of the MIME.
        /// </summary>
        /// <value>
        /// The type of the MIME.
        /// </value>
        string MimeType { get; }

        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <value>
        /// The relative path.
        /// </value>
        string RelativePath { get; }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        /// <value>
        /// The size in bytes.
        /// </value>
        long SizeInBytes { get; }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <value>
        /// The extension.
        /// </value>
        string Extension { get; }
    }
}
