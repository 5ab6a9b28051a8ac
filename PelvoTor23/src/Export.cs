// The missing logic of the exporter: the element maps' interface, the export state, the collector,
// the geometry and write-out steps, and the export entry that sets them going.
global using ElementInfo = PelvoTor.ElementInfo;
global using NwProperties = PelvoTor.NwProperties;
global using TimingReporter = PelvoTor.TimingReporter;
global using LcRevitLoad = PelvoTor.LcRevitLoad;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TestsExporter")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace System.IO.Enumeration { }

namespace PelvoTor23
{
    /// <summary>Map from elements (and element ids within a document) to data owned by the map.</summary>
    internal interface IElementMap<T> : IEnumerable<T>, IDisposable where T : IDisposable
    {
        /// <summary>
        /// An element id is only unique within its own document, so each Element overload has a
        /// twin that takes the id together with its document.
        /// </summary>
        void Add(Element ele, T val);
        void Add(ElementId eleId, Document doc, T val);
        bool TryGetValue(Element ele, ref T val);
        bool TryGetValue(ElementId eleId, Document doc, ref T val);
        bool Contains(Element ele);
        bool Contains(ElementId eleId, Document doc);
        /// <summary>
        /// Because this is an instance member, the compiler picks it over the LINQ Any extension
        /// for calls made on the interface type.
        /// </summary>
        bool Any();
    }

    /// <summary>
    /// Write marks an ePOLYLINE group as a collection. A kGTT_INSTANCE group that has a transform
    /// skips the element's properties. SetTransform uses kGTT_INSTANCE for an instance's composite
    /// child, and Export uses it for room volumes.
    /// </summary>
    public enum GroupTreeType { kGTT_INSTANCE, ePOLYLINE }

    public enum RoomRelation { Room, FromRoom, ToRoom }

    /// <summary>Two definitions are the same parameter when name and group agree.</summary>
    internal class DefinitionComparer : IEqualityComparer<Definition>
    {
        /// <summary>
        /// ReferenceEquals covers the case where both are null; otherwise both must be non-null
        /// with equal Name and equal group type id. GetHashCode uses only Name, which stays
        /// consistent because equal definitions always share a name.
        /// </summary>
        public bool Equals(Definition a, Definition b) =>
            ReferenceEquals(a, b) || a != null && b != null && a.Name == b.Name && Equals(a.GetGroupTypeId(), b.GetGroupTypeId());
        public int GetHashCode(Definition d) => d.Name?.GetHashCode() ?? 0;
    }

    /// <summary>The state of the running export: materials and properties, progress, warnings.</summary>
    public static class ExporterStates
    {
        /// <summary>
        /// Only Begin sets these, and nothing here clears them. Before the first Begin they are
        /// null; after an export they still point at that export's objects.
        /// </summary>
        static StateDictionary s_states;
        static RevitProgress s_progress;
        /// <summary>
        /// A single warnings object serves every export and is emptied at each Begin. Export copies
        /// its warnings with ToList before returning, so the caller's list is not affected by the
        /// next Begin.
        /// </summary>
        static readonly RevitWarnings s_warnings = new RevitWarnings();

        /// <summary>
        /// Call this before anything reads GetStates or GetProgress. Export does so right after
        /// creating its StateDictionary.
        /// </summary>
        public static void Begin(StateDictionary states, RevitProgress progress)
        {
            s_states = states;
            s_progress = progress;
            s_warnings.ClearWarnings();
        }

        public static StateDictionary GetStates() => s_states;
        public static RevitProgress GetProgress() => s_progress;
        public static RevitWarnings GetWarnings() => s_warnings;
        public static void AddWarning(string warning, Element element) => s_warnings.AddWarning(warning, element);
    }

    /// <summary>The elements and instances being walked, innermost last.</summary>
    internal class ExportContextCollector
    {
        /// <summary>
        /// The instance key hashes the document path and the unique id joined by "|". For a path
        /// "C:\a.rvt" and id "x", the hashed string is "C:\a.rvt|x". The result is only an int
        /// hash, so two different infos can share a key.
        /// </summary>
        internal class Info
        {
            public string UniqueId;
            public Document Document;
            public int? GetInstanceKey() => (Document.PathName + "|" + UniqueId).GetHashCode();
            /// <summary>
            /// The element is looked up by unique id, and the result is true only when its category
            /// name contains "Light" (case-sensitive). A missing element or a missing category
            /// gives false.
            /// </summary>
            public bool HasLight() => Document.GetElement(UniqueId)?.Category?.Name.Contains("Light") == true;
        }

