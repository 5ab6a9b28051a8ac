using Autodesk.ABus.Facets.Core;
using Autodesk.Ef.ABus;
using Autodesk.ABus.Facets.Search;
using System.Collections.Generic;

namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// An access info is a facet that describes what the intended audience towards which
    /// this resource is published is.  The access info is one of the key elements in the
    /// security mechanism that is central in enterprise / private collaboration platforms such as
    /// a data warehouse or a services oriented architecture system.
    /// 
    /// The access information mechanism allows the dissemination of data that is by necessity
    /// available as part of the public, Internet at large, but where the resource may have some
    /// accompanying data i.e. publication that is not intended for the general public.
    /// 
    /// The access granted by an AccessInfo consists of: 
    /// 
    /// Scope.
    /// Content type.Typically one of: this-version, all-versions, entire-document-
    ///      set, everything-but-associated-media, and everything.
    /// Actual access rights: Allow, read (and view child-nodes), view-and-read-and-
    ///      edit, view-and-read-and-edit-and add-new-nodes, and full non-
    ///      destructive access (all actions except delete-action).
    /// IP ranges of allowed access.
    /// Add-on permission that grants the explicitly given permission to share the
    ///      resources.
    /// Place for user defined access control conditions.
    /// 
    /// </summary>
    public interface IAccessInfo
    {
        /// <summary>
        /// Gets the access information.
        /// </summary>
        /// <value>
        /// The access information.
        /// </value>
        IEnumerable<AccessDef> AccessInfos { get; }

        /// <summary>
        /// True, if and only if, the resource is fully visible to unauthenticated clients, e.g. if the AccessInfos
        /// list enables full access to everyone.
        /// </summary>
        bool IsPublic { get; }

        /// <summary>
        /// The qualified name for the authorization system that authors of the page have expected someone to apply  for authentication.
        /// </summary>
        string AuthorizationSystemType { get; }
    }
}
