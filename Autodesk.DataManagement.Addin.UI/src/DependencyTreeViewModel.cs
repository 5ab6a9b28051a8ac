using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.UI.View;
using Autodesk.DataManagement.Addin.UI.ViewModel.Helper;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// The dependency tree view model (the base class for all dependency dialogs in Inventor)
    /// </summary>
    public abstract class DependencyTreeViewModel : NotifyPropertyChanged, IPersistableViewModel
    {
        #region Commands

        /// <summary>
        /// Command to open the settings dialog
        /// </summary>
        public ICommand CommandOpenSettings
        {
            get
            {
                // The command is created on first read and reused afterwards. Whether it can run
                // depends on OnCanOpenSettings, which by default follows ShowSettings.
                return _commandOpenSettings ?? 
                    (_commandOpenSettings = new DelegateCommand(OnOpenSettings, OnCanOpenSettings));
            }
        }
        private ICommand _commandOpenSettings;

        #endregion

        #region constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="itemsSource"></param>
        public DependencyTreeViewModel(IViewModelItemsSource itemsSource)
        {
            // ItemsSource keeps the complete input. ListView and FolderView hold participants
            // only, and a derived class may later rebuild them from a subset. ReadOnlyCollection
            // wraps the given list without copying it.
            _itemsSource = new ReadOnlyCollection<FileDataNode>(itemsSource.ItemsSource);
            _folderFactory = itemsSource.FolderFactory;
            // The same list instance is kept, so changes the caller makes to it show through here.
            RequestedFiles = itemsSource.RequestedFiles;

            ConnectionInfo = new ConnectionInfoViewModel
            {
                VaultName = itemsSource.VaultName,
                Tooltip = itemsSource.ConnectionInfo
            };

            // Both views start from the full source. Files that are not participants never appear
            // in either.
            UpdateListView(ItemsSource);
            UpdateFolderView(ItemsSource);
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets the unique Uid
        /// </summary>
        public abstract string Uid { get; }
        
        /// <summary>
        /// Gets the context help Id
        /// </summary>
        public abstract string HelpKeyword { get; }
        
        /// <summary>
        /// Gets the dialog title. May be overriden by specific dialogs (e.g. file move, copy, rename)
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Gets custom tool Visual
        /// </summary>
        public virtual object CustomTool
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the list of dependent files
        /// </summary>
        public ReadOnlyCollection<FileDataNode> ItemsSource
        {
            get { return _itemsSource; }
        }

        /// <summary>
        /// Gets the folders
        /// </summary>
        public ReadOnlyCollection<TreeItemNode> FolderView
        {
            get
            {
                return _folderView;
            }
            private set
            {
                SetProperty(ref _folderView, value);
            }
        }

        /// <summary>
        /// Gets the file view 
        /// </summary>
        public ReadOnlyCollection<FileDataNode> ListView
        {
            get
            {
                return _listView;
            }
            private set
            {
                SetProperty(ref _listView, value);
            }
        }

        /// <summary>
        /// Gets or sets the parent window (e.g. dialog) that is hosting this view model
        /// </summary>
        /// <remarks>
        /// This property is used to set the OwnerProperty for subdialogs
        /// </remarks>
        public Window HostWindow { get; set; }

        /// <summary>
        /// Gets whether to show the Design tree view
        /// </summary>
        public virtual bool DesignViewVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the settings button is visible
        /// </summary>
        public virtual bool ShowSettings
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the comment textbox is visible
        /// </summary>
        public virtual bool ShowComment
        {
            get { return true; }
        }

        /// <summary>
        /// Gets details about the connection
        /// </summary>
        public ConnectionInfoViewModel ConnectionInfo { get; protected set; }

        /// <summary>
        /// Gets the collection of files that were requested and provided to build the item sources
        /// </summary>
        protected List<FileDataNode> RequestedFiles { get; private set; }

        /// <summary>
        /// Gets whether the confirm button should be enabled
        /// </summary>
        public bool CanConfirm
        {
            get
            {
                return _canConfirm;
            }
            private set
            {
                SetProperty(ref _canConfirm, value);
            }
        }
        private bool _canConfirm = true;

        /// <summary>
        /// Gets or sets the comment
        /// </summary>
        public virtual string Comment { get; set; }

        /// <summary>
        /// Gets the description of the selection, i.e. the file count and total size
        /// </summary>
        public string SelectionDescription
        {
            get
            {
                // The description is computed on the first read. A binding that reads it before
                // any selection change still gets a count and a size.
                if (string.IsNullOrEmpty(_selectionDescription))
                {
                    UpdateSelectionDescription();
                }
                return _selectionDescription;
            }
            private set
            {
                SetProperty(ref _selectionDescription, value);
            }
        }
        private string _selectionDescription;
        #endregion

        #region Persistable view model implementation


        /// <summary>
        /// Called to load persisted viewmodel
        /// </summary>
        public void Load()
        {
            var storage = ApplicationPreferences.Instance.PersistentStorage;
            if (storage != null)
            {
                OnLoad(storage);
            }

        }
        
        /// <summary>
        /// Called to save viewmodel
        /// </summary>
        public void Save()
        {
            var storage = ApplicationPreferences.Instance.PersistentStorage;
            if (storage != null)
            {
                OnSave(storage);

            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Check/uncheck all items in the list
        /// </summary>
        /// <param name="isSelected"></param>
        /// <remarks>This method also updates the file count and total file size</remarks>
        public void CheckAll(bool isSelected)
        {
            // While this flag is set, UpdateSelectionDescription returns at once. The count and
            // size are computed once after the loop instead of once per item.
            _internalChange = true;
            try
            {
                // Items that are not selectable or not participants keep their current check
                // state.
                foreach (var item in ListView)
                {
                    // only for selectable and participant files.
                    if (item.AllowSelect && item.IsParticipant)
                        item.IsSelected = isSelected;
                }
            }
            finally
            {
                // The flag is cleared in finally. If a setter throws, later description updates
                // still run.
                _internalChange = false;
            }
            UpdateSelectionDescription();
        }
        
        /// <summary>
        /// Updates the description of what's been selected, the total files and size
        /// </summary>
        public void UpdateSelectionDescription()
        {
            if (_internalChange) return;

            int count = 0;
            double fileSize = 0;
            for (int i = 0; i < ListView.Count; ++i)
            {
                if (ListView[i].IsParticipant && ListView[i].IsSelected)
                {
                    ++count;
                    fileSize += ListView[i].Size;
                }
            }

            // Confirming needs at least one selected participant. With zero selected, the confirm
            // button is disabled.
            CanConfirm = count > 0;

            // A count of 0 uses the plural format, the same as 2 or more.
            var multipleFiles = count != 1;
            // Sizes are in MB and rounded up to two decimals, so a small file never shows as 0.00.
            // For example, 0.123 + 0.5 = 0.623, and Ceiling(62.3) / 100 gives "0.63". A size of
            // 0.001 shows as "0.01".
            SelectionDescription = string.Format(multipleFiles ? Resource.FileCountMultiple : Resource.FileCountSingle,
                count, (Math.Ceiling(fileSize * 100) / 100).ToString("N2"));

            // Runs after CanConfirm and the description are updated, so overrides see the new
            // values.
            OnSelectionChanged();
        }

        protected virtual void OnSelectionChanged()
        {
        }
        #endregion
        #region Protected methods

        protected virtual void OnOpenSettings()
        {

        }
        protected virtual bool OnCanOpenSettings()
        {
            return ShowSettings;
        }

        protected virtual void OnLoad(IPersistentStorage storage)
        {

        }

        protected virtual void OnSave(IPersistentStorage storage)
        {

        }

        protected void UpdateFolderView(IEnumerable<FileDataNode> listSource)
        {
            var roots = new List<TreeItemNode>();

            // Only participants with a remote path produce folders. Grouping is case-sensitive
            // here.
            var folders = (from x in listSource
                           where !string.IsNullOrEmpty(x.RemotePath)
                           where x.IsParticipant
                           group x by x.RemotePath into t
                           select t.Key);

            // The set merges paths that differ only in case, so each folder is walked once. Folder
            // order follows set enumeration and is not sorted.
            foreach (var folder in new HashSet<string>(folders, StringComparer.OrdinalIgnoreCase))
            {
                TreeNodeToFolderView(roots, folder, listSource);
            }

            this.FolderView = new ReadOnlyCollection<TreeItemNode>(roots);
        }

        protected void UpdateListView(IEnumerable<FileDataNode> listSource)
        {
            this.ListView = new ReadOnlyCollection<FileDataNode>((from t in listSource
                                                                  where t.IsParticipant
                                                                  select t).ToList());
        }

        /// <summary>
        ///  Shows the dependency tree settings.
        /// </summary>
        /// <param name="editSettings">The settings to edit.</param>
        protected bool EditSettings(DependencyTreeSettingsViewModel editSettings)
        {
            var dialog = new DependencyTreeSettingsDialogView(editSettings)
            {
                Owner = this.HostWindow
            };
            // Owner is HostWindow, which may be null. A null dialog result counts as cancelled.
            return dialog.ShowDialog().GetValueOrDefault(false);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Walks the path one segment at a time. Each existing node whose DisplayName matches
        /// (ignoring case) is reused, and missing nodes are created. For "Designs/Parts", a
        /// "Designs" root gets a "Parts" child. Returns the node for the last segment.
        /// </summary>
        private TreeItemNode TreeNodeToFolderView(List<TreeItemNode> folderList, string folderPath, IEnumerable<FileDataNode> allFiles)
        {
            var names = folderPath.Split(new[] { Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar });
            var nodeList = (ICollection<TreeItemNode>)folderList;
            var node = (TreeItemNode)null;

            var tmp = new StringBuilder();

            for (int index = 0; index < names.Length; index++)
            {
                var folderName = names[index];
                node = (from p in nodeList
                        where string.Compare(p.Data.DisplayName, folderName, StringComparison.OrdinalIgnoreCase) == 0
                        select p).FirstOrDefault();

                // The partial path is rebuilt with the alternate separator: "Designs", then
                // "Designs/Parts".
                if (index > 0)
                    tmp.Append(Path.AltDirectorySeparatorChar);
                tmp.Append(folderName);

                // Files are attached only when a folder node is created. A path seen again later
                // only reuses its node.
                if (node == null)
                {
                    var tmpFolderPath = tmp.ToString();
                    node = CreateFolderNode(folderName, tmpFolderPath);
                    // Adds participant files whose RemotePath equals the rebuilt partial path
                    // (ignoring case), sorted by name.
                    node.Items.AddRange((from t in allFiles
                                         where string.Compare(tmpFolderPath, t.RemotePath, StringComparison.OrdinalIgnoreCase) == 0 &&
                                         t.IsParticipant
                                         orderby t.DisplayName
                                         select new TreeItemNode(t)));
                    nodeList.Add(node);
                }
                // Descends, so the next segment is looked up among this node's children.
                nodeList = node.Items;
            }
            return node;
        }

        private TreeItemNode CreateFolderNode(string name, string remotePath)
        {
            var data = _folderFactory.CreateFolder(name, remotePath);
            return new TreeItemNode(data);
        }

        #endregion

        #region private data members

        private readonly ReadOnlyCollection<FileDataNode> _itemsSource;
        private readonly IFolderDataItemFactory _folderFactory;

        private ReadOnlyCollection<TreeItemNode> _folderView;
        private ReadOnlyCollection<FileDataNode> _listView;
        private bool _internalChange;

        #endregion private data members
    }
}
