/*
 * Wraps a Revit element together with the group tree node built for it and the property set that
 * the shared exporter state returns for that element. That property set is looked up once, in the
 * constructor. Property reads and writes, the element-id list, the resolved flag and the level all
 * pass straight through to it. The name and IFC class come from the group tree's element info
 * rather than from the element itself.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

using Element = Autodesk.Revit.DB.Element;
using ElementId = Autodesk.Revit.DB.ElementId;

namespace PelvoTor
{
    internal partial class ElementProps
    {
        #region Class
        Element m_element;
        GroupTree m_groupTree;
        NwProperties m_props = null;

        public ElementProps(Element element, GroupTree groupTree)
        {
            m_element = element;
            m_groupTree = groupTree;
            m_props = ExporterStates.GetStates().GetNwProperties(element);
        }

        /// <summary>
        /// Looks the name up as given. Only when that misses and the name is "IfcSpatialContainer
        /// GUID" is a second lookup made under "IfcSpatialContainerGUID", without the space. Any
        /// other missing name returns null.
        /// </summary>
        public NamedData GetValue(string valName)
        {
            NamedData propData = m_props.GetValue(valName);
            if (propData == null && valName == "IfcSpatialContainer GUID")
                return m_props.GetValue("IfcSpatialContainerGUID");
            return propData;
        }

        public string GetStringValue(BuiltInParameter paramName)
        {
            return m_props.GetStringValue(paramName);
        }

        public string GetStringValue(string valName)
        {
            return m_props.GetStringValue(valName);
        }

        public ElementId GetId()
        {
            return m_element.Id;
        }
        public string GetName()
        {
            return m_groupTree.GetElementInfo().GetName();
        }

        public string GetIfcClass()
        {
            return m_groupTree.GetElementInfo().GetIfcClass();
        }

        public IReadOnlyDictionary<string, NamedData> GetProperties()
        {
            return m_props.GetProperties();
        }

        public void AddProperty(NamedData propData)
        {
            m_props.AddProperty(propData);
        }

        public void AddElemId(ElementItem ele)
        {
            m_props.AddElemId(ele);
        }

        /// <summary>
        /// Linear scan of the element ids held in the property set. It returns true at the first
        /// entry whose id matches, and false when none does or the list is empty.
        /// </summary>
        public bool TestElemId(ElementId id)
        {
            foreach (ElementItem ei in m_props.GetElemIds())
                if (ei.m_id == id)
                    return true;
            return false;
        }

        /// <summary>
        /// The resolved flag is stored on the property set, not on this wrapper.
        /// </summary>
        public bool IsResolved()
        {
            return m_props.resolved;
        }

        public void SetResolved()
        {
            m_props.resolved = true;
        }
        public void SetLevel(ElementId level)
        {
            m_props.SetLevel(level);
        }
        public ElementId GetLevel()
        {
            return m_props.GetLevel();
        }

        public Element GetElement()
        {
            return m_element;
        }

        public GroupTree GetGroupTree()
        {
            return m_groupTree;
        }
        #endregion
    }
}
