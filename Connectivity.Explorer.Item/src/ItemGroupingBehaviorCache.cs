/*
 * Keeps one shared copy of the item auto-grouping behavior as a flag for grouping BOM rows like
 * the design BOM, plus a flag for user group editing. The first read of Instance loads the
 * behavior through ItemServices. Setting GroupBomRowsLikeDesignBom saves the mapped behavior to
 * the server before updating the copy. ClearCache forces the next read to reload.
 */
namespace Connectivity.Explorer.Item
{
	using Connectivity.Explorer.Document;
	using Connectivity.Services.Item;
	using Autodesk.DataManagement.Client.Framework.Forms;
	using ACW = Autodesk.Connectivity.WebServices;
	using Connectivity.Application.VaultBase;

    public class ItemGroupingBehaviorCache
	{
		//
		// Fields
		//
		private static ItemGroupingBehaviorCache m_instance;
		private bool m_groupBomRowsLikeDesignBom;
		private bool m_allowUserGroupEditing;
		private const string UserOverrideCategoryName = "ItemGroupingBehavior";
		private const string UserOverridePreferenceName = "UserOverrideSetting";

		//
		// Constructor
		//
		private ItemGroupingBehaviorCache()
		{
		}

		//
		// Properties
		//
		public bool GroupBomRowsLikeDesignBom
		{
			get
			{
				return m_groupBomRowsLikeDesignBom; 
			}
			set
			{
                // true maps to UseDesignBomAutoGrouping and false to RetireDesignBomLikeGroups,
                // the same pairing CreateCache uses when reading.
                ACW.ItemAutogroupBhv bhv = (value) ? ACW.ItemAutogroupBhv.UseDesignBomAutoGrouping : ACW.ItemAutogroupBhv.RetireDesignBomLikeGroups;
				try
				{
					// The cached flag is updated only after this call succeeds; on failure the
					// error is shown and the old value stays.
					ItemServices.Instance.SetItemAutogroupBehavior(ConnectionManager.Instance.Connection, bhv);
					
					// and update the cache
					m_groupBomRowsLikeDesignBom = value;
				}
				catch (System.Exception ex)
				{
					Library.ShowError(ex);
				}
			}
		}

		public bool AllowUserGroupEditing
		{
			get
			{
				return m_allowUserGroupEditing;
			}
			set
			{
				try
				{
					// Unlike the grouping setter, this changes only the in-memory flag and sends
					// nothing to the server, so the value is lost when ClearCache runs.
					m_allowUserGroupEditing = value;
				}
				catch (System.Exception ex)
				{
					Library.ShowError(ex);
				}
			}
		}

		public static ItemGroupingBehaviorCache Instance
		{
			get
			{
				if (m_instance == null)
				{
						CreateCache();
				}
				return m_instance;
			}
		}

		//
		// Methods
		//
		private static void CreateCache()
		{
			// Stored before the server read, so when the read fails or returns an unknown
			// behavior, the error is shown and both flags stay false.
			m_instance = new ItemGroupingBehaviorCache();
			try
			{ 
                ACW.ItemAutogroupBhv bhv = ItemServices.Instance.GetItemAutogroupBehavior(ConnectionManager.Instance.Connection);
                switch (bhv)
                {
                    case ACW.ItemAutogroupBhv.RetireDesignBomLikeGroups:
                        m_instance.m_groupBomRowsLikeDesignBom = false;
                        break;
                    case ACW.ItemAutogroupBhv.UseDesignBomAutoGrouping:
                        m_instance.m_groupBomRowsLikeDesignBom = true;
                        break;
                    default:
                        throw new System.Exception("Unhandled ACW.ItemAutogroupBhv enumeration value '" + bhv.ToString() + "' encountered.");						
                }

				// Always false after loading; only the setter changes it.
				m_instance.m_allowUserGroupEditing = false;
			}
			catch(System.Exception ex)
			{
				Library.ShowError(ex);
			}
		}

		public static void ClearCache()
		{
			m_instance = null;
		}
	}
}
