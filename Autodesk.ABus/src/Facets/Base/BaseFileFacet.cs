using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;

namespace Autodesk.ABus.Facets.Base
{
    /// <summary>
    /// A base class for all file resources that are meant to be preserved in a one to one mapping from the ABus model to the real underlying persistence
    /// model (the file system.)
    /// </summary>
    public abstract class BaseFileFacet : Facet, Autodesk.ABus.Infosets.IFileInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFileFacet"/> class.
        /// </summary>
        /// <param name="facetName">Name of the facet.</param>
        /// <param name="about">About.</param>
        /// <param name="from">From.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        protected BaseFileFacet(String facetName, ResourceName about, string from, string relativePath, string mimeType)
            : base(facetName, about, from)
        {
            // Both values are stored before any subclass constructor validates them.
            this.MimeType = mimeType;
            this.RelativePath = relativePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFileFacet"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected BaseFileFacet(JObject data)
          : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the type of the MIME.
        /// </summary>
        /// <value>
        /// The type of the MIME.
        /// </value>
        public String MimeType
        {
            get { return GetProperty<string>("mimeType"); }
            set { SetProperty("mimeType", value); }
        }

        /// <summary>
        /// Gets or sets the relative path.
        /// </summary>
        /// <value>
        /// The relative path.
        /// </value>
        public string RelativePath
        {
            get { return GetProperty<string>("relativePath"); }
            set { SetProperty("relativePath", value); }
        }

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        /// <value>
        /// The size in bytes.
        /// </value>
        public long SizeInBytes
        {
            // A missing key reads as 0.
            get { return GetProperty<long>("sizeInBytes"); }
            set { SetProperty("sizeInBytes", value); }
        }

        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <value>
        /// The extension.
        /// </value>
        public string Extension
        {
            // The JSON key is "ext".
            get { return GetProperty<string>("ext"); }
            set { SetProperty("ext", value); }
        }

        /// <inheritdoc cref="FacetValidationException" />
        public override void ValidateConstructionData()
        {
            base.ValidateConstructionData();

            // Relative path is checked first, so if both are blank the error names the path.
            if (String.IsNullOrWhiteSpace(this.RelativePath))
            {
                throw new FacetValidationException("'relative path' field is empty.");
            }
            if (String.IsNullOrWhiteSpace(this.MimeType))
            {
                throw new FacetValidationException("'mime type' field is empty.");
            }
        }
    }
}
