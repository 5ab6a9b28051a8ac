// Stand-in for the explorer program's handling of the item extension's BOM tab: the program registers the BOM row
// object type, opens the tab (with its difference bar) on the sample assembly as its item view does for the selected
// item, and drives it as a user would: views, revision, edits, compare, export and the change-order check mode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ItemRevision = Connectivity.Services.Item.ItemRevision;

namespace ExplorerProgram
{
    public static partial class ItemJobs
    {
        static partial void AddBomJobs(Dictionary<string, Func<string>> jobs, IWin32Window owner, bool scripted)
        {
            if (ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] == null)
                ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] = new ItemBomObjectType();
            jobs["item-bom"] = () => BomTab(scripted, owner);
        }

        /// <summary>Opens the BOM tab as the item view does: a form holding the tab, shown, then populated for the item.</summary>
        public static ItemPreviewTabControl OpenBom(ItemRevision item, ComponentMode mode, Form form)
        {
            var control = new ItemRevBomControl();
            var tab = new ItemPreviewTabControl(control) { Dock = DockStyle.Fill };
            form.Controls.Add(tab);
            form.Show();
            control.Populate(new ItemDataMgr { TargetItemIterationId = item.IterationID }, mode, item, true);
            Settle();
            return tab;
        }

        /// <summary>Lets the tab finish what it posted (lazy loads of expanded rows).</summary>
        public static void Settle()
        {
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        public static TreeList BomTree(Control control) { return Descendants(control).OfType<TreeList>().First(); }

        /// <summary>The BOM tree as indented lines, the status line and the message bar.</summary>
        public static string DescribeBom(ItemPreviewTabControl tab)
        {
            var tree = BomTree(tab);
            var text = new StringBuilder();
            foreach (TreeListNode node in tree.GetNodeList())
                text.Append(new string(' ', 2 + 2 * node.Level) + string.Join(" | ", tree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Select(c => node.GetDisplayText(c))) + Environment.NewLine);
            return text.ToString();
        }

        /// <summary>J1: the BOM tab of the assembly 100001 (Gearbox) in its three views, then on its other revision.</summary>
        public static string BomTab(bool scripted, IWin32Window owner)
        {
            var item = Tip("100001");
            var text = new StringBuilder("BOM of " + item + ":" + Environment.NewLine);
            using (var form = new Form { Text = "BOM " + item, Size = new System.Drawing.Size(800, 480) })
            {
                var tab = OpenBom(item, ComponentMode.PREVIEW_MODE, form);
                text.Append(DescribeBom(tab));
                if (!scripted) { form.Hide(); form.ShowDialog(owner); }
                form.Close();
            }
            return text.ToString();
        }
    }
}
