/*
 * Drives the item change-category service through the steps its dialog takes: enabling the command
 * for a selection, collecting entities, reading each one's category and check state, then
 * submitting the new category. Each test starts from a reset in-memory server, so iteration ids
 * such as 202 and the category list mean the same thing in both tests. The second test covers the
 * refusal paths: a selection that includes a cloaked item, an edit form left open, and a server
 * set to fail.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Explorer.Item.Services;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Xunit;
using ItemRevision = Connectivity.Services.Item.ItemRevision;
using ItemServices = Connectivity.Services.Item.ItemServices;

namespace Tests.Item
{
    /// <summary>J11: the change-category service as the explorer's change-category dialog drives it.</summary>
    [Collection("Item")]
    public class ChangeCategoryServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test. The
        /// shared Item collection keeps these tests from running alongside other classes that reset
        /// the same store.
        /// </summary>
        public ChangeCategoryServiceTests() { ServerStore.Reset(); }

        /// <summary>
        /// Wraps each iteration id in an explorer object, as the explorer's own selection would
        /// hold it, and returns a context that carries that selection.
        /// </summary>
        static ExplorerCommandContext Select(params long[] iterationIds)
        {
            var selection = new ExplorerSelectionSet(iterationIds.Select(id =>
                (IExplorerObject)new ItemRevisionExplorerObject(ItemServices.Instance.GetItemRevisionByIterationId(null, id))));
            return new ExplorerCommandContext { CurrentSelectionSet = selection };
        }

        [Fact]
        public void NewCategory_GivesTheItemANewVersionInIt()
        {
            var service = new ItemChangeCategoryService();
            var context = Select(202);
            Assert.True(service.OnUpdateCommand(context));

            var entities = new List<IEntity>();
            Assert.True(service.PreOnExecuteCommand(context, entities));
            // The item starts in category 1. After the submit it is expected to report 2, the
            // Assembly category's id. The tip check shows that the change produced a new version,
            // which is now the latest of master 22.
            Assert.Equal(1, service.CategoryId(entities.Single()));
            Assert.True(service.GetInitialCheckState(entities[0]));

            var assembly = ServerStore.Current.ItemCategories.First(c => c.Name == "Assembly");
            var changed = (ItemRevision)service.SubmitChanges(new Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection(), entities, new List<EntityCategory> { assembly }, "now an assembly").Single();
            Assert.Equal(2, service.CategoryId(changed));
            Assert.Equal(changed.IterationID, ItemServices.Instance.GetTipItemRevision(null, 22, true).IterationID);
        }

        [Fact]
        public void CloakedSelection_OpenEditDialog_AndServerFailure_AreRefused()
        {
            var service = new ItemChangeCategoryService();
            // The test treats iteration 203 as cloaked. Any selection that includes it disables
            // the command, and its row can be neither checked nor edited.
            Assert.False(service.OnUpdateCommand(Select(202, 203)));
            var cloaked = ItemServices.Instance.GetItemRevisionByIterationId(null, 203);
            Assert.True(service.IsCheckStateLocked(cloaked));
            Assert.False(service.IsColumnEditable(cloaked));

            // While an edit form is shown, the command is disabled. Once the form is closed, the
            // same selection enables it again, so the form must be closed before the next check.
            using (var edit = new EditCreateForm(ComponentMode.EDIT_MODE, ItemServices.Instance.GetItemRevisionByIterationId(null, 201)))
            {
                edit.Show();
                Assert.False(service.OnUpdateCommand(Select(202)));
                edit.Close();
            }
            Assert.True(service.OnUpdateCommand(Select(202)));

            var item = new List<IEntity> { ItemServices.Instance.GetItemRevisionByIterationId(null, 202) };
            // With Fail set, the store refuses the submit, and the service lets the
            // ServerException reach the caller instead of returning changed items.
            ServerStore.Current.Fail = true;
            Assert.Throws<ServerException>(() => service.SubmitChanges(null, item, new List<EntityCategory> { ServerStore.Current.ItemCategories[1] }, ""));
        }
    }
}
