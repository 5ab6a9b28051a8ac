// Stand-in for the explorer program's document (file) module (Connectivity.Explorer.Document, .Dialogs,
// .DocumentPS): file explorer objects and providers, folders, the lifecycle-state command, the search and
// rollback dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Document;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Document
{
    public partial class FileExplorerObject : ExplorerObject
    {
        public FileExplorerObject(File file) : base(file) { }
        public File File { get { return (File)ContainedObject; } }
    }

    public partial class FileVersionExplorerObject : ExplorerObject
    {
        public FileVersionExplorerObject(FileVersion fileVersion) : base(fileVersion) { }
        public FileVersion FileVersion { get { return (FileVersion)ContainedObject; } }
        public override string Label { get { return FileVersion.Name; } }
    }

    public static partial class FileObjectType { public const string FileObjectTypeName = "File"; }

    /// <summary>File properties: the system ones of a file version.</summary>
    public partial class FileObjectTypePropertyProvider : PropertyProvider
    {
        public FileObjectTypePropertyProvider(string name)
            : base(name, ServerStore.Current.PropertyDefinitions.Where(p => p.SystemName == "Revision" || p.SystemName == "State(Ver)" || p.SystemName == "ItemLinked")) { }
    }

    /// <summary>Properties of files as pinned to a change order; Name reads from the file.</summary>
    public partial class PinnedFileVersionObjectTypePropertyProvider : PropertyProvider
    {
        public PinnedFileVersionObjectTypePropertyProvider(Dictionary<File, bool> files, bool showPinned)
            : base("Pinned Files", ServerStore.Current.PropertyDefinitions.Where(p => p.SystemName == "Name" || p.SystemName == "Revision" || p.SystemName == "State(Ver)"))
        {
            Files = files;
        }
        public Dictionary<File, bool> Files { get; private set; }
    }

    public partial class FileVersionAndPin
    {
        public FileVersionAndPin(FileVersion fileVersion, bool pinned) { FileVersion = fileVersion; Pinned = pinned; }
        public FileVersion FileVersion { get; private set; }
        public bool Pinned { get; private set; }
    }

    public static partial class Utilities
    {
        /// <summary>Groups file versions by their group ("default") as file → pinned.</summary>
        public static Dictionary<string, Dictionary<File, bool>> TransformArrayListFVPtoHashFVP(List<FileVersionAndPin> fileVersions)
        {
            var files = new Dictionary<File, bool>();
            foreach (var fvp in fileVersions) files[fvp.FileVersion.File] = fvp.Pinned;
            return new Dictionary<string, Dictionary<File, bool>> { { "default", files } };
        }
    }

    /// <summary>A folder of the server.</summary>
    public partial class DocFolder
    {
        public DocFolder(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public static partial class RequestWrapper
    {
        public static string GetRootFolderRequestWrapper() { return "$"; }
        public static PropertyValues GetPropertyValuesWrapper(List<IEntity> entities, List<PropertyDefinition> properties) { return FoundationRequestWrapper.GetPropertyValues(entities, properties); }
    }

    /// <summary>The grid of a file's attachments; navigation from it records the target.</summary>
    public partial class FileAttachmentControl : UserControl, INavigatorHandler
    {
        public IExplorerObject NavigatedTo { get; private set; }
        public void Navigate(IExplorerObject from, IExplorerObject to) { NavigatedTo = to; }
    }

    /// <summary>The grid state of a file's change-order tab.</summary>
    public partial class FileLinkedCOGridState : GridState { }
}

namespace Connectivity.Explorer.Document.Dialogs
{
    /// <summary>Search dialog: lists the objects of the initial provider's kind; OK returns the checked ones.</summary>
    public partial class AdvancedSearchForm : XtraExplorerDialog
    {
        readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };
        public AdvancedSearchForm(bool showFiles, bool showOthers)
        {
            Text = "Find";
            Controls.Add(m_list);
            AddOkCancel(Controls);
            foreach (var co in ServerStore.Current.ChangeOrders) m_list.Items.Add(new ChangeOrderObjects.ChangeOrderExplorerObject(co.Copy()));
            FormClosing += (s, e) => { SelectionSet.Clear(); foreach (IExplorerObject o in m_list.SelectedItems) SelectionSet.Add(o); };
        }
        public bool MultiSelect { get; set; }
        public bool CloseOnDoubleClick { get; set; }
        public ExplorerSelectionSet SelectionSet { get; } = new ExplorerSelectionSet();
        public void SetInitialSearchProvider(PropertyProvider provider) { }
    }
}

namespace Connectivity.Explorer.DocumentPS
{
    /// <summary>Asks the user to confirm a state rollback or a cancellation.</summary>
    public partial class RollbackLifecycleForm : XtraExplorerDialog
    {
        public enum Mode { ROLLBACK_MODE, CANCEL_CO_MODE }
        readonly Label m_text = new Label { Dock = DockStyle.Fill };
        public RollbackLifecycleForm(Mode mode)
        {
            FormMode = mode;
            Size = new System.Drawing.Size(400, 160);
            Controls.Add(m_text);
            AddOkCancel(Controls);
        }
        public Mode FormMode { get; private set; }
        public void SetMainText(string text) { m_text.Text = text; }
        public void SetFormTitle(string title) { Text = title; }
    }

    /// <summary>Changes the lifecycle state of entities; item revisions may be changed under a change order.</summary>
    public partial class ChangeLifecycleStateCommand : ExplorerCommand
    {
        public void Execute(ExplorerCommandContext context, List<IEntity> entities, Document.DocFolder folder, long changeOrderId)
        {
            var itemIds = entities.OfType<ItemRevision>().Select(r => r.IterationID).ToList();
            ItemServices.Instance.UpdateLifecycleStates(Connectivity.Application.VaultBase.ConnectionManager.Instance.Connection, itemIds, "Work in Progress", changeOrderId);
            foreach (var rev in entities.OfType<ItemRevision>())
            {
                var stored = ServerStore.Current.ItemRevisions.First(r => r.IterationID == rev.IterationID);
                rev.LifecycleStateName = stored.LifecycleStateName;
                rev.Locked = stored.Locked;
            }
        }
    }
}
