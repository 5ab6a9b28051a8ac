namespace Connectivity.Explorer.Item
{
    /// <summary>Handles rows dropped on the BOM views: a drop from the BOM itself (LocalDrop) reorders the BOM.</summary>
    public class BomDropHandler
    {
        private readonly ItemRevBomControl m_control;
        public BomDropHandler(ItemRevBomControl control) { m_control = control; }
        /// <summary>The dragged rows come from this BOM.</summary>
        public bool LocalDrop { get; set; }
    }
}
