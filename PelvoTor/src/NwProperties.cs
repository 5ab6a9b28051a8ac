using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Autodesk.Revit.Exceptions;
using System.Runtime.CompilerServices;

namespace PelvoTor
{
    /// <summary>
    /// NwProperties encapsulates the conversions from Revit to Pelvotor; it converts a Revit set of elements into a Pelvotor set of properties.
    /// </summary>
    partial class NwProperties : IDisposable
    {
        public bool resolved;

        /// <summary>
        /// Carries a list of property name/Element id pairs.
        /// </summary>
        private List<ElementItem> m_element_ids;
        private ElementId m_type_id;

        /// <summary>
        /// The Revit level that this element lives on.  (we don't export data for levels).
        /// </summary>
        private ElementId m_level_id;
        private bool m_isTypeObj;
        /// <summary>
        /// Maps the property name to a NamedData object.
        /// </summary>
        private IDictionary<string, NamedData> m_all_props;

        /// <summary>
        /// A dictionary of "builtinparam"/NamedData pairs.
        /// </summary>
        private IDictionary<BuiltInParameter, NamedData> m_builtin_props;

        /// <summary>
        /// A dictionary of "IfcTab" to a list of NamedData objects.
        /// </summary>
        private IDictionary<string, List<NamedData>> m_common_data;

        /// <summary>
        /// Describes a set of URL's attached to the model.
        /// </summary>
        private IList<URLParameter> m_urls;

        /// <summary>
        /// Extract the classname from the model?  This contributes to clutter in the file and should only be true in special circumstances.
        /// </summary>
        private static bool s_extract_classname;

        unsafe public NwProperties(IEnumerable<Parameter> @params, Autodesk.Revit.DB.Document doc)
        {
            // Sorted by private name, so properties are listed in a stable order and
            // BuildPropertySet visits them in key order.
            this.m_all_props = new SortedDictionary<string, NamedData>();
            this.m_builtin_props = new Dictionary<BuiltInParameter, NamedData>();
            this.m_element_ids = new List<ElementItem>();
            this.m_common_data = new SortedDictionary<string, List<NamedData>>();
            this.m_isTypeObj = false;
            this.resolved = false;
            // The parameters must be processed before the IFC check, because that check scans the
            // properties this fills.
            this.ProcessParameters(@params, doc);
            this.CheckForCommonIFCProperties();
        }

        unsafe public NwProperties(Autodesk.Revit.DB.Element element)
        {
            this.m_all_props = new SortedDictionary<string, NamedData>();
            this.m_builtin_props = new Dictionary<BuiltInParameter, NamedData>();
            this.m_element_ids = new List<ElementItem>();
            this.m_common_data = new SortedDictionary<string, List<NamedData>>();
            // Stored so the element's type can be looked up later; type objects are flagged so
            // they can be treated differently from instances.
            this.m_type_id = element.GetTypeId();
            this.m_isTypeObj = element is ElementType;
            this.resolved = false;
            Autodesk.Revit.DB.Document document = element.Document;
            this.ProcessParameters(element.GetOrderedParameters(), document);
            this.CheckForCommonIFCProperties();
        }

        public NwProperties(bool isTypeObj)
        {
            this.m_all_props = new SortedDictionary<string, NamedData>();
            this.m_builtin_props = new Dictionary<BuiltInParameter, NamedData>();
            this.m_element_ids = new List<ElementItem>();
            this.m_common_data = new SortedDictionary<string, List<NamedData>>();
            this.m_isTypeObj = isTypeObj;
            this.resolved = false;
        }

        private void DisposeManaged()
        {
            this.ReleaseProperties();
        }

        /// <summary>
        /// Only m_all_props entries are disposed; m_common_data holds the same NamedData objects,
        /// so clearing it without disposing avoids freeing them twice.
        /// </summary>
        private void ReleaseProperties()
        {
            foreach (KeyValuePair<string, NamedData> allProp in this.m_all_props)
            {
                NamedData namedData = allProp.Value;
                if (namedData != null)
                    namedData.Dispose();
            }
            this.m_all_props.Clear();
            this.m_common_data.Clear();
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.DisposeManaged();
            else
                this.ReleaseProperties();
        }

        ~NwProperties()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public bool IsEmpty()
        {
            // Empty means no properties at all; element ids and URLs are not counted.
            bool flag = !this.m_all_props.Any<KeyValuePair<string, NamedData>>();
            GC.KeepAlive(this);
            return flag;
        }

        /// <summary>
        /// Adds an element item to this object.
        /// </summary>
        public void AddElemId(ElementItem propElement)
        {
            this.m_element_ids.Add(propElement);
            GC.KeepAlive(this);
        }

        /// <summary>
        ///  Returns the element items attached to this object.
        /// </summary>
        /// <returns></returns>
        public List<ElementItem> GetElemIds()
        {
            return this.m_element_ids;
        }

        /// <summary>
        /// Returns the enumerator of the list of urls attached to this item.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<URLParameter> GetURLs()
        {
            // May be null when no URLs have been set.
            return this.m_urls;
        }

