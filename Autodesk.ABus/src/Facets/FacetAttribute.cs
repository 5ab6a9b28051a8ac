using System;

namespace Autodesk.ABus.Facets
{
    /// <summary>
    /// Used to annotate types which represent a certain type of Facet. In the context of <see cref="IResource"/>, <see cref="IService"/>, <see cref="IVault"/> the facet corresponds to a "Service Defined" aspect of the entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class FacetAttribute : Attribute
    {
        /// <summary>
        /// One per class and not inherited, so each subclass that is a facet needs its own
        /// attribute.
        /// </summary>
        public FacetAttribute(string name)
        {
            this.Name = name;
        }
        public string Name { get; set; }
    }
}
