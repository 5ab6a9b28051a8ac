// Stand-in for the explorer program's custom views (Connectivity.Explorer.Framework.ViewStyleManager, the grid
// state and client configuration managers, and the Manage Custom Views dialog): named grid layouts of a view,
// which an administrator can distribute to every user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Framework.ViewStyleManager;
using Connectivity.Services;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Connectivity.Services
{
    public partial class ServerUser
    {
        /// <summary>May change the configuration every user gets (the administrator).</summary>
        public bool IsConfigAdmin { get { return Name == "Administrator"; } }
    }
}

namespace Connectivity.Explorer.Framework.ViewStyleManager
{
    /// <summary>A saved layout of a view, by the context name of its grid state.</summary>
    public partial class ViewStyleDefinition
    {
        public string ContextName { get; set; }
        public string DisplayName { get; set; }
        /// <summary>Distributed by the administrator to every user.</summary>
        public bool IsAdminDefault { get { return ClientConfigManager.Instance().IsDistributed(ContextName); } }
    }

    /// <summary>The saved layouts of one kind of view.</summary>
    public partial class ViewStyleGroup
    {
        public ViewStyleGroup(string typeName) { TypeName = typeName; }
        public string TypeName { get; private set; }
        public List<ViewStyleDefinition> Styles { get; } = new List<ViewStyleDefinition>();
        public ViewStyleDefinition CurrentStyle { get; set; }
    }
}

namespace Connectivity.Explorer.Framework
{
    public partial class GridState
    {
        /// <summary>Changed since it was applied.</summary>
        public bool Modified { get; set; }
    }

    /// <summary>Applies a grid state to a view; the stand-in counts the applications.</summary>
    public partial class GridCustomizer : ICustomizer
    {
        public GridCustomizer(PropertyProvider provider) { PropertyProvider = provider; }
        public PropertyProvider PropertyProvider { get; set; }
        public GridState State { get; set; } = new GridState();
        public int AppliedCount { get; private set; }
        public void Apply() { AppliedCount++; }
    }

    /// <summary>The grid states in use, by context name.</summary>
    public partial class GridStateDataManager
    {
        static readonly GridStateDataManager s_instance = new GridStateDataManager();
        readonly Dictionary<string, GridState> m_states = new Dictionary<string, GridState>();
        public static GridStateDataManager Instance() { return s_instance; }
        public GridState Get(string context) { GridState s; return m_states.TryGetValue(context, out s) ? s : null; }
        public void Set(string context, GridState state) { m_states[context] = state; }
        public void Remove(string context) { m_states.Remove(context); }
    }

    /// <summary>The configuration the administrator distributes: grid states by context name.</summary>
    public partial class ClientConfigManager
    {
        public partial class Configuration
        {
            public string TypeName { get; set; }
            public string DisplayName { get; set; }
            public GridState State { get; set; }
        }

        static readonly ClientConfigManager s_instance = new ClientConfigManager();
        public static ClientConfigManager Instance() { return s_instance; }
        public Dictionary<string, Configuration> Configurations { get; } = new Dictionary<string, Configuration>();
        public bool IsDistributed(string context) { return context != null && Configurations.ContainsKey(context); }

        public void SaveConfiguration(GridStateDataManager states, string context, string typeName, string displayName)
        {
            Configurations[context] = new Configuration { TypeName = typeName, DisplayName = displayName, State = states.Get(context) };
        }
        public void RemoveConfiguration(GridStateDataManager states, string context) { Configurations.Remove(context); }
        /// <summary>Puts the distributed state back in place of the user's own.</summary>
        public void ResetConfiguration(GridStateDataManager states, string context)
        {
            Configuration c;
            if (Configurations.TryGetValue(context, out c) && c.State != null) states.Set(context, c.State);
        }
    }

    /// <summary>
    /// The Manage Custom Views dialog: the layouts of one view, renamed, deleted, reset, and (by the administrator)
    /// distributed. A derived dialog says which grid states belong to a layout; OK applies the changes.
    /// </summary>
    public partial class ManageCustomViewsForm : XtraExplorerDialog
    {
        /// <summary>One row of the dialog: a layout and its name as edited.</summary>
        public partial class DisplayStyle
        {
            public DisplayStyle(ViewStyleDefinition style) { ViewStyle = style; DisplayName = style.DisplayName; }
            public ViewStyleDefinition ViewStyle { get; private set; }
            public string DisplayName { get; set; }
            public virtual bool Dirty() { return DisplayName != ViewStyle.DisplayName; }
        }

        /// <summary>Usage records ("ViewSaved", "ViewRemoved" by view type), newest last.</summary>
        public static List<string> RecordedUsage { get; } = new List<string>();

        protected ViewStyleGroup m_group;
        protected GridControl m_stylesGridControl = new GridControl { Dock = DockStyle.Fill };
        protected GridView m_stylesGridView = new GridView();
        protected bool m_isCurrentUserConfigAdmin;
        protected RepositoryItemCheckEdit m_RepositoryItemCheckEditDisabled = new RepositoryItemCheckEdit { Enabled = false, ReadOnly = true };
        protected GridCustomizer m_viewPanelCustomizer;
        readonly List<DisplayStyle> m_styles = new List<DisplayStyle>();
        readonly List<DisplayStyle> m_deleted = new List<DisplayStyle>();

