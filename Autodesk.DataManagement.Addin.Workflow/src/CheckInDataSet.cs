/*
 * Builds per-file check-in state for every file in an association graph, then relocates files,
 * checks them in and can close and delete the local working copies. The constructor wraps each
 * graph file in a CheckInData entry, marks the one that equals the app connector's active host,
 * and fetches source statuses in one batch. Callers then compute destinations
 * (RequireDestinationRoot or SetDestinationRoot) and call SetOptions, which applies the selection
 * and fetches destination statuses. PerformCheckIn runs Relocate and then CheckIn on a
 * ProgressControl worker, and CloseAndDeleteWorkingCopy runs afterwards. CheckIn walks the graph
 * depth-first from the host, so children are checked in before parents and each parent's
 * associations are rewritten to point at its children's destinations.
 */
namespace Autodesk.DataManagement.Addin.Workflow
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Framework.Currency;
    using Framework.Currency.Messaging;
    using Framework.Services.Messaging;
    using Framework.Utilities;

    using IFile = Framework.Currency.IFile;
    using File = Framework.Services.File;

    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Tuple = System.Tuple;
    using System.IO;
    using Framework.Services;
    using System.Linq;

    #endregion

    /// <summary>
    /// Keeps one CheckInData per graph file and treats the host entry specially: the host is
    /// processed first in relocation, destination computation and deletion, and it is the root of
    /// the state tree and of the check-in walk.
    /// </summary>
    internal class CheckInDataSet
    {
        readonly IDataController _dataController;
        readonly IAppConnector _appConnector;
        readonly ICheckInDataProvider _dataProvider;

        readonly ILog _messageLog;
        readonly IHandler _messagehandler;
        /// <summary>
        /// Assigned only in DoWork, and Relocate and CheckIn call Step on it, so those two methods
        /// are meant to run inside PerformCheckIn.
        /// </summary>
        ProgressControl _progressControl;

        readonly Framework.Currency.IFileAssociationGraph _referenceGraph;

        /// <summary>
        /// Keyed by the graph's own IFile objects; later lookups by association Parent and Child
        /// rely on every file reached through the graph having an entry here.
        /// </summary>
        readonly Dictionary<IFile, CheckInData> _checkInDataMap = new Dictionary<IFile, CheckInData>();
        /// <summary>
        /// Stays null when no graph file equals the active host; GetFileStateTree,
        /// GetFileAssociationGraph and CheckIn all dereference it.
        /// </summary>
        CheckInData _host;

        /// <summary>
        /// Created lazily by the CheckInData property; ReadOnlyDictionary wraps the map rather than
        /// copying it, so later changes to entries are visible through it.
        /// </summary>
        IReadOnlyDictionary<IFile, CheckInData> _readOnlyCheckInData;

        /// <summary>
        /// Set by SetDestinationRoot, and replaced by the host destination's Path whenever
        /// ComputeDestination resolves the host.
        /// </summary>
        string _destinationRoot;
        CheckInOptions _options;
        /// <summary>
        /// Becomes true only in ValidateCloseAndDelete, when the data provider agrees to delete
        /// originals; CloseAndDelete reads it.
        /// </summary>
        bool _deleteOriginal;

        #region Constructor

        public CheckInDataSet(IDataController dataCtrl,
                              IAppConnector appConnector,
                              ICheckInDataProvider dataProvider,
                              ILog msgLog,
                              IHandler msgHandler,
                              Framework.Currency.IFileAssociationGraph fileGraph)
        {
            _dataController = dataCtrl;
            _appConnector = appConnector;
            _dataProvider = dataProvider;
            _messageLog = msgLog;
            _messagehandler = msgHandler;
            _referenceGraph = fileGraph;

            foreach (var file in _referenceGraph.Files)
            {
                // Null files are never treated as host; if the graph lists the same file twice,
                // Dictionary.Add throws ArgumentException.
                bool isHost = file != null && file.Equals(appConnector.GetActiveHost());
                var currentData = new CheckInData(file, _appConnector, isHost);
                if (isHost)
                {
                    _host = currentData;
                }
                _checkInDataMap.Add(file, currentData);
            }

            // Default argument false, so this batch fills SourceStatus; destination statuses are
            // fetched later in SetOptions.
            PopulateSatus();
        }
        #endregion

        #region Collect, validates and configures


        /// <summary>
        /// Rebuilds the reference graph with each file replaced by its CreateFileImage, keeping
        /// RefId, Source and Type of every association; the root is the host image.
        /// </summary>
        public Framework.Currency.IFileAssociationGraph GetFileAssociationGraph()
        {            
            Framework.Services.FileAssociationGraph fileAssocGraph = new Framework.Services.FileAssociationGraph(CreateFileImage(_host));
            foreach (var ass in _referenceGraph.Associations)
            {
                CheckInData parentData = _checkInDataMap[ass.Parent];
                CheckInData childData = _checkInDataMap[ass.Child];

                var data = ass.Data;
                fileAssocGraph.Add(new Framework.Services.Association(CreateFileImage(parentData), CreateFileImage(childData), data.RefId, data.Source, data.Type));
            }

            return fileAssocGraph;
        }

        /// <summary>
        /// The != here compares IFile references. For example, source C:\work\b.ipt relocated to
        /// D:\root\b.ipt yields a ProxyFile reporting D:\root\b.ipt with the source's checksum and
        /// size, while an entry whose Destination is the Source object itself is returned
        /// unchanged.
        /// </summary>
        private IFile CreateFileImage(CheckInData checkInData)
        {
            if(checkInData.Destination != null && checkInData.Destination != checkInData.Source)
            {
                return new ProxyFile(checkInData.Source, checkInData.Destination);
            }
            else
            {
                return checkInData.Source;
            }
        }

        /// <summary>
        /// Reads every reached entry's Destination.Path, so destinations must be computed before
        /// this is called.
        /// </summary>
        public CheckInFileStateTree GetFileStateTree()
        {
            CheckInFileState state = CreateFileState(_host);
            CheckInFileStateTree fileStateTree = new CheckInFileStateTree(state);
            Dictionary<IFile, bool> processingStatus = new Dictionary<IFile, bool>(); //To avoid circular reference
            PopulateFileStateTreeRecursively(fileStateTree, processingStatus, _host.Source, state);
            return fileStateTree;
        }

        /// <summary>
        /// Looks the entry up again by Source, which returns the same entry passed in;
        /// CanBeExcluded is true only when the source exists, and TargetPath comes from the remote
        /// path of the destination's Path.
        /// </summary>
        private CheckInFileState CreateFileState(CheckInData data)
        {
            CheckInFileState state = new CheckInFileState(data.Source);
            CheckInData checkInData = _checkInDataMap[data.Source];
            state.CanParticipate = checkInData.SourceStatus.CanParticipateCheckIn;
            state.CanBeExcluded = checkInData.SourceStatus.Exists;
            state.TargetPath = _dataController.ComputeRemotePath(checkInData.Destination.Path);

            return state;
        }


        /// <summary>
        /// processingStatus holds three states: no key means unvisited, false means on the current
        /// recursion path, true means finished; a finished file returns at once.
        /// </summary>
        private void PopulateFileStateTreeRecursively(CheckInFileStateTree stateTree, Dictionary<IFile, bool> processingStatus, IFile parentFile, CheckInFileState parentState)
        {
            bool visited = false;
            if (processingStatus.TryGetValue(parentFile, out visited))
            {
                if (visited)
                {
                    return;
                }
            }

            processingStatus[parentFile] = false;

            foreach (var childAssoc in _referenceGraph.GetChildren(parentFile))
            {
                IFile file = childAssoc.Child;

                //Ensure to visit Parent before Children
                bool alreadyProcessed = true;
                // A child still marked false is an ancestor on the current path and is skipped,
                // which breaks cycles; for A→B→A, B is added under A and A is not added again
                // under B. A finished child is added under this parent too, but its recursive call
                // returns at once, so its subtree is not repeated.
                if (!processingStatus.TryGetValue(file, out alreadyProcessed) || alreadyProcessed)
                {
                    CheckInFileState childState = CreateFileState(_checkInDataMap[file]);
                    if (stateTree.AddChild(parentState, childState, childAssoc.Data))
                    {
                        PopulateFileStateTreeRecursively(stateTree, processingStatus, file, childState);
                    }
                }
            }

            // Marked finished only after all children, so a later parent that shares this file can
            // still list it.
            processingStatus[parentFile] = true;
        }

        public IReadOnlyDictionary<IFile, CheckInData> CheckInData
        {
            get
            {
                if (_readOnlyCheckInData == null)
                {
                    _readOnlyCheckInData = new ReadOnlyDictionary<IFile, CheckInData>(_checkInDataMap);
                }
                return _readOnlyCheckInData;
            }
        }
        public CheckInData Host
        {
            get { return _host; }
        }

        /// <summary>
        /// True as soon as one source can take part in check-in; an empty set gives false.
        /// </summary>
        public bool ValidateRemoteStatus()
        {
            foreach (var data in _checkInDataMap)
            {
                if (data.Value.SourceStatus.CanParticipateCheckIn)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not stop at the first missing source, so one LocalError is logged for each missing
        /// file before returning false.
        /// </summary>
        public bool ValidateLocalStatus()
        {
            var retVal = true;
            foreach (var data in _checkInDataMap)
            {
                var f = data.Value.Source;
                if (!f.Exists)
                {
                    _messageLog.HasKey = false;
                    _messageLog.Add(new LocalError(f.FullPathName));
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reading this property assigns destinations as a side effect; it is true when at least
        /// one file could not get a destination without a root folder.
        /// </summary>
        public bool RequireDestinationRoot
        {
            get { return !ComputeDestination(); }
        }

        /// <summary>
        /// Entries that already have a Destination keep it, so the new root only affects files
        /// still unresolved.
        /// </summary>
        public void SetDestinationRoot(string destinationRoot)
        {
            _destinationRoot = destinationRoot;
            ComputeDestination();
        }

        /// <summary>
        /// A null argument becomes default options; when SelectedFiles is null, every entry keeps
        /// its current IsSelected value.
        /// </summary>
        public void SetOptions(CheckInOptions options)
        {
            _options = options ?? new CheckInOptions();
            if (_options.SelectedFiles != null)
            {
                foreach (var file in _checkInDataMap)
                {
                    var fileData = file.Value;
                    // A file counts as selected when either its source key or its computed
                    // destination is in the selection.
                    fileData.IsSelected = _options.SelectedFiles.Contains(file.Key) || _options.SelectedFiles.Contains(fileData.Destination);
                }
            }

            // Call collect status here since now we have all the information
            // available allow us to exclude those files which are un-selected
            // from the next step which is "relocation" (which is heavily involved)
            // with network activities).
            PopulateSatus(true);

            // The option is cleared when validation fails, so CloseAndDeleteWorkingCopy later does
            // nothing; validation can ask the data provider for confirmation.
            if (_options.CloseAndDeleteWorkingCopy)
            {
                _options.CloseAndDeleteWorkingCopy = ValidateCloseAndDelete();
            }
        }
        #endregion

        #region CheckIn
        /// <summary>
        /// Validates all participating destinations first and logs each error against its source,
        /// returning a failed Result before anything is written to disk. Then it relocates the host
        /// followed by the other participating entries, and returns an ExitCode.Canceled Result if
        /// the user cancels a progress step.
        /// </summary>
        public Result Relocate()
        {
            // Here since the connectors could still be asynchronous work be done
            // we want to use our relocation dialog.
            // We will compute the destination and actual data location (between
            // original and working copy).
            var relocate = true;
            var isInvalidDestination = false;
            String destinationErrorMessage = null;
            foreach (var data in _checkInDataMap)
            {
                var fileData = data.Value;
                if (fileData.IsParticipating && !fileData.ValidateDestination(out destinationErrorMessage))
                {
                    _messageLog.Add(fileData.Source, new LocalError(destinationErrorMessage));
                    isInvalidDestination |= relocate;
                }
            }

            if (isInvalidDestination)
            {
                return new Result(false);
            }

            // Each entry, participating or not, takes exactly one Step below; the host is counted
            // once because the second loop skips it.
            _progressControl.TotalSteps = _checkInDataMap.Count;

            // Directory.Exists returns false for a null or empty path and CreateDirectory then
            // throws; DoWork turns such an exception into a Result.
            if (!System.IO.Directory.Exists(_destinationRoot))
            {
                System.IO.Directory.CreateDirectory(_destinationRoot);
            }

            if (_host != null)
            {
                if (!_progressControl.Step(Resource.CkInProgressTitle, Resource.CkInProgressRelocate, _host.Source.FullPathName, string.Empty))
                {
                    return new Result(ExitCode.Canceled);
                }
                if (_host.IsParticipating)
                {
                    _host.Relocate();
                }
            }

            foreach (var data in _checkInDataMap)
            {
                var childData = data.Value;
                if (childData == _host)
                    continue;

                if (!_progressControl.Step(Resource.CkInProgressTitle, Resource.CkInProgressRelocate, childData.Source.FullPathName, string.Empty))
                {
                    return new Result(ExitCode.Canceled);
                }

                if (childData.IsParticipating)
                {
                    childData.Relocate();
                }
            }

            _progressControl.StepToEnd();
            return new Result(true);
        }

        public Result Repath()
        {
            return new Result(true);
        }
        /// <summary>
        /// Post-order walk: the entry is set to Processing before its children are visited, so a
        /// cycle back to it finds a non-Pending state and returns true without re-entering. Returns
        /// false only when the user cancels a progress step, here or in a descendant; failed,
        /// blocked and skipped files return true so the walk continues elsewhere.
        /// </summary>
        private bool CheckInRecursive(CheckInData data)
        {
            if (data.State != CheckInState.Pending)
            {
                return true;
            }

            data.State = CheckInState.Processing;

            Result result = null;

            IFileStatus destStatus = data.DestinationStatus;
            IFile destination = data.Destination;

            // Get the list of children
            var childrenAssoc = new List<IAssociation>();
            // Children are processed even when this file is not participating, so a participating
            // child under a skipped parent is still checked in.
            foreach (var childAssoc in _referenceGraph.GetChildren(data.Source))
            {
                IFile child = childAssoc.Child;
                CheckInData childData = _checkInDataMap[child];

                if (!CheckInRecursive(childData))
                {
                    // Some children got error and aborted the process
                    return false;
                }

                // We now have information on the destination for all children (if they're participating)
                if (data.IsParticipating && childData.State != CheckInState.Processing)
                {
                    // Reads the child's status as refreshed after its own check-in; a child whose
                    // destination is still missing on the server blocks this parent.
                    if (!childData.DestinationStatus.Exists)
                    {
                        // Oh oh! adding association would lead to a broken file
                        data.IsBlocked = true;
                        data.State = CheckInState.Failed;
                        _messageLog.Add(data.Source, new Error(Resource.ErrorCheckInBlocked));
                        return true;
                    }

                    // Original association has been relocated for this file
                    // Replace with its Working Copy and this associating in the next links
                    var newAssoc = new Framework.Services.Association(destination, childData.Destination, childAssoc.Data.RefId, childAssoc.Data.Source, childAssoc.Data.Type);
                    // Keeps the original RefId, Source and Type but links this file's destination
                    // to the child's destination.
                    childrenAssoc.Add(newAssoc);
                }
            }

            // Reached only after all children are handled, so skipping a parent never skips its
            // subtree.
            if (!data.IsParticipating)
            {
                data.State = CheckInState.Skipped;
                return true;
            }

            // File cannot be checked in
            if (!destStatus.CanParticipateCheckIn)
            {
                // A destination that cannot be checked in is downloaded instead, and that Result
                // decides the entry's final state below.
                result = _dataController.Download(destination);
            }
            else
            {
                // Reads _options, so SetOptions must have run before the check-in starts.
                var option = new CheckInParam();
                option.Comment = _options.Comment;
                option.KeepCheckOut = _options.KeepCheckOut;
                option.Children = childrenAssoc;

                Visualization visualize = null;
                // The host flag is passed so that options can require visualization for the host
                // and other files independently.
                if (_dataController.IsVisualizationEnabled && _options.RequireVisualization(data == _host))
                {
                    if (!_progressControl.Step(Resource.CkInProgressTitle, Resource.CkInProgressPublish, data.Destination.FullPathName, string.Empty))
                    {
                        return false;
                    }

                    // An exception here, including the ApplicationException from Publish, is
                    // logged as a warning and check-in goes on; AttachVisualization then stays at
                    // its default.
                    try
                    {
                        if (CanReuseVisualization(data))
                        {
                            // Visualization passed through CheckInParam.VisualizationFile
                            // guarantee to be associated to the file unless
                            // SendVisualizationJob is set to true.
                            option.SendVisualizationJob = false;
                            option.VisualizationFile = null;
                        }
                        else if (_options.SendToJobServer)
                        {
                            option.SendVisualizationJob = true; // Do not need to generate locally
                        }
                        else
                        {
                            option.SendVisualizationJob = false;
                            visualize = new Visualization(data, _appConnector);
                            option.VisualizationFile = visualize.Publish();
                        }
                        option.AttachVisualization = true; // Always associate visualization to the file
                    }
                    catch (Exception ex)
                    {
                        // Publish visualization failed
                        _messageLog.Add(data.Current, new Warning(ex));
                    }
                }

                // Missing BOM data does not stop the check-in; the failure is logged as a warning
                // against Current.
                try
                {
                    // Find BOM data
                    option.Bom = _appConnector.GetBom(data.Current);
                }
                catch (Exception ex)
                {
                    // Get BOM failed
                    _messageLog.Add(data.Current, new Warning(ex));
                }

                if (!_progressControl.Step(Resource.CkInProgressTitle, Resource.CkInProgressUpload, data.Destination.FullPathName, string.Empty))
                {
                    return false;
                }

                try
                {
                    // Classification is read and the check-in performed while the
                    // FileAttributeReloader is in scope; it is disposed before the status is
                    // refreshed.
                    using (new FileAttributeReloader(_appConnector, destination))
                    {
                        // Find classification data
                        option.Classification = _appConnector.GetFileClassification(destination);

                        // And update everything so that our server is in sync with data from all add-ins
                        result = _dataController.CheckIn(destination, option);
                    }


                    // It seems that Inventor leaves the drawing file
                    // accessible for write by at the end. Set it back
                    // to checked in read only.
                    IFileStatus destinationStatus = _dataController.GetFileStatus(destination);
                    // Storing the fresh status matters beyond this file: parents use it for the
                    // blocked check, CheckIn uses it for ProcessedFiles, and
                    // CloseAndDeleteWorkingCopy uses it for its overwrite check.
                    data.DestinationStatus = destinationStatus;
                    if (!destinationStatus.CanParticipateCheckIn)
                    {
                        _appConnector.MakeReadOnly(destination);
                    }
                }
                finally
                {
                    // Runs even when CheckIn throws, so the locally published visualization file
                    // is always removed once created.
                    if (visualize != null)
                    {
                        visualize.Cleanup();
                    }
                }
            }

            // Result is tested as a bool here; for the download path, a failed download also marks
            // the entry Failed and logs the download's message.
            if (!result)
            {
                // Skipping rest of the children in this tree
                data.State = CheckInState.Failed;
                _messageLog.Add(data.Source, result.Message);
            }
            else
            {
                data.State = CheckInState.Succeeded;
            }

            return true;
        }

        /// <summary>
        /// Only entries reachable from the host through the graph are visited; the others stay
        /// Pending and are left out of ProcessedFiles. Overall success depends only on the host
        /// being Succeeded or Skipped, while failures elsewhere are logged and excluded from
        /// ProcessedFiles.
        /// </summary>
        public Result CheckIn()
        {
            // Taking into account relocation which is twice the amount
            _progressControl.TotalSteps = _checkInDataMap.Count * 2;

            // False means the user canceled a progress step somewhere in the walk.
            if (!CheckInRecursive(_host))
            {
                return new Result(ExitCode.Canceled);
            }

            _progressControl.StepToEnd();

            return new Result(_host.State == CheckInState.Succeeded ||  _host.State == CheckInState.Skipped)
            {
                ProcessedFiles = _checkInDataMap.Where( p => p.Value.State == CheckInState.Succeeded).Select( p => p.Value.DestinationStatus).ToList()
            };
        }
        #endregion

        #region Post
        /// <summary>
        /// Does nothing and returns false unless the option survived validation in SetOptions. If
        /// any destination cannot be overwritten locally, nothing is deleted and a warning goes to
        /// the message handler rather than the log; otherwise the host is closed and deleted first,
        /// then the rest.
        /// </summary>
        public bool CloseAndDeleteWorkingCopy()
        {
            if (_options.CloseAndDeleteWorkingCopy)
            {
                // Check for files we cannot delete
                foreach (var file in _checkInDataMap)
                {
                    var fileStatus = file.Value.DestinationStatus;
                    if (!fileStatus.CanLocalBeOverwritten)
                    {
                        _messagehandler.Output(new Warning(Resource.WarnCheckInDeleteInUseOther));
                        return false;
                    }
                }

                if (_host != null)
                {
                    CloseAndDelete(_host);
                }
                foreach (var data in _checkInDataMap)
                {
                    var fileData = data.Value;
                    if (fileData == _host)
                        continue;

                    CloseAndDelete(fileData);
                }

                return true;
            }

            return false;
        }
        #endregion

        #region Check in helper functions

        /// <summary>
        /// The worker result is cast with as, so anything other than a Result comes back as null.
        /// </summary>
        public Result PerformCheckIn()
        {
            var progress = new ProgressControl();
            return progress.Start(Resource.CkInProgressTitle, DoWork, null) as Result;
        }

        /// <summary>
        /// Expects e.Argument to be a Tuple whose Item1 is the ProgressControl, which is stored for
        /// Relocate and CheckIn. Relocation fills 0–40% of the bar and check-in 40–100%. Any
        /// exception becomes a Result built from it, and the finally block reports the current
        /// result even after an early return.
        /// </summary>
        void DoWork(object sender, DoWorkEventArgs e)
        {
            // Run the Check-In procedure
            Result result = new Result(false);
            try
            {
                var workerArgs = e.Argument as Tuple<ProgressControl, object>;
                _progressControl = workerArgs.Item1;
                _progressControl.StartPercent = 0;
                _progressControl.EndPrecent = 40;
                result = this.Relocate();
                if (!result)
                    return;
                
                result = this.Repath();
                if (!result)
                    return;

                // The check-in phase starts where relocation ended, at 40.
                _progressControl.StartPercent = _progressControl.EndPrecent;
                _progressControl.EndPrecent = 100;
                result = this.CheckIn();
            }
            catch(Exception ex)
            {
                result = new Result( ex );
            }
            finally
            {
                // Pass the result back if we still have one
                e.Result = result;
            }
        }

        #endregion


        #region Private helper functions

        // Collect information and validate state of a file for participation
        void PopulateSatus(bool destination = false)
        {
            // Collects Source or Destination for every entry in map value order; with destination
            // true, every entry needs a Destination, so destinations must be computed before
            // SetOptions.
            var list = new List<IFile>();

            List<CheckInData> dataList = _checkInDataMap.Values.ToList();
            dataList.ForEach(p =>
                {
                    list.Add(destination ? p.Destination : p.Source);
                });

            IList<Framework.Currency.IFileStatus> statusList = _dataController.GetFileStatus(list);
            // Pairs statusList[i] with dataList[i], so the controller must answer in input order;
            // if it returns fewer items, the remaining entries keep their previous status.
            for (int i = 0; i < statusList.Count; i++) // Assembly the status in the same order
            {
                var data = dataList[i];
                var status = statusList[i];
                if (destination)
                {
                    data.DestinationStatus = status;
                }
                else
                {
                    data.SourceStatus = status;
                }
            }
        }

        // Compute the destination for all files and detect illegal locations
        bool ComputeDestination()
        {
            // True only if every entry gets a destination; &= keeps calling SetDestination for the
            // remaining files after a failure, so as many as possible are resolved.
            var computeRequireDestRoot = true;

            // We need to ensure the host file's destination is validated first
            // since this may have an impact on the other children (from the same project)
            // of which has not been computed yet.
            if (_host != null)
            {
                computeRequireDestRoot &= SetDestination(_host);
                if (computeRequireDestRoot)
                {
                    // Replaces any root given to SetDestinationRoot, so unmapped children fall
                    // back into the host destination's Path.
                    _destinationRoot = _host.Destination.Path;
                }
            }

            foreach (var data in _checkInDataMap)
            {
                var current = data.Value;
                if (current == _host)
                    continue;

                computeRequireDestRoot &= SetDestination(current);
            }
            return computeRequireDestRoot;
        }

        // Compute the destination for a specific file and detect illegal locations
        bool SetDestination(CheckInData data)
        {
            // A destination is computed only once; later calls, even with a new root, leave it
            // unchanged.
            if (data.Destination != null)
                return true;

            var source = data.Source;

            // A non-empty remote path means the source already lies in a mapped location, so it is
            // its own destination and needs no relocation.
            var destination = _dataController.ComputeRemotePath(source);
            if (!String.IsNullOrEmpty(destination))
            {
                data.Destination = data.Source;
                return true;
            }

            // Try Library mapping then
            Framework.Currency.IFolderMapping connector = _dataController.LibraryMappings;
            if (connector != null)
            {
                // The library mapping is given the normalized full path and returns an empty value
                // when no mapping applies.
                destination = connector.MapToDestination(FileManager.GetNormalizedPath(source.FullPathName));
                if (!String.IsNullOrEmpty(destination))
                {
                    data.Destination = new File(destination);
                    return true;
                }
            }

            // Returning false leaves Destination null until a root is supplied.
            if (String.IsNullOrEmpty(_destinationRoot))
            {
                //Requires the destination root path in this Use case.
                return false;
            }

            // For example, root D:\root and source name b.ipt give D:\root\b.ipt.
            data.Destination = new File(Path.Combine(_destinationRoot, source.Name));
            return true;
        }

        // Check if the working copy can safely deleted
        bool ValidateCloseAndDelete()
        {
            // Gathers two flags across all files and fails at once, without asking anything, when
            // a file that could take part is not participating. Without a data provider it returns
            // true and _deleteOriginal stays false.
            var deleteOriginal = false;
            var deleteChildren = false;

            foreach (var file in _checkInDataMap)
            {
                // Check if we are allowed to delete the Working Copy for that file
                if (!ValidateCloseAndDelete(file.Value, ref deleteOriginal, ref deleteChildren))
                {
                    return false;
                }
            }

            if (_dataProvider != null)
            {
                // Validate whether you would be able to handle those special cases
                if (deleteOriginal)
                {
                    // The answer is stored for CloseAndDelete but does not change the return
                    // value.
                    _deleteOriginal = _dataProvider.CanDeleteOriginal();
                }
                if (deleteChildren)
                {
                    // Only ask once whether we can delete all the children
                    return _dataProvider.CanDeleteAll(_host.Source);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only for a file that could take part in check-in but is not participating;
        /// otherwise it only raises the relocation or children flag.
        /// </summary>
        bool ValidateCloseAndDelete(CheckInData file, ref bool confirmDeleteOriginal, ref bool confirmDeleteChildren)
        {
            var valid = true;
            if (file.SourceStatus.CanParticipateCheckIn)
            {
                if (!file.IsParticipating)
                {
                    // Mark the host file as non be eligible for deleting the Working Copy            
                    return false;
                }

                if (file.RelocationRequired)
                {
                    // Relocation means a separate original exists, so the caller must confirm
                    // deleting it.
                    confirmDeleteOriginal |= valid;
                }
            }
            else
            {
                // A file that cannot take part in check-in raises the flag that triggers the
                // single CanDeleteAll question.
                confirmDeleteChildren |= valid;
            }
            return true;
        }

        // Close both original and working copy (if they differ) and delete them.
        void CloseAndDelete(CheckInData data)
        {
            // The destination is deleted and its local metadata cleaned only after the application
            // closes it; otherwise a warning is logged and the file stays.
            if (_appConnector.CloseFile(data.Destination))
            {
                FileManager.Delete(data.Destination);
                _dataController.CleanupLocalMetaData(data.Destination);
            }
            else
            {
                _messageLog.Add(data.Destination, new Warning(Resource.WarnCheckInDeleteInUseApp));
            }

            // The original source is deleted only when the provider allowed it and this entry was
            // actually relocated.
            if (_deleteOriginal && data.Relocated)
            {
                if (_appConnector.CloseFile(data.Source))
                {
                    FileManager.Delete(data.Source);
                }
                else
                {
                    _messageLog.Add(data.Source, new Warning(Resource.WarnCheckInDeleteInUseApp));
                }
            }
        }

        /// <summary>
        /// Reuse requires that the destination exists unmodified on the server, that its as-built
        /// associations include a visualization, and that the direct references match this file's
        /// graph children one to one at the same versions as their destinations. For example, with
        /// children b and c, the server must list exactly two direct references whose MasterIds
        /// resolve to b's and c's current versions.
        /// </summary>
        bool CanReuseVisualization(CheckInData fileData)
        {
            // File must have been published and checked-in
            IFileStatus destStatus = fileData.DestinationStatus;

            // Working Copy must match server version
            if (!destStatus.Exists || destStatus.IsLocalUnknown || destStatus.IsLocalModified)
                return false;

            // SDK limitation: must access the association through the server directly
            // in order to retrieve a valid association representation.
            IList<IRemoteAssociation> assocs = _dataController.GetAsBuiltAssociations(fileData.Destination);

            IRemoteFileVersion visualization = null;
            // Keyed by MasterId, so duplicate direct references to the same master collapse into
            // one entry and lower the count compared below.
            Dictionary<string, IRemoteFileVersion> directReferences = new Dictionary<string, IRemoteFileVersion>();

            foreach (var assoc in assocs)
            {
                AssociationType type = assoc.Data.Type;
                IRemoteFileVersion child = assoc.Child;

                if (type == AssociationType.Direct)
                {
                    // Only Direct references are saved from Source Data
                    directReferences[child.MasterId] = child;
                }
                else if (type == AssociationType.Visualization)
                {
                    // Only one visualization
                    visualization = child;
                }
            }

            // No visualization attachment
            if (visualization == null)
                return false;

            // Create a map for all direct files used to create Working Copy (source data)
            // Within the Check-In procedure those references are replaced by the Working Copy version (see CheckInRecursive)
            var sourceRef = _referenceGraph.GetChildren(fileData.Source).Select(ass => _checkInDataMap[ass.Child]).ToList();

            // Any difference between the server's direct references and the local children means
            // the stored visualization was built from different data.
            if (directReferences.Count != sourceRef.Count)
                return false;


            // Every file must be latest version and match the reference association
            foreach (var child in sourceRef)
            {
                IFileStatus childStatus = child.DestinationStatus;
                if (!childStatus.Exists)
                    return false;

                try
                {
                    // A child whose master is not among the server references throws
                    // KeyNotFoundException, handled below.
                    IRemoteFileVersion assocVersion = directReferences[childStatus.RemoteFile.MasterId];
                    if (!childStatus.IsSameVersion(assocVersion))
                        return false;
                }
                catch (KeyNotFoundException)
                {
                    // Missing reference
                    return false;
                }
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Presents a source file under its destination location: name and path come from the
    /// destination, while checksum, size and times come from the source. Equality and hashing use
    /// FullPathName, which is the destination path.
    /// </summary>
    internal class ProxyFile : IFile
    {
        private readonly IFile _sourceFile;
        private readonly IFile _destinationFile;

        public ProxyFile(IFile source, IFile destination)
        {
            _sourceFile = source;
            _destinationFile = destination;
        }

        public string FullPathName
        {
            get { return _destinationFile.FullPathName; }
            // Assignments are ignored; the path always follows the destination.
            set { }
        }
        public string Path
        {
            get { return _destinationFile.Path; }
        }
        public string Name
        {
            get { return _destinationFile.Name; }
        }
        public bool Exists
        {
            // Reports true regardless of whether the destination exists on disk.
            get { return true; }
        }
        public int Checksum
        {
            get { return _sourceFile.Checksum; }
        }
        public long Size
        {
            get { return _sourceFile.Size; }
        }

        public DateTime CreateTime
        {
            get { return _sourceFile.CreateTime; }
        }

        public DateTime LastModifiedTime
        {
            get { return _sourceFile.LastModifiedTime; }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFile);
        }
        /// <summary>
        /// Matches any IFile whose FullPathName is equal ignoring case, so C:\A.ipt equals
        /// c:\a.ipt.
        /// </summary>
        public bool Equals(IFile f)
        {
            if (ReferenceEquals(this, f))
                return true;
            return f != null &&
                   FullPathName.Equals(f.FullPathName, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Lowercasing with the invariant culture gives paths that differ only in case the same
            // hash, consistent with Equals.
            return FullPathName.ToLower(CultureInfo.InvariantCulture).GetHashCode();
        }

        public override string ToString()
        {
            return FullPathName;
        }
    }

    /// <summary>
    /// Publishes a visualization of an entry's Current file at most once per instance and deletes
    /// that file in Cleanup; CheckInRecursive creates one per file and cleans it up in a finally
    /// block.
    /// </summary>
    internal class Visualization
    {
        IFile _visualization;
        readonly IAppConnector _appConnector;

        public Visualization(CheckInData source, IAppConnector appConnector)
        {
            SourceFile = source;
            _appConnector = appConnector;
        }

        public CheckInData SourceFile { get; private set; }

        /// <summary>
        /// A null answer from the connector throws ApplicationException with the file's path, and
        /// nothing is cached, so a later call tries again.
        /// </summary>
        public IFile Publish()
        {
            if (_visualization == null)
            {
                _visualization = _appConnector.PublishVisualization(SourceFile.Current);
                if (_visualization == null)
                {
                    throw new ApplicationException(
                        String.Format(Resource.ErrCheckInVisualization, SourceFile.Current.FullPathName));
                }
            }

            return _visualization;
        }

        public void Cleanup()
        {
            if (_visualization != null)
            {
                // Delete failures are swallowed so that cleanup never changes the check-in
                // outcome.
                try
                {
                    FileManager.Delete(_visualization.FullPathName);
                }
                catch
                {
                }
            }
        }
    }
}