        /// <summary>
        /// Look for the property entity with the specified (Pelvotor internal) property name.
        /// Returns null if the property name is not present. Otherwise,
        /// return a NamedData object which can be inspected for its contents.
        /// </summary>
        public NamedData GetValue(string propertyName)
        {
            NamedData valueResult = null;
            this.m_all_props.TryGetValue(propertyName, out valueResult);
            GC.KeepAlive(this);
            return valueResult;
        }

        /// <summary>
        /// Return a specific string value set, if present and of type string, for a named Revit BuiltInParameter.  Otherwise, return null.
        /// </summary>
        unsafe public string GetStringValue(BuiltInParameter param)
        {
            NamedData namedData = null;
            if (this.m_builtin_props.TryGetValue(param, out namedData))
            {
                // Assumes the stored datum holds a string; the built-in map is checked only for
                // presence, not type.
                string str = new string(Module1.LiNwcDataGetWideString(*(LcNwcData__Handle**)namedData.m_data));
                GC.KeepAlive(this);
                return str;
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Return a specific string value, if they native property name has been exported.
        /// </summary>
        unsafe public string GetStringValue(string propertyName)
        {
            NamedData namedData = this.GetValue(propertyName);
            if (namedData != null)
            {
                string str = new string(Module1.LiNwcDataGetWideString(*(LcNwcData__Handle**)namedData.m_data));
                GC.KeepAlive(this);
                return str;
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Return a read-only view of the properties, keyed by property name.
        /// </summary>
        public IReadOnlyDictionary<string, NamedData> GetProperties()
        {
            // A wrapper over the live map, so later additions show through it, and the NamedData
            // objects it exposes are still mutable.
            return new ReadOnlyDictionary<string, NamedData>(this.m_all_props);
        }

        /// <summary>
        /// Set the level that this element lives on.
        /// </summary>
        public void SetLevel(ElementId level)
        {
            this.m_level_id = level;
        }

        /// <summary>
        /// Return the level that the element lives on.
        /// </summary>
        public ElementId GetLevel()
        {
            return this.m_level_id;
        }

        /// <summary>
        /// Copies a set of properties from m_all_props to a new set; the new set is set to a particular tab.
        /// </summary>
        private void BuildPropertySet(string setName, string setNameMatcher, string tabName)
        {
            // The tab list is created lazily, so a set with no matching properties adds no empty
            // tab.
            bool flag = this.m_common_data.ContainsKey(tabName);
            foreach (KeyValuePair<string, NamedData> allProp in this.m_all_props)
            {
                string key = allProp.Key;
                if (key.Contains(setName))
                {

                        // A key ending in the matcher is named with the suffix already on it; the
                        // public name loses the matcher, e.g. "Width" plus matcher gives "Width".
                        // The private name is left as it is.
                        if (key.EndsWith(setNameMatcher))
                        {
                            if (!flag)
                            {
                                this.m_common_data.Add(tabName, new List<NamedData>());
                                flag = true;
                            }
                            NamedData namedData = allProp.Value;
                            string publicName = namedData.m_public_name;
                            string str = publicName.EndsWith(setNameMatcher) ? publicName.Substring(0, publicName.Length - setNameMatcher.Length) : publicName;
                            namedData.m_public_name = str;
                            // Marking the datum assigned records that it now belongs to a tab.
                            namedData.m_assigned = true;
                            this.m_common_data[tabName].Add(namedData);
                        }
                        else if (key.StartsWith(setName + "."))
                        {
                            if (!flag)
                            {
                                this.m_common_data.Add(tabName, new List<NamedData>());
                                flag = true;
                            }
                            NamedData namedData = allProp.Value;
                            string str1 = namedData.m_public_name.Substring(setName.Length + 1);
                            namedData.m_public_name = str1;

                            ForgeTypeId group = GroupTypeId.Ifc;
                            string str2 = str1 + setNameMatcher;

                            namedData.m_private_name = NamedData.BuildInternalName(str2, group);
                            namedData.m_assigned = true;
                            this.m_common_data[tabName].Add(namedData);
                        }
                    
                }
            }
            GC.KeepAlive(this);
        }

        unsafe private void AddData(NwcData* data, Definition def)
        {
            NamedData namedData = new NamedData(data);
            namedData.SetName(def);
            this.AddPropertyInt(namedData);
        }

        unsafe private void InsertClassificationData(
          string tab,
          string public_name,
          string private_name,
          std.NativeValue* value,
          NamedData baseItem)
        {
            if (!this.m_common_data.ContainsKey(tab))
                this.m_common_data.Add(tab, new List<NamedData>());
            NamedData namedData = baseItem.Clone();
            namedData.m_public_name = public_name;
            // The suffix is appended to the base item's private name; if the result already exists
            // in m_all_props, Add throws.
            namedData.m_private_name += private_name;
            NwcData* data = namedData.m_data;
            char* wideString = Module1.c_str((std.NativeString*)value);
            // Writes into the clone's own copy of the data, leaving the base item's value as it was.
            Module1.LiNwcDataSetWideString(*(LcNwcData__Handle**)data, wideString);
            namedData.m_assigned = true;
            this.m_all_props.Add(namedData.m_private_name, namedData);
            this.m_common_data[tab].Add(namedData);
            GC.KeepAlive(this);
        }
    }
}
