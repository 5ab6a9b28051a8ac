/*
 * Holds the dialog add-in for batching and the engine that runs a batch. The UI plugin fills a
 * MainWindow with the file names of the active document's models and shows it modally.
 * CNWTaskRunner carries out a parsed NWTask against one Document. With Dir or SameDirAsSource
 * output it opens and saves each input separately as .nwd. With File output it appends every input
 * and then saves once, or writes a .txt list of model file names. Messages go to a log file or the
 * console. The runner attaches a handler to an application-wide event in its constructor and
 * removes it in Dispose, so each runner must be disposed. Constants derives a release year and two
 * registry paths from fixed version fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.FileTools
{
    [PluginAttribute("FileBatchingUI.Plugin", "Pelvotor", DisplayName="Batch Utilities")]
    [AddInPluginAttribute(AddInLocation.None)]
    [PluginLicense("PLUGIN_LICENSE_PLACEHOLDER")]
    public class FileBatchingUIPlugin : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {
            string por, eng;
            // Same locale setup as the command-line plugin, done before MainWindow is built so its
            // Strings values use the chosen languages.
            LcUResource.LocaleInfo(out eng, out por, LcUResourceLocaleInfoType.NAV_LOCALE_PRIMARY);
            String[] langs = { eng, por };
            Strings.SetLanguages(langs);
            MainWindow win = new MainWindow();
            string[] open_file_list = BuildOpenFileList();
            // The list is set before ShowDialog, which blocks until the window closes; 0 is
            // returned whatever happened in the window.
            win.SetFileList(open_file_list);
            win.ShowDialog();
            return 0;
        }

        private string[] BuildOpenFileList()
        {
            DocumentModels models = Autodesk.Pelvotor.Api.Application.ActiveDocument.Models;
            // One name per model of the active document, in collection order; a document with no
            // models yields an empty array.
            return models.Select(model => model.FileName).ToArray();
        }
    }

    class CMissingResourceStringExecption : Exception
    {
        public CMissingResourceStringExecption(string message)
            : base(message) { }
    }

    /// <summary>
    /// Thrown by CheckResaveable inside Run's loop, where only the outer catch handles it, so one
    /// refusing model stops the remaining files.
    /// </summary>
    class CFileNotResaveableException : Exception
    {
        public CFileNotResaveableException(string message)
            : base(message) { }
    }

    /// <summary>
    /// Owns the optional log writer and the event subscription, but only holds the Document it is
    /// given; Run may be called after construction and Dispose must follow.
    /// </summary>
    public class CNWTaskRunner : IDisposable
    {
        public NWTask m_task_data;
        public Document m_roamer;
        /// <summary>
        /// Null when the task names no log file, in which case Log writes to the console.
        /// </summary>
        public System.IO.StreamWriter m_logger;

        public CNWTaskRunner(NWTask task_data, Document roamer)
        {
            m_task_data = task_data;
            m_roamer = roamer;

            // An empty m_log_file leaves m_logger null. File.CreateText replaces an existing log,
            // while File.AppendText adds to it or creates it.
            if (m_task_data.m_log_file.Length > 0)
            {
                if (m_task_data.m_overwrite_log)
                {
                    m_logger = System.IO.File.CreateText(m_task_data.m_log_file);
                }
                else
                {
                    m_logger = System.IO.File.AppendText(m_task_data.m_log_file);
                }
            }

            // The handler is attached to an application-wide event and detached in Dispose; until
            // then, progress errors from any source are written through this runner's Log.
            Autodesk.Pelvotor.Api.Application.ProgressErrorReporting += ProgErrorReporting;
        }

        void ProgErrorReporting(object sender, ProgressErrorReportingEventArgs e)
        {
            Log(e.Message);
        }

        public void Log(string message)
        {
            if (m_logger == null)
            {
                Console.WriteLine(message);
            }
            else
            {
                m_logger.WriteLine(message);
                // Flushing after each line keeps the log file complete up to the last message even
                // if the process ends before Dispose closes the writer.
                m_logger.Flush();
            }
        }

        /// <summary>
        /// Scans every model in the document, including ones appended from earlier inputs. Models
        /// with null PublishProperties pass, and the first one that forbids resaving throws.
        /// </summary>
        public void CheckResaveable(string filename)
        {
            foreach (Model model in m_roamer.Models)
            {
                if (model.PublishProperties != null)
                {
                    if (!model.PublishProperties.AllowResave)
                    {
                        throw new CFileNotResaveableException(model.FileName + Strings.not_resaveable);
                    }
                }
            }
        }

        /// <summary>
        /// Dir and SameDirAsSource output handle each input on its own: open, derive a .nwd name,
        /// save. File output appends every input and acts once after the loop. Open and save
        /// failures of the listed types are logged and the loop goes on. Any other exception in the
        /// main try ends the run through the outer catch, so "finished" is not logged.
        /// </summary>
        public void Run(CNWTaskInputFiles in_files, List<string> readable_file_exts)
        {
            // The enum's default value is what SaveFile receives when no version text was given.
            DocumentFileVersion version = default(DocumentFileVersion);
            // Checking for any txt extension same as Load List mode
            if (System.IO.Path.GetExtension(m_task_data.m_output).ToLower() != ".txt")
            {
                // The version is parsed only when the output does not end in .txt, since a .txt
                // output is written as a plain list.
                try
                {
                    if (m_task_data.m_output_file_version.Length > 0)
                    {
                        // The text is prefixed with "Pelvotor" and must name a
                        // DocumentFileVersion member. If it does not, the run stops before any
                        // file is opened.
                        version = (DocumentFileVersion)Enum.Parse(typeof(DocumentFileVersion), "Pelvotor" + m_task_data.m_output_file_version);
                    }
                }
                catch (ArgumentException)
                {
                    // The logged message shows the version text as the user typed it, without the
                    // added prefix.
                    LogException(new ArgumentException(String.Format(Strings.unrecognised_output_file_version, m_task_data.m_output_file_version)));
                    return;
                }
            }
            try
            {
                Log(Strings.logo);

                int files_loaded = 0;
                // One file system object serves directory creation, input expansion and the
                // renaming of existing outputs.
                CNWFileSystem file_system = new CNWFileSystem();

                // Only Dir output needs its folder before the loop; File output passes its folder
                // to TestDir after the loop.
                if ((m_task_data.m_output_type == NWTask.OutputType.Dir) && (!file_system.Exists(m_task_data.m_output)))
                {
                    Log(String.Format(Strings.creating_dir, m_task_data.m_output));
                    file_system.CreateDir(m_task_data.m_output);
                }

                foreach (string in_file in in_files.Expand(readable_file_exts, file_system))
                {
                    // These two types replace the document with each input; the else branch
                    // accumulates all inputs for one output.
                    if ((m_task_data.m_output_type == NWTask.OutputType.Dir) || (m_task_data.m_output_type == NWTask.OutputType.SameDirAsSource))
                    {
                        Log(String.Format(Strings.opening_x_in_roamer, in_file));
                        try
                        {
                            m_roamer.OpenFile(in_file);
                        }
                        catch (DocumentFileException exc)
                        {
                            LogException(exc);
                            // A file that fails to open is skipped before files_loaded is
                            // incremented.
                            continue;
                        }

                        string save_file;
                        if (m_task_data.m_output_type == NWTask.OutputType.SameDirAsSource)
                        {
                            // For example, input folder\part.dwg is saved as folder\part.nwd next
                            // to its source.
                            save_file = System.IO.Path.Combine(
                                System.IO.Path.GetDirectoryName(in_file),
                                System.IO.Path.GetFileNameWithoutExtension(in_file) + ".nwd");
                        }
                        else
                        {
                            // For example, folder\part.dwg with output directory out becomes
                            // out\part.nwd; inputs with the same base name from different folders
                            // map to the same target.
                            save_file = System.IO.Path.Combine(
                                m_task_data.m_output,
                                System.IO.Path.GetFileNameWithoutExtension(in_file) + ".nwd");
                        }

                        if (!m_task_data.m_overwrite_output)
                        {
                            // The digit count is stored as text in Strings and parsed here;
                            // int.Parse throws FormatException on non-numeric text, which ends the
                            // whole run through the outer catch.
                            save_file = FTUtil.IncrementFilename(save_file, file_system, int.Parse(Strings.increment_file_digits));
                        }
                        Log(String.Format(Strings.saving_x_in_roamer, save_file));
                        try
                        {
                            m_roamer.SaveFile(save_file, version);
                        }
                        catch (DocumentFileException exc)
                        {
                            // A failed save is logged, but the input still counts in files_loaded
                            // because the increment follows the branch.
                            LogException(exc);
                        }
                        catch (InvalidOperationException exc)
                        {
                            LogException(exc);
                        }
                        catch (ArgumentException exc)
                        {
                            LogException(exc);
                        }
                    }
                    else
                    {
                        Log(String.Format(Strings.opening_x_in_roamer, in_file));
                        try
                        {
                            // AppendFile adds to the models already in the document, so after the
                            // loop it holds every input that opened.
                            m_roamer.AppendFile(in_file);
                        }
                        catch (DocumentFileException exc)
                        {
                            LogException(exc);
                            continue;
                        }

                        string output_file_lower = m_task_data.m_output.ToLower();
                        // The resave check runs only when both the input and the output end in
                        // .nwd, compared in lower case, so part.NWD also matches.
                        if (in_file.ToLower().EndsWith(".nwd") && output_file_lower.EndsWith(".nwd"))
                        {
                            CheckResaveable(in_file);
                        }
                    }
                    // Counts inputs that were opened or appended; in File mode it decides whether
                    // a merged document is saved and previewed.
                    files_loaded++;
                }

                if (m_task_data.m_output_type == NWTask.OutputType.File)
                {
                    string resolved_output = m_task_data.m_output;
                    file_system.TestDir(System.IO.Path.GetDirectoryName(resolved_output));
                    if (!m_task_data.m_overwrite_output)
                    {
                        // The name is resolved once, after all inputs are in, so the text list and
                        // the merged save use the same path.
                        resolved_output = FTUtil.IncrementFilename(resolved_output, file_system, int.Parse(Strings.increment_file_digits));
                    }
                    // With no input loaded, an .nwd target is neither saved nor previewed, while a
                    // .txt list is still written, possibly empty, and may be previewed.
                    bool attempt_preview = (files_loaded > 0);

                    if (System.IO.Path.GetExtension(resolved_output).ToLower() == ".txt")
                    {
                        // Output the file list (ie to be used as input for another task)
                        Log(String.Format(Strings.saving_text_file_x, resolved_output));
                        // One line per model currently in the document, taken from model.FileName.
                        System.IO.StreamWriter text_out = System.IO.File.CreateText(resolved_output);
                        foreach (Model model in m_roamer.Models)
                        {
                            text_out.WriteLine(model.FileName);
                        }
                        text_out.Close();
                        attempt_preview = true;
                    }
                    else if (files_loaded > 0)
                    {
                        Log(String.Format(Strings.saving_x_in_roamer, resolved_output));
                        // This save has no local catch; an exception here goes to the outer catch
                        // and skips the preview and the "finished" message.
                        m_roamer.SaveFile(resolved_output, version);
                    }

                    if (m_task_data.m_view_on_output)
                    {
                        if (attempt_preview)
                        {
                            Log(String.Format(Strings.opening_x_for_review, resolved_output));
                            // Starts a process with the output path as its file name and does not
                            // wait for it to end.
                            System.Diagnostics.Process external_review_proc = new System.Diagnostics.Process();
                            external_review_proc.StartInfo.FileName = resolved_output;
                            external_review_proc.Start();
                        }
                        else
                        {
                            Log(String.Format(Strings.skipping_preview_of_x, resolved_output));
                        }
                    }
                }
                // Reached only when nothing was thrown to the outer catch.
                Log(Strings.finished);
            }
            catch (Exception exc)
            {
                LogException(exc);
            }
        }

        /// <summary>
        /// Writes a localized one-line summary, then the full exception text, including its stack,
        /// between two divider lines.
        /// </summary>
        public void LogException(Exception exc)
        {
            Log(String.Format(Strings.an_error_occurred, exc.Message));
            Log("-----------------------");
            Log(exc.ToString());
            Log("-----------------------");
        }

        /// <summary>
        /// Leaves the Document untouched, since the runner was given it and did not create it.
        /// </summary>
        public void Dispose()
        {
            Autodesk.Pelvotor.Api.Application.ProgressErrorReporting -= ProgErrorReporting;

            if (m_logger != null) { m_logger.Close(); }
        }
    }

    /// <summary>
    /// The year and the registry version come from two separate fields, so changing one does not
    /// update the other.
    /// </summary>
    public class Constants : INWInfo
    {
        private static int m_major_version = 23;
        private static string m_registry_version_str = "23.0";

        public string ReleaseYear
        {
            // Adds 2003 to m_major_version and returns the sum as text.
            get { return (2003 + m_major_version).ToString(); }
        }

        /// <summary>
        /// Yields "\23.0", so ManageRegistryPath ends in "Pelvotor Manage\23.0".
        /// </summary>
        private static string RegistryPart { get { return @"\" + m_registry_version_str; } }
        /// <summary>
        /// The paths carry no registry hive name, so the caller picks the root key they are read
        /// under.
        /// </summary>
        public string SimulateRegistryPath { get { return @"Software\Autodesk\Pelvotor Simulate" + RegistryPart; } }
        public string ManageRegistryPath { get { return @"Software\Autodesk\Pelvotor Manage" + RegistryPart; } }
    }
}
