/*
 * Lets the user choose a title and the sections of a printed change-order summary. The dialog
 * starts with the title "<number> Summary" and all five sections checked. It copies the user's
 * choices into its PrintCOSummary object as the form closes.
 */
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Services.ChangeOrder;

namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>The choices for a printed change-order summary: its title and the sections to print.</summary>
    public class PrintCOSummary
    {
        public string ReportTitleTextEdit { get; set; }
        /// <summary>
        /// All five sections default to checked, matching the check boxes the dialog starts with.
        /// </summary>
        public bool AssociatedRecordsListIsChecked { get; set; } = true;
        public bool PropertyListIsChecked { get; set; } = true;
        public bool CommentsListIsChecked { get; set; } = true;
        public bool AttachfileListIsChecked { get; set; } = true;
        public bool RoutingListIsChecked { get; set; } = true;
    }

    /// <summary>Asks for the summary's title and sections; OK keeps them in PrintCOSummary.</summary>
    public class PrintCOSummaryDialog : XtraExplorerDialog
    {
        private readonly TextBox m_title = new TextBox { Dock = DockStyle.Top };
        private readonly CheckedListBox m_sections = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public PrintCOSummaryDialog(ChangeOrder changeOrder)
        {
            Text = "Print Change Order Summary";
            Size = new System.Drawing.Size(360, 280);
            PrintCOSummary = new PrintCOSummary { ReportTitleTextEdit = changeOrder.Number + " Summary" };
            m_title.Text = PrintCOSummary.ReportTitleTextEdit;
            // The position of each section in this list is the index that FormClosing reads, from
            // 0 to 4. Reordering the list means changing those indexes too.
            foreach (string section in new[] { "Associated records", "Properties", "Comments", "Attached files", "Routing" })
                m_sections.Items.Add(section, true);
            Controls.Add(m_sections);
            Controls.Add(m_title);
            AddOkCancel(Controls);
            // This runs on every close, Cancel included. PrintCOSummary therefore holds the
            // dialog's values whatever DialogResult is.
            FormClosing += (s, e) =>
            {
                PrintCOSummary.ReportTitleTextEdit = m_title.Text;
                PrintCOSummary.AssociatedRecordsListIsChecked = m_sections.GetItemChecked(0);
                PrintCOSummary.PropertyListIsChecked = m_sections.GetItemChecked(1);
                PrintCOSummary.CommentsListIsChecked = m_sections.GetItemChecked(2);
                PrintCOSummary.AttachfileListIsChecked = m_sections.GetItemChecked(3);
                PrintCOSummary.RoutingListIsChecked = m_sections.GetItemChecked(4);
            };
        }

        public PrintCOSummary PrintCOSummary { get; private set; }
    }
}
