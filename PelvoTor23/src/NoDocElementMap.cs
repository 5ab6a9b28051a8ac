/*
 * Keeps one value per element in a single dictionary keyed by the long id from
 * Module1.GetElementIdValue, ignoring the document arguments that the Add, TryGetValue and
 * Contains overloads accept. Elements from different documents that give the same id therefore
 * share one slot. Enumerators run over the dictionary's live value collection, and disposal
 * disposes each stored non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;


namespace PelvoTor23
{
    /// <summary>
    /// Stores map of elements to a data structure, independent of the document
    /// </summary>
    /// <typeparam name="T">Data to be stored per element</typeparam>
    class NoDocElementMap<T> : IElementMap<T> where T : IDisposable
    {
        #region variables
        /// <summary>
        /// Keyed by element id value only, with no document part.
        /// </summary>
        Dictionary<long, T> m_map;
        #endregion
        public NoDocElementMap()
        {
            m_map = new Dictionary<long, T>();
        }

        private void DestroyContents()
        {
            ReleaseContents();
        }

        /// <summary>
        /// Both Dispose paths end here; each non-null stored value is disposed while the dictionary
        /// keeps its entries.
        /// </summary>
        private void ReleaseContents()
        {
            if (m_map != null)
                foreach (var x in m_map.Values)
                {
                    if (x != null)
                        x.Dispose();
                }

            if (m_map is IDisposable)
                (m_map as IDisposable).Dispose();
            GC.KeepAlive(this);
        }


        public override string ToString()
        {
            // Count is the number of distinct ids stored, for example three Adds with different
            // ids give "size=3".
            int size = m_map.Count;
            string result = $"size={size}";
            GC.KeepAlive(this);
            return result;
        }

        #region public_routines

        /// <summary>
        /// Add entry to map
        /// </summary>
        /// <param name="ele">element key in map</param>
        /// <param name="val">data to store</param>
        virtual public void Add(Element ele, T val)
        {
            m_map.Add(Module1.GetElementIdValue(ele), val);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Add entry to map
        /// </summary>
        /// <param name="eleId">ElementId key in map</param>
        /// <param name="doc">document of ElementId</param>
        /// <param name="val">data to store</param>
        virtual public void Add(ElementId eleId, Document doc, T val)
        {
            // doc is not used, so an id already added from any document makes Dictionary.Add throw
            // ArgumentException.
            m_map.Add(Module1.GetElementIdValue(eleId), val);
            GC.KeepAlive(this);
        }

        virtual public bool TryGetValue(Element ele, ref T val)
        {
            bool result = m_map.TryGetValue(Module1.GetElementIdValue(ele), out val);
            GC.KeepAlive(this);
            return result;
        }

        virtual public bool TryGetValue(ElementId eleId, Document doc, ref T val)
        {
            // Dictionary.TryGetValue always assigns val, so a miss leaves default(T) in the
            // caller's variable.
            bool result = m_map.TryGetValue(Module1.GetElementIdValue(eleId), out val);
            GC.KeepAlive(this);
            return result;
        }

        virtual public bool Contains(Element ele)
        {
            bool result = m_map.ContainsKey(Module1.GetElementIdValue(ele));
            GC.KeepAlive(this);
            return result;
        }

        virtual public bool Contains(ElementId eleId, Document doc)
        {
            // doc is ignored, so this is true for a matching id that was added from another
            // document.
            bool result = m_map.ContainsKey(Module1.GetElementIdValue(eleId));
            GC.KeepAlive(this);
            return result;
        }

        virtual public bool Any()
        {
            bool result = m_map.Any();
            GC.KeepAlive(this);
            return result;
        }

        #endregion

        #region IEnumerable_implementation
        virtual public System.Collections.IEnumerator EnumerableGetEnumerator()
        {
            System.Collections.IEnumerator result = m_map.Values.GetEnumerator();
            GC.KeepAlive(this);
            return result;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.EnumerableGetEnumerator();
        }

        virtual public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            // The enumerator runs over the live Values collection; an Add before enumeration ends
            // makes the next MoveNext throw InvalidOperationException.
            IEnumerator<T> result = m_map.Values.GetEnumerator();
            GC.KeepAlive(this);
            return result;
        }
        #endregion

        #region public_member_classes
        #endregion

        /// <summary>
        /// Both branches release identically, disposing stored values either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DestroyContents();
            else
            {
                ReleaseContents();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
