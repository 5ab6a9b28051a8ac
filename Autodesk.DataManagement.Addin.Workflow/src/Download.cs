/*
 * Downloads the files named by an IDownloadDataProvider, with their child files, and can check
 * files out as part of the same run. Run expands the requested list with children, reads each
 * file's vault status, and then decides for each file whether its local copy may be replaced.
 * Files that will be replaced are sent to one batch Download call. Files that are kept may still
 * be checked out where they are. Run depends on four lists staying aligned by index: the local
 * files, their statuses, their remote versions and the overwrite flags. The result holds statuses
 * only for processed files that were in the provider's original list.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public class Download : Framework.Currency.Workflow
    {
        protected override Result Run()
        {
            var provider = DownloadDataProvider;
            // A missing provider is an error, but a provider with no file list, or an empty one,
            // counts as success with nothing done.
            if (provider is null)
                return new Result(ExitCode.ERROR, null, null);

            if (provider.FileList is null)
                return new Result(ExitCode.SUCCESS, null, null);

            var filesToBeDownloaded = provider.FileList.Item1;
            var requestedFiles = provider.FileList.Item2;
            if (filesToBeDownloaded is null || filesToBeDownloaded.Count is 0)
                return new Result(ExitCode.SUCCESS, null, null);

            var mergedList = GetAndMergeWithChildrenFileList(requestedFiles, filesToBeDownloaded);
            var filesToBeDownloadedAndChildren = mergedList.Item1;
            var requestedFilesIncludingChildren = mergedList.Item2;

            // This lookup is built from the provider's original list, taken before the merge.
            // Children added by the merge are therefore left out of the returned ProcessedFiles.
            var requestedFilesLookup = new System.Collections.Generic.HashSet<IFile>(filesToBeDownloaded);

            // Statuses are read by index against the merged list, so the returned list must match
            // it position for position.
            var fileStatusList = DataController.GetFileStatus(filesToBeDownloadedAndChildren, suppressErrors: true);

            List<bool> isFileToBeOverwritten;
            DetermineFilesToBeOverwritten(
                filesToBeDownloadedAndChildren,
                fileStatusList,
                requestedFilesIncludingChildren,
                out isFileToBeOverwritten);

            IList<IFile> checkedOutFiles = null;
            // The using block disposes the reloader on every exit, including the early returns
            // inside it.
            using (var reloader = new FileReloader(AppConnector))
            {
                var count = filesToBeDownloadedAndChildren.Count;
                var files = new List<Tuple<IFile, DownloadParam>>(count);
                try
                {
                    for (int i = 0; i < count; ++i)
                    {
                        var currentFile = filesToBeDownloadedAndChildren[i];
                        try
                        {
                            // A file whose local copy is kept is not downloaded. It is only
                            // checked out in place, and only if CreateParam asks for a check-out
                            // and a fresh status allows one.
                            if (!isFileToBeOverwritten[i])
                            {
                                var downloadParam = CreateParam(currentFile, null);
                                if (downloadParam.CheckOut)
                                {
                                    if (DataController.GetFileStatus(currentFile, suppressErrors: true).CanParticipateCheckOut)
                                    {
                                        var checkOutResult = DataController.CheckOut(currentFile);
                                        // A failed check-out is logged and the loop moves on to
                                        // the next file. On success the file is made writable in
                                        // the host application.
                                        if (!checkOutResult)
                                            MessageLog.Add(currentFile, checkOutResult.Message);
                                        else
                                            AppConnector?.MakeWritable(currentFile);
                                    }
                                }
                            }
                            else
                            {
                                // The file is unlocked in the host before it is queued, so the
                                // download can replace it.
                                reloader?.Unlock(currentFile);
                                var requestedFile = requestedFilesIncludingChildren[i];
                                var downloadParam = CreateParam(currentFile, requestedFile);
                                files.Add(Tuple.Create(currentFile, downloadParam));
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception is logged against its file, and the loop continues.
                            // That file is then neither checked out nor queued.
                            MessageLog.Add(currentFile, new Error(ex));
                        }
                    }

                    // The batch call still runs when no file was queued.
                    var result = DataController.Download(files, true);
                    if (!result)
                    {
                        if (result.Message != null)
                        {
                            MessageLog.Add(result.Message);
                        }
                        // On failure the download's code, message, exception and error code are
                        // passed through, and no ProcessedFiles are set.
                        return new Result(result.Code, result.Message, result.Exception, result.ErrorCode);
                    }

                    checkedOutFiles = result.ProcessedFiles
                        .Where(t => requestedFilesLookup.Contains(t.File))
                        .Select(t => t.File)
                        .ToList();
                }
                catch (Exception ex)
                {
                    // Any exception from the batch or from filtering ends Run with an error result
                    // that holds an empty ProcessedFiles list.
                    return new Result(ex)
                    {
                        ProcessedFiles = new List<IFileStatus>()
                    };
                }
            }

            // Control only reaches here after checkedOutFiles has been assigned, because every
            // other path inside the block returns.
            return new Result(true)
            {
                ProcessedFiles = DataController.GetFileStatus(checkedOutFiles, suppressErrors: true)
            };
        }

        /// <summary>
        /// The as cast yields null when the provider does not implement the interface. Run checks
        /// for that before any other member dereferences this property.
        /// </summary>
        private IDownloadDataProvider DownloadDataProvider => DataProvider as IDownloadDataProvider;

        // IList<IRemoteFileVersion> requestedFiles : files (ie assembly, part, etc.) requested to download
        // IList<IFile> filesToBeDownloaded : Parent's children files (ie parts of an assembly, childrens of files) or direct file that's requested to download
        private Tuple<IList<IFile>, IList<IRemoteFileVersion>> GetAndMergeWithChildrenFileList(IList<IRemoteFileVersion> rootRequestedFiles, IList<IFile> rootFilesToBeDownloaded)
        {
            IList<IFile> filesToBeDownloaded = null;
            IList<IRemoteFileVersion> requestedFiles = null;

            IList<IList<IRemoteFileVersion>> allChildrenFiles = null;

            // Options.IsLatest chooses between latest children and revision children.
            // ReleaseBiased is passed through in both cases.
            if (DownloadDataProvider.Options.IsLatest)
            {
                allChildrenFiles = DataController.GetLatestChildren(rootRequestedFiles, DownloadDataProvider.Options.ReleaseBiased);
            }
            else
            {
                allChildrenFiles = DataController.GetRevisionChildren(rootRequestedFiles, DownloadDataProvider.Options.ReleaseBiased);
            }

            // When children are found, both lists are rebuilt from remote versions, and
            // rootFilesToBeDownloaded is ignored. When none are found, the root lists are returned
            // unchanged.
            if (allChildrenFiles is not null && allChildrenFiles.Count > 0)
            {
                filesToBeDownloaded = new List<IFile>();
                requestedFiles = new List<IRemoteFileVersion>();

                // Files are deduplicated by MasterId, ignoring case, and the first occurrence
                // wins. Roots are added before children, so a file that is both requested and a
                // child keeps its place as a root.
                var addedChildren = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var addChildrenFileToList = new Action<IList<IRemoteFileVersion>>(remoteFileList =>
                {
                    foreach (var remoteFile in remoteFileList)
                    {
                        // The MasterId is marked as seen before the cloaked check, so each cloaked
                        // file produces only one warning. For example, roots [A] with child lists
                        // [[B, C], [B]] and B cloaked give [A, C] and one warning.
                        if (addedChildren.Add(remoteFile.MasterId))
                        {
                            if (remoteFile.Cloaked)
                            {
                                MessageLog.Add(new Warning(Resource.ErrNoAccessToVaultedFile));
                            }
                            else
                            {
                                var localPath = DataController.ComputeLocalPath(remoteFile);
                                // A version with no computable local path is dropped from both
                                // lists, which keeps the lists aligned.
                                if (!string.IsNullOrEmpty(localPath))
                                {
                                    filesToBeDownloaded.Add(new Framework.Services.File(localPath));
                                    requestedFiles.Add(remoteFile);
                                }
                            }
                        }
                    }
                });

                addChildrenFileToList(rootRequestedFiles);

                foreach (IList<IRemoteFileVersion> childList in allChildrenFiles)
                {
                    addChildrenFileToList(childList);
                }
            }
            else
            {
                filesToBeDownloaded = rootFilesToBeDownloaded;
                requestedFiles = rootRequestedFiles;
            }

            return Tuple.Create<IList<IFile>, IList<IRemoteFileVersion>>(filesToBeDownloaded, requestedFiles);
        }

        private DownloadParam CreateParam(IFile file, IRemoteFileVersion requestedFile)
        {
            bool checkOut = false;
            var dataProvider = DownloadDataProvider;
            // With CheckOut, only files in the provider's original list are checked out, and
            // merged children are not. CheckOutAll checks out every file. Any other action checks
            // out none.
            if (dataProvider.Options.Action == DownloadOptions.Actions.CheckOut)
            {
                checkOut = dataProvider.FileList.Item1.Where(p => p.Equals(file)).Count() > 0;
            }
            else if (dataProvider.Options.Action == DownloadOptions.Actions.CheckOutAll)
            {
                checkOut = true;
            }

            return new DownloadParam(checkOut, requestedFile);
        }
        private void DetermineFilesToBeOverwritten(IList<IFile> filesToBeDownloaded,
            IList<IFileStatus> fileStatusList,
            IList<IRemoteFileVersion> requestedFiles,
            out List<bool> result)
        {
            var count = filesToBeDownloaded.Count;
            // Every file starts out marked for overwrite. The loop clears a flag or records the
            // index in a list for a later provider question.
            var overwriteStatus = Enumerable.Repeat(true, count).ToList();
            var undoCoFiles = new List<int>();
            var skipUnmodifiedRenamedFiles = new List<int>();
            var overwriteUnsavedFiles = new List<int>();
            var flippedRemoteToLocalFiles = new List<int>();
            for (int index = 0; index < filesToBeDownloaded.Count; ++index)
            {
                var file = filesToBeDownloaded[index];
                var remote = fileStatusList[index];
                var local = requestedFiles[index];
                // A version that is not on site is recorded so the provider can approve
                // downloading it from the remote server.
                if (!local.OnSite)
                {
                    flippedRemoteToLocalFiles.Add(index);
                }

                if (CheckAndLogIfFileIsNotEligibleForOperation(file, remote))
                {
                    overwriteStatus[index] = false;
                }
                else if (file.Exists && !remote.IsLocalUnknown)
                {
                    var isSameVersion = remote.IsSameVersion(local);
                    // When the host reports unsaved changes, that check takes priority over the
                    // version comparison.
                    if (AppConnector is not null && !AppConnector.IsFileSaved(file))
                    {
                        overwriteUnsavedFiles.Add(index);
                    }
                    else if (!isSameVersion)
                    {
                        if (remote.CanParticipateUndoCheckOut)
                        {
                            undoCoFiles.Add(index);
                        }
                        else if (remote.IsLocalModified)
                        {
                            skipUnmodifiedRenamedFiles.Add(index);
                        }
                    }
                    else if (remote.IsLocalModified)
                    {
                        overwriteStatus[index] = false;
                    }
                }
            }
            var dataProvider = DownloadDataProvider;
            // Each list is its own instance, so the reference-equality keys never collide, even
            // when several lists are empty.
            var pairsToReevaluate = new Dictionary<List<int>, Func<IFile, bool>>()
            {
                { undoCoFiles, dataProvider.CanOverwriteCheckedOutFiles },
                { skipUnmodifiedRenamedFiles, dataProvider.CanOverwriteNewerFiles },
                { overwriteUnsavedFiles, dataProvider.CanOverwriteUnsavedFiles },
                { flippedRemoteToLocalFiles, dataProvider.CanDownloadFromRemoteServer }
            };

            foreach (var key in pairsToReevaluate.Keys)
            {
                var testFunc = pairsToReevaluate[key];
                for (int i = 0; i < key.Count; ++i)
                {
                    int index = key[i];
                    // Once a callback returns false for an index, no later callback is asked about
                    // it. An index can sit both in the remote-server list and in another list.
                    if (overwriteStatus[index])
                    {
                        overwriteStatus[index] = testFunc(filesToBeDownloaded[index]);
                    }
                }
            }

            result = overwriteStatus;
        }
        /// <summary>
        /// Returns true, after logging the reason, when the file cannot take part. That happens
        /// when it has no vault entry or when its local copy cannot be overwritten.
        /// </summary>
        private bool CheckAndLogIfFileIsNotEligibleForOperation(IFile file, IFileStatus fileStatus)
        {
            if (!fileStatus.Exists)
            {
                MessageLog.Add(file, new Error(Resource.ErrNonVaultedFile));
                return true;
            }
            else if (!fileStatus.CanLocalBeOverwritten)
            {
                MessageLog.Add(file, new Error(Resource.ErrNoAccessToLocalFile));
                return true;
            }
            return false;
        }
    }
}
