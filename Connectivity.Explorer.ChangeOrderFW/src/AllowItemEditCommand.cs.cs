/*
 * Runs a lifecycle-state change on the item revisions selected in a change order's records tab,
 * carrying the change order's id, and then refreshes each changed revision's node. OnUpdate shows
 * the command only while the records tab is in edit mode and every selected revision is controlled
 * by the change order. It enables the command only if, in addition, the change order is past
 * "Create" and the base class allows editing. OnExecute reads the same detail form and selection
 * and hands the actual state change to DocumentPS.ChangeLifecycleStateCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.ChangeOrderFW
{
    [AssociatedObjectType(Type = typeof(ChangeOrderExplorerObject))]    
    public class AllowItemEditCommand : ItemRevCommandBase
    {
        private List<ItemRevision> m_bulkItemRevisionList = new List<ItemRevision>();

        public AllowItemEditCommand()
            : base()
        {
        }

        public override void OnExecute(ExplorerCommandContext context)
        {
            // Without an open change order detail form there is no change order id to pass, so
            // nothing is done.
            CODetailForm actForm = COAssociatedRecordUtils.GetDetailForm(context);
            if (actForm == null)
            {
                return;
            }

            long moid = actForm.ChangeOrder.Id;

            // A null or empty selection ends the command without calling the lifecycle command.
            List<ItemRevision> itemRevs = COAssociatedRecordUtils.GetMultiSelectedItemRevisions(context);
            if(itemRevs == null || itemRevs.Count == 0) return;

            DocFolder rootFolder = new DocFolder(RequestWrapper.GetRootFolderRequestWrapper());
            DocumentPS.ChangeLifecycleStateCommand cmd = new DocumentPS.ChangeLifecycleStateCommand();
            // The revisions are passed as generic entities, together with the root folder and the
            // change order id.
            cmd.Execute(context, itemRevs.Cast<Request.Foundation.Currency.IEntity>().ToList(), rootFolder, moid);

            // Each revision is reported to the change list afterwards so that its node in the
            // explorer is redrawn.
            foreach (ItemRevision itemRev in itemRevs)
            {
                ItemRevision iteration = itemRev;
                context.ChangeList.OnUpdate(new ItemRevisionExplorerObject(iteration), bUpdateNode: true);
            }
        }

        public override void OnUpdate(ExplorerCommandContext context, ref ExplorerCommand.CommandState commandState)
        {
            // Hidden and disabled by default; only the edit-mode path below can show the command.
            commandState.Visible = false;
            commandState.Enabled = false;

            CODetailForm actForm = COAssociatedRecordUtils.GetDetailForm(context);
            if (actForm == null) return;

            CORecordsTabControl tabControl = COAssociatedRecordUtils.GetRecordsTabControl(context);
            if (tabControl != null && tabControl.Mode == ComponentMode.EDIT_MODE)
            {
                commandState.Visible = true;
                // A change order still in "Create" keeps the command visible but disabled.
                if (actForm.ChangeOrder.StateName == "Create")
                {
                    commandState.Enabled = false;
                    return;
                }

                List<ItemRevision> itemRevs = COAssociatedRecordUtils.GetMultiSelectedItemRevisions(context);
                // With an empty selection in edit mode, the command stays visible but disabled.
                if (itemRevs != null && itemRevs.Count > 0)
                {
                    // One uncontrolled revision hides the command. For example, with three
                    // revisions where the second is uncontrolled, the loop stops at the second and
                    // the command ends up hidden and disabled.
                    bool bControlByCO = true;
                    foreach (ItemRevision iteration in itemRevs)
                    {
                        if (!iteration.ControlledByChangeOrder)
                        {
                            bControlByCO = false;
                            break;
                        }
                    }

                    commandState.Visible = bControlByCO;
                    commandState.Enabled = bControlByCO && EditAllowedFromCurrentContext(context);
                }
            }
        }

        /// <summary>
        /// A null list gives a null output; otherwise the iteration ids are listed in selection
        /// order.
        /// </summary>
        private void ToArray(List<ItemRevision> itemRevisions, out List<long> idArray)
        {
            if (itemRevisions == null)
            {
                idArray = null;
                return;
            }

            idArray = new List<long>(itemRevisions.Count);

            for (int i = 0; i < itemRevisions.Count; i++)
            {
                ItemRevision ir = itemRevisions[i];
                idArray.Add(ir.IterationID);
            }            
        }

        /// <summary>
        /// Unlike ToArray, a null list gives an empty list instead of null.
        /// </summary>
        private List<long> ToIDArray(List<ItemRevision> itemRevs)
        {
            List<long> ids = new List<long>(itemRevs != null ? itemRevs.Count : 0);
            if (itemRevs != null)
            {
                for (int i = 0; i < itemRevs.Count; i++)
                {
                    ItemRevision ir = itemRevs[i];
                    ids.Add(ir.IterationID);
                }
            }
            return ids;
        }
    }
}
