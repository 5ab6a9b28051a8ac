// Does the native host's part for the viewer bridge (001): calls its managed entry points as the
// native frame would, and prints what each one did.
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;

unsafe class Program
{
    /// <summary>
    /// Installed as Bridge.GlobalOptionsHookFunc before LaunchGlobalOptions, so it prints the path
    /// and mode that call hands over.
    /// </summary>
    class PrintingOptionsHook : GlobalOptionsHook
    {
        public override void Launch(string path, eOptionsMode advanced) =>
            Console.WriteLine($"global options launched: {path} ({advanced})");
    }

    class ToggleCommand : IToggleCommand
    {
        public void Execute(object parameter, LcUCIPExecutionContext context) =>
            Console.WriteLine($"toggle command executed in context {(int)context}");
    }

    static void Main()
    {
        Bridge.SetCOMAutomationAction(true);
        Console.WriteLine($"COM automation action: {Bridge.IsCOMAutomationAction()}");
        Bridge.Closing = true;
        Console.WriteLine($"closing: {Bridge.Closing}");

        Bridge.GlobalOptionsHookFunc = new PrintingOptionsHook();
        // The entry point takes an sbyte* C string, so the text is encoded as ASCII with an
        // explicit "\0" and pinned for the call; "\\" is a single backslash.
        fixed (byte* path = System.Text.Encoding.ASCII.GetBytes("Interface\\Display\0"))
            Module1.LaunchGlobalOptions(null, (sbyte*)path, (IFramework.eOptionsMode)1);

        Module1.CreateControlBar(3);
        var first = DialogHandle.GetById((ToolbarEnum)3);
        // The two lookups with the same id are compared with ==, so this prints true only when
        // both return the same non-null handle.
        Console.WriteLine($"dialog handle 3 cached: {first != null && first == DialogHandle.GetById((ToolbarEnum)3)}");
        Console.WriteLine($"dialog handle 99 (no bar): {(DialogHandle.GetById((ToolbarEnum)99) == null ? "none" : "found")}");

        var help = new MFCHelp("topic_select");
        // One handler is added through add and one through the event; the event handler sets
        // Handled, so the output shows which handlers ShowHelp runs.
        help.add((sender, args) => Console.WriteLine($"help handler (add): {sender.HelpID}"));
        help.OverrideHelpEvent += (sender, args) => { Console.WriteLine("help handler (event): handled"); args.Handled = true; };
        help.ShowHelp();

        // The command is registered under the same id that ExecuteToggleCommand is then given.
        CommandManager.AddCommand("ToggleGrid", new ToggleCommand());
        fixed (char* id = "ToggleGrid")
            Module1.ExecuteToggleCommand(null, id);

        Module1.SetFullScreen(true);
        Console.WriteLine($"full screen: {Module1.IsFullScreen()}");

        fixed (char* a = "C:\\models\\a.nwd")
        fixed (char* b = "C:\\models\\b.nwd")
        {
            // Path a is added again after b, so the printed list shows how a repeated entry is
            // ordered.
            Module1.AddToRecentFiles(a);
            Module1.AddToRecentFiles(b);
            Module1.AddToRecentFiles(a);
        }
        Console.WriteLine("recent files: " + string.Join(", ", MRUList.Instance.Files));

        // The times sit a day and a few seconds after the Unix epoch (86400 seconds a day), so
        // results are easy to check by hand.
        fixed (char* text = "1970-01-02 00:00:30")
            Console.WriteLine($"unix time: {Module1.ParseUnixTime(null, text)}");
        // With "dd/MM/yyyy", "02/01/1970" is read as 2 January, not 1 February.
        fixed (char* text = "02/01/1970 00:01")
        fixed (char* format = "dd/MM/yyyy HH:mm")
            Console.WriteLine($"unix time (exact): {Module1.ParseUnixTimeExact(null, text, format)}");
        // Text that is not a date shows what ParseUnixTime returns on bad input.
        fixed (char* text = "not a date")
            Console.WriteLine($"unix time (bad date): {Module1.ParseUnixTime(null, text)}");

        EventHandler idle = (s, e) => Console.WriteLine("idle event raised");
        // The handler is attached only for the RaiseIdleEvent call and removed straight after.
        Application.Idle += idle;
        Module1.RaiseIdleEvent(null);
        Application.Idle -= idle;
        // The two calls differ only in the pass number, 9 or 1.
        Console.WriteLine($"garbage collected on pass 9: {Module1.ForceGarbageCollect(null, default, default, default, 9, null)}, on pass 1: {Module1.ForceGarbageCollect(null, default, default, default, 1, null)}");

        // A native caller's message box; the timer presses "Keep" as a person would.
        var timer = new Timer { Interval = 500 };
        // The handler looks through the first control of each open form for a button labelled
        // Keep, and stops the timer before clicking so it clicks once.
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
                foreach (Control c in form.Controls[0].Controls)
                    if (c is Button b && b.Text == "Keep") { timer.Stop(); b.PerformClick(); return; }
        };
        timer.Start();
        // Empty strings fill the unused button slots, and the returned button is printed as an
        // int.
        fixed (char* msg = "Save changes to the model?")
        fixed (char* cap = "Viewer")
        fixed (char* b1 = "Discard")
        fixed (char* b2 = "Keep")
        fixed (char* none = "")
            Console.WriteLine($"message box answered with button {(int)Module1.ShowMessageBox(null, msg, cap, (IFramework.IDialogButtons)0, b1, b2, none, none, none)}");

        AppFrameBridge.SignedIn += (s, e) => Console.WriteLine("web services: signed in");
        Module1.OnWebServicesChanged(null, LcWebServicesManagerObserver.ChangeType.SignedIn);

        var viewer = new LcOaViewer { RenderState = 1, Progress = 0.25 };
        // A stack LcOaViewer is passed through a cast to LcOmViewer*; the statistics read
        // afterwards show what was recorded.
        Module1.kbu(null, (LcOmViewer*)&viewer);
        StatsCollector.TryGetValue(Statistic.eRENDER_PROGRESS, out var progress, out var state);
        fixed (char* status = "Rendering 25%")
            Module1.kbv(null, null, status);
        Console.WriteLine($"render progress: {progress} {state}, status bar: {Autodesk.Pelvotor.OdViewDll.StatusBar.Text}");

        var nested = new g.ModuleLoadExceptionHandlerException("The module failed to load.",
            new InvalidOperationException("primary"), new g.Exception(g.ModuleLoadException.Nested + "cleanup failed"));
        Console.WriteLine(nested.ToString().Trim());
    }
}
