// Stand-in for the embedded Chromium browser (CefSharp, CefSharp.WinForms) and the program's host form
// for it (Connectivity.Common.Windows.CefHostForm, Connectivity.Common.Utils.CefUtil). Sign-in pages are
// not served here: every page load fails, so a sign-in through the browser is always refused.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public enum CefState { Default, Enabled, Disabled }

    public partial class RequestContextSettings
    {
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public bool PersistUserPreferences { get; set; }
    }

    public partial class RequestContext
    {
        public RequestContext(RequestContextSettings settings) { Settings = settings; }
        public RequestContextSettings Settings { get; private set; }
    }

    public partial class BrowserSettings
    {
        public BrowserSettings(bool autoDispose) { }
        public CefState LocalStorage { get; set; }
    }

    public partial interface IFrame { bool IsMain { get; } }

    /// <summary>Network error codes a failed load reports (the negative net error numbers).</summary>
    public enum CefErrorCode { Aborted = -3, ConnectionRefused = -102 }

    public partial class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame) { Frame = frame; }
        public IFrame Frame { get; private set; }
    }

    public partial class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IFrame frame, CefErrorCode errorCode, string failedUrl, string errorText) { Frame = frame; ErrorCode = errorCode; FailedUrl = failedUrl; ErrorText = errorText; }
        public IFrame Frame { get; private set; }
        public CefErrorCode ErrorCode { get; private set; }
        public string FailedUrl { get; private set; }
        public string ErrorText { get; private set; }
    }
}

namespace CefSharp.WinForms
{
    public partial class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser(string address, RequestContext context) { Address = address; RequestContext = context; Dock = DockStyle.Fill; }
        public string Address { get; private set; }
        public RequestContext RequestContext { get; private set; }
        public BrowserSettings BrowserSettings { get; set; }
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;

        /// <summary>Loads a page: the stand-in has no browser engine and no sign-in service, so the load fails.</summary>
        public void Load(string url)
        {
            Address = url;
            LoadError?.Invoke(this, new LoadErrorEventArgs(new MainFrame(), CefErrorCode.ConnectionRefused, url, "The sign-in service is not available."));
        }

        class MainFrame : IFrame { public bool IsMain { get { return true; } } }

        public Task<string> GetTextAsync() { return Task.FromResult(string.Empty); }
    }
}

namespace Connectivity.Common.Utils
{
    public static partial class CefUtil
    {
        public static bool Initialized { get; private set; }
        public static void CefInitialize(bool multiThread, Dictionary<string, string> commandLineArgs) { Initialized = true; }
    }
}

namespace Connectivity.Common.Windows
{
    /// <summary>A dialog that hosts a browser and opens a page in it once shown.</summary>
    public partial class CefHostForm : Form
    {
        readonly CefSharp.WinForms.ChromiumWebBrowser m_browser;
        readonly string m_url;

        public CefHostForm(CefSharp.WinForms.ChromiumWebBrowser browser, string url, string title, System.Drawing.Icon icon)
        {
            m_browser = browser;
            m_url = url;
            Text = title;
            if (icon != null) Icon = icon;
            Size = new System.Drawing.Size(500, 600);
            ShowInTaskbar = false;
            Controls.Add(browser);
            Shown += (s, e) => m_browser.Load(m_url);
        }

        public string ResultText { get; set; }
    }
}
