using Autodesk.Revit.DB;
using PelvoTor23;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace PelvoTor23
{
    public unsafe partial class NamedData : IDisposable
    {
        public string m_public_name;
        public string m_private_name;
        public unsafe LcNwcData* m_data;
        public int m_prop_order;
        public bool m_assigned;
        public bool m_custom;

        /// <summary>
        /// Constructor - should initialise the data pointer
        /// just in case (also used for the casting constructor)
        /// </summary>
        public NamedData()
        {
            this.m_data = null;
        }

        /// <summary>
        /// Clone method - because we need to make NamedData
        /// duplicatable... sightly different to the C++ Copy
        /// </summary>
        /// <returns></returns>
        public NamedData Clone()
        {
            // The clone passes the same native data pointer, so both objects refer to one native
            // object.
            return new NamedData(m_public_name, m_private_name, m_data);
        }

        /// <summary>
        /// Obtains the property order (use this for sorting)
        /// </summary>
        /// <param name="d">The NamedData object to retrieve the value from</param>
        /// <returns>The properties order</returns>
        public static int GetOrder(NamedData d)
        {
            // Used as the sort key when properties are ordered.
            return d.m_prop_order;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose releases the native data, which affects any clone sharing the pointer.
            this.ReleaseData();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Object class that is used to stored details about
    /// Revit element ID's. This is for URLs or other
    /// parameters that may require more than just a string value.
    /// (So that they can be filtered better etc...)
    /// </summary>
    public class ElementItem
    {
        public bool m_force;
        public bool m_adjustTabNames;

        public string m_property_name;
        public Autodesk.Revit.DB.ElementId m_id;

        /// <summary>
        /// Creates a new instance.
        /// Use this for a ELEMENTID_REF type
        /// </summary>
        /// <param name="propName">The name of the property</param>
        /// <param name="eleId">The ElementId to obtain the value from</param>
        public ElementItem(string propName, ElementId eleId)
        {
            this.m_property_name = propName;
            this.m_id = eleId;

            // Both flags default to off; callers set them after construction.
            this.m_force = false;
            this.m_adjustTabNames = false;
        }
    }

    /// <summary>
    /// A shadow class for URL Parameters, because URLs may historicaly
    /// be more than just a simple string value.
    /// </summary>
    public class URLParameter
    {
        public string m_property_name;
        public string m_url;

        /// <summary>
        /// Constructor - for simple ones
        /// </summary>
        /// <param name="property_name">The name of the property the URL represents</param>
        /// <param name="url">The URL</param>
        public URLParameter(string property_name, string url)
        {
            this.m_property_name = property_name;
            this.m_url = url;
        }
    }
}
