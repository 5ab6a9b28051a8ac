/*
 * Exercises the dialog that manages custom BOM views. The dialog is opened by reflection because
 * its form type is internal. Each test builds a fresh group with two custom views, a tree and a
 * grid. The first test ticks a distribution column as the administrator, applies it, and renames a
 * view; renames to a blank or taken name are refused with a message. The second test switches to a
 * user who is not a configuration administrator; that user sees no distribution columns and cannot
 * delete a view that is already distributed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Framework.ViewStyleManager;
using Connectivity.Explorer.Item;
using Connectivity.Services;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Tests.Item
{
    /// <summary>J9: managing the custom BOM views, distributed per BOM view type by the administrator.</summary>
    [Collection("Item")]
    public class ManageCustomViewsTests
    {
        static ViewStyleGroup Group()
        {
            var group = new ViewStyleGroup("ItemBom");
            group.Styles.Add(new ViewStyleDefinition { ContextName = "CustomABOMTree", DisplayName = "Custom A" });
            group.Styles.Add(new ViewStyleDefinition { ContextName = "CustomBBOMGrid", DisplayName = "Custom B" });
            return group;
        }

        // The dialog is internal to the item assembly; it is opened the way the BOM tab would open it.
        static ManageCustomViewsForm Open(ViewStyleGroup group, BomGridType type)
        {
            // The concrete form is looked up by name in the assembly that defines BomGridType and
            // built with the group and grid type as constructor arguments. If the type is renamed,
            // GetType returns null and CreateInstance throws.
            var formType = typeof(BomGridType).Assembly.GetType("Connectivity.Explorer.Item.ManageCustomViewsBomForm");
            var form = (ManageCustomViewsForm)Activator.CreateInstance(formType, group, type);
            form.Show();
            return form;
        }

        [Fact]
        public void Administrator_DistributesAViewPerType_AndRenameRefusesEmptyOrTakenName()
        {
            ServerStore.Reset();
            // The configuration manager is reached through a shared instance, so its saved views
            // are cleared here to keep one test's distributions out of the other.
            ClientConfigManager.Instance().Configurations.Clear();
            var group = Group();
            using (var form = Open(group, BomGridType.MultiLevel))
            {
                // MainView is not public, so it is read by reflection to reach the grid rows and
                // columns.
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)form.GetType().GetProperty("MainView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form, null);
                Assert.Equal(2, form.Styles.Count);
                // Row 0 is Custom A. Ticking its parts-only column and applying saves it under the
                // derived name CustomAPartsOnlyBOMGrid, while the tree context CustomABOMTree
                // itself stays undistributed.
                view.SetRowCellValue(0, view.Columns["IsPartsDistributed"], true);
                form.ApplyChanges();
                Assert.True(ClientConfigManager.Instance().IsDistributed("CustomAPartsOnlyBOMGrid"));
                Assert.False(ClientConfigManager.Instance().IsDistributed("CustomABOMTree"));
                Assert.Equal("ViewSaved:ItemBom", ManageCustomViewsForm.RecordedUsage.Last());

                // Each refused rename is expected to show one message, so the count grows by
                // exactly two. The first message is for the blank name, the second for "custom b",
                // which clashes with Custom B when case is ignored.
                int shown = FormsLibrary.Shown.Count;
                Assert.False(form.RenameStyle(form.Styles[0], "  "));
                Assert.False(form.RenameStyle(form.Styles[0], "custom b"));
                Assert.Equal(shown + 2, FormsLibrary.Shown.Count);
                Assert.True(form.RenameStyle(form.Styles[0], "Custom C"));
                // After ApplyChanges the new name appears both in the group's definition and in
                // the distributed configuration saved under the parts-only name.
                form.ApplyChanges();
                Assert.Equal("Custom C", group.Styles[0].DisplayName);
                Assert.Equal("Custom C", ClientConfigManager.Instance().Configurations["CustomAPartsOnlyBOMGrid"].DisplayName);
                form.Close();
            }
        }

        [Fact]
        public void OtherUser_SeesNoDistributionColumns_AndCannotDeleteADistributedView()
        {
            ServerStore.Reset();
            ClientConfigManager.Instance().Configurations.Clear();
            // Saving CustomBBOMGrid before the dialog opens makes Custom B a distributed view. The
            // test then switches to a user without configuration-admin rights.
            ClientConfigManager.Instance().SaveConfiguration(GridStateDataManager.Instance(), "CustomBBOMGrid", "ItemBom", "Custom B");
            ServerStore.Current.CurrentUser = ServerStore.Current.Users.First(u => !u.IsConfigAdmin);
            var group = Group();
            using (var form = Open(group, BomGridType.FirstLevel))
            {
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)form.GetType().GetProperty("MainView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form, null);
                Assert.False(view.Columns["IsFirstDistributed"].Visible);
                // Custom B is refused because it is distributed, while the undistributed Custom A
                // can be deleted. After applying, only Custom B remains in the group.
                Assert.False(form.DeleteStyle(form.Styles[1]));
                Assert.True(form.DeleteStyle(form.Styles[0]));
                form.ApplyChanges();
                Assert.Equal(new[] { "Custom B" }, group.Styles.Select(s => s.DisplayName));
                form.Close();
            }
        }
    }
}
