using System;
using System.IO;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel.Helper;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

using Framework = Autodesk.DataManagement.Addin.Framework;
using Dialogs = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace DataManagementAddin
{
    /// <summary>A server with one account and a working folder with an assembly and its two parts.</summary>
    public class Scenario
    {
        public const string Vault = "Designs", User = "alice", Password = "secret";

        public Scenario(string root)
        {
            if (Directory.Exists(root))
                foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    File.SetAttributes(file, FileAttributes.Normal);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Server = Path.Combine(root, "server");
            WorkingFolder = Path.Combine(root, "work");
            new FileStore(Server).AddAccount(Vault, User, Password);
            Directory.CreateDirectory(Path.Combine(WorkingFolder, "Parts"));
            File.WriteAllText(Main, "ref Parts/Part1.prt\nref Parts/Part2.prt\nassembly\n");
            File.WriteAllText(Part1, "part one\n");
            File.WriteAllText(Part2, "part two\n");
        }

        public string Server { get; private set; }
        public string WorkingFolder { get; private set; }
        public string Main => Path.Combine(WorkingFolder, "Main.asm");
        public string Part1 => Path.Combine(WorkingFolder, "Parts", "Part1.prt");
        public string Part2 => Path.Combine(WorkingFolder, "Parts", "Part2.prt");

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
            prefs.Set("Vault", "WorkingFolder", WorkingFolder);
            if (previousLogin)
            {
                var info = Login();
                prefs.Set("Login", "Server", info.Server);
                prefs.Set("Login", "Vault", info.Vault);
                prefs.Set("Login", "UserName", info.UserName);
                prefs.Set("Login", "Password", info.Password);
                prefs.IsAutoLogin = true;
            }
            Framework.Entry.Options.Preferences = prefs;
            Framework.Entry.Options.IsConsoleApp = true;
            Framework.Entry.Options.SupportReferenceEdit = true;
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
            var scenario = new Scenario(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "DataManagementAddin"));
            _host = scenario.Start(previousLogin: true);
            Console.WriteLine("Working folder: " + scenario.WorkingFolder);

            Report("Startup (auto-login)", Entry.Startup(true));
            Report("Logout", Entry.Logout(null, false));
            Report("Login with a wrong password", Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = scenario.Login("wrong") })));
            Report("Login", Entry.Login(new LoginDataProvider(new ConnectParam { ConnectInfo = scenario.Login() })));
            Report("CheckIn", new CheckIn().Execute());
            Report("CheckOut", new CheckOut { DataProvider = new CheckOutEverything(false) }.Execute());
            Report("UpdateProperties", new UpdateProperties { DataProvider = new CheckOutEverything(true) }.Execute());

            File.AppendAllText(scenario.Part1, "an edit to drop\n");
            Report("UndoCheckOut", new UndoCheckOut { DataProvider = new UndoEverything() }.Execute());
            Console.WriteLine("  Part1.prt now reads: " + File.ReadAllText(scenario.Part1).Trim());

            File.Delete(scenario.Part1);
            File.SetAttributes(scenario.Part2, FileAttributes.Normal);
            File.WriteAllText(scenario.Part2, "part two, changed here\n");
            var main = new Framework.Services.File(scenario.Main);
            var version = Framework.Entry.ActiveDataController.GetFileStatus(main).RemoteFile;
            Report("Download", new Download { DataProvider = new DownloadList(new[] { (IFile)main }, new[] { version }) }.Execute());
            Console.WriteLine("  Part1.prt is back: " + File.Exists(scenario.Part1) + "; Part2.prt kept: " + File.ReadAllText(scenario.Part2).Trim());

            Report("Logout", Entry.Logout(null, false));
            Report("CheckIn while logged out", new CheckIn().Execute());

            var files = new[] { scenario.Main, scenario.Part1, scenario.Part2 };
            ApplicationPreferences.Instance.PersistentStorage = new PreferencesStorage(Framework.Entry.Preferences);
            var dialog = new FileListViewModel(new FolderItems(Framework.Entry.ActiveDataController, files));
            dialog.CheckAll(true);
            Console.WriteLine("File list, all checked: " + dialog.SelectionDescription + "; folders: "
                + string.Join(", ", dialog.FolderView.Select(f => f.Data.DisplayName + "(" + f.Items.Count + ")")));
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
            Console.WriteLine(job + ": " + result.Code + (result.Message != null ? " - " + result.Message.Text : string.Empty)
                + "; connected: " + Framework.Entry.ActiveDataController.IsConnected);
            foreach (var line in Dialogs.Shown.Concat(_host.Calls))
                Console.WriteLine("  " + line.Replace("\n", " "));
            Dialogs.Shown.Clear();
            _host.Calls.Clear();
        }
    }
}
