using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;

namespace Autodesk.DataManagement.Addin.Workflow
{
    /// <summary>
    /// A class for Reserve base
    /// </summary>
    public abstract class Reserve : Framework.Currency.Workflow
    {
        /// <summary>
        /// Invoke the checkout or undo checkout action
        /// </summary>
        /// <param name="file">The target file</param>
        protected abstract Result InvokeController(IFile file);

        /// <summary>
        /// Determines whether it can participate in this operation
        /// </summary>
        /// <param name="status">The file status</param>
        /// <returns>True to participate the operation</returns>
        protected abstract bool CanParticipate(IFileStatus status);
        
        /// <summary>
        /// Perform the operation
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The work arguments</param>
        protected abstract void DoWork(object sender, DoWorkEventArgs e);

        /// <summary>
        /// The title of the progress window
        /// </summary>
        protected abstract string ProgressTitle { get; }

        /// <summary>
        /// Runs this workflow
        /// </summary>
        protected override Result Run()
        {
            //Actually, to better align with the interactive commands, the resolving
            //of the files should be passed in by the architecture.
            //By default, we would operation on the active doc
            IFile topest = AppConnector?.GetActiveHost();

            bool isOperatedOnHost = false;
            bool hasReference = false;
            // Explicit targets win; only when none are passed does the active host document become
            // the target.
            IList<IFile> files = Param.TargetFiles;
            IFileAssociationGraph fileGraph = null;
            
            DisplayStatusMessage(Resource.StatusBarGatheringRefMsg);

            // There are 2 actions user can choose: 
            // 1. to undo check out this file only
            // 2. to undo check out the file together with file(s) referenced directly or nested.  
            //
            // Firstly, we should gather the referenced files and integrate them to form 
            // the "files" collections for in process operation 
            if (files == null || files.Count == 0)
            {
                // With no explicit targets and no active document there is nothing to resolve, so
                // the run stops before any vault call.
                if (topest == null)
                {
                    //we can't find any file to process
                    return new Result(ExitCode.InvalidParameter);
                }

                //by default, we expand the files to the direct children
                files = new[] { topest }.ToList();
                
                //we will try to include the references if the option is opened
                if (SystemOptions.SupportReferenceEdit)
                {
                    // A full graph sends the run down the options-form path; without one it falls
                    // back to direct children only and no form is shown.
                    fileGraph = AppConnector?.GetChildrenGraph(topest);
                    if (fileGraph == null)
                    {
                        //we will try get the direct children
                        IList<IFile> children = AppConnector?.GetDirectChildren(topest);
                        if (children != null)
                        {
                            (files as List<IFile>).AddRange(children);
                        }
                    }
                    else
                    {
                        hasReference = true;
                    }
                }
            }
            else
            {
                //For Rightclick menu, the topest is always in the selection, 
                //so we don't need to add it here. Plus this is ok for Revit since
                //it's already at the highest level of all selected objs
                if (SystemOptions.SupportReferenceEdit && topest != null)
                {
                    // Explicit targets already include the host, so only the graph is fetched here
                    // and nothing is added to the file list.
                    fileGraph = AppConnector?.GetChildrenGraph(topest);
                    if (fileGraph != null)
                    {
                        hasReference = true;
                    }
                }
            }
            Result res = null;
            
            // Clears the gathering message before any form or progress window appears.
            DisplayStatusMessage(string.Empty);

            if (hasReference)
            {
                //Pop up a reference manager form here for user to select
                var dataProvider = DataProvider as IReserveDataProvider;

                // Missing local files are logged and cut out of the graph but the run goes on;
                // the log's title and summary say the operation failed.
                if (!ValidateLocalStatus(fileGraph))
                {
                    //we encountered an error, its more appropriate to say inabiilty to perform
                    // checkin instead of missing file
                    MessageLog.Title = Resource.ErrCheckInTitle;
                    MessageLog.Summary = Resource.ErrCheckInMissingFile;
                }

                // A null return means the user cancelled, which ends the run with a cancel result.
                ReserveOptions options = dataProvider.GetOptions(fileGraph, files);

                if (options == null) 
                {
                    //the client doesn't specify anything to do
                    return new Result(ExitCode.Cancel);
                }
                
                // Here we must perform the reserve operation before
                // calling client UpdateProperties to avoid locking client
                var progress = new Framework.Utilities.ProgressControl();

                // The reserve work finishes inside the progress run before the title update below,
                // so the client is not locked during that update.
                res = progress.Start(ProgressTitle, DoWork, options) as Result;

                // The title changes only when the run succeeded and the host itself was among the
                // chosen files.
                isOperatedOnHost = res && 
                    topest != null &&
                    options.SelectedFiles.Any(x => x == topest);
            }
            else
            {
                // Without a graph each file is processed one by one with no progress window;
                // failures go to the message log and the overall result stays true.
                IEnumerable<IFileStatus> statuses = DataController.GetFileStatus(files, true, null);
                foreach (IFileStatus status in statuses)
                {
                    PerformAction(status);
                    
                    if (!isOperatedOnHost && status.File == topest)
                    {
                        isOperatedOnHost = true;
                    }
                }
                res = new Result(true);
            }
            
            // Only update the title if the selected file is the host itself. 
            if (isOperatedOnHost && AppConnector != null)
            {
                // A failure to refresh the title is swallowed so it never overrides the result of
                // the reserve itself.
                try
                {
                    AppConnector.UpdateDocumentTitle(topest);
                }
                catch
                { }
            }
            return res;
        }

        /// <summary>
        /// Trim out the files that do not exist locally
        /// </summary>
        /// <param name="fileGraph">The file graph</param>
        private bool ValidateLocalStatus(IFileAssociationGraph fileGraph)
        {
            var toDelete = new HashSet<IFile>();
            bool pass = true;

            // A file counts as missing when it does not exist locally; the return value is false
            // if any file is missing.
            foreach (IFile file in fileGraph.Files)
            {
                if (!file.Exists)
                {
                    MessageLog.HasKey = false;
                    MessageLog.Add(new LocalError(file.FullPathName));
                    toDelete.Add(file);
                    pass = false;
                }
            }

            if (toDelete.Count > 0)
            {
                // The matching associations are copied with ToList first, because removing from
                // the graph while enumerating it would break the enumeration.
                foreach (IAssociation assoc in 
                    fileGraph.Associations.Where(
                        t => toDelete.Contains(t.Parent) || toDelete.Contains(t.Child)).ToList())
                {
                    fileGraph.Remove(assoc);
                }
            }

            return pass;
        }

        /// <summary>
        /// Perform the action
        /// </summary>
        /// <param name="fileStatus">The file status</param>
        protected void PerformAction(IFileStatus fileStatus)
        {
            // Files the status rules out are skipped quietly; only controller failures are logged.
            if (CanParticipate(fileStatus))
            {
                Result result = InvokeController(fileStatus.File);

                if (!result)
                {
                    MessageLog.Add(fileStatus.File, result.Message);
                }
            }
        }
    }
}
