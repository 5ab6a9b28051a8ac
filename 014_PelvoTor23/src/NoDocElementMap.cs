using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PelvoTor23
{   // Provide a map of the form [element-id] = value
    // where the <element-id>
    // this allows to lookup the map and check if we already have a component created
    // in the navis scene to instance it.

    class NoDocElementMap<T> : IElementMap<T>
        where T : IDisposable
    {
        public NoDocElementMap()
        {
            // right now because we can inter-visit documents and a linked document might contain the same elementids
            // of the main document. We need a map per document (in this case is equivalent to a map per level).

            m_map = new Dictionary<int, T>();
        }

        protected virtual void Dispose(bool disposing)
        {
            foreach (var value in m_map.Values)
            {
                if (value != null)
                    value.Dispose();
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
            var retVal = "size=" + m_map.Count;
            GC.KeepAlive(this);
            return retVal;
        }

        #endregion

        #region IElementMap implementation

        public virtual void Add(Autodesk.Revit.DB.Element ele, T val)
        {
            // we can't use unique id as it changes during copies of documents
            // and still does not guarante cross document mapping

            m_map.Add(ele.ToIntegerId(), val);
            GC.KeepAlive(this);
        }

        public virtual void Add(Autodesk.Revit.DB.ElementId eleId,
            Autodesk.Revit.DB.Document doc,
            T val)
        {
            m_map.Add(eleId.ToIntegerId(), val);
            GC.KeepAlive(this);
        }

        public virtual bool TryGetValue(Autodesk.Revit.DB.Element ele, ref T val)
        {
            var retVal = m_map.TryGetValue(ele.ToIntegerId(), out val);
            GC.KeepAlive(this);
            return retVal;
        }

        public virtual bool TryGetValue(
            Autodesk.Revit.DB.ElementId eleId,
            Autodesk.Revit.DB.Document doc,
            ref T val)
        {
            var retVal = m_map.TryGetValue(eleId.ToIntegerId(), out val);
            GC.KeepAlive(this);
            return retVal;
        }

        public virtual bool Contains(Autodesk.Revit.DB.Element ele)
        {
            var retVal = m_map.ContainsKey(ele.ToIntegerId());
            GC.KeepAlive(this);
            return retVal;
        }

        public virtual bool Contains(Autodesk.Revit.DB.ElementId eleId, Autodesk.Revit.DB.Document doc)
        {
            var retVal = m_map.ContainsKey(eleId.ToIntegerId());
            GC.KeepAlive(this);
            return retVal;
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
            var retVal = m_map.Values.GetEnumerator();
            GC.KeepAlive(this);
            return retVal;
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            var retVal = m_map.Values.GetEnumerator();
            GC.KeepAlive(this);
            return retVal;
        }
        #endregion

        Dictionary<int, T> m_map;
    }
}
