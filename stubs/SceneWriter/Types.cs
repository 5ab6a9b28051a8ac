// Stand-in for the native scene writer's C types: opaque handles (never read by managed code) and the
// one-pointer slots (Lc*) the exporters keep handles in, plus the enums the calls take.
#pragma warning disable 1591
using System;
public struct LcNwcAttribute__Handle { }
public struct LcNwcAutodeskAsset__Handle { }
public struct LcNwcAutodeskMaterial__Handle { }
public struct LcNwcCommonLight__Handle { }
public struct LcNwcData__Handle { }
public struct LcNwcDistantLight__Handle { }
public struct LcNwcFolderView__Handle { }
public struct LcNwcGeomStream__Handle { }
public struct LcNwcGeometry__Handle { }
public struct LcNwcGridLevel__Handle { }
public struct LcNwcGridLine__Handle { }
public struct LcNwcGridSystem__Handle { }
public struct LcNwcGroup__Handle { }
public struct LcNwcGuid__Handle { }
public struct LcNwcLoader__Handle { }
public struct LcNwcMaterial__Handle { }
public struct LcNwcNat64Attribute__Handle { }
public struct LcNwcNode__Handle { }
public struct LcNwcOptionSet__Handle { }
public struct LcNwcPointLight__Handle { }
public struct LcNwcProgress__Handle { }
public struct LcNwcPropertyAttribute__Handle { }
public struct LcNwcSavedSet__Handle { }
public struct LcNwcSavedView__Handle { }
public struct LcNwcScene__Handle { }
public struct LcNwcSelectionSet__Handle { }
public struct LcNwcSpotLight__Handle { }
public struct LcNwcTransform__Handle { }
public struct LcNwcURLAttribute__Handle { }
public struct LcNwcView__Handle { }
public struct LcNwcXRefAttribute__Handle { }
public partial struct LcNwcAttribute { public System.IntPtr handle; }
public partial struct LcNwcAutodeskMaterial { public System.IntPtr handle; }
public partial struct LcNwcData { public System.IntPtr handle; }
public partial struct LcNwcDistantLight { public System.IntPtr handle; }
public partial struct LcNwcFileInfo { public System.IntPtr handle; }
public partial struct LcNwcGeometry { public System.IntPtr handle; }
public partial struct LcNwcGeometryStream { public System.IntPtr handle; }
public partial struct LcNwcGridLevel { public System.IntPtr handle; }
public partial struct LcNwcGridLine { public System.IntPtr handle; }
public partial struct LcNwcGridSystem { public System.IntPtr handle; }
public partial struct LcNwcGroup { public System.IntPtr handle; }
public partial struct LcNwcGuid { public System.IntPtr handle; }
public partial struct LcNwcMaterial { public System.IntPtr handle; }
public partial struct LcNwcNat64Attribute { public System.IntPtr handle; }
public partial struct LcNwcNode { public System.IntPtr handle; }
public partial struct LcNwcOptionSet { public System.IntPtr handle; }
public partial struct LcNwcPointLight { public System.IntPtr handle; }
public partial struct LcNwcProgress { public System.IntPtr handle; }
public partial struct LcNwcPropertyAttribute { public System.IntPtr handle; }
public partial struct LcNwcScene { public System.IntPtr handle; }
public partial struct LcNwcSheetInfo { public System.IntPtr handle; }
public partial struct LcNwcSpotLight { public System.IntPtr handle; }
public partial struct LcNwcTransform { public System.IntPtr handle; }
public partial struct LcNwcURLAttribute { public System.IntPtr handle; }
public partial struct LcNwcView { public System.IntPtr handle; }
public struct LcNwcFileInfo_Handle { }
public struct LcNwcSheetInfo_Handle { }
public struct LcOglProteinAsset { }
public struct LcUErrorLogStream { }
public enum LtNwcDataType__tag { kLtNwcDataNone, kLtNwcDataBoolean, kLtNwcDataInt32, kLtNwcDataInt = kLtNwcDataInt32, kLtNwcDataFloat, kLtNwcDataString, kLtNwcDataEnum }
public enum LtNwcLinearUnits__tag { kLtNwcLinearUnitsMeters, kLtNwcLinearUnitsCentimeters, kLtNwcLinearUnitsMillimeters, kLtNwcLinearUnitsFeet, kLtNwcLinearUnitsInches }
public enum LtNwcRenderStyle__tag { kLtNwcRenderStyleFullRender, kLtNwcRenderStyleShaded, kLtNwcRenderStyleWireframe, kLtNwcRenderStyleHiddenLine }
public enum LtNwcSheetType__tag { kLtNwcSheetType3D, kLtNwcSheetType2D }

