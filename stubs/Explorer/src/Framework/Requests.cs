// Stand-in for the explorer program's request runtime (Connectivity.Request.Foundation.Requests): requests
// are objects that an executor runs against the server.
using System.Collections.Generic;
using System.Linq;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;

namespace Connectivity.Request.Foundation.Requests
{
    public abstract partial class Request { public abstract void Run(); }

    /// <summary>The property definitions of an entity class ("CO", "FILE", ...).</summary>
    public partial class GetPropertyDefinitions : Request
    {
        public GetPropertyDefinitions(object connection, string entityClassId) { EntityClassId = entityClassId; }
        public string EntityClassId { get; private set; }
        public bool FilterByUserDefinedOnly { get; set; }
        public PropertyDefinitionDictionary Result { get; private set; }
        /// <summary>
        /// Unlike the program's request, which reads the definitions of EntityClassId, this stub
        /// ignores the connection and the class id and returns every definition in
        /// ServerStore.Current, filtered only by FilterByUserDefinedOnly.
        /// </summary>
        public override void Run()
        {
            Result = new PropertyDefinitionDictionary();
            foreach (var p in ServerStore.Current.PropertyDefinitions.Where(p => !FilterByUserDefinedOnly || p.UserDefined)) Result.Add(p);
        }
    }

    public partial class ClearPropertyCache : Request
    {
        public ClearPropertyCache(object connection, IEntity entity) { Entity = entity; }
        public IEntity Entity { get; private set; }
        public override void Run() { Connectivity.Explorer.Framework.FoundationRequestWrapper.ClearPropertyCacheByEntity(Entity); }
    }
}

namespace Connectivity.Common
{
    public partial class RequestExecutor
    {
        public List<Connectivity.Request.Foundation.Requests.Request> Executed { get; } = new List<Connectivity.Request.Foundation.Requests.Request>();
        public void Execute(Connectivity.Request.Foundation.Requests.Request request) { request.Run(); Executed.Add(request); }
    }

    public partial class RequestRuntimeManager
    {
        public static RequestRuntimeManager Instance { get; } = new RequestRuntimeManager();
        public RequestExecutor RequestExecutor { get; } = new RequestExecutor();
    }
}
