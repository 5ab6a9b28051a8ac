// The missing logic of the exporter: the maps' interface, the consumer of IFC entities, the
// write-out steps, and the export entry that sets them going.
global using NwcData = LcNwcData;
global using NwcNode = LcNwcNode;
global using PerTabProperties = PelvoTor23.PerTabProperties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PelvoTor23")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TestsExporter")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

// Namespaces of the product's native modules that this part imports but takes nothing from.
namespace lcldb { }
namespace lcldnew { }
namespace lcldTranslator { }
namespace lcldprim { }
namespace lcarrdblite { }
namespace lcultilities { }
namespace lclgeom { }
namespace V12.DataModel { }
namespace System.Buffers { }
namespace Revit.IFC.Export.Exporter { }
namespace Revit.IFC.Export.Exporter.PropertySet { }
namespace Revit.IFC.Common.Utility { }
namespace Revit.IFC.Import.Core { }
namespace Revit.IFC.Import.Data { }

namespace PelvoTor
{
    /// <summary>How an element shows in the scene: shown, hidden, or left out.</summary>
    internal enum eHiddenObjectOption { show, hide, ignore, Default = show, Invisible = hide }

    internal partial class ElementInfo
    {
        /// <summary>Room and space volumes are written but hidden, as they would cover the model.</summary>
        void isNeedToHide()
        {
            // Category names are compared exactly as written, so a category with any other name or
            // casing is left untouched. This only ever switches an element to hidden; it never
            // sets it back to shown.
            if (m_category == "Rooms" || m_category == "Spaces" || m_category == "Areas")
                m_visibility = eHiddenObjectOption.hide;
        }

        /// <summary>
        /// Both a missing type object and a type without a family name give an empty string, so
        /// callers never receive null here.
        /// </summary>
        public string GetFamily() { return m_type_obj?.FamilyName ?? ""; }
    }
}

namespace PelvoTor
{
    unsafe partial class NamedData
    {
        /// <summary>Takes ownership of a one-pointer slot holding a datum.</summary>
        public NamedData(NwcData* data)
        {
            // The NamedData now owns the slot and its datum: ReleaseData destroys both, so the
            // caller must not free the slot itself.
            m_data = data;
        }

        /// <summary>
        /// Frees what the constructor or CopyData took over: first the native datum whose handle
        /// sits in the slot, then the 8-byte slot.
        /// </summary>
        void ReleaseData()
        {
            // Setting the pointer to null afterwards makes a second release do nothing instead of
            // freeing the slot twice.
            if (m_data != null)
            {
                // The handle is read out of the slot before the slot is freed on the next line;
                // swapping the two calls would read freed memory.
                Module1.LiNwcDataDestroy(*(LcNwcData__Handle**)m_data);
                Module1.delete(m_data, 8);
                m_data = null;
            }
        }

        /// <summary>A new slot holding a copy of the datum, so a clone's value is its own.</summary>
        static NwcData* CopyData(NwcData* from)
        {
            // A clone of a NamedData that holds no datum also holds none.
            if (from == null) return null;
            // The fresh slot is the same 8 bytes that ReleaseData frees, and it receives a new
            // datum copied from the source handle, so releasing either NamedData leaves the other
            // intact.
            var data = (NwcData*)Module1.@new(8);
            *(LcNwcData__Handle**)data = Module1.LiNwcDataCreateCopy(*(LcNwcData__Handle**)from);
            return data;
        }
    }

    partial class NwProperties
    {
        /// <summary>
        /// Each parameter with a value becomes a datum named after its definition; element ids are
        /// kept as element items and URL parameters as URLs.
        /// </summary>
        unsafe void ProcessParameters(IEnumerable<Parameter> @params, Document doc)
        {
            // Each parameter is turned into at most one entry, either an element item or a native
            // datum.
            foreach (Parameter p in @params)
            {
                // Parameters that are null, have no value or lack a definition produce nothing,
                // neither an element item nor a datum.
                if (p == null || !p.HasValue || p.Definition == null)
                    continue;
                // Element id parameters are kept as ids and skip the native datum path entirely,
                // so no slot is allocated for them.
                if (p.StorageType == StorageType.ElementId)
                {
                    m_element_ids.Add(new ElementItem(p.Definition.Name, p.AsElementId()));
                    continue;
                }
                // Slot and datum are allocated together here; ownership of both passes to AddData
                // at the end of the loop body.
                var data = (NwcData*)Module1.@new(8);
                var handle = Module1.LiNwcDataCreate();
                *(LcNwcData__Handle**)data = handle;
                // String values become wide strings and doubles become floats; every other storage
                // type, including Integer, is read with AsInteger and stored as a 32-bit integer.
                switch (p.StorageType)
                {
                    case StorageType.String:
                        // The fixed statement pins the string only for the duration of the native
                        // call that stores it.
                        fixed (char* s = p.AsString()) Module1.LiNwcDataSetWideString(handle, s);
                        break;
                    case StorageType.Double:
                        Module1.LiNwcDataSetFloat(handle, p.AsDouble());
                        break;
                    default:
                        Module1.LiNwcDataSetInt32(handle, p.AsInteger());
                        break;
                }
                // The model URL parameter is recorded twice: in the URL list, created on first
                // use, and as an ordinary string datum by the AddData call below.
                if ((p.Definition as InternalDefinition)?.BuiltInParameter == BuiltInParameter.ALL_MODEL_URL)
                    (m_urls ?? (m_urls = new List<URLParameter>())).Add(new URLParameter(p.Definition.Name, p.AsString()));
                // The datum is named after the parameter's definition, which is handed over with
                // it.
                AddData(data, p.Definition);
            }
        }

        /// <summary>
        /// Properties are keyed by their private name, except those of the IFC group, which keep
        /// their IFC property name (such as "IfcName" or "Pset_WallCommon.IsExternal") as the
        /// internal name that the IFC lookups ask for. A later datum under the same key is dropped.
        /// </summary>
        void AddPropertyInt(NamedData data)
        {
            // The key selects the lookup name: a datum in the IFC group with public name "IfcName"
            // is stored under "IfcName" whatever its private name is, while any other datum is
            // stored under its private name.
            string key = Equals(data.m_paramGroup, GroupTypeId.Ifc) ? data.m_public_name : data.m_private_name;
            // The first datum under a key wins. The later one is disposed here, freeing its native
            // slot, so the caller must not use it after this call.
            if (m_all_props.ContainsKey(key))
            {
                data.Dispose();
                return;
            }
            // Records the insertion position: the first stored datum gets 0, the next 1, and so
            // on.
            data.m_prop_order = m_all_props.Count;
            m_all_props.Add(key, data);
            // The built-in index keeps only the first datum for each built-in parameter, and
            // INVALID is never indexed, although every non-duplicate datum still goes into
            // m_all_props.
            if (data.m_param != BuiltInParameter.INVALID && !m_builtin_props.ContainsKey(data.m_param))
                m_builtin_props.Add(data.m_param, data);
        }

        /// <summary>
        /// IFC property sets ("Pset_WallCommon.IsExternal", or "IsExternal[Pset_WallCommon]") are
        /// gathered on a tab named after the set.
        /// </summary>
        internal void CheckForCommonIFCProperties()
        {
            // Traces: "IsExternal[Pset_WallCommon]" is cut after the last '[' and trimmed of ']'
            // to "Pset_WallCommon"; "Pset_WallCommon.IsExternal" passes the prefix test and is cut
            // at its first '.' to "Pset_WallCommon"; Distinct then merges the two. Keys starting
            // with neither "Pset_" nor "Qto_" are dropped.
            var sets = m_all_props.Keys.Select(k => k.EndsWith("]") && k.Contains("[") ? k.Substring(k.LastIndexOf('[') + 1).TrimEnd(']') : k)
                .Where(k => k.StartsWith("Pset_") || k.StartsWith("Qto_"))
                .Select(k => k.Contains(".") ? k.Substring(0, k.IndexOf('.')) : k).Distinct().ToList();
            // Each set name is passed three times: once as is, once in its bracketed form
            // ("[Pset_WallCommon]") and once as the tab name.
            foreach (var set in sets)
                BuildPropertySet(set, "[" + set + "]", set);
        }

        /// <summary>Adds a datum, or replaces nothing when its key is taken.</summary>
        public void AddProperty(NamedData data)
        {
            // Same rule as AddPropertyInt: when the key is taken, the given datum is disposed
            // rather than stored.
            AddPropertyInt(data);
        }

