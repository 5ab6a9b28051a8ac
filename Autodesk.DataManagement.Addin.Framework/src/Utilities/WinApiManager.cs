/*
 * Loads and frees native libraries through kernel32. Each handle it loads is tracked against the
 * library's file name so that all of them can be freed together at shutdown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public static class WinApiManager
    {
        #region Public Methods
        /// <summary>
        /// Returns IntPtr.Zero when the file is missing, when LoadLibrary fails, or when a library
        /// with the same file name was already loaded here, even from another folder.
        /// </summary>
        public static IntPtr LoadModule(string fullPathName) {
            string libname = Path.GetFileName(fullPathName);
            if (!File.Exists(fullPathName) || m_loadedModules.ContainsValue(libname))
                return IntPtr.Zero;

            IntPtr hModule = NativeMethods.LoadLibrary(fullPathName);
            if (hModule != IntPtr.Zero)
                m_loadedModules.Add(hModule, libname);

            return hModule;
        }

        /// <summary>
        /// After dropping any tracking entry, calls FreeLibrary even for handles this class did not
        /// load.
        /// </summary>
        public static bool FreeModule(IntPtr hModule) {
            if (m_loadedModules.ContainsKey(hModule))
                m_loadedModules.Remove(hModule);
            return NativeMethods.FreeLibrary(hModule);
        }

        public static void FreeAllLoadedModules() {
            foreach (var hModule in m_loadedModules.Keys)
                NativeMethods.FreeLibrary(hModule);
            m_loadedModules.Clear();
        }
        #endregion

        #region Private Members
        private static Dictionary<IntPtr, string> m_loadedModules = new Dictionary<IntPtr, string>();
        #endregion

        #region Native Methods
        internal static class NativeMethods
        {
            /// <summary>
            /// SetLastError lets Marshal.GetLastWin32Error report why a load failed.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            internal static extern IntPtr LoadLibrary(string libname);
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
            internal static extern bool FreeLibrary(IntPtr hModule);
        }
        #endregion
    }
}
