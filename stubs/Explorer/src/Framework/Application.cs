// Stand-in for the explorer program's application object (Connectivity.Application.VaultBase) and its
// managers: object types, persisted settings, active controls, preferences, sign-in events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Connectivity.Explorer.Framework;

namespace Connectivity.Application.VaultBase
{
    public static partial class VaultExplorerAppBase
    {
        static ApplicationClass s_instance;
        public static ApplicationClass Instance { get { return s_instance ?? (s_instance = new ApplicationClass()); } set { s_instance = value; } }
    }

    public partial class ApplicationClass
    {
        public string ProductVersion { get; set; } = "23.0";
        public ExplorerForm ExplorerForm { get; set; }
        public ExplorerTypeManager ExplorerTypeManager { get; } = new ExplorerTypeManager();
        public PersistenceObjMgr PersistenceObjMgr { get; } = new PersistenceObjMgr();
        public ActiveControlManager ActiveControlManager { get; } = new ActiveControlManager();
        public CommandConfiguration CommandConfiguration { get; } = new CommandConfiguration();
        public ContextManager ContextManager { get; } = new ContextManager();

        public event EventHandler<DataChangeEventArgs> DataChange;
        public event EventHandler AppSignin;
        public event EventHandler AppSignout;

        public void RaiseDataChange(DataChangeEventArgs e) { DataChange?.Invoke(this, e); }
        public void SignIn() { AppSignin?.Invoke(this, EventArgs.Empty); }
        public void SignOut() { AppSignout?.Invoke(this, EventArgs.Empty); }

        public string GetPreferenceLocation(EPreferenceLocationType type)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ExplorerStandIn", type.ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>The program's main window; ViewControl is the control its main view shows.</summary>
    public partial class ExplorerForm : Form
    {
        public ActiveControlObject ViewControl { get; set; }
    }

    public enum EPreferenceLocationType { LocalUserSettings, RoamingUserSettings, AllUsersSettings }

    /// <summary>The object types the explorer knows, by the explorer object class they describe.</summary>
    public partial class ExplorerTypeManager
    {
        readonly Dictionary<Type, ExplorerObjectType> m_types = new Dictionary<Type, ExplorerObjectType>();
        public ExplorerObjectType this[Type type]
        {
            get { ExplorerObjectType t; return m_types.TryGetValue(type, out t) ? t : null; }
            set { m_types[type] = value; }
        }
    }

    public partial class ExplorerObjectType
    {
        public virtual string Name { get { return GetType().Name; } }
        public virtual PropertyProvider PropertyProvider { get; set; }
    }

    /// <summary>Saved settings objects (grid layouts and others), one per context name and type.</summary>
    public partial class PersistenceObjMgr
    {
        readonly Dictionary<string, PersistentObject> m_objects = new Dictionary<string, PersistentObject>();
        public PersistentObject Acquire(string context, Type type)
        {
            string key = context + "|" + type.FullName;
            PersistentObject obj;
            if (!m_objects.TryGetValue(key, out obj))
            {
                obj = (PersistentObject)Activator.CreateInstance(type);
                obj.Load(context);
                m_objects[key] = obj;
            }
            return obj;
        }
        public void Store(string context, PersistentObject obj) { m_objects[context + "|" + obj.GetType().FullName] = obj; }
    }

    public partial class PersistentObject
    {
        public string Context { get; protected set; }
        public virtual void Load(string context) { Context = context; }
        public virtual void Save(string context) { Context = context; }
    }

    public partial class ActiveControlManager
    {
        public List<ActiveControlObject> Controls { get; } = new List<ActiveControlObject>();
        public void AddControl(ActiveControlObject control) { if (!Controls.Contains(control)) Controls.Add(control); }
        public void RemoveControl(ActiveControlObject control) { Controls.Remove(control); }
    }

    public partial class CommandConfiguration { }
    public partial class ContextManager { }
    public partial class ImageManager { }
    public partial class ExtHandlerManager { }
    public partial class ExplorerApp { public ExtHandlerManager ExtHandlerManager { get; } = new ExtHandlerManager(); }
}