        /// <summary>A string property under the given internal name.</summary>
        public unsafe void AddProperty(string name, string value, ForgeTypeId group)
        {
            // Builds a fresh slot and datum that the NamedData created below takes over.
            var data = (NwcData*)Module1.@new(8);
            *(LcNwcData__Handle**)data = Module1.LiNwcDataCreate();
            fixed (char* v = value) Module1.LiNwcDataSetWideString(*(LcNwcData__Handle**)data, v);
            // Public and private names are both set to the given name, so the datum is stored
            // under that name whatever the group is; with INVALID it stays out of the built-in
            // index.
            var named = new NamedData(data) { m_public_name = name, m_private_name = name, m_param = BuiltInParameter.INVALID, m_paramGroup = group };
            AddPropertyInt(named);
        }

        /// <summary>
        /// Returns the live dictionary from tab name to its data, so changes made by callers show
        /// in this object.
        /// </summary>
        public IDictionary<string, List<NamedData>> GetCommonData() { return m_common_data; }
    }
}

namespace PelvoTor
{
    internal partial class LcRevitLoad
    {
        /// <summary>The loader of the running export, which module unload uninitialises.</summary>
        internal static LcRevitLoad Current { get; set; }
    }
}

namespace PelvoTor
{
    /// <summary>What a group tree holds: an instance, a level's layer, mixed or no longer valid content.</summary>
    internal enum GroupTreeType { Instance, MIXED, INVALID, LayerTree }

    /// <summary>Map from elements (and element ids within a document) to data owned by the map.</summary>
    internal interface IElementMap<T> : IDisposable where T : IDisposable
    {
        /// <summary>
        /// Values must be IDisposable because the map owns them and releases them when it is itself
        /// disposed.
        /// </summary>
        void Add(Element ele, T val);
        void Add(ElementId eleId, Document document, T val);
        /// <summary>
        /// Both lookups take the value by ref, so callers declare and initialise the variable
        /// before the call.
        /// </summary>
        bool TryGetValue(Element ele, ref T val);
        bool TryGetValue(ElementId eleId, Document document, ref T val);
    }

    /// <summary>The group trees that share one IFC GUID, told apart by name.</summary>
    internal interface ItemGroupTreeSet
    {
        /// <summary>
        /// Several group trees can share one IFC GUID; the name given here is what Find later
        /// matches against.
        /// </summary>
        void Add(GroupTree node, string name);
        GroupTree Find(string name);
    }

    /// <summary>An element as the IFC translator hands it over: its type, geometry, placement and parameters.</summary>
    internal interface IElement
    {
        void SetType(IElement eleType);
        /// <summary>
        /// Geometry shared through a type: the type element that carries the symbol geometry, plus
        /// the instance's own transform, as Translate passes them.
        /// </summary>
        void SetGeometry(IElement geomInstEle, Transform transform);
        /// <summary>
        /// Geometry that belongs to the element itself, outside any symbol instance.
        /// </summary>
        void SetGeometry(IList<GeometryObject> geoms);
        void SetTransform(Transform transform);
        void AddParameter(Int32 parameterSetId, String parameterName, ElementId parameterValue);
    }
}

namespace PelvoTor
{
    /// <summary>
    /// Receives the document's elements as IFC entities, and writes them as a building holding its
    /// storeys and their elements, with the containers and systems as selection sets.
    /// </summary>
    internal unsafe partial class Consumer
    {
        /// <summary>
        /// Created lazily by GetConsumer and kept for the whole process; CleanUp empties its
        /// contents but keeps the instance.
        /// </summary>
        static Consumer s_consumer;
        /// <summary>
        /// Every element in the order it was added: the building first, then the types, then the
        /// entities. The consumer owns them and disposes them in CleanUp.
        /// </summary>
        readonly List<ConsumerElement> m_elements = new List<ConsumerElement>();
        /// <summary>
        /// Several elements can share one IFC GUID, so each GUID maps to a list kept in the order
        /// the elements were added.
        /// </summary>
        readonly Dictionary<string, List<ConsumerElement>> m_byGuid = new Dictionary<string, List<ConsumerElement>>();

        /// <summary>
        /// The first call creates the consumer and every later call returns that same instance.
        /// </summary>
        public static Consumer GetConsumer() => s_consumer ?? (s_consumer = new Consumer());

        /// <summary>
        /// Three phases: translate the elements, process their geometry and parent them into the
        /// hierarchy, then write the scene and the selection sets.
        /// </summary>
        public void ProcessItems(Document doc, LcNwcScene__Handle* scene)
        {
            // Reads the progress from ExporterStates, so ExporterStates.Begin must have run before
            // this method.
            var progress = ExporterStates.GetProgress();
            // The building gets id 0 and category -1, and the document title is passed both in the
            // GUID position and as its name; since no element is passed, its only parameter is
            // IfcName.
            var building = Add(new BuildingElement(0, doc.Title, "IfcBuilding", -1), doc.Title);
            var types = new Dictionary<long, TypeElement>();
            // Only types with a category are kept. They are registered before any entity so that
            // Translate can link each instance to its type by id.
            foreach (var e in doc.Elements.OfType<ElementType>().Where(t => t.Category != null))
                types.Add(e.Id.Value, (TypeElement)Add(new TypeElement((int)e.Id.Value, GuidOf(e), "IfcTypeObject", e.Category.Id.Value), e.Name, e));
            // Progress is checked before each element, so a cancel stops the loop between two
            // elements.
            foreach (var e in doc.Elements.Where(IsEntity))
            {
                if (!progress.GetKeepGoing()) break;
                // Worked example: with a guess of 200 items and 50 elements added, the fraction is
                // 50 / 200 = 0.25; once the count passes the guess, say at 300, it becomes 300 /
                // 301, so the fraction stays below 1.
                progress.SetProgress((double)m_elements.Count / Math.Max(ConsumerProcessor.GetItemsGuess(), m_elements.Count + 1));
                Translate(doc, e, types);
            }
            // After a cancel no geometry, hierarchy or scene output is produced; the elements
            // translated so far remain in m_elements until CleanUp.
            if (!progress.GetKeepGoing()) return;
            // The geometry processor lives until the selection sets have been written and is
            // disposed at the end of the block.
            using (var geometry = new GeometryProcessor(doc))
            {
                // Geometry is processed for every element, the building and the types included.
                foreach (var element in m_elements) element.Process(geometry);
                var hierarchy = new HierarchyBuilder(this, m_elements);
                // Only elements that still lack a parent are placed here; the building and type
                // objects are never placed under anything.
                foreach (var element in m_elements.Where(x => x != building && !x.IsTypeObj() && x.GetParent() == null))
                {
                    string container = element.GetPropertyString("IfcSpatialContainer");
                    string containerGuid = element.GetPropertyString("IfcSpatialContainer GUID");
                    // The container GUID is tried first and the container name only when no GUID
                    // was recorded; an element with neither gets null.
                    var parent = containerGuid != null ? hierarchy.GetContainerByGuid(containerGuid, container, false)
                        : container != null ? hierarchy.GetContainer(container, false) : null;
                    // Example: a wall whose level was recorded as container goes under that
                    // level's storey, while an element with no container, or one the hierarchy
                    // cannot find, goes straight under the building.
                    element.SetParent(parent ?? building);
                }
                // The scene nodes are created here, and the selection sets below are built
                // afterwards because ElementSet.Build skips items that have no node yet.
                building.AddToScene(scene);
                var sets = new SelectionSetBuilder(this, hierarchy, m_elements);
                sets.BuildSets();
                // The sets are only written to the scene once all of them have been built.
                sets.WriteSets(scene);
            }
        }

        /// <summary>Model elements and levels are entities; views, materials, links and imports are not.</summary>
        static bool IsEntity(Element e) =>
            e.Category != null && !(e is ElementType) && !(e is View) && !(e is Material) && !(e is RevitLinkInstance) && !(e is ImportInstance) && !(e is Grid);

