// Stand-in for the explorer program's common services (Connectivity.Common) that the item extension
// calls: design-mode flag, the XML settings persister, the client's service registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Connectivity.Common
{
    public partial class CommonApp
    {
        /// <summary>True only inside a forms designer; the running program is never in design mode.</summary>
        public static bool DesignMode { get { return false; } }
        public static CommonApp Instance { get; } = new CommonApp();
        public ServiceRegistry Services { get; } = new ServiceRegistry();
    }

    /// <summary>Client services by interface; Get answers null for one that was never registered.</summary>
    public partial class ServiceRegistry
    {
        readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();
        public T Get<T>() where T : class { object s; return m_services.TryGetValue(typeof(T), out s) ? (T)s : null; }
        public void Register<T>(T service) where T : class { m_services[typeof(T)] = service; }
    }

    /// <summary>Objects kept as XML files: Acquire reads the file, or makes a new object when there is none;
    /// SaveAll writes every acquired object back (the program does it when it closes).</summary>
    public static partial class XmlPersister
    {
        static readonly Dictionary<string, object> s_acquired = new Dictionary<string, object>();

        public static object Acquire(Type type, string file)
        {
            file = file.Replace('\\', Path.DirectorySeparatorChar);
            object obj = null;
            if (File.Exists(file))
            {
                try { using (var stream = File.OpenRead(file)) obj = new XmlSerializer(type).Deserialize(stream); }
                catch (InvalidOperationException) { obj = null; }
            }
            if (obj == null) obj = Activator.CreateInstance(type);
            s_acquired[file] = obj;
            return obj;
        }

        public static void SaveAll()
        {
            foreach (var pair in s_acquired)
                using (var stream = File.Create(pair.Key)) new XmlSerializer(pair.Value.GetType()).Serialize(stream, pair.Value);
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    /// <summary>A list of recently used names offered by an edit box.</summary>
    public partial interface RecentlyUsedNameList
    {
        void AddName(string recentlyusedName);
        string[] GetNames();
    }
}
