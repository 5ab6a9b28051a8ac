// Stand-in for the DevExpress editors (DevExpress.XtraEditors): thin WinForms controls.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class XtraUserControl : UserControl { }
    public partial class XtraForm : Form { }
    public partial class SimpleButton : Button { }
    public partial class LabelControl : Label { public LabelControl() { AutoSize = true; } }
}
