using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelvoTor23
{
    /// <summary>
    /// Class providing an interface that allows client code to determine
    /// whether custom parameters were loaded into the current project.
    /// </summary>
    internal class CustomParameters
    {
        /// <summary>
        /// Collects the parameter definitions bound in the document.
        /// </summary>
        /// <param name="doc">
        /// The Revit document.
        /// </param>
        public CustomParameters(Document doc)
        {
            // The comparer decides when two definitions count as the same, instead of reference
            // equality.
            m_paramIds = new HashSet<Definition>(new DefinitionComparer());

            DefinitionBindingMapIterator iter
                = doc.ParameterBindings.ForwardIterator();
            // The first MoveNext guards an empty binding map; the loop then visits each bound
            // definition once.
            if (iter.MoveNext())
            {
                do
                {
                    Definition definition = iter.Key;
                    if (definition != null)
                    {
                        // Null keys are skipped, and duplicates collapse under the comparer.
                        m_paramIds.Add(definition);
                    }
                }
                while (iter.MoveNext());
            }
        }

        /// <summary>
        /// Determine whether the given definition is in the custom collection.
        /// </summary>
        /// <param name="def">
        /// The definition in question.
        /// </param>
        /// <returns>
        /// True if the definition appears in the current document, false otherwise.
        /// </returns>
        public bool Contains(Definition def)
        {
            // Uses the same comparer as construction, so a definition object that was not
            // collected can still match.
            return m_paramIds.Contains(def);
        }

        /// <summary>
        /// The collection of custom parameter definitions.
        /// </summary>
        HashSet<Definition> m_paramIds;
    }
}
