/*
 * Describes BOM rows to the explorer. A fixed table of BOM columns and the server's item property
 * definitions, read once at construction, make up two property providers: the full one, and a
 * parts-only one without the order column. When a view asks for values, a provider loops over its
 * rows and calls GetValue for each column. Item columns read the revision, BOM-row columns go
 * through the data manager given by SetDataMgr, and any other property takes a pending edit before
 * the stored value. SetDataMgr must run before values are read, or the row getters receive a null
 * data manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The explorer object type of the BOM rows (ItemUIObject): the columns of the BOM views and their values, the
    /// item's own (number, title, revision, state) and the BOM row's (quantity, position, order, included).
    /// </summary>
    public class ItemBomObjectType : ExplorerObjectType
    {
        /// <summary>The BOM columns, by system name; BOM-row columns end in "_BomRow".</summary>
        private static readonly PropertyDefinition[] s_definitions =
        {
            new PropertyDefinition(1001, "Number", "Number"),
            new PropertyDefinition(1002, "Title", "Title"),
            new PropertyDefinition(1003, "Revision", "Revision"),
            new PropertyDefinition(1004, "LifecycleStateName", "State"),
            new PropertyDefinition(1005, "ItemQty_BomRow", "Quantity", PropertyDefinition.EDataType.Numeric),
            new PropertyDefinition(1006, "PositionNumber_BomRow", "Position Number"),
            new PropertyDefinition(1007, "ItemBomOrder_BomRow", "Order", PropertyDefinition.EDataType.Numeric),
            new PropertyDefinition(1008, "ItemIncluded_BomRow", "Included", PropertyDefinition.EDataType.Bool),
            new PropertyDefinition(1009, "RefDes_BomRow", "Reference Designators"),
        };

        /// <summary>
        /// Null until SetDataMgr runs; while it is null, GetValue skips the pending-edit lookup and
        /// passes null to the row getters.
        /// </summary>
        private ItemDataMgr m_itemDataMgr;

        public ItemBomObjectType()
        {
            // The item's own user-defined properties follow the BOM columns.
            List<PropertyDefinition> itemProperties = Connectivity.Services.Item.ItemServices.Instance.GetItemPropertyDefinitions(Connectivity.Application.VaultBase.ConnectionManager.Instance.Connection);
            // The item properties are read once, here, with the shared connection, so a property
            // defined on the server later shows only in a type built after it.
            PropertyProvider = new BomPropertyProvider(this, "ItemBom", s_definitions.Concat(itemProperties));
            // Same columns minus ItemBomOrder_BomRow; both providers read their values through
            // this type's GetValue.
            PartsOnlyPropertyProvider = new BomPropertyProvider(this, "ItemBomPartsOnly", s_definitions.Where(d => d.SystemName != "ItemBomOrder_BomRow").Concat(itemProperties));
        }

        /// <summary>The name the view's settings are kept under.</summary>
        public string Context { get; set; }
        /// <summary>
        /// Defaults to the time this type was built; nothing in this class reads it.
        /// </summary>
        public DateTime DateOfInterest { get; set; } = DateTime.Now;
        public bool TipBomDisplayed { get; set; } = true;
        public PropertyProvider PartsOnlyPropertyProvider { get; private set; }

        public void SetDataMgr(ItemDataMgr itemDataMgr) { m_itemDataMgr = itemDataMgr; }

        /// <summary>The id of a column's property definition: a BOM column's, else the server's; -1 for an unknown key.</summary>
        public static long GetIDForKey(string key)
        {
            // The fixed table is checked first, so a BOM column never reaches the server:
            // "ItemQty_BomRow" gives 1005 directly, and a key neither side knows gives -1.
            PropertyDefinition def = s_definitions.FirstOrDefault(d => d.SystemName == key) ?? FoundationRequestWrapper.GetPropertyDefinition(key);
            return def == null ? -1 : def.Id;
        }

        /// <summary>The value of a BOM column for a row.</summary>
        internal object GetValue(ItemUIObject row, string systemName)
        {
            switch (systemName)
            {
                case "Number": return row.ItemRevision.ItemRevision.ItemNumber;
                case "Title": return row.ItemRevision.ItemRevision.Title;
                case "Revision": return row.ItemRevision.ItemRevision.Revision;
                case "LifecycleStateName": return row.ItemRevision.ItemRevision.LifecycleStateName;
                case "ItemQty_BomRow": return row.GetQuantity(m_itemDataMgr);
                case "PositionNumber_BomRow": return row.GetPositionNumber(m_itemDataMgr);
                case "ItemBomOrder_BomRow": return row.GetBomOrder(m_itemDataMgr);
                case "ItemIncluded_BomRow": return row.GetIsIncludedInBOM(m_itemDataMgr);
                // Reference designators are read straight from the link, null for a row with no
                // link; the other BOM-row columns go through the row getters, which take the data
                // manager.
                case "RefDes_BomRow": return row.BomRow == null ? null : row.BomRow.ReferenceDesignators;
                default:
                    // Any name outside the fixed table lands here, and a name the server doesn't
                    // know yields null rather than an error.
                    PropertyDefinition def = FoundationRequestWrapper.GetPropertyDefinition(systemName);
                    if (def == null) return null;
                    object changed;
                    // A pending, unsaved edit for this row and property wins over the stored
                    // value, so the grid shows the edited value before it is saved.
                    if (m_itemDataMgr != null && m_itemDataMgr.TryGetUncommittedPropValueChange(row, def, out changed)) return changed;
                    IEntity item = row.ItemRevision.ItemRevision;
                    // Otherwise the stored value is fetched for this single item and property, one
                    // call per row and column.
                    return FoundationRequestWrapper.GetPropertyValues(new[] { item }, new[] { def }).GetValue(item, def);
            }
        }

        private class BomPropertyProvider : PropertyProvider
        {
            private readonly ItemBomObjectType m_type;
            public BomPropertyProvider(ItemBomObjectType type, string name, IEnumerable<PropertyDefinition> definitions) : base(name, definitions) { m_type = type; }

            /// <summary>
            /// Fills results with one table per BOM row, keyed by system name; objects that aren't
            /// ItemUIObject get no entry at all.
            /// </summary>
            public override void GetExplorerObjectProperties(IEnumerable explorerObjects, IEnumerable properties, Hashtable results)
            {
                foreach (IExplorerObject eo in explorerObjects)
                {
                    ItemUIObject row = eo as ItemUIObject;
                    if (row == null) continue;
                    var hash = new Hashtable();
                    foreach (PropertyDefinition def in properties) hash[def.SystemName] = m_type.GetValue(row, def.SystemName);
                    results[eo] = hash;
                }
            }
        }
    }
}
