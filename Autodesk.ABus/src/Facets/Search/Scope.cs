using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Scope represents the (non-enforced) domain of a resource—the owner(s), project(s), collection(s) etc.
    /// </summary>
    public class Scope : IEquatable<Scope>
    {
        /// <summary>
        /// Holds every field, so equality and hashing depend on the key order of this object.
        /// </summary>
        internal JObject JsonObject { get; private set; }

        private const string SOURCESYSTEM = "sourceSystem";
        private const string TYPE = "type";
        private const string ID = "id";

        public Scope(string sourceSystem, string type, string id)
        {
            JsonObject = new JObject();

            // This assignment order sets the JSON key order, and equality compares the serialized
            // text.
            SourceSystem = sourceSystem;
            Type = type;
            Id = id;
        }

        internal Scope(JObject data)
        {
            // The deep clone means later changes to the source JObject do not affect this scope.
            JsonObject = (JObject)data.DeepClone();
        }

        /// <summary>
        /// Creates a scope from Json string. Used mostly in testing.
        /// </summary>
        /// <param name="scope">The string to serialize.</param>
        /// <returns>Scope</returns>
        public static Scope FromString(string scope)
        {
            // Throws on malformed JSON, and JObject.Parse also throws if the string is not an
            // object.
            return new Scope(JObject.Parse(scope));
        }

        /// <summary>Returns a Json string representation of this object.</summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>Returns a Json string representation of this object.</summary>
        /// <returns>String</returns>
        public string ToJson()
        {
            return JsonObject.ToString(Formatting.None);
        }

        public string SourceSystem
        {
            get { return GetProperty<string>(SOURCESYSTEM); }
            set { SetProperty(SOURCESYSTEM, value); }
        }

        public string Type
        {
            get { return GetProperty<string>(TYPE); }
            set { SetProperty(TYPE, value); }
        }

        public string Id
        {
            get { return GetProperty<string>(ID); }
            set { SetProperty(ID, value); }
        }
        
        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified Object is equal to the current Object</returns>
        public override bool Equals(object obj)
        {
            var other = obj as Scope;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }
        
        /// <summary>
        /// A missing key returns default(T), for example null for strings.
        /// </summary>
        internal T GetProperty<T>(string key)
        {
            JToken val;
            if (JsonObject.TryGetValue(key, out val))
                return val.Value<T>();

            return default(T);
        }

        internal void SetProperty(string name, object value)
        {
            SetProperty(name, new JValue(value));
        }

        internal void SetProperty(string name, JToken value)
        {
            JsonObject[name] = value;
        }

        /// <summary>
        /// Retrieves the HashCode for the instance
        /// </summary>
        /// <returns>
        /// int
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the same compact JSON text as Equals, keeping hash and equality consistent.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current instance is equal to another instance of the same type.
        /// A scope is equal if and only if its SourceSystem, Type, and Id are all equal.
        /// </summary>
        /// <param name="other">Other instance of the same type.</param>
        /// <returns>True if the current instance is equal to the other instance.</returns>
        public bool Equals(Scope other)
        {
            // Comparison is on serialized text, so two scopes with equal fields in a different key
            // order, such as one parsed from reordered JSON, are not equal.
            return other != null && this.ToString().Equals(other.ToString());
        }
    }
}
