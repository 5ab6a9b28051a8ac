/*
 * Drives the item change-revision service through the steps its dialog takes: enabling the
 * command, collecting entities, reading the current revision and lock state, then setting new
 * revision numbers. Each test starts from a reset in-memory server. The later tests cover the
 * refusals: an older version that is locked and rejected by the server, a reserved item master
 * that disables the command, and an empty selection.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Explorer.Item.Services;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Item;
using Xunit;

namespace Tests.Item
{
    /// <summary>J12: the change-revision service as the explorer's change-revision dialog drives it.</summary>
    [Collection("Item")]
    public class ChangeRevisionServiceTests
    {
        public ChangeRevisionServiceTests() { ServerStore.Reset(); }

        static ExplorerCommandContext Select(params long[] iterationIds)
        {
            var selection = new ExplorerSelectionSet(iterationIds.Select(id =>
                (IExplorerObject)new ItemRevisionExplorerObject(ItemServices.Instance.GetItemRevisionByIterationId(null, id))));
            return new ExplorerCommandContext { CurrentSelectionSet = selection };
        }

        [Fact]
        public void NewRevisionNumber_GivesTheItemARevision()
        {
            var service = new ItemChangeRevisionService();
            var context = Select(202);
            Assert.True(service.OnUpdateCommand(context));

            var entities = new List<IEntity>();
            Assert.True(service.PreOnExecuteCommand(context, entities));
            // The single collected entity starts at revision A, and its check state stays free.
            // The one-entry list "B" gives it the next revision, and the returned entity becomes
            // the tip of master 22.
            Assert.Equal("A", service.Revision(entities.Single()));
            Assert.False(service.IsCheckStateLocked(entities[0], entities));

            var changed = service.SetEntityRevisionNumbers(entities, new List<string> { "B" }, "next");
            var revB = (ItemRevision)changed.Single();
            Assert.Equal("B", revB.Revision);
            Assert.Equal(revB.IterationID, ItemServices.Instance.GetTipItemRevision(null, 22, true).IterationID);
        }

        [Fact]
        public void OlderVersion_IsLockedAndRefusedByServer()
        {
            var service = new ItemChangeRevisionService();
            // The test treats iteration 200 as an older version of its item. Its check box is
            // locked, and the server throws when asked to revise it anyway.
            var old = ItemServices.Instance.GetItemRevisionByIterationId(null, 200);
            Assert.True(service.IsCheckStateLocked(old, new List<IEntity> { old }));
            Assert.Throws<ServerException>(() => service.SetEntityRevisionNumbers(new List<IEntity> { old }, new List<string> { "C" }, ""));
        }

        [Fact]
        public void ReservedItem_DisablesCommand_AndNoSelectionIsRefused()
        {
            var service = new ItemChangeRevisionService();
            // Reserving master 22 is enough to disable the command for its iteration 202. The two
            // checks after it show that an empty selection both disables the command and makes
            // PreOnExecuteCommand return false without collecting anything.
            ServerStore.Current.ReservedItemMasterIds.Add(22);
            Assert.False(service.OnUpdateCommand(Select(202)));
            Assert.False(service.OnUpdateCommand(new ExplorerCommandContext { CurrentSelectionSet = new ExplorerSelectionSet() }));
            Assert.False(service.PreOnExecuteCommand(new ExplorerCommandContext { CurrentSelectionSet = new ExplorerSelectionSet() }, new List<IEntity>()));
        }
    }
}
