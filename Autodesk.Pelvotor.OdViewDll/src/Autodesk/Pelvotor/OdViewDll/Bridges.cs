using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.OdViewDll
{
    /// <summary>
    /// The main window's state as the native frame sees it.
    /// </summary>
    public static class MainWindowBridge
    {
        public static bool FullScreen { get; set; }

        public static bool AppButtonTooltipShown { get; private set; }

        public static void ShowAppButtonTooltip()
        {
            AppButtonTooltipShown = true;
        }

        public static void CloseAppButtonTooltip()
        {
            AppButtonTooltipShown = false;
        }
    }

    /// <summary>
    /// Holds the application's main form once it is created.
    /// </summary>
    public static class OdViewFrame
    {
        public static Form MainForm { get; set; }
    }

    /// <summary>
    /// Managed events for the native web-services observer.
    /// </summary>
    public static class AppFrameBridge
    {
        public static event EventHandler ServerTypeChanged;
        public static event EventHandler SignedIn;
        public static event EventHandler SignedOut;
        public static event EventHandler SigningOut;

        public static void RaiseServerTypeChanged() => ServerTypeChanged?.Invoke(null, EventArgs.Empty);
        public static void RaiseSignedIn() => SignedIn?.Invoke(null, EventArgs.Empty);
        public static void RaiseSignedOut() => SignedOut?.Invoke(null, EventArgs.Empty);
        public static void RaiseSigningOut() => SigningOut?.Invoke(null, EventArgs.Empty);
    }

    public static unsafe class AppFrameBridgeGlobals
    {
        /// <summary>The native application frame, null until it exists.</summary>
        public static AppFrame* appFrame;
    }

    /// <summary>
    /// Sets the status bar's text.
    /// </summary>
    public static class StatusBar
    {
        public static string Text { get; private set; } = string.Empty;

        public static void SetStatusBarText(string text)
        {
            Text = text ?? string.Empty;
        }
    }

    public partial class MakeFrameModal
    {
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
