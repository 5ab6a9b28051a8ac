/*
 * Supplies pointer-level helpers for container, COM, BSTR, VARIANT and handle code in Module1,
 * each working directly on 8-byte slots through casts. Storage for the three pointer vectors
 * (ulong node slots, LcFcOsnapHit* and LcFcOsnap*) comes from llx and goes back to llw, sized as
 * count times 8 bytes, and constructing an element is just a raw 8-byte copy. COM smart-pointer
 * wrappers are handled as one pointer field. They can be zero-initialized, or moved by copying and
 * then zeroing the source. Checked access raises a COM error when the field is zero. The remaining
 * methods wrap Win32, OLE and ATL calls, and several turn failing HRESULTs into thrown errors.
 */
using static System.Runtime.InteropServices.CallingConvention;

internal partial class Module1
{
/// <summary>
/// Stores _Parg as the iterator's only pointer field. _Pvector is never read, so nothing ties the
/// iterator to a container.
/// </summary>
internal static unsafe std.tv* InitVectorIterator(std.tv* self, LcFcOsnap** _Parg, std._Container_base0* _Pvector)
{
    *(LcFcOsnap***)self = _Parg;
    return self;
}
/// <summary>
/// The Cast* helpers reuse the same address as the allocator type; only the pointer type changes,
/// no data is read or converted.
/// </summary>
internal static unsafe ua* CastToNodeAllocator(NativeBlockJuliet* self)
{
    return (ua*)self;
}
internal static unsafe uc* CastToHitAllocator(std.tx* self)
{
    return (uc*)self;
}
internal static unsafe ua* CastToNodeAllocatorUg(std.ug* self)
{
    return (ua*)self;
}
internal static unsafe void DeallocateNodeBlock(ua* self, ulong* p, ulong n)
{
    // Frees through llw with n*8 bytes, the same size AllocateNodeBlock and AllocateNodes compute
    // for n slots. Pass the count used at allocation so the two byte sizes agree; the Hit and Snap
    // versions follow the same rule.
    llw((void*)p, n * 8ul);
}
internal static unsafe uc* CastToHitAllocatorUh(std.uh* self)
{
    return (uc*)self;
}
internal static unsafe void DeallocateHitBlock(uc* self, LcFcOsnapHit** p, ulong n)
{
    llw((void*)p, n * 8ul);
}
internal static unsafe ui* CastToSnapAllocator(std.tt* self)
{
    return (ui*)self;
}
internal static unsafe void DeallocateSnapBlock(ui* self, LcFcOsnap** p, ulong n)
{
    llw((void*)p, n * 8ul);
}
internal static unsafe ui* CastToSnapAllocatorUr(std.ur* self)
{
    return (ui*)self;
}
internal static unsafe LcFcOsnap** GetSnapBegin(std.tl* _It)
{
    // Reads the iterator's single pointer field; GetSnapStart and GetSnapFirst perform the
    // identical read.
    return *(LcFcOsnap***)_It;
}
internal static unsafe LcFcOsnap** GetSnapStart(std.tl* _It)
{
    return *(LcFcOsnap***)_It;
}
internal static unsafe LcFcOsnapHit** GetHitBegin(std.tn* _It)
{
    return *(LcFcOsnapHit***)_It;
}
/// <summary>
/// The body is empty because the slots hold ulong values, which have no per-element destruction.
/// The Hit and Snap range versions are empty for the same reason: their elements are raw pointers.
/// </summary>
internal static unsafe void DestroyNodeRange(ulong* _First, ulong* _Last, ua* _Al)
{
}
internal static unsafe ulong* ToNodePointer(ulong* _Arg)
{
    return _Arg;
}
/// <summary>
/// The Forward* helpers return their argument unchanged and exist only to pass a value through.
/// </summary>
internal static unsafe std.ut* ForwardUt(std.ut* _Val)
{
    return _Val;
}
internal static unsafe void DestroyHitRange(LcFcOsnapHit** _First, LcFcOsnapHit** _Last, uc* _Al)
{
}
internal static unsafe std.uu* ForwardUu(std.uu* _Val)
{
    return _Val;
}
internal static unsafe void DestroySnapRange(LcFcOsnap** _First, LcFcOsnap** _Last, ui* _Al)
{
}
internal static unsafe LcFcOsnapHit** GetHitFirst(std.tn* self)
{
    return *(LcFcOsnapHit***)self;
}
internal static unsafe LcFcOsnap** GetSnapFirst(std.tl* self)
{
    return *(LcFcOsnap***)self;
}
internal static unsafe ua* ForwardNodeAllocator(ua* self)
{
    return self;
}
internal static unsafe uc* ForwardHitAllocator(uc* self)
{
    return self;
}
internal static unsafe ui* ForwardSnapAllocator(ui* self)
{
    return self;
}
internal static unsafe void ResetSnapRange(std.tl* _First, std.tl* _Last)
{
}
/// <summary>
/// Reads the 8-byte value at _Val and scans [_First, _Last) for an element with the same bits.
/// Matching is therefore by pointer identity, not by comparing LcFcOsnap contents. FindSnapValue
/// and FindSnapByValue run the same scan, taking the key directly as a pointer or as a ulong.
/// </summary>
internal static unsafe LcFcOsnap** FindSnapTrivial(LcFcOsnap** _First, LcFcOsnap** _Last, LcFcOsnap** _Val)
{
    long value = *(long*)_Val;
    return (LcFcOsnap**)__std_find_trivial_8((void*)_First, (void*)_Last, (ulong)value);
}
internal static unsafe LcFcOsnap** DerefSnapIterator(LcFcOsnap*** _Val)
{
    return *_Val;
}
/// <summary>
/// Copies the raw pointer from _UIt into the iterator's field, the reverse of what GetSnapBegin
/// reads.
/// </summary>
internal static unsafe void AssignSnapIterator(std.tl* _It, LcFcOsnap*** _UIt)
{
    *(long*)_It = *(long*)_UIt;
}
internal static unsafe void ResetHitRange(std.tn* _First, std.tn* _Last)
{
}
internal static unsafe ulong* ForwardNodePointer(ulong* _Ptr)
{
    return _Ptr;
}
internal static unsafe void DeallocateNode(ua* _Al, ulong* _Ptr)
{
}
internal static unsafe LcFcOsnapHit** ForwardHitPointer(LcFcOsnapHit** _Ptr)
{
    return _Ptr;
}
internal static unsafe void DeallocateHit(uc* _Al, LcFcOsnapHit** _Ptr)
{
}
internal static unsafe LcFcOsnapHit** ForwardHitArg(LcFcOsnapHit** _Arg)
{
    return _Arg;
}
internal static unsafe LcFcOsnap** ForwardSnapArg(LcFcOsnap** _Arg)
{
    return _Arg;
}
internal static unsafe LcFcOsnap** ForwardSnapPointer(LcFcOsnap** _Ptr)
{
    return _Ptr;
}
internal static unsafe void DeallocateSnap(ui* _Al, LcFcOsnap** _Ptr)
{
}
internal static unsafe void DeleteHitBuffer(LcFcOsnapHit** _Pbuf)
{
    delete((void*)_Pbuf);
}
internal static unsafe void AssignVectorIterator(std.tv* self, LcFcOsnap** _It)
{
    *(LcFcOsnap***)self = _It;
}
internal static unsafe void ResetNodeRange(NativeBlockJuliet* self, ulong* first, ulong* last)
{
}
internal static unsafe ulong NodeMaxSize(NativeBlockJuliet* self)
{
    // Returns 2^61 − 1 (ulong.MaxValue / 8), the largest count n for which n*8 bytes still fits in
    // 64 bits. For example, n = 2^61 would need 2^64 bytes and wrap to 0. Every *MaxSize method
    // here returns this same value.
    return 2305843009213693951ul;
}
internal static unsafe void ResetHitRangeTx(std.tx* self, LcFcOsnapHit** first, LcFcOsnapHit** last)
{
}
internal static unsafe ulong HitMaxSize(std.tx* self)
{
    return 2305843009213693951ul;
}
internal static unsafe void ResetSnapRangeTt(std.tt* self, LcFcOsnap** first, LcFcOsnap** last)
{
}
internal static unsafe ulong SnapMaxSize(std.tt* self)
{
    return 2305843009213693951ul;
}
internal static unsafe ua* CastToNodeAllocatorPok(NativeBlockJuliet* self)
{
    return (ua*)self;
}
internal static unsafe ulong NodeAllocatorMaxSize(ua* _Al)
{
    return 2305843009213693951ul;
}
internal static unsafe uc* CastToHitAllocatorPol(std.tx* self)
{
    return (uc*)self;
}
internal static unsafe ulong HitAllocatorMaxSize(uc* _Al)
{
    return 2305843009213693951ul;
}
internal static unsafe ui* CastToSnapAllocatorPoo(std.tt* self)
{
    return (ui*)self;
}
internal static unsafe ulong SnapAllocatorMaxSize(ui* _Al)
{
    return 2305843009213693951ul;
}
internal static unsafe ua* CastToNodeAllocatorPom(std.ug* self)
{
    return (ua*)self;
}
internal static unsafe ulong NodeAllocatorMaxSizeAlt(ua* self)
{
    return 2305843009213693951ul;
}
internal static unsafe uc* CastToHitAllocatorPon(std.uh* self)
{
    return (uc*)self;
}
internal static unsafe ulong HitAllocatorMaxSizeAlt(uc* self)
{
    return 2305843009213693951ul;
}
internal static unsafe ui* CastToSnapAllocatorPop(std.ur* self)
{
    return (ui*)self;
}
internal static unsafe ulong SnapAllocatorMaxSizeAlt(ui* self)
{
    return 2305843009213693951ul;
}
internal static unsafe void DestroySnapElement(ui* self, LcFcOsnap** p)
{
}
internal static unsafe void DestroyHitElement(uc* self, LcFcOsnapHit** p)
{
}
internal static unsafe void DestroyNodeElement(ua* self, ulong* p)
{
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsSnapNull(LcFcOsnap** _Val)
{
    return true;
}
internal static unsafe LcFcOsnap** ForwardSnapValue(LcFcOsnap** _Val)
{
    return _Val;
}
internal static unsafe LcFcOsnap** FindSnapValue(LcFcOsnap** _First, LcFcOsnap** _Last, LcFcOsnap* _Val)
{
    return (LcFcOsnap**)__std_find_trivial_8((void*)_First, (void*)_Last, (ulong)_Val);
}
internal static unsafe LcFcOsnap*** ForwardSnapIterator(LcFcOsnap*** _Arg)
{
    return _Arg;
}
internal static unsafe LcFcOsnapHit** ForwardHitArgAlt(LcFcOsnapHit** _Arg)
{
    return _Arg;
}
/// <summary>
/// Construction is a plain 8-byte copy of *value into *_Ptr and takes no ownership of the pointee.
/// The other Construct*, Copy*, Assign* and Store* helpers below follow the same pattern.
/// </summary>
internal static unsafe void ConstructNode(ua* _Al, ulong* _Ptr, ulong* value)
{
    *(long*)_Ptr = *(long*)value;
}
internal static unsafe ulong* AllocateNodes(ua* _Al, ulong* _Count)
{
    // Computes the byte count as *_Count*8 in signed 64-bit arithmetic, with no check here.
    // *_Count must stay within the MaxSize value, because above it the product wraps: 2^61 yields
    // 0 bytes.
    return (ulong*)llx((ulong)(*(long*)_Count * 8L));
}
internal static unsafe ulong* DerefNodeIterator(ulong** _It)
{
    return *_It;
}
internal static unsafe void ConstructHit(uc* _Al, LcFcOsnapHit** _Ptr, LcFcOsnapHit** value)
{
    *(long*)_Ptr = *(long*)value;
}
internal static unsafe LcFcOsnapHit** AllocateHits(uc* _Al, ulong* _Count)
{
    return (LcFcOsnapHit**)llx((ulong)(*(long*)_Count * 8L));
}
internal static unsafe LcFcOsnapHit** DerefHitIterator(LcFcOsnapHit*** _It)
{
    return *_It;
}
internal static unsafe void ConstructSnap(ui* _Al, LcFcOsnap** _Ptr, LcFcOsnap** value)
{
    *(long*)_Ptr = *(long*)value;
}
internal static unsafe LcFcOsnap** AllocateSnaps(ui* _Al, ulong* _Count)
{
    return (LcFcOsnap**)llx((ulong)(*(long*)_Count * 8L));
}
internal static unsafe LcFcOsnap** DerefSnapIteratorAlt(LcFcOsnap*** _It)
{
    return *_It;
}
internal static unsafe LcFcOsnap** ForwardSnapPointerAlt(LcFcOsnap** _Ptr)
{
    return _Ptr;
}
internal static unsafe void ResetVk(std.vk* self)
{
}
internal static unsafe void ResetVl(std.vl* self)
{
}
internal static unsafe void ResetVm(std.vm* self)
{
}
internal static unsafe void ResetVn(std.vn* self)
{
}
/// <summary>
/// dont_use is ignored. As in AllocateNodes, the size requested from llx is n*8 bytes, and the same
/// holds for the Hit and Snap block versions.
/// </summary>
internal static unsafe ulong* AllocateNodeBlock(ua* self, ulong n, void* dont_use)
{
    return (ulong*)llx(n * 8ul);
}
internal static unsafe void CopyNode(ua* self, ulong* p, ulong* val)
{
    *(long*)p = *(long*)val;
}
internal static unsafe LcFcOsnapHit** AllocateHitBlock(uc* self, ulong n, void* dont_use)
{
    return (LcFcOsnapHit**)llx(n * 8ul);
}
internal static unsafe void CopyHit(uc* self, LcFcOsnapHit** p, LcFcOsnapHit** val)
{
    *(long*)p = *(long*)val;
}
internal static unsafe LcFcOsnap** AllocateSnapBlock(ui* self, ulong n, void* dont_use)
{
    return (LcFcOsnap**)llx(n * 8ul);
}
internal static unsafe void CopySnap(ui* self, LcFcOsnap** p, LcFcOsnap** val)
{
    *(long*)p = *(long*)val;
}
internal static unsafe LcFcOsnap** FindSnapByValue(LcFcOsnap** _First, LcFcOsnap** _Last, ulong _Val)
{
    return (LcFcOsnap**)__std_find_trivial_8((void*)_First, (void*)_Last, _Val);
}
internal static unsafe LcFcOsnapHit** DerefHitIteratorAlt(LcFcOsnapHit*** _Val)
{
    return *_Val;
}
/// <summary>
/// Compares the pointed-to values, not the addresses, and returns _Left on a tie. With *_Left = 3
/// and *_Right = 3 the result is _Left; with *_Left = 5 and *_Right = 2 it is _Right.
/// </summary>
internal static unsafe long* MinPointer(long* _Left, long* _Right)
{
    long* result;
    if (*_Right >= *_Left)
    {
        result = _Left;
    }
    else
    {
        result = _Right;
    }

    return result;
}
/// <summary>
/// Moves the stored pointer by _Off elements of 8 bytes each, so _Off = -2 steps back 16 bytes. No
/// bounds are checked.
/// </summary>
internal static unsafe void AdvanceHitIterator(LcFcOsnapHit*** _Where, long _Off)
{
    *(long*)_Where = *(long*)_Where + _Off * 8L;
}
/// <summary>
/// Captures *_Mid before handing the range to kkb, then writes that captured pointer into *_First
/// once kkb returns. Reading it afterward would depend on what kkb leaves in that slot.
/// </summary>
internal static unsafe void RotateHitLeft(LcFcOsnapHit** _First, LcFcOsnapHit** _Mid, LcFcOsnapHit** _Last)
{
    LcFcOsnapHit* ptr = *_Mid;
    kkb(_First, _Mid, _Last);
    *_First = ptr;
}
/// <summary>
/// Saves the first element before kml processes [_Mid, _Last) with _First, then stores the saved
/// pointer at the address kml returns.
/// </summary>
internal static unsafe void RotateHitRight(LcFcOsnapHit** _First, LcFcOsnapHit** _Mid, LcFcOsnapHit** _Last)
{
    long num = *(long*)_First;
    *(long*)kml(_Mid, _Last, _First) = num;
}
internal static unsafe LcFcOsnap** ForwardSnapArgAlt(LcFcOsnap** _Arg)
{
    return _Arg;
}
internal static unsafe void ResetHitRangeAlt(LcFcOsnapHit** _First, LcFcOsnapHit** _Last)
{
}
internal static unsafe LcFcOsnapHit** ForwardHitValue(LcFcOsnapHit** _Val)
{
    return _Val;
}
internal static unsafe LcFcOsnapHit*** ForwardHitIterator(LcFcOsnapHit*** _Arg)
{
    return _Arg;
}
internal static unsafe void** ForwardVoidPointer(void** _Arg)
{
    return _Arg;
}
internal static unsafe LcFcOsnapHit** ForwardHitArgB(LcFcOsnapHit** _Arg)
{
    return _Arg;
}
internal static unsafe void ConstructHitAlt(uc* _Al, LcFcOsnapHit** _Ptr, LcFcOsnapHit** value)
{
    *(long*)_Ptr = *(long*)value;
}
internal static unsafe LcFcOsnap** ForwardSnapArgB(LcFcOsnap** _Arg)
{
    return _Arg;
}
internal static unsafe void ConstructSnapAlt(ui* _Al, LcFcOsnap** _Ptr, LcFcOsnap** value)
{
    *(long*)_Ptr = *(long*)value;
}
internal static unsafe LcFcOsnapHit** DerefHitIteratorB(LcFcOsnapHit*** _It)
{
    return *_It;
}
internal static unsafe void AssignHitPointer(LcFcOsnapHit** _Obj, LcFcOsnapHit** value)
{
    *(long*)_Obj = *(long*)value;
}
internal static unsafe void ResetHitIteratorRange(LcFcOsnapHit*** _First, LcFcOsnapHit*** _Last)
{
}
internal static unsafe void AssignHitIterator(LcFcOsnapHit*** _It, LcFcOsnapHit*** _UIt)
{
    *(long*)_It = *(long*)_UIt;
}
internal static unsafe LcFcOsnapHit** ForwardHitValueAlt(LcFcOsnapHit** _Val)
{
    return _Val;
}
internal static unsafe LcFcOsnapHit** StoreHitPointer(LcFcOsnapHit** _Location, LcFcOsnapHit** value)
{
    *(long*)_Location = *(long*)value;
    return _Location;
}
internal static unsafe LcFcOsnapHit*** ForwardHitIteratorAlt(LcFcOsnapHit*** _Arg)
{
    return _Arg;
}
/// <summary>
/// Reverses the order of the 8-byte elements in [_First, _Last) in place; an empty or one-element
/// range stays as it is.
/// </summary>
internal static unsafe void ReverseHitRange(LcFcOsnapHit** _First, LcFcOsnapHit** _Last)
{
    __std_reverse_trivially_swappable_8((void*)_First, (void*)_Last);
}
internal static unsafe void AssignHitIteratorAlt(LcFcOsnapHit*** _It, LcFcOsnapHit*** _UIt)
{
    *(long*)_It = *(long*)_UIt;
}
/// <summary>
/// Swaps through a temporary: _Left's pointer is kept before _Right's value overwrites it.
/// </summary>
internal static unsafe void SwapHits(LcFcOsnapHit** _Left, LcFcOsnapHit** _Right)
{
    LcFcOsnapHit* value = *_Left;
    *(long*)_Left = *(long*)_Right;
    *_Right = value;
}
internal static unsafe long* ForwardLongPointer(long* _Arg)
{
    return _Arg;
}
internal static unsafe ulong* ForwardUlongPointer(ulong* _Arg)
{
    return _Arg;
}
internal static unsafe void delete(void* pointer, void* place, ah.__clr_placement_new_t placement)
{
}
/// <summary>
/// This is the placement form: the size is ignored and _Where is returned unchanged, so nothing is
/// allocated. The other two PlacementAllocate overloads differ only in their tag type.
/// </summary>
internal static unsafe void* PlacementAllocate(ulong __unnamed000, void* _Where, ah.__clr_placement_new_t __unnamed002)
{
    return _Where;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool CompareTextures(LcFcImageListTexture* self, LcFcImageListTexture* other)
{
    return false;
}
internal static LcOaUnit.Linear GetCurrentLinearUnit2()
{
    return lzq();
}
internal static unsafe void FormatLengthWithUnit(double dVal, LcFcUnitUtil.UnitType utype, LcUWideStringBuffer* str)
{
    // Takes two units, one from kob and one from lzq. lxu is called only when they differ; when
    // they match, dVal goes through unchanged and a conversion call is skipped. Either way, mgx
    // formats the result against the unit lzq returned.
    LcOaUnit.Linear to = kob();
    LcOaUnit.Linear linear = lzq();
    double num = dVal;
    if (to != linear)
    {
        num = lxu(dVal, to, linear, 1);
    }

    mgx(num, linear, str, true, 1);
}
internal static unsafe void FormatAngularValue(double dVal, LcUWideStringBuffer* str)
{
    // No unit conversion happens here. The value goes to mgx with a default LcOaUnit.Angular and
    // false, where FormatLengthWithUnit passes true.
    mgx(dVal, default(LcOaUnit.Angular), str, false);
}
internal static unsafe void HandleComError(char* szFile, int LineNo, _com_error* ce)
{
    // szFile and LineNo are not used; only the error object is passed on to kwb.
    kwb(ce);
}
/// <summary>
/// The ZeroInit* helpers clear the single pointer field, so later null checks see an empty wrapper,
/// and they return self for chaining.
/// </summary>
internal static unsafe vx* ZeroInitComPtrVx(vx* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe vz* ZeroInitNamedNodeMapPtr(vz* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe wa* ZeroInitNodeListPtr(wa* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe dl* ZeroInitDocumentPtr(dl* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.vy* ZeroInitVy(ATL.vy* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wc* GetNodeFromWrapper(ATL.wb* self)
{
    return *(ATL.wc**)self;
}
internal static unsafe MSXML2.IXMLDOMNode** AsNodeArrayPtr(ATL.wb* self)
{
    return (MSXML2.IXMLDOMNode**)self;
}
internal static unsafe MSXML2.IXMLDOMNode* GetNodePointer(ATL.wb* self)
{
    return *(MSXML2.IXMLDOMNode**)self;
}
internal static unsafe ATL.vw* ZeroInitVw(ATL.vw* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.we* GetElementFromWrapper(ATL.wd* self)
{
    return *(ATL.we**)self;
}
internal static unsafe MSXML2.IXMLDOMElement** AsElementArrayPtr(ATL.wd* self)
{
    return (MSXML2.IXMLDOMElement**)self;
}
internal static unsafe ATL.vu* ZeroInitVu(ATL.vu* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wg* GetNodeListFromWrapper(ATL.wf* self)
{
    return *(ATL.wg**)self;
}
internal static unsafe MSXML2.IXMLDOMNodeList** AsNodeListArrayPtr(ATL.wf* self)
{
    return (MSXML2.IXMLDOMNodeList**)self;
}
internal static unsafe MSXML2.IXMLDOMProcessingInstruction* GetProcessingInstruction(wh* self)
{
    return *(MSXML2.IXMLDOMProcessingInstruction**)self;
}
internal static unsafe MSXML2.IXMLDOMElement** AsElementArrayPtrWi(wi* self)
{
    return (MSXML2.IXMLDOMElement**)self;
}
/// <summary>
/// Returns true when the element pointer is non-zero, despite the name. The extra argument does not
/// affect the result.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsElementPtrNullWithArg(wi* self, void* unused)
{
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsElementPtrNull(wi* self)
{
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
/// <summary>
/// Returns the stored element pointer when it is non-zero. Otherwise it raises a fixed negative
/// HRESULT through _com_issue_error, and the null return is reached only if that call comes back.
/// The Document, NamedNodeMap, NodeList and Node versions below behave the same way.
/// </summary>
internal static unsafe MSXML2.IXMLDOMElement* GetElementOrThrow(wi* self)
{
    ulong num = (ulong)(*(long*)self);
    if (num != 0ul)
    {
        return (MSXML2.IXMLDOMElement*)num;
    }

    _com_issue_error(-2147467261);
    return null;
}
internal static unsafe MSXML2.IXMLDOMElement* GetElementPointer(wi* self)
{
    return *(MSXML2.IXMLDOMElement**)self;
}
internal static unsafe MSXML2.IXMLDOMText* GetTextNode(wj* self)
{
    return *(MSXML2.IXMLDOMText**)self;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsDocumentNullWithArg(dl* self, void* unused)
{
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsDocumentNullNegated(dl* self, void* unused)
{
    // Has the opposite sense to IsDocumentPtrNull: it is true only when the stored pointer is
    // zero.
    return (byte)(*(long*)self == 0L ? 1 : 0) != 0;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsDocumentPtrNull(dl* self)
{
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
internal static unsafe MSXML2.IXMLDOMDocument* GetDocumentOrThrow(dl* self)
{
    ulong num = (ulong)(*(long*)self);
    if (num != 0ul)
    {
        return (MSXML2.IXMLDOMDocument*)num;
    }

    _com_issue_error(-2147467261);
    return null;
}
/// <summary>
/// Transfers the pointer: it is copied into self and then cp is zeroed, so only self holds it
/// afterward. MoveNodeListPtr, MoveNodePtr and MoveElementPtr do the same.
/// </summary>
internal static unsafe dl* MoveDocumentPtr(dl* self, dl* cp)
{
    *(long*)self = *(long*)cp;
    *(long*)cp = 0L;
    return self;
}
internal static unsafe MSXML2.IXMLDOMNamedNodeMap* GetNamedNodeMapOrThrow(vz* self)
{
    ulong num = (ulong)(*(long*)self);
    if (num != 0ul)
    {
        return (MSXML2.IXMLDOMNamedNodeMap*)num;
    }

    _com_issue_error(-2147467261);
    return null;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsNodeListNullNegated(wa* self, void* unused)
{
    return (byte)(*(long*)self == 0L ? 1 : 0) != 0;
}
internal static unsafe MSXML2.IXMLDOMNodeList* GetNodeListOrThrow(wa* self)
{
    ulong num = (ulong)(*(long*)self);
    if (num != 0ul)
    {
        return (MSXML2.IXMLDOMNodeList*)num;
    }

    _com_issue_error(-2147467261);
    return null;
}
internal static unsafe wa* MoveNodeListPtr(wa* self, wa* cp)
{
    *(long*)self = *(long*)cp;
    *(long*)cp = 0L;
    return self;
}
internal static unsafe wa* ZeroInitNodeListPtrNull(wa* self, void* unused)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe MSXML2.IXMLDOMNode** AsNodeArrayPtrVx(vx* self)
{
    return (MSXML2.IXMLDOMNode**)self;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsNodePtrNullWithArg(vx* self, void* unused)
{
    // Like the other Is*PtrNull helpers without "Negated" in the name, this yields true for a
    // non-zero pointer.
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsNodePtrNullNegated(vx* self, void* unused)
{
    return (byte)(*(long*)self == 0L ? 1 : 0) != 0;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsNodePtrNull(vx* self)
{
    int num;
    if (*(long*)self == 0L)
    {
        num = 0;
    }
    else
    {
        num = 1;
    }

    return (byte)num != 0;
}
internal static unsafe MSXML2.IXMLDOMNode* GetNodeOrThrow(vx* self)
{
    ulong num = (ulong)(*(long*)self);
    if (num != 0ul)
    {
        return (MSXML2.IXMLDOMNode*)num;
    }

    _com_issue_error(-2147467261);
    return null;
}
internal static unsafe MSXML2.IXMLDOMNode* GetNodePointerVx(vx* self)
{
    return *(MSXML2.IXMLDOMNode**)self;
}
internal static unsafe vx* MoveNodePtr(vx* self, vx* cp)
{
    *(long*)self = *(long*)cp;
    *(long*)cp = 0L;
    return self;
}
internal static unsafe vx* ZeroInitNodePtrNull(vx* self, void* unused)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wb* ZeroInitNodeArrayPtr(ATL.wb* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wd* ZeroInitElementArrayPtr(ATL.wd* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wf* ZeroInitNodeListArrayPtr(ATL.wf* self)
{
    *(long*)self = 0L;
    return self;
}
/// <summary>
/// Exchanges the two raw node pointers directly, with no AddRef or Release calls, so ownership
/// simply changes sides.
/// </summary>
internal static unsafe void SwapNodePointers(vx* left, vx* right)
{
    MSXML2.IXMLDOMNode* num = *(MSXML2.IXMLDOMNode**)left;
    *(long*)left = *(long*)right;
    *(MSXML2.IXMLDOMNode**)right = num;
}
internal static unsafe void ClearBufferStorage(dm* self)
{
    hhp(self, 0L, -1L);
}
internal static unsafe wi* MoveElementPtr(wi* self, wi* cp)
{
    *(long*)self = *(long*)cp;
    *(long*)cp = 0L;
    return self;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsSamePointer(ATL.wl* self, ATL.wl* pT)
{
    // Compares the two stored pointers bit for bit, without querying either object.
    return (byte)(*(long*)pT == *(long*)self ? 1 : 0) != 0;
}
internal static unsafe IUnknown** AsUnknownPtrArray(ATL.wl* self)
{
    return (IUnknown**)self;
}
internal static unsafe ATL.wl* ZeroInitUnknownPtr(ATL.wl* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe ATL.wn* ZeroInitWn(ATL.wn* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe int DeleteFile(char* lpFileName)
{
    return DeleteFileW(lpFileName);
}
internal static unsafe uint GetBstrLength(_bstr_t.Data_t* self)
{
    // A zero BSTR yields length 0 without calling SysStringLen; otherwise SysStringLen supplies
    // the length in characters.
    ulong num = (ulong)(*(long*)self);
    uint result;
    if (num != 0ul)
    {
        result = SysStringLen((char*)num);
    }
    else
    {
        result = 0u;
    }

    return result;
}
internal static unsafe void ClearStringArray(CStringArray* self)
{
    mhc(self, 0L, -1L);
}
internal static void ThrowIfFailed(int hr)
{
    // Any negative HRESULT is raised through _com_issue_error. Zero and positive success codes,
    // such as 1, return normally.
    if (hr < 0)
    {
        _com_issue_error(hr);
    }
}
internal static unsafe void ChangeVariantType(_variant_t* self, ushort vartype, _variant_t* pSrc)
{
    // A null pSrc means self is converted in place.
    if (pSrc == null)
    {
        pSrc = self;
    }

    // Skips the call when converting in place to the type already held in the first ushort, which
    // is the VARIANT's vt field. Otherwise VariantChangeType runs with flags 0 and a negative
    // result is raised.
    if (self == pSrc && vartype == *(ushort*)self)
    {
        return;
    }

    int num = VariantChangeType((tagVARIANT*)self, (tagVARIANT*)pSrc, 0, vartype);
    if (num < 0)
    {
        _com_issue_error(num);
    }
}
internal static unsafe _variant_t* InitVariant(_variant_t* self)
{
    VariantInit((tagVARIANT*)self);
    return self;
}
internal static unsafe void ClearVariant(_variant_t* self)
{
    VariantClear((tagVARIANT*)self);
}
internal static unsafe char* GetBstrChars(ATL.CComBSTR* self)
{
    return *(char**)self;
}
internal static unsafe void FreeBstr(ATL.CComBSTR* self)
{
    // Frees the BSTR but leaves the field holding the old pointer. ResetBstr also zeroes the
    // field, so it should be used when the wrapper will be read again.
    SysFreeString(*(char**)self);
}
internal static unsafe ATL.CComBSTR* ZeroInitBstr(ATL.CComBSTR* self)
{
    *(long*)self = 0L;
    return self;
}
internal static unsafe void ClearComVariant(ATL.CComVariant* self)
{
    VariantClear((tagVARIANT*)self);
}
internal static unsafe int ClearComVariantResult(ATL.CComVariant* self)
{
    return VariantClear((tagVARIANT*)self);
}
/// <summary>
/// ClearComVariant drops the result and ClearComVariantResult returns it; here a negative result
/// becomes an exception via ThrowOleError.
/// </summary>
internal static unsafe void ClearComVariantOrThrow(ATL.CComVariant* self)
{
    int num = VariantClear((tagVARIANT*)self);
    if (num < 0)
    {
        ThrowOleError(num);
    }
}
internal static void ThrowOleError(int hr)
{
    // One specific HRESULT is routed to AfxThrowMemoryException. Every other value, success codes
    // included, reaches AfxThrowOleException, so call this only for failures, as
    // ClearComVariantOrThrow does.
    if (hr == -2147024882)
    {
        AfxThrowMemoryException();
    }

    AfxThrowOleException(hr);
}
internal static unsafe ATL.CComVariant* SetComVariantString(ATL.CComVariant* self, char* lpszSrc)
{
    *(short*)self = 0;
    kvl(self, lpszSrc);
    return self;
}
internal static unsafe char** AsBstrPtr(ATL.CComBSTR* self)
{
    return (char**)self;
}
internal static unsafe void ResetBstr(ATL.CComBSTR* self)
{
    SysFreeString(*(char**)self);
    *(long*)self = 0L;
}
internal static unsafe void* PlacementAllocate(ulong __unnamed000, void* _Where, u.__clr_placement_new_t __unnamed002)
{
    return _Where;
}
internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
{
    return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
}
internal static ushort HresultToCode(int hr)
{
    // Adding 2147220992 wraps an HRESULT from 0x80040200 through 0x8004FFFF to its offset from
    // 0x80040200. For example, 0x80040205 gives 5 and 0x8004FFFF gives 65023. Values below that
    // range wrap negative, become huge as uint and yield 0, as do values above it.
    int num = hr + 2147220992;
    int code;
    if ((uint)num <= 65023u)
    {
        code = (ushort)num;
    }
    else
    {
        code = 0;
    }

    return (ushort)code;
}
internal static unsafe void LcOpPluginMainlcodpfactory(LcOpPluginList* list)
{
    RegisterPlugins(list);
}
internal static unsafe void* PlacementAllocate(ulong __unnamed000, void* _Where, bi.__clr_placement_new_t __unnamed002)
{
    return _Where;
}
internal static int HRESULT_FROM_WIN32(uint x)
{
    uint num;
    // Values that are zero or negative as int pass through unchanged. A positive Win32 code keeps
    // its low 16 bits with 0x80070000 or'ed in, so 5 becomes 0x80070005, a negative HRESULT.
    if ((int)x <= 0)
    {
        num = x;
    }
    else
    {
        num = (x & 0xFFFFu) | 2147942400u;
    }

    return (int)num;
}
internal static unsafe int MultiplyUnsignedChecked(uint* piResult, uint iLeft, uint iRight)
{
    // Multiplies in 64 bits so the true product is never lost. Above 4294967295 the method returns
    // a fixed negative HRESULT and leaves *piResult untouched. For example, 65536*65536 = 2^32
    // fails, while 65535*65537 = 4294967295 succeeds and returns 0.
    ulong product = (ulong)iLeft * (ulong)iRight;
    if (product > 4294967295ul)
    {
        return -2147024362;
    }

    *piResult = (uint)product;
    return 0;
}
internal static unsafe void InitCriticalSectionNoop(ATL.CComCriticalSection* self)
{
}
internal static unsafe int InitCriticalSection(ATL.CComCriticalSection* self)
{
    int num = 0;
    // Returns 0 when mhd returns non-zero. When mhd returns zero, GetLastError is mapped to an
    // HRESULT with the same rule as HRESULT_FROM_WIN32.
    if (mhd((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0)
    {
        uint num2 = GetLastError();
        uint num3;
        if ((int)num2 <= 0)
        {
            num3 = num2;
        }
        else
        {
            num3 = (num2 & 0xFFFFu) | 2147942400u;
        }

        num = (int)num3;
    }

    return num;
}
internal static unsafe int DestroyCriticalSection(ATL.CComCriticalSection* self)
{
    // Reports 0 unconditionally, because DeleteCriticalSection returns nothing to check.
    DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
    return 0;
}
internal static unsafe char* CopyBstr(ATL.CComBSTR* self)
{
    // Copies by byte length, so the new BSTR matches the source byte for byte, embedded nulls
    // included. A null source gives null, and the caller owns and must free the returned string.
    char* source = *(char**)self;
    if (source == null)
    {
        return null;
    }

    uint length = SysStringByteLen(source);
    return SysAllocStringByteLen((sbyte*)source, length);
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* self)
{
    return (byte)(*(long*)self == 0L ? 1 : 0) != 0;
}
internal static unsafe int CopyComVariant(ATL.CComVariant* self, tagVARIANT* pSrc)
{
    return VariantCopy((tagVARIANT*)self, pSrc);
}
internal static unsafe void SetNilStringManager(ATL.CNilStringData* self, ATL.IAtlStringMgr* pMgr)
{
    *(ATL.IAtlStringMgr**)self = pMgr;
}
internal static unsafe ATL.CFileTimeSpan* AssignTimeSpan(ATL.CFileTimeSpan* self, ATL.CFileTimeSpan* span)
{
    *(long*)self = *(long*)span;
    return self;
}
internal static int _AfxInitManaged()
{
    return 0;
}
internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* self, CDumpContext* dcSrc)
{
    return self;
}
internal static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* self, ATL.CHandle* h)
{
    // Reads h's handle before zeroing h, so moving a handle onto itself keeps it. Afterward only
    // self holds the handle.
    void* handle = *(void**)h;
    *(long*)h = 0L;
    *(void**)self = handle;
    return self;
}
internal static unsafe void AttachHandle(ATL.CHandle* self, void* h)
{
    *(void**)self = h;
}
internal static unsafe void* DetachHandle(ATL.CHandle* self)
{
    // Hands the handle to the caller and zeroes the field, so self no longer refers to it and the
    // caller takes over closing it.
    void* handle = *(void**)self;
    *(long*)self = 0L;
    return handle;
}
internal static unsafe ATL.CAtlReleaseManagedClassFactories* IdentityReleaseFactories(ATL.CAtlReleaseManagedClassFactories* self)
{
    return self;
}
internal static unsafe void RegisterStringMgrAtexit()
{
    // Registers kzl through _atexit_m so it runs when the exit handlers run.
    _atexit_m((delegate*<void>)(&kzl));
}
internal static unsafe ATL.IAtlStringMgr* AsStringMgrInterface(ATL.CAtlStringMgr* self)
{
    return (ATL.IAtlStringMgr*)self;
}
internal static unsafe ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* InitStaticStringMgr(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* self)
{
    kzt();
    return self;
}
internal static unsafe void* GetStaticInitializerPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* self)
{
    return (void*)self;
}
internal static unsafe void InitStaticStringMgrNoArgs()
{
    kzt();
}
internal static unsafe _variant_t* CopyConstructVariant(_variant_t* self, _variant_t* varSrc)
{
    // VariantInit gives self a valid empty state first, which VariantCopy needs because it clears
    // the destination before copying. A failed copy is raised through _com_issue_error.
    VariantInit((tagVARIANT*)self);
    int num = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
    if (num < 0)
    {
        _com_issue_error(num);
    }

    return self;
}
internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
{
    __ExceptionPtrDestroy((void*)self);
}
internal static unsafe std.yv* CopyConstructYv(std.yv* self, std.yv* other)
{
    return self;
}
}
