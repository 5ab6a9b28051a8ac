/*
 * One test drives the units-of-measure dialog through its toolbar buttons and checks the grid
 * rows, the messages shown and the units the server returns. It resets the store and queued
 * answers first. It also gives an item revision unit 3, so that deleting a unit in use can be
 * refused. Each step depends on the grid contents left by the step before, so the focused row
 * numbers only hold in this order.
 */
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item.Admin;
using Connectivity.Services;
using Connectivity.Services.Item;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Tests.Item
{
    /// <summary>J7: the units of measure admin dialog lists, adds, deletes and sets the default unit on the server.</summary>
    [Collection("Item")]
    public class ManageUnitsDialogTests
    {
        [Fact]
        public void UnitsDialog_ListsAddsDeletesAndSetsDefault_RefusingUnitsInUse()
        {
            ServerStore.Reset();
            DialogAnswers.Clear();
            FormsLibrary.Answer = null;                       // questions answer Yes
            ServerStore.Current.ItemRevisions.First(r => r.IterationID == 202).UnitOfMeasureId = 3;
            using (var dialog = new ManageUnitsDialog())
            {
                dialog.Show();
                var view = (GridView)dialog.Controls.OfType<GridControl>().Single().MainView;
                var buttons = dialog.Controls.OfType<ToolStrip>().Single().Items;
                // Buttons are taken by position, so reordering the toolbar breaks this mapping.
                ToolStripItem add = buttons[0], remove = buttons[1], setDefault = buttons[2];
                // Rows come back in name order. Inch therefore lands at row 1, between Each and
                // Meter, once it is added.
                Assert.Equal(new[] { "Each", "Meter", "Millimeter" }, Enumerable.Range(0, view.RowCount).Select(i => ((UnitOfMeasure)view.GetRow(i)).UnitName));
                // Meter's conversion against its base unit is checked to six decimal places.
                Assert.Equal(1000, ((UnitOfMeasure)view.GetRow(1)).Conversion, 6);
                Assert.Equal("Symbol", view.Columns["Abbreviation"].Caption);

                // An empty name is refused; a named unit is added and listed.
                DialogAnswers.Queue<AddUnitDialog>(DialogResult.OK, d => { d.UnitName = " "; d.Symbol = "in"; d.AddUnit(); });
                // The blank name shows a message and adds nothing, so three rows remain.
                add.PerformClick();
                Assert.Equal(3, view.RowCount);
                Assert.Contains("Enter a name", FormsLibrary.Shown.Last());
                DialogAnswers.Queue<AddUnitDialog>(DialogResult.OK, d => { d.UnitName = "Inch"; d.Symbol = "in"; d.Factor = "0.0393701"; d.AddUnit(); });
                add.PerformClick();
                Assert.Equal("Inch", ((UnitOfMeasure)view.GetRow(1)).UnitName);

                // Counts messages so that the two refused deletes can be checked together. They
                // add three messages, and the server still lists four units: the three samples and
                // Inch.
                int shown = FormsLibrary.Shown.Count;
                view.FocusedRowHandle = 3;                    // Millimeter, the base of Meter and Inch
                remove.PerformClick();
                view.FocusedRowHandle = 2;                    // Meter, the unit of item 100003
                remove.PerformClick();
                Assert.Equal(shown + 3, FormsLibrary.Shown.Count);
                Assert.Equal(4, ItemServices.Instance.GetAllUnitsOfMeasure(null).Count);

                view.FocusedRowHandle = 1;                    // Inch
                // Inch is neither in use nor a base of any unit, so this delete goes through.
                remove.PerformClick();
                Assert.Equal(3, view.RowCount);

                view.FocusedRowHandle = 1;                    // Meter, while the server is unreachable
                // Fail is switched off right after the click so that later server calls work. The
                // grid must not show Meter as default after the failure.
                ServerStore.Current.Fail = true;
                setDefault.PerformClick();
                ServerStore.Current.Fail = false;
                Assert.Contains("not reachable", FormsLibrary.Shown.Last());
                Assert.False(((UnitOfMeasure)view.GetRow(1)).IsDefault);
                setDefault.PerformClick();
                // The second try succeeds, moving the default on the server. These indexes refer
                // to the server's list, whose order differs from the grid's.
                Assert.True(ItemServices.Instance.GetAllUnitsOfMeasure(null)[3].IsDefault);
                Assert.False(ItemServices.Instance.GetAllUnitsOfMeasure(null)[1].IsDefault);
                dialog.Close();
            }
        }
    }
}
