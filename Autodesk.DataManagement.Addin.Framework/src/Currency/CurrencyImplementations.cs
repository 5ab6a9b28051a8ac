using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using static Autodesk.DataManagement.Client.Framework.Library;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    /// <summary>
    /// This class is used to define association between files stored in Vault or from app-specific repository
    /// </summary>
    public class AssociationData
    {
        /// <summary>
        /// Constructor which accepts the association type, a dependency by default.
        /// </summary>
        public AssociationData(AssociationType type = AssociationType.Dependency)
        {
            Type = type;
        }


        /// <summary>
        /// The association type of this file
        /// </summary>
        public AssociationType Type { get; private set; }


        /// <summary>
        /// The Vault ReferenceId specified when parent file requires explicit setting of its dependencies
        /// </summary>
        public string RefId { get;set; }


        /// <summary>
        /// The path of file being checked in to Vault associated. The path can be directory of file name specified
        /// For directory, if unique file found, associates the file and its source location is updated accordingly
        /// </summary>
        public string Source { get; set; }
    }


    /// <summary>
    /// The definition of component property object used for updating the specified component
    /// </summary>
    public class ComponentProperty
    {
        /// <summary>
        /// The moniker object for the property
        /// </summary>
        public string Moniker { get; }


        /// <summary>
        /// The property value
        /// </summary>
        public object Value { get; }


        /// <summary>
        /// Specifies if the property should be created if it is not found
        /// </summary>
        public bool CreateNew { get; }


        /// <summary>
        /// Constructor of ComponentProperty
        /// </summary>
        /// <param name="moniker">The moniker for the property name</param>
        /// <param name="value">The property value</param>
        /// <param name="createNew">Specifies if the property should be created if it is not defined</param>
        public ComponentProperty(string moniker, object value, bool createNew)
        {
            this.Moniker = moniker;
            this.Value = value;
            this.CreateNew = createNew;
        }
    }


    /// <summary>
    /// The implementation of ComponentProperty for DateTime properties
    /// </summary>
    public class DateTimeComponentProperty : ComponentProperty
    {
        /// <summary>
        /// Should we include the time portion?
        /// </summary>
        public bool DateOnly { get; }


        /// <summary>
        /// The actual date and time value
        /// </summary>
        public DateTime Value { get; }


        /// <summary>
        /// Constructor of DateTimeComponentProperty
        /// </summary>
        /// <param name="moniker">The moniker for the PDM attribute</param>
        /// <param name="value">The property value</param>
        /// <param name="createNew">Specifies if the property should be created if it is not defined</param>
        /// <param name="dateOnly">Specifies if the time should be ignored</param>
        public DateTimeComponentProperty(
            string moniker,
            DateTime value, 
            bool createNew, 
            bool dateOnly)
        : base(moniker, value, createNew)
        {
            // Hides the base Value with a DateTime typed version. The base still holds the same
            // value boxed, so code that sees only ComponentProperty reads the boxed object.
            Value = value;
            DateOnly = dateOnly;
        }
    }


    /// <summary>
    /// The definition of a property
    /// </summary>
    public class PropertyDefinition
    {
        /// <summary>
        /// Unique id
        /// </summary>
        public string Id { get; private set; }


        /// <summary>
        /// This method is used to get the property display name
        /// </summary>
        public string DisplayName { get; private set; }


        /// <summary>
        /// This method is used to get the property type
        /// </summary>
        public DataType Type { get; private set; }
    }


    /// <summary>
    /// The mapping between a source and a target property definition
    /// </summary>
    public class PropertyMapping
    {
        /// <summary>
        /// This method is used to get the source property definition
        /// </summary>
        public PropertyDefinition Source { get; private set; }


        /// <summary>
        /// This method is used to get the target property definition
        /// </summary>
        public PropertyDefinition Target { get; private set; }
    }


    /// <summary>
    /// The result of an operation
    /// </summary>
    public class Result
    {
        /// <summary>
        /// Error message
        /// </summary>
        private Messaging.IMessage _message = null;


        /// <summary>
        /// Error code
        /// </summary>
        private string _errorCode = null;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"> The return code </param>
        /// <param name="msg"> The message </param>
        /// <param name="exp"> The exception </param>
        /// <param name="errCode"> The error code </param>
        public Result(
            ExitCode code, 
            Messaging.IMessage msg = null, 
            Exception exp = null,
            string errCode = null)
        {
            Code = code;
            Message = msg;
            Exception = exp;
            ErrorCode = errCode;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="res">The boolean result of a calling method</param>
        public Result(bool res) : this(res ? ExitCode.OK : ExitCode.CANCEL, null, null) { }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Failure exception</param>
        public Result(Exception ex) : this(ExitCode.FAIL, null, ex) { }


        /// <summary>
        /// Define the implicit cast from result object to bool
        /// </summary>
        /// <param name="res"> The result object </param>
        /// <returns> true if the result succeeded; otherwise false </returns>
        public static implicit operator bool(Result res) => res.Succeeded;


        /// <summary>
        /// Return true if the result succeeded; otherwise false
        /// </summary>
        public bool Succeeded => Code == ExitCode.OK;


        /// <summary>
        /// Return the exit code
        /// </summary>
        public ExitCode Code { get; private set; }


        /// <summary>
        /// Return the exception object
        /// </summary>
        public Exception Exception { get; set; }


        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorCode
        {
            get
            {
                // An explicit code wins; otherwise it is derived from the exception, and with
                // neither the code is an empty string, never null.
                if (string.IsNullOrEmpty(_errorCode))
                {
                    return Exception == null ? String.Empty : ExceptionParser.GetErrorCode(Exception);
                }

                return _errorCode;
            }
            set { _errorCode = value; }
        }


        /// <summary>
        /// The message object
        /// </summary>
        public Messaging.IMessage Message
        {
            get 
            { 
                // With no explicit message, an exception is wrapped as an Error on each read, so
                // Message is non-null whenever Exception is set. Each read returns a new instance.
                return _message ?? (Exception == null ? null : new Services.Messaging.Error(Exception)); 
            }
            set
            {
                _message = value;
            }
        }


        /// <summary>
        /// The log object containing multiple messages
        /// </summary>
        public Messaging.ILog MessageLog { get;set; }


        /// <summary>
        /// The workflow execution recording
        /// </summary>
        public string ExecutionRecording { get; set; }


        /// <summary>
        /// The result of files to be processed (including failed ones)
        /// </summary>
        public IList<IFileStatus> ProcessedFiles { get; set; }


        /// <summary>
        /// This method is overrode to get the string representation of this class
        /// The content will be a combination of code/error code/warning/error/exception
        /// </summary>
        /// <returns> the content string </returns>
        public override string ToString()
        {
            // Produces the first line "Code,ErrorCode", followed by recording, message and
            // exception lines where present. Message and Exception are formatted through their
            // ToString methods.
            StringBuilder sb = new StringBuilder(Code.ToString())
                .Append(@",").Append(ErrorCode).AppendLine();
            if (!string.IsNullOrEmpty(ExecutionRecording))
            {
                sb.Append(ExecutionRecording).AppendLine();
            }

            if (Message != null)
            {
                sb.Append(Message).AppendLine();
            }

            if (Exception != null)
            {
                sb.Append(Exception).AppendLine();
            }
            return sb.ToString();
        }
    }


    /// <summary>
    /// An adaptor class for the IAppConnector interface
    /// </summary>
    public class AppConnectorAdaptor : IAppConnector
    {
        /// <summary>
        /// Return the host file object for the application
        /// </summary>
        /// <returns>The host file object instance</returns>
        public virtual IFile GetActiveHost() { return null; }


        /// <summary>
        /// Return true if the file has no unsaved change
        /// </summary>
        /// <param name="file">The file object instance</param>
        /// <returns>true if the specified file has no content change otherwise it returns false</returns>
        public virtual bool IsFileSaved(IFile file) { return true; }


        /// <summary>
        /// Return true if the file can be edited based on its relatioship with other files in Vault
        /// </summary>
        /// <param name="file">The file to be edited</param>
        /// <param name="parentAssociationDataList">The parents association data</param>
        /// <param name="childAssociationDataList">The children association data</param>
        /// <param name="reason">If return false, specifies why it can't</param>
        /// <returns>true if the specified file can be edited otherwise it returns false</returns>
        public virtual bool IsFileEditable(
            IFile file,
            IList<AssociationData> parentAssociationDataList,
            IList<AssociationData> childAssociationDataList,
            out string reason)
        {
            reason = null;
            return true;
        }


        /// <summary>
        /// Return the list of children files that the parent file references directly
        /// </summary>
        /// <param name="parent">The parent file in relationship</param>
        /// <returns>
        /// The list of children files in the parent-child hierarchy. 
        /// There could be file(s) that are not found in local repository in the list if mapping is not complete
        /// <para>Return null means children files are not found or do not require resolution.</para>
        /// </returns>
        public virtual IList<IFile> GetDirectChildren(IFile parent) { return null; }


        /// <summary>
        /// Return the list of ref Ids for children files. The method can return empty list or null if ref Ids
        /// are not applicable for the app. Otherwise the indexes in the list should correlate to the file
        /// passed in.
        /// </summary>
        /// <param name="parent">The parent file object</param>
        /// <param name="children">The list of children files</param>
        /// <returns>The list of ref Ids if applicable</returns>
        public virtual IList<string> GetRefIds(IFile parent, IList<IFile> children) { return null; }


        /// <summary>
        /// Return all the dependencies for the specified file
        /// </summary>
        /// <param name="file">The file object</param>
        /// <returns>The file association root node</returns>
        public virtual IFileAssociationGraph GetChildrenGraph(IFile file) { return null; }


        /// <summary>
        /// Return the file classification based on the content of the file
        /// </summary>
        /// <param name="file">The file object</param>
        /// <returns>The specified file's content classification</returns>
        public virtual FileClassification GetFileClassification(IFile file) { return FileClassification.None; }


        /// <summary>
        /// Set the message to be displayed in the application's status bar
        /// </summary>
        /// <param name="message">The message to be displayed in the application's status bar</param>
        public virtual void SetStatusBarMessage(string message) { }


        /// <summary>
        /// Reset the application's status bar message
        /// </summary>
        public virtual void ResetStatusBarMessage() { }


        /// <summary>
        /// Update then document title
        /// </summary>
        public virtual void UpdateDocumentTitle() { }


        /// <summary>
        /// Update the document title
        /// </summary>
        public virtual void UpdateDocumentTitle(IFile file) { }


        /// <summary>
        /// Save changes in the file, if the host file is the file specified.
        /// This is inner part of a complete revise procedure for SaveChanges command/activeX.
        /// </summary>
        /// <param name="file">The file which should be saved</param>
        /// <returns>URI of the saved file</returns>
        public virtual string SaveFile(IFile file) { return null; }


        /// <summary>
        /// Perform a file relocation (e.g. save-as to new location)
        /// </summary>
        /// <param name="file">The file to relocate</param>
        /// <param name="newLocation">The new file location. Name may be different</param>
        /// <returns>
        /// Return the new file object on successful relocation; otherwise it returns null.
        /// </returns>
        public virtual IFile RelocateFile(IFile file, string newLocation) { return null; }


        /// <summary>
        /// Attempt to fix the paths of all children of the specified parent.
        /// </summary>
        /// <param name="parent">The parent file</param>
        /// <param name="children">The child files in relationship</param>
        /// <param name="newPaths">New paths corresponding to each child file</param>
        /// <returns>Succeeded</returns>
        public virtual bool FixPath(IFile parent, IList<IFile> children, IList<string> newPaths) { return false; }


        /// <summary>
        /// Reload the specified file from a new location
        /// </summary>
        /// <param name="file">The file to be reloaded</param>
        /// <param name="newLocation">The location where to reload the file</param>
        public virtual void ReopenFile(IFile file, string newLocation) { }


        /// <summary>
        /// Open a file in the specified full path and name using an application defined 
        /// options in the given structure
        /// </summary>
        /// <param name="fullPathName"> The name of the file to be opened </param>
        /// <param name="customOptions"> The application defined structure containing custom options </param>
        public virtual void OpenFile(string fullPathName, ICustomOptions customOptions) { }


        /// <summary>
        /// Close the specified file in the application
        /// </summary>
        /// <param name="file">The file to be closed</param>
        /// <returns>true if the operation succeded, otherwise false</returns>
        public virtual bool CloseFile(IFile file) { return true; }


        /// <summary>
        /// Place one or multiple files (without opening the files)
        /// </summary>
        /// <param name="fulPathNames"> The files to be loaded</param>
        /// <param name="customOptions"> The application defined structure containing custom options </param>
        public virtual void PlaceFiles(IEnumerable<string> fulPathNames, ICustomOptions customOptions) { }


        /// <summary>
        /// Check whether a file component properties can be updated in its current state
        /// </summary>
        /// <param name="file">The file to be verified</param>
        /// <returns>true if the file's index data can be updated otherwise it returns false</returns>
        public virtual bool CanUpdateProperties(IFile file) { return true;}


        /// <summary>
        /// Update the specified file's index data
        /// </summary>
        /// <param name="file">The file whose index data are to be updated</param>
        public virtual void UpdateProperties(IFile file) { }


        /// <summary>
        /// Updates the specified file's properties
        /// </summary>
        /// <param name="file">The target file with the properties to be updated</param>
        /// <param name="properties">A dictionary object containing the properties to be set on the file</param>
        public virtual void UpdateProperties(IFile file, IDictionary<string, IEnumerable<ComponentProperty>> properties) { }


        /// <summary>
        /// Retrieves a list of the Vault ids for the components that make up the file
        /// </summary>
        /// <param name="file">The associated file object</param>
        /// <returns>The list of component ids</returns>
        public virtual IList<string> GetComponentUniqueIds(IFile file) { return new List<string>(); }


        /// <summary>
        /// Sets the files being processed for the active operation. File locations vary depending on which operation.
        /// For example: 1) Workspace invoke - local files; 2) Explorer invoke (vault files); 3) Get Latest Version
        /// - host files. AddIn's can use this set of files to initiate some validation or update model structure to
        /// match workspace locations. AddIn's should reset context afterwards.
        /// </summary>
        /// <param name="files"></param>
        public virtual void SetProcessContext(IList<IFile> files) { }


        /// <summary>
        /// Clear the process context. This call is recommended any time you are finished with the files being 
        /// processed to ensure the process context does not get set for another operation dependent on no context
        /// being set.
        /// </summary>
        public virtual void ClearProcessContext() { }


        /// <summary>
        /// If possible and required, unlock files at the end of process in case cancel is requested
        /// </summary>
        /// <param name="file">The file associated with the document</param>
        /// <returns>true if file is unlocked, false if not</returns>
        public virtual bool UnlockFile(IFile file) { return true; }


        /// <summary>
        /// Reload the specified files to refresh their content
        /// </summary>
        /// <param name="files">The files to be reloaded</param>
        public virtual void ReloadFiles(IList<IFile> files) { }


        /// <summary>
        /// Update file's attributes after a file revise is performed
        /// </summary>
        /// <param name="file">The file with associated attributes to be reloaded</param>
        public virtual void ReloadFileAttributes(IFile file) { }


        /// <summary>
        /// Makes a file read-only
        /// </summary>
        /// <param name="file">The file to be made read-only</param>
        /// <returns></returns>
        public virtual bool MakeReadOnly(IFile file) { return true; }


        /// <summary>
        /// Reverses the read-only setting of a file
        /// </summary>
        /// <param name="file">The file to be made writable</param>
        /// <returns></returns>
        public virtual bool MakeWritable(IFile file) { return true; }


        /// <summary>
        /// Create visualization file or update existing file
        /// </summary>
        /// <param name="file">The file to be published for visualization</param>
        /// <returns>The output file or null if unable to publish</returns>
        public virtual IFile PublishVisualization(IFile file) { return null; }


        /// <summary>
        /// Generates a XML file containing the BOM structure
        /// </summary>
        /// <param name="file">The file whose BOM structure is generated</param>
        /// <returns></returns>
        public virtual object GetBom(IFile file) { return null; }


        /// <summary>
        /// Raised on application startup
        /// </summary>
        public event ApplicationEventHander ApplicationStarted;

        /// <summary>
        /// Raised on application shut down
        /// </summary>
        public event ApplicationEventHander ApplicationShuttingDown;   
     
        /// <summary>
        /// Raised after a document has been completely loaded
        /// </summary>
        /// <remarks>The argument list is opposite of the DocumentOpened event in Vault API in order to create the
        /// side chin hook between the start of IDocument creation and when the application is done loading/opening.
        /// </remarks>
        public event DocumentCreateEventHandler DocumentOpened;

        /// <summary>
        /// Raised when a document is about to be closed
        /// </summary>
        public event DocumentEventHandler DocumentClosing;   
         
        /// <summary>
        /// Raised when a document recieves focus
        /// </summary>
        public event DocumentEventHandler DocumentActivated;   
         
        /// <summary>
        /// Raised when a file reference is added
        /// </summary>
        public event AssociationEventHander AssociationAdded;

        /// <summary>
        /// Raised when a file reference is removed
        /// </summary>
        public event AssociationEventHander AssociationRemoved;

        /// <summary>
        /// Raised when a file has been reported as modified or dirty (unsaved)
        /// </summary>
        public event FileEventHandler FileModified;

        /// <summary>
        /// Raised when a file has been saved
        /// </summary>
        public event FileEventHandler FileSaved;


        /// <summary>
        /// A wrapper for the ApplicationStarted event
        /// </summary>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnApplicationStarted() { return this.ApplicationStarted?.Invoke() ?? true; }


        /// <summary>
        /// A wrapper for the ApplicationShuttingDown event
        /// </summary>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnApplicationShuttingDown() { return this.ApplicationShuttingDown?.Invoke() ?? true; }


        /// <summary>
        /// A wrapper for the DocumentOpened event
        /// </summary>
        /// <param name="id">The document id of the opened file</param>
        /// <param name="file">The opened file</param>
        /// <returns>true if the file was associated with an IDocument instance and false otherwise</returns>
        protected IDocument OnDocumentOpened(IDocumentId id, IFile file) { return this.DocumentOpened?.Invoke(id, file); }


        /// <summary>
        /// A wrapper for the DocumentClosing event
        /// </summary>
        /// <param name="doc">The document being dosed</param>
        /// <returns>true to notify the application to continue closing the document otherwise false</returns>
        protected bool OnDocumentClosing(IDocument doc) { return this.DocumentClosing?.Invoke(doc) ?? true; }


        /// <summary>
        /// A wrapper for the DocumentActivated event
        /// </summary>
        /// <param name="doc">The document being dosed</param>
        /// <returns>true to notify the application to continue closing the document otherwise false</returns>
        protected bool OnDocumentActivated(IDocument doc) { return this.DocumentActivated?.Invoke(doc) ?? true; }
  

        /// <summary>
        /// A wrapper for the AssociationAdded event
        /// </summary>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnAssociationAdded(IDocument doc, IAssociation ass) { return this.AssociationAdded?.Invoke(doc, ass) ?? true; }


        /// <summary>
        /// A wrapper for the AssociationRemoved event
        /// </summary>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnAssociationRemoved(IDocument doc, IAssociation ass) { return this.AssociationRemoved?.Invoke(doc, ass) ?? true; }


        /// <summary>
        /// A wrapper for the FileModified event
        /// </summary>
        /// <param name="doc">The document associated with the modified file</param>
        /// <param name="file">The modified file</param>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnFileModified(IDocument doc, IFile file) { return this.FileModified?.Invoke(doc, file) ?? true; }


        /// <summary>
        /// A wrapper for the FileSaved event
        /// </summary>
        /// <param name="doc">The document associated with the saved file</param>
        /// <param name="file">The saved file</param>
        /// <returns>true to inform the application to continue loading AddIn commands; otherwise false</returns>
        protected bool OnFileSaved(IDocument doc, IFile file) { return this.FileSaved?.Invoke(doc, file) ?? true; }
    }


    /// <summary>
    /// An exception raised by the host application
    /// </summary>
    public class HostException : Exception
    {
        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="msg">The message associated with this error</param>
        /// <param name="code">The code for this error</param>
        public HostException(string msg, long code) : base(msg)
        {
            Code = code;
        }


        /// <summary>
        /// This method is used to get the error code
        /// </summary>
        public long Code { get; private set; }
    }


    /// <summary>
    /// This class which used to store connection parameter so that the connect operation
    /// can continue after user supplied required informaiton
    /// </summary>
    public class ConnectParam
    {
        /// <summary>
        /// Get or set the connect info object
        /// </summary>
        public IConnectInfo ConnectInfo { get; set; }


        /// <summary>
        /// Set if the connect action is auto
        /// </summary>
        public bool IsAuto { get; set; }


        /// <summary>
        /// DO NOT SHOW ANY UI on the Vault login process
        /// If the login fails, the errors will be returned on the Result object.
        /// This flag only takes affect if IsAuto = true
        /// </summary>
        public bool IsSilent { get; set; }
    }


    /// <summary>
    /// This class used to store check-in operation
    /// </summary>
    public class CheckInParam
    {
        /// <summary>
        /// User comments for file checkin
        /// </summary>
        public string Comment { get; set; }


        /// <summary>
        /// Specifies the dependency object for the file to check-in
        /// </summary>
        public IList<IAssociation> Children { get; set; }


        /// <summary>
        /// The Vault bom object or local BOM object from bom generator dependent on the process
        /// </summary>
        public object Bom { get; set; }


        /// <summary>
        /// The file classification to be applied on checkin
        /// </summary>
        public FileClassification Classification { get; set; }


        /// <summary>
        /// Specifies if the file(s) are checked-out after checkin. By default, the value is false.
        /// </summary>
        public bool KeepCheckOut { get; set; }


        /// <summary>
        /// Specifies if visualization file should be attached to the .3dvis file
        /// </summary>
        public bool AttachVisualization { get; set; }


        /// <summary>
        /// The visualization file to be attached to the file
        /// </summary>
        public IFile VisualizationFile { get; set; }


        /// <summary>
        /// SHOULD BE OBSOLETE - If true, the visualization job should be generated and closed on the server side
        /// Set it to false if you want to manually create the job or if the job has been succesfully created.
        /// If the job has been created externally the job name should not include spaces or special
        /// characters that would be parsed by the underlying engine. This property is utilized if 
        /// NewVisualizationFile is created.
        /// </summary>
        public bool SendVisualizationJob { get; set; }
    }


    /// <summary>
    /// This class used to store download operation
    /// </summary>
    public class DownloadParam
    {
        /// <summary>
        /// New instance constructor
        /// </summary>
        /// <param name="checkOut"> Specifies if to checkout the requested file </param>
        /// <param name="requestedFile"> Specifies the request file, all children will come with it </param>
        public DownloadParam(bool checkOut, IRemoteFileVersion requestedFile)
        {
            CheckOut = checkOut;
            RequestedFile = requestedFile;
        }
 

        /// <summary>
        /// Is the requested file checked-out
        /// </summary>
        public bool CheckOut { get; private set; }


        /// <summary>
        /// Requested file
        /// </summary>
        public IRemoteFileVersion RequestedFile { get; private set; }
    }


    /// <summary>
    /// This helper class contains the information about the operation results. It will be
    /// created during the validation and used before the operation.
    /// </summary>
    public class FileOperation
    {
        /// <summary>
        /// File object instance
        /// </summary>
        public IFile File;


        /// <summary>
        /// The checkout status of the file
        /// </summary>
        public IFileStatus Status;


        /// <summary>
        /// If there is any checkout required
        /// </summary>
        public Operations Operation;
    }


    /// <summary>
    /// The parameter used for executing command
    /// </summary>
    public class ExecutionParam
    {
        /// <summary>
        /// Constructor which takes the shared instance of root
        /// </summary>
        public ExecutionParam() : this(null) { }


        /// <summary>
        /// Constructor which takes the root instance
        /// </summary>
        /// <param name="context"> The root instance </param>
        public ExecutionParam(Services.Root context)
        {
            // A null context falls back to the shared root, so Context is never null after
            // construction.
            Context = context ?? Root.SharedInstance;
            // Defaults to interactive mode with result reporting on; headless callers must turn
            // these off explicitly.
            Interactive = true;
            ReportResult = true;
        }


        /// <summary>
        /// Normalize the parameter objects
        /// </summary>
        /// <returns> The parameter itself after normalization </returns>
        public ExecutionParam Normalize()
        {
            // An explicitly supplied controller or document is kept; only null values fall back to
            // the active ones.
            if (DataController == null)
            {
                DataController = Context.DataCtrlManager.Active;
            }

            // Update with current options.
            DataController.SystemOptions = Context.Options;

            // Get the active document
            if (Document == null)
            {
                Document = Context.DocManager.Active;
            }

            return this;
        }


        /// <summary>
        /// The Root context
        /// </summary>
        public Services.Root Context { get; private set; }


        /// <summary>
        /// The data controller instance to be used
        /// </summary>
        public IDataController DataController { get;set; }


        /// <summary>
        /// The document object instance to be processed
        /// </summary>
        public IDocument Document { get;set; }


        /// <summary>
        /// The data provider instance which could contain auxilary data to be
        /// used during the workflow
        /// </summary>
        public IDataProvider DataProvider { get;set; }


        /// <summary>
        /// Log the message log instance which contains all internal messages generated
        /// during the operation
        /// </summary>
        public Messaging.ILog MessageLog { get;set; }


        /// <summary>
        /// Specified the execution recording string
        /// </summary>
        public string Recording { get;set; }


        /// <summary>
        /// Specifies if to execute the operation interactively
        /// </summary>
        public bool Interactive { get; set; }


        /// <summary>
        /// Specifies if to report result even when the workflow does not require resolution
        /// so that in interactive mode the result will be reported to user.
        /// </summary>
        public bool ReportResult { get; set; }


        /// <summary>
        /// The target file(s) to be processed for the operation
        /// </summary>
        public IList<IFile> TargetFiles { get; set; }


        /// <summary>
        /// Specifies if files with association should be included in the CheckIn operation
        /// </summary>
        public AssociationOptions IncludeAssociatedFiles { get; set; }


        /// <summary>
        /// The message handler instance
        /// </summary>
        public Messaging.IHandler MessageHandler
        {
            get { 
                // The handler is created lazily and cached. In non-interactive mode it stays null
                // until one is assigned, and a handler cached earlier is not cleared if
                // Interactive later changes.
                return _msgHandler ?? (_msgHandler = Interactive ? 
                    new Services.Messaging.Handler(this.Context.Options.DialogTitle) : null); 
            }
            set
            {
                _msgHandler = value;
            }
        }
        private Messaging.IHandler _msgHandler;
    }


    /// <summary>
    /// Default implementation of IDataProvider
    /// </summary>
    public class DataProviderAdaptor : IDataProvider
    {
        /// <summary>
        /// This method can be used to serialize data associated with this session's
        /// workframe operations to be used at a later time.
        /// </summary>
        public virtual string Serialize() { return string.Empty; }


        /// <summary>
        /// This method can be used to restore previously serialized data into
        /// this provider's session
        /// </summary>
        public virtual void Deserialize(string data) { }
    }


    /// <summary>
    /// Internal class used to replace the current IDataController instance logger for the duration
    /// of a command.    
    /// </summary>
    internal class AutoDataControllerLog : Utilities.DisposableBase
    {
        /// <summary>
        /// Constructor which handles replacing the logger for the specified controller.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="someLog"></param>
        public AutoDataControllerLog(IDataController controller, Messaging.ILog someLog)
        {
            _controller = controller;
            // The previous log is captured so that Cleanup can put it back when the using block
            // ends, even if the command throws.
            _existingLog = controller.Log;
            _controller.Log = someLog;
        }


        /// <summary>
        /// Restore the data controller's logger to the existing one prior to the command's execution.
        /// </summary>
        protected override void Cleanup()
        {
            // Restores the log that was in place before the command. Without this, later
            // operations on the controller would keep writing into this command's log.
            _controller.Log = _existingLog;
        }
        private IDataController _controller;
        private Messaging.ILog _existingLog;
    }


    /// <summary>
    /// This class is base class of the default command implementation. It has basic implementation
    /// of IWorkflow interface.
    /// </summary>
    public abstract class Workflow
    {
        /// <summary>
        /// Constructor which creates the execution parameter
        /// </summary>
        protected Workflow()
        {
            // A fresh parameter bound to the shared root. Execute may replace it with a
            // caller-supplied one.
            this.Param = new ExecutionParam();
            // Name is virtual and is called from the base constructor, so an override runs before
            // the derived constructor body. It must not depend on derived fields being
            // initialized.
            this.MessageLog = Services.Messaging.Log.CreateRestrictionLog(Name);
        }


        // Gets the execution parameter for this command
        public ExecutionParam Param { get; private set; }


        /// <summary>
        /// Gets or sets the message log object associated with this command
        /// </summary>
        public Messaging.ILog MessageLog { get; private set; }


        /// <summary>
        /// Gets or sets the data controller instance
        /// </summary>
        public IDataController DataController
        {
            get { return Param.DataController; }
            set { Param.DataController = value; }
        }


        /// <summary>
        /// Gets or sets the IDocument associated with this workflow
        /// </summary>
        public IDocument Document => this.Param.Document;


        /// <summary>
        /// Gets or sets the options object
        /// </summary>
        public Options SystemOptions => Param.Context.Options;


        /// <summary>
        /// Gets or sets the data provider instance
        /// </summary>
        /// <seealso cref="IDataProvider"/>
        public IDataProvider DataProvider
        {
            get { return Param.DataProvider; }
            set { Param.DataProvider = value; }
        }


        /// <summary>
        /// Gets or sets the message handler object
        /// </summary>
        /// <seealso cref="IHandler"/>
        public Messaging.IHandler MessageHandler
        {
            get { return Param.MessageHandler; }
            set { Param.MessageHandler = value; }
        }


        /// <summary>
        /// Gets or sets the IAppConnector associated with the current application
        /// </summary>
        public IAppConnector AppConnector
        {
            get { return this.Param.Context.AppConnector; }
            set { this.Param.Context.AppConnector = value; }
        }


        /// <summary>
        /// Gets or sets the IDocumentManager instance
        /// </summary>
        public IDocumentManager DocManager => this.Param.Context.DocManager;


        /// <summary>
        /// Specifies if to execute the operation interactively
        /// </summary>
        public bool Interactive
        {
            get { return this.Param.Interactive; }
            set { this.Param.Interactive = value; }
        }


        /// <summary>
        /// Specifies if to report result even when the workflow does not require resolution
        /// so that in interactive mode the result will be reported to user.
        /// </summary>
        public bool ReportResult
        {
            get { return this.Param.ReportResult; }
            set { this.Param.ReportResult = value; }
        }


        /// <summary>
        /// This method is to execute the command with parameter
        /// </summary>
        /// <param name="param"> The command parameter </param>
        /// <returns> The result of the execution </returns>
        public Result Execute(ExecutionParam param = null)
        {
            if (param != null)
            {
                Param = param;
            }

            // Fills in DataController and Document from the root context when they are unset and
            // pushes current options onto the controller. It must run before anything below reads
            // DataController, because the log swap and the connection check both dereference it.
            Param.Normalize();

            // A log supplied on the parameter replaces the restriction log built in the
            // constructor, so messages reach the caller's log and not the per-command one.
            if (Param.MessageLog != null)
            {
                MessageLog = Param.MessageLog;
            }

            // Make sure controller is using this operations log to store messages in.
            using (var controllerLogger = new AutoDataControllerLog(Param.DataController, MessageLog))
            {
                // Every path that leaves the try assigns res before the finally block reads it, so
                // the finally code can rely on it being set.
                Result res = null;

                try
                {
                    if (DataProvider != null)
                    {
                        // Restores provider state from the recording before Prepare, so Prepare
                        // and Run see the restored data.
                        DataProvider.Deserialize(Param.Recording);
                    }

                    // When a command needs a connection and none exists, Prepare and Run are
                    // skipped entirely. Close and result output still run through the finally
                    // block.
                    if (RequireConnection && !DataController.IsConnected)
                    {
                        res = new Result(ExitCode.FAIL,
                                           new Services.Messaging.LocalError(Resource.ErrMustLogin)
                            );
                        return res;
                    }

                    res = Prepare();
                    // The log is attached before Run so that even a failed Prepare result carries
                    // the collected messages. A Result returned by Run does not get MessageLog set
                    // here.
                    res.MessageLog = MessageLog;

                    // The implicit bool conversion is true only for ExitCode.OK, so a CANCEL from
                    // Prepare stops the command as a FAIL would.
                    if (res)
                    {
                        res = Run();
                    }

                    return res;
                }
                catch (Exception e)
                {
                    res = new Result(e);
                    return res;
                }
                finally
                {
                    try
                    {
                        // Close runs on every path, including the early return for a missing
                        // connection and the catch branch. A failure in Close or Serialize is
                        // swallowed so the result is still reported and the status bar is still
                        // reset.
                        Close();
                        // The recording is taken after Close so that anything the provider
                        // gathered during cleanup is part of it. Without a data provider the
                        // recording is an empty string rather than null.
                        res.ExecutionRecording = DataProvider != null ? DataProvider.Serialize() : string.Empty;
                    }
                    catch
                    {
                        // we don't want this method to stop the flow if it fails.
                    }

                    // Reporting happens in the finally block, so failures caught above are shown
                    // to the user as well as returned. It runs before the using block disposes, so
                    // the controller still writes to this command's log at that point.
                    OutputResult(res);
                    AppConnector?.ResetStatusBarMessage();
                }
            }
        }


        /// <summary>
        /// This method outputs the status message to the shell
        /// </summary>
        /// <param name="message"> The message object </param>
        protected virtual void DisplayStatusMessage(string message)
        {
            AppConnector?.SetStatusBarMessage(message);
        }


        /// <summary>
        /// The command name
        /// </summary>
        public virtual string Name => string.Empty;


        /// <summary>
        /// This method indicates whether this command requires the existence of a VaultConnection
        /// </summary>
        public virtual bool RequireConnection => true;


        /// <summary>
        /// This method is called before actually run the command
        /// </summary>
        /// <returns>The prepare result</returns>
        protected virtual Result Prepare()
        {
            return new Result(true);
        }


        /// <summary>
        /// This method is called after the command has run
        /// </summary>
        protected virtual void Close() { }


        /// <summary>
        /// The abstract virtual method which perform the actual command
        /// </summary>
        /// <returns>The execution result</returns>
        protected abstract Result Run();


        /// <summary>
        /// This method is called in the end to process the result in non-interactive mode
        /// </summary>
        /// <param name="res">The AddIn command workflow operation result</param>
        protected void OutputResult(Result res)
        {
            // ReportResult set to false suppresses all output, both the log and the single
            // message.
            if (!ReportResult)
            {
                return;
            }

            // Interactive flag indicates whether incontrol of the UI operation
            // headless mode if no handler
            if (!Interactive && MessageHandler == null)
            {
                return;
            }

            // A non-empty log takes priority over the result's own message, so only one of them is
            // ever shown.
            if (MessageLog != null && !MessageLog.IsEmpty)
            {
                MessageHandler.Output(MessageLog);
            }
            else if (res != null)
            {
                // Message may be null when the result carries neither a message nor an exception;
                // the handler overload ignores a null message.
                MessageHandler.Output(res.Message);
            }
        }
    }
}
