using Autodesk.ABus.Facets.Search.Properties;
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Facet containing properties for indexing. Used for LongProperties, DoubleProperties,
    /// BooleanProperties, StringProperties etc.
    /// </summary>
    [Facet("acore.search.custom-metadata")]
    public class CustomMetadataFacet : Facet, ICustomMetadataInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor using named parameters
        /// </summary>
        /// <param name="about">
        /// Resource name this facet describes
        /// </param>
        /// <param name="from">
        /// Optional. Service that created this facet.
        ///</param>
        public CustomMetadataFacet(ResourceName about, string from) : base("acore.search.custom-metadata", about, from)
        {

        }

        /// <summary>
        /// CustomMetadataFacet constructor with parameter the Json string representation
        /// of the underlying JSON object.
        /// </summary>
        /// <param name="json">
        /// String that represents the CustomMetadata facet json string from the database.
        /// </param>
        public CustomMetadataFacet(string json) : base(JObject.Parse(json))
        {
        }

        /// <summary>
        /// Wraps the supplied JObject. Intended for use when receiving a Notification, which holds a JToken.
        /// </summary>
        /// <param name="data">
        /// JObject which represents the underlying JSON object.
        /// </param>
        public CustomMetadataFacet(JObject data) : base(data)
        {
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns null rather than an empty sequence when the key is missing, letting the caller
        /// tell missing apart from empty.
        /// </summary>
        private IEnumerable<string> GetProperties(string key)
        {
            if (GetProperty<JArray>(key) != null)
            {
                // Each element is a serialized property JSON string, not a nested object; the
                // ToList materialises them once per call.
                return GetProperty<JArray>(key).Select(x => x.Value<string>()).ToList();
            }

            return null;
        }

        /// <summary>
        /// T is the concrete property type and U its element type, e.g. DoubleProperty with double;
        /// U must match or the constraint fails.
        /// </summary>
        private IEnumerable<T> GetProperties<T, U>(string key) where T : IndexableProperty<U>
        {
            var list = GetProperties(key);
            if (list != null)
            {
                // The parse is deferred, so malformed entries only throw when the result is
                // enumerated.
                return list.Select(IndexableProperty<U>.FromJsonString<T>);
            }

            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice with equal properties stores both;
        /// there is no deduplication.
        /// </summary>
        private void AddProperty<T>(string key, IndexableProperty<T> value)
        {
            // Validation happens before the array is fetched, so an invalid property leaves the
            // facet untouched.
            ValidateProperty(value);

            JArray arr = GetProperty<JArray>(key) ?? new JArray();

            arr.Add(value.ToJson());

            // SetProperty is still needed when the key was missing, because the new array is not
            // yet attached.
            SetProperty(key, arr);
        }
        #endregion

        #region Public methods (setters)

        /// <summary>
        /// Adds a custom string property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddLiteralStrings(StringProperty property)
        {
            AddProperty("stringLiterals", property);
        }

        /// <summary>
        /// Add a custom string property to the list which contains localized strings.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddLocalizableStrings(StringProperty property)
        {
            AddProperty("stringLocalizable", property);
        }

        /// <summary>
        /// Adds a double property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddDoubles(DoubleProperty property)
        {
            AddProperty("doubles", property);
        }

        /// <summary>
        /// Add a long property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddLongs(LongProperty property)
        {
            AddProperty("longs", property);
        }

        /// <summary>
        /// Add a datetime property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddDateTimes(DateTimeProperty property)
        {
            AddProperty("dateTimes", property);
        }

        /// <summary>
        /// Add a boolean property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddBooleans(BooleanProperty property)
        {
            AddProperty("booleans", property);
        }

        /// <summary>
        /// Add a position property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddPositions(PositionProperty property)
        {
            AddProperty("positions", property);
        }

        /// <summary>
        /// Add a geo location property to the list.
        /// </summary>
        /// <param name="property">
        /// Property to be added.
        /// </param>
        public void AddGeoLocations(GeoLocationProperty property)
        {
            AddProperty("geoLocations", property);
        }
        #endregion

        #region Public methods (getters)

        /// <summary>
        /// Gets a collection of string properties inside the facet
        /// </summary>
        public IEnumerable<StringProperty> LiteralStrings
        {
            get
            {
                return GetProperties<StringProperty, string>("stringLiterals");
            }
        }
        /// <summary>
        /// Gets a collection of string properties which contain localized strings.
        /// </summary>
        public IEnumerable<StringProperty> LocalizableStrings
        {
            get
            {
                return GetProperties<StringProperty, string>("stringLocalizable");
            }
        }

        /// <summary>
        /// Gets a collection of double properties inside the facet.
        /// </summary>
        public IEnumerable<DoubleProperty> Doubles
        {
            get
            {
                return GetProperties<DoubleProperty, double>("doubles");
            }
        }

        /// <summary>
        /// Gets a collection of long properties inside the facet.
        /// </summary>
        public IEnumerable<LongProperty> Longs
        {
            get
            {
                return GetProperties<LongProperty, long>("longs");
            }
        }

        /// <summary>
        /// Gets a collection of boolean properties inside the facet.
        /// </summary>
        public IEnumerable<BooleanProperty> Booleans
        {
            get
            {
                return GetProperties<BooleanProperty, bool>("booleans");
            }
        }

        /// <summary>
        /// Gets a collection of position properties inside the facet.
        /// </summary>
        public IEnumerable<PositionProperty> Positions
        {
            get
            {
                // Positions and geo locations share the Vector3 element type but are kept under
                // separate keys.
                return GetProperties<PositionProperty, Vector3>("positions");
            }
        }

        /// <summary>
        /// Gets a collection of DateTime properties inside the facet.
        /// </summary>
        public IEnumerable<DateTimeProperty> DateTimes
        {
            get
            {
                // Date-times are stored and returned as plain strings; no date parsing happens
                // here.
                return GetProperties<DateTimeProperty, string>("dateTimes");
            }
        }

        /// <summary>
        /// Gets a collection of Geolocation properties inside the facet.
        /// </summary>
        public IEnumerable<GeoLocationProperty> GeoLocations
        {
            get
            {
                return GetProperties<GeoLocationProperty, Vector3>("geoLocations");
            }
        }

        /// <summary>
        /// Gets the indexable text content of the resource, as stored in the facet.
        /// </summary>
        public string TextContent
        {
            get { return GetProperty<string>("indexableTextContent"); }
            set { SetProperty("indexableTextContent", value); }
        }

        #endregion

        /// <summary>
        /// A null property throws a NullReferenceException here rather than a
        /// PropertyParsingException.
        /// </summary>
        private static void ValidateProperty<T>(IndexableProperty<T> property)
        {
            if (string.IsNullOrWhiteSpace(property.Name))
            {
                throw new PropertyParsingException("IndexableProperty name cannot be null or empty");
            }

            if (string.IsNullOrWhiteSpace(property.PropertyContext))
            {
                throw new PropertyParsingException("IndexableProperty property context cannot be null or empty");
            }

            var values = property.Value;

            // A property with an empty value list is rejected, so every stored property carries at
            // least one value.
            if (values == null || !values.Any())
            {
                throw new PropertyParsingException("IndexableProperty values cannot be null or empty");
            }
        }

    }

    /// <summary>
    /// Exception class for CustomMetadata facet errors.
    /// </summary>
    public class PropertyParsingException : ABusException
    {
        /// <summary>
        /// Constructor with message parameter only
        /// </summary>
        /// <param name="message">Message for the exception.</param>
        public PropertyParsingException(string message) : base(message) { }

        /// <summary>
        /// Constructor with message and exception parameters
        /// </summary>
        /// <param name="message">Message for the exception.</param>
        /// <param name="exception">Inner exception</param>
        public PropertyParsingException(string message, System.Exception exception) : base(message, exception) { }
    }
}
