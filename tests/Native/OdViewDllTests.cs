/*
 * Calls the static methods behind the M alias the way a native caller would, with pinned strings,
 * raw pointers and null arguments, and checks their effects on managed state: full screen, the
 * global-options hook, cached dialog handles, help, message boxes, toggle commands, dock windows,
 * time parsing, idle and collection calls, web-service events, render statistics and exception
 * formatting. Much of that state is static and lasts longer than one test, so several tests set a
 * known value first or reset it afterwards. The message-box tests answer their modal dialogs from
 * a WinForms timer that finds the open form by caption and clicks a button.
 */
extern alias odview;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using odview::Autodesk.Pelvotor.Gui;
using odview::Autodesk.Pelvotor.Gui.Command;
using odview::Autodesk.Pelvotor.Gui.Interface;
using odview::Autodesk.Pelvotor.Gui.ToolkitWrappers;
using odview::Autodesk.Pelvotor.OdViewDll;
using Xunit;
using M = odview::Module1;

namespace Tests.Native
{
    /// <summary>
    /// Marked unsafe because the tests pin strings with fixed and pass pointers, as the native side
    /// does.
    /// </summary>
    public unsafe class OdViewDllTests
    {
        /// <summary>
        /// Records the last call as path|mode and writes "&lt;null&gt;" for a missing path, so one
        /// string comparison checks both arguments.
        /// </summary>
        class RecordingHook : GlobalOptionsHook
        {
            public string Seen;
            public override void Launch(string path, eOptionsMode advanced) => Seen = (path ?? "<null>") + "|" + advanced;
        }

        class Toggle : IToggleCommand
        {
            /// <summary>
            /// Nullable, so a command that never ran keeps null instead of a default context.
            /// </summary>
            public LcUCIPExecutionContext? Context;
            public void Execute(object parameter, LcUCIPExecutionContext context) => Context = context;
        }

        /// <summary>
        /// A dock window whose Closed flag the test sets before the call; Activations counts
        /// Activate calls, so reopening a window can be told apart from activating it.
        /// </summary>
        class Dock : IDockWindow, IDock
        {
            public bool Closed { get; set; }
            public int Activations;
            public void Activate() => Activations++;
        }

        [Fact]
        public void ToggleFullScreenFlipsTheMainWindowState()
        {
            // Sets a known starting state first, because MainWindowBridge.FullScreen is static and
            // another test may have left it on; after that, two toggles must give on and then off.
            M.SetFullScreen(false);
            M.ToggleFullScreen(null);
            Assert.True(MainWindowBridge.FullScreen);
            M.ToggleFullScreen(null);
            Assert.False(MainWindowBridge.FullScreen);
        }

        [Fact]
        public void LaunchGlobalOptionsGoesThroughTheHookOnly()
        {
            // The hook is static: clearing it checks that a call with no hook does nothing and
            // does not throw, and the last line clears it again for the tests that follow.
            Bridge.GlobalOptionsHookFunc = null;
            M.LaunchGlobalOptions(null, null, default); // no hook: nothing happens
            var hook = new RecordingHook();
            Bridge.GlobalOptionsHookFunc = hook;
            // The native signature takes the path as a null-terminated ASCII byte string, so the
            // bytes are pinned with a trailing zero and passed as sbyte*; mode 2 is expected to
            // reach the hook as eADVANCED_IF_SHIFT.
            fixed (byte* p = System.Text.Encoding.ASCII.GetBytes("Display\0"))
                M.LaunchGlobalOptions(null, (sbyte*)p, (odview::IFramework.eOptionsMode)2);
            Assert.Equal("Display|eADVANCED_IF_SHIFT", hook.Seen);
            M.LaunchGlobalOptions(null, null, default);
            Assert.Equal("<null>|eNORMAL", hook.Seen);
            Bridge.GlobalOptionsHookFunc = null;
        }

        [Fact]
        public void DialogHandlesAreCachedByIdAndUnknownIdsGiveNull()
        {
            // Creating control bar 41 registers a handle; asking for it twice must return the very
            // same object, and an id that was never created gives null rather than a new handle.
            M.CreateControlBar(41);
            var first = DialogHandle.GetById((odview::ToolbarEnum)41);
            Assert.NotNull(first);
            Assert.Same(first, DialogHandle.GetById((odview::ToolbarEnum)41));
            Assert.Null(DialogHandle.GetById((odview::ToolbarEnum)4242));
        }

        [Fact]
        public void ShowHelpRunsBothHandlerListsAndDefaultHelpOnlyWhenUnhandled()
        {
            // Handlers added with add and those on OverrideHelpEvent both run on each ShowHelp;
            // the static NWHelp.Shown list is cleared first so that default help shown by earlier
            // tests is not counted.
            var help = new MFCHelp("topic_a");
            int added = 0, evented = 0;
            help.add((s, a) => added++);
            help.OverrideHelpEvent += (s, a) => evented++;
            NWHelp.Shown.Clear();
            help.ShowHelp();
            Assert.Equal(1, added);
            Assert.Equal(1, evented);
            Assert.Single(NWHelp.Shown); // nobody handled it: default help shown

            // Once any handler sets Handled, ShowHelp skips the default help, so the count stays
            // at one.
            help.OverrideHelpEvent += (s, a) => a.Handled = true;
            help.ShowHelp();
            Assert.Single(NWHelp.Shown);
        }

