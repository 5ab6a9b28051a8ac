/*
 * Writes one typed value into a native data cell, with one AddParam overload per value type, and
 * returns a one-byte bool for native callers. The numeric and boolean overloads always report
 * success. A fill pattern is written as its name through the string overload and yields false when
 * the pattern is null.
 */
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace PelvoTor23
{
    internal partial class MaterialParams
    {
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool AddParam(FillPatternElement value, LcNwcData* pData)
        {
            if ((object)value != null)
            {
                return AddParam(value.Name, pData);
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool AddParam(double value, LcNwcData* pData)
        {
            Module1.LiNwcDataSetFloat(*(long*)pData, value);
            return true;
        }

        /// <summary>
        /// Floats share LiNwcDataSetFloat with the double overload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool AddParam(float value, LcNwcData* pData)
        {
            Module1.LiNwcDataSetFloat(*(long*)pData, value);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool AddParam([MarshalAs(UnmanagedType.U1)] bool value, LcNwcData* pData)
        {
            Module1.LiNwcDataSetBoolean(*(long*)pData, value);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool AddParam(int value, LcNwcData* pData)
        {
            Module1.LiNwcDataSetInt32(*(long*)pData, value);
            return true;
        }
    }
}
