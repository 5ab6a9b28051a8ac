/*
 * Unit tests for numeric and pointer helpers of the factory module, reached through an extern
 * alias so its types sit apart from others of the same names. Most tests pin a rounding, sign or
 * interpolation rule with values traced through by hand. The pointer tests build native-style
 * structs on the stack, link them by address and pass those addresses in, so the class is marked
 * unsafe.
 */
extern alias factory;

using Xunit;
using LcLMatrix4f = factory::LcLMatrix4f;
using LcOaPathLink = factory::LcOaPathLink;
using LcOpPluginList = factory::LcOpPluginList;
using LcUWideString = factory::LcUWideString;
using Module1 = factory::Module1;

namespace Tests.Factory
{
    public unsafe class FactoryModuleTests
    {
        [Fact]
        public void SnapToGridStepRoundsHalvesAwayFromZero()
        {
            // -2.5 with step 1 gives -3, so halves go away from zero; 7.3 with step 0.5 is 14.6
            // steps, rounded to 15 steps, which is 7.5.
            Assert.Equal(-3.0, Module1.SnapToGridStep(null, -2.5, 1.0));
            Assert.Equal(7.5, Module1.SnapToGridStep(null, 7.3, 0.5));
        }

        [Fact]
        public void SnapToGridStepWithZeroStepKeepsTheValue()
        {
            // A zero step returns the value unchanged rather than dividing by zero; precision 6
            // allows for floating-point error.
            Assert.Equal(2.25, Module1.SnapToGridStep(null, 2.25, 0.0), 6);
        }

        [Fact]
        public void TryParseGizmoValueReadsNumbersAndRefusesTheRest()
        {
            Assert.Equal(12.5, Parse("12.5"));
            Assert.Null(Parse("abc"));
            Assert.Null(Parse(""));
        }

        [Fact]
        public void SignCountsZeroAsPositive()
        {
            Assert.Equal(-1.0, Module1.Sign(-0.1));
            // Zero is given +1, so callers never get a 0 multiplier.
            Assert.Equal(1.0, Module1.Sign(0.0));
        }

        [Fact]
        public void RoundToDecimalsRoundsHalvesUp()
        {
            // 2.345 to two places is 2.35; precision 10 absorbs the binary representation of
            // 2.345. -2.5 to zero places gives -2, so halves round upward, not away from zero as
            // SnapToGridStep does.
            Assert.Equal(2.35, Module1.RoundToDecimals(2.345, 2), 10);
            Assert.Equal(-2.0, Module1.RoundToDecimals(-2.5, 0));
        }

        [Fact]
        public void InterpolateLinearUsesTheMidpointForCloseAbscissae()
        {
            // The first call is plain interpolation, 10 + (30 − 10) × 1/4 = 15. The second has
            // equal abscissae and returns the midpoint (10 + 30) / 2 = 20 whatever the x, instead
            // of dividing by zero.
            Assert.Equal(15.0, Module1.InterpolateLinear(0, 10, 4, 30, 1));
            Assert.Equal(20.0, Module1.InterpolateLinear(1, 10, 1, 30, 5));
        }

        [Fact]
        public void HresultToCodeMapsOnlyTheInterfaceRange()
        {
            // An HRESULT in facility 4 maps to a nonzero code; one in facility 7 maps to 0.
            Assert.Equal(0x1FF, Module1.HresultToCode(unchecked((int)0x800403FF)));
            Assert.Equal(0, Module1.HresultToCode(unchecked((int)0x80070005)));
        }

        [Fact]
        public void PathLinkAllMatricesMatchFailsOnAnyDifferingLink()
        {
            // The links are chained head → second → third on the stack, with third.Next left null
            // to end the list. All zeroed matrices equal the zeroed wanted matrix, so the first
            // check passes; a change in the middle link, then one in the head, each makes it fail.
            LcOaPathLink third = default, second = default, head = default;
            LcLMatrix4f matrix = default;
            head.Next = &second;
            second.Next = &third;
            LcLMatrix4f* wanted = &matrix;
            Assert.True(Module1.PathLinkAllMatricesMatch(&head, &wanted));
            second.Matrix.M[0] = 2f;
            Assert.False(Module1.PathLinkAllMatricesMatch(&head, &wanted));
            second.Matrix.M[0] = 0f;
            head.Matrix.M[5] = 2f;
            Assert.False(Module1.PathLinkAllMatricesMatch(&head, &wanted));
        }

        [Fact]
        public void PluginMainRegistersTheFactoryPlugin()
        {
            LcOpPluginList list = default;
            // The plugin entry point fills the caller's list with exactly one entry whose handle
            // is nonzero.
            Module1.LcOpPluginMainlcodpfactory(&list);
            Assert.Equal(1, list.Count);
            Assert.NotEqual(0L, list.Plugins[0]);
        }

        private static double? Parse(string text)
        {
            double value = 0;
            LcUWideString parsed = default;
            // Fixing the string pins it for the call; an empty string yields a pointer to its
            // terminating null. A false return gives null, and the parsed value is ignored.
            fixed (char* chars = text)
            {
                return Module1.TryParseGizmoValue(null, default, chars, &value, &parsed) ? value : (double?)null;
            }
        }
    }
}
