/*
 * Holds a named saved set of group tree nodes, tagged as none, container, layer or system. Nodes
 * keep the order they were added in, duplicates included. Items returns the live list, so changes
 * made through it change the set.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using Element = Autodesk.Revit.DB.Element;

namespace PelvoTor
{
    internal class ItemSet
    {
        #region Class
        public enum SetType
        {
            None = 0,
            Container,
            Layer,
            System
        }
        SetType m_type;

        string m_saved_set_name;
        
        List<GroupTree> m_items = null;

        public ItemSet(SetType type, string savedSetName)
        {
            m_type = type;
            m_saved_set_name = savedSetName;
            m_items = new List<GroupTree>();
        }

        public void Add(GroupTree n)
        {
            m_items.Add(n);
        }
        #endregion

        #region Accessors
        public SetType Type()
        {
            return m_type;
        }

        public string SetName()
        {
            return m_saved_set_name;
        }

        public List<GroupTree> Items()
        {
            return m_items;
        }
        #endregion
    }
}
