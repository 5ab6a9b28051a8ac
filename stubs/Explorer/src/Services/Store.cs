// Stand-in for the explorer program's server: one in-memory store of files, items, links, change orders,
// property definitions and values, numbering schemes and users, filled with sample data. The services
// (ItemServices, DocServices, COServices, ChangeOrderMgr) read and change it.
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using EDataType = Connectivity.Request.Foundation.Currency.PropertyDefinition.EDataType;

namespace Connectivity.Services
{
    public partial class ServerUser
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public bool AutodeskIdAccount { get; set; }
    }

    public partial class ServerStore
    {
        static ServerStore s_current;
        public static ServerStore Current { get { return s_current ?? (s_current = CreateSample()); } }
        /// <summary>Starts again from the sample data.</summary>
        public static void Reset() { s_current = CreateSample(); }

        public List<File> Files { get; } = new List<File>();
        public List<FileVersion> FileVersions { get; } = new List<FileVersion>();
        public List<ItemRevision> ItemRevisions { get; } = new List<ItemRevision>();
        public List<ItemFileLink> ItemFileLinks { get; } = new List<ItemFileLink>();
        public List<ChangeOrder.ChangeOrder> ChangeOrders { get; } = new List<ChangeOrder.ChangeOrder>();
        public List<PropertyDefinition> PropertyDefinitions { get; } = new List<PropertyDefinition>();
        /// <summary>Property values by (entity id, property definition id).</summary>
        public Dictionary<Tuple<long, long>, object> PropertyValues { get; } = new Dictionary<Tuple<long, long>, object>();
        public List<RoutingRoleDef> RoutingRoles { get; } = new List<RoutingRoleDef>();
        public Dictionary<long, List<RoutingMember>> Routing { get; } = new Dictionary<long, List<RoutingMember>>();
        public List<ServerUser> Users { get; } = new List<ServerUser>();
        public WorkflowInfo Workflow { get; } = new WorkflowInfo();
        /// <summary>Activity name to (from state, to state) of the change-order workflow.</summary>
        public List<ActivityInfo> WorkflowActivities { get; } = new List<ActivityInfo>();
        public Dictionary<string, long> StateIds { get; } = new Dictionary<string, long>();
        public Dictionary<string, bool> Settings { get; } = new Dictionary<string, bool>();
        public ServerUser CurrentUser { get; set; }
        public bool Fail { get; set; }
        long m_nextId = 9000;
        public long NextId() { return ++m_nextId; }

        public object GetValue(long entityId, long propDefId) { object v; return PropertyValues.TryGetValue(Tuple.Create(entityId, propDefId), out v) ? v : null; }
        public void SetValue(long entityId, long propDefId, object value) { PropertyValues[Tuple.Create(entityId, propDefId)] = value; }

        /// <summary>Puts a change order into a state: its state id, date and the activities that state offers.</summary>
        public void EnterState(ChangeOrder.ChangeOrder co, string state)
        {
            co.StateName = state;
            co.StateId = StateIds[state];
            co.StateEnteredDate = co.LastModDate = DateTime.Now;
            co.Activities = WorkflowActivities.Where(a => a.FromState == state)
                .Select(a => new ActivityInfo { Id = a.Id, Name = a.Name, FromState = a.FromState, ToState = a.ToState }).ToList();
        }

        static ServerStore CreateSample()
        {
            var s = new ServerStore();
            s.Users.Add(new ServerUser { Id = 1, Name = "Administrator", Password = "admin" });
            s.Users.Add(new ServerUser { Id = 2, Name = "Reviewer", Password = "review" });
            s.CurrentUser = s.Users[0];
            s.Settings["RequireReauthentication"] = true;
            s.Settings["ChangeOrderEnabled"] = true;

            long sid = 1;
            foreach (var st in new[] { "Create", "Open", "Check", "Review", "Final Approval", "Approved", "Cancelled", "Closed" })
            {
                s.StateIds[st] = sid++;
                s.Workflow.StateNames[st] = st;
            }
            long aid = 100;
            foreach (var a in new[] { new[] { "Submit", "Create", "Open" }, new[] { "Submit For Review", "Open", "Review" },
                                      new[] { "Approve", "Review", "Approved" }, new[] { "Approve For Final Approval", "Check", "Final Approval" },
                                      new[] { "Cancel", "Review", "Cancelled" }, new[] { "Cancel", "Check", "Cancelled" }, new[] { "Cancel", "Open", "Cancelled" } })
            {
                s.WorkflowActivities.Add(new ActivityInfo { Id = aid++, Name = a[0], FromState = a[1], ToState = a[2] });
                s.Workflow.ActivityNames[a[0]] = a[0];
            }

            // Files: three parts and an assembly; version record ids (Id) differ from iteration ids (VersionId).
            string[] names = { "Bracket.ipt", "Shaft.ipt", "Housing.ipt", "Gearbox.iam", "Spec.pdf" };
            for (int i = 0; i < names.Length; i++)
            {
                var f = new File { Id = 10 + i, Name = names[i], Cloaked = false };
                s.Files.Add(f);
                for (int v = 1; v <= 2; v++)
                    s.FileVersions.Add(new FileVersion { Id = 5000 + i * 10 + v, VersionId = 100 + i * 10 + v, VersionNumber = v, File = f, Revision = "A", LifecycleState = v == 2 ? "Released" : "Work in Progress" });
            }

            // Items: two revisions of the gearbox assembly, its parts, one cloaked.
            string[][] items = { new[] { "100001", "Gearbox" }, new[] { "100002", "Bracket" }, new[] { "100003", "Shaft" }, new[] { "100004", "Housing" } };
            for (int i = 0; i < items.Length; i++)
                s.ItemRevisions.Add(new ItemRevision { IterationID = 200 + i, MasterID = 20 + i, RevisionId = 300 + i, Number = items[i][0], Title = items[i][1], RevisionLabel = "A",
                                                       LifecycleStateName = i < 2 ? "In Review" : "Work in Progress", Locked = i < 2, ControlledByChangeOrder = i < 2, Cloaked = i == 3 });
            s.ItemRevisions.Add(new ItemRevision { IterationID = 210, MasterID = 20, RevisionId = 310, Number = "100001", Title = "Gearbox", RevisionLabel = "B", LifecycleStateName = "Work in Progress" });
            // Links: each item to its file's second version; the gearbox to the assembly.
            s.ItemFileLinks.Add(new ItemFileLink { ItemIterationID = 200, FileIterationID = 132, Type = ItemFileLinkType.Primary });
            s.ItemFileLinks.Add(new ItemFileLink { ItemIterationID = 201, FileIterationID = 102, Type = ItemFileLinkType.Primary });
            s.ItemFileLinks.Add(new ItemFileLink { ItemIterationID = 202, FileIterationID = 112, Type = ItemFileLinkType.Primary });
            s.ItemFileLinks.Add(new ItemFileLink { ItemIterationID = 203, FileIterationID = 122, Type = ItemFileLinkType.Primary, Cloaked = true });
            s.ItemFileLinks.Add(new ItemFileLink { ItemIterationID = 200, FileIterationID = 142, Type = ItemFileLinkType.Attachment });

            // Change-order properties: system ones and three user-defined ones.
            s.PropertyDefinitions.Add(new PropertyDefinition(1, "Number", "Number"));
            s.PropertyDefinitions.Add(new PropertyDefinition(2, "Title", "Title"));
            s.PropertyDefinitions.Add(new PropertyDefinition(3, "StateName", "State"));
            s.PropertyDefinitions.Add(new PropertyDefinition(4, "ForumMessageText", "Comment"));
            s.PropertyDefinitions.Add(new PropertyDefinition(5, "CreateUser", "Created By"));
            s.PropertyDefinitions.Add(new PropertyDefinition(6, "Revision", "Revision"));
            s.PropertyDefinitions.Add(new PropertyDefinition(7, "State(Ver)", "State (Historical)"));
            s.PropertyDefinitions.Add(new PropertyDefinition(8, "ItemLinked", "Item Linked", EDataType.Bool));
            s.PropertyDefinitions.Add(new PropertyDefinition(9, "RevisionLabel", "Revision"));
            s.PropertyDefinitions.Add(new PropertyDefinition(10, "LifecycleStateName", "State"));
            s.PropertyDefinitions.Add(new PropertyDefinition(11, "Name", "Name"));
            s.PropertyDefinitions.Add(new PropertyDefinition(12, "LifecycleState", "State"));
            s.PropertyDefinitions.Add(new PropertyDefinition(20, "Priority", "Priority") { UserDefined = true });
            s.PropertyDefinitions.Add(new PropertyDefinition(21, "Cost", "Cost", EDataType.Numeric) { UserDefined = true });
            s.PropertyDefinitions.Add(new PropertyDefinition(22, "Target Date", "Target Date", EDataType.DateTime) { UserDefined = true });

            s.RoutingRoles.Add(new RoutingRoleDef { RoleId = 1, RoleName = "Change Administrator" });
            s.RoutingRoles.Add(new RoutingRoleDef { RoleId = 2, RoleName = "Approver" });
            s.RoutingRoles.Add(new RoutingRoleDef { RoleId = 3, RoleName = "Reviewer" });

            var co1 = new ChangeOrder.ChangeOrder { Id = 1, Number = "CO-000001", Title = "Stronger bracket", Description = "Use 4 mm plate.\r\nRe-check the holes.", SubmittedByUserName = "Administrator", SubmitEnteredDate = new DateTime(2026, 11, 2), ApprovalDeadline = new DateTime(2026, 12, 31) };
            co1.ItemIterationIds.AddRange(new long[] { 200, 201 });
            co1.FileVersionIds.AddRange(new long[] { 5032, 5002 });
            co1.AttachedFileVersionIds.Add(5042);
            co1.Messages.Add(new Message { MessageID = 700, CreateUserID = 1, CreateUser = "Administrator", Subject = "Submitted", Text = "Please review the new plate.", State = "Open" });
            s.EnterState(co1, "Review");
            var co2 = new ChangeOrder.ChangeOrder { Id = 2, Number = "CO-000002", Title = "New shaft key", Description = "Add a key way.", SubmittedByUserName = "Reviewer", SubmitEnteredDate = new DateTime(2026, 11, 20), ApprovalDeadline = new DateTime(2027, 1, 15) };
            co2.ItemIterationIds.Add(202);
            s.EnterState(co2, "Check");
            var co0 = new ChangeOrder.ChangeOrder { Id = 3, Number = "CO-000000", Title = "Initial release", SubmittedByUserName = "Administrator", SubmitEnteredDate = new DateTime(2026, 10, 1) };
            co0.FileVersionIds.Add(5001);
            s.EnterState(co0, "Approved");
            s.ChangeOrders.Add(co0);
            s.ChangeOrders.Add(co1);
            s.ChangeOrders.Add(co2);
            s.SetValue(1, 20, "High"); s.SetValue(1, 21, 1200.5); s.SetValue(1, 22, new DateTime(2026, 12, 20));
            s.SetValue(2, 20, "Low");
            s.SetValue(700, 4, "Please review the new plate."); s.SetValue(700, 5, "Administrator");
            s.Routing[1] = new List<RoutingMember> { new RoutingMember { UserName = "Administrator", RoleIds = new long[] { 1, 2 } }, new RoutingMember { UserName = "Reviewer", RoleIds = new long[] { 3 } }, new RoutingMember { UserName = "Guest", RoleIds = new long[0] } };
            s.Routing[2] = new List<RoutingMember> { new RoutingMember { UserName = "Administrator", RoleIds = new long[] { 2 } } };
            return s;
        }
    }
}
