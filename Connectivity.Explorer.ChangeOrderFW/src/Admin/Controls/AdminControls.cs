using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Admin;
using Connectivity.Services;

namespace Connectivity.Explorer.ChangeOrderFW.Admin
{
    /// <summary>A checkbox bound to one change-order setting of the server.</summary>
    public class ChangeOrderSettingControl : UserControl
    {
        private readonly string m_setting;

        protected ChangeOrderSettingControl(string setting, string text)
        {
            m_setting = setting;
            Box = new CheckBox { Text = text, Dock = DockStyle.Top, AutoSize = true };
            bool value;
            Box.Checked = ServerStore.Current.Settings.TryGetValue(setting, out value) && value;
            Box.CheckedChanged += (s, e) => ServerStore.Current.Settings[m_setting] = Box.Checked;
            Controls.Add(Box);
            Height = 30;
            Dock = DockStyle.Top;
        }

        public CheckBox Box { get; private set; }
    }

    /// <summary>Turns change orders on or off for the vault.</summary>
    public class COEnablementControl : ChangeOrderSettingControl
    {
        public COEnablementControl() : base("ChangeOrderEnabled", "Enable change orders") { }
    }

    /// <summary>Change-order options: whether approving asks the user to sign in again.</summary>
    public class ChangeOrderOptionsControl : ChangeOrderSettingControl
    {
        public ChangeOrderOptionsControl() : base("RequireReauthentication", "Require sign-in again to approve") { }
    }

    /// <summary>A list the page fills from the server when it is set up.</summary>
    public class ChangeOrderListControl : UserControl
    {
        private readonly Func<IEnumerable<object>> m_items;

        protected ChangeOrderListControl(Func<IEnumerable<object>> items)
        {
            m_items = items;
            List = new ListBox { Dock = DockStyle.Fill };
            Controls.Add(List);
            Dock = DockStyle.Top;
        }

        public ListBox List { get; private set; }

        public bool Initialize(AdminToolRightsTypeEnum rights)
        {
            List.Items.Clear();
            List.Items.AddRange(m_items().ToArray());
            return rights != AdminToolRightsTypeEnum.ARTE_NONE;
        }
    }

    /// <summary>Lists the user-defined change-order properties.</summary>
    public class ChangeOrderPropertiesControl : ChangeOrderListControl
    {
        public ChangeOrderPropertiesControl()
            : base(() => ServerStore.Current.PropertyDefinitions.Where(p => p.UserDefined).Select(p => (object)p.DisplayName))
        {
            Initialize(AdminToolRightsTypeEnum.ARTE_CONFIGURATION);
        }
    }

    /// <summary>The folder markups of change orders go to; editable only with configuration rights.</summary>
    public class ChangeOrderMarkupFolderControl : UserControl
    {
        public ChangeOrderMarkupFolderControl()
        {
            Folder = new TextBox { Dock = DockStyle.Top, Text = "$/Markups" };
            Controls.Add(Folder);
            Dock = DockStyle.Top;
        }

        public TextBox Folder { get; private set; }

        public bool Initialize(AdminToolRightsTypeEnum rights)
        {
            Folder.ReadOnly = rights != AdminToolRightsTypeEnum.ARTE_CONFIGURATION;
            return rights != AdminToolRightsTypeEnum.ARTE_NONE;
        }
    }

    /// <summary>The routing roles of change orders.</summary>
    public class RoutingDefinitionControl : ChangeOrderListControl
    {
        public RoutingDefinitionControl()
            : base(() => ServerStore.Current.RoutingRoles.Select(r => (object)r.RoleName))
        {
        }
    }
}

namespace Connectivity.Explorer.ChangeOrderFW.Admin.Controls
{
    /// <summary>The change-order workflow: each activity with the states it leads from and to.</summary>
    public class ChangeOrderWorkflowDefinitionControl : ChangeOrderListControl
    {
        public ChangeOrderWorkflowDefinitionControl()
            : base(() => ServerStore.Current.WorkflowActivities.Select(a => (object)(a.Name + ": " + a.FromState + " -> " + a.ToState)))
        {
        }
    }
}
