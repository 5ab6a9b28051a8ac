// Stand-in for the explorer framework's control contracts the BOM tab implements or calls (Connectivity.Explorer.Framework:
// property editing, paste, export, expand-all, context menus, command plug-ins, view-style changes; the popup message bar),
// and the server's document entity and BOM component (Connectivity.Services.*).
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using System.Drawing;
using System.Windows.Forms;

namespace Connectivity.Explorer.Framework
{
    public partial interface IPropertyEditor { }
    /// <summary>A control that pastes: the handler that pastes into it, with its destination set.</summary>
    public partial interface IPasteProvider
    {
        IPasteHandler PasteHandler { get; }
    }

    /// <summary>Pastes copied objects into a destination (the BOM rows under the selected one).</summary>
    public partial interface IPasteHandler
    {
        object Destination { get; set; }
        bool IsPasteEnabled();
    }
    public partial interface IExportable { }
    public partial interface ICustomExpandAll { }
    public partial interface IContextMenuProvider { }
    public partial interface ICommandPlugin { }
    /// <summary>Edits a BOM view's structure for the program's commands.</summary>
    public partial interface IBomEditor
    {
        /// <summary>Adds items to the BOM of a row.</summary>
        void AddItems(IExplorerObject parent, IEnumerable<Connectivity.Services.Item.ItemRevision> items);
    }

    public partial class CommandProviderSet
    {
        public enum ProviderType { CurrentPosition, Selection, Global }
        public IPasteProvider PasteProvider { get; set; }
    }

    public enum EPinStyle { NONE, BOX }

    [Flags]
    public enum Capability { NONE = 0, PINABLE = 1, SORTABLE = 2, FILTERABLE = 4 }

    /// <summary>Applies a saved layout (grid state) to a view.</summary>
    public partial interface ICustomizer
    {
        PropertyProvider PropertyProvider { get; }
        GridState State { get; set; }
        string Context { get; set; }
        EPinStyle PinStyle { get; set; }
        Capability DefaultCapabilities { get; set; }
        void Apply();
    }

    public partial class GridCustomizer
    {
        public string Context { get; set; }
        public EPinStyle PinStyle { get; set; }
        public Capability DefaultCapabilities { get; set; }
    }

    public partial class GridState
    {
        /// <summary>The columns the view is sorted by, in order.</summary>
        public List<GridColumnData> SortedColumns { get; } = new List<GridColumnData>();
        /// <summary>The customizer the state was last applied through.</summary>
        public ICustomizer AttachedCustomizer { get; private set; }
        public void OnGridAttached(ICustomizer customizer) { AttachedCustomizer = customizer; }
    }

    /// <summary>Drives a grid view: the base of the BOM grid driver, with its selection-change arguments.</summary>
    public abstract partial class GridDriver : BaseDriver
    {
        protected GridDriver(string serviceName) : base(serviceName) { }
        public partial class SelectionChangedEventArgs : EventArgs { }
    }

    public static partial class FrameworkImages
    {
        /// <summary>The image of an id, as the tree rows show it.</summary>
        public static Image GetImageInfo(ImageIds16 id) { return GetImage(id); }
    }

    public partial interface IExplorerObject
    {
        string Name { get; }
    }

    public partial class ExplorerObject
    {
        public virtual string Name { get { return Label; } }
    }

    /// <summary>The placeholder row a tree shows under a node whose children are not read yet.</summary>
    public partial class TreeListHeader : ExplorerObject
    {
        public TreeListHeader(string name) : base(name) { }
        public override string Label { get { return (string)ContainedObject; } }
    }

    public static partial class ComponentModeExtensions
    {
        public static bool IsEditOrNewMode(this ComponentMode mode) { return mode == ComponentMode.EDIT_MODE || mode == ComponentMode.NEW_MODE; }
    }

    public partial class ExplorerChangeList
    {
        public partial class RemoveContext
        {
            public RemoveContext(IExplorerObject obj) { Object = obj; }
            public IExplorerObject Object { get; private set; }
        }

