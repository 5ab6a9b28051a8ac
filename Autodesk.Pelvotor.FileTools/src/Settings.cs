/*
 * Stores the window's persistent options as a data contract that is serialized to one file. Load
 * returns null if the file is missing or unreadable, and Save overwrites the file; both swallow
 * every exception.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Pelvotor.FileTools
{
	[DataContract()]
	class Settings
	{
		/// <summary>
		/// DataContractSerializer does not run this constructor when reading, so these defaults
		/// apply only to freshly created settings.
		/// </summary>
		public Settings()
		{
			OverwriteOutput = true;
			OutputSingleFile = true;
		}

		/// <summary>
		/// Callers must handle null, which covers both a missing file and a failed read.
		/// </summary>
		public static Settings Load(string settingsFile)
		{
			try
			{
				if (File.Exists(settingsFile))
				{
					using (FileStream writer = File.OpenRead(settingsFile))
					{
						DataContractSerializer serializer = new DataContractSerializer(typeof(Settings));
						return serializer.ReadObject(writer) as Settings;
					}
				}
			}
			catch
			{
				
			}
			return null;
		}

		/// <summary>
		/// FileMode.Create truncates any existing file. A failed write is silent and may leave that
		/// file empty or partly written.
		/// </summary>
		public void Save(string settingsFile)
		{
			try
			{
				using (FileStream writer = File.Open(settingsFile, FileMode.Create))
				{
					DataContractSerializer serializer = new DataContractSerializer(GetType());
					serializer.WriteObject(writer, this);
				}
			}
			catch
			{
				
			}
		}
		
		[DataMember()]
		public bool LogEvents { get; set; }

		[DataMember()]
		public string LogFile { get; set; }

		[DataMember()]
		public string OutputDirectory { get; set; }
		
		[DataMember()]
		public string OutputFile { get; set; }
		
		[DataMember()]
		public bool OverwriteLog { get; set; }
		
		[DataMember()]
		public bool SameDirAsSourceFiles { get; set; }
		
		[DataMember()]
		public bool OutputSingleFile { get; set; }

		[DataMember()]
		public bool OverwriteOutput { get; set; }

		[DataMember()]
		public bool ViewOutput { get; set; }

		[DataMember()]
		public string OutputFileVersion { get; set; }

		[DataMember()]
		public string InputDirectory { get; set; }

		[DataMember()]
		public string FileSpec { get; set; }
	}
}
