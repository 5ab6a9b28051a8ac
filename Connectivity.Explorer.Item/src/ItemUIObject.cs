using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// One row of the BOM views: an item revision (or a BOM component that is not an item yet) as used by its parent
    /// row, with the BOM link that holds its quantity, position and order, and its state against a compared BOM.
    /// </summary>
    public class ItemUIObject : ExplorerObject
    {
        public enum ItemUIDiffStates { NOCHANGE, ADDED, DELETED, PROPCHANGED }

        private List<ItemUIObject> m_children;

        public ItemUIObject(ItemRevision itemRevision, ItemIterationDependency bomRow, ItemUIObject parent)
            : base(itemRevision)
        {
            ItemRevision = new ItemRevisionExplorerObject(itemRevision);
            BomRow = bomRow;
            Parent = parent;
            OriginalBOMOrder = bomRow == null ? 0 : bomRow.BOMOrder;
            DiffIndex = -1;
        }

        public ItemRevisionExplorerObject ItemRevision { get; set; }
        public BOMComponentExplorerObject BOMComponent { get; private set; }
        public bool IsItemRevision { get { return ItemRevision != null; } }
        public bool IsBOMComponent { get { return BOMComponent != null; } }

        /// <summary>The BOM link to the parent row; the root row has a link of its own that only tells whether it has children.</summary>
        public ItemIterationDependency BomRow { get; internal set; }
        public ItemUIObject Parent { get; private set; }
        public bool IsRootObject { get { return Parent == null; } }
        /// <summary>A row of the multi-level tree (false for a row of the flat lists).</summary>
        public bool IsTreeObject { get; set; } = true;
        /// <summary>The row's key in its BOM: the BOM link and the item master.</summary>
        public string Key { get { return ItemBOMLinkId + ":" + MasterKey; } }

        /// <summary>The key of the item master; rows of the same item share it.</summary>
        public long MasterKey { get { return ItemRevision.ItemRevision.MasterID; } }
        public long ItemBOMLinkId { get { return BomRow == null ? 0 : BomRow.Id; } }
        public long ItemBOMLinkMasterId { get { return BomRow == null ? 0 : BomRow.ChildItemMasterID; } }
        public string Name { get { return ItemRevision.ItemRevision.ItemNumber; } }
        public override string Label { get { return Name; } }

        public int OriginalBOMOrder { get; set; }
        public bool HasUnsavedChildOrder { get; set; }

        public ItemUIDiffStates DiffState { get; set; }
        public int DiffIndex { get; set; }
        /// <summary>The link of the compared BOM that matches this row; null when the row was added.</summary>
        public ItemIterationDependency CompareToBomRow { get; set; }

        public int ImageIndex { get { return ItemRevision.ItemRevision.IsCloaked ? 4 : 0; } }

        public Image GetImageInfo(ItemDataMgr itemDataMgr)
        {
            return VaultImages.GetImage(VaultImages.ImageIds16.Item);
        }

        /// <summary>The loaded child rows; null until the BOM manager has read them.</summary>
        public List<ItemUIObject> GetChildren() { return m_children; }
        internal void SetChildren(List<ItemUIObject> children) { m_children = children; }

        public double GetQuantity(ItemDataMgr itemDataMgr) { return BomRow == null ? 1 : BomRow.Quantity; }
        public string GetPositionNumber(ItemDataMgr itemDataMgr) { return BomRow == null ? string.Empty : BomRow.PositionNumber; }
        public int GetBomOrder(ItemDataMgr itemDataMgr) { return BomRow == null ? 0 : BomRow.BOMOrder; }
        public bool GetIsIncludedInBOM(ItemDataMgr itemDataMgr) { return BomRow == null || BomRow.IsIncluded; }

        /// <summary>The value of a BOM-row column in the compared BOM, for the tooltip of a changed cell.</summary>
        public object GetCompareToValue(string fieldName)
        {
            if (CompareToBomRow == null) return null;
            switch (fieldName)
            {
                case "ItemQty_BomRow": return CompareToBomRow.Quantity;
                case "PositionNumber_BomRow": return CompareToBomRow.PositionNumber;
                case "ItemBomOrder_BomRow": return CompareToBomRow.BOMOrder;
                default: return null;
            }
        }
    }

    /// <summary>A BOM component that is not an item yet, as a BOM row shows it.</summary>
    public class BOMComponentExplorerObject : ExplorerObject
    {
        public BOMComponentExplorerObject(BOMComponent component) : base(component) { BOMComponent = component; }
        public BOMComponent BOMComponent { get; private set; }
    }
}
