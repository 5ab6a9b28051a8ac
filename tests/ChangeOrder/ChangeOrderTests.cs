/*
 * Tests for the change-order extension's commands, dialogs, property providers, printing, worklist
 * polling, admin pages and hot cells, all run against the shared server store. The constructor
 * resets per-test UI state so that earlier queued answers, messages and toasts don't leak into the
 * next test. Commands are started through Run, which selects a copy of the named change order.
 * Assertions then look the change order up again through CO, so they check what the store holds,
 * not the copy the command was given. Dialog answers are queued with DialogAnswers.Queue before
 * the command that opens those dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Admin;
using Connectivity.Explorer.ChangeOrderFW;
using Connectivity.Explorer.ChangeOrderFW.Admin;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.DocumentPS;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Request.Common.Currency;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;
using ExplorerProgram;
using Xunit;
using Forms = Autodesk.DataManagement.Client.Framework.Forms;

namespace Tests.ChangeOrder
{
    /// <summary>The change-order extension's jobs, run as the explorer program joins them, on its sample data.</summary>
    [Collection("ChangeOrder")]
    public class ChangeOrderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It loads
        /// extensions, drops queued dialog answers and recorded messages and toasts, and turns
        /// toasts back on, since one test switches them off.
        /// </summary>
        public ChangeOrderTests()
        {
            Startup.LoadExtensions();
            DialogAnswers.Clear();
            Forms.Library.Shown.Clear();
            ToastWindow.Shown.Clear();
            ToastWindow.SetEnableToastNotifications(true);
        }

        /// <summary>
        /// Read from ServerStore.Current on each use rather than kept in a field.
        /// </summary>
        static ServerStore Store { get { return ServerStore.Current; } }
        /// <summary>
        /// Returns the live record in the store, not a copy, so changes made through it reach the
        /// server state. First throws when no change order has that number, so a wrong sample
        /// number fails the test at this call.
        /// </summary>
        static Connectivity.Services.ChangeOrder.ChangeOrder CO(string number) { return Store.ChangeOrders.First(c => c.Number == number); }

        /// <summary>
        /// Builds a throwaway active object whose only selection is a copy of the change order,
        /// then returns the command's own success flag. The command cannot change the test's view
        /// of the record directly, so effects are read back through CO.
        /// </summary>
        static bool Run(ExplorerCommand command, string number)
        {
            var active = new ControlActiveObject(new Control());
            active.SelectionSet.Add(new ChangeOrderExplorerObject(CO(number).Copy()));
            return command.Run(new ExplorerCommandContext(active));
        }

        [Fact]
        public void ApproveSignsInAgainAndMovesTheChangeOrderToApproved()
        {
            // Approve asks for the password again and then for a comment. The comment is expected
            // among the messages under the signed-in user's display name.
            DialogAnswers.Queue<ReauthenticationDialog>(DialogResult.OK, d => d.Password = "admin");
            DialogAnswers.Queue<CommentActionDialog>(DialogResult.OK, d => d.CommentText = "Approved as drawn.");
            Assert.True(Run(new ApproveCOCommand(), "CO-000001"));
            Assert.Equal("Approved", CO("CO-000001").StateName);
            Assert.Contains(CO("CO-000001").Messages, m => m.Text == "Approved as drawn." && m.CreateUser == "Administrator");
        }

        [Fact]
        public void ApproveWithAWrongPasswordChangesNothing()
        {
            // A refused password must leave the state at Review and must not leave a half-begun
            // activity behind.
            DialogAnswers.Queue<ReauthenticationDialog>(DialogResult.OK, d => d.Password = "wrong");
            Run(new ApproveCOCommand(), "CO-000001");
            Assert.Equal("Review", CO("CO-000001").StateName);
            Assert.DoesNotContain(CO("CO-000001").Activities, a => a.InProgress);
        }

        [Fact]
        public void CancelAfterTheWarningMovesTheChangeOrderToCancelled()
        {
            // OK on the rollback warning lets the cancel go on to its comment dialog.
            DialogAnswers.Queue<RollbackLifecycleForm>(DialogResult.OK);
            DialogAnswers.Queue<CommentActionDialog>(DialogResult.OK);
            Run(new CancelCOCommand(), "CO-000002");
            Assert.Equal("Cancelled", CO("CO-000002").StateName);
        }

        [Fact]
        public void DecliningTheCancelWarningLeavesNoActivityInProgress()
        {
            // Declining the warning must stop before any activity is begun, so the state stays at
            // Check.
            DialogAnswers.Queue<RollbackLifecycleForm>(DialogResult.Cancel);
            Run(new CancelCOCommand(), "CO-000002");
            Assert.Equal("Check", CO("CO-000002").StateName);
            Assert.DoesNotContain(CO("CO-000002").Activities, a => a.InProgress);
        }

        [Fact]
        public void AnErrorAfterTheActivityBeganCancelsIt()
        {
            // Another client moves each change order on while the comment is typed, so completing the activity fails.
            DialogAnswers.Queue<RollbackLifecycleForm>(DialogResult.OK);
            // The callback runs while the command holds its copy and moves the stored record to an
            // unknown state, so completing the activity fails. Both the cancel path and the
            // approve path are then checked for an in-progress activity left over.
            DialogAnswers.Queue<CommentActionDialog>(DialogResult.OK, d => CO("CO-000002").StateId = -1);
            Run(new CancelCOCommand(), "CO-000002");
            DialogAnswers.Queue<ReauthenticationDialog>(DialogResult.OK, d => d.Password = "admin");
            DialogAnswers.Queue<CommentActionDialog>(DialogResult.OK, d => CO("CO-000001").StateId = -1);
            Run(new ApproveCOCommand(), "CO-000001");
            Assert.DoesNotContain(CO("CO-000002").Activities, a => a.InProgress);
            Assert.DoesNotContain(CO("CO-000001").Activities, a => a.InProgress);
        }

        [Fact]
        public void AllowItemEditUnlocksTheSelectedItemOfTheChangeOrder()
        {
            // The detail form is the command context here instead of a selection set. Only the
            // record selected on the records tab should be unlocked.
            using (var form = new CODetailForm(CO("CO-000001").Copy(), ComponentMode.EDIT_MODE))
            {
                form.RecordsTab.Select(form.RecordsTab.Records.First(r => r.Name == "100002"));
                Assert.True(new AllowItemEditCommand().Run(new ExplorerCommandContext(form)));
            }
            var rev = Store.ItemRevisions.First(r => r.Number == "100002");
            Assert.False(rev.Locked);
            // The other item revision of the change order must stay locked, which shows the
            // command touches the selected record alone.
            Assert.True(Store.ItemRevisions.First(r => r.Number == "100001").Locked);
        }

        [Fact]
        public void GenerateNumberTakesTheNextNumbersOfTheOnlyScheme()
        {
            // Exactly one active scheme is expected. Two Execute calls must hand out consecutive
            // numbers, here CO-000003 then CO-000004, so the generator advances on each call.
            var command = new ChangeOrderNumberCommand();
            List<string> schemes;
            Assert.True(command.GetActiveNumberingSchemes(out schemes));
            Assert.Equal(new[] { "Change Order Default" }, schemes);
            string first, second;
            Assert.True(command.Execute(null, null, out first));
            command.Execute(null, null, out second);
            Assert.Equal(new[] { "CO-000003", "CO-000004" }, new[] { first, second });
        }

        [Fact]
        public void EditPropertiesWritesTheValueAndRefusesAClosedChangeOrder()
        {
            var provider = new COEditPropertyProvider();
            Dictionary<IEntity, RequestStringInformation> restrictions;
            // Of the two change orders, only CO-000001 can be reserved. CO-000000 is turned back
            // and appears as the single restriction key.
            var reserved = provider.ReserveEntities(new List<IEntity> { CO("CO-000001").Copy(), CO("CO-000000").Copy() }, out restrictions);
            Assert.Equal("CO-000000", ((Connectivity.Services.ChangeOrder.ChangeOrder)restrictions.Keys.Single()).Number);
            var priority = Store.PropertyDefinitions.First(p => p.SystemName == "Priority");
            List<Connectivity.ClientShared.Doc.Presentation.API.Dialogs.Result> results;
            // The update returns results that carry the old value. The new value is read straight
            // from the store.
            Assert.NotNull(provider.UpdateEntity(reserved.Single(), new Dictionary<PropertyDefinition, object> { { priority, "Urgent" } }, false, null, out results));
            Assert.Equal("Urgent", Store.GetValue(1, priority.Id));
            Assert.Equal("High", results.Single().OldValue);
            // Releasing the reservation must clear EditedBy, or the change order would stay locked
            // to this user.
            provider.RemoveReservations(reserved);
            Assert.Null(CO("CO-000001").EditedBy);
        }

        [Fact]
        public void TwoRestrictionsOfOneChangeOrderAreReportedOnce()
        {
            // Marking the closed change order as edited by another user gives it two reasons to be
            // refused. The restrictions dictionary must still hold one entry for it.
            CO("CO-000000").EditedBy = "Reviewer";
            Dictionary<IEntity, RequestStringInformation> restrictions;
            var reserved = new COEditPropertyProvider().ReserveEntities(new List<IEntity> { CO("CO-000000").Copy() }, out restrictions);
            Assert.Empty(reserved);
            Assert.Single(restrictions);
        }

        [Fact]
        public void PrintWritesTheSummaryThroughTheStyleSheet()
        {
            // Both the summary options dialog and the HTML preview answer OK. No message may be
            // shown, and the HTML must hold the header, the records, the files, the comment, the
            // approver and the cost.
            DialogAnswers.Queue<PrintCOSummaryDialog>(DialogResult.OK);
            DialogAnswers.Queue<HtmlPrintForm>(DialogResult.OK);
            new COPrintUtil(CO("CO-000001").Copy()).Print(null);
            Assert.Empty(Forms.Library.Shown);
            string html = HtmlPrintForm.LastHtml;
            foreach (var text in new[] { "<html>", "CO-000001 Summary", "Stronger bracket", "100001", "Gearbox.iam", "Spec.pdf", "Please review the new plate.", "Approver", "1200" })
                Assert.Contains(text, html);
        }

        [Fact]
        public void PrintWithAMissingStyleSheetTellsTheUser()
        {
            // The setting points at a missing file, in a configuration the test makes for a domain of its own.
            string config = System.IO.Path.GetTempFileName(), missing = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xslt");
            // appSettings come from the AppDomain's configuration file, so a separate domain is
            // needed for the style-sheet setting to point at a file that does not exist.
            // GetTempFileName has already created the config file, which the finally block
            // deletes.
            System.IO.File.WriteAllText(config, "<configuration><appSettings><add key=\"ECOReportStyleSheet\" value=\"" + missing + "\" /></appSettings></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = System.IO.Path.GetDirectoryName(typeof(ChangeOrderTests).Assembly.Location), ConfigurationFile = config };
            var domain = AppDomain.CreateDomain("print", null, setup);
            try
            {
                // DoCallBack runs the static method inside the new domain. Shown messages come
                // back as a string array through SetData and GetData, and the one message must
                // name the missing path.
                domain.DoCallBack(PrintChangeOrder);
                Assert.Contains(missing, ((string[])domain.GetData("shown")).Single());
            }
            finally { AppDomain.Unload(domain); System.IO.File.Delete(config); }
        }

        /// <summary>
        /// Runs in the fresh domain, whose static state is empty, so it loads extensions itself.
        /// The summary dialog is cancelled, yet the test still expects the missing style-sheet
        /// message.
        /// </summary>
        static void PrintChangeOrder()
        {
            Startup.LoadExtensions();
            DialogAnswers.Queue<PrintCOSummaryDialog>(DialogResult.Cancel);
            new COPrintUtil(CO("CO-000001").Copy()).Print(null);
            AppDomain.CurrentDomain.SetData("shown", Forms.Library.Shown.ToArray());
        }

        [Fact]
        public void WorklistShowsAToastForANewChangeOrder()
        {
            // The first reload records the change orders that are already listed, so they do not
            // toast. Toasts from it are then cleared, leaving only the toast for the newly added
            // change order.
            Jobs.WaitForReload(WorkListManager.Instance, WorkListManager.Instance.Reload);
            ToastWindow.Shown.Clear();
            ChangeOrderMgr.Instance.AddChangeOrder("CO-000042", "Urgent fix", "Review", "Administrator");
            Jobs.WaitForReload(WorkListManager.Instance, WorkListManager.Instance.Reload);
            Assert.Equal("Change order CO-000042 was added to your worklist.", ToastWindow.Shown.Single().Text);
            Assert.Contains(WorkListManager.Instance.ChangeOrders.Values, c => c.Number == "CO-000042");
        }

        [Fact]
        public void WorklistRefreshesWithToastsOff()
        {
            Jobs.WaitForReload(WorkListManager.Instance, WorkListManager.Instance.Reload);
            ToastWindow.Shown.Clear();
            // With toasts off, the worklist must still pick up the new change order.
            ToastWindow.SetEnableToastNotifications(false);
            ChangeOrderMgr.Instance.AddChangeOrder("CO-000043", "Quiet fix", "Review", "Administrator");
            Jobs.WaitForReload(WorkListManager.Instance, WorkListManager.Instance.Reload);
            Assert.Empty(ToastWindow.Shown);
            Assert.Contains(WorkListManager.Instance.ChangeOrders.Values, c => c.Number == "CO-000043");
        }

        [Fact]
        public void WorklistComesBackWithoutToastsAfterAFailedPollOrADroppedConnection()
        {
            var manager = WorkListManager.Instance;
            var connection = ConnectionManager.Instance.Connection;
            Jobs.WaitForReload(manager, manager.Reload);
            // While the store fails, a poll must empty the list rather than keep stale entries.
            Store.Fail = true;
            Jobs.WaitForReload(manager, manager.Reload);
            Assert.Empty(manager.ChangeOrders);
            Store.Fail = false;
            ToastWindow.Shown.Clear();
            // The recovery poll relists both sample change orders without toasting them as new.
            Jobs.WaitForReload(manager, manager.Reload);
            Assert.Equal(new[] { "CO-000001", "CO-000002" }, manager.ChangeOrders.Values.Select(c => c.Number).OrderBy(n => n));
            Assert.Empty(ToastWindow.Shown);

            // A poll while disconnected also clears the list. Reconnecting alone does not refill
            // it; the next reload does, again without toasts.
            connection.IsConnected = false;
            Jobs.WaitForReload(manager, manager.Reload);
            connection.IsConnected = true;
            Assert.Empty(manager.ChangeOrders);
            Jobs.WaitForReload(manager, manager.Reload);
            Assert.Equal(new[] { "CO-000001", "CO-000002" }, manager.ChangeOrders.Values.Select(c => c.Number).OrderBy(n => n));
            Assert.Empty(ToastWindow.Shown);
        }

        [Fact]
        public void ALoadThatASignOutCancelledLeavesTheNextSignInWithoutToasts()
        {
            var manager = WorkListManager.Instance;
            var app = VaultExplorerAppBase.Instance;
            var mainWindow = app.ExplorerForm;
            Jobs.WaitForReload(manager, manager.Reload);
            // A temporary explorer window stands in for the main one so that the load's toast
            // targets this thread.
            using (var form = new ExplorerForm())
            {
                // The load waits at its toast until this thread, the window's, takes messages.
                app.ExplorerForm = form;
                // Reading Handle creates the window on this thread, which does not pump messages
                // while sleeping. The reload therefore blocks at its toast for the new change
                // order.
                IntPtr handle = form.Handle;
                ChangeOrderMgr.Instance.AddChangeOrder("CO-000044", "Late fix", "Review", "Administrator");
                manager.Reload();
                // The pause lets the reload reach the toast before sign-out cancels it.
                Thread.Sleep(300);
                app.SignOut();
                // Reload was started directly above, so only the waiting is asked for here.
                Jobs.WaitForReload(manager, null);
                app.ExplorerForm = mainWindow;
            }
            ToastWindow.Shown.Clear();
            // After the cancelled load, signing in must list CO-000044 without toasting it.
            Jobs.WaitForReload(manager, app.SignIn);
            Assert.Empty(ToastWindow.Shown);
            Assert.Contains(manager.ChangeOrders.Values, c => c.Number == "CO-000044");
        }

        [Fact]
        public void AdminPagesSetUpTheirControlsAndWriteTheSettings()
        {
            using (var page = new ChangeOrderAdminPage())
            using (var global = new ChangeOrderGlobalAdminPage())
            {
                Assert.True(page.Initialize(AdminToolRightsTypeEnum.ARTE_CONFIGURATION));
                Assert.True(global.Initialize(AdminToolRightsTypeEnum.ARTE_CUSTOMIZATION));
                // Customization rights are refused the ARTE_NONE level. The tab type keeps the
                // value from the successful call before it.
                Assert.False(global.Initialize(AdminToolRightsTypeEnum.ARTE_NONE));
                Assert.Equal(AdminToolRightsTypeEnum.ARTE_CUSTOMIZATION, global.AdminTabType);
                // Unchecking the enablement box writes the setting to the cache at once, with no
                // save step.
                page.Controls.OfType<COEnablementControl>().Single().Box.Checked = false;
                Assert.False(ItemCOUIEnablementCache.Instance.COEnabled);
            }
        }

        [Fact]
        public void ItemLinkedHotCellIsOnExactlyTheLinkedFilesAndNavigatesToTheItem()
        {
            // Adds a secondary link so that at least one non-attachment link exists beyond the
            // sample ones.
            Store.ItemFileLinks.Add(new Connectivity.Services.Item.ItemFileLink { ItemIterationID = 202, FileIterationID = 111, Type = Connectivity.Services.Item.ItemFileLinkType.Secondary });
            var itemLinked = Store.PropertyDefinitions.First(p => p.SystemName == "ItemLinked");
            var values = FoundationRequestWrapper.GetPropertyValues(Store.FileVersions, new[] { itemLinked });
            var handler = new FileAssociatedItemsHotCellHandler();
            var hot = Store.FileVersions.Where(v => handler.IsHotCell(new FileVersionExplorerObject(v), itemLinked, values.GetValue(v, itemLinked)));
            // The hot file versions must be exactly the distinct files with a link that is not an
            // attachment.
            Assert.Equal(Store.ItemFileLinks.Where(l => l.Type != Connectivity.Services.Item.ItemFileLinkType.Attachment).Select(l => l.FileIterationID).Distinct().OrderBy(id => id), hot.Select(v => v.VersionId).OrderBy(id => id));
            var row = new FileVersionExplorerObject(Store.FileVersions.First(v => v.VersionId == 111));
            var target = new FileAttachmentControl();
            // Following the hot cell on file version 111 must land on item 100003.
            handler.Navigate(target, row, itemLinked, values.GetValue(row.FileVersion, itemLinked));
            Assert.Equal("100003", ((ItemRevisionExplorerObject)target.NavigatedTo).ItemRevision.Number);
        }

        [Fact]
        public void ItemLinkedHotCellIgnoresARowThatIsNoFile()
        {
            var itemLinked = Store.PropertyDefinitions.First(p => p.SystemName == "ItemLinked");
            var target = new FileAttachmentControl();
            // The row is an item revision, not a file. The handler must neither show a message nor
            // navigate, even with a true value.
            new FileAssociatedItemsHotCellHandler().Navigate(target, new ItemRevisionExplorerObject(Store.ItemRevisions[0]), itemLinked, true);
            Assert.Empty(Forms.Library.Shown);
            Assert.Null(target.NavigatedTo);
        }

        [Fact]
        public void ChangeOrdersLinkedToAFileShowTheFileVersionsRevisionAndState()
        {
            var provider = new FileLinkedChangeOrderPropertyProvider();
            var v1 = Store.FileVersions.First(v => v.Id == 5001);
            var v2 = Store.FileVersions.First(v => v.Id == 5002);
            // Each row pairs a file version with a change order. State(Ver) comes from the file
            // version and StateName from the change order.
            var rows = new List<IExplorerObject> { new FileLinkedChangeOrder(v1, CO("CO-000000").Copy()), new FileLinkedChangeOrder(v2, CO("CO-000001").Copy()) };
            var results = new Hashtable();
            provider.GetExplorerObjectProperties(rows, provider.Definitions.Values, results);
            Assert.Equal("Work in Progress", ((Hashtable)results[rows[0]])["State(Ver)"]);
            Assert.Equal("Released", ((Hashtable)results[rows[1]])["State(Ver)"]);
            Assert.Equal("Review", ((Hashtable)results[rows[1]])["StateName"]);
        }

        [Fact]
        public void ServiceAccountSignInIsRefusedAndApproveStops()
        {
            // No service account ID is found. Once the current user is flagged as an Autodesk ID
            // account, approve must leave the state at Review.
            Assert.Null(new COAutodeskIDUtils().GetServiceAccountID());
            Store.CurrentUser.AutodeskIdAccount = true;
            Run(new ApproveCOCommand(), "CO-000001");
            Assert.Equal("Review", CO("CO-000001").StateName);
        }
    }
}
