namespace Connectivity.Explorer.Item
{
    /// <summary>What the BOM views report as selected: the row, its parent, the root, its quantity and its index under the parent.</summary>
    public class BomSelectionContext
    {
        public ItemUIObject SelectedItemUIObj { get; set; }
        public ItemUIObject SelectionParent { get; set; }
        public ItemUIObject Root { get; set; }
        public double SelectedItemQty { get; set; }
        public int SelectionIndex { get; set; }
    }
}
