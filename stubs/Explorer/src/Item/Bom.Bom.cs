// Stand-in for the explorer program's item BOM service (Connectivity.Services.Item BOM links, effective revisions
// and parent usages): BOM rows kept in the in-memory ServerStore per parent iteration, read and changed by the
// BOM and where-used tabs.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;

namespace Connectivity.Services.Item
{
    /// <summary>The kinds of BOM and BOM view options.</summary>
    public static partial class BOMLinkAndRevisions
    {
        /// <summary>Which BOM: the primary (tip) one; Tip and WIP name the newest state, Active and BULK the released one.</summary>
        public enum BOMType { ePrimary = 0, Primary = 0, Tip = 1, WIP = 1, Active = 2, BULK = 2 }

        [Flags]
        public enum BOMViewEditOptions { DESIGN_VIEW = 0, DESIGN = 0, BillOfMaterial = 1, IncludeHidden = 2, ReferenceDesignator = 4 }
    }
}

namespace Connectivity.Services.Item
{
    /// <summary>
    /// One BOM row: a child item used by a parent iteration. The child is kept by master; reading a BOM fills in the
    /// child's newest iteration and whether that has a BOM of its own.
    /// </summary>
    public partial class ItemIterationDependency : Connectivity.Request.Foundation.Currency.IEntity
    {
        public long EntityIterationId { get { return Id; } }
        public long EntityMasterId { get { return Id; } }
        public string EntityName { get { return Convert.ToString(Id); } }
        public bool IsCloaked { get { return false; } }
        public long Id { get; set; }
        public long ParentItemIterationID { get; set; }
        public long ChildItemMasterID { get; set; }
        public long ChildItemIterationID { get; set; }
        public bool CldHasCldren { get; set; }
        public double Quantity { get; set; } = 1;
        public string PositionNumber { get; set; }
        public int BOMOrder { get; set; }
        public bool IsIncluded { get; set; } = true;
        public string ReferenceDesignators { get; set; } = string.Empty;
        public ItemIterationDependency Copy() { return (ItemIterationDependency)MemberwiseClone(); }
    }

    /// <summary>A revision of an item as the revision drop-downs list it: its label and the date it took effect.</summary>
    public partial class BOMEffectiveRevision
    {
        public long ItemIterationId { get; set; }
        public string RevisionDisplay { get; set; }
        public DateTime EffectiveDate { get; set; }
        public override string ToString() { return RevisionDisplay; }
    }

    /// <summary>An item revision with the revisions that use it (where-used) or that it uses (BOM).</summary>
    public partial class ItemRevisionAndUsage
    {
        public ItemRevision ItemRevision { get; set; }
        public ItemIterationDependency Link { get; set; }
        public List<ItemRevisionAndUsage> Children { get; set; } = new List<ItemRevisionAndUsage>();
    }

    public partial class ItemRevision
    {
        public DateTime CreateDate { get; set; } = new DateTime(2026, 10, 1);
        public long RevisionID { get { return RevisionId; } }
        /// <summary>The version number shown; 0 for an iteration not committed yet.</summary>
        public long DisplayVersionNumber { get; set; }
        /// <summary>The newest committed iteration of the item.</summary>
        public long TipCommittedIterationId { get { return ItemServices.Instance.GetTipItemRevision(null, MasterID, true).IterationID; } }
        /// <summary>Only the newest iteration of an item can be edited.</summary>
        public bool IsEditableVersion { get { return TipCommittedIterationId == IterationID; } }
    }

    /// <summary>How the BOM structure is read: every occurrence, or the BOM rows only.</summary>
    public enum StructureEnumeration { BOM_ROWS, ALL }

    public partial class BomStructureDefinition
    {
        public StructureEnumeration Enumeration { get; set; }
    }

    /// <summary>What a BOM view reports: a shown BOM or a comparison.</summary>
    public enum BomReportingBehavior { Show, Compare }