/// <summary>
/// A scene writer handle as the native calls pass it: the exporters hold it as a typed pointer or as
/// a plain 64-bit value, so it converts to and from both.
/// </summary>
public unsafe struct NwcHandle
{
    public readonly System.IntPtr Value;
    public NwcHandle(System.IntPtr value) { Value = value; }
    public static implicit operator long(NwcHandle h) => h.Value.ToInt64();
    public static implicit operator NwcHandle(long v) => new NwcHandle((System.IntPtr)v);
    public static implicit operator System.IntPtr(NwcHandle h) => h.Value;
    public static implicit operator NwcHandle(System.IntPtr p) => new NwcHandle(p);
    public static implicit operator LcNwcAttribute__Handle*(NwcHandle h) => (LcNwcAttribute__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcAttribute__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcAutodeskAsset__Handle*(NwcHandle h) => (LcNwcAutodeskAsset__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcAutodeskAsset__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcAutodeskMaterial__Handle*(NwcHandle h) => (LcNwcAutodeskMaterial__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcAutodeskMaterial__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcCommonLight__Handle*(NwcHandle h) => (LcNwcCommonLight__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcCommonLight__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcData__Handle*(NwcHandle h) => (LcNwcData__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcData__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcDistantLight__Handle*(NwcHandle h) => (LcNwcDistantLight__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcDistantLight__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcFolderView__Handle*(NwcHandle h) => (LcNwcFolderView__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcFolderView__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGeomStream__Handle*(NwcHandle h) => (LcNwcGeomStream__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGeomStream__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGeometry__Handle*(NwcHandle h) => (LcNwcGeometry__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGeometry__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGridLevel__Handle*(NwcHandle h) => (LcNwcGridLevel__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGridLevel__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGridLine__Handle*(NwcHandle h) => (LcNwcGridLine__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGridLine__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGridSystem__Handle*(NwcHandle h) => (LcNwcGridSystem__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGridSystem__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGroup__Handle*(NwcHandle h) => (LcNwcGroup__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGroup__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcGuid__Handle*(NwcHandle h) => (LcNwcGuid__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcGuid__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcLoader__Handle*(NwcHandle h) => (LcNwcLoader__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcLoader__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcMaterial__Handle*(NwcHandle h) => (LcNwcMaterial__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcMaterial__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcNat64Attribute__Handle*(NwcHandle h) => (LcNwcNat64Attribute__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcNat64Attribute__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcNode__Handle*(NwcHandle h) => (LcNwcNode__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcNode__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcOptionSet__Handle*(NwcHandle h) => (LcNwcOptionSet__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcOptionSet__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcPointLight__Handle*(NwcHandle h) => (LcNwcPointLight__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcPointLight__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcProgress__Handle*(NwcHandle h) => (LcNwcProgress__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcProgress__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcPropertyAttribute__Handle*(NwcHandle h) => (LcNwcPropertyAttribute__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcPropertyAttribute__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcSavedSet__Handle*(NwcHandle h) => (LcNwcSavedSet__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcSavedSet__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcSavedView__Handle*(NwcHandle h) => (LcNwcSavedView__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcSavedView__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcScene__Handle*(NwcHandle h) => (LcNwcScene__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcScene__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcSelectionSet__Handle*(NwcHandle h) => (LcNwcSelectionSet__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcSelectionSet__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcSpotLight__Handle*(NwcHandle h) => (LcNwcSpotLight__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcSpotLight__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcTransform__Handle*(NwcHandle h) => (LcNwcTransform__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcTransform__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcURLAttribute__Handle*(NwcHandle h) => (LcNwcURLAttribute__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcURLAttribute__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcView__Handle*(NwcHandle h) => (LcNwcView__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcView__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcXRefAttribute__Handle*(NwcHandle h) => (LcNwcXRefAttribute__Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcXRefAttribute__Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcFileInfo_Handle*(NwcHandle h) => (LcNwcFileInfo_Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcFileInfo_Handle* p) => new NwcHandle((IntPtr)p);
    public static implicit operator LcNwcSheetInfo_Handle*(NwcHandle h) => (LcNwcSheetInfo_Handle*)h.Value;
    public static implicit operator NwcHandle(LcNwcSheetInfo_Handle* p) => new NwcHandle((IntPtr)p);
}

// The C++ wrapper classes' static members that the exporters call.
public partial struct LcNwcData
{
    public static double GetLinearFloatValue(long data)
    {
        object v = null;
        SceneWriter.Nwc.Get((IntPtr)data)?.Values.TryGetValue("value", out v);
        return Convert.ToDouble(v ?? 0.0);
    }
}

public partial struct LcNwcGroup
{
    public static void AddNode(NwcHandle group, NwcHandle node) => SceneWriter.Nwc.Hold(group, node, true);
    public static int GetNumChildren(NwcHandle group) => SceneWriter.Nwc.Get(group)?.Children.Count ?? 0;
    public static void SetLayer(NwcHandle group, bool layer) => SceneWriter.Nwc.Set(group, "layer", layer);
}

public partial struct LcNwcNode
{
    public static void DestroyObject(NwcHandle node) => SceneWriter.Nwc.Destroy(node);
}

public partial struct LcNwcScene
{
    public static void AddNode(NwcHandle scene, NwcHandle node) => SceneWriter.Nwc.Hold(scene, node, true);
}
