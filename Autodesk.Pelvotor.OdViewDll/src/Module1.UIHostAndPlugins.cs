/*
 * Forwards viewer and document callbacks to host services, and supplies small helpers that manage
 * single owned pointers and allocate plugin pointer arrays. A selection request arrives with host
 * flag bits, which kas remaps before kat passes them to nki along with the viewer's operation
 * state, and kat then gives keyboard focus back to the viewer window. Document callbacks send
 * render progress, status text and statistics updates to StatsCollector and StatusBar. Each handle
 * keeps its pointer in its first word: reset writes null, release hands the pointer out and clears
 * the slot, and replace installs the new pointer before freeing the old one. The three plugin
 * array allocators cap counts at 2^61−1 so the byte size never overflows.
 */
using Autodesk.Pelvotor.OdViewDll;

internal partial class Module1
{
    /// <summary>
    /// Remaps host flag bits to the bit layout nki expects: bit 4 becomes 1, bit 8 becomes 4, and
    /// bit 32 becomes 2. All other bits are dropped. For example, 44 (4+8+32) maps to 7, and 12
    /// (4+8) maps to 5.
    /// </summary>
    internal static uint kas(uint nFlags)
    {
        uint num = 0u;
        if ((nFlags & 4u) != 0u)
            num |= 1u;
        if ((nFlags & 8u) > 0u)
            num |= 4u;
        if ((nFlags & 32u) > 0u)
            num |= 2u;
        return num;
    }

    /// <summary>
    /// Reads the behaviour type and the current viewer first, so that nki receives the viewer's
    /// operation state (taken through myh) together with the remapped flags. SetFocus runs whether
    /// or not nki succeeds, and the viewer window from nja gets focus back before the result is
    /// returned.
    /// </summary>
    internal static unsafe bool kat(LcOaFragment* frag, bool context_op, int nFlags)
    {
        // Read before the operation starts, so the behaviour in force at call time is the one
        // passed to nki.
        LcOpSelectProps.BehaviourType behaviourType = nka();
        LcOwViewer* viewer = mzl();
        // The flags are converted here because nki takes the remapped layout, not the raw host
        // bits.
        uint nFlags2 = kas((uint)nFlags);
        bool result = nki((LcOpState*)myh((LcOmWin32KernelViewerEx*)viewer), frag, context_op, nFlags2, behaviourType);
        SetFocus(nja(viewer));
        return result;
    }

    /// <summary>
    /// The host argument is ignored; the kernel comes from nlw.
    /// </summary>
    internal static unsafe LcOpKernel* kau(UIHost* host)
    {
        return (LcOpKernel*)nlw();
    }

    internal static unsafe void kav(UIHost* host)
    {
        EnableRecentFiles();
    }

    internal static unsafe void kaw(UIHost* host)
    {
        DisableRecentFiles();
    }

    /// <summary>
    /// Allocates 464 bytes and constructs a DocState in place through kax. If allocation returned
    /// null, the result is null and kax is not called.
    /// </summary>
    internal static unsafe CObject* kbb()
    {
        DocState* memory = (DocState*)@new(464ul);
        DocState* docState;
        // Stays false if kax throws, so the finally block frees the raw memory and the failed
        // construction leaks nothing.
        bool constructed = false;
        try
        {
            if (memory != null)
                docState = kax(memory);
            else
                docState = null;
            constructed = true;
        }
        finally
        {
            // On success the memory now belongs to the constructed DocState and must not be freed
            // here.
            if (!constructed)
                FreeMemory((void*)memory);
        }
        return (CObject*)docState;
    }

    internal static unsafe CRuntimeClass* kbc()
    {
        return nlr();
    }

    internal static unsafe AFX_MSGMAP* kbf(DocState* self)
    {
        return kbg();
    }

    /// <summary>
    /// Returns false on both paths. When nip accepts the value from nir, it also reports the
    /// viewer's progress value from nkg as a working render-progress statistic.
    /// </summary>
    internal static unsafe bool kbu(DocState* self, LcOmViewer* pViewer)
    {
        if (!nip(nir((LcOaViewer*)pViewer)))
            return false;
        double d = nkg((LcOaViewer*)pViewer);
        // The double is narrowed to float because ReportValue takes a float.
        StatsCollector.ReportValue(Statistic.eRENDER_PROGRESS, (float)d, StatisticState.eWORKING);
        return false;
    }

