/*
 * Checks the new-item category picker. The combo lists only Assembly and Part and starts at Part.
 * A new selection is mirrored into the form's SelectedCategory, and clearing the selection keeps
 * the last category.
 */
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.DocumentPS.Admin;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using Xunit;

namespace Tests.Item
{
    /// <summary>J8: the new-item category picker offers the enabled item categories and starts at the default.</summary>
    [Collection("Item")]
    public class ItemCategoryFormTests
    {
        [Fact]
        public void Picker_StartsAtDefault_FollowsSelection_AndIgnoresEmptySelection()
        {
            ServerStore.Reset();
            using (var form = new ItemCategoryForm())
            {
                form.Show();
                var combo = form.Controls.OfType<CategoryComboBox>().Single();
                Assert.Equal(new[] { "Assembly", "Part" }, combo.Items.Cast<object>().Select(c => c.ToString()));
                Assert.Equal("Part", form.SelectedCategory.Name);
                Assert.Equal("Part", combo.SelectedCategory.Name);

                combo.SelectedIndex = 0;
                Assert.Equal("Assembly", form.SelectedCategory.Name);

                // Index -1 means no row is selected. Both the form and the combo go on reporting
                // Assembly, so clearing the selection leaves the last choice in place instead of a
                // null category.
                combo.SelectedIndex = -1;
                Assert.Equal("Assembly", form.SelectedCategory.Name);
                Assert.Equal("Assembly", combo.SelectedCategory.Name);
                form.Close();
            }
        }
    }
}
