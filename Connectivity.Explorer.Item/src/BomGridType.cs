namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The three BOM views: the multi-level tree, the first-level list and the parts-only list.
    /// Each keeps its own grid state, named by ManageCustomViewsBomForm.GetStyleContextName.
    /// </summary>
    public enum BomGridType
    {
        MultiLevel,
        FirstLevel,
        PartsOnly
    }
}
