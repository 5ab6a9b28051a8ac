// Stand-in for the explorer program's item server service (Connectivity.Services.Item.ItemServices, MetricMgr)
// as the item extension calls it: units of measure, the item link and BOM grouping settings, item revisions
// by iteration (copies, as a server sends them), reservations and revision changes, all in the in-memory ServerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Item;

namespace Autodesk.Connectivity.WebServices
{
    public enum ItemSubComponentLinkType { File, Item, Unknown }
    public enum ItemAutogroupBhv { RetireDesignBomLikeGroups, UseDesignBomAutoGrouping, Unknown }
}

namespace Connectivity.Services
{
    public partial class ServerStore
    {
        List<UnitOfMeasure> m_units;
        /// <summary>The units of measure: Each (the default), Millimeter (a base unit) and Meter (1000 mm).</summary>
        public List<UnitOfMeasure> UnitsOfMeasure
        {
            get
            {
                return m_units ?? (m_units = new List<UnitOfMeasure>
                {
                    new UnitOfMeasure { Id = 1, UnitName = "Each", Abbreviation = "ea", SystemName = "Each", Conversion = 1, IsBase = true, IsDefault = true, SystemUnitOfMeasure = true },
                    new UnitOfMeasure { Id = 2, UnitName = "Millimeter", Abbreviation = "mm", SystemName = "Millimeter", Conversion = 1, IsBase = true },
                    new UnitOfMeasure { Id = 3, UnitName = "Meter", Abbreviation = "m", SystemName = "Meter", Conversion = 0.001, BaseUnitOfMeasureId = 2 },
                });
            }
        }
        public ItemSubComponentLinkType ItemAssignUpdateLinks { get; set; } = ItemSubComponentLinkType.File;
        public ItemAutogroupBhv ItemAutogroupBehavior { get; set; } = ItemAutogroupBhv.UseDesignBomAutoGrouping;
        /// <summary>Item masters reserved for editing.</summary>
        public HashSet<long> ReservedItemMasterIds { get; } = new HashSet<long>();
    }
}

namespace Connectivity.Services.Item
{
    public partial class UnitOfMeasure
    {
        public long Id { get; set; }
        public string UnitName { get; set; }
        public string Abbreviation { get; set; }
        /// <summary>Base units per this unit.</summary>
        public double Conversion { get; set; }
        public long BaseUnitOfMeasureId { get; set; }
        public string BaseUofMSymbol { get; set; }
        public bool SystemUnitOfMeasure { get; set; }
        public string SystemName { get; set; }
        public bool IsDefault { get; set; }
        public bool IsBase { get; set; }
        public UnitOfMeasure Copy() { return (UnitOfMeasure)MemberwiseClone(); }
        public override string ToString() { return UnitName; }
    }

    public partial class ItemRevision
    {
        public ItemRevision() { }
        /// <summary>The service's copy of a client-library item revision, by its ids.</summary>
        public ItemRevision(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ItemRevision item)
        {
            IterationID = item.EntityIterationId;
            MasterID = item.EntityMasterId;
            Number = item.ItemNumber;
        }
        public string ItemNumber { get { return Number; } }
        public bool IsCloaked { get { return Cloaked; } }
        public string Revision { get { return RevisionLabel; } }
        public long RevisionSchemeId { get; set; } = 1;
        public long VersionNumber { get; set; } = 1;
        public long UnitOfMeasureId { get; set; } = 1;
        public ItemCategoryInfo CategoryInfo { get; set; } = new ItemCategoryInfo { CategoryId = 1 };
        public ItemLifecycleInfo LifecycleInfo { get; set; } = new ItemLifecycleInfo();
        /// <summary>True for the newest iteration of the item's newest revision.</summary>
        public bool IsTipVersionOfCurrentRevision
        {
            get { var tip = ItemServices.Instance.GetTipItemRevision(null, MasterID, true); return tip != null && tip.IterationID == IterationID; }
        }
        /// <summary>The client's own copy of a stored revision: what the client marks on it (AddToCO) stays with the client.</summary>
        public ItemRevision Copy() { return (ItemRevision)MemberwiseClone(); }
    }

    public partial class ItemCategoryInfo { public long CategoryId { get; set; } }
    public partial class ItemLifecycleInfo { public bool IsConsumable { get; set; } }

    public partial class ItemServices
    {
        public Dictionary<long, UnitOfMeasure> GetAllUnitsOfMeasure(object connection)
        {
            var units = Server.Store.UnitsOfMeasure;
            return units.Select(u =>
            {
                var c = u.Copy();
                c.BaseUofMSymbol = units.FirstOrDefault(b => b.Id == (u.BaseUnitOfMeasureId == 0 ? u.Id : u.BaseUnitOfMeasureId))?.Abbreviation;
                return c;
            }).ToDictionary(u => u.Id);
        }

        public void SetDefaultUnitOfMeasure(object connection, long unitId)
        {
            foreach (var u in Server.Store.UnitsOfMeasure) u.IsDefault = u.Id == unitId;
        }

