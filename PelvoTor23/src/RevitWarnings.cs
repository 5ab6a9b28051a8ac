using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelvoTor23
{
    /// <summary>
    /// Shadow class for storing the items in the warning.
    /// For some reason, there isn't a warning comparator -
    /// so this is a way of being able to create one.
    /// </summary>
    public class RevitWarning
    {
        /// <summary>
        /// The description of the Warning
        /// </summary>
        private string m_message;

        /// <summary>
        /// The Element of the Warning
        /// </summary>
        private Element m_element;

        /// <summary>
        /// Constructor - for adding new ones
        /// </summary>
        /// <param name="warning">The description of the warning</param>
        /// <param name="id">The element to select</param>
        public RevitWarning(string warning, Element id)
        {
            m_message = warning;
            m_element = id;
        }

        /// <summary>
        /// Returns a full description
        /// </summary>
        /// <returns></returns>
        public string GetMessage()
        {
            var longName = m_message;

            // Without an element only the bare message is returned.
            if (m_element != null)
            {
                string typename = m_element.GetType().Name;
                // Example: message "Overlap" on a Wall with id 42 named "W1" gives "Overlap #42
                // (Wall "W1")" followed by a newline.
                longName += " #" + Module1.GetElementIdValue(m_element) + " (" + typename;

                string name = m_element.Name;
                // The name is added only when it is not null.
                if (name != null)
                {
                    longName += " " + "\"" + name + "\"";
                }
                longName += ")\n";
            }

            return longName;

        }

        /// <summary>
        /// Returns the problem element
        /// </summary>
        /// <returns></returns>
        public Element GetElement()
        {
            return this.m_element;
        }
    }

    /// <summary>
    /// A class for handling Revit Warning messages
    /// </summary>
    public class RevitWarnings
    {
        /// <summary>
        /// A list of warning data
        /// </summary>
        List<RevitWarning> m_warnings;

        /// <summary>
        /// Constructor
        /// </summary>
        public RevitWarnings()
        {
            m_warnings = new List<RevitWarning>();
        }

        /// <summary>
        /// Adds a warning to our list.
        /// </summary>
        /// <param name="warning">The warning to add.</param>
        /// <param name="elem">The element to reference.</param>
        public void AddWarning(string warning, Element elem)
        {
            // Duplicates are kept; nothing here compares warnings.
            this.m_warnings.Add(new RevitWarning(warning, elem));
        }

        /// <summary>
        /// Return to the warnings (iterated).
        /// </summary>
        /// <returns></returns>
        public IEnumerable<RevitWarning> Warnings()
        {
            // Callers get a read-only view, so they cannot change the list.
            return this.m_warnings.AsReadOnly();
        }

        /// <summary>
        /// Clears the warnings
        /// </summary>
        public void ClearWarnings()
        {
            this.m_warnings.Clear();
        }
    }
}
