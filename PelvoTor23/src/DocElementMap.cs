/*
 * Keeps one value per Revit element, grouped first by the document's PathName and then by the long
 * id that Module1.GetElementIdValue gives for the element or ElementId. Add creates a document's
 * inner map on first use through TryGet, while lookups and Contains never create one, so a query
 * on an unseen document returns false and changes nothing. Enumeration walks a copied list of all
 * values across documents, and disposal disposes every stored non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;


namespace PelvoTor23
{
    /// <summary>
    /// Stores map of elements to a document-based data structure
    /// </summary>
    /// <typeparam name="T">Data to be stored per document and element</typeparam>
    class DocElementMap<T> : IElementMap<T> where T : IDisposable
    {
        #region variables
        /// <summary>
        /// Outer key is Document.PathName and inner key the element id value, so documents with
        /// equal PathName share one inner map while the same id under different paths is kept
        /// apart.
        /// </summary>
        Dictionary<string, Dictionary<long, T>> m_map;

        #endregion

        public DocElementMap()
        {
            m_map = new Dictionary<string, Dictionary<long, T>>();
        }
        private void DestroyContents()
        {
            ReleaseContents();
        }
        /// <summary>
        /// Both Dispose paths end here; each non-null value in every document map is disposed, but
        /// the dictionaries are not emptied, so their entries remain afterwards.
        /// </summary>
        private void ReleaseContents()
        {
            if (m_map != null)
                foreach (var x in m_map.Values)
                {
                    if (x != null)
                        foreach (var y in x.Values)
                        {
                            if (y != null)
                                y.Dispose();
                        }

                    if (x is IDisposable)
                        (x as IDisposable).Dispose();
                }

            if (m_map is IDisposable)
                (m_map as IDisposable).Dispose();
            GC.KeepAlive(this);
        }

        public override string ToString()
        {
            int size = 0;
            // ToList copies the value collection before summing; for example documents holding 3
            // and 4 entries give "size=7".
            foreach (var x in m_map.Values.ToList())
                size += x.Count;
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
            // create is true, so the first Add for a document path inserts an empty inner map
            // before the id is computed.
            Dictionary<long, T> docMap = TryGet(ele.Document, true);

            long id = Module1.GetElementIdValue(ele);
            // Dictionary.Add throws ArgumentException when this id is already stored under the
            // same document path, so an existing value is never overwritten.
            docMap.Add(id, val);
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
            Dictionary<long, T> docMap = TryGet(doc, true);

            long id = Module1.GetElementIdValue(eleId);
            docMap.Add(id, val);
            GC.KeepAlive(this);
        }

        virtual public bool TryGetValue(Element ele, ref T val)
        {
            // With create false an unseen document path yields null, and the method returns false
            // without adding a map.
            Dictionary<long, T> docMap = TryGet(ele.Document, false);
            if (docMap != null)
            {
                // On this path val is always assigned, to default(T) when the id is missing; when
                // the document path is unknown the caller's val is left untouched.
                bool result = docMap.TryGetValue(Module1.GetElementIdValue(ele), out val);
                GC.KeepAlive(this);
                return result;
            }
            GC.KeepAlive(this);
            return false;
        }

        virtual public bool TryGetValue(ElementId eleId, Document doc, ref T val)
        {
            Dictionary<long, T> docMap = null;
            // Same lookup as TryGet without create, read straight from m_map.
            if (m_map.TryGetValue(doc.PathName, out docMap))
            {
                long id = Module1.GetElementIdValue(eleId);
                bool result = docMap.TryGetValue(id, out val);
                GC.KeepAlive(this);
                return result;
            }
            GC.KeepAlive(this);
            return false;
        }


        virtual public bool Contains(Element ele)
        {
            Dictionary<long, T> docMap = null;
            // True only when both the document path and the id are present.
            if (m_map.TryGetValue(ele.Document.PathName, out docMap))
            {
                long id = Module1.GetElementIdValue(ele);
                bool result = docMap.ContainsKey(id);
                GC.KeepAlive(this);
                return result;
            }
            GC.KeepAlive(this);
            return false;
        }

        virtual public bool Contains(ElementId eleId, Document doc)
        {
            Dictionary<long, T> docMap = null;
            if (m_map.TryGetValue(doc.PathName, out docMap))
            {
                long id = Module1.GetElementIdValue(eleId);
                bool result = docMap.ContainsKey(id);
                GC.KeepAlive(this);
                return result;
            }
            GC.KeepAlive(this);
            return false;
        }

        virtual public bool Any()
        {
            // Checks the outer map only, so it answers whether any document path has an inner map
            // rather than counting stored elements.
            bool result = m_map.Any();
            GC.KeepAlive(this);
            return result;
        }

        #endregion

        #region IEnumerable_implementation
        virtual public System.Collections.IEnumerator EnumerableGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.EnumerableGetEnumerator();
        }

        virtual public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            // Values of every document map are copied into a new list, so the returned enumerator
            // is not affected by later Add calls, and values of one document stay next to each
            // other.
            List<T> list = new List<T>();
            foreach (Dictionary<long, T> docMap in m_map.Values)
            {
                list.AddRange(docMap.Values);
            }
            IEnumerator<T> result = list.GetEnumerator();
            GC.KeepAlive(this);
            return result;
        }
        #endregion

        #region public_member_classes


        #endregion

        #region private_member_functions

        /// <summary>
        /// Returns the inner map for doc.PathName; when none exists a new one is added and returned
        /// if create is true, otherwise null is returned.
        /// </summary>
        Dictionary<long, T> TryGet(Document doc, bool create)
        {
            Dictionary<long, T> result = null;
            string filename = doc.PathName;

            if (!m_map.TryGetValue(filename, out result) && create)
            {
                result = new Dictionary<long, T>();
                m_map.Add(filename, result);
            }
            GC.KeepAlive(this);
            return result;
        }

        #endregion

        /// <summary>
        /// Both branches release the same way, disposing stored values whether or not the call came
        /// from Dispose.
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
            // GC.KeepAlive keeps this instance reachable until the call finishes; the same call
            // ends most methods in this class.
            GC.KeepAlive(this);
        }
    }
}