        public UnitOfMeasure AddUnitOfMeasure(object connection, string name, string abbreviation, double conversion, long baseUnitId)
        {
            var s = Server.Store;
            if (s.UnitsOfMeasure.Any(u => string.Equals(u.UnitName, name, StringComparison.OrdinalIgnoreCase)))
                throw new ServerException(1100, "A unit named " + name + " exists.");
            var unit = new UnitOfMeasure { Id = s.NextId(), UnitName = name, Abbreviation = abbreviation, SystemName = name, Conversion = conversion, BaseUnitOfMeasureId = baseUnitId, IsBase = baseUnitId == 0 };
            s.UnitsOfMeasure.Add(unit);
            return unit.Copy();
        }

        /// <summary>Refuses (restriction 1101) a unit that an item uses.</summary>
        public void DeleteUnitOfMeasure(object connection, long unitId)
        {
            var s = Server.Store;
            if (s.ItemRevisions.Any(r => r.UnitOfMeasureId == unitId))
            {
                var ex = new ServerException(1101, "The unit is in use.");
                ex.Restrictions.Add(new ExceptionRestriction(unitId.ToString(), "in use") { RestrictionCode = 1101 });
                throw ex;
            }
            s.UnitsOfMeasure.RemoveAll(u => u.Id == unitId);
        }

        public ItemSubComponentLinkType GetItemAssignUpdateLinks(object connection) { return Server.Store.ItemAssignUpdateLinks; }
        public void SetItemAssignUpdateLinks(object connection, ItemSubComponentLinkType value) { Server.Store.ItemAssignUpdateLinks = value; }
        public ItemAutogroupBhv GetItemAutogroupBehavior(object connection) { return Server.Store.ItemAutogroupBehavior; }
        public void SetItemAutogroupBehavior(object connection, ItemAutogroupBhv value) { Server.Store.ItemAutogroupBehavior = value; }

        public ItemRevision GetItemRevisionByIterationId(object connection, long iterationId)
        {
            return Server.Store.ItemRevisions.FirstOrDefault(r => r.IterationID == iterationId)?.Copy();
        }

        /// <summary>The newest iteration of an item master.</summary>
        public ItemRevision GetTipItemRevision(object connection, long masterId, bool includeCloaked)
        {
            return Server.Store.ItemRevisions.Where(r => r.MasterID == masterId && (includeCloaked || !r.Cloaked)).OrderBy(r => r.IterationID).LastOrDefault()?.Copy();
        }

        public bool IsItemReserved(object connection, long masterId) { return Server.Store.ReservedItemMasterIds.Contains(masterId); }

        /// <summary>Gives each item a new revision under the given scheme and label.</summary>
        public List<ItemRevision> UpdateRevisionDefinitionsAndNumbers(object connection, List<IEntity> entities, List<long> schemeIds, List<string> revisionNumbers, string comment)
        {
            var result = new List<ItemRevision>();
            for (int i = 0; i < entities.Count; i++)
                result.Add(NewRevision((ItemRevision)entities[i], schemeIds[i], revisionNumbers[i]));
            return result;
        }

        public List<ItemRevision> UpdateItemRevisionNumbers(object connection, List<IEntity> entities, List<string> revisionNumbers, string comment)
        {
            var result = new List<ItemRevision>();
            for (int i = 0; i < entities.Count; i++)
                result.Add(NewRevision((ItemRevision)entities[i], ((ItemRevision)entities[i]).RevisionSchemeId, revisionNumbers[i]));
            return result;
        }

        ItemRevision NewRevision(ItemRevision item, long schemeId, string label)
        {
            var s = Server.Store;
            var tip = GetTipItemRevision(null, item.MasterID, true);
            if (tip == null || tip.IterationID != item.IterationID) throw new ServerException(1200, "Item " + item.Number + " is not the newest version.");
            if (s.ItemRevisions.Any(r => r.MasterID == item.MasterID && r.RevisionLabel == label)) throw new ServerException(1201, "Item " + item.Number + " has a revision " + label + ".");
            var rev = new ItemRevision { IterationID = s.NextId(), MasterID = item.MasterID, RevisionId = s.NextId(), Number = item.Number, Title = item.Title, RevisionLabel = label,
                LifecycleStateName = item.LifecycleStateName, RevisionSchemeId = schemeId, CategoryInfo = item.CategoryInfo, UnitOfMeasureId = item.UnitOfMeasureId };
            s.ItemRevisions.Add(rev);
            return rev;
        }
    }

    /// <summary>The units of measure, as the admin dialog manages them.</summary>
    public partial class MetricMgr
    {
        public List<UnitOfMeasure> GetAllUnitsOfMeasure() { return ItemServices.Instance.GetAllUnitsOfMeasure(null).Values.ToList(); }
        /// <summary>True when another unit is defined on this one.</summary>
        public bool BaseUnitOfMeasureInUse(UnitOfMeasure uom) { return Server.Store.UnitsOfMeasure.Any(u => u.BaseUnitOfMeasureId == uom.Id && u.Id != uom.Id); }
        public void DeleteUnitOfMeasure(long unitId) { ItemServices.Instance.DeleteUnitOfMeasure(null, unitId); }
        public UnitOfMeasure AddUnitOfMeasure(string name, string abbreviation, double conversion, long baseUnitId) { return ItemServices.Instance.AddUnitOfMeasure(null, name, abbreviation, conversion, baseUnitId); }
    }
}
