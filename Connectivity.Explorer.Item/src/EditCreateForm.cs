using System;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// The dialog that edits or creates an item. While one is open in edit mode, the item
    /// commands that change items elsewhere stay disabled (EditModeDialogExists).
    /// </summary>
    public partial class EditCreateForm : XtraExplorerDialog
    {
        private static int m_openEditModeDialogs;
        private bool m_counted;

        public EditCreateForm(ComponentMode mode, ItemRevision itemRevision)
        {
            Mode = mode;
            ItemRevision = itemRevision;
            Text = itemRevision == null ? string.Empty : itemRevision.ItemNumber;
        }

        public ComponentMode Mode { get; private set; }

        public ItemRevision ItemRevision { get; private set; }

        /// <summary>An error that keeps the item from being saved (a circular BOM reference); null when saving is allowed.</summary>
        public Exception SaveDisabledError { get; set; }

        public static bool EditModeDialogExists
        {
            get { return m_openEditModeDialogs > 0; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Mode == ComponentMode.EDIT_MODE && !m_counted)
            {
                m_counted = true;
                m_openEditModeDialogs++;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (m_counted)
            {
                m_counted = false;
                m_openEditModeDialogs--;
            }
            base.OnFormClosed(e);
        }
    }
}
