/*
 * Wrappers for the legacy routes: folder trees, merged and single model info, ranged single model
 * downloads, and metadata and latest-version lookups, each as a single-id GET or a batched POST. A
 * single model upload runs in three steps through UploadExtensions. v3_legacy_update_single_model
 * sends the serialized model with an optional chunk and stream and returns a Guid.
 * v3_legacy_update_single_model_chunk sends further chunks under that Guid as uploadId, and
 * v3_legacy_update_single_model_commit completes the upload and returns the model info. Every call
 * carries the session flag.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Support.Enum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UploadExtensions = Autodesk.Bim360.Glue.Rest.Client.Endpoints.UploadExtensions;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	public static class LegacyExtensions
	{
		public static async Task<IList<folder_info>> v3_legacy_folder_tree(this IGlueClient glueClient, Guid projectId, Guid folderId)
		{
			// This builds /legacy/projects/{projectId}/folder_tree/{folderId}, and the tree is
			// returned as a list of folder_info.
			var path = "/legacy/projects/" + projectId.ToString() + "/folder_tree/" + folderId.ToString();

			return (await glueClient.Get<IList<folder_info>>(path, ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
		}

        public static async Task<IList<folder_info>> v3_legacy_folder_tree_single_model_root(this IGlueClient glueClient, Guid projectId)
        {
            // The fixed segment single_models takes the place of a folder id to address that root
            // of the tree.
            var path = "/legacy/projects/" + projectId.ToString() + "/folder_tree/single_models";

            return (await glueClient.Get<IList<folder_info>>(path, ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
        }

        public static async Task<IList<folder_info>> v3_legacy_folder_tree_merged_model_root(this IGlueClient glueClient, Guid projectId)
        {
            // This is the same as the single model root, but with the merged_models segment.
            var path = "/legacy/projects/" + projectId.ToString() + "/folder_tree/merged_models";

            return (await glueClient.Get<IList<folder_info>>(path, ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
        }

        public static async Task<IList<single_model_info_detailed>> v3_legacy_sub_models(this IGlueClient glueClient, Guid modelVersionId)
        {
            // string.Format puts the GUID's default string form in place of {0}.
            return (await glueClient.Get<IList<single_model_info_detailed>>(string.Format("/legacy/merged_models/{0}/single_models", modelVersionId), ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
        }

        public static async Task<merged_model_info_detailed> v3_legacy_update_merged_model(this IGlueClient glueClient, Guid mergedModelVersionId, update_merged_model updateMergedModel)
        {
            var path = "legacy/merged_models/" + mergedModelVersionId.ToString();

            // Sends empty hints along with the update body.
            return (await glueClient.Put<update_merged_model, merged_model_info_detailed>(path, ClientRequestFlags.UseSession, updateMergedModel, new RequestHints()).ConfigureAwait(false)).Payload;
        }

		/// <summary>
		/// Hints are optional here and are passed through as given, null included.
		/// </summary>
		public static async Task<merged_model_info_detailed> v3_legacy_merged_model_info(this IGlueClient glueClient, Guid modelVersionId, RequestHints hints = null)
		{
			var path = "legacy/merged_models/" + modelVersionId.ToString();

			return (await glueClient.Get<merged_model_info_detailed>(path, ClientRequestFlags.UseSession, hints).ConfigureAwait(false)).Payload;
		}

        public static async Task<Stream> v3_legacy_single_model_download(this IGlueClient glueClient, Guid modelVersionId, long? startByte, long? endByte, string format = null)
		{
			// The format parameter is added only when a format is given, so null means the request
			// carries no format.
			var parameters = new List<Parameter>();

			if (format != null)
			{
				parameters.Add(new Parameter("format", format));
			}

            // The request is built by hand instead of through Get so that a byte range can be
            // attached before it is sent.
            var request = ClientRequest.Create(HttpMethod.Get, "legacy/single_models/" + modelVersionId.ToString() + "/download", null, ClientRequestFlags.UseSession, null, parameters);

            // A range is attached only when both ends are given; if either is missing, no range is
            // set. RangeHeaderValue bounds are inclusive, so 0 and 1023 cover 1024 bytes, matching
            // ChunkInfo's From and To.
            if (startByte.HasValue && endByte.HasValue)
            {
                request.ContentRange = new RangeHeaderValue(startByte, endByte);
            }

			// The response is not disposed here, and the returned stream belongs to the caller to
			// read and close.
			return await (await glueClient.Send(request).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
		}

		public static async Task<legacy_model_object_info> v3_legacy_single_model_metadata(this IGlueClient glueClient, Guid versionId)
		{
			// The single-id form sends an empty hints object, while the overload below posts many
			// ids at once and returns a list.
			return (await glueClient.Get<legacy_model_object_info>("legacy/single_models/" + versionId + "/metadata", ClientRequestFlags.UseSession, new RequestHints()).ConfigureAwait(false)).Payload;
		}

		public static async Task<IList<legacy_model_object_info>> v3_legacy_single_model_metadata(this IGlueClient glueClient, batch_get_model_metadata batchMetadata, ModelFormat format, RequestHints hints = null, bool getLatestVersions = false)
		{
			// The format enum is sent as a string parameter. getLatestVersions becomes
			// get_latest_version=1 or 0, so that parameter is present on every call.
			return (await glueClient.Post<batch_get_model_metadata, IList<legacy_model_object_info>>("legacy/single_models/metadata", ClientRequestFlags.UseSession, batchMetadata, hints, new[] {new Parameter("format", Support.Enum.Enum<ModelFormat>.ToString(format)), 
				getLatestVersions ? new Parameter("get_latest_version", "1") : new Parameter("get_latest_version", "0") }).ConfigureAwait(false)).Payload;
		}

		public static async Task<legacy_model_version_info> v3_legacy_single_model_latest_version(this IGlueClient glueClient, Guid versionId)
		{
			// The single-id form GETs one version, and the batch overload below POSTs
			// batch_get_model_latest_version with no extra parameters.
			return (await glueClient.Get<legacy_model_version_info>("legacy/single_models/" + versionId + "/latest_version", ClientRequestFlags.UseSession, new RequestHints()).ConfigureAwait(false)).Payload;
		}

		public static async Task<IList<legacy_model_version_info>> v3_legacy_single_model_latest_version(this IGlueClient glueClient, batch_get_model_latest_version batchVersions, RequestHints hints = null)
		{
			return (await glueClient.Post<batch_get_model_latest_version, IList<legacy_model_version_info>>("legacy/single_models/latest_version", ClientRequestFlags.UseSession, batchVersions, hints, null).ConfigureAwait(false)).Payload;
		}

		/// <summary>
		/// Phase One of the uploader process
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
        /// <param name="singleModel"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="contentType"></param>
		/// <param name="token"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
        public static Task<Guid> v3_legacy_update_single_model(this IGlueClient glueClient, Guid projectId, legacy_update_single_model singleModel, ChunkInfo chunkInfo = null, Stream data = null, string contentType = null, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
		{
			// The model description is serialized to JSON with Json.NET here and passed to
			// v3_upload_data as a string. It goes with the PUT method, the optional chunk, stream
			// and content type, the cancellation token and the timeout, and the returned Guid is
			// the uploadId for the next two steps.
			return glueClient.v3_upload_data(string.Format("legacy/projects/{0}/single_models", projectId), HttpMethod.Put, Newtonsoft.Json.JsonConvert.SerializeObject(singleModel), chunkInfo, data, contentType, token, timeout);
		}

		/// <summary>
		/// Phase Two of the uploader process
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="uploadId"></param>
		/// <param name="chunkInfo"></param>
		/// <param name="data"></param>
		/// <param name="token"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static Task v3_legacy_update_single_model_chunk(this IGlueClient glueClient, Guid projectId, Guid uploadId, ChunkInfo chunkInfo, Stream data, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
		{
			// This uses the same route and method as phase one, and the uploadId from phase one
			// tells the upload helper which upload this chunk belongs to.
			return glueClient.v3_upload_chunk(string.Format("legacy/projects/{0}/single_models", projectId), HttpMethod.Put, uploadId, chunkInfo, data, token, timeout);
		}

		public static Task<single_model_info_detailed> v3_legacy_update_single_model_commit(this IGlueClient glueClient, Guid projectId, Guid uploadId, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
		{
			// The commit goes to the .../single_models/commit route as PUT with the same uploadId
			// and deserializes the finished single model info.
			return glueClient.v3_upload_commit<single_model_info_detailed>(string.Format("legacy/projects/{0}/single_models/commit", projectId), HttpMethod.Put, uploadId, token, timeout);
		}

        public static async Task<IList<model_info_basic>> v3_legacy_merged_models_by_single_model(this IGlueClient glueClient, Guid modelVersionId)
        {
            // This reads the list under the merged_models route of one single model version and
            // returns basic model info.
            return (await glueClient.Get<IList<model_info_basic>>(string.Format("/legacy/single_models/{0}/merged_models", modelVersionId), ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
        }
	}
}
