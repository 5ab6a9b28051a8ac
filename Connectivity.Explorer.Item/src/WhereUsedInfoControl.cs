using System.Windows.Forms;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The counts above the where-used tree: the item's direct parents and all parents at any depth.
    /// </summary>
    public class WhereUsedInfoControl : UserControl
    {
        private readonly Label m_label = new Label { AutoSize = true, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private int m_directParents;
        private int m_totalParents;

        public WhereUsedInfoControl()
        {
            Controls.Add(m_label);
            UpdateText();
        }

        public int DirectParents
        {
            get { return m_directParents; }
            set { m_directParents = value; UpdateText(); }
        }

        public int TotalParents
        {
            get { return m_totalParents; }
            set { m_totalParents = value; UpdateText(); }
        }

        /// <summary>The text the control shows.</summary>
        public string InfoText { get { return m_label.Text; } }

        private void UpdateText()
        {
            m_label.Text = "Direct parents: " + m_directParents + "    Total parents: " + m_totalParents;
        }
    }
}
