/*
 * Exception that Facet.ValidateConstructionData throws when the facet name, about or from field is
 * missing or blank.
 */
using System;

namespace Autodesk.ABus.Facets
{
    public class FacetValidationException : Exception
    {
        public FacetValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public FacetValidationException(string message) : base(message)
        {
        }
    }
}
