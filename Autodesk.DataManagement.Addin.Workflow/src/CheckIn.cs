/*
 * Runs the check-in command for the file open in the host application. It makes sure the file is
 * saved and builds an association graph of its references. It then validates remote and local
 * status, picks a destination root and asks the data provider for options. Finally it performs the
 * check-in and tidies up the working copy. A CheckInDataSet carries the graph and per-file data
 * through these steps, so the order matters: options are initialized before the data set is built,
 * validation comes before the destination is set, and SetOptions runs before PerformCheckIn. If
 * the check-in throws after the host was relocated, the file is reopened before the exception is
 * rethrown.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
	public class CheckIn : Framework.Currency.Workflow
	{
		public override string Name
		{
			get { return Resource.CmdNameCheckIn; }
		}

		protected override Result Run()
		{
			// With no connector there is no active file, so this reports the same no-file error as
			// a missing host.
			if (AppConnector == null)
			{
				return new Result(ExitCode.Cancel, new LocalError(Resource.ErrCheckInNoFile));
			}

			var file = AppConnector.GetActiveHost();
			if (file == null)
			{
				return new Result(ExitCode.Cancel, new LocalError(Resource.ErrCheckInNoFile));
			}

			var dataProvider = DataProvider as ICheckInDataProvider;
			// An unsaved file is saved only when the provider allows it; otherwise the command
			// ends quietly with Success and nothing is checked in.
			if (!AppConnector.IsFileSaved(file))
			{
				if (dataProvider != null && dataProvider.CanSaveFile(file))
				{
                    DisplayStatusMessage(Resource.StatusBarSaveMsg);
                    Save(AppConnector, file);
				}
				else
				{
					return new Result(ExitCode.Success);
				}
			}

            DisplayStatusMessage(Resource.StatusBarGatheringRefMsg);

            // True only when the connector supplied the graph itself; the flag is passed to the
            // provider's options request.
            bool useAssociationGraph = false;
            IFileAssociationGraph graph = AppConnector.GetChildrenGraph(file);
			if (graph != null)
			{
				useAssociationGraph = true;
			}
			else
			{
				// Fallback graph holding one level of direct children under the host. Reference
				// ids are matched to children by index, so with three children child i gets
				// ids[i]; a null or empty id list gives every association a null id.
				graph = new FileAssociationGraph(file);
				var children = AppConnector.GetDirectChildren(file);
				var ids = AppConnector.GetRefIds(file, children);
				for (var i = 0; i < (children?.Count ?? 0); i++)
				{
					graph.Add(new Association(file, children[i], ids == null || ids.Count == 0 ? null : ids[i]));
				}
			}

			// Check-in options are initialized before the data set is created.
			SystemOptions.InitializeCheckInOptions();
			var dataSet = new CheckInDataSet(DataController,
                                             AppConnector,
                                             dataProvider,
                                             MessageLog,
                                             MessageHandler,
                                             graph);
			if (!dataSet.ValidateRemoteStatus())
			{
                return new Result(ExitCode.Cancel, new LocalError(Resource.ErrCheckInNoFile));
			}

            // A local failure fills the message log title and summary and returns a failed result
            // rather than a cancel.
            if (!dataSet.ValidateLocalStatus())
            {
				MessageLog.Title = Resource.ErrCheckInTitle;
				MessageLog.Summary = Resource.ErrCheckInMissingFile;

                return new Result(false);
            }

            // destination
            var destRoot = DataController.WorkingFolder;
			if (dataSet.RequireDestinationRoot)
			{
				// With a provider, its destination path is used in place of the working folder; an
				// empty destination ends the command quietly with Success.
				var destination = dataProvider == null ? destRoot : dataProvider.DestinationPath;
				if (string.IsNullOrEmpty(destination))
				{
					return new Result(ExitCode.Success);
				}
				dataSet.SetDestinationRoot(destination);
			}

			var status = dataSet.Host.SourceStatus;
			CheckInOptions options = null;
			if (dataProvider != null)
			{
				var repository = new List<IFile>();
                // Collects the destinations of the requested target files that are present in the
                // data set; if none match, or TargetFiles is null, the host's destination is used
                // instead.
                foreach (var file2option in Param.TargetFiles ?? new List<IFile>())
                {
                    if (dataSet.CheckInData.ContainsKey(file2option))
                    {
                        repository.Add(dataSet.CheckInData[file2option].Destination);
                    }
                }
                if (repository.Count == 0)
                {
                    repository.Add(dataSet.Host.Destination);
                }

                DisplayStatusMessage(string.Empty);
                options = dataProvider.GetOptions(status.CheckOutComment, useAssociationGraph, dataSet.GetFileAssociationGraph(), repository);

                // A null options object, or an empty selection, is treated as the user backing
                // out; a null SelectedFiles still goes on to check in.
                if (options == null || (options.SelectedFiles != null && options.SelectedFiles.Count == 0))
				{
					return new Result(ExitCode.Success);
				}
			}

			// Options stay null here when there is no provider.
			dataSet.SetOptions(options);

			// save current host to open later in case of an exception
			var data = dataSet.Host;
            Result result = null;
			try
			{
				result = dataSet.PerformCheckIn();
				// A failed result is returned straight away, so the working copy is neither closed
				// nor deleted.
				if (!result)
				{
					return result;
				}
			}
			catch
			{
				// Current differs from Source only after the host was relocated, so the reopen
				// happens only in that case; the exception is then rethrown unchanged.
				if (data.Current != data.Source)
				{
                    AppConnector.ReopenFile(data.Destination, data.Source.FullPathName);
				}
				throw;
			}

			try
			{
				// When the working copy stays open, either the source is reopened at the
				// destination path and the user is told whether that destination was already
				// vaulted, or only the document title is updated.
				if (!dataSet.CloseAndDeleteWorkingCopy())
				{
					// save current host to reopen
					if (data.Current != data.Destination)
					{
                        AppConnector.ReopenFile(data.Source, data.Destination.FullPathName);

                        string message = data.DestinationStatus.Exists == false ? Resource.InfoCheckInRelocateNonVaulted : Resource.InfoCheckInRelocateVaulted;
						var destination = data.Destination;
                        MessageHandler.Output(string.Format(message, destination.Name, destination.Path), Framework.Currency.Messaging.Type.Info);
					}
					else
					{
                        AppConnector.UpdateDocumentTitle(data.Destination);
                    }
				}
			}
			catch (Exception exptn)
			{
				// Errors during cleanup are attached to the successful result instead of being
				// thrown, so the completed check-in is still reported.
				result.Exception = exptn;
			}

			return result;
		}

		/// <summary>
		/// Adopts any new path returned by SaveFile; an empty return keeps the file's existing
		/// path.
		/// </summary>
		private void Save(IAppConnector app, IFile file)
		{
			var newName = app.SaveFile(file);
			if (!string.IsNullOrEmpty(newName))
			{
				file.FullPathName = newName;
			}
		}
	}
}
