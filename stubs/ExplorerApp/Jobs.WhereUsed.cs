// Stand-in for the explorer program's handling of the item extension's where-used tab: the program registers the
// item object type's properties, opens the tab on a sample part as its item view does for the selected item, and
// tells the tree; then it opens the tab as the change order's add-parents dialog does and checks a parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ItemRevision = Connectivity.Services.Item.ItemRevision;

namespace ExplorerProgram
{
    public static partial class ItemJobs
    {
        static partial void AddWhereUsedJobs(Dictionary<string, Func<string>> jobs, IWin32Window owner, bool scripted)
        {
            if (ExplorerApp.PropertyManager.GetProviderCache(typeof(ItemRevisionExplorerObject)) == null)
                ExplorerApp.PropertyManager.Register(typeof(ItemRevisionExplorerObject), new ItemRevisionObjectTypePropertyProvider());
            jobs["item-where-used"] = () => WhereUsed(scripted, owner);
        }

        /// <summary>The where-used tab of the part 100002 (Bracket): its parents up the BOM, then the same in add-from-change-order mode with one parent checked.</summary>
        public static string WhereUsed(bool scripted, IWin32Window owner)
        {
            ItemRevision part = Tip("100002");
            var text = new StringBuilder("Where used " + part + ":" + Environment.NewLine);
            using (var form = new Form { Text = "Where used " + part, Size = new System.Drawing.Size(600, 400) })
            {
                var control = OpenWhereUsed(part, ComponentMode.PREVIEW_MODE, false);
                form.Controls.Add(control);
                text.Append(DescribeWhereUsed(control));
                if (scripted) { form.Show(); form.Close(); } else form.ShowDialog(owner);
                control.Deactivate();
            }
            using (var control = OpenWhereUsed(part, ComponentMode.ADD_FROM_CO_MODE, true))
            {
                var gearbox = TreeOf(control).GetNodeList().Select(n => (IExplorerObject)n.Tag).First(o => o.Label == "100001");
                control.ChangeItemRevExplorerObjectCheckState(gearbox, ItemRevision.AddToCOTypes.SELECT);
                control.UpdateDataSourceAfterChangeCheckType();
                bool hasChecked = false, hasUnchecked = false;
                foreach (TreeListNode node in TreeOf(control).GetNodeList())
                    control.QueryItemRevExplorerObjectCheckState((IExplorerObject)node.Tag, ref hasChecked, ref hasUnchecked);
                text.Append("Add parents to a change order, 100001 checked:" + Environment.NewLine + DescribeWhereUsed(control));
                text.Append("checked rows: " + hasChecked + ", unchecked rows: " + hasUnchecked);
                control.Deactivate();
            }
            return text.ToString();
        }

        /// <summary>Opens the tab as the item view does: the data model targets the item, then mode, revision list and tree.</summary>
        static ItemRevWhereUsedControl OpenWhereUsed(ItemRevision item, ComponentMode mode, bool inDialog)
        {
            var control = new ItemRevWhereUsedControl { Dock = DockStyle.Fill, IsInDialog = inDialog };
            control.ExplorerDataModel = new ItemDataMgr { TargetItemIterationId = item.IterationID };
            control.Mode = mode;
            control.PopulateItemRevDropDown(item);
            control.Repopulate(true);
            return control;
        }

        static TreeList TreeOf(Control control) { return Descendants(control).OfType<TreeList>().First(); }

        static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child)) yield return grandChild;
            }
        }

        /// <summary>The tree as indented lines (check boxes shown as [x] or [ ]) and the parent counts.</summary>
        static string DescribeWhereUsed(ItemRevWhereUsedControl control)
        {
            var tree = TreeOf(control);
            var text = new StringBuilder();
            foreach (TreeListNode node in tree.GetNodeList())
            {
                string check = tree.OptionsView.ShowCheckBoxes ? (node.Checked ? "[x] " : "[ ] ") : "";
                text.Append(new string(' ', 2 + 2 * node.Level) + check + string.Join(" | ", tree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Select(c => node.GetDisplayText(c))) + Environment.NewLine);
            }
            text.Append("  " + Descendants(control).OfType<WhereUsedInfoControl>().First().InfoText + Environment.NewLine);
            return text.ToString();
        }
    }
}