        public List<RemoveContext> Removals { get; } = new List<RemoveContext>();
    }

    public partial class ExplorerSelectionContainer
    {
        /// <summary>The selection of the view that has the focus; the container itself here.</summary>
        public ExplorerSelectionSet ActiveSelection { get { return this; } }
    }

    public partial class ExtHandlerManager
    {
        readonly Dictionary<string, List<object>> m_handlers = new Dictionary<string, List<object>>();
        public void RegisterCommandHandler(string commandKey, object handler)
        {
            List<object> list;
            if (!m_handlers.TryGetValue(commandKey, out list)) m_handlers[commandKey] = list = new List<object>();
            list.Add(handler);
        }
        /// <summary>The handlers registered for a command; a list with one null entry when there is none.</summary>
        public List<object> GetCommandHandler(string commandKey, string context, string entityClass)
        {
            List<object> list;
            return m_handlers.TryGetValue(commandKey, out list) && list.Count > 0 ? list : new List<object> { null };
        }
    }

    public static partial class PropertyUtils
    {
        /// <summary>BOM-row properties have system names ending in "_BomRow".</summary>
        public static bool IsBOMRowPropDef(PropertyDefinition propDef) { return propDef != null && propDef.SystemName != null && propDef.SystemName.EndsWith("_BomRow"); }
    }

    public partial class PropertyProvider
    {
        /// <summary>Reads the definitions again at the next use.</summary>
        public virtual void ReloadDefinitions() { }
    }

    public static partial class FoundationRequestWrapper
    {
        /// <summary>The server's property definition of a system name; null for an unknown one.</summary>
        public static PropertyDefinition GetPropertyDefinition(string systemName)
        {
            return ServerStore.Current.PropertyDefinitions.FirstOrDefault(p => p.SystemName == systemName);
        }

        /// <summary>The item category of an id; null for an unknown one.</summary>
        public static Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory GetCategoryFromId(long categoryId)
        {
            return ServerStore.Current.ItemCategories.FirstOrDefault(c => c.Id == categoryId);
        }

        /// <summary>The .NET type of a property data type.</summary>
        public static Type ConvertPropertyDefinitionDataTypeToManaged(PropertyDefinition.EDataType dataType)
        {
            switch (dataType)
            {
                case PropertyDefinition.EDataType.Numeric: return typeof(double);
                case PropertyDefinition.EDataType.Bool: return typeof(bool);
                case PropertyDefinition.EDataType.DateTime: return typeof(DateTime);
                case PropertyDefinition.EDataType.kByteArrayDataType:
                case PropertyDefinition.EDataType.ADSK_NT_THUMBNAIL: return typeof(byte[]);
                default: return typeof(string);
            }
        }
    }

    /// <summary>Shows a wait cursor until disposed.</summary>
    public partial class CurrentCursorChanger : IDisposable
    {
        readonly Cursor m_previous;
        public CurrentCursorChanger(Cursor cursor) { m_previous = Cursor.Current; Cursor.Current = cursor; }
        public void Dispose() { Cursor.Current = m_previous; }
    }

    /// <summary>A value of a compared row that differs: the value before and after.</summary>
    public partial class DataDifference
    {
        public DataDifference(object value1, object value2) { Value1 = value1; Value2 = value2; }
        /// <summary>The value in the shown BOM.</summary>
        public object Value1 { get; private set; }
        /// <summary>The value in the compared BOM.</summary>
        public object Value2 { get; private set; }
        public override string ToString() { return System.Convert.ToString(Value2) + " -> " + System.Convert.ToString(Value1); }
    }
}

namespace Connectivity.Request.Foundation.Currency
{
    public partial class PropertyValues
    {
        /// <summary>Sets (or replaces) the value of a property of an entity.</summary>
        public void SetValue(IEntity entity, PropertyDefinition def, object value)
        {
            m_values.RemoveAll(v => v.Entity.EntityIterationId == entity.EntityIterationId && v.PropertyDefinition.Id == def.Id);
            m_values.Add(new PropertyValue(entity, def, value));
        }
    }

