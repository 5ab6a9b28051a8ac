// Stand-in for the explorer program's framework services (Connectivity.Explorer.Framework,
// Connectivity.Explorer.Admin, Connectivity.Common.Vault): request wrappers, the item/change-order UI
// switch, hot-cell and navigation handlers, the edit-properties provider, images, automation, admin tabs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;

namespace Connectivity.Explorer.Framework
{
    public static partial class PerformanceLoggingUtil
    {
        public static List<string> Messages { get; } = new List<string>();
        public static void LogPerformanceMessage(string message) { Messages.Add(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message); }
    }

    /// <summary>Property reads of the server with a cache per entity.</summary>
    public static partial class FoundationRequestWrapper
    {
        static readonly HashSet<long> s_cached = new HashSet<long>();
        public static IEnumerable<long> CachedEntities { get { return s_cached; } }

        public static void ClearPropertyCacheByEntity(IEntity entity) { s_cached.Remove(entity.EntityIterationId); }

        /// <summary>Values of the given properties: from the store, or the entity's own public property of that system name.</summary>
        public static PropertyValues GetPropertyValues(IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> properties)
        {
            var result = new PropertyValues();
            foreach (var e in entities)
            {
                s_cached.Add(e.EntityIterationId);
                foreach (var p in properties)
                {
                    var value = ServerStore.Current.GetValue(e.EntityIterationId, p.Id);
                    if (value == null)
                    {
                        var prop = e.GetType().GetProperty(p.SystemName.Replace("(Ver)", "").Replace("State", "LifecycleState"));
                        value = prop?.GetValue(e, null);
                    }
                    result.Add(new PropertyValue(e, p, value));
                }
            }
            return result;
        }
    }

    /// <summary>Whether the item and change-order parts of the UI are on, by the server's settings.</summary>
    public partial class ItemCOUIEnablementCache
    {
        public static ItemCOUIEnablementCache Instance { get; } = new ItemCOUIEnablementCache();
        static bool Setting(string name) { bool v; return ServerStore.Current.Settings.TryGetValue(name, out v) && v; }
        public bool COEnabled { get { return Setting("ChangeOrderEnabled"); } }
        public bool UserHasChangeOrderAccess { get { return ServerStore.Current.CurrentUser != null; } }
    }

    public partial interface INavigatorHandler
    {
        void Navigate(IExplorerObject from, IExplorerObject to);
    }

    public partial interface IHotCellHandler
    {
        string GetHotCellToolTip(IExplorerObject explorerObject, PropertyDefinition propDef, object currentValue, string currentToolTip);
        bool IsHotCell(IExplorerObject row, PropertyDefinition propDef, object currentValue);
        void OnHotCellClicked(IExplorerObject row, PropertyDefinition propDef, object currentValue, bool shiftKeyDown);
    }

    public partial interface IHotCellNavigatorHandler
    {
        void Navigate(INavigatorHandler handler, IExplorerObject row, PropertyDefinition propDef, object currentValue);
    }

    /// <summary>What the edit-properties dialog asks of the provider of one entity kind.</summary>
    public partial interface IEditPropertiesProvider
    {
        string GetAddMenuText();
        List<IEntity> GetEntitiesToAdd();
        List<IEntity> ReserveEntities(List<IEntity> entitiesToReserve, out Dictionary<IEntity, Connectivity.Request.Common.Currency.RequestStringInformation> restrictions);
        List<IEntity> RemoveReservations(List<IEntity> entites);
        bool IsPropertyEditableForEntity(IEntity entity, PropertyDefinition propDef);
        IEntity UpdateEntity(IEntity entity, Dictionary<PropertyDefinition, object> changes, bool syncOnly, string newIterationComment, out List<Connectivity.ClientShared.Doc.Presentation.API.Dialogs.Result> results);
    }

    /// <summary>Stock images of the framework; missing art is a plain drawn placeholder.</summary>
    public static partial class FrameworkImages
    {
        public enum ImageIds16
        {
            ico_change_order_16, Associations_primary, Associations_primarysubcomponent, Associations_secondary, Associations_secondarysubcomponent,
            Document_2d_mtd_n, Document_2d_mtd_part_n, Document_2d_n, Document_2d_part_n, Document_ndv_n, FILTER_SHOWALL, FileHierarchyPosition,
            FrozenRevision, GridEmpty, HOME, IDI_ADD, IDI_CHECK_TICK, IDI_DELETE, Item_Grey_16, Item_Parts_Only_List_16, Item_Single_List_16,
            Item_Structure_16, NotAssigned, PACKAGING_EXCLUDE, PACKAGING_INCLUDE, Relationship, iCad,
        }
        public enum ImageIds32 { ico_change_order_32 }

