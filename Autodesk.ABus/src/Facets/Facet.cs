using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    /// <summary>
    /// Standard facet JSON schema.
    /// </summary>
    public abstract class Facet
    {
        /// <summary>
        /// The resource that the facet is about.
        /// </summary>
        public const string ABOUT = "about";

        /// <summary>
        /// The service that generated the facet. 
        /// </summary>
        public const string FROM = "from";

        /// <summary>
        /// The name of the facet.
        /// </summary>
        public const string FACET = "facet";

        /// <summary>
        /// The unique ID of the facet.
        /// </summary>
        public const string ID = "id";

        /// <summary>
        /// The email address for the user of the source that XYZ specific.
        /// </summary>
        protected const string EMAIL = "email";

        /// <summary>
        /// User's Autodesk ID.
        /// </summary>
        protected const string AUTODESK_ID = "autodeskId";

        /// <summary>
        /// List of tags.
        /// </summary>
        protected const string TAGS = "tags";

        /// <summary>
        /// The state of the data represented and is specific to the data in question.
        /// </summary>
        protected const string STATE = "state";

        /// <summary>
        /// Progress data about the progress of what the facet represents.
        /// </summary>
        protected const string PROGRESS = "progress";

        /// <summary>
        /// A human readable message that corresponds to a given state.
        /// </summary>
        protected const string MESSAGE = "message";

        /// <summary>
        /// Useful for holding additional information that doesn’t fit well anywhere else.
        /// </summary>
        protected const string REF = "ref";

        /// <summary>
        /// A absolute url providing context specific uri for the facet.
        /// </summary>
        protected const string URL = "url";

        /// <summary>
        /// A resource name providing context specific indexing root resource.
        /// </summary>
        protected const string ROOT = "root";

        /// <summary>
        /// Constructs a new facet.
        /// </summary>
        /// <param name="facetName">The name of the facet.</param>
        /// <param name="about">Which resource this data is about.</param>
        /// <param name="from">Which service generated facet.</param>
        protected Facet(string facetName, ResourceName about, string from)
        {
            // The object must exist before the property setters below run, because they all write
            // into it.
            JsonObject = new JObject();
            FacetName = facetName;
            About = about;
            From = from;
        }

        /// <summary>
        /// Constructs a facet around the given json. It is recommended to use the constructors of the specialized facets instead.
        /// </summary>
        /// <param name="data">The JSON object to wrap.</param>
        protected Facet(JObject data)
        {
            // The input is deep-cloned, so later changes to the caller's object do not reach this
            // facet, and changes here do not reach the caller.
            JsonObject = (JObject)data.DeepClone();
        }

        /// <summary>
        /// Gets the JSON object wrapped by this facet.
        /// </summary>
        internal JObject JsonObject { get; private set; }

        /// <summary>
        /// Gets/sets which resource this is about.
        /// </summary>
        public ResourceName About
        {
            get
            {
                // About is stored as a string and parsed again on every get. A missing key gives
                // null.
                var name = GetProperty<string>(ABOUT);
                return name != null ? ResourceName.FromString(name) : null;
            }
            private set
            {
                if (value == null)
                {
                    SetProperty(ABOUT, null);
                }
                else
                {
                    SetProperty(ABOUT, value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the service that created the facet.
        /// </summary>
        public string From
        {
            get => GetProperty<string>(FROM);
            private set => SetProperty(FROM, value);
        }

        /// <summary>
        /// Gets the name of the facet.
        /// </summary>
        public string FacetName
        {
            get => GetProperty<string>(FACET);
            private set => SetProperty(FACET, value);
        }

        /// <summary>
        /// Gets/sets an identifier of the facet, for example the id of the file this facet represents.
        /// </summary>
        public string Id
        {
            get => GetProperty<string>(ID);
            set => SetProperty(ID, value);
        }

        /// <summary>
        /// Serializes the facet to a JSON string.
        /// </summary>
        public string ToJson()
        {
            // Compact output with no indentation.
            return JsonObject.ToString(Formatting.None);
        }

        /// <summary>
        /// Reads a property from the raw JSON.
        /// </summary>
        /// <param name="key">The name of the property to read.</param>
        /// <typeparam name="T">The type to read the property as.</typeparam>
        /// <returns>The converted value of the read property or null on failure.</returns>
        public T GetProperty<T>(string key)
        {
            // A missing key gives default(T), so value types come back as zero or false rather
            // than null.
            if (JsonObject.TryGetValue(key, out var value))
            {
                return value.Value<T>();
            }

            return default(T);
        }

        /// <summary>
        /// Sets a property on the facet JSON.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            // Values that are already JTokens are stored as they are. Anything else is wrapped in
            // a JValue, which throws for types it cannot hold.
            if (!(value is JToken jToken))
            {
                jToken = new JValue(value);
            }

            SetProperty(name, jToken);
        }

        /// <summary>
        /// Sets a property on the facet JSON.
        /// </summary>
        /// <param name="name">The name of the proeprty to set.</param>
        /// <param name="value">The value to set (must be a valid JSON type).</param>
        internal void SetProperty(string name, JToken value)
        {
            // Assigning through the indexer replaces an existing key rather than adding a
            // duplicate.
            JsonObject[name] = value;
        }

        /// <summary>
        /// Validates the integrity of the facet data before constructing the object from it.
        /// </summary>
        public virtual void ValidateConstructionData()
        {
            // The checks run in this order, so only the first missing field is reported.
            if (string.IsNullOrWhiteSpace(FacetName))
            {
                throw new FacetValidationException("facet name is empty.");
            }

            if(About == null)
            {
                throw new FacetValidationException("'about' filed is null.");
            }

            if (string.IsNullOrWhiteSpace(From))
            {
                throw new FacetValidationException("'from' field is empty.");
            }
        }
    }
}
