/*
 * Folder endpoints of a project: folder contents, folder listing and counting, and creating,
 * updating and deleting folders. Listing and counting share CreateFolderListRequest, which adds a
 * parent_folder_id filter, an optional type parameter and a close-connection setting. The list
 * sends that request as GET and returns the payload, while the count sends it as HEAD and parses
 * X-Total-Count. The remaining calls use the client's Get, Post, Put and Delete helpers with the
 * session flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Support.Enum;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	/// <summary>
	/// Endpoints:
	/// * v3_folder_contents
	/// * v3_folder_list
	/// * v3_folder_list_count
	/// * v3_folder_list_for_folder
	/// * v3_folder_create
    /// * v3_folder_delete
    /// * v3_folder_update
	/// </summary>
	public static class FolderExtensions
	{
		public static async Task<IList<folder_content>> v3_folder_contents(this IGlueClient glueClient, Guid projectId, Guid folderId, RequestHints hints = null)
		{
			var path = "projects/" + projectId.ToString() + "/folders/" + folderId.ToString() + "/contents";

			return (await glueClient.Get<IList<folder_content>>(path, ClientRequestFlags.UseSession, hints).ConfigureAwait(false)).Payload;
		}

		public static async Task<IList<folder_info>> v3_folder_list(this IGlueClient glueClient, Guid projectId, Guid? parentFolderId = null, FolderType? folderType = null, RequestHints hints = null)
		{
			var path = "projects/" + projectId.ToString() + "/folders";

			// Send is used instead of Get because the request is already built with its filter,
			// parameters and connection setting.
			var response = await glueClient.Send<IList<folder_info>>(CreateFolderListRequest(path, HttpMethod.Get, parentFolderId, folderType, hints)).ConfigureAwait(false);
			return response.Payload;
		}

		public static async Task<int> v3_folder_list_count(this IGlueClient glueClient, Guid projectId, Guid? parentFolderId = null, FolderType? folderType = null, RequestHints hints = null)
		{
			var path = "projects/" + projectId.ToString() + "/folders";

			// This is the same request as the list, sent as HEAD so only headers return. The first
			// X-Total-Count value is parsed, and a non-numeric value makes Int32.Parse throw.
			return Int32.Parse((await glueClient.Send(CreateFolderListRequest(path, HttpMethod.Head, parentFolderId, folderType, hints)).ConfigureAwait(false)).Headers.GetValues(EndpointConstants.HeaderKeyTotalCount).First());
		}

		public static async Task<IList<folder_info>> v3_folder_list_for_folder(this IGlueClient glueClient, Guid projectId, Guid? folderId)
		{
			var path = "projects/" + projectId.ToString() + "/folders";
			// A null folderId requests projects/{id}/folders itself. Otherwise the id becomes an
			// extra path segment, so the two cases call different paths.
			if (folderId != null)
			{
				path += "/" + folderId.ToString();
			}

			return (await glueClient.Get<IList<folder_info>>(path, ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
		}

		public static async Task<folder_info> v3_folder_create(this IGlueClient glueClient, Guid projectId, create_folder createFolder)
        {
			var path = "projects/" + projectId.ToString() + "/folders";

			// Unlike the list calls, create always passes a fresh, empty hints object instead of
			// caller hints or null.
			var response = await glueClient.Post<create_folder, folder_info>(path, ClientRequestFlags.UseSession, createFolder, new RequestHints()).ConfigureAwait(false);

			return response.Payload;
		}

        public static async Task v3_folder_delete(this IGlueClient glueClient, Guid projectId, Guid folderId)
        {
			// The DELETE response is disposed as soon as it arrives, and nothing is returned, so
			// failure shows only through whatever the client raises.
			var path = "projects/" + projectId.ToString() + "/folders/" + folderId.ToString();

            (await glueClient.Delete(path, ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Dispose();
        }

        public static async Task<folder_info> v3_folder_update(this IGlueClient glueClient, Guid projectId, Guid folderId, update_folder updateFolder)
        {
            var path = "projects/" + projectId.ToString() + "/folders/" + folderId.ToString();

            // Sends empty hints along with the update body.
            var response = await glueClient.Put<update_folder, folder_info>(path, ClientRequestFlags.UseSession, updateFolder, new RequestHints()).ConfigureAwait(false);

            return response.Payload;
        }

		private static IClientRequest CreateFolderListRequest(string path, HttpMethod method, Guid? parentFolderId = null, FolderType? folderType = null, RequestHints hints = null)
		{
			var parameters = new List<Parameter>();
			// Null hints are replaced with a new object. Supplied hints are changed in place,
			// because the filter below is added to the caller's own Filters collection.
			if (hints == null) { hints = new RequestHints(); }

			// The filter is always added. A null parentFolderId gives parent_folder_id equals
			// "@root", and a GUID gives its string form.
			hints.Filters.Add(new Hints.Filter("parent_folder_id", FilterCondition.Equals, parentFolderId.HasValue ? parentFolderId.Value.ToString() : "@root"));

			// The folder type is sent as a query parameter separate from the hints, and it is left
			// out entirely when null.
			if (folderType != null)
			{
				parameters.Add(new Parameter("type", Support.Enum.Enum<FolderType>.ToString(folderType.Value)));
			}

			var request = ClientRequest.Create(method, path, ClientRequestFlags.UseSession, hints, parameters.ToArray());
			// Every list and count request built here asks for the connection to be closed after
			// the response.
			request.CloseConnection = true;

			return request;
		}
	}
}
