/*
 * Helpers for the heads-up display, ground tool and object-snap code that work on native memory
 * through raw pointers. Most are one-line adapters: pass-throughs, pointer copies, and iterator
 * helpers. Each iterator helper treats the first eight bytes of an iterator as the element
 * pointer, so equality, advance, offset and reset all act on that one word. Two array allocators
 * size pointer arrays at eight bytes per element and check for overflow first. The static field
 * era holds a lazily created heads-up display instance. The rest wraps Win32 and MFC calls,
 * numeric tolerance tests, rounding and interpolation, and bit flags stored in the first int of a
 * flag helper.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// The body is empty, so the pointers between _First and _Last are left as they are and nothing
    /// is freed here.
    /// </summary>
    internal static void DestroyRange(LcLPos3f** _First, LcLPos3f** _Last)
    {
    }

    internal static LcLPos3f** PassThroughIterator(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer held by _UIt into _It, so both iterators then address the same element;
    /// the elements themselves are not touched.
    /// </summary>
    internal static void AssignIterator(LcLPos3f** _It, LcLPos3f** _UIt)
    {
        *_It = *_UIt;
    }

    internal static NativeHandle* KrPassThrough(NativeHandle* _Arg)
    {
        return _Arg;
    }

    internal static NativeHandle* KrPassThroughAlt(NativeHandle* _Arg)
    {
        return _Arg;
    }

    internal static LcLPos3f** PassThroughIteratorAlt(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    internal static LcLPos3f** PassThroughIteratorB(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the element pointer stored in the iterator slot; the caller must pass a valid,
    /// non-null slot.
    /// </summary>
    internal static LcLPos3f* DereferenceIterator(LcLPos3f** _It)
    {
        return *_It;
    }

    internal static LcLPos3f* DereferenceSentinel(LcLPos3f** _Se)
    {
        return *_Se;
    }

    internal static LcOaFragment*** PassThroughFragmentRef(LcOaFragment*** _Arg)
    {
        return _Arg;
    }

    internal static LcOaFragment** DereferenceFragmentRef(LcOaFragment*** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Hands the whole copy to jma and returns its result unchanged, so any rule about overlap or
    /// ordering is whatever jma applies.
    /// </summary>
    internal static LcOaFragment** CopyFragments(LcOaFragment** _First, ulong _Count, LcOaFragment** _Dest)
    {
        return jma(_First, _Count, _Dest);
    }

    internal static std.sb* PassThroughAllocator(std.sb* _Arg)
    {
        return _Arg;
    }

    internal static LcOaFragment*** PassThroughFragmentRefAlt(LcOaFragment*** _Arg)
    {
        return _Arg;
    }

    internal static LcOaFragment** DereferenceFragmentRefAlt(LcOaFragment*** _It)
    {
        return *_It;
    }

    internal static LcOaFragment** DereferenceFragmentSentinel(LcOaFragment*** _Se)
    {
        return *_Se;
    }

    internal static LcOaFragment** DereferenceFragmentValue(LcOaFragment*** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Reads the count through the pointer and then delegates, so it has the same overflow guard
    /// and size thresholds as AllocateFragments.
    /// </summary>
    internal static LcOaFragment** AllocateFragmentsFromCount(std.sb* _Al, ulong* _Count)
    {
        return AllocateFragments(_Al, *_Count);
    }

    internal static void ReleaseAllocator(std.sg* a)
    {
    }

    /// <summary>
    /// Allocates room for _Count fragment pointers at 8 bytes each. The allocator argument a is not
    /// consulted; only the count decides the result.
    /// </summary>
    internal static LcOaFragment** AllocateFragments(std.sb* a, ulong _Count)
    {
        // 2305843009213693951 is ulong.MaxValue / 8, the largest count whose byte size _Count * 8
        // still fits in 64 bits; a larger count goes to hvn before the multiply.
        if (_Count > 2305843009213693951ul)
        {
            hvn();
        }
        ulong size = _Count * 8ul;
        void* memory;
        // Requests of 4096 bytes or more go to hvo and smaller non-zero ones to @new. For example,
        // 512 pointers make 4096 bytes and take the hvo path, while 511 make 4088 and take @new.
        if (size >= 4096ul)
        {
            memory = hvo(size);
        }
        else if (size != 0ul)
        {
            memory = @new(size);
        }
        else
        {
            // A zero count returns null without calling any allocator, so callers must accept a
            // null array for an empty request.
            memory = null;
        }
        return (LcOaFragment**)memory;
    }

    internal static LcLPos3f** PassThroughPoint(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    internal static LcOaFragment** PassThroughFragment(LcOaFragment** _Ptr)
    {
        return _Ptr;
    }

    internal static LcOaFragment** PassThroughFragmentVal(LcOaFragment** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The allocator argument _Al plays no part; the point is passed straight to lmx.
    /// </summary>
    internal static void ReleasePoint(NativeHandle* _Al, LcLPos3f* _Ptr)
    {
        lmx(_Ptr);
    }

    internal static LcOaFragment** PassThroughFragmentArg(LcOaFragment** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the fragment pointer from a into *_Ptr; the first argument is ignored.
    /// </summary>
    internal static void AssignFragment(std.sb* __unnamed000, LcOaFragment** _Ptr, LcOaFragment** a)
    {
        *_Ptr = *a;
    }

    internal static LcLPos3f* ReturnPoint(LcLPos3f* _Location)
    {
        return lmx(_Location);
    }

    /// <summary>
    /// Same copy as AssignFragment, but returns _Location so that the caller can use the written
    /// slot at once.
    /// </summary>
    internal static LcOaFragment** AssignFragmentReturn(LcOaFragment** _Location, LcOaFragment** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static void ReleaseIterator(std._Iterator_base0* a, void* A_0)
    {
    }

    internal static void ReleaseContainer(std._Container_base0* a, std._Container_base0* A_0)
    {
    }

    internal static ulong PassThroughLength(ulong _Len)
    {
        return _Len;
    }

    internal static std.sb* CastToAllocator(std.sd* a)
    {
        return (std.sb*)a;
    }

    internal static std.sb* CastFnToAllocator(std.fn* a)
    {
        return (std.sb*)a;
    }

    internal static void DestroyFragmentRange(LcOaFragment** _First, LcOaFragment** _Last, std.sb* _Al)
    {
    }

    internal static void ReleaseFn(std.fn* a)
    {
        jnh(a);
    }

    /// <summary>
    /// Placement form: allocates nothing and returns _Where unchanged, so the caller has already
    /// supplied storage of the right size.
    /// </summary>
    internal static void* PlacementAllocate(ulong __unnamed000, void* _Where, ag.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Reinterprets the frustum context as the OpenGL pick context before handing it to mem, so
    /// both types must share one layout at that address.
    /// </summary>
    internal static void FreePickContext(LcFcPickFrustumContext2* a)
    {
        mem((LcOglPickFrustumContext*)a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool PickFrustumContainsPoint(LcFcPickFrustumContext2* a, LcLPos3f* point)
    {
        // Reports every point as inside the frustum, whatever its coordinates.
        return true;
    }

    /// <summary>
    /// Draws nothing when viewer is null; otherwise passes position and color to isq with a fixed
    /// 1.5 as the last argument.
    /// </summary>
    internal static void DrawGroundMarker(LcFcGroundTool* a, LcOaViewer* viewer, LcLPos3f* position, LcLVec3f* color)
    {
        if (viewer != null)
        {
            isq(viewer, position, color, 1.5);
        }
    }

    internal static LcOpInputEnum.Cursor GroundToolCursor(LcFcGroundTool* a, LcOpKernelViewer* viewer, uint modifier)
    {
        return LcOpInputEnum.Cursor.Crosshair;
    }

    internal static void GroundToolReset(LcFcGroundTool* a, LcOpKernelViewer* viewer)
    {
    }

    internal static uint GroundToolModifier(LcFcGroundTool* a, LcOpKernelViewer* viewer)
    {
        // Returns the fixed value 2 whatever the viewer is.
        return 2u;
    }

    internal static void AssignFragmentFn(std.fn* a, LcOaFragment** _Val)
    {
        jos(a, _Val);
    }

    internal static LcOaFragment** PassThroughFragmentArgAlt(LcOaFragment** _Arg)
    {
        return _Arg;
    }

    internal static void ReleaseFnFragments(std.fn* a, LcOaFragment** A_0, LcOaFragment** A_1)
    {
    }

    internal static void AssignFragmentObj(LcOaFragment** _Obj, LcOaFragment** a)
    {
        *_Obj = *a;
    }

    internal static void AssignFragmentPtr(std.sb* __unnamed000, LcOaFragment** _Ptr, LcOaFragment** a)
    {
        *_Ptr = *a;
    }

    internal static LcOaFragment** DereferenceFragmentIt(LcOaFragment*** _It)
    {
        return *_It;
    }

    internal static LcOaFragment** PassThroughFragmentVal2(LcOaFragment** _Val)
    {
        return _Val;
    }

    internal static LcOaFragment** AssignFragmentLocation(LcOaFragment** _Location, LcOaFragment** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static LcOaFragment** PassThroughFragmentArg2(LcOaFragment** _Arg)
    {
        return _Arg;
    }

    internal static LcOaFragment** PassThroughFragmentArg3(LcOaFragment** _Arg)
    {
        return _Arg;
    }

    internal static void AssignFragmentPtr2(std.sb* __unnamed000, LcOaFragment** _Ptr, LcOaFragment** a)
    {
        *_Ptr = *a;
    }

    internal static LcOaFragment** AssignFragmentLocation2(LcOaFragment** _Location, LcOaFragment** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static void delete(void* A_0, void* A_1, ao.__clr_placement_new_t A_2)
    {
    }

    internal static std.sb* PassThroughAllocatorA(std.sb* a)
    {
        return a;
    }

    /// <summary>
    /// Returns _Where unchanged like the other PlacementAllocate overloads; only the type of the
    /// tag parameter differs.
    /// </summary>
    internal static void* PlacementAllocate(ulong __unnamed000, void* _Where, ao.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HudFieldHitTest(LcFcHeadsUpDisplayField* a)
    {
        return false;
    }

    internal static AFX_MSGMAP* GetFieldMessageMap(LcFcEdit* a)
    {
        return jqb();
    }

    internal static LcOwViewer* GetViewerFromWindow()
    {
        return lxw();
    }

    internal static CWnd* GetWindowFromMeu()
    {
        return (CWnd*)meu();
    }

    internal static CRuntimeClass* GetRuntimeClass()
    {
        return mfv();
    }

    internal static AFX_MSGMAP* GetDialogMessageMap(HUDFieldDialog* a)
    {
        return jqu();
    }

    internal static void ReleaseDialog(HUDFieldDialog* a)
    {
    }

    /// <summary>
    /// Sets the iterator's element pointer to null, putting it in the same state as a default
    /// iterator; the caller gets the iterator back.
    /// </summary>
    internal static std.sj* ResetVectorIterator(std.sj* a)
    {
        *(LcFcHeadsUpDisplayField***)a = null;
        return a;
    }

    /// <summary>
    /// Sends one message to the window from lvm(lxw()), and returns 1 when a window was found and 0
    /// otherwise.
    /// </summary>
    internal static int TranslateDialogMessage(HUDFieldDialog* a, tagMSG* pMsg)
    {
        HWND__* window = lvm(lxw());
        if (window != null)
        {
            *(HWND__**)pMsg = window;
            // TranslateMessage runs before DispatchMessageW so that key messages can produce
            // character messages before the dispatch.
            TranslateMessage(pMsg);
            DispatchMessageW(pMsg);
            return 1;
        }
        return 0;
    }

    internal static void SetPositionField(LcFcHeadsUpDisplayPositionField* a, int x, int y, LcFcHeadsUpDisplayPositionField.RelativeTo relativeTo)
    {
    }

    internal static int HandlePositionDrag(LcFcHeadsUpDisplayPositionField* a, CWnd* __unnamed000, CPaintDC* dc, CPoint startPoint)
    {
        return 0;
    }

    internal static void RegisterExitHandler()
    {
        // Registers jsw with _atexit_m; each call adds one more registration.
        _atexit_m(&jsw);
    }

    /// <summary>
    /// Returns the shared heads-up display, building it on first use and storing it in the static
    /// field era so later calls reuse it.
    /// </summary>
    internal static LcFcHeadsUpDisplay* GetHeadsUpDisplaySingleton()
    {
        if (era == null)
        {
            // Reserves 80 bytes and constructs in place with jtc; the same 80 is passed to delete
            // on failure.
            LcFcHeadsUpDisplay* memory = (LcFcHeadsUpDisplay*)@new(80ul);
            bool constructed = false;
            LcFcHeadsUpDisplay* instance;
            try
            {
                if (memory != null)
                {
                    instance = jtc(memory);
                }
                else
                {
                    // If @new gives null, era stays null and the next call tries again.
                    instance = null;
                }
                // Set only after jtc returns normally. If jtc throws, the flag stays false, the
                // finally block frees the raw memory, and the exception propagates with era still
                // null.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 80ul);
                }
            }
            era = instance;
        }
        return era;
    }

    internal static std.sk* ResetEditIterator(std.sk* a)
    {
        *(LcFcHeadsUpDisplayEditField***)a = null;
        return a;
    }

    internal static void ReleaseHeadsUpDisplay(LcFcHeadsUpDisplay* a)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HudCallbackClick(LcFcHeadsUpDisplayCallback* a, CPoint point)
    {
        return false;
    }

    internal static int HudCallbackMessage(LcFcHeadsUpDisplayCallback* a, tagMSG* pMsg, LcFcHeadsUpDisplayEditField* editingField)
    {
        return 0;
    }

    internal static void HudCallbackEdit(LcFcHeadsUpDisplayCallback* a, LcFcHeadsUpDisplayEditField* editingField)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HudCallbackLocked(LcFcHeadsUpDisplayCallback* a, LcFcHeadsUpDisplayEditField* editingField, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool locked)
    {
        return false;
    }

    /// <summary>
    /// Always calls ipn first; bit 0 of A_0 then decides whether the 8-byte block is also freed.
    /// For example, A_0 = 0 only runs ipn, while A_0 = 1 runs ipn and then delete(a, 8). The
    /// pointer is returned in both cases.
    /// </summary>
    internal static void* DeleteGizmoState(LcFcGizmoState* a, uint A_0)
    {
        ipn(a);
        if ((A_0 & 1u) != 0u)
        {
            delete(a, 8ul);
        }
        return a;
    }

    internal static void HudToolReset(LcFcHUDTool* a, int parts, LcOpState.Access access)
    {
    }

    internal static void HudToolElementChange(LcFcHUDTool* a, LcOpElementClass* el_data, int undo_flags, LcOpState.Access access)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HudToolMouseDown(LcFcHUDTool* a, LcOpKernelViewer* viewer, uint modifier, int x, int y, double timeOffset)
    {
        return false;
    }

    /// <summary>
    /// Returns the first word of the container, the address where the edit-field pointers begin.
    /// </summary>
    internal static LcFcHeadsUpDisplayEditField** GetEditFieldsBegin(std.sk* a)
    {
        return *(LcFcHeadsUpDisplayEditField***)a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IteratorEquals(std.sl* a, std.sl* _Right)
    {
        // Two iterators are equal when their stored element pointers match; the owning container
        // is not compared.
        return *(long*)a == *(long*)_Right;
    }

    internal static std.sl* ResetFieldIterator(std.sl* a)
    {
        *(LcFcHeadsUpDisplayEditField***)a = null;
        return a;
    }

    internal static LcFcHeadsUpDisplayField** GetFieldsBegin(std.sj* a)
    {
        return *(LcFcHeadsUpDisplayField***)a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IteratorEqualsB(std.sm* a, std.sm* _Right)
    {
        return *(long*)a == *(long*)_Right;
    }

    internal static std.sm* ResetFieldIteratorB(std.sm* a)
    {
        *(LcFcHeadsUpDisplayField***)a = null;
        return a;
    }

    internal static LcFcHeadsUpDisplayField** IteratorOffset(std.qm* a, ulong _Pos)
    {
        // Pointer arithmetic scales _Pos by the 8-byte element size, so _Pos = 3 gives the address
        // 24 bytes past the start.
        return *(LcFcHeadsUpDisplayField***)a + _Pos;
    }

    /// <summary>
    /// Stores A_0 as the current element; the container argument A_1 is ignored.
    /// </summary>
    internal static std.sj* ResetVectorIterator(std.sj* a, LcFcHeadsUpDisplayField** A_0, std._Container_base0* A_1)
    {
        *(LcFcHeadsUpDisplayField***)a = A_0;
        return a;
    }

    /// <summary>
    /// Copies the 8-byte begin pointer from a into b and returns b, producing an iterator at the
    /// first element.
    /// </summary>
    internal static std.sj* CopyIteratorFrom(std.qm* a, std.sj* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    internal static LcFcHeadsUpDisplayEditField** EditFieldIteratorAt(std.sn* a, ulong _Pos)
    {
        return *(LcFcHeadsUpDisplayEditField***)a + _Pos;
    }

    internal static std.sk* ResetEditIterator(std.sk* a, LcFcHeadsUpDisplayEditField** A_0, std._Container_base0* A_1)
    {
        *(LcFcHeadsUpDisplayEditField***)a = A_0;
        return a;
    }

    internal static std.sk* CopyEditIteratorFrom(std.sn* a, std.sk* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    /// <summary>
    /// Delegates to jwg with the pointer to the value; no checks happen here.
    /// </summary>
    internal static void AssignEditFieldValue(std.sn* a, LcFcHeadsUpDisplayEditField** _Val)
    {
        jwg(a, _Val);
    }

    internal static void ReleaseEditFields(std.sn* a)
    {
        jvy(a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool StringEquals(ATL.fl* str1, ATL.fl* str2)
    {
        // Turns str2 into the form mfb takes via ljz; a zero result from mfb counts as equal.
        return mfb(str1, ljz((ATL.fm*)str2)) == 0;
    }

    internal static void IteratorAssignNoop(std.sl* a, std.sl* _Right)
    {
    }

    /// <summary>
    /// Moves forward one element, 8 bytes, with no check against the end; callers compare against
    /// an end iterator first.
    /// </summary>
    internal static std.sl* AdvanceIterator(std.sl* a)
    {
        *(LcFcHeadsUpDisplayEditField***)a += 1;
        return a;
    }

    internal static LcFcHeadsUpDisplayEditField** GetFieldIteratorBegin(std.sl* a)
    {
        return *(LcFcHeadsUpDisplayEditField***)a;
    }

    internal static std.sl* ResetFieldIterator(std.sl* a, LcFcHeadsUpDisplayEditField** _Parg, std._Container_base0* _Pvector)
    {
        *(LcFcHeadsUpDisplayEditField***)a = _Parg;
        return a;
    }

    internal static void IteratorAssignNoopB(std.sm* a, std.sm* _Right)
    {
    }

    internal static std.sm* AdvanceIteratorB(std.sm* a)
    {
        *(LcFcHeadsUpDisplayField***)a += 1;
        return a;
    }

    internal static LcFcHeadsUpDisplayField** GetFieldsBeginB(std.sm* a)
    {
        return *(LcFcHeadsUpDisplayField***)a;
    }

    internal static std.sm* ResetFieldIteratorB(std.sm* a, LcFcHeadsUpDisplayField** _Parg, std._Container_base0* _Pvector)
    {
        *(LcFcHeadsUpDisplayField***)a = _Parg;
        return a;
    }

    internal static std.so* CastEditFieldsToVector(std.sn* a)
    {
        return (std.so*)a;
    }

    internal static std.so* CastFieldsToVector(std.sp* a)
    {
        return (std.so*)a;
    }

    /// <summary>
    /// Returns a pointer to the larger int. Ties go to _Left: with *_Left = 3 and *_Right = 3 the
    /// result is _Left.
    /// </summary>
    internal static int* MaxIntPointer(int* _Left, int* _Right)
    {
        int* result;
        if (*_Left >= *_Right)
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }
        return result;
    }

    internal static int* MaxIntPointerAlt(int* _Left, int* _Right)
    {
        int* result;
        if (*_Left >= *_Right)
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }
        return result;
    }

    internal static std.qq* PassThroughQq(std.qq* _Val)
    {
        return _Val;
    }

    internal static std.sr* PassThroughSr(std.sr* _Val)
    {
        return _Val;
    }

    internal static void DestroyEditFieldRange(LcFcHeadsUpDisplayEditField** _First, LcFcHeadsUpDisplayEditField** _Last, std.so* _Al)
    {
    }

    internal static std.so* PassThroughVectorAlloc(std.so* a)
    {
        return a;
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditField(LcFcHeadsUpDisplayEditField** _Arg)
    {
        return _Arg;
    }

    internal static void ReleaseEditFieldRange(std.sn* a, LcFcHeadsUpDisplayEditField** A_0, LcFcHeadsUpDisplayEditField** A_1)
    {
    }

    /// <summary>
    /// Uses the same 2^61 - 1 bound that AllocateEditFieldArray checks, so a count up to this value
    /// never overflows the byte size.
    /// </summary>
    internal static ulong MaxEditFieldCount(std.sn* a)
    {
        return 2305843009213693951ul;
    }

    internal static std.so* CastToVectorAlloc(std.sn* a)
    {
        return (std.so*)a;
    }

    internal static ulong MaxVectorCount(std.so* A_0)
    {
        return 2305843009213693951ul;
    }

    internal static std.so* CastToVectorAlloc2(std.sp* a)
    {
        return (std.so*)a;
    }

    internal static void AssignEditFieldObj(LcFcHeadsUpDisplayEditField** _Obj, LcFcHeadsUpDisplayEditField** a)
    {
        *_Obj = *a;
    }

    internal static LcFcHeadsUpDisplayEditField** AllocateEditFields(std.so* _Al, ulong* _Count)
    {
        return AllocateEditFieldArray(_Al, *_Count);
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditFieldPtr(LcFcHeadsUpDisplayEditField** _Ptr)
    {
        return _Ptr;
    }

    internal static void AssignEditFieldPtr(std.so* __unnamed000, LcFcHeadsUpDisplayEditField** _Ptr, LcFcHeadsUpDisplayEditField** a)
    {
        *_Ptr = *a;
    }

    internal static LcFcHeadsUpDisplayEditField** DereferenceEditFieldIt(LcFcHeadsUpDisplayEditField*** _It)
    {
        return *_It;
    }

    internal static void ReleaseStringAlloc(std.st* a)
    {
    }

    internal static LcFcHeadsUpDisplayEditField** AllocateEditFieldArray(std.so* a, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            hvn();
        }
        ulong size = _Count * 8ul;
        void* memory;
        if (size >= 4096ul)
        {
            memory = hvo(size);
        }
        else if (size != 0ul)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (LcFcHeadsUpDisplayEditField**)memory;
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditFieldVal(LcFcHeadsUpDisplayEditField** _Val)
    {
        return _Val;
    }

    internal static LcFcHeadsUpDisplayEditField** AssignEditFieldLocation(LcFcHeadsUpDisplayEditField** _Location, LcFcHeadsUpDisplayEditField** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditFieldArg(LcFcHeadsUpDisplayEditField** _Arg)
    {
        return _Arg;
    }

    internal static LcFcHeadsUpDisplayEditField** DereferenceEditFieldVal(LcFcHeadsUpDisplayEditField*** _Val)
    {
        return *_Val;
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditFieldVal2(LcFcHeadsUpDisplayEditField** _Val)
    {
        return _Val;
    }

    internal static LcFcHeadsUpDisplayEditField** PassThroughEditFieldArg2(LcFcHeadsUpDisplayEditField** _Arg)
    {
        return _Arg;
    }

    internal static void AssignEditFieldPtr2(std.so* __unnamed000, LcFcHeadsUpDisplayEditField** _Ptr, LcFcHeadsUpDisplayEditField** a)
    {
        *_Ptr = *a;
    }

    internal static LcFcHeadsUpDisplayEditField** AssignEditFieldLocation2(LcFcHeadsUpDisplayEditField** _Location, LcFcHeadsUpDisplayEditField** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static int DoModalById(CDialog* a, uint nIDTemplate, CWnd* pParentWnd)
    {
        // The template id is cut to its low 16 bits before widening; for example, 65636 becomes
        // 100.
        return jxq(a, (ulong)(ushort)nIDTemplate, pParentWnd);
    }

    internal static void* AllocateBuffer(ulong nSize)
    {
        return @new(nSize);
    }

    internal static int PointInRectangle(CRect* a, tagPOINT point)
    {
        // The cast relies on MFC's CRect deriving from tagRECT, so the rectangle's fields sit at
        // the start of the object.
        return PtInRect((tagRECT*)a, point);
    }

    internal static CWnd* GetActiveWindowWrapper()
    {
        return mfk(GetActiveWindow());
    }

    internal static int LoadBitmapResource(CBitmap* a, uint nIDResource)
    {
        // Only the low 16 bits of the id are kept, and that same value is used both to find the
        // resource module and to load the bitmap.
        long resourceId = (ushort)nIDResource;
        // The loaded bitmap handle is attached to the GDI wrapper through mgd, whose return value
        // comes back as the result.
        return mgd((CGdiObject*)a, LoadBitmapW(AfxFindResourceHandle(resourceId, 2L), resourceId));
    }

    internal static void delete(void* A_0, void* A_1, z.__clr_placement_new_t A_2)
    {
    }

    internal static void* PlacementAllocate(ulong __unnamed000, void* _Where, z.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static HICON__* LoadCursorFromResource(CWinApp* a, char* lpszCursorName)
    {
        // The instance handle passed is null, so LoadCursorW looks among the predefined system
        // cursors, and lpszCursorName must name one of those; the CWinApp argument plays no part.
        return LoadCursorW(null, lpszCursorName);
    }

    internal static long DispatchMessage(tagMSG* lpMsg)
    {
        return DispatchMessageW(lpMsg);
    }

    internal static int CreatePenObject(CPen* a, int nPenStyle, int nWidth, uint crColor)
    {
        // Creates the pen with Win32 CreatePen and attaches the handle through mgd, as
        // CreateSolidBrushObject does for brushes.
        return mgd((CGdiObject*)a, CreatePen(nPenStyle, nWidth, crColor));
    }

    internal static CWnd* GetFocusedWindow()
    {
        return mfk(GetFocus());
    }

    internal static int RectsDiffer(CRect* a, tagRECT* rect)
    {
        // Inverts EqualRect: returns 1 when the rectangles differ and 0 when every edge matches.
        return EqualRect((tagRECT*)a, rect) == 0 ? 1 : 0;
    }

    internal static tagRECT* RectAsTagRect(CRect* a)
    {
        return (tagRECT*)a;
    }

    internal static CFont* GetFontFromHandle(HFONT__* hFont)
    {
        return (CFont*)mga(hFont);
    }

    internal static int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm)
    {
        return GetTextMetricsW(hdc, lptm);
    }

    internal static int CreateSolidBrushObject(CBrush* a, uint crColor)
    {
        return mgd((CGdiObject*)a, CreateSolidBrush(crColor));
    }

    internal static void ExchangeData(CWnd* a, CDataExchange* pDX)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool StringEquals(ATL.fl* str1, char* psz2)
    {
        return mfb(str1, psz2) == 0;
    }

    /// <summary>
    /// Treats zero as positive and returns 1 for it; NaN also yields 1 because NaN &lt; 0 is false.
    /// </summary>
    internal static double Sign(double dValue)
    {
        double sign;
        if (dValue < 0d)
        {
            sign = -1d;
        }
        else
        {
            sign = 1d;
        }
        return sign;
    }

    /// <summary>
    /// Rounds half upward after scaling by 10^iDecPlaces. For example, 1.237 at 2 places gives
    /// floor(123.7 + 0.5) = 124, then 1.24. Halves move toward positive infinity, so -1.25 at 1
    /// place gives -1.2. A negative iDecPlaces rounds to tens and beyond: 1234 at -1 gives 1230.
    /// </summary>
    internal static double RoundToDecimals(double dValue, int iDecPlaces)
    {
        double factor = Math.Pow(10d, iDecPlaces);
        return Math.Floor(factor * dValue + 0.5) / factor;
    }

    internal static double InterpolateLinear(double dX1, double dY1, double dX2, double dY2, double dX)
    {
        double deltaX = dX2 - dX1;
        // When the two x values are within 1e-06 the line is treated as vertical, and the mean of
        // the y values is returned so as not to divide by a near-zero delta.
        if (Math.Abs(deltaX) < 1e-06)
        {
            return (dY1 + dY2) * 0.5;
        }
        // The result is not clamped to the interval. Between (0,10) and (2,20), x = 1 gives 15,
        // and x = 4 extrapolates to 30.
        return (dX - dX1) * (dY2 - dY1) / deltaX + dY1;
    }

    internal static double AbsoluteDifference(double d1, double d2)
    {
        return Math.Abs(d1 - d2);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GreaterThanTolerant(double d1, double d2)
    {
        // True only when d1 exceeds d2 by more than 1e-06. For example, 1.0000005 against 1.0 is
        // false.
        return d1 > d2 && Math.Abs(d1 - d2) > 1e-06;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GreaterOrNearlyEqual(double d1, double d2)
    {
        // The first test is the strict-greater check from GreaterThanTolerant; failing it, the
        // result is left to lyl with the same 1e-06 tolerance.
        if (d1 > d2 && Math.Abs(d1 - d2) > 1e-06)
        {
            return true;
        }
        return lyl(d1, d2, 1e-06);
    }

    internal static double PowerOf(double _Left, int _Right)
    {
        return Math.Pow(_Left, _Right);
    }

    internal static void ResetFlagBits(LcFcFlagHelper* a, int index)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GetFlagBit(LcFcFlagHelper* a, int index)
    {
        // Tests one bit of the helper's first int. C# keeps only the low five bits of an int shift
        // count, so index 33 tests bit 1.
        return ((1 << index) & *(int*)a) != 0;
    }

    internal static void SetFlagBit(LcFcFlagHelper* a, int index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool newValue)
    {
        // A true value ORs the mask in and a false one ANDs its complement, so the other 31 bits
        // keep their values.
        uint mask = 1u << index;
        if (newValue)
        {
            *(int*)a = *(int*)a | (int)mask;
        }
        else
        {
            *(int*)a = *(int*)a & ~(int)mask;
        }
    }

    internal static void SetAllFlags(LcFcFlagHelper* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool newValue)
    {
        // -1 sets all 32 bits; when newValue is false, ~(-1) is 0 and every bit is cleared.
        int bits = -1;
        if (!newValue)
        {
            bits = ~bits;
        }
        *(int*)a = bits;
    }

    /// <summary>
    /// Has the same effect as SetFlagBit with false: clears only the chosen bit.
    /// </summary>
    internal static void ClearFlagBit(LcFcFlagHelper* a, int index)
    {
        *(int*)a = *(int*)a & ~(1 << index);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GetOsnapEnabled(LcFcOsnapSettings* a)
    {
        // The enabled flag is the first byte of the settings; any non-zero byte reads as true, and
        // SetOsnapEnabled writes that same byte.
        return *(byte*)a != 0;
    }

    internal static void SetOsnapEnabled(LcFcOsnapSettings* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool b)
    {
        *(bool*)a = b;
    }

    internal static ILcFcOsnapManager* GetOsnapManager()
    {
        // Reinterprets the manager stored in the static field fjg as the interface pointer; no new
        // instance is created.
        return (ILcFcOsnapManager*)GetOsnapManagerInstance();
    }

    internal static void* AllocateOsnapMarker(ulong size)
    {
        return llx(size);
    }

    internal static void FreeOsnapMarker(void* p)
    {
        // Frees through llw with a fixed size of 616; FreeOsnapHitMesh differs only in passing
        // 584.
        llw(p, 616ul);
    }

    internal static void* AllocateOsnapHitMesh(ulong size)
    {
        return llx(size);
    }

    internal static void FreeOsnapHitMesh(void* p)
    {
        llw(p, 584ul);
    }

    internal static int* GetMarkerIntPointer(LcFcOsnapMarker* a)
    {
        return *(int**)a;
    }

    internal static LcLPos3f* GetHitMeshVertex(LcFcOsnapHitMesh* a, int i)
    {
        // The mesh's first word points at the vertex data, stored at a stride of 24 bytes, so
        // vertex i = 2 starts 48 bytes in. The index is not range-checked.
        return (LcLPos3f*)(*(byte**)a + i * 24L);
    }

    internal static void DrawOsnapMarker(LcFcOsnapHitMesh* a, LcOaViewer* viewer, LcLVec3f* markerColor)
    {
    }

    /// <summary>
    /// Passes the node to ier as its base LcFcGiNode; the layout must allow that reinterpretation.
    /// </summary>
    internal static void DestroyOsnapHitMeshNode(LcFcOsnapHitMeshNode* a)
    {
        ier((LcFcGiNode*)a);
    }

    internal static LcFcOsnapManager* GetOsnapManagerInstance()
    {
        return fjg;
    }

    internal static std.tl* ResetOsnapVectorBegin(std.tl* a)
    {
        *(LcFcOsnap***)a = null;
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool OsnapHitLess(LcFcOsnapHit* h1, LcFcOsnapHit* h2)
    {
        // Returns true when kda gives a non-zero result, turning it into a bool for use as a
        // less-than test when ordering hits.
        return kda(h1, h2) != 0;
    }

    internal static LcOpInputEnum.Cursor OsnapCursorFor(LcFcOsnapManager* a, LcOpKernelViewer* viewer, uint modifier)
    {
        // Returns the default cursor enum value, which is zero, for every viewer and modifier.
        return default(LcOpInputEnum.Cursor);
    }

    internal static std.tn* ResetOsnapHitIterator(std.tn* a)
    {
        *(LcFcOsnapHit***)a = null;
        return a;
    }

    internal static void OsnapResetTool(LcFcOsnapManager* a, int parts, LcOpState.Access access)
    {
    }

    internal static void OsnapElementChange(LcFcOsnapManager* a, LcOpElementClass* el_data, int undo_flags, LcOpState.Access access)
    {
    }

    internal static std.tn* AdvanceOsnapIterator(std.tn* a)
    {
        *(LcFcOsnapHit***)a += 1;
        return a;
    }

    internal static LcFcOsnapHit** GetOsnapHitsBegin(std.tn* a)
    {
        return *(LcFcOsnapHit***)a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool OsnapIteratorEquals(std.tu* a, std.tu* _Right)
    {
        return *(long*)a == *(long*)_Right;
    }

    internal static std.tu* ResetOsnapIteratorB(std.tu* a)
    {
        *(LcFcOsnapHit***)a = null;
        return a;
    }

    internal static std.tl* AdvanceOsnapVectorIter(std.tl* a)
    {
        *(LcFcOsnap***)a += 1;
        return a;
    }

    internal static LcFcOsnap** GetOsnapVectorBegin(std.tl* a)
    {
        return *(LcFcOsnap***)a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool OsnapVectorEquals(std.tv* a, std.tv* _Right)
    {
        return *(long*)a == *(long*)_Right;
    }

    internal static long OsnapVectorDistance(std.tv* a, std.tv* _Right)
    {
        // Subtracts the two element addresses and shifts right by 3 to count 8-byte pointers: 40
        // bytes apart gives 5, and the arithmetic shift makes -40 give -5.
        return (*(long*)a - *(long*)_Right) >> 3;
    }

    internal static std.tv* ResetOsnapVectorC(std.tv* a)
    {
        *(LcFcOsnap***)a = null;
        return a;
    }

    internal static ulong* OsnapIteratorAt(NativeBlockJuliet* a, ulong _Pos)
    {
        // Elements here are 8-byte ulongs, so _Pos advances by _Pos * 8 bytes from the first word.
        return *(ulong**)a + _Pos;
    }

    internal static void AssignOsnapHitVal(NativeBlockJuliet* a, ulong* _Val)
    {
        // Delegates to khd with the pointer to the value; ClearOsnapTw likewise hands the whole
        // container to kgk.
        khd(a, _Val);
    }

    internal static void ClearOsnapTw(NativeBlockJuliet* a)
    {
        kgk(a);
    }

    internal static LcFcOsnapHit** OsnapHitIteratorAt(std.tx* a, ulong _Pos)
    {
        return *(LcFcOsnapHit***)a + _Pos;
    }

    /// <summary>
    /// Stores A_0 as the current hit; the container argument is ignored, as in the other reset
    /// overloads.
    /// </summary>
    internal static std.tn* ResetOsnapHitIterator(std.tn* a, LcFcOsnapHit** A_0, std._Container_base0* A_1)
    {
        *(LcFcOsnapHit***)a = A_0;
        return a;
    }

    /// <summary>
    /// Copies the container's first word into b, giving an iterator at its first hit.
    /// </summary>
    internal static std.tn* CopyOsnapHitIterator(std.tx* a, std.tn* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    internal static void AssignOsnapHitValB(std.tx* a, LcFcOsnapHit** _Val)
    {
        khh(a, _Val);
    }

    internal static void ClearOsnapTx(std.tx* a)
    {
        kgm(a);
    }

    internal static LcFcOsnap** OsnapVectorAt(std.tt* a, ulong _Pos)
    {
        return *(LcFcOsnap***)a + _Pos;
    }

    internal static std.tl* ResetOsnapVectorBegin(std.tl* a, LcFcOsnap** A_0, std._Container_base0* A_1)
    {
        *(LcFcOsnap***)a = A_0;
        return a;
    }

    internal static std.tl* CopyOsnapVector(std.tt* a, std.tl* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    /// <summary>
    /// Pushes through khk; the matching clear goes through kgn, as the hit list uses khh and kgm.
    /// </summary>
    internal static void AssignOsnapVal(std.tt* a, LcFcOsnap** _Val)
    {
        khk(a, _Val);
    }

    internal static void ClearOsnapTt(std.tt* a)
    {
        kgn(a);
    }

    internal static void OsnapAssignNoop(std.tu* a, std.tu* _Right)
    {
    }

    /// <summary>
    /// Moves forward one 8-byte hit pointer with no bounds check, like AdvanceOsnapIterator.
    /// </summary>
    internal static std.tu* AdvanceOsnapTu(std.tu* a)
    {
        *(LcFcOsnapHit***)a += 1;
        return a;
    }

    internal static LcFcOsnapHit** GetOsnapHitsBeginB(std.tu* a)
    {
        return *(LcFcOsnapHit***)a;
    }

    internal static std.tu* ResetOsnapIteratorB(std.tu* a, LcFcOsnapHit** _Parg, std._Container_base0* _Pvector)
    {
        *(LcFcOsnapHit***)a = _Parg;
        return a;
    }

    internal static void OsnapAssignNoopB(std.tv* a, std.tv* _Right)
    {
    }

    /// <summary>
    /// Moves forward one 8-byte snap pointer; the end is found by comparing with OsnapVectorEquals.
    /// </summary>
    internal static std.tv* AdvanceOsnapTv(std.tv* a)
    {
        *(LcFcOsnap***)a += 1;
        return a;
    }

    internal static LcFcOsnap** GetOsnapBeginC(std.tv* a)
    {
        return *(LcFcOsnap***)a;
    }
}
