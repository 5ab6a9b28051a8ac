using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.DataManagement.Addin.Framework.Configuration;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    /// <summary>
    /// Outcome of an operation. The spellings used across the parts name the same three outcomes:
    /// SUCCESS and Success are OK, ERROR is FAIL, Cancel and Canceled are CANCEL.
    /// </summary>
    public enum ExitCode
    {
        OK = 0,
        SUCCESS = OK,
        Success = OK,
        CANCEL = 1,
        Cancel = CANCEL,
        Canceled = CANCEL,
        FAIL = 2,
        ERROR = FAIL,
        InvalidParameter = 3
    }

    public enum Operations { None }

    public enum AssociationType { Dependency, Direct, Visualization }

    public enum AssociationOptions { None }

    public enum FileClassification { None }

    public enum DataType { }

    public delegate bool ApplicationEventHander();
    public delegate IDocument DocumentCreateEventHandler(IDocumentId id, IFile file);
    public delegate bool DocumentEventHandler(IDocument doc);
    public delegate bool AssociationEventHander(IDocument doc, IAssociation association);
    public delegate bool FileEventHandler(IDocument doc, IFile file);

    /// <summary>A local file: where it is, whether it is there, and its content checksum.</summary>
    public interface IFile : IEquatable<IFile>
    {
        string FullPathName { get; set; }
        string Path { get; }
        string Name { get; }
        bool Exists { get; }
        int Checksum { get; }
        long Size { get; }
        DateTime CreateTime { get; }
        DateTime LastModifiedTime { get; }
    }

    /// <summary>A version of a file kept on the server.</summary>
    public interface IRemoteFileVersion
    {
        /// <summary>The same for every version of one file.</summary>
        string MasterId { get; }
        string FullPathName { get; }
        bool Cloaked { get; }
        bool OnSite { get; }
    }

    /// <summary>The state of a local file against the server.</summary>
    public interface IFileStatus
    {
        IFile File { get; }
        /// <summary>The server path, or the local path when the file is outside the vault's folders.</summary>
        string FullPathName { get; }
        /// <summary>The file is on the server.</summary>
        bool Exists { get; }
        /// <summary>The latest version on the server; null when Exists is false.</summary>
        IRemoteFileVersion RemoteFile { get; }
        int LatestVersionChecksum { get; }
        string CheckOutComment { get; }
        /// <summary>The local copy is not known to come from any server version.</summary>
        bool IsLocalUnknown { get; }
        /// <summary>The local copy differs from the server version it came from.</summary>
        bool IsLocalModified { get; }
        bool CanLocalBeOverwritten { get; }
        bool CanParticipateCheckIn { get; }
        bool CanParticipateCheckOut { get; }
        bool CanParticipateUndoCheckOut { get; }
        /// <summary>The local copy came from the given version.</summary>
        bool IsSameVersion(IRemoteFileVersion version);
    }

    public interface IAssociation
    {
        IFile Parent { get; }
        IFile Child { get; }
        AssociationData Data { get; }
    }

    public interface IRemoteAssociation
    {
        IRemoteFileVersion Child { get; }
        AssociationData Data { get; }
    }

    /// <summary>Files and the parent-child associations between them, from one root.</summary>
    public interface IFileAssociationGraph
    {
        IEnumerable<IFile> Files { get; }
        IEnumerable<IAssociation> Associations { get; }
        IEnumerable<IAssociation> GetChildren(IFile parent);
        bool Add(IAssociation association);
        bool Remove(IAssociation association);
    }

    public interface IFolderMapping
    {
        string MapToDestination(string sourcePath);
        string MapToSource(string destinationPath);
    }

    /// <summary>What the host application does for the add-in; AppConnectorAdaptor gives the defaults.</summary>
    public interface IAppConnector
    {
        IFile GetActiveHost();
        bool IsFileSaved(IFile file);
        bool IsFileEditable(IFile file, IList<AssociationData> parentAssociationDataList, IList<AssociationData> childAssociationDataList, out string reason);
        IList<IFile> GetDirectChildren(IFile parent);
        IList<string> GetRefIds(IFile parent, IList<IFile> children);
        IFileAssociationGraph GetChildrenGraph(IFile file);
        FileClassification GetFileClassification(IFile file);
        void SetStatusBarMessage(string message);
        void ResetStatusBarMessage();
        void UpdateDocumentTitle();
        void UpdateDocumentTitle(IFile file);
        string SaveFile(IFile file);
        IFile RelocateFile(IFile file, string newLocation);
        bool FixPath(IFile parent, IList<IFile> children, IList<string> newPaths);
        void ReopenFile(IFile file, string newLocation);
        void OpenFile(string fullPathName, ICustomOptions customOptions);
        bool CloseFile(IFile file);
        void PlaceFiles(IEnumerable<string> fulPathNames, ICustomOptions customOptions);
        bool CanUpdateProperties(IFile file);
        void UpdateProperties(IFile file);
        void UpdateProperties(IFile file, IDictionary<string, IEnumerable<ComponentProperty>> properties);
        IList<string> GetComponentUniqueIds(IFile file);
        void SetProcessContext(IList<IFile> files);
        void ClearProcessContext();
        bool UnlockFile(IFile file);
        void ReloadFiles(IList<IFile> files);
        void ReloadFileAttributes(IFile file);
        bool MakeReadOnly(IFile file);
        bool MakeWritable(IFile file);
        IFile PublishVisualization(IFile file);
        object GetBom(IFile file);

        event ApplicationEventHander ApplicationStarted;
        event ApplicationEventHander ApplicationShuttingDown;
        event DocumentCreateEventHandler DocumentOpened;
        event DocumentEventHandler DocumentClosing;
        event DocumentEventHandler DocumentActivated;
        event AssociationEventHander AssociationAdded;
        event AssociationEventHander AssociationRemoved;
        event FileEventHandler FileModified;
        event FileEventHandler FileSaved;
    }

    /// <summary>The server session the workflows run against.</summary>
    public interface IDataController
    {
        bool IsConnected { get; }
        Result Connect(ConnectParam param);
        Result Disconnect(bool interactive);
        Options SystemOptions { get; set; }
        Messaging.ILog Log { get; set; }
        /// <summary>The local folder that holds the server's root.</summary>
        string WorkingFolder { get; }
        IFolderMapping LibraryMappings { get; }
        bool IsVisualizationEnabled { get; }
        /// <summary>The server path for a local path, or null when it is outside the working folder.</summary>
        string ComputeRemotePath(string localPath);
        string ComputeRemotePath(IFile file);
        string ComputeLocalPath(IRemoteFileVersion file);
        /// <summary>Statuses in the order of the files asked for.</summary>
        IList<IFileStatus> GetFileStatus(IList<IFile> files, bool suppressErrors = false, Messaging.ILog log = null);
        IFileStatus GetFileStatus(IFile file, bool suppressErrors = false, Messaging.ILog log = null);
        Result Download(IFile file);
        Result Download(IList<Tuple<IFile, DownloadParam>> files, bool suppressErrors);
        Result CheckIn(IFile file, CheckInParam param);
        Result CheckOut(IFile file, string comment = null);
        Result UndoCheckOut(IFile file);
        IList<IRemoteAssociation> GetAsBuiltAssociations(IFile file);
        void CleanupLocalMetaData(IFile file);
        /// <summary>For each requested version, every file below it, at its latest version.</summary>
        IList<IList<IRemoteFileVersion>> GetLatestChildren(IList<IRemoteFileVersion> files, bool releaseBiased);
        /// <summary>For each requested version, every file below it, at the version it was checked in with.</summary>
        IList<IList<IRemoteFileVersion>> GetRevisionChildren(IList<IRemoteFileVersion> files, bool releaseBiased);
        IDictionary<string, IEnumerable<ComponentProperty>> GetComponentProperties(IRemoteFileVersion file, IList<string> componentUniqueIds);
    }

    public interface IDataControllerManager
    {
        IDataController CreateAndActivate(string name);
        bool Destroy(string name);
        IDataController Get(string name);
        IDataController Active { get; set; }
        void DestroyAll();
    }

    public interface IDataProvider
    {
        string Serialize();
        void Deserialize(string data);
    }

    public interface IDocumentId { }

    /// <summary>A document the host application has open.</summary>
    public interface IDocument
    {
        IDocumentId Id { get; }
        IFile File { get; }
    }

    public interface IDocumentManager
    {
        IDocument Active { get; }
    }

    public interface ICustomOptions { }

    /// <summary>Where and as whom to connect: the server, the vault on it, and the account.</summary>
    public interface IConnectInfo
    {
        string Server { get; }
        string Vault { get; }
        string UserName { get; }
        string Password { get; }
    }

    public interface IAnalyticsProvider
    {
        void Uninitialize();
    }

    public interface IEventDispatcher { }
}

namespace Autodesk.DataManagement.Addin.Framework.Currency.Messaging
{
    public enum Type { Info, Warning, Error }

    public enum Origin { Unknown, Local, Remote }

    public interface IMessage
    {
        Origin Origin { get; }
        Type Type { get; }
        Operations Operation { get; set; }
        Exception Exception { get; }
        string Text { get; set; }
    }

    public interface ILog
    {
        void Add(IMessage msg);
        void Add(string key, IMessage msg);
        IList<Tuple<string, IMessage>> Messages { get; }
        bool IsEmpty { get; }
        string Title { get; set; }
        string Summary { get; set; }
        bool HasKey { get; set; }
    }

    public interface IHandler
    {
        string DialogTitle { get; set; }
        void Output(string message, Type type = Type.Info);
        void Output(IMessage message);
        void Output(ILog log);
        bool Prompt(string message);
        DialogResult Prompt(ILog log);
    }
}
