/*
 * Writes typed values into a native data object. Each AddParam overload reads the handle held in
 * the cell pData points to, sets it as a float, boolean or 32-bit integer, and returns true. A
 * fill pattern is written through its name, and a null pattern returns false without writing.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  internal partial class MaterialParams
  {
    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool AddParam(FillPatternElement value, NwcData* pData)
    {
      // A null pattern short-circuits to false; otherwise the result comes from the AddParam call
      // on the pattern's name.
      return value != null && MaterialParams.AddParam(value.Name, pData);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool AddParam(double value, NwcData* pData)
    {
      Module1.LiNwcDataSetFloat(*(long*)pData, value);
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool AddParam(float value, NwcData* pData)
    {
      // The float is widened to double, which is exact, because the native setter takes a double.
      Module1.LiNwcDataSetFloat(*(long*)pData, (double)value);
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool AddParam([MarshalAs(UnmanagedType.U1)]bool value, NwcData* pData)
    {
      Module1.LiNwcDataSetBoolean(*(long*)pData, value);
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool AddParam(int value, NwcData* pData)
    {
      Module1.LiNwcDataSetInt32(*(long*)pData, value);
      return true;
    }
  }
}
