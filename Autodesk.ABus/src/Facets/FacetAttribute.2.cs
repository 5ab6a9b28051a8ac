using System;

namespace Autodesk.ABus.Facets
{
    /// <summary>
    /// Indicates that a facet is the controller for an action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
    public class FacetAttribute : Attribute
    {
        /// <summary>
        /// Facet name that FacetFactory maps to this class. Blank names are skipped at
        /// registration.
        /// </summary>
        public readonly string Name;

        public FacetAttribute(string name)
        {
            Name = name;
        }
    }
}
