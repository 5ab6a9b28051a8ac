/*
 * Drives the add-in's session, login, check-in, check-out, property update, undo, download,
 * example program and view models end to end. Each test gets a fresh Scenario with its own
 * file-store server folder. Most tests go through Start, which disconnects the static framework
 * session and usually logs in. They then check the server contents, local file attributes, the
 * host's recorded Calls and the dialog texts captured in Dialogs.Shown. CheckInAll and Start clear
 * those recordings, so each assertion sees only the step under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel;
using Autodesk.DataManagement.Addin.UI.ViewModel.Helper;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using DataManagementAddin;
using Xunit;

using Framework = Autodesk.DataManagement.Addin.Framework;
using Dialogs = Autodesk.DataManagement.Client.Framework.Forms.Library;
using LocalFile = Autodesk.DataManagement.Addin.Framework.Services.File;

namespace Tests.Addin
{
    // The data-management add-in (002, 011, 020) run as the example host runs it, against the
    // file-store server stand-in. One class: the framework's session is shared.
    public class AddinTests
    {
        /// <summary>
        /// xUnit creates this class once per test method, so each test gets its own GUID-named
        /// folder below the temp path.
        /// </summary>
        readonly Scenario _scenario = new Scenario(Path.Combine(Path.GetTempPath(), "TestsAddin", Guid.NewGuid().ToString("N")));
        /// <summary>
        /// Host returned by the last Start; tests read its Calls to see what the workflows asked
        /// the host to do.
        /// </summary>
        FolderHost _host;

        /// <summary>
        /// Disconnecting first matters because the framework session is static and may still be
        /// connected from an earlier test. previousLogin is passed to the scenario. When login is
        /// true, the scenario's default credentials are used and success is asserted. Dialogs shown
        /// during setup are cleared afterwards.
        /// </summary>
        FolderHost Start(bool previousLogin = false, bool login = true)
        {
            Framework.Entry.ActiveDataController.Disconnect(false);
            _host = _scenario.Start(previousLogin);
            if (login)
                Assert.True(Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = _scenario.Login() })));
            Dialogs.Shown.Clear();
            return _host;
        }

        /// <summary>
        /// Queries the active controller for a file's server status; tests use it to see which
        /// operation (check in, check out, undo) a file can join after a workflow.
        /// </summary>
        IFileStatus Status(string path) => Framework.Entry.ActiveDataController.GetFileStatus(new LocalFile(path));

        /// <summary>
        /// Puts the scenario's files on the server, then clears dialogs and host calls so a
        /// following workflow is checked from a quiet, checked-in state.
        /// </summary>
        void CheckInAll()
        {
            Assert.True(new CheckIn().Execute());
            Dialogs.Shown.Clear();
            _host.Calls.Clear();
        }

        [Fact]
        public void Session_InitLoadsTheVaultControllerAndShutdownSavesAndDisconnects()
        {
            Start();
            var prefsFile = Path.Combine(_scenario.WorkingFolder, "prefs.txt");
            // Preferences point at a file in the working folder, so the test can see Shutdown
            // write it out.
            Framework.Entry.Options.Preferences = new ApplicationPreferencesService(prefsFile);
            Assert.Equal("Data Management Example", Framework.Entry.AppName);
            var controller = Framework.Entry.ActiveDataController;
            Assert.Equal("Autodesk.DataManagement.Addin.Vault.DataController", controller.GetType().FullName);
            Assert.True(controller.IsConnected);

            Framework.Entry.Shutdown();

            Assert.False(controller.IsConnected);
            Assert.True(File.Exists(prefsFile));
            // Shutdown leaves a new controller instance in place, not just the old one
            // disconnected.
            Assert.NotSame(controller, Framework.Entry.ActiveDataController);
        }

        [Fact]
        public void Startup_LogsInWithThePreviousLoginOnlyWhenAutoLoginIsOn()
        {
            // With a stored previous login, Startup connects. After auto login is turned off, the
            // same call still returns success but leaves the controller disconnected.
            Start(previousLogin: true, login: false);
            Assert.True(Entry.Startup(true));
            Assert.True(Framework.Entry.ActiveDataController.IsConnected);

            Framework.Entry.ActiveDataController.Disconnect(false);
            Framework.Entry.Preferences.IsAutoLogin = false;
            Assert.True(Entry.Startup(true));
            Assert.False(Framework.Entry.ActiveDataController.IsConnected);
        }

        [Fact]
        public void Login_RefusesAWrongPasswordAndCancelsWhenConnected()
        {
            Start(login: false);
            // A wrong password yields FAIL, an "Invalid user name" message and the server's
            // bad-login code as text, and no connection.
            var refused = Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = _scenario.Login("wrong") }));
            Assert.Equal(ExitCode.FAIL, refused.Code);
            Assert.Contains("Invalid user name", refused.Message.Text);
            Assert.Equal(FileStore.ErrorBadLogin.ToString(), refused.ErrorCode);
            Assert.False(Framework.Entry.ActiveDataController.IsConnected);

            Assert.True(Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = _scenario.Login() })));
            // Logging in again while connected gives CANCEL rather than an error.
            var again = Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = _scenario.Login() }));
            Assert.Equal(ExitCode.CANCEL, again.Code);
            Assert.Equal("Vault is already connected.", again.Message.Text);
        }

        [Fact]
        public void Login_WithAProviderGivingNoConnectParamDoesNothing()
        {
            Start(login: false);
            // A provider giving no connect parameter returns OK without connecting, so missing
            // login data is not reported as a failure.
            Assert.Equal(ExitCode.OK, Entry.Login(new LoginDataProvider(null)).Code);
            Assert.False(Framework.Entry.ActiveDataController.IsConnected);
        }

        [Fact]
        public void Logout_DisconnectsAndThenCancels()
        {
            Start();
            Assert.True(Entry.Logout(null, false));
            Assert.False(Framework.Entry.ActiveDataController.IsConnected);
            // A second logout, once disconnected, returns a result whose message says so.
            Assert.Equal("Vault is already disconnected.", Entry.Logout(null, false).Message.Text);
        }

        [Fact]
        public void CheckIn_PutsTheActiveDocumentAndItsReferencesOnTheServer()
        {
            Start();
            Assert.True(new CheckIn().Execute());

            var session = new FileStore(_scenario.Server).Login(Scenario.Vault, Scenario.User, Scenario.Password);
            var main = session.GetLatest("$/Main.asm");
            // The server copy of Main.asm lists as children the two parts the folder host reports
            // as references.
            Assert.Equal(new[] { "$/Parts/Part1.prt", "$/Parts/Part2.prt" }, main.Children.Select(c => c.Path));
            Assert.Equal(new LocalFile(_scenario.Part2).Checksum, session.GetLatest("$/Parts/Part2.prt").Checksum);
            // After check-in the host is asked to make the document read-only, and its status no
            // longer allows a further check-in.
            Assert.Contains("read-only Main.asm", _host.Calls);
            Assert.False(Status(_scenario.Main).CanParticipateCheckIn);
        }

        /// <summary>
        /// Host that reports neither a reference graph nor direct children, so check-in sees only
        /// the active file.
        /// </summary>
        class NoReferencesHost : FolderHost
        {
            public NoReferencesHost(string file) : base(file) { }
            public override IFileAssociationGraph GetChildrenGraph(IFile file) => null;
            public override IList<IFile> GetDirectChildren(IFile parent) => null;
        }

        [Fact]
        public void CheckIn_OfADocumentWithoutReferences()
        {
            Start();
            // Replacing AppConnector makes Part1 the active document; Main.asm, never checked in
            // here, must stay off the server.
            Framework.Entry.AppConnector = new NoReferencesHost(_scenario.Part1);
            Assert.True(new CheckIn().Execute());
            Assert.True(Status(_scenario.Part1).Exists);
            Assert.False(Status(_scenario.Main).Exists);
        }

        /// <summary>
        /// Relocation copies the file, leaving the source in place, and moves ActiveFile along when
        /// the copied file was active. ReopenFile only records a call, so the test can prove no
        /// reopen happened.
        /// </summary>
        class MovingHost : FolderHost
        {
            public MovingHost(string file) : base(file) { }

            public override IFile RelocateFile(IFile file, string newLocation)
            {
                File.Copy(file.FullPathName, newLocation);
                if (file.FullPathName == ActiveFile)
                    ActiveFile = newLocation;
                return new LocalFile(newLocation);
            }

            public override IList<IFile> GetDirectChildren(IFile parent) => null;
            public override IFileAssociationGraph GetChildrenGraph(IFile file) => null;
            public override void ReopenFile(IFile file, string newLocation) => Calls.Add("reopen " + newLocation);
        }

        /// <summary>
        /// Check-in provider naming a destination folder, refusing to save or delete originals, and
        /// supplying a fixed comment the test looks for on the server.
        /// </summary>
        class IntoFolder : DataProviderAdaptor, ICheckInDataProvider
        {
            public IntoFolder(string folder) { DestinationPath = folder; }
            public string DestinationPath { get; private set; }
            public bool CanSaveFile(IFile file) => false;
            public bool CanDeleteOriginal() => false;
            public bool CanDeleteAll(IFile root) => false;
            public CheckInOptions GetOptions(string checkOutComment, bool useAdvancedOptions = false, IFileAssociationGraph fileGraph = null, IList<IFile> requestedFiles = null)
                => new CheckInOptions { Comment = "moved in" };
        }

        [Fact]
        public void CheckIn_OfADocumentTheHostMovesIntoTheWorkingFolderRetitlesIt()
        {
            Start();
            // The file sits beside the working folder, not inside it, so check-in must relocate it
            // into the destination before uploading.
            var outside = Path.Combine(Path.GetDirectoryName(_scenario.WorkingFolder), "Loose.prt");
            File.WriteAllText(outside, "loose part\n");
            var host = new MovingHost(outside);
            Framework.Entry.AppConnector = host;

            Assert.True(new CheckIn { DataProvider = new IntoFolder(_scenario.WorkingFolder) }.Execute());

            var session = new FileStore(_scenario.Server).Login(Scenario.Vault, Scenario.User, Scenario.Password);
            Assert.Equal("moved in", session.GetLatest("$/Loose.prt").Comment);
            // The moved document is retitled through the host rather than reopened.
            Assert.Contains("title Loose.prt", host.Calls);
            Assert.DoesNotContain(host.Calls, c => c.StartsWith("reopen"));
        }

        [Fact]
        public void CheckOut_ReservesEveryChosenFileWithProgressCounts()
        {
            Start();
            CheckInAll();
            Assert.True(new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute());

            Assert.True(Status(_scenario.Part2).CanParticipateUndoCheckOut);
            Assert.Equal("editing", Status(_scenario.Part2).CheckOutComment);
            // The provider built with false leads to no property calls on the host, whereas the
            // UpdateProperties test below builds it with true and expects them.
            Assert.Contains("writable Part1.prt", _host.Calls);
            Assert.DoesNotContain(_host.Calls, c => c.StartsWith("properties"));
            Assert.Contains(Dialogs.Shown, s => s.StartsWith("Progress: Check out in progress..."));
            // The progress dialog counts all three scenario files as checked out.
            Assert.Contains(Dialogs.Shown, s => s.Contains("| 3 of 3 file(s) checked out. |"));
        }

        [Fact]
        public void CheckOut_OfAGraphWithAMissingFileReportsItAndGoesOn()
        {
            Start();
            CheckInAll();
            // Check-in left the file read-only, and File.Delete refuses read-only files on
            // Windows, so the attribute is cleared first.
            File.SetAttributes(_scenario.Part1, FileAttributes.Normal);
            File.Delete(_scenario.Part1);

            Assert.True(new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute());

            Assert.True(Status(_scenario.Part2).CanParticipateUndoCheckOut);
            Assert.True(Status(_scenario.Part1).CanParticipateCheckOut);
            // The deleted Part1 is reported in a restrictions dialog ending with its path. The
            // other files are still checked out, and Part1 stays available for check-out.
            Assert.Contains(Dialogs.Shown, s => s.StartsWith("Restrictions Error: Check-in canceled.: The following file(s) cannot be checked in because they have been deleted"));
            Assert.Contains(Dialogs.Shown, s => s.EndsWith(_scenario.Part1));
        }

        [Fact]
        public void CheckOut_StopsWhenTheUserCancelsTheProgress()
        {
            Start();
            CheckInAll();
            // CancelAfterSteps is a static switch on the progress dialog. The finally resets it so
            // later tests are not cancelled. Main.asm must still be checked in afterwards.
            Connectivity.Common.CommonProgressDlg.CancelAfterSteps = 1;
            try
            {
                Assert.Equal(ExitCode.CANCEL, new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute().Code);
            }
            finally
            {
                Connectivity.Common.CommonProgressDlg.CancelAfterSteps = null;
            }
            Assert.True(Status(_scenario.Main).CanParticipateCheckOut);
        }

        [Fact]
        public void UpdateProperties_GivesTheHostTheServerPropertiesOfCheckedOutFiles()
        {
            Start();
            CheckInAll();
            Assert.True(new UpdateProperties { DataProvider = new CheckOutEverything(true) }.Execute());
            // Version 1 and the user alice come from CheckInAll; the match stops at Created=, so
            // that value is not checked.
            Assert.Contains(_host.Calls, c => c.StartsWith("properties of Part1.prt: Version=1, Comment=, CreatedBy=alice, Created="));
            Assert.True(Status(_scenario.Main).CanParticipateUndoCheckOut);
        }

        [Fact]
        public void UndoCheckOut_GivesTheFilesBackAndRestoresTheServerCopy()
        {
            Start();
            CheckInAll();
            new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute();
            // Part1 is edited after check-out, and the check-out's dialogs are cleared. Below,
            // this shows whether undo replaced the edit and which dialogs the undo alone showed.
            File.AppendAllText(_scenario.Part1, "dropped\n");
            Dialogs.Shown.Clear();

            Assert.True(new UndoCheckOut { DataProvider = new UndoEverything() }.Execute());

            // The local edit is gone, because undo brought back Part1's server content.
            Assert.Equal("part one\n", File.ReadAllText(_scenario.Part1));
            Assert.True(Status(_scenario.Part1).CanParticipateCheckOut);
            Assert.Contains("read-only Part1.prt", _host.Calls);
            Assert.Contains(Dialogs.Shown, s => s.StartsWith("Progress: Undo Check Out in progress..."));
            Assert.Contains(Dialogs.Shown, s => s.Contains("| 2 of 3 file(s) checked out. | $/Parts/Part1.prt"));
        }

        [Fact]
        public void Download_BringsChildrenReadOnlyChecksOutTheListedFileAndKeepsLocallyChangedCopies()
        {
            Start();
            CheckInAll();
            // Part1 is deleted and Part2 changed locally; both were made read-only by check-in, so
            // the attribute is cleared before touching them.
            File.SetAttributes(_scenario.Part1, FileAttributes.Normal);
            File.Delete(_scenario.Part1);
            File.SetAttributes(_scenario.Part2, FileAttributes.Normal);
            File.WriteAllText(_scenario.Part2, "changed\n");
            var main = new LocalFile(_scenario.Main);
            // Only Main.asm is listed, paired with its server file, and the download action is set
            // to check out.
            var list = new DownloadList(new[] { (IFile)main }, new[] { Status(_scenario.Main).RemoteFile });
            list.Options.Action = DownloadOptions.Actions.CheckOut;

            var result = new Download { DataProvider = list }.Execute();

            // The missing child comes back read-only, and the listed file is checked out and
            // writable. The locally changed Part2 is kept as it was, and only Main.asm counts as
            // processed.
            Assert.True(result);
            Assert.Equal("part one\n", File.ReadAllText(_scenario.Part1));
            Assert.True(File.GetAttributes(_scenario.Part1).HasFlag(FileAttributes.ReadOnly));
            Assert.True(Status(_scenario.Main).CanParticipateUndoCheckOut);
            Assert.False(File.GetAttributes(_scenario.Main).HasFlag(FileAttributes.ReadOnly));
            Assert.Equal("changed\n", File.ReadAllText(_scenario.Part2));
            Assert.Equal(new[] { _scenario.Main }, result.ProcessedFiles.Select(s => s.File.FullPathName));
        }

        /// <summary>
        /// Lists every file under the folder, sorted by path, as its path plus base64 content, so
        /// two snapshots are equal only if no file was added, removed or changed, binary files
        /// included.
        /// </summary>
        static string[] Snapshot(string folder) => Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f)
            .Select(f => f + " " + Convert.ToBase64String(File.ReadAllBytes(f))).ToArray();

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // its one part is both the part taken away and the part changed
        public void Example_RunsTheJobsOnTheUsersOwnAssemblyAndDeletesNoneOfIt(bool onePart)
        {
            // The root's work folder gets an assembly, a binary part in a subfolder, a second part
            // and a non-part file; the program is then run on the root.
            var root = Path.Combine(Path.GetTempPath(), "TestsAddin", Guid.NewGuid().ToString("N"));
            var work = Path.Combine(root, "work");
            Directory.CreateDirectory(Path.Combine(work, "Housing"));
            File.WriteAllText(Path.Combine(work, "Gearbox.asm"), onePart ? "ref Housing/Case.prt\ngearbox\n" : "ref Housing/Case.prt\nref Shaft.prt\ngearbox\n");
            File.WriteAllBytes(Path.Combine(work, "Housing", "Case.prt"), new byte[] { 0xff, 0xfe, 0, 1, 2 });
            File.WriteAllText(Path.Combine(work, "Shaft.prt"), "shaft\n");
            File.WriteAllText(Path.Combine(work, "notes.txt"), "not a part\n");
            var before = Snapshot(work);
            // The static session may still be connected from another test, so it is disconnected
            // before the program runs.
            Framework.Entry.ActiveDataController.Disconnect(false);

            Assert.Equal(0, Program.Main(new[] { root }));

            // Apart from the .localmeta files the program adds, the work folder is byte for byte
            // unchanged.
            Assert.Equal(before, Snapshot(work).Where(f => !f.Contains(".localmeta")));
            var session = new FileStore(Path.Combine(root, "server")).Login(Scenario.Vault, Scenario.User, Scenario.Password);
            // With onePart the assembly references only Case.prt, so it alone becomes
            // Gearbox.asm's child; no Main.asm is uploaded, and Case.prt ends read-only.
            Assert.Equal(onePart ? new[] { "$/Housing/Case.prt" } : new[] { "$/Housing/Case.prt", "$/Shaft.prt" }, session.GetLatest("$/Gearbox.asm").Children.Select(c => c.Path));
            Assert.Null(session.GetLatest("$/Main.asm"));
            Assert.True(File.GetAttributes(Path.Combine(work, "Housing", "Case.prt")).HasFlag(FileAttributes.ReadOnly));
        }

        [Fact]
        public void Example_RefusesAFolderWhoseFilesItWouldOverwrite()
        {
            var root = Path.Combine(Path.GetTempPath(), "TestsAddin", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "work"));
            File.WriteAllText(Path.Combine(root, "work", "Main.asm"), "no references\n");

            // Exit code 2 when the work folder already holds a Main.asm; that file keeps its
            // content and no server folder is created.
            Assert.Equal(2, Program.Main(new[] { root }));

            Assert.Equal("no references\n", File.ReadAllText(Path.Combine(root, "work", "Main.asm")));
            Assert.False(Directory.Exists(Path.Combine(root, "server")));
        }

        [Fact]
        public void Messages_AWorkflowWithoutConnectionReportsOnlyWhenAskedTo()
        {
            Start(login: false);
            // With ReportResult false a workflow without a connection still carries its message
            // but shows no dialog.
            var quiet = new CheckIn { ReportResult = false }.Execute();
            Assert.Equal("You must login to Vault first.", quiet.Message.Text);
            Assert.Empty(Dialogs.Shown);

            // With the default setting the same failure is shown once, titled with the add-in's
            // name.
            Assert.False(new CheckIn().Execute());
            Assert.Equal(new[] { "Autodesk Addin: You must login to Vault first." }, Dialogs.Shown);
        }

        /// <summary>
        /// List view model over the scenario's three files, in this order, through the active
        /// controller; no login is needed.
        /// </summary>
        FileListViewModel FileList()
        {
            var files = new[] { _scenario.Main, _scenario.Part1, _scenario.Part2 };
            return new FileListViewModel(new FolderItems(Framework.Entry.ActiveDataController, files));
        }

        [Fact]
        public void FileList_CheckAllCountsTheSelectionAndSettingsSurviveSaveAndLoad()
        {
            Start(login: false);
            // Storage is wired to the framework preferences so Save and Load below go through
            // them.
            ApplicationPreferences.Instance.PersistentStorage = new PreferencesStorage(Framework.Entry.Preferences);
            var list = FileList();
            list.CheckAll(false);
            Assert.StartsWith("0 files selected", list.SelectionDescription);
            Assert.False(list.CanConfirm);
            // Index 2 is Part2.prt, following the order FileList passes the files in.
            list.ListView[2].IsSelected = true;
            list.UpdateSelectionDescription();
            Assert.Equal("1 file selected, 0.01 MB", list.SelectionDescription);
            list.Save();

            var again = FileList();
            again.CheckAll(true);
            Assert.StartsWith("3 files selected", again.SelectionDescription);
            // Load replaces the all-checked selection with the saved one, leaving only Part2.prt
            // selected.
            again.Load();
            Assert.Equal(new[] { "Part2.prt" }, again.ListView.Where(f => f.IsSelected).Select(f => f.DisplayName));
            Assert.True(again.CommandOpenSettings.CanExecute(null));
        }

        [Fact]
        public void FileList_FolderViewNodesKnowTheirParents()
        {
            Start(login: false);
            // The folder view has one root, $, and every node under it has Parent set back to that
            // root.
            var root = Assert.Single(FileList().FolderView);
            Assert.Equal("$", root.Data.DisplayName);
            Assert.All(root.Items, item => Assert.Same(root, item.Parent));
            Assert.Contains(root.Items, i => i.Data.DisplayName == "Main.asm");
        }

        /// <summary>
        /// One-edge dependency tree that is also its own only association: Parent is the root,
        /// Child its one dependent, and Add and Remove refuse every change.
        /// </summary>
        class Tree : IFileDataNodeTree, IFileDataNodeAssociation
        {
            public Tree(FileDataNode parent, FileDataNode child) { Parent = parent; Child = child; }
            public FileDataNode Parent { get; private set; }
            public FileDataNode Child { get; private set; }
            public FileDataNode Root => Parent;
            public IEnumerable<FileDataNode> Nodes => new[] { Parent, Child };
            public IEnumerable<IFileDataNodeAssociation> Associations => new[] { this };
            public bool Add(IFileDataNodeAssociation association) => false;
            public bool Remove(IFileDataNodeAssociation association) => false;
        }

        /// <summary>
        /// Items source whose single tree links the first file to the second, in the order given to
        /// the base class.
        /// </summary>
        class DesignItems : FolderItems, IDesignViewModelItemsSource
        {
            public DesignItems(IDataController controller, string parent, string child) : base(controller, new[] { parent, child })
            {
                FileItemDependencyTrees = new List<IFileDataNodeTree> { new Tree(ItemsSource[0], ItemsSource[1]) };
            }
            public IList<IFileDataNodeTree> FileItemDependencyTrees { get; private set; }
        }

        /// <summary>
        /// Minimal concrete design view; Show runs UpdateViews on the requested files with the
        /// children flag and both other flags false.
        /// </summary>
        class DesignList : DependencyTreeDesignViewModel
        {
            public DesignList(IDesignViewModelItemsSource items) : base(items) { }
            public override string Uid => "Design";
            public override string HelpKeyword => "Design";
            public override string Title => "Design";
            public void Show(bool includeChildren) => UpdateViews(RequestedFiles, includeChildren, false, false);
        }

        [Fact]
        public void DesignList_ShowsTheRequestedFileWithItsChildrenOnlyWhenAsked()
        {
            Start(login: false);
            var design = new DesignList(new DesignItems(Framework.Entry.ActiveDataController, _scenario.Main, _scenario.Part1));

            // With children, Main.asm is the single top node with Part1.prt under it, selected,
            // and both files appear in the list view.
            design.Show(includeChildren: true);
            var main = Assert.Single(design.DesignView);
            Assert.Equal("Part1.prt", Assert.Single(main.Items).Data.DisplayName);
            Assert.Equal(new[] { "Main.asm", "Part1.prt" }, design.ListView.Select(f => f.DisplayName).OrderBy(n => n));
            Assert.True(((FileDataNode)main.Items[0].Data).IsSelected);

            // Without children only Main.asm is listed; Part1 stays in the tree but disabled, and
            // the description counts one file.
            design.Show(includeChildren: false);
            Assert.Equal(new[] { "Main.asm" }, design.ListView.Select(f => f.DisplayName));
            Assert.False(((FileDataNode)design.DesignView[0].Items[0].Data).IsEnabled);
            Assert.Equal("1 file selected, 0.01 MB", design.SelectionDescription);
        }
    }
}
