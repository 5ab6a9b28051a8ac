/*
 * Finds an installed Pelvotor API runtime through the registry and hooks assembly resolution so
 * that Autodesk.Pelvotor assemblies load from that install. TryBindToRuntime calls ParseRegistry,
 * which rates each registry subkey with ApiRuntimeData and stores the best path and product name
 * in static fields. CurrentDomain_AssemblyResolve is registered only after a product name is
 * found, and it later reads those fields. Once a bind succeeds, later calls return the stored name
 * without reading the registry again.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Resolver
{
    public sealed class Resolver
    {
        static string m_runtime_directory;
        static string m_runtime_product_name;
        /// <summary>
        /// When true, any loaded assembly with the same simple name is reused, regardless of prefix
        /// or version.
        /// </summary>
        static bool m_resove_all_matching_loaded;

        // check if <dir>/session.nwlic, <dir>/lcutil.dll, <dir>/Autodesk.Pelvotor.Api.dll are present
        // and Autodesk.Pelvotor.Api.dll has the correct API version.
        internal static bool CheckIsInstallDir(string dir)
        {
            if (string.IsNullOrEmpty(dir)) return false;
            if (!Directory.Exists(dir)) return false;
            if (!File.Exists(Path.Combine(dir, "session.nwlic"))) return false;
            if (!File.Exists(Path.Combine(dir, "lcutil.dll"))) return false;
            var api = Path.Combine(dir, "Autodesk.Pelvotor.Api.dll");
            if (!File.Exists(api)) return false;
            var name = AssemblyName.GetAssemblyName(api);
            // Only the major version is compared, so any 23.x build passes while ApiMajor is 23.
            if (BuildVersionInfo.ApiMajor != name.Version.Major) return false;
            return true;
        }

        static void ParseRegistry(string requestedRuntime)
        {
            var lm = Microsoft.Win32.Registry.LocalMachine;
            var rootkey = @"Software\Autodesk\Pelvotor API Runtime\";
            // Produces a key ending in the major version, for example "Pelvotor API Runtime\23".
            rootkey += BuildVersionInfo.ApiMajor.ToString();
            // enum all installed versions
            var key = lm.OpenSubKey(rootkey);
            ApiRuntimeData best = null;
            if (null != key)
            {
                var subkeys = key.GetSubKeyNames();
                // Each subkey name is taken as the product name of one install.
                foreach (var x in subkeys)
                {
                    var info = key.OpenSubKey(x, false);
                    // Parse each install
                    ApiRuntimeData runtime = new ApiRuntimeData(x, info, requestedRuntime);
                    if (-1 != runtime.Rating)
                    {
                        // Lower ratings win, and because the comparison is strict, a tie keeps the
                        // subkey enumerated first.
                        if (best == null || runtime.Rating < best.Rating)
                        {
                            best = runtime;
                        }
                    }
                }
            }
            // With no rated install, the static fields are left untouched, so TryBindToRuntime
            // sees no product name.
            if (null != best)
            {
                m_runtime_directory = best.Path;
                m_runtime_product_name = best.ProductName;
            }
        }

        public static string TryBindToRuntime(
            string requestedRuntimeNames,
            bool resolveAllMatchingLoaded = false)
        {
            // After a successful bind, the first product found is returned even if different names
            // are requested, and the resolve-all flag is not changed.
            if (!string.IsNullOrEmpty(m_runtime_product_name))
            {
                return m_runtime_product_name;
            }
            ParseRegistry(requestedRuntimeNames);
            if (!string.IsNullOrEmpty(m_runtime_product_name))
            {
                m_resove_all_matching_loaded = resolveAllMatchingLoaded;
                // The handler is added at most once, because every later call returns at the
                // cached check above.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                return m_runtime_product_name;
            }
            // A failed bind caches nothing, so the next call scans the registry again.
            return null;
        }

        /// <summary>
        /// We use this to check if say Autodesk.Pelvotor.Api.dll is already loaded from
        /// another directory. In this case we try to use this already loaded single assembly
        /// instead of loading more assemblies that might clash.
        /// </summary>
        internal static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var requestedAssemblyName = new AssemblyName(args.Name);
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var loadedAssembly in loadedAssemblies)
            {
                var loaded = loadedAssembly.GetName();
                // This check comes before the prefix test, so in resolve-all mode even
                // non-Pelvotor assemblies are matched by name only.
                if (m_resove_all_matching_loaded && requestedAssemblyName.Name == loaded.Name)
                {
                    return loadedAssembly;
                }
                if (requestedAssemblyName.Name.StartsWith("Autodesk.Pelvotor.")
                    && requestedAssemblyName.Name == loaded.Name)
                {
                    // A request without a version matches by name alone.
                    if ((null == requestedAssemblyName.Version)
                        || BuildVersionInfo.ApiMajor == requestedAssemblyName.Version.Major)
                    {
                        return loadedAssembly;
                    }
                }
            }
            // no existing assembly found/loaded
            // Note: this method is called on the first usage of a method/type/property only.
            if (requestedAssemblyName.Name.StartsWith("Autodesk.Pelvotor."))
            {
                if ((null == requestedAssemblyName.Version)
                    || BuildVersionInfo.ApiMajor == requestedAssemblyName.Version.Major)
                {
                    // Builds "<install dir>\<simple name>.dll" from the directory chosen in
                    // ParseRegistry.
                    var path = $@"{m_runtime_directory}\{requestedAssemblyName.Name}.dll";
                    try
                    {
                        // A load failure is swallowed so the handler falls through to returning
                        // null.
                        return Assembly.LoadFrom(path);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Null tells the runtime that this handler cannot supply the assembly.
            return null;
        }
    }
} // namespace Autodesk.Pelvotor.Api.Resolver
