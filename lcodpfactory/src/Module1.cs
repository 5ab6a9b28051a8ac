/*
 * Static pointer-level helpers that mostly pass straight through to native routines with short
 * names. Release helpers run a cleanup call and then free a fixed-size block only when bit 0 of
 * their flags argument is set. Allocation helpers send requests to the general heap, to the
 * llx/llw block pair, or to arena objects. Several builders allocate raw memory, construct into it
 * inside try/finally so a throwing constructor frees the block, and then store the result in a
 * _bstr_t slot or a pointer vector. The _bstr_t helpers read the wrapper's first 8 bytes as its
 * data pointer, and zero there means empty.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns self without reading other, so nothing is copied between the two objects. The
    /// Forward, Copy and Default helpers for the props types below behave the same way.
    /// </summary>
    internal static unsafe LcFcXMLSerializerUtils* IdentityXmlSerializerUtils(LcFcXMLSerializerUtils* self, LcFcXMLSerializerUtils* other)
    {
        return self;
    }

    internal static unsafe LcFcXMLSerializerUtils* ForwardXmlSerializerUtils(LcFcXMLSerializerUtils* self, LcFcXMLSerializerUtils* other)
    {
        return self;
    }

    /// <summary>
    /// The U1 marshalling makes the bool cross the native boundary as a single byte, not as a
    /// 4-byte value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool XmlNodeIsEmpty(ITS.CXMLNode* self)
    {
        return kpj(self);
    }

    /// <summary>
    /// Runs kpx cleanup first, then frees the 16-byte block only when bit 0 of flags is set. With
    /// flags 0 the object is cleaned up but its memory stays with the caller. self is returned
    /// either way, even after it has been freed.
    /// </summary>
    internal static unsafe void* ReleaseXmlParser(ITS.CXMLParser* self, uint flags)
    {
        kpx(self);
        // Only bit 0 is tested, so flags 3 frees the block just as flags 1 does.
        if ((flags & 1U) != 0U)
        {
            delete((void*)self, 16uL);
        }
        return self;
    }

    internal static unsafe LcFcAnnotationDataTool* IdentityAnnotationDataTool(LcFcAnnotationDataTool* self, LcFcAnnotationDataTool* other)
    {
        return self;
    }

    internal static unsafe LcFcAnnotationDataTool* ForwardAnnotationDataTool(LcFcAnnotationDataTool* self, LcFcAnnotationDataTool* other)
    {
        return self;
    }

    /// <summary>
    /// Returns true if hha reports a match for any attribute of pNode. A null node, or a count of
    /// zero or less, gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NodeHasAttributeOfType(LcOaNode* pNode, byte* type)
    {
        bool found = false;
        int index;
        if (pNode != null)
        {
            int count = llf(pNode);
            index = 0;
            if (0 < count)
            {
                // The loop keeps going after the first match and checks every index. For example,
                // with count 3 and a match only at index 1, found becomes true at index 1 and
                // stays true through index 2.
                do
                {
                    LcOaAttribute* attribute = lle(pNode, index);
                    // Null attribute slots are skipped without affecting found.
                    if (attribute != null)
                    {
                        // found can only change from false to true, so a later non-match never
                        // clears an earlier hit.
                        found = (hha(attribute, type) ? true : found);
                    }
                    index = index + 1;
                }
                while (index < count);
            }
        }
        return found;
    }

    /// <summary>
    /// Checks the lld value of link and of each link reached through llc against the same matrix,
    /// and returns true only when every hgz check succeeds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PathLinkAllMatricesMatch(LcOaPathLink* link, LcLMatrix4f** matrix)
    {
        LcOaPathLink* current;
        bool allMatch = hgz(lld(link), matrix);
        // If the head link fails, the method returns at once and never walks the chain.
        if (!allMatch)
        {
            return false;
        }
        current = llc(link);
        if (current != null)
        {
            // After the head passes there is no early exit: hgz is still called on every remaining
            // link. For example, with links A, B and C where B fails, C is still checked and the
            // result is false.
            do
            {
                bool linkMatch = hgz(lld(current), matrix);
                allMatch = allMatch && linkMatch;
                // The walk ends when llc returns null, so the chain must end in null or this loop
                // never finishes.
                current = llc(current);
            }
            while (current != null);
        }
        return allMatch;
    }

    internal static unsafe void ReleaseXmlNodeArray(ITS.CXMLNodeArray* self)
    {
        hhm((dm*)self);
    }

    /// <summary>
    /// Exchanges the first 8 bytes of the two objects. left's pointer is saved, right's 64-bit
    /// value is written into left, and the saved pointer is written into right. Any bytes after the
    /// first 8 stay where they are.
    /// </summary>
    internal static unsafe void Swap(dl* left, dl* right)
    {
        MSXML2.IXMLDOMDocument* document = *(MSXML2.IXMLDOMDocument**)left;
        *(long*)left = *(long*)right;
        *(MSXML2.IXMLDOMDocument**)right = document;
    }

    internal static unsafe void DumpObjectEmpty(CObject* self, CDumpContext* dc)
    {
    }

    internal static unsafe void ObjectNoOpCleanup(CObject* self)
    {
    }

    /// <summary>
    /// Turns a short read into an exception. When ljo returns fewer bytes than nCount,
    /// AfxThrowArchiveException is raised with cause code 3, so a caller that returns normally has
    /// all nCount bytes in lpBuf.
    /// </summary>
    internal static unsafe void ReadArchiveChecked(CArchive* self, void* lpBuf, uint nCount)
    {
        if (ljo(self, lpBuf, nCount) != nCount)
        {
            AfxThrowArchiveException(3, 0L);
        }
    }

    /// <summary>
    /// Maps a runtime error code to an MFC exception. 0 and 80 are returned unchanged. 12 raises a
    /// memory exception. 22, 34 and every other nonzero code raise an invalid-argument exception,
    /// so the return statement is reached only for 0 and 80.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        if (error != 0 && error != 80)
        {
            switch (error)
            {
            case 12:
            {
                AfxThrowMemoryException();
                break;
            }
            // 22 and 34 share a branch that does the same as default. Every code other than 0, 80
            // and 12 ends up in an invalid-argument exception.
            case 22:
            case 34:
            {
                AfxThrowInvalidArgException();
                break;
            }
            default:
            {
                AfxThrowInvalidArgException();
                break;
            }
            }
        }
        return error;
    }

    /// <summary>
    /// Calls hhv with the destination buffer, its size, the source and the count, then applies the
    /// same code mapping as AfxCrtErrorCheck. The code is not returned, so a normal return means
    /// hhv gave 0 or 80.
    /// </summary>
    internal static unsafe void CopyStringChecked(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        int error = hhv(_S1, _S1max, _S2, _N);
        if (error != 0 && error != 80)
        {
            switch (error)
            {
            case 12:
            {
                AfxThrowMemoryException();
                break;
            }
            case 22:
            case 34:
            {
                AfxThrowInvalidArgException();
                break;
            }
            default:
            {
                AfxThrowInvalidArgException();
                break;
            }
            }
        }
    }

    /// <summary>
    /// Returns _Where unchanged and ignores _Size. No memory is allocated, and the caller must
    /// supply a block large enough for the object built there.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void SerializeObjectEmpty(CObject* self, CArchive* ar)
    {
    }

    internal static unsafe void ObjectEmptyInit(CObject* self)
    {
    }

    internal static unsafe CObject* AsObject(CObject* self)
    {
        return self;
    }

    /// <summary>
    /// Replaces the _bstr_t's contents with a new 24-byte data object built from s. Any existing
    /// data is released through him and its slot is zeroed before the new allocation, so the old
    /// data is gone even if the allocation or the build then fails.
    /// </summary>
    internal static unsafe void AssignBstrFromString(_bstr_t* self, char* s)
    {
        ulong data = (ulong)(*(long*)self);
        if (data != 0)
        {
            him(data);
            *(long*)self = 0L;
        }
        _bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(24uL);
        bool constructed = false;
        _bstr_t.Data_t* result;
        // constructed stays false only when hig throws. In that case the finally block frees the
        // raw 24-byte block and the exception continues upward, and the slot is left at zero.
        try
        {
            if (memory != null)
            {
                result = hig(memory, s, false);
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 24uL);
            }
        }
        *(_bstr_t.Data_t**)self = result;
        // A null result means @new returned null. The slot then stays zero and _com_issue_error is
        // raised with a fixed error code.
        if (result == null)
        {
            _com_issue_error(-2147024882);
        }
    }

    /// <summary>
    /// Always discards the current contents, because it calls AssignBstrFromString with a null
    /// source, and then returns the slot read as a char** of the newly built data object.
    /// </summary>
    internal static unsafe char** GetBstrChars(_bstr_t* self)
    {
        AssignBstrFromString(self, null);
        return *(char***)self;
    }

    /// <summary>
    /// Zeroes the data pointer without releasing what it pointed to. Use FreeBstr when the held
    /// data must be released.
    /// </summary>
    internal static unsafe _bstr_t* ClearBstr(_bstr_t* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe char** CastBstrData(_bstr_t.Data_t* self)
    {
        return (char**)self;
    }

    /// <summary>
    /// Builds a data object from a null source only when the slot is zero. An existing value is
    /// kept and returned as is, unlike GetBstrChars, which always replaces it.
    /// </summary>
    internal static unsafe char** EnsureBstrChars(_bstr_t* self)
    {
        if (*(long*)self == 0L)
        {
            _bstr_t.Data_t* result;
            _bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(24uL);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    result = hig(memory, null, false);
                    constructed = true;
                }
                else
                {
                    result = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 24uL);
                }
            }
            *(_bstr_t.Data_t**)self = result;
            if (result == null)
            {
                _com_issue_error(-2147024882);
            }
        }
        return *(char***)self;
    }

    internal static unsafe void ReleaseBstrData(_bstr_t.Data_t* self)
    {
        hij(self);
    }

    /// <summary>
    /// Runs hij cleanup, then frees the 24-byte block only when bit 0 of flags is set, the same
    /// size AssignBstrFromString allocates.
    /// </summary>
    internal static unsafe void* DeleteBstrData(_bstr_t.Data_t* self, uint flags)
    {
        hij(self);
        if ((flags & 1U) != 0U)
        {
            delete(self, 24uL);
        }
        return self;
    }

    /// <summary>
    /// Releases the data through him and zeroes the slot, so a second call, or a call on an
    /// already-empty _bstr_t, does nothing. FreeBstrCopy below does the same.
    /// </summary>
    internal static unsafe void FreeBstr(_bstr_t* self)
    {
        ulong data = (ulong)(*(long*)self);
        if (data != 0)
        {
            him(data);
            *(long*)self = 0L;
        }
    }

    internal static unsafe void FreeBstrCopy(_bstr_t* self)
    {
        ulong data = (ulong)(*(long*)self);
        if (data != 0)
        {
            him(data);
            *(long*)self = 0L;
        }
    }

    internal static unsafe void* AllocateMemory(ulong sz)
    {
        return @new(sz);
    }

    internal static unsafe void FreeMemory(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// Gets its memory from llx. ReleaseBlock frees it with llw at a fixed 88 bytes, so only blocks
    /// requested with size 88 should be handed back through ReleaseBlock.
    /// </summary>
    internal static unsafe void* AllocateBlock(ulong size)
    {
        return llx(size);
    }

    internal static unsafe void ReleaseBlock(void* p)
    {
        llw(p, 88uL);
    }

    /// <summary>
    /// The size argument is ignored: llv takes only the arena, so the block size is whatever the
    /// arena hands out. The other arena allocators below do the same.
    /// </summary>
    internal static unsafe void* AllocateFromFastArena(ulong size, LcUFastArena* arena)
    {
        return llv(arena);
    }

    internal static unsafe void ReleaseToFastArena(void* ptr, LcUFastArena* arena)
    {
        llu(arena, ptr);
    }

    internal static unsafe void* AllocateFromArena(ulong size, LcUArena* arena)
    {
        return llt(arena);
    }

    /// <summary>
    /// The LcUArena is cast to LcURawArena and freed through the same lls call as
    /// ReleaseToRawArena, while allocation goes through llt and not llr.
    /// </summary>
    internal static unsafe void ReleaseToArena(void* ptr, LcUArena* arena)
    {
        lls((LcURawArena*)arena, ptr);
    }

    internal static unsafe void* AllocateFromRawArena(ulong size, LcURawArena* arena)
    {
        return llr(arena);
    }

    internal static unsafe void ReleaseToRawArena(void* ptr, LcURawArena* arena)
    {
        lls(arena, ptr);
    }

    /// <summary>
    /// Returns ptr and ignores size, matching PlacementNew. The paired ReleaseNoOp frees nothing.
    /// </summary>
    internal static unsafe void* ReturnPointerAlloc(ulong size, void* ptr)
    {
        return ptr;
    }

    internal static unsafe void ReleaseNoOp(void* ptr, void* arena)
    {
    }

    /// <summary>
    /// Passes both objects to lli as LcOpPropertyPlugin2 and returns self. Only what lli handles
    /// through that type is copied.
    /// </summary>
    internal static unsafe LcFcAnnotationPropertyPlugin* CopyAnnotationPropertyPlugin(LcFcAnnotationPropertyPlugin* self, LcFcAnnotationPropertyPlugin* other)
    {
        lli((LcOpPropertyPlugin2*)self, (LcOpPropertyPlugin2*)other);
        return self;
    }

    internal static unsafe void* AllocatePluginBlock(ulong size)
    {
        return llx(size);
    }

    /// <summary>
    /// Frees with a fixed 152 bytes through llw, which matches the llx(152) allocation in
    /// AddFactoryPlugin.
    /// </summary>
    internal static unsafe void ReleasePluginBlock(void* p)
    {
        llw(p, 152uL);
    }

    internal static unsafe void* AllocatePluginFromFastArena(ulong size, LcUFastArena* arena)
    {
        return llv(arena);
    }

    internal static unsafe void ReleasePluginToFastArena(void* ptr, LcUFastArena* arena)
    {
        llu(arena, ptr);
    }

    internal static unsafe void* AllocatePluginFromArena(ulong size, LcUArena* arena)
    {
        return llt(arena);
    }

    internal static unsafe void ReleasePluginToArena(void* ptr, LcUArena* arena)
    {
        lls((LcURawArena*)arena, ptr);
    }

    internal static unsafe void* AllocatePluginFromRawArena(ulong size, LcURawArena* arena)
    {
        return llr(arena);
    }

    internal static unsafe void ReleasePluginToRawArena(void* ptr, LcURawArena* arena)
    {
        lls(arena, ptr);
    }

    internal static unsafe void* ReturnPluginPointer(ulong size, void* ptr)
    {
        return ptr;
    }

    internal static unsafe void ReleasePluginNoOp(void* ptr, void* arena)
    {
    }

    /// <summary>
    /// Allocates 152 bytes with llx and builds the factory plugin in place through hjf, then adds
    /// it to list through llq.
    /// </summary>
    internal static unsafe void AddFactoryPlugin(LcOpPluginList* list)
    {
        LcOdpFactoryPlugin* memory = (LcOdpFactoryPlugin*)llx(152uL);
        bool constructed = false;
        LcOdpFactoryPlugin* plugin;
        try
        {
            if (memory != null)
            {
                plugin = hjf(memory);
                constructed = true;
            }
            else
            {
                plugin = null;
                constructed = true;
            }
        }
        finally
        {
            // If hjf throws, the unwind helper calls ReleasePluginBlock so the raw block goes back
            // through llw at 152 bytes before the exception continues.
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&ReleasePluginBlock, memory);
            }
        }
        llq(list, (LcOpPlugin*)plugin);
    }

    /// <summary>
    /// Runs hyn cleanup, and then frees only when bit 0 of flags is set. Bit 2 (value 4) chooses
    /// the general delete over llw, and both free 152 bytes. For example, flags 1 frees through
    /// llw, flags 5 frees through delete, and flags 4 alone frees nothing.
    /// </summary>
    internal static unsafe void* ReleaseFactoryPlugin(LcOdpFactoryPlugin* self, uint flags)
    {
        hyn(self);
        if ((flags & 1U) != 0U)
        {
            if ((flags & 4U) == 0U)
            {
                llw(self, 152uL);
            }
            else
            {
                delete(self, 152uL);
            }
        }
        return self;
    }

    /// <summary>
    /// Ignores self and writes the static value axm into p_module through lln.
    /// </summary>
    internal static unsafe void GetAnnotationPluginName(LcFcAnnotationPropertyPlugin* self, LcUStringBuffer* p_module)
    {
        lln(p_module, axm);
    }

    /// <summary>
    /// Only prop_vec and path reach hhg. props, attrib, state and self are not used.
    /// </summary>
    internal static unsafe void ApplyAnnotationProperties(LcFcAnnotationPropertyPlugin* self, LcOaPropertyVector* prop_vec, LcOaAttribute.WhichProps props, LcOaAttribute* attrib, LcOaPathLink* path, LcOpState* state)
    {
        hhg(prop_vec, path);
    }

    internal static unsafe void ProcessAnnotationProperty(LcFcAnnotationPropertyPlugin* self, LcUWideStringBuffer* name, LcOaAttribute* attrib, LcOaPathLink* path, LcOpState* state)
    {
    }

    internal static unsafe void NotifyAppendUndo(LcFcAppendEx* self, LcOpElementClass* el_data, int undo_flags, LcOpState.Access access)
    {
    }

    internal static unsafe LcFcAppendProps* AppendPropsDefault(LcFcAppendProps* self)
    {
        return self;
    }

    internal static unsafe LcFcAppendProps* CopyAppendProps(LcFcAppendProps* self, LcFcAppendProps* other)
    {
        return self;
    }

    internal static unsafe LcFcAppendProps* ForwardAppendProps(LcFcAppendProps* self, LcFcAppendProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGripSnapProps* GripSnapPropsDefault(LcFcGripSnapProps* self)
    {
        return self;
    }

    internal static unsafe LcFcGripSnapProps* CopyGripSnapProps(LcFcGripSnapProps* self, LcFcGripSnapProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGripSnapProps* ForwardGripSnapProps(LcFcGripSnapProps* self, LcFcGripSnapProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFloorProps* FloorPropsDefault(LcFcFloorProps* self)
    {
        return self;
    }

    internal static unsafe LcFcFloorProps* CopyFloorProps(LcFcFloorProps* self, LcFcFloorProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFloorProps* ForwardFloorProps(LcFcFloorProps* self, LcFcFloorProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGridProps* GridPropsDefault(LcFcGridProps* self)
    {
        return self;
    }

    internal static unsafe LcFcGridProps* CopyGridProps(LcFcGridProps* self, LcFcGridProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGridProps* ForwardGridProps(LcFcGridProps* self, LcFcGridProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGroundToolProps* GroundToolPropsDefault(LcFcGroundToolProps* self)
    {
        return self;
    }

    internal static unsafe LcFcGroundToolProps* CopyGroundToolProps(LcFcGroundToolProps* self, LcFcGroundToolProps* other)
    {
        return self;
    }

    internal static unsafe LcFcGroundToolProps* ForwardGroundToolProps(LcFcGroundToolProps* self, LcFcGroundToolProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFactoryLayoutProps* FactoryLayoutPropsDefault(LcFcFactoryLayoutProps* self)
    {
        return self;
    }

    internal static unsafe LcFcFactoryLayoutProps* CopyFactoryLayoutProps(LcFcFactoryLayoutProps* self, LcFcFactoryLayoutProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFactoryLayoutProps* ForwardFactoryLayoutProps(LcFcFactoryLayoutProps* self, LcFcFactoryLayoutProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFactoryGlobalProps* FactoryGlobalPropsDefault(LcFcFactoryGlobalProps* self)
    {
        return self;
    }

    internal static unsafe LcFcFactoryGlobalProps* CopyFactoryGlobalProps(LcFcFactoryGlobalProps* self, LcFcFactoryGlobalProps* other)
    {
        return self;
    }

    internal static unsafe LcFcFactoryGlobalProps* ForwardFactoryGlobalProps(LcFcFactoryGlobalProps* self, LcFcFactoryGlobalProps* other)
    {
        return self;
    }

    internal static unsafe void NotifyAppendParts(LcFcAppendEx* self, int parts, LcOpState.Access access)
    {
    }

    internal static unsafe kp* AssignKp(kp* self, kp* other)
    {
        return self;
    }

    /// <summary>
    /// Returns null for every index, while GetOsnapCount reports 1.
    /// </summary>
    internal static unsafe char* GetOsnapName(LcFcOsnap* self, int index)
    {
        return null;
    }

    internal static int GetOsnapCount(LcFcOsnap* self)
    {
        return 1;
    }

    /// <summary>
    /// Works on the first 32-bit word of self. SetFlags ORs mask into it and ClearFlags ANDs it
    /// with the complement of mask, so bits outside mask never change.
    /// </summary>
    internal static unsafe void SetFlags(LcFcFlagHelper* self, uint mask)
    {
        *(int*)self |= (int)mask;
    }

    internal static unsafe void ClearFlags(LcFcFlagHelper* self, uint mask)
    {
        *(int*)self &= (int)(~mask);
    }

    /// <summary>
    /// True when any bit of mask is set, not only when all of them are. For example, flags 0b0101
    /// with mask 0b0110 gives true through the shared bit 0b0100, and mask 0 always gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasFlags(LcFcFlagHelper* self, uint mask)
    {
        return (*(int*)self & (int)mask) != 0;
    }

    internal static unsafe ILcFcOsnapManager* ForwardOsnapManager(ILcFcOsnapManager* self, ILcFcOsnapManager* other)
    {
        return self;
    }

    /// <summary>
    /// Runs kbq cleanup, then frees an 8-byte block only when bit 0 of flags is set. self is
    /// returned either way.
    /// </summary>
    internal static unsafe void* ReleaseOsnapManager(ILcFcOsnapManager* self, uint flags)
    {
        kbq(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self, 8uL);
        }
        return self;
    }

    /// <summary>
    /// Casts self to std.kq and appends pt through hml, the same call PushBackPoint makes. This
    /// treats the start of the hit mesh as that std.kq.
    /// </summary>
    internal static unsafe void SetOsnapHitPoint(LcFcOsnapHitMesh* self, LcLPos3f* pt)
    {
        hml((std.kq*)self, pt);
    }

    internal static unsafe char* GetBBSnapName(LcFcBBSnap* self, int index)
    {
        return null;
    }

    /// <summary>
    /// A fixed count of 5, while GetBBSnapName returns null for every index.
    /// </summary>
    internal static int GetBBSnapCount(LcFcBBSnap* self)
    {
        return 5;
    }

    /// <summary>
    /// Runs kcl cleanup, and then frees 32 bytes only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* ReleaseOsnapMarker(LcFcOsnapMarker* self, uint flags)
    {
        kcl(self);
        if ((flags & 1U) != 0U)
        {
            delete(self, 32uL);
        }
        return self;
    }

    internal static unsafe void PushBackPoint(std.kq* self, LcLPos3f* _Val)
    {
        hml(self, _Val);
    }

    internal static unsafe LcLPos3f* ForwardPoint(LcLPos3f* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeHandle* CastToPointIterator(std.kq* self)
    {
        return (NativeHandle*)self;
    }

    internal static unsafe void NoOpPointRange(std.kq* self, LcLPos3f* first, LcLPos3f* last)
    {
    }

    /// <summary>
    /// The fixed limit, multiplied by the 24-byte point size used in AllocatePoints, gives
    /// 18446744073709551600, just under 2^64. Any count up to this value therefore keeps count * 24
    /// from overflowing. MaxAllocatorSize and MaxAllocatorCount return the same value.
    /// </summary>
    internal static unsafe ulong MaxPointCount(std.kq* self)
    {
        return 768614336404564650uL;
    }

    /// <summary>
    /// Frees n * 24 bytes through llw, so n must equal the count passed to AllocatePoints for this
    /// block. For example, 4 points give 96 bytes.
    /// </summary>
    internal static unsafe void DeallocatePoints(NativeHandle* self, LcLPos3f* p, ulong n)
    {
        llw((void*)p, n * 24uL);
    }

    internal static unsafe NativeHandle* CastToAllocator(std.kt* self)
    {
        return (NativeHandle*)self;
    }

    internal static unsafe NativeHandle* ForwardPointCast(std.kq* self)
    {
        return (NativeHandle*)self;
    }

    internal static unsafe ulong MaxAllocatorSize(NativeHandle* _Al)
    {
        return 768614336404564650uL;
    }

    internal static unsafe NativeHandle* ForwardAllocatorCast(std.kt* self)
    {
        return (NativeHandle*)self;
    }

    internal static unsafe ulong MaxAllocatorCount(NativeHandle* self)
    {
        return 768614336404564650uL;
    }

    internal static unsafe LcLPos3f* ReturnPointPtr(LcLPos3f* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ConstructPoint(NativeHandle* _Al, LcLPos3f* _Ptr, LcLPos3f* value)
    {
        lmx(_Ptr, value);
    }

    /// <summary>
    /// Reads the count through the pointer and allocates count * 24 bytes through llx. For example,
    /// *_Count of 10 requests 240 bytes. Counts above MaxPointCount would overflow the product.
    /// </summary>
    internal static unsafe LcLPos3f* AllocatePoints(NativeHandle* _Al, ulong* _Count)
    {
        return (LcLPos3f*)llx((ulong)(*(long*)_Count * 24L));
    }

    internal static unsafe LcLPos3f* DerefPointIterator(LcLPos3f** _It)
    {
        return *_It;
    }

    internal static unsafe LcLPos3f* DerefPointEnd(LcLPos3f** _Se)
    {
        return *_Se;
    }

    internal static unsafe LcLPos3f* DerefPointIteratorCopy(LcLPos3f** _It)
    {
        return *_It;
    }

    /// <summary>
    /// The hint argument is ignored, and the size is n * 24 bytes from llx, the same as
    /// AllocatePoints.
    /// </summary>
    internal static unsafe LcLPos3f* AllocatePointsHinted(NativeHandle* self, ulong n, void* dont_use)
    {
        return (LcLPos3f*)llx(n * 24ul);
    }

    internal static unsafe void ConstructPointValue(NativeHandle* self, LcLPos3f* p, LcLPos3f* val)
    {
        lmx(p, val);
    }

    internal static unsafe LcLPos3f** ForwardPointIterator(LcLPos3f** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcLPos3f* ForwardPointRef(LcLPos3f* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Runs loc on the point in place without freeing its memory. Storage is released separately
    /// through DeallocatePoints.
    /// </summary>
    internal static unsafe void DestroyPoint(NativeHandle* _Al, LcLPos3f* _Ptr)
    {
        loc(_Ptr);
    }

    internal static unsafe void DestroyPointNoAlloc(NativeHandle* self, LcLPos3f* p)
    {
        loc(p);
    }

    internal static unsafe LcLPos3f* ForwardPointValue(LcLPos3f* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructPointAt(NativeHandle* _Al, LcLPos3f* _Ptr, LcLPos3f* value)
    {
        lmx(_Ptr, value);
    }

    internal static unsafe LcLPos3f* ForwardPointAlt(LcLPos3f* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructPointAlt(NativeHandle* _Al, LcLPos3f* _Ptr, LcLPos3f* value)
    {
        lmx(_Ptr, value);
    }

    /// <summary>
    /// Runs loc, and then frees the 24-byte point only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* ReleasePoint(LcLPos3f* self, uint flags)
    {
        loc(self);
        if ((flags & 1U) != 0U)
        {
            delete(self, 24uL);
        }
        return self;
    }

    /// <summary>
    /// Returns 2^63 - 1, which is 9223372036854775807.
    /// </summary>
    internal static long MaxInt64()
    {
        return 0x7FFFFFFFFFFFFFFFL;
    }

    internal static unsafe ulong* MaxOfPointers(ulong* _Left, ulong* _Right)
    {
        return *_Right >= *_Left ? _Left : _Right;
    }

    internal static unsafe void NoOpContainerBase(std._Container_base0* _Cont)
    {
    }

    internal static unsafe ILcFcCoordTranslator* ForwardCoordTranslator(ILcFcCoordTranslator* self, ILcFcCoordTranslator* other)
    {
        return self;
    }

    /// <summary>
    /// Runs isz cleanup, and then frees the 96-byte block only when bit 0 of flags is set. 96 bytes
    /// is the size that InsertUcsCopyAt and PushUcsCopy allocate.
    /// </summary>
    internal static unsafe void* ReleaseUcs(LcFcUCS* self, uint flags)
    {
        isz(self);
        if ((flags & 1U) != 0U)
        {
            delete(self, 96uL);
        }
        return self;
    }

    /// <summary>
    /// Calls how with a null source. how is the same routine that InsertGridPlaneCopyAt uses to
    /// build a copy from an existing plane.
    /// </summary>
    internal static unsafe void ResetGridPlane(LcFcGridPlane* self)
    {
        how(self, null);
    }

    /// <summary>
    /// Runs iun cleanup, and then frees 408 bytes only when bit 0 of flags is set. 408 bytes
    /// matches the grid plane copy allocations below.
    /// </summary>
    internal static unsafe void* ReleaseGridPlane(LcFcGridPlane* self, uint flags)
    {
        iun(self);
        if ((flags & 1U) != 0U)
        {
            delete(self, 408uL);
        }
        return self;
    }

    internal static unsafe int GetElementClassCount()
    {
        return lpv(bjq);
    }

    /// <summary>
    /// Sends the point's component storage, taken from ppl, to lpu with a fixed count of 3. The
    /// stream is returned so calls can be chained.
    /// </summary>
    internal static unsafe LcUWriteStream* WritePoint(LcUWriteStream* str, LcLPos3f* v)
    {
        lpu(str, ppl(v), 3);
        return str;
    }

    /// <summary>
    /// The mirror of WritePoint: lpt fills the storage from lps with 3 values, and the stream is
    /// returned for chaining.
    /// </summary>
    internal static unsafe LcUReadStream* ReadPoint(LcUReadStream* str, LcLPos3f* v)
    {
        lpt(str, lps(v), 3);
        return str;
    }

    /// <summary>
    /// Ignores self and returns the same static bjq as GetDefaultElementClass, so every drag-grid
    /// element reports one class.
    /// </summary>
    internal static unsafe LcOpElementClass* GetDragGridElementClass(LcFcDragGridElement* self)
    {
        return bjq;
    }

    internal static unsafe LcOpElementClass* GetDefaultElementClass()
    {
        return bjq;
    }

    internal static unsafe void NoOpDragGridElement(LcFcDragGridElement* self, LcOpElement* p)
    {
    }

    internal static unsafe void ClearUcsVector(mv* self)
    {
        lpl((LcUVoidPtrVector*)self);
    }

    /// <summary>
    /// Gets two pointers from the vector, lpd's first and then lpb's, and passes lpb's result then
    /// lpd's result to hqn as the range to process.
    /// </summary>
    internal static unsafe void ReleaseUcsVector(mv* self)
    {
        void** end = lpd((LcUVoidPtrVector*)self);
        void** begin = lpb((LcUVoidPtrVector*)self);
        hqn(self, (LcFcUCS**)begin, (LcFcUCS**)end);
    }

    /// <summary>
    /// Reads the pointer at position before loo touches the vector, so the value returned is the
    /// one that held that slot on entry.
    /// </summary>
    internal static unsafe LcFcUCS* TakeUcsAt(mv* self, LcFcUCS** position)
    {
        LcFcUCS* result = *position;
        loo((LcUVoidPtrVector*)self, (void**)position);
        return result;
    }

    internal static unsafe void ClearUcsVectorItems(mv* self)
    {
        lpk((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** InsertUcsAt(mv* self, LcFcUCS** position, LcFcUCS* x)
    {
        return (LcFcUCS**)lpj((LcUVoidPtrVector*)self, (void**)position, x);
    }

    /// <summary>
    /// Copies x into a new 96-byte block through hof and inserts the copy, not x, so the vector
    /// holds its own object and x stays with the caller. If hof throws, the block is deleted and
    /// nothing is inserted.
    /// </summary>
    internal static unsafe LcFcUCS** InsertUcsCopyAt(mv* self, LcFcUCS** position, LcFcUCS* x)
    {
        LcFcUCS* memory = (LcFcUCS*)@new(96uL);
        bool constructed = false;
        LcFcUCS* copy;
        try
        {
            if (memory != null)
            {
                copy = hof(memory, x);
                constructed = true;
            }
            else
            {
                copy = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 96uL);
            }
        }
        return (LcFcUCS**)lpj((LcUVoidPtrVector*)self, (void**)position, copy);
    }

    internal static unsafe void AppendUcsVector(mv* self, mv* x)
    {
        lpi((LcUVoidPtrVector*)self, (LcUVoidPtrVector*)x);
    }

    internal static unsafe void PushUcs(mv* self, LcFcUCS* x)
    {
        lph((LcUVoidPtrVector*)self, x);
    }

    /// <summary>
    /// Same copy-then-store pattern as InsertUcsCopyAt, but the copy is appended through lph.
    /// </summary>
    internal static unsafe void PushUcsCopy(mv* self, LcFcUCS* x)
    {
        LcFcUCS* memory = (LcFcUCS*)@new(96uL);
        bool constructed = false;
        LcFcUCS* copy;
        try
        {
            if (memory != null)
            {
                copy = hof(memory, x);
                constructed = true;
            }
            else
            {
                copy = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 96uL);
            }
        }
        lph((LcUVoidPtrVector*)self, copy);
    }

    internal static unsafe void ReserveUcs(mv* self, int n)
    {
        lpg((LcUVoidPtrVector*)self, n);
    }

    internal static unsafe LcUVoidPtrVector* CastToUcsVector(mv* self)
    {
        return (LcUVoidPtrVector*)self;
    }

    internal static unsafe mw* CastToUcsVectorAlt(mv* self)
    {
        return (mw*)self;
    }

    internal static unsafe int FindUcs(mv* self, LcFcUCS* to_find)
    {
        return lpf((LcUVoidPtrVector*)self, to_find);
    }

    internal static unsafe LcFcUCS** GetUcsData(mv* self)
    {
        return (LcFcUCS**)ppk((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsDataAlt(mv* self)
    {
        return (LcFcUCS**)lpe((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsCapacityData(mv* self)
    {
        return (LcFcUCS**)ppi((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsBeginAlt(mv* self)
    {
        return (LcFcUCS**)lpc((LcUVoidPtrVector*)self);
    }

    /// <summary>
    /// GetUcsAt and GetUcsAtAlt return the address of slot n through ppg and lpa. GetUcsElementAt
    /// dereferences lpa's slot to get the pointer itself.
    /// </summary>
    internal static unsafe LcFcUCS** GetUcsAt(mv* self, int n)
    {
        return (LcFcUCS**)ppg((LcUVoidPtrVector*)self, n);
    }

    internal static unsafe LcFcUCS** GetUcsAtAlt(mv* self, int n)
    {
        return (LcFcUCS**)lpa((LcUVoidPtrVector*)self, n);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUcsVectorEmpty(mv* self)
    {
        return loz((LcUVoidPtrVector*)self);
    }

    internal static unsafe int GetUcsSize(mv* self)
    {
        return loy((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsEndData(mv* self)
    {
        return (LcFcUCS**)ppj((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsEndAlt(mv* self)
    {
        return (LcFcUCS**)lpd((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsLastData(mv* self)
    {
        return (LcFcUCS**)pph((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsLastAlt(mv* self)
    {
        return (LcFcUCS**)lpb((LcUVoidPtrVector*)self);
    }

    internal static unsafe void ShrinkUcsVector(mv* self)
    {
        lox((LcUVoidPtrVector*)self);
    }

    /// <summary>
    /// True when lov and lou return the same pointer. These are the two values that
    /// GetUcsCapacityPtr and GetUcsEndPtr expose.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUcsVectorFull(mv* self)
    {
        return lov((LcUVoidPtrVector*)self) == lou((LcUVoidPtrVector*)self);
    }

    internal static unsafe ulong GetUcsMaxSize(mv* self)
    {
        return low((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsEndPtr(mv* self)
    {
        return (LcFcUCS**)lou((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsBeginPtr(mv* self)
    {
        return (LcFcUCS**)ppf((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsEndPtrAlt(mv* self)
    {
        return (LcFcUCS**)lot((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsCapacityPtr(mv* self)
    {
        return (LcFcUCS**)lov((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsTailPtr(mv* self)
    {
        return (LcFcUCS**)ppe((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsTailPtrAlt(mv* self)
    {
        return (LcFcUCS**)los((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsLimitPtr(mv* self)
    {
        return (LcFcUCS**)lov((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsLimitPtrAlt(mv* self)
    {
        return (LcFcUCS**)los((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsReservePtr(mv* self)
    {
        return (LcFcUCS**)lov((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcUCS** GetUcsReservePtrAlt(mv* self)
    {
        return (LcFcUCS**)los((LcUVoidPtrVector*)self);
    }

    internal static unsafe mv* ClearUcsVectorRef(mv* self)
    {
        loq((LcUVoidPtrVector*)self);
        return self;
    }

    internal static unsafe void NoOpArenaRelease(void* ptr, void* arena)
    {
    }

    internal static unsafe void* ReturnArenaPtr(ulong size, void* ptr)
    {
        return ptr;
    }

    internal static unsafe void ReleaseArenaRaw(void* ptr, LcURawArena* arena)
    {
        lls(arena, ptr);
    }

    internal static unsafe void* AllocateArenaRaw(ulong size, LcURawArena* arena)
    {
        return llr(arena);
    }

    internal static unsafe void ReleaseArena(void* ptr, LcUArena* arena)
    {
        lls((LcURawArena*)arena, ptr);
    }

    internal static unsafe void* AllocateArena(ulong size, LcUArena* arena)
    {
        return llt(arena);
    }

    internal static unsafe void ReleaseFastArena(void* ptr, LcUFastArena* arena)
    {
        llu(arena, ptr);
    }

    internal static unsafe void* AllocateFastArena(ulong size, LcUFastArena* arena)
    {
        return llv(arena);
    }

    /// <summary>
    /// Frees with a fixed 24 bytes through llw, so only blocks requested from AllocateArenaBlock
    /// with size 24 should be released here.
    /// </summary>
    internal static unsafe void ReleaseArenaBlock(void* p)
    {
        llw(p, 24uL);
    }

    internal static unsafe void* AllocateArenaBlock(ulong size)
    {
        return llx(size);
    }

    internal static unsafe LcFcUCS* GetUcsElementAt(mv* self, int n)
    {
        return *(LcFcUCS**)lpa((LcUVoidPtrVector*)self, n);
    }

    internal static int GetUcsCount(mv* self)
    {
        return lop((LcUVoidPtrVector*)self);
    }

    internal static unsafe void ClearGridPlaneVector(mx* self)
    {
        lpl((LcUVoidPtrVector*)self);
    }

    /// <summary>
    /// Same range handling as ReleaseUcsVector, but the pointers are passed to hsi and typed as
    /// grid planes.
    /// </summary>
    internal static unsafe void ReleaseGridPlaneVector(mx* self)
    {
        void** end = lpd((LcUVoidPtrVector*)self);
        void** begin = lpb((LcUVoidPtrVector*)self);
        hsi(self, (LcFcGridPlane**)begin, (LcFcGridPlane**)end);
    }

    /// <summary>
    /// The slot is read before loo runs, so the returned pointer is the one at position on entry.
    /// </summary>
    internal static unsafe LcFcGridPlane* TakeGridPlaneAt(mx* self, LcFcGridPlane** position)
    {
        LcFcGridPlane* result = *position;
        loo((LcUVoidPtrVector*)self, (void**)position);
        return result;
    }

    internal static unsafe void ClearGridPlaneItems(mx* self)
    {
        lpk((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcGridPlane** InsertGridPlaneAt(mx* self, LcFcGridPlane** position, LcFcGridPlane* x)
    {
        return (LcFcGridPlane**)lpj((LcUVoidPtrVector*)self, (void**)position, x);
    }

    /// <summary>
    /// Copies x into a new 408-byte block through how and inserts that copy. If how throws, the
    /// block is deleted and the exception continues without touching the vector.
    /// </summary>
    internal static unsafe LcFcGridPlane** InsertGridPlaneCopyAt(mx* self, LcFcGridPlane** position, LcFcGridPlane* x)
    {
        LcFcGridPlane* memory = (LcFcGridPlane*)@new(408uL);
        bool constructed = false;
        LcFcGridPlane* copy;
        try
        {
            if (memory != null)
            {
                copy = how(memory, x);
                constructed = true;
            }
            else
            {
                copy = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 408uL);
            }
        }
        return (LcFcGridPlane**)lpj((LcUVoidPtrVector*)self, (void**)position, copy);
    }

    internal static unsafe void AppendGridPlaneVector(mx* self, mx* x)
    {
        lpi((LcUVoidPtrVector*)self, (LcUVoidPtrVector*)x);
    }

    internal static unsafe void PushGridPlane(mx* self, LcFcGridPlane* x)
    {
        lph((LcUVoidPtrVector*)self, x);
    }

    /// <summary>
    /// Appends a 408-byte copy of x through lph. x remains the caller's, and a throwing copy frees
    /// the block before the exception continues.
    /// </summary>
    internal static unsafe void PushGridPlaneCopy(mx* self, LcFcGridPlane* x)
    {
        LcFcGridPlane* memory = (LcFcGridPlane*)@new(408uL);
        bool constructed = false;
        LcFcGridPlane* copy;
        try
        {
            if (memory != null)
            {
                copy = how(memory, x);
                constructed = true;
            }
            else
            {
                copy = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 408uL);
            }
        }
        lph((LcUVoidPtrVector*)self, copy);
    }

    internal static unsafe void ReserveGridPlanes(mx* self, int n)
    {
        lpg((LcUVoidPtrVector*)self, n);
    }

    internal static unsafe LcUVoidPtrVector* CastToGridPlaneVector(mx* self)
    {
        return (LcUVoidPtrVector*)self;
    }

    internal static unsafe my* CastToGridPlaneVectorAlt(mx* self)
    {
        return (my*)self;
    }

    /// <summary>
    /// The search is done by lpf on the vector as LcUVoidPtrVector, matching on the pointer
    /// to_find.
    /// </summary>
    internal static unsafe int FindGridPlane(mx* self, LcFcGridPlane* to_find)
    {
        return lpf((LcUVoidPtrVector*)self, to_find);
    }

    internal static unsafe LcFcGridPlane** GetGridPlaneData(mx* self)
    {
        return (LcFcGridPlane**)ppk((LcUVoidPtrVector*)self);
    }

    internal static unsafe LcFcGridPlane** GetGridPlaneDataAlt(mx* self)
    {
        return (LcFcGridPlane**)lpe((LcUVoidPtrVector*)self);
    }
}
