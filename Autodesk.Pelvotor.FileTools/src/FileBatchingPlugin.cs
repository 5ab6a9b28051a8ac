/*
 * Runs a file batch from command-line arguments. It sets the string languages from the primary
 * locale and parses the arguments into an NWTask. Invalid arguments raise an exception carrying a
 * localized usage message. Otherwise it loads the task's file list and hands it to a CNWTaskRunner
 * bound to the application's main document. The runner is disposed on every exit from the using
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.FileTools
{
    [PluginAttribute("FileBatching.Plugin", "Pelvotor")]
    [AddInPluginAttribute(AddInLocation.None)]
    [PluginLicense("PLUGIN_LICENSE_PLACEHOLDER")]
    public class FileBatchingPlugin : AddInPlugin
    {
        public override int Execute(params string[] args)
        {
            string por, eng;
            // LocaleInfo fills eng and then por, and they are passed to Strings.SetLanguages in
            // that order before any Strings value is read below.
            LcUResource.LocaleInfo(out eng, out por, LcUResourceLocaleInfoType.NAV_LOCALE_PRIMARY);
            String[] langs = { eng, por };
            Strings.SetLanguages(langs);

            NWTask task = new NWTask();
            if (!task.ProcessCommandLineArgs(args))
            {
                // The placeholders map to the fifteen arguments below by position: {14} in the
                // first line is version_arg, the last argument, while {13} is slash_version_desc,
                // so reordering the arguments breaks the text.
                string usage = "{0} FileBatching.Plugin.Pelvotor /i <{1}> [/of <{2}>|/od <{3}>|/osd] [/log <log file> [/appendlog]] [/view] [/over|/inc] [/version <{14}>] [-lang <{4}>]\n" +
                               "\t/i\t{5}\n" +
                               "\t/of\t{6}\n" +
                               "\t/od\t{7}\n" +
                               "\t/osd\t{8}\n" +
                               "\t/log\tlog file instead of the console\n" +
                               "\t/appendlog\tappend to the log file\n" +
                               "\t/view\t{9}\n" +
                               "\t/over\t{10}\n" +
                               "\t/inc\t{11}\n" +
                               "\t-lang\t{12}\n" +
                               "\t/version\t{13}\n";
                String message = String.Format(usage,
                                   Strings.usage,
                                   Strings.input_file_arg, Strings.output_file_arg,
                                   Strings.output_dir_arg, Strings.lang_arg,
                                   Strings.slash_i_desc, Strings.slash_of_desc,
                                   Strings.slash_od_desc, Strings.slash_osd_desc,
                                   Strings.slash_view_desc, Strings.slash_over_desc,
                                   Strings.slash_inc_desc, Strings.slash_lang_desc,
                                   Strings.slash_version_desc, Strings.version_arg);

                // Throwing here happens before the runner exists, so no log file is opened and no
                // handler is attached.
                throw new CInvalidCommandLineArgsException(message);
            }
            // The using block disposes the runner on the early return of 1 as well, which detaches
            // its progress-error handler and closes any log file.
            using (CNWTaskRunner task_runner = new CNWTaskRunner(task, Autodesk.Pelvotor.Api.Application.MainDocument))
            {
                List<string> readable_file_exts = new List<string>();
                // "*.*" is the single pattern handed through Run to CNWTaskInputFiles.Expand.
                readable_file_exts.Add("*.*");

                CNWTaskInputFiles input_files = new CNWTaskInputFiles();
                try
                {
                    // ToList materializes the loaded list here, so any failure in LoadFileList
                    // surfaces inside this try and not later in Run.
                    input_files.m_file_specs = task.LoadFileList().ToList();
                }
                catch (Exception exc)
                {
                    // The runner already exists, so the error goes to the task's log file or,
                    // without one, to the console before exit code 1.
                    task_runner.LogException(exc);
                    return 1;
                }

                task_runner.Run(input_files, readable_file_exts);
            }
            // Run logs its errors instead of throwing them, so 0 does not mean every input file
            // was converted.
            return 0;
        }
    }
}
