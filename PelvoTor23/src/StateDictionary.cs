/*
 * Holds export state shared across a conversion. This includes material wrappers keyed by Revit
 * material, geometry node handles and property objects keyed by element and document, reflected
 * field lists, views and room data. Most lookups follow a try-get, then create-and-store pattern,
 * so each element's NwProperties is built once and then reused. The file also defines
 * RoomAttributes and PropertyAttribute, which own native property attribute handles, and
 * RevitProgress, an abstract progress and cancellation interface.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelvoTor23
{
    public partial class StateDictionary : IDisposable
    {

        void DisposeManaged()
        {
            ReleaseNative();
        }

        /// <summary>
        /// A null material maps to the shared blank material, while a material not yet in the map
        /// gives null. Callers must therefore tell "no material" apart from "unknown material".
        /// </summary>
        public MaterialData GetLcMaterial(Autodesk.Revit.DB.Material material)
        {
            if (null != material)
            {
                MaterialData data = null;
                if (m_materials_by_id.TryGetValue(material, ref data))
                {
                    // KeepAlive keeps this instance reachable until the lookup result is returned.
                    GC.KeepAlive(this);
                    return data;
                }
                return null;
            }
            else
            {
                return m_blank_material;
            }
        }
        /// <summary>
        /// Detail and SpecialDetail return the same Options object and only flip
        /// IncludeNonVisibleObjects. Reading one changes the setting seen by anyone still holding
        /// the other, so take the options just before each geometry query.
        /// </summary>
        public Autodesk.Revit.DB.Options Detail
        {
            get
            {
                m_geo_detail.IncludeNonVisibleObjects = false;
                GC.KeepAlive(this);
                return m_geo_detail;
            }
        }


        public Autodesk.Revit.DB.Options SpecialDetail
        {
            get
            {
                m_geo_detail.IncludeNonVisibleObjects = true;
                GC.KeepAlive(this);
                return m_geo_detail;
            }
        }
    

        /// <summary>
        /// Geometry is looked up by element id and document together, so the same id in another
        /// document is a separate entry.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetExistingGeometry(ElementId id, Document doc, ref NwcNodeHandle into)
        {
            bool result = m_instances_by_id.TryGetValue(id, doc, ref into);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Pairs with GetExistingGeometry, so an element's converted node can be reused instead of
        /// being exported again.
        /// </summary>
        public void AddGeometry(ElementId id, Document doc, NwcNodeHandle from)
        {
            m_instances_by_id.Add(id, doc, from);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A null view is ignored, and the previous view stays on the shared options.
        /// </summary>
        public void SetActiveView(View view)
        {
            if (null != view)
            {
                m_geo_detail.View = view;
            }
            GC.KeepAlive(this);
        }
    

        /// <summary>
        /// On a miss the element is fetched from the document, and a new NwProperties is built and
        /// cached under that element.
        /// </summary>
        internal NwProperties GetNwProperties(ElementId elem_id, Document doc)
        {
          
            NwProperties result;
            NwProperties ret = null;
            if (!m_data_by_id.TryGetValue(elem_id, doc, ref ret))
            {
                Element element = doc.GetElement(elem_id);
                result = new NwProperties(element);
                m_data_by_id.Add(element, result);
                GC.KeepAlive(this);
                return result;
            }
            return ret;
        }


        /// <summary>
        /// Same create-once behaviour as the id-based overload, but it looks up and stores by the
        /// element directly.
        /// </summary>
        internal NwProperties GetNwProperties(Element element)
        {
            NwProperties result ;
            NwProperties ret = null;
            if (!m_data_by_id.TryGetValue(element, ref ret))
            {
                result = new NwProperties(element);
                m_data_by_id.Add(element, result);
                GC.KeepAlive(this);
                return result;
            }
            return ret;
        }

     

        public List<Field> GetFields(object element)
        {
            List<Field> fields = m_fields_properties.GetFields(element);
            GC.KeepAlive(this);
            return fields;
        }

        /// <summary>
        /// Revit InternalException and ArgumentException from the conversion are swallowed and
        /// treated like a null result. That case adds a warning for the view instead of stopping
        /// the export. On success, the handle is passed with the view's type element to the other
        /// AddView overload.
        /// </summary>
        public unsafe LcNwcView__Handle* AddView(
            View3D view_3d, string created_view_name, bool disable_sectioning)
        {
            LcNwcView__Handle* result = null;
            try
            {
                result = ConvertView3D(view_3d, created_view_name, disable_sectioning);
            }
            catch (Autodesk.Revit.Exceptions.InternalException)
            {
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
            }
            if (null != result)
            {
                Document document = view_3d.Document;
                ElementId typeId = view_3d.GetTypeId();
                Element elementType = document.GetElement(typeId);
                AddView(result, elementType);
            }
            else
            {
                ExporterStates.AddWarning("Failed to convert view", view_3d);
            }
            GC.KeepAlive(this);
            return result;
        }

        public Dictionary<object, PropertyAttribute> CachePropertyAttribute
        {
            get { return m_dic_property_attribute; }
        }

        /// <summary>
        /// Returns null when the room id has no entry in the room table.
        /// </summary>
        public RoomAttributes GetRoomAttribute(ElementId roomId)
        {
            RoomAttributes room = null;
            m_doc_rooms.TryGetValue(Module1.GetElementIdValue(roomId), out room);
            GC.KeepAlive(this);
            return room;
        }

        /// <summary>
        /// Returns null when the element has no list of surrounding rooms. Otherwise it returns a
        /// new list of those rooms found in the room table, skipping ids with no entry, so the list
        /// may be empty.
        /// </summary>
        public IEnumerable<RoomAttributes> GetRoomAttributes(ElementId elementId)
        {
            List<long> value = null;
            if (m_around_rooms.TryGetValue(Module1.GetElementIdValue(elementId), out value))
            {
                List<RoomAttributes> roomAttributes = new List<RoomAttributes>();
                foreach (var id in value)
                {
                    RoomAttributes room = null;
                    if (m_doc_rooms.TryGetValue(id, out room))
                    {
                        roomAttributes.Add(room);
                    }
                }
                GC.KeepAlive(this);
                return roomAttributes;
            }
            return null;
        }

        /// <summary>
        /// Both branches end in ReleaseNative.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }


        // Resharper disable once InconsistentNaming
        private IElementMap<MaterialData> m_materials_by_id;
        // Resharper disable once InconsistentNaming
        private MaterialData m_blank_material;
        // Resharper disable once InconsistentNaming
        private Options m_geo_detail;
        // Resharper disable once InconsistentNaming
        private IElementMap<NwcNodeHandle> m_instances_by_id;
        // Resharper disable once InconsistentNaming
        private IElementMap<NwProperties> m_data_by_id;
        // Resharper disable once InconsistentNaming
        private IElementMap<PerTabProperties> m_named_data_by_id;
        // Resharper disable once InconsistentNaming
        private unsafe std.NativeUrlMap* m_url_by_id;
        // Resharper disable once InconsistentNaming
        private unsafe LcNwcURLAttribute* m_empty_url_attribute;
        // Resharper disable once InconsistentNaming
        private unsafe std.NativeViewList* m_views;
        // Resharper disable once InconsistentNaming
        private unsafe std.NativeViewFolderList* m_view_folders;
        // Resharper disable once InconsistentNaming
        private FieldsProperties m_fields_properties;
        // Resharper disable once InconsistentNaming
        private Dictionary<object, PropertyAttribute> m_dic_property_attribute;
        // Resharper disable once InconsistentNaming
        private Dictionary<long, RoomAttributes> m_doc_rooms;
        // Resharper disable once InconsistentNaming
        private Dictionary<long, List<long>> m_around_rooms;
    }

    /// <summary>
    /// Names a room and optionally owns a PropertyAttribute; disposing releases that attribute if
    /// one is set.
    /// </summary>
    public class RoomAttributes : IDisposable
    {
        public string Name;
        public PropertyAttribute Attributes;
        public RoomAttributes(string name)
        {
            Name = name;
        }
        void ReleaseNative()
        {
            Attributes?.Dispose();
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive((object)this);
        }
    }

    public unsafe class PropertyAttribute : IDisposable
    {

        /// <summary>
        /// Destroys the native handle and frees its 8-byte block, then nulls the field so a
        /// repeated Dispose does nothing.
        /// </summary>
        void ReleaseNative()
        {
            if (null != m_data)
            {
                var ptr = m_data;
                Module1.LiNwcAttributeDestroy(*(long*)ptr);
                Module1.@delete(ptr, 8);
                m_data = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive((object)this);
        }

        /// <summary>
        /// Wraps a new reference, made by LiNwcAttributeCreateRef, to the attribute held in obj
        /// rather than creating a new attribute. obj must point to a block holding a valid handle.
        /// </summary>
        public PropertyAttribute(LcNwcPropertyAttribute* obj)
        {
            LcNwcPropertyAttribute* data = (LcNwcPropertyAttribute*)Module1.AllocateMemory(8);
            try
            {
                if (data != null)
                {
                    LcNwcAttribute__Handle* handle = (LcNwcAttribute__Handle*)*(long*)obj;
                    *(long*)data = (long)Module1.LiNwcAttributeCreateRef(handle);
                }
            }
            catch
            {
                Module1.@delete(data, 8);
                throw;
            }
            m_data = data;
        }

        /// <summary>
        /// Creates a new native property attribute inside an 8-byte block. If the allocation yields
        /// null, m_data stays null.
        /// </summary>
        public PropertyAttribute()
        {
            LcNwcPropertyAttribute* data = (LcNwcPropertyAttribute*)Module1.AllocateMemory(8);
            try
            {
                if (data != null)
                {
                    *(long*)data = (long)Module1.LiNwcPropertyAttributeCreate();
                }
            }
            catch
            {
                Module1.@delete(data, 8);
                throw;
            }
            m_data = data;
        }

        /// <summary>
        /// True when the wrapped block holds a non-zero handle.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValid()
        {
            bool result;
            if (*(long*)m_data != 0L)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            GC.KeepAlive(this);
            return result;
        }

        public LcNwcPropertyAttribute* Instance()
        {
            return m_data;
        }

        LcNwcPropertyAttribute* m_data;
    }


    /// <summary>
    /// Abstract callbacks that receive a progress label, a progress value and a keep-going flag,
    /// plus sub-operations opened by BeginSubOp with a percentage and a native message and closed
    /// by EndSubOp.
    /// </summary>
    public abstract class RevitProgress
    {

        public abstract void SetProgressLabel(string str);

        public abstract void SetProgress(double val);

        public abstract void SetKeepGoing([MarshalAs(UnmanagedType.U1)] bool going);

        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool GetKeepGoing();

        public abstract unsafe void BeginSubOp(float percent, char* msg);

        public abstract void EndSubOp();

    }

}
