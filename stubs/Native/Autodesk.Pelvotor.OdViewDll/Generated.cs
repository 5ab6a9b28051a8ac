// Stand-in for the viewer's native kernel (STL/ATL/MFC/Win32/Lc* types and the Module1 functions OdViewDll calls), generated from the call sites: opaque types, functions doing the plainest thing.
#pragma warning disable
using System;
public unsafe partial struct AFX_MODULE_STATE
{
}
public unsafe partial struct AFX_MSGMAP
{
}
namespace ATL
{
    public unsafe partial struct ATLImplementationDetails
    {
        public unsafe partial struct CAtlStringMgrStaticInitializer
        {
        }
        public unsafe partial struct CImageStaticInitializer
        {
        }
    }
    public unsafe partial struct CAtlReleaseManagedClassFactories
    {
    }
    public unsafe partial struct CAtlStringMgr
    {
    }
    public unsafe partial struct CComBSTR
    {
    }
    public unsafe partial struct CComCriticalSection
    {
    }
    public unsafe partial struct CComVariant
    {
    }
    public unsafe partial struct CFileTimeSpan
    {
    }
    public unsafe partial struct CHandle
    {
    }
    public unsafe partial struct CImage
    {
        public unsafe partial struct CInitGDIPlus
        {
        }
    }
    public unsafe partial struct CNilStringData
    {
    }
    public unsafe partial struct CTime
    {
    }
    public unsafe partial struct ComObjectPtr
    {
    }
    public unsafe partial struct ComObject
    {
    }
    public unsafe partial struct ComPtrSlot
    {
    }
    public unsafe partial struct IAtlStringMgr
    {
    }
    public unsafe partial struct oj
    {
    }
    public unsafe partial struct ok
    {
    }
    public unsafe partial struct rx
    {
    }
    public unsafe partial struct rz
    {
    }
    public unsafe partial struct sb
    {
    }
    public unsafe partial struct sd
    {
    }
    public unsafe partial struct sf
    {
    }
    public unsafe partial struct sh
    {
    }
    public unsafe partial struct sj
    {
    }
    public unsafe partial struct sl
    {
    }
    public unsafe partial struct sn
    {
    }
    public unsafe partial struct sp
    {
    }
    public unsafe partial struct sr
    {
    }
    public unsafe partial struct su
    {
    }
    public unsafe partial struct sw
    {
    }
    public unsafe partial struct sy
    {
    }
    public unsafe partial struct ta
    {
    }
    public unsafe partial struct tc
    {
    }
    public unsafe partial struct te
    {
    }
    public unsafe partial struct tg
    {
    }
    public unsafe partial struct ti
    {
    }
    public unsafe partial struct tk
    {
    }
    public unsafe partial struct tn
    {
    }
    public unsafe partial struct tp
    {
    }
    public unsafe partial struct tr
    {
    }
}
public unsafe partial struct AdApplicationFrame
{
}
public unsafe partial struct AppFrame
{
}
public unsafe partial struct App
{
}
public unsafe partial struct AssignTarget
{
}
public unsafe partial struct AtlValue
{
}
public unsafe partial struct BlockRendering
{
}
public unsafe partial struct BlockWrapper
{
}
public unsafe partial struct BmpFormatPlugin
{
}
public unsafe partial struct BucketAllocator
{
}
public unsafe partial struct BufferHandle
{
}
public unsafe partial struct CArchive
{
}
public unsafe partial struct CCERParams
{
}
public unsafe partial struct CCancelMessageThread
{
}
public unsafe partial struct CDataExchange
{
}
public unsafe partial struct CDialog
{
}
public unsafe partial struct CDocument
{
}
public unsafe partial struct CDumpContext
{
}
public unsafe partial struct CERInterface
{
}
namespace CER
{
    public unsafe partial struct ErrorCenter
    {
    }
}
public unsafe partial struct CFrameWnd
{
}
public unsafe partial struct CObject
{
}
public unsafe partial struct COleDispatchDriver
{
}
public unsafe partial struct CRect
{
}
public unsafe partial struct CRuntimeClass
{
}
public unsafe partial struct CStringArray
{
}
public unsafe partial struct CSyncObject
{
}
public unsafe partial struct CThreadedCancelDialog
{
}
public unsafe partial struct CWinApp
{
}
public unsafe partial struct CWinThread
{
}
public unsafe partial struct CodviewdllApp
{
}
public unsafe partial struct CompareToolDialog
{
}
public unsafe partial struct CompareToolPlugin
{
}
public unsafe partial struct DLGTEMPLATE
{
}
public unsafe partial struct DispatchDriver
{
}
public unsafe partial struct DocState
{
}
public unsafe partial struct Doc
{
}
public unsafe partial struct FileHandle
{
}
public unsafe partial struct Frame
{
}
namespace Gdiplus
{
    public unsafe partial struct GpPath
    {
    }
    public unsafe partial struct GraphicsPath
    {
    }
}
public unsafe partial struct HINSTANCE__
{
}
public unsafe partial struct HRSRC__
{
}
public unsafe partial struct IFrameworkImpl
{
}
namespace IFramework
{
    public enum IDialogButtons {  }
    public enum IDialogResult {  }
    public enum IMessageBoxIcon {  }
    public enum eOptionsMode {  }
}
public unsafe partial struct IteratorHandle
{
}
public unsafe partial struct LcFileDialog
{
}
public unsafe partial struct LcLPos3f
{
}
public unsafe partial struct LcLRotation3f
{
}
public unsafe partial struct LcLVec3f
{
}
public unsafe partial struct LcNvCamera
{
}
public unsafe partial struct LcNvTool
{
    public unsafe partial struct Tool
    {
        public static int Custom;
        public static int Select;
    }
}
public unsafe partial struct LcOaBase
{
}
public unsafe partial struct LcOaFragPath
{
}
public unsafe partial struct LcOaFragment
{
}
public unsafe partial struct LcOaPartition
{
    public enum ViewDirection { Bottom = 0, Back = 1, Top = 2, Left = 3, Right = 4, Front = 5 }
}
public unsafe partial struct LcOaPropertyVector
{
}
namespace LcOaUnit
{
    public unsafe partial struct Linear
    {
    }
}
public unsafe partial struct LcOdvHoldElement
{
}
public unsafe partial struct LcOdvHoldMoveElement
{
}
public unsafe partial struct LcOglAppearance
{
}
public unsafe partial struct LcOglMaterial
{
}
public unsafe partial struct LcOmDoc
{
}
public unsafe partial struct LcOmFileDialog
{
}
public unsafe partial struct LcOmFrame
{
}
public unsafe partial struct LcOmResizableControlBar
{
}
public unsafe partial struct LcOmStateSelectionTreeCtrl
{
}
public unsafe partial struct LcOmView
{
}
public unsafe partial struct LcOmViewer
{
}
public unsafe partial struct LcOmWin32Handler
{
}
public unsafe partial struct LcOmWin32KernelViewerEx
{
}
public unsafe partial struct LcOpElementClass
{
}
public unsafe partial struct LcOpElement
{
}
public unsafe partial struct LcOpFileUIHost
{
}
public unsafe partial struct LcOpFindSpec
{
}
public unsafe partial struct LcOpImageFormatPlugin
{
}
public unsafe partial struct LcOpKernelExViewer
{
}
public unsafe partial struct LcOpKernelEx
{
}
public unsafe partial struct LcOpKernelToolViewer
{
}
public unsafe partial struct LcOpKernelTool
{
}
public unsafe partial struct LcOpKernel
{
}
public unsafe partial struct LcOpNwdPlugin
{
}
public unsafe partial struct LcOpNwfPlugin
{
}
public unsafe partial struct LcOpPlugin
{
}
public unsafe partial struct LcOpProgress
{
}
public unsafe partial struct LcOpScenePropsPlugin
{
}
namespace LcOpSelectProps
{
    public unsafe partial struct BehaviourType
    {
    }
}
public unsafe partial struct LcOpSelection
{
}
public unsafe partial struct LcOpState
{
    public unsafe partial struct ProgressEnd
    {
        public static int ProgressEndNormal;
    }
}
public unsafe partial struct LcOwViewer
{
}
public unsafe partial struct LcUAnonWeakReference
{
}
public unsafe partial struct LcUBaseWeakReference
{
}
public unsafe partial struct LcUData
{
}
public unsafe partial struct LcUErrorLogStream
{
}
namespace LcUFileURLStatus
{
    public enum Summary { eNONE = 0, eIDLE = 1, eWORKING = 2, eERROR = 3 }
}
namespace LcUNWFileVersion
{
    public unsafe partial struct FileVersion
    {
    }
}
public unsafe partial struct LcUName
{
}
public unsafe partial struct LcUPageOutObserver
{
}
public unsafe partial struct LcUPageOutProgress
{
}
public unsafe partial struct LcUPageOut
{
}
namespace LcUPage
{
    public unsafe partial struct Action
    {
    }
    public unsafe partial struct Context
    {
    }
    public enum PageOutStatus { PageOutStatusReady = 0 }
    public unsafe partial struct Priority
    {
    }
}
public unsafe partial struct LcUStringBuffer
{
}
public unsafe partial struct LcUSysPathModifier
{
    public unsafe partial struct ModifyMode
    {
    }
}
public unsafe partial struct LcUVoidPtrVector
{
}
public unsafe partial struct LcUWideStringBuffer
{
}
public unsafe partial struct LcUWideString
{
}
namespace LcWebServicesManagerObserver
{
    public enum ChangeType { DualServerStatusChanged = 0, SignedIn = 1, SignedOut = 2, PreSigningOut = 3 }
}
public unsafe partial struct MoveObject
{
}
public unsafe partial struct NativeRecordA
{
}
public unsafe partial struct NativeRecordT
{
}
public unsafe partial struct NativeWindowHandle
{
}
public unsafe partial struct NativeWindow
{
}
public unsafe partial struct NodeAllocatorTag
{
}
public unsafe partial struct NodeAllocator
{
}
public unsafe partial struct PartitionHandle
{
}
namespace PlacementUnitA
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace PlacementUnitB
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace PlacementUnitC
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace PlacementUnitD
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
public unsafe partial struct PluginHandle
{
}
public unsafe partial struct PointerBlock
{
}
public unsafe partial struct RangeValue
{
}
public unsafe partial struct StringHandle
{
}
public unsafe partial struct StringLoader
{
}
public enum ToolbarEnum {  }
public unsafe partial struct UIHost
{
}
public unsafe partial struct View
{
}
public unsafe partial struct WebServicesLoader
{
}
public unsafe partial struct WebServicesObserver
{
}
public unsafe partial struct WhichName
{
    public static int None;
    public static int Selected;
}
public unsafe partial struct XmlFindSpecExportPlugin
{
}
public unsafe partial struct XmlFindSpecImportPlugin
{
}
public unsafe partial struct XmlSelectionSetsExportPlugin
{
}
public unsafe partial struct XmlSelectionSetsImportPlugin
{
}
public unsafe partial struct XmlViewpointsExportPlugin
{
}
public unsafe partial struct XmlViewpointsImportPlugin
{
}
public unsafe partial struct XmlViewpointsReportExportPlugin
{
    public unsafe partial struct ExportPlugin
    {
    }
}
public unsafe partial struct _RTL_CRITICAL_SECTION
{
}
namespace aa
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ac
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ad
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace af
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ag
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ai
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace aj
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace am
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace ao
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace at
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace au
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace aw
{
    public unsafe partial struct GCPageOutObserver
    {
    }
    public unsafe partial struct GCPageOut
    {
    }
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace az
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace bd
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct FileHolder
        {
        }
        public unsafe partial struct mini_vector
        {
        }
    }
}
namespace gsl
{
    public unsafe partial struct WideStringBufferRef
    {
    }
}
namespace i
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct awq
        {
        }
    }
}
namespace j
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct awp
        {
        }
    }
}
namespace k
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct awo
        {
        }
    }
}
public unsafe partial struct me
{
}
namespace nw
{
    public unsafe partial struct details
    {
        public unsafe partial struct _Stop_state
        {
        }
    }
    public unsafe partial struct stop_token
    {
    }
}
namespace q
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace std
{
    public unsafe partial struct BlockAllocatorHolder
    {
    }
    public unsafe partial struct BlockAllocator
    {
    }
    public unsafe partial struct BucketAllocatorHolder
    {
    }
    public unsafe partial struct BucketIterator
    {
    }
    public unsafe partial struct BucketVector
    {
    }
    public unsafe partial struct CerInterfaceDeleter
    {
    }
    public unsafe partial struct CerInterfacePair
    {
    }
    public unsafe partial struct CerInterfacePtr
    {
    }
    public unsafe partial struct EmptyMarker
    {
    }
    public unsafe partial struct EmptyTuple
    {
    }
    public unsafe partial struct FloatHolder
    {
        public unsafe partial struct _Clear_guard
        {
        }
    }
    public unsafe partial struct FloatKeyTraits
    {
    }
    public unsafe partial struct FloatPairAlt
    {
    }
    public unsafe partial struct FloatPairBase
    {
    }
    public unsafe partial struct FloatPairStorage
    {
    }
    public unsafe partial struct IteratorHandle
    {
    }
    public unsafe partial struct KeyEqualTraits
    {
    }
    public unsafe partial struct KeyTupleStorage
    {
    }
    public unsafe partial struct KeyTuple
    {
    }
    public unsafe partial struct ListConstIterator
    {
    }
    public unsafe partial struct ListHeader
    {
    }
    public unsafe partial struct ListIterator
    {
    }
    public unsafe partial struct ListNode
    {
    }
    public unsafe partial struct ListUncheckedIterator
    {
    }
    public unsafe partial struct NodeAllocatorHolder
    {
    }
    public unsafe partial struct NodeList
    {
    }
    public unsafe partial struct NodeValue
    {
    }
    public unsafe partial struct PackedValue
    {
    }
    public unsafe partial struct PointerBlock
    {
    }
    public unsafe partial struct RangeValue
    {
    }
    public unsafe partial struct ReferenceValue
    {
    }
    public unsafe partial struct StringArrayDeleter
    {
    }
    public unsafe partial struct StringArrayPair
    {
    }
    public unsafe partial struct StringArrayPtr
    {
    }
    public unsafe partial struct UintHolder
    {
    }
    public enum _Basic_format_arg_type { _CString_type = 0 }
    public unsafe partial struct _Container_base0
    {
    }
    public unsafe partial struct _Exact_args_t
    {
    }
    public enum _Extended_Pictographic_property_values { _Extended_Pictographic_value = 0 }
    public unsafe partial struct _Facet_base
    {
    }
    public unsafe partial struct _Fake_allocator
    {
    }
    public unsafe partial struct _Fake_proxy_ptr_impl
    {
    }
    public unsafe partial struct _Fmt_buffer_traits
    {
    }
    public unsafe partial struct _Format_arg_index
    {
    }
    public unsafe partial struct _GB11_LeftHand_regex
    {
    }
    public enum _Grapheme_Break_property_values { _ZWJ_value = 0, _Extend_value = 1 }
    public unsafe partial struct _Iterator_base0
    {
    }
    public unsafe partial struct _Iterator_base12
    {
    }
    public unsafe partial struct _Nontrivial_dummy_type
    {
    }
    public unsafe partial struct _Zero_then_variadic_args_t
    {
    }
    public unsafe partial struct ahc
    {
    }
    public unsafe partial struct ahf
    {
    }
    public unsafe partial struct ahj
    {
    }
    public unsafe partial struct asj
    {
    }
    public unsafe partial struct awf
    {
    }
    public unsafe partial struct awg
    {
    }
    public unsafe partial struct awh
    {
    }
    public unsafe partial struct awi
    {
    }
    public unsafe partial struct awu
    {
    }
    public unsafe partial struct awv
    {
    }
    public unsafe partial struct aww
    {
    }
    public unsafe partial struct axd
    {
    }
    public unsafe partial struct axe
    {
    }
    public unsafe partial struct axf
    {
    }
    public unsafe partial struct axi
    {
    }
    public unsafe partial struct axj
    {
    }
    public unsafe partial struct axk
    {
    }
    public unsafe partial struct axp
    {
    }
    public unsafe partial struct axq
    {
    }
    public unsafe partial struct axr
    {
    }
    public unsafe partial struct ayb
    {
    }
    public unsafe partial struct ayc
    {
    }
    public unsafe partial struct ayd
    {
    }
    public unsafe partial struct aye
    {
    }
    public unsafe partial struct ayf
    {
    }
    public unsafe partial struct ayg
    {
    }
    public unsafe partial struct ayj
    {
    }
    public unsafe partial struct ayk
    {
    }
    public unsafe partial struct ayl
    {
    }
    public unsafe partial struct aym
    {
    }
    public unsafe partial struct ayt
    {
    }
    public unsafe partial struct ayu
    {
    }
    public unsafe partial struct ayv
    {
    }
    public unsafe partial struct bbz
    {
    }
    public unsafe partial struct bca
    {
    }
    public unsafe partial struct bcb
    {
    }
    public unsafe partial struct beb
    {
    }
    public unsafe partial struct bec
    {
    }
    public unsafe partial struct bed
    {
    }
    public unsafe partial struct blp
    {
    }
    public unsafe partial struct bmb
    {
    }
    public unsafe partial struct bmi
    {
    }
    public unsafe partial struct bms
    {
    }
    public unsafe partial struct bnf
    {
    }
    public unsafe partial struct bng
    {
    }
    public unsafe partial struct bnm
    {
    }
    public unsafe partial struct bom
    {
    }
    public unsafe partial struct bon
    {
    }
    public unsafe partial struct boo
    {
    }
    public unsafe partial struct bop
    {
    }
    public unsafe partial struct bos
    {
    }
    public unsafe partial struct bou
    {
    }
    public unsafe partial struct bov
    {
    }
    public unsafe partial struct boz
    {
    }
    public unsafe partial struct bv
    {
        public unsafe partial struct __l2
        {
            public unsafe partial struct bmg
            {
            }
        }
    }
    public unsafe partial struct bw
    {
        public unsafe partial struct __l2
        {
            public unsafe partial struct bmh
            {
            }
        }
    }
    public unsafe partial struct chars_format
    {
    }
    public unsafe partial struct exception_ptr
    {
    }
    public unsafe partial struct hz
    {
    }
    public unsafe partial struct ia
    {
    }
    public unsafe partial struct identity
    {
    }
    public unsafe partial struct ii
    {
    }
    public unsafe partial struct lj
    {
    }
    /// <summary>
    /// Only memory_order_relaxed is declared here, with the value 0. The C++ standard library's
    /// memory_order also has consume, acquire, release, acq_rel and seq_cst.
    /// </summary>
    public enum memory_order { memory_order_relaxed = 0 }
    public unsafe partial struct mq
    {
    }
    public unsafe partial struct mr
    {
        public unsafe partial struct _Bxty
        {
        }
    }
    public unsafe partial struct ms
    {
    }
    public unsafe partial struct mt
    {
        public unsafe partial struct _Bxty
        {
        }
    }
    public unsafe partial struct mu
    {
    }
    public unsafe partial struct my
    {
    }
    public unsafe partial struct piecewise_construct_t
    {
    }
    public unsafe partial struct pq
    {
    }
    public unsafe partial struct ps
    {
    }
    public unsafe partial struct pw
    {
    }
    public unsafe partial struct qs
    {
    }
    public unsafe partial struct ranges
    {
        public unsafe partial struct _Begin
        {
            public unsafe partial struct _Cpo
            {
            }
        }
        public unsafe partial struct _Unchecked_begin
        {
            public unsafe partial struct _Cpo
            {
            }
        }
        public unsafe partial struct avq
        {
        }
        public unsafe partial struct aws
        {
        }
        public unsafe partial struct awt
        {
        }
        public unsafe partial struct awy
        {
        }
        public unsafe partial struct ayh
        {
        }
        public unsafe partial struct equal_to
        {
        }
    }
    public unsafe partial struct ru
    {
    }
    public unsafe partial struct to_chars_result
    {
    }
    public unsafe partial struct uj
    {
    }
    public unsafe partial struct us
    {
    }
    public unsafe partial struct ut
    {
    }
}
public unsafe partial struct tagRECT
{
}
public unsafe partial struct tagRGBQUAD
{
}
public unsafe partial struct tagVARIANT
{
}
namespace w
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
namespace z
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
internal unsafe partial class Module1
{
    internal static int __isa_available;
    internal static void* ddk;
    internal static LcOpElementClass* fto;
    internal static LcOpElementClass* fum;
    internal static bool fxj;
    internal static int grk;
    /// <summary>
    /// Gives null for every size. C++ operator new never returns null on failure; it throws
    /// instead, so a null result here is something the real allocator would not produce.
    /// </summary>
    internal static global::DocState* @new(ulong a0) { return default; }
    /// <summary>
    /// Always null in this stub. MFC's AfxFindResourceHandle returns the instance handle of a
    /// module that holds the named resource.
    /// </summary>
    internal static global::HINSTANCE__* AfxFindResourceHandle(char* a0, char* a1) { return default; }
    /// <summary>
    /// Null here. MFC's AfxGetStaticModuleState returns a pointer to the calling module's state.
    /// </summary>
    internal static global::AFX_MODULE_STATE* AfxGetStaticModuleState() { return default; }
    internal static global::ATL.IAtlStringMgr* AfxGetStringManager() { return default; }
    /// <summary>
    /// Returns without throwing. MFC's AfxThrowMemoryException throws a CMemoryException, so code
    /// after this call runs in the stub but never under MFC.
    /// </summary>
    internal static void AfxThrowMemoryException() { }
    /// <summary>
    /// Also returns without throwing. MFC's AfxThrowOleException throws a COleException that
    /// carries the given status code.
    /// </summary>
    internal static void AfxThrowOleException(int a0) { }
    /// <summary>
    /// Always gives 0, which is how Win32 CloseHandle reports failure. The real call closes the
    /// handle and returns nonzero when it succeeds.
    /// </summary>
    internal static int CloseHandle(ulong a0) { return default; }
    /// <summary>
    /// Gives 0 for every message and does no default processing. Win32 DefWindowProcW handles each
    /// message and returns a result that depends on the message.
    /// </summary>
    internal static long DefWindowProcW(global::NativeWindowHandle* a0, uint a1, ulong a2, long a3) { return default; }
    internal static void DeleteCriticalSection(global::_RTL_CRITICAL_SECTION* a0) { }
    /// <summary>
    /// Null for every module, name and type. Win32 FindResourceW returns null only when no matching
    /// resource exists.
    /// </summary>
    internal static global::HRSRC__* FindResourceW(global::HINSTANCE__* a0, char* a1, char* a2) { return default; }
    /// <summary>
    /// Writes nothing into the buffer and gives 0. Win32 GetClassNameW returns 0 only on failure;
    /// otherwise it copies the class name and returns its length in characters.
    /// </summary>
    internal static int GetClassNameW(global::NativeWindowHandle* a0, char* a1, int a2) { return default; }
    /// <summary>
    /// Always 0 (ERROR_SUCCESS). Win32 GetLastError returns the calling thread's most recent error
    /// code.
    /// </summary>
    internal static uint GetLastError() { return default; }
    /// <summary>
    /// Fills nothing and gives 0, the Win32 failure result. The real GetObjectW writes the GDI
    /// object's description into the buffer and returns the number of bytes written.
    /// </summary>
    internal static int GetObjectW(void* a0, int a1, void* a2) { return default; }
    /// <summary>
    /// Null for any window. Win32 GetParent gives null only for a window with no parent or owner,
    /// or on error.
    /// </summary>
    internal static global::NativeWindowHandle* GetParent(global::NativeWindowHandle* a0) { return default; }
    internal static global::NativeWindowHandle* GetWindow(global::NativeWindowHandle* a0, uint a1) { return default; }
    internal static int GetWindowLongW(global::NativeWindowHandle* a0, int a1) { return default; }
    /// <summary>
    /// Always 0, so every window reads as hidden. Win32 IsWindowVisible returns nonzero for a
    /// window whose WS_VISIBLE style is set along with those of its parents.
    /// </summary>
    internal static int IsWindowVisible(global::NativeWindowHandle* a0) { return default; }
    /// <summary>
    /// Null here. Win32 LoadResource returns a handle to the loaded resource data.
    /// </summary>
    internal static void* LoadResource(global::HINSTANCE__* a0, global::HRSRC__* a1) { return default; }
    /// <summary>
    /// Null here. Win32 LockResource returns a pointer to the first byte of the resource.
    /// </summary>
    internal static global::DLGTEMPLATE* LockResource(void* a0) { return default; }
    /// <summary>
    /// Leaves the rectangle unchanged. Win32 OffsetRect adds the x offset to left and right and the
    /// y offset to top and bottom; for example {0,0,10,10} moved by (5,3) becomes {5,3,15,13}.
    /// </summary>
    internal static void OffsetRect(global::tagRECT* a0, int a1, int a2) { }
    /// <summary>
    /// Delivers nothing and gives 0 for every message. Win32 SendMessageW runs the target window's
    /// procedure and returns that procedure's result.
    /// </summary>
    internal static long SendMessageW(global::NativeWindowHandle* a0, uint a1, ulong a2, long a3) { return default; }
    internal static void SetFocus(int a0) { }
    internal static void SetForegroundWindow(global::NativeWindowHandle* a0) { }
    internal static void SetWindowLongPtrW(global::NativeWindowHandle* a0, int a1, int a2) { }
    internal static void ShowWindow(global::NativeWindowHandle* a0, int a1) { }
    /// <summary>
    /// Always null. OLE Automation's SysAllocStringByteLen returns null only when memory runs out.
    /// Otherwise it allocates a BSTR of the given byte length and copies from the source pointer
    /// when that pointer is non-null.
    /// </summary>
    internal static char* SysAllocStringByteLen(long a0, uint a1) { return default; }
    internal static void SysFreeString(char* a0) { }
    /// <summary>
    /// Always 0. The real SysStringByteLen returns the BSTR's length in bytes, and 0 only for a
    /// null or empty string.
    /// </summary>
    internal static uint SysStringByteLen(ulong a0) { return default; }
    /// <summary>
    /// Returns 0 (S_OK) without clearing anything. The real VariantClear frees what the VARIANT
    /// holds and sets its type to VT_EMPTY.
    /// </summary>
    internal static int VariantClear(global::tagVARIANT* a0) { return default; }
    /// <summary>
    /// Returns S_OK but copies nothing, so the destination keeps its old contents. The real
    /// VariantCopy clears the destination, then copies the source into it.
    /// </summary>
    internal static int VariantCopy(global::tagVARIANT* a0, global::tagVARIANT* a1) { return default; }
    internal static void __ExceptionPtrDestroy(global::std.exception_ptr* a0) { }
    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> a0, global::Frame* a1) { }
    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> a0, global::CCancelMessageThread* a1) { }
    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> a0, global::Doc* a1) { }
    internal static char* __std_find_trivial_2(char* a0, char* a1, ushort a2) { return default; }
    /// <summary>
    /// Registers nothing, so the given function never runs. The CRT runs each function registered
    /// this way when the module shuts down.
    /// </summary>
    internal static void _atexit_m(delegate*<void> a0) { }
    /// <summary>
    /// This and the two sign functions below always give 0, so every value reads as non-negative.
    /// The CRT versions return nonzero when the sign bit is set, as for -1.0 or -0.0.
    /// </summary>
    internal static int _dsign(double a0) { return default; }
    internal static int _fdsign(float a0) { return default; }
    internal static int _ldsign(double a0) { return default; }
    /// <summary>
    /// Returns 0 and writes nothing through the pointer. The CRT's _time64 returns the current time
    /// in seconds since the epoch and also stores it when the pointer is non-null.
    /// </summary>
    internal static long _time64(void* a0) { return default; }
    /// <summary>
    /// This and every other delete overload free nothing, so memory passed here stays allocated.
    /// The C++ operator delete releases the block.
    /// </summary>
    internal static void delete(void* a0, ulong a1) { }
    internal static void delete(global::LcUSysPathModifier* a0, ulong a1) { }
    internal static void delete(global::LcOdvHoldElement* a0, ulong a1) { }
    internal static void delete(global::AtlValue* a0, ulong a1) { }
    internal static void delete(global::LcUData* a0, ulong a1) { }
    internal static void delete(global::me* a0, ulong a1) { }
    internal static void delete(void* a0) { }
    internal static void delete(global::LcLPos3f* a0, ulong a1) { }
    internal static void icx() { }
    internal static void idf() { }
    internal static void ied() { }
    internal static void ief() { }
    internal static void iem(global::ATL.CImage.CInitGDIPlus* a0) { }
    internal static void ifo() { }
    internal static void iio(global::ATL.oj* a0) { }
    internal static void iiv(global::std.lj* a0) { }
    internal static void ijd(global::std.ia* a0) { }
    internal static void ije(global::std.ia* a0, global::std.ia* a1) { }
    internal static void* ioi(ulong a0) { return default; }
    internal static void iri() { }
    internal static int iro(global::CDialog* a0, ulong a1, global::NativeWindow* a2) { return default; }
    internal static void irx(global::std.ahc* a0) { }
    internal static void iry(global::PointerBlock* a0) { }
    internal static void iue() { }
    internal static void ivv() { }
    internal static void iyj() { }
    internal static global::AFX_MSGMAP* izr() { return default; }
    internal static global::CCancelMessageThread* jaa(global::CCancelMessageThread* a0) { return default; }
    internal static void jcd() { }
    internal static void jdc() { }
    internal static void jde() { }
    internal static void jeg(global::std.CerInterfacePtr* a0, global::CERInterface* a1) { }
    internal static void jew(global::PointerBlock* a0, global::PointerBlock* a1) { }
    internal static void jfu(global::std.StringArrayPtr* a0, global::CStringArray* a1) { }
    internal static void jij() { }
    internal static void jkz() { }
    internal static global::NativeWindowHandle* jmx() { return default; }
    internal static global::Doc* jmy(global::Doc* a0) { return default; }
    internal static global::AFX_MSGMAP* jni() { return default; }
    internal static void jog(global::LcOpState* a0, int a1) { }
    internal static global::LcOaFragment* joq(global::Doc* a0) { return default; }
    internal static void joy(global::Doc* a0, void* a1) { }
    internal static void jpc(global::Doc* a0, void* a1) { }
    internal static void jpc(global::Doc* a0, int a1) { }
    internal static void jrd(global::BlockWrapper* a0) { }
    internal static void jre(global::std.BucketVector* a0) { }
    internal static void jrg(global::std.NodeList* a0) { }
    internal static void jsk(global::BlockWrapper* a0, global::PointerBlock* a1) { }
    internal static void jul(global::std.FloatHolder* a0) { }
    internal static void jxs(global::PointerBlock* a0, global::PointerBlock* a1) { }
    internal static void jxv(global::std.NodeValue* a0, global::std.piecewise_construct_t* a1, global::std.KeyTuple* a2, global::std.EmptyTuple* a3) { }
    internal static void jzv() { }
    internal static global::DocState* kax(global::DocState* a0) { return default; }
    internal static global::CRuntimeClass* kbd() { return default; }
    internal static global::AFX_MSGMAP* kbg() { return default; }
    internal static bool kcl(global::DocState* a0) { return default; }
    internal static void kcn(global::DocState* a0) { }
    internal static void* kcr(global::DocState* a0) { return default; }
    internal static global::LcOaPartition* kcs(global::DocState* a0) { return default; }
    internal static bool kdt(global::DocState* a0, global::BlockWrapper* a1, bool a2) { return default; }
    internal static bool kff(global::k.__l2.awo* a0, global::LcOpScenePropsPlugin* a1) { return default; }
    internal static bool kfi(global::j.__l2.awp* a0, global::LcOpNwfPlugin* a1) { return default; }
    internal static bool kfm(global::i.__l2.awq* a0, global::LcOpNwdPlugin* a1) { return default; }
    internal static void khp(global::std.axd* a0) { }
    internal static void khs(global::std.axe* a0) { }
    internal static void khv(global::std.axf* a0) { }
    internal static global::PointerBlock* kjc(global::BlockWrapper* a0, char** a1, ulong* a2) { return default; }
    internal static void kla(global::std.axp* a0) { }
    internal static void klb(global::std.axq* a0) { }
    internal static void klc(global::std.axr* a0) { }
    internal static void kpd(global::std.axp* a0, global::LcOpNwdPlugin** a1) { }
    internal static void kpi(global::std.axq* a0, global::LcOpNwfPlugin** a1) { }
    internal static void kpn(global::std.axr* a0, global::LcOpScenePropsPlugin** a1) { }
    internal static void kvr() { }
    internal static global::AFX_MSGMAP* kwp() { return default; }
    internal static global::Frame* kwq(global::Frame* a0) { return default; }
    internal static void kyl(global::Frame* a0, bool a1) { }
    internal static void kys() { }
    internal static void lay() { }
    internal static global::LcOdvHoldElement* lbl(global::LcOdvHoldElement* a0) { return default; }
    internal static bool lcu(global::MoveObject* a0) { return default; }
    internal static void lcw(global::MoveObject* a0) { }
    internal static void lcy(global::MoveObject* a0, bool a1, bool a2) { }
    internal static void les() { }
    internal static void lgs() { }
    internal static void lix() { }
    internal static void lms() { }
    internal static global::AFX_MSGMAP* lnc() { return default; }
    internal static void lpp() { }
    internal static int lqs(ulong a0, ulong a1, ulong a2, ulong a3) { return default; }
    internal static ulong lra(ulong a0, ulong* a1, int a2) { return default; }
    internal static void lwi(global::std.bnf* a0) { }
    internal static bool lwl(global::NativeRecordT* a0, char* a1, global::LcOaUnit.Linear* a2) { return default; }
    internal static global::std.to_chars_result lxv(sbyte* a0, sbyte* a1, byte a2, int a3) { return default; }
    internal static global::std.to_chars_result lxw(sbyte* a0, sbyte* a1, int a2, int a3) { return default; }
    internal static global::std.to_chars_result lxx(sbyte* a0, sbyte* a1, uint a2, int a3) { return default; }
    internal static global::std.to_chars_result lxy(sbyte* a0, sbyte* a1, long a2, int a3) { return default; }
    internal static global::std.to_chars_result lxz(sbyte* a0, sbyte* a1, ulong a2, int a3) { return default; }
    internal static global::std.to_chars_result lya(sbyte* a0, sbyte* a1, float a2, global::std.chars_format a3, int a4) { return default; }
    internal static global::std.to_chars_result lyb(sbyte* a0, sbyte* a1, double a2, global::std.chars_format a3, int a4) { return default; }
    internal static global::std.to_chars_result lyc(sbyte* a0, sbyte* a1, float a2, global::std.chars_format a3, int a4) { return default; }
    internal static global::std.to_chars_result lyd(sbyte* a0, sbyte* a1, double a2, global::std.chars_format a3, int a4) { return default; }
    internal static global::std.to_chars_result lye(sbyte* a0, sbyte* a1, float a2, global::std.chars_format a3, int a4) { return default; }
    internal static global::std.to_chars_result lyf(sbyte* a0, sbyte* a1, double a2, global::std.chars_format a3, int a4) { return default; }
    internal static void lzf(global::std.bov* a0, char** a1, int* a2) { }
    internal static void lzg(global::std.bou* a0, char** a1) { }
    internal static void lzh(global::std.bos* a0, char** a1, char** a2) { }
    internal static global::LcUWideStringBuffer* mbt(global::LcUWideStringBuffer* a0, global::std.PointerBlock* a1) { return default; }
    internal static sbyte* mcm(sbyte* a0, ulong a1, sbyte* a2) { return default; }
    internal static void mdg(global::std.bov* a0, ulong a1, global::std._Basic_format_arg_type a2, char** a3) { }
    internal static void mdi(global::std.bou* a0, ulong a1, global::std._Basic_format_arg_type a2, char** a3) { }
    internal static void mdj(global::std.bos* a0, ulong a1, global::std._Basic_format_arg_type a2, char** a3) { }
    /// <summary>
    /// Copies nothing. The CRT's memmove copies the given number of bytes from source to
    /// destination and handles overlapping ranges correctly.
    /// </summary>
    internal static void memmove(char* a0, void* a1, ulong a2) { }
    internal static int msj(global::_RTL_CRITICAL_SECTION* a0, uint a1, uint a2) { return default; }
    internal static char* msq(global::LcUWideStringBuffer* a0) { return default; }
    internal static void mss(global::LcUData* a0) { }
    internal static void mst(global::LcUData* a0) { }
    internal static LcUData* msu(global::LcUData* a0, global::LcUData* a1) { return default; }
    internal static global::Frame* msv() { return default; }
    internal static void msx(global::me* a0) { }
    internal static me* msy(global::me* a0, global::me* a1) { return default; }
    internal static void msz(global::std.ii* a0, uint a1, global::std.memory_order a2) { }
    internal static void mtc(ulong a0) { }
    internal static void mtd(ulong a0) { }
    internal static void mtj(global::LcUBaseWeakReference* a0, global::LcUBaseWeakReference* a1) { }
    internal static bool mtl(char* a0, int a1) { return default; }
    internal static void muo(global::AppFrame* a0, bool a1) { }
    internal static long mut(global::AdApplicationFrame* a0, global::NativeWindowHandle* a1, uint a2, ulong a3, long a4) { return default; }
    internal static void muv(global::AppFrame* a0, bool a1) { }
    internal static void mvq(ulong a0) { }
    internal static void mvs(global::LcLPos3f* a0) { }
    internal static void mvt(global::AtlValue* a0) { }
    internal static char* mvu(global::ATL.ok* a0) { return default; }
    internal static void mvx(global::LcOmFileDialog* a0) { }
    internal static void mwl(global::LcOpImageFormatPlugin* a0) { }
    internal static void mxd(global::CDialog* a0) { }
    internal static void mxn(global::NativeWindow* a0) { }
    internal static global::CRuntimeClass* mxu() { return default; }
    internal static int mxw(global::CWinThread* a0) { return default; }
    internal static int myb(global::LcUWideString* a0) { return default; }
    internal static global::LcOpState* myh(global::LcOmWin32KernelViewerEx* a0) { return default; }
    internal static void myj(global::LcOmWin32Handler* a0) { }
    internal static void myw(sbyte* a0) { }
    internal static void myy(char* a0) { }
    internal static global::LcOwViewer* mzl() { return default; }
    internal static global::Autodesk.Pelvotor.Api.Units mzs(global::LcOaPartition* a0) { return default; }
    internal static bool ncv(sbyte* a0) { return default; }
    internal static void ncw(sbyte* a0, bool a1) { }
    internal static void ncy(void* a0, int a1) { }
    internal static void ncy(long a0, int a1) { }
    internal static global::std.BucketIterator* neb(ulong a0) { return default; }
    internal static uint nec(ulong a0) { return default; }
    internal static global::LcOglMaterial* nei(global::LcOglAppearance* a0) { return default; }
    internal static global::LcOaFragPath* nek(global::LcOaFragment* a0) { return default; }
    internal static global::LcOpState* nfd(global::LcOmDoc* a0) { return default; }
    internal static global::LcOmStateSelectionTreeCtrl* nfs(int a0) { return default; }
    internal static global::LcOpProgress* nfw(global::LcOpState* a0, int a1, char* a2, char* a3) { return default; }
    internal static void nfx(global::LcOpState* a0) { }
    internal static void ngf(global::LcOpKernelEx* a0) { }
    internal static void ngj(global::LcOpState* a0) { }
    internal static void ngm(global::COleDispatchDriver* a0) { }
    internal static void ngo(global::COleDispatchDriver* a0) { }
    internal static int ngp(global::LcOmFrame* a0) { return default; }
    internal static global::App* nha() { return default; }
    internal static bool nhd(global::LcOpKernel* a0) { return default; }
    internal static global::LcOglAppearance* nhf(global::LcOpState* a0, global::LcOaFragPath* a1) { return default; }
    internal static void nhg(global::std.BucketIterator* a0, ulong a1) { }
    internal static void nhg(global::std.ListNode* a0, ulong a1) { }
    internal static global::LcOpKernel* nhj(global::LcOmDoc* a0) { return default; }
    internal static global::LcOpState* nhj(global::DocState* a0) { return default; }
    internal static global::LcOpState* nhj(global::Doc* a0) { return default; }
    internal static bool nif() { return default; }
    internal static global::DocState* niz() { return default; }
    internal static int nja(global::LcOwViewer* a0) { return default; }
    internal static void nju(global::LcOaBase* a0) { }
    internal static global::LcOpSelectProps.BehaviourType nka() { return default; }
    internal static bool nki(global::LcOpState* a0, global::LcOaFragment* a1, bool a2, uint a3, global::LcOpSelectProps.BehaviourType a4) { return default; }
    internal static void nkj(global::LcOpKernelEx* a0) { }
    internal static void nkj(global::LcOpKernelEx* a0, global::LcOpSelection* a1) { }
    internal static bool nlh(global::LcOpKernel* a0) { return default; }
    internal static global::CRuntimeClass* nlr() { return default; }
    internal static global::View* nlt(global::LcOmDoc* a0) { return default; }
    internal static global::LcOpKernel* nlw() { return default; }
    internal static global::LcOpProgress* nmj(global::LcOpState* a0) { return default; }
    internal static global::Doc* nmv(global::LcOmView* a0) { return default; }
    internal static void nnb(global::LcUPageOutObserver* a0) { }
    internal static void nnd() { }
    internal static void nne() { }
    internal static global::CRuntimeClass* nnm() { return default; }
    internal static void nnt(global::App* a0) { }
    internal static void nny() { }
    internal static void nnz() { }
    internal static void nol(global::LcUSysPathModifier* a0) { }
    internal static void nom(global::LcUVoidPtrVector* a0) { }
    internal static int non(global::LcUVoidPtrVector* a0) { return default; }
    internal static bool noo(global::LcUVoidPtrVector* a0) { return default; }
    internal static global::LcOaFragment** nop(global::LcUVoidPtrVector* a0, int a1) { return default; }
    internal static void noq(global::LcUVoidPtrVector* a0) { }
    internal static int now(global::LcOpElementClass* a0) { return default; }
    internal static int* noy(global::LcLVec3f* a0, int a1) { return default; }
    internal static global::LcLVec3f* noz(global::LcLPos3f* a0) { return default; }
    internal static bool npb(global::LcLRotation3f* a0, global::LcLRotation3f* a1) { return default; }
    internal static int npf(global::LcNvCamera* a0) { return default; }
    internal static global::LcLPos3f* npg(global::LcNvCamera* a0) { return default; }
    internal static global::LcLRotation3f* nph(global::LcNvCamera* a0) { return default; }
    internal static int npi(global::LcNvCamera* a0) { return default; }
    internal static void nqa(global::LcUVoidPtrVector* a0) { }
    internal static void nqb(global::LcUVoidPtrVector* a0, global::LcOaFragment* a1) { }
    internal static void nqp(global::LcOpElement* a0) { }
    internal static void nqr(global::LcOpElementClass* a0) { }
    internal static void nqy(global::CWinApp* a0) { }
    internal static bool nrf() { return default; }
    internal static int nrm(global::AtlValue* a0, char* a1) { return default; }
    internal static bool nrw() { return default; }
    internal static void nrx() { }
    internal static void nry() { }
    internal static bool nsa(global::App* a0) { return default; }
    internal static int nsz() { return default; }
    internal static void ntb(int a0, bool a1) { }
    internal static void ntd(global::NativeWindow* a0, global::NativeWindowHandle* a1) { }
    internal static void nte(global::NativeWindow* a0) { }
    internal static void ntj(global::LcUPageOut* a0) { }
    internal static global::LcOmViewer* ntk(global::LcOmView* a0) { return default; }
    internal static void nud(global::LcOpKernelTool* a0, int a1) { }
    internal static void nuf(global::LcOpKernelEx* a0) { }
    internal static void nug(global::LcOpKernelToolViewer* a0, bool a1) { }
    internal static void nui(global::LcOpState* a0, global::LcOmStateSelectionTreeCtrl* a1) { }
    internal static global::CRuntimeClass* num() { return default; }
    internal static void nuq(global::LcOpKernelExViewer* a0, global::LcOaPartition.ViewDirection a1) { }
    internal static void nuu(global::LcUStringBuffer* a0, int a1) { }
    internal static void nwa(void* a0) { }
    internal static void nwo(global::LcOpFindSpec* a0) { }
    internal static int nwq(ulong a0) { return default; }
    internal static int nwr(ulong a0) { return default; }
    internal static void nxk(int a0) { }
    internal static void nxr() { }
    internal static void nxs() { }
    internal static void nyl() { }
    internal static void nym() { }
    internal static global::XmlViewpointsReportExportPlugin.ExportPlugin nyt(global::LcUName* a0) { return default; }
    internal static global::LcOaFragment** sgw(global::LcUVoidPtrVector* a0, int a1) { return default; }
    /// <summary>
    /// Returns to the caller. std::terminate calls the terminate handler, which by default aborts
    /// the process and never returns.
    /// </summary>
    internal static void terminate() { }
}
