using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// Base item data node interface
    /// </summary>
    [DebuggerDisplay("{DisplayName}")]
    public abstract class ItemDataNode : NotifyPropertyChanged
    {
        /// <summary>
        /// Equality and the hash code depend only on Id. Two nodes with equal Ids count as one in
        /// sets, Distinct and Contains, even if their names differ. Id must not be null, or Equals
        /// and GetHashCode throw.
        /// </summary>
        private readonly object _id;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="id"></param>
        public ItemDataNode(object id)
        {
            _id = id;
        }

        /// <summary>
        /// Gets the unique id
        /// </summary>
        public object Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets or sets the display name
        /// </summary>
        /// <remarks>
        /// The Display Name can be different than the local name
        /// </remarks>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the local path
        /// </summary>
        public string LocalPath { get; set; }

        /// <summary>
        /// Gets or sets the remote path
        /// </summary>
        public string RemotePath { get; set; }

        /// <summary>
        /// Gets or sets the icon
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Overridden to return the hash code of the id
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Implementation for comparing nodes
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            ItemDataNode compareNode = obj as ItemDataNode;
            if (compareNode == null)
                return false;
            return Id.Equals(compareNode.Id);
        }
    }

    /// <summary>
    /// Base file data node
    /// </summary>
    public class FileDataNode : ItemDataNode
    {
        private bool isSelected;
        /// <summary>
        /// New nodes are enabled unless a caller disables them.
        /// </summary>
        private bool isEnabled = true;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="allowSelect"></param>
        /// <param name="isParticipant"></param>
        public FileDataNode(object id, bool allowSelect, bool isParticipant) : base(id)
        {
            this.AllowSelect = allowSelect;
            this.IsParticipant = isParticipant;
        }

        /// <summary>
        /// Gets or sets the size in MB
        /// </summary>
        public double Size { get; set; }

        /// <summary>
        /// Gets or sets whether the node is being selected, e.g. when the dialog is okayed
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        /// <summary>
        /// Gets whether the node can be selected
        /// </summary>
        public bool AllowSelect { get; private set; }

        /// <summary>
        /// Gets whether the node is included in the data dependency
        /// </summary>
        public bool IsParticipant { get; private set; }

        /// <summary>
        /// Gets or sets the copy tag to be used by data copies
        /// </summary>
        public object Tag { get; set; }

        public bool IsEnabled
        {
            // A node that does not allow selection always reports disabled, whatever flag is
            // stored. Notification follows the stored flag only.
            get { return AllowSelect && isEnabled; }
            set { SetProperty(ref isEnabled, value); }
        }
    }

    public class FolderDataNode : ItemDataNode
    {
        /// <summary>
        /// The remote path string is the Id. Folders with the same path string are equal, compared
        /// case-sensitively.
        /// </summary>
        public FolderDataNode(string remotePath) : base(remotePath)
        {

        }
    }

    /// <summary>
    /// Represents a wrapper for items in a tree node
    /// </summary>
    [DebuggerDisplay("Data:{Data}; Parent:{Parent.Data.DisplayName}; Items:{Items.Count}")]
    public class TreeItemNode : NotifyPropertyChanged
    {
        /// <summary>
        /// Nodes start expanded.
        /// </summary>
        private bool _isExpanded = true;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="data"></param>
        public TreeItemNode(ItemDataNode data)
        {
            // Items holds this node as owner so that added children get their Parent set.
            Items           = new TreeItemNodeCollection(this);
            Data            = data;
        }

        /// <summary>
        /// Gets the folder info
        /// </summary>
        public ItemDataNode Data { get; private set; }

        /// <summary>
        /// Gets the list folders, i.e. children
        /// </summary>
        public TreeItemNodeCollection Items { get; }

        /// <summary>
        /// Gets or sets the parent node
        /// </summary>
        public TreeItemNode Parent { get; set; }
        
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }
    }

    /// <summary>
    /// Keeps Parent in sync: Add sets it, and Remove or Clear reset it to null. It raises no
    /// collection-change events.
    /// </summary>
    public class TreeItemNodeCollection : ICollection<TreeItemNode>
    {
        private TreeItemNode _owner;
        private readonly List<TreeItemNode> _innerList = new List<TreeItemNode>();
        public TreeItemNodeCollection(TreeItemNode owner)
        {
            _owner = owner;
        }
        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public TreeItemNode this[int index]
        {
            get { return _innerList[index]; }
        }

        public void Add(TreeItemNode item)
        {
            item.Parent = _owner;
            _innerList.Add(item);
        }

        public void AddRange(IEnumerable<TreeItemNode> items)
        {
            foreach(var item in items)
            {
                Add(item);
            }
        }

        public void Clear()
        {
            foreach (var item in _innerList)
            {
                item.Parent = null;
            }
            _innerList.Clear();
         }

        public bool Contains(TreeItemNode item)
        {
            return _innerList.Contains(item);
        }

        public void CopyTo(TreeItemNode[] array, int arrayIndex)
        {
            _innerList.CopyTo(array, arrayIndex);
        }

        public IEnumerator<TreeItemNode> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        public bool Remove(TreeItemNode item)
        {
            if (_innerList.Remove(item))
            {
                // Parent is cleared only if the item was actually in the list.
                item.Parent = null;
                return true;
            }
            return false;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._innerList.GetEnumerator();
        }
    }
}
