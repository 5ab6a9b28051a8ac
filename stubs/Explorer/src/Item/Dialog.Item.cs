// Stand-in for the explorer dialog base's help and layout members (Connectivity.Explorer.Framework.
// XtraExplorerDialog) that the item extension's dialogs use.
using System.Windows.Forms;

namespace Connectivity.Explorer.Framework
{
    public partial class XtraExplorerDialog
    {
        /// <summary>The dialog's help settings; the designer code fills it.</summary>
        protected HelpProvider m_helpProviderDialog = new HelpProvider();

        /// <summary>The help topic of the dialog.</summary>
        public string HelpKeyword { get; set; }
        /// <summary>Keep the dialog where the user last put it.</summary>
        public bool PersistLocation { get; set; }
        /// <summary>The dialog's bars and menus.</summary>
        public DevExpress.XtraBars.BarManager BarManager { get; set; }

        /// <summary>The topics asked for with ShowHelp, newest last (the help viewer is not part of the stand-in).</summary>
        public static System.Collections.Generic.List<string> HelpShown { get; } = new System.Collections.Generic.List<string>();

        public void ShowHelp() { HelpShown.Add(HelpKeyword); }
    }
}
