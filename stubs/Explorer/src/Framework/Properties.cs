// Stand-in for the explorer program's property infrastructure (Connectivity.Explorer.Framework and
// Connectivity.Request.Foundation.Currency): property definitions and values, providers, grid layouts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Request.Foundation.Currency
{
    /// <summary>A server entity: a file version, an item revision, a change order.</summary>
    public partial interface IEntity
    {
        long EntityIterationId { get; }
        long EntityMasterId { get; }
        string EntityName { get; }
    }

    public partial class PropertyDefinition
    {
        public enum EDataType { String, Numeric, Bool, DateTime, kByteArrayDataType, ADSK_NT_THUMBNAIL, ADSK_OBJECT_LIST }

        public PropertyDefinition() { }
        public PropertyDefinition(long id, string systemName, string displayName, EDataType dataType = EDataType.String)
        {
            Id = id; SystemName = systemName; DisplayName = displayName; DataType = dataType;
        }
        public PropertyDefinition(PropertyDefinition other) : this(other.Id, other.SystemName, other.DisplayName, other.DataType)
        {
            UserDefined = other.UserDefined;
        }

        public long Id { get; set; }
        public string SystemName { get; set; }
        public string DisplayName { get; set; }
        public EDataType DataType { get; set; }
        public bool UserDefined { get; set; }
        public override string ToString() { return DisplayName; }
    }

    /// <summary>Definitions by system name; a missing name reads as null.</summary>
    public partial class PropertyDefinitionDictionary : Dictionary<string, PropertyDefinition>
    {
        public new PropertyDefinition this[string key]
        {
            get { PropertyDefinition p; return key != null && TryGetValue(key, out p) ? p : null; }
            set { base[key] = value; }
        }
        /// <summary>
        /// Keys the definition by its SystemName and replaces any entry with the same name, whereas
        /// the inherited Dictionary.Add(key, value) throws ArgumentException on a duplicate key; a
        /// null SystemName still throws ArgumentNullException from the base indexer.
        /// </summary>
        public void Add(PropertyDefinition def) { base[def.SystemName] = def; }
    }

    public partial class PropertyValue
    {
        public PropertyValue(IEntity entity, PropertyDefinition def, object value) { Entity = entity; PropertyDefinition = def; Value = value; }
        public IEntity Entity { get; private set; }
        public PropertyDefinition PropertyDefinition { get; private set; }
        public object Value { get; private set; }
    }

    public partial class PropertyValues
    {
        readonly List<PropertyValue> m_values = new List<PropertyValue>();
        public void Add(PropertyValue value) { m_values.Add(value); }
        public IEnumerable<PropertyValue> GetValues() { return m_values; }
        public object GetValue(IEntity entity, PropertyDefinition def)
        {
            return m_values.FirstOrDefault(v => v.Entity.EntityIterationId == entity.EntityIterationId && v.PropertyDefinition.Id == def.Id)?.Value;
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>Supplies property definitions and values for one kind of explorer object. The plain
    /// provider reads a value as the public property of the contained object named by the system name.</summary>
    public partial class PropertyProvider
    {
        PropertyDefinitionDictionary m_definitions;

        public PropertyProvider() { DefinitionProvider = this; ValueProvider = this; }
        public PropertyProvider(string name, IEnumerable<PropertyDefinition> definitions) : this()
        {
            Name = name;
            m_definitions = new PropertyDefinitionDictionary();
            foreach (var d in definitions) m_definitions.Add(d);
        }

        public string Name { get; set; }
        public PropertyProvider DefinitionProvider { get; set; }
        public PropertyProvider ValueProvider { get; set; }
        public PropertyProvider SearchProvider { get; set; }
        public List<PropertyProvider> Providers { get; } = new List<PropertyProvider>();

        /// <summary>The list the definitions are built into.</summary>
        protected PropertyDefinitionDictionary PropertyList { get; set; } = new PropertyDefinitionDictionary();

        public PropertyDefinitionDictionary Definitions { get { return m_definitions ?? (m_definitions = InitiPropertyDefinitionDictionary()); } }

        protected virtual PropertyDefinitionDictionary InitiPropertyDefinitionDictionary() { return PropertyList; }

        public virtual Type GetPersistentGridStateType(string context) { return typeof(GridState); }

        /// <summary>Fills results[explorerObject] with a Hashtable of system name to value.</summary>
        public virtual void GetExplorerObjectProperties(IEnumerable explorerObjects, IEnumerable properties, Hashtable results)
        {
            foreach (IExplorerObject eo in explorerObjects)
            {
                var hash = results[eo] as Hashtable ?? new Hashtable();
                results[eo] = hash;
                foreach (PropertyDefinition def in properties)
                {
                    object source = eo.ContainedObject ?? eo;
                    var prop = source.GetType().GetProperty(def.SystemName) ?? eo.GetType().GetProperty(def.SystemName);
                    if (prop != null) hash[def.SystemName] = prop.GetValue(prop.DeclaringType.IsInstanceOfType(source) ? source : eo, null);
                }
            }
        }

        public PropertyRetrievalValues GetPropertyValues(PropertyRetrievalArguments args)
        {
            var results = new Hashtable();
            GetExplorerObjectProperties(args.ExplorerObjects, args.Properties, results);
            return new PropertyRetrievalValues(args.ExplorerObjects, results);
        }

        public partial class PropertyRetrievalArguments
        {
            public PropertyRetrievalArguments(IEnumerable<IExplorerObject> explorerObjects, IEnumerable<PropertyDefinition> properties)
            {
                ExplorerObjects = explorerObjects.ToList();
                Properties = properties.ToList();
            }
            public List<IExplorerObject> ExplorerObjects { get; private set; }
            public List<PropertyDefinition> Properties { get; private set; }
        }

        public partial class PropertyRetrievalValues
        {
            readonly Hashtable m_results;
            public PropertyRetrievalValues(IEnumerable<IExplorerObject> objects, Hashtable results) { ExplorerObjects = objects.ToList(); m_results = results; }
            public List<IExplorerObject> ExplorerObjects { get; private set; }
            public ICollection GetValueKeys(IExplorerObject obj) { return (m_results[obj] as Hashtable)?.Keys ?? new ArrayList(); }
            public object GetValue(IExplorerObject obj, string systemName) { return (m_results[obj] as Hashtable)?[systemName]; }
        }
    }

    public partial class PropertyManager
    {
        readonly Dictionary<Type, PropertyProvider> m_providers = new Dictionary<Type, PropertyProvider>();
        public void Register(Type explorerObjectType, PropertyProvider provider) { m_providers[explorerObjectType] = provider; }
        public PropertyProvider GetProviderCache(Type explorerObjectType) { PropertyProvider p; return m_providers.TryGetValue(explorerObjectType, out p) ? p : null; }
        public PropertyProvider GetProviderCopy(Type explorerObjectType) { return GetProviderCache(explorerObjectType); }
    }

    /// <summary>A saved grid layout: the columns in order (a negative Index is a hidden column) and
    /// per-column setup.</summary>
    public partial class GridState : PersistentObject
    {
        public partial class GridColumnData
        {
            public GridColumnData() { }
            public GridColumnData(string propertyKey, int index) { PropertyKey = propertyKey; Index = index; }
            public string PropertyKey { get; set; }
            public int Index { get; set; }
            public int Width { get; set; } = 100;
        }

        public partial class ColumnMetaData
        {
            public System.Windows.Forms.ImageList ExplorerImageList { get; set; }
        }

        public List<GridColumnData> Columns { get; set; } = new List<GridColumnData>();
        public Hashtable ColumnSetupInfo { get; } = new Hashtable();
    }
}
