/*
 * Captures display data for one Revit element when it is constructed: name, id, type name and type
 * object, category name and id, and an IFC class. All of these are read once and then returned by
 * plain getters. A name with no letter or digit is blanked, an IfcName parameter can replace the
 * name, and override parameters can replace the type name. The IFC class comes from a built-in
 * parameter, trimmed at its first dot and, for non-type elements, stripped of a Type or Style
 * ending, with fallbacks for levels and grids. Visibility starts as show, and isNeedToHide runs
 * last, after every name has been built.
 */
using System;
using System.Resources;

using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;

using Autodesk;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Label3 = System.Windows.Forms.Label;
using Autodesk.Revit.DB.Structure;
using Element = Autodesk.Revit.DB.Element;



using lcldb;
using lcldnew;
using lcldTranslator;
using lcldprim;
using lcarrdblite;
using lcultilities;
using lclgeom;

using V12.DataModel;

#pragma warning disable 105
using RevitFileDialog = System.Windows.Forms.SaveFileDialog; 

using RevitAPIUISelection = Autodesk.Revit.UI.Selection;
#pragma warning restore 105



namespace PelvoTor
{
    /// <summary>
    /// Element information helper
    /// </summary>
    internal partial class ElementInfo
    {
        /// <summary>
        /// A null element leaves the id at -1, the category id at 0, visibility at show and every
        /// string null, so the getters then return null and not empty strings.
        /// </summary>
        public ElementInfo(Element element)
        {
            m_id = -1;
            m_visibility = eHiddenObjectOption.show;
            if (element != null)
            {
                m_name = element.Name;
                m_id = element.Id.Value;
                m_category_id = ElementId.InvalidElementId.Value;
                // Example: a name of "---" has no letter or digit and becomes empty, while "A-1"
                // is kept as it is.
                bool hasLetterOrDigit = false;
                for (int i = 0; i < m_name.Length; i++)
                {
                    if (Char.IsLetterOrDigit(m_name[i]))
                    {
                        hasLetterOrDigit = true;
                        break;
                    }
                }
                if (!hasLetterOrDigit)
                    m_name = String.Empty;
                // The as cast leaves type null when the type id does not resolve to an
                // ElementType; m_type then stays null unless buildIFCNames fills it.
                ElementType type = element.Document.GetElement(element.GetTypeId()) as ElementType;
                if (type != null)
                {
                    m_type = type.Name;
                    m_type_obj = type;
                }
                // The type's category takes precedence over the element's own. When neither
                // exists, the category name falls back to the element name (possibly blanked), and
                // the category id keeps the invalid-id value.
                Autodesk.Revit.DB.Category cat = type?.Category ?? element.Category;
                if (cat != null)
                {
                    m_category = cat.Name;
                    m_category_id = cat.Id.Value;
                }
                else
                    m_category = m_name;
                // Order matters here: the category fallback above has already copied the name, so
                // a later IfcName replacement changes m_name but not m_category.
                buildIFCNames(element);
                isNeedToHide();
            }
        }

        public string GetName() { return m_name; }
        public string GetTypeName() { return m_type; }
        public ElementType GetTypeObj() { return m_type_obj; }
        public String GetCategory() { return m_category; }
        public long GetCategoryId() { return m_category_id; }
        public long GetId() { return m_id; }
        /// <summary>
        /// hide and ignore are separate states: a hidden element is still wanted, and only ignore
        /// makes isWanted return false.
        /// </summary>
        public bool isHidden() { return m_visibility == eHiddenObjectOption.hide; }
        public bool isWanted() { return m_visibility != eHiddenObjectOption.ignore; }
        public string GetIfcClass() { return m_ifc_class; }

        /// <summary>
        /// When several parameters share the name, the first one is read; null is returned when
        /// there is none. The string value itself may also be null.
        /// </summary>
        public static string GetStringParameter(Element element,String paramName)
        {
          IList<Autodesk.Revit.DB.Parameter> pmlist = element.GetParameters(paramName);
          if (pmlist.Count > 0)
            return pmlist[0].AsString();
          return null;
        }
        

        /// <summary>
        /// Any exception raised while reading the built-in parameter is swallowed and reported as
        /// null, the same result as a missing parameter.
        /// </summary>
        public static string GetParameter(Element element, BuiltInParameter param)
        {
          Autodesk.Revit.DB.Parameter p;
          try
          {
            p = element.get_Parameter(param);
            if (p != null)
              return p.AsString();
          }
          catch (System.Exception)
          {
          }
          return null;
        }

        /// <summary>
        /// Builds the IFC name and the IFC class of the element
        /// </summary>
        private void buildIFCNames(Element element)
        {
          string tmp = GetStringParameter(element, "IfcName");
          if (!string.IsNullOrEmpty(tmp))
            m_name = tmp;
          string ifcAsOld;
          // Example: "IfcWallType.STANDARD" is cut at the first dot to "IfcWallType", which
          // becomes "IfcWall" for an instance and stays "IfcWallType" for an ElementType.
          // "IfcSlabStyle" on an instance becomes "IfcSlab".
          string ifcAs = GetParameter(element, unchecked((BuiltInParameter)(-1019014)));
          if (!string.IsNullOrEmpty(ifcAs)){
            ifcAsOld = ifcAs;
            int nIdx = ifcAs.IndexOf('.');
            if (nIdx >= 0)
              ifcAsOld = ifcAs.Remove(nIdx);
            if(!(element is ElementType)){
              if (ifcAsOld.EndsWith("Type"))
                ifcAsOld = ifcAsOld.Substring(0, ifcAsOld.Length - 4);
              else if (ifcAsOld.EndsWith("Style"))
                ifcAsOld = ifcAsOld.Substring(0, ifcAsOld.Length - 5);
            }
            // When the parameter is empty and the element is neither a level nor a grid,
            // m_ifc_class stays null.
            m_ifc_class = ifcAsOld; // cache ifc class
          }
          else if (element is Autodesk.Revit.DB.Level)
            m_ifc_class = "IfcBuildingStorey";
          else if (element is Autodesk.Revit.DB.Grid)
            m_ifc_class = "IfcGrid";
          // ObjectTypeOverride replaces the type name even when a real type was found;
          // IfcPredefinedType is used only when no type name exists at this point.
          string ObjectTypeOverride = GetStringParameter(element, "ObjectTypeOverride");
          if (!string.IsNullOrEmpty(ObjectTypeOverride))
            m_type = ObjectTypeOverride;
          else if (string.IsNullOrEmpty(m_type))
          {
            string ifcPredefinedType = GetStringParameter(element, "IfcPredefinedType");
            if (!string.IsNullOrEmpty(ifcPredefinedType))
              m_type = ifcPredefinedType;
          }
        }

        string m_name;
        string m_type;
        string m_category;
        long m_category_id;
        long m_id;
        eHiddenObjectOption m_visibility;
        string m_ifc_class;
        string m_ifc_symbol;
        ElementType m_type_obj;
    };
}
