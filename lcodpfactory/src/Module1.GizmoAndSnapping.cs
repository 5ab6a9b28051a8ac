using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

partial class Module1
{
    internal static unsafe int* AllocateIntBuffer(std.qe* allocator, ulong _Count)
    {
        // The bound keeps the multiply by 4 below within the range of ulong; larger counts are
        // passed to hvn before any size is computed.
        if (_Count > 4611686018427387903ul)
        {
            hvn();
        }

        ulong _Size = _Count * 4ul;
        void* _Val;
        // 4096 bytes is the switch point: requests of that size or more use hvo, and smaller
        // nonzero ones use @new.
        if (_Size >= 4096ul)
        {
            _Val = hvo(_Size);
        }
        else if (_Size != 0ul)
        {
            _Val = @new(_Size);
        }
        else
        {
            // A zero-byte request yields null rather than a zero-length block.
            _Val = null;
        }

        return (int*)_Val;
    }

    /// <summary>
    /// Copies *value into *_Location through lqd and returns what lqd returns, so the call can be
    /// chained like an assignment.
    /// </summary>
    internal static unsafe LcLUnitVec3f* AssignUnitVec3fResult(LcLUnitVec3f* _Location, LcLUnitVec3f* value)
    {
        return lqd(_Location, value);
    }