    public partial class PropertyDefinition
    {
        /// <summary>A value of a list property: its display text and value.</summary>
        public partial class EnumeratedValue
        {
            public EnumeratedValue(object value) { Value = value; }
            public object Value { get; set; }
            public override string ToString() { return System.Convert.ToString(Value); }
        }

        /// <summary>A property of the BOM row (quantity, position, ...) rather than of the item.</summary>
        public bool IsBOMRowPropDef() { return Connectivity.Explorer.Framework.PropertyUtils.IsBOMRowPropDef(this); }
    }
}

namespace Connectivity.Application.VaultBase
{
    public partial class ApplicationClass
    {
        /// <summary>The server connection of the signed-in user.</summary>
        public object GetVdfConnection() { return ConnectionManager.Instance.Connection; }
    }
}

namespace Connectivity.Common
{
    public static partial class SystemFonts
    {
        public static Font IconTitleFont { get { return System.Drawing.SystemFonts.IconTitleFont; } }
    }
}

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>An error the server answered a web-service call with.</summary>
    public partial class VaultServiceErrorException : Exception
    {
        public VaultServiceErrorException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public int ErrorCode { get; private set; }
    }
}


namespace Connectivity.Explorer.Framework
{
    public partial class ViewStyleChangedEventArgs : EventArgs { }

    /// <summary>A message bar shown at the top of a control (a label with an image).</summary>
    public partial class PopupMessageBarThemed
    {
        readonly Label m_label = new Label { Dock = DockStyle.Top, Visible = false, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleLeft };
        public PopupMessageBarThemed(Control parent) { parent.Controls.Add(m_label); }
        public Image Image { get { return m_label.Image; } set { m_label.Image = value; } }
        public string Message { get { return m_label.Text; } set { m_label.Text = "    " + value; } }
        public bool ResizeParent { get; set; }
        public bool Visible { get { return m_label.Visible; } }
        public void Show() { m_label.Visible = true; }
        public void Hide() { m_label.Visible = false; }
    }
}

namespace Connectivity.Services.Document
{
    public partial class Entity { public long Id { get; set; } public string Name { get; set; } }
}

namespace Connectivity.Services.Item
{
    /// <summary>A BOM row for a component that is not an item yet.</summary>
    public partial class BOMComponent
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsCloaked { get; set; }
        /// <summary>No item can be assigned to it (a phantom or a reference).</summary>
        public bool IsUnassignable { get; set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>The client library's tree list (a DevExpress tree list with the library's look); it tells a click on a node's check box as CheckBox.</summary>
    public partial class CustomTreeList : DevExpress.XtraTreeList.TreeList
    {
        protected override DevExpress.XtraTreeList.HitInfoType CheckMarkHitInfoType { get { return DevExpress.XtraTreeList.HitInfoType.CheckBox; } }
    }
}

namespace Connectivity.Explorer.Item
{
    /// <summary>The names of the item properties the BOM views order and sort by.</summary>
    public static partial class ItemPropertyDefinitionIdentifiers
    {
        public const string PROP_ITEM_BOMORDER_NAME = "ItemBomOrder_BomRow";
    }

    /// <summary>Shows the errors of item edits (a restriction the server answered with) to the user.</summary>
    public static partial class ItemRestrictionUtility
    {
        public static void HandleException(Exception ex, long operation)
        {
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
        }

        /// <summary>Shows the failures of an operation on several BOM rows, with a title for one or for many.</summary>
        public static void HandleItemUIObjectToMultiSelectionOperationFailuresException(Exception ex, string titleSingular, string infoSingular,
            string titlePlural, string infoPlural, string info2, string listHeader)
        {
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, ex.Message.Contains("\n") ? titlePlural : titleSingular);
        }
    }
}
