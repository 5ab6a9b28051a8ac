/*
 * Tests the item where-used tab, which builds a tree of an item's parents up the BOM. Open resets
 * the store, registers the item revision property provider, and loads the control for one
 * iteration in preview or add-from-change-order mode; only the second mode shows check boxes. The
 * tests cover the parent tree and its counts, check-state changes through both the control's
 * methods and simulated mouse clicks, the text output of two item jobs run in sequence, and how
 * the revision drop-down pins an older revision until Repopulate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using Connectivity.Services.Item;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ExplorerProgram;
using Xunit;

namespace Tests.Item
{
    /// <summary>J6: the where-used tab shows an item's parents up the BOM, follows the revision drop-down, and keeps the
    /// add-to-change-order check state of its rows.</summary>
    [Collection("Item")]
    public class WhereUsedTests
    {
        static ItemRevWhereUsedControl Open(long iterationId, ComponentMode mode)
        {
            ServerStore.Reset();
            // The provider is registered for item revision explorer objects before the control is
            // built, so the explorer can read the properties of the rows it shows.
            ExplorerApp.PropertyManager.Register(typeof(ItemRevisionExplorerObject), new ItemRevisionObjectTypePropertyProvider());
            var item = ItemServices.Instance.GetItemRevisionByIterationId(null, iterationId);
            // Only add-from-change-order mode is treated as running inside a dialog.
            var control = new ItemRevWhereUsedControl { IsInDialog = mode == ComponentMode.ADD_FROM_CO_MODE };
            control.ExplorerDataModel = new ItemDataMgr { TargetItemIterationId = iterationId };
            control.Mode = mode;
            control.PopulateItemRevDropDown(item);
            control.Repopulate(true);
            return control;
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each child before its descendants, so Tree
        /// can find the single TreeList however deeply it is nested.
        /// </summary>
        static IEnumerable<Control> All(Control control) { return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }
        static TreeList Tree(Control control) { return All(control).OfType<TreeList>().Single(); }
        /// <summary>
        /// Formats a row as its number and revision, for example "100002 A", which is the shape the
        /// assertions compare.
        /// </summary>
        static string Row(TreeListNode node) { return node.GetDisplayText("Number") + " " + node.GetDisplayText("Revision"); }

        [Fact]
        public void WhereUsed_ShowsParentsUpTheBom_AndChecksParentsForAChangeOrder()
        {
            using (var control = Open(201, ComponentMode.PREVIEW_MODE))
            {
                // For iteration 201 the root is 100002 A. Its direct parents are 100003 A and
                // 100001 B, and 100001 B appears again under 100003 A. The info line counts the
                // two direct rows plus that nested row as three parents in total.
                var root = Tree(control).Nodes[0];
                Assert.Equal("100002 A", Row(root));
                Assert.Equal(new[] { "100003 A", "100001 B" }, root.Nodes.Cast<TreeListNode>().Select(Row));
                Assert.Equal("100001 B", Row(root.Nodes[0].Nodes[0]));
                Assert.Equal("Direct parents: 2    Total parents: 3", All(control).OfType<WhereUsedInfoControl>().Single().InfoText);
                Assert.False(Tree(control).OptionsView.ShowCheckBoxes);
                control.Deactivate();
            }

            using (var control = Open(201, ComponentMode.ADD_FROM_CO_MODE))
            {
                var shaft = (IExplorerObject)Tree(control).Nodes[0].Nodes[0].Tag;
                // The first SELECT changes the shaft's state and returns true. The second finds
                // the shaft already selected and returns false.
                Assert.True(control.ChangeItemRevExplorerObjectCheckState(shaft, ItemRevision.AddToCOTypes.SELECT));
                Assert.False(control.ChangeItemRevExplorerObjectCheckState(shaft, ItemRevision.AddToCOTypes.SELECT));
                // After this refresh, the shaft's node is checked while its nested parent's node
                // is not.
                control.UpdateDataSourceAfterChangeCheckType();
                var shaftNode = Tree(control).Nodes[0].Nodes[0];
                Assert.True(shaftNode.Checked);
                Assert.False(shaftNode.Nodes[0].Checked);

                // The same flags are passed to the second query without being reset. After the
                // shaft only hasChecked is set, and querying its unchecked parent row is expected
                // to leave both set.
                bool hasChecked = false, hasUnchecked = false;
                control.QueryItemRevExplorerObjectCheckState(shaft, ref hasChecked, ref hasUnchecked);
                Assert.True(hasChecked);
                Assert.False(hasUnchecked);
                control.QueryItemRevExplorerObjectCheckState((IExplorerObject)shaftNode.Nodes[0].Tag, ref hasChecked, ref hasUnchecked);
                Assert.True(hasChecked && hasUnchecked);
                control.Deactivate();
            }
        }

        [Fact]
        public void AddFromChangeOrderJob_ThenWhereUsedJob_ShowsOnlyTheWhereUsedTicks()
        {
            // Extensions are loaded so that the job table holds both jobs. Running
            // add-from-change-order first ticks 100003. The where-used output that follows must
            // still show 100003 unticked and 100001 ticked.
            Startup.LoadExtensions();
            var jobs = ItemJobs.All(null, true);
            Assert.Contains("checked: 100003", jobs["item-bom-add-from-co"]());
            string whereUsed = jobs["item-where-used"]();
            // Only the text from the Add parents heading onward is searched. If the heading were
            // absent, IndexOf would give -1 and Substring would throw.
            string addParents = whereUsed.Substring(whereUsed.IndexOf("Add parents"));
            Assert.Contains("[ ] 100003 |", addParents);
            Assert.DoesNotContain("[x] 100003", addParents);
            Assert.Contains("[x] 100001 |", addParents);
        }

        /// <summary>Clicks a part (check box or expand button) of a direct parent's row as the mouse does.</summary>
        static void Click(TreeList tree, int parentIndex, TreeViewHitTestLocations part)
        {
            // The TreeList hosts a WinForms TreeView, and the direct parent at parentIndex is
            // found under that view's root node.
            var view = tree.Controls.OfType<TreeView>().Single();
            var viewNode = view.Nodes[0].Nodes[parentIndex];
            // Uses the vertical middle of the row. The x position is the first pixel, scanning
            // from 0 to the node's left edge, whose hit test reports the wanted part, so that part
            // must lie left of the label or First throws.
            int y = viewNode.Bounds.Top + viewNode.Bounds.Height / 2;
            int x = Enumerable.Range(0, viewNode.Bounds.Left).First(i => view.HitTest(i, y).Location == part);
            // OnMouseDown is protected, so it is invoked by reflection to deliver a single left
            // click at that point, as the mouse would.
            typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void CheckState_TogglesOnTheCheckBoxOnly_AndNeverForInvalidRows()
        {
            // The control is placed in a shown form so that its rows get real bounds for the hit
            // tests.
            using (var form = new Form())
            using (var control = Open(201, ComponentMode.ADD_FROM_CO_MODE))
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                var tree = Tree(control);
                var shaftNode = tree.Nodes[0].Nodes[0];
                var shaft = ((ItemRevisionExplorerObject)shaftNode.Tag).ItemRevision;
                // Clicking the check box sets SELECT and a second click clears it. The
                // expand-button click in between leaves the state unchanged.
                Click(tree, 0, TreeViewHitTestLocations.StateImage);
                Assert.Equal(ItemRevision.AddToCOTypes.SELECT, shaft.AddToCO);
                Click(tree, 0, TreeViewHitTestLocations.PlusMinus);
                Assert.Equal(ItemRevision.AddToCOTypes.SELECT, shaft.AddToCO);
                Click(tree, 0, TreeViewHitTestLocations.StateImage);
                Assert.Equal(ItemRevision.AddToCOTypes.NONSELECT, shaft.AddToCO);

                var gearbox = (ItemRevisionExplorerObject)tree.Nodes[0].Nodes[1].Tag;
                // A row marked INVALID ignores both the click and a direct SELECT, and a query on
                // it reports neither checked nor unchecked.
                gearbox.ItemRevision.AddToCO = ItemRevision.AddToCOTypes.INVALID;
                Click(tree, 1, TreeViewHitTestLocations.StateImage);
                Assert.False(control.ChangeItemRevExplorerObjectCheckState(gearbox, ItemRevision.AddToCOTypes.SELECT));
                Assert.Equal(ItemRevision.AddToCOTypes.INVALID, gearbox.ItemRevision.AddToCO);
                bool hasChecked = false, hasUnchecked = false;
                control.QueryItemRevExplorerObjectCheckState(gearbox, ref hasChecked, ref hasUnchecked);
                Assert.False(hasChecked || hasUnchecked);
                control.Deactivate();
            }
        }

        [Fact]
        public void RevisionDropDown_ShowsAnOlderRevision_ThatIgnoresUpdates_UntilTheOverrideIsCleared()
        {
            using (var control = Open(210, ComponentMode.PREVIEW_MODE))
            {
                // Iteration 210 is revision B of 100001, the revision shown first. Raising a data
                // change for it refreshes the Title shown in the tree.
                var gearboxB = ItemServices.Instance.GetItemRevisionByIterationId(null, 210);
                gearboxB.Title = "Gearbox (new)";
                ExplorerApp.Application.RaiseDataChange(new DataChangeEventArgs(new ItemRevisionExplorerObject(gearboxB)));
                Assert.Equal("Gearbox (new)", Tree(control).Nodes[0].GetDisplayText("Title"));

                var dropDown = All(control).OfType<ItemRevisionSelectionDropDownControl>().Single();
                // The drop-down lists B, then A. Choosing A replaces the root row with 100001 A.
                Assert.Equal(new[] { "B", "A" }, dropDown.DataSource.Select(r => r.Revision));
                dropDown.EditValue = dropDown.DataSource[1];
                Assert.Equal("100001 A", Row(Tree(control).Nodes[0]));

                // A data change for revision A, the one now on screen, is ignored: the title stays
                // Gearbox while the drop-down choice holds.
                var gearboxA = ItemServices.Instance.GetItemRevisionByIterationId(null, 200);
                gearboxA.Title = "Gearbox (old)";
                ExplorerApp.Application.RaiseDataChange(new DataChangeEventArgs(new ItemRevisionExplorerObject(gearboxA)));
                Assert.Equal("Gearbox", Tree(control).Nodes[0].GetDisplayText("Title"));

                // Repopulate(true) drops the drop-down choice and shows revision B again.
                control.Repopulate(true);
                Assert.Equal("100001 B", Row(Tree(control).Nodes[0]));
                control.Deactivate();
            }
        }
    }
}
