// Stand-in for the DevExpress column basics (DevExpress.Data): what tree-list and grid columns share.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data
{
    public abstract partial class DataColumnBase
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int AbsoluteIndex { get; internal set; }
        public object Tag { get; set; }
    }

    public abstract partial class ColumnCollectionBase<T> : IEnumerable where T : DataColumnBase
    {
        protected readonly List<T> Items = new List<T>();
        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public T this[string fieldName] { get { return Items.FirstOrDefault(c => c.FieldName == fieldName); } }
        public void Clear() { Items.Clear(); }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        protected T AddColumn(T column)
        {
            column.AbsoluteIndex = Items.Count;
            // Each added column gets a visible index equal to its position and, with Visible
            // defaulting to true, shows in this stub, unlike DevExpress, where added columns start
            // hidden.
            column.VisibleIndex = Items.Count;
            Items.Add(column);
            return column;
        }
    }
}
