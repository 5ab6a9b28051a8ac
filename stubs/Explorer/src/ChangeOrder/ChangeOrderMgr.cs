// Stand-in for the explorer program's change-order data manager and objects
// (Connectivity.Explorer.ChangeOrderObjects): change-order workflow calls on the in-memory store.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;

namespace Connectivity.Explorer.ChangeOrderObjects
{
    /// <summary>Change-order calls of the server; used as a singleton and with new.</summary>
    public partial class ChangeOrderMgr
    {
        public static ChangeOrderMgr Instance { get; } = new ChangeOrderMgr();

        static ServerStore Store { get { var s = ServerStore.Current; if (s.Fail) throw new ServerException(300, "The server is not reachable."); return s; } }

        static ChangeOrder Find(long id)
        {
            var co = Store.ChangeOrders.FirstOrDefault(c => c.Id == id);
            if (co == null) throw new ServerException(1500, "Change order " + id + " does not exist.");
            return co;
        }

        public ChangeOrder GetChangeOrderById(long id, bool withAssociations) { return Find(id).Copy(); }

        /// <summary>Starts an activity; refused when the state moved on since the caller read it.</summary>
        public ChangeOrder BeginChangeOrderActivity(long id, long activityId, long stateId, DateTime stateEnteredDate)
        {
            var co = Find(id);
            if (co.StateId != stateId || co.StateEnteredDate != stateEnteredDate)
                throw new ServerException(1510, "The change order " + co.Number + " changed state.");
            var act = co.Activities.FirstOrDefault(a => a.Id == activityId);
            if (act == null) throw new ServerException(1511, "The activity is not available in state " + co.StateName + ".");
            if (co.Activities.Any(a => a.InProgress)) throw new ServerException(1512, "Another activity of " + co.Number + " is in progress.");
            act.InProgress = true;
            return co.Copy();
        }

        /// <summary>Ends a begun activity: the change order enters the activity's target state and keeps the comments.</summary>
        public ChangeOrder CompleteChangeOrderActivity(long id, long activityId, long stateId, DateTime stateEnteredDate, List<Message> messages, List<MessageEmail> emails)
        {
            var co = Find(id);
            var act = co.Activities.FirstOrDefault(a => a.Id == activityId);
            if (act == null || !act.InProgress) throw new ServerException(1513, "The activity was not begun.");
            if (co.StateId != stateId) throw new ServerException(1510, "The change order " + co.Number + " changed state.");
            foreach (var m in messages ?? new List<Message>())
            {
                m.MessageID = Store.NextId();
                co.Messages.Add(m);
                Store.SetValue(m.MessageID, 4, m.Text);
                Store.SetValue(m.MessageID, 5, m.CreateUser);
            }
            Store.EnterState(co, act.ToState);
            return co.Copy();
        }

        public ChangeOrder CancelChangeOrderActivity(long id, long activityId)
        {
            var co = Find(id);
            var act = co.Activities.FirstOrDefault(a => a.Id == activityId);
            if (act != null) act.InProgress = false;
            return co.Copy();
        }

        /// <summary>Checks a change order out for edit; refused in a closed state or when another user has it.</summary>
        public ChangeOrder EditChangeOrder(long id)
        {
            var s = Store;
            var co = Find(id);
            var restrictions = new List<ExceptionRestriction>();
            if (co.StateName == "Approved" || co.StateName == "Cancelled" || co.StateName == "Closed")
                restrictions.Add(new ExceptionRestriction(co.Number, "The change order is " + co.StateName + "."));
            if (co.EditedBy != null && co.EditedBy != s.CurrentUser.Name)
                restrictions.Add(new ExceptionRestriction(co.Number, "The change order is checked out by " + co.EditedBy + "."));
            if (restrictions.Count > 0)
                throw new ServerException(1520, "Edit of " + co.Number + " is restricted.") { Restrictions = restrictions };
            co.EditedBy = s.CurrentUser.Name;
            return co.Copy();
        }

        public ChangeOrder UndoEditChangeOrder(long id)
        {
            var co = Find(id);
            co.EditedBy = null;
            return co.Copy();
        }

        public string GetChangeOrderNumberBySchemeId(long schemeId)
        {
            var scheme = Store.NumberingSchemes.First(x => x.SchemeID == schemeId);
            return scheme.NextNumber(scheme.Fields.Select(f => f.DefaultValue).ToList());
        }

        public RoutingMembers GetRoutingMembersByChangeOrderId(long id)
        {
            List<RoutingMember> members;
            return new RoutingMembers { Members = Store.Routing.TryGetValue(id, out members) ? members.ToList() : new List<RoutingMember>(), RoleDefs = Store.RoutingRoles.ToList() };
        }

