/*
 * Runs the batch window, whose controls bind to a SettingsVM that is also the DataContext. Run,
 * Schedule and Copy follow the same path. Each refuses output placed inside the input, takes an
 * NWTask from the settings, writes the file list to a text file and points the task at that file.
 * It then builds a command line with RunnerCLI.Build. Run starts the command at once on a pool
 * thread, Schedule registers it as a Windows scheduled task, and Copy puts it on the clipboard.
 * Settings are saved when the window closes unless Cancel was used.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Windows.Interop;
using System.Windows.Input;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.FileTools
{
	public partial class MainWindow : System.Windows.Window, System.Windows.Forms.IWin32Window
	{
		/// <summary>
		/// Maps the lowercased UI language to the code placed in the help address. Any language not
		/// listed leaves m_help_url null.
		/// </summary>
		private static Dictionary<string, string> s_lang_codes = new Dictionary<string, string>()
		{
			{ "en-us", "ENU" },
			{ "de-de", "DEU" },
			{ "es-es", "ESP" },
			{ "fr-fr", "FRA" },
			{ "it-it", "ITA" },
			{ "ja-jp", "JPN" },
			{ "ko-kr", "KOR" },
			{ "pt-br", "PTB" },
			{ "ru-ru", "RUS" },
			{ "zh-cn", "CHS" },
			{ "zh-tw", "CHT" }
		};

		private string m_last_saved_file;
		private string m_help_url;
		private SettingsVM m_settings;
		/// <summary>
		/// Cleared only by Cancel, so closing by any other route saves the settings.
		/// </summary>
		private bool m_saveOnExit = true;
		private Constants m_info = new Constants();

		/// <summary>
		/// The view model is built and assigned before InitializeComponent, so bindings have a
		/// source while the XAML loads.
		/// </summary>
		public MainWindow()
		{
			m_settings = new SettingsVM(m_info);
			DataContext = m_settings;
			InitializeComponent();

			string lang_code;
			if (s_lang_codes.TryGetValue(Strings.Language.ToLower(), out lang_code))
			{
				string url_fmt = @"http://help.autodesk.com/view/NAV/{0}/{1}/?guid=GUID-3EC4C7E0-479C-42FD-88CB-1FC46AD0D08E";
				m_help_url = String.Format(url_fmt, m_info.ReleaseYear, lang_code);
			}
		}

		/// <summary>
		/// Replaces the whole list, keeping the order of the given array.
		/// </summary>
		public void SetFileList(string[] files)
		{
			m_settings.FileInputList.Clear();
			foreach (string s in files)
			{
				m_settings.FileInputList.Add(s);
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			if (m_saveOnExit)
			{
				m_settings.Save();
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// The list is cleared before reading, so a read that fails leaves it empty rather than
		/// unchanged. Any IOException or other SystemException is shown in a message box instead of
		/// being thrown.
		/// </summary>
		void LoadTextFile(string filename)
		{
			m_settings.FileInputList.Clear();
			try
			{
				using (StreamReader sr = File.OpenText(filename))
				{
					string[] files = NWTask.Load(sr);
					SetFileList(files);
					// Files that FTUtil reports as temporary never become the target of Save or
					// the default name in the Open dialog.
					if (FTUtil.IsTempFile(filename)==false)
					{
						m_last_saved_file = filename;
					}
				}
			}
			catch (IOException ex)
			{
				System.Windows.Forms.MessageBox.Show(this, ex.Message, Strings.filetools_title);
			}
			catch (SystemException ex)
			{
				System.Windows.Forms.MessageBox.Show(this, ex.Message, Strings.filetools_title);
			}
		}

		/// <summary>
		/// The same FTUtil.IsTempFile check applies here, so the temp file that Run writes never
		/// replaces m_last_saved_file. Only IOException is caught, so other failures propagate to
		/// the caller.
		/// </summary>
		void SaveTextFile(string filename)
		{
			try
			{
				using (StreamWriter sw = File.CreateText(filename))
				{
					NWTask.Save(sw, m_settings.FileInputList);
				}
				if (FTUtil.IsTempFile(filename) == false)
				{
					m_last_saved_file = filename;
				}
			}
			catch (IOException ex)
			{
				string text = string.Format(Strings.failed_saving_task_file, filename, ex.Message);
				System.Windows.Forms.MessageBox.Show(this, text, Strings.filetools_title);
			}
		}

		/// <summary>
		/// Returns the chosen path, or null when the dialog is cancelled; Schedule and Copy treat
		/// null as "abort".
		/// </summary>
		string SaveTextFileAs()
		{
			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.Title = Strings.save_task_file_as;
			if (String.IsNullOrEmpty(m_last_saved_file) == false)
			{
				// Proposes the last name with its extension removed and trailing dots trimmed:
				// "list.txt" becomes "list" and "a..txt" becomes "a".
				dlg.FileName = Path.GetFileNameWithoutExtension(m_last_saved_file).TrimEnd(new char[] { '.' });
			}
			dlg.Filter = Strings.save_filter;
			if (dlg.ShowDialog(this) == true)
			{
				SaveTextFile(dlg.FileName);
				return dlg.FileName;
			}
			return null;
		}

		void SelectDirectory(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
			dlg.SelectedPath = m_settings.InputDirectory;
			dlg.ShowNewFolderButton = false;
			var res = dlg.ShowDialog();
			if (res == System.Windows.Forms.DialogResult.OK)
			{
				m_settings.InputDirectory = dlg.SelectedPath;
			}
		}

		void AddFileSpec(object sender, RoutedEventArgs e)
		{
			m_settings.AddFileSpec();
		}

		void AddFiles(object sender, RoutedEventArgs e)
		{
			m_settings.AddSelectedFiles();
		}

		void RemoveItem(object sender, RoutedEventArgs e)
		{
			// Copied to a list first, because removing items from FileInputList also changes
			// SelectedItems while it is being walked.
			var lst = u_inputFiles.SelectedItems.Cast<string>().ToList();
			foreach (var item in lst)
			{
				m_settings.FileInputList.Remove(item);
			}
		}

		void RemoveAll(object sender, RoutedEventArgs e)
		{
			m_settings.FileInputList.Clear();
		}

		void OutputFile(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.Title = Strings.save_output_as;
			if (String.IsNullOrEmpty(m_settings.OutputFile)==false)
			{
				dlg.FileName = Path.GetFileNameWithoutExtension(m_settings.OutputFile).TrimEnd(new char[] { '.' });
			}
			dlg.DefaultExt = Path.GetExtension(dlg.FileName);
			dlg.Filter = Strings.output_file_specs;
			if (dlg.ShowDialog(this)==true)
			{
				m_settings.OutputFile = dlg.FileName;
			}
		}

		void OutputDirectory(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
			dlg.Description = Strings.folder_browse_desc;
			var res = dlg.ShowDialog();
			if (res == System.Windows.Forms.DialogResult.OK)
			{
				m_settings.OutputDirectory = dlg.SelectedPath;
			}
		}

		void LogFile(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.Title = Strings.save_log_as;
			if (String.IsNullOrEmpty(m_settings.LogFile)==false)
			{
				dlg.FileName = Path.GetFileNameWithoutExtension(m_settings.LogFile).TrimEnd(new char[] { '.' });
			}
			dlg.DefaultExt = Path.GetExtension(dlg.FileName);
			dlg.Filter = Strings.log_file_specs;
			// Picking an existing log file raises no overwrite prompt, which suits a log that
			// /appendlog may append to.
			dlg.OverwritePrompt = false;
			if (dlg.ShowDialog(this) == true)
			{
				m_settings.LogFile = dlg.FileName;
			}
		}

		/// <summary>
		/// e.Handled stops the routed event from bubbling further.
		/// </summary>
		void Run(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			if (m_settings.OutputInInput())
			{
				System.Windows.Forms.MessageBox.Show(this, m_settings.OutputInInputReason, Strings.filetools_title);
				return;
			}
			var nwt = m_settings.ExtractNWTask();

			// Store nwts in temp area.
			string tempfile = Path.GetTempFileName();
			// Run writes its file list to a fresh temp file instead of prompting, and the task
			// reads that file when it runs.
			SaveTextFile(tempfile);
			nwt.m_input_source_file = tempfile;

			var exeInfo = RunnerCLI.Build(m_info, nwt);
			// A null result means no executable was found in the registry, and then nothing
			// happens.
			if (exeInfo != null)
			{
				m_settings.Busy = true;
				// The wait for the process runs on a pool thread, so the window stays responsive
				// and Busy marks the run.
				System.Threading.ThreadPool.QueueUserWorkItem(
					state => {
						
						var process = new Process();
						process.StartInfo.FileName = exeInfo.ExePath;
						process.StartInfo.Arguments = string.Join(" ", exeInfo.Args);
						process.StartInfo.WorkingDirectory = exeInfo.Directory;
						process.StartInfo.UseShellExecute = false;
						try
						{
							process.Start();
							process.WaitForExit();
						}
						catch (Exception ex)
						{
							// The error box is raised on the UI thread through the Dispatcher,
							// because this lambda runs on a worker thread.
							Dispatcher.BeginInvoke(new Action(() => {
								System.Windows.Forms.MessageBox.Show(this, ex.Message, Strings.filetools_title,
									System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							}));
						}
						// Busy is cleared through the Dispatcher whether the process ran or failed
						// to start.
						Dispatcher.BeginInvoke(new Action(() => {
							m_settings.Busy = false;
						}));
					});
			}
		}

		/// <summary>
		/// Unlike Run, Schedule prompts for a lasting task-file path, because the scheduled command
		/// reads that file each time it runs.
		/// </summary>
		void Schedule(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			if (m_settings.OutputInInput())
			{
				System.Windows.Forms.MessageBox.Show(this, m_settings.OutputInInputReason, Strings.filetools_title);
				return;
			}
			var nwt = m_settings.ExtractNWTask();

			// Prompt and save nwts to specified file
			string tempfile = SaveTextFileAs();
			if (string.IsNullOrEmpty(tempfile))
			{
				return;
			}
			nwt.m_input_source_file = tempfile;

			// Joins domain and user name into the account shown in the password form.
			string username = FTUtil.Combine(new string[] { System.Windows.Forms.SystemInformation.UserDomainName, System.Windows.Forms.SystemInformation.UserName });

			PasswordForm form = new PasswordForm();
			form.LoadNames();
			string name = "";
			// Asks for numbered titles until one is free in the Task Scheduler. After 10000 taken
			// names the last one tried is offered anyway.
			for (int i = 0; i < 10000; i++)
			{
				name = String.Format(Strings.scheduled_task_title, m_settings.GetTaskNumber().ToString());
				if (TaskSchedulerHelper.Exists(name) == false)
				{
					break;
				}
			}
			form.FillForm(name, username, "");

			// Only Cancel aborts, and any other dialog result carries on to create the task.
			if (form.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}

			var exeInfo = RunnerCLI.Build(m_info, nwt);
			if (exeInfo != null)
			{
				try
				{
					// The task is registered without a trigger, which is why the message below
					// tells the user how to add a schedule.
					TaskSchedulerHelper.Create(
						exeInfo.Directory, 
						exeInfo.ExePath, exeInfo.Args, 
						form.GetTaskname(), 
						form.GetUser(), 
						form.GetPassword());
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, ex.Message, Strings.filetools_title,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return;
				}

				//display msg
				string title = "Task successfully created";
				string msgfmt = "To set a schedule, open the Windows Task Scheduler, locate the task \"{0}\" in the Task Scheduler Library, select it and open the properties window.\r\n\r\nFrom the Triggers tab, use the New button to create a schedule.\r\n";
				string msg = string.Format(msgfmt, form.GetTaskname());

				System.Windows.Forms.MessageBox.Show(this, msg, title,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
			return;
		}

		void Copy(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			if (m_settings.OutputInInput())
			{
				System.Windows.Forms.MessageBox.Show(this, m_settings.OutputInInputReason, Strings.filetools_title);
				return;
			}
			var nwt = m_settings.ExtractNWTask();

			// Prompt and save nwts to specified file
			string tempfile = SaveTextFileAs();
			if (string.IsNullOrEmpty(tempfile))
			{
				return;
			}
			nwt.m_input_source_file = tempfile;

			var exeInfo = RunnerCLI.Build(m_info, nwt);
			if (exeInfo != null)
			{
				// The executable path is quoted so a path with spaces still pastes as one token;
				// the arguments are already quoted by Build.
				string x = "\"" + exeInfo.ExePath + "\" " + string.Join(" ", exeInfo.Args);
				ClipboardUtils.SetText(x);
			}
		}

		/// <summary>
		/// Turns off the save in OnClosed, so edits made in this session are dropped.
		/// </summary>
		void Cancel(object sender, RoutedEventArgs e)
		{
			m_saveOnExit = false;
			Close();
		}

		/// <summary>
		/// Any failure to open the help page is ignored, including the case where no help URL was
		/// set for the language.
		/// </summary>
		void Help(object sender, RoutedEventArgs e)
		{
			try
			{
				Process.Start(m_help_url);
			}
			catch
			{
			}
		}

		void New(object sender, ExecutedRoutedEventArgs e)
		{
			m_settings.Reset();
			e.Handled = true;
		}

		void Exit(object sender, RoutedEventArgs e)
		{
			Close();
		}
		
		void Load(object sender, ExecutedRoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.Title = Strings.open_file_title;
			// Starts the Open dialog at the last saved task file, if there is one.
			dlg.FileName = m_last_saved_file;
			dlg.Filter = Strings.save_filter;
			if (dlg.ShowDialog(this) == true)
			{
				LoadTextFile(dlg.FileName);
			}
			e.Handled = true;
		}

		void Save(object sender, ExecutedRoutedEventArgs e)
		{
			// Save writes only to a task file that still exists. Without one it does nothing and
			// does not fall back to Save As.
			if (File.Exists(m_last_saved_file))
			{
				SaveTextFile(m_last_saved_file);
			}
		}

		void SaveAs(object sender, RoutedEventArgs e)
		{
			SaveTextFileAs();
		}

		/// <summary>
		/// Lets this WPF window act as owner for the Windows Forms message boxes shown with "this".
		/// </summary>
		IntPtr System.Windows.Forms.IWin32Window.Handle
		{
			get
			{
				return new WindowInteropHelper(this).Handle;
			}
		}
	}
}
