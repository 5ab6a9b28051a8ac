/*
 * Shows one change order in a window: a header with its number, title, state and description above
 * a grid of its associated items and files. Setting ChangeOrder on the form passes it to the
 * records tab, which asks the item and document services for the records and binds them to the
 * grid. The tab's selection set is the form's selection and selection provider. Focusing a grid
 * row, or a SetSelection call, replaces that selection with the one record.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Framework;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>
    /// The change order's window: its number, title, state and description, and the records tab with
    /// the associated items and files. It is the active control of the commands run from it.
    /// </summary>
    public class CODetailForm : XtraExplorerDialog, ActiveControlObject
    {
        private readonly Label m_header = new Label { Dock = DockStyle.Top, Height = 60 };

        public CODetailForm(ChangeOrder changeOrder, ComponentMode mode)
        {
            Size = new System.Drawing.Size(640, 420);
            // RecordsTab is added before the header. WinForms docks the last-added control first,
            // so the header takes the top 60 pixels and the grid fills what is left.
            RecordsTab = new CORecordsTabControl { Dock = DockStyle.Fill, Mode = mode };
            Controls.Add(RecordsTab);
            Controls.Add(m_header);
            // This runs last because the setter writes to RecordsTab and the header and loads the
            // records. For example, Number "42" and Title "Bracket" give the caption "42 -
            // Bracket".
            ChangeOrder = changeOrder;
        }

        public ChangeOrder ChangeOrder
        {
            get { return RecordsTab.ChangeOrder; }
            set
            {
                RecordsTab.ChangeOrder = value;
                Text = value.Number + " - " + value.Title;
                // The header has three lines at least: number and title, "State: " with the state
                // name, then the description.
                m_header.Text = value.Number + "  " + value.Title + "\nState: " + value.StateName + "\n" + value.Description;
            }
        }

        public CORecordsTabControl RecordsTab { get; private set; }
        public bool ActivityCancelled { get; set; }
        public bool ActivityInProcess { get; set; }

        public Control Control { get { return this; } }
        /// <summary>
        /// Both properties return the same ExplorerSelectionSet object, the one the tab fills.
        /// </summary>
        public ExplorerSelectionSet SelectionSet { get { return RecordsTab.SelectionSet; } }
        public ISelectionProvider SelectionProvider { get { return RecordsTab.SelectionSet; } }
        public CommandProviderSet CommandProviders { get; } = new CommandProviderSet();
        /// <summary>
        /// A null selection is filtered out by Select and leaves the selection empty. The callback
        /// is still given true.
        /// </summary>
        public void SetSelection(IExplorerObject selection, SetSelectionCallback callback) { RecordsTab.Select(selection); if (callback != null) callback(true); }
        public void Activate(IExplorerObject activatedObject) { }
        public void Deactivate() { }
    }

    /// <summary>The records tab: a grid of the items and files associated with the change order.</summary>
    public class CORecordsTabControl : UserControl
    {
        private readonly GridControl m_grid = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView m_view = new GridView();
        private ChangeOrder m_changeOrder;
        /// <summary>
        /// This is replaced by a new list on each Populate, not cleared.
        /// </summary>
        private List<ICOAssociatedRecord> m_records = new List<ICOAssociatedRecord>();

        public CORecordsTabControl()
        {
            m_view.Columns.AddField("Name");
            m_view.Columns.AddField("RecordType");
            m_view.Columns.AddField("Title");
            m_view.Columns.AddField("State");
            m_grid.MainView = m_view;
            // GetRow returns the bound record for the focused row, so focusing a row makes that
            // record the only selection. A row whose object is not an IExplorerObject clears the
            // selection.
            m_view.FocusedRowChanged += (s, e) => Select(m_view.GetRow(e.FocusedRowHandle) as IExplorerObject);
            Controls.Add(m_grid);
        }

        public ComponentMode Mode { get; set; }
        public ExplorerSelectionSet SelectionSet { get; } = new ExplorerSelectionSet();
        /// <summary>
        /// This returns the list as it stands now. A reference taken before a later Populate still
        /// points to the old list.
        /// </summary>
        public IList<ICOAssociatedRecord> Records { get { return m_records; } }

        public ChangeOrder ChangeOrder
        {
            get { return m_changeOrder; }
            set { m_changeOrder = value; Populate(); }
        }

        /// <summary>
        /// ChangeOrder must be set before this runs. Items are added before files, so the grid
        /// lists all item rows first. Each record also carries the change order's Id.
        /// </summary>
        public void Populate()
        {
            m_records = new List<ICOAssociatedRecord>();
            foreach (ItemRevision rev in ItemServices.Instance.GetItemRevisionsByItemIterationIds(null, m_changeOrder.ItemIterationIds))
                m_records.Add(new COAssociatedRecordItem(rev, m_changeOrder.Id));
            foreach (FileVersion fv in DocServices.Instance.GetFileVersionsByIDs(null, m_changeOrder.FileVersionIds.ToArray()))
                m_records.Add(new COAssociatedRecordFile(fv, m_changeOrder.Id));
            m_grid.DataSource = m_records;
        }

        /// <summary>Makes the given records the selection.</summary>
        public void Select(params IExplorerObject[] records)
        {
            // Select clears the selection first. A call with no arguments therefore leaves the
            // selection empty.
            SelectionSet.Clear();
            foreach (IExplorerObject record in records.Where(r => r != null))
                SelectionSet.Add(record);
        }
    }
}