        /// <summary>
        /// The top of the stack is the innermost element or instance being walked.
        /// </summary>
        readonly Stack<Info> m_stack = new Stack<Info>();

        /// <summary>Always pushes, so PopCurrent stays paired; refuses an element without a unique id.</summary>
        public bool PushCurrent(string uniqueId, Document doc)
        {
            // A null entry is pushed for an empty or null id, so every PushCurrent still pairs
            // with one PopCurrent. In that case it returns false.
            m_stack.Push(string.IsNullOrEmpty(uniqueId) ? null : new Info { UniqueId = uniqueId, Document = doc });
            return m_stack.Peek() != null;
        }

        /// <summary>
        /// Pop on an empty stack throws InvalidOperationException, so calls must stay paired with
        /// successful pushes.
        /// </summary>
        public void PopCurrent() => m_stack.Pop();
        /// <summary>
        /// A null result can mean either an empty stack or a refused element on top.
        /// </summary>
        public Info PeekCurrent() => m_stack.Count > 0 ? m_stack.Peek() : null;
    }

    /// <summary>A native geometry node and the stream open on it (16 bytes).</summary>
    public unsafe struct NwGeom
    {
        /// <summary>
        /// NewGeometry and AddGeometryInternal allocate 16 bytes for this pair, one 8-byte pointer
        /// each.
        /// </summary>
        public LcNwcGeometry__Handle* geometry;
        public LcNwcGeomStream__Handle* stream;
    }

    internal partial class GroupTreeInstance
    {
        /// <summary>The instance carries the transform; its geometry goes into a composite child.</summary>
        public unsafe void SetTransform(Transform t)
        {
            // The values form four rows of four: each basis vector padded with 0, then the origin
            // padded with 1. For a pure move to (1,2,3), the values are the identity rows followed
            // by 1,2,3,1.
            double* m = stackalloc double[16]
            {
                t.BasisX.X, t.BasisX.Y, t.BasisX.Z, 0, t.BasisY.X, t.BasisY.Y, t.BasisY.Z, 0,
                t.BasisZ.X, t.BasisZ.Y, t.BasisZ.Z, 0, t.Origin.X, t.Origin.Y, t.Origin.Z, 1
            };
            // The 8-byte slot holds the native transform. It is created, handed to the instance,
            // then destroyed and freed, all before this method returns.
            var slot = (LcNwcTransform*)Module1.AllocateMemory(8);
            Module1.CreateAffineTransform(slot, m, t.HasReflection);
            m_instance.SetTransform(slot);
            Module1.DestroyTransform(slot);
            Module1.delete(slot, 8);
            // The composite is appended to the instance's groups after the transform is set.
            // ParseGeometryInstance later fills m_groups[0] of the instance's group with symbol
            // geometry.
            m_composite = new GroupTree(m_element, GroupTreeType.kGTT_INSTANCE);
            m_instance.m_groups.Add(m_composite);
        }

