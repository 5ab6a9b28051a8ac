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
    /// Maintains a collection of the most used item numbers
    /// </summary>
    public class FrequentlyUsedItemNumbers : RecentlyUsedNameList
    {
        /// <summary>
        /// The list is held most recent first, with at most m_maxEntries entries. It is stored per
        /// user in XML.
        /// </summary>
        private List<string> m_itemNumbers = new List<string>();
        private int m_maxEntries = 10;
        private static FrequentlyUsedItemNumbers m_instance;

        /// <summary>
        /// Initializes a new <see cref="FrequentlyUsedItemNumbers"/> instance
        /// </summary>
        public FrequentlyUsedItemNumbers()
        {
            // Each instance subscribes to sign-out so that the cached singleton is dropped and
            // reloaded for the next session.
            VaultExplorerAppBase.Instance.AppSignout += new EventHandler(Application_VaultSignout);
        }

        /// <summary>
        /// Returns the only instance of FrequentlyUsedItemNumbers
        /// </summary>
        /// <returns> Returns the only instance of FrequentlyUsedItemNumbers</returns>
        public static FrequentlyUsedItemNumbers Instance()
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

                string file = folder + "\\FrequentlyUsedItemNumbers.xml";
                // Acquire is expected to return a stored instance or a new one. The as cast yields
                // null if the type does not match.
                m_instance = XmlPersister.Acquire(typeof (FrequentlyUsedItemNumbers), file) as FrequentlyUsedItemNumbers;
            }
            return m_instance;
        }

        /// <summary>
        /// Gets or sets the Recently Used ItemNumbers
        /// </summary>
        [XmlArrayItem("ItemNumber", typeof(string))]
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
                    // it is when the setter runs.
                    if (m_itemNumbers.Count > m_maxEntries)
                    {
                        m_itemNumbers.RemoveRange(m_maxEntries, m_itemNumbers.Count - m_maxEntries);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the max number of frequently used item numbers
        /// </summary>
        [XmlAttribute]
        public int MaxNumberOfItemNumbers
        {
            get { return m_maxEntries; }
            set { m_maxEntries = value;}
        }

        /// <summary>
        /// Adds an item number name to the collection
        /// </summary>
        /// <param name="itemNumber">item number to be added to the collection</param>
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
                if (index == -1)
                {
                    m_itemNumbers.Insert(0, itemNumber);

                    // The oldest entry, at the end, is dropped. For example, an 11th new number
                    // removes the 10th.
                    if (m_itemNumbers.Count > m_maxEntries)
                    {
                        m_itemNumbers.RemoveAt(m_itemNumbers.Count - 1);
                    }
                }
                else
                {
                    // A repeated number moves to the front. After the insert, the old copy sits at
                    // index + 1. For example, "B" at index 2 is inserted at 0 and then removed
                    // from 3.
                    m_itemNumbers.Insert(0, itemNumber);
                    m_itemNumbers.RemoveAt(index + 1);//remove the old one.
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops the dropped instance from being kept alive by the app event.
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
        /// <param name="recentlyusedName">item number name to be added to the collection</param>
        void RecentlyUsedNameList.AddName(string recentlyusedName)
        {
            AddItemNumber(recentlyusedName);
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
