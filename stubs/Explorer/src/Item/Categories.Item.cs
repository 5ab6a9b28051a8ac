// Stand-in for the explorer program's item categories (server entity classes and categories, read through
// Connectivity.Explorer.Framework.FoundationRequestWrapper) and the category combo box of its admin pages
// (Connectivity.Explorer.DocumentPS.Admin.CategoryComboBox).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Connectivity.Services;

namespace Connectivity.Services
{
    public partial class ServerStore
    {
        List<EntityCategory> m_itemCategories;
        /// <summary>The item categories: Part (the default), Assembly, and the disabled Obsolete.</summary>
        public List<EntityCategory> ItemCategories
        {
            get
            {
                return m_itemCategories ?? (m_itemCategories = new List<EntityCategory>
                {
                    new EntityCategory { Id = 1, Name = "Part", IsDefault = true },
                    new EntityCategory { Id = 2, Name = "Assembly" },
                    new EntityCategory { Id = 3, Name = "Obsolete", IsEnabled = false },
                });
            }
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    public static partial class FoundationRequestWrapper
    {
        /// <summary>The entity class of a server id ("ITEM", "FILE", ...).</summary>
        public static EntityClass GetEntityClass(string serverId)
        {
            return new EntityClass { Id = serverId == "ITEM" ? 2 : 1, ServerId = serverId, DisplayName = serverId == "ITEM" ? "Item" : "File" };
        }

        /// <summary>The categories of an entity class, enabled or not.</summary>
        public static List<EntityCategory> GetAvailableCategories(long entityClassId)
        {
            return entityClassId == 2 ? new List<EntityCategory>(ServerStore.Current.ItemCategories) : new List<EntityCategory>();
        }
    }

    public partial class ItemCOUIEnablementCache
    {
        /// <summary>The item parts of the UI are on unless the server's "ItemEnabled" setting is off.</summary>
        public bool ItemEnabled { get { bool v; return !ServerStore.Current.Settings.TryGetValue("ItemEnabled", out v) || v; } }
    }
}

namespace Connectivity.Explorer.DocumentPS.Admin
{
    /// <summary>A drop-down of the categories of one entity class.</summary>
    public partial class CategoryComboBox : ComboBox
    {
        public CategoryComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; }

        public EntityCategory DefaultCategory { get; set; }
        public EntityCategory SelectedCategory { get { return SelectedItem as EntityCategory; } }

        public void AddClassWithChildCategories(EntityClass entityClass, IEnumerable<EntityCategory> categories)
        {
            Items.Clear();
            foreach (var category in categories) Items.Add(category);
        }

        /// <summary>Selects the category with the same id; nothing when it is not in the list.</summary>
        public void SelectCategory(EntityCategory category)
        {
            SelectedIndex = category == null ? -1 : Items.Cast<EntityCategory>().ToList().FindIndex(c => c.Id == category.Id);
        }
    }

    public partial class ThemedCategoryComboBox : CategoryComboBox { }
}