        /// <summary>A new geometry node in the composite, with the material on it and its stream open.</summary>
        unsafe NwGeom* AddGeometryInternal(MaterialData material)
        {
            // This matches NewGeometry except that it attaches both the material and its
            // appearance attribute, and it appends to the composite. The stream is left open and
            // the block is not freed here.
            var geom = (NwGeom*)Module1.AllocateMemory(16);
            geom->geometry = Module1.LiNwcGeometryCreate();
            geom->stream = Module1.LiNwcGeometryOpenStream(geom->geometry);
            if (material != null)
            {
                // Material() and AdskMaterial() return the address of a handle slot, so it is
                // dereferenced to pass the handle itself.
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)geom->geometry, *(LcNwcAttribute__Handle**)material.Material());
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)geom->geometry, *(LcNwcAttribute__Handle**)material.AdskMaterial());
            }
            m_composite.m_geoms.Add(new NwcNodeHandle((LcNwcNode*)geom));
            return geom;
        }
    }

    public partial class GroupTree
    {
        private Element m_element;

        /// <summary>
        /// Each face is triangulated into its own mesh and geometry node, so a solid with six faces
        /// adds six geometry nodes.
        /// </summary>
        unsafe void ParseSolid(Solid solid, Document doc, bool isroomgeom)
        {
            foreach (Face face in solid.Faces)
                ParseMesh(face.Triangulate(), doc, isroomgeom);
        }

        /// <summary>
        /// The stream field's address is passed as the stream object, and CloseGeometry must follow
        /// once ParseMeshCommom has filled it.
        /// </summary>
        unsafe void ParseMesh(Mesh mesh, Document doc, bool isroomgeom)
        {
            var geom = NewGeometry();
            ParseMeshCommom(mesh, (LcNwcGeometryStream*)&geom->stream);
            CloseGeometry(geom);
        }

        /// <summary>
        /// The curve is tessellated into a list of points and written as a line strip, like a
        /// polyline.
        /// </summary>
        unsafe void ParseCurve(Curve curve, Document doc, bool isroomgeom)
        {
            ParseLine(curve.Tessellate());
        }

        unsafe void ParsePolyLine(PolyLine polyline, Document doc, bool isroomgeom)
        {
            ParseLine(polyline.GetCoordinates());
        }

        /// <summary>Lines produce no surface: they are written as a line strip and count as primitives.</summary>
        unsafe void ParseLine(IList<XYZ> points)
        {
            // Only line strips increase m_num_primitives in this class.
            ++m_num_primitives;
            var geom = NewGeometry();
            var stream = (LcNwcGeometryStream*)&geom->stream;
            // Begin, the vertices, then End must run in that order before CloseGeometry closes the
            // native stream.
            Module1.BeginGeometryStream(stream, 0);
            foreach (var p in points) Module1.AddLineStripVertex(stream, p.X, p.Y, p.Z);
            Module1.EndGeometryStream(stream);
            CloseGeometry(geom);
        }

        /// <summary>An instance becomes a child group carrying the instance's transform.</summary>
        unsafe void ParseGeometryInstance(GeometryInstance instance, Document doc, bool isroomgeom)
        {
            // The symbol geometry is parsed into the child's composite in symbol coordinates. The
            // child group carries the instance transform, and the child is appended only after all
            // its geometry is parsed.
            var child = new GroupTreeInstance(m_element, instance.Transform);
            var composite = child.Group().m_groups[0];
            foreach (var o in instance.GetSymbolGeometry())
                composite.ParseGeometry(doc, o, isroomgeom);
            m_groups.Add(child.Group());
        }

        /// <summary>
        /// The material attribute is added only when m_material is set. The stream opened here must
        /// be filled and then passed to CloseGeometry.
        /// </summary>
        unsafe NwGeom* NewGeometry()
        {
            var geom = (NwGeom*)Module1.AllocateMemory(16);
            geom->geometry = Module1.LiNwcGeometryCreate();
            geom->stream = Module1.LiNwcGeometryOpenStream(geom->geometry);
            if (m_material != null)
                Module1.LiNwcNodeAddAttribute((LcNwcNode__Handle*)geom->geometry, *(LcNwcAttribute__Handle**)m_material.Instance());
            return geom;
        }

        /// <summary>
        /// The stream is closed and the node wrapped in a handle before the native node is
        /// destroyed and the 16-byte block freed. This method does not use the pointer afterwards.
        /// </summary>
        unsafe void CloseGeometry(NwGeom* geom)
        {
            Module1.LiNwcGeometryCloseStream(geom->geometry, geom->stream);
            m_geoms.Add(new NwcNodeHandle((LcNwcNode*)geom));
            Module1.LiNwcNodeDestroy((LcNwcNode__Handle*)geom->geometry);
            Module1.delete(geom, 16);
        }

        /// <summary>Adds this tree to the scene as group nodes.</summary>
        public unsafe void AddToScene(LcNwcScene* scene)
        {
            // Write builds the whole subtree first; only its root node is then added to the scene.
            var node = Write();
            Module1.AddNodeToScene(scene, *(LcNwcNode__Handle**)node.Instance());
        }

        /// <summary>
        /// Writes this tree as a group: name, class, transform, material, the element's parameters,
        /// its reflected fields, its GUID and URLs, then its geometry and child groups.
        /// </summary>
        internal unsafe NwcGroupHandle Write()
        {
            // Each call to Write replaces m_node, which WriteProperties attaches its attributes
            // to.
            m_node = new NwcGroupHandle();
            var node = (LcNwcNode*)m_node.Instance();
            // A null name is written as an empty string.
            fixed (char* name = m_info.GetName() ?? "") Module1.SetNodeName(node, name);
            // The public class name is passed as wide characters. The internal name is
            // null-terminated ASCII of the element's runtime type name, or "Group" when there is
            // no element.
            fixed (char* cls = BuildPublicClassname() ?? "")
            fixed (byte* internalName = Ascii(m_element?.GetType().Name ?? "Group"))
                Module1.SetNodeClassName(node, cls, (sbyte*)internalName);
            if (m_type == GroupTreeType.ePOLYLINE)
                Module1.SetGroupCollection((LcNwcGroup*)node, true);
            if (m_info.isHidden())
                Module1.LiNwcNodeSetHidden(*(LcNwcNode__Handle**)node, true);
            // The transform attribute is attached before the materials and properties.
            Module1.AttachSecondAttributeToGroup(m_transform, m_node);
            // Materials go on this group when it holds geometry itself or when
            // ChildrenHaveMaterials returns false. A geometry-free group whose children have
            // materials gets none at this level.
            if (m_geoms.Count > 0 || !ChildrenHaveMaterials())
            {
                Module1.AttachThirdAttributeToGroup(m_material, m_node);
                Module1.AttachFourthAttributeToGroup(m_adsk_material, m_node);
            }
            // Properties are written only for a group with an element whose type is not
            // kGTT_INSTANCE or that has no transform. For example, an ePOLYLINE group with an
            // element writes them, while an instance composite with a transform does not.
            if (m_element != null && m_type != GroupTreeType.kGTT_INSTANCE || m_element != null && m_transform == null)
                WriteProperties();
            // Own geometry nodes are added first, then each child's subtree in m_groups order.
            foreach (var g in m_geoms)
                Module1.LiNwcGroupAddNode(*(LcNwcGroup__Handle**)node, *(LcNwcNode__Handle**)g.Instance());
            foreach (var child in m_groups)
            {
                var c = child.Write();
                Module1.LiNwcGroupAddNode(*(LcNwcGroup__Handle**)node, *(LcNwcNode__Handle**)c.Instance());
            }
            return m_node;
        }

        unsafe void WriteProperties()
        {
            var states = ExporterStates.GetStates();
            var props = states.GetNwProperties(m_element);
            var custom = new CustomParameters(m_element.Document);
            // These are the internal names of the element's parameters whose definitions
            // CustomParameters contains. They decide which tab a property goes to.
            var customNames = new HashSet<string>(m_element.GetOrderedParameters().Where(p => custom.Contains(p.Definition))
                .Select(p => PelvoTor.NamedData.BuildInternalName(p.Definition)));
            // Items already listed under a common-data tab are excluded from the general tabs
            // below, so they are not written twice.
            var tabbed = new HashSet<PelvoTor.NamedData>(props.GetCommonData().Values.SelectMany(l => l));
            m_properties = NewAttribute("Element Properties");
            var customTab = NewAttribute("Custom Parameters");
            // Items are ordered by NamedData.GetOrder. Each goes to the custom tab when its
            // internal name is in customNames, and to Element Properties otherwise.
            foreach (var data in props.GetProperties().Values.Where(d => !tabbed.Contains(d)).OrderBy(NamedData_GetOrder))
                AddProperty(customNames.Contains(data.m_private_name) ? customTab : m_properties, data.m_public_name, data.m_private_name, *(LcNwcData__Handle**)data.m_data);
            // Both tabs are attached even when they end up empty.
            Module1.AttachAttributeToGroup(m_properties, m_node);
            Module1.AttachAttributeToGroup(customTab, m_node);
            (m_sub_properties = new List<PropertyAttribute>()).Add(customTab);
            foreach (var tab in props.GetCommonData())
            {
                var attribute = NewAttribute(tab.Key);
                foreach (var data in tab.Value)
                    AddProperty(attribute, data.m_public_name, data.m_private_name, *(LcNwcData__Handle**)data.m_data);
                Module1.AttachAttributeToGroup(attribute, m_node);
                m_sub_properties.Add(attribute);
            }

            // Each reflected field is invoked without arguments. A getter that throws arrives as
            // TargetInvocationException and is skipped, as is a null result. bool, int and double
            // keep their types; anything else, a long for example, becomes its ToString text.
            m_ele_properties = NewAttribute("Element");
            foreach (var field in states.GetFields(m_element))
            {
                object value;
                try { value = field.m_method.Invoke(m_element, null); }
                catch (System.Reflection.TargetInvocationException) { continue; }
                if (value == null) continue;
                var data = Module1.LiNwcDataCreate();
                if (value is bool b) Module1.LiNwcDataSetBoolean(data, b);
                else if (value is int i) Module1.LiNwcDataSetInt32(data, i);
                else if (value is double d) Module1.LiNwcDataSetFloat(data, d);
                else fixed (char* s = value.ToString()) Module1.LiNwcDataSetWideString(data, s);
                AddProperty(m_ele_properties, field.m_name, field.m_name, data);
                // The data is destroyed right after AddProperty returns.
                Module1.LiNwcDataDestroy(data);
            }
            Module1.AttachAttributeToGroup(m_ele_properties, m_node);

            // Room attributes are found by this element's id and attached only when any exist.
            var rooms = states.GetRoomAttributes(m_element.Id);
            if (rooms != null)
                foreach (var room in rooms)
                    Module1.AttachAttributeToGroup(room.Attributes, m_node);

            // The GUID is created from the element's UniqueId string. The 8-byte slot is destroyed
            // and freed once m_guid wraps it.
            var guid = (LcNwcGuid*)Module1.AllocateMemory(8);
            fixed (char* id = m_element.UniqueId) *(LcNwcGuid__Handle**)guid = Module1.LiNwcGuidCreate(id);
            m_guid = new NwcGuidHandle(guid);
            Module1.DestroyGuid(guid);
            Module1.delete(guid, 8);
            Module1.AddAttributeToNode((LcNwcNode*)m_node.Instance(), (LcNwcAttribute__Handle*)*(LcNwcGuid__Handle**)m_guid.Instance());

            // A URL attribute is built only when at least one URL exists. Each URL is added under
            // its property name, and the slot is freed after wrapping.
            var urls = props.GetURLs();
            if (urls != null && urls.Any())
            {
                var url = (LcNwcURLAttribute*)Module1.AllocateMemory(8);
                *(LcNwcURLAttribute__Handle**)url = Module1.LiNwcURLAttributeCreate();
                foreach (var u in urls)
                    fixed (char* n = u.m_property_name) fixed (char* v = u.m_url) Module1.AddUrl(url, n, v);
                m_hyperlink = new NwcUrlAttributeHandle(url);
                Module1.DestroyUrlAttribute(url);
                Module1.delete(url, 8);
                Module1.AttachFifthAttributeToGroup(m_hyperlink, m_node);
            }
        }

        /// <summary>
        /// This gives OrderBy a static method group to use as its key selector.
        /// </summary>
        static int NamedData_GetOrder(PelvoTor.NamedData d) => PelvoTor.NamedData.GetOrder(d);

        internal static unsafe PropertyAttribute NewAttribute(string name)
        {
            var attribute = new PropertyAttribute();
            fixed (char* n = name) Module1.SetAttributeName((LcNwcAttribute*)attribute.Instance(), n);
            return attribute;
        }

        /// <summary>
        /// The public name is passed as wide characters and the internal name as null-terminated
        /// ASCII.
        /// </summary>
        internal static unsafe void AddProperty(PropertyAttribute to, string publicName, string privateName, LcNwcData__Handle* data)
        {
            fixed (char* user = publicName) fixed (byte* internalName = Ascii(privateName))
                Module1.AddPropertyToAttribute(to.Instance(), user, (sbyte*)internalName, data);
        }

        /// <summary>
        /// Encoding.ASCII turns non-ASCII characters into '?'. A null string becomes just the
        /// terminator, and "Wall" becomes 5 bytes.
        /// </summary>
        internal static byte[] Ascii(string s) => Encoding.ASCII.GetBytes((s ?? "") + "\0");
    }

    public partial class StateDictionary
    {
        /// <summary>
        /// Handles are kept in the order they were added; the first becomes the scene's current
        /// view.
        /// </summary>
        readonly List<IntPtr> m_view_handles = new List<IntPtr>();

        /// <summary>
        /// The blank material is made with no material and no asset, so it is the default grey
        /// named "Default" and is not registered in m_materials_by_id.
        /// </summary>
        public unsafe StateDictionary()
        {
            m_materials_by_id = new DocElementMap<MaterialData>();
            m_instances_by_id = new DocElementMap<NwcNodeHandle>();
            m_data_by_id = new DocElementMap<NwProperties>();
            m_named_data_by_id = new DocElementMap<PerTabProperties>();
            m_geo_detail = new Options();
            m_fields_properties = new FieldsProperties();
            m_dic_property_attribute = new Dictionary<object, PropertyAttribute>();
            m_doc_rooms = new Dictionary<long, RoomAttributes>();
            m_around_rooms = new Dictionary<long, List<long>>();
            m_blank_material = CreateLcMaterial(null, null);
        }

        /// <summary>A scene material from the host's colour, transparency, shininess and appearance.</summary>
        public unsafe MaterialData CreateLcMaterial(Material material, Autodesk.Revit.DB.Visual.Asset asset)
        {
            var data = new MaterialData();
            // Channels are scaled from 0–255 to 0–1, so the default grey 128 gives about 0.502.
            // Transparency is divided by 100, so 50 gives 0.5; shininess is divided by 128, so 64
            // gives 0.5.
            var color = material?.Color ?? new Color(128, 128, 128);
            Module1.SetMaterialDiffuseColor(data.Material(), color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0);
            Module1.SetMaterialAmbientColor(data.Material(), color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0);
            Module1.SetMaterialTransparency(data.Material(), (material?.Transparency ?? 0) / 100.0);
            Module1.SetMaterialShininess(data.Material(), (material?.Shininess ?? 0) / 128.0);
            fixed (char* n = material?.Name ?? "Default") Module1.SetAttributeName((LcNwcAttribute*)data.Material(), n);
            if (asset != null)
                fixed (char* n = asset.Name) Module1.SetAttributeName((LcNwcAttribute*)data.AdskMaterial(), n);
            if (material != null)
            {
                // Only real materials get an id and a map entry, so later lookups by material find
                // this data.
                data.SetId(material.Name, material.Id.Value);
                m_materials_by_id.Add(material, data);
            }
            return data;
        }

        /// <summary>A saved view: the camera's up vector and, unless disabled, the section box planes.</summary>
        unsafe LcNwcView__Handle* ConvertView3D(View3D view_3d, string created_view_name, bool disable_sectioning)
        {
            // Only the up vector and the name are set on the view here, plus section planes when
            // allowed.
            var orientation = view_3d.GetOrientation();
            var view = Module1.LiNwcViewCreate();
            // A given view name takes precedence over the view's own name.
            fixed (char* n = created_view_name ?? view_3d.Name) Module1.LiNwcAttributeSetName((LcNwcAttribute__Handle*)view, n);
            Module1.LiNwcViewSetWorldUpVector(view, orientation.UpDirection.X, orientation.UpDirection.Y, orientation.UpDirection.Z);
            // Planes are added only when sectioning is not disabled and the view's section box is
            // active.
            if (!disable_sectioning && view_3d.IsSectionBoxActive)
                Module1.AddSectionBoxPlanes(view_3d, view);
            return view;
        }

        unsafe void AddView(LcNwcView__Handle* view, Element viewType)
        {
            m_view_handles.Add((IntPtr)view);
        }

        /// <summary>Adds the converted views to the scene; the first becomes the current view.</summary>
        public unsafe void WriteViews(LcNwcScene* scene)
        {
            // Views are added in the order they were added to the list. With none, no current view
            // is set.
            foreach (var v in m_view_handles)
                Module1.LiNwcSceneAddSavedView(*(LcNwcScene__Handle**)scene, (LcNwcSavedView__Handle*)v);
            if (m_view_handles.Count > 0)
                Module1.SetSceneCurrentView(scene, (LcNwcView__Handle*)m_view_handles[0]);
        }

        /// <summary>Rooms become attributes named after the room, for the elements the rooms hold.</summary>
        public unsafe void AddRoom(Element room, IEnumerable<ElementId> around)
        {
            // Each room becomes an attribute named "Room" holding one "Name" property, whose
            // internal name is room_name.
            var attributes = new RoomAttributes(room.Name) { Attributes = GroupTree.NewAttribute("Room") };
            var name = Module1.LiNwcDataCreate();
            fixed (char* n = room.Name) Module1.LiNwcDataSetWideString(name, n);
            GroupTree.AddProperty(attributes.Attributes, "Name", "room_name", name);
            Module1.LiNwcDataDestroy(name);
            // The map is keyed by the room's id value, so adding the same room again replaces its
            // earlier entry.
            m_doc_rooms[room.Id.Value] = attributes;
            // This builds the reverse map from element id to room ids. An element in two rooms
            // lists both, and repeated calls append repeats.
            foreach (var id in around)
            {
                if (!m_around_rooms.TryGetValue(id.Value, out List<long> list))
                    m_around_rooms[id.Value] = list = new List<long>();
                list.Add(room.Id.Value);
            }
        }

        /// <summary>
        /// Maps, the blank material, room attributes and view handles are released. Clearing the
        /// list keeps a second call from destroying the same view handles again.
        /// </summary>
        unsafe void ReleaseNative()
        {
            m_materials_by_id?.Dispose();
            m_instances_by_id?.Dispose();
            m_data_by_id?.Dispose();
            m_named_data_by_id?.Dispose();
            m_blank_material?.Dispose();
            foreach (var r in m_doc_rooms.Values) r.Dispose();
            foreach (var v in m_view_handles) Module1.LiNwcAttributeDestroy((LcNwcAttribute__Handle*)v);
            m_view_handles.Clear();
        }
    }
}

