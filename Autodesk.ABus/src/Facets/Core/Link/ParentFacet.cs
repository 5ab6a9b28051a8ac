using Autodesk.Ef.ABus;
using Autodesk.Ef.ActiveData.Model;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Core.Link
{
    /// <summary>
    /// The parent facet is a reference from a part/node to a 'parent'
    /// </summary>
    [FacetAttribute("acore.link.parent")]
    public sealed class ParentFacet : Autodesk.ABus.Facets.Base.BaseRefFacet
    {
        /// <summary>
        /// Initializes a new, valid, instance of the <see cref="ParentFacet"/> class.
        /// </summary>
        /// <param name="about">The document that this facet describes.</param>
        /// <param name="from">The domain that this instance resides in (Use Facet.DomainId).Note that AuthorFacets are stored in meta data.Therefore the domain is alway 'meta'.</param>
        /// <param name="reference">The resource that this is a reference from.</param>
        /// <exception cref="FacetValidationException">Passed data does not pass validation</exception>
        public ParentFacet(ResourceName about, string from, ResourceName reference)
            : base("acore.link.parent", about, from, reference)
        {
            // Throws FacetValidationException when the parent reference is null.
            ValidateConstructionData();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParentFacet"/> class.
        /// </summary>
        /// <param name="jsonObject">The json object.</param>
        public ParentFacet(JObject jsonObject)
            : base(jsonObject)
        {
        }
    }
}
