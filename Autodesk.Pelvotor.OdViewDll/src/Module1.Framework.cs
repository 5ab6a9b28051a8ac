/*
 * Gives a native host framework static entry points into the managed WinForms side: frame and
 * document callbacks, full-screen and tooltip control through MainWindowBridge, main-form display,
 * the recent-file list, option dialogs, toggle commands, dock windows and a family of
 * ShowMessageBox overloads that turn wide-character pointers into strings. It also holds small
 * pointer utilities: placement allocators that return the address they are given, single-owner
 * holders for LcUSysPathModifier that tear down through nol and a 16-byte delete, and element
 * allocators that free their memory if construction throws. Shared state sits in static fields:
 * fto and fum hold element classes until their Release methods null them, and fxj is a flag set by
 * MarkWindowShown and cleared by ShowMainForm. The RegisterShutdownHook methods queue exit
 * callbacks through _atexit_m, and the GC page-out helper forces a full collection on pass 9 only.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
  /// <summary>
  /// Returns its argument unchanged. Nothing is copied and no ownership moves.
  /// </summary>
  internal static LcOpNwdPlugin** PassThroughNwdPtr(LcOpNwdPlugin** _Val)
  {
    return _Val;
  }

  /// <summary>
  /// Copies the plugin pointer stored at source into the slot at _Ptr. Only the pointer value
  /// moves, so both slots then refer to the same plugin and neither one frees it.
  /// </summary>
  internal static void CopyNwdPtrInto(std.ayb* allocator, LcOpNwdPlugin** _Ptr, LcOpNwdPlugin** source)
  {
    *_Ptr = *source;
  }

  /// <summary>
  /// Same pass-through as PassThroughNwdPtr, for the Nwf plugin type.
  /// </summary>
  internal static LcOpNwfPlugin** PassThroughNwfPtr(LcOpNwfPlugin** _Val)
  {
    return _Val;
  }

  /// <summary>
  /// Same slot-to-slot pointer copy as CopyNwdPtrInto, for the Nwf plugin type.
  /// </summary>
  internal static void CopyNwfPtrInto(std.ayc* allocator, LcOpNwfPlugin** _Ptr, LcOpNwfPlugin** source)
  {
    *_Ptr = *source;
  }

  internal static LcOpScenePropsPlugin** PassThroughScenePropsPtr(LcOpScenePropsPlugin** _Val)
  {
    return _Val;
  }

  internal static void CopyScenePropsPtrInto(std.ayd* allocator, LcOpScenePropsPlugin** _Ptr, LcOpScenePropsPlugin** source)
  {
    *_Ptr = *source;
  }

  /// <summary>
  /// Writes *source into *_Location and returns _Location, so the call can be chained like an
  /// assignment. The pointer previously held in the slot is overwritten without being released.
  /// </summary>
  internal static LcOpNwdPlugin** AssignNwdPtr(LcOpNwdPlugin** _Location, LcOpNwdPlugin** source)
  {
    *_Location = *source;
    return _Location;
  }

  internal static LcOpNwfPlugin** AssignNwfPtr(LcOpNwfPlugin** _Location, LcOpNwfPlugin** source)
  {
    *_Location = *source;
    return _Location;
  }

  internal static LcOpScenePropsPlugin** AssignScenePropsPtr(LcOpScenePropsPlugin** _Location, LcOpScenePropsPlugin** source)
  {
    *_Location = *source;
    return _Location;
  }

  /// <summary>
  /// Placement form: it allocates nothing and returns _Where. The caller must supply storage of at
  /// least size bytes and construct the object there itself.
  /// </summary>
  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          w.__clr_placement_new_t tag)
  {
    return _Where;
  }

  /// <summary>
  /// Queues kvr to run at exit through _atexit_m. Each RegisterShutdownHook letter queues a
  /// different callback in the same way.
  /// </summary>
  internal static void RegisterShutdownHookA()
  {
    _atexit_m((delegate*<void>)&kvr);
  }

  /// <summary>
  /// Calls idf. Each ReleaseGlobalState letter makes this same call.
  /// </summary>
  internal static void ReleaseGlobalStateA()
  {
    idf();
  }

  internal static void ShowFrameWindow(Frame* frame, int nCmdShow)
  {
  }

  /// <summary>
  /// Reinterprets whatever niz returns as a Doc pointer with no type check. The same niz result
  /// feeds nhj in the progress methods below.
  /// </summary>
  internal static Doc* GetActiveDocument()
  {
    return (Doc*)niz();
  }

  internal static NativeWindowHandle* GetMainWindowHandle(IFrameworkImpl* framework)
  {
    return null;
  }

  internal static AFX_MODULE_STATE* GetStaticModuleState(IFrameworkImpl* framework)
  {
    return AfxGetStaticModuleState();
  }

  internal static void OnDocumentOpened(IFrameworkImpl* framework, CDocument* pOpenedDocument)
  {
  }

  internal static CFrameWnd* FindFrameForWindow(IFrameworkImpl* framework, NativeWindowHandle* hWnd)
  {
    return null;
  }

  internal static void SetWindowTextStub(IFrameworkImpl* framework, NativeWindowHandle* hWnd, AtlValue* text)
  {
  }

  internal static CObject* CreateFrameObject()
  {
    Frame* frame = (Frame*)@new(0x310ul);
    bool constructed = false;
    Frame* result;

    try
    {
      result = frame == null ? null : kwq(frame);
      // Set only after kwq returns, so the finally block can tell a completed construction from
      // one interrupted by an exception. A null allocation also reaches here, so nothing is freed
      // in that case.
      constructed = true;
    }
    finally
    {
      if (!constructed)
        ___CxxCallUnwindDelDtor((delegate*<void*, void>)&FreeMemory, frame);
    }
    return (CObject*)result;
  }

  internal static CRuntimeClass* GetRuntimeClass()
  {
    return nnm();
  }

  internal static AFX_MSGMAP* GetMessageMap(Frame* frame)
  {
    return kwp();
  }

  /// <summary>
  /// Reports Ready for every frame.
  /// </summary>
  internal static LcUPage.PageOutStatus GetPageOutStatus(Frame* frame)
  {
    return LcUPage.PageOutStatus.PageOutStatusReady;
  }

  /// <summary>
  /// Reads the bridge's FullScreen flag and writes back its negation, so two calls in a row restore
  /// the original state.
  /// </summary>
  internal static void ToggleFullScreen(Frame* frame)
  {
    SetFullScreen(!IsFullScreen());
  }

  /// <summary>
  /// Returns the fixed 0x80 whatever frame is passed.
  /// </summary>
  internal static System.UInt32 GetFrameFlags(Frame* frame)
  {
    return 0x80u;
  }

  /// <summary>
  /// nhj(niz()) is cast to the operation state shared with EndProgress and GetProgressIndicator.
  /// nfw receives description before title, the reverse of this method's parameter order, so keep
  /// that order when editing.
  /// </summary>
  internal static LcOpProgress* BeginProgress(
          Frame* frame,
          char* title,
          char* description)
  {
    return nfw(
            (LcOpState*)nhj(niz()),
            LcOpState.ProgressEnd.ProgressEndNormal,
            description,
            title);
  }

  internal static void EndProgress(Frame* frame)
  {
    nfx((LcOpState*)nhj(niz()));
  }

  /// <summary>
  /// Reads the progress object from the same state that BeginProgress and EndProgress act on.
  /// </summary>
  internal static LcOpProgress* GetProgressIndicator(Frame* frame)
  {
    return nmj((LcOpState*)nhj(niz()));
  }

  /// <summary>
  /// Runs nny before nnd; ShutdownSecondary runs nne before nnz. Keep each pair in this order.
  /// </summary>
  internal static void ShutdownPrimary(Frame* frame)
  {
    nny();
    nnd();
  }

  internal static void ShutdownSecondary(Frame* frame)
  {
    nne();
    nnz();
  }

  /// <summary>
  /// U1 marshals the result to native code as a single byte, matching a one-byte native bool.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool IsFullScreen()
  {
    return Autodesk.Pelvotor.OdViewDll.MainWindowBridge.FullScreen;
  }

  internal static void SetFullScreen(
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
          bool active)
  {
    Autodesk.Pelvotor.OdViewDll.MainWindowBridge.FullScreen = active;
  }

  internal static void ShowAppTooltip()
  {
    Autodesk.Pelvotor.OdViewDll.MainWindowBridge.ShowAppButtonTooltip();
  }

  internal static void HideAppTooltip()
  {
    Autodesk.Pelvotor.OdViewDll.MainWindowBridge.CloseAppButtonTooltip();
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          aj.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void RegisterShutdownHookB()
  {
    _atexit_m((delegate*<void>)&kys);
  }

  /// <summary>
  /// Tears down the modifier the holder owns, if there is one: nol runs first, then the 16-byte
  /// block is freed. The holder's slot is not cleared, so the holder must not be read as owning
  /// anything afterwards.
  /// </summary>
  internal static void DestroyPointerHolder(std.bbz* holder)
  {
    LcUSysPathModifier* modifier;

    if (*(LcUSysPathModifier**)holder != null)
    {
      modifier = *(LcUSysPathModifier**)holder;
      nol(modifier);
      delete(modifier, 16ul);
    }
  }

  /// <summary>
  /// A plain pointer cast; no data is read or changed.
  /// </summary>
  internal static std.bcb* ConvertHolderRef(std.bca* holder)
  {
    return (std.bcb*)holder;
  }

  /// <summary>
  /// Deleter: a null pointer does nothing. Otherwise it runs nol and then frees the 16-byte block,
  /// the same teardown as DestroyPointerHolder.
  /// </summary>
  internal static void ResetPointer(std.bcb* deleter, LcUSysPathModifier* _Ptr)
  {
    if (_Ptr != null)
    {
      nol(_Ptr);
      delete(_Ptr, 16ul);
    }
  }

  /// <summary>
  /// Always runs nol, and frees the 16-byte block only when bit 0 of flags is set. Example: flags 1
  /// runs nol and then delete; flags 0 runs nol only and leaves the memory to the caller. The same
  /// address is returned in both cases, so after a call with bit 0 set it points to freed memory
  /// and must not be dereferenced.
  /// </summary>
  internal static void* ReleaseModifier(LcUSysPathModifier* modifier, System.UInt32 flags)
  {
    nol(modifier);
    if ((flags & 1) != 0)
      delete(modifier, 16ul);
    return modifier;
  }

  /// <summary>
  /// Nulls the slot without destroying the previous modifier, so an object it held is no longer
  /// reached through this holder.
  /// </summary>
  internal static std.bbz* ClearHolder(std.bbz* holder)
  {
    *(LcUSysPathModifier**)holder = null;
    return holder;
  }

  /// <summary>
  /// Transfers ownership. The source slot is read and nulled before SetHolderPointer stores the
  /// pointer and destroys this holder's old modifier. Because of that order a self-move is
  /// harmless: with holder == _Right the slot becomes null, then SetHolderPointer restores the same
  /// pointer and finds no previous object to destroy.
  /// </summary>
  internal static std.bbz* MoveAssignHolder(
          std.bbz* holder,
          std.bbz* _Right)
  {
    LcUSysPathModifier* released;

    released = *(LcUSysPathModifier**)_Right;
    *(LcUSysPathModifier**)_Right = null;
    SetHolderPointer(holder, released);
    return holder;
  }

  /// <summary>
  /// Stores the new pointer before tearing down the old one, so the holder never refers to a
  /// modifier that is being destroyed. The old modifier, if any, gets nol and a 16-byte delete.
  /// With equal non-null values for _Ptr and the current pointer, the object is destroyed while the
  /// holder still stores it.
  /// </summary>
  internal static void SetHolderPointer(std.bbz* holder, LcUSysPathModifier* _Ptr)
  {
    LcUSysPathModifier* previous;

    previous = *(LcUSysPathModifier**)holder;
    *(LcUSysPathModifier**)holder = _Ptr;
    if (previous != null)
    {
      nol(previous);
      delete(previous, 16ul);
    }
  }

  /// <summary>
  /// Gives up ownership without destroying anything: it returns the stored pointer and nulls the
  /// slot. The caller then becomes responsible for nol and the 16-byte delete.
  /// </summary>
  internal static LcUSysPathModifier* ReleaseHolderPointer(std.bbz* holder)
  {
    LcUSysPathModifier* previous;

    previous = *(LcUSysPathModifier**)holder;
    *(LcUSysPathModifier**)holder = null;
    return previous;
  }

  /// <summary>
  /// Starts a holder empty. The tag only selects this overload.
  /// </summary>
  internal static std.bca* InitEmptyHolder(std.bca* holder, std._Zero_then_variadic_args_t tag)
  {
    *(LcUSysPathModifier**)holder = null;
    return holder;
  }

  internal static LcUSysPathModifier.ModifyMode* GetModifyModeRef(LcUSysPathModifier.ModifyMode* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// This overload stores _Ptr in the slot. Whatever the slot held before is overwritten without
  /// being destroyed, so use it only on a slot that owns nothing.
  /// </summary>
  internal static std.bbz* ClearHolder(
          std.bbz* holder,
          LcUSysPathModifier* _Ptr)
  {
    *(LcUSysPathModifier**)holder = _Ptr;
    return holder;
  }

  internal static std.bcb* ReturnHolderRef(std.bcb* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Stores *_New_val in *_Val and returns the old value. Nothing is freed, so the caller owns the
  /// returned pointer. Example: with *_Val = A and *_New_val = B, the slot becomes B and A is
  /// returned.
  /// </summary>
  internal static LcUSysPathModifier* ExchangePointer(
          LcUSysPathModifier** _Val,
          LcUSysPathModifier** _New_val)
  {
    LcUSysPathModifier* previous;

    previous = *_Val;
    *_Val = *_New_val;
    return previous;
  }

  /// <summary>
  /// Same exchange, with the new value read through void** and cast without any type check.
  /// </summary>
  internal static LcUSysPathModifier* ExchangePointerVoid(
          LcUSysPathModifier** _Val,
          void** _New_val)
  {
    LcUSysPathModifier* previous;

    previous = *_Val;
    *_Val = (LcUSysPathModifier*)*_New_val;
    return previous;
  }

  /// <summary>
  /// Initializes the holder with the pointer read from *source. Source keeps its copy, so only one
  /// of the two may later destroy the object.
  /// </summary>
  internal static std.bca* InitHolderFrom(
          std.bca* holder,
          std._Zero_then_variadic_args_t tag,
          LcUSysPathModifier** source)
  {
    *(LcUSysPathModifier**)holder = *source;
    return holder;
  }

  internal static LcUSysPathModifier** PassThroughModifierPtr(LcUSysPathModifier** _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Same as the other PlacementAllocate overloads; the tag type only picks the overload.
  /// </summary>
  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          ad.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void RegisterShutdownHookC()
  {
    _atexit_m((delegate*<void>)&lay);
  }

  internal static void ReleaseGlobalStateB()
  {
    idf();
  }

  /// <summary>
  /// Compares components 0, 1 and 2, read through noy, with exact float equality and stops at the
  /// first mismatch. No tolerance is applied, so values that differ only by rounding compare
  /// unequal. A NaN component never compares equal, not even with itself.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool VectorsEqual(LcLVec3f* v1, LcLVec3f* v2)
  {
    return *noy(v1, 0) == *noy(v2, 0)
        && *noy(v1, 1) == *noy(v2, 1)
        && *noy(v1, 2) == *noy(v2, 2);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool VectorsEqual(LcLPos3f* v1, LcLPos3f* v2)
  {
    LcLVec3f* second = noz(v2);
    return VectorsEqual(noz(v1), second);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool PositionsNotEqual(LcLPos3f* v1, LcLPos3f* v2)
  {
    LcLVec3f* second = noz(v2);
    return !VectorsEqual(noz(v1), second);
  }

  /// <summary>
  /// Gets a character pointer into the loader's buffer through mvu. ReleaseStringBuffer, which
  /// calls mvt, is the matching call.
  /// </summary>
  internal static char* GetStringBuffer(StringLoader* loader)
  {
    return mvu((ATL.ok*)loader);
  }

  /// <summary>
  /// Applies now to the static fto. After ReleaseHoldElementClass has run, fto is null and null is
  /// what gets passed.
  /// </summary>
  internal static int GetElementClassCount()
  {
    return now(fto);
  }

  internal static void HoldElementNoOp(LcOdvHoldElement* element, LcOpElement* p)
  {
  }

  internal static void ClearVoidPtrVector(NativeRecordA* vector)
  {
    nqa((LcUVoidPtrVector*)vector);
  }

  /// <summary>
  /// Same allocate-then-construct pattern as CreateFrameObject, with 0x1B0 (432) bytes and lbl as
  /// the constructor. If lbl throws, the sized delete frees the block before the exception leaves.
  /// </summary>
  internal static LcOpElement* CreateHoldElement()
  {
    LcOdvHoldElement* element = (LcOdvHoldElement*)@new(0x1B0ul);
    bool constructed = false;
    LcOdvHoldElement* result;

    try
    {
      result = element == null ? null : lbl(element);
      constructed = true;
    }
    finally
    {
      if (!constructed)
        delete(element, 0x1B0ul);
    }
    return (LcOpElement*)result;
  }

  /// <summary>
  /// Allocates and constructs through lbl, with the same cleanup on failure as CreateHoldElement.
  /// </summary>
  internal static LcOpElement* CloneHoldElement(LcOdvHoldElement* source)
  {
    LcOdvHoldElement* element = (LcOdvHoldElement*)@new(0x1B0ul);
    bool constructed = false;
    LcOdvHoldElement* result;

    try
    {
      result = element == null ? null : lbl(element);
      constructed = true;
    }
    finally
    {
      if (!constructed)
        delete(element, 0x1B0ul);
    }
    return (LcOpElement*)result;
  }

  /// <summary>
  /// Returns the shared static fto whatever element is passed, so all hold elements report one
  /// class object.
  /// </summary>
  internal static LcOpElementClass* GetHoldElementClass(LcOdvHoldElement* element)
  {
    return fto;
  }

  internal static LcOpElementClass* GetHoldElementClassInstance()
  {
    return fto;
  }

  /// <summary>
  /// Passes fto to nqr and then nulls the field, so later calls to the getters return null rather
  /// than the released class. A second call passes null to nqr.
  /// </summary>
  internal static void ReleaseHoldElementClass()
  {
    nqr(fto);
    fto = null;
  }

  internal static int GetHoldMoveElementId()
  {
    return now(fum);
  }

  internal static void HoldMoveElementNoOp(LcOdvHoldMoveElement* element, LcOpElement* p)
  {
  }

  /// <summary>
  /// Hands the element to nqp as a plain LcOpElement.
  /// </summary>
  internal static void DisposeHoldMoveElement(LcOdvHoldMoveElement* element)
  {
    nqp((LcOpElement*)element);
  }

  internal static LcOpElementClass* GetHoldMoveElementClass(LcOdvHoldMoveElement* element)
  {
    return fum;
  }

  internal static LcOpElementClass* GetHoldMoveElementClassInstance()
  {
    return fum;
  }

  /// <summary>
  /// Same release as ReleaseHoldElementClass, applied to fum.
  /// </summary>
  internal static void ReleaseHoldMoveElementClass()
  {
    nqr(fum);
    fum = null;
  }

  /// <summary>
  /// Compares two cameras field by field and returns false at the first difference. It checks the
  /// npf values, then the positions from npg through PositionsNotEqual with exact float comparison,
  /// then the rotations from nph, where a true result from npb counts as a difference, and finally
  /// the npi values. Only when all four checks pass does it return true.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool CamerasEqual(LcNvCamera* p1, LcNvCamera* p2)
  {
    LcLPos3f* position2;
    LcLRotation3f* rotation1;
    LcLRotation3f* rotation2;

    if (npf(p1) != npf(p2))
      return false;
    position2 = npg(p2);
    if (PositionsNotEqual(npg(p1), position2))
      return false;
    rotation1 = nph(p1);
    rotation2 = nph(p2);
    if (npb(rotation1, rotation2))
      return false;
    if (npi(p1) != npi(p2))
      return false;
    return true;
  }

  /// <summary>
  /// A true hold calls lcw. A false hold calls lcy with false and true, in that order.
  /// </summary>
  internal static void ApplyMoveHold(
          MoveObject* mover,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
          bool hold)
  {
    if (hold)
      lcw(mover);
    else
      lcy(mover, false, true);
  }

  internal static void ReleaseStringBuffer(StringLoader* loader)
  {
    mvt((AtlValue*)loader);
  }

  /// <summary>
  /// Returns the slot pointer for index n through sgw, while GetFragmentPtr uses nop for the same
  /// index. NativeRecordA is reinterpreted as LcUVoidPtrVector, and each slot as a fragment
  /// pointer.
  /// </summary>
  internal static LcOaFragment** GetFragmentAt(NativeRecordA* vector, int n)
  {
    return (LcOaFragment**)sgw((LcUVoidPtrVector*)vector, n);
  }

  internal static LcOaFragment** GetFragmentPtr(NativeRecordA* vector, int n)
  {
    return (LcOaFragment**)nop((LcUVoidPtrVector*)vector, n);
  }

  /// <summary>
  /// Calls nom and returns the same vector pointer so calls can be chained.
  /// </summary>
  internal static NativeRecordA* ReserveVoidPtrVector(NativeRecordA* vector)
  {
    nom((LcUVoidPtrVector*)vector);
    return vector;
  }

  internal static void TrimVoidPtrVector(NativeRecordA* vector)
  {
    noq((LcUVoidPtrVector*)vector);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool IsVoidPtrVectorEmpty(NativeRecordA* vector)
  {
    return noo((LcUVoidPtrVector*)vector);
  }

  internal static void AddFragment(NativeRecordA* vector, LcOaFragment* x)
  {
    nqb((LcUVoidPtrVector*)vector, x);
  }

  internal static int GetFragmentCount(NativeRecordA* vector)
  {
    return non((LcUVoidPtrVector*)vector);
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          at.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void RegisterShutdownHookD()
  {
    _atexit_m((delegate*<void>)&les);
  }

  internal static void ReleaseGlobalStateC()
  {
    idf();
  }

  /// <summary>
  /// fxj is a static flag. MarkWindowShown sets it, ShowMainForm clears it, and IsWindowShown and
  /// IsMainFormShown both report it.
  /// </summary>
  internal static void MarkWindowShown()
  {
    fxj = true;
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool IsWindowShown()
  {
    return fxj;
  }

  /// <summary>
  /// Reading Control.Handle makes WinForms create the window handle if it does not exist yet, so
  /// this call can have that side effect.
  /// </summary>
  internal static NativeWindowHandle* GetMainFormHandle()
  {
    System.IntPtr handle;

    handle = Autodesk.Pelvotor.OdViewDll.OdViewFrame.MainForm.Handle;
    return (NativeWindowHandle*)handle.ToPointer();
  }

  internal static void ShowMainForm()
  {
    Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm mainForm;
    NativeWindowHandle* handle;
    int exStyle;

    // When nif returns true nothing happens at all, and fxj is left unchanged as well.
    if (!nif())
    {
      mainForm = (Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm)(object)Autodesk.Pelvotor.OdViewDll.OdViewFrame.MainForm;
      if (mainForm != null)
      {
        handle = GetMainFormHandle();
        // Index -20 is GWL_EXSTYLE. The OR keeps every existing extended style and adds 0x40000,
        // which is WS_EX_APPWINDOW in the Win32 headers.
        exStyle = GetWindowLongW(handle, -20) | 0x40000;
        SetWindowLongPtrW(handle, -20, exStyle);
        ((System.Windows.Forms.Control)mainForm).Visible = true;
        SetForegroundWindow(handle);
      }
      // Cleared whenever nif returns false, even when MainForm is null and nothing was shown.
      fxj = false;
    }
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool IsMainFormShown(IFrameworkImpl* framework)
  {
    return fxj;
  }

  /// <summary>
  /// new string(char*) turns a null pointer into an empty string, so MRUList receives "" rather
  /// than null.
  /// </summary>
  internal static void AddToRecentFiles(char* path)
  {
    string text = new string(path);
    Autodesk.Pelvotor.Gui.Command.MRUList.Instance.Add(text);
  }

  internal static void DisableRecentFiles()
  {
    Autodesk.Pelvotor.Gui.Command.MRUList.Instance.Disable();
  }

  internal static void EnableRecentFiles()
  {
    Autodesk.Pelvotor.Gui.Command.MRUList.Instance.Enable();
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          ao.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void RegisterShutdownHookE()
  {
    _atexit_m((delegate*<void>)&lgs);
  }

  internal static void ReleaseGlobalStateD()
  {
    idf();
  }

  internal static System.UInt32 GetAppDefaultFlags(CWinApp* app)
  {
    return 0;
  }

  internal static void* GetAppHandlerPtr(CWinApp* app)
  {
    return null;
  }

  /// <summary>
  /// 0x1388 is 5000, returned for every app.
  /// </summary>
  internal static System.UInt32 GetAppTimeoutMs(CWinApp* app)
  {
    return 0x1388u;
  }

  internal static void ShutdownApp(CodviewdllApp* app)
  {
    nqy((CWinApp*)app);
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          aw.__clr_placement_new_t tag)
  {
    return _Where;
  }

  /// <summary>
  /// Has nothing to release, because the matching PlacementAllocate overload allocates nothing.
  /// </summary>
  internal static void delete(
          void* memory,
          void* where,
          aw.__clr_placement_new_t tag)
  {
  }

  /// <summary>
  /// Forwards to Win32 GetClassNameW. It returns the number of characters copied, excluding the
  /// terminator, or 0 on failure, and nMaxCount bounds the copy including the terminator.
  /// </summary>
  internal static int GetClassName(
          NativeWindowHandle* hWnd,
          char* lpClassName,
          int nMaxCount)
  {
    return GetClassNameW(hWnd, lpClassName, nMaxCount);
  }

  internal static void RegisterShutdownHookF()
  {
    _atexit_m((delegate*<void>)&lix);
  }

  internal static void ReleaseGlobalStateE()
  {
    idf();
  }

  /// <summary>
  /// Acts only on pass 9; any other pass returns false without collecting. On pass 9 it runs a full
  /// collection, waits for pending finalizers, then collects again so objects released by those
  /// finalizers are also reclaimed. The caller blocks until all three steps finish, and the method
  /// then returns true.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool ForceGarbageCollect(
          aw.GCPageOut* pageOut,
          LcUPage.Context context,
          LcUPage.Action action,
          LcUPage.Priority priority,
          int pass,
          LcUPageOutProgress* progress)
  {
    if (pass != 9)
      return false;
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();
    System.GC.Collect();
    return true;
  }

  /// <summary>
  /// Always reports Ready. SetGCObserverStatus stores nothing, so setting a status never changes
  /// what is read here.
  /// </summary>
  internal static LcUPage.PageOutStatus GetGCObserverStatus(aw.GCPageOutObserver* observer)
  {
    return LcUPage.PageOutStatus.PageOutStatusReady;
  }

  internal static void SetGCObserverStatus(aw.GCPageOutObserver* observer, LcUPage.PageOutStatus status)
  {
  }

  internal static void ReleaseGCPageOut(aw.GCPageOut* pageOut)
  {
    ntj((LcUPageOut*)pageOut);
  }

  internal static void ReleaseGCPageOutObserver(aw.GCPageOutObserver* observer)
  {
    nnb((LcUPageOutObserver*)observer);
  }

  /// <summary>
  /// Same bit-0 rule as ReleaseModifier: mvt always runs, and the 8-byte block is freed only when
  /// bit 0 of flags is set. The returned address may therefore already be freed.
  /// </summary>
  internal static void* DeleteStringBuffer(AtlValue* value, System.UInt32 flags)
  {
    mvt(value);
    if ((flags & 1) != 0)
      delete(value, 8ul);
    return value;
  }

  internal static void ClearIgnoreHelpRequest(IFrameworkImpl* framework)
  {
    Autodesk.Pelvotor.Gui.NWHelp.IgnoreHelpRequest = false;
  }

  /// <summary>
  /// Launches the options only when Bridge.GlobalOptionsHookFunc is set; otherwise the call does
  /// nothing.
  /// </summary>
  internal static void LaunchGlobalOptions(IFrameworkImpl* framework, sbyte* path, IFramework.eOptionsMode optmode)
  {
    Autodesk.Pelvotor.OdViewDll.GlobalOptionsHook hook;
    string optionsPath;

    hook = Autodesk.Pelvotor.OdViewDll.Bridge.GlobalOptionsHookFunc;
    if (hook != null)
    {
      // The explicit null check passes a missing path to the hook as null. Converting a null
      // pointer with new string would produce an empty string instead.
      if (path != null)
        optionsPath = new string(path);
      else
        optionsPath = null;
      // The options mode is converted by numeric value, so both enums must keep matching
      // numbering.
      hook.Launch(optionsPath, (Autodesk.Pelvotor.OdViewDll.GlobalOptionsHook.eOptionsMode)optmode);
    }
  }

  /// <summary>
  /// The execution context passed with every command that ExecuteToggleCommand runs.
  /// </summary>
  private const Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext ToggleCommandExecutionContext =
          (Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext)64;

  internal static void ExecuteToggleCommand(IFrameworkImpl* framework, char* commandId)
  {
    Autodesk.Pelvotor.Gui.Interface.IToggleCommand command;

    // The result of FindCommand is cast directly, so a found command that does not implement
    // IToggleCommand throws InvalidCastException. Only a null result is skipped.
    command = (Autodesk.Pelvotor.Gui.Interface.IToggleCommand)
            Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(
                new string(
                        commandId));
    if (command != null)
      command.Execute(null, ToggleCommandExecutionContext);
  }

  /// <summary>
  /// Looks up the dock window by Id on the application main window and ignores a missing one. A
  /// closed window is reopened by clearing Closed, without a separate Activate call; an open window
  /// is activated.
  /// </summary>
  internal static void ActivateDockWindow(IFrameworkImpl* framework, char* Id)
  {
    Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm mainWindow;
    Autodesk.Pelvotor.Gui.Interface.IDockWindow dockWindow;

    mainWindow = Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm.ApplicationMainWnd;
    dockWindow = mainWindow.GetDockWindow(
            new string(
                    Id));
    if (dockWindow != null)
    {
      if (((Autodesk.Pelvotor.Gui.Interface.IDock)dockWindow).Closed)
        ((Autodesk.Pelvotor.Gui.Interface.IDock)dockWindow).Closed = false;
      else
        dockWindow.Activate();
    }
  }

  /// <summary>
  /// Every ShowMessageBox overload converts each char* with new string, so null pointers become
  /// empty strings. The numeric result of NWMessageBox.Show is cast to IDialogResult, and buttons
  /// and icons are cast the same way, so each pair of enums must keep matching values.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption)
  {
    string captionText;

    captionText = new string(caption);
    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(
                    message),
            captionText);
  }

  /// <summary>
  /// Supplies caption, details and help topic. Buttons, icon and default-button id are the enum
  /// defaults, and "" fills the two other text positions.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtons),
            default(Autodesk.Pelvotor.Gui.NWMessageBox.Icon),
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  /// <summary>
  /// Overloads without a caption parameter pass "" as the caption. Here only the buttons are chosen
  /// by the caller; the icon stays at its default.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          IFramework.IDialogButtons buttons,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            "",
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            default(Autodesk.Pelvotor.Gui.NWMessageBox.Icon),
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  /// <summary>
  /// Only the icon is chosen by the caller; the buttons and default-button id stay at their
  /// defaults.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          IFramework.IMessageBoxIcon icon,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            "",
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtons),
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          IFramework.IDialogButtons buttons,
          IFramework.IMessageBoxIcon icon,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            "",
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            default(Autodesk.Pelvotor.Gui.NWMessageBox.Icon),
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IMessageBoxIcon icon,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtons),
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          IFramework.IMessageBoxIcon icon,
          char* details,
          char* helpTopic)
  {
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText);
  }

  /// <summary>
  /// The custom-label overloads call a Show form without a default-button id. An empty string comes
  /// before the help topic, and the three button labels come last.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            default(Autodesk.Pelvotor.Gui.NWMessageBox.Icon),
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IMessageBoxIcon icon,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtons),
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          IFramework.IMessageBoxIcon icon,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  /// <summary>
  /// Combines details with custom button labels: default-button id, "", details, "", help topic,
  /// then the three labels.
  /// </summary>
  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* details,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            default(Autodesk.Pelvotor.Gui.NWMessageBox.Icon),
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IMessageBoxIcon icon,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* details,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtons),
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  internal static IFramework.IDialogResult ShowMessageBox(
          IFrameworkImpl* framework,
          char* message,
          char* caption,
          IFramework.IDialogButtons buttons,
          IFramework.IMessageBoxIcon icon,
          char* button1Text,
          char* button2Text,
          char* button3Text,
          char* details,
          char* helpTopic)
  {
    string button3 = new string(button3Text);
    string button2 = new string(button2Text);
    string button1 = new string(button1Text);
    string helpText = new string(helpTopic);
    string detailsText = new string(details);
    string captionText = new string(caption);

    return (IFramework.IDialogResult)Autodesk.Pelvotor.Gui.NWMessageBox.Show(
            new string(message),
            captionText,
            (Autodesk.Pelvotor.Gui.Interface.DialogButtons)buttons,
            (Autodesk.Pelvotor.Gui.NWMessageBox.Icon)icon,
            default(Autodesk.Pelvotor.Gui.Interface.DialogButtonID),
            "",
            detailsText,
            "",
            helpText,
            button1,
            button2,
            button3);
  }

  /// <summary>
  /// Parses with the current culture, allowing whitespace on either side, and returns whole seconds
  /// since 1970-01-01 00:00. Example: "1970-01-02" gives 86400. The long cast truncates toward
  /// zero, so 1.9 seconds gives 1, and dates before 1970 give negative values. A failed parse
  /// returns 0, the same value as the epoch itself.
  /// </summary>
  internal static long ParseUnixTime(IFrameworkImpl* framework, char* pasted)
  {
    string text;
    System.DateTime epoch;
    System.TimeSpan elapsed;
    System.DateTime parsed;

    text = new string(pasted);
    parsed = default(System.DateTime);
    if (System.DateTime.TryParse(
            text,
            System.Globalization.DateTimeFormatInfo.CurrentInfo,
            System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite,
            out parsed))
    {
      epoch = new System.DateTime(1970, 1, 1);
      // Subtract ignores DateTimeKind, so no time-zone conversion is applied between the parsed
      // value and the epoch.
      elapsed = parsed.Subtract(epoch);
      return (long)elapsed.TotalSeconds;
    }
    return 0;
  }

  /// <summary>
  /// Like ParseUnixTime, but the text must match format exactly apart from surrounding whitespace.
  /// Example: "1970-01-01 00:01:00" with "yyyy-MM-dd HH:mm:ss" gives 60, and any mismatch gives 0.
  /// </summary>
  internal static long ParseUnixTimeExact(IFrameworkImpl* framework, char* pasted, char* format)
  {
    string text;
    string formatText;
    System.DateTime epoch;
    System.TimeSpan elapsed;
    System.DateTime parsed;

    text = new string(pasted);
    formatText = new string(format);
    parsed = default(System.DateTime);
    if (System.DateTime.TryParseExact(
            text,
            formatText,
            System.Globalization.DateTimeFormatInfo.CurrentInfo,
            System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite,
            out parsed))
    {
      epoch = new System.DateTime(1970, 1, 1);
      elapsed = parsed.Subtract(epoch);
      return (long)elapsed.TotalSeconds;
    }
    return 0;
  }

  /// <summary>
  /// Calls muv and then muo with false on the shared appFrame; ResumeAppFrame makes the same calls
  /// with true. Both do nothing while appFrame is null.
  /// </summary>
  internal static void SuspendAppFrame(IFrameworkImpl* framework)
  {
    if (Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame != null)
    {
      muv(Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame, false);
      muo(Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame, false);
    }
  }

  internal static void ResumeAppFrame(IFrameworkImpl* framework)
  {
    if (Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame != null)
    {
      muv(Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame, true);
      muo(Autodesk.Pelvotor.OdViewDll.AppFrameBridgeGlobals.appFrame, true);
    }
  }

  /// <summary>
  /// Runs the Application.Idle handlers synchronously with a fresh EventArgs.
  /// </summary>
  internal static void RaiseIdleEvent(DocState* state)
  {
    System.Windows.Forms.Application.RaiseIdle(
            new System.EventArgs());
  }

  /// <summary>
  /// nrm compares str1 with the buffer that mvu returns for str2. A result of 0 means equal; any
  /// other value means unequal.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool StringsEqual(AtlValue* str1, AtlValue* str2)
  {
    return nrm(str1, mvu((ATL.ok*)str2)) == 0;
  }

  internal static ATL.IAtlStringMgr* GetStringManager()
  {
    return AfxGetStringManager();
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          au.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          q.__clr_placement_new_t tag)
  {
    return _Where;
  }

  internal static void* PlacementAllocate(
          System.UInt64 size,
          void* _Where,
          ag.__clr_placement_new_t tag)
  {
    return _Where;
  }

  /// <summary>
  /// Same as the other placement delete: nothing was allocated, so nothing is freed.
  /// </summary>
  internal static void delete(
          void* memory,
          void* where,
          ag.__clr_placement_new_t tag)
  {
  }

  internal static void RegisterShutdownHookG()
  {
    _atexit_m((delegate*<void>)&lms);
  }

  internal static void ReleaseGlobalStateF()
  {
    idf();
  }
}