        [Fact]
        public void ShowMessageBoxForANativeCallerReturnsThePressedButton()
        {
            // The box is modal, so the answer has to come from this timer, which ticks while the
            // dialog pumps messages; every 50 ms it looks for the form titled Caption and its Keep
            // button, and once both exist it stops itself and clicks.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Caption");
                var button = form?.Controls[0].Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Keep");
                if (button == null) return;
                timer.Stop();
                button.PerformClick();
            };
            timer.Start();
            // The texts are pinned as UTF-16 pointers, and unused button slots get empty strings;
            // Keep is the second button, so the result is expected to be 2.
            fixed (char* msg = "Save changes?")
            fixed (char* cap = "Caption")
            fixed (char* b1 = "Discard")
            fixed (char* b2 = "Keep")
            fixed (char* empty = "")
            {
                var result = M.ShowMessageBox(null, msg, cap, (odview::IFramework.IDialogButtons)0, (odview::IFramework.IMessageBoxIcon)0,
                    b1, b2, empty, empty, empty);
                Assert.Equal(2, (int)result);
            }
        }

        [Fact]
        public void ToggleCommandsRunInTheirContextAndOthersAreRefused()
        {
            // The command table is static and keyed by id, and here a toggle command is registered
            // next to an entry that is not one.
            var toggle = new Toggle();
            CommandManager.AddCommand("Toggle.Test", toggle);
            CommandManager.AddCommand("NotAToggle", "plain");
            fixed (char* id = "Toggle.Test") M.ExecuteToggleCommand(null, id);
            // The command receives the context the call supplies, and that context is expected to
            // be 64.
            Assert.Equal(64, (int)toggle.Context);
            fixed (char* id = "Missing") M.ExecuteToggleCommand(null, id); // nothing found: nothing runs
            fixed (char* id = "NotAToggle")
            {
                // A fixed local cannot be captured by a lambda, so the pointer is first copied
                // into an ordinary local; the entry that is not a toggle command is expected to
                // fail with InvalidCastException.
                var idp = id;
                Assert.Throws<InvalidCastException>(() => M.ExecuteToggleCommand(null, idp));
            }
        }

        [Fact]
        public void ActivateDockWindowReopensAClosedWindowAndActivatesAnOpenOne()
        {
            // The main window is static, so a fresh one holding only this dock window is
            // installed. The first call finds the window closed and reopens it without calling
            // Activate; only the second call, on the now open window, activates it.
            var dock = new Dock { Closed = true };
            NWForm.ApplicationMainWnd = new NWForm();
            NWForm.ApplicationMainWnd.AddDockWindow("Properties", dock);
            fixed (char* id = "Properties")
            {
                M.ActivateDockWindow(null, id);
                Assert.False(dock.Closed);
                Assert.Equal(0, dock.Activations);
                M.ActivateDockWindow(null, id);
                Assert.Equal(1, dock.Activations);
            }
        }

