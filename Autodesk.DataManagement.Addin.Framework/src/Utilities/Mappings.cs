/*
 * Translates paths between folder trees. SingleFolderMapping pairs a source FolderCone with a
 * destination FolderCone and maps in either direction by swapping them. MultiFolderMappings holds
 * an ordered list of mappings and returns the first non-empty result, so earlier additions win
 * when cones overlap.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public class SingleFolderMapping : IFolderMapping
    {
        public SingleFolderMapping(FolderCone source, FolderCone destination)
        {
            Source = source;
            Destination = destination;
        }

        public SingleFolderMapping(string localSourceCone, string localDestinationCone) :
            this(new FolderCone(localSourceCone), new FolderCone(localDestinationCone))
        {
        }

        public string MapToDestination(string sourcePath)
        {
            return Map(Source, sourcePath, Destination);
        }
        public string MapToSource(string destinationPath)
        {
            return Map(Destination, destinationPath, Source);
        }

        /// <summary>
        /// Appends the path's remainder under the source root to the destination root, then
        /// converts separators. Example: source cone "C:\Work", destination cone "/Proj" with
        /// separator '/', and path "C:\Work\a\b.txt". The remainder is "\a\b.txt", appending gives
        /// "/Proj\a\b.txt", and replacing '\' with '/' gives "/Proj/a/b.txt". A path equal to the
        /// source root maps to the destination root, and a path outside it gives null.
        /// </summary>
        public static string Map(FolderCone sourceCone, string sourcePath, FolderCone destinationCone)
        {
            string relativePath = sourceCone.RelativeToRoot(sourcePath);
            if (relativePath == null)
                return null;
            StringBuilder sb = new StringBuilder(destinationCone.Root);
            if (relativePath.Length > 0)
            {
                // Remainders normally start with a separator; this covers one that does not, so
                // the root and the remainder stay separated.
                if (!relativePath.StartsWith(sourceCone.Separator.ToString()))
                    sb.Append(destinationCone.Separator);
                sb.Append(relativePath);
            }
            // The replacement covers the whole builder, destination root included.
            sb.Replace(sourceCone.Separator, destinationCone.Separator);
            return sb.ToString();
        }

        public FolderCone Source { get; private set; }
        public FolderCone Destination { get; private set; }

    }

    public class MultiFolderMappings : IFolderMapping
    {
        public void Add(IFolderMapping mapping) {
            _mappings.Add(mapping);
        }

        public void Add(string localSourceCone, FolderCone remoteDestinationCone) {
            Add(new SingleFolderMapping(new FolderCone(localSourceCone), remoteDestinationCone));
        }

        public void Add(string localSourceCone, string localDestinationCone) {
            Add(new SingleFolderMapping(localSourceCone, localDestinationCone));
        }

        public bool Empty
        {
            get { return _mappings.Count == 0;  }
        }

        public IEnumerable<IFolderMapping> Mappings {
            get { return _mappings.AsReadOnly(); }
        }

        /// <summary>
        /// Returns null when the list is empty or when no mapping contains the path.
        /// </summary>
        public string MapToDestination(string sourcePath)
        {
            foreach (var mapping in _mappings)
            {
                var destinationPath = mapping.MapToDestination(sourcePath);
                if (!string.IsNullOrEmpty(destinationPath))
                    return destinationPath;
            }
            return null;
        }

        public string MapToSource(string destinationPath)
        {
            foreach (var mapping in _mappings)
            {
                var sourcePath = mapping.MapToSource(destinationPath);
                if (!string.IsNullOrEmpty(sourcePath))
                    return sourcePath;
            }
            return null;
        }

        private List<IFolderMapping> _mappings = new List<IFolderMapping>();
    }
}
