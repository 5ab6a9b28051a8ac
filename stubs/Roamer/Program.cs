// Stand-in for the viewer program (Roamer.exe), headless: runs the add-in plug-in named by
// -ExecuteAddInPlugin the way RunnerCLI builds the command:
//   Roamer.exe -ExecuteAddInPlugin <Name.DeveloperId> <plug-in args> -lang xx -NoGui -Exit
// The plug-in class is found by its PluginAttribute among the assemblies beside this program.
// A plug-in carrying a PluginLicense is run only when the licence service grants that licence.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Roamer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string pluginName = null;
            List<string> pluginArgs = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg == "-ExecuteAddInPlugin" && i + 1 < args.Length)
                {
                    pluginName = args[++i];
                }
                else if (arg.StartsWith("-lang"))
                {
                    // "-lang xx" may come as one argument or as two.
                    string lang = arg.Length > 5 ? arg.Substring(5).Trim() : (i + 1 < args.Length ? args[++i] : "");
                    if (lang.Length > 0)
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
                    }
                }
                else if (arg == "-NoGui" || arg == "-Exit")
                {
                    // This stand-in has no window and always exits when the plug-in returns.
                }
                else
                {
                    // Plug-in switches come escaped as //flag; the plug-in sees /flag.
                    pluginArgs.Add(arg.StartsWith("//") ? arg.Substring(1) : arg);
                }
            }
            if (pluginName == null)
            {
                Console.Error.WriteLine("Usage: Roamer.exe -ExecuteAddInPlugin <plug-in name> [plug-in arguments] [-lang xx] [-NoGui] [-Exit]");
                return 2;
            }

            Type pluginType = FindPlugin(pluginName);
            if (pluginType == null)
            {
                Console.Error.WriteLine("Plug-in not found: " + pluginName);
                return 3;
            }
            PluginLicenseAttribute license = pluginType.GetCustomAttribute<PluginLicenseAttribute>();
            if (license != null && !LicenseService.Request(license.Feature))
            {
                Console.Error.WriteLine("The licence for plug-in " + pluginName + " was refused; it was not run.");
                return 4;
            }

            Application.MainDocument = new Document();
            AddInPlugin plugin = (AddInPlugin)Activator.CreateInstance(pluginType);
            return plugin.Execute(pluginArgs.ToArray());
        }

        /// <summary>The add-in class whose PluginAttribute gives this name, in the assemblies beside the program.</summary>
        public static Type FindPlugin(string name)
        {
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            foreach (string file in Directory.GetFiles(dir, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException exc)
                {
                    types = exc.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    PluginAttribute attribute = type.GetCustomAttribute<PluginAttribute>();
                    if (attribute != null && attribute.Id == name && typeof(AddInPlugin).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
