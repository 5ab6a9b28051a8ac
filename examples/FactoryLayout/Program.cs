/*
 * Calls the lcodpfactory entry points with fixed sample inputs and prints each result, so a reader
 * can compare outputs with the inputs shown in each label. Most calls pass null or default for
 * leading pointer arguments. Main builds the pointer-based inputs on its own stack, while Parse
 * pins each string and supplies stack locals for the parser's outputs. The path-link check runs
 * twice on the same chain, once before and once after one matrix element is changed.
 */
using System;

// Calls the managed entry points of the factory-layout module (lcodpfactory), as the viewer does.
internal static unsafe class Program
{
    private static void Main()
    {
        Console.WriteLine("SnapToGridStep(-2.5, 1) = " + Module1.SnapToGridStep(null, -2.5, 1.0));
        Console.WriteLine("SnapToGridStep(7.3, 0.5) = " + Module1.SnapToGridStep(null, 7.3, 0.5));
        Console.WriteLine("TryParseGizmoValue(\"12.5\") = " + Parse("12.5"));
        Console.WriteLine("TryParseGizmoValue(\"abc\") = " + Parse("abc"));
        Console.WriteLine("Sign(-3) = " + Module1.Sign(-3) + ", Sign(0) = " + Module1.Sign(0));
        Console.WriteLine("RoundToDecimals(2.345, 2) = " + Module1.RoundToDecimals(2.345, 2));
        Console.WriteLine("InterpolateLinear((0,10),(4,30), 1) = " + Module1.InterpolateLinear(0, 10, 4, 30, 1));
        // The literal exceeds int.MaxValue, so unchecked is needed to reinterpret its bits as a
        // negative int.
        Console.WriteLine("HresultToCode(0x80040201) = " + Module1.HresultToCode(unchecked((int)0x80040201)));

        // Both links and the matrix start all-zero; only head.Next is set, so tail.Next keeps its
        // default.
        LcOaPathLink tail = default, head = default;
        LcLMatrix4f matrix = default;
        head.Next = &tail;
        // The entry point takes a pointer to a pointer, so the matrix address lives in a local
        // whose address is passed.
        LcLMatrix4f* wanted = &matrix;
        Console.WriteLine("PathLinkAllMatricesMatch(matching links) = " + Module1.PathLinkAllMatricesMatch(&head, &wanted));
        // Makes only the last link's matrix differ from the zeroed wanted matrix.
        tail.Matrix.M[3] = 1f;
        Console.WriteLine("PathLinkAllMatricesMatch(last link differs) = " + Module1.PathLinkAllMatricesMatch(&head, &wanted));

        LcOpPluginList list = default;
        Module1.LcOpPluginMainlcodpfactory(&list);
        Console.WriteLine("LcOpPluginMainlcodpfactory registered " + list.Count + " plug-in(s)");
    }

    private static string Parse(string text)
    {
        double value = 0;
        LcUWideString parsed = default;
        // Pinning keeps the char pointer valid for the call; .NET strings carry a terminating null
        // character.
        fixed (char* chars = text)
        {
            bool ok = Module1.TryParseGizmoValue(null, default, chars, &value, &parsed);
            return ok ? "true, " + value : "false";
        }
    }
}
