using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The driver of the where-used tree: the item and the revisions that use it, one node each. When parents are
    /// added from a change order, each node carries a check box that shows whether the revision is to be added.
    /// </summary>
    public class WhereUsedTreeDriver : TreeListDriver
    {
        public delegate void CellValueChangedHandler(WhereUsedTreeDriver sender, CellValueChangedEventArgs e);

        private ComponentMode m_mode;

        public WhereUsedTreeDriver(TreeList treeList, string serviceName, ComponentMode mode)
            : base(treeList, serviceName)
        {
            Mode = mode;
            treeList.CellValueChanged += (sender, e) => CellValueChanged?.Invoke(this, e);
        }

        public event CellValueChangedHandler CellValueChanged;

        /// <summary>Check boxes are shown only in the add-from-change-order mode.</summary>
        public ComponentMode Mode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;
                TreeList.OptionsView.ShowCheckBoxes = (m_mode == ComponentMode.ADD_FROM_CO_MODE);
            }
        }

        /// <summary>A revision chosen for the change order (SELECT) is checked; any other state is not.</summary>
        protected override void InitNode(TreeListNode node, IExplorerObject obj)
        {
            ItemRevisionExplorerObject itemRevisionObject = obj as ItemRevisionExplorerObject;
            if (m_mode == ComponentMode.ADD_FROM_CO_MODE && itemRevisionObject != null)
            {
                node.Checked = itemRevisionObject.ItemRevision.AddToCO == ItemRevision.AddToCOTypes.SELECT;
            }
        }
    }
}
