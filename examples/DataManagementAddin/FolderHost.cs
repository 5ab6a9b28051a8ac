/*
 * Simulates a host application over a plain folder. A file's direct children are the files named
 * on its "ref " lines, and GetChildrenGraph walks them breadth first into an association graph.
 * Read-only changes, property updates, title changes and reloads are appended as text to Calls, so
 * a caller can print and clear what the workflows asked of the host. Three data providers answer
 * the workflows: CheckOutEverything and UndoEverything select every file of the graph, and
 * DownloadList hands over fixed files and server versions under fixed overwrite rules.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Workflow;

using File = Autodesk.DataManagement.Addin.Framework.Services.File;

namespace DataManagementAddin
{
    /// <summary>
    /// The host application: one active document in a folder of files. A file references the
    /// files named on its lines that begin with "ref ", in the same folder.
    /// </summary>
    public class FolderHost : AppConnectorAdaptor
    {
        /// <summary>
        /// The active file may be null, and GetActiveHost then reports no open document.
        /// </summary>
        public FolderHost(string activeFile)
        {
            ActiveFile = activeFile;
        }

        public string ActiveFile { get; set; }

        /// <summary>What the host was asked to do, in order.</summary>
        public List<string> Calls { get; } = new List<string>();

        public override IFile GetActiveHost() => ActiveFile == null ? null : new File(ActiveFile);

        public override IList<IFile> GetDirectChildren(IFile parent)
        {
            // A missing parent yields null, not an empty list; GetChildrenGraph turns that null
            // into an empty list itself.
            if (!parent.Exists)
                return null;
            // A line must start exactly with "ref ", with no leading space. The four-character
            // prefix is cut off, the rest is trimmed and combined with parent.Path. Duplicate
            // lines give duplicate children.
            return System.IO.File.ReadAllLines(parent.FullPathName)
                .Where(l => l.StartsWith("ref "))
                .Select(l => (IFile)new File(Path.Combine(parent.Path, l.Substring(4).Trim())))
                .ToList();
        }

        public override IFileAssociationGraph GetChildrenGraph(IFile file)
        {
            var graph = new FileAssociationGraph(file);
            // The queue starts with the root alone, so the root is the graph's starting file and
            // is never added as a child of itself here.
            var pending = new Queue<IFile>(new[] { file });
            while (pending.Count > 0)
            {
                var parent = pending.Dequeue();
                // A child is queued only when graph.Add returns true, so the walk ends only if Add
                // stops returning true for associations it already holds.
                foreach (var child in GetDirectChildren(parent) ?? new List<IFile>())
                    if (graph.Add(new Association(parent, child, null)))
                        pending.Enqueue(child);
            }
            return graph;
        }

        public override bool MakeReadOnly(IFile file) => SetReadOnly(file, true);

        public override bool MakeWritable(IFile file) => SetReadOnly(file, false);

        private bool SetReadOnly(IFile file, bool readOnly)
        {
            // The call is logged even for a missing file; the result then is false and no
            // attribute is touched.
            Calls.Add((readOnly ? "read-only " : "writable ") + file.Name);
            if (file.Exists)
                System.IO.File.SetAttributes(file.FullPathName, readOnly ? FileAttributes.ReadOnly : FileAttributes.Normal);
            return file.Exists;
        }

        /// <summary>
        /// Each file counts as one component, identified by its name.
        /// </summary>
        public override IList<string> GetComponentUniqueIds(IFile file) => new List<string> { file.Name };

        public override void UpdateProperties(IFile file, IDictionary<string, IEnumerable<ComponentProperty>> properties)
        {
            foreach (var component in properties)
                Calls.Add("properties of " + component.Key + ": " + string.Join(", ", component.Value.Select(p => p.Moniker + "=" + p.Value)));
        }

        public override void UpdateDocumentTitle(IFile file) => Calls.Add("title " + file.Name);

        public override void ReloadFiles(IList<IFile> files) => Calls.Add("reload " + string.Join(", ", files.Select(f => f.Name)));
    }

    /// <summary>Chooses every file of the graph for check-out, with a comment; updates their properties when asked to.</summary>
    public class CheckOutEverything : DataProviderAdaptor, ICheckOutDataProvider
    {
        private readonly bool _updateProperties;

        public CheckOutEverything(bool updateProperties)
        {
            _updateProperties = updateProperties;
        }

        public CheckOutOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
        {
            // requestedFiles is ignored: the selection is the whole graph, root included, and
            // every check-out carries the comment "editing".
            return new CheckOutOptions { Comment = "editing", SelectedFiles = new HashSet<IFile>(childrenGraph.Files) };
        }

        /// <summary>
        /// The non-generic reserve interface gets the same CheckOutOptions through this explicit
        /// implementation.
        /// </summary>
        ReserveOptions IReserveDataProvider.GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
        {
            return GetOptions(childrenGraph, requestedFiles);
        }

        /// <summary>
        /// Gives the same answer for every file, as fixed in the constructor.
        /// </summary>
        public bool CanUpdateProperties(IFile file) => _updateProperties;
    }

    /// <summary>Chooses every file of the graph for undoing the check-out.</summary>
    public class UndoEverything : DataProviderAdaptor, IReserveDataProvider<UndoCheckOutOptions>
    {
        public UndoCheckOutOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
        {
            // Like check-out, the undo selects every file of the graph and ignores requestedFiles.
            return new UndoCheckOutOptions { SelectedFiles = new HashSet<IFile>(childrenGraph.Files) };
        }

        ReserveOptions IReserveDataProvider.GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
        {
            return GetOptions(childrenGraph, requestedFiles);
        }
    }

    /// <summary>Downloads the given server versions into the given files; keeps newer or checked-out local copies.</summary>
    public class DownloadList : DataProviderAdaptor, IDownloadDataProvider
    {
        public DownloadList(IList<IFile> files, IList<IRemoteFileVersion> versions)
        {
            // The two lists are stored as given, without checks on their lengths.
            FileList = System.Tuple.Create(files, versions);
        }

        public System.Tuple<IList<IFile>, IList<IRemoteFileVersion>> FileList { get; private set; }
        public DownloadOptions Options { get; } = new DownloadOptions { IsLatest = true };
        /// <summary>
        /// Only local copies older than the server's may be overwritten; newer, unsaved and
        /// checked-out copies are kept.
        /// </summary>
        public bool CanOverwriteOlderFiles(IFile file) => true;
        public bool CanOverwriteNewerFiles(IFile file) => false;
        public bool CanOverwriteUnsavedFiles(IFile file) => false;
        public bool CanOverwriteCheckedOutFiles(IFile file) => false;
        public bool CanDownloadFromRemoteServer(IFile file) => true;
    }
}
