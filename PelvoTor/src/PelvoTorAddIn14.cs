/*
 * Supporting types for turning converted elements into a scene tree. HierarchyBuilder indexes
 * consumer elements by name and resolves each element's spatial parent from IFC properties
 * (decomposition, spatial container, assembly or containment GUIDs), preferring storeys, buildings
 * and sites and sending spaces on to their own parent. SelectionSetBuilder turns a path of names
 * plus a ';'-separated property value into nested ElementSets, each keyed by a joined set name,
 * and writes the root set into the scene. GeometryGroup and Representation each dispose the
 * geometry they hold, and RevitProgress is an abstract progress contract with a factory over a
 * native progress handle.
 */
using System;
using System.Resources;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows.Forms;
using System.Diagnostics;

using Autodesk;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Excpt = Autodesk.Revit.Exceptions;
using Label3 = System.Windows.Forms.Label;
using Autodesk.Revit.DB.Structure;
using Element = Autodesk.Revit.DB.Element;



using lcldb;
using lcldnew;
using lcldTranslator;
using lcldprim;
using lcarrdblite;
using lcultilities;
using lclgeom;

using V12.DataModel;
#pragma warning disable 105
using RevitAPIUISelection = Autodesk.Revit.UI.Selection;
#pragma warning restore 105

namespace PelvoTor
{
    /// <summary>
    /// Class to build name based hierarchy
    /// </summary>
    internal class HierarchyBuilder
    {
        private Consumer m_consumer;
        private IEnumerable<ConsumerElement> m_items;
        /// <summary>
        /// Maps each name to every element that carries it, in input order. Names are used exactly
        /// as given, so case and surrounding spaces count, and "L1" and "L1 " are different keys.
        /// </summary>
        private Dictionary<string, List<ConsumerElement>> m_nameMap;
        /// <summary>
        /// Maps each spatial level to the level nested under it: site to building, building to
        /// storey, and storey to an empty string that marks the lowest level.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> s_typesToBuildCollections
                    = BuildCollectionsConfig();
        /// <summary>
        /// The element sequence is enumerated once here to fill the name map; the map does not pick
        /// up later changes to that sequence.
        /// </summary>
        public HierarchyBuilder(Consumer consumer, IEnumerable<ConsumerElement> elements)
        {
            m_consumer = consumer;
            m_items = elements;
            m_nameMap = new Dictionary<string, List<ConsumerElement>>();
            BuildNameMap();
        }
        /// <summary>
        /// Get the "container" object given container name
        /// </summary>
        /// <param name="containerName">The container name</param>
        /// <param name="allowSpaces">Whether to allow spaces as containers or to get its parent </param>
        /// <returns></returns>
        public ConsumerElement GetContainer(String containerName, bool allowSpaces)
        {
            ConsumerElement found = null; // the container may not exist in the consumer
            List<ConsumerElement> list = null;
            m_nameMap.TryGetValue(containerName, out list);
            if (list != null)
            {
                if (list.Count > 0)
                {
                    foreach (var elem in list)     // iterate and figure out which one is a building storey or handle IfcSpace
                    {
                        String type = elem.GetEntityTypeName();
                        if (type == "IfcSpace")     // Strange, but sometimes space names clash with level names
                        {
                            if (allowSpaces)
                                found = elem;
                            else
                                found = ResolveParent(elem);
                            break;
                        }
                        else if (type == "IfcBuildingStorey" || type == "IfcBuilding" || type == "IfcSite")
                        {
                            found = elem;
                            break;
                        }
                    }
                    if (found == null)
                    {                                // just grab the first in the list
                        found = list[0];
                    }
                    return found;
                }
            }
            // An unknown name, including any blank name, returns null because blank names never
            // enter the map.
            return null;
        }
        /// <summary>
        /// Get the "container" object given id 
        /// </summary>
        /// <param name="containerGuid">Unique id of the object</param>
        /// <param name="containerName">Name of the object</param>
        /// <param name="allowSpaces">Whether to allow spaces as containers or to get its parent </param>
        /// <returns></returns>
        public ConsumerElement GetContainerByGuid(String containerGuid, String containerName, bool allowSpaces)
        {
            ConsumerElement found = null; // the container may not exist in the consumer
            found = m_consumer.GetElementByGUID(containerGuid, containerName);
            if (found != null)
            {
                String type = found.GetEntityTypeName();
                if (type == "IfcSpace")
                {
                    if (allowSpaces)
                        return found;
                    else
                        return ResolveParent(found);
                }
                else if (type == "IfcBuildingStorey" || type == "IfcBuilding" || type == "IfcSite")
                    return found;
            }
            return null;
        }
        /// <summary>
        /// Build a map of names to objects
        /// </summary>
        private void BuildNameMap()
        {
            // Elements whose name is null, empty or only whitespace are left out of the map.
            foreach (var element in m_items)
            {
                String name = element.GetName();
                if (name == null)
                    continue;
                if (String.IsNullOrEmpty(name))
                    continue;
                if (String.IsNullOrWhiteSpace(name))
                    continue;
                List<ConsumerElement> list = null;
                if (!m_nameMap.TryGetValue(name, out list))
                {
                    list = new List<ConsumerElement>();
                    m_nameMap.Add(name, list);
                }
                list.Add(element);
            }
        }

