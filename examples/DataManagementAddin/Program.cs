/*
 * Sets up a working folder and a server account, starts the add-in with a FolderHost, then runs a
 * fixed sequence of workflows and prints each result through Report. Scenario finds or makes the
 * assembly under "work" and logs in, creating the account if login fails. Start installs
 * preferences and the host into the framework; it must run before any Report, which reads the
 * host's Calls. The parts are edited or deleted between jobs and restored afterwards, so the
 * user's files end as they began. Last, a file-list dialog saves and reloads its choices through
 * the preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel.Helper;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

using Framework = Autodesk.DataManagement.Addin.Framework;
using Dialogs = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace DataManagementAddin
{
    /// <summary>
    /// A server with one account and a working folder. When the folder's "work" already holds an
    /// assembly (a .asm file whose "ref" lines name its parts), the jobs run on those files; only
    /// when it holds none are an assembly and its two parts made. Nothing found there is deleted.
    /// </summary>
    public class Scenario
    {
        /// <summary>
        /// Vault is also the name FolderItems shows in the dialog.
        /// </summary>
        public const string Vault = "Designs", User = "alice", Password = "secret";

        public Scenario(string root)
        {
            Server = Path.Combine(root, "server");
            WorkingFolder = Path.Combine(root, "work");
            // MakeAssembly runs only when no usable assembly is found, so existing files are
            // reused, never rewritten.
            Main = FindAssembly(WorkingFolder) ?? MakeAssembly();
            // Parts follow the order of Main's "ref " lines. The list is never empty, since
            // FindAssembly keeps only assemblies with children and MakeAssembly writes two, so
            // Part1 and Part2 always resolve; with one part they are the same file.
            Parts = new FolderHost(Main).GetDirectChildren(new Framework.Services.File(Main)).Select(f => f.FullPathName).ToList();
            var store = new FileStore(Server);
            try
            {
                // A ServerException from Login is taken as a missing account, which AddAccount
                // then creates; other exceptions reach the caller.
                store.Login(Vault, User, Password);
            }
            catch (ServerException)
            {
                store.AddAccount(Vault, User, Password);
            }
        }

        public string Server { get; private set; }
        public string WorkingFolder { get; private set; }
        public string Main { get; private set; }
        public IList<string> Parts { get; private set; }
        public string Part1 => Parts[0];
        public string Part2 => Parts[Parts.Count - 1];

        /// <summary>The first assembly, by path, whose parts are all there and that no other such assembly names; null when there is none.</summary>
        private static string FindAssembly(string folder)
        {
            // A missing folder counts as no assembly, so MakeAssembly creates the folder.
            if (!Directory.Exists(folder))
                return null;
            var host = new FolderHost(null);
            // Searches subfolders too and sorts ordinally, so the same folder always yields the
            // same choice whatever the culture.
            var assemblies = Directory.GetFiles(folder, "*.asm", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (IFile)new Framework.Services.File(f))
                .Select(f => new { File = f, Children = host.GetDirectChildren(f) })
                .Where(a => a.Children.Count > 0 && a.Children.All(c => c.Exists))
                .ToList();
            // Picks the first assembly that no other kept assembly names as a child, so a
            // sub-assembly is never chosen over the assembly that uses it. The Contains test
            // relies on the file type's equality.
            return assemblies.FirstOrDefault(a => !assemblies.Any(o => o.Children.Contains(a.File)))?.File.FullPathName;
        }

        /// <summary>Makes Main.asm and Parts/Part1.prt, Part2.prt; refuses when any of them is already there.</summary>
        private string MakeAssembly()
        {
            var main = Path.Combine(WorkingFolder, "Main.asm");
            var part1 = Path.Combine(WorkingFolder, "Parts", "Part1.prt");
            var part2 = Path.Combine(WorkingFolder, "Parts", "Part2.prt");
            // All three paths are checked before anything is written, so a partial set is never
            // overwritten; Program reports the IOException and exits with 2.
            var there = new[] { main, part1, part2 }.FirstOrDefault(File.Exists);
            if (there != null)
                throw new IOException(there + " is there but is no assembly whose parts are all there; nothing was changed.");
            Directory.CreateDirectory(Path.Combine(WorkingFolder, "Parts"));
            // The forward-slash "ref" paths are resolved by FolderHost.GetDirectChildren against
            // Main's folder.
            File.WriteAllText(main, "ref Parts/Part1.prt\nref Parts/Part2.prt\nassembly\n");
            File.WriteAllText(part1, "part one\n");
            File.WriteAllText(part2, "part two\n");
            return main;
        }

        /// <summary>
        /// With no argument the login uses the account's password; any other value gives a login
        /// meant to fail.
        /// </summary>
        public ConnectInfo Login(string password = Password)
        {
            return new ConnectInfo { Server = Server, Vault = Vault, UserName = User, Password = password };
        }

        /// <summary>
        /// Starts the add-in as a host does: in-memory preferences holding the working folder (and,
        /// with a previous login, that login and auto-login), then the host itself.
        /// </summary>
        public FolderHost Start(bool previousLogin)
        {
            Framework.Entry.Init("Data Management Example");
            var prefs = new ApplicationPreferencesService();
            // The working folder is always stored; the login entries are added only with
            // previousLogin.
            prefs.Set("Vault", "WorkingFolder", WorkingFolder);
            if (previousLogin)
            {
                var info = Login();
                prefs.Set("Login", "Server", info.Server);
                prefs.Set("Login", "Vault", info.Vault);
                prefs.Set("Login", "UserName", info.UserName);
                prefs.Set("Login", "Password", info.Password);
                // Auto-login is switched on together with the stored login, for the Startup(true)
                // that Program runs first.
                prefs.IsAutoLogin = true;
            }
            Framework.Entry.Options.Preferences = prefs;
            Framework.Entry.Options.IsConsoleApp = true;
            Framework.Entry.Options.SupportReferenceEdit = true;
            // The host opens Main, so the workflows act on the assembly and, through its "ref "
            // lines, on its parts.
            var host = new FolderHost(Main);
            Framework.Entry.AppConnector = host;
            return host;
        }
    }

    public static class Program
    {
        static FolderHost _host;

        public static int Main(string[] args)
        {
            Scenario scenario;
            try
            {
                // The optional first argument is the root folder; without it a
                // "DataManagementAddin" folder under the temp path is used.
                scenario = new Scenario(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "DataManagementAddin"));
            }
            catch (IOException ex)
            {
                Console.Error.WriteLine(ex.Message);
                // A refused setup, such as a stray Main.asm without its parts, ends with exit code
                // 2 before anything is started.
                return 2;
            }
            // _host must be set before the first Report, which prints and clears its Calls.
            _host = scenario.Start(previousLogin: true);
            Console.WriteLine("Working folder: " + scenario.WorkingFolder + "; open document: " + scenario.Main
                + "; its parts: " + string.Join(", ", scenario.Parts));

            Report("Startup (auto-login)", Entry.Startup(true));
            Report("Logout", Entry.Logout(null, false));
            // The failing login runs before the correct one, so the report shows the failed result
            // first.
            Report("Login with a wrong password", Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = scenario.Login("wrong") })));
            Report("Login", Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = scenario.Login() })));
            var main = new Framework.Services.File(scenario.Main);
            // When the server already holds Main, it is checked out before CheckIn; on a fresh
            // server CheckIn runs directly.
            if (Framework.Entry.ActiveDataController.GetFileStatus(main).Exists)
                Report("CheckOut (on the server from an earlier run)", new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute());
            Report("CheckIn", new CheckIn().Execute());
            Report("CheckOut", new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute());
            // The provider is built with true, so CanUpdateProperties allows property updates for
            // every file.
            Report("UpdateProperties", new UpdateProperties { DataProvider = new CheckOutEverything(true) }.Execute());

            // The jobs change the user's parts only for a while: what no job puts back, the example does.
            string part1 = scenario.Part1, part2 = scenario.Part2;
            // Part1's bytes are kept so its content can be compared after the undo and put back if
            // the undo left the edit.
            var checkedIn = File.ReadAllBytes(part1);
            File.AppendAllText(part1, "an edit to drop\n");
            Report("UndoCheckOut", new UndoCheckOut { DataProvider = new UndoEverything() }.Execute());
            var undone = File.ReadAllBytes(part1).SequenceEqual(checkedIn);
            Console.WriteLine("  " + Path.GetFileName(part1) + " is as checked in again: " + undone + "; read-only: " + File.GetAttributes(part1).HasFlag(FileAttributes.ReadOnly));
            if (!undone)
                File.WriteAllBytes(part1, checkedIn);

            // Part1 is taken away (a copy made here stays) and Part2 is changed locally; Part2 is read
            // first, as it is Part1 itself in a one-part assembly.
            var part2Bytes = File.ReadAllBytes(part2);
            var part2Attributes = File.GetAttributes(part2);
            var part1Copy = Path.GetTempFileName();
            File.Copy(part1, part1Copy, true);
            // Read-only files cannot be deleted by File.Delete, so the attribute is cleared first.
            File.SetAttributes(part1, FileAttributes.Normal);
            File.Delete(part1);
            // With one part, Part2 is the deleted Part1, so it is neither changed nor restored.
            if (part2 != part1)
            {
                File.SetAttributes(part2, FileAttributes.Normal);
                File.AppendAllText(part2, "changed here\n");
            }
            // Only Main's server version is handed to the download; its parts come with it or not
            // as the download decides.
            var version = Framework.Entry.ActiveDataController.GetFileStatus(main).RemoteFile;
            Report("Download", new Download { DataProvider = new DownloadList(new[] { (IFile)main }, new[] { version }) }.Execute());
            Console.WriteLine("  " + Path.GetFileName(part1) + " is back: " + File.Exists(part1) + ", read-only: " + (File.Exists(part1) && File.GetAttributes(part1).HasFlag(FileAttributes.ReadOnly))
                + (part2 == part1 ? string.Empty : "; " + Path.GetFileName(part2) + " keeps its local change: " + File.ReadAllText(part2).EndsWith("changed here\n")));
            // The saved copy puts Part1 back only when the download did not.
            if (!File.Exists(part1))
                File.Copy(part1Copy, part1);
            // The temp copy may carry Part1's read-only flag, which would block the deletion.
            File.SetAttributes(part1Copy, FileAttributes.Normal);
            File.Delete(part1Copy);
            if (part2 != part1)
            {
                // Bytes are written before the attributes are restored, since a restored read-only
                // flag would block the write.
                File.WriteAllBytes(part2, part2Bytes);
                File.SetAttributes(part2, part2Attributes);
            }

            Report("Logout", Entry.Logout(null, false));
            // Runs after the logout, so the report shows how CheckIn ends without a connection.
            Report("CheckIn while logged out", new CheckIn().Execute());

            var files = new[] { scenario.Main }.Concat(scenario.Parts).ToArray();
            // The dialog's Save and Load go through this storage to the framework's preferences,
            // so the second view model reads what the first one saved.
            ApplicationPreferences.Instance.PersistentStorage = new PreferencesStorage(Framework.Entry.Preferences);
            var dialog = new FileListViewModel(new FolderItems(Framework.Entry.ActiveDataController, files));
            dialog.CheckAll(true);
            Console.WriteLine("File list, all checked: " + dialog.SelectionDescription + "; folders: "
                + string.Join(", ", dialog.FolderView.Select(f => f.Data.DisplayName + "(" + f.Items.Count + ")")));
            // The first list item, Main, is unchecked before saving, so the reloaded dialog shows
            // every file checked except Main.
            dialog.ListView[0].IsSelected = false;
            dialog.Save();
            var again = new FileListViewModel(new FolderItems(Framework.Entry.ActiveDataController, files));
            again.Load();
            Console.WriteLine("File list, settings loaded: " + again.SelectionDescription + "; can confirm: " + again.CanConfirm);

            Framework.Entry.Shutdown();
            Console.WriteLine("Shut down; connected: " + Framework.Entry.ActiveDataController.IsConnected);
            return 0;
        }

        /// <summary>Prints a workflow's result, the dialogs it would have shown and what it asked of the host.</summary>
        static void Report(string job, Result result)
        {
            // Message may be null, and then only the code and the connection state are printed.
            Console.WriteLine(job + ": " + result.Code + (result.Message != null ? " - " + result.Message.Text : string.Empty)
                + "; connected: " + Framework.Entry.ActiveDataController.IsConnected);
            // Dialogs and host calls are cleared after printing, so each report shows only what
            // its own job caused; newlines are flattened so each entry stays on one line.
            foreach (var line in Dialogs.Shown.Concat(_host.Calls))
                Console.WriteLine("  " + line.Replace("\n", " "));
            Dialogs.Shown.Clear();
            _host.Calls.Clear();
        }
    }
}
