/*
 * Shows the units of measure from MetricMgr in a read-only grid and lets the user add, remove or
 * set the default unit. The Load handler fills the grid, wires the grid events and builds a
 * right-click popup menu that mirrors the three tool-strip buttons and shares their click
 * handlers. After an add or a remove, UpdateData reloads the whole list from MetricMgr. Setting a
 * default calls the item service first and then flips IsDefault on the rows already bound to the
 * grid. UpdateButtons keeps the remove and set-default buttons in step with the focused row, and
 * the popup menu copies that state each time it opens.
 */
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Forms.Controls.Utils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Connectivity.Application.VaultBase;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation;
using Connectivity.Services.Item;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Connectivity.Explorer.Item.Admin
{
    /// <summary>
    /// A modal dialog whose grid rows are UnitOfMeasure objects; the default unit is marked by a
    /// tick drawn in an extra leading column.
    /// </summary>
    public class ManageUnitsDialog : XtraExplorerDialog
    {
        private BarManager m_barManager;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gridviewUnits;
        private GridControl m_gridctrlUnits;
        private SimpleButton m_btnHelp;
        private DevExpress.XtraEditors.SimpleButton m_doneButton;
        private DevExpress.XtraEditors.SimpleButton m_helpButton;
        /// <summary>
        /// Loads and deletes units, checks whether a base unit is in use, and is exposed through
        /// the metricMgr property.
        /// </summary>
        private MetricMgr m_metricMgr = new MetricMgr();
        private UnitOfMeasure selectedBaseUnit = new UnitOfMeasure();
        /// <summary>
        /// Each UpdateData replaces this list with MetricMgr's result; the grid is bound to a
        /// separate list that holds the same objects.
        /// </summary>
        private List<UnitOfMeasure> m_allUnitsList;
        private GridStyleAdapter m_gridStyleAdapter;
        private PopupMenu m_popupMenu;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_addToolStripButton;
        private System.Windows.Forms.ToolStripButton m_removeToolStripButton;
        private System.Windows.Forms.ToolStripButton m_setDefaultToolStripButton;
        /// <summary>
        /// Field name of the extra tick column that UpdateData adds; both custom-draw handlers
        /// recognise the column only by this name.
        /// </summary>
        private readonly string m_defaultStatusColumnField = "DefaultStatusField";
        /// <summary>
        /// Image order is 0 add, 1 delete, 2 tick; the tool strip and the bar manager share this
        /// list, so the buttons and the popup items use the same indexes.
        /// </summary>
        private readonly System.Windows.Forms.ImageList m_imageList = new System.Windows.Forms.ImageList();

        public MetricMgr metricMgr
        {
            get { return m_metricMgr; }
        }

        /// <summary>
        /// Only the controls are built here; data loading and event wiring wait for Load.
        /// </summary>
        public ManageUnitsDialog()
        {
            InitializeComponent();

            // hold on to a reference to the bar manager
            m_barManager = new BarManager() { Form = this };
            // The popup menu from InitializeComponent has no manager yet; Load attaches it to this
            // bar manager.
            this.BarManager = m_barManager;

            this.Load += new EventHandler(ManageUnitsDialog_Load);
        }

        /// <summary>
        /// Init runs first so the grid already has its rows and columns when the style adapter and
        /// handlers are attached; the closing UpdateButtons sets button state for row 0, which Init
        /// focuses.
        /// </summary>
        private void ManageUnitsDialog_Load(object sender, EventArgs e)
        {
            Init();

            m_gridStyleAdapter = new GridStyleAdapter();
            m_gridStyleAdapter.Attach(m_gridviewUnits, false);
            m_gridviewUnits.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(m_gridviewUnits_CustomDrawColumnHeader);
            m_gridviewUnits.CustomDrawCell += new RowCellCustomDrawEventHandler(m_gridviewUnits_CustomDrawCell);
            this.m_gridviewUnits.DoubleClick += new EventHandler(this.m_gridviewUnits_DoubleClick);
            this.m_gridviewUnits.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.m_gridviewUnits_FocusedRowChanged);
            m_imageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.IDI_ADD));
            m_imageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.IDI_DELETE));
            m_imageList.Images.Add(FrameworkImages.GetImage(FrameworkImages.ImageIds16.IDI_CHECK_TICK));
            m_toolStrip.ImageList = m_imageList;
            m_toolStrip.Renderer = new ThemedToolStripRendererWithoutBorder();
            m_addToolStripButton.ImageIndex = 0;
            m_addToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            m_removeToolStripButton.ImageIndex = 1;
            m_removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            m_setDefaultToolStripButton.ImageIndex = 2;
            m_setDefaultToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            m_addToolStripButton.Click += new EventHandler(m_addToolStripButton_Click);
            m_removeToolStripButton.Click += new EventHandler(m_removeToolStripButton_Click);
            m_setDefaultToolStripButton.Click += new EventHandler(m_setDefaultToolStripButton_Click);

            // Setup popup menu
            m_barManager.Images = m_imageList;
            m_popupMenu.Manager = m_barManager;
            // Each popup item keeps its tool-strip button in Tag so the popup handler can copy
            // that button's Enabled state, and it reuses the button's click handler.
            var barButtonItem = new BarButtonItem(m_barManager, m_addToolStripButton.Text)
            {
                Tag = m_addToolStripButton
            };
            m_popupMenu.AddItem(barButtonItem);
            barButtonItem.ItemClick += new ItemClickEventHandler(m_addToolStripButton_Click);
            barButtonItem.ImageIndex = 0;
            barButtonItem = new BarButtonItem(m_barManager, m_removeToolStripButton.Text)
            {
                Tag = m_removeToolStripButton
            };
            m_popupMenu.AddItem(barButtonItem);
            barButtonItem.ItemClick += new ItemClickEventHandler(m_removeToolStripButton_Click);
            barButtonItem.ImageIndex = 1;
            barButtonItem = new BarButtonItem(m_barManager, m_setDefaultToolStripButton.Text)
            {
                Tag = m_setDefaultToolStripButton
            };
            // BeginGroup puts a separator before the set-default item.
            m_popupMenu.AddItem(barButtonItem).BeginGroup = true;
            barButtonItem.ItemClick += new ItemClickEventHandler(m_setDefaultToolStripButton_Click);
            barButtonItem.ImageIndex = 2;

            m_gridviewUnits.PopupMenuShowing += new PopupMenuShowingEventHandler(m_gridviewUnits_PopupMenuShowing);
            UpdateButtons();
        }

        /// <summary>
        /// Returns without change when no data row is focused. Add always stays enabled; remove is
        /// disabled for system units and for the default unit, and set-default is disabled when the
        /// row is already the default.
        /// </summary>
        private void UpdateButtons()
        {
            if (m_gridviewUnits.FocusedRowHandle < 0) return;
            var uom = m_gridviewUnits.GetRow(m_gridviewUnits.FocusedRowHandle) as UnitOfMeasure;
            if (uom == null) return;

            m_setDefaultToolStripButton.Enabled = !uom.IsDefault;
            m_removeToolStripButton.Enabled = !uom.SystemUnitOfMeasure && !uom.IsDefault;
        }

        /// <summary>
        /// The grid's own menus are always suppressed; this menu opens only for a right-click on a
        /// row, and never on headers or empty space.
        /// </summary>
        private void m_gridviewUnits_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            var gridView = sender as GridView;
            var hitInfo = gridView.CalcHitInfo(e.Point);

            e.Allow = false;
            if (!hitInfo.InRow)
                return;

            if (e.MenuType == GridMenuType.Row)
            {
                e.Allow = true;
                // Every BarButtonItem in the manager must carry a ToolStripButton in Tag, or the
                // Enabled copy below throws.
                foreach (BarItem item in m_popupMenu.Manager.Items)
                {
                    if (item is BarButtonItem)
                    {
                        var barItem = item as BarButtonItem;
                        barItem.Enabled = (barItem.Tag as ToolStripButton).Enabled;
                    }
                }
                m_popupMenu.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// Does nothing for null or for a unit that is already the default, so double-clicking the
        /// current default makes no server call.
        /// </summary>
        private void SetDefaultUnitOfMeasure(UnitOfMeasure uom)
        {
            if (uom != null && !uom.IsDefault)
            {
                // The server is set first, so a failed call leaves the grid showing the old default.
                try
                {
                    ItemServices.Instance.SetDefaultUnitOfMeasure(ConnectionManager.Instance.Connection, uom.Id);
                }
                catch (Exception ex)
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
                    return;
                }
                m_gridctrlUnits.BeginUpdate();

                (m_gridctrlUnits.DataSource as List<UnitOfMeasure>).ForEach(u =>
                {
                    u.IsDefault = u.Id == uom.Id;
                });

                m_gridctrlUnits.RefreshDataSource();
                m_gridctrlUnits.EndUpdate();

                // The new default row loses its remove and set-default buttons.
                UpdateButtons();
            }
        }

        /// <summary>
        /// Uses the row under the mouse rather than the focused row; off a data row, uom is
        /// expected to be null, so nothing happens.
        /// </summary>
        private void m_gridviewUnits_DoubleClick(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            Point pt = gridView.GridControl.PointToClient(Control.MousePosition);
            var info = m_gridviewUnits.CalcHitInfo(pt);

            UnitOfMeasure uom = m_gridviewUnits.GetRow(info.RowHandle) as UnitOfMeasure;
            SetDefaultUnitOfMeasure(uom);
        }

        /// <summary>
        /// Only paints the tick column, and only for the default row; other cells keep Handled
        /// false and get the grid's normal painting.
        /// </summary>
        private void m_gridviewUnits_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            e.Handled = false;
            if (e.Column == null || e.Column.FieldName != m_defaultStatusColumnField) return;

            UnitOfMeasure uom = m_gridviewUnits.GetRow(e.RowHandle) as UnitOfMeasure;
            if (uom == null) return;

            if (uom.IsDefault)
            {
                var img = FrameworkImages.GetImage(FrameworkImages.ImageIds16.IDI_CHECK_TICK);
                FrameworkUtils.DrawCenteredImage(e.Graphics, e.Bounds, img, false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Replaces the header caption of the tick column with the tick image; if getting or
        /// drawing the image fails, the error is swallowed and the header is painted normally.
        /// </summary>
        private void m_gridviewUnits_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            e.Handled = false;
            if (e.Column == null || e.Column.FieldName != m_defaultStatusColumnField) return;

            try
            {
                Image image = FrameworkImages.GetImage(FrameworkImages.ImageIds16.IDI_CHECK_TICK);
                if (image != null)
                {
                    e.Info.Caption = null;
                    e.Painter.DrawObject(e.Info); // draw the caption background
                    FrameworkUtils.DrawCenteredImage(e.Graphics, e.Bounds, image, false); // draw a centered image
                    e.Handled = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The done button is both AcceptButton and CancelButton, so Enter and Esc both close the
        /// dialog. Its DialogResult is Cancel, but its click handler sets OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageUnitsDialog));
            this.m_doneButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnHelp = new DevExpress.XtraEditors.SimpleButton();
            this.m_gridviewUnits = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_gridctrlUnits = new DevExpress.XtraGrid.GridControl();
            this.m_helpButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_addToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_setDefaultToolStripButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridviewUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridctrlUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_popupMenu)).BeginInit();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_doneButton
            // 
            resources.ApplyResources(this.m_doneButton, "m_doneButton");
            this.m_doneButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_doneButton.Name = "m_doneButton";
            this.m_helpProviderDialog.SetShowHelp(this.m_doneButton, ((bool)(resources.GetObject("m_doneButton.ShowHelp"))));
            this.m_doneButton.Click += new System.EventHandler(this.m_doneButton_Click);
            // 
            // m_btnHelp
            // 
            this.m_btnHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_helpProviderDialog.SetShowHelp(this.m_btnHelp, ((bool)(resources.GetObject("m_btnHelp.ShowHelp"))));
            // 
            // m_gridviewUnits
            // 
            this.m_gridviewUnits.Appearance.ColumnFilterButton.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_gridviewUnits.Appearance.ColumnFilterButton.BorderColor")));
            this.m_gridviewUnits.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
            this.m_gridviewUnits.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.m_gridviewUnits.GridControl = this.m_gridctrlUnits;
            resources.ApplyResources(this.m_gridviewUnits, "m_gridviewUnits");
            this.m_gridviewUnits.Name = "m_gridviewUnits";
            this.m_gridviewUnits.OptionsBehavior.Editable = false;
            this.m_gridviewUnits.OptionsMenu.EnableColumnMenu = false;
            this.m_gridviewUnits.OptionsMenu.EnableFooterMenu = false;
            this.m_gridviewUnits.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_gridviewUnits.OptionsNavigation.UseTabKey = false;
            this.m_gridviewUnits.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_gridviewUnits.OptionsView.ShowGroupPanel = false;
            // 
            // m_gridctrlUnits
            // 
            resources.ApplyResources(this.m_gridctrlUnits, "m_gridctrlUnits");
            this.m_gridctrlUnits.MainView = this.m_gridviewUnits;
            this.m_gridctrlUnits.Name = "m_gridctrlUnits";
            this.m_helpProviderDialog.SetShowHelp(this.m_gridctrlUnits, ((bool)(resources.GetObject("m_gridctrlUnits.ShowHelp"))));
            this.m_gridctrlUnits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_gridviewUnits});
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpProviderDialog.SetShowHelp(this.m_helpButton, ((bool)(resources.GetObject("m_helpButton.ShowHelp"))));
            this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
            // 
            // m_popupMenu
            // 
            this.m_popupMenu.Name = "m_popupMenu";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addToolStripButton,
            this.m_removeToolStripButton,
            this.m_setDefaultToolStripButton});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // m_addToolStripButton
            // 
            this.m_addToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_addToolStripButton, "m_addToolStripButton");
            this.m_addToolStripButton.Name = "m_addToolStripButton";
            // 
            // m_removeToolStripButton
            // 
            this.m_removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_removeToolStripButton, "m_removeToolStripButton");
            this.m_removeToolStripButton.Name = "m_removeToolStripButton";
            // 
            // m_setDefaultToolStripButton
            // 
            this.m_setDefaultToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_setDefaultToolStripButton, "m_setDefaultToolStripButton");
            this.m_setDefaultToolStripButton.Name = "m_setDefaultToolStripButton";
            // 
            // ManageUnitsDialog
            // 
            this.AcceptButton = this.m_doneButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_doneButton;
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_gridctrlUnits);
            this.Controls.Add(this.m_doneButton);
            this.Controls.Add(this.m_helpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.m_helpProviderDialog.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.HelpKeyword = "ID_unitsOfMeasure.htm";
            this.m_helpProviderDialog.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ManageUnitsDialog";
            this.PersistLocation = true;
            this.m_helpProviderDialog.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ((System.ComponentModel.ISupportInitialize)(this.m_gridviewUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridctrlUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_popupMenu)).EndInit();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Clears the list, loads the rows, adds a grid sort by UnitName ascending and focuses the
        /// first row.
        /// </summary>
        private void Init()
        {
			m_allUnitsList = new List<UnitOfMeasure>();		

            //Update all units list
            UpdateData();
            // This grid sort keeps rows in name order in the view, on top of the list sort done in
            // UpdateData.
            m_gridviewUnits.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(this.m_gridviewUnits.Columns["UnitName"], DevExpress.Data.ColumnSortOrder.Ascending) });
           
            //Set focused focus so that the correspondent row is picked.
            m_gridviewUnits.FocusedRowHandle = 0; // this is the default anyway
            
            m_gridviewUnits.OptionsView.ShowGroupPanel = false;
        }

        /// <summary>
        /// This updates the list from DB
        /// </summary> 
        private void UpdateData()
        {
            // Rebinding the grid to a new list each time lets an add or a remove show up without
            // editing the old list in place.
            List<UnitOfMeasure> allUnits = new List<UnitOfMeasure>();
            m_allUnitsList = m_metricMgr.GetAllUnitsOfMeasure();

            //Reset this selected base unit.
            selectedBaseUnit.BaseUnitOfMeasureId = 0;

            for (int i = 0; i < m_allUnitsList.Count; i++)
            {
                UnitOfMeasure uofm = m_allUnitsList[i];
                // The factor is shown inverted, for example 0.5 becomes 2 and 1000 becomes 0.001.
                // A stored 0 becomes positive infinity under double division. The returned objects
                // are changed in place.
                uofm.Conversion = (double)(1 / (double)uofm.Conversion);
                allUnits.Add(uofm);
            }

            //sort the uom by name
            allUnits.Sort((x, y) => { return string.Compare(x.UnitName, y.UnitName); });
            m_gridctrlUnits.DataSource = allUnits;
            // These columns come from the UnitOfMeasure properties when the grid is first bound; a
            // VisibleIndex of -1 hides them. A property name that does not match makes the indexer
            // return null and this line throws.
            m_gridviewUnits.Columns["Id"].VisibleIndex = -1;
            m_gridviewUnits.Columns["BaseUnitOfMeasureId"].VisibleIndex = -1;
            m_gridviewUnits.Columns["SystemUnitOfMeasure"].VisibleIndex = -1;
            m_gridviewUnits.Columns["SystemName"].VisibleIndex = -1;
            m_gridviewUnits.Columns["IsDefault"].VisibleIndex = -1;
            m_gridviewUnits.Columns["IsBase"].VisibleIndex = -1;

            // The tick column is created only once, so repeated reloads do not add duplicate
            // columns.
            if (m_gridviewUnits.Columns[m_defaultStatusColumnField] == null)
            {
                var col = new GridColumn();
                col.FieldName = m_defaultStatusColumnField;
                col.Width = 20;
                col.OptionsColumn.FixedWidth = true;
                col.OptionsColumn.AllowMove = false;
                col.OptionsColumn.AllowSize = false;
                m_gridviewUnits.Columns.Add(col);
            }

            // Visible order: tick, name, symbol, base symbol, factor.
            m_gridviewUnits.Columns[m_defaultStatusColumnField].VisibleIndex = 0;
            m_gridviewUnits.Columns["UnitName"].VisibleIndex = 1;
            m_gridviewUnits.Columns["Abbreviation"].VisibleIndex = 2;
            m_gridviewUnits.Columns["BaseUofMSymbol"].VisibleIndex = 3;
            m_gridviewUnits.Columns["Conversion"].VisibleIndex = 4;
            m_gridviewUnits.Columns["UnitName"].Caption = Resource.IDS_MANAGEUNITSDIALOG_NAME_GRIDCOLUMN_CAPTION;
            m_gridviewUnits.Columns["Abbreviation"].Caption = Resource.IDS_MANAGEUNITSDIALOG_SYMBOL_GRIDCOLUMN_CAPTION;
            m_gridviewUnits.Columns["Conversion"].Caption = Resource.IDS_MANAGEUINTSDIALOG_FACTOR_GRIDCOLUMN_CAPTION;
            m_gridviewUnits.Columns["BaseUofMSymbol"].Caption = Resource.IDS_MANAGEUINTSDIALOG_BASEUOFMID_GRIDCOLUMN_CAPTION;

            // With AllowFocus off, no single cell takes focus, so focus works by whole row, and
            // row focus drives UpdateButtons.
            for (int i = 0; i < m_gridviewUnits.Columns.Count; i++)
            {
                m_gridviewUnits.Columns[i].OptionsColumn.AllowFocus = false;
                m_gridviewUnits.Columns[i].OptionsColumn.FixedWidth = false;
            }
        }

        /// <summary>
        /// Remove selected unit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_removeToolStripButton_Click(object sender, EventArgs e)
        {
            // Works on the focused row, whether reached from the tool strip or the popup, so the
            // state set by UpdateButtons decides whether this can be reached.
            var uom = m_gridviewUnits.GetRow(m_gridviewUnits.FocusedRowHandle) as UnitOfMeasure;
            if (uom == null) return;

            // A base unit that is in use is rejected before the user is asked anything.
            if (m_metricMgr.BaseUnitOfMeasureInUse(uom))
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_3, Resource.IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_TITLE);
                return;
            }
            DialogResult res = Autodesk.DataManagement.Client.Framework.Forms.Library.ShowMessage(Resource.IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE, Resource.IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE_TITLE,
                Autodesk.DataManagement.Client.Framework.Forms.Currency.ButtonConfiguration.YesNoCancel);

            // Only Yes goes ahead.
            if (res == DialogResult.No || res == DialogResult.Cancel) return;
            try
            {
                try
                {
                    // Some failures are reported by the in-use handler, which returns true;
                    // UpdateData still runs in that case, so the grid is reloaded even though
                    // nothing was deleted.
                    m_metricMgr.DeleteUnitOfMeasure(uom.Id);
                }
                catch (Exception ex)
                {
                    // try to handle the known exception first.
                    var handled = DeleteUnitOfMeasure_HandleInUseRestriction(ex);
                    // Any other failure, including one from UpdateData, reaches the outer catch
                    // and is shown as a general error.
                    if (!handled) throw; // unknown error, bubble
                }
         
                UpdateData();
            }
            catch (Exception ex)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
            }
            
        }

        /// <summary>
        /// specific handler to cover the case where the call fails due to an 'in use' restriction
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private bool DeleteUnitOfMeasure_HandleInUseRestriction(Exception ex)
        {
            // Returns true only when the parser recognises the exception and it carries exactly
            // one restriction whose code is 1101. Then it shows its own message; otherwise it
            // returns false and the caller rethrows.
            var parser = Autodesk.DataManagement.Client.Framework.Library.ExceptionParser;
            if (!parser.IsExpected(ex)) return false;
            var restrictions = parser.GetRestrictions(ex);
            if (restrictions.Count != 1) return false;
            var restriction = restrictions[0];
            if (restriction.RestrictionCode != 1101) return false;
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_2, Resource.IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_TITLE);
            return true;
        }

        private void m_addToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog gets this form as its argument and is disposed on exit; the grid
                // reloads only when it returns OK.
                using (var dlg = new AddUnitDialog(this) { Text = Resource.IDS_ADDUNITDIALOG_FORM_ADDTITLE })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
            }
        }

        private void m_helpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void m_doneButton_Click(object sender, EventArgs e)
        {
            // This overrides the Cancel result set in the designer, so the dialog reports OK
            // whenever it is closed with this button.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_gridviewUnits_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Keeps the tool-strip buttons, and so the next popup, in step with the newly focused
            // unit.
            UpdateButtons();
        }

        private void m_setDefaultToolStripButton_Click(object sender, EventArgs e)
        {
            // Has the same effect as a double-click, but uses the focused row instead of the row
            // under the mouse.
            var uom = m_gridviewUnits.GetRow(m_gridviewUnits.FocusedRowHandle) as UnitOfMeasure;
            SetDefaultUnitOfMeasure(uom);
        }

    }
}