        /// <summary>
        /// Resolve parent
        /// </summary>
        /// <param name="element">element to resolve its parent</param>
        /// <returns></returns>
        private ConsumerElement ResolveParent(ConsumerElement element)
        {
            ConsumerElement parent = element.GetParent();
            if (parent == null)
            {
                parent = FindParent(element);
                if (parent != null)
                {
                    element.SetParent(parent);
                }
            }
            return parent;
        }
        /// <summary>
        /// Find parent 
        /// </summary>
        /// <param name="element">element to find its parent</param>
        /// <returns></returns>
        private ConsumerElement FindParent(ConsumerElement element)
        {
            String spaceName = element.GetPropertyString("IfcDecomposesGUID");
            if (!String.IsNullOrEmpty(spaceName))
            {
                ConsumerElement par = m_consumer.GetElementByGUID(spaceName, null);
                return par;
            }
            String containerName = element.GetPropertyString("IfcSpatialContainer");
            if (!String.IsNullOrEmpty(containerName))
            {
                String containerGuid = element.GetPropertyString("IfcSpatialContainer GUID");
                if (!String.IsNullOrEmpty(containerGuid))
                    return GetContainerByGuid(containerGuid, containerName, false);
                return GetContainer(containerName, false);
            }
            // This point is reached only when no container name is set, so the GUID lookup runs
            // with a null name.
            String namedParent = element.GetPropertyString("IfcSpatialContainer GUID");
            if (!String.IsNullOrEmpty(namedParent))
                return GetContainerByGuid(namedParent, null, false);

            String assemblyOwner = element.GetPropertyString("IfcElementAssemblyGUID");
            if (!String.IsNullOrEmpty(assemblyOwner))
            {
                ConsumerElement owner = m_consumer.GetElementByGUID(assemblyOwner, null);
                return owner;
            }

            // Try to connect element to parents
            String parentContainer = element.GetPropertyString("IfcElement ContainedIn IfcGUID");
            if (!String.IsNullOrEmpty(parentContainer))
            {
                ConsumerElement parent = m_consumer.GetElementByGUID(parentContainer, null);
                if (parent != null)
                {
                    // Returns the container's own resolved parent rather than the container
                    // itself, going upward through ResolveParent.
                    return ResolveParent(parent);
                }
            }
            return null;
        }
        /// <summary>
        /// Configuration for our respecting hierarchy
        /// </summary>
        /// <returns></returns>
        private static IReadOnlyDictionary<string, string> BuildCollectionsConfig()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>()
             {
                 {"IfcSite", "IfcBuilding"},
                 {"IfcBuilding", "IfcBuildingStorey"},
                 {"IfcBuildingStorey", "" }
             };
            return dict;
        }
    }

    /// <summary>
    /// A Revit progress interface
    /// </summary>
    internal unsafe abstract class RevitProgress
    {
        public abstract void SetProgressLabel(string str);
        public abstract void SetProgress(double val);
        public abstract void SetKeepGoing(bool going);
        public abstract bool GetKeepGoing();
        public abstract void BeginSubOp(float percent, char* msg);
        public abstract void EndSubOp();


        /// <summary>
        /// Always returns a RevitLoadProgress that wraps the given native progress handle.
        /// </summary>
        public static RevitProgress Create(LcNwcProgress__Handle* progress)
        {
            return new RevitLoadProgress(progress);
        }
    };

    internal partial class ElementSet
    {
        public enum SetType
        {
            None = 0,
            Container,
            Layer,
            System
        };

        private SetType m_type;
        private List<String> m_saved_set_path;
        private List<ConsumerElement> m_items;
        private List<ElementSet> m_subSets;

        /// <summary>
        /// A null path stays null and does not become an empty list. A non-null path is copied, so
        /// later changes to the caller's sequence do not reach the set.
        /// </summary>
        public ElementSet(SetType type, IEnumerable<String> savedSetPath)
        {
            m_type = type;
            if (savedSetPath != null)
            {
                m_saved_set_path = savedSetPath.ToList();
            }
            else
            {
                m_saved_set_path = null;
            }
            m_items = new List<ConsumerElement>();
            m_subSets = new List<ElementSet>();
        }
        public void Add(ElementSet subSet)
        {
            m_subSets.Add(subSet);
        }
        public void Add(ConsumerElement n)
        {
            m_items.Add(n);
        }
        public SetType Type()
        {
            return m_type;
        }
        /// <summary>
        /// Returns the live list, so callers that modify it change the set's contents.
        /// </summary>
        public List<ConsumerElement> Items()
        {
            return m_items;
        }
    };

    internal partial class SelectionSetBuilder
    {
        private Consumer m_consumer;
        private HierarchyBuilder m_hierarchy;
        private IEnumerable<ConsumerElement> m_items;
        private ElementSet m_rootSet;
        private IDictionary<string, ElementSet> m_sets;

        /// <summary>
        /// Sets are kept in a SortedDictionary keyed by set name, ordered by the default string
        /// comparer, so each name maps to exactly one set.
        /// </summary>
        public SelectionSetBuilder(Consumer consumer, HierarchyBuilder hierarchy, IEnumerable<ConsumerElement> elements)
        {
            m_consumer = consumer;
            m_hierarchy = hierarchy;
            m_items = elements;
            m_sets = new SortedDictionary<string, ElementSet>();
        }
        /// <summary>
        /// m_rootSet must be assigned before this is called. The saved set built from it is added
        /// to the scene and the local handle is then destroyed; nothing is added when Build returns
        /// null.
        /// </summary>
        public unsafe void WriteSets(LcNwcScene__Handle* scene_handle)
        {
            LcNwcSavedSet__Handle* savedSet = m_rootSet.Build();
            if (savedSet != null)
            {
                Module1.LiNwcSceneAddSavedSet(scene_handle, savedSet);
                Module1.LiNwcSavedSetDestroy(savedSet);
            }
        }
        /// <summary>
        /// Example: setHier ["Site","L1"] with propsValue "A; B;;" creates or reuses
        /// "IFC-/-Site-/-" under the root and "IFC-/-Site-/-L1-/-" under that set. The item is then
        /// added to "IFC-/-Site-/-L1-/-A-/-" and "IFC-/-Site-/-L1-/-B-/-", both children of the L1
        /// set. The split drops empty pieces and each piece is trimmed; the item is never added to
        /// the path sets themselves.
        /// </summary>
        private void AddToSelectionSet(ConsumerElement item, ElementSet.SetType containerType, string propsValue, params string[] setHier)
        {
            string[] props = propsValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            ElementSet currentSet = m_rootSet;

            List<string> linearHier = new List<string>();
            for (int i = 0; i < setHier.Length; i++)
            {
                linearHier.Add(setHier[i]);
                string container = GetSelectionSetName(linearHier);
                currentSet = RecordSetItem(container, containerType, linearHier, null, currentSet);
            }

            for (int i = 0; i < props.Length; i++)
            {
                string prop = props[i].Trim();
                var otherHier = new List<string>(setHier); ;
                otherHier.Add(prop);
                string other_container = GetSelectionSetName(otherHier);
                // A piece made only of spaces trims to an empty name, which GetSelectionSetName
                // skips, so the item lands directly in the last path set.
                RecordSetItem(other_container, containerType, otherHier, item, currentSet);
            }
        }

        /// <summary>
        /// Sets are reused by name and keep the type and parent they were created with;
        /// containerType and parentSet only take effect when the set is created here. A null node
        /// only makes sure the set exists.
        /// </summary>
        private ElementSet RecordSetItem(string containerSetName, ElementSet.SetType containerType, IEnumerable<string> setNames, ConsumerElement node, ElementSet parentSet)
        {
            ElementSet set = null;
            if (!m_sets.TryGetValue(containerSetName, out set))
            {
                set = new ElementSet(containerType, setNames);
                if (parentSet != null)
                {
                    parentSet.Add(set);
                }
                m_sets.Add(containerSetName, set);
            }
            if (node != null)
            {
                set.Add(node);
            }
            return set;
        }
        /// <summary>
        /// Blank names are skipped, so ["A","","B"] and ["A","B"] both give "IFC-/-A-/-B-/-", and
        /// an empty path gives "IFC-/-".
        /// </summary>
        private string GetSelectionSetName(IEnumerable<string> setNames)
        {
            string ret = "IFC-/-";
            foreach (var name in setNames)
            {
                if (String.IsNullOrWhiteSpace(name))
                    continue;
                ret += (name + "-/-");
            }
            return ret;
        }
    };

    internal unsafe partial class GeometryGroup : IDisposable
    {
        /// <summary>
        /// Counter shared by every GeometryGroup; each constructed group takes the next value,
        /// starting at 1.
        /// </summary>
        static int s_id = 1;
        private int m_id;
        private ConsumerElement m_owner;
        private List<GeometryObject> m_geoms;
        private bool m_instance;
        private GeometrySet m_geomSet;
        private LcNwcNode__Handle* m_geomGroup;

        /// <summary>
        /// geoms is copied into a new list, so Add and Remove change only this group's copy. A null
        /// geoms throws from ToList.
        /// </summary>
        public GeometryGroup(ConsumerElement owner, IEnumerable<GeometryObject> geoms)
        {

            m_owner = owner;
            m_geoms = geoms.ToList();
            m_instance = false;
            int id = s_id++;
            m_id = id;
            m_geomGroup = null;
        }

        private void destroy()
        {
            destroy_bits();
        }

        /// <summary>
        /// Disposes the geometry set when one is held and clears the field, so repeated calls do no
        /// further work.
        /// </summary>
        private void destroy_bits()
        {
            GeometryGroup _this = this;
            GeometrySet geom = _this.m_geomSet;
            if (geom != null)
            {
                geom.Dispose();
                _this.m_geomSet = null;
            }
        }

        public void Add(IEnumerable<GeometryObject> geoms)
        {
            m_geoms.AddRange(geoms);
        }
        /// <summary>
        /// List.Remove drops only the first matching geometry and ignores a geometry the group does
        /// not hold.
        /// </summary>
        public void Remove(GeometryObject geom)
        {
            m_geoms.Remove(geom);
        }

        /// <summary>
        /// After this call, a Representation holding this group reports IsInstance as true.
        /// </summary>
        public void SetInstanceGeometry()
        {
            m_instance = true;
        }

        public bool IsInstance()
        {
            return m_instance;
        }
        public ConsumerElement GetOwner()
        {
            return m_owner;
        }

        public IEnumerable<GeometryObject> GetGeoms()
        {
            return m_geoms;
        }

        /// <summary>
        /// Returns the stored node handle as it is, without creating anything; the constructor sets
        /// this handle to null.
        /// </summary>
        public LcNwcNode__Handle* Build()
        {
            return m_geomGroup;
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                destroy_bits();
            }
            else
            {
                destroy_bits();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };

    internal unsafe partial class Representation : IDisposable
    {
        GeometryGroup _geometry;
        TypeElement _ele;
        Autodesk.Revit.DB.Transform _transform;

        /// <summary>
        /// A representation made from a type element has no geometry group until SetGeometry is
        /// called.
        /// </summary>
        public Representation(TypeElement ele, Transform transform)
        {
            this._ele = ele;
            this._transform = transform;
        }

        public Representation(GeometryGroup geometry, Transform transform)
        {
            this._geometry = geometry;
            this._transform = transform;
        }

        private void destroy()
        {
            destroy_bits();
        }

        /// <summary>
        /// Only the geometry group is disposed; the type element and the transform are not.
        /// </summary>
        private void destroy_bits()
        {
            Representation _this = this;
            GeometryGroup grp = _this._geometry;
            if (grp != null)
            {
                grp.Dispose();
                _this._geometry = null;
            }
        }


        public GeometryGroup GetGeometry()
        {
            return _geometry;
        }
        /// <summary>
        /// The previous group is replaced without being disposed; the new group becomes the one
        /// this representation disposes.
        /// </summary>
        public void SetGeometry(GeometryGroup geometry)
        {
            _geometry = geometry;
        }

        public TypeElement GetElement()
        {
            return _ele;
        }

        public Transform GetTransform()
        {
            return _transform;
        }
        /// <summary>
        /// Does nothing when no geometry group is set.
        /// </summary>
        public void Process(GeometryProcessor proc)
        {
            _geometry?.Process(proc);
        }


        /// <summary>
        /// True for every representation that holds a type element, and otherwise only when the
        /// held group has been marked with SetInstanceGeometry.
        /// </summary>
        public bool IsInstance()
        {
            Representation _this = this;
            return _this._ele != null || (_this._geometry != null && _this._geometry.IsInstance());
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                destroy_bits();
            }
            else
            {
                destroy_bits();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
