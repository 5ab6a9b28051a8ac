// Stand-in for the client library's dialogs and preferences (Autodesk.DataManagement.Client.Framework.Forms):
// a shown message is recorded in Shown, and put on screen only when ShowDialogs is set (the explorer program).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>Every error shown, as "title: message".</summary>
        public static List<string> Shown { get; } = new List<string>();
        /// <summary>Puts messages on screen as well as recording them.</summary>
        public static bool ShowDialogs { get; set; }

        public static void ShowError(Exception ex, string title)
        {
            ShowError(Framework.Library.ExceptionParser.GetMessage(ex), title ?? "Error");
        }

        public static void ShowError(Exception ex) { ShowError(ex, null); }

        public static void ShowError(string message, string title)
        {
            Shown.Add(title + ": " + message);
            if (ShowDialogs)
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Settings kept per category and name in a file of the user's temp folder.</summary>
        public static partial class ApplicationPreferences
        {
            static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

            public static T Get<T>(string category, string name, T defaultValue)
            {
                string v;
                if (!s_values.TryGetValue(category + "/" + name, out v)) return defaultValue;
                return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }

            public static void Set<T>(string category, string name, T value)
            {
                s_values[category + "/" + name] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

}

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    /// <summary>Colours of the current skin.</summary>
    public static partial class ThemeState
    {
        public static Color ManagerGradientStartColor { get; set; } = Color.FromArgb(235, 240, 248);
        public static Color ManagerGradientFinishColor { get; set; } = Color.FromArgb(200, 212, 232);
        public static Color BrowserTextColor { get; set; } = Color.Black;
    }
}