        /// <summary>The signed-in user's worklist: open change orders routed to the user.</summary>
        public Dictionary<long, ChangeOrderLite> GetChangeOrderLiteWorklist()
        {
            var s = Store;
            return s.ChangeOrders.Where(c => c.StateName != "Approved" && c.StateName != "Cancelled" && c.StateName != "Closed"
                                            && s.Routing.ContainsKey(c.Id) && s.Routing[c.Id].Any(m => m.UserName == s.CurrentUser.Name))
                .ToDictionary(c => c.Id, c => new ChangeOrderLite { Id = c.Id, LastModDate = c.LastModDate });
        }

        public Dictionary<long, ChangeOrder> GetChangeOrderWorklistByIds(long[] ids)
        {
            return Store.ChangeOrders.Where(c => ids.Contains(c.Id)).ToDictionary(c => c.Id, c => c.Copy());
        }

        /// <summary>Adds a change order (used to bring new work to a user's worklist).</summary>
        public ChangeOrder AddChangeOrder(string number, string title, string state, params string[] routedUsers)
        {
            var s = Store;
            var co = new ChangeOrder { Id = s.NextId(), Number = number, Title = title };
            s.EnterState(co, state);
            s.ChangeOrders.Add(co);
            s.Routing[co.Id] = routedUsers.Select(u => new RoutingMember { UserName = u, RoleIds = new long[] { 2 } }).ToList();
            return co.Copy();
        }
    }

    public partial class ChangeOrderExplorerObject : ExplorerObject
    {
        public ChangeOrderExplorerObject(ChangeOrder co) : base(co) { }
        public ChangeOrder ChangeOrder { get { return (ChangeOrder)ContainedObject; } }
        public override string Label { get { return ChangeOrder.Number; } }
    }

    /// <summary>Shows the server's refusal of a change-order call to the user.</summary>
    public static partial class CORestrictionUtility
    {
        public static void HandleException(Exception ex, int count)
        {
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
        }

        public static void GenerateRestrictionAndReason(ExceptionRestriction item, out string restriction, out string reason)
        {
            restriction = item.Name;
            reason = item.Reason;
        }
    }
}

namespace Connectivity.Explorer.ChangeOrderObjects.Forum
{
    public partial class MessageExplorerObject : ExplorerObject
    {
        public MessageExplorerObject(Message message) : base(message) { }
        public Message Message { get { return (Message)ContainedObject; } }
    }
}

namespace Connectivity.Explorer.ChangeOrderObjects
{
    /// <summary>A custom object of the server as the preview pane shows it.</summary>
    public partial class CustomEntityExplorerObject : ExplorerObject
    {
        public CustomEntityExplorerObject(object entity) : base(entity) { }
    }

    /// <summary>Lists the change-order numbering schemes; OK takes the next number of the chosen one.</summary>
    public partial class NumberingSchemesListDialog : XtraExplorerDialog
    {
        readonly System.Windows.Forms.ListBox m_list = new System.Windows.Forms.ListBox { Dock = System.Windows.Forms.DockStyle.Fill };
        public NumberingSchemesListDialog()
        {
            Text = "Numbering Schemes";
            foreach (var s in ServerStore.Current.NumberingSchemes) m_list.Items.Add(s.Name);
            if (m_list.Items.Count > 0) m_list.SelectedIndex = 0;
            Controls.Add(m_list);
            AddOkCancel(Controls);
            FormClosing += (s, e) => { if (DialogResult == System.Windows.Forms.DialogResult.OK) Take(); };
        }
        public string ChangeOrderNumber { get; private set; }
        void Take()
        {
            var scheme = ServerStore.Current.NumberingSchemes[System.Math.Max(0, m_list.SelectedIndex)];
            ChangeOrderNumber = ChangeOrderMgr.Instance.GetChangeOrderNumberBySchemeId(scheme.SchemeID);
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>Properties of change orders: the system ones, read from the change order, and the user-defined ones from the server.</summary>
    public partial class ChangeOrderObjectTypePropertyProvider : PropertyProvider
    {
        protected override PropertyDefinitionDictionary InitiPropertyDefinitionDictionary()
        {
            foreach (var p in ServerStore.Current.PropertyDefinitions.Where(p => p.UserDefined || p.Id <= 3))
                PropertyList.Add(p);
            return PropertyList;
        }

        public override void GetExplorerObjectProperties(System.Collections.IEnumerable explorerObjects, System.Collections.IEnumerable properties, System.Collections.Hashtable results)
        {
            base.GetExplorerObjectProperties(explorerObjects, properties, results);
            foreach (IExplorerObject eo in explorerObjects)
            {
                var co = (eo as Connectivity.Explorer.ChangeOrderObjects.ChangeOrderExplorerObject)?.ChangeOrder;
                if (co == null) continue;
                var hash = (System.Collections.Hashtable)results[eo];
                foreach (PropertyDefinition p in properties)
                    if (p.UserDefined) hash[p.SystemName] = ServerStore.Current.GetValue(co.Id, p.Id);
            }
        }
    }

}