        /// <summary>Stands in for the IFC translator: hands one element over through IElement.</summary>
        void Translate(Document doc, Element e, Dictionary<long, TypeElement> types)
        {
            // The wrapper supplies the element's name, IFC class and hidden state.
            var info = new ElementInfo(e);
            ConsumerElement element;
            // Levels become storeys and return early: they get no type, geometry or container of
            // their own.
            if (e is Level level)
            {
                element = Add(new LevelElement((int)e.Id.Value, GuidOf(e), "IfcBuildingStorey", e.Category.Id.Value), info.GetName(), e);
                // Invariant culture keeps '.' as the decimal separator whatever the machine's
                // locale, so an elevation of 3.5 is stored as "3.5".
                element.AddInternalParameter("IfcElevation", BuiltInParameter.INVALID, level.Elevation.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            // The IFC class reported by the wrapper wins. Without one, spatial elements such as
            // rooms become IfcSpace and every other element becomes IfcBuildingElementProxy.
            string ifcClass = info.GetIfcClass() ?? (e is SpatialElement ? "IfcSpace" : "IfcBuildingElementProxy");
            // A hidden element is marked Invisible, which Build turns into a hidden node.
            element = Add(new ConsumerElement((int)e.Id.Value, GuidOf(e), ifcClass, e.Category.Id.Value, false,
                info.isHidden() ? eHiddenObjectOption.Invisible : eHiddenObjectOption.Default), info.GetName(), e);
            // Only an element whose LevelId resolves to a Level gets container parameters; the
            // rest fall back to the building in ProcessItems.
            if (doc.GetElement(e.LevelId) is Level host)
            {
                element.AddInternalParameter("IfcSpatialContainer", BuiltInParameter.INVALID, host.Name);
                // The level's GUID comes from the same GuidOf as its storey's own registration, so
                // GetContainerByGuid can match it against m_byGuid.
                element.AddInternalParameter("IfcSpatialContainer GUID", BuiltInParameter.INVALID, GuidOf(host));
            }
            // The type link is made only for types registered in ProcessItems, which are the types
            // that have a category.
            if (types.TryGetValue(e.GetTypeId().Value, out TypeElement type))
                element.SetType(type);
            // The geometry is read with the options held in the export state.
            var geometry = e.get_Geometry(ExporterStates.GetStates().Detail).ToList();
            foreach (var instance in geometry.OfType<GeometryInstance>())
            {
                // Symbol geometry is attached only for symbols that are registered types;
                // instances of any other symbol add nothing.
                if (types.TryGetValue(instance.GetSymbolGeometryId().Value, out TypeElement symbol))
                {
                    // The symbol's geometry is stored once, by the first instance that reaches it;
                    // every later instance reuses it and adds only its own transform.
                    if (symbol.GetVisuals() == null)
                        symbol.SetGeometry(instance.GetSymbolGeometry().ToList());
                    element.SetGeometry(symbol, instance.Transform);
                }
            }
            // The rest of the geometry, everything except symbol instances, is attached to the
            // element directly; an element made only of instances passes an empty list.
            element.SetGeometry(geometry.Where(g => !(g is GeometryInstance)).ToList());
        }

        /// <summary>
        /// Adds IfcName first, then each string parameter that has a value; non-string parameters
        /// are not copied. A parameter whose key is already taken is dropped by AddPropertyInt.
        /// </summary>
        ConsumerElement Add(ConsumerElement element, string name, Element from = null)
        {
            element.AddInternalParameter("IfcName", BuiltInParameter.INVALID, name);
            if (from != null)
                foreach (var p in from.GetOrderedParameters().Where(p => p.StorageType == StorageType.String && p.HasValue))
                    element.AddInternalParameter(p.Definition.Name, (p.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID, p.AsString());
            m_elements.Add(element);
            // Elements without an IFC GUID stay in m_elements but cannot be found by GUID.
            string guid = element.GetIfcGUID();
            if (guid != null)
            {
                if (!m_byGuid.TryGetValue(guid, out List<ConsumerElement> list))
                    m_byGuid.Add(guid, list = new List<ConsumerElement>());
                list.Add(element);
            }
            return element;
        }

        /// <summary>
        /// Uses the IFC GUID parameter when it exists and holds a string, otherwise the element's
        /// unique id.
        /// </summary>
        static string GuidOf(Element e) => e.get_Parameter(BuiltInParameter.IFC_GUID)?.AsString() ?? e.UniqueId;

        /// <summary>
        /// Disposes the elements this consumer owns and empties both collections, leaving the
        /// shared instance ready for the next load.
        /// </summary>
        public void CleanUp()
        {
            foreach (var element in m_elements) element.Dispose();
            m_elements.Clear();
            m_byGuid.Clear();
        }

        /// <summary>The element with this IFC GUID; among several, the one with the given name, else the first.</summary>
        public ConsumerElement GetElementByGUID(string guid, string name)
        {
            // A null GUID and an unknown GUID both give null.
            if (guid == null || !m_byGuid.TryGetValue(guid, out List<ConsumerElement> list)) return null;
            // Example: if elements "A" and then "B" share GUID g, asking for (g, "B") gives B,
            // while asking for (g, "C") or (g, null) gives A, the first one added.
            return (name == null ? null : list.FirstOrDefault(e => e.GetName() == name)) ?? list[0];
        }

        /// <summary>
        /// Returns the live list in insertion order, not a copy.
        /// </summary>
        internal IEnumerable<ConsumerElement> Elements() => m_elements;
    }

    partial class ConsumerElement
    {
        /// <summary>A string property of the IFC group under the given name.</summary>
        internal unsafe void AddInternalParameter(string name, BuiltInParameter bip, string value)
        {
            // A null value adds no property at all, rather than an empty one.
            if (value == null) return;
            // The slot and its datum pass to the NamedData below; if the key is already taken,
            // AddProperty disposes them.
            var data = (NwcData*)Module1.@new(8);
            *(LcNwcData__Handle**)data = Module1.LiNwcDataCreate();
            fixed (char* v = value) Module1.LiNwcDataSetWideString(*(LcNwcData__Handle**)data, v);
            var named = new NamedData(data);
            // Each internal parameter is put in the IFC group, so for AddPropertyInt it is keyed
            // by its public name.
            named.SetName(name, bip, GroupTypeId.Ifc);
            _props.AddProperty(named);
        }

        /// <summary>
        /// The node is null until Build has run.
        /// </summary>
        internal unsafe LcNwcGroup__Handle* GetNode() => _node;
        internal List<Representation> GetVisuals() => _visuals;

        /// <summary>
        /// The element's group: name and class, its IFC properties by tab and its type's, its GUID,
        /// then its representations.
        /// </summary>
        public virtual unsafe LcNwcGroup__Handle* Build()
        {
            // Build runs once per element: later calls return the node created by the first call
            // without changing it.
            if (_node != null) return _node;
            _node = Module1.LiNwcGroupCreate();
            var node = (LcNwcNode__Handle*)_node;
            // Example: a wall without a name, of class IfcWall and type "Generic - 200mm", is
            // named "IfcWall" and gets the class name "IfcWall: Generic - 200mm".
            Globals.Name(node, GetName() ?? _entityType, Globals.BuildPublicClassname(_entityType, GetTypeName()), _entityType);
            if (_visibility == eHiddenObjectOption.Invisible) Module1.LiNwcNodeSetHidden(node, true);
            // Properties that also sit on a property-set tab are left out of the "IFC" tab, so
            // each property is shown only once.
            var tabbed = new HashSet<NamedData>(_props.GetCommonData().Values.SelectMany(l => l));
            // When nothing is left for the tab, Attribute returns null and no empty tab is
            // attached.
            Globals.AttachAttribute(node, "IFC", _props.GetProperties().Values.Where(d => !tabbed.Contains(d)));
            foreach (var tab in _props.GetCommonData())
                Globals.AttachAttribute(node, tab.Key, tab.Value);
            // The type's properties go on their own tab and are not filtered against the tabs
            // above.
            if (_typeObj != null)
                Globals.AttachAttribute(node, "IFC Type", _typeObj._props.GetProperties().Values);
            // The GUID attribute is created from the IFC GUID only when none was set before.
            if (_guid == null && _ifcGuid != null)
                fixed (char* g = _ifcGuid) SetNwcGuid(Module1.LiNwcGuidCreate(g));
            if (_guid != null) Module1.LiNwcNodeAddAttribute(node, (LcNwcAttribute__Handle*)_guid);
            // Representations are attached last, after the node's name and attributes.
            if (_visuals != null) BuildVisuals();
            return _node;
        }
    }

    partial class CollectionElement
    {
        /// <summary>
        /// A collection has no id, no GUID and category -1; it is named after its public class
        /// name.
        /// </summary>
        public CollectionElement(string classNamePub, string classNamePriv, bool sortChildren)
            : base(0, null, classNamePriv, -1, false, eHiddenObjectOption.Default)
        {
            m_classNamePub = classNamePub;
            m_classNamePriv = classNamePriv;
            m_sortChildren = sortChildren;
            SetName(classNamePub);
        }
    }

    partial class BuildingElement
    {
        /// <summary>Storeys come first, in order of elevation.</summary>
        public override unsafe LcNwcGroup__Handle* Build()
        {
            // Sorting happens before base.Build, so the children are already in order when the
            // group is written.
            SortChildren(CompareByElevation);
            return base.Build();
        }
    }

    internal unsafe partial class GeometryGroup
    {
        /// <summary>The group's geometry, by material, as one node.</summary>
        public void Process(GeometryProcessor proc)
        {
            // Processing runs once: after the first call the geometry set exists and any later
            // call returns at once.
            if (m_geomSet != null) return;
            m_geomSet = new GeometrySet();
            // Each geometry object adds its triangles or lines to the set, grouped by material.
            foreach (var geom in m_geoms) proc.Process(geom, m_geomSet);
            // The set is turned into a single node for the whole group.
            m_geomGroup = m_geomSet.Build();
        }
    }

    internal unsafe partial class Representation
    {
        LcNwcNode__Handle* Geometry()
        {
            // A representation without its own geometry falls back to the geometry of the first
            // representation of its element; when neither exists, there is nothing to attach.
            var geometry = _geometry ?? _ele?.GetVisuals()?.FirstOrDefault()?.GetGeometry();
            return geometry == null ? null : geometry.Build();
        }

        /// <summary>
        /// Combines the outer and own placements; if either is null, the other is used alone. For
        /// example T.Multiply(R) applies the own placement R first and the outer T after it, and
        /// two nulls give null.
        /// </summary>
        Transform Placement(Transform transform) =>
            transform == null ? _transform : _transform == null ? transform : transform.Multiply(_transform);

        /// <summary>The geometry goes straight into the element's group, which takes the placement.</summary>
        public void AttachDirect(LcNwcGroup__Handle* node, Transform transform)
        {
            // A representation without geometry adds nothing to the group.
            var geometry = Geometry();
            if (geometry == null) return;
            var placement = Placement(transform);
            // An identity placement adds no transform attribute.
            if (placement != null && !placement.IsIdentity)
            {
                LcNwcTransform__Handle* t = Globals.Transform(placement);
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)node, (LcNwcAttribute__Handle*)t);
                // The transform handle created here is released right after it is attached.
                Module1.LiNwcAttributeDestroy((LcNwcAttribute__Handle*)t);
            }
            // The geometry node is added after the transform attribute.
            LcNwcGroup.AddNode(node, geometry);
        }

        /// <summary>The geometry goes into a group of its own, which takes the placement.</summary>
        public void AttachTo(LcNwcGroup__Handle* node, Transform transform)
        {
            // Checked first so that no empty group is created for a representation without
            // geometry.
            if (Geometry() == null) return;
            LcNwcGroup__Handle* group = Module1.LiNwcGroupCreate();
            AttachDirect(group, transform);
            LcNwcGroup.AddNode(node, group);
            // The local group handle is released once the group has been added to the parent.
            Module1.LiNwcGroupDestroy(group);
        }
    }

