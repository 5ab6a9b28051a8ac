/*
 * Holds the settings for one batch task and converts them to and from a slash-switch command line.
 * ProcessCommandLineArgs parses /i, an output switch, an optional /log and trailing flags into the
 * fields; GenerateCommandLineArgs writes the same fields back out in that order. Load and Save
 * read and write the task's input list, one file spec per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Autodesk.Pelvotor.FileTools
{
	public class CInvalidCommandLineArgsException : System.Exception
	{
		public CInvalidCommandLineArgsException(string message) : base(message) { }
	}

	public class NWTask
	{
		/// <summary>
		/// File and Dir carry a path in m_output, while SameDirAsSource carries none.
		/// </summary>
		public enum OutputType
		{
			File,
			Dir,
			SameDirAsSource
		}

		/// <summary>
		/// Defaults are overwriting output to a single file and overwriting the log, with empty
		/// strings rather than null for the text fields.
		/// </summary>
		public NWTask()
		{
			m_overwrite_output = true;
			m_output_type = OutputType.File;
			m_overwrite_log = true;

			m_output = "";
			m_log_file = "";
			m_output_file_version = "";
			m_input_source_file = "";
		}

		/// <summary>
		/// Returns false on any layout it does not accept. Trace for /i list.txt /of out.nwd /log
		/// x.log /inc: i starts at 3, and /of reads args[3] and moves i to 4. /log at index 4 reads
		/// args[5] and moves i to 6, then /inc clears m_overwrite_output. Fields set before a
		/// failure keep their values, and fields not named keep their defaults.
		/// </summary>
		public bool ProcessCommandLineArgs(string[] args)
		{
			if (args.Length < 2 || args[0].ToLower() != "/i")
			{
				return false;
			}
			m_input_source_file = args[1];

			try
			{
				// Index 3 is where flags begin after /osd, and /of and /od move it one further to
				// skip their path.
				int i = 3;
				if (args[2].ToLower() == "/of")
				{
					m_output_type = OutputType.File;
					m_output = args[3];
					++i;
				}
				else if (args[2].ToLower() == "/od")
				{
					m_output_type = OutputType.Dir;
					m_output = args[3];
					++i;
				}
				else if (args[2].ToLower() == "/osd")
				{
					m_output_type = OutputType.SameDirAsSource;
				}
				else
				{
					return false;
				}

				// /log needs a following value, so at least two more entries must remain.
				if (args.Length >= (i + 2) && args[i].ToLower()=="/log")
				{
					m_log_file = args[++i];
					string log_file_test = m_log_file.ToLower();
					if (log_file_test == "/appendlog" || 
						log_file_test == "/view" || 
                        log_file_test == "/inc" ||
						log_file_test == "/over")
					{
						return false;
					}
					++i;
				}

				// /over and /inc exclude each other, and either one may appear only once.
				bool overwrite_set = false;
				for (; i < args.Length; ++i)
				{
					switch (args[i].ToLower())
					{
						case "/view":
							if (m_output_type == OutputType.Dir)
								return false;
							m_view_on_output = true;
							break;
						case "/over":
							if (overwrite_set)
								return false;
							m_overwrite_output = true;
							overwrite_set = true;
							break;
						case "/inc":
							if (overwrite_set)
								return false;
							m_overwrite_output = false;
							overwrite_set = true;
							break;
						case "/appendlog":
							if (m_log_file == "")
								return false;
							m_overwrite_log = false;
							break;
						case "/version" :
							if ((i+1) == args.Length)
								return false;
							m_output_file_version = args[++i];
							break;
						default:
							return false;					
					}
				}
			}
			catch (SystemException)
			{
				// Too few entries make the indexing above throw IndexOutOfRangeException, which
				// lands here as a false result.
				return false;
			}
			return true;
		}

		private string WithSpeechMarks(string arg, bool add_speechmarks)
		{
			if (add_speechmarks==false)
			{
				return arg;
			}
			return "\"" + arg + "\"";
		}

		/// <summary>
		/// With add_speechmarks true, each path is wrapped in double quotes so paths with spaces
		/// survive the command line. The version value is never quoted.
		/// </summary>
		public string[] GenerateCommandLineArgs(bool add_speechmarks)
		{
			List<string> args = new List<string>();
			args.Add("/i");
			args.Add(WithSpeechMarks(m_input_source_file, add_speechmarks));

			if (m_output_type == OutputType.SameDirAsSource)
			{
				args.Add("/osd");
			}
			else if (m_output_type == OutputType.File)
			{
				args.Add("/of");
				args.Add(WithSpeechMarks(m_output, add_speechmarks));
			}
			else if (m_output_type == OutputType.Dir)
			{
				args.Add("/od");
				args.Add(WithSpeechMarks(m_output, add_speechmarks));
			}

			if (m_log_file != "")
			{
				args.Add("/log");
				args.Add(WithSpeechMarks(m_log_file, add_speechmarks));
				if (m_overwrite_log == false)
				{
					args.Add("/appendlog");
				}
			}

			if (m_overwrite_output == false)
			{
				args.Add("/inc");
			}

            if (m_view_on_output)
			{
				args.Add("/view");
			}

			if (m_output_file_version.Length > 0)
			{
				args.Add("/version");
				args.Add(m_output_file_version);
			}

			return args.ToArray();
		}

		public string[] LoadFileList()
		{
			using (StreamReader sr = new StreamReader(m_input_source_file))
			{
				return Load(sr);
			}
		}


		/// <summary>
		/// Lines that are empty, have invalid path characters in the folder part, or have invalid
		/// file-name characters in the name part are skipped. Any exception while splitting also
		/// skips the line, for example a null folder part for a root path such as "C:\".
		/// </summary>
		public static string[] Load(StreamReader sr)
		{
			List<string> l = new List<string>();
			var illegal_dir = System.IO.Path.GetInvalidPathChars();
			var illegalargets = System.IO.Path.GetInvalidFileNameChars().ToList();
			// The * and ? wildcards are allowed back into the name part, so lines can be file
			// specs as well as file names.
			illegalargets.Remove('*');
			illegalargets.Remove('?');


			for (;;)
			{
				string line = sr.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.Length != 0)
				{
					try
					{
						string dir_name = Path.GetDirectoryName(line);
						string file_name = Path.GetFileName(line);

						if (dir_name.ToCharArray().Intersect(illegal_dir).Any() == true)
						{
							continue;
						}

						if (file_name.ToCharArray().Intersect(illegalargets).Any() == true)
						{
							continue;
						}

						l.Add(line);
					}
					catch
					{
						continue;
					}
				}
			}

			return l.ToArray();
		}

		/// <summary>
		/// Closes the writer itself, so the caller must not write to it afterwards.
		/// </summary>
		public static void Save(StreamWriter SW, IEnumerable<string> files)
		{
			foreach (var file in files)
			{
				SW.WriteLine(file);
			}
			SW.Close();
		}
		
		public string m_input_source_file;
		public string m_output;
		public OutputType m_output_type;
		public bool m_overwrite_output;
		public bool m_view_on_output;
		
		public string m_output_file_version;
		
		public string m_log_file;
		public bool m_overwrite_log;
	}

}
