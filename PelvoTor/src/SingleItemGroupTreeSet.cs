/*
 * Holds one group tree node and its name. Add replaces both, and Find returns that node whatever
 * name is asked for.
 */
namespace PelvoTor {
	internal class SingleItemGroupTreeSet : ItemGroupTreeSet {
		GroupTree m_node;
		string m_name;
		public SingleItemGroupTreeSet(GroupTree node, string name) {
			Add(node, name);
		}

		public string GetName() {
			return m_name;
		}

		public virtual void Add(GroupTree node, string name) {
			m_node = node;
			m_name = name;
		}

		public virtual GroupTree Find(string name) {
			return m_node;
		}
	}
}
