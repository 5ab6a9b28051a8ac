/*
 * Static helpers that the managed view layer calls to work on native memory, handles and windows.
 * Each helper receives raw pointers and treats the first 8 bytes behind them as a stored pointer,
 * handle or value. Checked arithmetic returns 0 on success or one shared error code, and leaves
 * the output untouched on failure. Allocation helpers send requests of 4096 bytes or more through
 * ioi, smaller non-zero requests through @new, and return null for zero. Several routines only
 * return their argument or have empty bodies, so calling them changes no state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Internal.ApiImplementation;

internal partial class Module1
{
	/// <summary>
	/// Returns the caller's storage _Where without allocating; _Size and the tag only select this
	/// overload, and the other PlacementAllocate overloads behave the same way.
	/// </summary>
	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, z.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal unsafe static void* PlacementNewSized(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Turns a Win32 error code into an HRESULT. Zero, or any value that is negative when read as
	/// int, passes through unchanged. A positive code keeps its low 16 bits and gets 0x80070000
	/// added, so x = 5 becomes 0x80070005.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint num;
		// The int cast makes any code with its top bit set count as already being an HRESULT, so
		// it is not wrapped a second time.
		if ((int)x <= 0)
		{
			num = x;
		}
		else
		{
			num = (x & 0xFFFFu) | 0x80070000u;
		}
		return (int)num;
	}

	/// <summary>
	/// Forwards to the wide-character GetObjectW and returns its result unchanged.
	/// </summary>
	internal unsafe static int GetObject(void* h, int c, void* pv)
	{
		return GetObjectW(h, c, pv);
	}

	internal unsafe static long SendMessage(NativeWindowHandle* hWnd, uint Msg, ulong wParam, long lParam)
	{
		return SendMessageW(hWnd, Msg, wParam, lParam);
	}

	internal unsafe static NativeWindowHandle* GetNextWindow(NativeWindowHandle* hWnd, uint nDirection)
	{
		return GetWindow(hWnd, nDirection);
	}

	internal static int abs(int _X)
	{
		return Math.Abs(_X);
	}

	/// <summary>
	/// The product is computed in 64 bits so it cannot wrap, then anything above uint.MaxValue is
	/// rejected. For example, 65536 * 65536 = 4294967296 exceeds 4294967295, so the error code is
	/// returned and *piResult is not written.
	/// </summary>
	internal unsafe static int MultiplyUInt32Checked(uint* piResult, uint iLeft, uint iRight)
	{
		ulong num = iLeft * (ulong)iRight;
		if (num > uint.MaxValue)
		{
			// The checked arithmetic helpers all return this same failure code, and none of them
			// writes the output on this path.
			return -2147024362;
		}
		*piResult = (uint)num;
		return 0;
	}

	/// <summary>
	/// hr is not tested for failure here. One specific code goes to AfxThrowMemoryException, and
	/// any other value, including 0, goes to AfxThrowOleException, so only call this with a failing
	/// hr.
	/// </summary>
	internal static void ThrowOnFailureHResult(int hr)
	{
		if (hr == -2147024882)
		{
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnsFalse()
	{
		return false;
	}

	internal unsafe static void CriticalSectionNoOp(ATL.CComCriticalSection* _Arg)
	{
	}

	/// <summary>
	/// msj is called with both extra arguments set to 0, and a zero return counts as failure. The
	/// failure is converted with the same mapping as HRESULT_FROM_WIN32; a non-zero return gives 0.
	/// </summary>
	internal unsafe static int InitCriticalSectionHResult(ATL.CComCriticalSection* _TRYW128)
	{
		int result = 0;
		uint lastError;
		if (msj((_RTL_CRITICAL_SECTION*)_TRYW128, 0u, 0u) == 0)
		{
			// GetLastError is read right after the failing call, before any other call could
			// replace the thread's last-error value.
			lastError = GetLastError();
			uint num;
			if ((int)lastError <= 0)
			{
				num = lastError;
			}
			else
			{
				num = (lastError & 0xFFFFu) | 0x80070000u;
			}
			result = (int)num;
		}
		return result;
	}

	/// <summary>
	/// Deletes the section and returns 0 in every case, so callers cannot detect a failure through
	/// the return value.
	/// </summary>
	internal unsafe static int DestroyCriticalSection(ATL.CComCriticalSection* _Arg)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)_Arg);
		return 0;
	}

	/// <summary>
	/// Reads the BSTR pointer stored in the CComBSTR. A null pointer gives null. Otherwise
	/// SysAllocStringByteLen makes a new string of the same byte length, which the caller then
	/// owns.
	/// </summary>
	internal unsafe static char* CopyBstr(ATL.CComBSTR* _Val)
	{
		ulong num = (ulong)(*(long*)_Val);
		if ((byte)((num == 0L) ? 1u : 0u) != 0)
		{
			return null;
		}
		if (num != 0L)
		{
			// The copy uses the byte length rather than a character count, so a string with an odd
			// number of bytes is copied exactly.
			uint num2 = SysStringByteLen(num);
			return SysAllocStringByteLen(*(long*)_Val, num2);
		}
		return SysAllocStringByteLen(0L, 0u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsBstrEmpty(ATL.CComBSTR* _Val)
	{
		// Returns true only when the stored pointer is null, so an allocated zero-length string
		// counts as not empty.
		return (byte)((*(long*)_Val == 0L) ? 1u : 0u) != 0;
	}

	internal unsafe static int CopyVariant(ATL.CComVariant* _Val, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)_Val, pSrc);
	}

	/// <summary>
	/// Stores the manager pointer in the first slot of the nil-string data; nothing else is
	/// initialized here.
	/// </summary>
	internal unsafe static void SetNilStringManager(ATL.CNilStringData* _Arg, ATL.IAtlStringMgr* _Arg2)
	{
		*(long*)_Arg = (long)_Arg2;
	}

	/// <summary>
	/// Copies the 8-byte span value and returns _Arg, so assignments can be chained.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CFileTimeSpan* AssignFileTimeSpan(ATL.CFileTimeSpan* _Arg, ATL.CFileTimeSpan* _Arg2)
	{
		*(long*)_Arg = *(long*)_Arg2;
		return _Arg;
	}

	internal static int _AfxInitManaged()
	{
		return 0;
	}

	/// <summary>
	/// Returns _Arg without reading dcSrc, so nothing is copied.
	/// </summary>
	[SpecialName]
	internal unsafe static CDumpContext* AssignDumpContext(CDumpContext* _Arg, CDumpContext* dcSrc)
	{
		return _Arg;
	}

	/// <summary>
	/// Moves the handle: the source value is read, the source slot is cleared to 0, and then the
	/// value is written to _Arg. Any value _Arg held before is overwritten here, not closed.
	/// Because the read happens before the clear, a self-move (_Arg == _Arg2) keeps the handle.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CHandle* MoveAssignHandle(ATL.CHandle* _Arg, ATL.CHandle* _Arg2)
	{
		void* num = (void*)*(long*)_Arg2;
		*(long*)_Arg2 = 0L;
		*(long*)_Arg = (long)num;
		return _Arg;
	}

	/// <summary>
	/// Stores the raw handle in the slot; any value already there is overwritten.
	/// </summary>
	internal unsafe static void AttachHandle(ATL.CHandle* _Arg, void* _Arg2)
	{
		*(long*)_Arg = (long)_Arg2;
	}

	/// <summary>
	/// Returns the stored handle and zeroes the slot, so the CHandle no longer refers to it and the
	/// caller takes ownership.
	/// </summary>
	internal unsafe static void* DetachHandle(ATL.CHandle* _Arg)
	{
		long num = *(long*)_Arg;
		*(long*)_Arg = 0L;
		return (void*)num;
	}

	internal unsafe static ATL.CAtlReleaseManagedClassFactories* CastToFactoryReleaser(ATL.CAtlReleaseManagedClassFactories* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Registers icx with _atexit_m so that it runs when the module's exit handlers run.
	/// </summary>
	internal unsafe static void RegisterExitHandler()
	{
		_atexit_m((delegate*<void>)(&icx));
	}

	internal unsafe static ATL.IAtlStringMgr* AsStringMgrInterface(ATL.CAtlStringMgr* _Arg)
	{
		return (ATL.IAtlStringMgr*)_Arg;
	}

	/// <summary>
	/// Calls idf first, then returns the same initializer pointer.
	/// </summary>
	internal unsafe static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* InitStringMgrStatics(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* _Arg)
	{
		idf();
		return _Arg;
	}

	internal unsafe static void* GetStringMgrInitializerPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* _Arg)
	{
		return _Arg;
	}

	internal static void EnsureStringMgrStatics()
	{
		idf();
	}

	/// <summary>
	/// Stores the native path pointer in the first slot of the GraphicsPath wrapper.
	/// </summary>
	internal unsafe static void AttachNativePath(Gdiplus.GraphicsPath* _Arg, Gdiplus.GpPath* nativePathArg)
	{
		*(long*)_Arg = (long)nativePathArg;
	}

	/// <summary>
	/// Rounds the bits per row up to a multiple of 32 and converts the result to bytes. For
	/// example, width 10 at 24 bpp gives 240 + 31 = 271, 271 / 32 = 8, and 8 * 4 = 32 bytes.
	/// </summary>
	internal static int ComputeBitmapStride(int nWidth, int nBPP)
	{
		return (nWidth * nBPP + 31) / 32 * 4;
	}

	/// <summary>
	/// Runs ied and then ief, in that order, before returning _Arg.
	/// </summary>
	internal unsafe static ATL.ATLImplementationDetails.CImageStaticInitializer* InitImageStatics(ATL.ATLImplementationDetails.CImageStaticInitializer* _Arg)
	{
		ied();
		ief();
		return _Arg;
	}

	internal unsafe static void StartGdiPlus(ATL.CImage.CInitGDIPlus* _Arg)
	{
		iem(_Arg);
	}

	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* _Arg)
	{
		__ExceptionPtrDestroy(_Arg);
	}

	internal static long GetMaxInt64()
	{
		return long.MaxValue;
	}

	[SpecialName]
	internal unsafe static std.hz* AssignStdHz(std.hz* _Arg, std.hz* _Arg2)
	{
		return _Arg;
	}

	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	/// <summary>
	/// These container-base hooks have empty bodies, so calling them changes no memory.
	/// </summary>
	internal unsafe static void ResetContainerBase(std._Container_base0* _Arg)
	{
	}

	internal unsafe static void MoveContainerBase(std._Container_base0* _Arg, std._Container_base0* _Arg2)
	{
	}

	internal unsafe static void BindContainerAllocator(std._Container_base0* _Arg, std._Fake_allocator* _Arg2)
	{
	}

	/// <summary>
	/// Copies only the first pointer slot of _Right into _Arg.
	/// </summary>
	internal unsafe static std._Iterator_base12* CopyIteratorBase(std._Iterator_base12* _Arg, std._Iterator_base12* _Right)
	{
		*(long*)_Arg = *(long*)_Right;
		return _Arg;
	}

	internal unsafe static std._Fake_proxy_ptr_impl* ConstructFakeProxy(std._Fake_proxy_ptr_impl* _Arg, std._Fake_allocator* _Arg2, std._Container_base0* _Arg3)
	{
		return _Arg;
	}

	internal unsafe static void ResetFakeProxy(std._Fake_proxy_ptr_impl* _Arg)
	{
	}

	internal static void _Check_memory_order(uint _Order)
	{
	}

	/// <summary>
	/// DefWindowProcW runs on every call. Its result is returned only when lAppFrameResult is
	/// non-zero; a zero lAppFrameResult gives 0 even though default processing has already
	/// happened.
	/// </summary>
	internal unsafe static long DefaultWindowProcFallback(long lAppFrameResult, NativeWindowHandle* hWnd, uint uMsg, ulong wParam, long lParam)
	{
		long result = DefWindowProcW(hWnd, uMsg, wParam, lParam);
		long result2;
		if (lAppFrameResult != 0L)
		{
			result2 = result;
		}
		else
		{
			result2 = 0L;
		}
		return result2;
	}

	/// <summary>
	/// When a frame is given, mut's result decides what is returned. A null frame acts as if mut
	/// returned 1, so the default result is passed back.
	/// </summary>
	internal unsafe static long ApplicationFrameWndProc(AdApplicationFrame* pAppFrame, NativeWindowHandle* hWnd, uint uMsg, ulong wParam, long lParam)
	{
		long num;
		if (pAppFrame != null)
		{
			num = mut(pAppFrame, hWnd, uMsg, wParam, lParam);
		}
		else
		{
			num = 1L;
		}
		// This call comes after mut and runs even when mut returned 0. A zero from mut changes
		// only the returned value, not whether default processing happens.
		long num2 = DefWindowProcW(hWnd, uMsg, wParam, lParam);
		long result;
		if (num != 0L)
		{
			result = num2;
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	/// <summary>
	/// Both tokens now hold the same state pointer. When that pointer is non-null it is passed to
	/// msz with 1 and relaxed ordering; a token with no state skips the msz call.
	/// </summary>
	[SpecialName]
	internal unsafe static nw.stop_token* CopyStopToken(nw.stop_token* _Arg, nw.stop_token* _Other)
	{
		long num = *(long*)_Other;
		*(long*)_Arg = num;
		nw.details._Stop_state* ptr = (nw.details._Stop_state*)num;
		if (ptr != null)
		{
			msz((std.ii*)ptr, 1u, std.memory_order.memory_order_relaxed);
		}
		return _Arg;
	}

	[SpecialName]
	internal unsafe static LcUAnonWeakReference* AssignAnonWeakReference(LcUAnonWeakReference* _Arg, LcUAnonWeakReference* _Other)
	{
		// Assignment is delegated to mtj on the base weak-reference type.
		mtj((LcUBaseWeakReference*)_Arg, (LcUBaseWeakReference*)_Other);
		return _Arg;
	}

	internal unsafe static Frame* GetCurrentFrame()
	{
		return (Frame*)msv();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsWebServicesLoaderReady(WebServicesLoader* _Arg)
	{
		return true;
	}

	/// <summary>
	/// SignedIn, SignedOut and PreSigningOut each raise one AppFrameBridge event. Every other value
	/// falls into the default branch, where only DualServerStatusChanged raises an event and all
	/// remaining values are ignored.
	/// </summary>
	internal unsafe static void OnWebServicesChanged(WebServicesObserver* _Arg, LcWebServicesManagerObserver.ChangeType change_type)
	{
		switch (change_type)
		{
		default:
			if (change_type == LcWebServicesManagerObserver.ChangeType.DualServerStatusChanged)
			{
				AppFrameBridge.RaiseServerTypeChanged();
			}
			break;
		case LcWebServicesManagerObserver.ChangeType.SignedIn:
			AppFrameBridge.RaiseSignedIn();
			break;
		case LcWebServicesManagerObserver.ChangeType.SignedOut:
			AppFrameBridge.RaiseSignedOut();
			break;
		case LcWebServicesManagerObserver.ChangeType.PreSigningOut:
			AppFrameBridge.RaiseSigningOut();
			break;
		}
	}

	internal unsafe static void ReinitializeLj(std.lj* _Arg)
	{
		iiv(_Arg);
	}

	internal unsafe static void ReleaseMq(std.mq* _Arg)
	{
	}

	internal unsafe static void ReleaseMr(std.mr* _Arg)
	{
	}

	internal unsafe static void ReleaseMs(std.ms* _Arg)
	{
	}

	internal unsafe static void ReleaseMt(std.mt* _Arg)
	{
	}

	internal unsafe static std.mu* ReturnMu(std.mu* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.pq* BindPqAllocator(std.pq* _Arg, std.pq* _Al)
	{
		return _Arg;
	}

	internal unsafe static std.ps* BindPsAllocator(std.ps* _Arg, std.ps* _Al)
	{
		return _Arg;
	}

	internal unsafe static std.pw* CastIbToPw(PointerBlock* _Arg)
	{
		return (std.pw*)_Arg;
	}

	internal unsafe static std.pw* ViewIbAsPw(PointerBlock* _Arg)
	{
		return (std.pw*)_Arg;
	}

	internal unsafe static void ResetMrBxty(std.mr._Bxty* _Arg)
	{
	}

	internal unsafe static std.pw* BindPwAllocator(std.pw* _Arg, std.pw* _Al)
	{
		return _Arg;
	}

	internal unsafe static std.mu* CastIaToMu(std.ia* _Arg)
	{
		return (std.mu*)_Arg;
	}

	internal unsafe static std.mu* ViewIaAsMu(std.ia* _Arg)
	{
		return (std.mu*)_Arg;
	}

	internal unsafe static void ResetMtBxty(std.mt._Bxty* _Arg)
	{
	}

	internal unsafe static std.mu* BindMuAllocator(std.mu* _Arg, std.mu* _Al)
	{
		return _Arg;
	}

	[SpecialName]
	internal unsafe static std.pq* AssignPq(std.pq* _Arg, std.pq* __unnamed001)
	{
		return _Arg;
	}

	[SpecialName]
	internal unsafe static std.ps* AssignPs(std.ps* _Arg, std.ps* __unnamed001)
	{
		return _Arg;
	}

	[SpecialName]
	internal unsafe static std.pw* AssignPw(std.pw* _Arg, std.pw* __unnamed001)
	{
		return _Arg;
	}

	[SpecialName]
	internal unsafe static std.mu* AssignMu(std.mu* _Arg, std.mu* __unnamed001)
	{
		return _Arg;
	}

	/// <summary>
	/// Compares the pointed-to values as unsigned and returns the pointer to the larger one. On a
	/// tie such as 3 and 3, _Left is returned because _Right must be strictly greater to win.
	/// </summary>
	internal unsafe static ulong* MaxUInt64Pointer(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Right) > (ulong)(*(long*)_Left))
		{
			result = _Right;
		}
		else
		{
			result = _Left;
		}
		return result;
	}

	internal unsafe static std.qs* CastLjToQs(std.lj* _Arg)
	{
		return (std.qs*)_Arg;
	}

	internal unsafe static std.pw* CastMqToPw(std.mq* _Arg)
	{
		return (std.pw*)_Arg;
	}

	internal unsafe static std.pw* ViewMqAsPw(std.mq* _Arg)
	{
		return (std.pw*)_Arg;
	}

	internal unsafe static std.mu* CastMsToMu(std.ms* _Arg)
	{
		return (std.mu*)_Arg;
	}

	internal unsafe static std.mu* ViewMsAsMu(std.ms* _Arg)
	{
		return (std.mu*)_Arg;
	}

	internal unsafe static void ResetIaPair(std.ia* _Arg, std.ia* _Right)
	{
	}

	internal unsafe static void ResetMt(std.mt* _Arg)
	{
	}

	internal unsafe static void CopyByte(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal unsafe static std.qs* CastRuToQs(std.ru* _Arg)
	{
		return (std.qs*)_Arg;
	}

	internal unsafe static void AssignByte(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Checks the remaining headroom before adding, so the sum never wraps. For example, tLeft =
	/// ulong.MaxValue - 1 and tRight = 2 give a headroom of 1, which is less than 2, so the error
	/// code is returned.
	/// </summary>
	internal unsafe static int AddUInt64Checked(ulong* ptResult, ulong tLeft, ulong tRight)
	{
		if (ulong.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*(long*)ptResult = (long)(tLeft + tRight);
		return 0;
	}

	/// <summary>
	/// Returns _Arg without reading pszCategoryName; every CategoryInit overload below does the
	/// same for its own type.
	/// </summary>
	internal unsafe static ATL.rx* CategoryInitRx(ATL.rx* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.rz* CategoryInitRz(ATL.rz* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sb* CategoryInitSb(ATL.sb* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sd* CategoryInitSd(ATL.sd* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sf* CategoryInitSf(ATL.sf* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sh* CategoryInitSh(ATL.sh* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sj* CategoryInitSj(ATL.sj* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sl* CategoryInitSl(ATL.sl* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sn* CategoryInitSn(ATL.sn* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sp* CategoryInitSp(ATL.sp* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sr* CategoryInitSr(ATL.sr* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.su* CategoryInitSu(ATL.su* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sw* CategoryInitSw(ATL.sw* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.sy* CategoryInitSy(ATL.sy* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.ta* CategoryInitTa(ATL.ta* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tc* CategoryInitTc(ATL.tc* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.te* CategoryInitTe(ATL.te* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tg* CategoryInitTg(ATL.tg* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.ti* CategoryInitTi(ATL.ti* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tk* CategoryInitTk(ATL.tk* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tn* CategoryInitTn(ATL.tn* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tp* CategoryInitTp(ATL.tp* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	internal unsafe static ATL.tr* CategoryInitTr(ATL.tr* _Arg, char* pszCategoryName)
	{
		return _Arg;
	}

	/// <summary>
	/// A zero left operand returns 0 straight away, which also keeps the division check below from
	/// dividing by zero. For example, tLeft = 2 and tRight = 2^63 fail because ulong.MaxValue / 2 =
	/// 2^63 - 1 is less than 2^63.
	/// </summary>
	internal unsafe static int MultiplyUInt64Checked(ulong* ptResult, ulong tLeft, ulong tRight)
	{
		if (tLeft == 0L)
		{
			*(long*)ptResult = 0L;
			return 0;
		}
		if (ulong.MaxValue / tLeft < tRight)
		{
			return -2147024362;
		}
		*(long*)ptResult = (long)(tLeft * tRight);
		return 0;
	}

	internal unsafe static int AddInt32Checked(int* ptResult, int tLeft, int tRight)
	{
		// Worked example: tLeft = 2147483000 and tRight = 1000 give a headroom of 647, which is
		// less than 1000, so the code fails.
		if (int.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*ptResult = tLeft + tRight;
		return 0;
	}

	internal unsafe static void ReleaseOj(ATL.oj* _Arg)
	{
		iio(_Arg);
	}

	/// <summary>
	/// Adds nAlign - 1 and then clears the low bits; + binds tighter than &amp;, so the mask
	/// applies to the whole sum. nAlign must be a power of two. For example, n = 13 and nAlign = 8
	/// give 20 &amp; ~7 = 16, and n = 16 stays 16.
	/// </summary>
	internal static int AlignUp(int n, uint nAlign)
	{
		return n + (int)nAlign - 1 & ~((int)nAlign - 1);
	}

	/// <summary>
	/// Uses the same headroom test as the 64-bit version, with uint bounds.
	/// </summary>
	internal unsafe static int AddUInt32Checked(uint* ptResult, uint tLeft, uint tRight)
	{
		if (uint.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*(int*)ptResult = (int)(tLeft + tRight);
		return 0;
	}

	internal unsafe static int* CastUjToIntPtr(std.uj* _Source)
	{
		return (int*)_Source;
	}

	internal static ulong IdentityLength(ulong _Len)
	{
		return _Len;
	}

	internal unsafe static std.mu* ForwardMu(std.mu* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroyOpRange(LcOpElement** _First, LcOpElement** _Last, std.qs* __unnamed002)
	{
	}

	internal unsafe static char* ForwardCharPtr(char* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void ResetBytePtr(sbyte** _Obj)
	{
	}

	internal unsafe static void AssignBytePtr(sbyte** _Obj, sbyte** _Val)
	{
		*(long*)_Obj = *(long*)_Val;
	}

	internal unsafe static sbyte* ReturnBytePointer(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static std.mt* ReturnMt(std.mt* _Val)
	{
		return _Val;
	}

	internal unsafe static std.mt* ReturnMtAlt(std.mt* _Val)
	{
		return _Val;
	}

	internal unsafe static void* AllocateBytesOrNull(ulong _Bytes)
	{
		if (_Bytes >= 4096L)
		{
			return ioi(_Bytes);
		}
		if (_Bytes != 0L)
		{
			return @new(_Bytes);
		}
		return null;
	}

	internal unsafe static sbyte* ReturnByteValue(sbyte* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* AssignByteAt(sbyte* _Location, sbyte* _Val)
	{
		*_Location = *_Val;
		return _Location;
	}

	/// <summary>
	/// A null stored pointer skips mtd. The slot is not cleared afterwards, unlike in
	/// ReleaseMiniVector.
	/// </summary>
	internal unsafe static void ReleaseUs(std.us* _Arg)
	{
		ulong num = (ulong)(*(long*)_Arg);
		if (num != 0L)
		{
			mtd(num);
		}
	}

	/// <summary>
	/// Follows the same pattern with mtc; the slot keeps its value after the call.
	/// </summary>
	internal unsafe static void ReleaseUt(std.ut* _Arg)
	{
		ulong num = (ulong)(*(long*)_Arg);
		if (num != 0L)
		{
			mtc(num);
		}
	}

	internal unsafe static std.qs* ReturnQs(std.qs* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ulong GetMaxSizeIb(PointerBlock* _Arg)
	{
		return 9223372036854775806uL;
	}

	internal unsafe static ulong GetMaxSizeIa(std.ia* _Arg)
	{
		return 9223372036854775807uL;
	}

	internal unsafe static ulong GetMaxSizePw(std.pw* _Arg)
	{
		return long.MaxValue;
	}

	internal unsafe static ulong GetMaxSizeMu(std.mu* _Arg)
	{
		return ulong.MaxValue;
	}

	internal unsafe static sbyte* ReturnSignedPtr(sbyte* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ulong* MinUInt64Pointer(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Left) > (ulong)(*(long*)_Right))
		{
			result = _Right;
		}
		else
		{
			result = _Left;
		}
		return result;
	}

	internal unsafe static me* ReturnMe(me* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static LcUData* ReturnUData(LcUData* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static LcUData** ReturnUDataPtrRef(LcUData** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.pq* ReturnPq(std.pq* _Arg)
	{
		return _Arg;
	}

	internal unsafe static LcUData** ForwardUDataPtr(LcUData** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the element pointer stored at the iterator position.
	/// </summary>
	internal unsafe static LcUData* DereferenceUDataIt(LcUData** _It)
	{
		return (LcUData*)*(long*)_It;
	}

	internal unsafe static LcUData* DereferenceUDataSe(LcUData** _Se)
	{
		return (LcUData*)*(long*)_Se;
	}

	internal unsafe static std.ps* ReturnPs(std.ps* _Arg)
	{
		return _Arg;
	}

	internal unsafe static me** ReturnMePtr(me** _Arg)
	{
		return _Arg;
	}

	internal unsafe static me* DereferenceMeIt(me** _It)
	{
		return (me*)*(long*)_It;
	}

	internal unsafe static me* DereferenceMeSe(me** _Se)
	{
		return (me*)*(long*)_Se;
	}

	internal unsafe static std.pw* ReturnPw(std.pw* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Raises *_Capacity by one before allocating, then lowers it again, so the caller sees the
	/// original capacity while one extra element has been allocated. For example, a capacity of 15
	/// allocates 16 chars (32 bytes), and *_Capacity reads 15 again afterwards.
	/// </summary>
	internal unsafe static char* AllocateCharsPlusOne(std.pw* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		ulong count = (ulong)(*(long*)_Capacity);
		char* result = AllocateCharBuffer(_Al, count);
		*(long*)_Capacity = *(long*)_Capacity + -1;
		return result;
	}

	internal unsafe static void AssignCharPtr(char** _Obj, char** _Val)
	{
		*(long*)_Obj = *(long*)_Val;
	}

	internal unsafe static std.mu* ForwardMuArg(std.mu* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Uses the same temporary +1 as the char version. A capacity of 4095 therefore becomes a
	/// 4096-byte request and goes through ioi.
	/// </summary>
	internal unsafe static sbyte* AllocateBytesPlusOne(std.mu* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		ulong num = (ulong)(*(long*)_Capacity);
		void* result;
		if (num >= 4096L)
		{
			result = ioi(num);
		}
		else if (num != 0L)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		*(long*)_Capacity = *(long*)_Capacity + -1;
		return (sbyte*)result;
	}

	internal unsafe static void AssignSBytePtr(sbyte** _Obj, sbyte** _Val)
	{
		*(long*)_Obj = *(long*)_Val;
	}

	/// <summary>
	/// The allocator argument is not read; destruction goes through DestroyUDataInPlace, which
	/// calls mst.
	/// </summary>
	internal unsafe static void DestroyUData(std.pq* _Al, LcUData* _Ptr)
	{
		DestroyUDataInPlace(_Ptr);
	}

	internal unsafe static void DestroyMe(std.ps* _Al, me* _Ptr)
	{
		msx(_Ptr);
	}

	internal unsafe static char** ReturnCharPtrRef(char** _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte** ReturnSBytePtrRef(sbyte** _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte** ForwardSBytePtrRef(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** AssignSBytePtrRef(sbyte** _Location, sbyte** _Val)
	{
		*(long*)_Location = *(long*)_Val;
		return _Location;
	}

	internal unsafe static me** ReturnMePtrRef(me** _Arg)
	{
		return _Arg;
	}

	internal unsafe static char* AllocateChars(std.pw* _Al, ulong* _Count)
	{
		return AllocateCharBuffer(_Al, (ulong)(*(long*)_Count));
	}

	internal unsafe static char** ForwardCharPtrRef(char** _Arg)
	{
		return _Arg;
	}

	internal unsafe static char** AssignCharPtrRef(char** _Location, char** _Val)
	{
		*(long*)_Location = *(long*)_Val;
		return _Location;
	}

	/// <summary>
	/// Reads the count through the pointer and applies the same size routing; the allocator
	/// argument is not used.
	/// </summary>
	internal unsafe static sbyte* AllocateBytes(std.mu* _Al, ulong* _Count)
	{
		ulong num = (ulong)(*(long*)_Count);
		void* result;
		if (num >= 4096L)
		{
			result = ioi(num);
		}
		else if (num != 0L)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (sbyte*)result;
	}

	internal unsafe static sbyte** ReturnSBytePtrRefAlt(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** AssignSBytePtrRefAlt(sbyte** _Location, sbyte** _Val)
	{
		*(long*)_Location = *(long*)_Val;
		return _Location;
	}

	internal unsafe static void DestroyUDataInPlace(LcUData* _Location)
	{
		mst(_Location);
	}

	internal unsafe static void DestroyMeInPlace(me* _Location)
	{
		msx(_Location);
	}

	/// <summary>
	/// Destructs through mst first. Freeing happens only when bit 1 is set: with bit 4 clear it
	/// goes through mss, and with bit 4 set it calls delete with 16 bytes. _Ptr is returned in
	/// either case, so after a free the returned pointer must not be used.
	/// </summary>
	internal unsafe static void* DeleteUData(LcUData* _Ptr, uint __unnamed001)
	{
		mst(_Ptr);
		if ((__unnamed001 & 1) != 0)
		{
			if ((__unnamed001 & 4) == 0)
			{
				mss(_Ptr);
			}
			else
			{
				delete(_Ptr, 16uL);
			}
		}
		return _Ptr;
	}

	/// <summary>
	/// Destructs through msx and frees 8 bytes only when bit 1 of the flags is set.
	/// </summary>
	internal unsafe static void* DeleteMe(me* _Ptr, uint __unnamed001)
	{
		msx(_Ptr);
		if ((__unnamed001 & 1) != 0)
		{
			delete(_Ptr, 8uL);
		}
		return _Ptr;
	}

	internal unsafe static char* AllocateCharBuffer(std.pw* _Al, ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			ifo();
		}
		ulong num = _Count * 2;
		void* result;
		if (num >= 4096L)
		{
			result = ioi(num);
		}
		else if (num != 0L)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (char*)result;
	}

	/// <summary>
	/// There is no ifo guard here because each element is one byte, so the count is already the
	/// byte size.
	/// </summary>
	internal unsafe static sbyte* AllocateSByteBuffer(std.mu* _Al, ulong _Count)
	{
		void* result;
		if (_Count >= 4096L)
		{
			result = ioi(_Count);
		}
		else if (_Count != 0L)
		{
			result = @new(_Count);
		}
		else
		{
			result = null;
		}
		return (sbyte*)result;
	}

	internal unsafe static LcUData* ReturnUDataArg(LcUData* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The allocator argument is ignored; msu builds the element at _Ptr from _Val.
	/// </summary>
	internal unsafe static void ConstructUData(std.pq* __unnamed000, LcUData* _Ptr, LcUData* _Val)
	{
		msu(_Ptr, _Val);
	}

	internal unsafe static me* ReturnMeArg(me* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructMe(std.ps* __unnamed000, me* _Ptr, me* _Val)
	{
		msy(_Ptr, _Val);
	}

	/// <summary>
	/// Applies the same guard as AllocateCharBuffer, then returns the byte size at two bytes per
	/// char.
	/// </summary>
	internal static ulong ComputeCharBytes(ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			ifo();
		}
		return _Count * 2;
	}

	internal static ulong ReturnCount(ulong _Count)
	{
		return _Count;
	}

	internal unsafe static LcUData* MoveConstructUData(LcUData* _Location, LcUData* _Val)
	{
		return msu(_Location, _Val);
	}

	internal unsafe static me* MoveConstructMe(me* _Location, me* _Val)
	{
		return msy(_Location, _Val);
	}

	/// <summary>
	/// Like the first overload, this returns _Where without allocating.
	/// </summary>
	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, ai.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAutomationActionActive()
	{
		// Reads ApplicationImpl.IsAutomationAction on every call, so the result is never cached.
		return ApplicationImpl.IsAutomationAction;
	}

	internal unsafe static PointerBlock* GetElementAddress(BlockWrapper* _Arg, ulong _Pos)
	{
		// The base pointer is read from the wrapper's first slot and elements are 32 bytes apart,
		// so _Pos = 3 gives base + 96. _Pos is not checked against any bound.
		return (PointerBlock*)((long)(_Pos * 32uL) + *(long*)_Arg);
	}

	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, af.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal unsafe static void SerializeCObject(CObject* _Arg, CArchive* ar)
	{
	}

	/// <summary>
	/// Calls delete without a size, unlike the Delete* helpers, which pass a fixed size.
	/// </summary>
	internal unsafe static void FreeMemory(void* p)
	{
		delete(p);
	}

	internal unsafe static void ResetCObject(CObject* _Arg)
	{
	}

	internal unsafe static void DumpCObject(CObject* _Arg, CDumpContext* dc)
	{
	}

	internal unsafe static void RegisterExitCleanup()
	{
		// Registers iri with _atexit_m so that it runs with the module's exit handlers.
		_atexit_m((delegate*<void>)(&iri));
	}

	internal unsafe static void EnsureStaticsInitialized()
	{
		idf();
	}

	internal unsafe static void DoWndDataExchange(NativeWindow* _Arg, CDataExchange* pDX)
	{
	}

	internal unsafe static int CreateDialogFromTemplateId(CDialog* _Arg, uint nIDTemplate, NativeWindow* pParentWnd)
	{
		// Casting to ushort keeps only the low 16 bits of the template ID before widening it, so
		// 0x10005 becomes 5.
		return iro(_Arg, (ulong)(ushort)nIDTemplate, pParentWnd);
	}

	internal unsafe static void ReleaseFileDialog(LcFileDialog* _Arg)
	{
		// Releases the dialog by calling mvx on its LcOmFileDialog view.
		mvx((LcOmFileDialog*)_Arg);
	}

	internal unsafe static void DestroyAhc(std.ahc* _Arg)
	{
		irx(_Arg);
	}

	internal unsafe static std.ahf* CastAhcToAhf(std.ahc* _Arg)
	{
		return (std.ahf*)_Arg;
	}

	internal unsafe static std.ahf* CastAhjToAhf(std.ahj* _Arg)
	{
		return (std.ahf*)_Arg;
	}

	internal unsafe static void ResetMr(std.mr* _Arg)
	{
	}

	internal unsafe static void CopyWChar(char* _Left, char* _Right)
	{
		*(ushort*)(void*)_Left = *(ushort*)(void*)_Right;
	}

	internal unsafe static void CopyWCharAlt(char* _Left, char* _Right)
	{
		*(ushort*)(void*)_Left = *(ushort*)(void*)_Right;
	}

	internal unsafe static void ResetWCharPtr(char** _Obj)
	{
	}

	internal unsafe static char* ReturnWCharPtr(char* _Val)
	{
		return _Val;
	}

	internal unsafe static char* AssignWCharAt(char* _Location, char* _Val)
	{
		*(ushort*)(void*)_Location = *(ushort*)(void*)_Val;
		return _Location;
	}

	internal unsafe static std.ahf* ReturnAhf(std.ahf* _Arg)
	{
		return _Arg;
	}

	internal unsafe static char* ForwardWCharPtr(char* _Arg)
	{
		return _Arg;
	}

	internal unsafe static LcLPos3f* ReturnLPos3f(LcLPos3f* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void ReleaseLPos3f(std.ahf* __unnamed000, LcLPos3f* _Ptr)
	{
		mvs(_Ptr);
	}

	internal unsafe static void DestroyLPos3f(LcLPos3f* _Location)
	{
		mvs(_Location);
	}

	internal unsafe static void* DeleteLPos3f(LcLPos3f* _Ptr, uint __unnamed001)
	{
		// Destructs through mvs and frees 24 bytes only when bit 1 of the flags is set.
		mvs(_Ptr);
		if ((__unnamed001 & 1) != 0)
		{
			delete(_Ptr, 24uL);
		}
		return _Ptr;
	}

	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, aa.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal unsafe static void RegisterExitCleanupUd()
	{
		// Registers iue with _atexit_m.
		_atexit_m((delegate*<void>)(&iue));
	}

	internal unsafe static void EnsureStaticsInitializedUd()
	{
		idf();
	}

	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, az.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal unsafe static void RegisterExitCleanupVu()
	{
		// Registers ivv with _atexit_m.
		_atexit_m((delegate*<void>)(&ivv));
	}

	internal unsafe static void EnsureStaticsInitializedVu()
	{
		idf();
	}

	internal unsafe static void ReleaseBmpPlugin(BmpFormatPlugin* _Arg)
	{
		// Releases the plugin by calling mwl on its LcOpImageFormatPlugin view.
		mwl((LcOpImageFormatPlugin*)_Arg);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsBmpPluginReady(BmpFormatPlugin* _Arg)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsBmpPluginEnabled(BmpFormatPlugin* _Arg)
	{
		return true;
	}

	internal unsafe static void ReleaseMiniVector(bd.__l2.mini_vector* _Arg)
	{
		// A non-null buffer is released through mvq. The slot is then zeroed in every case, so a
		// second call does nothing to the buffer.
		ulong num = (ulong)(*(long*)_Arg);
		if (num != 0L)
		{
			mvq(num);
		}
		*(long*)_Arg = 0L;
	}

	internal unsafe static tagRGBQUAD* GetMiniVectorEntry(bd.__l2.mini_vector* _Arg, uint index)
	{
		// Entries are 4 bytes apart. The uint index is multiplied by 4L in long arithmetic, so
		// large indexes do not wrap at 32 bits; index 10 gives base + 40.
		return (tagRGBQUAD*)((long)(index * 4L) + *(long*)_Arg);
	}

	internal unsafe static bd.__l2.FileHolder* AttachFileHolder(bd.__l2.FileHolder* _Arg, void* held)
	{
		*(long*)_Arg = (long)held;
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CloseFileHolder(bd.__l2.FileHolder* _Arg)
	{
		// The all-ones value in the slot is the code's empty marker. The method returns true only
		// when CloseHandle returns non-zero, and the slot is reset to the marker whether the close
		// succeeded or not, so a repeated call does not close the same handle again.
		bool result = false;
		ulong num = (ulong)(*(long*)_Arg);
		if (num != ulong.MaxValue)
		{
			bool result2;
			if (CloseHandle(num) == 0)
			{
				result2 = result;
			}
			else
			{
				result2 = true;
			}
			result = result2;
			*(long*)_Arg = -1L;
		}
		return result;
	}

	internal unsafe static void ResetFileHolder(bd.__l2.FileHolder* _Arg)
	{
		ulong num = (ulong)(*(long*)_Arg);
		// Follows the same close-and-reset path as CloseFileHolder but ignores CloseHandle's
		// result.
		if (num != ulong.MaxValue)
		{
			CloseHandle(num);
			*(long*)_Arg = -1L;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ShouldAcceptBmpState(BmpFormatPlugin* __unnamed000, LcOpState* state, NativeWindowHandle* hwnd)
	{
		return true;
	}

	internal unsafe static void ApplyBmpOptions(BmpFormatPlugin* _Arg, LcOaPropertyVector* options)
	{
	}

	internal unsafe static void ReadBmpOptions(BmpFormatPlugin* _Arg, LcOaPropertyVector* options)
	{
	}

	internal unsafe static void* PlacementAllocate(ulong _Size, void* _Where, am.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal unsafe static void OffsetRectangle(CRect* _Arg, int cx, int cy)
	{
		// Reinterprets the CRect as a tagRECT and moves it in place by cx and cy.
		OffsetRect((tagRECT*)_Arg, cx, cy);
	}

	internal unsafe static CObject* ReturnCObject(CObject* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpCObject(CObject* _Arg)
	{
	}

	internal unsafe static void* AllocateSize(ulong nSize)
	{
		// Passes nSize straight to @new, including a request of 0 bytes.
		return @new(nSize);
	}
}
