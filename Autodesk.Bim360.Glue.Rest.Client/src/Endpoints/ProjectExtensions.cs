namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	using Framework;
	using Hints;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net.Http;
	using System.Threading;
	using System.Threading.Tasks;
	using Autodesk.Bim360.Glue.Entities.V3;
	using Newtonsoft.Json;

	/// <summary>
	/// Glue.Rest.Client project related Extensions
    /// </summary>
    public static class ProjectExtensions
    {
		#region Single Model APIs

		/// <summary>
		/// Gets a list of single models for the given project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="hints"></param>
		/// <returns></returns>
		public static async Task<IList<model_info>> v3_single_models(this IGlueClient glueClient, Guid projectId, RequestHints hints = null)
        {
            // The single and merged list calls share a path with their count calls; only the HTTP
            // method differs, so a path change must be made in both places.
            string path = $"projects/{projectId}/single_models";
			// The list request is built without query parameters, so any paging or filtering must
			// come through the hints rather than this method.
			var response = await glueClient.Send<IList<model_info>>(CreateModelListRequest(path, HttpMethod.Get, hints)).ConfigureAwait(false);
            return response.Payload;
        }

		/// <summary>
		/// Gets a list of merged models for the given project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="hints"></param>
		/// <returns></returns>
		public static async Task<IList<model_info>> v3_merged_models(this IGlueClient glueClient, Guid projectId, RequestHints hints = null)
        {
            string path = $"projects/{projectId}/merged_models";
			var response = await glueClient.Send<IList<model_info>>(CreateModelListRequest(path, HttpMethod.Get, hints)).ConfigureAwait(false);
            return response.Payload;
        }

		/// <summary>
		/// Gets the number of single models for the given project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="hints"></param>
		/// <returns></returns>
		public static async Task<int> v3_single_models_count(this IGlueClient glueClient, Guid projectId, RequestHints hints = null)
        {
			// Same path as the list call, sent as HEAD so only headers come back and no model list
			// is transferred.
			string path = $"projects/{projectId}/single_models";
			var response = await glueClient.Send(CreateModelListRequest(path, HttpMethod.Head, hints)).ConfigureAwait(false);
			// The count comes only from the X-Total-Count header; if the header is absent
			// GetValues throws, and a non-numeric value makes int.Parse throw, so a missing header
			// surfaces as an exception rather than zero.
			return int.Parse(response.Headers.GetValues("X-Total-Count").First());
		}

		/// <summary>
		/// Gets the number of merged models for the given project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="hints"></param>
		/// <returns></returns>
		public static async Task<int> v3_merged_models_count(this IGlueClient glueClient, Guid projectId, RequestHints hints = null)
        {
			string path = $"projects/{projectId}/merged_models";
			var response = await glueClient.Send(CreateModelListRequest(path, HttpMethod.Head, hints)).ConfigureAwait(false);
			// Same header rule as the single model count: a missing or non-numeric X-Total-Count
			// throws instead of returning a default.
			return int.Parse(response.Headers.GetValues("X-Total-Count").First());
		}

		/// <summary>
		/// Creates a single model
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="singleModel"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="contentType"></param>
		/// <param name="token">Cancellation Token</param>
		/// <param name="timeout">you can override the gluerestclient timeout with this one</param>
		/// <returns></returns>
		public static Task<Guid> v3_create_single_model(this IGlueClient glueClient, Guid projectId, create_single_model singleModel, ChunkInfo chunkInfo, Stream data, string contentType = null, CancellationToken token = default, TimeSpan? timeout = default)
        {
            // The model description is serialized to JSON here and sent with the first chunk; the
            // returned Guid is the upload id that later chunk and commit calls for this project
            // must pass back.
            return glueClient.v3_upload_data($"projects/{projectId}/single_models", HttpMethod.Post, JsonConvert.SerializeObject(singleModel), chunkInfo, data, contentType, token, timeout);
        }

		/// <summary>
		/// Creates a single model chunk
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="uploadId"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="token">Cancellation Token</param>
		/// <param name="timeout">you can override the gluerestclient timeout with this one</param>
		/// <returns></returns>
		public static Task v3_create_single_model_chunk(this IGlueClient glueClient, Guid projectId, Guid uploadId, ChunkInfo chunkInfo, Stream data, CancellationToken token = default, TimeSpan? timeout = default)
        {
            // Chunks post to the same collection path as the create call, with the upload id from
            // that call tying them to one upload.
            return glueClient.v3_upload_chunk($"projects/{projectId}/single_models", HttpMethod.Post, uploadId, chunkInfo, data, token, timeout);
        }

		/// <summary>
		/// Creates a single model chunk commit
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="uploadId"></param>
		/// <param name="token">Cancellation Token</param>
		/// <param name="timeout">you can override the gluerestclient timeout with this one</param>
		/// <returns></returns>
		public static Task<single_model_info_detailed> v3_create_single_model_commit(this IGlueClient glueClient, Guid projectId, Guid uploadId, CancellationToken token = default, TimeSpan? timeout = default)
        {
            // The commit goes to a separate commit path and returns the detailed single model, so
            // it belongs after the last chunk of the same upload id.
            return glueClient.v3_upload_commit<single_model_info_detailed>($"projects/{projectId}/single_models/commit", HttpMethod.Post, uploadId, token, timeout);
        }

		/// <summary>
		/// Creates merged model
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="mergedModel"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="contentType"></param>
		/// <param name="token"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static Task<Guid> v3_create_merged_model(this IGlueClient glueClient, Guid projectId, create_merged_model mergedModel, ChunkInfo chunkInfo, Stream data, string contentType = "nwf", CancellationToken token = default, TimeSpan? timeout = default)
        {
            // Unlike the single model call, the content type defaults to "nwf" here rather than
            // null.
            return glueClient.v3_upload_data($"projects/{projectId}/merged_models", HttpMethod.Post, JsonConvert.SerializeObject(mergedModel), chunkInfo, data, contentType, token, timeout);
        }

		/// <summary>
		/// Creates merged model
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="updateMergedModel"></param>
		/// <returns></returns>
		public static async Task<merged_model_info_detailed> v3_create_merged_model(this IGlueClient glueClient, Guid projectId, create_merged_model updateMergedModel)
        {
            // This overload sends the model as a JSON body with no file data.
            return (await glueClient.Post<create_merged_model, merged_model_info_detailed>($"projects/{projectId}/merged_models", ClientRequestFlags.UseSession, updateMergedModel, new RequestHints()).ConfigureAwait(false)).Payload;
        }

		/// <summary>
		/// Creates merged model chunk
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="uploadId"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="token"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static Task v3_create_merged_model_chunk(this IGlueClient glueClient, Guid projectId, Guid uploadId, ChunkInfo chunkInfo,  Stream data, CancellationToken token = default, TimeSpan? timeout = default)
        {
            // Chunk calls follow the create call and use the upload id it returned.
            return glueClient.v3_upload_chunk($"projects/{projectId}/merged_models", HttpMethod.Post, uploadId, chunkInfo, data, token, timeout);
        }

		/// <summary>
		/// Creates merged model chunk commit
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="uploadId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public static Task<merged_model_info_detailed> v3_create_merged_model_commit(this IGlueClient glueClient, Guid projectId, Guid uploadId, CancellationToken token = default)
        {
            // This commit takes no timeout, so it always runs with the client's own timeout,
            // unlike the single model commit.
            return glueClient.v3_upload_commit<merged_model_info_detailed>($"projects/{projectId}/merged_models/commit", HttpMethod.Post, uploadId, token);
        }

		/// <summary>
		/// Deletes a single model from a project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="modelId"></param>
		/// <returns></returns>
		public static async Task v3_delete_single_model(this IGlueClient glueClient, Guid modelId)
        {
            // Single model delete and update address the model by id alone, without the project in
            // the path.
            (await glueClient.Delete($"single_models/{modelId}", ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Dispose();
        }

		/// <summary>
		/// Updates a single model
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="modelId"></param>
		/// <param name="updateSingleModel"></param>
		/// <returns></returns>
		public static async Task<single_model_info_detailed> v3_update_single_model(this IGlueClient glueClient, Guid modelId, update_single_model updateSingleModel)
        {
            return (await glueClient.Put<update_single_model, single_model_info_detailed>($"single_models/{modelId}", ClientRequestFlags.UseSession, updateSingleModel, null).ConfigureAwait(false)).Payload;
        }
        #endregion Single Model APIs

        #region Common Helper Methods
        /// <summary>
        /// Shared by the list and count calls so GET and HEAD requests for a path are built
        /// identically apart from the method.
        /// </summary>
        private static IClientRequest CreateModelListRequest(string path, HttpMethod method, RequestHints hints = null)
        {
            var parameters = new List<Parameter>();

            // A null hints argument is replaced by an empty RequestHints, so callers may omit it.
            if (hints == null)
            {
                hints = new RequestHints();
            }

            var request = Framework.Implementation.ClientRequest.Create(method, path, ClientRequestFlags.UseSession, hints, parameters.ToArray());
            // Every list and count request asks for the connection to be closed after the
            // response.
            request.CloseConnection = true;
            return request;
        }
        #endregion Common Helper Methods
    }
}
