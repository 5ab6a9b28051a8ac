/*
 * Holds the exporter's caches for one run: materials, geometry nodes and element properties, plus
 * one geometry Options object and native view and URL lists. Property lookups try m_data_by_id
 * first and, on a miss, build an NwProperties from the element and store it there. Detail,
 * SpecialDetail and SetActiveView all change the same Options instance. Dispose and the finalizer
 * both end in ReleaseResources.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB;
using BuiltInParameter = Autodesk.Revit.DB.BuiltInParameter;
using Document = Autodesk.Revit.DB.Document;
using Element = Autodesk.Revit.DB.Element;
using ElementId = Autodesk.Revit.DB.ElementId;
using View = Autodesk.Revit.DB.View;

namespace PelvoTor
{
    /// <summary>
    /// Keep track of the state of various dictionaries in the Revit Exporter.
    /// </summary>
    partial class StateDictionary : IDisposable
    {
        private IElementMap<MaterialData> m_materials_by_id;
        /// <summary>
        /// Each getter rewrites IncludeNonVisibleObjects on this one object before returning it. An
        /// Options value taken from Detail therefore changes if SpecialDetail is read later.
        /// </summary>
        private Options m_geo_detail;
        private IElementMap<GeometryNode> m_instances_by_id;
        private IElementMap<NwProperties> m_data_by_id;
        private IElementMap<PerTabProperties> m_named_data_by_id;
        private unsafe std.UrlTable* m_url_by_id;
        private unsafe LcNwcURLAttribute* m_empty_url_attribute;
        unsafe private std.ViewList* m_views;
        unsafe private std.ViewFolderList* m_view_folders;

        private void DisposeManaged()
        {
            this.ReleaseResources();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Both branches reach ReleaseResources, so the Dispose path and the finalizer path
            // release the same resources.
            if (disposing)
                this.DisposeManaged();
            else
                this.ReleaseResources();
        }

        ~StateDictionary()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// There are three outcomes. A null material gives MaterialData.White(), and a material
        /// already in m_materials_by_id gives its cached entry. Any other material gives null.
        /// </summary>
        public MaterialData GetLcMaterial(Autodesk.Revit.DB.Material material)
        {
            if (material == null)
            {
                MaterialData materialData = MaterialData.White();
                GC.KeepAlive(this);
                return materialData;
            }
            MaterialData valueResult = null;
            if (this.m_materials_by_id.TryGetValue((Element) material, ref valueResult))
            {
                GC.KeepAlive(this);
                return valueResult;
            }
            return null;
        }

        public Options Detail
        {
            get
            {
                this.m_geo_detail.IncludeNonVisibleObjects = false;
                GC.KeepAlive(this);
                return this.m_geo_detail;
            }
        }

        public Options SpecialDetail
        {
            get
            {
                this.m_geo_detail.IncludeNonVisibleObjects = true;
                GC.KeepAlive(this);
                return this.m_geo_detail;
            }
        }

        public bool GetExistingGeometry(Element id, ref GeometryNode into)
        {
            // into is filled only when the map holds the element, and the returned bool reports
            // whether a cached node was found.
            bool flag = this.m_instances_by_id.TryGetValue(id, ref into);
            GC.KeepAlive(this);
            return flag;
        }

        public void AddGeometry(Element id, GeometryNode from)
        {
            this.m_instances_by_id.Add(id, from);
            GC.KeepAlive(this);
        }

        public void SetActiveView(View view)
        {
            // A null view leaves the previously set view in place.
            if (view != null)
                this.m_geo_detail.View = view;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets an NwProperties object for a particular ElementId (which must be supplied in case the object is an ElementType).  This should incur a Revit GetElement hit, which
        /// is expensive, so only use this if you must.
        /// </summary>
        public NwProperties GetNwProperties(ElementId elem_id, Document doc)
        {
            NwProperties valueResult = null;
            // A hit returns without calling GetElement. Only a miss pays for doc.GetElement and
            // the parameter processing in the NwProperties constructor.
            if (this.m_data_by_id.TryGetValue(elem_id, doc, ref valueResult))
            {
                return valueResult;
            }
            Element element = doc.GetElement(elem_id);
            NwProperties elem = new NwProperties(element);
            this.m_data_by_id.Add(element, elem);
            GC.KeepAlive(this);
            return elem;
        }

        /// <summary>
        /// Uses the same caching as the id overload, but skips GetElement because the caller
        /// already holds the element.
        /// </summary>
        public NwProperties GetNwProperties(Element element)
        {
            NwProperties valueResult = null;
            if (!this.m_data_by_id.TryGetValue(element, ref valueResult))
            {
                NwProperties elem = new NwProperties(element);
                this.m_data_by_id.Add(element, elem);
                GC.KeepAlive(this);
                return elem;
            }
            return valueResult;
        }

        /// <summary>
        /// Adds a Revit 3d view to the output.
        /// </summary>
        public unsafe void AddView(View3D view_3d, string created_view_name)
        {
            LcNwcView__Handle* viewHandle = null;
            try
            {
                // Failures of these two Revit exception types are swallowed. viewHandle stays
                // null, so the branch below records a warning instead of letting the exception
                // propagate.
                viewHandle = this.ConvertView3D(view_3d, created_view_name);
            }
            catch (Autodesk.Revit.Exceptions.InternalException)
            {
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
            }

            if (viewHandle != null)
            {
                Document document = view_3d.Document;
                // The native view is registered together with the view's type element, which is
                // looked up in the view's own document.
                ElementId typeId = view_3d.GetTypeId();
                Element element = document.GetElement(typeId);
                this.AddView(viewHandle, element);
            }
            else
            {
                ExporterStates.AddWarning("Failed to convert view", (Element) view_3d);
            }
            GC.KeepAlive(this);
        }
    }
}
