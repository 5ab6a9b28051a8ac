/*
 * Manages custom BOM view styles in a banded grid. Each style row has three check boxes that say
 * whether its layout is distributed for the multi-level, first-level and parts-only BOM grids. A
 * style's context name is rebuilt for each grid type by stripping any known BOM suffix and
 * appending that type's suffix. The distributed state for that name is read from IsAdminDefault.
 * The base form calls the overrides here to build rows, detect edits, and save, reset or remove
 * configurations, and most of them repeat their work for the three grid types in turn. Check box
 * edits are turned off for users who are not config admins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Framework.ViewStyleManager;
using static Connectivity.Explorer.Framework.ManageCustomViewsForm;

namespace Connectivity.Explorer.Item
{
    internal class ManageCustomViewsBomForm : ManageCustomViewsForm
    {
        /// <summary>
        /// Hosts the banded view when InitializeComponent runs. The constructor then moves the view
        /// onto m_stylesGridControl.
        /// </summary>
        protected DevExpress.XtraGrid.GridControl m_dummyGridControl;
        protected BandedGridView m_bandedGridView;
        private GridBand m_gridBandDistributed;
        private GridBand m_gridBandList;
        protected BandedGridColumn m_listDistributed;
        private GridBand m_gridBandFirstLevel;
        protected BandedGridColumn m_firstLevelDistributed;
        private GridBand m_gridBandPartsOnly;
        protected BandedGridColumn m_PartsDistributed;
        private GridBand m_gridBandName;
        protected BandedGridColumn m_bandedDistributedViewColumn;

        /// <summary>
        /// Chooses which grid type's context name and display suffix this form uses for the style
        /// that is currently shown.
        /// </summary>
        private BomGridType m_bomGridType;

        /// <summary>
        /// The base form works through this property, so it sees the banded view instead of its own
        /// grid view.
        /// </summary>
        protected override GridView MainView
        {
            get
            {
                return m_bandedGridView;
            }
        }
        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="group">view style group</param>
        /// <param name="bomGridType">BOM grid type</param>
        public ManageCustomViewsBomForm(ViewStyleGroup group, BomGridType bomGridType)
            : base(group)
        {
            InitializeComponent();
            m_bomGridType = bomGridType;
            // Runs after InitializeComponent, which first attached the view to m_dummyGridControl.
            // Together with the GridControl assignment at the end, this makes the styles grid show
            // the banded view.
            m_stylesGridControl.MainView = MainView;
            m_bandedGridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(m_bandedGridView_CustomRowCellEdit);
            m_bandedGridView.SelectionChanged += m_stylesGridView_SelectionChanged;
            m_bandedGridView.DoubleClick += m_stylesGridView_DoubleClick;

            // Turns off in-place editing for non-admins. The CustomRowCellEdit handler also swaps
            // in a disabled check box so the cells look read-only.
            m_bandedGridView.Columns[DisplayStyleBom.IsListDistributedColumnName].OptionsColumn.AllowEdit = m_isCurrentUserConfigAdmin;
            m_bandedGridView.Columns[DisplayStyleBom.IsFirstDistributedColumnName].OptionsColumn.AllowEdit = m_isCurrentUserConfigAdmin;
            m_bandedGridView.Columns[DisplayStyleBom.IsPartsDistributedColumnName].OptionsColumn.AllowEdit = m_isCurrentUserConfigAdmin;

            m_bandedGridView.GridControl = m_stylesGridControl;
        }

        /// <summary>
        /// Only the three distributed columns are affected. Other columns keep their normal editor.
        /// </summary>
        void m_bandedGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // Disable distributed cell edits  for non-config-admin users
            if (e.Column.FieldName.Equals(DisplayStyleBom.IsListDistributedColumnName) || e.Column.FieldName.Equals(DisplayStyleBom.IsFirstDistributedColumnName) || e.Column.FieldName.Equals(DisplayStyleBom.IsPartsDistributedColumnName))
            {
                if (!m_isCurrentUserConfigAdmin)
                {
                    e.RepositoryItem = m_RepositoryItemCheckEditDisabled;
                }
            }
        }                

        protected override void ApplyDistributedChanges(DisplayStyle style)
        {
            // The stored state is read before the saves below run, so each RecordADPData call
            // compares the edited check box value against what was in effect before.
            DisplayStyleBom bomStyle = (DisplayStyleBom)style;
            (bool list,  bool first, bool parts) = IsStyleDistributed(bomStyle.ViewStyle);

            RecordADPData(bomStyle.IsListDistributed, list);            
            RecordADPData(bomStyle.IsFirstDistributed, first);            
            RecordADPData(bomStyle.IsPartsDistributed, parts);            

            SaveDistributedGridState(bomStyle.IsListDistributed, bomStyle.ViewStyle, bomStyle.DisplayName, BomGridType.MultiLevel);
            SaveDistributedGridState(bomStyle.IsFirstDistributed, bomStyle.ViewStyle, bomStyle.DisplayName, BomGridType.FirstLevel);
            SaveDistributedGridState(bomStyle.IsPartsDistributed, bomStyle.ViewStyle, bomStyle.DisplayName, BomGridType.PartsOnly);
        }

        /// <summary>
        /// Only grid types whose stored state is distributed get reset, because ResetGridConfig
        /// ignores types where the flag is false.
        /// </summary>
        protected override void ResetGridConfiguration(DisplayStyle dispStyle)
        {
            DisplayStyleBom style = (DisplayStyleBom)dispStyle;
            (bool list, bool first, bool parts) = IsStyleDistributed(style.ViewStyle);
            var viewStyle = style.ViewStyle;

            ResetGridConfig(list, viewStyle, BomGridType.MultiLevel);
            ResetGridConfig(first, viewStyle, BomGridType.FirstLevel);
            ResetGridConfig(parts, viewStyle, BomGridType.PartsOnly);
        }

        /// <summary>
        /// Lets the base form tell a change to a distributed check box apart from changes to other
        /// cells.
        /// </summary>
        protected override bool IsDistributedColumn(CellValueChangedEventArgs e)
        {
            return e.Column.FieldName.Equals(DisplayStyleBom.IsListDistributedColumnName) || e.Column.FieldName.Equals(DisplayStyleBom.IsFirstDistributedColumnName) || e.Column.FieldName.Equals(DisplayStyleBom.IsPartsDistributedColumnName);
        }

        /// <summary>
        /// The three flags come from stored state, not from the grid rows. Each grid type is either
        /// saved or has its configuration removed.
        /// </summary>
        protected override void SaveGridConfiguration(ViewStyleDefinition style, string displayName)
        {
            (bool list, bool first, bool parts) = IsStyleDistributed(style);
            SaveDistributedGridState(list, style, displayName, BomGridType.MultiLevel);
            SaveDistributedGridState(first, style, displayName, BomGridType.FirstLevel);
            SaveDistributedGridState(parts, style, displayName, BomGridType.PartsOnly);
        }

        /// <summary>
        /// Local grid state is dropped for all three grid types. Only the distributed ones also
        /// have their configuration removed and a "ViewRemoved" event recorded.
        /// </summary>
        protected override void RemoveGridState(ViewStyleDefinition style)
        {
            (bool list, bool first, bool parts) = IsStyleDistributed(style);
            RemoveGridState(list, BomGridType.MultiLevel, style);
            RemoveGridState(first, BomGridType.FirstLevel, style);
            RemoveGridState(parts, BomGridType.PartsOnly, style);
        }

        /// <summary>
        /// Pins the check box columns and all four distributed bands so that neither the user nor
        /// auto sizing can widen them.
        /// </summary>
        protected override void FixColumnsWidth()
        {
            base.FixColumnWidth(m_listDistributed);
            base.FixColumnWidth(m_firstLevelDistributed);
            base.FixColumnWidth(m_PartsDistributed);


            m_gridBandFirstLevel.OptionsBand.FixedWidth = true;
            m_gridBandPartsOnly.OptionsBand.FixedWidth = true;
            m_gridBandList.OptionsBand.FixedWidth = true;
            m_gridBandDistributed.OptionsBand.FixedWidth = true;

            m_gridBandList.OptionsBand.AllowSize = false;
            m_gridBandFirstLevel.OptionsBand.AllowSize = false;
            m_gridBandPartsOnly.OptionsBand.AllowSize = false;
            m_gridBandDistributed.OptionsBand.AllowSize = false;


        }

        protected override DisplayStyle CreateDisplayStyle(ViewStyleDefinition style)
        {
            (bool list, bool first, bool parts) = IsStyleDistributed(style);

            // Rows start with the stored state, so Dirty is false until a check box is edited.
            return new DisplayStyleBom(style, list,first, parts);
        }

        protected override void HideColumn()
        {
            m_bandedGridView.Columns[DisplayStyleBom.IsListDistributedColumnName].Visible = false;
            m_bandedGridView.Columns[DisplayStyleBom.IsFirstDistributedColumnName].Visible = false;
            m_bandedGridView.Columns[DisplayStyleBom.IsPartsDistributedColumnName].Visible = false;            
        }

        protected override bool IsGridStateDistributed(ViewStyleDefinition style)
        {
           (bool list, bool first, bool parts) = IsStyleDistributed(style);
            // True when the style is distributed for at least one of the three grid types.
            return list | first | parts;
        }

        protected override string GetStyleContextName(ViewStyleDefinition style)
        {
            // Uses the form's own grid type. The static overload below builds names for any grid
            // type.
            return GetStyleContextName(style, m_bomGridType);
        }

        protected override string GetStyleDisplayName(ViewStyleDefinition style)
        {
            var name = string.Empty;
            // An unmatched grid type leaves the suffix empty, giving for example "MyView ()".
            switch(m_bomGridType)
            {
                case BomGridType.MultiLevel:
                    name = Resource.IDS_MULTI_LEVEL_NAME;
                    break;
                case BomGridType.FirstLevel:
                    name = Resource.IDS_SINGLE_LEVEL_NAME;
                    break;
                case BomGridType.PartsOnly:
                    name = Resource.IDS_PARTS_LIST_NAME;
                    break;
            }
            return $"{style.DisplayName} ({name})";
        }

        /// <summary>
        /// A style row whose three bool properties are bound to the check box columns by field
        /// name.
        /// </summary>
        private class DisplayStyleBom : DisplayStyle
        {
            public bool IsListDistributed { get; set; }
            public bool IsFirstDistributed { get; set; }
            public bool IsPartsDistributed { get; set; }
            /// <summary>
            /// These names match both the property names and the FieldName values set in
            /// InitializeComponent. They are used to look up columns and to test which field
            /// changed.
            /// </summary>
            public static string IsListDistributedColumnName { get { return "IsListDistributed"; } }
            public static string IsFirstDistributedColumnName { get { return "IsFirstDistributed"; } }
            public static string IsPartsDistributedColumnName { get { return "IsPartsDistributed"; } }
            public DisplayStyleBom(ViewStyleDefinition style, bool list, bool first, bool parts) : base(style)
            {
                IsListDistributed = list;
                IsFirstDistributed = first;
                IsPartsDistributed = parts;
            }

            /// <summary>
            /// Compares each check box with the stored state for its grid type. A single mismatch
            /// marks the row as changed.
            /// </summary>
            public override bool Dirty()
            {
                (bool list, bool first, bool parts) = IsStyleDistributed(ViewStyle);
                return IsListDistributed != list || IsFirstDistributed  != first || IsPartsDistributed != parts;
            }

            /// <summary>
            /// Equality and hashing use only the display name, both ignoring case.
            /// </summary>
            public override bool Equals(object obj)
            {
                var rhs = obj as DisplayStyle;
                if (rhs == null)
                {
                    return false;
                }

                return string.Equals(DisplayName, rhs.DisplayName, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(DisplayName);
            }
        }

        /// <summary>
        /// Records nothing when the state is unchanged. Turning distribution on records "ViewSaved"
        /// and turning it off records "ViewRemoved".
        /// </summary>
        void RecordADPData(bool currentState, bool prevState)
        {
            if (currentState != prevState)
            {
                if (currentState)
                {
                    base.RecordADPData("ViewSaved", GetViewType(m_group.TypeName));
                }
                else
                {
                    base.RecordADPData("ViewRemoved", GetViewType(m_group.TypeName));
                }
            }
        }


        /// <summary>
        /// When distributed, the grid state for the context is loaded through the persistence
        /// manager if it is not already held, so SaveConfiguration has state to save. When not
        /// distributed, the configuration for that context is removed.
        /// </summary>
        void SaveDistributedGridState(bool distributed, ViewStyleDefinition viewStyle, string displayName, BomGridType type)
        {
            var contextName = GetStyleContextName(viewStyle, type);

            if (distributed)
            {
                if (GridStateDataManager.Instance().Get(contextName) == null)
                {
                    var t = m_viewPanelCustomizer.PropertyProvider.ValueProvider.GetPersistentGridStateType(contextName);

                    ExplorerApp.Application.PersistenceObjMgr.Acquire(contextName, t).Load(contextName);
                }

                ClientConfigManager.Instance().SaveConfiguration(GridStateDataManager.Instance(), contextName, m_group.TypeName, displayName);
            }
            else
            {
                ClientConfigManager.Instance().RemoveConfiguration(GridStateDataManager.Instance(), contextName);
            }
        }

        /// <summary>
        /// After resetting the configuration, the grid state is reloaded. If the panel currently
        /// shows this context, the panel is reapplied and marked unmodified, so the reload does not
        /// count as a user change.
        /// </summary>
        private void ResetGridConfig(bool distributed, ViewStyleDefinition viewStyle, BomGridType type)
        {
            if (distributed)
            {
                var contextName = GetStyleContextName(viewStyle, type);

                ClientConfigManager.Instance().ResetConfiguration(GridStateDataManager.Instance(), contextName);
                var t = m_viewPanelCustomizer.PropertyProvider.ValueProvider.GetPersistentGridStateType(contextName);
                ExplorerApp.Application.PersistenceObjMgr.Acquire(contextName, t).Load(contextName);

                if (m_group.CurrentStyle.ContextName == contextName)
                { 
                    m_viewPanelCustomizer.Apply();
                    m_viewPanelCustomizer.State.Modified = false;
                }
            }
        }

        private void RemoveGridState(bool distributed, BomGridType bomGridType, ViewStyleDefinition style)
        {
            var contextName = GetStyleContextName(style, bomGridType);

            if (distributed)
            {
                ClientConfigManager.Instance().RemoveConfiguration(GridStateDataManager.Instance(), contextName);

                base.RecordADPData("ViewRemoved", GetViewType(m_group.TypeName));
            }

            GridStateDataManager.Instance().Remove(contextName);
        }

        /// <summary>
        /// Each result depends only on the style's rebuilt context name for that grid type. For
        /// example, "ItemBOMGrid" gives the list, first-level and parts-only flags for
        /// "ItemBOMTree", "ItemBOMGrid" and "ItemPartsOnlyBOMGrid".
        /// </summary>
        private static (bool, bool, bool) IsStyleDistributed( ViewStyleDefinition style)
        {
            var contextName = GetStyleContextName(style, BomGridType.MultiLevel);

            var listDistributed = GetDistributedState(contextName);


            contextName = GetStyleContextName(style, BomGridType.FirstLevel);

            var firstDistributed = GetDistributedState(contextName);

            contextName = GetStyleContextName(style, BomGridType.PartsOnly);

            var partsDistributed = GetDistributedState(contextName);

            return (listDistributed, firstDistributed, partsDistributed);
        }

        /// <summary>
        /// A blank definition is built with nothing set but ContextName, so IsAdminDefault here
        /// reflects only that name.
        /// </summary>
        private static bool GetDistributedState(string contextName)
        {
            var style = new ViewStyleDefinition();
            style.ContextName = contextName;
            return style.IsAdminDefault;
        }

        internal static string GetStyleContextName(ViewStyleDefinition style, BomGridType gridType)
        {
            // Order matters: the "PartsOnly" keys come before their shorter forms. For example,
            // "ItemPartsOnlyBOMGrid" becomes "Item" instead of "ItemPartsOnly".
            var bomContextKey = new List<string>() { "PartsOnlyBOMGrid", "PartsOnlyBOMTree", "BOMGrid", "BOMTree" };

            // ContextName must not be null, since Contains is called on it.
            var contextName = style.ContextName;

            foreach (string key in bomContextKey)
            {
                if (contextName.Contains(key))
                {
                    // Replace removes every occurrence of the key, not just a trailing one.
                    contextName = contextName.Replace(key, string.Empty);
                }
            }

            var contextNameWithGridType = string.Empty;
            // Example: for "ItemBOMTree", the base name is "Item", so FirstLevel gives
            // "ItemBOMGrid". Any other grid type returns the original, unstripped context name.
            switch (gridType)
            {
                case BomGridType.MultiLevel:
                    contextNameWithGridType = contextName + "BOMTree";
                    break;
                case BomGridType.FirstLevel:
                    contextNameWithGridType = contextName + "BOMGrid";
                    break;
                case BomGridType.PartsOnly:
                    contextNameWithGridType = contextName + "PartsOnlyBOMGrid";
                    break;
                default:
                    contextNameWithGridType = style.ContextName;
                    break;
            }
            return contextNameWithGridType;
        }

        /// <summary>
        /// Builds a parent "distributed" band with three child bands, each holding one check box
        /// column, beside a name band holding the read-only DisplayName column. Column headers are
        /// hidden, so the band captions act as headers, and sorting, filtering, moving and menus
        /// are turned off.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageCustomViewsBomForm));
            this.m_dummyGridControl = new DevExpress.XtraGrid.GridControl();
            this.m_bandedGridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.m_gridBandDistributed = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.m_gridBandList = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.m_listDistributed = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.m_gridBandFirstLevel = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.m_firstLevelDistributed = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.m_gridBandPartsOnly = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.m_PartsDistributed = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.m_gridBandName = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.m_bandedDistributedViewColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_dummyGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bandedGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dummyGridControl
            // 
            resources.ApplyResources(this.m_dummyGridControl, "m_dummyGridControl");
            this.m_dummyGridControl.MainView = this.m_bandedGridView;
            this.m_dummyGridControl.Name = "m_dummyGridControl";
            this.m_dummyGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_bandedGridView});
            // 
            // m_bandedGridView
            // 
            this.m_bandedGridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.m_gridBandDistributed,
            this.m_gridBandName});
            this.m_bandedGridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.m_listDistributed,
            this.m_firstLevelDistributed,
            this.m_PartsDistributed,
            this.m_bandedDistributedViewColumn});
            this.m_bandedGridView.GridControl = this.m_dummyGridControl;
            this.m_bandedGridView.Name = "m_bandedGridView";
            this.m_bandedGridView.OptionsCustomization.AllowBandMoving = false;
            this.m_bandedGridView.OptionsCustomization.AllowBandResizing = false;
            this.m_bandedGridView.OptionsCustomization.AllowColumnMoving = false;
            this.m_bandedGridView.OptionsCustomization.AllowFilter = false;
            this.m_bandedGridView.OptionsCustomization.AllowGroup = false;
            this.m_bandedGridView.OptionsCustomization.AllowMergedGrouping = DevExpress.Utils.DefaultBoolean.True;
            this.m_bandedGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.m_bandedGridView.OptionsCustomization.AllowSort = false;
            this.m_bandedGridView.OptionsFilter.AllowFilterEditor = false;
            this.m_bandedGridView.OptionsFind.AllowFindPanel = false;
            this.m_bandedGridView.OptionsMenu.EnableColumnMenu = false;
            this.m_bandedGridView.OptionsMenu.EnableFooterMenu = false;
            this.m_bandedGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_bandedGridView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.m_bandedGridView.OptionsView.ShowColumnHeaders = false;
            this.m_bandedGridView.OptionsView.ShowGroupPanel = false;
            // 
            // m_gridBandDistributed
            // 
            resources.ApplyResources(this.m_gridBandDistributed, "m_gridBandDistributed");
            this.m_gridBandDistributed.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.m_gridBandList,
            this.m_gridBandFirstLevel,
            this.m_gridBandPartsOnly});
            this.m_gridBandDistributed.OptionsBand.AllowMove = false;
            this.m_gridBandDistributed.VisibleIndex = 0;
            // 
            // m_gridBandList
            // 
            resources.ApplyResources(this.m_gridBandList, "m_gridBandList");
            this.m_gridBandList.Columns.Add(this.m_listDistributed);
            this.m_gridBandList.VisibleIndex = 0;
            // 
            // m_listDistributed
            // 
            resources.ApplyResources(this.m_listDistributed, "m_listDistributed");
            this.m_listDistributed.FieldName = "IsListDistributed";
            this.m_listDistributed.Name = "m_listDistributed";
            // 
            // m_gridBandFirstLevel
            // 
            resources.ApplyResources(this.m_gridBandFirstLevel, "m_gridBandFirstLevel");
            this.m_gridBandFirstLevel.Columns.Add(this.m_firstLevelDistributed);
            this.m_gridBandFirstLevel.VisibleIndex = 1;
            // 
            // m_firstLevelDistributed
            // 
            resources.ApplyResources(this.m_firstLevelDistributed, "m_firstLevelDistributed");
            this.m_firstLevelDistributed.FieldName = "IsFirstDistributed";
            this.m_firstLevelDistributed.Name = "m_firstLevelDistributed";
            // 
            // m_gridBandPartsOnly
            // 
            resources.ApplyResources(this.m_gridBandPartsOnly, "m_gridBandPartsOnly");
            this.m_gridBandPartsOnly.Columns.Add(this.m_PartsDistributed);
            this.m_gridBandPartsOnly.VisibleIndex = 2;
            // 
            // m_PartsDistributed
            // 
            resources.ApplyResources(this.m_PartsDistributed, "m_PartsDistributed");
            this.m_PartsDistributed.FieldName = "IsPartsDistributed";
            this.m_PartsDistributed.Name = "m_PartsDistributed";
            // 
            // m_gridBandName
            // 
            resources.ApplyResources(this.m_gridBandName, "m_gridBandName");
            this.m_gridBandName.Columns.Add(this.m_bandedDistributedViewColumn);
            this.m_gridBandName.VisibleIndex = 1;
            // 
            // m_bandedDistributedViewColumn
            // 
            resources.ApplyResources(this.m_bandedDistributedViewColumn, "m_bandedDistributedViewColumn");
            this.m_bandedDistributedViewColumn.FieldName = "DisplayName";
            this.m_bandedDistributedViewColumn.Name = "m_bandedDistributedViewColumn";
            this.m_bandedDistributedViewColumn.OptionsColumn.AllowEdit = false;
            this.m_bandedDistributedViewColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // ManageCustomViewsBomForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_dummyGridControl);
            this.m_helpProviderDialog.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.m_helpProviderDialog.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ManageCustomViewsBomForm";
            this.m_helpProviderDialog.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Controls.SetChildIndex(this.m_dummyGridControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_dummyGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bandedGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
