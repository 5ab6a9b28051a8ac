// Stand-in for the client library's themed grid and tool strip helpers (Autodesk.DataManagement.Client.
// Framework.Forms.Controls.Utils) as the item extension's dialogs use them.
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls.Utils
{
    /// <summary>Gives a grid view the explorer's look; the stand-in keeps the attached view.</summary>
    public partial class GridStyleAdapter
    {
        public GridView View { get; private set; }
        public void Attach(GridView view, bool showGroupPanel) { View = view; view.OptionsView.ShowGroupPanel = showGroupPanel; }
    }

    /// <summary>Paints a tool strip without its border.</summary>
    public partial class ThemedToolStripRendererWithoutBorder : ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
    }
}

namespace Connectivity.Common.Windows
{
    /// <summary>The client library's skins as the explorer's windows reach them (SkinUtils.WinFormsTheme.Instance).</summary>
    public static partial class SkinUtils
    {
        public partial class WinFormsTheme : Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WinFormsTheme { }
    }
}