    /// <summary>
    /// Copies the null-terminated UTF-16 buffer into a managed string, so the status bar does not
    /// depend on the native buffer staying alive.
    /// </summary>
    internal static unsafe void kbv(DocState* self, LcOmViewer* pSource, char* p_text)
    {
        string text = new string(p_text);
        StatusBar.SetStatusBarText(text);
    }

    /// <summary>
    /// Maps the URL status summary to the matching statistic state one to one. Any value outside
    /// the four known cases falls back to eNONE instead of throwing.
    /// </summary>
    internal static StatisticState kbw(LcUFileURLStatus.Summary summary)
    {
        switch (summary)
        {
            case LcUFileURLStatus.Summary.eNONE:
                return StatisticState.eNONE;
            case LcUFileURLStatus.Summary.eIDLE:
                return StatisticState.eIDLE;
            case LcUFileURLStatus.Summary.eWORKING:
                return StatisticState.eWORKING;
            case LcUFileURLStatus.Summary.eERROR:
                return StatisticState.eERROR;
            default:
                return StatisticState.eNONE;
        }
    }

    internal static unsafe void kcd(DocState* self)
    {
        StatsCollector.DoUpdate();
    }

    internal static unsafe void kcj(DocState* self)
    {
    }

    /// <summary>
    /// Treats the document as an LcOmDoc to get its kernel through nhj, and asks nlh for the
    /// answer.
    /// </summary>
    internal static unsafe bool kcp(DocState* self)
    {
        LcOpKernel* kernelPtr = (LcOpKernel*)nhj((LcOmDoc*)self);
        return nlh(kernelPtr);
    }

    /// <summary>
    /// With no selection given, nkj is called on the kernel alone. The overload below passes a
    /// specific selection instead.
    /// </summary>
    internal static unsafe void kcq(DocState* self)
    {
        LcOpKernelEx* kernelExPtr = (LcOpKernelEx*)nhj((LcOmDoc*)self);
        nkj(kernelExPtr);
    }

    internal static unsafe void kcq(DocState* self, LcOpSelection* sel)
    {
        LcOpKernelEx* kernelExPtr = (LcOpKernelEx*)nhj((LcOmDoc*)self);
        nkj(kernelExPtr, sel);
    }

    /// <summary>
    /// Returns the string pointer stored in the handle's first word. A null pointer ends the
    /// process through TerminateProcessNow, so callers never see null unless that call returns.
    /// </summary>
    internal static unsafe char* kea(StringHandle* self)
    {
        char* ptr = *(char**)self;
        if (ptr != null)
            return ptr;
        TerminateProcessNow();
        return null;
    }

    internal static unsafe PointerBlock* kec(BlockWrapper* self)
    {
        return *(PointerBlock**)self;
    }

    /// <summary>
    /// Frees the 8-byte object the handle points to, if there is one. The handle slot is not
    /// cleared, so the handle must not be used again afterwards.
    /// </summary>
    internal static unsafe void ked(BufferHandle* self)
    {
        void* ptr = *(void**)self;
        if (ptr != null)
            delete(ptr, 8ul);
    }

    internal static unsafe LcOpFileUIHost* kee(FileHandle* self)
    {
        return *(LcOpFileUIHost**)self;
    }

    internal static unsafe void kef(FileHandle* self)
    {
        void* ptr = *(void**)self;
        if (ptr != null)
            delete(ptr, 8ul);
    }

    /// <summary>
    /// Releases the partition through nju, not delete, if one is set. The slot keeps its old value.
    /// </summary>
    internal static unsafe void kem(PartitionHandle* self)
    {
        LcOaPartition* ptr = *(LcOaPartition**)self;
        if (ptr != null)
            nju((LcOaBase*)ptr);
    }

