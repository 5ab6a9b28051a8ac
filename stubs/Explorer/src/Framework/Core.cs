// Stand-in for the explorer program's framework (Connectivity.Explorer.Framework): explorer objects,
// selection, commands, command context, control interfaces and the application's static entry points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Application.VaultBase;

namespace Connectivity.Explorer.Framework
{
    /// <summary>The explorer program's static entry points.</summary>
    public partial class ExplorerApp
    {
        public static ApplicationClass Application { get { return VaultExplorerAppBase.Instance; } }
        public static ExplorerApp Instance { get; } = new ExplorerApp();
        public static PropertyManager PropertyManager { get; } = new PropertyManager();
        public static ImageManager ImageManager { get; } = new ImageManager();
    }

    public enum ComponentMode { NEW_MODE, EDIT_MODE, OPEN_READONLY_MODE, PREVIEW_MODE, ADD_FROM_CO_MODE }

    public partial interface IExplorerObject
    {
        object ContainedObject { get; }
        string Label { get; }
    }

    /// <summary>Base of the explorer objects: wraps one server entity.</summary>
    public partial class ExplorerObject : IExplorerObject
    {
        public ExplorerObject(object containedObject) { ContainedObject = containedObject; }
        public virtual object ContainedObject { get; protected set; }
        public virtual string Label { get { return Convert.ToString(ContainedObject); } }
        public override string ToString() { return Label; }
    }

    public delegate void SetSelectionCallback(bool selected);

    public partial interface ISelectionProvider
    {
        ExplorerSelectionSet SelectionSet { get; }
    }

    public partial class ExplorerSelectionSet : ISelectionProvider
    {
        protected readonly List<IExplorerObject> m_objects = new List<IExplorerObject>();
        public ExplorerSelectionSet() { }
        public ExplorerSelectionSet(IEnumerable<IExplorerObject> objects) { m_objects.AddRange(objects); }
        public IList<IExplorerObject> Objects { get { return m_objects; } }
        public int Count { get { return m_objects.Count; } }
        public IExplorerObject GetSingleSelection() { return m_objects.Count == 1 ? m_objects[0] : null; }
        public void Add(IExplorerObject obj) { m_objects.Add(obj); }
        public void Clear() { m_objects.Clear(); }
        ExplorerSelectionSet ISelectionProvider.SelectionSet { get { return this; } }
    }

    public partial class ExplorerSelectionContainer : ExplorerSelectionSet
    {
        public ExplorerSelectionContainer() { }
        public ExplorerSelectionContainer(IEnumerable<IExplorerObject> objects) : base(objects) { }
    }

    public partial interface IExplorerDataModel { }
    public partial interface ICustomizer { }

    /// <summary>The commands a control offers, by name.</summary>
    public partial class CommandProviderSet
    {
        public Dictionary<string, ExplorerCommand> Commands { get; } = new Dictionary<string, ExplorerCommand>();
    }

    /// <summary>A control the explorer shows and routes commands through.</summary>
    public partial interface ActiveControlObject
    {
        Control Control { get; }
        ExplorerSelectionSet SelectionSet { get; }
        ISelectionProvider SelectionProvider { get; }
        CommandProviderSet CommandProviders { get; }
        void SetSelection(IExplorerObject selection, SetSelectionCallback callback);
        void Activate(IExplorerObject activatedObject);
        void Deactivate();
    }

    public partial interface IExplorerControl : ActiveControlObject
    {
        IExplorerDataModel ExplorerDataModel { get; set; }
        ICustomizer Customizer { get; }
        CommandProviderSet DefaultProviderSet { get; }
        void Repopulate(bool clearOverride);
        void Refresh();
    }

    /// <summary>Simple active control wrapper for a plain WinForms control (a form, a dialog).</summary>
    public partial class ControlActiveObject : ActiveControlObject
    {
        public ControlActiveObject(Control control, ExplorerSelectionSet selection = null) { Control = control; SelectionSet = selection ?? new ExplorerSelectionSet(); }
        public Control Control { get; private set; }
        public ExplorerSelectionSet SelectionSet { get; private set; }
        public ISelectionProvider SelectionProvider { get { return SelectionSet; } }
        public CommandProviderSet CommandProviders { get; } = new CommandProviderSet();
        public void SetSelection(IExplorerObject selection, SetSelectionCallback callback) { SelectionSet.Clear(); SelectionSet.Add(selection); callback?.Invoke(true); }
        public void Activate(IExplorerObject activatedObject) { }
        public void Deactivate() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public partial class AssociatedObjectTypeAttribute : Attribute
    {
        public Type Type { get; set; }
        public bool AppliesToPreviewViewOnly { get; set; }
    }

    /// <summary>A command of the explorer: OnUpdate sets its state, OnExecute runs it.</summary>
    public partial class ExplorerCommand
    {
        public partial class CommandState
        {
            public bool Visible { get; set; } = true;
            public bool Enabled { get; set; } = true;
            public bool Checked { get; set; }
        }

        public virtual string Name { get { return GetType().Name; } }
        public virtual void OnExecute(ExplorerCommandContext context) { }
        public virtual void OnUpdate(ExplorerCommandContext context, ref CommandState commandState) { }

        /// <summary>Runs the command as the explorer does: update first, execute when enabled.</summary>
        public bool Run(ExplorerCommandContext context)
        {
            var state = new CommandState();
            OnUpdate(context, ref state);
            if (!state.Visible || !state.Enabled) return false;
            OnExecute(context);
            return true;
        }
    }

    /// <summary>What a command works on: the selection, the active control, and the changes it reports.</summary>
    public partial class ExplorerCommandContext
    {
        public ExplorerCommandContext() { ChangeList = new ChangeList(); }
        public ExplorerCommandContext(ActiveControlObject activeControl) : this()
        {
            ActiveControl = activeControl;
            CurrentSelectionSet = activeControl?.SelectionSet;
        }
        public ExplorerSelectionSet CurrentSelectionSet { get; set; }
        public ActiveControlObject ActiveControl { get; set; }
        public ChangeList ChangeList { get; private set; }
        public object Object { get; set; }
    }

    /// <summary>The objects a command changed; each update is passed on as the application's DataChange.</summary>
    public partial class ChangeList
    {
        public List<IExplorerObject> Updated { get; } = new List<IExplorerObject>();
        public void OnUpdate(IExplorerObject obj, bool bUpdateNode = false)
        {
            Updated.Add(obj);
            ExplorerApp.Application.RaiseDataChange(new DataChangeEventArgs(obj));
        }
    }

    public partial class DataChangeEventArgs : EventArgs
    {
        public DataChangeEventArgs(IExplorerObject changed) { Changed = changed; }
        public IExplorerObject Changed { get; private set; }
    }
}
