using System;
namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// Modification information is a facet that every ABus resource is required to have; it includes
    /// the identity of the modifier and the timestamp of the time the modification was made.
    /// </summary>
    /// <seealso cref="Autodesk.ABus.Facets.Core.CoreInfoFacet" />
    public interface IModificationInfo
    {
        /// <summary>
        /// Get the identity of the last modifier (the actor that modified the last version of the resource).
        /// </summary>
        /// <value>
        /// Modifier information.
        /// </value>
        String Modifier { get; }

        /// <summary>
        /// Modified time - Required for every resource.  A string containing the time in ISO format.
        /// </summary>
        /// <value>
        /// The modified time.
        /// </value>
        String ModifiedTime { get; }


    }
}
