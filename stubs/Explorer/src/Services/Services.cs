// Stand-in for the explorer program's server services (Connectivity.Services.*, ChangeOrderMgr) and its
// connection: each call reads or changes the in-memory ServerStore; a refused call throws a
// ServerException carrying the server's error code.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.ChangeOrder;
using Connectivity.Services.Document;
using Connectivity.Services.Item;

namespace Connectivity.Application.VaultBase
{
    /// <summary>The signed-in server connection.</summary>
    public partial class ServerConnection
    {
        public bool IsConnected { get; set; } = true;
        public WebServiceManager WebServiceManager { get; } = new WebServiceManager();
        public ServerUser User { get { return ServerStore.Current.CurrentUser; } }
        /// <summary>Checks a user's password against the server.</summary>
        public bool Authenticate(string userName, string password)
        {
            return ServerStore.Current.Users.Any(u => u.Name == userName && u.Password == password);
        }
    }

    public partial class ConnectionManager
    {
        public static ConnectionManager Instance { get; } = new ConnectionManager();
        public ServerConnection Connection { get; set; } = new ServerConnection();
    }
}

namespace Autodesk.Connectivity.WebServices
{
    public partial class Product { public string ProductName { get; set; } public string ProductVersion { get; set; } }
    public partial class InformationService
    {
        public List<Product> SupportedProducts { get; } = new List<Product> { new Product { ProductName = "Manufacturing", ProductVersion = "23.0" } };
        /// <summary>
        /// In this stub the products come from the fixed SupportedProducts list, which is filled
        /// when the object is created and never asks a server, whereas the web service's
        /// GetSupportedProducts gets them from the server it is connected to.
        /// </summary>
        public Product[] GetSupportedProducts() { return SupportedProducts.ToArray(); }
    }
    public partial class WebServiceManager { public InformationService InformationService { get; } = new InformationService(); }
}

namespace Connectivity.Services
{
    static class Server
    {
        internal static ServerStore Store { get { var s = ServerStore.Current; if (s.Fail) throw new ServerException(300, "The server is not reachable."); return s; } }
    }
}

namespace Connectivity.Services.Item
{
    public partial class ItemServices
    {
        public static ItemServices Instance { get; } = new ItemServices();

        /// <summary>The item revisions linked to a file iteration; null when none.</summary>
        public List<ItemRevision> GetItemRevisionsByFileId(object connection, long fileIterationId)
        {
            var s = Server.Store;
            var ids = s.ItemFileLinks.Where(l => l.FileIterationID == fileIterationId).Select(l => l.ItemIterationID).ToList();
            var revs = s.ItemRevisions.Where(r => ids.Contains(r.IterationID)).ToList();
            return revs.Count == 0 ? null : revs;
        }

        public List<ItemFileLink> GetItemFileLinks(object connection, ItemRevision itemRevision)
        {
            return Server.Store.ItemFileLinks.Where(l => l.ItemIterationID == itemRevision.IterationID).ToList();
        }

        public List<ItemRevision> GetItemRevisionsByItemIterationIds(object connection, IEnumerable<long> ids)
        {
            var s = Server.Store;
            return ids.Select(id => s.ItemRevisions.FirstOrDefault(r => r.IterationID == id)).Where(r => r != null).ToList();
        }

        /// <summary>Moves item revisions to a lifecycle state (the change order allowing their edit).</summary>
        public void UpdateLifecycleStates(object connection, IEnumerable<long> itemIterationIds, string state, long changeOrderId)
        {
            foreach (var r in GetItemRevisionsByItemIterationIds(connection, itemIterationIds))
            {
                if (!r.ControlledByChangeOrder) throw new ServerException(1387, "Item " + r.Number + " is not controlled by a change order.");
                r.LifecycleStateName = state;
                r.Locked = false;
                r.LastModifiedDate = DateTime.Now;
            }
        }
    }
}

namespace Connectivity.Services.Document
{
    public partial class DocServices
    {
        public static DocServices Instance { get; } = new DocServices();
        public List<FileVersion> GetFileVersionsByIDs(object connection, long[] ids)
        {
            var s = Server.Store;
            return ids.Select(id => s.FileVersions.FirstOrDefault(v => v.Id == id)).Where(v => v != null).ToList();
        }
        public List<FileVersion> GetFileVersionsByIterationIds(object connection, IEnumerable<long> ids)
        {
            var s = Server.Store;
            return ids.Select(id => s.FileVersions.FirstOrDefault(v => v.VersionId == id)).Where(v => v != null).ToList();
        }
    }
}

namespace Connectivity.Services.ChangeOrder
{
    public partial class COServices
    {
        public static COServices Instance { get; } = new COServices();

        public WorkflowInfo GetWorkflowInfo(object connection, long workflowId) { return Server.Store.Workflow; }

        public ChangeOrder GetChangeOrderGroupById(object connection, long id)
        {
            var co = Server.Store.ChangeOrders.FirstOrDefault(c => c.Id == id);
            if (co == null) throw new ServerException(1500, "Change order " + id + " does not exist.");
            return co.Copy();
        }

        /// <summary>Writes property values; the change order must be checked out for edit by the user.</summary>
        public void UpdateChangeOrderProperties(object connection, long[] coIds, long[] propDefIds, object[] values)
        {
            var s = Server.Store;
            foreach (var id in coIds)
            {
                var co = s.ChangeOrders.First(c => c.Id == id);
                if (co.EditedBy != s.CurrentUser.Name) throw new ServerException(1501, "Change order " + co.Number + " is not checked out for edit.");
                for (int i = 0; i < propDefIds.Length; i++)
                {
                    if (!s.PropertyDefinitions.Any(p => p.Id == propDefIds[i] && p.UserDefined)) throw new ServerException(1502, "Property " + propDefIds[i] + " cannot be written.");
                    s.SetValue(id, propDefIds[i], values[i]);
                }
                co.LastModDate = DateTime.Now;
            }
        }

        public List<PropertyItem> GetPropertiesByChangeOrderId(object connection, List<long> coIds, List<long> propDefIds) { return GetProperties(coIds, propDefIds); }
        public List<PropertyItem> GetPropertiesByMessageId(object connection, List<long> messageIds, List<long> propDefIds) { return GetProperties(messageIds, propDefIds); }

        static List<PropertyItem> GetProperties(List<long> objectIds, List<long> propDefIds)
        {
            var s = Server.Store;
            var result = new List<PropertyItem>();
            foreach (var oid in objectIds)
                foreach (var pid in propDefIds)
                {
                    var v = s.GetValue(oid, pid);
                    var def = s.PropertyDefinitions.FirstOrDefault(p => p.Id == pid);
                    if (v != null && def != null) result.Add(new PropertyItem(oid, def, v));
                }
            return result;
        }
    }
}
