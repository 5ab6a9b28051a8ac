/*
 * Extension methods that build a ClientRequest from a path, flags, body content, hints and
 * parameters, then pass it to the client's Send. They return the pending task unawaited, so the
 * caller decides when to await it. The two methods differ only in HTTP verb: POST for the first
 * chunk of an upload and PUT for each later chunk.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    public static class UploadGlueClientExtensions
    {
        /// <summary>
        /// With no trailing parameters, for example client.PostInitialChunk(path, flags, content,
        /// hints), an empty Parameter array reaches ClientRequest.Create.
        /// </summary>
        public static Task<IClientResponse> PostInitialChunk(this IGlueClient client,
                                                             string path,
                                                             ClientRequestFlags flags,
                                                             HttpContent content,
                                                             RequestHints hints,
                                                             params Parameter[] parameters)
        {
            var request = ClientRequest.Create(HttpMethod.Post, path, content, flags, hints, parameters);
            
            var task = client.Send(request);
            
            return task;
        }

        public static Task<IClientResponse> PutChunk(this IGlueClient client,
                                                     string path,
                                                     ClientRequestFlags flags,
                                                     HttpContent content,
                                                     RequestHints hints,
                                                     params Parameter[] parameters)
        {
            var request = ClientRequest.Create(HttpMethod.Put, path, content, flags, hints, parameters);

            var task = client.Send(request);

            return task;
        }
    }
}
