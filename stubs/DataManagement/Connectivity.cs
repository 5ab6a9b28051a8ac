// Stand-in for the explorer program's common dialogs and services that the add-in calls
// (Connectivity.Common.CommonProgressDlg, Connectivity.Common.Windows.NormalizedPath,
// Connectivity.Explorer.Framework.RestrictionsDialog and CIPService). Nothing is shown: the
// dialogs record what they would show in Forms.Library.Shown and answer as settings say.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Connectivity.Common
{
    /// <summary>
    /// A progress window over a piece of work: ShowDialog runs DoWork with Argument on the calling
    /// thread, then raises RunWorkerCompleted with its result or error.
    /// </summary>
    public partial class CommonProgressDlg : IDisposable
    {
        /// <summary>The setting that makes the user press Cancel once this many steps are reported.</summary>
        public static int? CancelAfterSteps { get; set; }

        private int _steps;

        public CommonProgressDlg(string title, string text1)
        {
            DialogTitle = title;
            Text1 = text1;
        }

        public string DialogTitle { get; private set; }
        public string Text1 { get; private set; }
        public string Text2 { get; private set; }
        public string Text3 { get; private set; }
        public int Percent { get; private set; }
        public bool AllowCancel { get; set; }
        public object Argument { get; set; }
        public bool CancellationPending => AllowCancel && CancelAfterSteps.HasValue && _steps >= CancelAfterSteps.Value;

        public event DoWorkEventHandler DoWork;
        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public DialogResult ShowDialog()
        {
            FormsLibrary.Record("Progress", DialogTitle, Text1);
            var args = new DoWorkEventArgs(Argument);
            Exception error = null;
            try
            {
                DoWork?.Invoke(this, args);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            RunWorkerCompleted?.Invoke(this, new RunWorkerCompletedEventArgs(error == null ? args.Result : null, error, args.Cancel));
            return args.Cancel ? DialogResult.Cancel : DialogResult.OK;
        }

        public void ReportProgress(int percent, string title, string text1, string text2, string text3)
        {
            Percent = percent;
            DialogTitle = title;
            Text1 = text1;
            Text2 = text2;
            Text3 = text3;
            _steps++;
            FormsLibrary.Record("Progress " + percent + "%", title, string.Join(" | ", text1, text2, text3));
        }

        public void Dispose() { }
    }
}

namespace Connectivity.Common.Windows
{
    public static partial class NormalizedPath
    {
        /// <summary>The full path with "." and ".." resolved and no trailing separator.</summary>
        public static string GetNormalizedPath(string fullPathName)
        {
            var full = Path.GetFullPath(fullPathName);
            return full.Length > 1 && full != Path.GetPathRoot(full) ? full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : full;
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>The list dialog that shows a title, a summary and one row per file and reason.</summary>
    public partial class RestrictionsDialog : IDisposable
    {
        public enum DialogType { Info, Warning, Error }

        public enum ButtonConfiguration { Ok, YesNo }

        public class RestrictionReasonPair
        {
            public RestrictionReasonPair(string restriction, string reason)
            {
                Restriction = restriction;
                Reason = reason;
            }

            public string Restriction { get; private set; }
            public string Reason { get; private set; }
        }

        private readonly ArrayList _items;
        private string _title;
        private string _summary;

        public RestrictionsDialog(ArrayList items)
        {
            _items = items;
        }

        public DialogType Type { get; set; }
        public bool ShowDetails { get; set; }
        public bool ItemsDisplay { get; set; }
        public ButtonConfiguration Buttons { get; set; }

        public void SetMessagesExplicit(string title, string summary, string detail, string footer)
        {
            _title = title;
            _summary = summary;
        }

        public DialogResult ShowDialog()
        {
            FormsLibrary.Record("Restrictions " + Type, _title, _summary);
            foreach (RestrictionReasonPair item in _items)
                FormsLibrary.Record("  " + Type, ItemsDisplay ? item.Restriction : string.Empty, item.Reason);
            return FormsLibrary.Answer ?? (Buttons == ButtonConfiguration.Ok ? DialogResult.OK : DialogResult.Yes);
        }

        public void Dispose() { }
    }

    /// <summary>The explorer's connection service; its heartbeat keeps the server session alive.</summary>
    public partial class CIPService
    {
        private static readonly CIPService _instance = new CIPService();

        public static CIPService GetInstance()
        {
            return _instance;
        }

        public bool HeartBeatRunning { get; private set; } = true;

        public void KillHeartBeat()
        {
            HeartBeatRunning = false;
        }
    }
}
