// Stand-in for the building-model host's element API (namespace Autodesk.Revit.DB): an in-memory
// document of elements, types, categories, levels, materials and parameters, loaded from a JSON file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1L);
        public ElementId(long value) { Value = value; }
        public long Value { get; }
        public bool Equals(ElementId other) => !(other is null) && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public override bool Equals(object obj) => obj is ForgeTypeId f && f.TypeId == TypeId;
        public override int GetHashCode() => (TypeId ?? "").GetHashCode();
    }

    public static class GroupTypeId
    {
        public static ForgeTypeId Ifc { get; } = new ForgeTypeId("autodesk.parameter.group:ifc-1.0.0");
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
    }

    public enum BuiltInParameter
    {
        INVALID = -1, IMPORT_SYMBOL_NAME = -1007700, IFC_EXPORT_ELEMENT_AS = -1019014, ALL_MODEL_URL = -1010108, ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        IFC_GUID = -1019000, IFC_TYPE_GUID = -1019001, PHY_MATERIAL_PARAM_CLASS = -1002100
    }
    public enum StorageType { None, Integer, Double, String, ElementId }

    public class Category
    {
        public Category(long id, string name) { Id = new ElementId(id); Name = name; }
        public ElementId Id { get; }
        public string Name { get; }
    }

    public abstract class Definition
    {
        protected Definition(string name, ForgeTypeId group) { Name = name; m_group = group; }
        readonly ForgeTypeId m_group;
        public string Name { get; }
        public ForgeTypeId GetGroupTypeId() => m_group;
    }

    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, ForgeTypeId group, BuiltInParameter bip) : base(name, group) { BuiltInParameter = bip; }
        public BuiltInParameter BuiltInParameter { get; }
    }

    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, ForgeTypeId group) : base(name, group) { }
    }

    public class Parameter
    {
        readonly object m_value;
        public Parameter(Definition definition, object value, Element element) { Definition = definition; m_value = value; Element = element; }
        public Definition Definition { get; }
        public Element Element { get; }
        public bool HasValue => m_value != null;
        public StorageType StorageType =>
            m_value is string ? StorageType.String : m_value is double ? StorageType.Double :
            m_value is long || m_value is int || m_value is bool ? StorageType.Integer : m_value is ElementId ? StorageType.ElementId : StorageType.None;
        public string AsString() => m_value as string;
        public double AsDouble() => m_value is double d ? d : 0.0;
        public int AsInteger() => m_value is bool b ? (b ? 1 : 0) : m_value is long l ? (int)l : m_value is int i ? i : 0;
        public ElementId AsElementId() => m_value as ElementId ?? ElementId.InvalidElementId;
        /// <summary>
        /// Revit formats the value with the document's units and gives an element's name for ids;
        /// this stub prints the raw value in the invariant culture.
        /// </summary>
        public string AsValueString() => Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture);
        public bool IsShared => Definition is ExternalDefinition;
    }

    public class Element
    {
        internal JObject m_data;
        internal readonly List<Parameter> m_parameters = new List<Parameter>();
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public virtual string Name { get; set; }
        public string UniqueId { get; internal set; }
        public Category Category { get; internal set; }
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        internal ElementId m_typeId = ElementId.InvalidElementId;
        public ElementId GetTypeId() => m_typeId;
        public Parameter get_Parameter(BuiltInParameter bip) =>
            m_parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == bip && bip != BuiltInParameter.INVALID);
        public Parameter LookupParameter(string name) => m_parameters.FirstOrDefault(p => p.Definition.Name == name);
        public IList<Parameter> GetParameters(string name) => m_parameters.Where(p => p.Definition.Name == name).ToList();
        public IList<Parameter> GetOrderedParameters() => m_parameters.ToList();
        public IEnumerable<Parameter> Parameters => m_parameters;
        /// <summary>
        /// Fixed true here; in Revit this turns false once the element is deleted or its document
        /// is closed.
        /// </summary>
        public bool IsValidObject => true;
        /// <summary>
        /// Fixed false here, with no setter; Revit reports whether the element is pinned and lets
        /// code change it.
        /// </summary>
        public bool Pinned => false;
        /// <summary>
        /// The options are ignored here, while Revit uses their view and detail level to choose the
        /// geometry it returns.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options) => Document.BuildGeometry(this);
    }

    public class ElementType : Element { public string FamilyName => m_data?.Value<string>("family") ?? ""; }
    public class FamilySymbol : ElementType { }
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol => Document.GetElement(m_typeId) as FamilySymbol;
        public SpatialElement Room => m_data["room"] == null ? null : Document.GetElement(new ElementId(m_data.Value<long>("room"))) as SpatialElement;
    }
    public class Wall : Element { }
    public class Floor : Element { }
    public class ImportInstance : Element { }
    public class RevitLinkInstance : Element { public Document GetLinkDocument() => Document.GetLinked(this); }
    public class Level : Element { public double Elevation => m_data.Value<double?>("elevation") ?? 0.0; }
    public class Grid : Element { public Curve Curve => Line.CreateBound(Document.Xyz(m_data["start"]), Document.Xyz(m_data["end"])); }
    public class GraphicsStyle : Element { public Category GraphicsStyleCategory => Category; }
    public class FillPatternElement : Element { }
    public class SpatialElement : Element { public string Number => m_data.Value<string>("number"); }
    public class PropertySetElement : Element { }

    public class Color
    {
        public Color(byte r, byte g, byte b) { Red = r; Green = g; Blue = b; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        /// <summary>
        /// Always true here; Revit gives false for a colour that holds no valid value.
        /// </summary>
        public bool IsValid => true;
    }

    public class Material : Element
    {
        public Color Color => Document.ColorOf(m_data["color"]);
        public int Transparency => m_data.Value<int?>("transparency") ?? 0;
        public int Shininess => m_data.Value<int?>("shininess") ?? 0;
        public int Smoothness => m_data.Value<int?>("smoothness") ?? 50;
        public string MaterialClass => m_data.Value<string>("class") ?? "";
        /// <summary>
        /// Reads the same key as MaterialClass; Revit keeps the two as separate properties.
        /// </summary>
        public string MaterialCategory => m_data.Value<string>("class") ?? "";
        public ElementId AppearanceAssetId => m_data["appearance"] != null ? new ElementId(Id.Value + 1000000) : ElementId.InvalidElementId;
        /// <summary>
        /// This and the next are fixed to no pattern here; Revit returns the patterns the material
        /// assigns.
        /// </summary>
        public ElementId SurfaceForegroundPatternId => ElementId.InvalidElementId;
        public ElementId CutForegroundPatternId => ElementId.InvalidElementId;
        internal Visual.Asset Appearance() => m_data["appearance"] == null ? null : new Visual.Asset(m_data.Value<string>("appearance"), m_data.Value<string>("schema"));
    }

    public enum DisplayStyle { Undefined, Wireframe, HLR, Shading, ShadingWithEdges, Realistic }
    public enum ViewFamily { Invalid, ThreeDimensional, FloorPlan, Section }

    public class ViewFamilyType : ElementType
    {
        /// <summary>
        /// Any family other than "3D" reads as FloorPlan here, whereas Revit reports the type's own
        /// family, such as Section.
        /// </summary>
        public ViewFamily ViewFamily => m_data.Value<string>("family") == "3D" ? ViewFamily.ThreeDimensional : ViewFamily.FloorPlan;
        public ElementId DefaultTemplateId { get; set; } = ElementId.InvalidElementId;
        /// <summary>A copy of this type under a new name, added to the document.</summary>
        public ElementType Duplicate(string name)
        {
            // Revit throws when the name is already in use or no transaction is open; this stub
            // makes neither check.
            var data = (JObject)m_data.DeepClone();
            data["id"] = Document.NextId();
            data["name"] = name;
            data.Remove("uniqueId");
            return (ElementType)Document.Add(data);
        }
    }

    public class View : Element
    {
        readonly HashSet<long> m_hidden = new HashSet<long>();
        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.Shading;
        /// <summary>
        /// Always true here; Revit returns false for categories that a view cannot hide.
        /// </summary>
        public bool CanCategoryBeHidden(ElementId id) => true;
        public void SetCategoryHidden(ElementId id, bool hide) { if (hide) m_hidden.Add(id.Value); else m_hidden.Remove(id.Value); }
        public bool GetCategoryHidden(ElementId id) => m_hidden.Contains(id.Value);
        public bool IsTemplate => m_data.Value<bool?>("template") ?? false;
        /// <summary>
        /// Fixed to Fine here, while Revit reports the view's own detail level and lets it be set.
        /// </summary>
        public ViewDetailLevel DetailLevel => ViewDetailLevel.Fine;
    }

    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    public class View3D : View
    {
        /// <summary>A new isometric view of the given view type, looking down the model's diagonal.</summary>
        public static View3D CreateIsometric(Document doc, ElementId viewFamilyTypeId)
        {
            // No open transaction is needed here, unlike Revit's CreateIsometric, which throws
            // outside one.
            var data = new JObject { ["id"] = doc.NextId(), ["kind"] = "View3D", ["name"] = "{3D}", ["type"] = viewFamilyTypeId.Value,
                ["eye"] = new JArray(100, -100, 100), ["up"] = new JArray(0, 0, 1), ["forward"] = new JArray(-1, 1, -1) };
            return (View3D)doc.Add(data);
        }
        public bool IsPerspective => m_data.Value<bool?>("perspective") ?? false;
        public bool IsSectionBoxActive => m_data["sectionBox"] != null;
        public BoundingBoxXYZ GetSectionBox() => new BoundingBoxXYZ { Min = Document.Xyz(m_data["sectionBox"]["min"]), Max = Document.Xyz(m_data["sectionBox"]["max"]) };
        /// <summary>A view without a camera in the file cannot be read, as the host refuses such views.</summary>
        public ViewOrientation3D GetOrientation()
        {
            var eye = m_data["eye"];
            if (eye == null) throw new Exceptions.InternalException("The view has no camera.");
            return new ViewOrientation3D(Document.Xyz(eye), Document.Xyz(m_data["up"] ?? new JArray(0, 0, 1)), Document.Xyz(m_data["forward"] ?? new JArray(0, 1, 0)));
        }
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eye, XYZ up, XYZ forward) { EyePosition = eye; UpDirection = up; ForwardDirection = forward; }
        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public class Settings
    {
        readonly Document m_document;
        internal Settings(Document d) { m_document = d; }
        /// <summary>The categories the document's elements belong to.</summary>
        public IEnumerable<Category> Categories => m_document.Elements.Where(e => e.Category != null).Select(e => e.Category)
            .GroupBy(c => c.Name).Select(g => g.First()).ToList();
    }

    /// <summary>The document's elements of one class, or all of them.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> m_elements;
        /// <summary>
        /// Revit throws when a collector with no filter applied is enumerated; this stub then
        /// yields every element.
        /// </summary>
        public FilteredElementCollector(Document document) { m_elements = document.Elements; }
        public FilteredElementCollector OfClass(Type type) { m_elements = m_elements.Where(type.IsInstanceOfType).ToList(); return this; }
        public FilteredElementCollector WhereElementIsNotElementType() { m_elements = m_elements.Where(e => !(e is ElementType)).ToList(); return this; }
        public IList<Element> ToElements() => m_elements.ToList();
        public IEnumerator<Element> GetEnumerator() => m_elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ElementSet : IEnumerable<Element>
    {
        readonly List<Element> m_items = new List<Element>();
        /// <summary>
        /// Revit's Insert returns whether the element was added; this one returns nothing.
        /// </summary>
        public void Insert(Element e) { if (!Contains(e)) m_items.Add(e); }
        public bool Contains(Element e) => m_items.Any(x => x.Id == e.Id && x.Document == e.Document);
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
        public IEnumerator<Element> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Parameters bound to the project, which the project added beyond the host's own.</summary>
    public class DefinitionBindingMap
    {
        /// <summary>
        /// Only definitions are kept; Revit's map pairs each definition with a binding to
        /// categories.
        /// </summary>
        internal readonly List<Definition> m_definitions = new List<Definition>();
        public int Size => m_definitions.Count;
        public bool Contains(Definition d) => m_definitions.Contains(d);
        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(m_definitions);
    }

    public class BindingMap : DefinitionBindingMap { }

    public class DefinitionBindingMapIterator
    {
        readonly List<Definition> m_items;
        int m_index = -1;
        internal DefinitionBindingMapIterator(List<Definition> items) { m_items = items; }
        public bool MoveNext() => ++m_index < m_items.Count;
        public void Reset() => m_index = -1;
        public Definition Key => m_items[m_index];
    }

    /// <summary>A document read from a JSON model file: elements by id and unique id, bindings, links.</summary>
    public class Document
    {
        readonly Dictionary<long, Element> m_elements = new Dictionary<long, Element>();
        readonly Dictionary<string, Definition> m_definitions = new Dictionary<string, Definition>();
        readonly Dictionary<long, Document> m_links = new Dictionary<long, Document>();

        public string PathName { get; private set; }
        public string Title { get; private set; }
        public bool IsLinked { get; private set; }
        public BindingMap ParameterBindings { get; } = new BindingMap();
        public Settings Settings => new Settings(this);
        internal JArray m_failures;

        public Element GetElement(ElementId id) => id != null && m_elements.TryGetValue(id.Value, out Element e) ? e : null;
        public Element GetElement(string uniqueId) => m_elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        public IEnumerable<Element> Elements => m_elements.Values.OrderBy(e => e.Id.Value);

        public static Document Load(string path) => Load(path, false);

        static Document Load(string path, bool linked)
        {
            var doc = new Document { PathName = Path.GetFullPath(path), Title = Path.GetFileNameWithoutExtension(path), IsLinked = linked };
            var root = JObject.Parse(File.ReadAllText(path));
            foreach (var b in root["bindings"] ?? new JArray())
                doc.ParameterBindings.m_definitions.Add(doc.DefinitionOf(b.Value<string>(), null, BuiltInParameter.INVALID, true));
            foreach (JObject e in root["elements"])
                doc.Add(e);
            doc.m_failures = root["failures"] as JArray;
            return doc;
        }

        internal long NextId() => m_elements.Keys.DefaultIfEmpty(0).Max() + 1;

        internal Element Add(JObject e)
        {
            var kind = e.Value<string>("kind") ?? "Element";
            var type = typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == kind && typeof(Element).IsAssignableFrom(t)) ?? typeof(Element);
            var element = (Element)Activator.CreateInstance(type);
            element.m_data = e;
            element.Document = this;
            element.Id = new ElementId(e.Value<long>("id"));
            element.Name = e.Value<string>("name") ?? "";
            element.UniqueId = e.Value<string>("uniqueId") ?? $"{Title}-{element.Id.Value:x8}";
            if (e["category"] != null) element.Category = new Category(e.Value<long?>("categoryId") ?? -2000000 - element.Id.Value, e.Value<string>("category"));
            if (e["type"] != null) element.m_typeId = new ElementId(e.Value<long>("type"));
            if (e["level"] != null) element.LevelId = new ElementId(e.Value<long>("level"));
            foreach (JObject p in e["parameters"] ?? new JArray())
            {
                var name = p.Value<string>("name");
                var bip = (BuiltInParameter)(p.Value<int?>("builtin") ?? -1);
                var def = DefinitionOf(name, p.Value<string>("group"), bip, false);
                var v = p["value"];
                object value = v == null ? null : v.Type == JTokenType.Float ? (object)v.Value<double>() :
                    v.Type == JTokenType.Integer ? (object)v.Value<long>() : v.Type == JTokenType.Boolean ? (object)v.Value<bool>() :
                    p.Value<bool?>("elementId") == true ? (object)new ElementId(long.Parse(v.Value<string>())) : v.Value<string>();
                element.m_parameters.Add(new Parameter(def, value, element));
            }
            m_elements.Add(element.Id.Value, element);
            return element;
        }

        Definition DefinitionOf(string name, string group, BuiltInParameter bip, bool bound)
        {
            if (m_definitions.TryGetValue(name, out Definition d)) return d;
            var g = group == null ? null : new ForgeTypeId(group);
            d = bip != BuiltInParameter.INVALID || !bound && !ParameterBindings.m_definitions.Any(x => x.Name == name)
                ? (Definition)new InternalDefinition(name, g, bip) : new ExternalDefinition(name, g);
            m_definitions[name] = d;
            return d;
        }

        internal Document GetLinked(RevitLinkInstance link)
        {
            if (!m_links.TryGetValue(link.Id.Value, out Document d))
            {
                var path = Path.Combine(Path.GetDirectoryName(PathName), link.m_data.Value<string>("link"));
                d = File.Exists(path) ? Load(path, true) : null;
                m_links.Add(link.Id.Value, d);
            }
            return d;
        }

        internal static XYZ Xyz(JToken t) => t == null ? XYZ.Zero : new XYZ(t[0].Value<double>(), t[1].Value<double>(), t[2].Value<double>());
        internal static Color ColorOf(JToken t) => t == null ? new Color(128, 128, 128) : new Color(t[0].Value<byte>(), t[1].Value<byte>(), t[2].Value<byte>());

        internal static Transform TransformOf(JToken t)
        {
            if (t == null) return Transform.Identity;
            var r = Transform.CreateRotation(XYZ.BasisZ, (t.Value<double?>("rotation") ?? 0.0) * Math.PI / 180.0);
            r.Origin = Xyz(t["origin"]);
            return r;
        }

        /// <summary>An element's geometry: its boxes as solids, its meshes, and its family symbol as an instance.</summary>
        internal GeometryElement BuildGeometry(Element element)
        {
            var objects = new List<GeometryObject>();
            foreach (JObject s in element.m_data["solids"] ?? new JArray())
                objects.Add(Solid.Box(Xyz(s["min"]), Xyz(s["max"]), new ElementId(s.Value<long?>("material") ?? -1), this));
            foreach (JObject m in element.m_data["meshes"] ?? new JArray())
                objects.Add(new Mesh(m["points"].Select(Xyz).ToList(), m["triangles"].Select(t => t.Select(i => i.Value<int>()).ToArray()).ToList(),
                    new ElementId(m.Value<long?>("material") ?? -1)));
            if (element is FamilyInstance fi && fi.Symbol != null)
                objects.Add(new GeometryInstance(fi.Symbol, TransformOf(element.m_data["transform"])));
            var material = element.m_data["material"] == null ? null : GetElement(new ElementId(element.m_data.Value<long>("material"))) as Material;
            return new GeometryElement(objects, material);
        }
    }
}

