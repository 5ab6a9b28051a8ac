// Stand-in for the viewer's plug-in types: the attributes the host's loader reads and the
// add-in base class whose Execute it calls.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public enum AddInLocation
    {
        None,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; private set; }
        public string DeveloperId { get; private set; }
        public string DisplayName { get; set; }

        /// <summary>The name the host runs the plug-in by: "Name.DeveloperId".</summary>
        public string Id { get { return Name + "." + DeveloperId; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInPluginAttribute : Attribute
    {
        public AddInPluginAttribute(AddInLocation location)
        {
            Location = location;
        }

        public AddInLocation Location { get; private set; }
    }

    /// <summary>The licence feature a plug-in needs; the host checks it before loading the plug-in.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PluginLicenseAttribute : Attribute
    {
        public PluginLicenseAttribute(string feature)
        {
            Feature = feature;
        }

        public string Feature { get; private set; }
    }

    public abstract class AddInPlugin
    {
        public abstract int Execute(params string[] parameters);
    }
}
