// Stand-in for the DevExpress editors the BOM tab uses (DevExpress.XtraEditors ImageComboBoxEdit, DateEdit, StyleController,
// DevExpress.Utils.ImageCollection and the editor events): WinForms combo boxes and date pickers that raise the same events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Utils
{
    public partial class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionStreamer ImageStream { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public void BeginInit() { }
        public void EndInit() { }
    }

    [Serializable]
    public partial class ImageCollectionStreamer { }

    public partial class AppearanceOptions { public bool UseBackColor { get; set; } public bool UseForeColor { get; set; } }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Simple }
    public partial class MaskProperties { public MaskType MaskType { get; set; } public string EditMask { get; set; } }
}

namespace DevExpress.XtraEditors.Controls
{
    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public ImageComboBoxItem(object value) { Value = value; Description = Convert.ToString(value); }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() { return Description; }
    }

    public partial class ImageComboBoxItemCollection : System.Collections.ObjectModel.Collection<ImageComboBoxItem>
    {
        internal Action Changed;
        protected override void InsertItem(int index, ImageComboBoxItem item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
        public void AddRange(ImageComboBoxItem[] items) { foreach (var i in items) Add(i); }
        /// <summary>Adds an item and returns its index.</summary>
        public new int Add(ImageComboBoxItem item) { base.Add(item); return Count - 1; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
    public partial class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
    public partial class BaseContainerValidateEditorEventArgs : CancelEventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; Valid = true; }
        public object Value { get; set; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
    }

    public partial class RepositoryItemImageComboBox : RepositoryItem, ISupportInitialize
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class RepositoryItemDateEdit : RepositoryItem, ISupportInitialize
    {
        public DateTime MinValue { get; set; } = DateTimePicker.MinimumDateTime;
        public DateTime MaxValue { get; set; } = DateTimePicker.MaximumDateTime;
        public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; }
        public RepositoryItem CalendarTimeProperties { get; } = new RepositoryItemDateEdit.CalendarTime();
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public void BeginInit() { }
        public void EndInit() { }
        public partial class CalendarTime : RepositoryItem, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class StyleController : Component, ISupportInitialize
    {
        public StyleController() { }
        public StyleController(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Base of the editors: the edited value.</summary>
    public partial class BaseEdit : UserControl
    {
        object m_editValue;
        public StyleController StyleController { get; set; }
        public event EventHandler EditValueChanged;
        public virtual object EditValue
        {
            get { return m_editValue; }
            set { if (Equals(m_editValue, value)) return; m_editValue = value; OnEditValueChanged(); }
        }
        protected virtual void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A drop-down list of image items; EditValue is the picked item's value.</summary>
    public partial class ImageComboBoxEdit : BaseEdit
    {
        readonly ComboBox m_combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        bool m_filling;

        public ImageComboBoxEdit()
        {
            Height = m_combo.Height;
            Controls.Add(m_combo);
            // Items reports every insert, remove and clear through this internal hook, so the
            // inner combo box is rebuilt whenever the list changes.
            Properties.Items.Changed = Fill;
            // Inside Fill or the SelectedIndex setter, m_filling is set, so the combo's own index
            // change is not fed back into SelectedIndex.
            m_combo.SelectedIndexChanged += (s, e) => { if (!m_filling) SelectedIndex = m_combo.SelectedIndex; };
        }

        public Repository.RepositoryItemImageComboBox Properties { get; } = new Repository.RepositoryItemImageComboBox();
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        int m_selectedIndex = -1;
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                // An index below -1 or at or past the item count is ignored. For example, with 3
                // items, 3 is dropped and -1 clears the selection and sets EditValue to null.
                if (value < -1 || value >= Properties.Items.Count || value == m_selectedIndex) return;
                m_selectedIndex = value;
                m_filling = true;
                m_combo.SelectedIndex = value;
                m_filling = false;
                EditValue = (SelectedItem as ImageComboBoxItem)?.Value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object SelectedItem
        {
            get { return m_selectedIndex >= 0 && m_selectedIndex < Properties.Items.Count ? Properties.Items[m_selectedIndex] : null; }
            set { SelectedIndex = Properties.Items.IndexOf(value as ImageComboBoxItem); }
        }

        void Fill()
        {
            m_filling = true;
            m_combo.Items.Clear();
            foreach (var i in Properties.Items) m_combo.Items.Add(i);
            if (m_selectedIndex >= Properties.Items.Count) m_selectedIndex = -1;
            if (m_selectedIndex >= 0) m_combo.SelectedIndex = m_selectedIndex;
            m_filling = false;
        }
    }

    /// <summary>A date editor over a date picker; EditValue is the date.</summary>
    public partial class DateEdit : BaseEdit
    {
        readonly DateTimePicker m_picker = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Short };
        bool m_setting;

        public DateEdit()
        {
            Height = m_picker.Height;
            Controls.Add(m_picker);
            // The picker's time part is dropped. Because a DateTimePicker cannot show an empty
            // value, a null EditValue leaves the picker on its last date.
            m_picker.ValueChanged += (s, e) => { if (!m_setting) EditValue = m_picker.Value.Date; };
        }

        public Repository.RepositoryItemDateEdit Properties { get; } = new Repository.RepositoryItemDateEdit();
        public event ConvertEditValueEventHandler ParseEditValue;

        public DateTime DateTime
        {
            get { return EditValue is DateTime d ? d : DateTime.MinValue; }
            set { EditValue = value; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                if (value is DateTime d)
                {
                    // Dates below Properties.MinValue are raised to it, and MaxValue is not
                    // consulted in this stub. A date outside the picker's own range is still
                    // stored but leaves the picker's display unchanged.
                    if (d < Properties.MinValue) d = Properties.MinValue;
                    m_setting = true;
                    if (d >= DateTimePicker.MinimumDateTime && d <= DateTimePicker.MaximumDateTime) m_picker.Value = d;
                    m_setting = false;
                    value = d;
                }
                base.EditValue = value;
            }
        }

        /// <summary>
        /// A ParseEditValue handler that sets Handled supplies the value. Otherwise the text goes
        /// through DateTime.TryParse in the current culture, and text that fails to parse gives
        /// null.
        /// </summary>
        public override string Text { get { return EditValue is DateTime d ? d.ToShortDateString() : string.Empty; } set { var e = new ConvertEditValueEventArgs(value); ParseEditValue?.Invoke(this, e); EditValue = e.Handled ? e.Value : (DateTime.TryParse(value, out var d) ? (object)d : null); } }
    }
}
