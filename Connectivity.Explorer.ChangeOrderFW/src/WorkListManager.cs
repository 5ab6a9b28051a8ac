/*
 * Keeps one shared, lazily created cache of the signed-in user's change order worklist, refreshed
 * by a Windows Forms timer and on vault sign-in. Each refresh runs on a BackgroundWorker that
 * first fetches a light list of ids and modification dates. After the first full load, it fetches
 * details only for added or newer entries and shows toast notices for them. m_changeOrdersLoaded
 * chooses between a full and an incremental load; sign-out, failures and cancelled loads reset it
 * so the next pass starts over. Listeners learn of each finished pass through Reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Services.ChangeOrder;
using System.Threading;
using System.ComponentModel;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Document;
using Connectivity.Application.VaultBase;
using System.Windows.Forms;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.Connectivity.WebServices;
using System.Drawing;
using Connectivity.Common;


namespace Connectivity.Explorer.ChangeOrderFW
{
    public class WorkListManager
    {
        /// <summary>
        /// Lets the background thread marshal a toast onto the explorer form's UI thread through
        /// Invoke.
        /// </summary>
        private delegate void DisplayToastWindowDelegate(string message, ChangeOrder order);

        /// <summary>
        /// The single shared instance, created on first use of Instance.
        /// </summary>
        static WorkListManager m_manager = null;
        ChangeOrderObjects.ChangeOrderMgr m_dataMgr = new Connectivity.Explorer.ChangeOrderObjects.ChangeOrderMgr();
        Dictionary<long, ChangeOrder> m_changeOrderList = new Dictionary<long, ChangeOrder>();
        /// <summary>
        /// The light worklist from the last pass, compared with the next one to find added, removed
        /// and changed entries.
        /// </summary>
        Dictionary<long, ChangeOrderLite> m_changeOrdersLiteList = new Dictionary<long, ChangeOrderLite>();
        /// <summary>
        /// False until a full detail load succeeds; while false, the worker replaces the detail
        /// list instead of merging into it.
        /// </summary>
        bool m_changeOrdersLoaded;
        ApplicationClass VaultExplorerAppBase { get { return Connectivity.Application.VaultBase.VaultExplorerAppBase.Instance; } }
        BackgroundWorker m_workerThread;
        /// <summary>
        /// In milliseconds: 300000 ms is 5 minutes, used when no preference is stored.
        /// </summary>
        private const int DEFAULT_REFRESH = 300000; // 5MIN

        private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.ImageList m_imageList = new System.Windows.Forms.ImageList();

        public event EventHandler Reloaded;
         
        /// <summary>
        /// The interval read from preferences is written back, so a first run stores the 5-minute
        /// default. The timer starts and Reload is called here, so a load can begin as soon as
        /// Instance is first read.
        /// </summary>
        private WorkListManager()
        {
            m_timer.Interval = ApplicationPreferences.Get("WorkListManager", "RefreshInterval", DEFAULT_REFRESH);
            ApplicationPreferences.Set("WorkListManager", "RefreshInterval", m_timer.Interval);
            m_timer.Enabled = true;
            m_timer.Tick += TimerTicked;

            m_imageList.ImageSize = new Size(32, 32);
            m_imageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds32.ico_change_order_32));
                       
            Connectivity.Application.VaultBase.VaultExplorerAppBase.Instance.AppSignin += OnVaultSignIn;
            Connectivity.Application.VaultBase.VaultExplorerAppBase.Instance.AppSignout += OnVaultSignOut;
            Reload();
        }

        /// <summary>
        /// The first get builds the manager, which starts the timer and calls Reload for the first
        /// time.
        /// </summary>
        public static WorkListManager Instance
        {
            get
            {
                if (m_manager == null)
                {
                    m_manager = new WorkListManager();
                }
                return m_manager;
            }

        }

        /// <summary>
        /// Returns the current dictionary itself; full loads and resets assign a new one, so a
        /// reference held across Reloaded may no longer be the cache.
        /// </summary>
        public Dictionary<long, ChangeOrder> ChangeOrders
        {
            get 
            {
                return m_changeOrderList;
            }
        }

        public void Reload()
        {            
            // Without a connection, with change orders disabled or without user access, the detail
            // list is emptied and Reloaded fires at once, with no background work.
            if (!ConnectionManager.Instance.Connection.IsConnected
                || !ItemCOUIEnablementCache.Instance.COEnabled
                || !ItemCOUIEnablementCache.Instance.UserHasChangeOrderAccess)
            {
                m_changeOrderList = new Dictionary<long, ChangeOrder>();
                // The next load then fills the emptied list in full, without notices.
                m_changeOrdersLoaded = false;
                if (Reloaded != null)
                {
                    Reloaded(this, null);
                }
                return;
            }

            // A worker that is still set means a pass is running or being cancelled, so a timer
            // tick or sign-in in that time starts nothing; the completed handler clears the field.
            if (m_workerThread == null)
            {
                m_workerThread = new BackgroundWorker();
                m_workerThread.WorkerReportsProgress = false;
                m_workerThread.WorkerSupportsCancellation = true;
                m_workerThread.DoWork += new DoWorkEventHandler(m_workerThread_LoadWorkList);
                m_workerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_workerThread_LoadWorkListCompleted);
                m_workerThread.RunWorkerAsync();
            }
        }

        private void m_workerThread_LoadWorkList(object sender, DoWorkEventArgs e)
        {
            // In idle mode the pass leaves both lists as they were, and the completed handler
            // still raises Reloaded.
            if (Autodesk.Connectivity.WebServices.LicenseManager.Instance.IsApplicationInIdleMode())
            {
                return;
            }

            try
            {
                Autodesk.Connectivity.WebServices.LicenseManager.Instance.StartBackgroundOperation();

                // A copy of the previous light list, taken before the field is replaced, is the
                // baseline for the incremental compare.
                Dictionary<long, ChangeOrderLite> oldChangeOrdersLite = new Dictionary<long, ChangeOrderLite>(m_changeOrdersLiteList);

                m_changeOrdersLiteList = m_dataMgr.GetChangeOrderLiteWorklist();
                
                if (m_changeOrdersLoaded)
                {
                    ProcessNewChangeOrders(oldChangeOrdersLite, m_changeOrdersLiteList);
                }
                else
                {
                    List<long> changeOrderIds = new List<long>(m_changeOrdersLiteList.Keys);
                    // An empty worklist skips the server call and leaves an empty detail
                    // dictionary.
                    if (changeOrderIds.Count > 0)
                    {
                        m_changeOrderList = m_dataMgr.GetChangeOrderWorklistByIds(changeOrderIds.ToArray());
                    }
                    else
                    {
                        m_changeOrderList = new Dictionary<long, ChangeOrder>();
                    }
                }

                m_changeOrdersLoaded = true;
            }
            catch (Exception)
            {
                // On failure the detailed list is emptied; the next pass loads it again in full, without notices.
                m_changeOrderList = new Dictionary<long, ChangeOrder>();
                m_changeOrdersLoaded = false;
                return;
            }
            finally
            {
                // EndBackgroundOperation runs on both success and failure, pairing with the Start
                // call above; copying CancellationPending into Cancel lets the completed handler
                // detect a sign-out.
                Autodesk.Connectivity.WebServices.LicenseManager.Instance.EndBackgroundOperation();
                e.Cancel = ((BackgroundWorker)sender).CancellationPending;
            }
        }

        private void m_workerThread_LoadWorkListCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared first so that the Reload below, or the next tick, can create a new worker.
            m_workerThread = null;

            // A load cancelled by a sign-out read the ended session's worklist: it is dropped, and
            // the next load fills the list in full, at once when the user has signed in again.
            if (e.Cancelled)
            {
                m_changeOrderList = new Dictionary<long, ChangeOrder>();
                m_changeOrdersLoaded = false;
                // Only sign-out disables the timer. If it is enabled here, a sign-in came during
                // the cancelled pass and its Reload found the worker still set. Calling Reload
                // here starts that load, and Reloaded is then raised when that load completes.
                if (m_timer.Enabled)
                {
                    Reload();
                    return;
                }
            }

            if (Reloaded != null)
            {
                Reloaded(this, null);
            }
        }

        /// <summary>
        /// Brings the detailed list up to date; notices are shown only when they are enabled.
        /// </summary>
        private void ProcessNewChangeOrders(Dictionary<long, ChangeOrderLite> oldChangeOrdersLite, Dictionary<long, ChangeOrderLite> newChangeOrdersLite)
        {
            // A snapshot of the detail objects taken before the merge; notices compare against it
            // with Contains and Equals, so ChangeOrder's equality decides which orders count as
            // the same.
            List<ChangeOrder> oldChangeOrders = new List<ChangeOrder>(m_changeOrderList.Values);

            bool listUpdated = UpdateChangeOrderList(oldChangeOrdersLite, newChangeOrdersLite);
            if (listUpdated && ToastWindow.GetEnableToastNotifications())
            {
                List<ChangeOrder> newChangeOrders = new List<ChangeOrder>(m_changeOrderList.Values);

                foreach (ChangeOrder changeOrder in newChangeOrders)
                {
                    string message = string.Empty;

                    // An order equal to no snapshot entry gets the added message. One equal to a
                    // snapshot entry gets the changed message only when its StateEnteredDate is
                    // later, so an update that leaves StateEnteredDate unchanged shows nothing.
                    if (!oldChangeOrders.Contains(changeOrder))
                    {
                        string formatRes = Resource.IDS_WORKLIST_ITEM_ADDED_MESSAGE;
                        message = string.Format(formatRes, changeOrder.Number);
                    }
                    else
                    {
                        foreach (ChangeOrder oldOrder in oldChangeOrders)
                        {
                            if (oldOrder.Equals(changeOrder))
                            {
                                if (oldOrder.StateEnteredDate < changeOrder.StateEnteredDate)
                                {
                                    string formatRes = Resource.IDS_WORKLIST_ITEM_CHANGED_MESSAGE;
                                    message = string.Format(formatRes, changeOrder.Number);
                                }

                                break;
                            }
                        }
                    }

                    if (message != string.Empty)
                    {
                        // The worker runs off the UI thread, so the toast is built through Invoke
                        // on the explorer form; when there is no form, or the code is already on
                        // its thread, it is shown directly.
                        if (ExplorerApp.Application.ExplorerForm != null
                            && ExplorerApp.Application.ExplorerForm.InvokeRequired)
                        {
                            ExplorerApp.Application.ExplorerForm.Invoke(new DisplayToastWindowDelegate(DisplayToastWindow), new object[] { message, changeOrder });
                        }
                        else
                        {
                            DisplayToastWindow(message, changeOrder);
                        }
                    }
                }
            }
        }

        private void DisplayToastWindow(string message, ChangeOrder order)
        {
            ToastWindow toastWindow = new ToastWindow();
            
            toastWindow.Blend = new BlendFill(BlendStyle.Horizontal, 
                Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.ManagerGradientStartColor, 
                Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.ManagerGradientFinishColor);
            toastWindow.ForeColor = Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.BrowserTextColor;
            // The only image in the list is the 32×32 change order icon added in the constructor.
            toastWindow.Image = m_imageList.Images[0];
            toastWindow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toastWindow.Text = message;
            toastWindow.HorizontalTextAlignment = System.Drawing.StringAlignment.Near;
            toastWindow.VerticalTextAlignment = System.Drawing.StringAlignment.Center;            
            // Tag carries the order so that OnToastClicked can open it.
            toastWindow.Tag = order;
            toastWindow.ToastClicked += OnToastClicked;
            toastWindow.ShowNoActivate();
        }

        /// <summary>
        /// Merges the new light list into m_changeOrderList and returns true when anything was
        /// removed or fetched. Example: old {1,2}, new {2,3}, with 2's LastModDate later: 1 is
        /// removed, and 2 and 3 are fetched in a single call.
        /// </summary>
        private bool UpdateChangeOrderList(Dictionary<long, ChangeOrderLite> oldChangeOrdersLite, Dictionary<long, ChangeOrderLite> newChangeOrdersLite)
        {
            bool listUpdated = false;

            // Remove deleted items
            foreach (long changeId in oldChangeOrdersLite.Keys)
            {
                if (!newChangeOrdersLite.ContainsKey(changeId)
                    && m_changeOrderList.ContainsKey(changeId))
                {
                    m_changeOrderList.Remove(changeId);
                    listUpdated = true;
                }
            }

            // Compare lists for updates
            List<long> changeIds = new List<long>();
            
            foreach (long changeId in newChangeOrdersLite.Keys)
            {
                // Add if new item
                if (!oldChangeOrdersLite.ContainsKey(changeId))
                {
                    changeIds.Add(changeId);
                    continue;
                }

                // Check if updated
                ChangeOrderLite oldChangeOrderLite = oldChangeOrdersLite[changeId];
                ChangeOrderLite newChangeOrderLite = newChangeOrdersLite[changeId];
                // Entries with equal dates are skipped; only a later LastModDate on the new entry
                // counts as an update.
                if (oldChangeOrderLite.Id == newChangeOrderLite.Id
                    && oldChangeOrderLite.LastModDate < newChangeOrderLite.LastModDate)
                {
                    changeIds.Add(changeId);
                }
            }

            if (changeIds.Count > 0)
            {
                Dictionary<long, ChangeOrder> updateChangeOrders = m_dataMgr.GetChangeOrderWorklistByIds(changeIds.ToArray());
                foreach (long changeId in changeIds)
                {
                    // An id the server no longer returns is removed from the detail list; one it
                    // does return replaces or adds the cached order.
                    if (updateChangeOrders.ContainsKey(changeId))
                    {                        
                        if (m_changeOrderList.ContainsKey(changeId))
                        {
                            m_changeOrderList[changeId] = updateChangeOrders[changeId];
                        }
                        else
                        {
                            m_changeOrderList.Add(changeId, updateChangeOrders[changeId]);
                        }
                    }
                    else
                    {
                        if (m_changeOrderList.ContainsKey(changeId))
                        {
                            m_changeOrderList.Remove(changeId);
                        }
                    }
                }

                // Set whenever ids were requested, even if the reply changed nothing.
                listUpdated = true;
            }

            return listUpdated;
        }

        private void TimerTicked(object sender, EventArgs e)
        {
            Reload();
        }

        private void OnToastClicked(object sender, ToastEventArgs args)
        {
            // Restores the explorer window and brings it forward before the order is opened.
            if (ExplorerApp.Application.ExplorerForm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                ExplorerApp.Application.ExplorerForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            ExplorerApp.Application.ExplorerForm.Activate();

            ChangeOrder changeOrder = args.Tag as ChangeOrder;
            if (changeOrder != null)
            {
                // Opens the order by its number through an automation operation with object type
                // ECO.
                AutomationOperation op = new AutomationOperation();
                op.ObjectID = changeOrder.Number;
                op.ObjectType = "ECO";
                AutomationOperations.Execute(op);
            }
        }

        /// <summary>
        /// Restarts the timer that sign-out stopped and loads at once.
        /// </summary>
        private void OnVaultSignIn(object sender, EventArgs e)
        {
            m_timer.Enabled = true;
            Reload();
        }

        private void OnVaultSignOut(object sender, EventArgs e)
        {
            // CancelAsync only signals: a running load still finishes, and the field stays set
            // until it does, so that a sign-in meanwhile starts no second load beside it.
            if (m_workerThread != null)
            {
                m_workerThread.CancelAsync();
            }
            
            // The caches are emptied right away, while a running load may still be working; its
            // cancelled completion then empties the detail list again.
            m_changeOrdersLiteList.Clear();
            m_changeOrderList.Clear();
            m_changeOrdersLoaded = false;
            // With the timer off, ticks stop until the next sign-in, and a cancelled load does not
            // reload on its own.
            m_timer.Enabled = false;
        }
    }
}
