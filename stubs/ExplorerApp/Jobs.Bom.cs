// Stand-in for the explorer program's handling of the item extension's BOM tab: the program registers the BOM row
// object type, opens the tab (with its difference bar) on the sample assembly as its item view does for the selected
// item, and drives it as a user would: views, revision, cell edits, compare, export and the change-order check mode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using BOMType = Connectivity.Services.Item.BOMLinkAndRevisions.BOMType;
using ItemRevision = Connectivity.Services.Item.ItemRevision;

namespace ExplorerProgram
{
    public static partial class ItemJobs
    {
        static partial void AddBomJobs(Dictionary<string, Func<string>> jobs, IWin32Window owner, bool scripted)
        {
            if (ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] == null)
                ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] = new ItemBomObjectType();
            jobs["item-bom"] = () => InBomForm("BOM", scripted, owner, BomViews);
            jobs["item-bom-edit"] = () => InBomForm("BOM editing", scripted, owner, BomEdit);
            jobs["item-bom-compare"] = () => InBomForm("BOM compare", scripted, owner, BomCompare);
            jobs["item-bom-export"] = () => InBomForm("BOM export", scripted, owner, BomExport);
            jobs["item-bom-add-from-co"] = () => InBomForm("Add from change order", scripted, owner, BomAddFromChangeOrder);
            jobs["item-bom-paste"] = () => InBomForm("BOM paste", scripted, owner, BomPaste);
        }

        /// <summary>Runs a BOM job in a window of its own: shown and closed again in a scripted run, else left open for the user.</summary>
        static string InBomForm(string title, bool scripted, IWin32Window owner, Func<Form, string> job)
        {
            using (var form = new Form { Text = title, Size = new System.Drawing.Size(820, 480) })
            {
                string result = job(form);
                if (!scripted) { form.Hide(); form.ShowDialog(owner); }
                form.Close();
                return result;
            }
        }

        /// <summary>Opens the BOM tab as the item view does: the tab in the window, shown, then populated for the item.</summary>
        public static ItemPreviewTabControl OpenBom(ItemRevision item, ComponentMode mode, Form form)
        {
            var control = new ItemRevBomControl { DisplayStatus = true };
            var tab = new ItemPreviewTabControl(control) { Dock = DockStyle.Fill };
            form.Controls.Add(tab);
            form.Show();
            control.Populate(new ItemDataMgr { TargetItemIterationId = item.IterationID }, mode, item, true);
            Settle();
            return tab;
        }

        /// <summary>Lets the tab finish what it posted (the lazy loads of expanded rows).</summary>
        public static void Settle()
        {
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        public static TreeList BomTree(Control control) { return Descendants(control).OfType<TreeList>().First(); }

        /// <summary>Expands every row as a user would, a level at a time, letting each lazy load finish.</summary>
        public static void ExpandAll(ItemPreviewTabControl tab)
        {
            var tree = BomTree(tab);
            for (int pass = 0; pass < 5; pass++)
            {
                foreach (TreeListNode node in tree.GetNodeList()) if (!node.Expanded && node.HasChildren) node.Expanded = true;
                Settle();
            }
        }

        /// <summary>The row of an item number in the tree.</summary>
        public static TreeListNode BomRow(ItemPreviewTabControl tab, string number)
        {
            return BomTree(tab).GetNodeList().First(n => n.Tag is ItemUIObject row && row.Name == number && n.Level == 1);
        }

        /// <summary>Types a value into a cell of the tree, as the in-place editor does.</summary>
        public static void EditBomCell(ItemPreviewTabControl tab, TreeListNode node, string fieldName, object value)
        {
            var tree = BomTree(tab);
            tree.EditCell(node, tree.Columns[fieldName], value);
            Settle();
        }

        /// <summary>Clicks a cell of the tree as the mouse does (down, then up, on the column's text in the row).</summary>
        public static void ClickBomCell(ItemPreviewTabControl tab, TreeListNode node, string fieldName)
        {
            var tree = BomTree(tab);
            var view = tree.Controls.OfType<TreeView>().Single();
            var bounds = FindViewNode(view.Nodes, node).Bounds;
            int y = bounds.Top + bounds.Height / 2;
            int x = Enumerable.Range(bounds.Left, bounds.Width).First(i => tree.CalcHitInfo(new System.Drawing.Point(i, y)).Column?.FieldName == fieldName);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            Settle();
        }

        static TreeNode FindViewNode(TreeNodeCollection nodes, TreeListNode node)
        {
            foreach (TreeNode n in nodes) { if (n.Tag == node) return n; var found = FindViewNode(n.Nodes, node); if (found != null) return found; }
            return null;
        }

        /// <summary>Picks an entry of one of the tab's choosers (revision, structure view, row filter).</summary>
        public static void Choose(ItemPreviewTabControl tab, string comboName, int index)
        {
            var field = typeof(ItemRevBomControl).GetField(comboName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var combo = field.GetValue(tab.BomControl);
            if (combo is ImageComboBoxEdit images) images.SelectedIndex = index;
            else ((ItemRevisionSelectionDropDownControl)combo).SelectDataSourceByIndex(index);
            Settle();
        }

        /// <summary>A row is shown when every row above it is expanded.</summary>
        static bool Shown(TreeListNode node) { return node.ParentNode == null || (node.ParentNode.Expanded && Shown(node.ParentNode)); }

        /// <summary>The shown view: the tree as indented lines, or the grid's rows as it shows them; then the status line and the warning bar.</summary>
        public static string DescribeBom(ItemPreviewTabControl tab)
        {
            var text = new StringBuilder();
            var tree = BomTree(tab);
            var grid = Descendants(tab).OfType<DevExpress.XtraGrid.GridControl>().First();
            if (tree.Visible)
            {
                text.Append("  " + string.Join(" | ", tree.Columns.Cast<TreeListColumn>().Select(c => c.Caption)) + Environment.NewLine);
                foreach (TreeListNode node in tree.GetNodeList().Where(n => Shown(n)))
                    text.Append(new string(' ', 2 + 2 * node.Level) + (tree.OptionsView.ShowCheckBoxes ? (node.Checked ? "[x] " : "[ ] ") : "")
                        + string.Join(" | ", tree.Columns.Cast<TreeListColumn>().Select(c => node.GetDisplayText(c))) + Environment.NewLine);
            }
            else
            {
                var shown = grid.Controls.OfType<DataGridView>().Single();
                text.Append("  " + string.Join(" | ", shown.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)) + Environment.NewLine);
                foreach (DataGridViewRow row in shown.Rows) text.Append("  " + string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Select(c => c.Value)) + Environment.NewLine);
            }
            var status = Descendants(tab).OfType<Label>().FirstOrDefault(l => l.Name == "m_statusLabel");
            if (status != null && status.Text.Length > 0) text.Append("  status: " + status.Text + Environment.NewLine);
            if (tab.PopupMsgVisible) text.Append("  warning: " + Resource.IDS_CLOAKED_ROWS_WARNING + Environment.NewLine);
            return text.ToString();
        }

        /// <summary>The BOM of the assembly 100001 (Gearbox, revision B): multi-level tree, single-level and parts-only lists; then revision A.</summary>
        public static string BomViews(Form form)
        {
            var item = Tip("100001");
            var tab = OpenBom(item, ComponentMode.PREVIEW_MODE, form);
            ExpandAll(tab);
            var text = new StringBuilder("BOM of " + item + ", multi-level:" + Environment.NewLine + DescribeBom(tab));
            Choose(tab, "m_structureComboBox", 1);
            text.Append("single-level:" + Environment.NewLine + DescribeBom(tab));
            Choose(tab, "m_structureComboBox", 2);
            text.Append("parts only:" + Environment.NewLine + DescribeBom(tab));
            Choose(tab, "m_structureComboBox", 0);
            Choose(tab, "m_itemRevisionSelectionDropDownControl", 1);
            ExpandAll(tab);
            text.Append("revision A:" + Environment.NewLine + DescribeBom(tab));
            return text.ToString();
        }

        /// <summary>
        /// Edits the BOM of 100001 revision B: the shaft's quantity to 5 and position to 7, the bracket dragged onto the
        /// shaft's place (refused until the rows are sorted by BOM order), the bracket excluded by a click on its Included cell,
        /// then a weight of -2 for the shaft (refused by the category's rule) and a quantity of "x" (refused); the saved BOM.
        /// </summary>
        public static string BomEdit(Form form)
        {
            var item = Tip("100001");
            var tab = OpenBom(item, ComponentMode.EDIT_MODE, form);
            ExpandAll(tab);
            var shaft = BomRow(tab, "100003");
            EditBomCell(tab, shaft, "ItemQty_BomRow", "5");
            EditBomCell(tab, BomRow(tab, "100003"), "PositionNumber_BomRow", "7");
            // Reordering by drag and drop needs the rows sorted by their BOM order: first refused, then done.
            var tree = BomTree(tab);
            tree.DropNode(BomRow(tab, "100002"), BomRow(tab, "100003"));
            Settle();
            var reorderRefused = Autodesk.DataManagement.Client.Framework.Forms.Library.Shown.LastOrDefault();
            tree.Columns["ItemBomOrder_BomRow"].SortOrder = SortOrder.Ascending;
            tree.DropNode(BomRow(tab, "100002"), BomRow(tab, "100003"));
            Settle();
            ClickBomCell(tab, BomRow(tab, "100002"), "ItemIncluded_BomRow");
            EditBomCell(tab, BomRow(tab, "100003"), "Weight", "-2");
            var refused = BomTree(tab).EditorErrorText;
            EditBomCell(tab, BomRow(tab, "100003"), "ItemQty_BomRow", "x");
            refused += Environment.NewLine + "refused: " + BomTree(tab).EditorErrorText;
            var text = new StringBuilder("Edited BOM of " + item + ":" + Environment.NewLine + DescribeBom(tab));
            text.Append("refused: " + reorderRefused + Environment.NewLine);
            text.Append("refused: " + refused + Environment.NewLine);
            text.Append("saved: " + string.Join(", ", Connectivity.Services.Item.ItemServices.Instance.GetBomLinks(null, item.IterationID)
                .Select(l => l.BOMOrder + ". " + ServerStore.Current.ItemRevisions.First(r => r.IterationID == l.ChildItemIterationID).Number + " x" + l.Quantity + " pos " + l.PositionNumber + (l.IsIncluded ? "" : " excluded"))));
            return text.ToString();
        }

        /// <summary>The program's Paste command on the BOM tab: offered when the tab allows it, done by the tab's paste handler into its BOM.</summary>
        public static bool PasteIntoBom(ItemRevBomControl control)
        {
            if (!control.IsEnabled(CommandProviderSet.ProviderType.CurrentPosition) || !control.AllowDropOrPaste(false)) return false;
            ((ItemPasteHandler)control.CommandProviders.PasteProvider.PasteHandler).Paste(control.BomEditor);
            Settle();
            return true;
        }

        /// <summary>The bracket's row copied and pasted onto the shaft of 100001 revision B; then the gearbox pasted there (refused: circular).</summary>
        public static string BomPaste(Form form)
        {
            var item = Tip("100001");
            var tab = OpenBom(item, ComponentMode.EDIT_MODE, form);
            ExpandAll(tab);
            var bracket = (ItemUIObject)BomRow(tab, "100002").Tag;
            ItemPasteHandler.Clipboard.Clear();
            ItemPasteHandler.Clipboard.Add(bracket.ItemRevision.ItemRevision);
            ClickBomCell(tab, BomRow(tab, "100003"), "Number");
            bool pasted = PasteIntoBom(tab.BomControl);
            var focused = (ItemUIObject)BomTree(tab).FocusedNode.Tag;
            var text = new StringBuilder("Pasted " + bracket.Name + " onto 100003: " + pasted + ", focused row " + focused.Name + " under " + focused.Parent.Name + Environment.NewLine + DescribeBom(tab));
            ItemPasteHandler.Clipboard.Clear();
            ItemPasteHandler.Clipboard.Add(item);
            ClickBomCell(tab, BomRow(tab, "100003"), "Number");
            PasteIntoBom(tab.BomControl);
            text.Append("refused: " + Autodesk.DataManagement.Client.Framework.Forms.Library.Shown.LastOrDefault() + Environment.NewLine);
            var shaft = ServerStore.Current.ItemRevisions.First(r => r.Number == "100003");
            text.Append("saved BOM of 100003: " + string.Join(", ", Connectivity.Services.Item.ItemServices.Instance.GetBomLinks(null, shaft.IterationID)
                .Select(l => l.BOMOrder + ". " + ServerStore.Current.ItemRevisions.First(r => r.IterationID == l.ChildItemIterationID).Number + " x" + l.Quantity + " pos " + l.PositionNumber)));
            return text.ToString();
        }

        /// <summary>Compares 100001 revision B with revision A and steps through the differences with the difference bar.</summary>
        public static string BomCompare(Form form)
        {
            var item = Tip("100001");
            var revA = ServerStore.Current.ItemRevisions.First(r => r.Number == "100001" && r.RevisionLabel == "A");
            var tab = OpenBom(item, ComponentMode.PREVIEW_MODE, form);
            tab.BomDiffNavigator.BaseItemRevision = item;
            tab.BomDiffNavigator.SetCompareToItemRev(revA);
            tab.SetBomDiffNavVisibility(true);
            tab.BomControl.SetCompareToItemRev(revA, revA.CreateDate, BOMType.Active);
            Settle();
            ExpandAll(tab);
            var text = new StringBuilder("Compare " + item + " with " + revA + ":" + Environment.NewLine + DescribeBom(tab));
            var buttons = Descendants(tab.BomDiffNavigator).OfType<SimpleButton>().ToList();
            var labels = Descendants(tab.BomDiffNavigator).OfType<LabelControl>().ToList();
            foreach (var name in new[] { "m_btnFirst", "m_btnNext", "m_btnNext", "m_btnPrev" })
            {
                var button = buttons.First(b => b.Name == name);
                if (!button.Enabled) { text.Append("  " + name + ": disabled" + Environment.NewLine); continue; }
                button.PerformClick();
                Settle();
                var focused = BomTree(tab).FocusedNode?.Tag as ItemUIObject;
                text.Append("  " + name + ": " + string.Join(" ", labels.Select(l => l.Text).Where(t => t.Length > 0)) + " (row " + focused?.Name + " " + focused?.DiffState + ")" + Environment.NewLine);
            }
            return text.ToString();
        }

        /// <summary>Exports the multi-level BOM of 100001 revision B: rows with the level number first, and each row's indent.</summary>
        public static string BomExport(Form form)
        {
            var item = Tip("100001");
            var tab = OpenBom(item, ComponentMode.PREVIEW_MODE, form);
            ExpandAll(tab);
            string[,] data = tab.BomControl.DataArray;
            int[] indents = tab.BomControl.IndentionList;
            var text = new StringBuilder("Export of " + item + ":" + Environment.NewLine);
            for (int r = 0; r < data.GetLength(0); r++)
                text.Append("  " + new string(' ', 2 * indents[r]) + string.Join("\t", Enumerable.Range(0, data.GetLength(1)).Select(c => data[r, c])) + Environment.NewLine);
            return text.ToString();
        }

        /// <summary>The BOM as the change order's add-items dialog shows it: check boxes; the shaft checked, the bracket (held by a change order) stays out.</summary>
        public static string BomAddFromChangeOrder(Form form)
        {
            var item = Tip("100001");
            var tab = OpenBom(item, ComponentMode.ADD_FROM_CO_MODE, form);
            BomTree(tab).Nodes[0].Expanded = true;
            Settle();
            var rows = BomTree(tab).GetNodeList().Select(n => n.Tag).OfType<ItemUIObject>().Where(r => !r.IsRootObject).ToList();
            var changed = rows.Where(r => tab.BomControl.ChangeItemUIObjectCheckState(r, ItemRevision.AddToCOTypes.CheckedByUser) && r.Name == "100003").ToList();
            foreach (var r in rows.Where(r => r.Name != "100003")) tab.BomControl.ChangeItemUIObjectCheckState(r, ItemRevision.AddToCOTypes.UncheckedByUser);
            tab.BomControl.UpdateDataSourceAfterChangeCheckType(rows.Cast<IExplorerObject>().ToList());
            Settle();
            bool hasChecked = false, hasUnchecked = false;
            foreach (var r in rows) tab.BomControl.QueryItemUIObjectCheckState(r, ref hasChecked, ref hasUnchecked);
            return "Add from change order, BOM of " + item + ":" + Environment.NewLine + DescribeBom(tab)
                + "  checked: " + string.Join(", ", rows.Where(r => r.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.CheckedByUser).Select(r => r.Name))
                + "; cannot be added: " + string.Join(", ", rows.Where(r => r.ItemRevision.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.Disabled).Select(r => r.Name))
                + "; any checked " + hasChecked + ", any unchecked " + hasUnchecked;
        }
    }
}
