using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The BOM part of the item data model: reservations of the items being edited, the property values and BOM
    /// orders changed in the BOM views and not committed yet, and the BOM structure the views read.
    /// </summary>
    public partial class ItemDataMgr
    {
        private readonly Dictionary<Tuple<ItemUIObject, long>, object> m_uncommittedPropValues = new Dictionary<Tuple<ItemUIObject, long>, object>();
        private readonly HashSet<long> m_failedReserves = new HashSet<long>();
        private int m_cachedBomUsers;

        /// <summary>The property values changed on the root item, as the edit dialog commits them.</summary>
        public PropertyValues ChangedPropValues { get; } = new PropertyValues();

        /// <summary>Non-editable revisions show only the values stored on the BOM.</summary>
        public bool OnlyReturnActualBomPropValues { get; set; }

        /// <summary>Reference designators come from the design application; there is none here.</summary>
        public bool RefDesAvailable { get { return false; } }

        /// <summary>How the BOM structure is read: every occurrence, or the BOM rows only.</summary>
        public BomStructureDefinition BomStructureDef { get; set; } = new BomStructureDefinition { Enumeration = StructureEnumeration.BOM_ROWS };

        /// <summary>While at least one view is loading, BOM reads may be answered from what was read before.</summary>
        public bool UsingCachedBom { get { return m_cachedBomUsers > 0; } }
        public void StartUsingCachedBom() { m_cachedBomUsers++; }
        public void EndUsingCachedBom() { if (m_cachedBomUsers > 0) m_cachedBomUsers--; }

        /// <summary>Reserves the item for editing; an item another user holds fails and is remembered as failed.</summary>
        public void Reserve(ItemRevision itemRevision)
        {
            ServerStore store = ServerStore.Current;
            if (itemRevision.Locked)
            {
                m_failedReserves.Add(itemRevision.MasterID);
                throw new Autodesk.Connectivity.WebServices.VaultServiceErrorException(1310, "Item " + itemRevision.Number + " is locked and cannot be edited.");
            }
            store.ReservedItemMasterIds.Add(itemRevision.MasterID);
        }

        public bool ItemFailedReserve(long itemMasterId) { return m_failedReserves.Contains(itemMasterId); }

        public void AddUncommittedPropValueChange(ItemUIObject row, PropertyDefinition propDef, object value)
        {
            m_uncommittedPropValues[Tuple.Create(row, propDef.Id)] = value;
        }

        public void ClearUncommittedPropValueChange(ItemUIObject row, PropertyDefinition propDef)
        {
            m_uncommittedPropValues.Remove(Tuple.Create(row, propDef.Id));
        }

        public bool TryGetUncommittedPropValueChange(ItemUIObject row, PropertyDefinition propDef, out object value)
        {
            return m_uncommittedPropValues.TryGetValue(Tuple.Create(row, propDef.Id), out value);
        }

        /// <summary>A BOM order moved in the view and not yet saved differs from the one the row was read with.</summary>
        public bool TryGetUncommittedOrderChange(ItemUIObject row, out int bomOrder)
        {
            bomOrder = row.GetBomOrder(this);
            return row.BomRow != null && bomOrder != row.OriginalBOMOrder;
        }

        /// <summary>Takes the current orders as the read ones.</summary>
        public void ClearUncommittedOrderChanges()
        {
            foreach (ItemUIObject row in m_uncommittedPropValues.Keys.Select(k => k.Item1).Distinct())
            {
                row.OriginalBOMOrder = row.GetBomOrder(this);
            }
        }

        /// <summary>The tooltip of a cell that cannot be edited: the item is locked or held by a change order.</summary>
        public string GetEditErrorToolTip(ItemUIObject row, string fieldName)
        {
            if (row == null || !row.IsItemRevision) return string.Empty;
            ItemRevision itemRevision = row.ItemRevision.ItemRevision;
            if (itemRevision.Locked) return "Item " + itemRevision.Number + " is locked.";
            if (ItemFailedReserve(itemRevision.MasterID)) return "Item " + itemRevision.Number + " could not be reserved for editing.";
            return string.Empty;
        }

        /// <summary>The occurrences of switched (as-built) rows read for the shown BOM.</summary>
        public List<long> SwitchOccurrences { get; } = new List<long>();

        public void ClearOccurrences() { SwitchOccurrences.Clear(); }

        /// <summary>Reads the occurrences again for the reported items.</summary>
        public void RefreshSwitchOccurrences(List<long> itemMasterIds, BomReportingBehavior behavior, BomStructureDefinition structure,
            BOMLinkAndRevisions.BOMType bomType, bool asBuilt, DateTime date)
        {
            SwitchOccurrences.Clear();
            if (structure == null || structure.Enumeration != StructureEnumeration.ALL) return;
            SwitchOccurrences.AddRange(itemMasterIds ?? new List<long>());
        }
    }
}
