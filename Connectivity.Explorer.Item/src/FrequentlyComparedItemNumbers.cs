using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Framework;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Maintains a collection of the most used item numbers in item compare
    /// </summary>
    public class FrequentlyComparedItemNumbers: RecentlyUsedNameList
    {
        /// <summary>
        /// The list is held most recent first, with at most m_maxEntries entries. It is stored per
        /// user in XML.
        /// </summary>
        private List<string> m_itemNumbers = new List<string>();
        private int m_maxEntries = 10;
        private static FrequentlyComparedItemNumbers m_instance;

        /// <summary>
        /// Initializes a new <see cref="FrequentlyComparedItemNumbers"/> instance
        /// </summary>
        public FrequentlyComparedItemNumbers()
        {
            // Each instance subscribes to sign-out so that the cached singleton is dropped and
            // reloaded from disk for the next session.
            VaultExplorerAppBase.Instance.AppSignout += new EventHandler(Application_VaultSignout);
        }

        /// <summary>
        /// Returns the only instance of FrequentlyComparedItemNumbers
        /// </summary>
        /// <returns> Returns the only instance of FrequentlyComparedItemNumbers</returns>
        public static FrequentlyComparedItemNumbers Instance()
        {
            // This lazy creation uses no lock, so it assumes single-threaded UI access.
            if (m_instance == null)
            {
                // Create the objects folder if it does not exist
                string folder = ExplorerApp.Application.GetPreferenceLocation(EPreferenceLocationType.LocalUserSettings);
                folder += "\\Objects";
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                string file = folder + "\\FrequentlyComparedItemNumbers.xml";
                // Acquire is expected to return a stored instance or a new one. The as cast yields
                // null if the type does not match.
                m_instance = XmlPersister.Acquire(typeof(FrequentlyComparedItemNumbers), file) as FrequentlyComparedItemNumbers;
            }
            return m_instance;
        }

        /// <summary>
        /// Adds an item number name to the collection
        /// </summary>
        /// <param name="itemNumber">item number name to be added to the collection</param>
        public void AddItemNumber(string itemNumber)
        {
            // Null and empty numbers are ignored.
            if ((itemNumber == null) || (itemNumber.Equals(String.Empty)))
            {
                return;
            }
            if (m_itemNumbers != null)
            {
                int index = m_itemNumbers.IndexOf(itemNumber);
                // A number already present is left where it is. Unlike FrequentlyUsedItemNumbers,
                // it is not moved to the front.
                if (index == -1)
                {
                    m_itemNumbers.Insert(0, itemNumber);

                    if (m_itemNumbers.Count > m_maxEntries)
                    {
                        // The oldest entry, at the end, is dropped. For example, an 11th new
                        // number removes the 10th.
                        m_itemNumbers.RemoveAt(m_itemNumbers.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Item Numbers
        /// </summary>
        [XmlArrayItem("ItemNumber", typeof (string))]
        [XmlArray]
        public List<string> ItemNumbers
        {
            get { return m_itemNumbers; }
            set 
            { 
                m_itemNumbers = value;
                if (m_itemNumbers != null)
                {
                    // Lists loaded from XML are cut down to the limit. This uses m_maxEntries as
                    // it is at that moment, which depends on whether the attribute was set before
                    // the array.
                    if (m_itemNumbers.Count > m_maxEntries)
                    {
                        m_itemNumbers.RemoveRange(m_maxEntries, m_itemNumbers.Count - m_maxEntries);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the max number of frequently compared item numbers
        /// </summary>
        [XmlAttribute]
        public int MaxNumberOfItemNumbers
        {
            get { return m_maxEntries; }
            set { m_maxEntries = value; }
        }
        /// <summary>
        /// Unsubscribing here stops the dropped instance from being kept alive by the app event.
        /// </summary>
        private void Application_VaultSignout(object sender, EventArgs e)
        {
            m_instance = null;
            VaultExplorerAppBase.Instance.AppSignout -= new EventHandler(Application_VaultSignout);
        }

        #region RecentlyUsedNameList Implementation

        /// <summary>
        /// Adds an item number name to the collection
        /// </summary>
        /// <param name="recentlycomparedName">item number name to be added to the collection</param>
        void RecentlyUsedNameList.AddName(string recentlycomparedName)
        {
            AddItemNumber(recentlycomparedName);
        }

        /// <summary>
        /// Gets all the item numbers
        /// </summary>
        /// <returns>an array of all the item numbers</returns>
        string[] RecentlyUsedNameList.GetNames()
        {
            return ItemNumbers.ToArray();
        }

        #endregion RecentlyUsedNameList Implementation
    }
}
