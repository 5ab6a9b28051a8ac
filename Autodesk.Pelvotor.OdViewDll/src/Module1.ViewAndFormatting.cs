/*
 * Connects view, document and frame pointers to native routines that set the viewer direction,
 * switch tools and apply selection state. It also provides the initialize, shutdown and
 * command-registration hooks for several XML import and export plugins; every one of these hooks
 * returns true. Alongside these are numeric helpers for decimal formatting: digit counters,
 * factor-of-five and low-bit tests, fixed-point log estimates and multiply-shift steps, plus
 * wrappers that pass to-chars calls through to native converters. The remaining helpers read,
 * write or offset a single pointer-sized slot in an iterator, a format-argument index or a facet
 * holder, and share no state beyond what those pointers reference.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe Doc* GetDocumentFromView(View* view)
    {
        // The view pointer is reinterpreted as an LcOmView so that nmv can resolve its owning
        // document, and the result is cast back to Doc.
        return (Doc*)nmv((LcOmView*)view);
    }

    internal static unsafe CRuntimeClass* GetRuntimeClass2()
    {
        // Passes the result of num straight through and takes no view argument, so every caller
        // receives the same value.
        return num();
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(View* view)
    {
        // The view argument is ignored; the map comes from lnc alone.
        return lnc();
    }

    internal static unsafe LcOmStateSelectionTreeCtrl* GetSelectionTreeCtrl(View* pView)
    {
        // The frame is looked up through msv, not through pView, so the result does not depend on
        // which view is passed.
        Frame* frame = (Frame*)msv();
        if (frame == null)
        {
            // With no frame there is no tree control to reach, so null is returned rather than
            // passing a null frame to ngp.
            return null;
        }
        return nfs(ngp((LcOmFrame*)frame));
    }

    internal static unsafe void SetViewDirection(View* view, LcOaPartition.ViewDirection direction)
    {
        // The viewer is resolved from the view through ntk; when there is no viewer the call does
        // nothing.
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, direction);
        }
    }

    internal static unsafe void ActivateSelectTool(View* view)
    {
        // Resolves the kernel tool through the view's viewer in one chain and selects the Select
        // tool. Unlike the direction setters, it does not check the viewer for null.
        nud((LcOpKernelTool*)myh((LcOmWin32KernelViewerEx*)ntk((LcOmView*)view)), LcNvTool.Tool.Select);
    }

    internal static unsafe void ActivateAltTool(View* view)
    {
        // Follows the same chain as ActivateSelectTool but selects the Custom tool.
        nud((LcOpKernelTool*)myh((LcOmWin32KernelViewerEx*)ntk((LcOmView*)view)), LcNvTool.Tool.Custom);
    }

    internal static unsafe void ApplySelectionState(View* view)
    {
        LcOmStateSelectionTreeCtrl* treeCtrl;
        // Repeats the frame lookup done in GetSelectionTreeCtrl: a missing frame leaves the tree
        // control null instead of skipping the call.
        Frame* frame = (Frame*)msv();
        if (frame == null)
        {
            treeCtrl = null;
        }
        else
        {
            treeCtrl = nfs(ngp((LcOmFrame*)frame));
        }
        // Reaches the document's state object through nmv and then nhj, and hands it the tree
        // control. That control may be null when no frame exists.
        nui((LcOpState*)nhj(nmv((LcOmView*)view)), treeCtrl);
    }

    internal static unsafe void ResetKernelTool(View* view)
    {
        // The viewer step always runs, using the view's viewer with a false flag. The document
        // step below runs only when the view has a document.
        nug((LcOpKernelToolViewer*)ntk((LcOmView*)view), false);
        Doc* doc = (Doc*)nmv((LcOmView*)view);
        if (doc != null)
        {
            // The document is cast to LcOmDoc so that nhj can reach its kernel object for nuf.
            nuf((LcOpKernelEx*)nhj((LcOmDoc*)doc));
        }
    }

    /// <summary>
    /// This setter and the five after it hard-code one direction each (Bottom, Back, Top, Left,
    /// Right, Front). Each skips the call when the view has no viewer.
    /// </summary>
    internal static unsafe void SetViewDirectionOne(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Bottom);
        }
    }

    internal static unsafe void SetViewDirectionThree(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Back);
        }
    }

    internal static unsafe void SetViewDirectionZero(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Top);
        }
    }

    internal static unsafe void SetViewDirectionFour(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Left);
        }
    }

    internal static unsafe void SetViewDirectionFive(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Right);
        }
    }

    internal static unsafe void SetViewDirectionTwo(View* view)
    {
        LcOmViewer* viewer = ntk((LcOmView*)view);
        if (viewer != null)
        {
            nuq((LcOpKernelExViewer*)viewer, LcOaPartition.ViewDirection.Front);
        }
    }

    /// <summary>
    /// Placement form: no memory is allocated, and the caller-supplied address is returned as the
    /// object location.
    /// </summary>
    internal static unsafe void* PlacementAllocate(ulong size, void* _Where, ac.__clr_placement_new_t placement)
    {
        return _Where;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool signbit(float _X)
    {
        int result;
        // A nonzero result from _fdsign is treated as a set sign bit. For example, -0.0f gives
        // true even though it compares equal to zero.
        if (_fdsign(_X) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool signbit(double _X)
    {
        int result;
        // Same mapping as the float overload, using _dsign: a nonzero result means the sign bit is
        // set.
        if (_dsign(_X) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNegativeLongDouble(double _X)
    {
        int result;
        // Takes a double but tests it with _ldsign; a nonzero result means the sign bit is set.
        if (_ldsign(_X) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static float fabsf(float _X)
    {
        // Widens to double for Math.Abs and narrows back, which returns the original float
        // magnitude.
        return (float)Math.Abs((double)_X);
    }

    internal static double fabsl(double _X)
    {
        return Math.Abs(_X);
    }

    internal static unsafe void RegisterExitHandler2()
    {
        // Hands the address of lpp to _atexit_m, so lpp runs when the module exits.
        _atexit_m((delegate*<void>)(&lpp));
    }

    internal static unsafe void FlushDeferredInit()
    {
        idf();
    }

    internal static double AbsDouble(double _Xx)
    {
        return Math.Abs(_Xx);
    }

    internal static float AbsFloat(float _Xx)
    {
        return (float)Math.Abs((double)_Xx);
    }

    internal static double AbsoluteValue(double _Xx)
    {
        return Math.Abs(_Xx);
    }

    internal static sbyte GetSByteMax()
    {
        return sbyte.MaxValue;
    }

    internal static int GetInt32Max()
    {
        return int.MaxValue;
    }

    internal static unsafe LcUErrorLogStream* AppendWideString(LcUErrorLogStream* stream, LcUWideStringBuffer* s)
    {
        myy(msq(s));
        return stream;
    }

    internal static unsafe LcUErrorLogStream* AppendInt(LcUErrorLogStream* stream, int d)
    {
        nxk(d);
        return stream;
    }

    /// <summary>
    /// Compares against powers of ten from the top down. Any value at or above 100000000 returns 9,
    /// so ten-digit values also give 9. Example: 4567 fails the tests down to 1000 and returns 4.
    /// </summary>
    internal static uint CountDecimalDigitsUInt32(uint __v)
    {
        if (__v >= 100000000)
        {
            return 9u;
        }
        if (__v >= 10000000)
        {
            return 8u;
        }
        if (__v >= 1000000)
        {
            return 7u;
        }
        if (__v >= 100000)
        {
            return 6u;
        }
        if (__v >= 10000)
        {
            return 5u;
        }
        if (__v >= 1000)
        {
            return 4u;
        }
        if (__v >= 100)
        {
            return 3u;
        }
        int result;
        // Only 0 to 99 reach this point; values below 10, including 0, count as one digit.
        if (__v < 10)
        {
            result = 1;
        }
        else
        {
            result = 2;
        }
        return (uint)result;
    }

    /// <summary>
    /// Multiplies by a fixed-point constant and keeps the bits above bit 19, then adds 1. Example:
    /// __e = 10 gives 12173590 &gt;&gt;&gt; 19 = 23, so the result is 24. The unsigned shift treats
    /// a negative product as a large positive number.
    /// </summary>
    internal static int EstimateLog10Pow2(int __e)
    {
        return (__e * 1217359 >>> 19) + 1;
    }

    /// <summary>
    /// Fixed-point multiply with the fraction in the low 18 bits. Example: __e = 10 gives 789130
    /// &gt;&gt;&gt; 18 = 3.
    /// </summary>
    internal static uint EstimateLog2Pow5(int __e)
    {
        return (uint)(__e * 78913 >>> 18);
    }

    /// <summary>
    /// Fixed-point multiply with the fraction in the low 20 bits. Example: __e = 10 gives 7329230
    /// &gt;&gt;&gt; 20 = 6.
    /// </summary>
    internal static uint EstimateLog10Pow5(int __e)
    {
        return (uint)(__e * 732923 >>> 20);
    }

    internal static ulong DivideByFive(ulong __x)
    {
        return __x / 5uL;
    }

    internal static ulong DivideByTen(ulong __x)
    {
        return __x / 10uL;
    }

    internal static ulong DivideByHundred(ulong __x)
    {
        return __x / 100uL;
    }

    internal static ulong DivideByHundredMillion(ulong __x)
    {
        return __x / 100000000uL;
    }

    internal static ulong DivideByBillion(ulong __x)
    {
        return __x / 1000000000uL;
    }

    /// <summary>
    /// Counts how many times 5 divides the value exactly. The remainder is taken as the difference
    /// of the low 32 bits of the value and of quotient*5; this equals the true remainder because
    /// that remainder is below 5. Example: 250 gives quotients 50, 10 and 2, then 2 leaves
    /// remainder 2, so the count is 3.
    /// </summary>
    internal static uint CountFactorsOfFiveUInt64(ulong __value)
    {
        uint count = 0u;
        ulong quotient = __value / 5uL;
        // If the first division leaves a remainder, the loop is skipped and the count stays 0.
        if ((uint)__value - (uint)(quotient * 5uL) == 0u)
        {
            ulong previous;
            do
            {
                __value = quotient;
                count += 1u;
                previous = quotient;
                quotient = previous / 5uL;
            }
            while ((uint)__value - (uint)(previous / 5uL * 5uL) == 0u);
        }
        return count;
    }

    /// <summary>
    /// Counts every factor of 5 and only then compares the count with __p; it does not stop early
    /// once __p is reached. Example: 250 with __p = 3 counts 3 factors, and 3 &gt;= 3 gives true.
    /// With __p = 4 the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasAtLeastFactorsOfFiveUInt64(ulong __value, uint __p)
    {
        uint count = 0u;
        ulong quotient = __value / 5uL;
        if ((uint)__value - (uint)(quotient * 5uL) == 0u)
        {
            ulong previous;
            do
            {
                previous = quotient;
                count += 1u;
                quotient = previous / 5uL;
            }
            while ((uint)previous - (uint)(previous / 5uL * 5uL) == 0u);
        }
        int result;
        if (count < __p)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLowBitsZeroUInt64(ulong __value, uint __p)
    {
        // Builds a mask of the low __p bits and returns true when the value has none of them set.
        // Example: __p = 3 and value 40 (binary 101000) gives mask 7 and 40 & 7 = 0, so true;
        // value 12 gives 4, so false. C# takes a long shift count mod 64, so __p = 64 gives mask 0
        // and returns true for any value.
        return (byte)((((long)(1L << (int)(__p & (ushort)255)) - 1L & (long)__value) != 0L) ? 0 : 1) != 0;
    }

    internal static uint ComputeRemainderBillion(ulong __vHi, ulong __vLo)
    {
        // Takes the high result of lqs with fixed constants, shifts it right by 29 to get a
        // quotient, and subtracts quotient * 1000000000 from the low 32 bits of __vLo. All of this
        // uses wrapping uint arithmetic.
        return (uint)__vLo - (uint)(lqs(__vHi, __vLo, 9903520314283042199uL, 3560107088838733873uL) >> 29) * 1000000000u;
    }

    internal static uint CeilDivideBy16(uint __e)
    {
        // Rounds up when dividing by 16: 0 gives 0, 16 gives 1 and 17 gives 32 >> 4 = 2.
        return __e + 15 >> 4;
    }

    internal static uint ComputeTableOffset(uint __idx)
    {
        // Linear index: each step is 16 past a base of 120, so __idx = 2 gives 152.
        return __idx * 16u + 120u;
    }

    internal static uint ComputeDecimalExponent(uint __idx)
    {
        // Example: __idx = 2 gives 2525216 >> 18 = 9, plus 25 is 34, and 34 / 9 = 3. The product
        // is uint and wraps for large __idx.
        return ((__idx * 1262608u >> 18) + 25u) / 9u;
    }

    /// <summary>
    /// A 32-bit version of CountFactorsOfFiveUInt64 that uses full uint arithmetic directly.
    /// Example: 125 gives 25, 5 and 1, then 1 leaves a remainder, so the count is 3.
    /// </summary>
    internal static uint CountFactorsOfFiveUInt32(uint __value)
    {
        uint count = 0u;
        uint firstQuotient = __value / 5u;
        uint quotient = firstQuotient;
        if (__value - firstQuotient * 5u == 0u)
        {
            uint next;
            do
            {
                __value = quotient;
                count += 1u;
                next = quotient / 5u;
                quotient = next;
            }
            while (__value - next * 5u == 0u);
        }
        return count;
    }

    /// <summary>
    /// A 32-bit version of HasAtLeastFactorsOfFiveUInt64: it counts all factors of 5 before
    /// comparing with __p.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasAtLeastFactorsOfFiveUInt32(uint __value, uint __p)
    {
        uint count = 0u;
        uint quotient = __value / 5u;
        if (__value - quotient * 5u == 0u)
        {
            uint previous;
            do
            {
                previous = quotient;
                count += 1u;
                quotient = previous / 5u;
            }
            while (previous - (previous / 5u * 5u) == 0u);
        }
        int result;
        if (count < __p)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLowBitsZeroUInt32(uint __value, uint __p)
    {
        // A 32-bit version of the low-bit test. Here an int shift count is taken mod 32, so __p =
        // 32 gives mask 0 and true.
        return (byte)((((1 << (int)(__p & (ushort)255)) - 1 & (int)__value) != 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Forms the top part of the 96-bit product of __m and __factor without 128-bit arithmetic.
    /// __factor is split into 32-bit halves; each half is multiplied by __m; the carry from the low
    /// product (lowProduct &gt;&gt; 32) is added to the high one; and the sum is shifted by __shift
    /// - 32, which needs __shift &gt;= 32. Example: __m = 3, __factor = 2^32 + 2^31, __shift = 33
    /// gives highProduct 3 and carry 1, then 4 &gt;&gt; 1 = 2. The low 32 bits of lowProduct are
    /// dropped, so the result is truncated.
    /// </summary>
    internal static uint MultiplyShiftRound(uint __m, ulong __factor, int __shift)
    {
        ulong multiplier = (ulong)__m;
        ulong highProduct = (__factor >> 32) * multiplier;
        ulong lowProduct = (ulong)(uint)__factor * multiplier;
        return (uint)((lowProduct >> 32) + highProduct >> __shift - 32);
    }

    internal static unsafe ulong ComputeShortestInterval(ulong __m, ulong* __mul, int __j, ulong* __vp, ulong* __vm, uint __mmShift)
    {
        // Works on 4*__m so that the neighbouring points 4m + 2 and 4m - __mmShift - 1 stay
        // integers. All three points go through lra with the same multiplier and shift. The upper
        // and lower results are written through __vp and __vm, and the middle one is returned.
        ulong scaled = __m * 4uL;
        *(long*)__vp = (long)lra(scaled + 2uL, __mul, __j);
        *(long*)__vm = (long)lra(scaled - (ulong)__mmShift - 1uL, __mul, __j);
        return lra(scaled, __mul, __j);
    }

    /// <summary>
    /// The 64-bit counterpart of CountDecimalDigitsUInt32: anything at or above 10000000000000000
    /// returns 17, including larger values.
    /// </summary>
    internal static uint CountDecimalDigitsUInt64(ulong __v)
    {
        if (__v >= 10000000000000000uL)
        {
            return 17u;
        }
        if (__v >= 1000000000000000uL)
        {
            return 16u;
        }
        if (__v >= 100000000000000uL)
        {
            return 15u;
        }
        if (__v >= 10000000000000uL)
        {
            return 14u;
        }
        if (__v >= 1000000000000uL)
        {
            return 13u;
        }
        if (__v >= 100000000000uL)
        {
            return 12u;
        }
        if (__v >= 10000000000uL)
        {
            return 11u;
        }
        if (__v >= 1000000000uL)
        {
            return 10u;
        }
        if (__v >= 100000000uL)
        {
            return 9u;
        }
        if (__v >= 10000000uL)
        {
            return 8u;
        }
        if (__v >= 1000000uL)
        {
            return 7u;
        }
        if (__v >= 100000uL)
        {
            return 6u;
        }
        if (__v >= 10000uL)
        {
            return 5u;
        }
        if (__v >= 1000uL)
        {
            return 4u;
        }
        if (__v >= 100uL)
        {
            return 3u;
        }
        int result;
        if (__v < 10uL)
        {
            result = 1;
        }
        else
        {
            result = 2;
        }
        return (uint)result;
    }

    internal static unsafe std.to_chars_result ToCharsByte(sbyte* _First, sbyte* _Last, byte _Value, int _Base)
    {
        return lxv(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result ToCharsInt32(sbyte* _First, sbyte* _Last, int _Value, int _Base)
    {
        return lxw(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result ToCharsUInt32(sbyte* _First, sbyte* _Last, uint _Value, int _Base)
    {
        return lxx(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result ToCharsInt64(sbyte* _First, sbyte* _Last, long _Value, int _Base)
    {
        return lxy(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result ToCharsUInt64(sbyte* _First, sbyte* _Last, ulong _Value, int _Base)
    {
        return lxz(_First, _Last, _Value, _Base);
    }

    /// <summary>
    /// Passes a default chars_format and a zero final argument to lya.
    /// </summary>
    internal static unsafe std.to_chars_result ToCharsSingle(sbyte* _First, sbyte* _Last, float _Value)
    {
        return lya(_First, _Last, _Value, default(std.chars_format), 0);
    }

    internal static unsafe std.to_chars_result ToCharsDouble(sbyte* _First, sbyte* _Last, double _Value)
    {
        return lyb(_First, _Last, _Value, default(std.chars_format), 0);
    }

    /// <summary>
    /// Identical to ToCharsDouble: both forward the same arguments to lyb.
    /// </summary>
    internal static unsafe std.to_chars_result ToCharsDoubleShortest(sbyte* _First, sbyte* _Last, double _Value)
    {
        return lyb(_First, _Last, _Value, default(std.chars_format), 0);
    }

    internal static unsafe std.to_chars_result ToCharsSingleFormat(sbyte* _First, sbyte* _Last, float _Value, std.chars_format _Fmt)
    {
        return lyc(_First, _Last, _Value, _Fmt, 0);
    }

    internal static unsafe std.to_chars_result ToCharsDoubleFormat(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt)
    {
        return lyd(_First, _Last, _Value, _Fmt, 0);
    }

    /// <summary>
    /// Identical to ToCharsDoubleFormat: both forward to lyd with a zero final argument.
    /// </summary>
    internal static unsafe std.to_chars_result ToCharsDoubleFormatShortest(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt)
    {
        return lyd(_First, _Last, _Value, _Fmt, 0);
    }

    internal static unsafe std.to_chars_result ToCharsSinglePrecision(sbyte* _First, sbyte* _Last, float _Value, std.chars_format _Fmt, int _Precision)
    {
        return lye(_First, _Last, _Value, _Fmt, _Precision);
    }

    internal static unsafe std.to_chars_result ToCharsDoublePrecision(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt, int _Precision)
    {
        return lyf(_First, _Last, _Value, _Fmt, _Precision);
    }

    /// <summary>
    /// Identical to ToCharsDoublePrecision: both forward to lyf.
    /// </summary>
    internal static unsafe std.to_chars_result ToCharsDoublePrecisionShortest(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt, int _Precision)
    {
        return lyf(_First, _Last, _Value, _Fmt, _Precision);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsIntegralFormatArgType(std._Basic_format_arg_type _Ty)
    {
        int result;
        // Adding 255 to a byte subtracts 1 mod 256, so types 1 to 6 map to 0 to 5 and pass. Type 0
        // wraps to 255 and fails, and 7 maps to 6 and fails.
        if ((byte)((byte)_Ty + 255) > 5)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCharOrIntegralFormatArgType(std._Basic_format_arg_type _Ty)
    {
        int result;
        // The same wraparound trick as IsIntegralFormatArgType with a wider bound: types 1 to 9
        // pass and type 0 fails.
        if ((byte)((byte)_Ty + 255) > 8)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Two-state machine over left-hand characters. In state 0 an Extended_Pictographic character
    /// moves it to state 1. In state 1 a ZWJ returns true and resets to 0, an Extend character
    /// keeps state 1, and anything else resets to 0. Any other state byte returns false without
    /// change.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchGraphemeBreakState(std._GB11_LeftHand_regex* state, std._Grapheme_Break_property_values _Left_gbp, std._Extended_Pictographic_property_values _Left_ExtPic)
    {
        switch (*(byte*)state)
        {
            case 0:
            {
                // Reaching state 1 does not answer yes by itself; only a ZWJ seen later in state 1
                // produces true.
                if (_Left_ExtPic == std._Extended_Pictographic_property_values._Extended_Pictographic_value)
                {
                    *(sbyte*)state = 1;
                }
                return false;
            }
            case 1:
            {
                if (_Left_gbp == std._Grapheme_Break_property_values._ZWJ_value)
                {
                    *(sbyte*)state = 0;
                    return true;
                }
                if (_Left_gbp != std._Grapheme_Break_property_values._Extend_value)
                {
                    *(sbyte*)state = 0;
                    return false;
                }
                return false;
            }
        }
        return false;
    }

    internal static void NoOpInitialize()
    {
    }

    internal static unsafe uint* GetIteratorPointer(uint** _It)
    {
        return *_It;
    }

    internal static unsafe void NoOpRangeCheck(uint** _First, uint** _Last)
    {
    }

    /// <summary>
    /// The offset is counted in uint elements, so the stored address moves by _Off * 4 bytes.
    /// </summary>
    internal static unsafe void AdvanceIterator(uint** _Where, long _Off)
    {
        *(long*)_Where = *(long*)_Where + _Off * 4L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LessThanUInt32Pointers(std.blp* comparer, uint* _Left, uint* _Right)
    {
        // The comparer argument is not used; the values are compared directly as unsigned ints.
        return (byte)((*_Left < *_Right) ? 1 : 0) != 0;
    }

    /// <summary>
    /// The index goes in the low 60 bits and any higher bits of _Index_ are dropped, which leaves
    /// the top four bits for the type.
    /// </summary>
    internal static unsafe std._Format_arg_index* SetFormatArgIndex(std._Format_arg_index* index, ulong _Index_)
    {
        *(long*)index = (long)_Index_ & 1152921504606846975L;
        return index;
    }

    internal static unsafe std._Basic_format_arg_type GetFormatArgType(std._Format_arg_index* index)
    {
        // Reads the type back from the top four bits. For a slot holding (3 << 60) | 5 this
        // returns 3, and the index 5 is not affected.
        return (std._Basic_format_arg_type)(byte)((byte)((ulong)(*(long*)index >> 60) & 15uL) & 255);
    }

    /// <summary>
    /// The type bits are cleared before the new type is ORed in, so the old type does not mix with
    /// the new one while the low 60-bit index is kept.
    /// </summary>
    internal static unsafe void SetFormatArgType(std._Format_arg_index* index, std._Basic_format_arg_type _Val)
    {
        *(long*)index = *(long*)index & 1152921504606846975L;
        *(long*)index = *(long*)index | ((long)(uint)(byte)_Val << 60);
    }

    /// <summary>
    /// Zeroes the whole slot, clearing both the index and the type.
    /// </summary>
    internal static unsafe std._Format_arg_index* ResetFormatArgIndex(std._Format_arg_index* index)
    {
        *(long*)index = 0L;
        return index;
    }

    /// <summary>
    /// The value argument is not stored; the traits pointer is returned unchanged.
    /// </summary>
    internal static unsafe std._Fmt_buffer_traits* SetFmtBufferTraits(std._Fmt_buffer_traits* traits, long value)
    {
        return traits;
    }

    internal static unsafe ulong GetFmtBufferSize(std._Fmt_buffer_traits* traits, ulong _Size)
    {
        return _Size;
    }

    /// <summary>
    /// Runs nyl and then nxr. The matching shutdown runs nym and then nxs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeViewpointsImport(XmlViewpointsImportPlugin* plugin)
    {
        nyl();
        nxr();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownViewpointsImport(XmlViewpointsImportPlugin* plugin)
    {
        nym();
        nxs();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterViewpointsImportCommand(XmlViewpointsImportPlugin* plugin)
    {
        // Each plugin's register hook passes ncy its own fixed numeric id with a zero first
        // argument.
        ncy(0L, 61468);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeViewpointsExport(XmlViewpointsExportPlugin* plugin)
    {
        // The export side calls only nyl here, without the nxr step that the viewpoints import
        // performs.
        nyl();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownViewpointsExport(XmlViewpointsExportPlugin* plugin)
    {
        nym();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterViewpointsExportCommand(XmlViewpointsExportPlugin* plugin)
    {
        ncy(0L, 61461);
        return true;
    }

    internal static unsafe void SetViewpointsExportModule(XmlViewpointsExportPlugin* plugin, LcUStringBuffer* module)
    {
        // The module buffer is filled from grk. The FindSpec and SelectionSets export setters do
        // the same.
        nuu(module, grk);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterViewpointsReportExportCommand(XmlViewpointsReportExportPlugin* plugin)
    {
        ncy(0L, 61465);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeFindSpecImport(XmlFindSpecImportPlugin* plugin)
    {
        nyl();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownFindSpecImport(XmlFindSpecImportPlugin* plugin)
    {
        nym();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterFindSpecImportCommand(XmlFindSpecImportPlugin* plugin)
    {
        ncy(0L, 61470);
        return true;
    }

    /// <summary>
    /// Runs nwo on the object first. Memory is released only when bit 0 of flags is set: nwa frees
    /// it when bit 2 is clear, and a sized delete of 128 bytes frees it when bit 2 is set. For
    /// example, flags 1 uses nwa, 5 uses the sized delete, and 0 or 4 free nothing. The pointer is
    /// returned in every case.
    /// </summary>
    internal static unsafe void* DeleteFindSpec(LcOpFindSpec* findSpec, uint flags)
    {
        nwo(findSpec);
        if ((flags & 1u) != 0u)
        {
            if ((flags & 4u) == 0u)
            {
                nwa((void*)findSpec);
            }
            else
            {
                delete((void*)findSpec, 128ul);
            }
        }
        return (void*)findSpec;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeFindSpecExport(XmlFindSpecExportPlugin* plugin)
    {
        nyl();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownFindSpecExport(XmlFindSpecExportPlugin* plugin)
    {
        nym();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterFindSpecExportCommand(XmlFindSpecExportPlugin* plugin)
    {
        ncy(0L, 61463);
        return true;
    }

    internal static unsafe void SetFindSpecExportModule(XmlFindSpecExportPlugin* plugin, LcUStringBuffer* module)
    {
        nuu(module, grk);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeSelectionSetsImport(XmlSelectionSetsImportPlugin* plugin)
    {
        nyl();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownSelectionSetsImport(XmlSelectionSetsImportPlugin* plugin)
    {
        nym();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterSelectionSetsImportCommand(XmlSelectionSetsImportPlugin* plugin)
    {
        ncy(0L, 61469);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeSelectionSetsExport(XmlSelectionSetsExportPlugin* plugin)
    {
        nyl();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShutdownSelectionSetsExport(XmlSelectionSetsExportPlugin* plugin)
    {
        nym();
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegisterSelectionSetsExportCommand(XmlSelectionSetsExportPlugin* plugin)
    {
        ncy(0L, 61462);
        return true;
    }

    internal static unsafe void SetSelectionSetsExportModule(XmlSelectionSetsExportPlugin* plugin, LcUStringBuffer* module)
    {
        nuu(module, grk);
    }

    internal static unsafe void ResetBuffer(std.bnf* buffer)
    {
        lwi(buffer);
    }

    internal static unsafe char* GetPointerValue(std.RangeValue* range)
    {
        return *(char**)range;
    }

    internal static unsafe char* FindCharacter(char* _First, char* _Last, char* _Val)
    {
        // A ushort can never exceed ushort.MaxValue, so the search always runs and _Last is never
        // returned early.
        ushort value = *(ushort*)_Val;
        int result;
        if (value > ushort.MaxValue)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        if ((byte)result == 0)
        {
            return _Last;
        }
        ushort val = value;
        // __std_find_trivial_2 searches 16-bit units between _First and _Last for the value.
        return (char*)__std_find_trivial_2(_First, _Last, val);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsIterator(std.bnm* iterator, std.bnm* _Right)
    {
        // Two iterators are equal when their stored 64-bit slots match, which means they point to
        // the same address.
        return (byte)((*(long*)iterator == *(long*)_Right) ? 1 : 0) != 0;
    }

    internal static unsafe std.bnm* IncrementIterator(std.bnm* iterator)
    {
        *(long*)iterator = *(long*)iterator + 1L;
        return iterator;
    }

    internal static unsafe sbyte* GetIteratorSByte(std.bnm* iterator)
    {
        return *(sbyte**)iterator;
    }

    internal static unsafe std.bnm* CopyIterator(std.my* source, std.bnm* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteWideStringToUnit(NativeRecordT* record, LcUWideStringBuffer* string_value, LcOaUnit.Linear* enum_value)
    {
        // The wide buffer is converted through msq before lwl writes it and the unit into the
        // record.
        return lwl(record, msq(string_value), enum_value);
    }

    internal static unsafe std.bnm* OffsetIterator(std.bnm* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off;
        return iterator;
    }

    internal static unsafe std.bnm* AssignIteratorPointer(std.bnm* iterator, sbyte* _Ptr)
    {
        *(sbyte**)iterator = _Ptr;
        return iterator;
    }

    internal static unsafe std.bon* CastToBaseIterator(std.bnf* buffer)
    {
        return (std.bon*)buffer;
    }

    internal static unsafe std.boo* GetBufferPointer(std.bnf* buffer)
    {
        return *(std.boo**)buffer;
    }

    internal static unsafe std.IteratorHandle* CopyAvpIterator(std.bng* source, std.IteratorHandle* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe std.bom* SetStringPointer(std.bom* iterator, char* ptr, std._Container_base0* container)
    {
        *(char**)iterator = ptr;
        return iterator;
    }

    /// <summary>
    /// When both pointers refer to the same vector, nothing is done. Otherwise ijd runs on the
    /// target first and then ije with the source.
    /// </summary>
    internal static unsafe std.ia* AssignVector(std.ia* vector, std.ia* _Right)
    {
        if ((nint)vector == (nint)_Right)
        {
            return vector;
        }
        ijd(vector);
        ije(vector, _Right);
        return vector;
    }

    internal static unsafe std.bom* OffsetStringIterator(std.bom* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off * 2L;
        return iterator;
    }

    internal static unsafe std.bmb* SetStringIteratorPointer(std.bmb* iterator, char* _Parg, std._Container_base0* _Pstring)
    {
        *(char**)iterator = _Parg;
        return iterator;
    }

    internal static unsafe std.IteratorHandle* OffsetAvpIterator(std.IteratorHandle* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off * 2L;
        return iterator;
    }

    internal static unsafe std.bon* CastToStringBase(std.bop* value)
    {
        return (std.bon*)value;
    }

    internal static unsafe char* MoveCharacters(char* _First1, char* _First2, ulong _Count)
    {
        // The length is given in chars and doubled to get bytes. memmove allows the source and
        // destination ranges to overlap.
        memmove(_First1, (void*)_First2, _Count * 2uL);
        return _First1;
    }

    internal static unsafe std.bmb* OffsetStringIteratorAlt(std.bmb* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off * 2L;
        return iterator;
    }

    internal static unsafe void NoOpSByteRange(sbyte** _First, sbyte** _Last)
    {
    }

    internal static unsafe void AssignUInt32Iterator(uint** _It, uint** _UIt)
    {
        *(long*)_It = *(long*)_UIt;
    }

    internal static unsafe XmlViewpointsReportExportPlugin.ExportPlugin GetExportPluginFromName(LcUName* name)
    {
        // Converts the name through nyt and reads the result as an ExportPlugin value.
        return (XmlViewpointsReportExportPlugin.ExportPlugin)nyt(name);
    }

    internal static unsafe std.bos* ConstructStringRange(std.bos* target, char** first, char** last)
    {
        lzh(target, first, last);
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBasicChar(char* _Val)
    {
        int result;
        // A char read as ushort is never above ushort.MaxValue, so this always returns true.
        if (*(ushort*)_Val > ushort.MaxValue)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static unsafe char* FindWideCharacter(char* _First, char* _Last, [MarshalAs(UnmanagedType.U2)] char _Val)
    {
        return (char*)__std_find_trivial_2(_First, _Last, (ushort)_Val);
    }

    internal static unsafe std.bou* ConstructStringFromPointer(std.bou* target, char** source)
    {
        lzg(target, source);
        return target;
    }

    internal static unsafe std.bov* ConstructStringFromPointerAndCount(std.bov* target, char** source, int* count)
    {
        lzf(target, source, count);
        return target;
    }

    internal static unsafe sbyte* GetSByteIteratorPointer(sbyte** _It)
    {
        return *_It;
    }

    internal static unsafe LcUWideStringBuffer* AppendWideStringBuffer(LcUWideStringBuffer* buffer, std.PointerBlock* right)
    {
        return mbt(buffer, right);
    }

    internal static unsafe void NoOpAvpRange(std.IteratorHandle* _First, std.IteratorHandle* _Last)
    {
    }

    internal static unsafe char* IdentityCharPointer(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.ia* IdentityVectorPointer(std.ia* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpMuRange(std.mu* _Left, std.mu* _Right)
    {
    }

    internal static unsafe std._Facet_base* ReleaseFacetBase(std.beb* holder)
    {
        // Hands ownership to the caller: the stored pointer is returned and the holder is set to
        // null, so a later release from the holder gets null.
        std._Facet_base* result = *(std._Facet_base**)holder;
        *(std._Facet_base**)holder = null;
        return result;
    }

    internal static unsafe std.bon* IdentityBonPointer(std.bon* value)
    {
        return value;
    }

    internal static unsafe sbyte* GetMyPointer(std.my* value)
    {
        return *(sbyte**)value;
    }

    internal static unsafe std.bed* CastToBedPointer(std.bec* value)
    {
        return (std.bed*)value;
    }

    internal static unsafe std.boz* SetSpecsPointer(std.boz* target, std.bms* _Specs_)
    {
        *(std.bms**)target = _Specs_;
        return target;
    }

    internal static int CountLeadingZeros64(ulong _Val)
    {
        // nwq is chosen when __isa_available is at least 5; otherwise nwr is used.
        if (__isa_available >= 5)
        {
            return nwq(_Val);
        }
        return nwr(_Val);
    }

    /// <summary>
    /// Binary search on the highest set bit. It tries shifts of 32, 16, 8, 4, 2 and 1; whenever the
    /// shifted value is nonzero it keeps it and subtracts the shift from 64. Whatever remains (0 or
    /// 1) is subtracted at the end. Example: 256 gives a nonzero result only at shift 8, so the
    /// count is 56 with 1 left, and the result is 55. An input of 0 gives 64.
    /// </summary>
    internal static int CountLeadingZerosFallback(ulong _Val)
    {
        uint count = 64u;
        uint shift = 32u;
        do
        {
            ulong shifted = _Val >> (int)shift;
            if (shifted != 0L)
            {
                count -= shift;
                _Val = shifted;
            }
            shift >>= 1;
        }
        while (shift != 0);
        return (int)count - (int)_Val;
    }

    internal static unsafe sbyte* GetSByteIteratorOffset(sbyte** _It, int _Off)
    {
        // The offset argument is not applied; the current pointer is returned as it is.
        return *_It;
    }

    internal static unsafe sbyte* CopySBytes(sbyte* _First, long _Count, sbyte* _Dest)
    {
        // The signed count is reinterpreted as ulong before being passed to mcm.
        return mcm(_First, (ulong)_Count, _Dest);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessOrEqualUInt32(std.bv.__l2.bmg* bound, uint _Elem)
    {
        int result;
        // Returns true when the stored bound is at most _Elem. Example: bound 5 with _Elem 5 is
        // true, and with _Elem 4 it is false.
        if (*(uint*)bound > _Elem)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static unsafe std.bv.__l2.bmg* AssignUInt32Value(std.bv.__l2.bmg* bound, uint* ___Uint_value)
    {
        *(int*)bound = *(int*)___Uint_value;
        return bound;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessOrEqualUInt64(std.bw.__l2.bmh* bound, ulong _Elem)
    {
        int result;
        // The stored slot is read as ulong, so the comparison is unsigned like the 32-bit version.
        if ((ulong)(*(long*)bound) > _Elem)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static unsafe std.bw.__l2.bmh* AssignUInt64Value(std.bw.__l2.bmh* bound, ulong* ___Uint_value)
    {
        *(long*)bound = *(long*)___Uint_value;
        return bound;
    }

    internal static unsafe std.beb* SetFacetBase(std.beb* holder, std._Facet_base* _Ptr)
    {
        *(std._Facet_base**)holder = _Ptr;
        return holder;
    }

    internal static unsafe uint** IdentityUInt32Pointer(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte* GetSByteIterator(sbyte** _It)
    {
        return *_It;
    }

    internal static unsafe sbyte* GetSByteValue(sbyte** _Val)
    {
        return *_Val;
    }

    internal static unsafe std.boo* IdentityBooPointer(std.boo* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void SetStringFormatArg(std.bov* store, ulong _Arg_index, char** _Val)
    {
        // These three setters tag the argument as _CString_type and differ only in which store
        // type and native helper (mdg, mdi or mdj) they use.
        mdg(store, _Arg_index, std._Basic_format_arg_type._CString_type, _Val);
    }

    internal static unsafe void SetStringFormatArgShort(std.bou* store, ulong _Arg_index, char** _Val)
    {
        mdi(store, _Arg_index, std._Basic_format_arg_type._CString_type, _Val);
    }

    internal static unsafe void SetStringFormatArgRange(std.bos* store, ulong _Arg_index, char** _Val)
    {
        mdj(store, _Arg_index, std._Basic_format_arg_type._CString_type, _Val);
    }

    /// <summary>
    /// Swaps in the new pointer and returns the old one; the caller takes over the previous facet.
    /// </summary>
    internal static unsafe std._Facet_base* ExchangeFacetBase(std._Facet_base** _Val, void** _New_val)
    {
        std._Facet_base* result = *_Val;
        *(void**)_Val = *_New_val;
        return result;
    }

    internal static unsafe std.bmi* SetContainerPointer(std.bmi* target, std.PointerBlock* _Cont)
    {
        *(std.PointerBlock**)target = _Cont;
        return target;
    }
}
