using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;

namespace Autodesk.ABus.Facets.Base
{
    /// <summary>
    /// Base class for BaseMediaFacets that contain binary, graphical data.
    /// </summary>
    public abstract class BaseMediaFacet : BaseFileFacet, Autodesk.ABus.Infosets.IMedieaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMediaFacet" /> class.
        /// </summary>
        /// <param name="facetName">Name of the facet.</param>
        /// <param name="about">About.</param>
        /// <param name="from">From.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        protected BaseMediaFacet(string facetName, ResourceName about, string from, string relativePath, string mimeType)
          : base(facetName, about, from, relativePath, mimeType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMediaFacet"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected BaseMediaFacet(JObject data)
          : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height
        {
            // A missing key reads as 0. No unit or range is checked.
            get { return GetProperty<int>("height"); }
            set { SetProperty("height", value); }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get { return GetProperty<int>("width"); }
            set { SetProperty("width", value); }
        }
    }
}
