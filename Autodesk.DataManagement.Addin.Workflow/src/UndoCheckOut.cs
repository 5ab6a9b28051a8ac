using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
    /// <summary>
    /// A class for Undo checkout
    /// </summary>
    public class UndoCheckOut : Reserve
    {
        /// <summary>
        /// Invoke the undo checkout action
        /// </summary>
        /// <param name="file">The target file</param>
        protected override Result InvokeController(IFile file)
        {
            Result result = DataController.UndoCheckOut(file);

            if (result)
            {
                // The file goes read-only only after the vault undo succeeds.
                AppConnector?.MakeReadOnly(file);
            }

            return result;
        }

        /// <summary>
        /// Determines whether it can participate in this operation
        /// </summary>
        /// <param name="status">The file status</param>
        /// <returns>True to participate the operation</returns>
        protected override bool CanParticipate(IFileStatus status)
        {
            return status.CanParticipateUndoCheckOut;
        }

        protected override string ProgressTitle => Resource.UndoCheckOutProgressTitle;

        /// <summary>
        /// Perform the operation
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The work arguments</param>
        protected override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var args = e.Argument as Tuple<ProgressControl, object>;

                ProgressControl progress = args?.Item1;
                UndoCheckOutOptions options = args?.Item2 as UndoCheckOutOptions;
                // A missing progress control or wrong options type ends the work with an argument
                // error instead of a null dereference.
                if (progress == null || options == null)
                {
                    e.Result = new Result(new ArgumentException());
                    return;
                }

                // Statuses are fetched in one batch up front, so the loop length follows the
                // returned list, not the selection.
                IList<IFileStatus> statuses = DataController.GetFileStatus(options.SelectedFiles.ToList(), true, null);

                // do it in batch
                int total = statuses.Count;
                progress.TotalSteps = total;
                int count = 0;
                foreach (IFileStatus status in statuses)
                {
                    // The same progress texts as checkout.
                    if (!progress.Step(Resource.UndoCheckOutProgressTitle,
                        Resource.UndoCheckOutProgressText1,
                        string.Format(Resource.UndoCheckOutProgressText2, count + 1, total), status.FullPathName))
                    {
                        e.Result = new Result(ExitCode.Cancel);
                        return;
                    }

                    try
                    {
                        PerformAction(status);
                    }
                    catch (Exception ex)
                    {
                        // A throw from one file is logged against that file and the rest still
                        // run.
                        MessageLog.Add(status.File, new Error(ex));
                    }

                    count++;
                }
                
                // set progress to the end step
                progress.StepToEnd();

                // return result                 
                e.Result = new Result(true);
            }
            catch (Exception ex)
            {
                e.Result = new Result(ex);
            }
        }
    }
}
