/*
 * Builds the design tree, list view and folder view for a set of requested files taken from one or
 * more dependency graphs. UpdateViews picks out, graph by graph, the requested files that graph
 * holds, gathers that graph's associations down from them and optionally up to their parents, and
 * roots each tree at files that have no parent among those associations. Along the way it writes
 * IsEnabled and IsSelected on the shared FileDataNode objects. It then passes the gathered files
 * to the base class list and folder views and refreshes the selection description.
 */
using Autodesk.DataManagement.Addin.UI.Currency;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// Abstract class for CheckIn, Share, Convert
    /// </summary>
    public abstract class DependencyTreeDesignViewModel : DependencyTreeViewModel
    {
        private readonly IReadOnlyCollection<IFileDataNodeTree> _fileItemDependencyTrees;
        private ReadOnlyCollection<TreeItemNode> _designView;
        #region constructors

        /// <summary>
        /// Initialize a new instance of <see cref="DependencyTreeDesignViewModel"/> class.
        /// </summary>
        /// <param name="itemsSource">The view model items source.</param>
        public DependencyTreeDesignViewModel(IDesignViewModelItemsSource itemsSource) 
            : base(itemsSource)
        {
            _fileItemDependencyTrees = new ReadOnlyCollection<IFileDataNodeTree>(itemsSource.FileItemDependencyTrees);
        }
        #endregion constructors

        /// <summary>
        /// Gets the collection of all valid item dependency trees
        /// </summary>
        public IReadOnlyCollection<IFileDataNodeTree> FileItemDependencyTrees
        {
            get { return _fileItemDependencyTrees; }
        }

        /// <summary>
        /// Gets the design view source
        /// </summary>
        public ReadOnlyCollection<TreeItemNode> DesignView
        {
            get
            {
                return _designView;
            }
            private set
            {
                SetProperty(ref _designView, value);
            }
        }

        /// <summary>
        /// Gets whether to show the Design tree view
        /// </summary>
        public override bool DesignViewVisible
        {
            get { return true; }
        }

        protected void UpdateDesignView(IEnumerable<TreeItemNode> treeSource)
        {
            DesignView = new ReadOnlyCollection<TreeItemNode>(treeSource.ToList());
        }

        /// <summary>
        /// Flattens depth-first by level: the given items come first, then each item's descendants
        /// in turn. For roots A and B, where A has child C, the result is A, B, C.
        /// </summary>
        protected List<TreeItemNode> GetAllTreeNodes(IEnumerable<TreeItemNode> treeItems)
        {
            var root = new List<TreeItemNode>();
            root.AddRange(treeItems);
            foreach (var item in treeItems)
            {
                root.AddRange(GetAllTreeNodes(item.Items));
            }
            return root;
        }

        /// <summary>
        /// Sets every view together; UpdateSelectionDescription must run after UpdateListView
        /// because it counts the new ListView.
        /// </summary>
        protected void UpdateViews(List<FileDataNode> requestedFiles, bool includeChildren, bool includeParents, bool directParentsOnly)
        {
            var totalTree = new List<FileDataNode>();
            var roots = new List<TreeItemNode>();

            foreach (var tree in FileItemDependencyTrees)
            {
                // The HashSet removes repeats by Id through the ItemDataNode Equals override. A
                // graph holding none of the requested files yields no roots and adds nothing to
                // totalTree.
                var nodes = new HashSet<FileDataNode>(from n in requestedFiles
                                                      where tree.Nodes.Any(t => t == n)
                                                      select n);
                roots.AddRange(BuildItemNodeTreeFromFileDataNodes(tree, nodes, ref totalTree, includeChildren, includeParents, directParentsOnly));
            }

            UpdateListView(totalTree);
            UpdateFolderView(totalTree);
            UpdateDesignView(roots);

            UpdateSelectionDescription();
        }

        private List<TreeItemNode> BuildItemNodeTreeFromFileDataNodes(IFileDataNodeTree tree, HashSet<FileDataNode> requestedFiles, ref List<FileDataNode> allFiles, bool includeChildren, bool includeParents, bool directParentsOnly)
        {
            // Child associations are always loaded, whatever includeChildren says; that flag only
            // decides enabling and which files reach allFiles below.
            var assocations = LoadChildAssociations(tree, requestedFiles);
            if (includeParents)
                assocations.AddRange(LoadParentAssociations(tree, requestedFiles, directParentsOnly));
            // Parent and child walks can reach the same association, so repeats are dropped here
            // under the associations' own equality.
            assocations = assocations.Distinct().ToList();

            //Filter root items to be requested items
            var rootItems = new List<FileDataNode>();
            // A requested file that sits below another loaded file is not a root itself. With A→B
            // and both requested, GetRootNodes(B) climbs to A, so B appears only under A.
            foreach (var request in requestedFiles)
            {
                rootItems.AddRange(GetRootNodes(assocations, request));
            }

            var rootNodes = ListToHashSet(rootItems);

            var roots = new List<TreeItemNode>();
            foreach (var rootNode in from x in rootNodes
                                     orderby x.DisplayName
                                     select x)
            {
                var node = new TreeItemNode(rootNode);
                roots.Add(node);
                BuildTreeItemNode(assocations, node);
            }

            //Create a hash set of file data nodes
            var allFileDataNodes = AssociationToList(assocations, requestedFiles);
            //Set share status
            if (includeChildren)
            {
                // Every gathered file is enabled and listed: requested files, all descendants and
                // any loaded ancestors. IsEnabled still reads false where AllowSelect is false.
                for(int i = 0; i < allFileDataNodes.Count; ++i)
                {
                    allFileDataNodes[i].IsEnabled = true;
                    allFiles.Add(allFileDataNodes[i]);
                }
            }
            else
            {
                // This runs after BuildTreeItemNode has checked every selectable child, so it
                // overrides that step. Only requested files stay enabled and checked, and only
                // they reach allFiles and the list and folder views.
                for (int i = 0; i < allFileDataNodes.Count; ++i)
                {
                    bool requestedFile = requestedFiles.Contains(allFileDataNodes[i]);
                    allFileDataNodes[i].IsEnabled = requestedFile;
                    if (allFileDataNodes[i].AllowSelect)
                    {
                        // set checked 
                        allFileDataNodes[i].IsSelected = requestedFile;
                    }
                }
                allFiles.AddRange(requestedFiles);
            }
            return roots;
        }

        /// <summary>
        /// Recurses one level per call until no new children appear. With A→B, B→C and {A}
        /// requested, the first call finds [A→B], the next finds [B→C], and the last finds none,
        /// giving [A→B, B→C].
        /// </summary>
        private List<IFileDataNodeAssociation> LoadChildAssociations(IFileDataNodeTree graph, HashSet<FileDataNode> requestedFiles)
        {
            var associations = graph.Associations.Where(x => requestedFiles.Contains(x.Parent)).ToList();
            var childNodes = new HashSet<FileDataNode>(associations.Select(n => n.Child));
            if (childNodes.Count > 0)
            {
                associations.AddRange(LoadChildAssociations(graph, childNodes));
            }
            return associations;
        }

        /// <summary>
        /// When topLevel is true only direct parents are returned; otherwise it keeps climbing and
        /// passes false on the deeper calls.
        /// </summary>
        private List<IFileDataNodeAssociation> LoadParentAssociations(IFileDataNodeTree graph, HashSet<FileDataNode> requestedFiles, bool topLevel)
        {
            var associations = graph.Associations.Where(x => requestedFiles.Contains(x.Child)).ToList();
            var parentNodes = new HashSet<FileDataNode>(associations.Select(n => n.Parent));
            if (parentNodes.Count > 0 && !topLevel)
            {
                associations.AddRange(LoadParentAssociations(graph, parentNodes, false));
            }
            return associations;
        }

        /// <summary>
        /// A node with no parent association is its own root; otherwise its roots are the union of
        /// its parents' roots. With A→B and C→B, GetRootNodes(B) gives {A, C}.
        /// </summary>
        private HashSet<FileDataNode> GetRootNodes(List<IFileDataNodeAssociation> associations, FileDataNode node)
        {
            var parents = associations.Where(n => n.Child == node);
            if (!parents.Any()) return new HashSet<FileDataNode>() { node };

            var roots = new List<FileDataNode>();
            foreach (var association in parents)
            {
                roots.AddRange(GetRootNodes(associations, association.Parent));
            }
            return ListToHashSet(roots);
        }

        private HashSet<FileDataNode> ListToHashSet(List<FileDataNode> list)
        {
            var hashset = new HashSet<FileDataNode>();
            foreach (var item in list)
            {
                hashset.Add(item);
            }
            return hashset;
        }

        /// <summary>
        /// Collects the requested files plus both ends of every association, without repeats by Id;
        /// the list order follows the HashSet.
        /// </summary>
        private List<FileDataNode> AssociationToList(List<IFileDataNodeAssociation> associations, HashSet<FileDataNode> requestedFiles)
        {
            var hashset = new HashSet<FileDataNode>();
            foreach (var request in requestedFiles) { hashset.Add(request); }
            foreach (var association in associations)
            {
                hashset.Add(association.Parent);
                hashset.Add(association.Child);
            }
            return hashset.ToList();
        }

        /// <summary>
        /// Builds children depth-first, sorted by DisplayName. A file reached through two parents
        /// gets a separate TreeItemNode under each.
        /// </summary>
        private void BuildTreeItemNode(List<IFileDataNodeAssociation> associations, TreeItemNode parent)
        {
            foreach (var association in from n in associations
                                        where n.Parent == parent.Data
                                        orderby n.Child.DisplayName
                                        select n)
            {
                var child = new TreeItemNode(association.Child);

                // Data is typed as ItemDataNode, so folder nodes are skipped by this cast.
                var f = child.Data as FileDataNode;
                if (f != null && f.AllowSelect)
                    f.IsSelected = true; // include child

                parent.Items.Add(child);

                BuildTreeItemNode(associations, child);
            }
        }
    }
}
