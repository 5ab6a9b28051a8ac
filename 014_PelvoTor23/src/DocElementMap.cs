using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelvoTor23
{   // Provide a map of the form [document][elementid] = value
    // where the <document> document contains the element with id <elementid>
    // this allows to lookup the map and check if we already have a component created
    // in the navis scene to instance it.

    class DocElementMap<T> : IElementMap<T>
        where T : IDisposable
    {
        public DocElementMap()
        {
            // Right now each document has a different map
            // this means that we will duplicate geometry if have different
            // view cropping and maybe different geometry transformation
            // for different views.
            m_map = new Dictionary<string, Dictionary<int,T>>();
        }

        protected virtual void Dispose(bool disposing)
        {
            foreach (var submap in m_map.Values)
            {
                foreach (var val in submap.Values)
                    if (val != null)
                        val.Dispose();

                if(submap is IDisposable)
                    ((IDisposable)submap).Dispose();
            }

            if(m_map is IDisposable)
                ((IDisposable)m_map).Dispose();

            GC.KeepAlive(this);
        }

        #region Overrides to IDisposable
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public override string ToString()
        {
            var len = 0;
            foreach(var e in m_map.Values)
                len += e.Count;

            var retVal = "size=" + len;
            GC.KeepAlive(this);
            return retVal;
        }

        #endregion

        #region IElementMap implementation

        public virtual void Add(Autodesk.Revit.DB.Element ele, T val)
        {
            var map = TryGet(ele.Document, true);
            // we can't use unique id as it changes during copies of documents
            // and still does not guarante cross document mapping
            var ide = ele.ToIntegerId();
            map.Add(ide, val);
            GC.KeepAlive(this);
        }

        public virtual void Add(Autodesk.Revit.DB.ElementId eleId,
            Autodesk.Revit.DB.Document doc,
            T val)
        {
            var map = TryGet(doc, true);

            map.Add(eleId.ToIntegerId(), val);
            GC.KeepAlive(this);
        }

        public virtual bool TryGetValue(Autodesk.Revit.DB.Element ele, ref T val)
        {
            var map = TryGet(ele.Document, false);
            if (map != null)
            {
                var retVal = map.TryGetValue(ele.ToIntegerId(), out val);
                GC.KeepAlive(this);
                return retVal;
            }

            GC.KeepAlive(this);
            return false;
        }

        public virtual bool TryGetValue(
            Autodesk.Revit.DB.ElementId eleId,
            Autodesk.Revit.DB.Document doc,
            ref T val)
        {
            Dictionary<int, T> map = null;

            if (m_map.TryGetValue(doc.PathName, out map))
            {
                var id = eleId.ToIntegerId();
                var retVal = map.TryGetValue(id, out val);
                GC.KeepAlive(this);
                return retVal;
            }

            GC.KeepAlive(this);
            return false;
        }

        public virtual bool Contains(Autodesk.Revit.DB.Element ele)
        {
            Dictionary<int, T> map = null;

            if (m_map.TryGetValue(ele.Document.PathName, out map))
            {
                var id = ele.ToIntegerId();
                var retVal = map.ContainsKey(id);
                GC.KeepAlive(this);
                return retVal;
            }

            GC.KeepAlive(this);
            return false;
        }

        public virtual bool Contains(Autodesk.Revit.DB.ElementId eleId, Autodesk.Revit.DB.Document doc)
        {
            Dictionary<int, T> map = null;

            if (m_map.TryGetValue(doc.PathName, out map))
            {
                var id = eleId.ToIntegerId();
                var retVal = map.ContainsKey(id);
                GC.KeepAlive(this);
                return retVal;
            }

            GC.KeepAlive(this);
            return false;
        }

        public virtual bool Any()
        {
            var retVal = m_map.Any();
            GC.KeepAlive(this);
            return retVal;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return EnumerableGetEnumerator();
        }

        public virtual System.Collections.IEnumerator EnumerableGetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            var lst = new List<T>();

            foreach (var e in m_map.Values)
                lst.AddRange(e.Values);

            var retVal = lst.GetEnumerator();
            GC.KeepAlive(this);
            return retVal;
        }

        Dictionary<int, T> TryGet(Autodesk.Revit.DB.Document doc, bool create)
        {
            Dictionary<int, T> elements = null;
            var path = doc.PathName;
            elements = null;

            if (!m_map.TryGetValue(path, out elements) && create)
            {
                elements = new Dictionary<int, T>();

                m_map.Add(path, elements);
            }

            GC.KeepAlive(this);
            return elements;

        }

        #endregion

        Dictionary<string, Dictionary<int,T>> m_map;
    }
}
