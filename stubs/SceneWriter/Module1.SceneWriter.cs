// Stand-in for the native scene writer functions (LiNwc*) and the native allocator that an exporter
// module calls as Module1.X; linked into each exporter part, forwarding to the in-memory scene of
// SceneWriter.Nwc. Handles are numbers that only the scene writer reads.
using System;
using System.Runtime.InteropServices;
using SceneWriter;

internal unsafe partial class Module1
{
    static IntPtr H(NwcHandle p) => p.Value;
    static NwcHandle N(string kind) => Nwc.New(kind);
    static string S(char* p) => p == null ? null : new string(p);
    static string S(sbyte* p) => p == null ? null : new string(p);
    static void Name(NwcHandle h, char* user, sbyte* internalName)
    {
        var o = Nwc.Get(H(h));
        if (o != null) { o.ClassName = S(user); o.InternalName = S(internalName); }
    }

    // Native memory: zeroed blocks the code reads and writes through pointers.
    internal static void* AllocateMemory(ulong size)
    {
        var p = Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, 1));
        // Each block is filled with zeros before it is returned, so memory from new in this stub
        // starts zeroed, unlike C++ operator new, which leaves the contents of a fresh block
        // unspecified.
        for (ulong i = 0; i < size; i++) ((byte*)p)[i] = 0;
        return (void*)p;
    }
    internal static void delete(void* p, ulong size) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
    internal static void* memmove(void* to, void* from, ulong count) { Buffer.MemoryCopy(from, to, count, count); return to; }

    // Reference counting: a reference returns the same handle, destroy drops one reference.
    internal static NwcHandle LiNwcAttributeCreateRef(NwcHandle p) => Nwc.CreateRef(H(p));
    internal static NwcHandle LiNwcNodeCreateRef(NwcHandle p) => Nwc.CreateRef(H(p));
    internal static void LiNwcAttributeDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcNodeDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGroupDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGeometryDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGuidDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcCommonLightDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcOptionSetDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGridLevelDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGridLineDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcGridSystemDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcSavedSetDestroy(NwcHandle p) => Nwc.Destroy(H(p));

    // Scene, nodes and groups.
    internal static NwcHandle LiNwcSceneCreate() => N("scene");
    internal static void LiNwcSceneDestroy(NwcHandle p) => Nwc.Destroy(H(p));
    internal static void LiNwcSceneAddNode(NwcHandle s, NwcHandle n) => Nwc.Hold(H(s), H(n), true);
    internal static void LiNwcSceneAddAutodeskEnvironment(NwcHandle s, NwcHandle a) => Nwc.Set(H(s), "environment", Nwc.Get(H(a))?.Name);
    internal static void LiNwcSceneAddSavedView(NwcHandle s, NwcHandle v) => Nwc.Hold(H(s), H(v), false);
    internal static void LiNwcSceneAddSavedSet(NwcHandle s, NwcHandle v) => Nwc.Hold(H(s), H(v), false);
    internal static void LiNwcSceneApplyTransform(NwcHandle s, NwcHandle t) => Nwc.Hold(H(s), H(t), false);
    internal static void LiNwcSceneDescribeXRef(NwcHandle s, char* name, char* resolved) => Nwc.Set(H(s), "xref " + S(name), S(resolved));
    internal static void LiNwcSceneSetCurrentView(NwcHandle s, NwcHandle v) => Nwc.Set(H(s), "currentView", Nwc.ToJson(Nwc.Get(H(v))));
    internal static void LiNwcSceneSetIsPlot(NwcHandle s, bool b) => Nwc.Set(H(s), "isPlot", b);
    internal static void LiNwcSceneSetLinearUnits(NwcHandle s, LtNwcLinearUnits__tag u) => Nwc.Set(H(s), "units", u.ToString());
    internal static void LiNwcSceneSetWorldFrontVector(NwcHandle s, double x, double y, double z) => Nwc.Set(H(s), "front", new[] { x, y, z });
    internal static void LiNwcSceneSetWorldUpVector(NwcHandle s, double x, double y, double z) => Nwc.Set(H(s), "up", new[] { x, y, z });
    internal static NwcHandle LiNwcGroupCreate() => N("group");
    internal static void LiNwcGroupAddNode(NwcHandle g, NwcHandle n) => Nwc.Hold(H(g), H(n), true);
    internal static void LiNwcGroupSetCollection(NwcHandle g, bool b) => Nwc.Set(H(g), "collection", b);
    internal static void LiNwcNodeAddAttribute(NwcHandle n, NwcHandle a) => Nwc.Hold(H(n), H(a), false);
    internal static void LiNwcNodeSetName(NwcHandle n, char* name) { var o = Nwc.Get(H(n)); if (o != null) o.Name = S(name); }
    internal static void LiNwcNodeSetClassName(NwcHandle n, char* user, sbyte* internalName) => Name(n, user, internalName);

    // Geometry and its streams: a stream is the geometry itself, counting what is written into it.
    internal static NwcHandle LiNwcGeometryCreate() => N("geometry");
    internal static NwcHandle LiNwcGeometryOpenStream(NwcHandle g) { var o = Nwc.Get(H(g)); if (o != null) o.InStream = true; return g; }
    internal static void LiNwcGeometryCloseStream(NwcHandle g, NwcHandle s) { var o = Nwc.Get(H(g)); if (o != null) o.InStream = false; }
    internal static void LiNwcGeometryStreamSplitThreshold(NwcHandle s, int n) => Nwc.Set(H(s), "splitThreshold", n);
    internal static void LiNwcGeometryStreamBegin(NwcHandle s, uint properties) => Nwc.Set(H(s), "vertexProperties", properties);
    internal static void LiNwcGeometryStreamEnd(NwcHandle s) { }
    internal static void LiNwcGeometryStreamColor(NwcHandle s, double r, double g, double b, double a) => Nwc.Set(H(s), "color", new[] { r, g, b, a });
    internal static void LiNwcGeometryStreamTriangleVertex(NwcHandle s, double x, double y, double z) => Nwc.Vertex(H(s), true, x, y, z);
    internal static void LiNwcGeometryStreamLineVertex(NwcHandle s, double x, double y, double z) => Nwc.Vertex(H(s), false, x, y, z);
    internal static void LiNwcGeometryStreamLineStripVertex(NwcHandle s, double x, double y, double z) => Nwc.Vertex(H(s), false, x, y, z);
    internal static int LiNwcGeometryStreamIndexedVertex(NwcHandle s, double x, double y, double z) { Nwc.Vertex(H(s), false, x, y, z); return Nwc.Get(H(s))?.Vertices.Count - 1 ?? -1; }

    // Attributes: materials, properties, transforms, URLs, guids.
    internal static NwcHandle LiNwcMaterialCreate() => N("material");
    internal static NwcHandle LiNwcAutodeskMaterialCreate() => N("appearance");
    internal static void LiNwcMaterialSetDiffuseColor(NwcHandle m, double r, double g, double b) => Nwc.Set(H(m), "diffuse", new[] { r, g, b });
    internal static void LiNwcMaterialSetAmbientColor(NwcHandle m, double r, double g, double b) => Nwc.Set(H(m), "ambient", new[] { r, g, b });
    internal static void LiNwcMaterialSetShininess(NwcHandle m, double t) => Nwc.Set(H(m), "shininess", t);
    internal static void LiNwcMaterialSetTransparency(NwcHandle m, double t) => Nwc.Set(H(m), "transparency", t);
    internal static NwcHandle LiNwcPropertyAttributeCreate() => N("properties");
    internal static int LiNwcPropertyAttributeSize(NwcHandle a) => Nwc.Get(H(a))?.Properties.Count ?? 0;
    internal static void LiNwcPropertyAttributeAddProperty(NwcHandle a, char* user, sbyte* internalName, NwcHandle d)
    {
        var o = Nwc.Get(H(a));
        var data = Nwc.Get(Nwc.Copy(H(d)));
        if (o != null && data != null) o.Properties.Add(new System.Collections.Generic.KeyValuePair<string, NwcObject>(S(user), data));
    }
    internal static void LiNwcAttributeSetName(NwcHandle a, char* name) { var o = Nwc.Get(H(a)); if (o != null) o.Name = S(name); }
    internal static void LiNwcAttributeSetClassName(NwcHandle a, char* user, sbyte* internalName) => Name(a, user, internalName);
    internal static NwcHandle LiNwcTransformCreateAffine(double* m, bool reverses)
    {
        var t = N("transform");
        var values = new double[16];
        for (int i = 0; i < 16; i++) values[i] = m[i];
        Nwc.Set(H(t), "matrix", values);
        return t;
    }
    internal static NwcHandle LiNwcURLAttributeCreate() => N("urls");
    internal static void LiNwcURLAttributeAddURL(NwcHandle a, char* name, char* url) => Nwc.Set(H(a), S(name) ?? "url", S(url));
    internal static NwcHandle LiNwcGuidCreate(char* value) { var g = N("guid"); Nwc.Set(H(g), "value", S(value)); return g; }
    internal static NwcHandle LiNwcGuidCreateCopy(NwcHandle g) => Nwc.Copy(H(g));

    // Data: one typed value with an optional name.
    internal static NwcHandle LiNwcDataCreate() => N("data");
    internal static NwcHandle LiNwcDataCreateCopy(NwcHandle d) => Nwc.Copy(H(d));
    internal static void LiNwcDataDestroy(NwcHandle d) => Nwc.Destroy(H(d));
    internal static void LiNwcDataSetWideString(NwcHandle d, char* v) => Nwc.Set(H(d), "value", S(v));
    internal static void LiNwcDataSetBoolean(NwcHandle d, bool v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetInt32(NwcHandle d, int v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetInt(NwcHandle d, int v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetFloat(NwcHandle d, double v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetLinearFloat(NwcHandle d, double v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetAreaFloat(NwcHandle d, double v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetVolumeFloat(NwcHandle d, double v) => Nwc.Set(H(d), "value", v);
    internal static void LiNwcDataSetName(NwcHandle d, char* user, sbyte* internalName) => Name(d, user, internalName);
    internal static void LiNwcDataSetNameEnum(NwcHandle d, char* user, sbyte* typeName, int value) { Name(d, user, typeName); Nwc.Set(H(d), "value", value); }
    internal static char* LiNwcDataGetWideString(NwcHandle d) => Nwc.WideString(H(d));

    // Views, grids and sheets.
    internal static NwcHandle LiNwcViewCreate() => N("view");
    internal static void LiNwcViewAddSectionPlane(NwcHandle v, double x, double y, double z, double d)
    {
        var o = Nwc.Get(H(v));
        if (o == null) return;
        o.Values.TryGetValue("sectionPlanes", out object list);
        var planes = list as System.Collections.Generic.List<double[]> ?? new System.Collections.Generic.List<double[]>();
        planes.Add(new[] { x, y, z, d });
        o.Values["sectionPlanes"] = planes;
    }
    internal static bool LiNwcViewSetRenderStyle(NwcHandle v, LtNwcRenderStyle__tag style) { Nwc.Set(H(v), "renderStyle", style.ToString()); return true; }
    internal static void LiNwcViewSetWorldUpVector(NwcHandle v, double x, double y, double z) => Nwc.Set(H(v), "up", new[] { x, y, z });
    internal static NwcHandle LiNwcGridSystemCreate(char* name, double* origin, double* xAxis, double* yAxis)
    {
        var g = N("gridSystem");
        Nwc.Get(H(g)).Name = S(name);
        Nwc.Set(H(g), "origin", new[] { origin[0], origin[1], origin[2] });
        return g;
    }
    internal static void LiNwcSceneAddGridSystem(NwcHandle s, NwcHandle g) => Nwc.Hold(H(s), H(g), false);
    internal static void LiNwcNodeSetHidden(NwcHandle n, bool hidden) => Nwc.Set(H(n), "hidden", hidden);
    internal static NwcHandle LiNwcGridLevelCreate(char* label, double elevation) { var l = N("gridLevel"); Nwc.Get(H(l)).Name = S(label); Nwc.Set(H(l), "elevation", elevation); return l; }
    internal static NwcHandle LiNwcGridLineCreate(char* label) { var l = N("gridLine"); Nwc.Get(H(l)).Name = S(label); return l; }
    internal static void LiNwcGridLineAddLinearSegment(NwcHandle l, double* a, double* b) => Nwc.Set(H(l), "segment", new[] { a[0], a[1], b[0], b[1] });
    internal static void LiNwcGridLineAddArcSegment(NwcHandle l, double* c, double* a, double* b) => Nwc.Set(H(l), "arc", new[] { c[0], c[1], a[0], a[1], b[0], b[1] });
    internal static void LiNwcGridLineSetVerticalExtents(NwcHandle l, double min, double max) => Nwc.Set(H(l), "extents", new[] { min, max });
    internal static void LiNwcGridSystemAddGridLevel(NwcHandle s, NwcHandle l) => Nwc.Hold(H(s), H(l), true);
    internal static void LiNwcGridSystemAddGridLine(NwcHandle s, NwcHandle l) => Nwc.Hold(H(s), H(l), true);
    internal static void LiNwcFileInfoAddSheetInfo(NwcHandle f, NwcHandle s) => Nwc.Hold(H(f), H(s), true);
    internal static void LiNwcFileInfoSetCurrentSheetId(NwcHandle f, char* id) => Nwc.Set(H(f), "currentSheet", S(id));
    internal static void LiNwcSheetInfoSetGuid(NwcHandle s, NwcHandle g) => Nwc.Set(H(s), "guid", Nwc.Get(H(g))?.Values["value"]);
    internal static void LiNwcSheetInfoSetId(NwcHandle s, char* id) => Nwc.Set(H(s), "id", S(id));
    internal static void LiNwcSheetInfoSetType(NwcHandle s, LtNwcSheetType__tag t) => Nwc.Set(H(s), "type", t.ToString());
    internal static void LiNwcSheetInfoSetUserName(NwcHandle s, char* name) { var o = Nwc.Get(H(s)); if (o != null) o.Name = S(name); }

    // Saved selection sets and folders of them.
    internal static NwcHandle LiNwcSelectionSetCreate(char* name) { var h = N("selectionSet"); Nwc.Get(H(h)).Name = S(name); return h; }
    internal static NwcHandle LiNwcSavedFolderCreate(char* name) { var h = N("folder"); Nwc.Get(H(h)).Name = S(name); return h; }
    internal static void LiNwcSavedFolderAddItem(NwcHandle folder, NwcHandle item) => Nwc.Hold(H(folder), H(item), true);
    internal static void LiNwcSelectionSetAddNode(NwcHandle set, NwcHandle node)
    {
        var s = Nwc.Get(H(set));
        var n = Nwc.Get(H(node));
        if (s == null || n == null) return;
        s.Values.TryGetValue("nodes", out object list);
        var names = list as System.Collections.Generic.List<string> ?? new System.Collections.Generic.List<string>();
        names.Add(n.Name);
        s.Values["nodes"] = names;
    }

    // Progress: the host's progress bar; it answers whether to go on.
    internal static bool LiNwcProgressUpdate(NwcHandle p, double value) { Nwc.Set(H(p), "value", value); return !(Nwc.Get(H(p))?.Values.ContainsKey("cancel") ?? false); }
    internal static void LiNwcProgressBeginSubOp(NwcHandle p, double fraction, char* message) => Nwc.Set(H(p), "label", S(message));
    internal static void LiNwcProgressEndSubOp(NwcHandle p, bool ok) => Nwc.Set(H(p), "ended", ok);
}
