/*
 * UI-level tests of the item BOM tab. A Bom fixture resets the server store and registers the BOM
 * object type. It hosts an ItemRevBomControl in an ItemPreviewTabControl on a shown form,
 * populates it for an item iteration and expands the tree. Tests drive the real controls through
 * combo indexes, cell edits, node drops, reflected mouse handlers and navigator buttons, calling
 * Settle after each step so deferred updates land before asserting. Results are read both from the
 * screen (tree-view rows, grid rows, editor error text) and from the BOM links saved in the server
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using Connectivity.Services.Item;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Tests.Item
{
    /// <summary>J1–J5: the BOM tab on the sample assembly 100001 (revision B: Shaft x3 holding Bracket x4, Bracket x2 and the
    /// cloaked Housing; revision A: Shaft x2 and Housing), opened in its tab the way the explorer program does.</summary>
    [Collection("Item")]
    public class BomTests
    {
        /// <summary>
        /// Each test creates one inside a using block; Dispose closes and disposes the form so no
        /// window outlives the test.
        /// </summary>
        sealed class Bom : IDisposable
        {
            public readonly Form Form = new Form();
            public readonly ItemRevBomControl Control = new ItemRevBomControl { DisplayStatus = true };
            public readonly ItemPreviewTabControl Tab;

            public Bom(long iterationId, ComponentMode mode)
            {
                // Resetting first lets every fixture start from the same sample data, whatever
                // earlier tests saved.
                ServerStore.Reset();
                // The BOM object type is put in place for ItemUIObject before the control is built
                // and populated.
                ExplorerApp.Application.ExplorerTypeManager[typeof(ItemUIObject)] = new ItemBomObjectType();
                Tab = new ItemPreviewTabControl(Control) { Dock = DockStyle.Fill };
                Form.Controls.Add(Tab);
                Form.Show();
                var item = ItemServices.Instance.GetItemRevisionByIterationId(null, iterationId);
                Control.Populate(new ItemDataMgr { TargetItemIterationId = iterationId }, mode, item, true);
                ExpandAll();
            }

            /// <summary>
            /// Looked up on each use among all descendants of the tab; Single throws unless there
            /// is exactly one TreeList.
            /// </summary>
            public TreeList Tree { get { return All(Tab).OfType<TreeList>().Single(); } }

            /// <summary>
            /// Fifteen rounds of DoEvents with a 15 ms sleep, about 225 ms, let queued messages and
            /// timers run.
            /// </summary>
            public static void Settle() { for (int i = 0; i < 15; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(15); } }

            public void ExpandAll()
            {
                // Children of a node just expanded appear only after the next settle, so each pass
                // opens one more level; four passes cover the sample's three levels.
                for (int pass = 0; pass < 4; pass++)
                {
                    Settle();
                    foreach (TreeListNode node in Tree.GetNodeList()) if (!node.Expanded && node.HasChildren) node.Expanded = true;
                }
                Settle();
            }

            /// <summary>The shown rows (those in the tree view): number, quantity and the levels above them.</summary>
            public List<string> Rows()
            {
                // Each inner tree-view node's Tag is its TreeListNode; only item rows are kept,
                // prefixed with one dot per level, so the bracket under the shaft reads "..100002
                // x4".
                return ViewNodes(Tree.Controls.OfType<TreeView>().Single().Nodes).Select(v => (TreeListNode)v.Tag).Where(n => n.Tag is ItemUIObject)
                    .Select(n => new string('.', n.Level) + n.GetDisplayText("Number") + " x" + n.GetDisplayText("ItemQty_BomRow")).ToList();
            }

            /// <summary>
            /// Only level 1, the root's direct children, is searched, so "100002" finds the Bracket
            /// x2 row and not the bracket under the shaft.
            /// </summary>
            public TreeListNode Row(string number) { return Tree.GetNodeList().First(n => n.Tag is ItemUIObject r && r.Name == number && n.Level == 1); }

            public void Edit(TreeListNode node, string field, object value) { Tree.EditCell(node, Tree.Columns[field], value); Settle(); }

            /// <summary>Clicks a row's cell as the mouse does: down and up on the column's text in the row.</summary>
            public void Click(TreeListNode node, string field)
            {
                var view = Tree.Controls.OfType<TreeView>().Single();
                var bounds = ViewNodes(view.Nodes).Single(n => n.Tag == node).Bounds;
                int y = bounds.Top + bounds.Height / 2;
                // Scans the row's width for the first x at which hit-testing reports the wanted
                // column; First throws if the column is not within the row. The protected mouse
                // handlers are then invoked by reflection on the tree view at that point.
                int x = Enumerable.Range(bounds.Left, bounds.Width).First(i => Tree.CalcHitInfo(new System.Drawing.Point(i, y)).Column?.FieldName == field);
                foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
                Settle();
            }

            /// <summary>
            /// Depth-first, each node before its children, which is the order the rows are shown
            /// in.
            /// </summary>
            static IEnumerable<TreeNode> ViewNodes(TreeNodeCollection nodes) { return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(ViewNodes(n.Nodes))); }

            public void Choose(string comboName, int index)
            {
                // The private field is read by name. An image combo takes the index directly;
                // anything else is cast to the revision drop-down, which throws if it is neither.
                object combo = typeof(ItemRevBomControl).GetField(comboName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Control);
                if (combo is ImageComboBoxEdit images) images.SelectedIndex = index;
                else ((ItemRevisionSelectionDropDownControl)combo).SelectDataSourceByIndex(index);
                Settle();
            }

            /// <summary>The list's rows as the grid shows them: number and quantity.</summary>
            public List<string> GridRows()
            {
                // The grid is found among the tab's descendants and its rows read from the
                // DataGridView inside it.
                var shown = All(Tab).OfType<DevExpress.XtraGrid.GridControl>().Single().Controls.OfType<DataGridView>().Single();
                return shown.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Number"].Value + " x" + r.Cells["ItemQty_BomRow"].Value).ToList();
            }

            public void Dispose() { Form.Close(); Form.Dispose(); }
        }

        /// <summary>
        /// All descendants of a control, depth-first.
        /// </summary>
        static IEnumerable<Control> All(Control control) { return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }

        [Fact]
        public void BomTab_ShowsTreeSingleLevelAndPartsOnly_HidesCloakedRow_AndFollowsTheRevision()
        {
            using (var bom = new Bom(210, ComponentMode.PREVIEW_MODE))
            {
                // The cloaked Housing is absent, and the popup message is showing.
                Assert.Equal(new[] { "100001 x1", ".100003 x3", "..100002 x4", ".100002 x2" }, bom.Rows());
                Assert.True(bom.Tab.PopupMsgVisible);
                bom.Choose("m_structureComboBox", 1);
                // Index 1 is the single-level list: the tree hides and the grid shows the root's
                // direct children.
                Assert.False(bom.Tree.Visible);
                Assert.Equal(new[] { "100003 x3", "100002 x2" }, bom.GridRows());
                bom.Choose("m_structureComboBox", 2);
                // Index 2 is parts only, totalling each part: 3 shafts × 4 brackets + 2 brackets =
                // 14.
                Assert.Equal(new[] { "100002 x14" }, bom.GridRows());
                bom.Choose("m_structureComboBox", 0);
                // Back in tree view, revision A shows the shaft x2 with its bracket x4.
                bom.Choose("m_itemRevisionSelectionDropDownControl", 1);
                bom.ExpandAll();
                Assert.Equal(new[] { "100001 x1", ".100003 x2", "..100002 x4" }, bom.Rows());
            }
        }

        [Fact]
        public void BomEditing_SavesQuantityPositionAndDraggedOrder_AndRefusesUnsortedReorderConstraintViolationAndBadQuantity()
        {
            using (var bom = new Bom(210, ComponentMode.EDIT_MODE))
            {
                // Quantity 5 and position 7 are saved for the shaft. The first drop, with no sort
                // column set, is refused with the sort-column message, and the shaft keeps BOM
                // order 1.
                bom.Edit(bom.Row("100003"), "ItemQty_BomRow", "5");
                bom.Edit(bom.Row("100003"), "PositionNumber_BomRow", "7");
                bom.Tree.DropNode(bom.Row("100002"), bom.Row("100003"));
                Bom.Settle();
                Assert.Equal(": " + string.Format(Resource.SortColumnRequiredToPerformReorderError, ItemPropertyDefinitionIdentifiers.PROP_ITEM_BOMORDER_NAME),
                    Autodesk.DataManagement.Client.Framework.Forms.Library.Shown.Last());
                Assert.Equal(1, ItemServices.Instance.GetBomLinks(null, 210).Single(l => l.ChildItemMasterID == 22).BOMOrder);
                // Sorted by BOM order, the same drop is accepted: the bracket (21) moves ahead of
                // the shaft (22), and the saved orders become 1, 2, 3.
                bom.Tree.Columns["ItemBomOrder_BomRow"].SortOrder = SortOrder.Ascending;
                bom.Tree.DropNode(bom.Row("100002"), bom.Row("100003"));
                Bom.Settle();
                var saved = ItemServices.Instance.GetBomLinks(null, 210);
                Assert.Equal(new[] { "21 x2 #1", "22 x5 #2", "23 x1 #3" }, saved.Select(l => l.ChildItemMasterID + " x" + l.Quantity + " #" + l.BOMOrder));
                Assert.Equal("7", saved.Single(l => l.ChildItemMasterID == 22).PositionNumber);

                bom.Edit(bom.Row("100003"), "Weight", "-2");
                // A negative weight is refused, and the cell keeps 1.5; a valid 2.5 clears the
                // error.
                Assert.Contains("at least 0", bom.Tree.EditorErrorText);
                Assert.Equal("1.5", bom.Row("100003").GetDisplayText("Weight"));
                bom.Edit(bom.Row("100003"), "Weight", "2.5");
                Assert.Null(bom.Tree.EditorErrorText);

                bom.Edit(bom.Row("100003"), "ItemQty_BomRow", "x");
                // A non-numeric quantity shows the invalid-quantity message, and the stored
                // quantity stays 5.
                Assert.Equal(Resource.IDS_INVALID_BOM_QTY_MSG, bom.Tree.EditorErrorText);
                Assert.Equal(5, ItemServices.Instance.GetBomLinks(null, 210).Single(l => l.ChildItemMasterID == 22).Quantity);
            }
        }

        [Fact]
        public void BomEditing_AClickOnTheIncludedCellExcludesAndIncludesTheRow_AClickElsewhereDoesNot()
        {
            using (var bom = new Bom(210, ComponentMode.EDIT_MODE))
            {
                // Master 21 is the level-1 bracket row. A click on its Number cell leaves it
                // included; clicks on the included cell toggle it off and on, and the shaft (22)
                // stays included.
                Func<bool> bracketIncluded = () => ItemServices.Instance.GetBomLinks(null, 210).Single(l => l.ChildItemMasterID == 21).IsIncluded;
                bom.Click(bom.Row("100002"), "Number");
                Assert.True(bracketIncluded());
                bom.Click(bom.Row("100002"), "ItemIncluded_BomRow");
                Assert.False(bracketIncluded());
                Assert.Equal("False", bom.Row("100002").GetDisplayText("ItemIncluded_BomRow"));
                Assert.True(ItemServices.Instance.GetBomLinks(null, 210).Single(l => l.ChildItemMasterID == 22).IsIncluded);
                bom.Click(bom.Row("100002"), "ItemIncluded_BomRow");
                Assert.True(bracketIncluded());
            }
        }

        [Fact]
        public void OnOffFilter_HidesTheRowsTheChosenFilterRefuses_InTheTreeAndTheSingleLevelList()
        {
            using (var bom = new Bom(210, ComponentMode.EDIT_MODE))
            {
                // Excludes the bracket so the filters have a row to tell apart; the finally block
                // returns the filter to index 0 even if an assertion fails.
                bom.Click(bom.Row("100002"), "ItemIncluded_BomRow");
                try
                {
                    bom.Choose("m_onOffRowFilterComboBox", 1);
                    // Index 1 hides the excluded bracket x2; index 2 keeps only the root and the
                    // excluded row, so the included shaft and its child are hidden.
                    Assert.Equal(new[] { "100001 x1", ".100003 x3", "..100002 x4" }, bom.Rows());
                    bom.Choose("m_onOffRowFilterComboBox", 2);
                    Assert.Equal(new[] { "100001 x1", ".100002 x2" }, bom.Rows());
                    bom.Choose("m_structureComboBox", 1);
                    Assert.Equal(new[] { "100002 x2" }, bom.GridRows());
                    bom.Choose("m_onOffRowFilterComboBox", 1);
                    // The single-level list follows the same filter as the tree.
                    Assert.Equal(new[] { "100003 x3" }, bom.GridRows());
                }
                finally { bom.Choose("m_onOffRowFilterComboBox", 0); }
                Assert.Equal(new[] { "100003 x3", "100002 x2" }, bom.GridRows());
            }
        }

        [Fact]
        public void BomEditing_SavesAQuantityOfZero()
        {
            using (var bom = new Bom(210, ComponentMode.EDIT_MODE))
            {
                // Zero is a valid quantity: no error, shown as x0 and saved as 0.
                bom.Edit(bom.Row("100003"), "ItemQty_BomRow", "0");
                Assert.Null(bom.Tree.EditorErrorText);
                Assert.Equal(new[] { "100001 x1", ".100003 x0", "..100002 x4", ".100002 x2" }, bom.Rows());
                Assert.Equal(0, ItemServices.Instance.GetBomLinks(null, 210).Single(l => l.ChildItemMasterID == 22).Quantity);
            }
        }

        [Fact]
        public void BomDate_ShowsAnOlderRevisionsBomAsItStoodOnThePickedDate()
        {
            using (var bom = new Bom(210, ComponentMode.PREVIEW_MODE))
            {
                // A second iteration of the shaft, made on 1 December, holds six brackets instead of four.
                ServerStore.Current.ItemRevisions.Add(new ItemRevision { IterationID = 9500, MasterID = 22, RevisionId = 302, Number = "100003", Title = "Shaft", RevisionLabel = "A", VersionNumber = 2, CreateDate = new DateTime(2026, 12, 1) });
                // The new iteration holds bracket master 21 six times.
                ServerStore.Current.BomLinks.Add(new ItemIterationDependency { Id = 9501, ParentItemIterationID = 9500, ChildItemMasterID = 21, Quantity = 6, PositionNumber = "1", BOMOrder = 1 });
                bom.Choose("m_itemRevisionSelectionDropDownControl", 1);
                bom.ExpandAll();
                Assert.Equal(new[] { "100001 x1", ".100003 x2", "..100002 x4" }, bom.Rows());
                var picker = All(bom.Tab).OfType<DateEdit>().Single().Controls.OfType<DateTimePicker>().Single();
                // Setting the inner picker directly: 5 December, after the second iteration's 1
                // December creation, shows it (x6); 30 November shows the first iteration's x4.
                picker.Value = new DateTime(2026, 12, 5);
                bom.ExpandAll();
                Assert.Equal(new[] { "100001 x1", ".100003 x2", "..100002 x6" }, bom.Rows());
                picker.Value = new DateTime(2026, 11, 30);
                bom.ExpandAll();
                Assert.Equal(new[] { "100001 x1", ".100003 x2", "..100002 x4" }, bom.Rows());
            }
        }

        [Fact]
        public void BomPaste_AddsTheCopiedItemUnderTheSelectedRow_AndRefusesACircularPaste()
        {
            using (var bom = new Bom(210, ComponentMode.EDIT_MODE))
            {
                // The handler is registered only when none is returned for "item.paste", so
                // repeated runs do not register it twice.
                if (ExplorerApp.Instance.ExtHandlerManager.GetCommandHandler("item.paste", "", "")[0] == null)
                    ExplorerApp.Instance.ExtHandlerManager.RegisterCommandHandler("item.paste", new ItemPasteHandler());
                // Puts only the copied revision on the clipboard and clicks the shaft row to make
                // it the target. It checks that a paste is allowed there, then pastes into the BOM
                // editor.
                Action<ItemRevision> paste = copied =>
                {
                    ItemPasteHandler.Clipboard.Clear();
                    ItemPasteHandler.Clipboard.Add(copied);
                    bom.Click(bom.Row("100003"), "Number");
                    Assert.True(bom.Control.IsEnabled(CommandProviderSet.ProviderType.CurrentPosition) && bom.Control.AllowDropOrPaste(false));
                    ((ItemPasteHandler)bom.Control.CommandProviders.PasteProvider.PasteHandler).Paste(bom.Control.BomEditor);
                    Bom.Settle();
                };
                // Lists the saved links of iteration 202, the parent the pasted item goes under.
                Func<string> saved = () => string.Join(", ", ItemServices.Instance.GetBomLinks(null, 202).Select(l => l.ChildItemMasterID + " x" + l.Quantity + " #" + l.BOMOrder + " pos " + l.PositionNumber));

                paste(ItemServices.Instance.GetItemRevisionByIterationId(null, 201));
                // The pasted bracket is added as a second link to master 21 with quantity 1, order
                // 2 and position 2, rather than raising the existing x4.
                Assert.Equal("21 x4 #1 pos 1, 21 x1 #2 pos 2", saved());
                var added = (ItemUIObject)bom.Tree.FocusedNode.Tag;
                Assert.Equal("100003", added.Parent.Name);
                Assert.Equal(new[] { "x4", "x1" }, bom.Row("100003").Nodes.Cast<TreeListNode>().Select(n => "x" + n.GetDisplayText("ItemQty_BomRow")));

                // Pasting the assembly 210 under its own shaft would be circular; the message is
                // shown, and the saved links and child count stay as they were.
                paste(ItemServices.Instance.GetItemRevisionByIterationId(null, 210));
                Assert.Contains("circular", Autodesk.DataManagement.Client.Framework.Forms.Library.Shown.Last());
                Assert.Equal("21 x4 #1 pos 1, 21 x1 #2 pos 2", saved());
                Assert.Equal(2, bom.Row("100003").Nodes.Count);
            }
        }

        [Fact]
        public void BomCompare_CountsTheDifferences_AndTheNavigatorStepsThroughThemFromOne()
        {
            using (var bom = new Bom(210, ComponentMode.PREVIEW_MODE))
            {
                // Revision B (210) is compared with revision A (200), which gives two differences;
                // the label starts at position 0 of 2.
                var revA = ItemServices.Instance.GetItemRevisionByIterationId(null, 200);
                bom.Tab.BomDiffNavigator.BaseItemRevision = ItemServices.Instance.GetItemRevisionByIterationId(null, 210);
                bom.Tab.BomDiffNavigator.SetCompareToItemRev(revA);
                bom.Tab.SetBomDiffNavVisibility(true);
                bom.Control.SetCompareToItemRev(revA, revA.CreateDate, BOMLinkAndRevisions.BOMType.Active);
                bom.ExpandAll();
                var buttons = All(bom.Tab.BomDiffNavigator).OfType<SimpleButton>().ToDictionary(b => b.Name);
                var count = All(bom.Tab.BomDiffNavigator).OfType<LabelControl>().Single(l => l.Name == "m_lblDiffCount");
                Assert.Equal(string.Format(Resource.IDS_BOMDIFF_NUM, 0, 2), count.Text);

                // Last focuses the added row; First moves to position 1, the shaft, whose quantity
                // is 3 here and 2 in revision A.
                buttons["m_btnLast"].PerformClick();
                Bom.Settle();
                Assert.Equal(ItemUIObject.ItemUIDiffStates.ADDED, ((ItemUIObject)bom.Tree.FocusedNode.Tag).DiffState);
                buttons["m_btnFirst"].PerformClick();
                Bom.Settle();
                Assert.Equal(string.Format(Resource.IDS_BOMDIFF_NUM, 1, 2), count.Text);
                var first = (ItemUIObject)bom.Tree.FocusedNode.Tag;
                Assert.Equal("100003", first.Name);
                Assert.Equal(ItemUIObject.ItemUIDiffStates.PROPCHANGED, first.DiffState);
                buttons["m_btnPrev"].PerformClick();
                // Read without settling, so the label updates at once. Stepping back from the
                // first difference returns to 0 and disables First.
                Assert.Equal(string.Format(Resource.IDS_BOMDIFF_NUM, 0, 2), count.Text);
                Assert.False(buttons["m_btnFirst"].Enabled);
            }
        }

        [Fact]
        public void BomCompare_InTheSingleLevelList_NextFocusesEachDifferentRow()
        {
            using (var bom = new Bom(210, ComponentMode.PREVIEW_MODE))
            {
                var revA = ItemServices.Instance.GetItemRevisionByIterationId(null, 200);
                bom.Choose("m_structureComboBox", 1);
                bom.Tab.BomDiffNavigator.BaseItemRevision = ItemServices.Instance.GetItemRevisionByIterationId(null, 210);
                bom.Tab.BomDiffNavigator.SetCompareToItemRev(revA);
                bom.Tab.SetBomDiffNavVisibility(true);
                bom.Control.SetCompareToItemRev(revA, revA.CreateDate, BOMLinkAndRevisions.BOMType.Active);
                Bom.Settle();
                var next = All(bom.Tab.BomDiffNavigator).OfType<SimpleButton>().Single(b => b.Name == "m_btnNext");
                var count = All(bom.Tab.BomDiffNavigator).OfType<LabelControl>().Single(l => l.Name == "m_lblDiffCount");
                // In the single-level list the focused grid row is read after each Next, so
                // positions 1 and 2 must land on the shaft and then the bracket.
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(bom.Tab).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
                var focused = new List<string>();
                foreach (int position in new[] { 1, 2 })
                {
                    next.PerformClick();
                    Bom.Settle();
                    Assert.Equal(string.Format(Resource.IDS_BOMDIFF_NUM, position, 2), count.Text);
                    focused.Add(Convert.ToString(view.GetDataRow(view.FocusedRowHandle)["Number"]));
                }
                Assert.Equal(new[] { "100003", "100002" }, focused);
            }
        }

        [Fact]
        public void BomExport_PutsTheLevelInTheFirstColumn_AndKeepsEveryValueColumn()
        {
            using (var bom = new Bom(210, ComponentMode.PREVIEW_MODE))
            {
                // Row 0 holds headers and column 0 the level as an outline number: 1 root, 1.1
                // shaft, 1.1.1 bracket under it, 1.2 bracket.
                string[,] data = bom.Control.DataArray;
                Assert.Equal(Resource.IDS_BOM_LEVEL_COLUMN_HEADER, data[0, 0]);
                Assert.Equal(new[] { "1", "1.1", "1.1.1", "1.2" }, Enumerable.Range(1, 4).Select(r => data[r, 0]));
                Assert.Equal("Number", data[0, 1]);
                // Data row 2 is the shaft; text values are quoted, and the last column holds its
                // weight, 1.5.
                Assert.Equal("\"100003\"", data[2, 1]);
                Assert.Equal("1.5", data[2, data.GetLength(1) - 1]);
                // Five entries, one for each array row including the header row.
                Assert.Equal(new[] { 0, 0, 1, 2, 1 }, bom.Control.IndentionList);
            }
        }

        [Fact]
        public void AddFromChangeOrder_ChecksRows_ButNotAnItemAChangeOrderHolds()
        {
            using (var bom = new Bom(210, ComponentMode.ADD_FROM_CO_MODE))
            {
                // Add-from-change-order mode shows check boxes; the shaft can be checked, while
                // the bracket is refused because a change order holds it.
                Assert.True(bom.Tree.OptionsView.ShowCheckBoxes);
                var rows = bom.Tree.Nodes[0].Nodes.Cast<TreeListNode>().Select(n => (ItemUIObject)n.Tag).ToList();
                var shaft = rows.Single(r => r.Name == "100003");
                var bracket = rows.Single(r => r.Name == "100002");
                Assert.True(bom.Control.ChangeItemUIObjectCheckState(shaft, ItemRevision.AddToCOTypes.CheckedByUser));
                Assert.False(bom.Control.ChangeItemUIObjectCheckState(bracket, ItemRevision.AddToCOTypes.CheckedByUser));
                bom.Control.UpdateDataSourceAfterChangeCheckType(rows.Cast<IExplorerObject>().ToList());
                Bom.Settle();
                Assert.True(bom.Tree.Nodes[0].Nodes.Cast<TreeListNode>().Single(n => n.Tag == shaft).Checked);
                bool hasChecked = false, hasUnchecked = false;
                // The two flags start false and are passed by reference to every call; afterwards
                // a checked row has been reported and no unchecked one.
                foreach (var r in rows) bom.Control.QueryItemUIObjectCheckState(r, ref hasChecked, ref hasUnchecked);
                Assert.True(hasChecked);
                Assert.False(hasUnchecked);
            }
        }
    }
}
