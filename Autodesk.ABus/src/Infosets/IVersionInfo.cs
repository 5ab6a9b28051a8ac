using System;
namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// Versioni info is collscted from version facet ir available.
    /// </summary>
    public interface IVersionInfo
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        string Version { get; }

        /// <summary>
        /// Gets the previous.
        /// </summary>
        /// <value>
        /// The previous.
        /// </value>
        string Previous { get; }

        /// <summary>
        /// Gets the next.
        /// </summary>
        /// <value>
        /// The next.
        /// </value>
        string Next { get; }
    }
}
