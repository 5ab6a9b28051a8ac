/*
 * Carries one BOM change from the BOM manager to its views: the kind of change plus the rows it
 * added, modified or replaced, and for property edits the new value. The delegates share the
 * sender-plus-arguments shape for this and for BOM selection and navigation events.
 */
using System;
using System.Collections.Generic;
using Connectivity.Request.Foundation.Currency;

namespace Connectivity.Explorer.Item
{
    /// <summary>What the BOM manager changed: the kind of change and the rows it touched.</summary>
    public class DataChangedEventArgs : EventArgs
    {
        public enum DataChangedType { SETITEMREV, SETCOMPARETO, CHANGEQTY, CHANGEPOSITIONNUMBER, CHANGEPROPERTYVALUE, CHANGEBOMORDER, RESETBOMORDER, CHANGEITEMNUM, DELETEITEM, ADDITEM, CHANGEINCLUDED, ASSIGNCOMPTOITEM, REASSIGNITEM }

        /// <summary>
        /// The three lists start empty, so a handler can enumerate any of them without a null
        /// check, unless the raiser assigns null through a setter.
        /// </summary>
        public DataChangedEventArgs(DataChangedType changeType)
        {
            ChangeType = changeType;
            AddedItems = new List<ItemUIObject>();
            ModifiedItems = new List<ItemUIObject>();
            ReplacementItems = new List<ItemUIObject>();
        }

        public DataChangedType ChangeType { get; private set; }
        public List<ItemUIObject> AddedItems { get; set; }
        public List<ItemUIObject> ModifiedItems { get; set; }
        public List<ItemUIObject> ReplacementItems { get; set; }
        /// <summary>
        /// Null unless the raiser sets it; BomUIMgr fills it only when it raises
        /// CHANGEPROPERTYVALUE.
        /// </summary>
        public PropertyValue PropertyValue { get; set; }
    }

    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);
    public delegate void ViewSelectionEventHandler(object sender, ViewSelectionEventArgs e);
    public delegate void BomSelectionEventHandler(object sender, BomSelectionEventArgs e);
    public delegate void BomSelectionChangedEventHandler(object sender, BomSelectionChangedEventArgs e);
    public delegate void BomNavigationSetupHandler(object sender, BomNavigationSetupArgs e);
    public delegate void BomNavigationMessageHandler(object sender, BomNavigationMessageArgs e);
}