    internal static unsafe LcLUnitVec3f** PassThroughUnitVec3fPointerPointer(LcLUnitVec3f** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcLUnitVec3f* PassThroughUnitVec3fPointer(LcLUnitVec3f* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Position counterpart of the unit vector assignment, delegating the copy to lmx.
    /// </summary>
    internal static unsafe LcLPos3f* AssignPos3fResult(LcLPos3f* _Location, LcLPos3f* value)
    {
        return lmx(_Location, value);
    }

    internal static unsafe int* PassThroughIntPointer(int* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the int that value points to into _Location and returns _Location; neither pointer is
    /// checked, so both must be valid.
    /// </summary>
    internal static unsafe int* AssignIntValue(int* _Location, int* value)
    {
        *_Location = *value;
        return _Location;
    }

    /// <summary>
    /// Dereferences once, giving the int pointer stored at _Val.
    /// </summary>
    internal static unsafe int* LoadIntPointer(int** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Byte count for _Count unit vectors at 24 bytes each, so 3 vectors give 72 bytes; counts
    /// above the bound, whose product would not fit in ulong, go to hvn first.
    /// </summary>
    internal static ulong GetUnitVec3fBufferBytes(ulong _Count)
    {
        if (_Count > 768614336404564650ul)
        {
            hvn();
        }

        return _Count * 24ul;
    }

    internal static unsafe LcLUnitVec3f* ReturnUnitVec3fPointer(LcLUnitVec3f* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Builds the slot by copying value with lqd, the same routine the unit vector assignment
    /// helpers use, so constructing a slot and assigning to it behave alike.
    /// </summary>
    internal static unsafe void CopyUnitVec3fIntoSlot(std.qa* allocator, LcLUnitVec3f* _Ptr, LcLUnitVec3f* value)
    {
        lqd(_Ptr, value);
    }

    internal static unsafe LcLUnitVec3f* ForwardUnitVec3fPointer(LcLUnitVec3f* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyUnitVec3fToSlot(std.qa* allocator, LcLUnitVec3f* _Ptr, LcLUnitVec3f* value)
    {
        lqd(_Ptr, value);
    }

    /// <summary>
    /// Position counterpart of the slot copy, done by lmx.
    /// </summary>
    internal static unsafe void CopyPos3fIntoSlot(std.gu* allocator, LcLPos3f* _Ptr, LcLPos3f* value)
    {
        lmx(_Ptr, value);
    }

    internal static unsafe void CopyPos3fToSlot(std.gu* allocator, LcLPos3f* _Ptr, LcLPos3f* value)
    {
        lmx(_Ptr, value);
    }

    internal static unsafe int* ForwardIntPointer(int* _Val)
    {
        return _Val;
    }

    internal static unsafe LcLUnitVec3f* AssignUnitVec3fCopy(LcLUnitVec3f* _Location, LcLUnitVec3f* value)
    {
        return lqd(_Location, value);
    }

    internal static unsafe LcLUnitVec3f* AssignUnitVec3fValue(LcLUnitVec3f* _Location, LcLUnitVec3f* value)
    {
        return lqd(_Location, value);
    }

    internal static unsafe LcLPos3f* AssignPos3fCopy(LcLPos3f* _Location, LcLPos3f* value)
    {
        return lmx(_Location, value);
    }

    internal static unsafe LcLPos3f* AssignPos3fValue(LcLPos3f* _Location, LcLPos3f* value)
    {
        return lmx(_Location, value);
    }

    /// <summary>
    /// Byte count for _Count ints, so 10 ints give 40 bytes; the guard is the one AllocateIntBuffer
    /// uses, so both reject exactly the same counts.
    /// </summary>
    internal static ulong GetIntBufferBytes(ulong _Count)
    {
        if (_Count > 4611686018427387903ul)
        {
            hvn();
        }

        return _Count * 4ul;
    }

    internal static unsafe int* ReturnIntPointer(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reinterprets the pointer as std.qe*; no data moves, so both types must be readable at that
    /// same address.
    /// </summary>
    internal static unsafe std.qe* CastToAllocator(std.qg* allocator)
    {
        return (std.qe*)allocator;
    }

    /// <summary>
    /// Same reinterpretation for a container, letting the container's own address serve as its
    /// allocator.
    /// </summary>
    internal static unsafe std.qe* CastToContainerAllocator(std.NativeBlockEcho* container)
    {
        return (std.qe*)container;
    }

    internal static unsafe void DestroyIntRange(int* _First, int* _Last, std.qe* _Al)
    {
    }

    /// <summary>
    /// Release of the container is handed to imi.
    /// </summary>
    internal static unsafe void ReleaseContainerBase(std.NativeBlockEcho* container)
    {
        imi(container);
    }

    internal static unsafe std.qe* ForwardAllocator(std.qe* allocator)
    {
        return allocator;
    }

    internal static unsafe void InitializeContainerBase(std._Container_base0* container, std._Fake_allocator* fakeAllocator)
    {
    }

    /// <summary>
    /// Returns true for every HUD, so callers never take a not-ready path here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGizmoHudReady(LcFcGizmoHUD* hud)
    {
        return true;
    }

    internal static unsafe void ResetGizmoHud(LcFcGizmoHUD* hud)
    {
    }

    internal static unsafe void ReleaseGizmoHud(LcFcGizmoHUD* hud)
    {
    }

    /// <summary>
    /// Runs jbr on the snap, then frees its 1040 bytes through delete only when bit 0 of flags is
    /// set; with flags 0 the contents are torn down but the memory stays. The same pointer is
    /// returned either way, and after a freeing call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DestroyGripSnap(LcFcGripSnap* snap, uint flags)
    {
        jbr(snap);
        // Only the lowest bit of flags is tested; other bits do not change the outcome.
        if ((flags & 1u) != 0u)
        {
            delete(snap, 1040ul);
        }

        return snap;
    }

    internal static unsafe void SetGripSnapHandlerEnabled(LcFcGripSnapHandler* handler, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
    }

    /// <summary>
    /// Same teardown pattern as DestroyGripSnap: jcf first, then delete of 336 bytes when flags bit
    /// 0 is set.
    /// </summary>
    internal static unsafe void* DestroyGripSnapHandler(LcFcGripSnapHandler* handler, uint flags)
    {
        jcf(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 336ul);
        }

        return handler;
    }

    internal static unsafe void ResetPointFreeDragSnapHandler(LcFcPointFreeDragSnapHandler* handler)
    {
    }

    /// <summary>
    /// Teardown through jck, then delete of 384 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyPointFreeDragSnapHandler(LcFcPointFreeDragSnapHandler* handler, uint flags)
    {
        jck(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 384ul);
        }

        return handler;
    }

    internal static unsafe void ResetPointMoveRefSnapHandler(LcFcPointMoveUsingRefSnapHandler* handler)
    {
    }

    /// <summary>
    /// Assigns through the base handler view, so only what iof copies for LcFcGripSnapHandler is
    /// transferred; handler is returned for chaining.
    /// </summary>
    internal static unsafe LcFcPointMoveUsingRefSnapHandler* AssignPointMoveRefSnapHandler(LcFcPointMoveUsingRefSnapHandler* handler, LcFcPointMoveUsingRefSnapHandler* other)
    {
        iof((LcFcGripSnapHandler*)handler, (LcFcGripSnapHandler*)other);
        return handler;
    }

    /// <summary>
    /// Teardown through jco, then delete of 336 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyPointMoveRefSnapHandler(LcFcPointMoveUsingRefSnapHandler* handler, uint flags)
    {
        jco(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 336ul);
        }

        return handler;
    }

    internal static unsafe void ResetPointFreeRotateSnapHandler(LcFcPointFreeRotateSnapHandler* handler)
    {
    }

    /// <summary>
    /// Teardown through jcs, then delete of 448 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyPointFreeRotateSnapHandler(LcFcPointFreeRotateSnapHandler* handler, uint flags)
    {
        jcs(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 448ul);
        }

        return handler;
    }

    internal static unsafe void ResetLineFreeDragSnapHandler(LcFcLineFreeDragSnapHandler* handler)
    {
    }

    /// <summary>
    /// Teardown through jcx, then delete of 384 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyLineFreeDragSnapHandler(LcFcLineFreeDragSnapHandler* handler, uint flags)
    {
        jcx(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 384ul);
        }

        return handler;
    }

    internal static unsafe void ResetLineMoveAlongRaySnapHandler(LcFcLineMoveAlongRaySnapHandler* handler)
    {
    }

    /// <summary>
    /// Teardown through jdb, then delete of 432 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyLineMoveAlongRaySnapHandler(LcFcLineMoveAlongRaySnapHandler* handler, uint flags)
    {
        jdb(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 432ul);
        }

        return handler;
    }

    internal static unsafe void ResetLineMoveRefGeoSnapHandler(LcFcLineMoveAlongRayRefGeoSnapHandler* handler)
    {
    }

    /// <summary>
    /// Teardown through jdg, then delete of 432 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyLineMoveRefGeoSnapHandler(LcFcLineMoveAlongRayRefGeoSnapHandler* handler, uint flags)
    {
        jdg(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 432ul);
        }

        return handler;
    }

    /// <summary>
    /// Builds a HUD in a freshly allocated 1024-byte block and stores its pointer in the first word
    /// of state, which is where GetGizmoHud reads it back; state itself is returned.
    /// </summary>
    internal static unsafe LcFcGizmoState* InitializeGizmoState(LcFcGizmoState* state)
    {
        var _Val = (LcFcGizmoHUD*)@new(1024ul);
        // The flag is set only after iqc returns, so if iqc exits by exception the finally block
        // frees the 1024 bytes and no half-built HUD is left behind.
        var _Constructed = false;
        LcFcGizmoHUD* hud;
        try
        {
            // When @new yields null, iqc is not called and a null HUD pointer is stored.
            hud = _Val != null ? iqc(_Val) : null;
            _Constructed = true;
        }
        finally
        {
            if (!_Constructed)
            {
                delete(_Val, 1024ul);
            }
        }

        *(LcFcGizmoHUD**)state = hud;
        return state;
    }

