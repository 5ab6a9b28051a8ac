/*
 * Collects a new unit of measure in a dialog: name, symbol, a base unit and a factor. On OK the
 * input is checked, and the unit is passed to the owner's metric manager with its conversion
 * stored as 1 / factor. The dialog closes only when that add succeeds. The base-unit list is
 * filled once, in the constructor, with the manager's units whose IsBase is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item.Admin
{
    /// <summary>
    /// Asks for a new unit of measure (name, symbol, base unit and the factor shown in the units
    /// grid) and adds it through the owning dialog's metric manager. The grid shows 1/Conversion,
    /// so the factor typed here is stored inverted.
    /// </summary>
    public class AddUnitDialog : XtraExplorerDialog
    {
        private readonly ManageUnitsDialog m_owner;
        private readonly TextBox m_nameTextBox = new TextBox();
        private readonly TextBox m_symbolTextBox = new TextBox();
        private readonly ComboBox m_baseUnitComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox m_factorTextBox = new TextBox { Text = "1" };
        private readonly Button m_okButton = new Button { Text = "OK" };
        private readonly Button m_cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public AddUnitDialog(ManageUnitsDialog owner)
        {
            m_owner = owner;
            ClientSize = new System.Drawing.Size(330, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            string[] labels = { "Name:", "Symbol:", "Base unit:", "Factor:" };
            Control[] editors = { m_nameTextBox, m_symbolTextBox, m_baseUnitComboBox, m_factorTextBox };
            // The four rows are 28 pixels apart. Editors sit at tops 12, 40, 68 and 96, and each
            // label sits 3 pixels lower than its editor.
            for (int i = 0; i < labels.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + i * 28, Width = 80 });
                editors[i].SetBounds(95, 12 + i * 28, 220, 21);
                Controls.Add(editors[i]);
            }
            // The buttons sit at top 132, below the last editor, which ends at 117.
            m_okButton.SetBounds(159, 132, 75, 25);
            m_cancelButton.SetBounds(240, 132, 75, 25);
            Controls.Add(m_okButton);
            Controls.Add(m_cancelButton);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
            // The OK button has no DialogResult, so Enter or a click runs the handler instead of
            // closing the dialog straight away.
            m_okButton.Click += new EventHandler(m_okButton_Click);

            List<UnitOfMeasure> units = m_owner.metricMgr.GetAllUnitsOfMeasure();
            foreach (UnitOfMeasure unit in units)
            {
                if (unit.IsBase) m_baseUnitComboBox.Items.Add(unit);
            }
            m_baseUnitComboBox.DisplayMember = "UnitName";
            // When there is no base unit, nothing is selected, and AddUnit passes base id 0.
            if (m_baseUnitComboBox.Items.Count > 0) m_baseUnitComboBox.SelectedIndex = 0;
        }

        public string UnitName { get { return m_nameTextBox.Text; } set { m_nameTextBox.Text = value; } }
        public string Symbol { get { return m_symbolTextBox.Text; } set { m_symbolTextBox.Text = value; } }
        public string Factor { get { return m_factorTextBox.Text; } set { m_factorTextBox.Text = value; } }

        /// <summary>
        /// Adds the unit; a blank name or symbol, or a factor that is not a positive number, is
        /// refused with an error and the dialog stays open.
        /// </summary>
        public bool AddUnit()
        {
            double factor;
            // Both values are trimmed for this check and for the add, so "  m " is stored as "m".
            if (UnitName.Trim().Length == 0 || Symbol.Trim().Length == 0)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.IDS_ADDUNITDIALOG_NAME_REQUIRED, Text);
                return false;
            }
            // The number is parsed in the current culture, so with German settings "1,5" means
            // 1.5. NumberStyles.Float also accepts exponents: "1e3" gives 1000. Zero, negative
            // numbers and unparsable text are all refused.
            if (!double.TryParse(Factor, NumberStyles.Float, CultureInfo.CurrentCulture, out factor) || factor <= 0)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.InvalidNumber, Text);
                return false;
            }
            UnitOfMeasure baseUnit = m_baseUnitComboBox.SelectedItem as UnitOfMeasure;
            try
            {
                // The factor is stored inverted: a factor of 4 is stored as 0.25, and "1e3" as
                // 0.001. The conversion is never infinite because the factor is greater than 0.
                m_owner.metricMgr.AddUnitOfMeasure(UnitName.Trim(), Symbol.Trim(), 1 / factor, baseUnit == null ? 0 : baseUnit.Id);
            }
            catch (Exception ex)
            {
                // Any error from the manager is shown and the dialog stays open, so the user can
                // correct the input.
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
                return false;
            }
            return true;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            if (AddUnit())
            {
                // DialogResult is set only after a successful add. Cancel and the close box leave
                // it as Cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
