/*
 * Holds the state for turning one Revit document into a native scene: the document, an unmanaged
 * scene handle, a list of group trees and a cache of layer groups keyed by level id. Create3DView
 * prepares a shaded isometric view from a duplicated 3D view family type. LayerGroupForElement
 * maps each element to a layer group for its level, creating and caching the group the first time
 * that level is seen. destroy_bits, reached through Dispose, disposes every non-null group in both
 * collections, so the processor owns these groups and they must not be disposed elsewhere.
 */
using System;
using System.Resources;

using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;

using Autodesk;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Excpt = Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Structure;
using Element =Autodesk.Revit.DB.Element;

using Label3 = System.Windows.Forms.Label;

using lcldb;
using lcldnew;
using lcldTranslator;
using lcldprim;
using lcarrdblite;
using lcultilities;
using lclgeom;

using V12.DataModel;
#pragma warning disable 105
using RevitAPIUISelection = Autodesk.Revit.UI.Selection;
#pragma warning restore 105


namespace PelvoTor
{
    /// <summary>
    /// Represents Document processed for scene conversion (from Revit to Nwc)
    /// </summary>
    internal unsafe partial class DocumentProcessor : IDisposable
    {
        /// <summary>
        /// The scene handle is stored as a raw pointer; nothing in this class frees it, and the
        /// group collections start empty.
        /// </summary>
        private DocumentProcessor(Autodesk.Revit.DB.Document document, LcNwcScene__Handle* scene_handle)
        {
            m_document = (document);
            m_scene = scene_handle;
            m_pGroups = new List<GroupTree>();
            m_level_to_group = new Dictionary<ElementId, LayerGroupTree>();
        }

        private void destroy()
        {
            destroy_bits();
        }

        /// <summary>
        /// Each non-null group in the list and in the level cache is disposed, and then both
        /// collections are cleared, so a second call finds nothing left to dispose.
        /// </summary>
        private void destroy_bits()
        {
            foreach (GroupTree group in m_pGroups)
            {
                if (group != null)
                {
                    ((IDisposable)group).Dispose();
                }
            }
            ((List<GroupTree>)(m_pGroups)).Clear();
            if (m_pGroups is IDisposable)
            {
                ((IDisposable)(m_pGroups)).Dispose();
            }
            foreach (LayerGroupTree layerGroup in ((Dictionary<ElementId, LayerGroupTree>)(m_level_to_group)).Values)
            {
                if (layerGroup != null)
                {
                    ((IDisposable)layerGroup).Dispose();
                }
            }
            ((Dictionary<ElementId, LayerGroupTree>)(m_level_to_group)).Clear();
            if (m_level_to_group is IDisposable)
            {
                ((IDisposable)(m_level_to_group)).Dispose();
            }
        }

        /// <summary>
        /// Returns null when the document has no 3D view family type or CreateIsometric gives no
        /// view. Only the first matching type is tried, because the loop breaks once a view exists.
        /// </summary>
        private View3D Create3DView()
        {
            // Only the first 3D view family type is used. A new type named "Pelvotor 3D" is
            // duplicated from it each time this runs, and the loop stops once a view has been
            // made.
            FilteredElementCollector vfts = new FilteredElementCollector(m_document).OfClass(typeof(ViewFamilyType));
            View3D converted = null;
            foreach (var e in vfts)
            {                
                ViewFamilyType vft = e as ViewFamilyType;
                if (vft!=null && vft.ViewFamily == ViewFamily.ThreeDimensional)
                {
                    // first make a copy of system 3D view family type
                    vft = vft.Duplicate("Pelvotor 3D") as ViewFamilyType;

                    // do not allow applying of system template view
                    vft.DefaultTemplateId = ElementId.InvalidElementId;

                    // then use the new view type to construct a 3D view
                    converted = View3D.CreateIsometric(m_document, vft.Id);

                    // if 3D view construction was successful then...
                    if (converted != null)
                    {
                        // A fresh GUID is used as the view name so that the generated view does
                        // not take an existing view's name.
                        converted.Name = Guid.NewGuid().ToString();
                        try
                        {
                            converted.DisplayStyle = Autodesk.Revit.DB.DisplayStyle.ShadingWithEdges;
                        }
                        catch (Excpt.InvalidOperationException)
                        {
                            // can't change display style until some point is reached - so ignore
                        }
                        // Looks up one category by its fixed id and makes it visible in the new
                        // view when the view allows that category to be hidden. The loop stops at
                        // that category whether or not its visibility could be changed, and a
                        // failure here leaves the view as it is.
                        try
                        {
                            foreach (object o in m_document.Settings.Categories)
                            {
                                Autodesk.Revit.DB.Category cat = o as Autodesk.Revit.DB.Category;
                                if (cat != null)
                                {
                                    if (cat.Id.Value == -2003400L)
                                    {
                                        if (converted.CanCategoryBeHidden(cat.Id))
                                        {
                                            converted.SetCategoryHidden(cat.Id, false);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Excpt.InvalidOperationException)
                        {
                        }
                        break;    // we don't need to iterate any more - quit iterating
                    }
                }
            }
            return converted;
        }

        /// <summary>
        /// The level is resolved in two steps: the element's own LevelId, then the level reported
        /// by ifcProps when the element has none. If both fail, the key stays InvalidElementId, so
        /// every element with no level shares a single group.
        /// </summary>
        private GroupTree LayerGroupForElement(IfcProperties ifcProps, Element elem)
        {        
            ElementId elemLevel = ElementId.InvalidElementId;
            LayerGroupTree grp = null;
            elemLevel = ElementId.InvalidElementId;

            if (elem.LevelId != ElementId.InvalidElementId)
            {
                elemLevel = elem.LevelId;
            }
            if (elemLevel == ElementId.InvalidElementId)
            {
                if (ifcProps != null)
                    elemLevel = ifcProps.GetLevelId(elem);
            }

            grp = null;
            // The group for a level is built at most once; later elements on the same level get
            // the cached instance.
            if (!m_level_to_group.TryGetValue(elemLevel, out grp))
            {
                // create layer tree from document
                var doc = elem.Document;
                // GetElement is cast with as, so a missing element or an element that is not a
                // Level gives the LayerGroupTree a null level.
                grp = new LayerGroupTree((doc.GetElement(elemLevel) as Autodesk.Revit.DB.Level), doc);
                m_level_to_group.Add(elemLevel, grp);
            }
            return grp;
        }

        private Autodesk.Revit.DB.Document m_document;
        private LcNwcScene__Handle* m_scene;
        private Autodesk.Revit.DB.View3D m_converted_view;
        private List<GroupTree> m_pGroups;
        /// <summary>
        /// Keys can include InvalidElementId, which holds the shared group for elements that have
        /// no level.
        /// </summary>
        private Dictionary<ElementId, LayerGroupTree> m_level_to_group;

        /// <summary>
        /// Both the disposing path and the finalizer path release the same cached groups through
        /// destroy_bits.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {                
                destroy_bits();
            }
            else
            {         
                destroy_bits();
            }
        }

        /// <summary>
        /// Calling Dispose twice does not dispose any group again, because destroy_bits empties
        /// both collections after disposing their contents.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
