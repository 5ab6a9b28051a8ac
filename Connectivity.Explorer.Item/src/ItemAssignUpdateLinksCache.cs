/*
 * Keeps one shared copy of the item assign/update link type, which is loaded through ItemServices
 * over the current connection the first time Instance is read. The ItemAssignUpdateLinks setter
 * writes the new value back to the server. ClearCache drops the instance, so the next read of
 * Instance builds a new one and loads the setting again.
 */
namespace Connectivity.Explorer.Item
{
	using Connectivity.Application.VaultBase;
	using Connectivity.Services.Item;
	using Autodesk.DataManagement.Client.Framework.Vault.Currency.Settings;
	using Autodesk.DataManagement.Client.Framework.Forms;
	using ACW = Autodesk.Connectivity.WebServices;

    public class ItemAssignUpdateLinksCache
	{
		//
		// Fields
		//
		private static ItemAssignUpdateLinksCache m_instance;
        private ACW.ItemSubComponentLinkType m_assignUpdateLinkType;
		
		//
		// Constructor
		//
		private ItemAssignUpdateLinksCache()
		{
		}

		//
		// Properties
		//
        public ACW.ItemSubComponentLinkType ItemAssignUpdateLinks
		{
			get
			{
				return m_assignUpdateLinkType;
			}
			set
			{
                
				try
				{
                    ItemServices.Instance.SetItemAssignUpdateLinks(ConnectionManager.Instance.Connection, value);
					// The cached value changes only after the server call returns, so a failed
					// save shows the error and keeps the old value.
					m_assignUpdateLinkType = value;
				}
				catch (System.Exception ex)
				{
					Library.ShowError(ex);
				}
			}
		}

		public static ItemAssignUpdateLinksCache Instance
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
			// The instance is stored before the server read, so if the read or the check below
			// fails, the error is shown and callers still get an instance whose link type is left
			// at the enum's zero value.
			m_instance = new ItemAssignUpdateLinksCache();
			try
			{ 
                ACW.ItemSubComponentLinkType assignUpdateLinkType = ItemServices.Instance.GetItemAssignUpdateLinks(ConnectionManager.Instance.Connection);
				switch (assignUpdateLinkType)
				{
					case ACW.ItemSubComponentLinkType.File:
					case ACW.ItemSubComponentLinkType.Item:
						m_instance.m_assignUpdateLinkType = assignUpdateLinkType;
						break;
					default:
						// Only File and Item are accepted; the catch below shows this error
						// instead of letting it propagate.
						throw new System.Exception("Unhandled ACW.ItemSubComponentLinkType enumeration value '" + assignUpdateLinkType.ToString() + "' encountered.");						
				}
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
