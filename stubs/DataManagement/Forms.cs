// Stand-in for the data-management client library's dialogs and preferences
// (Autodesk.DataManagement.Client.Framework.Forms: Library, ButtonConfiguration, IApplicationPreferencesService).
// Dialogs record what they would show in Library.Shown and answer as Library.Answer says.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>The answer every dialog gives; null answers with the first button (OK or Yes).</summary>
        public static DialogResult? Answer { get; set; }

        public static DialogResult ShowMessage(string message, string title, ButtonConfiguration buttons)
        {
            Record("Message", title, message);
            return Answer ?? (buttons == ButtonConfiguration.Ok ? DialogResult.OK : DialogResult.Yes);
        }

        /// <summary>Adds a shown dialog to Shown as "kind: title: text".</summary>
        internal static void Record(string kind, string title, string text)
        {
            Shown.Add(kind + ": " + title + ": " + text);
        }

        public static partial class ApplicationConfiguration
        {
            public static Icon ApplicationIcon { get; set; }
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    public enum ButtonConfiguration { Ok, YesNo, YesNoCancel }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Services
{
    /// <summary>The user's preferences, by category and name.</summary>
    public partial interface IApplicationPreferencesService
    {
        bool IsAutoLogin { get; set; }
        void Set(string categoryName, string prefName, object prefValue);
        string Get(string categoryName, string prefName, string defaultValue);
        void Save();
    }

    /// <summary>
    /// Preferences kept in memory; Save writes them to FileName, one "category|name=value" a line,
    /// when one is given, and the constructor reads that file back.
    /// </summary>
    public partial class ApplicationPreferencesService : IApplicationPreferencesService
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public ApplicationPreferencesService(string fileName = null)
        {
            FileName = fileName;
            if (fileName != null && File.Exists(fileName))
                foreach (var line in File.ReadAllLines(fileName))
                {
                    var at = line.IndexOf('=');
                    if (at > 0)
                        _values[line.Substring(0, at)] = line.Substring(at + 1);
                }
        }

        public string FileName { get; private set; }

        public bool IsAutoLogin
        {
            get { return Get("Login", "AutoLogin", "False") == bool.TrueString; }
            set { Set("Login", "AutoLogin", value); }
        }

        public void Set(string categoryName, string prefName, object prefValue)
        {
            _values[categoryName + "|" + prefName] = System.Convert.ToString(prefValue, CultureInfo.InvariantCulture);
        }

        public string Get(string categoryName, string prefName, string defaultValue)
        {
            string value;
            return _values.TryGetValue(categoryName + "|" + prefName, out value) ? value : defaultValue;
        }

        public void Save()
        {
            if (FileName == null)
                return;
            var lines = new List<string>();
            foreach (var pair in _values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FileName, lines);
        }
    }
}
