/*
 * Represents a folder root and tests paths against it or strips it from them. Comparisons ignore
 * case, and either a backslash or a slash is accepted right after the root.
 */
using System;
using System.IO;
using System.Linq;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public class FolderCone
    {
        public FolderCone(string root) : this(root, Path.DirectorySeparatorChar)
        {
        }

        public FolderCone(string root, char separator)
        {
            Separator = separator;
            // A trailing separator is trimmed unless the root is a path root. For example,
            // "C:\Work\" becomes "C:\Work", while "C:\" is kept as it is.
            if (root.LastIndexOf(separator) == (root.Length - 1) && 
                !root.Equals(Path.GetPathRoot(root), StringComparison.InvariantCultureIgnoreCase))
            {
                Root = root.TrimEnd(Separator);
            }
            else
            {
                Root = root;
            }
        }

        public string RelativeToRoot(string path)
        {
            return GetPathUnderParent(path, Root);
        }

        public bool IsParentOf(string path)
        {
            return IsPathBelow(path, Root);
        }

        /// <summary>
        /// Returns "" when child equals parent, the remainder with its leading separator when child
        /// lies below parent, and null otherwise. For parent "C:\" and child "C:\a", cutting at
        /// parent.Length - 1 keeps the separator and gives "\a". For parent "C:\Work", the child
        /// "C:\Work\a.txt" gives "\a.txt", while "C:\Workshop" gives null because a separator must
        /// follow the parent.
        /// </summary>
        public static string GetPathUnderParent(string child, string parent)
        {
            string[] separators = new string[] { "\\", "/" };

            if (child.Equals(parent, StringComparison.InvariantCultureIgnoreCase))
            {
                return String.Empty;
            }
            else if (separators.Any((separator) => parent.EndsWith(separator)))
            {
                if (child.StartsWith(parent, StringComparison.InvariantCultureIgnoreCase))
                {
                    return child.Substring(parent.Length - 1);
                }
            }
            else if (separators.Any((separator) => child.StartsWith(parent + separator, StringComparison.InvariantCultureIgnoreCase)))
            {
                return child.Substring(parent.Length);
            }
            return null;
        }

        public static bool IsPathBelow(string child, string parent)
        {
            return (GetPathUnderParent(child, parent) != null);
        }

        public string Root { get; private set; }
        public char Separator { get; private set; }
    }
}
