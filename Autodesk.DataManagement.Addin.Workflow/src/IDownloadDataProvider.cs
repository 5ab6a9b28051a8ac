/*
 * Gives a download workflow its files paired with remote versions, its options, and per-file
 * permission checks for each overwrite case and for remote download.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public interface IDownloadDataProvider : IDataProvider
    {
        /// <summary>
        /// Item1 holds files and Item2 remote versions; nothing here ties their lengths together.
        /// </summary>
        System.Tuple<IList<IFile>, IList<IRemoteFileVersion>> FileList { get; }

        DownloadOptions Options { get; }

        bool CanOverwriteOlderFiles(IFile file);

        bool CanOverwriteNewerFiles(IFile file);

        bool CanOverwriteUnsavedFiles(IFile file);

        bool CanOverwriteCheckedOutFiles(IFile file);

        bool CanDownloadFromRemoteServer(IFile file);
    }
}
