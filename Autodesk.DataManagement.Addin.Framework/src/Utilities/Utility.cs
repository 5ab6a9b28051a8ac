/*
 * Small shared helpers: a counter, a dispose-pattern base whose Cleanup runs once, scoped lock and
 * file-reload guards built on that base, a map with one active entry, a progress dialog driver and
 * an assertion trace listener. The guards are meant for using blocks: the constructor acquires or
 * unlocks, and Dispose releases or reloads.
 */
using System.Threading;
using System;
using Connectivity.Common;
using System.ComponentModel;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using System.Diagnostics;
using System.Text;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
    public class RefCount
    {
        public RefCount() { Count = 0; }

        /// <summary>
        /// The count is unsigned, so each Dec must follow a matching Inc for IsReferenced to stay
        /// meaningful.
        /// </summary>
        public uint Count { get; private set; }
        public uint Inc() { return ++Count; }
        public uint Dec() { return --Count; }
        public bool IsReferenced { get { return Count != 0; } }
    }

    public abstract class DisposableBase : IDisposable
    {
        private bool _disposed;
        protected abstract void Cleanup();

        /// <summary>
        /// Cleanup runs only on an explicit Dispose call and at most once. Exceptions from it are
        /// swallowed, so Dispose does not throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                try
                {
                    Cleanup();
                }
                catch { }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class AutoReadLock : DisposableBase
    {
        private ReaderWriterLockSlim _lock;

        /// <summary>
        /// A null lock makes the guard do nothing. ReaderWriterLockSlim is thread-affine, so the
        /// guard must be disposed on the thread that constructed it.
        /// </summary>
        public AutoReadLock(ReaderWriterLockSlim someLock)
        {
            _lock = someLock;
            if (_lock != null)
                _lock.EnterReadLock();
        }

        protected override void Cleanup()
        {
            if (_lock != null)
                _lock.ExitReadLock();
        }
    }

    public class AutoWriteLock : DisposableBase
    {
        private ReaderWriterLockSlim _lock;

        public AutoWriteLock(ReaderWriterLockSlim someLock)
        {
            _lock = someLock;
            if (_lock != null)
                _lock.EnterWriteLock();
        }

        protected override void Cleanup()
        {
            if (_lock != null)
                _lock.ExitWriteLock();
        }
    }

    public class FileReloader : DisposableBase
    {
        private IAppConnector _appConnector;
        private IList<IFile> _unlockedFiles = new List<IFile>();
        public FileReloader(IAppConnector appConnector)
        {
            _appConnector = appConnector;
        }

        /// <summary>
        /// Only files the connector reports as unlocked are remembered. Without a connector nothing
        /// is unlocked, which also keeps Cleanup from using the null connector.
        /// </summary>
        public bool Unlock(IFile file)
        {
            if (_appConnector == null)
                return false;
            var unlocked = _appConnector.UnlockFile(file);
            if (unlocked)
                _unlockedFiles.Add(file);
            return unlocked;
        }

        /// <summary>
        /// All remembered files are reloaded together in one call.
        /// </summary>
        protected override void Cleanup()
        {
            if (_unlockedFiles.Count > 0)
                _appConnector.ReloadFiles(_unlockedFiles);
        }
    }

    public class FileAttributeReloader : DisposableBase
    {
        private IAppConnector _appConnector;
        private IFile _file;
        /// <summary>
        /// The unlock result is ignored, and Dispose reloads the file's attributes either way.
        /// </summary>
        public FileAttributeReloader(IAppConnector appconnector, IFile file)
        {
            _appConnector = appconnector;
            _file = file;
            _appConnector.UnlockFile(_file);
        }

        protected override void Cleanup()
        {
            _appConnector.ReloadFileAttributes(_file);
        }
    }

    /// <summary>
    /// Dictionary of objects by id with one active object. In detached mode the active object may
    /// be any value, stored or not, and removing entries does not clear it. Otherwise the active
    /// object must be a stored value, and it is cleared when its entry is removed.
    /// </summary>
    public class ObjectMapWithOneActive<IdT, ObjectT>
    {
        private Dictionary<IdT, ObjectT> _objMap = new Dictionary<IdT, ObjectT>();
        private bool _detachedActive;
        private ObjectT _activeObj;

        public ObjectMapWithOneActive(bool detachedActive = false)
        {
            _detachedActive = detachedActive;
        }

        /// <summary>
        /// Returns false instead of throwing when the id is already present, and the existing entry
        /// is kept.
        /// </summary>
        public bool Add(IdT id, ObjectT obj)
        {
            try
            {
                _objMap.Add(id, obj);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }

        public bool Remove(IdT id)
        {
            try
            {
                if (!_detachedActive && _objMap[id].Equals(_activeObj))
                    _activeObj = default(ObjectT);
                return _objMap.Remove(id);
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// TryGetValue writes straight into the active field, so an unknown id resets the active
        /// object to default and returns false.
        /// </summary>
        public bool Activate(IdT id)
        {
            return _objMap.TryGetValue(id, out _activeObj);
        }

        public ObjectT Get(IdT id)
        {
            try
            {
                return _objMap[id];
            }
            catch (KeyNotFoundException)
            {
                return default(ObjectT);
            }
        }

        public ObjectT Active {
            get { return _activeObj; }
            // Outside detached mode, a value that is not stored in the map throws
            // ArgumentException.
            set
            {
                if (_detachedActive || _objMap.ContainsValue(value))
                    _activeObj = value;
                else
                    throw new ArgumentException();
            }
        }

        public IEnumerable<KeyValuePair<IdT, ObjectT>> Entries
        {
            get { return _objMap; }
        }
    }

    public class ProgressControl
    {
        private CommonProgressDlg _ui;
        private int _totalSteps;
        private int _stepCount;
        private object _result;

        public ProgressControl() {
            StartPercent = 0;
            EndPrecent = 100;
        }

        /// <summary>
        /// Shows the dialog modally and returns once the work completes. The dialog's Argument is a
        /// tuple of this control and arg, so the handler can call Step. The return value is the
        /// handler's result, or null if the work was cancelled or reported an error.
        /// </summary>
        public object Start(string title, DoWorkEventHandler handler, object arg=null) {
            _ui = new CommonProgressDlg(title, title);
            _ui.AllowCancel = true;
            _ui.Argument = new Tuple<ProgressControl, object>(this, arg);
            _ui.DoWork += new DoWorkEventHandler(handler);
            _ui.RunWorkerCompleted += WorkComplete;
            _ui.ShowDialog();
            return _result;
        }

        public int StartPercent { get; set; }
        public int EndPrecent { get; set; }

        public int TotalSteps
        {
            get { return _totalSteps; }
            // Setting the total restarts the step count, so set it before the first Step.
            set
            {
                _stepCount = 0;
                _totalSteps = value;
            }
        }

        /// <summary>
        /// The percentage interpolates between StartPercent and EndPrecent by the number of steps
        /// done before this one. With 0 to 100 and TotalSteps 4, the calls report 0, 25, 50 and 75,
        /// and later calls report nothing. A total of 0 reports nothing and avoids dividing by
        /// zero. Returns false once the user has asked to cancel.
        /// </summary>
        public bool Step(string title, string text1, string text2, string text3) {
            if (_stepCount < _totalSteps) {
                var percent = StartPercent + (EndPrecent - StartPercent) * _stepCount / TotalSteps;
                _ui.ReportProgress(percent, title, text1, text2, text3);
                _stepCount++;
            }
            return !_ui.CancellationPending;
        }

        /// <summary>
        /// Forces the bar to EndPrecent and keeps the texts currently shown.
        /// </summary>
        public void StepToEnd() {
            _ui.ReportProgress(EndPrecent, _ui.DialogTitle, _ui.Text1, _ui.Text2, _ui.Text3);
        }

        private void WorkComplete(object sender, RunWorkerCompletedEventArgs e) {
            _result = (e.Cancelled || e.Error != null) ? null : e.Result;
        }
    }

    public class AddinTraceListener : DefaultTraceListener
    {
        /// <summary>
        /// With a debugger attached it only breaks. Otherwise the report is cut to its first 20
        /// lines, so a 35-line report shows only the first 20, and it is shown with Abort, Retry
        /// and Ignore, Ignore being the default. Abort exits the process with code 1, Retry
        /// launches or breaks into a debugger, and Ignore returns.
        /// </summary>
        public override void Fail(string message, string detailMessage)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(message))
            {
                sb.AppendLine("============Message============");
                sb.AppendLine(message);
            }
            if (!string.IsNullOrEmpty(detailMessage))
            {
                sb.AppendLine("=========Detial Message========");
                sb.AppendLine(detailMessage);
            }

            StackTrace trace = new StackTrace(true);
            sb.AppendLine("==========Stack Trace==========");
            sb.AppendLine(trace.ToString());

            string text = sb.ToString();

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            else
            {
                string[] strArray = text.Split(new char[] { '\n' });
                if (strArray.Length > 20)
                    text = string.Join("\n", strArray, 0, 20);

                DialogResult buttonClicked = MessageBox.Show(text, ".NET Assertion Failed", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button3);
                if (buttonClicked == DialogResult.Abort)
                {
                    Environment.Exit(1);
                }
                else if (buttonClicked == DialogResult.Retry)
                {
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                    Debugger.Break();
                }
            }
        }
    }
}