    internal partial class ElementSet
    {
        /// <summary>
        /// A selection set of this set's elements, or, when it holds sub-sets, a folder of them
        /// (with its own elements first).
        /// </summary>
        public unsafe LcNwcSavedSet__Handle* Build()
        {
            // The set is named after the last entry of its path: for example {"IFC", "Containers",
            // "Level 1"} gives "Level 1", and a set without a path is named "IFC".
            string name = m_saved_set_path?.LastOrDefault() ?? "IFC";
            // An empty set returns null, and a folder skips its null children, so no empty sets
            // are written.
            if (m_items.Count == 0 && m_subSets.Count == 0) return null;
            LcNwcSavedSet__Handle* set;
            fixed (char* n = name) set = Module1.LiNwcSelectionSetCreate(n);
            // Items that have no scene node, because they were never built, are left out.
            foreach (var item in m_items.Where(i => i.GetNode() != null))
                Module1.LiNwcSelectionSetAddNode(set, (LcNwcNode__Handle*)item.GetNode());
            // A set without sub-sets is returned as a plain selection set and not as a folder.
            if (m_subSets.Count == 0) return set;
            LcNwcSavedSet__Handle* folder;
            fixed (char* n = name) folder = Module1.LiNwcSavedFolderCreate(n);
            // The set of the folder's own elements goes in first, and only when it has any; its
            // local handle is released in either case.
            if (m_items.Count > 0) Module1.LiNwcSavedFolderAddItem(folder, set);
            Module1.LiNwcSavedSetDestroy(set);
            // Sub-sets are built recursively, each becoming a set or a folder of its own.
            foreach (var sub in m_subSets)
            {
                var child = sub.Build();
                if (child == null) continue;
                Module1.LiNwcSavedFolderAddItem(folder, child);
                Module1.LiNwcSavedSetDestroy(child);
            }
            return folder;
        }
    }

    internal partial class SelectionSetBuilder
    {
        /// <summary>Sets of the elements by spatial container, by system and by presentation layer.</summary>
        public void BuildSets()
        {
            // The root set carries the path {"IFC"}, which also names the sets that have no path
            // of their own.
            m_rootSet = new ElementSet(ElementSet.SetType.None, new[] { "IFC" });
            // One element can join up to three sets, one each for its container, its system and
            // its layer; a property that is null adds nothing.
            foreach (var item in m_items)
            {
                string container = item.GetPropertyString("IfcSpatialContainer");
                if (container != null) AddToSelectionSet(item, ElementSet.SetType.Container, container, "Containers");
                string system = item.GetPropertyString("IfcSystem");
                if (system != null) AddToSelectionSet(item, ElementSet.SetType.System, system, "Systems");
                string layer = item.GetPropertyString("IfcPresentationLayer");
                if (layer != null) AddToSelectionSet(item, ElementSet.SetType.Layer, layer, "Layers");
            }
        }
    }
}

namespace PelvoTor
{
    /// <summary>The conversion options of a load: bounding boxes and axes kept or not, and the export scale.</summary>
    internal struct LcIFCRCEParameters
    {
        public bool bbox;
        public bool axis;
        public double scale;
        /// <summary>
        /// The scale is returned unchanged; ExportContext uses it as its highest level of detail.
        /// </summary>
        public double exportScale() => scale;
    }

    /// <summary>The state of the running export: materials and properties, progress, options, warnings.</summary>
    internal static unsafe class ExporterStates
    {
        /// <summary>
        /// Static state shared by every part of one export; Begin replaces it at the start of each
        /// load.
        /// </summary>
        static StateDictionary s_states;
        static RevitProgress s_progress;
        /// <summary>
        /// Points at the parameters held by Load, so it is meaningful only while that Load is
        /// running.
        /// </summary>
        static LcIFCRCEParameters* s_parameters;
        /// <summary>
        /// A single warnings object is reused across exports; Begin clears it, and Load copies its
        /// contents out before returning.
        /// </summary>
        static readonly RevitWarnings s_warnings = new RevitWarnings();

        public static void Begin(StateDictionary states, RevitProgress progress, LcIFCRCEParameters* parameters)
        {
            s_states = states;
            s_progress = progress;
            s_parameters = parameters;
            // Warnings left over from the previous export are cleared here.
            s_warnings.ClearWarnings();
        }

        public static StateDictionary GetStates() => s_states;
        public static RevitProgress GetProgress() => s_progress;
        public static LcIFCRCEParameters* GetParameters() => s_parameters;
        public static RevitWarnings GetWarnings() => s_warnings;
        public static void AddWarning(string warning, Element element) => s_warnings.AddWarning(warning, element);
    }

    static unsafe class Globals
    {
        /// <summary>
        /// Attaches a tab holding the given properties to the node.
        /// </summary>
        public static void AttachAttribute(LcNwcNode__Handle* node, string name, IEnumerable<NamedData> props)
        {
            var attribute = Attribute(name, props);
            // When there are no properties, nothing is attached.
            if (attribute == null) return;
            Module1.LiNwcNodeAddAttribute(node, (LcNwcAttribute__Handle*)attribute);
            // The local attribute handle is released once it has been added to the node.
            Module1.LiNwcAttributeDestroy((LcNwcAttribute__Handle*)attribute);
        }

        /// <summary>The IFC class and the type name, e.g. "IfcWall: Generic - 200mm"; either alone when the other is missing.</summary>
        public static string BuildPublicClassname(string ifcClass, string typeName)
        {
            // Examples: ("IfcWall", null) gives "IfcWall", (null, "Basic") gives "Basic", and
            // (null, null) gives "".
            if (string.IsNullOrEmpty(ifcClass)) return typeName ?? "";
            return string.IsNullOrEmpty(typeName) ? ifcClass : ifcClass + ": " + typeName;
        }

        /// <summary>
        /// Releases a native saved-set handle.
        /// </summary>
        public static void LiNwcSavedSetDestroy(LcNwcSavedSet__Handle* set) => Module1.LiNwcSavedSetDestroy(set);

        /// <summary>Wide and narrow forms of a name for the native calls.</summary>
        public static byte[] Ascii(string s) => System.Text.Encoding.ASCII.GetBytes((s ?? "") + "\0");

