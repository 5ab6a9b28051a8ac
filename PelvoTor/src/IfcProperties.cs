/*
 * Derives IFC spatial containment, levels and selection-set membership for exported elements from
 * Revit parameters and the tree of exported groups. The constructor indexes the groups by IFC GUID
 * and IfcName in an ItemLookup. The BuildElementProps methods use that index to pair a Revit
 * element with its exported node, and return null when no node matches. CheckContainer and
 * CheckLevel copy container and level data from a host onto an element, resolving the host's
 * connections first. AddToSelectionSet adds a node to native saved sets and records it per set in
 * m_sets, and Dispose releases the saved sets.
 */
using System;
using System.Collections.Generic;

namespace PelvoTor
{
  partial class IfcProperties : IDisposable
  {
    public unsafe IfcProperties(
      LcNwcScene *scene,
      Autodesk.Revit.DB.Document document,
      IEnumerable<GroupTree> groups
    )
    {
      m_scene = scene;
      m_document = document;
      m_sets = new Dictionary<string, ItemSet>();
      m_saved_sets = new Dictionary<string, SavedSetHolder>();
      m_lookups = new ItemLookup(document, groups);
      m_all_items = groups;
    }

    public void Dispose()
    {
        Dispose(true);

        // Prevent finalization of code for this object that would be
        // performed by the destructor.
        //
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Dispose of any saved item sets that have been created using
        // declarations
        //
        foreach (SavedSetHolder set in m_saved_sets.Values)
        {
          ((IDisposable) set)?.Dispose();
        }
        // Cleared after disposal so a later Dispose call finds no holders to release again.
        m_saved_sets.Clear();
      }
      else {
        // Invoke the most derived Dispose to replicate effects of the
        // replaced destructor
        //
        Dispose();
      }
    }

    public void ResolveConnections(Autodesk.Revit.DB.Element element)
    {
      ElementProps props = BuildElementProps(element);
      ResolveConnections(props);
    }

    public Autodesk.Revit.DB.ElementId GetLevelId(
      Autodesk.Revit.DB.Element element
    )
    {
      StateDictionary states = ExporterStates.GetStates();
      NwProperties nwProp = states.GetNwProperties(element);
      Autodesk.Revit.DB.ElementId eid = nwProp.GetLevel();

      if (eid != null)
      {
        return eid;
      }

      // A missing level comes back as InvalidElementId and never as null, so callers can compare
      // it directly.
      return Autodesk.Revit.DB.ElementId.InvalidElementId;
    }

    bool CheckContainer(ElementProps element, ElementProps host)
    {
      // Only an element with no IfcSpatialContainer yet is filled in; otherwise the method returns
      // false and changes nothing. The host's connections are resolved first so that any container
      // value it has can be inherited.
      if (element.GetValue("IfcSpatialContainer") == null)
      {
        ResolveConnections(host);

        NamedData idata = host.GetValue("IfcSpatialContainer");
        if (idata != null)
        {
          element.AddProperty(idata.Clone());
          NamedData guid_data = host.GetValue("IfcSpatialContainer GUID");
          if (guid_data != null)
          {
            element.AddProperty(guid_data.Clone());
          }
          return true;
        }
        else
        {
          Autodesk.Revit.DB.Level level =
            host.GetElement() as Autodesk.Revit.DB.Level;

          // A Level host with no container of its own acts as the container, supplying its IfcName
          // and IFC GUID, and the method returns true even when both of these are missing.
          if (level != null)
          {
            string ifc_name = host.GetStringValue("IfcName");

            if (ifc_name != null)
            {
              // level is an element with the same IfcSpatialContainer value
              element.AddProperty(
                "IfcSpatialContainer",
                ifc_name,
                Autodesk.Revit.DB.GroupTypeId.Ifc);
            }

            string ifc_guid = host.GetStringValue(
              Autodesk.Revit.DB.BuiltInParameter.IFC_GUID);

            if (ifc_guid != null)
            {
              element.AddProperty(
                "IfcSpatialContainer GUID",
                ifc_guid,
                Autodesk.Revit.DB.GroupTypeId.Ifc);
            }

            return true;
          }
        }
      }
      return false;
    }

    bool CheckLevel(ElementProps element, ElementProps container)
    {
      // An element that already has a level keeps it, and the method reports false.
      if (element.GetLevel() != null)
      {
        return false;
      }

      // A building storey container is itself the level, so its element id is used without
      // resolving connections.
      if (container.GetIfcClass() == "IfcBuildingStorey")
      {
        element.SetLevel(container.GetId());
        return true;
      }

      ResolveConnections(container);

      Autodesk.Revit.DB.ElementId eid = container.GetLevel();

      if (eid != null)
      {
        element.SetLevel(eid);
        return true;
      }

      return false;
    }

