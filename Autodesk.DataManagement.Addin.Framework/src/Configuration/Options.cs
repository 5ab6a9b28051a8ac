using System.Drawing;

using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
    /// <summary>
    /// The session's settings: how dialogs look, the user's profile and preferences, and what the
    /// host application supports.
    /// </summary>
    public class Options
    {
        public Options()
        {
            Icon = SystemIcons.Application;
            Font = SystemFonts.MessageBoxFont;
            Preferences = new ApplicationPreferencesService();
        }

        public Icon Icon { get; set; }

        public Font Font { get; set; }

        public string Profile { get; set; }

        public string DialogTitle { get; set; }

        /// <summary>The host hands in its own service; an in-memory one is the default.</summary>
        public IApplicationPreferencesService Preferences { get; set; }

        /// <summary>A console host has no main window to look for before a silent login.</summary>
        public bool IsConsoleApp { get; set; }

        /// <summary>The host can edit references, so reserve operations take in the active file's children.</summary>
        public bool SupportReferenceEdit { get; set; }

        /// <summary>Called before a check-in gathers its files; no check-in setting is kept here.</summary>
        public void InitializeCheckInOptions() { }
    }

    public static class VdfExtension
    {
        public static class Preferenes
        {
            public static bool IsAutoLogin(IApplicationPreferencesService preferences)
            {
                return preferences != null && preferences.IsAutoLogin;
            }
        }
    }
}