        /// <summary>
        /// The display names are passed as wide strings and the internal name as a null-terminated
        /// ASCII byte string; characters outside ASCII become '?'.
        /// </summary>
        public static void Name(LcNwcNode__Handle* node, string name, string className, string internalName)
        {
            // A null name is written as an empty string.
            fixed (char* n = name ?? "") Module1.LiNwcNodeSetName(node, n);
            fixed (char* c = className ?? "") fixed (byte* i = Ascii(internalName)) Module1.LiNwcNodeSetClassName(node, c, (sbyte*)i);
        }

        /// <summary>A property attribute holding the given properties, or null when there are none.</summary>
        public static LcNwcPropertyAttribute__Handle* Attribute(string name, IEnumerable<NamedData> props)
        {
            // The sequence is read once into a list, so a lazy query is run only a single time.
            var list = props.ToList();
            // Null means "no tab", which AttachAttribute and GroupTree.Attach both check for.
            if (list.Count == 0) return null;
            LcNwcPropertyAttribute__Handle* attribute = Module1.LiNwcPropertyAttributeCreate();
            fixed (char* n = name) Module1.LiNwcAttributeSetName((LcNwcAttribute__Handle*)attribute, n);
            // Properties are added in NamedData.GetOrder order, each under its public name, its
            // ASCII private name and the datum handle held in its slot.
            foreach (var d in list.OrderBy(NamedData.GetOrder))
                fixed (char* u = d.m_public_name ?? "") fixed (byte* i = Ascii(d.m_private_name))
                    Module1.LiNwcPropertyAttributeAddProperty(attribute, u, (sbyte*)i, *(LcNwcData__Handle**)d.m_data);
            return attribute;
        }

        /// <summary>
        /// Converts a host transform into a native affine transform.
        /// </summary>
        public static LcNwcTransform__Handle* Transform(Transform t)
        {
            // The basis vectors fill the first three rows, each followed by 0, and the origin
            // fills the last row followed by 1; an identity transform gives the identity matrix.
            double* m = stackalloc double[16]
            {
                t.BasisX.X, t.BasisX.Y, t.BasisX.Z, 0, t.BasisY.X, t.BasisY.Y, t.BasisY.Z, 0,
                t.BasisZ.X, t.BasisZ.Y, t.BasisZ.Z, 0, t.Origin.X, t.Origin.Y, t.Origin.Z, 1
            };
            // The reflection flag is passed along with the matrix.
            return Module1.LiNwcTransformCreateAffine(m, t.HasReflection);
        }
    }

    partial class RevitWarnings
    {
        /// <summary>
        /// The warning is stored together with its element, which may be null.
        /// </summary>
        public void AddWarning(string warning, Element element) => m_warnings.Add(new RevitWarning(warning, element));
    }

    internal partial class RevitLoadProgress
    {
        /// <summary>Reports to the host's progress bar; the host's answer decides whether to go on.</summary>
        public unsafe RevitLoadProgress(LcNwcProgress__Handle* progress)
        {
            // The host's progress handle is kept in a fresh 8-byte slot.
            m_progress = (LcNwcProgress*)Module1.@new(8);
            *(LcNwcProgress__Handle**)m_progress = progress;
            // The export continues until the host's answer says otherwise.
            m_keep_going = true;
        }
    }

    internal partial class NwGeom
    {
        public unsafe NwGeom(LcNwcGeometry__Handle* geom)
        {
            // Wraps an existing geometry handle.
            m_geom = geom;
        }
    }

    internal partial class ElementProps
    {
        /// <summary>
        /// Forwards to the property set, whose duplicate-key rule applies.
        /// </summary>
        public void AddProperty(string name, string value, ForgeTypeId group) => m_props.AddProperty(name, value, group);
    }

    /// <summary>
    /// Disposing a cached instance releases its geometry set; its groups belong to the output tree.
    /// </summary>
    partial class GroupTreeInstance : IDisposable
    {
        /// <summary>
        /// Disposing is the same as calling Close.
        /// </summary>
        public void Dispose() => Close();

        /// <summary>The instance carries the transform; its geometry goes into a composite child.</summary>
        public unsafe void SetTransform(Transform transform)
        {
            // The transform handle is placed in a temporary slot and handed to the instance.
            var slot = (LcNwcTransform*)Module1.@new(8);
            *(LcNwcTransform__Handle**)slot = Globals.Transform(transform);
            m_instance.SetTransform(slot);
            // Both the attribute and its slot are released right after SetTransform returns.
            Module1.LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)slot);
            Module1.delete(slot, 8);
            // The composite is created here, so SetTransform must run before AddGeometryInternal,
            // which adds to it.
            m_composite = new GroupTree(m_element, GroupTreeType.Instance);
            m_instance.m_groups.Add(m_composite);
        }

