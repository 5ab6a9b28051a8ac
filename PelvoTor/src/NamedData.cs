using System;
using System.Linq;

using Autodesk.Revit.DB;

namespace PelvoTor
{
    /// <summary>
    /// Encapsulates a NwcData object and information about the Revit element from which it came, including
    /// human-readable names for the field and the category.
    /// </summary>
    partial class NamedData : IDisposable
    {
        // The display, or public name of the datum.  Note that UI behavior differs in Pelvotor Manage vs. Simulate
        // and may even differ among Pelvotor Simulate release versions 2015 vs. 2016, so caveat emptor.  
        public string m_public_name;

        // The private name of the datum.  The category tab will be computed from this, and it needs to be unique.
        public string m_private_name;

        // The underlying property object from the converter.
        unsafe public NwcData* m_data;

        public int m_prop_order;

        // The parameter ID that was used to get this parameter
        public BuiltInParameter m_param;

        // The parameter group id that was used to get this parameter.
        public ForgeTypeId m_paramGroup;

        public bool m_assigned;

        unsafe public NamedData()
        {
            m_data = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            this.ReleaseData();
        }

        ~NamedData()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        unsafe public NamedData Clone()
        {
            // The clone gets its own copy of the converter data but leaves m_prop_order
            // and m_assigned at their defaults.
            return new NamedData(CopyData(this.m_data))
            {
                m_public_name = this.m_public_name,
                m_private_name = this.m_private_name,
                m_param = this.m_param,
                m_paramGroup = this.m_paramGroup
            };
        }

        public void SetName(string publicName, BuiltInParameter param, ForgeTypeId group)
        {
            this.m_public_name = publicName;
            // Update the parameter used to get this data.
            if (param != BuiltInParameter.INVALID)
                this.m_private_name = BuildInternalName(param);
            else
                this.m_private_name = BuildInternalName(publicName, group);
            this.m_param = param;
            this.m_paramGroup = group;
        }

        public void SetName(Definition def)
        {
            this.m_param = BuiltInParameter.INVALID;
            // Only internal definitions carry a built-in parameter; shared and project parameters
            // keep INVALID.
            if (def is InternalDefinition)
                this.m_param = (def as InternalDefinition).BuiltInParameter;
            this.m_public_name = def.Name;
            this.m_private_name = BuildInternalName(def);
            this.m_paramGroup = def.GetGroupTypeId();
            GC.KeepAlive(this);
        }

        public static string BuildInternalName(string publicName)
        {
            return "lcldrevit_parameter_" + publicName;
        }

        public static string BuildInternalName(string publicName, ForgeTypeId parameterGroup)
        {
            // Keeps only the text between the first colon and the first dash, upper-cased. For
            // example "x:ifc-1.0" gives "IFC" and a name ending "_PG_IFC". If no colon comes
            // before the dash, the whole type id is used as is.
            string typeId = parameterGroup.TypeId;
            if (!string.IsNullOrEmpty(typeId))
            {
                int colonIndex = typeId.IndexOf(":");
                int dashIndex = typeId.IndexOf("-");
                if (colonIndex < dashIndex && colonIndex > 0)
                    typeId = typeId.Substring(colonIndex + 1, dashIndex - colonIndex - 1).ToUpperInvariant();
            }
            if (!string.IsNullOrEmpty(typeId))
                return "lcldrevit_parameter_" + publicName + "_PG_" + typeId;
            return "lcldrevit_parameter_" + publicName;
        }

        public static string BuildInternalName(BuiltInParameter param)
        {
            int paramValue = (int) param;
            return "lcldrevit_parameter_" + paramValue.ToString();
        }

        public static string BuildInternalName(Definition def)
        {
            if (def is InternalDefinition)
            {
                InternalDefinition internalDef = def as InternalDefinition;
                if (internalDef.BuiltInParameter != BuiltInParameter.INVALID)
                    return BuildInternalName(internalDef.BuiltInParameter);
            }
            // A group type id makes names unique across groups, so two parameters with the same
            // display name in different groups do not collide in the property map.
            if (def.GetGroupTypeId() != null)
                return BuildInternalName(def.Name, def.GetGroupTypeId());
            return "lcldrevit_parameter_" + def.Name;
        }

        public static int GetOrder(NamedData d)
        {
            return d.m_prop_order;
        }
    }
}
