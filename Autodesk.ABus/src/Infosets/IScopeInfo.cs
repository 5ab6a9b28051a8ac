using Autodesk.ABus.Facets.Search;
using System.Collections.Generic;

namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// A place to store the search scopes
    /// </summary>
    public interface IScopeInfo
    {
        /// <summary>
        /// Gets the scopes.
        /// </summary>
        /// <value>
        /// The scopes.
        /// </value>
        IEnumerable<Scope> Scopes { get; }
    }
}