        /// <summary>A new geometry node in the composite, carrying the material.</summary>
        unsafe NwGeom AddGeometryInternal(MaterialData material)
        {
            // The geometry node carries the material's attributes, or none when the material is
            // null.
            var geom = StateDictionary.NewGeometry(material);
            var slot = (NwcNode*)Module1.@new(8);
            *(LcNwcGeometry__Handle**)slot = geom;
            m_composite.m_geoms.Add(new GeometryNode(slot));
            // The temporary slot is freed once the GeometryNode has been created from it.
            Module1.delete(slot, 8);
            // The returned NwGeom wraps the same handle that was added to the composite.
            return new NwGeom(geom);
        }
    }

    partial class ExportContext
    {
        /// <summary>
        /// The level of detail equals the export scale: a scale of 1.0 gives 1.0.
        /// </summary>
        unsafe double GetHighestLevelOfDetail(LcIFCRCEParameters* parameters) => parameters->exportScale();
    }

    internal partial class GroupTree
    {
        internal NativeGroup Node() => m_node;

        /// <summary>
        /// Writes this tree as a group: name and class, transform, material, the element's
        /// properties by tab, its GUID, then its geometry and child groups.
        /// </summary>
        internal unsafe NativeGroup Write(Document doc)
        {
            // Every call creates a new group and replaces the one written before.
            m_node = new NativeGroup();
            var node = *(LcNwcNode__Handle**)m_node.Instance();
            // The internal class name is the IFC class, or "LcRevitElement" when there is none.
            Globals.Name(node, m_info.GetName(), BuildPublicClassname(), m_info.GetIfcClass() ?? "LcRevitElement");
            if (m_info.isHidden()) Module1.LiNwcNodeSetHidden(node, true);
            if (m_transform != null) Module1.LiNwcNodeAddAttribute(node, *(LcNwcAttribute__Handle**)m_transform.Instance());
            // The material goes on a tree that has geometry of its own, or on one whose children
            // carry no materials; a container with no geometry and children that have materials
            // gets none.
            if (m_material != null && (m_geoms.Count > 0 || !ChildrenHaveMaterials()))
                Module1.LiNwcNodeAddAttribute(node, *(LcNwcAttribute__Handle**)m_material.Instance());
            var element = doc.GetElement(new ElementId(m_info.GetId()));
            // Properties are written whenever the element exists, except for an Instance tree that
            // has a transform.
            if (element != null && m_type != GroupTreeType.Instance || element != null && m_transform == null)
                WriteProperties(doc, element, node);
            // Geometry nodes go in first, then the wanted child trees, each written recursively.
            foreach (var g in m_geoms)
                Module1.LiNwcGroupAddNode(*(LcNwcGroup__Handle**)m_node.Instance(), *(LcNwcNode__Handle**)g.Instance());
            foreach (var child in m_groups.Where(c => c.m_info.isWanted()))
                Module1.LiNwcGroupAddNode(*(LcNwcGroup__Handle**)m_node.Instance(), *(LcNwcNode__Handle**)child.Write(doc).Instance());
            return m_node;
        }

        unsafe void WriteProperties(Document doc, Element element, LcNwcNode__Handle* node)
        {
            // Properties come from the export state's property map for this element.
            var props = ExporterStates.GetStates().GetNwProperties(element);
            var tabbed = new HashSet<NamedData>(props.GetCommonData().Values.SelectMany(l => l));
            // As in ConsumerElement.Build, properties shown on a set tab are left off the main
            // tab.
            m_properties = Attach(node, "Element Properties", props.GetProperties().Values.Where(d => !tabbed.Contains(d)));
            m_sub_properties = new List<NativePropertyAttribute>();
            foreach (var tab in props.GetCommonData())
                m_sub_properties.Add(Attach(node, tab.Key, tab.Value));
            var type = m_info.GetTypeObj();
            // The type's properties are written only when the element has a type object.
            if (type != null)
                m_ele_properties = Attach(node, "Type Properties", ExporterStates.GetStates().GetNwProperties(type).GetProperties().Values);
            // Uses the IFC GUID parameter when present, otherwise the element's unique id.
            string guid = props.GetStringValue(BuiltInParameter.IFC_GUID) ?? element.UniqueId;
            var slot = (LcNwcGuid*)Module1.@new(8);
            fixed (char* g = guid) *(LcNwcGuid__Handle**)slot = Module1.LiNwcGuidCreate(g);
            m_guid = new NativeGuid(slot);
            // After the holder is created, the local handle and its slot are released, and the
            // holder's own instance is attached below.
            Module1.LiNwcGuidDestroy(*(LcNwcGuid__Handle**)slot);
            Module1.delete(slot, 8);
            Module1.LiNwcNodeAddAttribute(node, *(LcNwcAttribute__Handle**)m_guid.Instance());
        }

        /// <summary>
        /// The holder returned is kept in a field of the tree, and is null when there were no
        /// properties.
        /// </summary>
        static unsafe NativePropertyAttribute Attach(LcNwcNode__Handle* node, string name, IEnumerable<NamedData> props)
        {
            var attribute = Globals.Attribute(name, props);
            if (attribute == null) return null;
            var slot = (LcNwcPropertyAttribute*)Module1.@new(8);
            *(LcNwcPropertyAttribute__Handle**)slot = attribute;
            var holder = new NativePropertyAttribute(slot);
            // The local attribute and its slot are released; the node receives the holder's
            // instance.
            Module1.LiNwcAttributeDestroy((LcNwcAttribute__Handle*)attribute);
            Module1.delete(slot, 8);
            Module1.LiNwcNodeAddAttribute(node, *(LcNwcAttribute__Handle**)holder.Instance());
            return holder;
        }
    }

    partial class LayerGroupTree
    {
        /// <summary>
        /// A level is written as a layer holding one group per category, each holding one group per
        /// type, each holding the elements.
        /// </summary>
        internal unsafe NativeGroup WriteLayer()
        {
            // Each call starts a new layer group.
            m_node = new NativeGroup();
            var layer = *(LcNwcGroup__Handle**)m_node.Instance();
            // A layer without a level name is called "(no level)".
            Globals.Name((LcNwcNode__Handle*)layer, GetElementInfo().GetName() ?? "(no level)", "Level", "LcRevitLayer");
            LcNwcGroup.SetLayer(layer, true);
            // Only wanted elements are written; each one goes under its category group and, below
            // that, its type group.
            foreach (var child in m_groups.Where(c => c.GetElementInfo().isWanted()))
            {
                var info = child.GetElementInfo();
                // An element without a category goes under the key "" and a group with an empty
                // name.
                var category = GroupFor(m_categories, info.GetCategory() ?? "", info.GetCategory(), "Category", layer);
                // The type key includes the category, so "Walls\nGeneric" and "Floors\nGeneric"
                // become separate groups.
                var type = GroupFor(m_types, info.GetCategory() + "\n" + info.GetTypeName(), info.GetTypeName(), "Type", category);
                Module1.LiNwcGroupAddNode(type, *(LcNwcNode__Handle**)child.Write(m_doc).Instance());
            }
            return m_node;
        }

        /// <summary>
        /// Returns the group for the key, creating it the first time it is needed.
        /// </summary>
        static unsafe LcNwcGroup__Handle* GroupFor(SortedDictionary<string, NativeGroup> groups, string key, string name, string className, LcNwcGroup__Handle* parent)
        {
            if (!groups.TryGetValue(key, out NativeGroup group))
            {
                groups.Add(key, group = new NativeGroup());
                Globals.Name(*(LcNwcNode__Handle**)group.Instance(), name, className, "LcRevit" + className);
                // The group is added to its parent when it is created, so the children appear in
                // order of first use and not in the dictionary's sorted order.
                Module1.LiNwcGroupAddNode(parent, *(LcNwcNode__Handle**)group.Instance());
            }
            return *(LcNwcGroup__Handle**)group.Instance();
        }

        /// <summary>
        /// A layer whose element is not a Level gets double.MinValue.
        /// </summary>
        internal double Elevation() => (m_doc.GetElement(new ElementId(GetElementInfo().GetId())) as Level)?.Elevation ?? double.MinValue;
    }

    partial class StateDictionary
    {
        /// <summary>
        /// Raw native view handles, kept for WriteViews and released in ReleaseResources.
        /// </summary>
        readonly List<IntPtr> m_view_handles = new List<IntPtr>();

        public StateDictionary()
        {
            m_materials_by_id = new IFCElementMap<MaterialData>();
            m_instances_by_id = new IFCElementMap<GeometryNode>();
            m_data_by_id = new IFCElementMap<NwProperties>();
            m_named_data_by_id = new IFCElementMap<PerTabProperties>();
            // Geometry is read with default options unless changed later.
            m_geo_detail = new Options();
        }

        /// <summary>A scene material from the host's colour and transparency, with its structural parameters.</summary>
        public unsafe MaterialData CreateLcMaterial(Material material)
        {
            var data = new MaterialData();
            var color = material.Color;
            // Colour bytes are scaled from 0 to 255 down to 0 to 1: red 255 gives 1.0 and 128
            // gives about 0.502. Diffuse and ambient both get the same colour.
            Module1.LiNwcMaterialSetDiffuseColor(*(long*)data.Material(), color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0);
            Module1.LiNwcMaterialSetAmbientColor(*(long*)data.Material(), color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0);
            // Transparency goes from percent to a fraction: 50 gives 0.5.
            Module1.LiNwcMaterialSetTransparency(*(long*)data.Material(), material.Transparency / 100.0);
            fixed (char* n = material.Name) Module1.LiNwcAttributeSetName(*(long*)data.Material(), n);
            // Material-specific parameters are written into the material's property attribute.
            new MaterialParamsSpecific(material, data.Properties()).ProcessMaterial();
            data.SetId(material.Name, material.Id.Value);
            // The material is registered in the state so that later lookups reuse it.
            m_materials_by_id.Add(material, data);
            return data;
        }

        /// <summary>A geometry node carrying a material's attributes.</summary>
        internal static unsafe LcNwcGeometry__Handle* NewGeometry(MaterialData material)
        {
            LcNwcGeometry__Handle* geom = Module1.LiNwcGeometryCreate();
            // A null material gives a bare geometry node with no material attributes.
            if (material != null)
            {
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)geom, *(LcNwcAttribute__Handle**)material.Material());
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)geom, *(LcNwcAttribute__Handle**)material.Properties());
            }
            return geom;
        }

        unsafe LcNwcView__Handle* ConvertView3D(View3D view_3d, string created_view_name)
        {
            var orientation = view_3d.GetOrientation();
            LcNwcView__Handle* view = Module1.LiNwcViewCreate();
            // The name given takes precedence; without one, the view keeps its own name.
            fixed (char* n = created_view_name ?? view_3d.Name) Module1.LiNwcAttributeSetName((LcNwcAttribute__Handle*)view, n);
            // Only the world up vector is copied from the view's orientation.
            Module1.LiNwcViewSetWorldUpVector(view, orientation.UpDirection.X, orientation.UpDirection.Y, orientation.UpDirection.Z);
            return view;
        }

        unsafe void AddView(LcNwcView__Handle* view, Element viewType)
        {
            // Adding order matters: WriteViews makes the first handle added the current view.
            m_view_handles.Add((IntPtr)view);
        }

        /// <summary>Adds the converted views to the scene; the first becomes the current view.</summary>
        public unsafe void WriteViews(LcNwcScene__Handle* scene)
        {
            // Every converted view is added to the scene as a saved view.
            foreach (var v in m_view_handles)
                Module1.LiNwcSceneAddSavedView(scene, (LcNwcSavedView__Handle*)v);
            // With no converted views, the current view is left unchanged.
            if (m_view_handles.Count > 0)
                Module1.LiNwcSceneSetCurrentView(scene, (LcNwcView__Handle*)m_view_handles[0]);
        }

        unsafe void ReleaseResources()
        {
            // Disposing the maps releases the data they own.
            m_materials_by_id?.Dispose();
            m_instances_by_id?.Dispose();
            m_data_by_id?.Dispose();
            m_named_data_by_id?.Dispose();
            // The view handles are released as attributes and the list is emptied.
            foreach (var v in m_view_handles) Module1.LiNwcAttributeDestroy((LcNwcAttribute__Handle*)v);
            m_view_handles.Clear();
        }
    }

    partial class MaterialParamsSpecific
    {
        /// <summary>
        /// Each material class adds the same structural properties under its own class label.
        /// </summary>
        void GetMaterialParamsSteel() => AddStructural("Steel");
        void GetMaterialParamsConcrete() => AddStructural("Concrete");
        void GetMaterialParamsWood() => AddStructural("Wood");
        void GetMaterialParamsGeneric() => AddStructural("Generic");

        /// <summary>The structural class and the material's structural parameters, as material properties.</summary>
        unsafe void AddStructural(string structuralClass)
        {
            Add("Structural Class", structuralClass);
            // The match is on "structural" in the parameter group's type id and is case-sensitive.
            foreach (var p in m_revitMat.GetOrderedParameters().Where(p => p.Definition.GetGroupTypeId()?.TypeId?.Contains("structural") == true))
                Add(p.Definition.Name, p.StorageType == StorageType.Double ? (object)p.AsDouble() : p.AsValueString());
        }

        unsafe void Add(string name, object value)
        {
            // Each property gets a fresh datum, which is released once it has been added.
            LcNwcData__Handle* data = Module1.LiNwcDataCreate();
            if (value is double d) Module1.LiNwcDataSetFloat(data, d);
            else fixed (char* s = Convert.ToString(value)) Module1.LiNwcDataSetWideString(data, s);
            // The internal name is prefixed, so for example "Density" becomes
            // "lcldrevit_material_Density".
            fixed (char* n = name) fixed (byte* i = Globals.Ascii("lcldrevit_material_" + name))
                Module1.LiNwcPropertyAttributeAddProperty(*(LcNwcPropertyAttribute__Handle**)m_props, n, (sbyte*)i, data);
            Module1.LiNwcDataDestroy(data);
        }
    }

    partial class GeometryProcessor
    {
        /// <summary>Triangles of one material go into that material's stream of the geometry set.</summary>
        unsafe void ProcessMesh(Mesh mesh, ElementId materialId, ElementId styleId, GeometrySet geomSet)
        {
            // Each material gets its own stream within the set.
            var stream = Stream(materialId, geomSet);
            Module1.LiNwcGeometryStreamBegin(stream, 0u);
            // Each triangle gives three vertices in order, so a mesh of 2 triangles makes 6 vertex
            // calls.
            for (int i = 0; i < mesh.NumTriangles; i++)
            {
                var t = mesh.get_Triangle(i);
                for (int j = 0; j < 3; j++)
                {
                    var v = t.get_Vertex(j);
                    Module1.LiNwcGeometryStreamTriangleVertex(stream, v.X, v.Y, v.Z);
                }
            }
            Module1.LiNwcGeometryStreamEnd(stream);
        }

        unsafe void Parse(Curve curve, GeometrySet geomSet)
        {
            // A curve is tessellated into points and written as a line strip, unless its style is
            // one that ShouldSkip rejects.
            if (!ShouldSkip(curve.GraphicsStyleId)) Lines(curve.Tessellate(), geomSet);
        }

        unsafe void Parse(PolyLine polyLine, GeometrySet geomSet)
        {
            // A polyline writes its own coordinates, under the same style rule.
            if (!ShouldSkip(polyLine.GraphicsStyleId)) Lines(polyLine.GetCoordinates(), geomSet);
        }

        unsafe void Lines(IList<XYZ> points, GeometrySet geomSet)
        {
            // Lines are written with the invalid material id, so they share one stream per set.
            var stream = Stream(ElementId.InvalidElementId, geomSet);
            Module1.LiNwcGeometryStreamBegin(stream, 0u);
            foreach (var p in points) Module1.LiNwcGeometryStreamLineStripVertex(stream, p.X, p.Y, p.Z);
            Module1.LiNwcGeometryStreamEnd(stream);
        }

        unsafe LcNwcGeomStream__Handle* Stream(ElementId materialId, GeometrySet geomSet)
        {
            // Materials are cached per processor by id; the state's existing material is reused
            // before a new one is created.
            if (!m_matMap.TryGetValue(materialId.Value, out MaterialData material))
            {
                var revitMaterial = m_doc.GetElement(materialId) as Material;
                var states = ExporterStates.GetStates();
                material = states.GetLcMaterial(revitMaterial) ?? states.CreateLcMaterial(revitMaterial);
                m_matMap.Add(materialId.Value, material);
            }
            NwGeom geom = null;
            // One geometry node per material per set; the stream returned writes into that node.
            if (!geomSet.TryGetValue(material, ref geom))
            {
                geom = new NwGeom(StateDictionary.NewGeometry(material));
                geomSet.Add(material, geom);
            }
            return geom.Stream();
        }
    }

    partial class IfcProperties
    {
        /// <summary>An element's spatial container and level come from its level when it has none of its own.</summary>
        unsafe void ResolveConnections(ElementProps element)
        {
            // The element is marked as resolved before the checks, so a repeated call does
            // nothing.
            if (element == null || element.IsResolved()) return;
            element.SetResolved();
            var level = m_document.GetElement(element.GetElement().LevelId) as Level;
            if (level != null)
            {
                // The level tree lives only during the checks and is disposed right after them.
                using (var levelTree = new GroupTree(level, GroupTreeType.LayerTree))
                {
                    var host = new ElementProps(level, levelTree);
                    CheckContainer(element, host);
                    CheckLevel(element, host);
                }
            }
        }

        /// <summary>A written element joins the selection sets of its container and of its systems.</summary>
        internal unsafe void RecordSets(Element element)
        {
            var props = BuildElementProps(element);
            var group = props?.GetGroupTree();
            // Elements whose group has not been written yet have no node and join no set.
            if (group?.Node() == null) return;
            var node = (NwcNode*)group.Node().Instance();
            string container = props.GetStringValue("IfcSpatialContainer");
            // An element can join both the container set and the system set.
            if (container != null) AddToSelectionSet(group, node, ItemSet.SetType.Container, container, "IFC", "Containers");
            string system = props.GetStringValue("IfcSystem");
            if (system != null) AddToSelectionSet(group, node, ItemSet.SetType.System, system, "IFC", "Systems");
        }

        /// <summary>The saved selection set for a path of names, created in the scene on first use.</summary>
        unsafe SavedSetHolder GetSelectionSet(params string[] hier)
        {
            // Example: ("IFC", "Containers", "Level 1") gives the path "IFC/Containers/Level 1".
            string path = string.Join("/", hier);
            if (!m_saved_sets.TryGetValue(path, out SavedSetHolder set))
            {
                LcNwcSavedSet__Handle* handle;
                // The set is created only on first use and added to the scene at once.
                fixed (char* n = path) handle = Module1.LiNwcSelectionSetCreate(n);
                Module1.LiNwcSceneAddSavedSet(*(LcNwcScene__Handle**)m_scene, handle);
                m_saved_sets.Add(path, set = new SavedSetHolder(handle, path));
            }
            return set;
        }

        /// <summary>
        /// Returns the live dictionary.
        /// </summary>
        internal IDictionary<string, ItemSet> Sets() => m_sets;
    }

    internal unsafe partial class DocumentProcessor
    {
        /// <summary>
        /// Exports the document into the scene: a new 3D view is walked by the host, the element
        /// groups are placed on their levels' layers, connected to their IFC containers and
        /// written, levels in order of elevation.
        /// </summary>
        public static void Process(Document document, LcNwcScene__Handle* scene)
        {
            // The processor is disposed once the export has finished.
            using (var processor = new DocumentProcessor(document, scene))
                processor.Export();
        }

        void Export()
        {
            var states = ExporterStates.GetStates();
            var progress = ExporterStates.GetProgress();
            // The progress starts at 0 and is set to 1 at the end.
            progress.SetProgress(0.0);
            fixed (char* label = "Exporting " + m_document.Title) progress.BeginSubOp(1.0f, label);
            m_converted_view = Create3DView();
            // Without a 3D view type nothing is exported; only a warning is added.
            if (m_converted_view == null)
            {
                ExporterStates.AddWarning("No 3D view type to export with", null);
                return;
            }
            // The active view is set before the views are collected and the host walks the model.
            states.SetActiveView(m_converted_view);
            // All non-template 3D views are converted as saved views, each under its own name.
            foreach (var view in new FilteredElementCollector(m_document).OfClass(typeof(View3D)).Cast<View3D>().Where(v => !v.IsTemplate))
                states.AddView(view, view.Name);
            // The host's exporter walks the new view and fills m_pGroups through the context.
            using (var context = new ExportContext(m_document, m_pGroups))
                new CustomExporter(m_document, context).Export(m_converted_view);
            // The scene handle is placed in a temporary slot for IfcProperties; the slot is freed
            // once that object has been disposed.
            var scene_slot = (LcNwcScene*)Module1.@new(8);
            *(LcNwcScene__Handle**)scene_slot = m_scene;
            using (var ifc = new IfcProperties(scene_slot, m_document, m_pGroups))
            {
                // Groups whose element id no longer resolves are left out of every later step.
                var placed = m_pGroups.Select(g => (group: g, element: m_document.GetElement(new ElementId(g.GetElementInfo().GetId()))))
                    .Where(p => p.element != null).ToList();
                foreach (var p in placed)
                {
                    // Connections are resolved before the group is placed on its level's layer.
                    ifc.ResolveConnections(p.element);
                    LayerGroupForElement(ifc, p.element).m_groups.Add(p.group);
                }
                // Each layer is written and then sorted by the elevation of its level.
                var levels = m_level_to_group.Values.Select(l => new LevelNode(l.WriteLayer()) { elevation = l.Elevation() }).ToList();
                levels.Sort(LevelNode.OrderByElevation);
                // Layers are added to the scene in that order.
                foreach (var level in levels)
                    Module1.LiNwcSceneAddNode(m_scene, *(LcNwcNode__Handle**)level.node.Instance());
                // The sets are recorded after writing, since RecordSets skips groups that have no
                // node.
                foreach (var p in placed)
                    ifc.RecordSets(p.element);
                // The layers are emptied after writing.
                foreach (var layer in m_level_to_group.Values) layer.m_groups.Clear();
            }
            Module1.delete(scene_slot, 8);
            // The views are written last, once the scene holds the model.
            states.WriteViews(m_scene);
            progress.EndSubOp();
            progress.SetProgress(1.0);
        }
    }
}

