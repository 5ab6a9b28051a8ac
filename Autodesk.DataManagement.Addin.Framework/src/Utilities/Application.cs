/*
 * Static helpers about the running add-in: paths relative to the folder of the assembly that
 * contains this class, the main window handle of the process, and this assembly's version.
 * Failures are turned into IntPtr.Zero or null instead of exceptions.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.IO;

namespace Autodesk.DataManagement.Addin.Framework.Utilities {
    public static class Application {
        #region Properties
        /// <summary>
        /// This is the folder of this framework assembly, which may differ from the host
        /// executable's folder. GetFullPath resolves sibling files, such as the Vault add-in
        /// assembly, against it.
        /// </summary>
        public static string StartupPath {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        public static string GetFullPath(string fileName) {
            return Path.Combine(StartupPath, fileName);
        }

        public static bool HasMainWindow {
            get { return MainWindow != IntPtr.Zero; }
        }

        public static IntPtr MainWindow {
            get {
                try {
                    return CurrentProress.MainWindowHandle;
                }
                catch {
                    return IntPtr.Zero;
                }
            }
        }

        public static Version AssemblyVersion {
            get {
                try
                {
                    return Assembly.GetExecutingAssembly().GetName().Version;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The Process object is fetched once and cached for later MainWindow reads.
        /// </summary>
        static Process CurrentProress {
            get {
                if (_currentProc == null) {
                    _currentProc = Process.GetCurrentProcess();
                }
                return _currentProc;
            }
        }
        #endregion

        #region Private Members
        private static Process _currentProc;
        #endregion
    }
}
