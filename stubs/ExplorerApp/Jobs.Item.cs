// Stand-in for the explorer program's handling of the item extension: each job opens the extension's dialog
// or runs its service on the sample data as the program does, and tells what happened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Framework.ViewStyleManager;
using Connectivity.Explorer.Item;
using Connectivity.Explorer.Item.Admin;
using Connectivity.Explorer.Item.Services;
using Connectivity.Explorer.Item.Utils;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using ItemRevision = Connectivity.Services.Item.ItemRevision;

namespace ExplorerProgram
{
    public static partial class ItemJobs
    {
        static ItemRevision Tip(string number) { var r = ServerStore.Current.ItemRevisions.First(i => i.Number == number); return ItemServices.Instance.GetTipItemRevision(null, r.MasterID, true); }

        static ExplorerCommandContext Selected(ItemRevision rev)
        {
            var active = new ControlActiveObject(ExplorerApp.Application.ExplorerForm ?? new Control());
            active.SelectionSet.Add(new ItemRevisionExplorerObject(rev));
            return new ExplorerCommandContext(active);
        }

        /// <summary>Opens a dialog: modal from the menu, shown and closed again in a scripted run.</summary>
        static void Open(Form dialog, bool scripted, IWin32Window owner)
        {
            if (scripted) { dialog.Show(); dialog.Close(); } else dialog.ShowDialog(owner);
        }

        public static string Units(bool scripted, IWin32Window owner)
        {
            using (var dialog = new ManageUnitsDialog()) Open(dialog, scripted, owner);
            return "Units: " + string.Join(", ", new MetricMgr().GetAllUnitsOfMeasure().OrderBy(u => u.UnitName).Select(u => u.UnitName + (u.IsDefault ? " (default)" : "")));
        }

        public static string Category(bool scripted, IWin32Window owner)
        {
            using (var dialog = new ItemCategoryForm())
            {
                if (scripted) { dialog.Show(); dialog.Close(); return "New item category: " + dialog.SelectedCategory; }
                return dialog.ShowDialog(owner) == DialogResult.OK ? "New item category: " + dialog.SelectedCategory : "Category not chosen";
            }
        }

        /// <summary>The BOM views of the sample user; the dialog is the item extension's own (internal) one.</summary>
        public static string CustomViews(bool scripted, IWin32Window owner)
        {
            var group = new ViewStyleGroup("ItemBom");
            group.Styles.Add(new ViewStyleDefinition { ContextName = "MyPartsBOMTree", DisplayName = "My parts" });
            group.Styles.Add(new ViewStyleDefinition { ContextName = "CostingBOMTree", DisplayName = "Costing" });
            var type = typeof(BomGridType).Assembly.GetType("Connectivity.Explorer.Item.ManageCustomViewsBomForm");
            using (var dialog = (ManageCustomViewsForm)Activator.CreateInstance(type, group, BomGridType.MultiLevel)) Open(dialog, scripted, owner);
            return "BOM views: " + string.Join(", ", group.Styles.Select(s => s.DisplayName + (s.IsAdminDefault ? " (distributed)" : "")));
        }

        public static string GoToItem()
        {
            var first = ServerStore.Current.ItemRevisions.First(r => r.Number == "100001");
            ExplorerUtil.GoToItem(null, new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ItemRevision { EntityIterationId = first.IterationID, EntityMasterId = first.MasterID, ItemNumber = first.Number });
            var co = ServerStore.Current.ChangeOrders.First();
            string item = ExplorerApp.Application.ViewContext.Object.ToString();
            ExplorerUtil.GoToChangeOrder(new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ChangeOrder { EntityIterationId = co.Id, Number = co.Number });
            return "Went to item " + item + ", then to " + ExplorerApp.Application.ViewContext.Object;
        }

        public static string ChangeCategory()
        {
            var service = new ItemChangeCategoryService();
            var context = Selected(Tip("100003"));
            var entities = new List<IEntity>();
            if (!service.OnUpdateCommand(context) || !service.PreOnExecuteCommand(context, entities)) return "Change category: not available";
            var category = ServerStore.Current.ItemCategories.First(c => c.Name == "Assembly");
            var changed = service.SubmitChanges(null, entities, new List<EntityCategory> { category }, "regrouped").Cast<ItemRevision>().Single();
            return "100003 is now in category " + category.Name + " (version " + changed.VersionNumber + ")";
        }

        public static string ChangeRevision()
        {
            var service = new ItemChangeRevisionService();
            var context = Selected(Tip("100003"));
            var entities = new List<IEntity>();
            if (!service.OnUpdateCommand(context) || !service.PreOnExecuteCommand(context, entities)) return "Change revision: not available";
            string next = ((char)(service.Revision(entities[0])[0] + 1)).ToString();
            var changed = service.SetEntityRevisionNumbers(entities, new List<string> { next }, "next revision").Cast<ItemRevision>().Single();
            return "100003 is now at revision " + changed.Revision;
        }