namespace PelvoTor23
{
    public unsafe partial class NamedData
    {
        /// <summary>
        /// m_data points at an 8-byte slot holding the native data handle, which ReleaseData later
        /// destroys and frees.
        /// </summary>
        public NamedData(string public_name, string private_name, LcNwcData* data)
        {
            m_public_name = public_name;
            m_private_name = private_name;
            m_data = data;
        }

        void ReleaseData()
        {
            // m_data is set to null after freeing, so a second call does nothing.
            if (m_data != null)
            {
                Module1.LiNwcDataDestroy(*(LcNwcData__Handle**)m_data);
                Module1.@delete(m_data, 8);
                m_data = null;
            }
        }
    }

    internal partial class MaterialParams
    {
        /// <summary>
        /// The string is written into the handle stored in the slot, and the method always reports
        /// success.
        /// </summary>
        private unsafe static bool AddParam(string value, LcNwcData* pData)
        {
            fixed (char* s = value) Module1.LiNwcDataSetWideString(*(LcNwcData__Handle**)pData, s);
            return true;
        }
    }
}

namespace PelvoTor23
{
    /// <summary>
    /// The export entry: given the host's document, exports its 3D view into a new scene through
    /// the host's custom export and writes the scene to the output path.
    /// </summary>
    public static class Exporter
    {
        /// <summary>The levels and grid lines of the document as the scene's grid system.</summary>
        static unsafe void WriteGrids(Document document, LcNwcScene* scene)
        {
            var levels = document.Elements.OfType<Level>().ToList();
            var grids = document.Elements.OfType<Grid>().ToList();
            // With neither levels nor grids, no grid system is added to the scene.
            if (!levels.Any() && !grids.Any()) return;
            // The grid system sits at the origin with X and Y as its axes.
            double* origin = stackalloc double[3] { 0, 0, 0 };
            double* xAxis = stackalloc double[3] { 1, 0, 0 };
            double* yAxis = stackalloc double[3] { 0, 1, 0 };
            var system = (LcNwcGridSystem*)Module1.AllocateMemory(8);
            // The system is named after the document title.
            fixed (char* name = document.Title) *(LcNwcGridSystem__Handle**)system = Module1.LiNwcGridSystemCreate(name, origin, xAxis, yAxis);
            foreach (var level in levels)
            {
                // Each level is created in its own 8-byte slot, added to the system, then
                // destroyed and freed.
                var slot = (LcNwcGridLevel*)Module1.AllocateMemory(8);
                fixed (char* label = level.Name) Module1.CreateGridLevel(slot, label, level.Elevation);
                Module1.AddGridLevel(system, *(LcNwcGridLevel__Handle**)slot);
                Module1.DestroyGridLevel(slot);
                Module1.delete(slot, 8);
            }
            foreach (var grid in grids)
            {
                var slot = (LcNwcGridLine*)Module1.AllocateMemory(8);
                fixed (char* label = grid.Name) Module1.CreateGridLine(slot, label);
                // Only the first and last tessellated points are used, and Z is dropped. An arc
                // from (0,0) through (5,5) to (10,0) becomes a straight segment from (0,0) to
                // (10,0).
                var points = grid.Curve.Tessellate();
                double* start = stackalloc double[2] { points[0].X, points[0].Y };
                double* end = stackalloc double[2] { points[points.Count - 1].X, points[points.Count - 1].Y };
                Module1.AddLinearSegment(slot, start, end);
                // Lines span from the lowest to the highest level elevation, so levels at 0, 12
                // and 24 give 0 to 24. Without levels, no extents are set.
                if (levels.Any())
                    Module1.SetVerticalExtents(slot, levels.Min(l => l.Elevation), levels.Max(l => l.Elevation));
                Module1.AddGridLine(system, *(LcNwcGridLine__Handle**)slot);
                Module1.DestroyGridLine(slot);
                Module1.delete(slot, 8);
            }
            // The system is added to the scene before its slot is destroyed and freed.
            Module1.LiNwcSceneAddGridSystem(*(LcNwcScene__Handle**)scene, *(LcNwcGridSystem__Handle**)system);
            Module1.DestroyGridSystem(system);
            Module1.delete(system, 8);
        }

