// Stand-in for the explorer program's server entities (Connectivity.Services.*): files, items and
// change orders as the in-memory services keep them.
using System;
using System.Collections.Generic;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Services.Document
{
    /// <summary>A file master.</summary>
    public partial class File
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool Cloaked { get; set; }
        public override string ToString() { return Name; }
    }

    /// <summary>One version of a file. Id is the version record's id (what change orders list);
    /// VersionId is the iteration id that links and property values use.</summary>
    public partial class FileVersion : IEntity
    {
        public long Id { get; set; }
        public long VersionId { get; set; }
        public long VersionNumber { get; set; }
        public File File { get; set; }
        public string Revision { get; set; }
        public string LifecycleState { get; set; }
        public string Name { get { return File?.Name; } }
        /// <summary>The "ItemLinked" property: whether an item links this version as its primary or secondary file (an attachment is no link).</summary>
        public bool ItemLinked { get { return ServerStore.Current.ItemFileLinks.Exists(l => l.FileIterationID == VersionId && (l.Type == Item.ItemFileLinkType.Primary || l.Type == Item.ItemFileLinkType.Secondary)); } }
        public long EntityIterationId { get { return VersionId; } }
        public long EntityMasterId { get { return File?.Id ?? 0; } }
        public string EntityName { get { return Name; } }
        public override string ToString() { return Name + " (" + VersionNumber + ")"; }
    }
}

namespace Connectivity.Services.Item
{
    public enum ItemFileLinkType { Primary, Secondary, Tertiary, StandardComponent, Standard, PrimarySubcomponent, SecondarySubComponent, Attachment }

    public partial class ItemFileLink
    {
        public long ItemIterationID { get; set; }
        public long FileIterationID { get; set; }
        public ItemFileLinkType Type { get; set; }
        public bool Cloaked { get; set; }
    }

    /// <summary>One revision (and iteration) of an item.</summary>
    public partial class ItemRevision : IEntity
    {
        public long Id { get { return IterationID; } }
        public long IterationID { get; set; }
        public long MasterID { get; set; }
        public long RevisionId { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }
        public string RevisionLabel { get; set; }
        public string LifecycleStateName { get; set; }
        public bool ControlledByChangeOrder { get; set; }
        public bool Locked { get; set; }
        public bool Cloaked { get; set; }
        public DateTime LastModifiedDate { get; set; } = DateTime.Now;
        public long EntityIterationId { get { return IterationID; } }
        public long EntityMasterId { get { return MasterID; } }
        public string EntityName { get { return Number; } }
        public override string ToString() { return Number + " " + RevisionLabel; }
    }
}

namespace Connectivity.Services.ChangeOrder
{
    public partial class WorkflowRef { public long Id { get; set; } public string Name { get; set; } }

    /// <summary>An activity the change order's current state offers (approve, cancel, ...).</summary>
    public partial class ActivityInfo
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string FromState { get; set; }
        public string ToState { get; set; }
        public bool InProgress { get; set; }
    }

    public partial class ChangeOrder : IEntity
    {
        public long Id { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }
        public string Name { get { return Number; } }
        public string Description { get; set; } = string.Empty;
        public string StateName { get; set; }
        public string StateDisplayName { get { return StateName; } }
        public long StateId { get; set; }
        public DateTime StateEnteredDate { get; set; }
        public DateTime LastModDate { get; set; }
        public DateTime ApprovalDeadline { get; set; }
        public string SubmittedByUserName { get; set; }
        public DateTime SubmitEnteredDate { get; set; }
        public WorkflowRef Workflow { get; set; } = new WorkflowRef { Id = 1, Name = "Change Order Workflow" };
        public List<long> ItemIterationIds { get; set; } = new List<long>();
        public List<long> FileVersionIds { get; set; } = new List<long>();
        public List<long> AttachedFileVersionIds { get; set; } = new List<long>();
        public List<PropertyItem> PropertyItems { get; set; } = new List<PropertyItem>();
        public List<ActivityInfo> Activities { get; set; } = new List<ActivityInfo>();
        public List<Message> Messages { get; set; } = new List<Message>();
        public string EditedBy { get; set; }
        public long EntityIterationId { get { return Id; } }
        public long EntityMasterId { get { return Id; } }
        public string EntityName { get { return Number; } }

        public MessageBoard MsgBoard(object connection) { return new MessageBoard(this); }

        /// <summary>Two copies of one change order are equal.</summary>
        public override bool Equals(object obj) { return obj is ChangeOrder other && other.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
        public override string ToString() { return Number + " " + Title; }

        public ChangeOrder Copy()
        {
            var c = (ChangeOrder)MemberwiseClone();
            c.ItemIterationIds = new List<long>(ItemIterationIds);
            c.FileVersionIds = new List<long>(FileVersionIds);
            c.AttachedFileVersionIds = new List<long>(AttachedFileVersionIds);
            c.PropertyItems = new List<PropertyItem>(PropertyItems);
            c.Activities = new List<ActivityInfo>(Activities);
            c.Messages = new List<Message>(Messages);
            return c;
        }
    }

    public partial class ChangeOrderLite
    {
        public long Id { get; set; }
        public DateTime LastModDate { get; set; }
    }

    public partial class MessageBoard
    {
        readonly ChangeOrder m_co;
        public MessageBoard(ChangeOrder co) { m_co = co; }
        public List<Message> GetAllMessage() { return new List<Message>(m_co.Messages); }
    }

    public partial class Message
    {
        public long MessageID { get; set; }
        public long CreateUserID { get; set; }
        public string CreateUser { get; set; }
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public string State { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }

    public partial class MessageEmail
    {
        public List<string> To { get; set; } = new List<string>();
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public partial class Entity { public long Id { get; set; } public string Name { get; set; } }

    /// <summary>A property value of a change order or a message.</summary>
    public partial class PropertyItem
    {
        public PropertyItem() { }
        public PropertyItem(long objectId, PropertyDefinition def, object value)
        {
            ObjectID = objectId; PropertyDefinitionID = def.Id; ValueType = def.DataType; Value = value;
        }
        public long ObjectID { get; set; }
        public long PropertyDefinitionID { get; set; }
        public PropertyDefinition.EDataType ValueType { get; set; }
        public object Value { get; set; }
    }

    public partial class WorkflowInfo
    {
        public Dictionary<string, string> ActivityNames { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StateNames { get; } = new Dictionary<string, string>();
        public string ActivityDisplayName(string systemName) { string s; return ActivityNames.TryGetValue(systemName, out s) ? s : systemName; }
        public string StateDisplayName(string systemName) { string s; return StateNames.TryGetValue(systemName, out s) ? s : systemName; }
    }

    public partial class RoutingRoleDef { public long RoleId { get; set; } public string RoleName { get; set; } }
    public partial class RoutingMember { public string UserName { get; set; } public long[] RoleIds { get; set; } }
    public partial class RoutingMembers
    {
        public List<RoutingMember> Members { get; set; } = new List<RoutingMember>();
        public List<RoutingRoleDef> RoleDefs { get; set; } = new List<RoutingRoleDef>();
    }
}
