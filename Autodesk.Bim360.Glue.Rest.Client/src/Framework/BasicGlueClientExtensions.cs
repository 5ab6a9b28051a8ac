/*
 * Extension methods on IGlueClient that turn a verb, path, flags, hints and parameters into a
 * request through ClientRequest.Create and hand it to one of the client's send methods. Verbs
 * without a body use the Create overload that takes parameters and headers, while Post and Put
 * with a request object use the overload that takes that object. Every helper whose send call
 * takes a token passes CancellationToken.None, so none of these calls can be cancelled. The send
 * method chosen decides the result: an untyped response, a typed payload, a list, or, for Head,
 * the no-response send.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{

    public static class BasicGlueClientExtensions
    {
        public static Task<IClientResponse> Get(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send(ClientRequest.Create(HttpMethod.Get, path, flags, hints, parameters, null), CancellationToken.None);
        }

        /// <summary>
        /// Adds request headers as name and value pairs. Because headers is optional and sits
        /// before the params array, a caller who passes parameters positionally must supply a
        /// headers argument first or use named arguments to reach this overload.
        /// </summary>
        public static Task<IClientResponse> Get(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, IEnumerable<Tuple<string, string>> headers = null, params Parameter[] parameters)
        {
            return client.Send(ClientRequest.Create(HttpMethod.Get, path, flags, hints, parameters,headers), CancellationToken.None);
        }

        public static Task<IClientResponse<TResponseObject>> Get<TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send<TResponseObject>(ClientRequest.Create(HttpMethod.Get, path, flags, hints, parameters, null), CancellationToken.None);
        }

        /// <summary>
        /// Asks for a sequence of TResponseObject rather than a single payload, and is the only
        /// helper whose send call takes no cancellation token.
        /// </summary>
        public static Task<IClientResponse<IEnumerable<TResponseObject>>> GetWithListResponse<TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
            where TResponseObject : class
        {
            return client.SendWithListResponse<TResponseObject>(ClientRequest.Create(HttpMethod.Get, path, flags, hints, parameters, null));
        }

        public static Task<IClientResponse> PostForm(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
        {
            // Form posts always carry their parameters in the body: flags of None become
            // PassParametersInRequestBody alone, and flags that already include it are left
            // unchanged.
            if (!flags.HasFlag(ClientRequestFlags.PassParametersInRequestBody))
            {
                flags = flags | ClientRequestFlags.PassParametersInRequestBody;
            }

            return client.Send(ClientRequest.Create(HttpMethod.Post, path, flags, hints, parameters, null), CancellationToken.None);
        }

        /// <summary>
        /// The flag is added to flags here as well.
        /// </summary>
        public static Task<IClientResponse<TResponseObject>> PostForm<TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
        {
            if (!flags.HasFlag(ClientRequestFlags.PassParametersInRequestBody))
            {
                flags = flags | ClientRequestFlags.PassParametersInRequestBody;
            }

            // Unlike the untyped form post, the response comes back as a TResponseObject payload
            // from Send<TResponseObject>.
            return client.Send<TResponseObject>(ClientRequest.Create(HttpMethod.Post, path, flags, hints, parameters, null), CancellationToken.None);
        }

        /// <summary>
        /// Uses the Create overload that takes the request object before the flags, so the object
        /// forms the request body while parameters are still passed alongside.
        /// </summary>
        public static Task<IClientResponse> Post<TRequestObject>(this IGlueClient client, string path, ClientRequestFlags flags, TRequestObject requestObject, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send(ClientRequest.Create(HttpMethod.Post, path, requestObject, flags, hints, parameters), CancellationToken.None);
        }

        /// <summary>
        /// Posts with no request object and, unlike PostForm, leaves flags as given, so parameters
        /// go into the body only if the caller set PassParametersInRequestBody.
        /// </summary>
        public static Task<IClientResponse<TResponseObject>> PostV2Response<TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send<TResponseObject>(ClientRequest.Create(HttpMethod.Post, path, flags, hints, parameters, null), CancellationToken.None);
        }

        public static Task<IClientResponse<TResponseObject>> Post<TRequestObject, TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, TRequestObject requestObject, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send<TResponseObject>(ClientRequest.Create(HttpMethod.Post, path, requestObject, flags, hints, parameters), CancellationToken.None);
        }

        public static Task<IClientResponse> Put<TRequestObject>(this IGlueClient client, string path, ClientRequestFlags flags, TRequestObject requestObject, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send(ClientRequest.Create(HttpMethod.Put, path, requestObject, flags, hints, parameters), CancellationToken.None);
        }

        public static Task<IClientResponse<TResponseObject>> Put<TRequestObject, TResponseObject>(this IGlueClient client, string path, ClientRequestFlags flags, TRequestObject requestObject, RequestHints hints, params Parameter[] parameters)
        {
            return client.Send<TResponseObject>(ClientRequest.Create(HttpMethod.Put, path, requestObject, flags, hints, parameters), CancellationToken.None);
        }

        public static Task<IClientResponse> Delete(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints,
            params Parameter[] parameters)
        {
            return client.Send(ClientRequest.Create(HttpMethod.Delete, path, flags, hints, parameters, null), CancellationToken.None);
        }

        public static Task<IClientResponse> Head(this IGlueClient client, string path, ClientRequestFlags flags, RequestHints hints,
            params Parameter[] parameters)
        {
            // Head is the only helper that sets CloseConnection and the only one that uses
            // SendNoResponse; the flag is set on the built request because Create takes no such
            // option.
            IClientRequest request = ClientRequest.Create(HttpMethod.Head, path, flags, hints, parameters, null);
            request.CloseConnection = true;
            return client.SendNoResponse(request, CancellationToken.None);
        }
    }
}
