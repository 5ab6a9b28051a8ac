using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

namespace Autodesk.DataManagement.Addin.Vault
{
    /// <summary>Where and as whom to connect.</summary>
    public class ConnectInfo : IConnectInfo
    {
        public string Server { get; set; }
        public string Vault { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// The data controller over the server's file store. The working folder (preference
    /// "Vault"/"WorkingFolder") holds the server root "$": a local file's server path is its path
    /// below that folder. Which version each local copy came from is kept in the working folder's
    /// ".localmeta" file, one "version|checksum|local path" a line.
    /// </summary>
    public class DataController : IDataController
    {
        private const string LoginCategory = "Login";
        private FileStoreSession _session;

        public bool IsConnected => _session != null;

        public Options SystemOptions { get; set; }

        public ILog Log { get; set; }

        public string WorkingFolder => SystemOptions?.Preferences?.Get("Vault", "WorkingFolder", null)
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Vault Working Folder");

        /// <summary>No library folders are kept apart from the working folder.</summary>
        public IFolderMapping LibraryMappings => null;

        public bool IsVisualizationEnabled => false;

        private SingleFolderMapping Mapping => new SingleFolderMapping(new FolderCone(WorkingFolder), new FolderCone("$", '/'));

        /// <summary>
        /// Connects with the given info, or else with the one saved by the last login. A connection
        /// that succeeds is saved for the next automatic login.
        /// </summary>
        public Result Connect(ConnectParam param)
        {
            var prefs = SystemOptions?.Preferences;
            IConnectInfo info = param?.ConnectInfo;
            if (info == null && prefs?.Get(LoginCategory, "Server", null) != null)
            {
                info = new ConnectInfo
                {
                    Server = prefs.Get(LoginCategory, "Server", null),
                    Vault = prefs.Get(LoginCategory, "Vault", null),
                    UserName = prefs.Get(LoginCategory, "UserName", null),
                    Password = prefs.Get(LoginCategory, "Password", null)
                };
            }
            if (info == null)
                return new Result(ExitCode.FAIL, new LocalError("No server to connect to."));
            try
            {
                _session = new FileStore(info.Server).Login(info.Vault, info.UserName, info.Password);
            }
            catch (Exception ex)
            {
                return new Result(ExitCode.FAIL, new RemoteError(ex), ex);
            }
            if (prefs != null)
            {
                prefs.Set(LoginCategory, "Server", info.Server);
                prefs.Set(LoginCategory, "Vault", info.Vault);
                prefs.Set(LoginCategory, "UserName", info.UserName);
                prefs.Set(LoginCategory, "Password", info.Password);
            }
            return new Result(true);
        }

        public Result Disconnect(bool interactive)
        {
            _session = null;
            return new Result(true);
        }

        public string ComputeRemotePath(string localPath)
        {
            return string.IsNullOrEmpty(localPath) ? null : Mapping.MapToDestination(FileManager.GetNormalizedPath(localPath));
        }

        public string ComputeRemotePath(IFile file)
        {
            return ComputeRemotePath(file.FullPathName);
        }

        public string ComputeLocalPath(IRemoteFileVersion file)
        {
            return Mapping.MapToSource(file.FullPathName);
        }

        public IList<IFileStatus> GetFileStatus(IList<IFile> files, bool suppressErrors = false, ILog log = null)
        {
            return files.Select(f => GetFileStatus(f, suppressErrors, log)).ToList();
        }

        public IFileStatus GetFileStatus(IFile file, bool suppressErrors = false, ILog log = null)
        {
            return new FileStatus(this, file, ComputeRemotePath(file));
        }

        public Result Download(IFile file)
        {
            return Run(() =>
            {
                DownloadVersion(file, Latest(file));
                return new Result(true) { ProcessedFiles = new List<IFileStatus> { GetFileStatus(file) } };
            });
        }

        /// <summary>
        /// Downloads each file at the version asked for (the latest when none is), checking it out
        /// first when its parameter says so. With suppressErrors a failing file is logged and the
        /// rest go on; without it the first failure ends the download.
        /// </summary>
        public Result Download(IList<Tuple<IFile, DownloadParam>> files, bool suppressErrors)
        {
            var processed = new List<IFileStatus>();
            foreach (var item in files)
            {
                var result = Run(() =>
                {
                    var version = (item.Item2?.RequestedFile as RemoteFileVersion)?.Stored ?? Latest(item.Item1);
                    if (item.Item2 != null && item.Item2.CheckOut && version.CheckedOutBy != _session.UserName)
                        _session.CheckOut(version.Path, null);
                    DownloadVersion(item.Item1, version);
                    return new Result(true);
                });
                if (result)
                    processed.Add(GetFileStatus(item.Item1));
                else if (!suppressErrors)
                    return result;
                else
                    Log?.Add(item.Item1, result.Message);
            }
            return new Result(true) { ProcessedFiles = processed };
        }

        /// <summary>Adds the file or a new version of it, with its children as they are on the server.</summary>
        public Result CheckIn(IFile file, CheckInParam param)
        {
            return Run(() =>
            {
                var children = (param.Children ?? new List<IAssociation>())
                    .Select(a => Latest(a.Child))
                    .Select(c => new StoredChild { Path = c.Path, Version = c.Version })
                    .ToList();
                var stored = _session.CheckIn(RemotePathOf(file), file.FullPathName, file.Checksum, param.Comment, param.KeepCheckOut, children);
                WriteMeta(file, stored.Version, file.Checksum);
                return new Result(true) { ProcessedFiles = new List<IFileStatus> { GetFileStatus(file) } };
            });
        }

        public Result CheckOut(IFile file, string comment = null)
        {
            return Run(() =>
            {
                _session.CheckOut(RemotePathOf(file), comment);
                return new Result(true);
            });
        }

        /// <summary>Gives the check-out back and puts the latest version back in place of the local copy.</summary>
        public Result UndoCheckOut(IFile file)
        {
            return Run(() =>
            {
                DownloadVersion(file, _session.UndoCheckOut(RemotePathOf(file)));
                return new Result(true);
            });
        }

        public IList<IRemoteAssociation> GetAsBuiltAssociations(IFile file)
        {
            var latest = Latest(file);
            return _session.GetChildren(latest, false)
                .Select(c => (IRemoteAssociation)new RemoteAssociation(new RemoteFileVersion(c)))
                .ToList();
        }

        public void CleanupLocalMetaData(IFile file)
        {
            var lines = ReadMetaLines().Where(l => !IsMetaOf(l, file)).ToList();
            File.WriteAllLines(MetaFile, lines);
        }

        public IList<IList<IRemoteFileVersion>> GetLatestChildren(IList<IRemoteFileVersion> files, bool releaseBiased)
        {
            return files.Select(f => Descendants(f, true)).ToList();
        }

        public IList<IList<IRemoteFileVersion>> GetRevisionChildren(IList<IRemoteFileVersion> files, bool releaseBiased)
        {
            return files.Select(f => Descendants(f, false)).ToList();
        }

        /// <summary>The version's own properties, the same for every component asked for.</summary>
        public IDictionary<string, IEnumerable<ComponentProperty>> GetComponentProperties(IRemoteFileVersion file, IList<string> componentUniqueIds)
        {
            var stored = ((RemoteFileVersion)file).Stored;
            var properties = new ComponentProperty[]
            {
                new ComponentProperty("Version", stored.Version, false),
                new ComponentProperty("Comment", stored.Comment, false),
                new ComponentProperty("CreatedBy", stored.CreatedBy, false),
                new DateTimeComponentProperty("Created", stored.Created, false, false)
            };
            return (componentUniqueIds ?? new List<string>()).ToDictionary(id => id, id => (IEnumerable<ComponentProperty>)properties);
        }

        private IList<IRemoteFileVersion> Descendants(IRemoteFileVersion file, bool latest)
        {
            var found = new List<IRemoteFileVersion>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { file.MasterId };
            var pending = new Queue<StoredFile>(new[] { ((RemoteFileVersion)file).Stored });
            while (pending.Count > 0)
                foreach (var child in _session.GetChildren(pending.Dequeue(), latest))
                    if (seen.Add(child.Path))
                    {
                        found.Add(new RemoteFileVersion(child));
                        pending.Enqueue(child);
                    }
            return found;
        }

        /// <summary>Runs a server call; a failure becomes a failed result carrying the server's message.</summary>
        private static Result Run(Func<Result> call)
        {
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                return new Result(ExitCode.FAIL, new RemoteError(ex), ex);
            }
        }

        private string RemotePathOf(IFile file)
        {
            var path = ComputeRemotePath(file);
            if (path == null)
                throw new InvalidOperationException(file.FullPathName + " is outside the working folder " + WorkingFolder + ".");
            return path;
        }

        private StoredFile Latest(IFile file)
        {
            var path = RemotePathOf(file);
            var latest = _session.GetLatest(path);
            if (latest == null)
                throw new FileNotFoundException(path + " is not on the server.");
            return latest;
        }

        /// <summary>Writes the version to the local file, read-only unless the file is checked out to this user.</summary>
        private void DownloadVersion(IFile file, StoredFile version)
        {
            _session.Download(version, file.FullPathName);
            var attributes = File.GetAttributes(file.FullPathName);
            File.SetAttributes(file.FullPathName, _session.GetLatest(version.Path)?.CheckedOutBy == _session.UserName
                ? attributes & ~FileAttributes.ReadOnly : attributes | FileAttributes.ReadOnly);
            WriteMeta(file, version.Version, version.Checksum);
        }

        private string MetaFile => Path.Combine(WorkingFolder, ".localmeta");

        private IEnumerable<string> ReadMetaLines()
        {
            return File.Exists(MetaFile) ? File.ReadAllLines(MetaFile) : new string[0];
        }

        private static bool IsMetaOf(string line, IFile file)
        {
            return line.Split(new[] { '|' }, 3)[2].Equals(file.FullPathName, StringComparison.InvariantCultureIgnoreCase);
        }

        internal string UserName => _session.UserName;

        internal StoredFile LatestOrNull(string remotePath)
        {
            return remotePath == null ? null : _session.GetLatest(remotePath);
        }

        /// <summary>The version and checksum the local copy came with; null when it came from no version.</summary>
        internal Tuple<int, int> ReadMeta(IFile file)
        {
            var line = ReadMetaLines().FirstOrDefault(l => IsMetaOf(l, file));
            if (line == null)
                return null;
            var parts = line.Split('|');
            return Tuple.Create(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        private void WriteMeta(IFile file, int version, int checksum)
        {
            var lines = ReadMetaLines().Where(l => !IsMetaOf(l, file)).ToList();
            lines.Add(version + "|" + checksum + "|" + file.FullPathName);
            Directory.CreateDirectory(WorkingFolder);
            File.WriteAllLines(MetaFile, lines);
        }
    }

    /// <summary>A version on the server; the MasterId is its server path, the same for every version.</summary>
    public class RemoteFileVersion : IRemoteFileVersion
    {
        public RemoteFileVersion(StoredFile stored)
        {
            Stored = stored;
        }

        public StoredFile Stored { get; private set; }
        public string MasterId => Stored.Path.ToLowerInvariant();
        public string FullPathName => Stored.Path;
        public int Version => Stored.Version;
        public bool Cloaked => false;
        public bool OnSite => true;
    }

    public class RemoteAssociation : IRemoteAssociation
    {
        public RemoteAssociation(IRemoteFileVersion child)
        {
            Child = child;
            Data = new AssociationData(AssociationType.Direct);
        }

        public IRemoteFileVersion Child { get; private set; }
        public AssociationData Data { get; private set; }
    }

    /// <summary>
    /// A local file against the server's latest version and the version its copy came from. Every
    /// property asks again, so a status taken before a check-in tells the state after it.
    /// </summary>
    public class FileStatus : IFileStatus
    {
        private readonly DataController _controller;
        private readonly string _remotePath;

        public FileStatus(DataController controller, IFile file, string remotePath)
        {
            _controller = controller;
            _remotePath = remotePath;
            File = file;
        }

        private StoredFile Latest => _controller.LatestOrNull(_remotePath);
        private Tuple<int, int> Local => _controller.ReadMeta(File);

        public IFile File { get; private set; }
        public string FullPathName => _remotePath ?? File.FullPathName;
        public bool Exists => Latest != null;
        public IRemoteFileVersion RemoteFile => Latest == null ? null : new RemoteFileVersion(Latest);
        public int LatestVersionChecksum => Latest?.Checksum ?? 0;
        public string CheckOutComment => Latest?.CheckOutComment;
        public bool IsLocalUnknown => File.Exists && Local == null;
        public bool IsLocalModified => File.Exists && Local != null && File.Checksum != Local.Item2;
        private bool CheckedOutByMe => Latest?.CheckedOutBy == _controller.UserName;

        /// <summary>False while another program holds the local file open.</summary>
        public bool CanLocalBeOverwritten
        {
            get
            {
                if (!File.Exists)
                    return true;
                try
                {
                    using (System.IO.File.Open(File.FullPathName, FileMode.Open, FileAccess.Read, FileShare.None))
                        return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }

        /// <summary>A file new to the server, wherever it is, or one checked out to this user.</summary>
        public bool CanParticipateCheckIn => Latest == null || CheckedOutByMe;
        public bool CanParticipateCheckOut => Latest != null && Latest.CheckedOutBy == null;
        public bool CanParticipateUndoCheckOut => Latest != null && CheckedOutByMe;

        public bool IsSameVersion(IRemoteFileVersion version)
        {
            var remote = version as RemoteFileVersion;
            var local = Local;
            return local != null && remote != null && _remotePath != null
                && remote.MasterId == _remotePath.ToLowerInvariant() && remote.Version == local.Item1;
        }
    }
}
