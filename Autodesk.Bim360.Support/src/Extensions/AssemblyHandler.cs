using System.Reflection;

namespace Autodesk.Bim360.Support.Extensions
{
    public static class AssemblyHandler
    {
        /// <summary>
        /// The process's entry assembly; where there is none (a host that started from unmanaged
        /// code), this assembly.
        /// </summary>
        public static Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }
    }
}