    /// <summary>
    /// Lazily creates the shared gizmo state in dae: an 8-byte block whose only word points to a
    /// 1024-byte HUD built by iqc. Later calls return the cached pointer without allocating. If the
    /// 8-byte allocation yields null, dae stays null and the next call tries again.
    /// </summary>
    internal static unsafe LcFcGizmoState* GetGizmoStateInstance()
    {
        if (dae == null)
        {
            var _Val = (LcFcGizmoState*)@new(8ul);
            var _Constructed = false;
            LcFcGizmoState* state;
            try
            {
                if (_Val != null)
                {
                    // Same HUD construction as InitializeGizmoState, inlined so the HUD pointer is
                    // written straight into the new state block.
                    var _HudVal = (LcFcGizmoHUD*)@new(1024ul);
                    var _HudConstructed = false;
                    LcFcGizmoHUD* hud;
                    try
                    {
                        hud = _HudVal != null ? iqc(_HudVal) : null;
                        _HudConstructed = true;
                    }
                    finally
                    {
                        // Frees only the HUD block when iqc fails; the exception then reaches the
                        // outer finally, which frees the 8-byte state block too because
                        // _Constructed is still false.
                        if (!_HudConstructed)
                        {
                            delete(_HudVal, 1024ul);
                        }
                    }

                    *(LcFcGizmoHUD**)_Val = hud;
                    state = _Val;
                }
                else
                {
                    state = null;
                }

                _Constructed = true;
            }
            finally
            {
                if (!_Constructed)
                {
                    delete(_Val, 8ul);
                }
            }

            // dae is assigned only after both blocks are built, so a failed construction never
            // leaves a partly built state cached.
            dae = state;
        }

        return dae;
    }

    /// <summary>
    /// Reads the HUD pointer from the first word of state, the layout written by
    /// InitializeGizmoState and GetGizmoStateInstance; state must be non-null.
    /// </summary>
    internal static unsafe LcFcGizmoHUD* GetGizmoHud(LcFcGizmoState* state)
    {
        return *(LcFcGizmoHUD**)state;
    }

    /// <summary>
    /// Setting the grid transform is handed to ipw.
    /// </summary>
    internal static unsafe void SetGizmoGridTransform(LcFcGizmoState* state, LcLTransform3f* gridTrans)
    {
        ipw(state, gridTrans);
    }

    /// <summary>
    /// Converts strVal with lkk and gives the result to the field through jst; the HUD singleton is
    /// repainted through jtv only when bRepaint is true, so several edits can be made with false
    /// and followed by one repaint.
    /// </summary>
    internal static unsafe void SetEditFieldText(LcFcGizmoHUD* hud, LcFcHeadsUpDisplayEditField* editField, LcUWideString* strVal, [MarshalAs(UnmanagedType.U1)] bool bRepaint)
    {
        jst(editField, lkk(strVal));
        if (bRepaint)
        {
            jtv(GetHeadsUpDisplaySingleton());
        }
    }

    /// <summary>
    /// Returns false without touching dVal or valueStr when value is null or its first UTF-16 unit
    /// is zero. Otherwise value is copied into valueStr by lok and kog parses it into dVal, and
    /// kog's result is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryParseGizmoValue(LcFcGizmoHUD* hud, LcFcUnitUtil.UnitType utype, char* value, double* dVal, LcUWideString* valueStr)
    {
        var parsed = false;
        // The null test comes first so the first character is read only from a string that exists.
        if (value != null && *(ushort*)value != 0)
        {
            lok(valueStr, value);
            parsed = kog(valueStr, dVal);
        }

        return parsed;
    }

    internal static unsafe int HandleEditFieldMessage(LcFcGizmoHUD* hud, tagMSG* pMsg, LcFcHeadsUpDisplayEditField* editingField)
    {
        return 0;
    }

    /// <summary>
    /// Appending is done by irj; ClearHudFields likewise hands clearing to ire.
    /// </summary>
    internal static unsafe void AppendHudField(std.qm* fields, LcFcHeadsUpDisplayField** _Val)
    {
        irj(fields, _Val);
    }

    internal static unsafe void ClearHudFields(std.qm* fields)
    {
        ire(fields);
    }

    /// <summary>
    /// Reinterprets the field list as its allocator; no data moves.
    /// </summary>
    internal static unsafe std.qo* CastToHudFieldAllocator(std.qm* fields)
    {
        return (std.qo*)fields;
    }

    internal static unsafe std.qo* CastHudFieldProxyAllocator(std.qp* proxy)
    {
        return (std.qo*)proxy;
    }

    internal static unsafe void DestroyHudFieldRange(LcFcHeadsUpDisplayField** _First, LcFcHeadsUpDisplayField** _Last, std.qo* _Al)
    {
    }

