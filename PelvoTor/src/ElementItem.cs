using Autodesk.Revit.DB;

namespace PelvoTor
{
    /// <summary>
    /// A ElementItem pairs a property name with a Revit element id.
    /// </summary>
    class ElementItem
    {
        /// <summary>
        /// Defaults to false in the constructor; nothing shown here sets it.
        /// </summary>
        public bool m_force;

        /// <summary>
        /// Some elements have names that are lowest common demoninator of their shared family attribute.  To distinguish them in the 
        /// tree, you need to be able to override and change it and append some attribute, specified by the element's family.
        /// </summary>
        public bool m_adjustTabNames;
        public string m_property_name;

        /// <summary>
        /// Carries the actual item.
        /// </summary>
        public ElementId m_id;

        /// <summary>
        /// Both flags start false, so only the property name and element id come from the caller.
        /// </summary>
        public ElementItem(string propName, ElementId eleId)
        {
            m_property_name = propName;
            m_id = eleId;
            m_force = false;
            m_adjustTabNames = false;
        }
    }
}
