// Stand-in for the DevExpress grid view's selection options (DevExpress.XtraGrid.Views.Grid.GridViewOptionsSelection)
// as the item extension's designer code sets them.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridViewOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public partial class GridView
    {
        public GridViewOptionsSelection OptionsSelection { get; } = new GridViewOptionsSelection();
    }
}
