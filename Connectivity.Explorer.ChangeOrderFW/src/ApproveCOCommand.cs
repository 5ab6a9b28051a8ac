/*
 * Moves the selected change order through its workflow's approve step, which is either "Approve"
 * or "Approve For Final Approval". OnUpdate stores the single selected change order in
 * m_changeOrder and enables the command when either activity is allowed. OnExecute depends on that
 * stored value, so it does nothing unless OnUpdate has seen a change order. OnExecute re-reads the
 * change order, begins the activity on the server, and asks for a comment. It then completes the
 * activity with that comment or cancels it. If an exception occurs after the activity has begun,
 * the catch block cancels the activity before the error is handled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.Framework;
using Connectivity.Services.ChangeOrder;
using Message = Connectivity.Services.ChangeOrder.Message;

namespace Connectivity.Explorer.ChangeOrderFW
{
    [AssociatedObjectType(Type = typeof(ChangeOrderExplorerObject))]
    [AssociatedObjectType(Type = typeof(CustomEntityExplorerObject), AppliesToPreviewViewOnly = true)]
    public class ApproveCOCommand : COActivityCommandBase
    {
        /// <summary>
        /// Set by OnUpdate and replaced by the copy that each server call in OnExecute returns, so
        /// later calls use the newest state id and entered date.
        /// </summary>
        private ChangeOrder m_changeOrder = null;
        private ChangeOrderMgr m_CODataMgr = null;
        /// <summary>
        /// Holds the id of the activity found by name; -1 means no matching activity.
        /// </summary>
        private long actId = -1;

        public ApproveCOCommand()
            : base()
        {
        }

        public override void OnExecute(ExplorerCommandContext context)
        {
            PerformanceLoggingUtil.LogPerformanceMessage("ApproveCOCommand_OnExecute_Start");
            base.OnExecute(context);
            // Records whether a server-side activity is open, so that the catch block knows
            // whether to cancel it.
            bool activityBegun = false;

            try
            {
                if (m_changeOrder == null)
                    return;

                CODetailForm detailForm = null;
                if (context != null && context.ActiveControl != null)
                    detailForm = context.ActiveControl.Control as CODetailForm;
                // Clears a cancel flag left on the detail form by an earlier run, and marks that
                // no activity is in progress.
                if (detailForm != null && detailForm.ActivityCancelled)
                {
                    detailForm.ActivityCancelled = false;
                    detailForm.ActivityInProcess = false;
                }

                m_CODataMgr = GetCODataMgr();
                // A missing data manager goes straight to the catch block, where HandleException
                // reports it.
                if (m_CODataMgr == null)
                    throw new Exception();

                // Authentication is asked for only outside the "Check" state; a cancel or a
                // failure stops before anything is begun.
                if (m_changeOrder.StateName != "Check")
                {
                    AuthenticationState state = CheckAuthentication("Approve");
                    if (state == AuthenticationState.Cancel || state == AuthenticationState.Fail)
                        return;
                }

                // Re-reading the change order makes the state id and entered date passed to the
                // begin call current.
                m_changeOrder = m_CODataMgr.GetChangeOrderById(m_changeOrder.Id, false);
                WorkflowInfo workflowInfo = COServices.Instance.GetWorkflowInfo(ConnectionManager.Instance.Connection, m_changeOrder.Workflow.Id);
                string activityName = workflowInfo.ActivityDisplayName("Approve");
                string titleText = Resource.IDS_ADD_COMMENT_TEXT;
                string number = m_changeOrder.Number;

                string toState = null;
                // The target shown to the user is "Final Approval" when the change order is in
                // "Check" and "Approved" otherwise, translated to the workflow's display names.
                if (m_changeOrder.StateName == "Check")
                    toState = workflowInfo.StateDisplayName("Final Approval");
                else
                    toState = workflowInfo.StateDisplayName("Approved");

                // "Approve" is tried first and "Approve For Final Approval" second. The assignment
                // inside the condition leaves actId on whichever one matched, or returns before
                // anything is begun if neither exists.
                if((actId = ActivityId(m_changeOrder, "Approve")) == -1 &&
                    (actId = ActivityId(m_changeOrder, "Approve For Final Approval")) == -1) 
                    return;

                // The change order returned by the begin call replaces the local copy.
                m_changeOrder = ChangeOrderMgr.Instance.BeginChangeOrderActivity(m_changeOrder.Id, actId, m_changeOrder.StateId, m_changeOrder.StateEnteredDate);
                activityBegun = true;

                // The prompt joins the number, the activity, the IDS_TO_COMMENT text and the
                // target. For example, number "CO-7", activity "Approve" and target "Approved"
                // give "CO-7 Approve <IDS_TO_COMMENT> Approved".
                CommentActionDialog formComment = new CommentActionDialog(activityName + @" - " + titleText,
                                                                            number + @" " + activityName + @" " + Resource.IDS_TO_COMMENT + @" " + toState, string.Empty);
                formComment.Owner = ExplorerApp.Application.ExplorerForm;
                formComment.Mode = CommentActionControl.OpenMode.ADD_MODE;
                formComment.SetChangeOrderInformation(m_changeOrder, toState, false);
                formComment.ShowDialog();

                if (formComment.DialogResult == DialogResult.OK)
                {
                    // The comment is stamped with the current user and the state the change order
                    // is in when the activity completes.
                    Message msg = formComment.Message;
                    msg.CreateUserID = this.UserID;
                    msg.CreateUser = this.UserName;
                    msg.State = m_changeOrder.StateName;
                    List<Message> msgs = new List<Message>();
                    msgs.Add(msg);

                    List<MessageEmail> msgEmails = new List<MessageEmail>();
                    if (formComment.MessageEmail != null)
                        msgEmails.Add(formComment.MessageEmail);

                    // The activity id is looked up again on the copy returned by the begin call.
                    if((actId = ActivityId(m_changeOrder, "Approve")) == -1 &&
                        (actId = ActivityId(m_changeOrder, "Approve For Final Approval")) == -1)
                        return;

                    m_changeOrder = m_CODataMgr.CompleteChangeOrderActivity(m_changeOrder.Id, actId, m_changeOrder.StateId, m_changeOrder.StateEnteredDate, msgs, msgEmails);
                    // Cleared right after completion, so a later failure in the refresh steps does
                    // not try to cancel an activity that has already completed.
                    activityBegun = false;
                    context.ChangeList.OnUpdate(new ChangeOrderExplorerObject(m_changeOrder), bUpdateNode: true);
                    // After the state change, the change order's cached properties are dropped and
                    // its related items and files are refreshed.
                    FoundationRequestWrapper.ClearPropertyCacheByEntity(m_changeOrder);

                    COAssociatedRecordUtils.UpdateItemsAndFilesAfterChangeState(context, m_changeOrder);
                }
                else if (formComment.DialogResult == DialogResult.Cancel)
                {
                    if((actId = ActivityId(m_changeOrder, "Approve")) == -1 &&
                        (actId = ActivityId(m_changeOrder, "Approve For Final Approval")) == -1)
                        return;

                    // Tells the detail form that the activity was cancelled; the next OnExecute
                    // resets this flag.
                    if (detailForm != null)
                        detailForm.ActivityCancelled = true;

                    m_changeOrder = ChangeOrderMgr.Instance.CancelChangeOrderActivity(m_changeOrder.Id, actId);
                    activityBegun = false;
                }

            }
            catch (Exception ex)
            {
                if (activityBegun)
                    m_changeOrder = CancelBegunActivity(m_changeOrder, actId);
                CORestrictionUtility.HandleException(ex, 1);
            }

            return;
        }

        public override void OnUpdate(ExplorerCommandContext context, ref ExplorerCommand.CommandState commandState)
        {
            try
            {
                // The command is always visible; it is enabled only for a single selected change
                // order that allows one of the two activities.
                commandState.Visible = true;
                commandState.Enabled = false;

                ExplorerSelectionSet currentSelection = context.CurrentSelectionSet;
                if (currentSelection == null)
                    return;

                ChangeOrderExplorerObject changeOrderExpObj = currentSelection.GetSingleSelection() as ChangeOrderExplorerObject;
                if (changeOrderExpObj != null)
                {
                    m_changeOrder = changeOrderExpObj.ChangeOrder;
                    commandState.Enabled = EnableActivity(m_changeOrder, "Approve", context.ActiveControl.Control) ||
                        EnableActivity(m_changeOrder, "Approve For Final Approval", context.ActiveControl.Control);
                }

                return;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of being thrown back to the command
                // framework.
                Library.ShowError(ex, null);
            }

            return;
        }
    }
}
