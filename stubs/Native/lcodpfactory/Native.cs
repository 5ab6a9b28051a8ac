// Stand-in for the native kernel of the factory-layout module (STL/ATL/MFC/COM/Win32 and Lc* types,
// and the native functions its Module1 calls): opaque types and functions doing the plainest thing.
// Generated from the module's call sites; the scrambled native names stay as the module uses them.
#pragma warning disable CS0626, CS0169
internal unsafe partial struct AFX_MSGMAP
{
}
namespace ATL
{
    internal unsafe partial struct ATLImplementationDetails
    {
        internal unsafe partial struct CAtlStringMgrStaticInitializer
        {
        }
    }
    internal unsafe partial struct CAtlReleaseManagedClassFactories
    {
    }
    internal unsafe partial struct CAtlStringMgr
    {
    }
    internal unsafe partial struct CComBSTR
    {
    }
    internal unsafe partial struct CComCriticalSection
    {
    }
    internal unsafe partial struct CComVariant
    {
    }
    internal unsafe partial struct CFileTimeSpan
    {
    }
    internal unsafe partial struct CHandle
    {
    }
    internal unsafe partial struct CNilStringData
    {
    }
    internal unsafe partial struct IAtlStringMgr
    {
    }
    internal unsafe partial struct fl
    {
    }
    internal unsafe partial struct fm
    {
    }
    internal unsafe partial struct vu
    {
    }
    internal unsafe partial struct vw
    {
    }
    internal unsafe partial struct vy
    {
    }
    internal unsafe partial struct wb
    {
    }
    internal unsafe partial struct wc
    {
    }
    internal unsafe partial struct wd
    {
    }
    internal unsafe partial struct we
    {
    }
    internal unsafe partial struct wf
    {
    }
    internal unsafe partial struct wg
    {
    }
    internal unsafe partial struct wl
    {
    }
    internal unsafe partial struct wn
    {
    }
}
internal unsafe partial struct CArchive
{
}
internal unsafe partial struct CBitmap
{
}
internal unsafe partial struct CBrush
{
}
internal unsafe partial struct CDataExchange
{
}
internal unsafe partial struct CDialog
{
}
internal unsafe partial struct CDumpContext
{
}
internal unsafe partial struct CFont
{
}
internal unsafe partial struct CGdiObject
{
}
internal unsafe partial struct CObject
{
}
internal unsafe partial struct CPaintDC
{
}
internal unsafe partial struct CPen
{
}
internal unsafe partial struct CPoint
{
}
internal unsafe partial struct CRect
{
}
internal unsafe partial struct CRuntimeClass
{
}
internal unsafe partial struct CStringArray
{
}
internal unsafe partial struct CWinApp
{
}
internal unsafe partial struct CWnd
{
}
internal unsafe partial struct HDC__
{
}
internal unsafe partial struct HFONT__
{
}
internal unsafe partial struct HICON__
{
}
internal unsafe partial struct HUDFieldDialog
{
}
internal unsafe partial struct HWND__
{
}
internal unsafe partial struct ILcFcCoordTranslator
{
}
internal unsafe partial struct ILcFcOsnapManager
{
}
namespace ITS
{
    internal unsafe partial struct CXMLNode
    {
    }
    internal unsafe partial struct CXMLNodeArray
    {
    }
    internal unsafe partial struct CXMLParser
    {
    }
}
internal unsafe partial struct IUnknown
{
}
internal unsafe partial struct LcFcAnnotationDataTool
{
}
internal unsafe partial struct LcFcAnnotationPropertyPlugin
{
}
internal unsafe partial struct LcFcAppendEx
{
}
internal unsafe partial struct LcFcAppendProps
{
}
internal unsafe partial struct LcFcBBSnap
{
}
internal unsafe partial struct LcFcDragGridElement
{
}
internal unsafe partial struct LcFcEdit
{
}
internal unsafe partial struct LcFcFactoryGlobalProps
{
}
internal unsafe partial struct LcFcFactoryLayoutProps
{
}
internal unsafe partial struct LcFcFlagHelper
{
}
internal unsafe partial struct LcFcFloorProps
{
}
internal unsafe partial struct LcFcGiNode
{
}
internal unsafe partial struct LcFcGizmoHUD
{
}
internal unsafe partial struct LcFcGizmoState
{
}
internal unsafe partial struct LcFcGridPlane
{
}
internal unsafe partial struct LcFcGridPlaneControlPoint
{
}
internal unsafe partial struct LcFcGridPlaneManager
{
}
internal unsafe partial struct LcFcGridPlaneTool
{
}
internal unsafe partial struct LcFcGridProps
{
}
internal unsafe partial struct LcFcGridSnap
{
}
internal unsafe partial struct LcFcGripSnap
{
}
internal unsafe partial struct LcFcGripSnapHandler
{
}
internal unsafe partial struct LcFcGripSnapManager
{
}
internal unsafe partial struct LcFcGripSnapProps
{
}
internal unsafe partial struct LcFcGripSnapTargetHandler
{
}
internal unsafe partial struct LcFcGripSnapTool
{
}
internal unsafe partial struct LcFcGroundCommandHandler
{
}
internal unsafe partial struct LcFcGroundCommandManager
{
}
internal unsafe partial struct LcFcGroundTool
{
}
internal unsafe partial struct LcFcGroundToolProps
{
}
internal unsafe partial struct LcFcHUDTool
{
}
internal unsafe partial struct LcFcHeadsUpDisplay
{
}
internal unsafe partial struct LcFcHeadsUpDisplayCallback
{
}
internal unsafe partial struct LcFcHeadsUpDisplayEditField
{
}
internal unsafe partial struct LcFcHeadsUpDisplayField
{
}
internal unsafe partial struct LcFcHeadsUpDisplayPositionField
{
    internal unsafe partial struct RelativeTo
    {
    }
}
internal unsafe partial struct LcFcImageListTexture
{
}
internal unsafe partial struct LcFcLineFreeDragSnapHandler
{
}
internal unsafe partial struct LcFcLineMoveAlongRayRefGeoSnapHandler
{
}
internal unsafe partial struct LcFcLineMoveAlongRaySnapHandler
{
}
internal unsafe partial struct LcFcOsnap
{
}
internal unsafe partial struct LcFcOsnapHit
{
}
internal unsafe partial struct LcFcOsnapHitMesh
{
}
internal unsafe partial struct LcFcOsnapHitMeshNode
{
}
internal unsafe partial struct LcFcOsnapManager
{
}
internal unsafe partial struct LcFcOsnapMarker
{
}
internal unsafe partial struct LcFcOsnapSettings
{
}
internal unsafe partial struct LcFcPickFrustumContext
{
}
internal unsafe partial struct LcFcPickFrustumContext2
{
}
internal unsafe partial struct LcFcPointFreeDragSnapHandler
{
}
internal unsafe partial struct LcFcPointFreeRotateSnapHandler
{
}
internal unsafe partial struct LcFcPointMoveUsingRefSnapHandler
{
}
internal unsafe partial struct LcFcUCS
{
}
namespace LcFcUnitUtil
{
    internal unsafe partial struct UnitType
    {
    }
}
internal unsafe partial struct LcFcXMLSerializerUtils
{
}
internal unsafe partial struct LcLMatrix4f
{
}
internal unsafe partial struct LcLPos2f
{
}
internal unsafe partial struct LcLPos3f
{
}
internal unsafe partial struct LcLTransform3f
{
}
internal unsafe partial struct LcLUnitVec3f
{
}
internal unsafe partial struct LcLVec3f
{
}
internal unsafe partial struct LcNvCamera
{
    internal enum Projection {  }
}
internal unsafe partial struct LcNvNavBase
{
}
internal unsafe partial struct LcNvNavigator
{
}
namespace LcNvTool
{
    internal enum Tool {  }
}
internal unsafe partial struct LcNvViewPoint
{
}
namespace LcNvViewer
{
    internal enum CameraMode {  }
}
internal unsafe partial struct LcOaAttribute
{
    internal unsafe partial struct WhichProps
    {
    }
}
internal unsafe partial struct LcOaFragment
{
}
internal unsafe partial struct LcOaNode
{
}
internal unsafe partial struct LcOaPathLink
{
}
internal unsafe partial struct LcOaPropertyVector
{
}
namespace LcOaUnit
{
    internal unsafe partial struct Angular
    {
    }
    internal enum Linear {  }
}
internal unsafe partial struct LcOaViewer
{
}
internal unsafe partial struct LcOdpFactoryPlugin
{
}
internal unsafe partial struct LcOglPickFrustumContext
{
}
internal unsafe partial struct LcOmViewer
{
}
internal unsafe partial struct LcOpDragContext
{
}
namespace LcOpDragHandler
{
    internal enum DragType {  }
}
internal unsafe partial struct LcOpElement
{
}
internal unsafe partial struct LcOpElementClass
{
}
namespace LcOpInputEnum
{
    internal enum Cursor { Crosshair }
}
internal unsafe partial struct LcOpKernelViewer
{
}
internal unsafe partial struct LcOpPlugin
{
}
internal unsafe partial struct LcOpPluginList
{
}
internal unsafe partial struct LcOpPropertyPlugin2
{
}
internal unsafe partial struct LcOpState
{
    internal unsafe partial struct Access
    {
    }
}
internal unsafe partial struct LcOwViewer
{
}
internal unsafe partial struct LcUArena
{
}
internal unsafe partial struct LcUFastArena
{
}
internal unsafe partial struct LcURawArena
{
}
internal unsafe partial struct LcUReadStream
{
}
internal unsafe partial struct LcUStringBuffer
{
}
internal unsafe partial struct LcUVoidPtrVector
{
}
internal unsafe partial struct LcUWideString
{
}
internal unsafe partial struct LcUWideStringBuffer
{
}
internal unsafe partial struct LcUWriteStream
{
}
namespace MSXML2
{
    internal unsafe partial struct IXMLDOMDocument
    {
    }
    internal unsafe partial struct IXMLDOMElement
    {
    }
    internal unsafe partial struct IXMLDOMNamedNodeMap
    {
    }
    internal unsafe partial struct IXMLDOMNode
    {
    }
    internal unsafe partial struct IXMLDOMNodeList
    {
    }
    internal unsafe partial struct IXMLDOMProcessingInstruction
    {
    }
    internal unsafe partial struct IXMLDOMText
    {
    }
}
internal unsafe partial struct NativeBlockJuliet
{
}
internal unsafe partial struct NativeHandle
{
}
internal unsafe partial struct _RTL_CRITICAL_SECTION
{
}
internal unsafe partial struct _bstr_t
{
    internal unsafe partial struct Data_t
    {
    }
}
internal unsafe partial struct _com_error
{
}
internal unsafe partial struct _variant_t
{
}
namespace ag
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ah
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ao
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ap
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace bi
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
internal unsafe partial struct dl
{
}
internal unsafe partial struct dm
{
}
namespace j
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
internal unsafe partial struct kp
{
}
internal unsafe partial struct mv
{
}
internal unsafe partial struct mw
{
}
internal unsafe partial struct mx
{
}
internal unsafe partial struct my
{
}
namespace std
{
    internal unsafe partial struct NativeBlockEcho
    {
    }
    internal unsafe partial struct _Container_base0
    {
    }
    internal unsafe partial struct _Fake_allocator
    {
    }
    internal unsafe partial struct _Iterator_base0
    {
    }
    internal unsafe partial struct exception_ptr
    {
    }
    internal unsafe partial struct fn
    {
    }
    internal unsafe partial struct gu
    {
    }
    internal unsafe partial struct jf
    {
    }
    internal unsafe partial struct kq
    {
    }
    internal unsafe partial struct kt
    {
    }
    internal unsafe partial struct qa
    {
    }
    internal unsafe partial struct qe
    {
    }
    internal unsafe partial struct qg
    {
    }
    internal unsafe partial struct qm
    {
    }
    internal unsafe partial struct qo
    {
    }
    internal unsafe partial struct qp
    {
    }
    internal unsafe partial struct qq
    {
    }
    internal unsafe partial struct qs
    {
    }
    internal unsafe partial struct ru
    {
    }
    internal unsafe partial struct rv
    {
    }
    internal unsafe partial struct ry
    {
    }
    internal unsafe partial struct sb
    {
    }
    internal unsafe partial struct sd
    {
    }
    internal unsafe partial struct se
    {
    }
    internal unsafe partial struct sf
    {
    }
    internal unsafe partial struct sg
    {
    }
    internal unsafe partial struct sj
    {
    }
    internal unsafe partial struct sk
    {
    }
    internal unsafe partial struct sl
    {
    }
    internal unsafe partial struct sm
    {
    }
    internal unsafe partial struct sn
    {
    }
    internal unsafe partial struct so
    {
    }
    internal unsafe partial struct sp
    {
    }
    internal unsafe partial struct sr
    {
    }
    internal unsafe partial struct st
    {
    }
    internal unsafe partial struct tl
    {
    }
    internal unsafe partial struct tn
    {
    }
    internal unsafe partial struct tt
    {
    }
    internal unsafe partial struct tu
    {
    }
    internal unsafe partial struct tv
    {
    }
    internal unsafe partial struct tx
    {
    }
    internal unsafe partial struct ug
    {
    }
    internal unsafe partial struct uh
    {
    }
    internal unsafe partial struct ur
    {
    }
    internal unsafe partial struct ut
    {
    }
    internal unsafe partial struct uu
    {
    }
    internal unsafe partial struct vk
    {
    }
    internal unsafe partial struct vl
    {
    }
    internal unsafe partial struct vm
    {
    }
    internal unsafe partial struct vn
    {
    }
    internal unsafe partial struct yv
    {
    }
}
internal unsafe partial struct tagMSG
{
}
internal unsafe partial struct tagPOINT
{
}
internal unsafe partial struct tagRECT
{
}
internal unsafe partial struct tagTEXTMETRICW
{
}
internal unsafe partial struct tagVARIANT
{
}
namespace u
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
internal unsafe partial struct ua
{
}
internal unsafe partial struct uc
{
}
internal unsafe partial struct ui
{
}
internal unsafe partial struct vx
{
}
internal unsafe partial struct vz
{
}
internal unsafe partial struct wa
{
}
internal unsafe partial struct wh
{
}
internal unsafe partial struct wi
{
}
internal unsafe partial struct wj
{
}
namespace z
{
    internal unsafe partial struct __clr_placement_new_t
    {
    }
}
internal unsafe partial class Module1
{
    internal static LcFcGizmoState* dae;
    internal static LcFcGridPlaneManager* dol;
    internal static LcFcGripSnapManager* dww;
    internal static LcFcGroundCommandManager* eby;
    internal static void jsw() { }
    internal static LcFcHeadsUpDisplay* era;
    internal static LcFcOsnapManager* fjg;
    internal static void kzl() { }
    internal static void* axm;
    internal static LcOpElementClass* bjq;
    /// <summary>
    /// Unlike C++ operator new, which returns usable memory or throws on failure, this one returns
    /// null for any size.
    /// </summary>
    internal static void* @new(ulong a0) { return default; }
    internal static void* AfxFindResourceHandle(long a0, long a1) { return default; }
    /// <summary>
    /// MFC's AfxThrow functions on this and the next three lines throw and never return; here they
    /// return normally, so the caller's code after the call keeps running.
    /// </summary>
    internal static void AfxThrowArchiveException(int a0, long a1) { }
    internal static void AfxThrowInvalidArgException() { }
    internal static void AfxThrowMemoryException() { }
    internal static void AfxThrowOleException(int a0) { }
    /// <summary>
    /// Win32 CreatePen returns a new pen handle on success; this one always returns null.
    /// CreateSolidBrush on the next line does the same for brushes.
    /// </summary>
    internal static void* CreatePen(int a0, int a1, uint a2) { return default; }
    internal static void* CreateSolidBrush(uint a0) { return default; }
    /// <summary>
    /// Does nothing, whereas Win32 releases the critical section's resources.
    /// </summary>
    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* a0) { }
    /// <summary>
    /// Always returns 0, which Win32 treats as failure, and no file is removed.
    /// </summary>
    internal static int DeleteFileW(char* a0) { return default; }
    /// <summary>
    /// Nothing is dispatched to any window procedure; the result is always 0.
    /// </summary>
    internal static long DispatchMessageW(tagMSG* a0) { return default; }
    /// <summary>
    /// Always returns 0, meaning "not equal", even for two identical rectangles, unlike Win32
    /// EqualRect.
    /// </summary>
    internal static int EqualRect(tagRECT* a0, tagRECT* a1) { return default; }
    /// <summary>
    /// Always returns 0, the Win32 failure value, and writes no message text into the buffer.
    /// </summary>
    internal static uint FormatMessageW(uint a0, void* a1, uint a2, uint a3, char* a4, uint a5, sbyte** a6) { return default; }
    /// <summary>
    /// Always null here and in GetFocus below, as if no window were active or focused; Win32
    /// returns the actual window when there is one.
    /// </summary>
    internal static void* GetActiveWindow() { return default; }
    internal static void* GetFocus() { return default; }
    /// <summary>
    /// Always 0, which is ERROR_SUCCESS, whatever call failed before it.
    /// </summary>
    internal static uint GetLastError() { return default; }
    /// <summary>
    /// Returns 0, the Win32 failure value, and leaves the metrics struct unfilled.
    /// </summary>
    internal static int GetTextMetricsW(HDC__* a0, tagTEXTMETRICW* a1) { return default; }
    internal static void* LoadBitmapW(void* a0, long a1) { return default; }
    /// <summary>
    /// Always null, whereas Win32 returns a cursor handle for a valid resource.
    /// </summary>
    internal static HICON__* LoadCursorW(void* a0, char* a1) { return default; }
    /// <summary>
    /// Always 0, so no point is ever reported inside a rectangle, unlike Win32 PtInRect.
    /// </summary>
    internal static int PtInRect(tagRECT* a0, tagPOINT a1) { return default; }
    /// <summary>
    /// No message reaches the window; the result is always 0 instead of the window procedure's
    /// reply.
    /// </summary>
    internal static long SendMessageW(HWND__* a0, uint a1, ulong a2, long a3) { return default; }
    /// <summary>
    /// OLE SysAllocStringByteLen allocates a new BSTR; this one returns null. The length calls
    /// below return 0 for any string.
    /// </summary>
    internal static char* SysAllocStringByteLen(sbyte* a0, uint a1) { return default; }
    internal static void SysFreeString(char* a0) { }
    internal static uint SysStringByteLen(char* a0) { return default; }
    internal static uint SysStringLen(char* a0) { return default; }
    internal static void TranslateMessage(tagMSG* a0) { }
    /// <summary>
    /// VariantChangeType, VariantClear and VariantCopy here all return 0, which is S_OK, yet
    /// convert, clear or copy nothing.
    /// </summary>
    internal static int VariantChangeType(tagVARIANT* a0, tagVARIANT* a1, int a2, ushort a3) { return default; }
    internal static int VariantClear(tagVARIANT* a0) { return default; }
    internal static int VariantCopy(tagVARIANT* a0, tagVARIANT* a1) { return default; }
    /// <summary>
    /// OLE VariantInit sets the variant's type to VT_EMPTY; this one leaves it untouched.
    /// </summary>
    internal static void VariantInit(tagVARIANT* a0) { }
    internal static void __ExceptionPtrDestroy(void* a0) { }
    internal static void ___CxxCallUnwindDelDtor(void* a0, LcOdpFactoryPlugin* a1) { }
    internal static void* __std_find_trivial_8(void* a0, void* a1, ulong a2) { return default; }
    internal static void __std_reverse_trivially_swappable_8(void* a0, void* a1) { }
    /// <summary>
    /// The callback is dropped and never runs at process exit, unlike the CRT function, which
    /// registers it.
    /// </summary>
    internal static void _atexit_m(delegate*<void> a0) { }
    /// <summary>
    /// The COM support function throws a _com_error for the given HRESULT; this one returns
    /// normally.
    /// </summary>
    internal static void _com_issue_error(int a0) { }
    /// <summary>
    /// Neither delete overload frees anything.
    /// </summary>
    internal static void delete(void* a0) { }
    internal static void delete(void* a0, ulong a1) { }
    internal static bool hha(LcOaAttribute* a0, byte* a1) { return default; }
    internal static void hhg(LcOaPropertyVector* a0, LcOaPathLink* a1) { }
    internal static void hhm(dm* a0) { }
    internal static void hhp(dm* a0, long a1, long a2) { }
    internal static int hhv(void* a0, ulong a1, void* a2, ulong a3) { return default; }
    internal static _bstr_t.Data_t* hig(_bstr_t.Data_t* a0, void* a1, bool a2) { return default; }
    internal static void hij(_bstr_t.Data_t* a0) { }
    internal static void him(ulong a0) { }
    internal static void hml(std.kq* a0, LcLPos3f* a1) { }
    internal static void hmr() { }
    internal static LcFcUCS* hof(LcFcUCS* a0, LcFcUCS* a1) { return default; }
    internal static LcFcGridPlane* how(LcFcGridPlane* a0, void* a1) { return default; }
    internal static void hqn(mv* a0, LcFcUCS** a1, LcFcUCS** a2) { }
    internal static void hsi(mx* a0, LcFcGridPlane** a1, LcFcGridPlane** a2) { }
    internal static void hvn() { }
    internal static void* hvo(ulong a0) { return default; }
    internal static void hyn(LcOdpFactoryPlugin* a0) { }
    internal static void ier(LcFcGiNode* a0) { }
    internal static void imi(std.NativeBlockEcho* a0) { }
    internal static void iof(LcFcGripSnapHandler* a0, LcFcGripSnapHandler* a1) { }
    internal static void ipn(LcFcGizmoState* a0) { }
    internal static void ipw(LcFcGizmoState* a0, LcLTransform3f* a1) { }
    internal static LcFcGizmoHUD* iqc(LcFcGizmoHUD* a0) { return default; }
    internal static void ire(std.qm* a0) { }
    internal static void irj(std.qm* a0, LcFcHeadsUpDisplayField** a1) { }
    internal static void isq(LcOaViewer* a0, LcLPos3f* a1, LcLVec3f* a2, double a3) { }
    internal static void isr(LcOaViewer* a0, LcLPos3f* a1, LcLPos3f* a2, LcLVec3f* a3, double a4) { }
    internal static void isz(LcFcUCS* a0) { }
    internal static void iuh(LcFcGridPlaneControlPoint* a0) { }
    internal static void iun(LcFcGridPlane* a0) { }
    internal static void jbr(LcFcGripSnap* a0) { }
    internal static void jcf(LcFcGripSnapHandler* a0) { }
    internal static void jck(LcFcPointFreeDragSnapHandler* a0) { }
    internal static void jco(LcFcPointMoveUsingRefSnapHandler* a0) { }
    internal static void jcs(LcFcPointFreeRotateSnapHandler* a0) { }
    internal static void jcx(LcFcLineFreeDragSnapHandler* a0) { }
    internal static void jdb(LcFcLineMoveAlongRaySnapHandler* a0) { }
    internal static void jdg(LcFcLineMoveAlongRayRefGeoSnapHandler* a0) { }
    internal static void jge(LcFcGroundCommandHandler* a0) { }
    internal static void jgx(std.kq* a0) { }
    internal static void jgx(ulong a0) { }
    internal static void jgz(std.kq* a0, ulong a1) { }
    internal static void jis(std.jf* a0, std.jf* a1) { }
    internal static void jjf(std.kq* a0, ulong a1, LcLPos3f* a2) { }
    internal static void jjt(std.kq* a0, std.rv* a1, std.ru a2, LcLPos3f* a3) { }
    internal static void jju(std.kq* a0, std.rv* a1, std.ru a2, LcLPos3f* a3) { }
    internal static void jjv(std.kq* a0, LcLPos3f* a1) { }
    internal static void jkt() { }
    internal static void jku(std.fn* a0, ulong a1) { }
    internal static LcOaFragment** jma(LcOaFragment** a0, ulong a1, LcOaFragment** a2) { return default; }
    internal static void jnh(ulong a0) { }
    internal static void jnh(std.fn* a0) { }
    internal static void jns(LcFcGroundTool* a0) { }
    internal static void jos(std.fn* a0, LcOaFragment** a1) { }
    internal static AFX_MSGMAP* jqb() { return default; }
    internal static AFX_MSGMAP* jqu() { return default; }
    internal static void jst(LcFcHeadsUpDisplayEditField* a0, void* a1) { }
    internal static LcFcHeadsUpDisplay* jtc(LcFcHeadsUpDisplay* a0) { return default; }
    internal static void jtv(LcFcHeadsUpDisplay* a0) { }
    internal static void jvy(std.sn* a0) { }
    internal static void jwg(std.sn* a0, LcFcHeadsUpDisplayEditField** a1) { }
    internal static int jxq(CDialog* a0, ulong a1, CWnd* a2) { return default; }
    internal static void kbq(ILcFcOsnapManager* a0) { }
    internal static void kcl(LcFcOsnapMarker* a0) { }
    internal static int kda(LcFcOsnapHit* a0, LcFcOsnapHit* a1) { return default; }
    internal static void kgk(NativeBlockJuliet* a0) { }
    internal static void kgm(std.tx* a0) { }
    internal static void kgn(std.tt* a0) { }
    internal static void khd(NativeBlockJuliet* a0, ulong* a1) { }
    internal static void khh(std.tx* a0, LcFcOsnapHit** a1) { }
    internal static void khk(std.tt* a0, LcFcOsnap** a1) { }
    internal static void kkb(LcFcOsnapHit** a0, LcFcOsnapHit** a1, LcFcOsnapHit** a2) { }
    internal static void* kml(LcFcOsnapHit** a0, LcFcOsnapHit** a1, LcFcOsnapHit** a2) { return default; }
    internal static LcOaUnit.Linear kob() { return default; }
    internal static bool kpj(ITS.CXMLNode* a0) { return default; }
    internal static void kpx(ITS.CXMLParser* a0) { }
    internal static void kvl(ATL.CComVariant* a0, char* a1) { }
    internal static void kwb(_com_error* a0) { }
    internal static void kzt() { }
    internal static uint ljo(CArchive* a0, void* a1, uint a2) { return default; }
    internal static char* ljz(ATL.fm* a0) { return default; }
    internal static void* lkk(LcUWideString* a0) { return default; }
    internal static LcOaAttribute* lle(LcOaNode* a0, int a1) { return default; }
    internal static int llf(LcOaNode* a0) { return default; }
    internal static void lli(LcOpPropertyPlugin2* a0, LcOpPropertyPlugin2* a1) { }
    internal static void lln(LcUStringBuffer* a0, void* a1) { }
    internal static void* llr(LcURawArena* a0) { return default; }
    internal static void lls(LcURawArena* a0, void* a1) { }
    internal static void* llt(LcUArena* a0) { return default; }
    internal static void llu(LcUFastArena* a0, void* a1) { }
    internal static void* llv(LcUFastArena* a0) { return default; }
    internal static void* lmn(LcNvNavBase* a0) { return default; }
    internal static void* lmo(void* a0) { return default; }
    internal static void lmp(LcNvNavBase* a0, bool a1) { }
    internal static LcNvViewPoint* lmt(LcNvNavBase* a0) { return default; }
    internal static LcLPos3f* lmx(LcLPos3f* a0) { return default; }
    internal static LcLPos3f* lmx(LcLPos3f* a0, LcLPos3f* a1) { return default; }
    internal static double* lna(LcLVec3f* a0, int a1) { return default; }
    internal static LcLVec3f* lnb(LcLPos3f* a0) { return default; }
    internal static void loc(LcLPos3f* a0) { }
    internal static double* lol(LcLPos3f* a0, int a1) { return default; }
    internal static void loo(LcUVoidPtrVector* a0, void** a1) { }
    internal static int lop(LcUVoidPtrVector* a0) { return default; }
    internal static void loq(LcUVoidPtrVector* a0) { }
    internal static void* los(LcUVoidPtrVector* a0) { return default; }
    internal static void* lot(LcUVoidPtrVector* a0) { return default; }
    internal static void* lou(LcUVoidPtrVector* a0) { return default; }
    internal static void* lov(LcUVoidPtrVector* a0) { return default; }
    internal static ulong low(LcUVoidPtrVector* a0) { return default; }
    internal static void lox(LcUVoidPtrVector* a0) { }
    internal static int loy(LcUVoidPtrVector* a0) { return default; }
    internal static bool loz(LcUVoidPtrVector* a0) { return default; }
    internal static void* lpa(LcUVoidPtrVector* a0, int a1) { return default; }
    internal static void** lpb(LcUVoidPtrVector* a0) { return default; }
    internal static void* lpc(LcUVoidPtrVector* a0) { return default; }
    internal static void** lpd(LcUVoidPtrVector* a0) { return default; }
    internal static void* lpe(LcUVoidPtrVector* a0) { return default; }
    internal static int lpf(LcUVoidPtrVector* a0, void* a1) { return default; }
    internal static void lpg(LcUVoidPtrVector* a0, int a1) { }
    internal static void lph(LcUVoidPtrVector* a0, void* a1) { }
    internal static void lpi(LcUVoidPtrVector* a0, LcUVoidPtrVector* a1) { }
    internal static void* lpj(LcUVoidPtrVector* a0, void** a1, void* a2) { return default; }
    internal static void lpk(LcUVoidPtrVector* a0) { }
    internal static void lpl(LcUVoidPtrVector* a0) { }
    internal static void* lps(LcLPos3f* a0) { return default; }
    internal static void lpt(LcUReadStream* a0, void* a1, int a2) { }
    internal static void lpu(LcUWriteStream* a0, void* a1, int a2) { }
    internal static int lpv(void* a0) { return default; }
    internal static LcLUnitVec3f* lqd(LcLUnitVec3f* a0, LcLUnitVec3f* a1) { return default; }
    internal static void* lvi(LcLUnitVec3f* a0, int a1) { return default; }
    internal static HWND__* lvm(LcOwViewer* a0) { return default; }
    internal static LcNvCamera.Projection lxj(void* a0) { return default; }
    internal static LcNvNavigator* lxp(LcOaViewer* a0) { return default; }
    internal static double lxu(double a0, LcOaUnit.Linear a1, LcOaUnit.Linear a2, int a3) { return default; }
    internal static LcOwViewer* lxw() { return default; }
    internal static bool lyl(double a0, double a1, double a2) { return default; }
    internal static void lzd(LcNvCamera* a0, void* a1) { }
    internal static double lzp(LcOaUnit.Linear a0, LcOaUnit.Linear a1) { return default; }
    internal static LcOaUnit.Linear lzq() { return default; }
    internal static void* lzu(void* a0) { return default; }
    internal static void* lzv(LcOmViewer* a0) { return default; }
    internal static void mal(void* a0, LcNvViewer.CameraMode a1) { }
    internal static void* mam(LcNvViewPoint* a0) { return default; }
    internal static LcNvViewer.CameraMode man(void* a0) { return default; }
    internal static void* mcy(void* a0) { return default; }
    internal static void mdc(LcNvNavBase* a0, LcNvCamera.Projection a1) { }
    internal static void mdd(LcNvNavBase* a0, LcNvTool.Tool a1) { }
    internal static bool mde(void* a0) { return default; }
    internal static void mem(LcOglPickFrustumContext* a0) { }
    internal static void* meu() { return default; }
    internal static int mfb(ATL.fl* a0, char* a1) { return default; }
    internal static CWnd* mfk(void* a0) { return default; }
    internal static CRuntimeClass* mfv() { return default; }
    internal static void* mga(HFONT__* a0) { return default; }
    internal static int mgd(CGdiObject* a0, void* a1) { return default; }
    internal static void mgx(double a0, LcOaUnit.Angular a1, LcUWideStringBuffer* a2, bool a3) { }
    internal static void mgx(double a0, LcOaUnit.Linear a1, LcUWideStringBuffer* a2, bool a3, int a4) { }
    internal static void mhc(CStringArray* a0, long a1, long a2) { }
    internal static int mhd(_RTL_CRITICAL_SECTION* a0, uint a1, uint a2) { return default; }
    internal static double* ppd(LcLPos3f* a0, int a1) { return default; }
    internal static void* ppe(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppf(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppg(LcUVoidPtrVector* a0, int a1) { return default; }
    internal static void* pph(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppi(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppj(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppk(LcUVoidPtrVector* a0) { return default; }
    internal static void* ppl(LcLPos3f* a0) { return default; }
}
