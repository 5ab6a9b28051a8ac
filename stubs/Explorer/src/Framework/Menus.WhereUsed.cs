// Stand-in for the explorer program's context menus and change notices (Connectivity.Explorer.Framework
// ExplorerContextMenu, CommandManager, TreeContextMenuUtils, ContextManager, ExplorerChangeList): a menu is a
// configured list of commands, shown as a WinForms context menu whose items run the commands on the selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Connectivity.Explorer.Framework
{
    /// <summary>The context menus by id, each a list of commands.</summary>
    public partial class CommandConfiguration
    {
        public Dictionary<string, List<ExplorerCommand>> Menus { get; } = new Dictionary<string, List<ExplorerCommand>>();
    }

    /// <summary>The configurations (menus and others) an object type has by default.</summary>
    public partial class ContextManager
    {
        public Dictionary<Type, List<object>> DefaultConfigurations { get; } = new Dictionary<Type, List<object>>();

        public IList<T> GetDefaultConfiguration<T>(Type objectType)
        {
            List<object> configurations;
            return DefaultConfigurations.TryGetValue(objectType, out configurations) ? configurations.OfType<T>().ToList() : new List<T>();
        }
    }

    public partial class ExplorerSelectionContainer
    {
        /// <summary>The one object a context menu's commands work on instead of the selection, while it is set.</summary>
        public IExplorerObject OverrideSelection { get; set; }
    }

    /// <summary>A context menu: its commands, the control it was made for and the object it was opened on.</summary>
    public partial class ExplorerContextMenu : IDisposable
    {
        ContextMenuStrip m_strip;
        string m_defaultCommandId = string.Empty;

        public ExplorerContextMenu(string id, Control control, IEnumerable<ExplorerCommand> commands)
        {
            Id = id;
            Control = control;
            Commands = commands.ToList();
        }

        public string Id { get; private set; }
        public Control Control { get; private set; }
        public List<ExplorerCommand> Commands { get; private set; }
        /// <summary>The object the menu was opened on, when the menu is for one node.</summary>
        public IExplorerObject ContextObject { get; set; }
        public event EventHandler CloseUp;

        public string GetDefaultCommandID() { return m_defaultCommandId; }
        public void SetDefaultCommand(string commandId) { m_defaultCommandId = commandId ?? string.Empty; }

        public void ShowPopup(Point screenPoint) { ShowPopup(screenPoint, null, ContextObject); }

        /// <summary>Shows the commands that are visible for the selection (or the override, or the object); an item runs its command.</summary>
        public void ShowPopup(Point screenPoint, ExplorerSelectionSet selection, IExplorerObject contextObject)
        {
            var context = CreateContext(selection, contextObject);
            m_strip?.Dispose();
            m_strip = new ContextMenuStrip();
            foreach (var command in Commands)
            {
                var state = new ExplorerCommand.CommandState();
                command.OnUpdate(context, ref state);
                if (!state.Visible) continue;
                var item = m_strip.Items.Add(command.Name, null, (s, e) => command.Run(context));
                item.Enabled = state.Enabled;
                if (command.Name == m_defaultCommandId) item.Font = new Font(item.Font, FontStyle.Bold);
            }
            m_strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            m_strip.Show(screenPoint);
        }

        ExplorerCommandContext CreateContext(ExplorerSelectionSet selection, IExplorerObject contextObject)
        {
            var active = Control as ActiveControlObject;
            var context = new ExplorerCommandContext(active) { Object = contextObject };
            var container = (selection ?? active?.SelectionSet) as ExplorerSelectionContainer;
            if (container?.OverrideSelection != null) context.CurrentSelectionSet = new ExplorerSelectionSet(new[] { container.OverrideSelection });
            else if (selection != null) context.CurrentSelectionSet = selection;
            else if (contextObject != null && context.CurrentSelectionSet == null) context.CurrentSelectionSet = new ExplorerSelectionSet(new[] { contextObject });
            return context;
        }

        public void Dispose() { m_strip?.Dispose(); m_strip = null; }
    }

    public static partial class CommandManager
    {
        /// <summary>The configured menu of that id for a control; null when none is configured.</summary>
        public static ExplorerContextMenu CreateContextMenu(Control control, CommandConfiguration configuration, string menuId)
        {
            List<ExplorerCommand> commands;
            return configuration.Menus.TryGetValue(menuId, out commands) ? new ExplorerContextMenu(menuId, control, commands) : null;
        }

        /// <summary>A copy of a menu for another control, with the same commands and default command.</summary>
        public static ExplorerContextMenu CopyContextMenu(Control control, ExplorerContextMenu menu)
        {
            var copy = new ExplorerContextMenu(menu.Id, control, menu.Commands) { ContextObject = menu.ContextObject };
            copy.SetDefaultCommand(menu.GetDefaultCommandID());
            return copy;
        }
    }

    public static partial class TreeContextMenuUtils
    {
        /// <summary>Points the menu at the object of the node it is opened on; no menu stays no menu.</summary>
        public static ExplorerContextMenu UpdateDynamicContext(TreeListNode node, TreeList treeList, ExplorerContextMenu menu)
        {
            if (menu != null) menu.ContextObject = TreeListDriver.GetExplorerObjectFromNode(node);
            return menu;
        }
    }

    /// <summary>The changes one data-change notice tells of.</summary>
    public partial class ExplorerChangeList
    {
        public partial class UpdateContext
        {
            public UpdateContext(IExplorerObject obj) { Object = obj; }
            public IExplorerObject Object { get; private set; }
        }

        public List<UpdateContext> Updates { get; } = new List<UpdateContext>();
    }

    public partial class DataChangeEventArgs
    {
        ExplorerChangeList m_changeList;

        /// <summary>The changed object as an update.</summary>
        public ExplorerChangeList ChangeList
        {
            get
            {
                if (m_changeList == null)
                {
                    m_changeList = new ExplorerChangeList();
                    if (Changed != null) m_changeList.Updates.Add(new ExplorerChangeList.UpdateContext(Changed));
                }
                return m_changeList;
            }
        }
    }
}
