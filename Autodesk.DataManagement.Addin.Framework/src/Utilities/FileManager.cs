/*
 * Copies and deletes files described by IFile, first setting the target's attributes to Normal so
 * that read-only targets can be overwritten or removed.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Connectivity.Common.Windows;
using System.IO;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public class FileManager
    {
        /// <summary>
        /// An existing destination with the same checksum is left untouched. Otherwise its
        /// attributes are reset, the destination folder is created if needed, and the source is
        /// copied over it.
        /// </summary>
        public static void Copy(IFile source, IFile dest) {
            if (dest.Exists)
            {
                if (dest.Checksum != source.Checksum)
                    File.SetAttributes(dest.FullPathName, FileAttributes.Normal);
                else
                    return; // no need to copy an identical file
            }
            if (!Directory.Exists(dest.Path))
                Directory.CreateDirectory(dest.Path);
            File.Copy(source.FullPathName, dest.FullPathName, true);
        }

        public static void Copy(IFile source, string destFullPathName) {
            Copy(source, new Services.File(destFullPathName));
        }

        /// <summary>
        /// A missing file is ignored rather than reported.
        /// </summary>
        public static void Delete(IFile file) {
            var fullPathName = file.FullPathName;
            if (!File.Exists(fullPathName))
                return;
            File.SetAttributes(fullPathName, FileAttributes.Normal);
            File.Delete(fullPathName);
        }

        public static void Delete(string fullPathName) {
            Delete(new Services.File(fullPathName));
        }

        public static string GetNormalizedPath(string fullPathName) {
            return NormalizedPath.GetNormalizedPath(fullPathName);
        }
    }
}