        [Fact]
        public void MessageBoxShowsEveryButtonWithinTheForm()
        {
            string outside = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Close");
                // Waits until the form captioned Close is visible, so that its layout is done
                // before anything is measured.
                if (form == null || !form.Visible) return;
                timer.Stop();
                // For each button, walks up to the form and records the button's text whenever a
                // control's bounds do not fit inside its parent's client area, so a button clipped
                // at any level ends up in outside; then it clicks the last button to close the
                // box.
                var buttons = form.Controls[0].Controls.OfType<Button>().ToList();
                foreach (var button in buttons)
                    for (Control c = button; c != form; c = c.Parent) // visible only where every parent shows it
                        if (!c.Parent.ClientRectangle.Contains(c.Bounds)) outside += button.Text + ";";
                buttons.Last().PerformClick();
            };
            timer.Start();
            fixed (char* msg = "The model has unsaved changes.\nSave them before closing?")
            fixed (char* cap = "Close")
            fixed (char* details = "3 objects were changed since the last save.")
            fixed (char* empty = "")
            {
                // This overload takes a details text; with YesNoCancel, clicking the last button
                // is expected to return 3.
                var result = M.ShowMessageBox(null, msg, cap, (odview::IFramework.IDialogButtons)DialogButtons.YesNoCancel, details, empty);
                Assert.Equal(3, (int)result);
            }
            // outside stays null only when no button was clipped.
            Assert.Null(outside);
        }

        [Fact]
        public void ParseUnixTimeCountsSecondsAndRefusesBadDates()
        {
            // Surrounding blanks are accepted. The text is one day and thirty seconds after the
            // Unix epoch, 86400 + 30 = 86430. One second before the epoch gives -1, so results can
            // be negative, and text that cannot be parsed gives 0.
            fixed (char* t = " 1970-01-02 00:00:30 ") Assert.Equal(86430, M.ParseUnixTime(null, t));
            fixed (char* t = "1969-12-31 23:59:59") Assert.Equal(-1, M.ParseUnixTime(null, t));
            fixed (char* t = "31.12.99") Assert.Equal(0, M.ParseUnixTime(null, t));
            // The exact variant reads the text only in the given day-first format, here one day
            // and one minute past the epoch, 86400 + 60 = 86460; text in any other layout gives 0.
            fixed (char* t = "02/01/1970 00:01") fixed (char* f = "dd/MM/yyyy HH:mm") Assert.Equal(86460, M.ParseUnixTimeExact(null, t, f));
            fixed (char* t = "1970-01-02") fixed (char* f = "dd/MM/yyyy HH:mm") Assert.Equal(0, M.ParseUnixTimeExact(null, t, f));
        }

        [Fact]
        public void IdleAndGarbageCollectionAreDrivenByTheNativeSide()
        {
            int idle = 0;
            EventHandler h = (s, e) => idle++;
            // RaiseIdleEvent raises Application.Idle once; the handler is removed before the
            // assertion so that later idle events are not counted.
            Application.Idle += h;
            M.RaiseIdleEvent(null);
            Application.Idle -= h;
            Assert.Equal(1, idle);
            // ForceGarbageCollect is expected to return true when its fifth argument is 9 and
            // false when it is 8; the other arguments are left at default or null.
            Assert.True(M.ForceGarbageCollect(null, default, default, default, 9, null));
            Assert.False(M.ForceGarbageCollect(null, default, default, default, 8, null));
        }

        [Fact]
        public void WebServiceChangesRaiseOneEventEach()
        {
            string seen = "";
            // Each change type should raise exactly one of four static AppFrameBridge events, and
            // appending names in call order shows both the mapping and that nothing fires twice.
            // The handlers are removed before the assertion so they never outlive the test.
            EventHandler a = (s, e) => seen += "in;", b = (s, e) => seen += "out;", c = (s, e) => seen += "signing-out;", d = (s, e) => seen += "server;";
            AppFrameBridge.SignedIn += a; AppFrameBridge.SignedOut += b; AppFrameBridge.SigningOut += c; AppFrameBridge.ServerTypeChanged += d;
            M.OnWebServicesChanged(null, odview::LcWebServicesManagerObserver.ChangeType.SignedIn);
            M.OnWebServicesChanged(null, odview::LcWebServicesManagerObserver.ChangeType.SignedOut);
            M.OnWebServicesChanged(null, odview::LcWebServicesManagerObserver.ChangeType.PreSigningOut);
            M.OnWebServicesChanged(null, odview::LcWebServicesManagerObserver.ChangeType.DualServerStatusChanged);
            AppFrameBridge.SignedIn -= a; AppFrameBridge.SignedOut -= b; AppFrameBridge.SigningOut -= c; AppFrameBridge.ServerTypeChanged -= d;
            Assert.Equal("in;out;signing-out;server;", seen);
        }

        [Fact]
        public void RenderProgressAndStatusTextAreReported()
        {
            // The viewer sits on the stack so its address can be passed as a viewer pointer; kbu
            // is expected to return false and to record render progress 0.75 with state eWORKING
            // in StatsCollector.
            var viewer = new odview::LcOaViewer { RenderState = 1, Progress = 0.75 };
            Assert.False(M.kbu(null, (odview::LcOmViewer*)&viewer));
            Assert.True(StatsCollector.TryGetValue(Statistic.eRENDER_PROGRESS, out var value, out var state));
            Assert.Equal(0.75f, value);
            Assert.Equal(StatisticState.eWORKING, state);
            // kbv with a text sets the static status bar text.
            fixed (char* text = "Rendering") M.kbv(null, null, text);
            Assert.Equal("Rendering", odview::Autodesk.Pelvotor.OdViewDll.StatusBar.Text);
        }

        [Fact]
        public void PartitionHandleKeepsTheNewPointer()
        {
            // The handle is one pointer-sized slot. The two partition values are only compared,
            // never read through, and after two calls the slot must hold the later one.
            void* slot = null;
            var first = (odview::LcOaPartition*)0x1000;
            var second = (odview::LcOaPartition*)0x2000;
            M.kfa((odview::PartitionHandle*)&slot, first);
            M.kfa((odview::PartitionHandle*)&slot, second);
            Assert.Equal((IntPtr)second, (IntPtr)slot);
        }

        [Fact]
        public void ModuleLoadExceptionsFormatAndKeepTheNestedException()
        {
            // The exception is built with a nested g.Exception; ToString must show the message,
            // the primary-exception markers, and the nested exception's type and text.
            var nested = new odview::g.ModuleLoadExceptionHandlerException("load failed", null, new odview::g.Exception("nested"));
            var text = nested.ToString();
            Assert.Contains("load failed\n--- Start of primary exception ---\n\n--- End of primary exception ---", text);
            Assert.Contains("g.Exception: nested", text);

            // A BinaryFormatter round trip must carry NestedException along, so the copy still has
            // the nested message.
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, nested);
            stream.Position = 0;
            var copy = (odview::g.ModuleLoadExceptionHandlerException)new BinaryFormatter().Deserialize(stream);
            Assert.Equal("nested", copy.NestedException.Message);
        }
    }
}
