// Stand-in for the explorer program's handling of the change-order extension: each job runs the
// extension's command, dialog or provider on the sample data as the program does, and tells what
// happened. Dialogs show, unless the job is scripted (then the given answers are queued).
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
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Forms = Autodesk.DataManagement.Client.Framework.Forms;

namespace ExplorerProgram
{
    public static partial class Jobs
    {
        /// <summary>Answer the dialogs as a script does, instead of showing them.</summary>
        public static bool Scripted { get; set; }

        static void Answer<T>(DialogResult result, Action<T> fill = null) where T : Form
        {
            if (Scripted) DialogAnswers.Queue(result, fill);
        }

        static ServerStore Store { get { return ServerStore.Current; } }
        static ChangeOrder CO(string number) { return Store.ChangeOrders.First(c => c.Number == number).Copy(); }
        static string Errors() { var e = string.Join("; ", Forms.Library.Shown); Forms.Library.Shown.Clear(); return e.Length > 0 ? " [" + e + "]" : ""; }

        static ExplorerCommandContext Selected(IExplorerObject obj, Control control = null)
        {
            var active = new ControlActiveObject(control ?? ExplorerApp.Application.ExplorerForm ?? new Control());
            active.SelectionSet.Add(obj);
            return new ExplorerCommandContext(active);
        }

        static string RunActivity(ExplorerCommand command, string number)
        {
            string before = CO(number).StateName;
            bool ran = command.Run(Selected(new ChangeOrderExplorerObject(CO(number))));
            var co = CO(number);
            return number + ": " + before + " -> " + co.StateName + (ran ? "" : " (command disabled)")
                   + (co.Activities.Any(a => a.InProgress) ? " (activity left in progress)" : "") + Errors();
        }

        public static string Approve()
        {
            Answer<ReauthenticationDialog>(DialogResult.OK, d => d.Password = "admin");
            Answer<CommentActionDialog>(DialogResult.OK, d => d.CommentText = "Approved as drawn.");
            return RunActivity(new ApproveCOCommand(), "CO-000001");
        }

        public static string Cancel(bool accept)
        {
            Answer<Connectivity.Explorer.DocumentPS.RollbackLifecycleForm>(accept ? DialogResult.OK : DialogResult.Cancel);
            Answer<CommentActionDialog>(DialogResult.OK, d => d.CommentText = "Not needed.");
            return RunActivity(new CancelCOCommand(), "CO-000002");
        }

        public static string AllowItemEdit()
        {
            using (var form = new CODetailForm(CO("CO-000001"), ComponentMode.EDIT_MODE))
            {
                var record = form.RecordsTab.Records.OfType<COAssociatedRecordItem>().First(r => r.Name == "100002");
                form.RecordsTab.Select(record);
                bool ran = new AllowItemEditCommand().Run(new ExplorerCommandContext(form));
                var rev = Store.ItemRevisions.First(r => r.Number == "100002");
                return "Item 100002: " + rev.LifecycleStateName + (rev.Locked ? ", locked" : ", editable") + (ran ? "" : " (command disabled)") + Errors();
            }
        }

        public static string GenerateNumber()
        {
            var command = new ChangeOrderNumberCommand();
            List<string> schemes;
            command.GetActiveNumberingSchemes(out schemes);
            string number;
            bool made = command.Execute(null, null, out number);
            return "Schemes: " + string.Join(", ", schemes) + "; new number: " + (made ? number : "(none)") + Errors();
        }

        public static string EditProperties()
        {
            var provider = new COEditPropertyProvider();
            Dictionary<IEntity, Connectivity.Request.Common.Currency.RequestStringInformation> restrictions;
            var reserved = provider.ReserveEntities(new List<IEntity> { CO("CO-000001"), CO("CO-000000") }, out restrictions);
            var lines = new List<string>();
            foreach (var r in restrictions) lines.Add(((ChangeOrder)r.Key).Number + " refused: " + r.Value.Reason);
            var priority = Store.PropertyDefinitions.First(p => p.SystemName == "Priority");
            foreach (var entity in reserved)
            {
                List<Connectivity.ClientShared.Doc.Presentation.API.Dialogs.Result> results;
                provider.UpdateEntity(entity, new Dictionary<PropertyDefinition, object> { { priority, "Urgent" } }, false, null, out results);
                lines.AddRange(results.Select(x => x.EntityName + " " + x.PropertyName + ": " + x.OldValue + " -> " + x.NewValue + " (" + x.Message + ")"));
            }
            provider.RemoveReservations(reserved);
            return string.Join("\n", lines) + Errors();
        }

        public static string Print(Control parent)
        {
            Answer<PrintCOSummaryDialog>(DialogResult.OK);
            Answer<HtmlPrintForm>(DialogResult.OK);
            new COPrintUtil(CO("CO-000001")).Print(parent);
            return "Summary written to " + HtmlPrintForm.LastFile + " (" + (HtmlPrintForm.LastHtml ?? "").Length + " characters)" + Errors();
        }

