/*
 * Supplies the file-list dialog and keeps its choices. FolderItems turns file paths into dialog
 * items, each with the server folder the data controller gives for the file's local folder.
 * FileListViewModel saves the names of the checked files and, on load, checks only the files with
 * those names. PreferencesStorage maps that storage onto the application preferences, keeping
 * every value as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace DataManagementAddin
{
    /// <summary>The files of a working folder as the dialog's items, each in its server folder.</summary>
    public class FolderItems : IViewModelItemsSource, IFolderDataItemFactory
    {
        public FolderItems(IDataController controller, IEnumerable<string> files)
        {
            // Every path must exist, since FileInfo.Length throws for a missing file. Size is in
            // megabytes: 524288 bytes gives 0.5.
            ItemsSource = files.Select(f => new FileDataNode(f, true, true)
            {
                DisplayName = Path.GetFileName(f),
                LocalPath = f,
                RemotePath = controller.ComputeRemotePath(Path.GetDirectoryName(f)),
                Size = new FileInfo(f).Length / (1024.0 * 1024.0)
            }).ToList();
            // Only the first file counts as requested; in Program that is Main.
            RequestedFiles = ItemsSource.Take(1).ToList();
        }

        public IFolderDataItemFactory FolderFactory => this;
        public IList<FileDataNode> ItemsSource { get; private set; }
        public List<FileDataNode> RequestedFiles { get; private set; }
        public string VaultName => Scenario.Vault;
        public string ConnectionInfo => "online";

        public FolderDataNode CreateFolder(string name, string remotePath) => new FolderDataNode(remotePath) { DisplayName = name };
    }

    /// <summary>A file list dialog that remembers which files were checked.</summary>
    public class FileListViewModel : DependencyTreeViewModel
    {
        public FileListViewModel(IViewModelItemsSource itemsSource) : base(itemsSource) { }

        public override string Uid => "FileList";
        public override string HelpKeyword => "FileList";
        public override string Title => "Files";
        public override bool ShowSettings => true;

        protected override void OnSave(IPersistentStorage storage)
        {
            // Only display names are saved, joined by ';'; with Part1.prt and Part2.prt checked
            // the value is "Part1.prt;Part2.prt".
            storage.Set(Uid, "Checked", string.Join(";", ListView.Where(f => f.IsSelected).Select(f => f.DisplayName)));
        }

        protected override void OnLoad(IPersistentStorage storage)
        {
            // With nothing saved, the empty default splits into one empty name that matches no
            // file, so every file ends unchecked.
            var names = storage.Get(Uid, "Checked", string.Empty).Split(';');
            foreach (var file in ListView)
                file.IsSelected = names.Contains(file.DisplayName);
            // IsSelected is set directly on each file, so the selection text is recomputed here.
            UpdateSelectionDescription();
        }
    }

    /// <summary>The view models' storage over the host's preferences.</summary>
    public class PreferencesStorage : IPersistentStorage
    {
        private readonly IApplicationPreferencesService _preferences;

        public PreferencesStorage(IApplicationPreferencesService preferences)
        {
            _preferences = preferences;
        }

        public void Set(string categoryName, string prefName, object prefValue) => _preferences.Set(categoryName, prefName, prefValue);
        /// <summary>
        /// Booleans and integers are kept as text and parsed back, so a stored value that is not
        /// valid text for the type makes Parse throw.
        /// </summary>
        public bool Get(string categoryName, string prefName, bool defaultValue) => bool.Parse(_preferences.Get(categoryName, prefName, defaultValue.ToString()));
        public int Get(string categoryName, string prefName, int defaultValue) => int.Parse(_preferences.Get(categoryName, prefName, defaultValue.ToString()));
        public string Get(string categoryName, string prefName, string defaultValue) => _preferences.Get(categoryName, prefName, defaultValue);
    }
}
