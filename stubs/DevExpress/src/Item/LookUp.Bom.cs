// Stand-in for the DevExpress grid look-up editor (DevExpress.XtraEditors.GridLookUpEdit), its editor buttons and
// the tooltip controller: a WinForms drop-down list that shows the rows of its data source and raises the
// edit-value change when one is picked.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, Ellipsis, DropDown }

    public partial class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public partial class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    }
}

namespace DevExpress.Utils
{
    public partial class ToolTipController : Component
    {
        readonly ToolTip m_toolTip = new ToolTip();
        public void AddClientControl(Control control) { Clients.Add(control); }
        internal System.Collections.Generic.List<Control> Clients { get; } = new System.Collections.Generic.List<Control>();
        internal void SetText(Control control, string text) { m_toolTip.SetToolTip(control, text); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemGridLookUpEdit : ISupportInitialize
    {
        internal GridLookUpEdit Owner;
        object m_dataSource;
        public object DataSource { get { return m_dataSource; } set { m_dataSource = value; Owner?.FillItems(); } }
        public string NullText { get; set; }
        public GridView View { get; set; } = new GridView();
        public Size PopupFormMinSize { get; set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A drop-down list over the rows of Properties.DataSource; EditValue is the picked row.</summary>
    public partial class GridLookUpEdit : UserControl
    {
        readonly ComboBox m_combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        object m_editValue;
        bool m_filling;

        public GridLookUpEdit()
        {
            Properties = new Repository.RepositoryItemGridLookUpEdit { Owner = this };
            Height = m_combo.Height;
            Controls.Add(m_combo);
            m_combo.SelectedIndexChanged += (s, e) => { if (!m_filling) EditValue = m_combo.SelectedItem; };
        }

        public Repository.RepositoryItemGridLookUpEdit Properties { get; private set; }
        public Form PopupForm { get { return null; } }
        public Utils.ToolTipController ToolTipController { get; set; }

        string m_toolTip;
        public string ToolTip { get { return m_toolTip; } set { m_toolTip = value; ToolTipController?.SetText(m_combo, value); } }

        /// <summary>
        /// In this stub EditValue is the picked row itself, so GetSelectedDataRow always returns
        /// the same object; DevExpress keeps the ValueMember field's value in EditValue and gives
        /// the row only through GetSelectedDataRow.
        /// </summary>
        public object EditValue
        {
            get { return m_editValue; }
            set
            {
                if (Equals(m_editValue, value)) return;
                m_editValue = value;
                m_filling = true;
                m_combo.SelectedItem = value;
                m_filling = false;
                OnEditValueChanged();
            }
        }

        /// <summary>The picked row of the data source.</summary>
        public object GetSelectedDataRow() { return m_editValue; }

        /// <summary>
        /// Empty here, and this stub has no EditValueChanged event; DevExpress's OnEditValueChanged
        /// raises EditValueChanged.
        /// </summary>
        protected virtual void OnEditValueChanged() { }
        protected virtual Size CalcPopupFormSize() { return Properties.PopupFormMinSize; }

        internal void FillItems()
        {
            m_filling = true;
            m_combo.Items.Clear();
            if (Properties.DataSource is IEnumerable rows)
                foreach (var row in rows) m_combo.Items.Add(row);
            m_editValue = null;
            m_filling = false;
        }
    }
}
