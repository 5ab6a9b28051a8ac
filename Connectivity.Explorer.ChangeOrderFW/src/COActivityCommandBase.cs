using System;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Framework;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public enum AuthenticationState { Success, Cancel, Fail }

    /// <summary>
    /// Base of the commands that run a workflow activity of a change order: finds the activity the
    /// current state offers, and asks the user to sign in again where the server requires it.
    /// </summary>
    public class COActivityCommandBase : ExplorerCommand
    {
        protected long UserID { get; private set; }
        protected string UserName { get; private set; }

        public override void OnExecute(ExplorerCommandContext context)
        {
            var user = ConnectionManager.Instance.Connection.User;
            UserID = user.Id;
            UserName = user.Name;
        }

        protected ChangeOrderMgr GetCODataMgr()
        {
            return ChangeOrderMgr.Instance;
        }

        /// <summary>
        /// Cancels an activity that was begun before an error; when the cancel fails too, the change order
        /// is returned as it was.
        /// </summary>
        protected ChangeOrder CancelBegunActivity(ChangeOrder changeOrder, long activityId)
        {
            try
            {
                return ChangeOrderMgr.Instance.CancelChangeOrderActivity(changeOrder.Id, activityId);
            }
            catch (Exception)
            {
                return changeOrder;
            }
        }

        /// <summary>The id of the named activity in the change order's current state, or -1.</summary>
        protected long ActivityId(ChangeOrder changeOrder, string activityName)
        {
            ActivityInfo activity = changeOrder.Activities.FirstOrDefault(a => a.Name == activityName);
            return activity == null ? -1 : activity.Id;
        }

        /// <summary>
        /// True when the current state offers the activity, the user is routed to the change order, and
        /// the detail form shown is not already running an activity.
        /// </summary>
        protected bool EnableActivity(ChangeOrder changeOrder, string activityName, Control control)
        {
            if (ActivityId(changeOrder, activityName) == -1)
                return false;
            CODetailForm detailForm = control as CODetailForm;
            if (detailForm != null && detailForm.ActivityInProcess)
                return false;
            RoutingMembers routing = ChangeOrderMgr.Instance.GetRoutingMembersByChangeOrderId(changeOrder.Id);
            string user = ConnectionManager.Instance.Connection.User.Name;
            return routing.Members.Any(m => m.UserName == user && m.RoleIds != null && m.RoleIds.Length > 0);
        }

        /// <summary>
        /// Signs the user in again before the activity when the server requires it: an account of the
        /// sign-in service through COAutodeskIDUtils, any other account by its password.
        /// </summary>
        protected AuthenticationState CheckAuthentication(string activityName)
        {
            bool required;
            if (!ServerStore.Current.Settings.TryGetValue("RequireReauthentication", out required) || !required)
                return AuthenticationState.Success;

            ServerConnection connection = ConnectionManager.Instance.Connection;
            if (connection.User.AutodeskIdAccount)
            {
                string id = new COAutodeskIDUtils().GetServiceAccountID();
                return id == null ? AuthenticationState.Fail : AuthenticationState.Success;
            }

            using (var dialog = new ReauthenticationDialog(activityName, connection.User.Name))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return AuthenticationState.Cancel;
                return connection.Authenticate(connection.User.Name, dialog.Password) ? AuthenticationState.Success : AuthenticationState.Fail;
            }
        }
    }

    /// <summary>Asks the signed-in user for the password again.</summary>
    public class ReauthenticationDialog : XtraExplorerDialog
    {
        private readonly TextBox m_password = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };

        public ReauthenticationDialog(string activityName, string userName)
        {
            Text = Resource.IDS_AUTHENTICATION_TITLE + " - " + activityName;
            Size = new System.Drawing.Size(320, 130);
            Controls.Add(m_password);
            Controls.Add(new Label { Text = userName, Dock = DockStyle.Top });
            AddOkCancel(Controls);
        }

        public string Password
        {
            get { return m_password.Text; }
            set { m_password.Text = value; }
        }
    }
}
