/*
 * Supplies localized user-interface and log text, plus small helpers for scheduled tasks, paths
 * and numbered output file names. The static constructor of Strings scans the executable's folder
 * for language subfolders named like "fr-FR". SetLanguages picks the first usable code, and Load
 * parses two text files from that folder through Read into one dictionary. Until a language is
 * loaded, every string property returns its built-in English text; afterwards, it returns the
 * loaded entry. IncrementFilename works through any CNWFileSystem, and CDummyFileSystem stands in
 * for one with an in-memory file list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.FileTools
{
  /// <summary>
  /// Static facade over one loaded string table: every public member is static, and the only
  /// instance, _theStrings, exists just to hold the merged dictionary for the current language.
  /// </summary>
  public class Strings
  {
    /// <summary>
    /// Merged key-to-text map from both language files; set only on the instance stored in
    /// _theStrings.
    /// </summary>
    private Dictionary<string, string> _strings;

    /// <summary>
    /// Code chosen by the last successful SelectLanguage. Reset clears only this value: _theStrings
    /// stays loaded, so the properties keep returning the previously loaded text.
    /// </summary>
    public static string Language { get; private set; }

    /// <summary>
    /// Folder names directly under the application directory that are exactly five characters with
    /// '-' at index 2, e.g. "en-US" or "fr-CA"; "bin" and "en_US" are rejected.
    /// </summary>
    private static string[] s_lang_codes;

    /// <summary>
    /// Absolute application directory; each language folder, and the two string files inside it,
    /// are looked up beneath it.
    /// </summary>
    private static string s_strings_path;

    /// <summary>
    /// Runs once, before the first use of any Strings member, so the language folders are
    /// enumerated a single time and later-added folders are not seen.
    /// </summary>
    static Strings()
    {
      s_strings_path = Path.GetFullPath(FTUtil.AppPath());

      try
      {
        // Only the last path segment of each subdirectory is kept, then filtered by shape; nothing
        // checks that the folder actually contains the string files.
        s_lang_codes =
          (from path in Directory.EnumerateDirectories(s_strings_path) select Path.GetFileName(path)).
          Where(dir => dir.Length == 5 && dir[2] == '-').ToArray();
      }
      catch
      {
        // Any enumeration failure leaves en-US as the only candidate, so SetLanguages can still
        // select it through its final fallback.
        s_lang_codes = new string[] { "en-US" };
      }
    }


    public static void Reset()
    {
      Language = null;
    }

    /// <summary>
    /// Tries each requested code in order and stops at the first that loads; if none does, it falls
    /// back to "en-US". Returns false only when en-US is not among the discovered folders either.
    /// The array must not be null, because foreach over null throws. Example: requests {"xx", "fr"}
    /// with folders {en-US, fr-FR}: "xx" fails, "fr" resolves to fr-FR and the result is true.
    /// </summary>
    public static bool SetLanguages(string[] langs)
    {
      foreach (string lang in langs)
      {
        if (SelectLanguage(lang))
        {
          return true;
        }
      }

      // The fallback runs even when langs is empty.
      return SelectLanguage("en-US");
    }

    /// <summary>
    /// Accepts a two-letter prefix or a full five-character code; any other length, and null or
    /// empty input, return false. Matching is case-sensitive, so "EN" does not select "en-US".
    /// </summary>
    private static bool SelectLanguage(string lang)
    {
      if (string.IsNullOrEmpty(lang))
      {
        return false;
      }

      if (lang.Length == 2)
      {
        // The first discovered code that starts with the prefix wins, in directory-enumeration
        // order; with both en-GB and en-US present, "en" takes whichever is listed first.
        foreach (string code in s_lang_codes)
        {
          if (code.StartsWith(lang))
          {
            // The recursive call gets a five-character code that is in s_lang_codes, so it loads
            // and returns true unless Load throws.
            return SelectLanguage(code);
          }
        }
      }
      else if (lang.Length == 5 && s_lang_codes.Contains(lang))
      {
        // Load runs before Language is assigned: if a file is missing, File.ReadAllText throws out
        // through SelectLanguage and SetLanguages, and Language keeps its previous value.
        Load(lang);
        Language = lang;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Null until the first Load. Each property tests it to choose between loaded text and the
    /// built-in default.
    /// </summary>
    private static Strings _theStrings;

    /// <summary>
    /// Reads and parses filetools_log.name, then filetools_gui.name, from the language folder and
    /// flattens both into one dictionary. A key that appears in both files makes ToDictionary throw
    /// ArgumentException.
    /// </summary>
    private static void Load(string lang_hint)
    {
      // Example: for lang_hint "fr-FR", the path is the application directory +
      // "\fr-FR\filetools_log.name".
      string path = Path.Combine(s_strings_path, lang_hint, "filetools_log.name");
      string text = File.ReadAllText(path);
      var log = Read(text);

      path = Path.Combine(s_strings_path, lang_hint, "filetools_gui.name");
      text = File.ReadAllText(path);
      var gui = Read(text);

      Dictionary<string, string>[] dicts = new Dictionary<string, string>[]
      {
        log,gui
      };

      _theStrings = new Strings();
      
      // Pairs are taken log file first, then GUI file, and flattened into a single lookup used by
      // every property.
      _theStrings._strings = 
        (from dict in dicts from pair in dict select pair).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    /// <summary>
    /// Converts CRLF and lone CR line endings to LF so the regexes in Read only need to handle
    /// "\n". CRLF must be replaced first; otherwise "\r\n" would become "\n\n".
    /// </summary>
    private static string FixLFs(string text)
    {
      text = text.Replace("\r\n", "\n");
      text = text.Replace("\r", "\n");
      return text;
    }

    /// <summary>
    /// Parses the two entry forms. Single-line: a "key =" line, with the value on the following
    /// line. Block: "key = {" with the value on the lines up to a line holding only "}". Either
    /// form with a duplicate key makes dict.Add throw ArgumentException.
    /// </summary>
    private static Dictionary<string, string> Read(string text)
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();

      text = FixLFs(text);

      // Single line
      var matches = Regex.Matches(text, "(?<!\\{)\\s*\\n([A-Za-z0-9_]+)\\s*?\\=\\s*?\\n(.*)\\n", RegexOptions.Multiline);
      foreach (Match match in matches)
      {
        // The key is passed along so CleanString can exempt schedule-dialog keys from its
        // rewriting.
        dict.Add(match.Groups[1].Value, CleanString(match.Groups[1].Value, match.Groups[2].Value));
      }

      // Multiline
      matches = Regex.Matches(text, "^([A-Za-z0-9_]+)\\s*?\\=\\s*?\\{\\s*?\\n", RegexOptions.Multiline);
      foreach (Match match in matches)
      {
        // iStart is the first character after the "{" line's newline.
        int iStart = match.Groups[0].Index + match.Groups[0].Length;
        // The search starts one character early, on the header's own newline, so an empty block
        // "key = {\n}\n" is found at iStart - 1.
        int iEnd = text.IndexOf("\n}\n", iStart - 1);
        // iEnd is -1 when no closing line exists, iStart - 1 for an empty block, and iStart when
        // the block holds only a blank line; each of these yields an empty value.
        if (iEnd > iStart)
        {
          string v = text.Substring(iStart, iEnd - iStart);
          // Block values are returned with Windows CRLF line breaks, restoring what FixLFs
          // normalized away.
          v = v.Replace("\n", "\r\n");
          dict.Add(match.Groups[1].Value, CleanString(match.Groups[1].Value, v));
        }
        else
        {
          dict.Add(match.Groups[1].Value, "");
        }
      }

      return dict;
    }

    /// <summary>
    /// Replaces every '&amp;' with '_' and trims surrounding whitespace. Loaded text therefore
    /// differs from the built-in defaults, which keep '&amp;'.
    /// </summary>
    private static string CleanString(string key, string s) 
    {
      // This covers "filetools_schedule" itself and every filetools_schedule_* key. Their text is
      // returned verbatim, so "&OK" keeps its '&' and any padding.
      if (key.StartsWith("filetools_schedule"))
      {
        return s;
      }
      return s.Replace("&", "_").Trim();
    }

    /// <summary>
    /// Every property follows this pattern. Once a language is loaded, its key is read from the
    /// dictionary, and a key absent from both files makes the indexer throw KeyNotFoundException
    /// instead of falling back. The English default is returned only while nothing has been loaded.
    /// </summary>
    public static string AddFiles
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["AddFiles"];
            }
            return "Add &Files";
        }
    }

    public static string AddFileSpec
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["AddFileSpec"];
            }
            return "Add File Spe&c";
        }
    }

    /// <summary>
    /// The "{0}" placeholder is filled by string.Format at the call site, so translations must keep
    /// the placeholder.
    /// </summary>
    public static string an_error_occurred
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["an_error_occurred"];
            }
            return "An error occurred: {0}";
        }
    }

    public static string Cancel
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["Cancel"];
            }
            return "Ca&ncel";
        }
    }

    public static string creating_dir
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["creating_dir"];
            }
            return "Creating directory {0}";
        }
    }

    public static string exitToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["exitToolStripMenuItem"];
            }
            return "Exit";
        }
    }

    public static string failed_saving_task_file
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["failed_saving_task_file"];
            }
            return "Save to {0} failed because {1}";
        }
    }

    /// <summary>
    /// The text alternates display name and pattern list, separated by '|', and patterns within a
    /// list are separated by ';'. Translations must keep the same alternation, or name/pattern
    /// pairs will shift.
    /// </summary>
    public static string file_spec_combo_entries
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["file_spec_combo_entries"];
            }
            return "All Files|*.*|PelvoTor|*.nwd|Pelvotor File Set|*.nwf|Pelvotor Cache|*.nwc|3D Studio|*.3ds;*.prj|Autodesk RealDWG|*.dwg|Autodesk RealDXF|*.dxf|PDS Design Review|*.dri|SAT|*.sat|ASCII Laser|*.asc;*.txt|CATIA|*.model;*.session;*.exp;*.dlv3;*.CATPart;*.CATProduct;*.cgr|MicroStation Design|*.dgn;*.prp;*.prw|DWF|*.dwf;*.dwfx;*.w2d|FBX|*.fbx|CIS2|*.stp|CATIA|*.CATProduct;*.cdd;*.model;*.session;*.exp;*.flataix*;*.flatfile*|IFC|*.ifc|IGES|*.igs;*.iges|Inventor|*.ipt;*.iam;*.ipj|Informatix MAN|*.man;*.cv7|JTOpen|*.jt|Leica|*.pts;*.ptx|NX|*.prt|Parasolid Binary|*.x_b|Pro/ENGINEER|*.prt*;*.asm*;*.g*;*.neu*|Revit|*.rvt;*.rfa;*.rte|Riegl|*.3dd|RVM|*.rvm|SketchUp|*.skp|STEP|*.stp;*.step|STL|*.stl|SolidWorks|*.prt;*.sldprt;*.asm;*.sldasm|VRML|*.wrl;*.wrz|Z+F|*.zfc;*.zfs";
        }
    }

    /// <summary>
    /// Joins an entry name ({0}) and its pattern list ({1}), e.g. "IFC (*.ifc)".
    /// </summary>
    public static string file_spec_combo_entry_format
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["file_spec_combo_entry_format"];
            }
            return "{0} ({1})";
        }
    }

    public static string filetools_all_nw_files
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_all_nw_files"];
            }
            // The text ends with a trailing '|', unlike the other filter strings here.
            return "All Files (*.*)|*.*|All Pelvotor Files (*.nwd;*.nwf;*.nwc)|*.nwd;*.nwf;*.nwc|";
        }
    }

    public static string filetools_do_not_use_nwd_specs_if_output_dir_is_input_dir
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_do_not_use_nwd_specs_if_output_dir_is_input_dir"];
            }
            return "You should not use an input specification that matches .NWD files if you are writing the output to the same directory as the source files as it is not possible to save to files that have already been loaded.";
        }
    }

    public static string filetools_drive_not_accessible
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_drive_not_accessible"];
            }
            return "Drive {0} is not accessible";
        }
    }

    public static string filetools_output_is_input_dir
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_output_is_input_dir"];
            }
            return "The contents of the output directory {0} will be loaded as NWDs in this folder would match the input file specs.  It is not possible to load files from {1} as input and save to files with the same name as output.  Please use a different directory for output.";
        }
    }

    /// <summary>
    /// {1} appears three times, so a translation must reference the same argument wherever the path
    /// is repeated.
    /// </summary>
    public static string filetools_output_is_input_file
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_output_is_input_file"];
            }
            return "The output file {0} will be loaded as the file name matches the input file specs.  It is not possible to load {1} as input and save to {1} as output.  Please move {1} to a separate directory.";
        }
    }

    /// <summary>
    /// Because of the CleanString exemption, loaded values for this key and the other
    /// filetools_schedule keys keep their '&amp;' and surrounding whitespace.
    /// </summary>
    public static string filetools_schedule
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule"];
            }
            return "Schedule Task";
        }
    }

    public static string filetools_schedule_cancel
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_cancel"];
            }
            return "&Cancel";
        }
    }

    public static string filetools_schedule_invalid_name
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_invalid_name"];
            }
            // The default embeds CRLF, so the list of forbidden characters appears on its own
            // line.
            return "Task names cannot contain any of the following characters:\r\n\\ / : * ? \" < > | .";
        }
    }

    public static string filetools_schedule_name
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_name"];
            }
            return "Name";
        }
    }

    public static string filetools_schedule_ok
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_ok"];
            }
            return "&OK";
        }
    }

    public static string filetools_schedule_password
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_password"];
            }
            return "&Password:";
        }
    }

    public static string filetools_schedule_security
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_security"];
            }
            return "Security";
        }
    }

    public static string filetools_schedule_task_name
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_task_name"];
            }
            return "&Task name:";
        }
    }

    public static string filetools_schedule_task_name_already_exists
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_task_name_already_exists"];
            }
            return "A task with that name already exists.  Please choose a different name.";
        }
    }

    public static string filetools_schedule_user
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_user"];
            }
            return "Run as the following user:";
        }
    }

    public static string filetools_schedule_username
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_schedule_username"];
            }
            return "&User:";
        }
    }

    public static string filetools_title
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["filetools_title"];
            }
            return "Pelvotor Batch Utility";
        }
    }

    public static string fileToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["fileToolStripMenuItem"];
            }
            return "File";
        }
    }

    /// <summary>
    /// The leading and trailing CRLF separate this line from log output. A single-line loaded entry
    /// has no line breaks and is trimmed, so only a block entry can keep the breaks.
    /// </summary>
    public static string finished
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["finished"];
            }
            return "\r\nFinished\r\n";
        }
    }

    public static string folder_browse_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["folder_browse_desc"];
            }
            return "Select output directory";
        }
    }

    public static string Help
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["Help"];
            }
            return "&Help";
        }
    }

    public static string helpToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["helpToolStripMenuItem"];
            }
            return "Help";
        }
    }

    /// <summary>
    /// Holds a digit count as text rather than display text. The default of 4 matches the width
    /// IncrementFilename uses when given a count outside 1 to 9.
    /// </summary>
    public static string increment_file_digits
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["increment_file_digits"];
            }
            return "4";
        }
    }

    public static string IncrementOutput
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["IncrementOutput"];
            }
            return "In&crement output file names";
        }
    }

    public static string input_file_arg
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["input_file_arg"];
            }
            return "input file";
        }
    }

    public static string InputFilesGroupBox
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["InputFilesGroupBox"];
            }
            return "&Input";
        }
    }

    public static string InputFilesDirectoryLabel
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["InputFilesDirectoryLabel"];
            }
            return "Directory:";
        }
    }

    /// <summary>
    /// This and the other *_arg properties read like command-line argument names, so a translation
    /// changes what appears in the usage text.
    /// </summary>
    public static string lang_arg
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["lang_arg"];
            }
            return "lang";
        }
    }

    public static string log_file_specs
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["log_file_specs"];
            }
            return "Log files (*.log)|*.log|Text files (*.txt)|*.txt|All files|*.*";
        }
    }

    public static string LogEvents
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["LogEvents"];
            }
            return "&Log events to:";
        }
    }

    public static string LogFileBrowse
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["LogFileBrowse"];
            }
            return "&Browse...";
        }
    }

    public static string LogGroupBox
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["LogGroupBox"];
            }
            return "Log";
        }
    }

    public static string logo
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["logo"];
            }
            return "Autodesk Pelvotor Batch Utility\r\n---------------------------------\r\n";
        }
    }

    public static string newToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["newToolStripMenuItem"];
            }
            return "New";
        }
    }

    public static string not_resaveable
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["not_resaveable"];
            }
            // Starts with a space because it is appended directly after a file name.
            return " is a published file that forbids re-saving";
        }
    }

    public static string open_file_title
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["open_file_title"];
            }
            return "Open";
        }
    }

    public static string opening_x_for_review
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["opening_x_for_review"];
            }
            return "Opening {0} for review";
        }
    }

    public static string opening_x_in_roamer
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["opening_x_in_roamer"];
            }
            return "Loading {0}";
        }
    }

    public static string openToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["openToolStripMenuItem"];
            }
            return "Open";
        }
    }

    public static string output_dir_arg
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["output_dir_arg"];
            }
            return "output dir";
        }
    }

    public static string output_file_arg
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["output_file_arg"];
            }
            return "output file";
        }
    }

    public static string output_file_specs
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["output_file_specs"];
            }
            return "Pelvotor document (*.nwd)|*.nwd|Pelvotor fileset (*.nwf)|*.nwf|File list (*.txt)|*.txt|All files|*.*";
        }
    }

    public static string OutputGroupBox
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OutputGroupBox"];
            }
            return "&Output";
        }
    }

    public static string OutputToDirBrowse
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OutputToDirBrowse"];
            }
            return "&Browse...";
        }
    }

    public static string OutputToDirectoryOption
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OutputToDirectoryOption"];
            }
            return "Output to &directory:";
        }
    }

    public static string OutputToFile
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OutputToFile"];
            }
            return "Output &to file / list:";
        }
    }

    public static string OutputToFileBrowse
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OutputToFileBrowse"];
            }
            return "&Browse...";
        }
    }

    public static string OverwriteLog
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OverwriteLog"];
            }
            return "Overwrite e&xisting log file";
        }
    }

    public static string OverwriteOutput
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["OverwriteOutput"];
            }
            return "Over&write output files";
        }
    }

    public static string RemoveAll
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["RemoveAll"];
            }
            return "Remove All";
        }
    }

    public static string RemoveItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["RemoveItem"];
            }
            return "Remove Item";
        }
    }

    public static string RunCommand
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["RunCommand"];
            }
            return "&Run Command";
        }
    }

    public static string SameDirAsSourceFiles
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["SameDirAsSourceFiles"];
            }
            return "Output to sa&me directory as source files";
        }
    }

    public static string save_filter
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["save_filter"];
            }
            return "Text files (*.txt)|*.txt|All files (*.*)|*.*";
        }
    }

    public static string save_log_as
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["save_log_as"];
            }
            return "Save log as";
        }
    }

    public static string save_output_as
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["save_output_as"];
            }
            return "Save output as";
        }
    }

    public static string save_task_file_as
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["save_task_file_as"];
            }
            return "Save task file as";
        }
    }

    public static string saveAsToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["saveAsToolStripMenuItem"];
            }
            return "Save As...";
        }
    }

    public static string saveToolStripMenuItem
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["saveToolStripMenuItem"];
            }
            return "Save";
        }
    }

    public static string saving_text_file_x
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["saving_text_file_x"];
            }
            return "Saving text file list as {0}";
        }
    }

    public static string saving_x_in_roamer
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["saving_x_in_roamer"];
            }
            return "Saving {0}";
        }
    }

    public static string ScheduleCommand
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["ScheduleCommand"];
            }
            return "&Schedule Command";
        }
    }

    public static string CopyCommand
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["CopyCommand"];
            }
            return "Copy Command";
        }
    }

    public static string scheduled_task_creator
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["scheduled_task_creator"];
            }
            return "Pelvotor Batch Utility";
        }
    }

    public static string scheduled_task_runner
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["scheduled_task_runner"];
            }
            // Holds an executable file name, not display text; a translated value changes which
            // file is looked for.
            return "FileToolsTaskRunner.exe";
        }
    }

    public static string scheduled_task_title
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["scheduled_task_title"];
            }
            return "Pelvotor Batch Utility Task {0}";
        }
    }

    public static string skipping_preview_of_x
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["skipping_preview_of_x"];
            }
            return "Skipping preview of {0} as no output was created";
        }
    }

    public static string slash_i_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_i_desc"];
            }
            return "Must be specified followed by the path to the input file";
        }
    }

    public static string slash_inc_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_inc_desc"];
            }
            return "Increment output file names";
        }
    }

    public static string slash_lang_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_lang_desc"];
            }
            return "Language code to use when logging e.g. en-US";
        }
    }

    public static string slash_od_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_od_desc"];
            }
            return "Output to a directory, the next argument specifies the directory";
        }
    }

    public static string slash_of_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_of_desc"];
            }
            return "Output to a single file, the name of which must be specified immediately afterwards";
        }
    }

    public static string slash_osd_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_osd_desc"];
            }
            return "Output to the same directory as the model being converted";
        }
    }

    public static string slash_over_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_over_desc"];
            }
            return "Overwrite output files (default)";
        }
    }

    public static string slash_version_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_version_desc"];
            }
            return "Version of output file format to use e.g. 2017";
        }
    }

    public static string slash_view_desc
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["slash_view_desc"];
            }
            return "View file on output";
        }
    }

    public static string tabPage1
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["tabPage1"];
            }
            return "As Single File";
        }
    }

    public static string tabPage2
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["tabPage2"];
            }
            return "As Multiple Files";
        }
    }

    public static string taskrunner_not_found
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["taskrunner_not_found"];
            }
            return "{0} cannot be found";
        }
    }

    public static string unrecognised_output_file_version
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["unrecognised_output_file_version"];
            }
            return "Unrecognized output file version {0}";
        }
    }

    /// <summary>
    /// Ends with a space so that the argument list can follow directly.
    /// </summary>
    public static string usage
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["usage"];
            }
            return "Usage: ";
        }
    }

    public static string version_arg
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["version_arg"];
            }
            return "version";
        }
    }

    public static string VersionLabel
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["VersionLabel"];
            }
            return "File Versio&n:";
        }
    }

    public static string ViewFileOnOutput
    {
        get
        {
            if (_theStrings != null)
            {
                return _theStrings._strings["ViewFileOnOutput"];
            }
            return "&View file on output";
        }
    }
  }

  /// <summary>
  /// Registers and queries tasks through the Task Scheduler COM interfaces, using one service
  /// connection shared by all calls.
  /// </summary>
  public class TaskSchedulerHelper
  {
    static TaskScheduler.ITaskService s_srv;
    static TaskScheduler.ITaskFolder s_folder;

    /// <summary>
    /// Connects to the local scheduler with default credentials and binds to the root folder "\".
    /// If this throws, the type fails to initialize, and every later use raises
    /// TypeInitializationException.
    /// </summary>
    static TaskSchedulerHelper()
    {
      s_srv = new TaskScheduler.TaskScheduler();
      s_srv.Connect();
      s_folder = s_srv.GetFolder(@"\");
    }

    /// <summary>
    /// Builds one exec action that runs appName from appPath with the joined arguments, then
    /// registers it under taskname with the given account.
    /// </summary>
    public static void Create(string appPath, string appName, string[] args, string taskname, string username, string password)
    {
      // The flags argument of NewTask must be 0.
      TaskScheduler.ITaskDefinition td = s_srv.NewTask(0);
      // LUA runs the task without elevated rights.
      td.Principal.RunLevel = TaskScheduler._TASK_RUNLEVEL.TASK_RUNLEVEL_LUA;

      TaskScheduler.IExecAction2 action = 
        td.Actions.Create(TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC) as TaskScheduler.IExecAction2;
      action.WorkingDirectory = appPath;
      // Arguments are joined with single spaces and not quoted, so callers must quote any argument
      // that contains spaces.
      action.Arguments = string.Join(" ", args);
      action.Path = appName;
      
      // TASK_CREATE_OR_UPDATE replaces an existing task with the same name. The password logon
      // type stores the given user name and password with the task.
      var task = s_folder.RegisterTaskDefinition(
        taskname, td, (int)TaskScheduler._TASK_CREATION.TASK_CREATE_OR_UPDATE, username, password,
        TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_PASSWORD, System.Type.Missing);
    }

    /// <summary>
    /// Any failure, including a task that does not exist, is reported as false.
    /// </summary>
    public static bool Exists(string taskName)
    {
      try
      {
        return s_folder.GetTask(taskName) != null;
      }
      catch
      {
        return false;
      }
    }
  }

  public class FTUtil
  {
    /// <summary>
    /// Joins fragments with Path.Combine, skipping null ones, and returns "" for a null or empty
    /// array. Leading backslashes are stripped from every fragment after the first, because
    /// Path.Combine would otherwise treat it as rooted and drop what came before. Trailing runs of
    /// backslashes collapse to one. Example: (@"C:\out\\", @"\sub", "a.nwd") gives
    /// @"C:\out\sub\a.nwd".
    /// </summary>
    public static string Combine(params string[] path_frags)
    {
      string res = "";

      if (path_frags != null)
      {
        foreach (string frag in path_frags)
        {
          if (frag != null)
          {
            string fragment = frag;
            if (res.Length > 0)
            {
              // The first fragment keeps its leading backslashes, so a rooted start such as
              // @"\\server" survives.
              fragment = fragment.TrimStart('\\');
            }
            if (fragment.EndsWith(@"\"))
            {
              fragment = fragment.TrimEnd('\\');
              fragment += '\\';
            }
            res = Path.Combine(res, fragment);
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Compares lower-cased prefixes, so the check is case-insensitive. GetTempPath ends with a
    /// separator, so a sibling folder such as "...\Temp2\x" does not match. The path is not
    /// normalized, so relative paths never match.
    /// </summary>
    public static bool IsTempFile(string path)
    {
      string tempDir = Path.GetTempPath().ToLower();
      string file = path.ToLower();
      return (file.Length >= tempDir.Length && file.Substring(0, tempDir.Length) == tempDir);
    }

    /// <summary>
    /// Returns the directory of the assembly containing this code, which is not necessarily the
    /// entry executable's directory.
    /// </summary>
    public static string AppPath()
    {
      return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
    }


    /// <summary>
    /// Returns filename unchanged if it does not exist. Otherwise, it finds the highest number
    /// among sibling files named name + num_digits digits + ext and returns the next one,
    /// zero-padded. Example: model.nwd exists alongside model0001.nwd and model0003.nwd, with 4
    /// digits; the result is model0004.nwd.
    /// </summary>
    public static string IncrementFilename(string filename, CNWFileSystem fs, int num_digits)
    {
      if (!fs.Exists(filename))
      {
        return filename;
      }

      string wildcard = "";
      string zeroes = "";

      // Digit counts outside 1 to 9 fall back to four digits.
      if (num_digits >= 1 && num_digits < 10)
      {
        for (int i = 0; i < num_digits; i++)
        {
          wildcard += '?';
          zeroes += '0';
        }
      }
      else
      {
        num_digits = 4;
        wildcard = "????";
        zeroes = "0000";
      }

      string dir = Path.GetDirectoryName(filename);
      string name = Path.GetFileNameWithoutExtension(filename);
      string ext = Path.GetExtension(filename);

      int maxNum = 0;
      // The wildcard has one '?' per digit, e.g. "model????.nwd" for four digits.
      foreach (FileInfo existing in fs.Get(dir, name + wildcard + ext))
      {
        // Only candidates exactly num_digits characters longer than filename are counted, so
        // filename must be in the same full form that FileInfo.FullName produces.
        if (existing.FullName.Length == filename.Length + num_digits)
        {
          // The digits sit just before the extension. Example: for "C:\o\model0003.nwd", with ext
          // ".nwd" and 4 digits, this extracts "0003".
          string sNum = existing.FullName.Substring(existing.FullName.Length - ext.Length - num_digits, num_digits);
          int iNum = 0;
          // A wildcard match whose characters are not digits, such as "modelabcd.nwd", fails
          // TryParse and is ignored.
          if (int.TryParse(sNum, out iNum))
          {
            if (iNum > maxNum)
            {
              maxNum = iNum;
            }
          }
        }
      }

      maxNum++;

      // ToString(zeroes) pads to at least num_digits digits. A larger number is written in full:
      // 10000 with four digits gives five digits, which later calls no longer match.
      return FTUtil.Combine(dir, name + maxNum.ToString(zeroes) + ext);
    }
  }

  /// <summary>
  /// In-memory CNWFileSystem: files exist only when listed in m_files, and directory checks always
  /// succeed, so IncrementFilename can be exercised without touching disk.
  /// </summary>
  public class CDummyFileSystem: CNWFileSystem
  {
    /// <summary>
    /// Full paths the fake file system reports as existing; Get and Exists read only this list.
    /// </summary>
    public List<string> m_files = new List<string>();

    /// <summary>
    /// Converts the combined wildcard path into an anchored regex: '*' matches any run of
    /// non-separator characters and '?' matches exactly one character. Example: dir "C:\out" and
    /// pattern "m????.nwd" match "c:\OUT\m0002.nwd", because the match ignores case.
    /// </summary>
    public override FileInfo[] Get(string dir, string pattern)
    {
      List<FileInfo> res = new List<FileInfo>();
      string regex = "^" + Regex.Escape(Path.Combine(dir, pattern)) + "$";
      // Regex.Escape has already turned '*' and '?' into "\*" and "\?"; these replacements turn
      // them back into wildcard patterns, while the escaped '.' stays literal.
      regex = regex.Replace("\\*", "[^/\\\\]*").Replace("\\?", ".");
      foreach (string file in this.m_files)
      {
        if (Regex.IsMatch(file, regex, RegexOptions.IgnoreCase))
        {
          res.Add(new FileInfo(file));
        }
      }
      return res.ToArray();
    }

    /// <summary>
    /// An exact, case-sensitive list lookup, unlike Get, which ignores case.
    /// </summary>
    public override bool Exists(string file)
    {
      return this.m_files.Contains(file);
    }

    /// <summary>
    /// Always true, so callers never take a missing-directory path.
    /// </summary>
    public override bool DirExists(string dir)
    {
      return true;
    }

    /// <summary>
    /// Always true regardless of dir.
    /// </summary>
    public override bool TestDir(string dir)
    {
      return true;
    }

    public override void CreateDir(string directory)
    {
      // NOP
    }
  }

  /// <summary>
  /// Exposes three read-only strings: a release year and two registry paths.
  /// </summary>
  public interface INWInfo
  {
    string ReleaseYear { get; }
    string SimulateRegistryPath { get; }
    string ManageRegistryPath { get; }
  }
}
