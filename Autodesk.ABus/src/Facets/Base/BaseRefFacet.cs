using Autodesk.Ef.ABus;
using Autodesk.Ef.ActiveData.Model;
using Newtonsoft.Json.Linq;
using System;

namespace Autodesk.ABus.Facets.Base
{
    /// <summary>
    /// A base class for Reference facets (Facets with a 'Reference' property.)
    /// </summary>
    public abstract class BaseRefFacet : Facet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRefFacet" /> class.
        /// </summary>
        /// <param name="facetName">Name of the facet.</param>
        /// <param name="about">About.</param>
        /// <param name="from">From.</param>
        /// <param name="reference">The reference.</param>
        protected BaseRefFacet(string facetName, ResourceName about, string from, ResourceName reference)
          : base(facetName, about, from)
        {
            // A null reference is stored as a JSON null, and validation later rejects it.
            Reference = reference;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRefFacet"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected BaseRefFacet(JObject data)
          : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the reference.
        /// </summary>
        /// <value>
        /// The reference.
        /// </value>
        public ResourceName Reference
        {
            get
            {
                String s = GetProperty<string>(REF);
                // An absent key or a JSON null reads as null; other strings go through
                // ResourceName.FromString.
                return s == null ? null : ResourceName.FromString(s);
            }
            // Stored as the string form, so the getter must be able to parse what ToString
            // produces.
            set { SetProperty(REF, value == null ? null : value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public String Url
        {
            get { return GetProperty<string>(URL); }
            set { SetProperty(URL, value); }
        }

        /// <inheritdoc cref="FacetValidationException" />
        public override void ValidateConstructionData()
        {
            base.ValidateConstructionData();

            // Url is optional; only the reference is required.
            if (this.Reference == null)
            {
                throw new FacetValidationException("'reference' field is null.");
            }
        }
    }
}
