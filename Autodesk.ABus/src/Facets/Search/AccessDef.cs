using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Exception class for AccessDef errors which happen during parsing/handling of the json string.
    /// </summary>
    public class AccessDefParsingException : ABusException
    {
        /// <summary>
        /// Constructor with message parameter only
        /// </summary>
        /// <param name="message">
        /// The message for the exception.
        /// </param>
        public AccessDefParsingException(string message): base(message)
        {
        }

        /// <summary>
        /// Constructor with message and exception parameters
        /// </summary>
        /// <param name="message">
        /// The message for the exception.
        /// </param>
        /// <param name ="exception">
        /// Inner exception
        /// </param>
        public AccessDefParsingException(string message, Exception exception): base(message, exception)
        {
        }
    }

    /// <summary>
    /// Represents an ACL item, modeled after Autodesk.ABus.Infosets.IAccessInfo.AccessDef
    /// </summary>
    public class AccessDef : IEquatable<AccessDef>
    {
        #region Private fields

        private const string ID_PROPERTY = "id";
        private const string TYPE_PROPERTY = "type";
        private const string ID_PROVIDER_PROPERTY = "idProvider";
        private const string ACCESS_PROVIDER_PROPERTY = "accessProvider";
        
        /// <summary>
        /// All four fields live only in this JSON object, so serialization, hashing and equality
        /// all follow its key order and contents.
        /// </summary>
        private readonly JObject jsonObject = new JObject();

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor. Constructs the underlying JSON object for serialization and deserialization
        /// </summary>
        public AccessDef()
        {
        }

        /// <summary>
        /// Constructor that accepts all Access Def parameters as constructor arguments
        /// </summary>
        /// <param name="accessProvider">
        /// Access Provider
        /// </param>
        /// <param name="idProvider">
        /// ID Provider
        /// </param>
        /// <param name="type">
        /// Type
        /// </param>
        /// <param name="id">
        /// Actual GUID for the AccessDef
        /// </param>
        public AccessDef(string accessProvider, string idProvider, string type, string id)
        {
            // The assignment order fixes the JSON key order of new instances, which equality
            // compares as text.
            AccessProvider = accessProvider;
            IdProvider = idProvider;
            Type = type;
            Id = id;
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// The ID of the Access Def.
        /// </summary>
        public string Id
        {
            // Throws if the key was never set, because the indexer returns null and Value is then
            // called on it; this is why the default constructor leaves getters unusable until
            // every field is assigned.
            get { return jsonObject[ID_PROPERTY].Value<string>(); }
            // A null value is stored as a JSON null token, so the key stays present and the getter
            // returns null.
            set { jsonObject[ID_PROPERTY] = value; }
        }

        /// <summary>
        /// Type of the Access Def.
        /// </summary>               
        public string Type
        {
            get { return jsonObject[TYPE_PROPERTY].Value<string>(); }
            set { jsonObject[TYPE_PROPERTY] = value; }
        }

        /// <summary>
        /// Id Provider
        /// </summary>
        public string IdProvider
        {
            get { return jsonObject[ID_PROVIDER_PROPERTY].Value<string>(); }
            set { jsonObject[ID_PROVIDER_PROPERTY] = value; }
        }

        /// <summary>
        /// Access Provider
        /// </summary>
        public string AccessProvider
        {
            get { return jsonObject[ACCESS_PROVIDER_PROPERTY].Value<string>(); }
            set { jsonObject[ACCESS_PROVIDER_PROPERTY] = value; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Serializes the underlying JSON object as JSON string
        /// </summary>
        /// <returns>JSON string representing the serialized AccessDef</returns>
        public string ToJson()
        {
            // Compact formatting makes the string stable for comparison and hashing.
            return jsonObject.ToString(Formatting.None);
        }

        /// <summary>
        /// Creates a new AccessDef object based on the accessDefAsJson string.
        /// </summary>
        /// <param name="accessDefAsJson">
        /// JSON string that will be used to construct the new AccessDef.
        /// </param>
        /// <returns>
        /// A new AccessDef.
        /// </returns>
        public static AccessDef FromJson(string accessDefAsJson)
        {
            // Null or empty input returns null rather than an empty AccessDef.
            if (string.IsNullOrEmpty(accessDefAsJson))
                return null;

            JObject obj;
            try
            {
                obj = JObject.Parse(accessDefAsJson);
            }
            catch (JsonReaderException e)
            {
                // Only reader errors are wrapped; input that is valid JSON but not an object is
                // not caught here.
                throw new AccessDefParsingException("Failed to parse the JSON string to the AccessDef object.", e);
            }

            // Absent keys come back as null, and the constructor then writes them as JSON nulls,
            // so every parsed AccessDef has all four keys.
            string id = obj.Value<string>(ID_PROPERTY);
            string type = obj.Value<string>(TYPE_PROPERTY);
            string idProvider = obj.Value<string>(ID_PROVIDER_PROPERTY);
            string acessProvider = obj.Value<string>(ACCESS_PROVIDER_PROPERTY);

            // Rebuilding through the constructor normalises the key order, so the same values in a
            // different source order still compare equal.
            return new AccessDef(acessProvider, idProvider, type, id);
        }

        /// <summary>
        /// Returns the underlying JSON string.
        /// </summary>
        /// <returns>
        /// Json string that represents the AccessDef.
        /// </returns>
        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Checks if two AccessDef objects are equals
        /// </summary>
        /// <param name="obj">
        /// The AccessDef object to check equality.
        /// </param>
        /// <returns>
        /// True if the objects are equal, false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            AccessDef other = obj as AccessDef;
            return (other != null && Equals(other));
        }

        /// <summary>
        /// Returns the hashcode for this object based on the underlying JSON string
        /// </summary>
        /// <returns>
        /// Int that represents the hashcode for this object
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing the same JSON text that Equals compares keeps the hash consistent with
            // equality for use in hash sets.
            return ToJson().GetHashCode();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Tests for equality (SECURIT-34 : Dedupes ACLs by string comparing the underlying JSON objects)
        /// </summary>
        /// <param name="other">
        /// AccessDef to compare with this one. 
        /// </param>
        /// <returns>
        /// True if they are the equal, false otherwise.
        /// </returns>
        public bool Equals(AccessDef other)
        {
            // Equality is text equality of the serialized JSON, so key order and exact value
            // formatting matter; for example, an id of "A" differs from "a".
            return (other != null) && (this == other || this.ToJson().Equals(other.ToJson()));
        }
        #endregion
    }
}
