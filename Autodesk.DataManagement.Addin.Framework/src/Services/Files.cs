/*
 * Models local files and the parent-child links between them. File reads its path parts, size,
 * times and a content checksum from disk at each access, and treats paths as equal when they match
 * ignoring case. Association pairs two files with link data. DependencyGraph keeps node and edge
 * lists whose node set follows edge additions and removals. FileAssociationGraph exposes it with
 * files as nodes and associations as edges, so node and pair lookups use File's path equality.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    /// <summary>
    /// A file on the local disk, read each time it is asked. Two files are equal when their full
    /// paths are, ignoring case; the checksum is taken over the content (0 when there is none).
    /// </summary>
    public class File : IFile
    {
        public File(string fullPathName)
        {
            FullPathName = fullPathName;
        }

        /// <summary>
        /// Must not be null, because equality and hashing call methods on it; changing it while the
        /// file sits in a hash set loses it there.
        /// </summary>
        public string FullPathName { get; set; }
        public string Path => System.IO.Path.GetDirectoryName(FullPathName);
        public string Name => System.IO.Path.GetFileName(FullPathName);
        public bool Exists => System.IO.File.Exists(FullPathName);
        public long Size => Exists ? new FileInfo(FullPathName).Length : 0;
        public DateTime CreateTime => System.IO.File.GetCreationTime(FullPathName);
        public DateTime LastModifiedTime => System.IO.File.GetLastWriteTime(FullPathName);

        public int Checksum
        {
            get
            {
                // An existing empty file gives the offset basis cast to int, -2128831035, because
                // the loop never runs; only a missing file gives 0.
                if (!Exists)
                    return 0;
                // FNV-1a over the bytes: the same content gives the same number on every run.
                unchecked
                {
                    int hash = (int)2166136261;
                    // Reads the whole file into memory on each access.
                    foreach (var b in System.IO.File.ReadAllBytes(FullPathName))
                        hash = (hash ^ b) * 16777619;
                    return hash;
                }
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFile);
        }

        public bool Equals(IFile f)
        {
            return f != null && FullPathName.Equals(f.FullPathName, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Lower-cases with the invariant culture, so paths that differ only in case, which
            // Equals treats as equal, hash alike.
            return FullPathName.ToLower(CultureInfo.InvariantCulture).GetHashCode();
        }

        public override string ToString()
        {
            return FullPathName;
        }
    }

    public class Association : IAssociation
    {
        /// <summary>
        /// Defaults to no source and a Dependency association.
        /// </summary>
        public Association(IFile parent, IFile child, string refId)
            : this(parent, child, refId, null, AssociationType.Dependency)
        {
        }

        public Association(IFile parent, IFile child, string refId, string source, AssociationType type)
        {
            Parent = parent;
            Child = child;
            Data = new AssociationData(type) { RefId = refId, Source = source };
        }

        public IFile Parent { get; private set; }
        public IFile Child { get; private set; }
        public AssociationData Data { get; private set; }
    }

    /// <summary>
    /// Nodes from one root and the edges between them. A node may sit under several parents; each
    /// parent-child pair holds one edge.
    /// </summary>
    public class DependencyGraph<TNode, TEdge>
    {
        private readonly List<TNode> _nodes = new List<TNode>();
        private readonly List<Tuple<TNode, TNode, TEdge>> _edges = new List<Tuple<TNode, TNode, TEdge>>();

        public DependencyGraph(TNode root)
        {
            Root = root;
            _nodes.Add(root);
        }

        public TNode Root { get; private set; }

        public IEnumerable<TNode> Nodes => _nodes;

        /// <summary>False when the parent already has this child.</summary>
        public bool AddChild(TNode parent, TNode child, TEdge edge)
        {
            // Pairs are matched with Equals, so for files a second link between the same two paths
            // is refused, whatever its data.
            if (_edges.Any(e => e.Item1.Equals(parent) && e.Item2.Equals(child)))
                return false;
            // The parent need not be in the graph yet; both ends are added, each only once.
            foreach (var node in new[] { parent, child })
                if (!_nodes.Contains(node))
                    _nodes.Add(node);
            _edges.Add(Tuple.Create(parent, child, edge));
            return true;
        }

        /// <summary>Removes the edge; nodes left with no edge and not the root go too.</summary>
        protected bool RemoveEdge(Func<Tuple<TNode, TNode, TEdge>, bool> match)
        {
            // Only the first matching edge is removed.
            var edge = _edges.FirstOrDefault(match);
            if (edge == null)
                return false;
            _edges.Remove(edge);
            // Example: with edges A to B, A to C and B to C, removing A to C keeps C because B to
            // C remains. Removing A to B keeps B for B to C, even though nothing then links B to
            // the root.
            foreach (var node in new[] { edge.Item1, edge.Item2 })
                if (!node.Equals(Root) && !_edges.Any(e => e.Item1.Equals(node) || e.Item2.Equals(node)))
                    _nodes.Remove(node);
            return true;
        }

        /// <summary>
        /// Lazy views over the live edge list; changing the graph while enumerating them throws
        /// InvalidOperationException.
        /// </summary>
        protected IEnumerable<TEdge> Edges => _edges.Select(e => e.Item3);

        protected IEnumerable<TEdge> EdgesFrom(TNode parent) => _edges.Where(e => e.Item1.Equals(parent)).Select(e => e.Item3);
    }

    public class FileAssociationGraph : DependencyGraph<IFile, IAssociation>, IFileAssociationGraph
    {
        public FileAssociationGraph(IFile root) : base(root)
        {
        }

        public IEnumerable<IFile> Files => Nodes;

        public IEnumerable<IAssociation> Associations => Edges;

        public IEnumerable<IAssociation> GetChildren(IFile parent) => EdgesFrom(parent);

        public bool Add(IAssociation association) => AddChild(association.Parent, association.Child, association);

        /// <summary>
        /// == on the interface compares references, so only the instance that was added matches,
        /// not an Association with the same parent and child.
        /// </summary>
        public bool Remove(IAssociation association) => RemoveEdge(e => e.Item3 == association);
    }
}
