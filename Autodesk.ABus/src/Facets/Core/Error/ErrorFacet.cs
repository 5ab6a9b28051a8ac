using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Core.Error
{
    /// <summary>
    /// Represents an error that has occurred.
    /// </summary>
    [Facet("acore.error")]
    public class ErrorFacet : Facet
    {
        /// <summary>
        /// The property identifying the ID of the error. This is a key that can be used by clients to 
        /// determine the content of the error claim.
        /// </summary>
        private const string ERROR_ID = "errorId";

        /// <summary>
        /// Constructs a new Error facet.
        /// </summary>
        /// <param name="about">Which resource this data is about.</param>
        /// <param name="from">Which service generated facet.</param>
        /// <param name="errorId">An error id that can be used to look up an error message in a properties file.</param>
        public ErrorFacet(ResourceName about, string from, string errorId)
            : base(FacetConstants.ACORE_ERROR, about, from)
        {
            // Set after the base constructor, which creates the JSON object that SetProperty
            // writes into.
            ErrorId = errorId;
        }

        /// <summary>
        /// Constructs an error facet around the given JSON object.
        /// </summary>
        public ErrorFacet(JObject data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets/sets the name of the error.
        /// </summary>
        public string Name
        {
            // Stored under the shared "name" key from FacetConstants.
            get => GetProperty<string>(FacetConstants.NAME);
            set => SetProperty(FacetConstants.NAME, value);
        }

        /// <summary>
        /// Gets/sets the ID of the error. This is a key that can be used by clients to 
        /// determine the content of the error claim.
        /// </summary>
        public string ErrorId
        {
            // Stored under "errorId". Returns null when the key is absent.
            get => GetProperty<string>(ERROR_ID);
            set => SetProperty(ERROR_ID, value);
        }

        /// <summary>
        /// Gets/sets the error message.
        /// </summary>
        public string Message
        {
            // Uses the inherited "message" key.
            get => GetProperty<string>(MESSAGE);
            set => SetProperty(MESSAGE, value);
        }
    }
}