namespace PelvoTor
{
    internal partial class MaterialParams
    {
        private unsafe static bool AddParam(string value, NwcData* pData)
        {
            // The pinned string is stored in the datum held by the slot.
            fixed (char* s = value) Module1.LiNwcDataSetWideString(*(LcNwcData__Handle**)pData, s);
            // This always reports true.
            return true;
        }
    }
}

namespace PelvoTor
{
    internal partial class LcRevitLoad
    {
        /// <summary>Starts the host product without its user interface; the module's unload uninitialises it.</summary>
        public LcRevitLoad()
        {
            // Starts the installed product and initialises it with its application.
            m_product = Autodesk.Revit.Product.GetInstalledProduct();
            m_application = m_product.Application;
            m_product.Init(m_application);
            m_progressLayers = new Stack<bool>();
            // Stored so that Exporter.Export reuses this loader and Exporter.Unload can shut it
            // down.
            Current = this;
            // The product is uninitialised when the module unloads.
            h.ModuleUninitializer._ModuleUninitializer.AddHandler((sender, args) => UninitializeProduct());
        }

        /// <summary>
        /// Opens the model file (its failures become warnings) and writes it into the scene: an IFC
        /// file through the consumer of its entities, any other model through its 3D view; then the
        /// levels and grids as the scene's grid system.
        /// </summary>
        public unsafe IList<RevitWarning> Load(string path, LcNwcScene__Handle* scene, LcNwcProgress__Handle* progressHandle, LcIFCRCEParameters parameters)
        {
            // Timing runs until Stop at the end of Load.
            TimingReporter.Start("Load " + Path.GetFileName(path));
            var failures = new LcFailureProcessor();
            // The failure processor is registered before the file is opened, so failures raised
            // while opening are captured.
            Autodesk.Revit.ApplicationServices.Application.RegisterFailuresProcessor(failures);
            m_document = m_application.OpenDocumentFile(path);
            // The failures are gathered as one message, with lines separated by CRLF.
            m_warnings = failures.GetErrorMsg();
            ConsumerProcessor.Init(new FileInfo(path));
            IList<RevitWarning> warnings;
            // Progress and state are disposed at the end of the block, after the warnings have
            // been copied out.
            using (var progress = (RevitLoadProgress)RevitProgress.Create(progressHandle))
            using (var states = new StateDictionary())
            {
                // The address of the parameter copy held by this Load is stored, so it is
                // meaningful only inside this call.
                ExporterStates.Begin(states, progress, &parameters);
                // Each non-empty line of the failure messages becomes its own warning, trimmed and
                // with no element.
                foreach (var line in m_warnings.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                    ExporterStates.AddWarning(line.Trim(), null);
                // The extension test ignores case, so "model.IFC" goes through the consumer.
                if (string.Equals(Path.GetExtension(path), ".ifc", StringComparison.OrdinalIgnoreCase))
                    ConsumerProcessor.Process(m_document, scene);
                else
                    DocumentProcessor.Process(m_document, scene);
                // Grids are written on both paths.
                WriteGrids(scene);
                // The warnings are copied into a new list before the states are disposed.
                warnings = ExporterStates.GetWarnings().Warnings().ToList();
            }
            MaterialData.ClearDefaultMaterials();
            TimingReporter.Stop();
            return warnings;
        }

        /// <summary>
        /// Writes the levels and grids as one grid system named after the document.
        /// </summary>
        unsafe void WriteGrids(LcNwcScene__Handle* scene)
        {
            var levels = new FilteredElementCollector(m_document).OfClass(typeof(Level)).Cast<Level>().ToList();
            var grids = new FilteredElementCollector(m_document).OfClass(typeof(Grid)).Cast<Grid>().ToList();
            // A model without levels and grids gets no grid system.
            if (!levels.Any() && !grids.Any()) return;
            m_gridSystemName = m_document.Title;
            // The grid system uses the world origin and the X and Y axes.
            double* origin = stackalloc double[3] { 0, 0, 0 };
            double* xAxis = stackalloc double[3] { 1, 0, 0 };
            double* yAxis = stackalloc double[3] { 0, 1, 0 };
            LcNwcGridSystem__Handle* system;
            fixed (char* name = m_gridSystemName) system = Module1.LiNwcGridSystemCreate(name, origin, xAxis, yAxis);
            foreach (var level in levels)
            {
                LcNwcGridLevel__Handle* gridLevel;
                // Each level becomes a grid level at its elevation, and its handle is released
                // once added.
                fixed (char* label = level.Name) gridLevel = Module1.LiNwcGridLevelCreate(label, level.Elevation);
                Module1.LiNwcGridSystemAddGridLevel(system, gridLevel);
                Module1.LiNwcGridLevelDestroy(gridLevel);
            }
            foreach (var grid in grids)
            {
                LcNwcGridLine__Handle* line;
                fixed (char* label = grid.Name) line = Module1.LiNwcGridLineCreate(label);
                // Only the first and last tessellated points are used, projected onto XY; an arc
                // from (0,0) to (10,0) becomes a straight segment between those two points.
                var points = grid.Curve.Tessellate();
                double* start = stackalloc double[2] { points[0].X, points[0].Y };
                double* end = stackalloc double[2] { points[points.Count - 1].X, points[points.Count - 1].Y };
                Module1.LiNwcGridLineAddLinearSegment(line, start, end);
                Module1.LiNwcGridSystemAddGridLine(system, line);
                // The line's handle is released once the line has been added to the system.
                Module1.LiNwcGridLineDestroy(line);
            }
            Module1.LiNwcSceneAddGridSystem(scene, system);
            // The system's handle is released once it has been added to the scene.
            Module1.LiNwcGridSystemDestroy(system);
        }
    }

