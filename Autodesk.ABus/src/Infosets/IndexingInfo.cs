/*
 * Keeps indexing metadata in one JSON object, with typed properties that read and write its keys.
 * Single values are JSON scalars. Scopes and access infos are arrays of strings that are rebuilt
 * without duplicates on each add. Indexable properties are arrays of JSON strings, one per added
 * property, and getters parse them back. Two instances are equal when their JSON is deeply equal,
 * and the hash is computed from the same JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ABus.Facets.Search;
using Autodesk.ABus.Facets.Search.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Infosets
{
    public class IndexingInfo : IScopeInfo, IAccessInfo, ICustomMetadataInfo, IIndexableContentInfo, IEquatable<IndexingInfo>
    {
        /// <summary>
        /// Owned by this instance: the JObject constructor clones its input and ToJsonObject
        /// returns a clone, so no caller holds this object.
        /// </summary>
        private readonly JObject idxInfo;

        public IndexingInfo()
            : this(new Dictionary<string, object>())
        {
            // Writes an explicit false, so new IndexingInfo() serializes with a security-type key
            // and is not equal to one built from an empty dictionary, although both report
            // IsPublic as false.
            this.IsPublic = false;
        }

        public IndexingInfo(IDictionary<string, object> idxInfo)
        {
            this.idxInfo = JObject.FromObject(idxInfo);
        }

        public IndexingInfo(JObject data)
        {
            // Deep clone, so later changes to the caller's JObject do not reach this instance; a
            // null argument throws NullReferenceException.
            this.idxInfo = (JObject)data.DeepClone();
        }

        public IEnumerable<Scope> Scopes
        {
            // Deferred: each enumeration walks the stored array again and parses each string, and
            // a missing key gives an empty sequence.
            get { return GetProperties("scopes").Select(Scope.FromString); }
        }

        public IEnumerable<AccessDef> AccessInfos
        {
            get { return GetProperties("accessInfo").Select(AccessDef.FromJson); }
        }

        public bool IsPublic
        {
            // A missing key reads as false.
            get { return GetProperty<bool>(MetadataConstants.SECURITYTYPE); }
            set { this.SetProperty(MetadataConstants.SECURITYTYPE, value); }
        }

        public ContentHandling ContentHandling
        {
            get
            {
                ContentHandling hndling;
                // A missing key gives a null string, so TryParse fails and None is returned;
                // TryParse also accepts numeric strings.
                var success = Enum.TryParse(this.GetProperty<string>(MetadataConstants.IDX_CONTENT_HANDLING), out hndling);

                return success ? hndling : ContentHandling.None;
            }
            // Stored as the enum member name, e.g. "None", which the getter parses back.
            set { this.SetProperty(MetadataConstants.IDX_CONTENT_HANDLING, value.ToString()); }
        }

        public string RelativePath
        {
            get { return GetProperty<string>(MetadataConstants.RELATIVE_PATH); }
            set { this.SetProperty(MetadataConstants.RELATIVE_PATH, value); }
        }

        public string AuthorizationSystemType
        {
            get { return this.GetProperty<string>(MetadataConstants.AUTHSYSTEM); }
            set { this.SetProperty(MetadataConstants.AUTHSYSTEM, value); }
        }

        public IEnumerable<StringProperty> LiteralStrings
        {
            // Each of these getters parses every stored JSON string into a new list on each call,
            // and gives an empty list when the key is missing.
            get { return GetProperties<StringProperty, string>(MetadataConstants.STRING_LITERALS); }
        }

        public IEnumerable<StringProperty> LocalizableStrings
        {
            get { return GetProperties<StringProperty, string>(MetadataConstants.STRING_LOCALIZABLE); }
        }

        public IEnumerable<DoubleProperty> Doubles
        {
            get { return GetProperties<DoubleProperty, double>(MetadataConstants.DOUBLES); }
        }

        public IEnumerable<LongProperty> Longs
        {
            get { return GetProperties<LongProperty, long>(MetadataConstants.LONGS); }
        }

        public IEnumerable<BooleanProperty> Booleans
        {
            get { return GetProperties<BooleanProperty, bool>(MetadataConstants.BOOLEANS); }
        }

        public IEnumerable<PositionProperty> Positions
        {
            get { return GetProperties<PositionProperty, Vector3>(MetadataConstants.POSITIONS); }
        }

        public IEnumerable<DateTimeProperty> DateTimes
        {
            // Date-times are parsed with a string value type, not DateTime.
            get { return GetProperties<DateTimeProperty, string>(MetadataConstants.DATE_TIMES); }
        }

        public IEnumerable<GeoLocationProperty> GeoLocations
        {
            get { return GetProperties<GeoLocationProperty, Vector3>(MetadataConstants.GEO_LOCATIONS); }
        }

        public string TextContent
        {
            get { return GetProperty<string>(MetadataConstants.IDX_TEXT_CONTENT); }
            set { this.SetProperty(MetadataConstants.IDX_TEXT_CONTENT, value); }
        }
        

        public string ToJson()
        {
            // Compact JSON with no indentation.
            return idxInfo.ToString(Formatting.None);
        }

        public JToken ToJsonObject()
        {
            return idxInfo.DeepClone();
        }

        public bool Equals(IndexingInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares content, not references, so two instances built from the same JSON are
            // equal.
            return JToken.DeepEquals(this.idxInfo, other.idxInfo);
        }

        public override bool Equals(object obj)
        {
            var other = obj as IndexingInfo;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Uses the comparer that matches DeepEquals, so equal instances get equal hashes.
            return JToken.EqualityComparer.GetHashCode(this.idxInfo);
        }

        public T GetProperty<T>(string name)
        {
            JToken value;
            if (!idxInfo.TryGetValue(name, out value))
            {
                // A missing key gives default(T): null for strings and arrays, false for bool.
                return default(T);
            }

            return value.Value<T>();
        }

        public void SetHashsetProperty<T>(string name, IEnumerable<T> scopes)
        {
            // Duplicates, as judged by T's equality, are dropped before writing; the array order
            // follows the set's enumeration.
            var scopeSet = new HashSet<T>(scopes);
            SetListProperty(name, scopeSet);
        }

        public void SetListProperty<T>(string name, IEnumerable<T> property)
        {
            // Null leaves any existing value in place, while an empty sequence writes an empty
            // array.
            if (property == null)
            {
                return;
            }

            var array = new JArray();
            foreach (var item in property)
            {
                // Items are stored by ToString, so Scope.FromString and AccessDef.FromJson must
                // accept that text when the getters read it back.
                array.Add(item.ToString());
            }
            this.SetProperty(name, array);
        }

        public void SetProperty(string name, object value)
        {
            // A JToken is stored as given; any other value is wrapped in a JValue.
            var jProperty = value as JToken ?? new JValue(value);
            SetProperty(name, jProperty);
        }

        internal void SetProperty(string name, JToken value)
        {
            // Replaces the key's value, or adds the key if it is missing.
            idxInfo[name] = value;
        }

        public static IndexingInfo FromJson(string json)
        {
            // JSON that is not an object makes JObject.Parse throw; the constructor then clones
            // the parsed object once more.
            JObject jsonObject = JObject.Parse(json);

            return new IndexingInfo(jsonObject);
        }

        public bool AddAccessInfo(AccessDef accessDef)
        {
            // Read, append, write: the stored strings are parsed, the new entry is added and the
            // set is written back, so adding an equal entry twice keeps one copy. The result is
            // true in every case.
            var existingAccessInfo = AccessInfos.ToList();
            existingAccessInfo.Add(accessDef);
            SetHashsetProperty(MetadataConstants.ACCESSINFO, existingAccessInfo);
            return true;
        }

        public bool AddScope(Scope scope)
        {
            var allScopes = Scopes.ToList();

            allScopes.Add(scope);

            SetHashsetProperty(MetadataConstants.SCOPES, allScopes);

            return true;
        }

        public void AddStringLiterals(StringProperty property)
        {
            AddProperty(MetadataConstants.STRING_LITERALS, property);
        }

        public void AddLocalizableStrings(StringProperty property)
        {
            AddProperty(MetadataConstants.STRING_LOCALIZABLE, property);
        }

        public void AddDoubles(DoubleProperty property)
        {
            AddProperty(MetadataConstants.DOUBLES, property);
        }

        public void AddLongs(LongProperty property)
        {
            AddProperty(MetadataConstants.LONGS, property);
        }

        public void AddDateTimes(DateTimeProperty property)
        {
            AddProperty(MetadataConstants.DATE_TIMES, property);
        }

        public void AddBooleans(BooleanProperty property)
        {
            AddProperty(MetadataConstants.BOOLEANS, property);
        }

        public void AddPositions(PositionProperty property)
        {
            AddProperty(MetadataConstants.POSITIONS, property);
        }

        public void AddGeoLocations(GeoLocationProperty property)
        {
            AddProperty(MetadataConstants.GEO_LOCATIONS, property);
        }

        /// <summary>
        /// Checked before AddProperty touches the stored data, so a rejected property leaves the
        /// instance unchanged.
        /// </summary>
        private static void VadlidateProperty<T>(IndexableProperty<T> property)
        {
            if (string.IsNullOrWhiteSpace(property.Name))
            {
                throw new PropertyParsingException("IndexableProperty name cannot be null or empty");
            }

            if (string.IsNullOrWhiteSpace(property.PropertyContext))
            {
                throw new PropertyParsingException("IndexableProperty property context cannot be null or empty");
            }

            // Value is an enumerable, so a property with no values is rejected along with a null
            // one.
            if (property.Value == null || !property.Value.Any())
            {
                throw new PropertyParsingException("IndexableProperty values cannot be null or empty");
            }
        }

        private IEnumerable<string> GetProperties(string key)
        {
            var jsonProperties = GetProperty<JArray>(key);

            if (jsonProperties == null)
            {
                var resultList = new List<string>();
                return resultList;
            }

            // Deferred over the stored array, so the strings are read when the result is
            // enumerated.
            return jsonProperties.Select(x => x.Value<string>());
        }

        private List<T> GetProperties<T, U>(string key) 
            where T : IndexableProperty<U>
        {
            var allProperties = new List<T>();
            var jsonProperties = GetProperties(key);

            if (jsonProperties == null)
            {
                return allProperties;
            }

            allProperties.AddRange(jsonProperties.Select(IndexableProperty<U>.FromJsonString<T>));

            return allProperties;
        }

        private void AddProperty<T>(string key, IndexableProperty<T> value)
        {
            // For example, the first AddDoubles call creates ["{...}"] and a second call appends,
            // giving two entries; unlike scopes, duplicates are kept.
            VadlidateProperty(value);

            var currentValue = GetProperty<JArray>(key);

            if (currentValue == null)
            {
                currentValue = new JArray(value.ToJson());
            }
            else
            {
                currentValue.Add(value.ToJson());
            }

            // Stores the array back under the key, which is needed when a new array was just
            // created.
            this.SetProperty(key, currentValue);
        }
    }
}