namespace Autodesk.Revit.DB.Visual
{
    public class AssetProperty { public string Name { get; internal set; } }
    public class AssetPropertyString : AssetProperty { public string Value { get; internal set; } }

    /// <summary>A rendering appearance: a name and a schema.</summary>
    public class Asset : AssetProperty
    {
        readonly List<AssetProperty> m_properties = new List<AssetProperty>();
        public Asset(string name, string schema)
        {
            Name = name;
            if (schema != null) m_properties.Add(new AssetPropertyString { Name = "BaseSchema", Value = schema });
        }
        public int Size => m_properties.Count;
        public AssetProperty FindByName(string name) => m_properties.FirstOrDefault(p => p.Name == name);
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException { public ApplicationException(string m) : base(m) { } }
    public class InternalException : ApplicationException { public InternalException(string m) : base(m) { } }
    public class ArgumentException : ApplicationException { public ArgumentException(string m) : base(m) { } }
    public class InvalidOperationException : ApplicationException { public InvalidOperationException(string m) : base(m) { } }
    public class OperationCanceledException : ApplicationException { public OperationCanceledException(string m) : base(m) { } }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The host application: it opens documents, and hands the failures found on opening to the
    /// registered failures processor.
    /// </summary>
    public class Application
    {
        DB.IFailuresProcessor m_failuresProcessor;
        /// <summary>
        /// A fixed string here, not the running host's version.
        /// </summary>
        public string VersionNumber => "2023";
        public static void RegisterFailuresProcessor(DB.IFailuresProcessor processor) => s_current.m_failuresProcessor = processor;
        static Application s_current = new Application();
        public Application() { s_current = this; }
        /// <summary>
        /// Revit calls the registered failures processor whenever failures are processed at the end
        /// of a transaction; this stub calls it only here, with the failures listed in the file.
        /// </summary>
        public DB.Document OpenDocumentFile(string path)
        {
            var doc = DB.Document.Load(path);
            if (doc.m_failures != null && doc.m_failures.Count > 0 && m_failuresProcessor != null)
            {
                var accessor = new DB.FailuresAccessor(doc);
                if (m_failuresProcessor.ProcessFailures(accessor) != DB.FailureProcessingResult.Continue)
                    throw new Exceptions.OperationCanceledException("Opening was cancelled.");
            }
            return doc;
        }
    }
}

namespace Autodesk.Revit.Attributes { public enum TransactionMode { Manual, ReadOnly } }
namespace Autodesk.Revit.UI { public enum Result { Succeeded, Failed, Cancelled } }
namespace Autodesk.Revit.DB.IFC { public enum IFCVersion { Default, IFC2x3, IFC4 } }
namespace Autodesk.Revit.DB.Structure { public enum StructuralMaterialType { Undefined, Concrete, Steel, Wood, Other } }
namespace Autodesk.Revit.UI.Selection { public enum ObjectType { Nothing, Element } }

namespace Autodesk.Revit
{
    /// <summary>The host product started without its user interface; Exit ends it.</summary>
    public class Product
    {
        public static Product GetInstalledProduct() => new Product();
        public bool IsRunning { get; private set; }
        public void Init(ApplicationServices.Application app) => IsRunning = true;
        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();
        public void Exit() => IsRunning = false;
    }
}
namespace Autodesk.Revit.DB.Mechanical { public class Space : SpatialElement { } }
namespace Autodesk.Revit.DB.Architecture { public class Room : SpatialElement { } }

namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
    public enum FailureProcessingResult { Continue, ProceedWithRollBack, WaitForUserInput, ProceedWithCommit }