    /// <summary>
    /// The export entry: given the host's model file and an output path, loads it through the
    /// running loader into a new scene and writes the scene.
    /// </summary>
    public static class Exporter
    {
        /// <param name="progress">The host's progress bar (a scene writer progress handle), or none.</param>
        public static unsafe IList<string> Export(string modelPath, string outputPath, IntPtr progress = default,
            bool boundingBoxes = false, bool axes = false, double scale = 1.0)
        {
            // The running loader is reused; otherwise a new one starts the product and registers
            // itself as Current.
            var loader = LcRevitLoad.Current ?? new LcRevitLoad();
            LcNwcScene__Handle* scene = Module1.LiNwcSceneCreate();
            // Lengths are declared in feet, the host's internal length unit.
            Module1.LiNwcSceneSetLinearUnits(scene, LtNwcLinearUnits__tag.kLtNwcLinearUnitsFeet);
            // Without a host progress handle, one is created through the scene writer.
            if (progress == IntPtr.Zero) progress = SceneWriter.Nwc.New("progress");
            var parameters = new LcIFCRCEParameters { bbox = boundingBoxes, axis = axes, scale = scale };
            // Trailing whitespace is trimmed from each warning message.
            var warnings = loader.Load(modelPath, scene, (LcNwcProgress__Handle*)progress, parameters).Select(w => w.GetMessage().TrimEnd()).ToList();
            // The warnings are stored on the scene before it is written, and the scene is
            // destroyed after writing.
            SceneWriter.Nwc.Set((IntPtr)scene, "warnings", warnings.ToArray());
            SceneWriter.Nwc.Write((IntPtr)scene, outputPath);
            Module1.LiNwcSceneDestroy(scene);
            return warnings;
        }

        /// <summary>The host unloading the exporter: the loader ends with its product.</summary>
        public static void Unload()
        {
            // Shuts down the current loader's product, if there is one, and clears Current so that
            // the next export starts a new loader.
            LcRevitLoad.Current?.UninitializeProduct();
            LcRevitLoad.Current = null;
        }
    }
}
