/*
 * Cancels a selected change order by running the workflow's "Cancel" activity. The change order is
 * stored by OnUpdate from a single selection, and OnExecute uses that stored copy, so it returns
 * at once if OnUpdate never found one. No activity is started before the user accepts the warning.
 * If the user declines, OnExecute ends with the change order unchanged. A flag tracks whether the
 * server-side activity is open, so that an exception raised between the begin call and its
 * completion or cancellation makes the catch block cancel the activity before reporting the error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.DocumentPS;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.Framework;
using RollbackLifecycleForm = Connectivity.Explorer.DocumentPS.RollbackLifecycleForm;
using Connectivity.Services.ChangeOrder;
using Message = Connectivity.Services.ChangeOrder.Message;

namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>
    /// Cancels a change order: confirms with a warning dialog, begins the "Cancel" activity, asks
    /// for a comment, then completes or cancels the activity.
    /// </summary>
    [AssociatedObjectType(Type = typeof(ChangeOrderExplorerObject))]
    [AssociatedObjectType(Type = typeof(CustomEntityExplorerObject), AppliesToPreviewViewOnly = true)]
    public class CancelCOCommand : COActivityCommandBase
    {
        /// <summary>
        /// Set by OnUpdate and then replaced by the copy each server call returns, so later calls
        /// use the current state id and entered date.
        /// </summary>
        private ChangeOrder m_changeOrder = null;
        private ChangeOrderMgr m_CODataMgr = null;
        /// <summary>
        /// Holds the id of the "Cancel" activity; -1 means the workflow has no such activity.
        /// </summary>
        private long actId = -1;

        public CancelCOCommand()
            : base()
        {
        }

        public override void OnExecute(ExplorerCommandContext context)
        {
            base.OnExecute(context);
            bool activityBegun = false;

            try
            {
                if (m_changeOrder == null)
                    return;

                CODetailForm detailForm = null;
                if (context != null && context.ActiveControl != null)
                    detailForm = context.ActiveControl.Control as CODetailForm;
                // Resets a cancel flag left on the detail form by an earlier run.
                if (detailForm != null && detailForm.ActivityCancelled)
                {
                    detailForm.ActivityCancelled = false;
                    detailForm.ActivityInProcess = false;
                }

                m_CODataMgr = GetCODataMgr();
                // A missing data manager goes to the catch block, where HandleException reports
                // it.
                if (m_CODataMgr == null)
                    throw new Exception();

                // Re-reading the change order gives fresh state data for the begin call.
                m_changeOrder = m_CODataMgr.GetChangeOrderById(m_changeOrder.Id, false);

                WorkflowInfo workflowInfo = COServices.Instance.GetWorkflowInfo(ConnectionManager.Instance.Connection, m_changeOrder.Workflow.Id);
                string activityName = workflowInfo.ActivityDisplayName("Cancel");
                string titleText = Resource.IDS_ADD_COMMENT_TEXT;
                string number = m_changeOrder.Number;
                // The target state shown to the user is the workflow's display name for
                // "Cancelled".
                string toState = workflowInfo.StateDisplayName("Cancelled");

                // If the workflow has no "Cancel" activity, the method returns before the warning
                // is shown.
                if ((actId = ActivityId(m_changeOrder, "Cancel")) == -1)
                    return;

                // The change order number is placed into the warning resource's format string.
                string warningMessage = String.Format(Resource.IDS_CANCELCO_WARNINGDLG_MESSAGE, number);
                string warningCaption = Resource.IDS_CANCELCO_WARNINGDLG_CAPTION;
                RollbackLifecycleForm rollbackForm = new RollbackLifecycleForm(RollbackLifecycleForm.Mode.CANCEL_CO_MODE);
                rollbackForm.SetMainText(warningMessage);
                rollbackForm.SetFormTitle(warningCaption);
                // Any result other than OK from the warning ends the method with nothing begun.
                if (System.Windows.Forms.DialogResult.OK == rollbackForm.ShowDialog())
                {
                    // The activity is begun once the warning is accepted, and the local copy is
                    // replaced by the returned change order.
                    m_changeOrder = ChangeOrderMgr.Instance.BeginChangeOrderActivity(m_changeOrder.Id, actId, m_changeOrder.StateId, m_changeOrder.StateEnteredDate);
                    activityBegun = true;
                    CommentActionDialog formComment = new CommentActionDialog(activityName + @" - " + titleText,
                                                                            number + @" " + activityName + @" " + Resource.IDS_TO_COMMENT + @" " + toState, string.Empty);
                    formComment.Owner = ExplorerApp.Application.ExplorerForm;
                    formComment.Mode = CommentActionControl.OpenMode.ADD_MODE;
                    formComment.SetChangeOrderInformation(m_changeOrder, toState, false);
                    formComment.ShowDialog();

                    // When the comment is confirmed, it is stamped with the current user and the
                    // state at completion, and sent with an optional email.
                    if (formComment.DialogResult == DialogResult.OK)
                    {
                        Message msg = formComment.Message;
                        msg.CreateUserID = this.UserID;
                        msg.CreateUser = this.UserName;
                        msg.State = m_changeOrder.StateName;
                        List<Message> msgs = new List<Message>();
                        msgs.Add(msg);

                        List<MessageEmail> msgEmails = new List<MessageEmail>();
                        if (formComment.MessageEmail != null)
                            msgEmails.Add(formComment.MessageEmail);

                        // The activity id is looked up again on the copy returned by the begin
                        // call.
                        if ((actId = ActivityId(m_changeOrder, "Cancel")) == -1)
                            return;

                        m_changeOrder = m_CODataMgr.CompleteChangeOrderActivity(m_changeOrder.Id, actId, m_changeOrder.StateId, m_changeOrder.StateEnteredDate, msgs, msgEmails);
                        // Cleared right after completion, so a failure during the refresh does not
                        // cancel an activity that has already completed.
                        activityBegun = false;
                        context.ChangeList.OnUpdate(new ChangeOrderExplorerObject(m_changeOrder), bUpdateNode: true);

                        // Items and files related to the change order are refreshed after its
                        // state change.
                        COAssociatedRecordUtils.UpdateItemsAndFilesAfterChangeState(context, m_changeOrder);
                    }
                    else if (formComment.DialogResult == DialogResult.Cancel)
                    {
                        if ((actId = ActivityId(m_changeOrder, "Cancel")) == -1)
                            return;

                        if (detailForm != null)
                            detailForm.ActivityCancelled = true;

                        m_changeOrder = ChangeOrderMgr.Instance.CancelChangeOrderActivity(m_changeOrder.Id, actId);
                        activityBegun = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only an activity begun and not yet completed or cancelled is rolled back before
                // the error is reported.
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
                // The command is always visible and is enabled only for a single selected change
                // order that allows "Cancel".
                commandState.Visible = true;
                commandState.Enabled = false;

                ExplorerSelectionSet currentSelection = context.CurrentSelectionSet;
                if (currentSelection == null)
                    return;

                ChangeOrderExplorerObject changeOrderExpObj = currentSelection.GetSingleSelection() as ChangeOrderExplorerObject;
                if (changeOrderExpObj != null)
                {
                    m_changeOrder = changeOrderExpObj.ChangeOrder;
                    commandState.Enabled = EnableActivity(m_changeOrder, "Cancel", context.ActiveControl.Control);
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
