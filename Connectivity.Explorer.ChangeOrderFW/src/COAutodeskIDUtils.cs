/*
 * Obtains a service-account user id in two steps: an interactive login in an embedded Chromium
 * browser inside a modal dialog, then a user-info request made with the token that login returns.
 * GetServiceAccountID calls LogInServiceAccount, which builds a fresh browser, attaches the
 * FrameLoadEnd and LoadError handlers and shows a CefHostForm. FrameLoadEnd waits until the main
 * frame reaches the token URL, copies the page text into the form's ResultText and closes the form
 * with OK. LoadError closes it with Cancel. The access_token from that text goes to
 * GetUserIdByToken, which returns the "sub" claim, and any failure yields null.
 */
using CefSharp;
using CefSharp.WinForms;
using Connectivity.Common;
using Connectivity.Common.Windows;
using Connectivity.Common.Utils;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public  class COAutodeskIDUtils
    {
        private const string SERVICE_ACCOUNT_LOGIN_URL = "https://login-hub.example/api/v1/auth/login";
        private const string AUTODESK_USERINFO_URL = "https://api.userprofile.autodesk.com/userinfo";
        private const string AUTODESK_LOGIN_TOKEN_URL = "https://login-hub.example/api/v1/token";

        #region Data Members

        /// <summary>
        /// Shared between LogInServiceAccount and ChromeBrowser_FrameLoadEnd, which reads its
        /// Address and page text; each login call replaces it with a new browser.
        /// </summary>
        private ChromiumWebBrowser m_chromeBrowser;

        #endregion //Data Members

        #region Constructor
        public COAutodeskIDUtils()
        {
            // Passes a browser switch that turns off the GPU shader disk cache.
            CefUtil.CefInitialize(multiThread: false,new Dictionary<string, string> { { "disable-gpu-shader-disk-cache", "1" } });
        }
        #endregion //Constructor

        public string GetServiceAccountID()
        {
            // Stays null on any failure, because every exception is swallowed, including the one
            // from parsing a missing login response after a cancelled dialog.
            string id = null;
            try
            {
                var token = string.Empty;
                // The token page's body text is parsed as JSON, and only its access_token field is
                // used.
                token = (string)JObject.Parse(LogInServiceAccount())["access_token"];
                id = GetUserIdByToken(token);
            }
            catch
            {
            }
            return id;
        }

        //returns the token response as string
        private string LogInServiceAccount()
        {
            // An empty cache path and no persisted cookies or preferences mean each login starts
            // without a stored session; local storage is disabled as well.
            m_chromeBrowser = new ChromiumWebBrowser(string.Empty, new RequestContext(new RequestContextSettings() { CachePath = string.Empty, PersistSessionCookies = false, PersistUserPreferences = false }))
            {
                BrowserSettings = new BrowserSettings(false) { LocalStorage = CefState.Disabled }
            };

            // Both handlers are attached before the dialog loads the login URL, so no page load is
            // missed.
            m_chromeBrowser.FrameLoadEnd += ChromeBrowser_FrameLoadEnd;
            m_chromeBrowser.LoadError += ChromiumBrowser_LoadError;

            // ShowDialog blocks until one of the handlers sets DialogResult and closes the form.
            using (CefHostForm browserForm = new CefHostForm(m_chromeBrowser, SERVICE_ACCOUNT_LOGIN_URL, Resource.IDS_AUTHENTICATION_TITLE,null))
            {
                if (browserForm.ShowDialog() == DialogResult.OK)
                {
                    return browserForm.ResultText;
                }
            }
            // Reached when the dialog ends with anything other than OK, for example Cancel from a
            // load error or the user closing the window.
            return null;
        }
        //returns user id as string
        private string GetUserIdByToken(string token)
        {
            // http call to get user info
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The login token is sent as a Bearer credential.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var resultTask = client.GetAsync(AUTODESK_USERINFO_URL);
                // Blocks on the asynchronous call, so the whole lookup runs synchronously on the
                // calling thread.
                var result = resultTask.Result;
                if (result.IsSuccessStatusCode)
                {
                    //read userinfo
                    var info = result.Content.ReadAsStringAsync().Result;
                    JObject ja = JObject.Parse(info);
                    // The "sub" claim of the user-info response is returned as the id.
                    return (string)ja["sub"];
                }
            }
            // A non-success status gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// Runs for every frame load. It acts only once the main frame has reached the token
        /// endpoint.
        /// </summary>
        private async void ChromeBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            string retContent;
            // Pages before the redirect to the token endpoint, such as the login form itself, are
            // ignored.
            if (!m_chromeBrowser.Address.Contains(AUTODESK_LOGIN_TOKEN_URL))
            {
                return;
            }
            if (!e.Frame.IsMain)
            {
                return;
            }

            if (sender is Control control)
            {
                // The browser control is hidden on its UI thread so the raw token text is not
                // shown while it is read.
                control.Invoke(new MethodInvoker(control.Hide));
            }
            // ConfigureAwait(false) means the rest may run off the UI thread, which is why Close
            // is marshalled with BeginInvoke below.
            retContent = await m_chromeBrowser.GetTextAsync().ConfigureAwait(false);

            if (sender is Control c && c.FindForm() is CefHostForm formContainer)
            {
                // ResultText is set before DialogResult so LogInServiceAccount can read it as soon
                // as ShowDialog returns OK.
                formContainer.ResultText = retContent;
                formContainer.DialogResult = DialogResult.OK;
                formContainer.BeginInvoke(new MethodInvoker(formContainer.Close));
            }

        }

        private void ChromiumBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            // A main-frame load error that is not an abort cancels the dialog, and
            // LogInServiceAccount then returns null.
            if (!e.Frame.IsMain || e.ErrorCode == CefErrorCode.Aborted)
            {
                return;
            }
            // FindForm locates the dialog that hosts the browser control.
            if (sender is Control control && control.FindForm() is Form formContainier)
            {
                formContainier.DialogResult = DialogResult.Cancel;
                formContainier.BeginInvoke(new MethodInvoker(formContainier.Close));
            }
        }
    }
}