    public interface IFailuresProcessor
    {
        void Dismiss(Document document);
        FailureProcessingResult ProcessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureMessageAccessor
    {
        internal FailureMessageAccessor(string text, FailureSeverity severity) { m_text = text; m_severity = severity; }
        readonly string m_text;
        readonly FailureSeverity m_severity;
        public string GetDescriptionText() => m_text;
        public FailureSeverity GetSeverity() => m_severity;
    }

    /// <summary>The failures of one transaction: the worst severity rules.</summary>
    public class FailuresAccessor
    {
        readonly List<FailureMessageAccessor> m_messages;
        internal FailuresAccessor(Document doc)
        {
            m_messages = doc.m_failures.Select(f => new FailureMessageAccessor(f.Value<string>("message"),
                f.Value<string>("severity") == "error" ? FailureSeverity.Error : FailureSeverity.Warning)).ToList();
        }
        public FailureSeverity GetSeverity() => m_messages.Select(m => m.GetSeverity()).DefaultIfEmpty(FailureSeverity.None).Max();
        public IList<FailureMessageAccessor> GetFailureMessages() => m_messages.ToList();
        public void DeleteAllWarnings() => m_messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);
        /// <summary>
        /// Revit applies each failure's chosen resolution; this stub only drops the messages from
        /// the list.
        /// </summary>
        public void ResolveFailures(IList<FailureMessageAccessor> failures) { foreach (var f in failures) m_messages.Remove(f); }
    }
}
