using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// What the BOM control reports to the data manager when it reads the switch occurrences again: the items shown,
    /// the structure, BOM type and date of the shown BOM.
    /// </summary>
    public partial class ItemRevBomControl
    {
        /// <summary>The masters of the shown root items.</summary>
        public List<long> ReportingItemMasterIds
        {
            get { return m_bomUIMgr == null ? new List<long>() : m_bomUIMgr.GetTreeData().Select(r => r.MasterKey).ToList(); }
        }

        public BomReportingBehavior ReportingBehavior
        {
            get { return CompareMode ? BomReportingBehavior.Compare : BomReportingBehavior.Show; }
        }

        public BomStructureDefinition BomStructureContext { get { return m_itemDataMgr == null ? null : m_itemDataMgr.BomStructureDef; } }
        public BOMLinkAndRevisions.BOMType ReportingBomType { get { return CurrentlySelectedBOMType; } }
        public DateTime ReportingDateContext { get { return CurrentlySelectedBOMDate; } }

        /// <summary>The as-built structure view; the views of this control are design views.</summary>
        protected class AsBuiltView : TreeBomView
        {
            public AsBuiltView(ItemRevBomControl control) : base(control) { }
        }
    }
}
