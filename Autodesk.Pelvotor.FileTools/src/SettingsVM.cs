using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.FileTools
{
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public class FilePickItem : ViewModelBase
	{
		private bool m_selected;

		public string Name { get; set; }

		public string FullPath { get; set; }

		public bool IsSelected
		{
			get => this.m_selected;
			set { this.m_selected = value; OnPropertyChanged(); }
		}
	}

	public class FileFilterSpec
	{
		public string Description { get; set; }

		public string Filter { get; set; }
	}
	
	public class SettingsVM : ViewModelBase
	{
		private Settings m_settings;
		private INWInfo m_info;
		private FileFilterSpec m_fileSpec;
		private bool m_busy;

		// number handed out to the next task scheduled in this session (one-based)
		private int m_tasksScheduled;

		#region Properties, getters & setters

		public bool LogEvents
		{
			get => this.m_settings.LogEvents;
			set { if (this.m_settings.LogEvents != value) { this.m_settings.LogEvents = value;  OnPropertyChanged(); } }
		}

		public string LogFile
		{
			get => this.m_settings.LogFile;
			set { this.m_settings.LogFile = value; OnPropertyChanged();}
		}

		public string OutputDirectory
		{
			get => this.m_settings.OutputDirectory;
			set { this.m_settings.OutputDirectory = value; OnPropertyChanged(); OnPropertyChanged("CanRun"); }
		}

		public string OutputFile
		{
			get => this.m_settings.OutputFile;
			set { this.m_settings.OutputFile = value;  OnPropertyChanged(); OnPropertyChanged("CanRun"); }
		}

		public bool OverwriteLog
		{
			get => m_settings.OverwriteLog;
			set { if (this.m_settings.OverwriteLog != value) { this.m_settings.OverwriteLog = value;  OnPropertyChanged(); }  }
		}

		public bool SameDirAsSourceFiles
		{
			get => m_settings.SameDirAsSourceFiles;
			set { if (this.m_settings.SameDirAsSourceFiles != value) { this.m_settings.SameDirAsSourceFiles = value;  OnPropertyChanged(); OnPropertyChanged("OutputType"); OnPropertyChanged("CanRun"); } }
		}

		public bool OutputSingleFile
		{
			get => m_settings.OutputSingleFile;
			set { if (this.m_settings.OutputSingleFile != value) { this.m_settings.OutputSingleFile = value; OnPropertyChanged(); OnPropertyChanged("OutputType"); OnPropertyChanged("CanRun"); } }
		}

		/// <summary>
		/// Single-file output wins over same-directory when both flags are set, and Dir is chosen
		/// only when neither is set.
		/// </summary>
		public NWTask.OutputType OutputType
		{
			get
			{
				if (this.m_settings.OutputSingleFile)
					return NWTask.OutputType.File;
				if (this.m_settings.SameDirAsSourceFiles)
					return NWTask.OutputType.SameDirAsSource;
				return NWTask.OutputType.Dir;
			}
		}

		public bool OverwriteOutput
		{
			get => m_settings.OverwriteOutput;
			set { if (this.m_settings.OverwriteOutput != value) { this.m_settings.OverwriteOutput = value; OnPropertyChanged(); }  }
		}

		public bool ViewOutput
		{
			get => m_settings.ViewOutput;
			set { if (this.m_settings.ViewOutput != value) { this.m_settings.ViewOutput = value; OnPropertyChanged(); }  }
		}

		public VersionLabel OutputFileVersion
		{
			get
			{
				// A saved version that no longer appears in Versions falls back to the first
				// entry, so the combo always shows a valid item.
				var version = Versions.Where(v => v.Actual == m_settings.OutputFileVersion).FirstOrDefault();
				if (version != null)
					return version;
				return Versions.First();
			}
			set { this.m_settings.OutputFileVersion = value.Actual; OnPropertyChanged(); }
		}

		public FileFilterSpec FileSpec
		{
			get => m_fileSpec;
			// m_fileSpec must not be null here, because its Filter is read before the list
			// refresh.
			set { m_fileSpec = value; m_settings.FileSpec = m_fileSpec.Filter;  OnPropertyChanged(); OnPropertyChanged("ValidFileSpec");  UpdateFileList(); }
		}

		public string InputDirectory
		{
			get => m_settings.InputDirectory;
			set { m_settings.InputDirectory = value; OnPropertyChanged(); OnPropertyChanged("ValidFileSpec"); UpdateFileList(); }
		}

		public bool ValidFileSpec
		{
			get => (!String.IsNullOrEmpty(InputDirectory)) && Directory.Exists(InputDirectory) && m_fileSpec != null;
		}

		public int Width { get; set; }

		public int Height { get; set; }

		public FileFilterSpec[] FilterSpecs { get; private set; }

		public FilePickItem[] FilePickList { get; private set; }

		public System.Collections.ObjectModel.ObservableCollection<string> FileInputList { get; private set; }

		public VersionLabel[] Versions { get; private set; }

		public bool Busy
		{
			get => this.m_busy;
			set { this.m_busy = value; OnPropertyChanged(); OnPropertyChanged("CanRun"); }
		}

		/// <summary>
		/// Each output type needs its own target: File needs a file name, Dir needs a directory,
		/// and SameDirAsSource needs neither. At least one input spec must be queued, and no run
		/// may be in progress.
		/// </summary>
		public bool CanRun
		{
			get
			{
				bool output = ((OutputType == NWTask.OutputType.File) && (!String.IsNullOrEmpty(OutputFile))) ||
				              ((OutputType == NWTask.OutputType.Dir) && (!String.IsNullOrEmpty(OutputDirectory))) ||
				              (OutputType == NWTask.OutputType.SameDirAsSource);
				return output && this.FileInputList.Any() && !Busy;
			}
		}

		#endregion Getters & Setters

		public SettingsVM(INWInfo verInfo)
		{
			m_info = verInfo;
			m_busy = false;
			m_tasksScheduled = 1;

			// Each version entry supplies the label text (Item2) and the stored value kept in
			// settings (Item1 with the word Pelvotor removed, which Run puts back to parse it).
			var versions = LcOpDBExtensions.GetFileVersions();
			
			Versions = versions.Select(v => new VersionLabel(v.Item2, v.Item1.ToString().Replace("Pelvotor", ""))).ToArray();

			BuildFileSpec();
			

			// Load assigns m_settings before anything reads a property, and it is what creates
			// FileInputList, so it must run before CanRun or any file-adding method is used.
			Load();  // note in particular the FileSpec setter gets called, filling the file list with filtered files
		}

		public void AddFileSpec()
		{
			if (ValidFileSpec)
			{
				// A filter may hold several wildcards separated by semicolons; each becomes its
				// own input spec in the input directory.
				var parts = m_fileSpec.Filter.Split(';');
				foreach (var part in parts)
				{
					FileInputList.Add(Path.Combine(InputDirectory, part.Trim()));
				}
			}
		}

		public void AddSelectedFiles()
		{
			// The selection is copied to a list first, because clearing IsSelected while the query
			// is being walked would change what it returns.
			var picked_files = FilePickList.Where(p => p.IsSelected).ToList();

			foreach (var f in picked_files)
			{
				f.IsSelected = false;
				FileInputList.Add(f.FullPath);
			}
		}

		public NWTask ExtractNWTask()
		{
			NWTask tasker = new NWTask();

			tasker.m_output_type = OutputType;

			// SameDirAsSource leaves m_output unset, because each output goes beside its own
			// source; the view-on-output option only applies to a single output file.
			switch (OutputType)
			{
				case NWTask.OutputType.File:
					tasker.m_output = OutputFile;
					tasker.m_view_on_output = ViewOutput;
					break;
				case NWTask.OutputType.Dir:
					tasker.m_output = OutputDirectory;
					break;
			}

			tasker.m_overwrite_output = OverwriteOutput;

			if (LogEvents)
			{
				tasker.m_log_file = LogFile;
				tasker.m_overwrite_log = OverwriteLog;
			}
			else
			{
				// An empty log file name means no logging; the overwrite-log flag is then left at
				// its default.
				tasker.m_log_file = "";
			}

			tasker.m_output_file_version = OutputFileVersion.Actual;

			return tasker;
		}

		// do the specified output options mean that the output directory/file is matched by the input wildcards?
		// When they do, OutputInInputReason tells why.
		public bool OutputInInput()
		{
			var output_files = new List<string>();

			string archly = "";

			switch (OutputType)
			{
				case NWTask.OutputType.File:
					output_files.Add(OutputFile);
					archly = Strings.filetools_output_is_input_file;
					break;
				case NWTask.OutputType.Dir:
					// fake up a filename in the output dir
					output_files.Add(FTUtil.Combine(OutputDirectory, "a.nwd"));
					archly = Strings.filetools_output_is_input_dir;
					break;
				case NWTask.OutputType.SameDirAsSource:
					// fake up a filename beside each input spec, where its output goes
					foreach (string spec in FileInputList)
					{
						output_files.Add(FTUtil.Combine(Path.GetDirectoryName(spec), "a.nwd"));
					}
					archly = Strings.filetools_do_not_use_nwd_specs_if_output_dir_is_input_dir;
					break;
			}

			// The dummy file system holds only the candidate outputs, so the input specs are
			// expanded against those paths and never against real disk contents.
			var filesystem = new CDummyFileSystem();

			filesystem.m_files.AddRange(output_files);

			var task_input_files = new CNWTaskInputFiles();

			task_input_files.m_file_specs = this.FileInputList.ToList();

			// Only the outputs' own extensions are loaded, so only input specs that could produce
			// that file type can match them.
			var extensions_to_load = output_files.Select(f => Path.GetExtension(f)).Distinct().ToList();

			// Both sides are lowercased before comparison, so the match ignores case, as Windows
			// paths do.
			var actual_output_files = output_files.Select(f => f.ToLower()).ToList();

			var input_files = task_input_files.Expand(extensions_to_load, filesystem);
			foreach (string input_file in input_files)
			{
				if (actual_output_files.Contains(input_file.ToLower()))
				{
					// {0} names the output file or folder, {1} the matched input file, or its folder
					// when the output is a folder, so the fake a.nwd is never shown
					OutputInInputReason = OutputType == NWTask.OutputType.Dir
						? String.Format(archly, OutputDirectory, Path.GetDirectoryName(input_file))
						: String.Format(archly, OutputFile, input_file);
					return true;
				}
			}
			return false;
		}

		public string OutputInInputReason { get; private set; }

		public void Load()
		{
			var file = BuildDefaultSettingsFile(true);

			this.m_settings = Settings.Load(file);

			if (m_settings == null)
			{
				m_settings = new Settings();
			}

			var file_spec = m_settings.FileSpec;

			if (!String.IsNullOrEmpty(file_spec))
			{
				foreach (var spec in FilterSpecs)
				{
					if (spec.Filter == file_spec)
					{
						FileSpec = spec;
						break;
					}
				}
			}

			// The FileSpec setter both stores the filter back into settings and rebuilds the pick
			// list, so a matched spec is written back unchanged.
			if (FileSpec == null)
			{
				// If the saved spec matches none of the listed filters, or none was saved, the
				// first filter is used; FirstOrDefault gives null if the list is empty, and then
				// the FileSpec setter throws reading Filter.
				FileSpec = FilterSpecs.FirstOrDefault();
			}

			FileInputList = new ObservableCollection<string>();

			FileInputList.CollectionChanged += (s, e) =>
			{
				OnPropertyChanged("CanRun");
				return;
			};
		}

		public void Save()
		{
			string file = BuildDefaultSettingsFile(true);

			m_settings.Save(file);
		}

		public void Reset()
		{
			m_settings = new Settings();		// reset

			// Every public property is announced because the whole backing settings object was
			// replaced; FileInputList is kept, so queued inputs survive a reset.
			var properties = this.GetType().GetProperties();		// announce that the properties have changed
			foreach (var p in properties)
			{
				OnPropertyChanged(p.Name);
			}

			UpdateFileList();

			// Setting FileSpec last writes the first filter into the fresh settings and refreshes
			// the pick list again for it.
			FileSpec = FilterSpecs.FirstOrDefault();
		}

		/// <summary>
		/// Numbers start at 1 and rise by one per call for the life of this view model, for example
		/// 1, 2, 3.
		/// </summary>
		public int GetTaskNumber()
		{
			var result = m_tasksScheduled;
			m_tasksScheduled++;
			return result;
		}

		private void UpdateFileList()
		{
			if (ValidFileSpec)
			{
				// A file matched by more than one wildcard appears once for each match.
				var parts = m_fileSpec.Filter.Split(';');

				var list = parts.
					Select(spec => Directory.EnumerateFiles(InputDirectory, spec, SearchOption.TopDirectoryOnly)).
					SelectMany(files => files).
					Select((file) =>
					{
						var item = new FilePickItem();
						// Names are shown relative to the input directory by cutting off the
						// directory and its separator, for example C:\in\a.nwc becomes a.nwc.
						item.Name = file.Replace(InputDirectory + Path.DirectorySeparatorChar, "");
						item.FullPath = file;
						item.IsSelected = false;
						return item;
					}).
					OrderBy(file1 => file1.Name);

				this.FilePickList = list.ToArray();

				OnPropertyChanged(nameof(FilePickList));
			}
			else
			{
				// A null list, not an empty one, marks an input directory or filter that cannot be
				// used.
				FilePickList = null;
				OnPropertyChanged(nameof(FilePickList));
			}
		}

		private string GetRegistryFileSpec()
		{
			var reg_key = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);

			if (reg_key == null)
			{
				return null;
			}

			// look for a file spec under the Simulate registry path first
			var key = reg_key.OpenSubKey(this.m_info.SimulateRegistryPath + "\\FileTools", writable: false);
			if (key != null)
			{
				var file_spec = GetRegistryKeyFileSpec(key);
				if (!String.IsNullOrEmpty(file_spec))
				{
					return file_spec;
				}
			}

			// otherwise look under the Manage registry path
			var other_key = reg_key.OpenSubKey(this.m_info.ManageRegistryPath + "\\FileTools", writable: false);
			if (other_key != null)
			{
				var other_file_spec = GetRegistryKeyFileSpec(other_key);
				if (!String.IsNullOrEmpty(other_file_spec))
				{
					return other_file_spec;
				}
			}

			// default will be used
			return null;
		}

		private string GetRegistryKeyFileSpec(RegistryKey key)
		{
			var spec = key.GetValue("File spec");
			if (spec != null)
			{
				return spec.ToString();
			}
			return null;
		}

		private void BuildFileSpec()
		{
			string registry_file_spec = GetRegistryFileSpec();

			if (String.IsNullOrEmpty(registry_file_spec))
			{
				// normal, use from language file
				FillFileSpecCombo(Strings.file_spec_combo_entries.Split('|'));
			}
			else
			{
				// a file spec was found in the registry, so append it to the all-files entry
				FillFileSpecCombo((Strings.filetools_all_nw_files + registry_file_spec).Split('|'), desc_contains_spec: true);
			}
		}

		// filespecs are in nice-desc-1|*.wcard1|nice-desc-2|*.wcard2 format
		private void FillFileSpecCombo(string[] filespecs, bool desc_contains_spec = false)
		{
			var filter_specs = new List<FileFilterSpec>();

			var dup_checker = new Dictionary<string, bool>();	// avoid duplicates

			var file_spec_combo_entry_format = Strings.file_spec_combo_entry_format;

			// Entries come in description and wildcard pairs; an odd count makes filespecs[i + 1]
			// go out of range.
			for (var i = 0; i < filespecs.Length; i += 2)
			{
				var desc = filespecs[i];
				var spec = filespecs[i + 1];

				// Duplicates are judged by wildcard alone; the first description seen for a
				// wildcard is kept.
				if (!dup_checker.ContainsKey(spec))
				{
					dup_checker[spec] = true;		// it will contain a key now regardless of what we set it to

					var subbed_desc = desc;

					if (!desc_contains_spec)
					{
						subbed_desc = String.Format(file_spec_combo_entry_format, desc, spec);
					}

					filter_specs.Add(new FileFilterSpec() { Description = subbed_desc, Filter = spec });
				}
			}

			FilterSpecs = filter_specs.ToArray();
		}

		// Notes on Settings File:
		// There is scope to split settings into system, host, user levels, though this is unlikely to prove necessary
		// as these settings are really under user control
		// Location of file has to allow write: %localappdata% is such a place
		private string BuildDefaultSettingsFile(bool create)
		{
			string sLocalAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			// The settings file is kept per release year, so each release reads and writes its own
			// copy.
			string settingsPath = Path.Combine(sLocalAppDataPath, "Autodesk", "Pelvotor " + this.m_info.ReleaseYear, "FileTools", "settings.xml");

			if (create)
			{
				try
				{
					string directory = Path.GetDirectoryName(settingsPath);

					if (!Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
					}
				}
				catch
				{
					// ideally we would avoid swallowing the exception as it makes debugging challenging
					// however this exception won't be recoverable automatically and can be seen on load
				}
			}

			return settingsPath;
		}
	}
}