        public ManageCustomViewsForm(ViewStyleGroup group)
        {
            m_group = group;
            m_isCurrentUserConfigAdmin = ServerStore.Current.CurrentUser != null && ServerStore.Current.CurrentUser.IsConfigAdmin;
            m_viewPanelCustomizer = new GridCustomizer(new PropertyProvider());
            Text = "Manage Custom Views";
            Controls.Add(m_stylesGridControl);
            AddOkCancel(Controls);
            ApplyOnOk();
            Load += (s, e) => Populate();
        }

        /// <summary>The customizer of the view the layouts are for (the host sets it).</summary>
        public GridCustomizer ViewPanelCustomizer { get { return m_viewPanelCustomizer; } set { m_viewPanelCustomizer = value; } }

        protected virtual GridView MainView { get { return m_stylesGridView; } }
        public List<DisplayStyle> Styles { get { return m_styles; } }

        void ApplyOnOk()
        {
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) ApplyChanges(); };
        }

        void Populate()
        {
            m_styles.Clear();
            m_styles.AddRange(m_group.Styles.Select(CreateDisplayStyle));
            MainView.CellValueChanged += (s, e) => { if (IsDistributedColumn(e)) MainView.GridControl?.RefreshDataSource(); };
            m_stylesGridControl.DataSource = m_styles;
            FixColumnsWidth();
            if (!m_isCurrentUserConfigAdmin) HideColumn();
        }

        /// <summary>Renames a layout; an empty name or one another layout has (in any case) is refused.</summary>
        public bool RenameStyle(DisplayStyle style, string newName)
        {
            var probe = CreateDisplayStyle(new ViewStyleDefinition { ContextName = style.ViewStyle.ContextName, DisplayName = newName ?? string.Empty });
            var namesInUse = new HashSet<DisplayStyle>(m_styles.Where(s => s != style));
            if (string.IsNullOrWhiteSpace(newName) || namesInUse.Contains(probe))
            {
                FormsLibrary.ShowError("Enter a name that no other view has.", Text);
                return false;
            }
            style.DisplayName = newName.Trim();
            return true;
        }

        /// <summary>Deletes a layout; a distributed one only by the administrator.</summary>
        public bool DeleteStyle(DisplayStyle style)
        {
            if (IsGridStateDistributed(style.ViewStyle) && !m_isCurrentUserConfigAdmin)
            {
                FormsLibrary.ShowError(GetStyleDisplayName(style.ViewStyle) + " is distributed by the administrator.", Text);
                return false;
            }
            m_styles.Remove(style);
            m_deleted.Add(style);
            m_stylesGridControl.RefreshDataSource();
            return true;
        }

        /// <summary>Puts the distributed layout back for the user.</summary>
        public void ResetStyle(DisplayStyle style) { ResetGridConfiguration(style); }

        /// <summary>What OK does: deletions, renames and distribution changes reach the group and the configuration.</summary>
        public void ApplyChanges()
        {
            foreach (var style in m_deleted)
            {
                RemoveGridState(style.ViewStyle);
                m_group.Styles.Remove(style.ViewStyle);
            }
            m_deleted.Clear();
            foreach (var style in m_styles)
            {
                bool renamed = style.DisplayName != style.ViewStyle.DisplayName;
                if (m_isCurrentUserConfigAdmin && style.Dirty()) ApplyDistributedChanges(style);
                style.ViewStyle.DisplayName = style.DisplayName;
                if (renamed && IsGridStateDistributed(style.ViewStyle)) SaveGridConfiguration(style.ViewStyle, style.DisplayName);
            }
        }

        protected virtual DisplayStyle CreateDisplayStyle(ViewStyleDefinition style) { return new DisplayStyle(style); }
        protected virtual void ApplyDistributedChanges(DisplayStyle style) { }
        protected virtual void ResetGridConfiguration(DisplayStyle style) { }
        protected virtual bool IsDistributedColumn(CellValueChangedEventArgs e) { return false; }
        protected virtual void SaveGridConfiguration(ViewStyleDefinition style, string displayName) { }
        protected virtual void RemoveGridState(ViewStyleDefinition style) { GridStateDataManager.Instance().Remove(style.ContextName); }
        protected virtual void FixColumnsWidth() { }
        protected virtual void HideColumn() { }
        protected virtual bool IsGridStateDistributed(ViewStyleDefinition style) { return style.IsAdminDefault; }
        protected virtual string GetStyleContextName(ViewStyleDefinition style) { return style.ContextName; }
        protected virtual string GetStyleDisplayName(ViewStyleDefinition style) { return style.DisplayName; }

        protected void RecordADPData(string action, string viewType) { RecordedUsage.Add(action + ":" + viewType); }
        protected string GetViewType(string typeName) { return typeName; }
        protected void FixColumnWidth(DevExpress.XtraGrid.Columns.GridColumn column) { column.OptionsColumn.FixedWidth = true; column.Width = 70; }

        protected void m_stylesGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e) { }
        /// <summary>Double-click makes the layout the view's current one.</summary>
        protected void m_stylesGridView_DoubleClick(object sender, EventArgs e)
        {
            var style = MainView.GetRow(MainView.FocusedRowHandle) as DisplayStyle;
            if (style != null) m_group.CurrentStyle = style.ViewStyle;
        }
    }
}
