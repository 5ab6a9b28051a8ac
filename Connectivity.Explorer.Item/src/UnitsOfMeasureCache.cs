/*
 * Caches units of measure from ItemServices in a dictionary keyed by id. It loads them from the
 * server on first use and again whenever a requested id is missing. Every access to the dictionary
 * takes m_lockObj. The lookup methods call RefreshUnitsOfMeasure while already holding that lock,
 * which works because a C# lock can be re-entered by the thread that holds it.
 */
using System.Collections.Generic;
using Connectivity.Application.VaultBase;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    public class UnitsOfMeasureCache
    {
        #region // Member variables
        protected Dictionary<long, UnitOfMeasure> m_unitsOfMeasure = new Dictionary<long, UnitOfMeasure>();
        protected object m_lockObj = new object();
        #endregion
      
        #region // Singleton
        private static UnitsOfMeasureCache m_instance;

        /// <summary>
        /// The constructor is public, so instances other than Instance can exist, each with its own
        /// dictionary and lock.
        /// </summary>
        public UnitsOfMeasureCache()
        {
        }
        #endregion

        #region // Properties

        public static UnitsOfMeasureCache Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new UnitsOfMeasureCache();
                }

                return m_instance;
            }
        }
        #endregion


        #region // Methods
        public void Clear()
        {
            lock (m_lockObj)
            {
                m_unitsOfMeasure.Clear();
            }
        }

        public UnitOfMeasure GetUnitOfMeasure(long unitOfMeasureId)
        {
            lock (m_lockObj)
            {
                // Example: with units 1 and 2 cached, asking for 5 reloads the whole set; if 5 is
                // still absent the method returns null, and each later request for 5 reloads
                // again.
                if (m_unitsOfMeasure.Count == 0 || (!m_unitsOfMeasure.ContainsKey(unitOfMeasureId)))
                {
                    RefreshUnitsOfMeasure();
                }

                if (m_unitsOfMeasure.ContainsKey(unitOfMeasureId))
                {
                    return m_unitsOfMeasure[unitOfMeasureId];
                }

                return null;
            }
        }

        public List<UnitOfMeasure> GetUnitsOfMeasure()
        {
            lock (m_lockObj)
            {
                if (m_unitsOfMeasure.Count == 0)
                {
                    RefreshUnitsOfMeasure();
                }

                // Returns a new list, so callers can change it without touching the cache.
                List<UnitOfMeasure> listUnits = new List<UnitOfMeasure>(m_unitsOfMeasure.Values);
                return listUnits;
            }
        }

        public void RefreshUnitsOfMeasure()
        {
            lock (m_lockObj)
            {
                // Replaces the whole dictionary with the service's result rather than merging into
                // the old one.
                m_unitsOfMeasure = ItemServices.Instance.GetAllUnitsOfMeasure(ConnectionManager.Instance.Connection);
            }
        }

        #endregion
    }
}
