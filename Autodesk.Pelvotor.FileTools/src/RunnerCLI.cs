/*
 * Turns an NWTask into a complete command line for an executable located through the registry.
 * Build gets the path from FindRoamer, which tries the simulate registry path first and the manage
 * path second. Each path is accepted only if its Location key's Path value names a folder
 * containing Roamer.exe. Build then rewrites the task switches and adds plugin and session
 * switches around them; a null result means no executable was found.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;

namespace Autodesk.Pelvotor.FileTools
{
    /// <summary>
    /// The setters are internal, so only code inside this assembly fills these fields.
    /// </summary>
    public class ExecInfo
    {
        public string Directory { get; internal set; }
        public string ExePath { get; internal set; }
        public string[] Args { get; internal set; }
    }

    public class RunnerCLI
    {
        /// <summary>
        /// Trace for /i "a.txt" /osd: the result is -ExecuteAddInPlugin, the plugin id, //i,
        /// "a.txt", //osd, "-lang " plus the language, -NoGui, -Exit. The "-lang" entry holds its
        /// value in the same string, so it stays one element of the array.
        /// </summary>
        public static ExecInfo Build(INWInfo info, NWTask nwt)
        {
            var roamerPath = FindRoamer(info);

            if (!string.IsNullOrEmpty(roamerPath))
            {
                var args = nwt.GenerateCommandLineArgs(add_speechmarks: true);

                // Convert the file task argument to a new one used by the plugin
                for (var i = 0; i < args.Length; i++)
                {
                    var arg = args[i];
                    
                    // Switches with a single leading slash get a second one, while quoted values
                    // begin with a quote and are left alone.
                    if (arg[0] == '/' && arg[1] != '/')
                        args[i] = "/" + arg;
                }

                var argsList = args.ToList();

                // Add the "execute immediately" argument
                argsList.Insert(0, "-ExecuteAddInPlugin");
                // Inserting at index 0 and then 1 puts the plugin switch and its identifier ahead
                // of all task arguments.
                argsList.Insert(1, "FileBatching.Plugin.Pelvotor");

                argsList.Add("-lang " + Strings.Language);
                argsList.Add("-NoGui");
                argsList.Add("-Exit");

                return new ExecInfo
                {
                    ExePath = roamerPath,
                    Directory = Path.GetDirectoryName(roamerPath),
                    Args = argsList.ToArray()
                };
            }

            return null;
        }

        private static string FindRoamer(INWInfo info)
        {
            // The registry is read in the default view, matching the bitness of this process.
            RegistryKey LocalMachineKey = RegistryKey.OpenBaseKey(
                RegistryHive.LocalMachine,
                RegistryView.Default);

            if (LocalMachineKey == null)
            {
                return null;
            }

            RegistryKey simRegKey = LocalMachineKey.OpenSubKey(info.SimulateRegistryPath + @"\Location", false);

            if (simRegKey != null)
            {
                string path = CheckForRoamer(simRegKey);
                
                if (!String.IsNullOrEmpty(path))
                    return path;
            }

            RegistryKey comRegKey = LocalMachineKey.OpenSubKey(info.ManageRegistryPath + @"\Location", false);

            if (comRegKey != null)
            {
                string path = CheckForRoamer(comRegKey);
                
                if (!String.IsNullOrEmpty(path))
                    return path;
            }

            return null;
        }

        /// <summary>
        /// Returns the path only when the file is actually present, so a stale registry entry falls
        /// through to the next key.
        /// </summary>
        private static string CheckForRoamer(RegistryKey regKey)
        {
            object pathValue = regKey.GetValue("Path");

            if (pathValue != null)
            {
                string candidateRoamerPath = Path.Combine(pathValue.ToString(), "Roamer.exe");

                if (File.Exists(candidateRoamerPath))
                {
                    return candidateRoamerPath;
                }
            }
            return null;
        }
    }
}
