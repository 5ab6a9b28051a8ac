/*
 * Models a search-indexable property as one JSON object holding a property context, a name and a
 * value array, plus optional extra keys such as units. Every accessor reads or writes that single
 * JObject, so ToJson, equality and hashing reflect exactly what the setters stored. The generic
 * base owns the object and the array handling. Each subclass only converts one array element to
 * and from a JToken, and FromJsonString rebuilds a subclass from text by calling its JObject
 * constructor through reflection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// T is the element type of the value array; each subclass fixes it and supplies the two
    /// per-element conversions.
    /// </summary>
    public abstract class IndexableProperty<T> : IEquatable<IndexableProperty<T>>
    {
        #region Constructors

        protected IndexableProperty(string pContext, string name, IEnumerable<T> values)
        {
            // The object has to exist before the setters below run, because each of them writes a
            // key into it.
            JsonObject = new JObject();

            PropertyContext = pContext;
            Name = name;
            // Setting Value enumerates values once into a new JSON array, so a null sequence
            // throws here and a lazy sequence is captured at construction time.
            Value = values;
        }

        internal IndexableProperty(JObject obj)
        {
            // DeepClone detaches this property from the caller's JObject, so later edits on either
            // side do not affect the other.
            JsonObject = (JObject)obj.DeepClone();
        }
        #endregion

        #region Private fields

        private const string PROPERTY_CONTEXT = "propertyContext";
        private const string NAME = "name";
        private const string VALUE = "value";

        #endregion

        #region Internal properties
        internal JObject JsonObject { get; private set; }
        #endregion

        #region Public methods


        public override string ToString()
        {
            return ToJson();
        }


        public string ToJson()
        {
            // Keys appear in the order first set, which for the main constructor gives compact
            // text such as {"propertyContext":"c","name":"n","value":[1.5]}.
            return JsonObject.ToString(Formatting.None);
        }

        /// <summary>
        /// IEquatable
        /// </summary>
        public bool Equals(IndexableProperty<T> other)
        {
            // Compares the JSON trees structurally, so two instances built separately from the
            // same data are equal.
            return other != null && JToken.DeepEquals(JsonObject, other.JsonObject);
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current
        /// object.
        /// </summary>
        /// <param name="obj">
        /// The object to compare with the current object.
        /// </param>
        public override bool Equals(object obj)
        {
            var other = obj as IndexableProperty<T>;

            // The cast accepts any subclass with the same T, so equality depends only on the JSON
            // and not on the concrete type.
            return other != null && Equals(other);
        }

        /// <summary>
        /// Creates a new object from a string
        /// </summary>
        public static U FromJsonString<U>(string json) where U : IndexableProperty<T>
        {
            // Activator.CreateInstance looks for a public constructor of U taking one JObject, and
            // each shown subclass has one. Invalid JSON throws from JObject.Parse before any
            // instance is created.
            return (Activator.CreateInstance(typeof(U), JObject.Parse(json)) as U);
        }

        public override int GetHashCode()
        {
            // JTokenEqualityComparer hashes the tree in step with JToken.DeepEquals, so equal
            // instances get equal hash codes; calling a setter afterwards changes the hash.
            return new JTokenEqualityComparer().GetHashCode(JsonObject);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Converts one stored array element back to T; Value's getter calls it for every element.
        /// </summary>
        protected abstract T ArrayInstanceFromJsonToken(JToken val);

        /// <summary>
        /// Converts one T into the token that Value's setter appends to the array.
        /// </summary>
        protected abstract JToken ArrayInstanceToJsonToken(T val);

        #endregion

        #region Public methods (setters & getters)

        /// <summary>
        /// Gets/sets the PropertyContext of the IndexableProperty
        /// </summary>
        public string PropertyContext
        {
            get { return GetProperty<string>(PROPERTY_CONTEXT); }
            set { SetProperty(PROPERTY_CONTEXT, value); }
        }

        /// <summary>
        /// Gets/sets the name of the IndexableProperty
        /// </summary>
        public string Name
        {
            get { return GetProperty<string>(NAME); }
            set { SetProperty(NAME, value); }
        }

        /// <summary>
        /// Gets/sets the value of the indexedProperty
        /// </summary>
        public IEnumerable<T> Value
        {
            // Returns a deferred query over the stored array that converts elements again on each
            // enumeration; a missing value key yields an empty sequence instead of null.
            get { return (GetProperty<JArray>(VALUE) ?? new JArray()).Select(ArrayInstanceFromJsonToken); }
            set
            {
                // The array is rebuilt, not appended to, so assigning Value replaces every earlier
                // element.
                JArray arr = new JArray();
                foreach (var item in value)
                {
                    arr.Add(ArrayInstanceToJsonToken(item));
                }

                SetProperty(VALUE, arr);
            }
        }
        #endregion

        #region Internal fields(setters & getters)
        internal U GetProperty<U>(string key)
        {
            JToken val;
            if (JsonObject.TryGetValue(key, out val))
                return val.Value<U>();

            // A missing key returns default(U): null for strings and arrays, false for bool.
            return default(U);
        }

        internal void SetProperty(string name, object value)
        {
            // JValue wraps the raw object, so passing null stores a JSON null under the key rather
            // than removing it.
            SetProperty(name, new JValue(value));
        }

        internal void SetProperty(string name, JToken value)
        {
            // The indexer adds the key or replaces its token, so each key holds at most one value.
            JsonObject[name] = value;
        }
        #endregion
    }

    public sealed class BooleanProperty : IndexableProperty<bool>
    {
        #region Constructors

        public BooleanProperty(string propertyContext, string name, IEnumerable<bool> value) :
            base(propertyContext, name, value)
        {
        }

        public BooleanProperty(JObject obj) : base(obj)
        {
        }
        #endregion

        #region Protected methods

        protected override JToken ArrayInstanceToJsonToken(bool val)
        {
            return new JValue(val);
        }

        protected override bool ArrayInstanceFromJsonToken(JToken token)
        {
            return token.Value<bool>();
        }

        #endregion

        /// <summary>
        /// Creates a new object from a string
        /// </summary>
        public static BooleanProperty FromJSonString(string s)
        {
            return IndexableProperty<bool>.FromJsonString<BooleanProperty>(s);
        }
    }

    /// <summary>
    /// Dates are kept as plain strings and are never parsed or formatted, so the stored text is
    /// exactly what was passed in.
    /// </summary>
    public class DateTimeProperty : IndexableProperty<string>
    {
        #region Constructors

        public DateTimeProperty(string propertyContext, string name, IEnumerable<string> value) :
            base(propertyContext, name, value)
        {
        }
        public DateTimeProperty(JObject obj) : base(obj)
        {
        }
        #endregion

        #region Protected methods

        protected override JToken ArrayInstanceToJsonToken(string val)
        {
            return new JValue(val);
        }

        protected override string ArrayInstanceFromJsonToken(JToken token)
        {
            return token.Value<string>();
        }

        #endregion

        /// <summary>
        /// Creates a new object from a string
        /// </summary>
        public static DateTimeProperty FromJSonString(string s)
        {
            return IndexableProperty<string>.FromJsonString<DateTimeProperty>(s);
        }
    }

    public class DoubleProperty : IndexableProperty<double>
    {
        #region Constructors

        public DoubleProperty(string propertyContext, string name, IEnumerable<double> value) :
            base(propertyContext, name, value)
        {
        }

        public DoubleProperty(JObject obj) : base(obj)
        {
        }
        #endregion

        #region Protected methods

        protected override JToken ArrayInstanceToJsonToken(double val)
        {
            return new JValue(val);
        }

        protected override double ArrayInstanceFromJsonToken(JToken token)
        {
            return token.Value<double>();
        }

        #endregion
        /// <summary>
        /// Optional extra key in the same JObject; it takes part in ToJson, Equals and GetHashCode
        /// like the base keys.
        /// </summary>
        private const string UNITS = "units";

        /// <summary>
        /// Creates a new object from a string
        /// </summary>
        public static DoubleProperty FromJSonString(string s)
        {
            return IndexableProperty<double>.FromJsonString<DoubleProperty>(s);
        }

        /// <summary>
        /// Returns null when no units were set, because GetProperty falls back to default(string).
        /// </summary>
        public string Units
        {
            get { return GetProperty<string>(UNITS); }
            set { SetProperty(UNITS, value); }
        }
    }
}
