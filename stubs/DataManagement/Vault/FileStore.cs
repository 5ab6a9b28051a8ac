// Stand-in for the data-management server: a file store kept in a folder on disk, with accounts,
// versions of every file, the children each version was checked in with, and check-out state.
// Layout: <folder>/accounts.txt ("vault user password" a line), <folder>/<vault>/index.xml (the
// files and their versions), <folder>/<vault>/content/<n>.<version> (the content of each version).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
    /// <summary>One version of one file on the server, with its file's check-out state.</summary>
    public partial class StoredFile
    {
        public string Path { get; set; }
        public int Version { get; set; }
        public string Comment { get; set; }
        public int Checksum { get; set; }
        public string CreatedBy { get; set; }
        public DateTime Created { get; set; }
        public List<StoredChild> Children { get; set; } = new List<StoredChild>();

        [XmlIgnore] public string CheckedOutBy { get; set; }
        [XmlIgnore] public string CheckOutComment { get; set; }
        [XmlIgnore] public int LatestVersion { get; set; }
    }

    /// <summary>A child a version was checked in with, at the child's version of that time.</summary>
    public partial class StoredChild
    {
        public string Path { get; set; }
        public int Version { get; set; }
    }

    /// <summary>A file on the server: its versions, oldest first, and who has it checked out.</summary>
    public partial class StoredMaster
    {
        public int Number { get; set; }
        public string Path { get; set; }
        public string CheckedOutBy { get; set; }
        public string CheckOutComment { get; set; }
        public List<StoredFile> Versions { get; set; } = new List<StoredFile>();
    }

    /// <summary>The server: a folder on disk holding vaults and the accounts allowed into them.</summary>
    public partial class FileStore
    {
        public const int ErrorBadLogin = 300;
        public const int ErrorNotFound = 1013;
        public const int ErrorCheckedOutByOther = 1008;
        public const int ErrorNotCheckedOut = 1009;

        public FileStore(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
        }

        public string Folder { get; private set; }

        private string AccountsFile => System.IO.Path.Combine(Folder, "accounts.txt");

        public void AddAccount(string vault, string user, string password)
        {
            System.IO.File.AppendAllText(AccountsFile, vault + " " + user + " " + password + Environment.NewLine);
        }

        /// <summary>Opens a session in the vault; a wrong vault, user or password is refused.</summary>
        public FileStoreSession Login(string vault, string user, string password)
        {
            var wanted = vault + " " + user + " " + password;
            if (!System.IO.File.Exists(AccountsFile) || !System.IO.File.ReadAllLines(AccountsFile).Contains(wanted))
                throw new ServerException(ErrorBadLogin, "Invalid user name, password or vault: " + user + "@" + vault);
            return new FileStoreSession(System.IO.Path.Combine(Folder, vault), vault, user);
        }
    }

    /// <summary>A logged-in user's session in one vault. Server paths look like "$/Designs/a.txt".</summary>
    public partial class FileStoreSession
    {
        private readonly string _folder;

        internal FileStoreSession(string folder, string vault, string user)
        {
            _folder = folder;
            Vault = vault;
            UserName = user;
            Directory.CreateDirectory(System.IO.Path.Combine(folder, "content"));
        }

        public string Vault { get; private set; }
        public string UserName { get; private set; }

        private string IndexFile => System.IO.Path.Combine(_folder, "index.xml");

        private List<StoredMaster> Load()
        {
            if (!System.IO.File.Exists(IndexFile))
                return new List<StoredMaster>();
            using (var reader = System.IO.File.OpenRead(IndexFile))
                return (List<StoredMaster>)new XmlSerializer(typeof(List<StoredMaster>)).Deserialize(reader);
        }

        private void Save(List<StoredMaster> masters)
        {
            using (var writer = System.IO.File.Create(IndexFile))
                new XmlSerializer(typeof(List<StoredMaster>)).Serialize(writer, masters);
        }

        private static StoredMaster Find(List<StoredMaster> masters, string path)
        {
            return masters.FirstOrDefault(m => string.Equals(m.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        private StoredMaster Get(List<StoredMaster> masters, string path)
        {
            var master = Find(masters, path);
            if (master == null)
                throw new ServerException(FileStore.ErrorNotFound, "File not found: " + path);
            return master;
        }

        private static StoredFile WithState(StoredMaster master, StoredFile version)
        {
            version.CheckedOutBy = master.CheckedOutBy;
            version.CheckOutComment = master.CheckOutComment;
            version.LatestVersion = master.Versions.Count;
            return version;
        }

        private string ContentFile(StoredMaster master, int version)
        {
            return System.IO.Path.Combine(_folder, "content", master.Number + "." + version);
        }

        /// <summary>The latest version, or null when the file is not on the server.</summary>
        public StoredFile GetLatest(string path)
        {
            var master = Find(Load(), path);
            return master == null ? null : WithState(master, master.Versions.Last());
        }

        public StoredFile GetVersion(string path, int version)
        {
            var master = Get(Load(), path);
            return WithState(master, master.Versions[version - 1]);
        }

        /// <summary>
        /// Adds a file, or a new version of a file this user has checked out. The file stays checked
        /// out to the user only when keepCheckedOut is set.
        /// </summary>
        public StoredFile CheckIn(string path, string localFile, int checksum, string comment, bool keepCheckedOut, IList<StoredChild> children)
        {
            var masters = Load();
            var master = Find(masters, path);
            if (master == null)
            {
                master = new StoredMaster { Number = masters.Count + 1, Path = path };
                masters.Add(master);
            }
            else if (master.CheckedOutBy != UserName)
            {
                throw new ServerException(master.CheckedOutBy == null ? FileStore.ErrorNotCheckedOut : FileStore.ErrorCheckedOutByOther,
                    path + (master.CheckedOutBy == null ? " is not checked out." : " is checked out by " + master.CheckedOutBy + "."));
            }
            var version = new StoredFile
            {
                Path = path,
                Version = master.Versions.Count + 1,
                Comment = comment,
                Checksum = checksum,
                CreatedBy = UserName,
                Created = DateTime.Now,
                Children = children?.ToList() ?? new List<StoredChild>()
            };
            System.IO.File.Copy(localFile, ContentFile(master, version.Version), true);
            master.Versions.Add(version);
            master.CheckedOutBy = keepCheckedOut ? UserName : null;
            master.CheckOutComment = null;
            Save(masters);
            return WithState(master, version);
        }

        public StoredFile CheckOut(string path, string comment)
        {
            var masters = Load();
            var master = Get(masters, path);
            if (master.CheckedOutBy != null && master.CheckedOutBy != UserName)
                throw new ServerException(FileStore.ErrorCheckedOutByOther, path + " is checked out by " + master.CheckedOutBy + ".");
            master.CheckedOutBy = UserName;
            master.CheckOutComment = comment;
            Save(masters);
            return WithState(master, master.Versions.Last());
        }

        public StoredFile UndoCheckOut(string path)
        {
            var masters = Load();
            var master = Get(masters, path);
            if (master.CheckedOutBy != UserName)
                throw new ServerException(FileStore.ErrorNotCheckedOut, path + " is not checked out to " + UserName + ".");
            master.CheckedOutBy = null;
            master.CheckOutComment = null;
            Save(masters);
            return WithState(master, master.Versions.Last());
        }

        /// <summary>Writes the content of the version to the local file, replacing a read-only copy.</summary>
        public void Download(StoredFile version, string localFile)
        {
            var master = Get(Load(), version.Path);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(localFile));
            if (System.IO.File.Exists(localFile))
                System.IO.File.SetAttributes(localFile, FileAttributes.Normal);
            System.IO.File.Copy(ContentFile(master, version.Version), localFile, true);
        }

        /// <summary>The version's direct children, at the versions it was checked in with or at their latest.</summary>
        public IList<StoredFile> GetChildren(StoredFile version, bool latest)
        {
            return version.Children.Select(c => latest ? GetLatest(c.Path) : GetVersion(c.Path, c.Version)).Where(c => c != null).ToList();
        }
    }
}