    public partial class ItemServices
    {
        /// <summary>
        /// The BOM rows of a parent iteration, in their order (copies). Each child is its newest iteration, or with a date the
        /// iteration current on that date (the last created by then); a child with no iteration by then is left out.
        /// </summary>
        public List<ItemIterationDependency> GetBomLinks(object connection, long parentIterationId, DateTime? date = null)
        {
            var links = Server.Store.BomLinks.Where(l => l.ParentItemIterationID == parentIterationId).OrderBy(l => l.BOMOrder).Select(l => l.Copy()).ToList();
            foreach (var l in links.ToList())
            {
                var child = date == null ? GetTipItemRevision(connection, l.ChildItemMasterID, true)
                    : Server.Store.ItemRevisions.Where(r => r.MasterID == l.ChildItemMasterID && r.CreateDate <= date).OrderBy(r => r.CreateDate).ThenBy(r => r.IterationID).LastOrDefault();
                if (child == null) { links.Remove(l); continue; }
                l.ChildItemIterationID = child.IterationID;
                l.CldHasCldren = Server.Store.BomLinks.Any(c => c.ParentItemIterationID == child.IterationID);
            }
            return links;
        }

        /// <summary>Replaces the BOM rows of a parent iteration; refuses a row that makes an item its own child.</summary>
        public void SaveBomLinks(object connection, long parentIterationId, IEnumerable<ItemIterationDependency> links)
        {
            var s = Server.Store;
            var parent = s.ItemRevisions.First(r => r.IterationID == parentIterationId);
            if (parent.Locked) throw new ServerException(1310, "Item " + parent.Number + " is locked; its bill of materials cannot be changed.");
            var list = links.Select(l => l.Copy()).ToList();
            foreach (var l in list)
            {
                if (UsesMaster(l.ChildItemMasterID, parent.MasterID, new HashSet<long>()))
                    throw new ServerException(1300, "A circular reference was detected in the bill of materials.");
                l.ParentItemIterationID = parentIterationId;
                if (l.Id == 0) l.Id = s.NextId();
            }
            s.BomLinks.RemoveAll(l => l.ParentItemIterationID == parentIterationId);
            s.BomLinks.AddRange(list);
        }

        bool UsesMaster(long childMasterId, long masterId, HashSet<long> seen)
        {
            if (childMasterId == masterId) return true;
            if (!seen.Add(childMasterId)) return false;
            var tip = GetTipItemRevision(null, childMasterId, true);
            return tip != null && Server.Store.BomLinks.Where(l => l.ParentItemIterationID == tip.IterationID).Any(l => UsesMaster(l.ChildItemMasterID, masterId, seen));
        }

        /// <summary>The user-defined item properties.</summary>
        public List<Connectivity.Request.Foundation.Currency.PropertyDefinition> GetItemPropertyDefinitions(object connection) { return Server.Store.ItemPropertyDefinitions; }

        /// <summary>The revisions of an item master, newest first, each with its creation date.</summary>
        public List<BOMEffectiveRevision> GetEffectiveRevisions(object connection, long masterId)
        {
            var sample = Server.Store.BomLinks;
            return Server.Store.ItemRevisions.Where(r => r.MasterID == masterId).OrderByDescending(r => r.IterationID)
                .Select(r => new BOMEffectiveRevision { ItemIterationId = r.IterationID, RevisionDisplay = r.RevisionLabel, EffectiveDate = r.CreateDate }).ToList();
        }

        /// <summary>The newest iterations whose BOM uses the item master.</summary>
        public List<ItemRevision> GetParentItemRevisions(object connection, long childMasterId)
        {
            var s = Server.Store;
            return s.BomLinks.Where(l => l.ChildItemMasterID == childMasterId).Select(l => l.ParentItemIterationID).Distinct()
                .Select(id => s.ItemRevisions.First(r => r.IterationID == id).Copy())
                .Where(r => GetTipItemRevision(null, r.MasterID, true).IterationID == r.IterationID).ToList();
        }
    }
}

namespace Connectivity.Services
{
    using Connectivity.Services.Item;

