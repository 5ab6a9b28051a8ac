// Stand-in for the explorer program's item module (Connectivity.Explorer.Item) as the change-order
// extension calls it: the item revision explorer object and display values.
using System;
using System.Globalization;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    public partial class ItemRevisionExplorerObject : ExplorerObject
    {
        public ItemRevisionExplorerObject(ItemRevision rev) : base(rev) { }
        public ItemRevision ItemRevision { get { return (ItemRevision)ContainedObject; } }
        public override string Label { get { return ItemRevision.Number; } }
    }

    public static partial class ItemUI
    {
        /// <summary>A value as the grids show it.</summary>
        public static string GetDisplayValue(object value, PropertyDefinition.EDataType dataType)
        {
            if (value == null) return string.Empty;
            switch (dataType)
            {
                case PropertyDefinition.EDataType.DateTime: return Convert.ToDateTime(value).ToShortDateString();
                case PropertyDefinition.EDataType.Numeric: return Convert.ToDouble(value).ToString(CultureInfo.CurrentCulture);
                case PropertyDefinition.EDataType.Bool: return Convert.ToBoolean(value) ? "True" : "False";
                default: return Convert.ToString(value);
            }
        }
    }
}
