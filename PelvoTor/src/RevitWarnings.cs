/*
 * Collects warning messages, each tied to an optional Revit element, and formats them for display.
 * RevitWarnings keeps the warnings in a list that it exposes only as a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PelvoTor
{
  class RevitWarning
  {
    public RevitWarning(string warning, Autodesk.Revit.DB.Element id)
    {
      m_message = warning;
      m_element = id;
    }

    public string GetMessage()
    {
      string rtn = m_message;

      Autodesk.Revit.DB.Element element = m_element;

      if (element != null )
      {
        Type type = element.GetType();
        string type_name = type.Name;
        // Example: message "Skipped" with element id 42, runtime type Wall and name "W1" gives
        // "Skipped #42 (Wall "W1")" followed by a newline; with a null name, the quoted part is
        // left out.
        rtn = rtn + " #" + (Int64)m_element.Id.Value + " (" + type_name;

        string name = m_element.Name;
        if ( name != null )
        {
          rtn = rtn + " \"" + name + (Char)'\"';
        }
        rtn = rtn + ")\n";
      }

      return rtn;
    }

    public Autodesk.Revit.DB.Element GetElement()
    {
      return m_element;
    }

    private string m_message;
    private Autodesk.Revit.DB.Element m_element;
  }


  partial class RevitWarnings
  {
    public RevitWarnings()
    {
      m_warnings = new List<RevitWarning>();
    }

    public IEnumerable<RevitWarning> Warnings()
    {
      // The read-only wrapper is a view of the list rather than a copy, so it reflects later
      // additions and ClearWarnings.
      ReadOnlyCollection<RevitWarning> ro_list = m_warnings.AsReadOnly();
      return ro_list;
    }

    public void ClearWarnings()
    {
      m_warnings.Clear();
    }

    private List<RevitWarning> m_warnings;
  }
}
