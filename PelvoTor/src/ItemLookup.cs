using System.Collections.Generic;
using System;

namespace PelvoTor
{
  /// <summary>
  /// Maps IFC names and IFC GUIDs of the given export tree nodes back to those nodes, so properties
  /// that name a container can be resolved to a node.
  /// </summary>
  class ItemLookup
  {
    public ItemLookup(
      Autodesk.Revit.DB.Document document,
      IEnumerable<GroupTree> groups
    )
    {
      StateDictionary states = ExporterStates.GetStates();

      m_nameMap = new Dictionary<string, GroupTree>();
      m_guidMap = new Dictionary<string, ItemGroupTreeSet>();

      foreach (GroupTree g in groups)
      {
        Autodesk.Revit.DB.ElementId eid =
          new Autodesk.Revit.DB.ElementId(g.GetElementInfo().GetId());
        NwProperties nwProp = states.GetNwProperties(eid, document);
        string name = nwProp.GetStringValue("IfcName");
        string guid = nwProp.GetStringValue(
          Autodesk.Revit.DB.BuiltInParameter.IFC_GUID);

        if (name != null)
        {
          GroupTree one = null;

          // On a repeated name, a storey or space replaces the node seen before, so the last one
          // wins; two nodes of other classes keep the first one seen.
          if(m_nameMap.TryGetValue(name, out one))
          {
            // Multiple storeys or spaces can share the same name
            // Keep only the one encountered last in the current tree
            // traversal as the values will appear consecutively
            //
            string cls_one = one.GetElementInfo().GetIfcClass();
            string cls_this = g.GetElementInfo().GetIfcClass();
            if ((cls_this == "IfcBuildingStorey") || (cls_this == "IfcSpace"))
            {
              m_nameMap[name] = g;
            }
          }
          else
          {
            m_nameMap.Add(name, g);
          }
        }

        if (guid != null)
        {
          ItemGroupTreeSet equiv = null;

          if (m_guidMap.TryGetValue(guid, out equiv))
          {
            SingleItemGroupTreeSet sigltn =
              equiv as SingleItemGroupTreeSet;

            // A second node with the same GUID upgrades the single entry to a multiple one so
            // nodes can be told apart by name.
            if (sigltn != null)
            {
              // Convert SingleItemGroupTreeSet type to
              // MultipleItemGroupTreeSet type
              //
              MultipleItemGroupTreeSet multtn =
                new MultipleItemGroupTreeSet();

              GroupTree existing = sigltn.Find(null);
              string existingName = sigltn.GetName();
              // When both names are null the single entry is left as it is, so the later node is
              // not recorded under this GUID.
              if ((existingName != null) || (name != null))
              {
                multtn.Add(existing, existingName);
                multtn.Add(g, name);
                m_guidMap[guid] = multtn;
              }
            }
            else
            {
              equiv.Add(g, name);
            }
          }
          else
          {
            m_guidMap.Add(guid, new SingleItemGroupTreeSet(g, name));
          }
        }
      }
    }

    /// <summary>
    /// Returns null when the GUID is unknown; with a known GUID the name picks among nodes sharing
    /// it.
    /// </summary>
    public GroupTree Find(string guid, string name)
    {
      ItemGroupTreeSet equiv = null;

      if (m_guidMap.TryGetValue(guid, out equiv))
      {
        return equiv.Find(name);
      }

      return null;
    }

    /// <summary>
    /// Returns null for an unknown name rather than throwing.
    /// </summary>
    public GroupTree Find(string name)
    {
      GroupTree item = null;

      m_nameMap.TryGetValue(name, out item);
      return item;
    }


    Dictionary<string, GroupTree> m_nameMap;
    Dictionary<string, ItemGroupTreeSet> m_guidMap;
  }
}