    public partial class ServerStore
    {
        List<ItemIterationDependency> m_bomLinks;
        /// <summary>
        /// The sample BOMs. Gearbox rev A: Shaft x2 (which holds Bracket x4, level 3) and the cloaked Housing; rev B changes the
        /// Shaft quantity to 3 and adds Bracket x2 at the top level.
        /// </summary>
        public List<ItemIterationDependency> BomLinks
        {
            get
            {
                if (m_bomLinks != null) return m_bomLinks;
                ItemRevisions.First(r => r.IterationID == 210).CreateDate = new DateTime(2026, 11, 15);
                return m_bomLinks = new List<ItemIterationDependency>
                {
                    new ItemIterationDependency { Id = 400, ParentItemIterationID = 200, ChildItemMasterID = 22, Quantity = 2, PositionNumber = "1", BOMOrder = 1 },
                    new ItemIterationDependency { Id = 401, ParentItemIterationID = 200, ChildItemMasterID = 23, Quantity = 1, PositionNumber = "2", BOMOrder = 2 },
                    new ItemIterationDependency { Id = 402, ParentItemIterationID = 202, ChildItemMasterID = 21, Quantity = 4, PositionNumber = "1", BOMOrder = 1, ReferenceDesignators = "B1,B2,B3,B4" },
                    new ItemIterationDependency { Id = 410, ParentItemIterationID = 210, ChildItemMasterID = 22, Quantity = 3, PositionNumber = "1", BOMOrder = 1 },
                    new ItemIterationDependency { Id = 411, ParentItemIterationID = 210, ChildItemMasterID = 23, Quantity = 1, PositionNumber = "2", BOMOrder = 2 },
                    new ItemIterationDependency { Id = 412, ParentItemIterationID = 210, ChildItemMasterID = 21, Quantity = 2, PositionNumber = "3", BOMOrder = 3 },
                };
            }
        }
    }
}

namespace Connectivity.Services
{
    using Connectivity.Request.Foundation.Currency;

    /// <summary>A rule of an item category on a property: the lowest value it may have.</summary>
    public partial class PropertyConstraint
    {
        public long CategoryId { get; set; }
        public long PropertyDefinitionId { get; set; }
        public double Minimum { get; set; }
    }

    public partial class ServerStore
    {
        List<PropertyConstraint> m_constraints;
        /// <summary>The item properties the BOM views show as columns.</summary>
        public List<PropertyDefinition> ItemPropertyDefinitions
        {
            get { var c = PropertyConstraints; return PropertyDefinitions.Where(p => p.Id == 30).ToList(); }
        }

        /// <summary>The item property Weight (id 30) and its rule in the category Part: not below 0. The shaft weighs 1.5.</summary>
        public List<PropertyConstraint> PropertyConstraints
        {
            get
            {
                if (m_constraints != null) return m_constraints;
                PropertyDefinitions.Add(new PropertyDefinition(30, "Weight", "Weight", PropertyDefinition.EDataType.Numeric) { UserDefined = true });
                SetValue(202, 30, 1.5);
                return m_constraints = new List<PropertyConstraint> { new PropertyConstraint { CategoryId = 1, PropertyDefinitionId = 30, Minimum = 0 } };
            }
        }
    }
}

namespace Connectivity.Request.Foundation.Requests
{
    using System.Globalization;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Connectivity.Request.Foundation.Currency;
    using Connectivity.Services;

    /// <summary>Tests a property value against the rules of an item category.</summary>
    public partial class TestForConstraintViolation : Request
    {
        public partial class TestResult
        {
            public bool Result { get; set; }
            /// <summary>The value the rule turns the proposed one into; null when it stays.</summary>
            public object ChangedValue { get; set; }
            public string RestrictionMessage { get; set; }
        }

        public TestForConstraintViolation(PropertyDefinition propDef, EntityCategory category, object value, bool isItem)
        {
            PropertyDefinition = propDef;
            Category = category;
            Value = value;
        }

        public PropertyDefinition PropertyDefinition { get; private set; }
        public EntityCategory Category { get; private set; }
        public object Value { get; private set; }
        public TestResult Result { get; private set; }

        public override void Run()
        {
            Result = new TestResult { Result = true };
            foreach (var c in ServerStore.Current.PropertyConstraints.Where(c => c.CategoryId == Category.Id && c.PropertyDefinitionId == PropertyDefinition.Id))
            {
                double number;
                if (Value == null || !double.TryParse(Convert.ToString(Value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out number) || number < c.Minimum)
                {
                    Result.Result = false;
                    Result.RestrictionMessage = PropertyDefinition.DisplayName + " must be a number of at least " + c.Minimum.ToString(CultureInfo.CurrentCulture) + " for items of the category " + Category.Name + ".";
                }
            }
        }
    }
}