        /// <summary>The module's start-up, as when the host loads the exporter.</summary>
        static unsafe Exporter()
        {
            // A static constructor runs once, before the first use of Exporter. Language support
            // is created, handed to Initialize, then destroyed, and afterwards the
            // assembly-resolve handler is hooked.
            var language = (LanguageSupport*)Module1.AllocateMemory(8);
            Module1.CreateLanguageSupport(language);
            Module1.Initialize(language);
            Module1.DestroyLanguageSupport(language);
            Module1.delete(language, 8);
            AppDomain.CurrentDomain.AssemblyResolve += Module1.ResolveAssembly;
        }

        /// <summary>The host unloading the exporter's loader.</summary>
        public static unsafe void Unload()
        {
            // The unload handler is called with a null sender and null arguments.
            Module1.OnLoaderUnload(null, null);
        }

        public static unsafe IList<RevitWarning> Export(Document document, string outputPath, RevitProgress progress, bool disableInstancing = false)
        {
            // Timing starts here and stops just before the return, after the scene is written.
            var timing = (TimingTracker*)Module1.AllocateMemory(8);
            fixed (char* message = "Export " + document.Title) Module1.StartTiming(timing, message);
            var scene = (LcNwcScene*)Module1.AllocateMemory(8);
            *(LcNwcScene__Handle**)scene = Module1.LiNwcSceneCreate();
            // The scene uses feet with Z up, the same units and orientation as the host's model
            // coordinates.
            Module1.SetSceneLinearUnits(scene, LtNwcLinearUnits__tag.kLtNwcLinearUnitsFeet);
            Module1.SetSceneWorldUpVector(scene, 0, 0, 1);
            var groups = new List<GroupTree>();
            // The states are disposed when this block exits, which happens after the scene has
            // been written and destroyed.
            using (var states = new StateDictionary())
            {
                ExporterStates.Begin(states, progress);
                progress.SetProgressLabel("Exporting " + document.Title);
                // Every non-template 3D view becomes a saved view, but only the first one is
                // walked by the custom export.
                var views = document.Elements.OfType<View3D>().Where(v => !v.IsTemplate).ToList();
                foreach (var v in views)
                    states.AddView(v, v.Name, false);
                // TakeWhile stops once progress says to stop. Membership scans all family
                // instances for each room, so 10 rooms and 500 instances make 5000 checks.
                foreach (var room in document.Elements.OfType<SpatialElement>().TakeWhile(r => progress.GetKeepGoing()))
                    states.AddRoom(room, document.Elements.OfType<FamilyInstance>().Where(f => f.Room?.Id == room.Id).Select(f => f.Id));
                using (var context = new ExportContext(document, null, groups, scene, false, false))
                {
                    if (disableInstancing) context.DisableInstancing();
                    // Without a 3D view, a warning is recorded and the scene gets only rooms,
                    // views and grids.
                    if (views.Count == 0)
                        ExporterStates.AddWarning("No 3D view to export", null);
                    else
                        new CustomExporter(document, context).Export(views.First());
                }
                // Room volumes become separate root groups after the export, parsed as room
                // geometry with the SpecialDetail options.
                foreach (var room in document.Elements.OfType<SpatialElement>().TakeWhile(r => progress.GetKeepGoing()))
                {
                    var volume = new GroupTree(room, GroupTreeType.kGTT_INSTANCE);
                    volume.ParseGeometry(document, room.get_Geometry(states.SpecialDetail), true);
                    volume.AddToScene(scene);
                    groups.Add(volume);
                }
                states.WriteViews(scene);
                WriteGrids(document, scene);
                var warnings = ExporterStates.GetWarnings().Warnings().ToList();
                // Warnings are stored in the scene under "warnings", with trailing whitespace
                // trimmed, before it is written.
                SceneWriter.Nwc.Set((IntPtr)(*(LcNwcScene__Handle**)scene), "warnings", warnings.Select(w => w.GetMessage().TrimEnd()).ToArray());
                SceneWriter.Nwc.Write((IntPtr)(*(LcNwcScene__Handle**)scene), outputPath);
                // Groups are disposed only after the write, and the scene is then destroyed and
                // its slot freed.
                foreach (var g in groups) g.Dispose();
                progress.SetProgress(1.0);
                Module1.LiNwcSceneDestroy(*(LcNwcScene__Handle**)scene);
                Module1.delete(scene, 8);
                Module1.StopTiming(timing);
                Module1.delete(timing, 8);
                return warnings;
            }
        }
    }
}
