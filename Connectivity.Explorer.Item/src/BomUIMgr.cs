using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Item;
using static Connectivity.Services.Item.BOMLinkAndRevisions;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The BOM behind the BOM views: the root rows, their children read from the item service level by level, the
    /// edits of quantity, position, order, inclusion and property values, and the comparison with another BOM.
    /// Every change is told to the views through DataChangedListener.
    /// </summary>
    public class BomUIMgr : IBomEditor
    {
        private List<ItemUIObject> m_roots = new List<ItemUIObject>();
        private ItemRevision m_compareToItemRev;
        private List<ItemUIObject> m_diffRowList = new List<ItemUIObject>();
        private readonly ItemBomObjectType m_objectType;

        public BomUIMgr(ItemDataMgr itemDataMgr, ItemBomObjectType objectType, ComponentMode mode)
        {
            ItemDataMgr = itemDataMgr;
            m_objectType = objectType;
            Mode = mode;
        }

        public ItemDataMgr ItemDataMgr { get; set; }
        public ComponentMode Mode { get; set; }
        public ItemRevBomControl Parent { get; set; }
        /// <summary>The BOM links read so far.</summary>
        public List<ItemIterationDependency> Links { get; set; } = new List<ItemIterationDependency>();
        public event DataChangedEventHandler DataChangedListener;

        /// <summary>The flat lists show reference designators (one row per designator); the design application provides them.</summary>
        public bool ShowRefDes { get; set; }
        /// <summary>The flat list is the single-level BOM (true) or the parts-only list (false).</summary>
        public bool ShowSingleLevel { get; set; } = true;
        private List<ItemUIObject> m_flatRows;

        private object Connection { get { return ConnectionManager.Instance.Connection; } }
        /// <summary>The BOM date and type the rows are read for: the BOM control's, else today's primary BOM.</summary>
        private DateTime BomDate { get { return Parent != null ? Parent.CurrentlySelectedBOMDate : DateTime.Now; } }
        private BOMType BomType { get { return Parent != null ? Parent.CurrentlySelectedBOMType : BOMType.Primary; } }
        /// <summary>The BOM the roots' rows were read as: the date counts for the active BOM only.</summary>
        private Tuple<DateTime?, BOMType> ReadAs { get { return Tuple.Create(BomType == BOMType.Active ? BomDate : (DateTime?)null, BomType); } }
        private Tuple<DateTime?, BOMType> m_readAs;

        /// <summary>The root rows with their first level; with <paramref name="allLevels"/> (the tree) the whole structure.</summary>
        public void SetRootItemRevisionList(List<ItemRevision> itemRevisions, bool allLevels, bool keepCompare)
        {
            m_roots = new List<ItemUIObject>();
            foreach (ItemRevision itemRevision in itemRevisions ?? new List<ItemRevision>())
                m_roots.Add(new ItemUIObject(itemRevision, new ItemIterationDependency { ChildItemIterationID = itemRevision.IterationID, ChildItemMasterID = itemRevision.MasterID, CldHasCldren = true }, null));
            ReadRoots(allLevels);
            if (keepCompare && m_compareToItemRev != null) Compare();
            else m_compareToItemRev = null;
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.SETITEMREV) { AddedItems = new List<ItemUIObject>(m_roots) });
        }

        /// <summary>Reads the roots' first level (with <paramref name="allLevels"/> every level) as the BOM of the current date and type.</summary>
        private void ReadRoots(bool allLevels)
        {
            m_readAs = ReadAs;
            Links = new List<ItemIterationDependency>();
            foreach (ItemUIObject root in m_roots)
            {
                List<ItemIterationDependency> refDesLinks;
                CreateChildrenTree(ItemDataMgr, Mode, root, BomDate, BomType, BOMViewEditOptions.BillOfMaterial, out refDesLinks);
                if (allLevels) LoadAll(root);
            }
        }

        private void LoadAll(ItemUIObject row)
        {
            foreach (ItemUIObject child in row.GetChildren() ?? new List<ItemUIObject>())
            {
                if (child.BomRow.CldHasCldren && child.GetChildren() == null)
                {
                    List<ItemIterationDependency> refDesLinks;
                    CreateChildrenTree(ItemDataMgr, Mode, child, BomDate, BomType, BOMViewEditOptions.BillOfMaterial, out refDesLinks);
                }
                LoadAll(child);
            }
        }

        /// <summary>
        /// Reads the child rows of a row from its item's BOM: the active BOM as it stood on the date (each child the iteration
        /// current then), the primary and tip BOMs with each child's newest iteration. The links that carry reference
        /// designators come back apart.
        /// </summary>
        public void CreateChildrenTree(ItemDataMgr itemDataMgr, ComponentMode mode, ItemUIObject row, DateTime date, BOMType bomType, BOMViewEditOptions options, out List<ItemIterationDependency> refDesignatorLinks)
        {
            List<ItemIterationDependency> links = ItemServices.Instance.GetBomLinks(Connection, row.ItemRevision.ItemRevision.IterationID, bomType == BOMType.Active ? date : (DateTime?)null);
            var children = new List<ItemUIObject>();
            foreach (ItemIterationDependency link in links)
            {
                ItemRevision child = itemDataMgr.GetItemRevisionByIterationID(link.ChildItemIterationID);
                // Adding from a change order: a row starts unchecked; an item a change order holds already cannot be added.
                if (mode == ComponentMode.ADD_FROM_CO_MODE)
                    child.AddToCO = child.ControlledByChangeOrder ? ItemRevision.AddToCOTypes.Disabled : ItemRevision.AddToCOTypes.UncheckedByUser;
                children.Add(new ItemUIObject(child, link, row));
            }
            row.SetChildren(children);
            Links.AddRange(links);
            refDesignatorLinks = (options & BOMViewEditOptions.ReferenceDesignator) != 0
                ? links.Where(l => !string.IsNullOrEmpty(l.ReferenceDesignators)).ToList() : new List<ItemIterationDependency>();
        }

        public List<ItemUIObject> GetTreeData() { return m_roots; }

        /// <summary>All rows below the roots, depth first.</summary>
        private IEnumerable<ItemUIObject> AllRows(bool allLevels)
        {
            var stack = new Stack<ItemUIObject>(m_roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                ItemUIObject row = stack.Pop();
                if (!row.IsRootObject) yield return row;
                if (row.IsRootObject || allLevels)
                    foreach (ItemUIObject child in (row.GetChildren() ?? new List<ItemUIObject>()).AsEnumerable().Reverse()) stack.Push(child);
            }
        }

        /// <summary>The tree view's rows: every level is read (the first again when the BOM date or type changed).</summary>
        public void GenerateTree(bool allLevels)
        {
            if (!Equals(m_readAs, ReadAs)) ReadRoots(false);
            m_flatRows = null;
            if (allLevels) foreach (ItemUIObject root in m_roots) LoadAll(root);
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.SETITEMREV) { AddedItems = new List<ItemUIObject>(m_roots) });
        }

        /// <summary>
        /// The flat list's rows: the first level (single-level), or the parts-only list, one row per part (an item
        /// without a BOM of its own) with its quantity in the whole structure, in the order the parts are met.
        /// </summary>
        public void GenerateFlatlist()
        {
            if (!Equals(m_readAs, ReadAs)) ReadRoots(false);
            if (ShowSingleLevel)
            {
                m_flatRows = AllRows(false).ToList();
            }
            else
            {
                var parts = new List<ItemUIObject>();
                foreach (ItemUIObject root in m_roots)
                {
                    LoadAll(root);
                    AddParts(root, 1, parts);
                }
                m_flatRows = parts;
            }
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.SETITEMREV) { AddedItems = new List<ItemUIObject>(m_roots) });
        }

        private void AddParts(ItemUIObject row, double quantity, List<ItemUIObject> parts)
        {
            foreach (ItemUIObject child in row.GetChildren() ?? new List<ItemUIObject>())
            {
                if (child.DiffState == ItemUIObject.ItemUIDiffStates.DELETED) continue;
                double total = quantity * child.GetQuantity(ItemDataMgr);
                List<ItemUIObject> children = child.GetChildren();
                if (children != null && children.Count > 0)
                {
                    AddParts(child, total, parts);
                    continue;
                }
                ItemUIObject part = parts.FirstOrDefault(p => p.MasterKey == child.MasterKey && p.GetIsIncludedInBOM(ItemDataMgr) == child.GetIsIncludedInBOM(ItemDataMgr));
                if (part == null)
                {
                    ItemIterationDependency link = child.BomRow.Copy();
                    link.Quantity = 0;
                    part = new ItemUIObject(child.ItemRevision.ItemRevision, link, child.Parent) { IsTreeObject = false };
                    parts.Add(part);
                }
                part.BomRow.Quantity += total;
            }
        }

        /// <summary>
        /// The rows of the list views grouped by item number: with <paramref name="allLevels"/> every level of the tree,
        /// else the rows of the last generated flat list (the first level when none was generated).
        /// </summary>
        public Dictionary<string, List<IExplorerObject>> GetGridDataSource(bool allLevels)
        {
            var result = new Dictionary<string, List<IExplorerObject>>();
            foreach (ItemUIObject row in (allLevels || m_flatRows == null ? AllRows(allLevels) : m_flatRows))
            {
                List<IExplorerObject> group;
                if (!result.TryGetValue(row.Name, out group)) result[row.Name] = group = new List<IExplorerObject>();
                group.Add(row);
            }
            return result;
        }

        /// <summary>The first level as item revisions with their usages.</summary>
        public List<ItemRevisionAndUsage> GetChildItemRevsAndUsages()
        {
            return m_roots.SelectMany(r => r.GetChildren() ?? new List<ItemUIObject>())
                .Select(c => new ItemRevisionAndUsage { ItemRevision = c.ItemRevision.ItemRevision, Link = c.BomRow }).ToList();
        }

        public void GetItemCounts(bool tree, out int gridRowCount, out int filteredCount, out int treeRowCount)
        {
            treeRowCount = AllRows(true).Count();
            gridRowCount = GetGridDataSource(tree).Count;
            filteredCount = AllRows(tree).Count(r => !r.GetIsIncludedInBOM(ItemDataMgr));
        }

        #region Compare

        public ItemRevision GetCompareToItemRev() { return m_compareToItemRev; }
        public List<ItemUIObject> DiffRowList { get { return m_diffRowList; } set { m_diffRowList = value; } }
        public List<string> DiffItemNumList { get { return m_diffRowList.Select(r => r.Name).ToList(); } }

        /// <summary>Compares the shown BOM with the BOM of another revision (null ends the comparison).</summary>
        public void SetCompareToItemRev(ItemRevision itemRev, DateTime date, BOMType bomType, List<long> visibleProperties, bool allLevels)
        {
            m_compareToItemRev = itemRev;
            Compare();
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.SETCOMPARETO) { ModifiedItems = new List<ItemUIObject>(m_diffRowList) });
        }

        /// <summary>
        /// Marks each first-level row added, changed (quantity, position or inclusion) or unchanged against the compared
        /// BOM, and adds a removed row for each item only the compared BOM has. The changed rows, in order, are the diff list.
        /// </summary>
        private void Compare()
        {
            m_diffRowList = new List<ItemUIObject>();
            foreach (ItemUIObject root in m_roots)
            {
                List<ItemUIObject> children = (root.GetChildren() ?? new List<ItemUIObject>()).Where(c => c.DiffState != ItemUIObject.ItemUIDiffStates.DELETED).ToList();
                foreach (ItemUIObject c in children) { c.DiffState = ItemUIObject.ItemUIDiffStates.NOCHANGE; c.DiffIndex = -1; c.CompareToBomRow = null; }
                if (m_compareToItemRev != null)
                {
                    List<ItemIterationDependency> other = ItemServices.Instance.GetBomLinks(Connection, m_compareToItemRev.IterationID);
                    foreach (ItemUIObject c in children)
                    {
                        ItemIterationDependency match = other.FirstOrDefault(l => l.ChildItemMasterID == c.BomRow.ChildItemMasterID);
                        c.CompareToBomRow = match;
                        if (match == null) c.DiffState = ItemUIObject.ItemUIDiffStates.ADDED;
                        else if (match.Quantity != c.BomRow.Quantity || match.PositionNumber != c.BomRow.PositionNumber || match.IsIncluded != c.BomRow.IsIncluded)
                            c.DiffState = ItemUIObject.ItemUIDiffStates.PROPCHANGED;
                    }
                    foreach (ItemIterationDependency removed in other.Where(l => !children.Any(c => c.BomRow.ChildItemMasterID == l.ChildItemMasterID)))
                    {
                        var row = new ItemUIObject(ItemDataMgr.GetItemRevisionByIterationID(removed.ChildItemIterationID), removed, root) { DiffState = ItemUIObject.ItemUIDiffStates.DELETED, CompareToBomRow = removed };
                        children.Add(row);
                    }
                }
                root.SetChildren(children);
                foreach (ItemUIObject c in children.Where(c => c.DiffState != ItemUIObject.ItemUIDiffStates.NOCHANGE))
                {
                    c.DiffIndex = m_diffRowList.Count;
                    m_diffRowList.Add(c);
                }
            }
        }

        #endregion

        #region Edits

        /// <summary>Reserves the item of a row for editing; false when it is reserved already (nothing to undo later).</summary>
        public bool ReserveItemUIObj(ItemUIObject row, bool showError, bool reserveForEdit)
        {
            if (row == null || !row.IsItemRevision) return false;
            if (ItemDataMgr.IsReserved(row.ItemRevision.ItemRevision)) return false;
            ItemDataMgr.Reserve(row.ItemRevision.ItemRevision);
            return true;
        }

        /// <summary>Reserves the parent of a row, whose BOM holds the row's link.</summary>
        public bool ReserveParentUIObj(ref ItemUIObject row, bool showError)
        {
            return row != null && row.Parent != null && ReserveItemUIObj(row.Parent, showError, true);
        }

        public void SetQuantity(List<ItemUIObject> rows, double quantity)
        {
            if (quantity < 0) throw new ArgumentOutOfRangeException("quantity", quantity, "A BOM quantity cannot be negative.");
            foreach (ItemUIObject row in rows) row.BomRow.Quantity = quantity;
            Save(rows.Select(r => r.Parent));
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.CHANGEQTY) { AddedItems = new List<ItemUIObject>(rows) });
        }

        public void SetPositionNumber(ItemUIObject row, string positionNumber)
        {
            row.BomRow.PositionNumber = positionNumber;
            Save(new[] { row.Parent });
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.CHANGEPOSITIONNUMBER) { AddedItems = new List<ItemUIObject> { row } });
        }

        public void SetPropertyValue(ItemUIObject row, PropertyValue propertyValue, bool autoCheckedOut)
        {
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.CHANGEPROPERTYVALUE) { ModifiedItems = new List<ItemUIObject> { row }, PropertyValue = propertyValue });
        }

        /// <summary>Moves a row to a 1-based place among its siblings and numbers the siblings' order again.</summary>
        public void SetBOMOrder(ItemUIObject row, bool isDrop, int newOrder, bool autoCheckedOut)
        {
            List<ItemUIObject> siblings = row.Parent.GetChildren();
            siblings.Remove(row);
            siblings.Insert(Math.Max(0, Math.Min(siblings.Count, newOrder - 1)), row);
            for (int i = 0; i < siblings.Count; i++) siblings[i].BomRow.BOMOrder = i + 1;
            Save(new[] { row.Parent });
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.CHANGEBOMORDER) { ModifiedItems = new List<ItemUIObject> { row.Parent }, AddedItems = new List<ItemUIObject>(siblings) });
        }

        /// <summary>Adds items to the BOM of an item row (a paste): one new row each, quantity 1, after the last row, with the next position number.</summary>
        public void AddItems(IExplorerObject parentObject, IEnumerable<ItemRevision> items)
        {
            ItemUIObject parent = parentObject as ItemUIObject;
            if (parent == null || !parent.IsItemRevision) return;
            if (parent.GetChildren() == null)
            {
                List<ItemIterationDependency> refDesLinks;
                CreateChildrenTree(ItemDataMgr, Mode, parent, BomDate, BomType, BOMViewEditOptions.BillOfMaterial, out refDesLinks);
            }
            List<ItemUIObject> children = parent.GetChildren();
            var added = new List<ItemUIObject>();
            foreach (ItemRevision item in items)
            {
                int position = children.Select(c => { int p; return int.TryParse(c.BomRow.PositionNumber, out p) ? p : 0; }).DefaultIfEmpty(0).Max() + 1;
                var link = new ItemIterationDependency
                {
                    ChildItemMasterID = item.MasterID, ChildItemIterationID = item.IterationID, BOMOrder = children.Count + 1, PositionNumber = position.ToString(),
                    CldHasCldren = ItemServices.Instance.GetBomLinks(Connection, item.IterationID).Count > 0
                };
                var row = new ItemUIObject(item, link, parent);
                children.Add(row);
                added.Add(row);
            }
            try { Save(new[] { parent }); }
            catch { children.RemoveAll(added.Contains); throw; }
            Links.AddRange(added.Select(r => r.BomRow));
            if (Parent != null) Parent.AddTreeRows(parent, added);
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.ADDITEM) { ModifiedItems = new List<ItemUIObject> { parent }, AddedItems = added });
        }

        /// <summary>Includes or excludes the selected rows from the BOM.</summary>
        public void SetIncluded(ExplorerSelectionSet selection, bool included)
        {
            List<ItemUIObject> rows = selection.Objects.OfType<ItemUIObject>().Where(r => !r.IsRootObject).ToList();
            var failures = new Dictionary<ItemUIObject, Exception>();
            foreach (IGrouping<ItemUIObject, ItemUIObject> byParent in rows.GroupBy(r => r.Parent))
            {
                var before = byParent.ToDictionary(r => r, r => r.BomRow.IsIncluded);
                foreach (ItemUIObject row in byParent) row.BomRow.IsIncluded = included;
                try { Save(new[] { byParent.Key }); }
                catch (Exception ex)
                {
                    foreach (ItemUIObject row in byParent) { row.BomRow.IsIncluded = before[row]; failures[row] = ex; }
                }
            }
            if (failures.Count > 0) throw new ItemUIObjectToMultiSelectionOperationFailuresException(failures);
            Raise(new DataChangedEventArgs(DataChangedEventArgs.DataChangedType.CHANGEINCLUDED) { AddedItems = rows });
        }

        /// <summary>Writes the BOM of each parent row back to the item service.</summary>
        private void Save(IEnumerable<ItemUIObject> parents)
        {
            foreach (ItemUIObject parent in parents.Where(p => p != null).Distinct())
                ItemServices.Instance.SaveBomLinks(Connection, parent.ItemRevision.ItemRevision.IterationID,
                    parent.GetChildren().Where(c => c.DiffState != ItemUIObject.ItemUIDiffStates.DELETED).Select(c => c.BomRow));
        }

        #endregion

        private void Raise(DataChangedEventArgs e)
        {
            if (DataChangedListener != null) DataChangedListener(this, e);
        }
    }

    /// <summary>An operation on several BOM rows failed for some of them.</summary>
    public class ItemUIObjectToMultiSelectionOperationFailuresException : Exception
    {
        public ItemUIObjectToMultiSelectionOperationFailuresException(Dictionary<ItemUIObject, Exception> failures)
            : base(string.Join("\n", failures.Values.Select(e => e.Message))) { ExceptionsDictionary = failures; }
        /// <summary>The error of each row that failed.</summary>
        public Dictionary<ItemUIObject, Exception> ExceptionsDictionary { get; private set; }
    }
}