    /// <summary>
    /// Default state is an empty slot. kem and kfa both skip their release step when the slot is
    /// null.
    /// </summary>
    internal static unsafe PartitionHandle* ken(PartitionHandle* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe LcOpPlugin** kep(PluginHandle* self)
    {
        return *(LcOpPlugin***)self;
    }

    /// <summary>
    /// Behaves like kea: returns the stored pointer and terminates the process on null.
    /// </summary>
    internal static unsafe char* ket(StringHandle* self)
    {
        char* ptr = *(char**)self;
        if (ptr != null)
            return ptr;
        TerminateProcessNow();
        return null;
    }

    internal static unsafe std.awg* keu(std.awf* self)
    {
        return (std.awg*)self;
    }

    /// <summary>
    /// Frees the object at _Ptr with a fixed size of 8 bytes. The self argument is not used.
    /// </summary>
    internal static unsafe void kev(std.awg* self, UIHost* _Ptr)
    {
        delete((void*)_Ptr, 8ul);
    }

    internal static unsafe std.awi* kew(std.awh* self)
    {
        return (std.awi*)self;
    }

    internal static unsafe void kex(std.awi* self, LcOpFileUIHost* _Ptr)
    {
        delete((void*)_Ptr, 8ul);
    }

    internal static unsafe void kfa(PartitionHandle* self, LcOaPartition* ptr)
    {
        // Installs the new pointer first, then releases the old one through nju if it was set.
        LcOaPartition* old = *(LcOaPartition**)self;
        *(LcOaPartition**)self = ptr;
        if (old != null)
            nju((LcOaBase*)old);
    }

    /// <summary>
    /// Clears the slot so that a later replace or destroy frees nothing.
    /// </summary>
    internal static unsafe FileHandle* kfb(FileHandle* self)
    {
        *(void**)self = null;
        return self;
    }

    /// <summary>
    /// Move-assigns from a BufferHandle. The source pointer is taken and its slot nulled first, so
    /// the source no longer owns it. The old target pointer is read before the new one is stored,
    /// and is deleted only after the swap, so self never points at freed memory.
    /// </summary>
    internal static unsafe FileHandle* kfd(FileHandle* self, BufferHandle* _Right)
    {
        UIHost* _Ptr = *(UIHost**)_Right;
        *(UIHost**)_Right = null;

        LcOpFileUIHost* ptr = *(LcOpFileUIHost**)self;
        *(UIHost**)self = _Ptr;
        if (ptr != null)
            delete((void*)ptr, 8ul);
        return self;
    }

    /// <summary>
    /// Stores the string pointer from mvu in the handle. A null result terminates the process, so a
    /// handle built here never holds null.
    /// </summary>
    internal static unsafe StringHandle* kfp(StringHandle* self, AtlValue* u)
    {
        char* num = mvu((ATL.ok*)u);
        *(char**)self = num;
        if (num != null)
            return self;
        TerminateProcessNow();
        return null;
    }

    /// <summary>
    /// Starts a range iteration: the begin iterator is the raw character pointer held in the
    /// range's first word.
    /// </summary>
    internal static unsafe IteratorHandle* kfs(std.ranges._Begin._Cpo* cpo, IteratorHandle* result, RangeValue* _Val)
    {
        *(char**)result = *(char**)_Val;
        return result;
    }

    internal static unsafe IteratorHandle* kfy(IteratorHandle* self)
    {
        *(char**)self = null;
        return self;
    }

    internal static unsafe char* kga(IteratorHandle* _Val)
    {
        return *(char**)_Val;
    }

    internal static unsafe PointerBlock* kgd(BlockWrapper* self, char** data, ulong* count)
    {
        return kjc(self, data, count);
    }

    /// <summary>
    /// 2305843009213693951 is 2^61−1, the largest count whose product with 8 still fits in 64 bits.
    /// Larger counts go to ifo before the multiply. For example, a count of 3 gives 24 bytes.
    /// </summary>
    internal static ulong kge(ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
            ifo();
        return _Count * 8ul;
    }

    internal static unsafe void kgg(std.awu* self)
    {
        khv((std.axf*)self);
    }

    internal static unsafe void kgh(std.awv* self)
    {
        khs((std.axe*)self);
    }

    internal static unsafe void kgi(std.aww* self)
    {
        khp((std.axd*)self);
    }

    internal static unsafe char* kgj(IteratorHandle* _Iter)
    {
        return *(char**)_Iter;
    }

    internal static unsafe std.ranges.avq* kgt(std.ranges.awy* self)
    {
        return (std.ranges.avq*)self;
    }

    internal static unsafe std.ranges.avq* kgy(std.ranges.awt* self)
    {
        return (std.ranges.avq*)self;
    }

    internal static unsafe void kha(std.axd* self)
    {
        khp(self);
    }

    internal static unsafe void khc(std.axe* self)
    {
        khs(self);
    }

    internal static unsafe void khe(std.axf* self)
    {
        khv(self);
    }

    /// <summary>
    /// Releases ownership: the caller gets the pointer and the handle is left empty, so destroying
    /// the handle later frees nothing.
    /// </summary>
    internal static unsafe UIHost* khf(BufferHandle* self)
    {
        UIHost* ptr = *(UIHost**)self;
        *(UIHost**)self = null;
        return ptr;
    }

    /// <summary>
    /// Installs _Ptr, then deletes the previous pointer if it was non-null. Passing the pointer
    /// already held would delete it while it stays installed.
    /// </summary>
    internal static unsafe void khg(FileHandle* self, LcOpFileUIHost* _Ptr)
    {
        LcOpFileUIHost* ptr = *(LcOpFileUIHost**)self;
        *(LcOpFileUIHost**)self = _Ptr;
        if (ptr != null)
            delete((void*)ptr, 8ul);
    }

    internal static unsafe IteratorHandle* khj(RangeValue* self, IteratorHandle* result)
    {
        *(char**)result = *(char**)self;
        return result;
    }

    internal static unsafe char* khl(IteratorHandle* self)
    {
        return *(char**)self;
    }

    /// <summary>
    /// Two iterators are equal when they hold the same address.
    /// </summary>
    internal static unsafe bool khm(IteratorHandle* self, IteratorHandle* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Returns the distance in characters. The byte difference is halved because each char is 2
    /// bytes, so addresses 0x1010 and 0x1000 give 16 bytes, or 8 characters.
    /// </summary>
    internal static unsafe long khn(IteratorHandle* self, IteratorHandle* _Right)
    {
        return *(long*)self - *(long*)_Right >> 1;
    }

    /// <summary>
    /// Advances by one 2-byte char by adding 2 to the raw address.
    /// </summary>
    internal static unsafe IteratorHandle* kho(IteratorHandle* self)
    {
        *(long*)self = *(long*)self + 2L;
        return self;
    }

    internal static unsafe IteratorHandle* kfy(IteratorHandle* self, char* _Ptr)
    {
        *(char**)self = _Ptr;
        return self;
    }

    /// <summary>
    /// Converting from the other type copies no state and returns self unchanged.
    /// </summary>
    internal static unsafe std.awi* kik(std.awi* self, std.awg* other)
    {
        return self;
    }

    internal static unsafe std.awh* kil(std.awh* self, std._Zero_then_variadic_args_t tag)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe BufferHandle* kim(BufferHandle* self, UIHost* _Ptr)
    {
        *(UIHost**)self = _Ptr;
        return self;
    }

    internal static unsafe std.awg* kin(std.awg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AtlValue* kiy(AtlValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RangeValue* kiz(RangeValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe char** kjb(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe char* kjh(IteratorHandle* _It)
    {
        return *(char**)_It;
    }

    internal static unsafe char* kji(IteratorHandle* _It)
    {
        return *(char**)_It;
    }

    internal static unsafe char* kjk(IteratorHandle* _Se)
    {
        return *(char**)_Se;
    }

    internal static unsafe char* kjl(IteratorHandle* _Se)
    {
        return *(char**)_Se;
    }

    internal static unsafe char* kjn(std.ranges._Unchecked_begin._Cpo* cpo, RangeValue* _Val)
    {
        return *(char**)_Val;
    }

    internal static unsafe IteratorHandle* kjs(IteratorHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ranges.aws* kjt(std.ranges.aws* _Val)
    {
        return _Val;
    }

    internal static unsafe std.ranges.avq* kju(std.ranges.avq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RangeValue* kjv(RangeValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aww* kjw(std.aww* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awv* kjx(std.awv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awu* kjy(std.awu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.asj* kjz(std.asj* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Exchange helper: stores the new value and returns the previous one, so the caller can free
    /// the old pointer after the slot already holds the new one.
    /// </summary>
    internal static unsafe PointerBlock* kka(PointerBlock** _Val, void** _New_val)
    {
        PointerBlock* ptr = *_Val;
        *_Val = *(PointerBlock**)_New_val;
        return ptr;
    }

    /// <summary>
    /// Same exchange pattern for a UIHost slot, reading the new value through a void pointer.
    /// </summary>
    internal static unsafe UIHost* kkc(UIHost** _Val, void** _New_val)
    {
        UIHost* ptr = *_Val;
        *_Val = *(UIHost**)_New_val;
        return ptr;
    }

    /// <summary>
    /// Same exchange pattern, with a typed source pointer.
    /// </summary>
    internal static unsafe LcOpFileUIHost* kkd(LcOpFileUIHost** _Val, LcOpFileUIHost** _New_val)
    {
        LcOpFileUIHost* ptr = *_Val;
        *_Val = *_New_val;
        return ptr;
    }

    internal static unsafe std.asj* jtg(std.asj* self, std.asj* other)
    {
        return self;
    }

    /// <summary>
    /// The first word of the container is read as the start of its LcOpNwdPlugin pointer array.
    /// </summary>
    internal static unsafe LcOpNwdPlugin** kkf(std.axp* self)
    {
        return *(LcOpNwdPlugin***)self;
    }

    /// <summary>
    /// Cleanup is delegated to kla. The NWF and scene-properties containers below follow the same
    /// pattern with klb and klc.
    /// </summary>
    internal static unsafe void kkg(std.axp* self)
    {
        kla(self);
    }

    internal static unsafe LcOpNwfPlugin** kki(std.axq* self)
    {
        return *(LcOpNwfPlugin***)self;
    }

    internal static unsafe void kkj(std.axq* self)
    {
        klb(self);
    }

    internal static unsafe LcOpScenePropsPlugin** kkl(std.axr* self)
    {
        return *(LcOpScenePropsPlugin***)self;
    }

    internal static unsafe void kkm(std.axr* self)
    {
        klc(self);
    }

    internal static unsafe char* kkz(RangeValue* self)
    {
        return *(char**)self;
    }

    internal static unsafe std.ayb* klg(std.axp* self)
    {
        return (std.ayb*)self;
    }

    internal static unsafe std.ayc* kli(std.axq* self)
    {
        return (std.ayc*)self;
    }

    internal static unsafe std.ayd* klk(std.axr* self)
    {
        return (std.ayd*)self;
    }

    internal static unsafe std.ayb* klm(std.aye* self)
    {
        return (std.ayb*)self;
    }

    internal static unsafe std.ayc* kln(std.ayf* self)
    {
        return (std.ayc*)self;
    }

    internal static unsafe std.ayd* klo(std.ayg* self)
    {
        return (std.ayd*)self;
    }

    internal static unsafe std.awf* klp(std.awf* self, std._Zero_then_variadic_args_t tag, UIHost** value)
    {
        *(UIHost**)self = *value;
        return self;
    }

    internal static unsafe LcUNWFileVersion.FileVersion* klq(LcUNWFileVersion.FileVersion* _Arg)
    {
        return _Arg;
    }

    internal static unsafe k.__l2.awo* klu(k.__l2.awo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void** klw(void** _Arg)
    {
        return _Arg;
    }

    internal static unsafe j.__l2.awp* klz(j.__l2.awp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe i.__l2.awq* kmd(i.__l2.awq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ranges.avq* kmf(std.ranges.avq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ranges.ayh* kmm(std.ranges.ayh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.asj* kmo(std.asj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PointerBlock** kmp(PointerBlock** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwdPlugin** kmq(LcOpNwdPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwfPlugin** kmr(LcOpNwfPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpScenePropsPlugin** kms(LcOpScenePropsPlugin** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Destroying the pointer elements needs no work, so the range is ignored. The same holds for
    /// the two overloads that follow.
    /// </summary>
    internal static unsafe void kmt(LcOpNwdPlugin** _First, LcOpNwdPlugin** _Last, std.ayb* _Al)
    {
    }

    internal static unsafe void kmu(LcOpNwfPlugin** _First, LcOpNwfPlugin** _Last, std.ayc* _Al)
    {
    }

    internal static unsafe void kmv(LcOpScenePropsPlugin** _First, LcOpScenePropsPlugin** _Last, std.ayd* _Al)
    {
    }

    /// <summary>
    /// Frees this object's 24 bytes only when _Dealloc is true. Otherwise nothing is done, and the
    /// memory stays with the caller.
    /// </summary>
    internal static unsafe void kmw(std.ayj* self, bool _Dealloc)
    {
        if (_Dealloc)
        {
            std.ayj* obj = self;
            delete((void*)obj, 24ul);
        }
    }

    /// <summary>
    /// Same conditional 24-byte free as kmw.
    /// </summary>
    internal static unsafe void knc(std.ayk* self, bool _Dealloc)
    {
        if (_Dealloc)
        {
            std.ayk* obj = self;
            delete((void*)obj, 24ul);
        }
    }

    /// <summary>
    /// Same conditional 24-byte free as kmw.
    /// </summary>
    internal static unsafe void kni(std.ayl* self, bool _Dealloc)
    {
        if (_Dealloc)
        {
            std.ayl* obj = self;
            delete((void*)obj, 24ul);
        }
    }

    internal static unsafe char* knp(std.ranges.ayh* self)
    {
        return *(char**)self;
    }

    /// <summary>
    /// Element insertion is delegated to kpd. The NWF and scene-properties variants forward to kpi
    /// and kpn.
    /// </summary>
    internal static unsafe void knq(std.axp* self, LcOpNwdPlugin** _Val)
    {
        kpd(self, _Val);
    }

    internal static unsafe void kns(std.axq* self, LcOpNwfPlugin** _Val)
    {
        kpi(self, _Val);
    }

    internal static unsafe void knu(std.axr* self, LcOpScenePropsPlugin** _Val)
    {
        kpn(self, _Val);
    }

    internal static unsafe void knw(IteratorHandle* self, char* _It)
    {
        *(char**)self = _It;
    }

    internal static unsafe UIHost** kny(UIHost** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Always reports true without inspecting the argument.
    /// </summary>
    internal static unsafe bool koa(k.__l2.awo* _Arg)
    {
        return true;
    }

    internal static unsafe bool kod(j.__l2.awp* _Arg)
    {
        return true;
    }

    internal static unsafe bool kog(i.__l2.awq* _Arg)
    {
        return true;
    }

    internal static unsafe std.ranges.avq* koi(std.ranges.avq* _Val)
    {
        return _Val;
    }

    internal static unsafe bool* kom(std.aym* _Pr)
    {
        return (bool*)_Pr;
    }

    /// <summary>
    /// Only the value at _Last is used; _First and _Count do not affect the result.
    /// </summary>
    internal static unsafe char* koo(char** _First, char** _Last, long _Count)
    {
        return *_Last;
    }

    internal static unsafe i.__l2.awq* kor(i.__l2.awq* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Dereferences the array slot and passes the plugin pointer itself to the kfm predicate. kow
    /// and kpa do the same with kfi and kff.
    /// </summary>
    internal static unsafe bool kos(i.__l2.awq* _Obj, LcOpNwdPlugin** _Arg1)
    {
        return kfm(_Obj, *_Arg1);
    }

    internal static unsafe i.__l2.awq* kot(i.__l2.awq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe j.__l2.awp* kov(j.__l2.awp* _Val)
    {
        return _Val;
    }

    internal static unsafe bool kow(j.__l2.awp* _Obj, LcOpNwfPlugin** _Arg1)
    {
        return kfi(_Obj, *_Arg1);
    }

    internal static unsafe j.__l2.awp* kox(j.__l2.awp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe k.__l2.awo* koz(k.__l2.awo* _Val)
    {
        return _Val;
    }

    internal static unsafe bool kpa(k.__l2.awo* _Obj, LcOpScenePropsPlugin** _Arg1)
    {
        return kff(_Obj, *_Arg1);
    }

    internal static unsafe k.__l2.awo* kpb(k.__l2.awo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ayb* kpe(std.ayb* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Exchange for the NWD plugin array pointer: the new array goes in and the old one is returned
    /// for the caller to free.
    /// </summary>
    internal static unsafe LcOpNwdPlugin** kpf(LcOpNwdPlugin*** _Val, void** _New_val)
    {
        LcOpNwdPlugin** ptr = *_Val;
        *_Val = *(LcOpNwdPlugin***)_New_val;
        return ptr;
    }

    internal static unsafe std.ayc* kpj(std.ayc* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same exchange for the NWF plugin array pointer.
    /// </summary>
    internal static unsafe LcOpNwfPlugin** kpk(LcOpNwfPlugin*** _Val, void** _New_val)
    {
        LcOpNwfPlugin** ptr = *_Val;
        *_Val = *(LcOpNwfPlugin***)_New_val;
        return ptr;
    }

    internal static unsafe std.ayd* kpo(std.ayd* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same exchange for the scene-properties plugin array pointer.
    /// </summary>
    internal static unsafe LcOpScenePropsPlugin** kpp(LcOpScenePropsPlugin*** _Val, void** _New_val)
    {
        LcOpScenePropsPlugin** ptr = *_Val;
        *_Val = *(LcOpScenePropsPlugin***)_New_val;
        return ptr;
    }

    internal static unsafe std.axk* kps(std.axk* self)
    {
        return self;
    }

    internal static unsafe std.axj* kpt(std.axj* self)
    {
        return self;
    }

    internal static unsafe std.axi* kpu(std.axi* self)
    {
        return self;
    }

    internal static unsafe std.ayb* kpv(std.ayb* self, std.ayb* other)
    {
        return self;
    }

    internal static unsafe std.ayc* kpw(std.ayc* self, std.ayc* other)
    {
        return self;
    }

    internal static unsafe std.ayd* kpx(std.ayd* self, std.ayd* other)
    {
        return self;
    }

    internal static unsafe std.ayb* kpv(std.ayb* self)
    {
        return self;
    }

    internal static unsafe std.ayc* kpw(std.ayc* self)
    {
        return self;
    }

    internal static unsafe std.ayd* kpx(std.ayd* self)
    {
        return self;
    }

    internal static unsafe char* kqb(std.identity* _Obj, char* _Arg1)
    {
        return _Arg1;
    }

    /// <summary>
    /// Compares the characters the pointers point at, not the addresses.
    /// </summary>
    internal static unsafe bool kqc(std.ranges.equal_to* _Obj, char* _Arg1, char* right)
    {
        return *_Arg1 == *right;
    }

    internal static unsafe char* kqi(char** _Val)
    {
        return *_Val;
    }

    internal static unsafe i.__l2.awq* kqk(i.__l2.awq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe j.__l2.awp* kql(j.__l2.awp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe k.__l2.awo* kqm(k.__l2.awo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwdPlugin** kqn(LcOpNwdPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ayb* kqq(std.ayb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwdPlugin*** kqr(LcOpNwdPlugin*** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwfPlugin** kqs(LcOpNwfPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ayc* kqv(std.ayc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwfPlugin*** kqw(LcOpNwfPlugin*** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpScenePropsPlugin** kqx(LcOpScenePropsPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ayd* kra(std.ayd* _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpScenePropsPlugin*** krb(LcOpScenePropsPlugin*** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Destroying a range of raw pointers does nothing. The plugins themselves are not released
    /// here.
    /// </summary>
    internal static unsafe void krc(std.axp* self, LcOpNwdPlugin** first, LcOpNwdPlugin** last)
    {
    }

    /// <summary>
    /// Maximum element count: 2^61−1, the same cap ktb enforces, so a size check against this value
    /// never asks for an overflowing allocation.
    /// </summary>
    internal static unsafe ulong krg(std.axp* self)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe void krh(std.axq* self, LcOpNwfPlugin** first, LcOpNwfPlugin** last)
    {
    }

    internal static unsafe ulong krl(std.axq* self)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe void krm(std.axr* self, LcOpScenePropsPlugin** first, LcOpScenePropsPlugin** last)
    {
    }

    internal static unsafe ulong krq(std.axr* self)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.ayb* sge(std.axp* self)
    {
        return (std.ayb*)self;
    }

    internal static unsafe ulong krs(std.ayb* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.ayc* sgf(std.axq* self)
    {
        return (std.ayc*)self;
    }

    internal static unsafe ulong kru(std.ayc* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.ayd* sgg(std.axr* self)
    {
        return (std.ayd*)self;
    }

    internal static unsafe ulong krw(std.ayd* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.ayb* sgh(std.aye* self)
    {
        return (std.ayb*)self;
    }

    internal static unsafe std.ayc* sgi(std.ayf* self)
    {
        return (std.ayc*)self;
    }

    internal static unsafe std.ayd* sgj(std.ayg* self)
    {
        return (std.ayd*)self;
    }

    internal static unsafe char* krx(std.identity* self, char* _Left)
    {
        return _Left;
    }

    /// <summary>
    /// Compares characters by value, matching kqc.
    /// </summary>
    internal static unsafe bool kry(std.ranges.equal_to* self, char* _Left, char* _Right)
    {
        return *_Left == *_Right;
    }

    internal static unsafe char* krz(char* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Writes the plugin pointer into the slot. Nothing is released, so an earlier value in the
    /// slot is simply overwritten.
    /// </summary>
    internal static unsafe void ksa(LcOpNwdPlugin** _Obj, LcOpNwdPlugin** value)
    {
        *_Obj = *value;
    }

    /// <summary>
    /// Allocates space for *_Count plugin pointers through ktb. The count is read through a pointer
    /// and passed by value.
    /// </summary>
    internal static unsafe LcOpNwdPlugin** ksb(std.ayb* _Al, ulong* _Count)
    {
        return ktb(_Al, *_Count);
    }

    internal static unsafe LcOpNwdPlugin** ksc(LcOpNwdPlugin** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// The allocator argument is unused. Construction is a plain pointer store.
    /// </summary>
    internal static unsafe void ksd(std.ayb* allocator, LcOpNwdPlugin** _Ptr, LcOpNwdPlugin** value)
    {
        *_Ptr = *value;
    }

    internal static unsafe LcOpNwdPlugin** kse(LcOpNwdPlugin*** _It)
    {
        return *_It;
    }

    internal static unsafe void ksg(LcOpNwfPlugin** _Obj, LcOpNwfPlugin** value)
    {
        *_Obj = *value;
    }

    internal static unsafe LcOpNwfPlugin** ksh(std.ayc* _Al, ulong* _Count)
    {
        return ktc(_Al, *_Count);
    }

    internal static unsafe LcOpNwfPlugin** ksi(LcOpNwfPlugin** _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ksj(std.ayc* allocator, LcOpNwfPlugin** _Ptr, LcOpNwfPlugin** value)
    {
        *_Ptr = *value;
    }

    internal static unsafe LcOpNwfPlugin** ksk(LcOpNwfPlugin*** _It)
    {
        return *_It;
    }

    internal static unsafe void ksm(LcOpScenePropsPlugin** _Obj, LcOpScenePropsPlugin** value)
    {
        *_Obj = *value;
    }

    internal static unsafe LcOpScenePropsPlugin** ksn(std.ayd* _Al, ulong* _Count)
    {
        return ktd(_Al, *_Count);
    }

    internal static unsafe LcOpScenePropsPlugin** kso(LcOpScenePropsPlugin** _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void ksp(std.ayd* allocator, LcOpScenePropsPlugin** _Ptr, LcOpScenePropsPlugin** value)
    {
        *_Ptr = *value;
    }

    internal static unsafe LcOpScenePropsPlugin** ksq(LcOpScenePropsPlugin*** _It)
    {
        return *_It;
    }

    internal static unsafe void kst(std.ayt* self)
    {
    }

    internal static unsafe void ksw(std.ayu* self)
    {
    }

    internal static unsafe void ksz(std.ayv* self)
    {
    }

    internal static unsafe LcOpNwdPlugin** ktb(std.ayb* self, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
            ifo();
        ulong size = _Count * 8ul;
        void* memory;
        if (size >= 4096ul)
            memory = ioi(size);
        else if (size != 0ul)
            memory = @new(size);
        else
            memory = null;
        return (LcOpNwdPlugin**)memory;
    }

    /// <summary>
    /// Same size rule as ktb, for NWF plugin pointers.
    /// </summary>
    internal static unsafe LcOpNwfPlugin** ktc(std.ayc* self, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
            ifo();
        ulong size = _Count * 8ul;
        void* memory;
        if (size >= 4096ul)
            memory = ioi(size);
        else if (size != 0ul)
            memory = @new(size);
        else
            memory = null;
        return (LcOpNwfPlugin**)memory;
    }

    /// <summary>
    /// Same size rule as ktb, for scene-properties plugin pointers.
    /// </summary>
    internal static unsafe LcOpScenePropsPlugin** ktd(std.ayd* self, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
            ifo();
        ulong size = _Count * 8ul;
        void* memory;
        if (size >= 4096ul)
            memory = ioi(size);
        else if (size != 0ul)
            memory = @new(size);
        else
            memory = null;
        return (LcOpScenePropsPlugin**)memory;
    }

    internal static unsafe LcOpNwdPlugin** kte(LcOpNwdPlugin** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Stores the value and returns the slot, so a caller can chain on to the next position.
    /// </summary>
    internal static unsafe LcOpNwdPlugin** ktf(LcOpNwdPlugin** _Location, LcOpNwdPlugin** value)
    {
        *_Location = *value;
        return _Location;
    }

    internal static unsafe LcOpNwdPlugin** ktg(LcOpNwdPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwdPlugin** kti(LcOpNwdPlugin*** _Val)
    {
        return *_Val;
    }

    internal static unsafe LcOpNwfPlugin** ktk(LcOpNwfPlugin** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same store-and-return as ktf.
    /// </summary>
    internal static unsafe LcOpNwfPlugin** ktl(LcOpNwfPlugin** _Location, LcOpNwfPlugin** value)
    {
        *_Location = *value;
        return _Location;
    }

    internal static unsafe LcOpNwfPlugin** ktm(LcOpNwfPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpNwfPlugin** kto(LcOpNwfPlugin*** _Val)
    {
        return *_Val;
    }

    internal static unsafe LcOpScenePropsPlugin** ktq(LcOpScenePropsPlugin** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same store-and-return as ktf.
    /// </summary>
    internal static unsafe LcOpScenePropsPlugin** ktr(LcOpScenePropsPlugin** _Location, LcOpScenePropsPlugin** value)
    {
        *_Location = *value;
        return _Location;
    }

    internal static unsafe LcOpScenePropsPlugin** kts(LcOpScenePropsPlugin** _Arg)
    {
        return _Arg;
    }

    internal static unsafe LcOpScenePropsPlugin** ktu(LcOpScenePropsPlugin*** _Val)
    {
        return *_Val;
    }
}
