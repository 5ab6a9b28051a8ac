using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Application.VaultBase;
using Connectivity.Services.Item;
using DevExpress.XtraEditors;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The revision drop-down of the BOM and where-used tabs: one row per revision of the shown item, newest first.
    /// The first row is the tip (the newest iteration).
    /// </summary>
    public partial class ItemRevisionSelectionDropDownControl : ItemRevisionGridDropDownControl<ItemRevisionSelectionDropDownControl.IDataRow>
    {
        public interface IDataRow
        {
            string Revision { get; }
        }

        /// <summary>A revision row: the revision and the date it took effect.</summary>
        public class RevisionDataRow : IDataRow
        {
            public RevisionDataRow(BOMEffectiveRevision effectiveRevision, bool isTip)
            {
                EffectiveRevision = effectiveRevision;
                IsTip = isTip;
            }
            public BOMEffectiveRevision EffectiveRevision { get; private set; }
            public bool IsTip { get; private set; }
            public string Revision { get { return EffectiveRevision.RevisionDisplay; } }
            public override string ToString() { return Revision + " (" + EffectiveRevision.EffectiveDate.ToShortDateString() + ")"; }
        }

        private ItemRevision m_itemRevision;

        /// <summary>Setting the item lists its revisions.</summary>
        public ItemRevision ItemRevision
        {
            get { return m_itemRevision; }
            set
            {
                m_itemRevision = value;
                if (value == null)
                {
                    DataSource = null;
                    return;
                }
                List<BOMEffectiveRevision> revisions = ItemServices.Instance.GetEffectiveRevisions(ConnectionManager.Instance.Connection, value.MasterID);
                DataSource = revisions.Select((r, i) => (IDataRow)new RevisionDataRow(r, i == 0)).ToList();
            }
        }

        /// <summary>The effective revision, the item revision and whether it is the tip, of a row; nulls for none.</summary>
        public static void GetDataRowInfo(IDataRow dataRow, ItemDataMgr itemDataMgr, out BOMEffectiveRevision bomEffectiveRevision,
            out ItemRevision itemRevision, out bool isTip)
        {
            bomEffectiveRevision = null;
            itemRevision = null;
            isTip = false;
            RevisionDataRow row = dataRow as RevisionDataRow;
            if (row == null) return;
            bomEffectiveRevision = row.EffectiveRevision;
            itemRevision = itemDataMgr.GetItemRevisionByIterationID(row.EffectiveRevision.ItemIterationId);
            isTip = row.IsTip;
        }
    }
}
