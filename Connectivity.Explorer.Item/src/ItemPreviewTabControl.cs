using System.Windows.Forms;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The BOM tab of the item preview: the BOM control with the BOM difference bar above it (shown while comparing) and
    /// a message bar (the cloaked-rows warning) below the bar.
    /// </summary>
    public class ItemPreviewTabControl : UserControl
    {
        private readonly Label m_popupMsg = new Label { Dock = DockStyle.Top, Visible = false, AutoSize = false, Height = 20 };

        public ItemPreviewTabControl(ItemRevBomControl bomControl)
        {
            BomControl = bomControl;
            BomDiffNavigator = new BomDiffNavigator { Dock = DockStyle.Top, Visible = false, BomControl = bomControl };
            bomControl.Dock = DockStyle.Fill;
            // The BOM control asks its own Parent (not the WinForms parent) for the tab that shows its messages.
            bomControl.Parent = this;
            Controls.Add(bomControl);
            Controls.Add(m_popupMsg);
            Controls.Add(BomDiffNavigator);
        }

        public ItemRevBomControl BomControl { get; private set; }
        public BomDiffNavigator BomDiffNavigator { get; private set; }

        public void SetBomDiffNavVisibility(bool visible) { BomDiffNavigator.Visible = visible; }

        /// <summary>Shows the BOM control's message (the cloaked-rows warning) in the message bar.</summary>
        public void ShowPopupMsgControl()
        {
            m_popupMsg.Text = Resource.IDS_CLOAKED_ROWS_WARNING;
            m_popupMsg.Visible = true;
        }

        public void HidePopupMsgControl() { m_popupMsg.Visible = false; }
        public bool PopupMsgVisible { get { return m_popupMsg.Visible; } }
    }
}
