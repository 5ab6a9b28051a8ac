/*
 * Thin static bridges between native code and the MFC, Win32, COM and C runtime calls behind them,
 * covering error reporting, a cancel dialog and thread, compare-tool and document handling, and
 * list and bucket storage. Owning pointer slots for CStringArray and CERInterface keep the pointer
 * in their first 8 bytes; the set, release, move and exchange helpers all read or zero that word,
 * and each move zeroes the source before handing the pointer on. Heap objects are built by
 * allocating raw bytes, constructing in place and freeing the block through an unwind helper if
 * construction throws. The node helpers size every list node at 32 bytes and every bucket slot at
 * 8 bytes, so matching allocate and free calls must pass the same counts. The only shared state
 * written here is the cached dialog template in ddk.
 */
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    /// <summary>
    /// Passes the address of iyj to _atexit_m so that it runs at exit; RegisterExitHandlerB through
    /// G do the same for jcd, jdc, jde, jij, jkz and jzv.
    /// </summary>
    internal static void RegisterExitHandlerA()
    {
        _atexit_m(&iyj);
    }

    internal static void ReleaseDefaultFrame()
    {
        idf();
    }

    internal static void DestroyWindowHandle(NativeWindow* window)
    {
        mxn(window);
    }

    /// <summary>
    /// Returns 1 for any input and never reads syncObject or timeout or writes through result, so
    /// *result keeps whatever the caller put there.
    /// </summary>
    internal static int AlwaysLockedSync(CSyncObject* syncObject, int timeout, int* result)
    {
        return 1;
    }

    /// <summary>
    /// Keeps only the low 16 bits of resourceId as an integer resource name, so resourceId 70000
    /// names resource 4464. Returns null when no module holds the resource or LoadResource fails;
    /// otherwise returns the locked template memory, which belongs to the module.
    /// </summary>
    internal static DLGTEMPLATE* LoadDialogTemplate(uint resourceId)
    {
        char* resourceName = (char*)(ushort)resourceId;
        // RT_DIALOG
        char* dialogType = (char*)5;
        // The module found here is reused for FindResourceW and LoadResource, so the lookup and
        // the load search the same module.
        HINSTANCE__* module = AfxFindResourceHandle(resourceName, dialogType);
        if (module == null)
        {
            return null;
        }
        HRSRC__* resource = FindResourceW(module, resourceName, dialogType);
        void* loaded = LoadResource(module, resource);
        if (loaded == null)
        {
            return null;
        }
        return (DLGTEMPLATE*)LockResource(loaded);
    }

    /// <summary>
    /// dialog is not read; the map comes from izr alone, so every dialog instance gets the same
    /// map.
    /// </summary>
    internal static AFX_MSGMAP* GetCancelDialogMessageMap(CThreadedCancelDialog* dialog)
    {
        return izr();
    }

    /// <summary>
    /// Allocates 296 bytes, constructs the thread object in place with jaa and returns it as a
    /// CObject. If the allocation gives null, construction is skipped and the result is null.
    /// </summary>
    internal static CObject* CreateCancelMessageThread()
    {
        CCancelMessageThread* memory = (CCancelMessageThread*)@new(296ul);
        bool constructed = false;
        CCancelMessageThread* thread;
        try
        {
            thread = memory != null ? jaa(memory) : null;
            // Set only after jaa returns, so the finally block can tell a throwing constructor
            // from a normal exit.
            constructed = true;
        }
        finally
        {
            // Reached only when jaa threw: the raw block is handed to FreeMemory through the
            // unwind helper and the exception keeps propagating, so the caller never sees a
            // half-built object.
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor(&FreeMemory, memory);
            }
        }
        return (CObject*)thread;
    }

    internal static CRuntimeClass* GetCancelMessageThreadClass()
    {
        return mxu();
    }

    internal static int RunCancelMessageThread(CCancelMessageThread* thread)
    {
        return mxw((CWinThread*)thread);
    }

    /// <summary>
    /// Loads template 102 once and caches it in ddk; when loading yields null the cache stays null
    /// and the next call tries again.
    /// </summary>
    internal static void EnsureDialogTemplateLoaded()
    {
        if (ddk == null)
        {
            ddk = LoadDialogTemplate(102u);
        }
    }

    /// <summary>
    /// Placement form: returns where unchanged and ignores size, so the caller must already own at
    /// least size bytes at that address.
    /// </summary>
    internal static void* PlacementAllocate(ulong size, void* where, PlacementUnitA.__clr_placement_new_t tag) => where;

    internal static void RegisterExitHandlerB()
    {
        _atexit_m(&jcd);
    }

    internal static void ReleaseDefaultFrameB()
    {
        idf();
    }

    internal static void TerminateProcessNow()
    {
        terminate();
    }

    /// <summary>
    /// Only path reaches myy; stream comes back untouched so calls can be chained, and the narrow
    /// overload below follows the same pattern with myw.
    /// </summary>
    internal static LcUErrorLogStream* SetErrorLogPathWide(LcUErrorLogStream* stream, char* path)
    {
        myy(path);
        return stream;
    }

    internal static LcUErrorLogStream* SetErrorLogPathNarrow(LcUErrorLogStream* stream, sbyte* path)
    {
        myw(path);
        return stream;
    }

    /// <summary>
    /// Copies nothing from source; target is returned as it was.
    /// </summary>
    internal static CER.ErrorCenter* AssignErrorCenter(CER.ErrorCenter* target, CER.ErrorCenter* source)
    {
        return target;
    }

    /// <summary>
    /// Reads the buffer pointer from the first word of handle. A null pointer leads to
    /// TerminateProcessNow, and the null return below runs only if that call comes back.
    /// </summary>
    internal static LcUWideStringBuffer* GetWideStringBufferOrFail(gsl.WideStringBufferRef* handle)
    {
        LcUWideStringBuffer* buffer = *(LcUWideStringBuffer**)handle;
        if (buffer != null)
        {
            return buffer;
        }
        TerminateProcessNow();
        return null;
    }

    internal static void RegisterExitHandlerC()
    {
        _atexit_m(&jdc);
    }

    internal static void RegisterExitHandlerD()
    {
        _atexit_m(&jde);
    }

    internal static void ReleaseRenderingHandler(BlockRendering* rendering)
    {
        myj((LcOmWin32Handler*)rendering);
    }

    /// <summary>
    /// Returns the first 8 bytes of parameters read as a 64-bit integer.
    /// </summary>
    internal static long ReadCerParamsValue(CCERParams* parameters)
    {
        return *(long*)parameters;
    }

    /// <summary>
    /// True exactly when the 8-byte word that GetStringArrayPointer returns is non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasStringArrayData(std.StringArrayPtr* pointer)
    {
        return *(long*)pointer != 0L;
    }

    internal static CStringArray* GetStringArrayPointer(std.StringArrayPtr* pointer)
    {
        return *(CStringArray**)pointer;
    }

    /// <summary>
    /// Same test as HasStringArrayData, applied to the CERInterface slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasCerInterfaceData(std.CerInterfacePtr* pointer)
    {
        return *(long*)pointer != 0L;
    }

    internal static CERInterface* GetCerInterfacePointer(std.CerInterfacePtr* pointer)
    {
        return *(CERInterface**)pointer;
    }

    /// <summary>
    /// Same read as GetCerInterfacePointer.
    /// </summary>
    internal static CERInterface* GetCerInterfacePointerAlt(std.CerInterfacePtr* pointer)
    {
        return *(CERInterface**)pointer;
    }

    /// <summary>
    /// Same check and fallback as GetWideStringBufferOrFail.
    /// </summary>
    internal static LcUWideStringBuffer* GetWideStringBufferOrFailAlt(gsl.WideStringBufferRef* handle)
    {
        LcUWideStringBuffer* buffer = *(LcUWideStringBuffer**)handle;
        if (buffer != null)
        {
            return buffer;
        }
        TerminateProcessNow();
        return null;
    }

    /// <summary>
    /// On self-assignment returns at once, so iry never runs on the block that jew would then read
    /// from. Otherwise iry is applied to target before jew copies right into it.
    /// </summary>
    internal static PointerBlock* AssignPointerChecked(PointerBlock* target, PointerBlock* right)
    {
        if (target == right)
        {
            return target;
        }
        iry(target);
        jew(target, right);
        return target;
    }

    internal static std.StringArrayDeleter* CastToAnr(std.StringArrayPair* pair)
    {
        return (std.StringArrayDeleter*)pair;
    }

    internal static std.CerInterfaceDeleter* CastToAnt(std.CerInterfacePair* pair)
    {
        return (std.CerInterfaceDeleter*)pair;
    }

    /// <summary>
    /// Empty body: neither block changes.
    /// </summary>
    internal static void NoOpPointerSwap(PointerBlock* left, PointerBlock* right)
    {
    }

    /// <summary>
    /// Writes null over the stored pointer without doing anything with the old one; take it with
    /// ReleaseCerInterfaceHandle first if it is still needed.
    /// </summary>
    internal static std.CerInterfacePtr* ClearCerInterfaceHandle(std.CerInterfacePtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static std.StringArrayPtr* ClearStringArrayHandle(std.StringArrayPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    /// <summary>
    /// Move assignment: takes the pointer out of right, zeroes right, then passes the pointer to
    /// jfu for target.
    /// </summary>
    internal static std.StringArrayPtr* MoveAssignStringArray(std.StringArrayPtr* target, std.StringArrayPtr* right)
    {
        CStringArray* array = *(CStringArray**)right;
        *(long*)right = 0L;
        jfu(target, array);
        return target;
    }

    /// <summary>
    /// Same move order as MoveAssignStringArray, finishing with jeg.
    /// </summary>
    internal static std.CerInterfacePtr* MoveAssignCerInterface(std.CerInterfacePtr* target, std.CerInterfacePtr* right)
    {
        CERInterface* cerInterface = *(CERInterface**)right;
        *(long*)right = 0L;
        jeg(target, cerInterface);
        return target;
    }

    /// <summary>
    /// Keeps only the low 32 bits: 0x100000005 becomes 5.
    /// </summary>
    internal static uint ToUintValue(ulong* value)
    {
        return (uint)*value;
    }

    /// <summary>
    /// The buffer is stored even when it is null; a null buffer then leads to TerminateProcessNow.
    /// </summary>
    internal static gsl.WideStringBufferRef* InitWideStringBuffer(gsl.WideStringBufferRef* handle, LcUWideStringBuffer* buffer)
    {
        *(LcUWideStringBuffer**)handle = buffer;
        if (buffer != null)
        {
            return handle;
        }
        TerminateProcessNow();
        return null;
    }

    /// <summary>
    /// Exchange: if the slot holds A and newValue points to B, the slot ends up holding B and A is
    /// returned.
    /// </summary>
    internal static CERInterface* ExchangeCerInterface(CERInterface** value, CERInterface** newValue)
    {
        CERInterface* old = *value;
        *value = *newValue;
        return old;
    }

    internal static PointerBlock* IdentityPointer(PointerBlock* value)
    {
        return value;
    }

    internal static void NoOpPwSwap(std.PackedValue* left, std.PackedValue* right)
    {
    }

    internal static std.PackedValue* IdentityPw(std.PackedValue* value)
    {
        return value;
    }

    internal static void CopyCharPointer(char** target, char** source)
    {
        *target = *source;
    }

    internal static std.ReferenceValue* IdentityMr(std.ReferenceValue* value)
    {
        return value;
    }

    internal static std.ReferenceValue* IdentityMrAlt(std.ReferenceValue* value)
    {
        return value;
    }

    /// <summary>
    /// Hands back the stored array and zeroes the slot, so afterwards only the caller holds that
    /// pointer.
    /// </summary>
    internal static CStringArray* ReleaseStringArrayHandle(std.StringArrayPtr* pointer)
    {
        CStringArray* array = *(CStringArray**)pointer;
        *(long*)pointer = 0L;
        return array;
    }

    /// <summary>
    /// Same take-and-zero as ReleaseStringArrayHandle, for the CERInterface slot.
    /// </summary>
    internal static CERInterface* ReleaseCerInterfaceHandle(std.CerInterfacePtr* pointer)
    {
        CERInterface* cerInterface = *(CERInterface**)pointer;
        *(long*)pointer = 0L;
        return cerInterface;
    }

    internal static std.PackedValue* IdentityPwAlt(std.PackedValue* value)
    {
        return value;
    }

    internal static char* DereferenceCharIterator(char** iterator)
    {
        return *iterator;
    }

    internal static ulong* IdentityUlongPointer(ulong* value)
    {
        return value;
    }

    /// <summary>
    /// Zeroes the stored pointer; tag only selects this overload.
    /// </summary>
    internal static std.CerInterfacePair* InitZeroStorageA(std.CerInterfacePair* pair, std._Zero_then_variadic_args_t tag)
    {
        *(long*)pair = 0L;
        return pair;
    }

    internal static std.StringArrayPair* InitZeroStorageB(std.StringArrayPair* pair, std._Zero_then_variadic_args_t tag)
    {
        *(long*)pair = 0L;
        return pair;
    }

    internal static std.StringArrayPtr* SetStringArrayPointer(std.StringArrayPtr* pointer, CStringArray* array)
    {
        *(CStringArray**)pointer = array;
        return pointer;
    }

    internal static std.StringArrayDeleter* IdentityAnr(std.StringArrayDeleter* value)
    {
        return value;
    }

    internal static bool* IdentityBoolPointer(bool* value)
    {
        return value;
    }

    internal static std.CerInterfacePtr* SetCerInterfacePointer(std.CerInterfacePtr* pointer, CERInterface* cerInterface)
    {
        *(CERInterface**)pointer = cerInterface;
        return pointer;
    }

    internal static std.CerInterfaceDeleter* IdentityAnt(std.CerInterfaceDeleter* value)
    {
        return value;
    }

    internal static LcUWideStringBuffer** IdentityWideBufferSlot(LcUWideStringBuffer** value)
    {
        return value;
    }

    internal static char** IdentityCharSlot(char** value)
    {
        return value;
    }

    /// <summary>
    /// Copies the pointer and returns the destination slot so calls can be chained.
    /// </summary>
    internal static char** CopyCharSlot(char** location, char** source)
    {
        *location = *source;
        return location;
    }

    /// <summary>
    /// Same exchange as ExchangeCerInterface, for CStringArray slots.
    /// </summary>
    internal static CStringArray* ExchangeStringArray(CStringArray** value, CStringArray** newValue)
    {
        CStringArray* old = *value;
        *value = *newValue;
        return old;
    }

    /// <summary>
    /// Same exchange, but the new value arrives as void** and is reinterpreted as a CStringArray
    /// pointer.
    /// </summary>
    internal static CStringArray* ExchangeStringArrayRaw(CStringArray** value, void** newValue)
    {
        CStringArray* old = *value;
        *value = (CStringArray*)*newValue;
        return old;
    }

    internal static CERInterface* ExchangeCerInterfaceRaw(CERInterface** value, void** newValue)
    {
        CERInterface* old = *value;
        *value = (CERInterface*)*newValue;
        return old;
    }

    internal static void NoOpCharRange(char** first, char** last)
    {
    }

    /// <summary>
    /// Copies the pointer that array refers to into the pair's first word; tag only picks the
    /// overload.
    /// </summary>
    internal static std.StringArrayPair* InitFromStringArray(std.StringArrayPair* pair, std._Zero_then_variadic_args_t tag, CStringArray** array)
    {
        *(CStringArray**)pair = *array;
        return pair;
    }

    internal static std.CerInterfacePair* InitFromCerInterface(std.CerInterfacePair* pair, std._Zero_then_variadic_args_t tag, CERInterface** cerInterface)
    {
        *(CERInterface**)pair = *cerInterface;
        return pair;
    }

    internal static std.PackedValue* IdentityPwSlot(std.PackedValue* value)
    {
        return value;
    }

    internal static CStringArray** IdentityStringArraySlot(CStringArray** value)
    {
        return value;
    }

    internal static CERInterface** IdentityCerInterfaceSlot(CERInterface** value)
    {
        return value;
    }

    /// <summary>
    /// Same placement form as PlacementAllocate above, picked by a different tag type.
    /// </summary>
    internal static void* PlacementAllocate(ulong size, void* where, PlacementUnitB.__clr_placement_new_t tag) => where;

    /// <summary>
    /// _time64(null) returns the current calendar time in seconds since the epoch, and that value
    /// is written as the first 8 bytes of time.
    /// </summary>
    internal static ATL.CTime* SetTimeToNow(ATL.CTime* time)
    {
        *(long*)time = _time64(null);
        return time;
    }

    /// <summary>
    /// Writes value as the 64-bit time; GetTimeValue reads back the same word.
    /// </summary>
    internal static ATL.CTime* SetTimeValue(ATL.CTime* time, long value)
    {
        *(long*)time = value;
        return time;
    }

    internal static long GetTimeValue(ATL.CTime* time)
    {
        return *(long*)time;
    }

    internal static void RegisterExitHandlerE()
    {
        _atexit_m(&jij);
    }

    internal static void ReleaseDefaultFrameC()
    {
        idf();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MatchWideString(char* text, LcUWideString* wideString)
    {
        // Passes text together with what myb returns for wideString to mtl and returns its result.
        return mtl(text, myb(wideString));
    }

    /// <summary>
    /// Maps ncv's bool to 1 or 0 for integer callers.
    /// </summary>
    internal static int ReadBoolFlag(sbyte* value)
    {
        return ncv(value) ? 1 : 0;
    }

    /// <summary>
    /// Any non-zero flag is stored as true: 2 and -1 both write true.
    /// </summary>
    internal static void WriteBoolFlag(sbyte* value, int flag)
    {
        ncw(value, flag != 0);
    }

    internal static void ReleaseCompareDialog(CompareToolDialog* dialog)
    {
        mxd((CDialog*)dialog);
    }

    /// <summary>
    /// plugin is not read; ncy is called with a null first argument and a fixed 43464, and the
    /// method returns true whatever ncy does.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitCompareToolPlugin(CompareToolPlugin* plugin)
    {
        ncy(null, 43464);
        return true;
    }

    internal static void* PlacementAllocate(ulong size, void* where, PlacementUnitC.__clr_placement_new_t tag) => where;

    /// <summary>
    /// Placement delete paired with the placement form above; it has nothing to release because
    /// that form reserved no memory.
    /// </summary>
    internal static void @delete(void* memory, void* where, PlacementUnitC.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Zeroes the BSTR pointer without freeing the string it held.
    /// </summary>
    internal static ATL.CComBSTR* ClearComBstr(ATL.CComBSTR* bstr)
    {
        *(long*)bstr = 0L;
        return bstr;
    }

    internal static char* GetBstrPointer(ATL.CComBSTR* bstr)
    {
        return *(char**)bstr;
    }

    /// <summary>
    /// Returns the address of the BSTR field so a caller can write a new string pointer into it.
    /// </summary>
    internal static char** GetBstrSlot(ATL.CComBSTR* bstr)
    {
        return (char**)bstr;
    }

    /// <summary>
    /// SysFreeString releases the string, but the field still holds the freed pointer afterwards;
    /// ClearComBstr zeroes it.
    /// </summary>
    internal static void FreeComBstr(ATL.CComBSTR* bstr)
    {
        SysFreeString(*(char**)bstr);
    }

    /// <summary>
    /// Drops the HRESULT from VariantClear; ClearVariantResult returns it instead.
    /// </summary>
    internal static void ClearVariantVoid(ATL.CComVariant* variant)
    {
        VariantClear((tagVARIANT*)variant);
    }

    internal static int ClearVariantResult(ATL.CComVariant* variant)
    {
        return VariantClear((tagVARIANT*)variant);
    }

    internal static void RegisterExitHandlerF()
    {
        _atexit_m(&jkz);
    }

    internal static void ReleaseDefaultFrameD()
    {
        idf();
    }

    /// <summary>
    /// NoOpDocumentA through NoOpDocumentF all have empty bodies and do not read document.
    /// </summary>
    internal static void NoOpDocumentA(CDocument* document)
    {
    }

    internal static void NoOpDocumentB(CDocument* document)
    {
    }

    internal static void NoOpDocumentC(CDocument* document)
    {
    }

    internal static void NoOpDocumentD(CDocument* document)
    {
    }

    internal static void NoOpDocumentE(CDocument* document)
    {
    }

    internal static void NoOpDocumentF(CDocument* document)
    {
    }

    internal static void ReleaseDispatchDriver(COleDispatchDriver* driver)
    {
        ngo(driver);
    }

    internal static void NoOpIteratorBase(std._Iterator_base0* iterator, void* container)
    {
    }

    /// <summary>
    /// Calls nec on value minus one and adds one. A value of 0 wraps to ulong.MaxValue before nec
    /// sees it, and the ulong result of nec is narrowed to uint.
    /// </summary>
    internal static uint RoundUpToPowerOfTwo(ulong value)
    {
        return nec(value - 1ul) + 1u;
    }

    /// <summary>
    /// Forwards to kdt with false as the third argument; OpenDocumentFilesAlt passes true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OpenDocumentFiles(DocState* state, BlockWrapper* filenames)
    {
        return kdt(state, filenames, false);
    }

    internal static void NoOpDocumentPath(DocState* state, char* lpszPathName, int bAddToMRU)
    {
    }

    internal static void ToggleMoveObject(MoveObject* moveObject)
    {
        // Whatever lcu reports for moveObject, the inverse is handed to ApplyMoveHold.
        ApplyMoveHold(moveObject, !lcu(moveObject));
    }

    /// <summary>
    /// Copies nothing from source; target is returned as it was.
    /// </summary>
    internal static AssignTarget* AssignArh(AssignTarget* target, AssignTarget* source)
    {
        return target;
    }

    /// <summary>
    /// Runs ngm on the driver and returns the same pointer; ReleaseDispatchDriverB runs ngo instead
    /// and returns nothing.
    /// </summary>
    internal static DispatchDriver* ReleaseDispatchDriverAlt(DispatchDriver* driver)
    {
        ngm((COleDispatchDriver*)driver);
        return driver;
    }

    internal static void ReleaseDispatchDriverB(DispatchDriver* driver)
    {
        ngo((COleDispatchDriver*)driver);
    }

    /// <summary>
    /// Same allocate, construct and unwind pattern as CreateCancelMessageThread, with a 640-byte
    /// block and jmy as the constructor.
    /// </summary>
    internal static CObject* CreateDocument()
    {
        Doc* memory = (Doc*)@new(640ul);
        bool constructed = false;
        Doc* document;
        try
        {
            document = memory != null ? jmy(memory) : null;
            // Set only after jmy returns; while it is false the finally block frees the raw block.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor(&FreeMemory, memory);
            }
        }
        return (CObject*)document;
    }

    internal static CRuntimeClass* GetDocumentClass()
    {
        return kbd();
    }

    /// <summary>
    /// document is not read; the map comes from jni alone.
    /// </summary>
    internal static AFX_MSGMAP* GetDocumentMessageMap(Doc* document)
    {
        return jni();
    }

    internal static LcOmStateSelectionTreeCtrl* GetSelectionTreeFromFrame()
    {
        // When msv gives no frame the method returns null before calling ngp or nfs.
        Frame* frame = (Frame*)msv();
        if (frame == null)
        {
            return null;
        }
        return nfs(ngp((LcOmFrame*)frame));
    }

    /// <summary>
    /// Both name-state helpers apply jog to the same state object that ResetOpState uses; only the
    /// WhichName value differs.
    /// </summary>
    internal static void ApplyNameStateNone(Doc* document)
    {
        jog((LcOpState*)nfd((LcOmDoc*)document), WhichName.None);
    }

    internal static void ApplyNameStateSelected(Doc* document)
    {
        jog((LcOpState*)nfd((LcOmDoc*)document), WhichName.Selected);
    }

    internal static void ReleaseDocKernel(Doc* document)
    {
        ngf((LcOpKernelEx*)nhj((LcOmDoc*)document));
    }

    /// <summary>
    /// joq picks the fragment; any null fragment or missing appearance makes GetMaterialForFragment
    /// return null.
    /// </summary>
    internal static LcOglMaterial* GetDocMaterial(Doc* document)
    {
        return GetMaterialForFragment(document, joq(document));
    }

    internal static LcOglMaterial* GetMaterialForFragment(Doc* document, LcOaFragment* fragment)
    {
        // A null fragment skips the lookup, so no path is built for it.
        if (fragment != null)
        {
            LcOaFragPath* path = nek(fragment);
            LcOglAppearance* appearance = nhf((LcOpState*)nhj((LcOmDoc*)document), path);
            // A fragment with no appearance in the document state yields null instead of a
            // material.
            if (appearance != null)
            {
                return nei(appearance);
            }
        }
        return null;
    }

    /// <summary>
    /// The default and alternate pairs differ only in calling joy or jpc; each apply passes kcr's
    /// value, each clear passes null.
    /// </summary>
    internal static void ApplyDocStateDefault(Doc* document)
    {
        joy(document, kcr((DocState*)document));
    }

    internal static void ClearDocStateDefault(Doc* document)
    {
        joy(document, null);
    }

    internal static void ApplyDocStateAlt(Doc* document)
    {
        jpc(document, kcr((DocState*)document));
    }

    internal static void ClearDocStateAlt(Doc* document)
    {
        jpc(document, null);
    }

    internal static void ResetOpState(Doc* document)
    {
        ngj((LcOpState*)nfd((LcOmDoc*)document));
    }

    /// <summary>
    /// The lookup is wrapped between nht(true) and nht(false). It returns 0 when jmx gives no
    /// window, otherwise IsWindowVisible's result.
    /// </summary>
    internal static int IsDocWindowVisible(Doc* document)
    {
        nht(true);
        int visible = 0;
        NativeWindowHandle* window = jmx();
        if (window != null)
        {
            visible = IsWindowVisible(window);
        }
        nht(false);
        return visible;
    }

    /// <summary>
    /// Does nothing while nif reports true; otherwise works between nht(true) and nht(false), like
    /// IsDocWindowVisible.
    /// </summary>
    internal static void SetDocWindowVisible(Doc* document, int bNewValue)
    {
        if (!nif())
        {
            nht(true);
            // Only exactly 1 can lead to ShowMainForm, while any non-zero value restores the
            // window: bNewValue 2 restores it without calling ShowMainForm.
            if (bNewValue == 1 && IsWindowShown())
            {
                ShowMainForm();
            }
            NativeWindowHandle* window = jmx();
            if (window != null)
            {
                // SW_HIDE or SW_RESTORE
                int showCommand = bNewValue == 0 ? 0 : 9;
                ShowWindow(window, showCommand);
            }
            nht(false);
        }
    }

    /// <summary>
    /// Reads nhd's answer between nht(true) and nht(false) and maps it to 1 or 0.
    /// </summary>
    internal static int IsKernelEnabled(Doc* document)
    {
        nht(true);
        bool enabled = nhd((LcOpKernel*)nhj((LcOmDoc*)document));
        nht(false);
        return enabled ? 1 : 0;
    }

    internal static ATL.ComObject* GetAroPointer(ATL.ComObjectPtr* pointer)
    {
        return *(ATL.ComObject**)pointer;
    }

    internal static void InsertFileEntry(BlockWrapper* files, PointerBlock* value)
    {
        jsk(files, value);
    }

    internal static void ClearFileEntries(BlockWrapper* files)
    {
        jrd(files);
    }

    /// <summary>
    /// Equal when both iterators hold the same 8-byte node address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ArePointersEqual(std.ListIterator* left, std.ListIterator* right)
    {
        return *(long*)left == *(long*)right;
    }

    internal static void ReleaseArqBuffer(std.BucketVector* buckets)
    {
        jre(buckets);
    }

    internal static void ReleaseArsBuffer(std.NodeList* list)
    {
        jrg(list);
    }

    internal static uint* GetUintPointer(std.UintHolder* holder)
    {
        return (uint*)holder;
    }

    internal static ATL.ComPtrSlot* ClearArl(ATL.ComPtrSlot* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }

    /// <summary>
    /// Copies the list's first 8-byte word into result as a const iterator.
    /// </summary>
    internal static std.ListConstIterator* CopyArsToArr(std.NodeList* list, std.ListConstIterator* result)
    {
        *(long*)result = *(long*)list;
        return result;
    }

    internal static NodeAllocatorTag* IdentityAsb(NodeAllocatorTag* value)
    {
        return value;
    }

    /// <summary>
    /// Writes 0.0f into the first 4 bytes of traits.
    /// </summary>
    internal static std.FloatKeyTraits* ZeroFloatValue(std.FloatKeyTraits* traits)
    {
        *(float*)traits = 0f;
        return traits;
    }

    /// <summary>
    /// Stores node as the iterator's position; list is not read. InitArpFromNode, InitAskFromNode
    /// and InitAquFromNode do the same for their iterator types.
    /// </summary>
    internal static std.ListConstIterator* InitArrFromNode(std.ListConstIterator* iterator, std.ListNode* node, std.ListHeader* list)
    {
        *(std.ListNode**)iterator = node;
        return iterator;
    }

    internal static std.ListIterator* InitArpFromNode(std.ListIterator* iterator, std.ListNode* node, std.ListHeader* list)
    {
        *(std.ListNode**)iterator = node;
        return iterator;
    }

    internal static ATL.ComObjectPtr* ClearArn(ATL.ComObjectPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static std.BlockAllocator* CastToAsj(BlockWrapper* files)
    {
        return (std.BlockAllocator*)files;
    }

    internal static std.ListUncheckedIterator* InitAskFromNode(std.ListUncheckedIterator* iterator, std.ListNode* node, std.ListHeader* list)
    {
        *(std.ListNode**)iterator = node;
        return iterator;
    }

    internal static BucketAllocator* CastToAsm(std.BucketAllocatorHolder* holder)
    {
        return (BucketAllocator*)holder;
    }

    /// <summary>
    /// Frees count slots of 8 bytes each, so count must equal the one passed to AllocateQuadWords:
    /// 4 slots release 32 bytes.
    /// </summary>
    internal static void DeallocateQuadWords(BucketAllocator* allocator, std.BucketIterator* memory, ulong count)
    {
        nhg(memory, count * 8ul);
    }

    internal static float* GetFloatPointer(std.FloatHolder* holder)
    {
        return (float*)holder;
    }

    internal static NodeAllocator* CastToAsn(std.NodeList* list)
    {
        return (NodeAllocator*)list;
    }

    internal static std.BucketIterator* CopyArsToAqu(std.NodeList* list, std.BucketIterator* result)
    {
        *(long*)result = *(long*)list;
        return result;
    }

    internal static std.BucketIterator* InitAquFromNode(std.BucketIterator* iterator, std.ListNode* node, std.ListHeader* list)
    {
        *(std.ListNode**)iterator = node;
        return iterator;
    }

    internal static std.BlockAllocator* CastToAsjFromAsy(std.BlockAllocatorHolder* holder)
    {
        return (std.BlockAllocator*)holder;
    }

    /// <summary>
    /// Requests count times 8 bytes from neb; hint is not read. The product is unchecked, so counts
    /// above MaxSizeArq wrap.
    /// </summary>
    internal static std.BucketIterator* AllocateQuadWords(BucketAllocator* allocator, ulong count, void* hint)
    {
        return (std.BucketIterator*)neb(count * 8ul);
    }

    internal static NodeAllocator* CastToAsnFromAsz(std.NodeAllocatorHolder* holder)
    {
        return (NodeAllocator*)holder;
    }

    internal static float* GetFloatPointerAlt(std.FloatKeyTraits* traits)
    {
        return (float*)traits;
    }

    /// <summary>
    /// Requests count times 32 bytes, one 32-byte node each; unlike AllocateNodesChecked there is
    /// no limit test, so callers must stay within MaxSizeAsn.
    /// </summary>
    internal static std.ListNode* AllocateNodes(NodeAllocator* allocator, ulong count, void* hint)
    {
        return (std.ListNode*)neb(count * 32ul);
    }

    /// <summary>
    /// Stores text even when it is null; a null text then leads to TerminateProcessNow.
    /// </summary>
    internal static StringHandle* InitAqqFromChars(StringHandle* handle, char* text)
    {
        *(char**)handle = text;
        if (text != null)
        {
            return handle;
        }
        TerminateProcessNow();
        return null;
    }

    internal static PointerBlock* IdentityIbAlt(PointerBlock* value)
    {
        return value;
    }

    internal static void NoOpAquRange(std.BucketIterator* first, std.BucketIterator* last)
    {
    }

    /// <summary>
    /// Frees one 32-byte node, matching a single-node allocation from AllocateNodes.
    /// </summary>
    internal static void DeallocateNode(NodeAllocator* allocator, std.ListNode* node)
    {
        nhg(node, 32ul);
    }

    internal static std.ListHeader* IdentityAsi(std.ListHeader* value)
    {
        return value;
    }

    /// <summary>
    /// Copies the float into the pair's first 4 bytes; both tags only pick the overload.
    /// </summary>
    internal static std.FloatPairStorage* InitAtdFromFloat(std.FloatPairStorage* pair, std._Zero_then_variadic_args_t tag, std._Zero_then_variadic_args_t* innerTag, float* value)
    {
        *(float*)pair = *value;
        return pair;
    }

    internal static std.BucketIterator* DereferenceAquIterator(std.BucketIterator** iterator)
    {
        return *iterator;
    }

    internal static void CopyNodeSlot(std.ListNode** target, std.ListNode** source)
    {
        *target = *source;
    }

    /// <summary>
    /// 576460752303423487 is 2^59 - 1, the largest count whose product with 32 fits in a ulong;
    /// 2^59 nodes would wrap to 0 bytes. Larger counts call ifo, and the product below is reached
    /// only if ifo returns.
    /// </summary>
    internal static ulong MaxNodeCountBytes(ulong count)
    {
        if (count > 576460752303423487ul)
        {
            ifo();
        }
        return count * 32ul;
    }

    internal static void NoOpAtg(std.EmptyMarker* marker)
    {
    }

    internal static std.BlockAllocator* IdentityAsj(std.BlockAllocator* allocator)
    {
        return allocator;
    }

    internal static std.ListConstIterator* InitArrFromWhere(std.NodeList* list, std.ListConstIterator* result, std.ListNode* where)
    {
        *(std.ListNode**)result = where;
        return result;
    }

    /// <summary>
    /// Frees count nodes at 32 bytes each, so count must equal the allocated count.
    /// </summary>
    internal static void DeallocateNodes(NodeAllocator* allocator, std.ListNode* nodes, ulong count)
    {
        nhg(nodes, count * 32ul);
    }

    internal static float ReadFloatValue(std.FloatHolder* holder)
    {
        return *(float*)holder;
    }

    /// <summary>
    /// Same 2^59 - 1 limit as MaxNodeCountBytes, so a full list's byte size fits in a ulong.
    /// </summary>
    internal static ulong MaxSizeArs(std.NodeList* list)
    {
        return 576460752303423487ul;
    }

    internal static void DeallocateNodeRange(NodeAllocator* allocator, std.ListNode* nodes, ulong count)
    {
        nhg(nodes, count * 32ul);
    }

    /// <summary>
    /// Runs jul on the stored target only when it is non-null, so a guard holding null does
    /// nothing.
    /// </summary>
    internal static void ClearGuardRelease(std.FloatHolder._Clear_guard* guard)
    {
        std.FloatHolder* target = *(std.FloatHolder**)guard;
        if (target != null)
        {
            jul(target);
        }
    }

    /// <summary>
    /// Stores the target that ClearGuardRelease will later pass to jul.
    /// </summary>
    internal static std.FloatHolder._Clear_guard* InitClearGuard(std.FloatHolder._Clear_guard* guard, std.FloatHolder* target)
    {
        *(std.FloatHolder**)guard = target;
        return guard;
    }

    /// <summary>
    /// The node's value starts 16 bytes past the node address: a node at 0x1000 has its value at
    /// 0x1010, inside the 32-byte node.
    /// </summary>
    internal static std.NodeValue* GetAquEndPointer(std.BucketIterator* iterator)
    {
        return (std.NodeValue*)(*(byte**)iterator + 16);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreAskPointersEqual(std.ListUncheckedIterator* left, std.ListUncheckedIterator* right)
    {
        // Equal when both iterators hold the same node address.
        return *(long*)left == *(long*)right;
    }

    /// <summary>
    /// Same 16-byte offset as GetAquEndPointer, for unchecked list iterators.
    /// </summary>
    internal static std.NodeValue* GetAskEndPointer(std.ListUncheckedIterator* iterator)
    {
        return (std.NodeValue*)(*(byte**)iterator + 16);
    }

    /// <summary>
    /// 2305843009213693951 is 2^61 - 1, the largest count of 8-byte slots whose byte size fits in a
    /// ulong.
    /// </summary>
    internal static ulong MaxSizeArq(std.BucketVector* buckets)
    {
        return 2305843009213693951ul;
    }

    internal static float* GetFloatPointerB(std.FloatHolder* holder)
    {
        return (float*)holder;
    }

    internal static NodeAllocator* CastToAsnFromArs(std.NodeList* list)
    {
        return (NodeAllocator*)list;
    }

    /// <summary>
    /// Same node limit as MaxSizeArs, so AllocateNodes stays within range when callers respect it.
    /// </summary>
    internal static ulong MaxSizeAsn(NodeAllocator* allocator)
    {
        return 576460752303423487ul;
    }

    internal static BucketAllocator* CastToAsmFromAsl(std.BucketAllocatorHolder* holder)
    {
        return (BucketAllocator*)holder;
    }

    internal static ulong MaxSizeAsm(BucketAllocator* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static NodeAllocator* CastToAsnFromAsz2(std.NodeAllocatorHolder* holder)
    {
        return (NodeAllocator*)holder;
    }

    internal static ulong MaxSizeAsnAlt(NodeAllocator* allocator)
    {
        return 576460752303423487ul;
    }

    internal static float* GetFloatPointerC(std.FloatKeyTraits* traits)
    {
        return (float*)traits;
    }

    internal static ulong MaxSizeAsmAlt(BucketAllocator* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static void NoOpAsi(std.ListHeader* list)
    {
    }

    /// <summary>
    /// Copies the float into the pair's first 4 bytes; tag only picks the overload.
    /// </summary>
    internal static std.FloatPairAlt* InitAtoFromFloat(std.FloatPairAlt* pair, std._Zero_then_variadic_args_t tag, float* value)
    {
        *(float*)pair = *value;
        return pair;
    }

    internal static NodeAllocator* IdentityAsnWithAsb(NodeAllocator* allocator, NodeAllocatorTag* tag)
    {
        return allocator;
    }

    internal static char** IdentityCharSlotAlt(char** value)
    {
        return value;
    }

    internal static PointerBlock* IdentityIbSlot(PointerBlock* value)
    {
        return value;
    }

    internal static ulong* IdentityUlongSlot(ulong* value)
    {
        return value;
    }

    /// <summary>
    /// Stores the address of key, not its value, so the tuple is only good while key is.
    /// InitAtqFromThisArg, InitAtqExact and InitAtzFromUlong store the address the same way.
    /// </summary>
    internal static std.KeyTuple* InitAtqFromUlong(std.KeyTuple* tuple, ulong* key)
    {
        *(ulong**)tuple = key;
        return tuple;
    }

    internal static std.EmptyTuple* IdentityHz(std.EmptyTuple* tuple)
    {
        return tuple;
    }

    /// <summary>
    /// Reinterprets the node value as its leading ulong key.
    /// </summary>
    internal static ulong* CastToUlongPointer(std.NodeValue* value)
    {
        return (ulong*)value;
    }

    internal static PointerBlock* IdentityIbPointer(PointerBlock* value)
    {
        return value;
    }

    internal static NodeAllocatorTag* IdentityAsbSlot(NodeAllocatorTag* value)
    {
        return value;
    }

    internal static void DeallocateNodeAlt(NodeAllocator* allocator, std.ListNode* node)
    {
        nhg(node, 32ul);
    }

    internal static void NoOpNodeSlot(std.ListNode** node)
    {
    }

    internal static std._Zero_then_variadic_args_t* IdentityZeroArgs(std._Zero_then_variadic_args_t* value)
    {
        return value;
    }

    internal static float* IdentityFloatPointer(float* value)
    {
        return value;
    }

    internal static void NoOpAquSlotRange(std.BucketIterator** first, std.BucketIterator** last)
    {
    }

    internal static std.ListNode** IdentityNodeSlotA(std.ListNode** value)
    {
        return value;
    }

    internal static std.ListNode** IdentityNodeSlotB(std.ListNode** value)
    {
        return value;
    }

    internal static std.ListNode** CopyNodeSlotAlt(std.ListNode** location, std.ListNode** source)
    {
        *location = *source;
        return location;
    }

    internal static std.NodeValue* IdentityAtm(std.NodeValue* value)
    {
        return value;
    }

    internal static void NoOpAsnAtm(NodeAllocator* allocator, std.NodeValue* value)
    {
    }

    /// <summary>
    /// Exchange for node slots: the new value arrives as void**, is stored, and the old node
    /// pointer is returned.
    /// </summary>
    internal static std.ListNode* ExchangeNodeSlot(std.ListNode** value, void** newValue)
    {
        std.ListNode* old = *value;
        *value = (std.ListNode*)*newValue;
        return old;
    }

    internal static void CopyNodeSlotB(std.ListNode** target, std.ListNode** source)
    {
        *target = *source;
    }

    internal static std.ListHeader* IdentityAsiSlot(std.ListHeader* value)
    {
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreFloatKeysNotEqual(std.FloatKeyTraits* traits, ulong* firstKey, ulong* secondKey)
    {
        // Compares the two keys as 64-bit integers; traits is not read, and the float inside it
        // plays no part.
        return *firstKey != *secondKey;
    }

    internal static void NoOpFileRange(BlockWrapper* files, PointerBlock* first, PointerBlock* last)
    {
    }

    /// <summary>
    /// Same 2^59 - 1 limit as the node helpers, matching the 32-byte elements that
    /// AllocateNodesChecked sizes for this allocator.
    /// </summary>
    internal static ulong MaxSizeAgd(BlockWrapper* files)
    {
        return 576460752303423487ul;
    }

    internal static std.FloatPairBase* CastToAtt(std.FloatPairStorage* pair)
    {
        return (std.FloatPairBase*)pair;
    }

    internal static std.KeyEqualTraits* CastToAtu(std.FloatPairAlt* pair)
    {
        return (std.KeyEqualTraits*)pair;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreAtuKeysEqual(std.KeyEqualTraits* traits, ulong* left, ulong* right)
    {
        // Plain 64-bit equality of the two keys; traits is not read.
        return *left == *right;
    }

    internal static std.BlockAllocator* CastToAsjFromAgd(BlockWrapper* files)
    {
        return (std.BlockAllocator*)files;
    }

    internal static ulong MaxSizeAsj(std.BlockAllocator* allocator)
    {
        return 576460752303423487ul;
    }

    internal static std.BlockAllocator* CastToAsjFromAsyB(std.BlockAllocatorHolder* holder)
    {
        return (std.BlockAllocator*)holder;
    }

    internal static BucketAllocator* IdentityAsmWithAsb(BucketAllocator* allocator, NodeAllocatorTag* tag)
    {
        return allocator;
    }

    /// <summary>
    /// Reads the count through the pointer and applies AllocateNodesChecked's limit test and size
    /// rules.
    /// </summary>
    internal static PointerBlock* AllocateNodesFromCount(std.BlockAllocator* allocator, ulong* count)
    {
        return AllocateNodesChecked(allocator, *count);
    }

    /// <summary>
    /// The allocator is not read; jxs constructs the target from source.
    /// </summary>
    internal static void ConstructRangeFromPointers(std.BlockAllocator* allocator, PointerBlock* target, PointerBlock* source)
    {
        jxs(target, source);
    }

    internal static PointerBlock* DereferenceIbIterator(PointerBlock** iterator)
    {
        return *iterator;
    }

    internal static std.KeyTuple* InitAtqFromThisArg(std.KeyTuple* tuple, ulong* key)
    {
        *(ulong**)tuple = key;
        return tuple;
    }

    internal static std.piecewise_construct_t* IdentityPiecewise(std.piecewise_construct_t* value)
    {
        return value;
    }

    internal static std.KeyTuple* IdentityAtq(std.KeyTuple* value)
    {
        return value;
    }

    internal static std.EmptyTuple* IdentityHzAlt(std.EmptyTuple* value)
    {
        return value;
    }

    /// <summary>
    /// The allocator is not read; jxv builds the node value from the key tuple and the empty value
    /// tuple.
    /// </summary>
    internal static void ConstructPiecewiseNode(NodeAllocator* allocator, std.NodeValue* value, std.piecewise_construct_t* tag, std.KeyTuple* keys, std.EmptyTuple* values)
    {
        jxv(value, tag, keys, values);
    }

    internal static bool* IdentityBoolSlot(bool* value)
    {
        return value;
    }

    internal static std.ListNode** IdentityNodeSlotC(std.ListNode** value)
    {
        return value;
    }

    internal static std.BucketIterator* IdentityAquAlt(std.BucketIterator* value)
    {
        return value;
    }

    internal static void NoOpAtmLocation(std.NodeValue* location)
    {
    }

    internal static std.ListNode** IdentityNodeSlotD(std.ListNode** value)
    {
        return value;
    }

    internal static std.ListNode** CopyNodeSlotC(std.ListNode** location, std.ListNode** source)
    {
        *location = *source;
        return location;
    }

    /// <summary>
    /// Allocates count elements of 32 bytes. Counts above 2^59 - 1 call ifo first, because their
    /// product would wrap past ulong.MaxValue.
    /// </summary>
    internal static PointerBlock* AllocateNodesChecked(std.BlockAllocator* allocator, ulong count)
    {
        if (count > 576460752303423487ul)
        {
            ifo();
        }
        ulong bytes = count * 32ul;
        void* memory;
        // Requests of 4096 bytes or more go to ioi and smaller ones to @new: 200 elements make
        // 6400 bytes and take the ioi path, while 10 make 320 and take @new.
        if (bytes >= 4096ul)
        {
            memory = ioi(bytes);
        }
        else if (bytes != 0ul)
        {
            memory = @new(bytes);
        }
        else
        {
            // A zero count allocates nothing and returns null.
            memory = null;
        }
        return (PointerBlock*)memory;
    }

    internal static std.KeyTuple* InitAtqExact(std.KeyTuple* tuple, std._Exact_args_t tag, ulong* key)
    {
        *(ulong**)tuple = key;
        return tuple;
    }

    internal static std.BucketIterator* IdentityAquSlot(std.BucketIterator* value)
    {
        return value;
    }

    internal static std.EmptyTuple* IdentityHzExact(std.EmptyTuple* tuple, std._Exact_args_t tag)
    {
        return tuple;
    }

    internal static std.KeyTupleStorage* InitAtzFromUlong(std.KeyTupleStorage* storage, ulong* key)
    {
        *(ulong**)storage = key;
        return storage;
    }

    /// <summary>
    /// Returns the key address stored by the InitAtq helpers.
    /// </summary>
    internal static ulong* GetAtqPointer(std.KeyTuple* tuple)
    {
        return *(ulong**)tuple;
    }

    internal static std.KeyTuple* IdentityAtqSlot(std.KeyTuple* value)
    {
        return value;
    }

    internal static void* PlacementAllocate(ulong size, void* where, PlacementUnitD.__clr_placement_new_t tag) => where;

    /// <summary>
    /// Placement delete paired with the tag-D placement form; empty because that form reserved
    /// nothing.
    /// </summary>
    internal static void @delete(void* memory, void* where, PlacementUnitD.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Reinterprets the CRect as a RECT; in MFC CRect derives from RECT and adds no fields, so the
    /// layouts match.
    /// </summary>
    internal static tagRECT* CastToTagRect(CRect* rect)
    {
        return (tagRECT*)rect;
    }

    internal static void RegisterExitHandlerG()
    {
        _atexit_m(&jzv);
    }

    internal static void ReleaseDefaultFrameE()
    {
        idf();
    }

    internal static std._Nontrivial_dummy_type* IdentityDummyType(std._Nontrivial_dummy_type* value)
    {
        return value;
    }

    /// <summary>
    /// Casts whatever niz returns to the document state type, without any check.
    /// </summary>
    internal static DocState* GetDocStateFromNiz()
    {
        return (DocState*)niz();
    }

    internal static View* GetViewFromDocState(DocState* state)
    {
        return (View*)nlt((LcOmDoc*)state);
    }

    /// <summary>
    /// Same as OpenDocumentFiles except that kdt gets true as its third argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OpenDocumentFilesAlt(DocState* state, BlockWrapper* filenames)
    {
        return kdt(state, filenames, true);
    }

    /// <summary>
    /// Same as GetSelectionTreeFromFrame: null when msv gives no frame, otherwise the tree reached
    /// through ngp and nfs.
    /// </summary>
    internal static LcOmStateSelectionTreeCtrl* GetSelectionTreeFromFrameAlt()
    {
        Frame* frame = (Frame*)msv();
        if (frame == null)
        {
            return null;
        }
        return nfs(ngp((LcOmFrame*)frame));
    }
}