    internal static unsafe LcFcHeadsUpDisplayField** ForwardHudFieldPointer(LcFcHeadsUpDisplayField** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.qo* ForwardHudFieldAllocator(std.qo* allocator)
    {
        return allocator;
    }

    internal static unsafe LcFcHeadsUpDisplayField** ReturnHudFieldPointer(LcFcHeadsUpDisplayField** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ReplaceHudFieldRange(std.qm* fields, LcFcHeadsUpDisplayField** first, LcFcHeadsUpDisplayField** last)
    {
    }

    /// <summary>
    /// Fixed cap on element count, the same bound AllocateHudFieldBuffer and GetHudFieldBufferBytes
    /// enforce, so a count reported as allowed here never trips their guard.
    /// </summary>
    internal static unsafe ulong GetHudFieldMaxSize(std.qm* fields)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.qo* CastToHudFieldAllocatorBase(std.qm* fields)
    {
        return (std.qo*)fields;
    }

    internal static unsafe ulong GetHudFieldAllocatorMaxSize(std.qo* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.qo* CastToHudFieldAllocatorProxy(std.qp* proxy)
    {
        return (std.qo*)proxy;
    }

    /// <summary>
    /// Copies the 8-byte field pointer as a long, so only the pointer is copied and both slots then
    /// refer to the same field.
    /// </summary>
    internal static unsafe void AssignHudFieldPointer(LcFcHeadsUpDisplayField** _Obj, LcFcHeadsUpDisplayField** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    /// <summary>
    /// Reads the count through _Count and delegates to AllocateHudFieldBuffer, inheriting its size
    /// thresholds and its null result for a zero count.
    /// </summary>
    internal static unsafe LcFcHeadsUpDisplayField** AllocateHudFieldArray(std.qo* _Al, ulong* _Count)
    {
        return AllocateHudFieldBuffer(_Al, *_Count);
    }

    internal static unsafe LcFcHeadsUpDisplayField** ReturnHudFieldArrayPointer(LcFcHeadsUpDisplayField** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Fills the slot by copying the 8-byte pointer, the same way AssignHudFieldPointer does.
    /// </summary>
    internal static unsafe void ConstructHudFieldAt(std.qo* allocator, LcFcHeadsUpDisplayField** _Ptr, LcFcHeadsUpDisplayField** value)
    {
        *(long*)_Ptr = *(long*)value;
    }

    internal static unsafe LcFcHeadsUpDisplayField** LoadHudFieldPointer(LcFcHeadsUpDisplayField*** _It)
    {
        return *_It;
    }

    internal static unsafe void ResetHudFieldStorage(std.qs* storage)
    {
    }

    internal static unsafe LcFcHeadsUpDisplayField** AllocateHudFieldBuffer(std.qo* allocator, ulong _Count)
    {
        // The bound keeps _Count * 8 within ulong; larger counts go to hvn first.
        if (_Count > 2305843009213693951ul)
        {
            hvn();
        }

        ulong _Size = _Count * 8ul;
        void* _Val;
        if (_Size >= 4096ul)
        {
            _Val = hvo(_Size);
        }
        else if (_Size != 0ul)
        {
            _Val = @new(_Size);
        }
        else
        {
            _Val = null;
        }

        return (LcFcHeadsUpDisplayField**)_Val;
    }

    internal static unsafe LcFcHeadsUpDisplayField** ForwardHudFieldArray(LcFcHeadsUpDisplayField** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the pointer value and returns _Location so the call can be chained.
    /// </summary>
    internal static unsafe LcFcHeadsUpDisplayField** AssignHudFieldArray(LcFcHeadsUpDisplayField** _Location, LcFcHeadsUpDisplayField** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    internal static unsafe LcFcHeadsUpDisplayField** LoadHudFieldArrayPointer(LcFcHeadsUpDisplayField*** _Val)
    {
        return *_Val;
    }

    internal static unsafe LcFcHeadsUpDisplayField** ForwardHudFieldArrayPointer(LcFcHeadsUpDisplayField** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// 8 bytes per field pointer, so 5 pointers give 40 bytes; the guard matches
    /// AllocateHudFieldBuffer.
    /// </summary>
    internal static ulong GetHudFieldBufferBytes(ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            hvn();
        }

        return _Count * 8ul;
    }

    /// <summary>
    /// Teardown through iuh, then delete of 10504 bytes when flags bit 0 is set; the pointer is
    /// returned either way.
    /// </summary>
    internal static unsafe void* DestroyGridPlaneControlPoint(LcFcGridPlaneControlPoint* controlPoint, uint flags)
    {
        iuh(controlPoint);
        if ((flags & 1u) != 0u)
        {
            delete(controlPoint, 10504ul);
        }

        return controlPoint;
    }

    /// <summary>
    /// Returns first only when it is strictly smaller; ties and NaN comparisons return second, so
    /// MinDouble(NaN, 1) is 1 while MinDouble(1, NaN) is NaN.
    /// </summary>
    internal static double MinDouble(double first, double second)
    {
        double result;
        if (first < second)
        {
            result = first;
        }
        else
        {
            result = second;
        }

        return result;
    }

    /// <summary>
    /// Returns first only when it is strictly larger; MaxDouble(2, 2) returns second, and a NaN in
    /// either place also falls through to second.
    /// </summary>
    internal static double MaxDouble(double first, double second)
    {
        double result;
        if (first > second)
        {
            result = first;
        }
        else
        {
            result = second;
        }

        return result;
    }

    internal static unsafe void delete(void* memory, void* place, ap.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Placement form: the object lives at _Where and size is not consulted, so the memory belongs
    /// to the caller, which is also why the matching delete overload does nothing.
    /// </summary>
    internal static unsafe void* PlacementAllocate(ulong size, void* _Where, ap.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Compares x, y and z read through lvi with exact equality, stopping at the first mismatch;
    /// with no tolerance, values that differ only in the last bit compare unequal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreUnitVec3fEqual(LcLUnitVec3f* v1, LcLUnitVec3f* v2)
    {
        return lvi(v1, 0) == lvi(v2, 0) && lvi(v1, 1) == lvi(v2, 1) && lvi(v1, 2) == lvi(v2, 2);
    }

    /// <summary>
    /// Exact per-component comparison through the double pointers lna returns, in x, y, z order; a
    /// NaN component makes the result false even when v1 and v2 are the same vector.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreVec3fEqual(LcLVec3f* v1, LcLVec3f* v2)
    {
        double* x = lna(v1, 0);
        if (*x == *lna(v2, 0))
        {
            double* y = lna(v1, 1);
            if (*y == *lna(v2, 1))
            {
                double* z = lna(v1, 2);
                if (*z == *lna(v2, 2))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Converts both positions to LcLVec3f through lnb and reuses AreVec3fEqual, so positions
    /// follow the same exact-match rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArePos3fEqual(LcLPos3f* v1, LcLPos3f* v2)
    {
        LcLVec3f* other = lnb(v2);
        return AreVec3fEqual(lnb(v1), other);
    }

    /// <summary>
    /// Returns the manager held in dol without creating one.
    /// </summary>
    internal static unsafe LcFcGridPlaneManager* GetGridPlaneManager()
    {
        return dol;
    }

    /// <summary>
    /// Treats the first byte of the manager as a flag: any nonzero byte counts as active. The
    /// manager must be non-null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGridPlaneManagerActive(LcFcGridPlaneManager* manager)
    {
        return *(byte*)manager != 0;
    }

    /// <summary>
    /// The current linear unit comes from lzq.
    /// </summary>
    internal static LcOaUnit.Linear GetCurrentLinearUnit()
    {
        return lzq();
    }

    /// <summary>
    /// Gets one factor from lzp for the unit pair and multiplies every coordinate of both points by
    /// it. With a factor of 2, before points (1, 2, 3) and (4, 5, 6) become (2, 4, 6) and (8, 10,
    /// 12). Each coordinate is read through ppd before its output is written through lol, so
    /// passing the same point as before and after still yields the scaled value.
    /// </summary>
    internal static unsafe void ScalePointsBetweenUnits(LcLPos3f* beforePt1, LcLPos3f* beforePt2, LcLPos3f* afterPt1, LcLPos3f* afterPt2, LcOaUnit.Linear beforeType, LcOaUnit.Linear afterType)
    {
        double scale = lzp(beforeType, afterType);
        *lol(afterPt1, 0) = *ppd(beforePt1, 0) * scale;
        double* y1 = ppd(beforePt1, 1);
        *lol(afterPt1, 1) = scale * *y1;
        *lol(afterPt1, 2) = *ppd(beforePt1, 2) * scale;
        *lol(afterPt2, 0) = *ppd(beforePt2, 0) * scale;
        *lol(afterPt2, 1) = *ppd(beforePt2, 1) * scale;
        double* z2 = ppd(beforePt2, 2);
        *lol(afterPt2, 2) = scale * *z2;
    }

    /// <summary>
    /// Returns false without touching cam when the viewer or its navigator is missing; otherwise
    /// copies the navigator's camera, reached through lmn and lmo, into cam with lzd and returns
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryCopyNavigatorView(LcOaViewer* viewer, LcNvCamera* cam)
    {
        if (viewer == null)
        {
            return false;
        }

        LcNvNavigator* navigator = lxp(viewer);
        if (navigator == null)
        {
            return false;
        }

        lzd(cam, lmo(lmn((LcNvNavBase*)navigator)));
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArePos3fNotEqual(LcLPos3f* v1, LcLPos3f* v2)
    {
        LcLVec3f* other = lnb(v2);
        return !AreVec3fEqual(lnb(v1), other);
    }

    internal static unsafe void delete(void* memory, void* place, j.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementAllocate(ulong size, void* _Where, j.__clr_placement_new_t tag)
    {
        return _Where;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGridPlaneToolMouseWheel(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer, uint modifier, int x, int y, ushort wheel, double len, double timeOffset)
    {
        return false;
    }

    /// <summary>
    /// Reports the same capability value, 2, for every viewer.
    /// </summary>
    internal static unsafe uint GetGridPlaneToolCapabilities(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer)
    {
        return 2u;
    }

    internal static unsafe void OnGridPlaneToolActivate(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer)
    {
    }

    internal static unsafe void OnGridPlaneToolDeactivate(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer)
    {
    }

    internal static unsafe void OnGridPlaneToolReset(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGridPlaneToolIdle(LcFcGridPlaneTool* tool, LcOpKernelViewer* viewer, double timeOffset)
    {
        return false;
    }

    internal static unsafe char* GetGridSnapPoint(LcFcGridSnap* snap, int index)
    {
        return null;
    }

    /// <summary>
    /// Reports two dimensions for every snap.
    /// </summary>
    internal static unsafe int GetGridSnapDimensions(LcFcGridSnap* snap)
    {
        return 2;
    }

    /// <summary>
    /// Rounds v to the nearest multiple of g, rounding halves away from zero by working on the
    /// magnitude and restoring the sign afterwards. For v = -3.7 and g = 1, (3.7 + 0.5) / 1 floors
    /// to 4, giving -4; for v = 2.5 and g = 1 the result is 3.
    /// </summary>
    internal static unsafe double SnapToGridStep(LcFcGridSnap* snap, double v, double g)
    {
        // A zero step would make the division below divide by zero, so it is replaced by a tiny
        // positive step.
        if (g == 0.0)
        {
            g = 1.000000013351432e-10;
        }

        double result;
        double snapped = Math.Floor((Math.Abs(v) + g * 0.5) / g) * g;
        if (v < 0)
        {
            result = -snapped;
        }
        else
        {
            result = snapped;
        }

        return result;
    }

    internal static unsafe int GetGridSnapPriority(LcFcGridSnap* snap, LcLPos3f* wp)
    {
        return 1;
    }

    internal static float fabsf(float _X)
    {
        return (float)Math.Abs(_X);
    }

    /// <summary>
    /// The raw block comes from llx.
    /// </summary>
    internal static unsafe void* AllocateRawBlock(ulong size)
    {
        return llx(size);
    }

    /// <summary>
    /// Draws nothing when viewer is null; otherwise isr draws the segment from startPos to endPos
    /// in color, with 2.0 as its last argument.
    /// </summary>
    internal static unsafe void DrawGripSnapLine(LcFcGripSnapHandler* handler, LcOaViewer* viewer, LcLPos3f* startPos, LcLPos3f* endPos, LcLVec3f* color)
    {
        if (viewer != null)
        {
            isr(viewer, startPos, endPos, color, 2.0);
        }
    }

    /// <summary>
    /// Same null guard; isq draws the point in color with 1.5 as its last argument.
    /// </summary>
    internal static unsafe void DrawGripSnapPoint(LcFcGripSnapHandler* handler, LcOaViewer* viewer, LcLPos3f* position, LcLVec3f* color)
    {
        if (viewer != null)
        {
            isq(viewer, position, color, 1.5);
        }
    }

    /// <summary>
    /// Returns the same drag type for every context, mouse position and modifier.
    /// </summary>
    internal static unsafe LcOpDragHandler.DragType GetPointMoveRefDragType(LcFcPointMoveUsingRefSnapHandler* handler, LcOpDragContext* context, LcLPos2f* mouse_pos, uint modifier)
    {
        return (LcOpDragHandler.DragType)2;
    }

    internal static unsafe LcOpDragHandler.DragType GetLineFreeDragType(LcFcLineFreeDragSnapHandler* handler, LcOpDragContext* context, LcLPos2f* mouse_pos, uint modifier)
    {
        return (LcOpDragHandler.DragType)2;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnLineFreeDragDelta(LcFcLineFreeDragSnapHandler* handler, LcOpDragContext* context, LcLPos2f* mouse_pos, LcLTransform3f* delta)
    {
        return true;
    }

    internal static unsafe LcOpDragHandler.DragType GetLineMoveRefGeoDragType(LcFcLineMoveAlongRayRefGeoSnapHandler* handler, LcOpDragContext* context, LcLPos2f* mouse_pos, uint modifier)
    {
        return (LcOpDragHandler.DragType)2;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanSnapToFragment(LcFcGripSnapTargetHandler* target, LcOaFragment* fragment)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGripSnapTargetEnabled(LcFcGripSnapTargetHandler* target)
    {
        return true;
    }

    /// <summary>
    /// Returns the manager held in dww without creating one.
    /// </summary>
    internal static unsafe LcFcGripSnapManager* GetGripSnapManager()
    {
        return dww;
    }

    /// <summary>
    /// Reinterprets the context as LcOglPickFrustumContext so mem can reset it.
    /// </summary>
    internal static unsafe void ResetPickFrustumContext(LcFcPickFrustumContext* context)
    {
        mem((LcOglPickFrustumContext*)context);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointInPickFrustum(LcFcPickFrustumContext* context, LcLPos3f* point)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGripSnapToolMouseDown(LcFcGripSnapTool* tool, LcOpKernelViewer* viewer, uint modifier, ushort button, int x, int y, double timeOffset)
    {
        return false;
    }

    internal static unsafe LcOpInputEnum.Cursor GetGripSnapToolCursor(LcFcGripSnapTool* tool, LcOpKernelViewer* viewer, uint modifier)
    {
        return (LcOpInputEnum.Cursor)13;
    }

    internal static unsafe void OnGripSnapToolActivate(LcFcGripSnapTool* tool, LcOpKernelViewer* viewer)
    {
    }

    internal static unsafe uint GetGripSnapToolCapabilities(LcFcGripSnapTool* tool, LcOpKernelViewer* viewer)
    {
        return 2u;
    }

    /// <summary>
    /// Does nothing when lxw yields no viewer. Otherwise it switches the navigator's projection
    /// only when it differs from the current one, turns camera mode 1 back to 0, and ends by
    /// calling lmp with false.
    /// </summary>
    internal static unsafe void SetGripSnapToolProjection(LcFcGripSnapTool* tool, LcNvCamera.Projection projection)
    {
        LcOwViewer* viewer = lxw();
        if (viewer == null)
        {
            return;
        }

        // The projection is switched only when it differs from the current camera projection.
        if (lxj(lmo(lmn((LcNvNavBase*)mcy(lzv((LcOmViewer*)viewer))))) != projection)
        {
            // When mde reports true for the navigator, mdd is called with tool value 500 before
            // the projection change is applied through mdc.
            if (mde(lmn((LcNvNavBase*)mcy(lzv((LcOmViewer*)viewer)))))
            {
                mdd((LcNvNavBase*)lzu(lzv((LcOmViewer*)viewer)), (LcNvTool.Tool)500);
            }

            mdc((LcNvNavBase*)lzu(lzv((LcOmViewer*)viewer)), projection);
        }

        // The camera-mode check and the final lmp call run whether or not the projection was
        // changed above.
        LcNvViewPoint* viewPoint = lmt((LcNvNavBase*)lzu(lzv((LcOmViewer*)viewer)));
        if (man(mam(viewPoint)) == (LcNvViewer.CameraMode)1)
        {
            mal(mam(viewPoint), (LcNvViewer.CameraMode)0);
        }

        lmp((LcNvNavBase*)lzu(lzv((LcOmViewer*)viewer)), false);
    }

    /// <summary>
    /// Wrapper over Win32 SendMessageW that returns its result unchanged; the call does not return
    /// until the window procedure has handled the message.
    /// </summary>
    internal static unsafe long SendMessage(HWND__* hWnd, uint Msg, ulong wParam, long lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// Teardown through jge, then delete of 16 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyGroundCommandHandler(LcFcGroundCommandHandler* handler, uint flags)
    {
        jge(handler);
        if ((flags & 1u) != 0u)
        {
            delete(handler, 16ul);
        }

        return handler;
    }

    /// <summary>
    /// Teardown through jns, then delete of 712 bytes when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyGroundTool(LcFcGroundTool* tool, uint flags)
    {
        jns(tool);
        if ((flags & 1u) != 0u)
        {
            delete(tool, 712ul);
        }

        return tool;
    }

    /// <summary>
    /// Returns the manager held in eby without creating one.
    /// </summary>
    internal static unsafe LcFcGroundCommandManager* GetGroundCommandManager()
    {
        return eby;
    }

    /// <summary>
    /// Builds an iterator to element _Offset as the begin pointer, the vector's first word, plus 24
    /// bytes per LcLPos3f; offset 3 lands 72 bytes past begin, and the caller must keep _Offset
    /// within the element count.
    /// </summary>
    internal static unsafe std.rv* MakeVectorIteratorAtOffset(std.kq* vector, std.rv* result, ulong _Offset)
    {
        *(long*)result = (long)_Offset * 24L + *(long*)vector;
        return result;
    }

    internal static unsafe std.rv* InitializeVectorIterator(std.rv* iterator, LcLPos3f* position, std._Container_base0* container)
    {
        *(LcLPos3f**)iterator = position;
        return iterator;
    }

    internal static unsafe std.rv* MakeVectorIteratorFromPointer(std.kq* vector, std.rv* result, LcLPos3f* _Ptr)
    {
        *(LcLPos3f**)result = _Ptr;
        return result;
    }

    /// <summary>
    /// Capacities above the bound, whose 24-byte total would not fit in ulong, go to hmr; the
    /// reservation itself is done by jgz.
    /// </summary>
    internal static unsafe void ReserveVectorCapacity(std.kq* vector, ulong _Newcapacity)
    {
        if (_Newcapacity > 768614336404564650ul)
        {
            hmr();
        }

        jgz(vector, _Newcapacity);
    }

    internal static unsafe NativeHandle* ForwardVectorAllocator(std.kq* vector, NativeHandle* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// The vector's first word holds the begin pointer; the end pointer is the second word, 8 bytes
    /// in.
    /// </summary>
    internal static unsafe LcLPos3f* GetVectorBegin(std.kq* vector)
    {
        return *(LcLPos3f**)vector;
    }

    internal static unsafe LcLPos3f* GetVectorBeginPointer(std.kq* vector)
    {
        return *(LcLPos3f**)vector;
    }

    /// <summary>
    /// Element _Pos lies at begin + 24 * _Pos, so _Pos 2 is 48 bytes in; _Pos is not compared with
    /// end, so it must be below the element count.
    /// </summary>
    internal static unsafe LcLPos3f* GetVectorElementAt(std.kq* vector, ulong _Pos)
    {
        return (LcLPos3f*)((long)(_Pos * 24ul) + *(long*)vector);
    }

    internal static unsafe LcLPos3f* GetVectorElementPointer(std.kq* vector, ulong _Pos)
    {
        return (LcLPos3f*)((long)(_Pos * 24ul) + *(long*)vector);
    }

    /// <summary>
    /// End pointer at offset 8; the element count is (end - begin) / 24, so a 72-byte gap means 3
    /// positions.
    /// </summary>
    internal static unsafe LcLPos3f* GetVectorEnd(std.kq* vector)
    {
        return *(LcLPos3f**)((long)vector + 8L);
    }

    internal static unsafe LcLPos3f* GetVectorEndPointer(std.kq* vector)
    {
        return *(LcLPos3f**)((long)vector + 8L);
    }

    /// <summary>
    /// Copies the begin pointer into the iterator.
    /// </summary>
    internal static unsafe std.ru* CopyVectorIteratorState(std.kq* vector, std.ru* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe std.ru* CopyVectorStartTo(std.kq* vector, std.ru* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe std.rv* CopyVectorStartToCursor(std.kq* vector, std.rv* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe LcLPos3f* GetVectorFirstElement(std.kq* vector)
    {
        return *(LcLPos3f**)vector;
    }

    internal static unsafe LcLPos3f* GetVectorFirstElementPointer(std.kq* vector)
    {
        return *(LcLPos3f**)vector;
    }

    /// <summary>
    /// Skips self-assignment so the vector is never copied onto itself; otherwise jis copies _Right
    /// through the base view.
    /// </summary>
    internal static unsafe void AssignVectorFrom(std.kq* vector, std.kq* _Right)
    {
        if (vector != _Right)
        {
            jis((std.jf*)vector, (std.jf*)_Right);
        }
    }

    /// <summary>
    /// Resizing, including filling new slots from *_Val, is done by jjf.
    /// </summary>
    internal static unsafe void ResizeVectorWithValue(std.kq* vector, ulong _Newsize, LcLPos3f* _Val)
    {
        jjf(vector, _Newsize, _Val);
    }

    /// <summary>
    /// jjt performs the insert at _Where and writes the resulting iterator into result, which is
    /// returned.
    /// </summary>
    internal static unsafe std.rv* InsertVectorElement(std.kq* vector, std.rv* result, std.ru _Where, LcLPos3f* _Val)
    {
        jjt(vector, result, _Where, _Val);
        return result;
    }

    /// <summary>
    /// Same contract as InsertVectorElement, carried out by jju.
    /// </summary>
    internal static unsafe std.rv* InsertVectorElementValue(std.kq* vector, std.rv* result, std.ru _Where, LcLPos3f* _Val)
    {
        jju(vector, result, _Where, _Val);
        return result;
    }

    internal static unsafe void PushBackVectorElement(std.kq* vector, LcLPos3f* _Val)
    {
        jjv(vector, _Val);
    }

    internal static unsafe void ClearVectorElements(std.kq* vector)
    {
        jgx(vector);
    }

    /// <summary>
    /// Stores only the element pointer; the container argument is not kept in the iterator.
    /// </summary>
    internal static unsafe std.ru* InitializeVectorIteratorRef(std.ru* cursor, LcLPos3f* _Parg, std._Container_base0* _Pvector)
    {
        *(LcLPos3f**)cursor = _Parg;
        return cursor;
    }

    internal static unsafe LcLPos3f* GetIteratorTarget(std.ry* iterator)
    {
        return *(LcLPos3f**)iterator;
    }

    internal static unsafe NativeHandle* CopyAllocatorInstance(NativeHandle* allocator, NativeHandle* _Al)
    {
        return allocator;
    }

    [SpecialName]
    internal static unsafe NativeHandle* AssignAllocatorOperator(NativeHandle* allocator, NativeHandle* other)
    {
        return allocator;
    }

    internal static unsafe std.sb* CastToStringProxy(std.fn* text)
    {
        return (std.sb*)text;
    }

    internal static unsafe std.sb* ForwardStringBaseAllocator(std.sb* stringBase, std.sb* _Al)
    {
        return stringBase;
    }

    [SpecialName]
    internal static unsafe std.sb* AssignStringBaseOperator(std.sb* stringBase, std.sb* other)
    {
        return stringBase;
    }

    internal static unsafe std.sb* CastToStringDataBase(std.sd* data)
    {
        return (std.sb*)data;
    }

    internal static unsafe std.jf* ForwardProxyIterator(std.jf* _Val)
    {
        return _Val;
    }

    internal static unsafe std.jf* ForwardProxyIteratorPointer(std.jf* _Val)
    {
        return _Val;
    }

    internal static unsafe LcLPos3f* ForwardPos3fPointer(LcLPos3f* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.kq* ForwardVectorReference(std.kq* _Val)
    {
        return _Val;
    }

    internal static unsafe void SwapAllocators(NativeHandle* _Left, NativeHandle* _Right)
    {
    }

    internal static unsafe std.kq* ForwardVectorValue(std.kq* _Val)
    {
        return _Val;
    }

    internal static unsafe void SwapAllocatorInstances(NativeHandle* _Left, NativeHandle* _Right)
    {
    }

    internal static unsafe LcLPos3f* ForwardPos3fValue(LcLPos3f* _Val)
    {
        return _Val;
    }

    internal static unsafe LcLPos3f* LoadPos3fIteratorAtOffset(LcLPos3f** _It, ulong _Off)
    {
        return *_It;
    }

    internal static unsafe void MoveAllocators(NativeHandle* _Left, NativeHandle* _Right)
    {
    }

    internal static unsafe NativeHandle* ForwardAllocatorArg(NativeHandle* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores *_New_val in *_Val and returns the pointer that was there before, so swapping in null
    /// hands the old pointer back to the caller.
    /// </summary>
    internal static unsafe LcLPos3f* ExchangePos3fPointer(LcLPos3f** _Val, void** _New_val)
    {
        LcLPos3f* previous = *_Val;
        *_Val = (LcLPos3f*)*_New_val;
        return previous;
    }

    internal static unsafe std.fn* ForwardStringProxy(std.fn* _Val)
    {
        return _Val;
    }

    internal static unsafe void SwapStringBases(std.sb* _Left, std.sb* _Right)
    {
    }

    internal static unsafe std.rv* ForwardVectorIterator(std.rv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ru* ForwardVectorCursor(std.ru* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps through a temporary, so after the call each slot holds the other's original pointer.
    /// </summary>
    internal static unsafe void SwapPos3fPointers(LcLPos3f** _Left, LcLPos3f** _Right)
    {
        LcLPos3f* previous = *_Left;
        *_Left = *_Right;
        *_Right = previous;
    }

    /// <summary>
    /// Treats the first 8 bytes as a pointer and calls jnh only when it is nonzero, so an empty
    /// holder is left alone.
    /// </summary>
    internal static unsafe void ReleaseSharedBuffer(std.se* buffer)
    {
        ulong pointer = (ulong)*(long*)buffer;
        if (pointer != 0ul)
        {
            jnh(pointer);
        }
    }

    /// <summary>
    /// Same zero test as ReleaseSharedBuffer; a nonzero pointer is passed to jgx instead.
    /// </summary>
    internal static unsafe void ReleaseOwnedBuffer(std.sf* buffer)
    {
        ulong pointer = (ulong)*(long*)buffer;
        if (pointer != 0ul)
        {
            jgx(pointer);
        }
    }

    internal static unsafe NativeHandle* ReturnAllocator(NativeHandle* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Capacities above the bound go to jkt; the reservation itself is done by jku.
    /// </summary>
    internal static unsafe void ReserveStringCapacity(std.fn* text, ulong _Newcapacity)
    {
        if (_Newcapacity > 2305843009213693951ul)
        {
            jkt();
        }

        jku(text, _Newcapacity);
    }

    /// <summary>
    /// Same fixed cap that ReserveStringCapacity checks against, so a capacity reported as allowed
    /// here passes that guard.
    /// </summary>
    internal static unsafe ulong GetStringMaxSize(std.fn* text)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe ulong GetStringBaseMaxSize(std.sb* stringBase)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe LcLPos3f** ForwardPos3fPointerRef(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcLPos3f* LoadPos3fPointer(LcLPos3f** _It)
    {
        return *_It;
    }

    internal static unsafe LcLPos3f* LoadPos3fIteratorTarget(LcLPos3f** _It)
    {
        return *_It;
    }
}