        /// <summary>The files of the gearbox item in its associated-files grid: association, link type and icon key per file.</summary>
        public static string AssociatedFiles()
        {
            var item = ServerStore.Current.ItemRevisions.First(r => r.IterationID == 200);
            var provider = (FileAssociationObjectType)ExplorerApp.PropertyManager.GetProviderCache(typeof(FileAssociationExplorerObject));
            var rows = ItemServices.Instance.GetItemFileLinks(null, item).Select(link =>
            {
                var version = DocServices.Instance.GetFileVersionsByIterationIds(null, new[] { link.FileIterationID }).Single();
                bool composition = link.Type != ItemFileLinkType.Attachment;
                var association = new FileAssociation { FileIterationID = link.FileIterationID, FileName = version.Name, FileVersion = version.VersionNumber,
                    Type = composition ? FileAssociation.AssociationType.Composition : FileAssociation.AssociationType.Reference, FileLinkType = link.Type };
                return (IExplorerObject)new FileAssociationExplorerObject(association, new Connectivity.Explorer.Document.FileVersionExplorerObject(version));
            }).ToList();
            var defs = provider.InitPropertyList();
            var keys = new[] { FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY, FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY, PropertyDefinition.BuiltIn.ENTITY_ICON, PropertyDefinition.BuiltIn.FILEVERSION_CLIENT_FILENAME };
            var values = provider.GetPropertyValues(null, new PropertyProvider.PropertyRetrievalArguments(rows, keys.Select(k => defs[k] ?? new PropertyDefinition(0, k, k))));
            return "Files of item " + item.Number + ": " + string.Join("; ", rows.Select(r => string.Join(" ", keys.Select(k => values.GetValue(r, k)))));
        }

        public static string Caches()
        {
            ItemAssignUpdateLinksCache.ClearCache();
            ItemGroupingBehaviorCache.ClearCache();
            UnitsOfMeasureCache.Instance.Clear();
            return "Links assigned by: " + ItemAssignUpdateLinksCache.Instance.ItemAssignUpdateLinks
                + "; BOM rows grouped like design BOM: " + ItemGroupingBehaviorCache.Instance.GroupBomRowsLikeDesignBom
                + "; default unit: " + UnitsOfMeasureCache.Instance.GetUnitsOfMeasure().First(u => u.IsDefault).UnitName;
        }

        public static string RecentNumbers()
        {
            var used = FrequentlyUsedItemNumbers.Instance();
            foreach (var number in new[] { "100002", "100003", "100002" }) used.AddItemNumber(number);
            return "Recent item numbers: " + string.Join(", ", used.ItemNumbers);
        }

        public static string Skin()
        {
            var before = ItemImages.GetImage(ItemImages.ImageIds32.ItemVis);
            WinFormsTheme.Instance.CurrentTheme = WinFormsTheme.Instance.CurrentTheme == Theme.Dark ? Theme.Default : Theme.Dark;
            var after = ItemImages.GetImage(ItemImages.ImageIds32.ItemVis);
            return "Skin: " + WinFormsTheme.Instance.CurrentTheme + "; item icon " + after.Width + "px, " + (ReferenceEquals(before, after) ? "unchanged" : "switched");
        }

        /// <summary>The item jobs by the name the command line and the menu use.</summary>
        public static Dictionary<string, Func<string>> All(IWin32Window owner, bool scripted)
        {
            var jobs = new Dictionary<string, Func<string>>
            {
                { "item-units", () => Units(scripted, owner) }, { "item-category", () => Category(scripted, owner) },
                { "item-custom-views", () => CustomViews(scripted, owner) }, { "item-goto", GoToItem },
                { "item-change-category", ChangeCategory }, { "item-change-revision", ChangeRevision },
                { "item-files", AssociatedFiles }, { "item-caches", Caches }, { "item-recent", RecentNumbers }, { "item-skin", Skin },
            };
            AddBomJobs(jobs, owner, scripted);
            AddWhereUsedJobs(jobs, owner, scripted);
            return jobs;
        }

        /// <summary>The BOM tab's jobs (Jobs.Bom.cs) and the where-used tab's (Jobs.WhereUsed.cs).</summary>
        static partial void AddBomJobs(Dictionary<string, Func<string>> jobs, IWin32Window owner, bool scripted);
        static partial void AddWhereUsedJobs(Dictionary<string, Func<string>> jobs, IWin32Window owner, bool scripted);
    }
}