        public static Image GetImage(ImageIds16 id) { return Placeholder(16, Color.SteelBlue); }
        public static Image GetImage(ImageIds32 id) { return Placeholder(32, Color.SteelBlue); }

        internal static Image Placeholder(int size, Color color)
        {
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.Transparent); g.FillRectangle(new SolidBrush(color), 2, 2, size - 4, size - 4); }
            return bmp;
        }
    }

    /// <summary>Stock images of the server objects; missing art is a plain drawn placeholder.</summary>
    public static partial class VaultImages
    {
        public enum ImageIds16
        {
            Cad, Item, ItemBasedOnFile, ItemsArea, MoveFirstIcon, MoveLastIcon, MoveNextIcon, MovePreviousIcon, Proxy, Substitute, SubstituteAdopted,
            SubstituteCosmetic, SubstituteCosmeticAdopted, SubstituteCosmeticResolved, SubstituteResolved,
        }

        public static Image GetImage(ImageIds16 id) { return FrameworkImages.Placeholder(16, Color.DarkOrange); }
    }

    /// <summary>An operation the program runs as if asked from outside (open an object by its number).</summary>
    public partial class AutomationOperation
    {
        public string ObjectID { get; set; }
        public string ObjectType { get; set; }
    }

    public static partial class AutomationOperations
    {
        public static List<AutomationOperation> Executed { get; } = new List<AutomationOperation>();
        public static event Action<AutomationOperation> Executing;
        public static void Execute(AutomationOperation op) { Executed.Add(op); Executing?.Invoke(op); }
    }

    /// <summary>Print preview of an HTML page: the page is written to a file and shown in a browser control.</summary>
    public partial class HtmlPrintForm : XtraExplorerDialog
    {
        public static string LastHtml { get; private set; }
        public static string LastFile { get; private set; }

        public HtmlPrintForm(string html)
        {
            Text = "Print Preview";
            Size = new Size(800, 600);
            var box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = html };
            Controls.Add(box);
        }

        public static void ShowIEPrintPreview(Control parent, string html)
        {
            LastHtml = html;
            LastFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ECOReport.html");
            System.IO.File.WriteAllText(LastFile, html);
            using (var form = new HtmlPrintForm(html))
                form.ShowDialog(parent);
        }
    }
}

namespace Connectivity.Explorer.Admin
{
    public enum AdminToolRightsTypeEnum { ARTE_NONE, ARTE_CONFIGURATION, ARTE_CUSTOMIZATION }

    public partial interface IAdminInitializer
    {
        bool Initialize(AdminToolRightsTypeEnum rights);
    }

    /// <summary>A page of the administration dialog.</summary>
    public partial class AdminTab : UserControl
    {
        public virtual string Label { get { return Name; } }
        public virtual string HelpKeyword { get { return string.Empty; } }
        public virtual bool Valid(bool messagesOn) { return true; }
        public virtual AdminToolRightsTypeEnum AdminTabType { get { return AdminToolRightsTypeEnum.ARTE_NONE; } }
    }
}

namespace Connectivity.Common.Vault
{
    public static partial class VaultConnectionManager
    {
        public enum VaultProducts { Workgroup, Manufacturing, Professional }
        public static bool IsProductSupported(Connectivity.Application.VaultBase.ServerConnection connection, VaultProducts product)
        {
            return connection.WebServiceManager.InformationService.GetSupportedProducts().Any(p => p.ProductName == product.ToString());
        }
    }
}

namespace Connectivity.Request.Common.Currency
{
    /// <summary>Why an entity could not be reserved.</summary>
    public partial class RequestStringInformation
    {
        public RequestStringInformation(string restriction, string reason) { Restriction = restriction; Reason = reason; }
        public string Restriction { get; private set; }
        public string Reason { get; private set; }
    }
}

namespace Connectivity.ClientShared.Doc.Presentation.API.Dialogs
{
    /// <summary>One row of the edit-properties results.</summary>
    public partial class Result
    {
        public Result(string entityName, string propertyName, bool succeeded, object oldValue, object newValue, string message)
        {
            EntityName = entityName; PropertyName = propertyName; Succeeded = succeeded; OldValue = oldValue; NewValue = newValue; Message = message;
        }
        public string EntityName { get; private set; }
        public string PropertyName { get; private set; }
        public bool Succeeded { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
        public string Message { get; private set; }
    }
}
