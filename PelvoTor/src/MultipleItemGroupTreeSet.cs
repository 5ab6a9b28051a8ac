/*
 * Maps names to group tree nodes. A null name is not stored, and a repeated name replaces the
 * earlier node.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelvoTor {
	internal class MultipleItemGroupTreeSet : ItemGroupTreeSet {
		Dictionary<string, GroupTree> m_nameMap;

		public MultipleItemGroupTreeSet() {
			m_nameMap = new Dictionary<string, GroupTree>();
		}

		public virtual void Add(GroupTree node, string name) {
			if (name != null)
				m_nameMap[name] = node;
		}

		/// <summary>
		/// With a null name, returns the first stored node, or null when the map is empty; an
		/// unknown name gives null.
		/// </summary>
		public virtual GroupTree Find(string name) {
			GroupTree retVal = null;
			if (name == null)
				return m_nameMap.Values.FirstOrDefault();

			retVal = null;
			m_nameMap.TryGetValue(name, out retVal);
			return retVal;
		}
	}
}