    unsafe void AddToSelectionSet(
      GroupTree nodeGroup,
      NwcNode *node,
      ItemSet.SetType containerType,
      string propValue,
      params string[] setHier
    )
    {
      // Example: propValue "A; B;;" with setHier {"Zones"} splits into "A" and " B", which are
      // trimmed to "A" and "B", and looks up the sets {"Zones","A"} and {"Zones","B"}.
      // RemoveEmptyEntries runs before Trim, so an entry of only spaces reaches GetSelectionSet as
      // an empty string.
      char[] delim = { ';' };
      string[] values = propValue.Split(delim,
        StringSplitOptions.RemoveEmptyEntries);

      for (int i = 0; i < values.Length; ++i)
      {
        string val = values[i].Trim();
        List<string> hier = new List<string>(setHier );
        hier.Add(val);
        SavedSetHolder set = GetSelectionSet(hier.ToArray());
        // When GetSelectionSet returns null for a path, that value is skipped.
        if (set != null)
        {
          RecordSetItem(set.Name(), set.Name(), containerType, nodeGroup);
          // The first 64-bit word of the NwcNode holds the native node handle, which is passed to
          // the set by value.
          LcNwcNode__Handle* handle = (LcNwcNode__Handle*) *((long *) node);
          Module1.LiNwcSelectionSetAddNode(
            (LcNwcSelectionSet__Handle*) set.GetHandle(), (long) handle );
        }
      }
    }

    /// <summary>
    /// Groups nodes per selection set, keyed by the set's full path (as SelectionSetBuilder keys
    /// them), creating the set on first use with the given type and name.
    /// </summary>
    void RecordSetItem (
      string container,
      string containerSetName,
      ItemSet.SetType containerType,
      GroupTree node
    )
    {
      ItemSet set = null;

      // The set's type and name are fixed by the first call for a key; later calls only add nodes,
      // even if they pass a different containerType.
      if (!m_sets.TryGetValue(container, out set))
      {
        set = new ItemSet(containerType, containerSetName);
        m_sets.Add(container, set);
      }

      set.Add(node);
    }

    ElementProps BuildElementProps (
      Autodesk.Revit.DB.Element element
    )
    {
      // This temporary ElementProps has no group and is used only to read the GUID and IfcName.
      ElementProps ele_props = new ElementProps(element, null);

      string guid =
        ele_props.GetStringValue(Autodesk.Revit.DB.BuiltInParameter.IFC_GUID);
      string name = ele_props.GetStringValue("IfcName");

      // Without an IFC GUID, or when the lookup has no node for it, the result is null.
      if (guid != null)
      {
        GroupTree eleGrp = m_lookups.Find(guid, name);
        if (eleGrp != null)
        {
          return new ElementProps(element, eleGrp);
        }
      }

      return null;
    }

    ElementProps BuildElementPropsFromName (string eleName)
    {
      GroupTree eleGrp = m_lookups.Find(eleName);

      if (eleGrp != null)
      {
        Autodesk.Revit.DB.ElementId id = new Autodesk.Revit.DB.ElementId(
          eleGrp.GetElementInfo().GetId());
        Autodesk.Revit.DB.Element element = m_document.GetElement(id);

        if (element != null)
        {
          return new ElementProps(element, eleGrp);
        }
      }

      return null;
    }

    ElementProps BuildElementPropsFromName (NamedData eleName)
    {
      unsafe
      {
        // The first 64-bit word of the NamedData payload is the native data handle, and its
        // wide-string value is copied into a managed string.
        string name = new string(
          Module1.LiNwcDataGetWideString(*((long *) eleName.m_data)));
        return BuildElementPropsFromName(name);
      }
    }

    ElementProps BuildElementPropsFromGuid(
      NamedData eleGuid,
      NamedData eleName
     )
    {
      unsafe
      {
        string guid = new string(
          Module1.LiNwcDataGetWideString(*((long *) eleGuid.m_data)));
        string name = null;

        // A null eleName passes a null name to the GUID lookup.
        if (eleName != null)
        {
          name = new string(
            Module1.LiNwcDataGetWideString(*((long *) eleName.m_data)));
        }

        GroupTree eleGrp = m_lookups.Find(guid, name);

        if (eleGrp != null)
        {
          Autodesk.Revit.DB.ElementId id = new Autodesk.Revit.DB.ElementId(
            eleGrp.GetElementInfo().GetId());
          Autodesk.Revit.DB.Element element = m_document.GetElement(id);

          if (element != null)
          {
            return new ElementProps(element, eleGrp);
          }
        }

        return null;
      }
    }

    unsafe LcNwcScene* m_scene;
    Autodesk.Revit.DB.Document m_document;
    ItemLookup m_lookups;
    IEnumerable<GroupTree> m_all_items;
    IDictionary<string, ItemSet> m_sets;
    IDictionary<string, SavedSetHolder> m_saved_sets;
  }
}