        /// <summary>Polls the worklist, brings a new change order to the user, and polls again.</summary>
        public static string Worklist()
        {
            var manager = WorkListManager.Instance;
            WaitForReload(manager, null);
            ToastWindow.Shown.Clear();
            ChangeOrderMgr.Instance.AddChangeOrder("CO-" + Store.NextId(), "Urgent fix", "Review", Store.CurrentUser.Name);
            WaitForReload(manager, manager.Reload);
            return "Worklist: " + string.Join(", ", manager.ChangeOrders.Values.Select(c => c.Number)) + "; toasts: " + string.Join(" | ", ToastWindow.Shown.Select(t => t.Text));
        }

        /// <summary>Waits for the manager's next Reloaded, keeping the window's messages going.</summary>
        public static void WaitForReload(WorkListManager manager, Action start)
        {
            bool done = false;
            EventHandler handler = (s, e) => done = true;
            manager.Reloaded += handler;
            start?.Invoke();
            for (int i = 0; i < 500 && !done; i++) { Application.DoEvents(); Thread.Sleep(10); }
            manager.Reloaded -= handler;
        }

        public static string AdminPages()
        {
            using (var page = new ChangeOrderAdminPage())
            using (var global = new ChangeOrderGlobalAdminPage())
                return page.Label + ": " + page.Initialize(AdminToolRightsTypeEnum.ARTE_CONFIGURATION) + ", " + page.Controls.Count + " controls; "
                       + global.Label + ": " + global.Initialize(AdminToolRightsTypeEnum.ARTE_CUSTOMIZATION) + ", " + global.Controls.Count + " controls" + Errors();
        }

        /// <summary>Reads "ItemLinked" of every file version from the server and follows each hot cell.</summary>
        public static string HotCell()
        {
            var handler = new FileAssociatedItemsHotCellHandler();
            var itemLinked = Store.PropertyDefinitions.First(p => p.SystemName == "ItemLinked");
            var versions = Store.FileVersions.Cast<IEntity>().ToList();
            var values = FoundationRequestWrapper.GetPropertyValues(versions, new[] { itemLinked });
            var lines = new List<string>();
            foreach (FileVersion fv in versions)
            {
                var row = new FileVersionExplorerObject(fv);
                object value = values.GetValue(fv, itemLinked);
                var target = new FileAttachmentControl();
                string tip = handler.GetHotCellToolTip(row, itemLinked, value, row.Label);
                bool hot = handler.IsHotCell(row, itemLinked, value);
                if (hot) handler.Navigate(target, row, itemLinked, value);
                lines.Add(fv + ": ItemLinked " + value + (hot ? " -> " + (target.NavigatedTo == null ? "(nothing)" : target.NavigatedTo.Label) + "; tooltip: " + tip.Replace("\n", " / ") : ""));
            }
            return string.Join("\n", lines) + Errors();
        }

        public static string FileLinkedChangeOrders()
        {
            var provider = new FileLinkedChangeOrderPropertyProvider();
            var file = Store.Files.First(f => f.Name == "Bracket.ipt");
            var rows = new List<IExplorerObject>();
            foreach (var fv in Store.FileVersions.Where(v => v.File == file))
                foreach (var co in Store.ChangeOrders.Where(c => c.FileVersionIds.Contains(fv.Id)))
                    rows.Add(new FileLinkedChangeOrder(fv, co.Copy()));
            var results = new Hashtable();
            provider.GetExplorerObjectProperties(rows, provider.Definitions.Values, results);
            return string.Join("\n", rows.Select(r => r.Label + ": Revision " + ((Hashtable)results[r])["Revision"] + ", " + ((Hashtable)results[r])["State(Ver)"] + ", " + ((Hashtable)results[r])["StateName"])) + Errors();
        }

        public static string SignIn()
        {
            string id = new COAutodeskIDUtils().GetServiceAccountID();
            return "Service account sign-in: " + (id == null ? "refused" : id);
        }

        /// <summary>The jobs by the name the command line and the menu use.</summary>
        public static Dictionary<string, Func<string>> All(Control parent)
        {
            return new Dictionary<string, Func<string>>
            {
                { "approve", Approve }, { "cancel", () => Cancel(true) }, { "cancel-decline", () => Cancel(false) },
                { "allow-edit", AllowItemEdit }, { "number", GenerateNumber }, { "edit-properties", EditProperties },
                { "print", () => Print(parent) }, { "worklist", Worklist }, { "admin", AdminPages },
                { "hotcell", HotCell }, { "file-change-orders", FileLinkedChangeOrders }, { "signin", SignIn },
            };
        }
    }
}
