/*
 * Wraps the V2 project endpoints as extension methods on IGlueClient: listing projects, reading
 * one project's info, and fetching a project thumbnail or only its headers. Each method builds a
 * list of query parameters and adds the optional ones only when their argument is set. It then
 * passes them, with the IsV2 and UseSession flags, to the client's Get, Head or Send. JSON calls
 * return just the deserialized Payload. The thumbnail calls pass NoJson, so the body is either
 * returned as a raw stream or left unread.
 */
namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    using Autodesk.Bim360.Glue.Entities;
    using Autodesk.Bim360.Glue.Rest.Client.Framework;
    using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
    using Autodesk.Bim360.Glue.Rest.Client.Hints;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
	/// Project V2 endpoint extensions
    /// </summary>
    public static class ProjectV2Extensions
    {
        /// <summary>
        /// Gets the projects in a hub
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="page"></param>
        /// <param name="page_size"></param>
        /// <param name="sort"></param>
        /// <param name="sterm"></param>
        /// <param name="user_id"></param>
        /// <param name="login_name"></param>
        /// <param name="show_all"></param>
        /// <param name="get_recent"></param>
        /// <param name="detailed"></param>
        /// <returns></returns>
        public static async Task<project_list_response_v1> project_list(this IGlueClient glueClient, int page = -1, int page_size = -1, string sort = "", string sterm = "", string user_id = "", string login_name = "", bool show_all = false, bool get_recent = false, bool detailed = false)
        {
            // These four are sent on every call, even when they keep their empty-string defaults.
            var parameters = new List<Parameter>
            {
                new Parameter("sterm", sterm), 
                new Parameter("user_id", user_id), 
                new Parameter("login_name", login_name),
                new Parameter("sort", sort)
            };

            // Only positive values are sent, so both the -1 default and 0 omit the parameter; page
            // = 2 adds page=2.
            if (page > 0)
            {
                parameters.Add(new Parameter("page", page.ToString()));
            }
            if (page_size > 0)
            {
                parameters.Add(new Parameter("page_size", page_size.ToString()));
            }
            // The boolean switches are sent as "1" and are left out entirely when false, never
            // sent as "0".
            if (show_all)
            {
                parameters.Add(new Parameter("show_all", "1"));
            }
            // The argument is named get_recent, but the parameter sent is get_recent_data.
            if (get_recent)
            {
                parameters.Add(new Parameter("get_recent_data", "1"));
            }
            if (detailed)
            {
                parameters.Add(new Parameter("detailed", "1"));
            }

            // Only the Payload is returned; the rest of the response is discarded here.
            return (await glueClient.Get<project_list_response_v1>("project/v1/list", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
        }

        /// <summary>
        /// Gets the project info
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="project_id"></param>
        /// <param name="depth"></param>
        /// <param name="lightweight"></param>
        /// <returns></returns>
        public static async Task<project_info_response_v1> project_info(this IGlueClient glueClient, Guid project_id, int depth = -1, bool lightweight = false)
        {
            // Unlike paging in project_list, depth is always sent, including its -1 default as
            // "-1".
            var parameters = new List<Parameter>
            {
                new Parameter("project_id", project_id.ToString()), 
                new Parameter("depth", depth.ToString())
            };

            // lightweight follows the same rule as the project_list switches: "1" when true,
            // omitted when false.
            if (lightweight)
            {
                parameters.Add(new Parameter("lightweight", "1"));
            }

            return (await glueClient.Get<project_info_response_v1>("project/v1/info", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
        }

        /// <summary>
        /// Downloads project thumbnail
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="project_id"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static async Task<Stream> project_thumbnail_download(this IGlueClient glueClient, Guid project_id, string size = "")
        {
            var parameters = new List<Parameter>
            {
                new Parameter("project_id", project_id.ToString())
            };
            
            // A null or empty size omits the parameter; any other text is sent as given.
            if(!string.IsNullOrEmpty(size))
            {
                parameters.Add(new Parameter("size", size.ToString()));
            }

            // NoJson keeps the body from being parsed as JSON, so it can be handed back as a
            // stream.
            var request = ClientRequest.Create(HttpMethod.Get, "project/v1/thumbnail", null, ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.NoJson, new RequestHints(), parameters);
            // The first await sends the request, and the second opens the response body as a
            // stream, which is returned to the caller.
            return await (await glueClient.Send(request).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
        }

        /// <summary>
        /// Downloads project thumbnail header
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="project_id"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static async Task<IClientResponse> project_thumbnail_download_header(this IGlueClient glueClient, Guid project_id, string size = "")
        {
            // These are the same parameters as project_thumbnail_download, so this HEAD asks about
            // the same resource without downloading it.
            var parameters = new List<Parameter>
            {
                new Parameter("project_id", project_id.ToString())
            };

            if (!string.IsNullOrEmpty(size))
            {
                parameters.Add(new Parameter("size", size.ToString()));
            }

            // The whole IClientResponse is returned so the caller can inspect its headers; nothing
            // here reads a body.
            return await glueClient.Head("project/v1/thumbnail", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.NoJson, new RequestHints(), parameters.ToArray()).ConfigureAwait(false);
        }
    }
}
