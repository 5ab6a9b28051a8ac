using System;
using System.ComponentModel;
using System.Collections.Generic;

using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
    /// <summary>
    /// A class for checkout
    /// </summary>
    public class CheckOut : Reserve
    {
        /// <summary>
        /// Checks whether the file is checked out or not.
        /// This client API has an issue which this returns false if the file is not the latest.
        /// Issue#220957
        /// </summary>
        /// <param name="status">The file status</param>
        protected bool IsCheckedOut(IFileStatus status)
        {
            // Stands in for a checked-out flag; a false result just leads to another checkout
            // call.
            return status != null && status.Exists && status.CanParticipateCheckIn;
        }

        /// <summary>
        /// Check out the specified file in the client
        /// </summary>
        /// <param name="file">The file to perform the operation on</param>
        protected override Result InvokeController(IFile file)
        {
            Result result = DataController.CheckOut(file);

            // The file is made writable only after the vault checkout succeeds, so a failed
            // checkout leaves it read-only.
            if (result && AppConnector != null)
            {
                AppConnector?.MakeWritable(file);
            }

            return result;
        }

        /// <summary>
        /// Check whether the file can participate the operation
        /// </summary>
        /// <param name="status">The file to determine its participation eligiblity</param>
        protected override bool CanParticipate(IFileStatus status)
        {
            return status.CanParticipateCheckOut;
        }

        protected override string ProgressTitle => Resource.CheckOutProgressTitle;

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

                ProgressControl progress = args.Item1;

                CheckOutOptions options = args.Item2 as CheckOutOptions;
                HashSet<IFile> selected = options.SelectedFiles;

                // do it in batch
                int total = selected.Count; 
                progress.TotalSteps = total;
                int count = 0;
                foreach (IFile file in selected)
                {
                    // The progress control works out the percent from the step count; the text
                    // reads "2 of 3" before the second file.
                    if (!progress.Step(Resource.CheckOutProgressTitle,
                        Resource.CheckOutProgressText1, 
                        string.Format(Resource.CheckOutProgressText2, count+1, total), file.FullPathName))
                    {
                        // Stopping at the progress prompt returns cancel, leaving files already
                        // handled as they are.
                        e.Result = new Result(ExitCode.Cancel);
                        return;
                    }

                    try
                    {
                        Result result = new Result(true);

                        // Files already checked out are not checked out again but still become
                        // writable and get fresh properties.
                        IFileStatus status = DataController.GetFileStatus(file, true, null);
                        if (!IsCheckedOut(status))
                        {
                            result = DataController.CheckOut(file, options.Comment);
                            // Status is read again after checkout so the property lookup uses the
                            // new remote file.
                            status = DataController.GetFileStatus(file, true, null);
                        }

                        if (result && AppConnector != null)
                        {
                            AppConnector.MakeWritable(file);

                            var dataProvider = DataProvider as ICheckOutDataProvider;

                            if (dataProvider != null && dataProvider.CanUpdateProperties(file))
                            {
                                IList<string> uniqueIds = AppConnector.GetComponentUniqueIds(file);
                                IDictionary<string, IEnumerable<ComponentProperty>> properties =
                                    DataController.GetComponentProperties(status.RemoteFile, uniqueIds);

                                AppConnector.UpdateProperties(file, properties);
                            }
                        }
                        else
                        {
                            MessageLog.Add(file, result.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing file is logged and the loop moves on to the rest.
                        MessageLog.Add(file,new Error(ex));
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
