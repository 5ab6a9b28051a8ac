using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    /// <summary>
    /// Extension methods for getting/using REST endpoints related to models.
    /// </summary>
    public static class SingleModelExtensions
    {
        /// <summary>
        /// Gets the information about a list of NWD/NWC versions which comprise a single model. (REST: GET /single_models/[single_model_id]/versions)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model.</param>
        /// <param name="hints">Optional hints to use when fetching the data. Health checks will always use Fallback policy.</param>
        /// <returns>A list of NWD/NWC information for this single model.</returns>
        public async static Task<IEnumerable<model_info_basic>> v3_single_model_versions(this IGlueClient glueClient, Guid modelId, RequestHints hints = null)
        {
            // This route has a trailing slash, unlike the merged-model versions route; the server
            // must accept it.
            string RequestUri = $"single_models/{modelId.ToString()}/versions/";
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            return (await glueClient.GetWithListResponse<model_info_basic>(RequestUri, flags, hints, new Parameter[0]).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Gets information about a Single Model by the version/ modelId. (REST: GET /single_models/[single_model_id]/versions/[single_model_version_id])
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model</param>
        /// <param name="versionId">The unique identifier for this Model version.</param>
        /// <returns>Information specified about a Single Model</returns>
        public async static Task<single_model_info_detailed> v3_single_model_info(this IGlueClient glueClient, Guid modelId, Guid? versionId = null)
        {
            string RequestUri = $"single_models/{modelId.ToString()}";
            if (versionId.HasValue)
            {
                // Without a version the request targets the model root, and the server picks which
                // version is returned.
                RequestUri += $"/versions/{versionId.Value}";
            }
            string text = RequestUri;
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            RequestHints requestHints = null;
            Parameter[] parameters = new Parameter[0];
            return (await glueClient.Get<single_model_info_detailed>(text, flags, requestHints, parameters).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Updates a single model.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="singleModelId">The unique identifier for this Model.</param>
        /// <param name="singleModel">The information to update the single model with.</param>
        /// <param name="chunkInfo">If uploading in chunks, specifies the size/location of this chunk.</param>
        /// <param name="data">The data to upload..</param>
        /// <param name="contentType">The type of content being uploaded (for AWS signing).</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>The uploadId of the upload.</returns>
        public static Task<Guid> v3_update_single_model(this IGlueClient glueClient, Guid singleModelId, update_single_model singleModel, ChunkInfo chunkInfo = null, Stream data = null, string contentType = null, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
        {
            IGlueClient glueClient2 = glueClient;
            string RequestUri = "single_models/" + singleModelId.ToString();
            HttpMethod put = HttpMethod.Put;
            // The metadata goes out as JSON in the "metadata" multipart part.
            string metadata = JsonConvert.SerializeObject(singleModel);
            ChunkInfo chunkInfo2 = chunkInfo;
            Stream data2 = data;
            string contentType2 = contentType;
            // The default contentType here is null, which v3_upload_data turns into
            // "octet-stream"; the merged-model overload defaults to "nwf" instead.
            return glueClient2.v3_upload_data(RequestUri, put, metadata, chunkInfo2, data2, contentType2, token, timeout);
        }

        /// <summary>
        /// Uploads a single chunk of data as part of a larger single model upload.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="singleModelId">The unique identifier for this Model.</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_update_single_model.</param>
        /// <param name="chunkInfo">Specifies the chunk number and location of this chunk.</param>
        /// <param name="data">The data to upload.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>An awaitable task.</returns>
        public static Task v3_update_single_model_chunk(this IGlueClient glueClient, Guid singleModelId, Guid uploadId, ChunkInfo chunkInfo, Stream data, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
        {
            IGlueClient glueClient2 = glueClient;
            string RequestUri = "single_models/" + singleModelId.ToString();
            HttpMethod put = HttpMethod.Put;
            Guid uploadId2 = uploadId;
            ChunkInfo chunkInfo2 = chunkInfo;
            Stream data2 = data;
            // The chunk is sent to the model root, and the uploadId query parameter ties it to the
            // upload.
            return glueClient2.v3_upload_chunk(RequestUri, put, uploadId2, chunkInfo2, data2, token, timeout);
        }

        /// <summary>
        /// Commits a set of "loose" chunks, thereby converting them into a complete single model.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="singleModelId">The unique identifier for this Model.</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_update_single_model.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>The single_model_info_detailed</returns>
        public static Task<single_model_info_detailed> v3_update_single_model_commit(this IGlueClient glueClient, Guid singleModelId, Guid uploadId, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
        {
            IGlueClient glueClient2 = glueClient;
            // The commit must follow every chunk upload; unlike the merged-model commit, this one
            // passes the caller's timeout through.
            string RequestUri = "single_models/" + singleModelId.ToString() + "/commit";
            HttpMethod put = HttpMethod.Put;
            Guid uploadId2 = uploadId;
            CancellationToken token2 = token;
            TimeSpan? timeout2 = timeout;
            return glueClient2.v3_upload_commit<single_model_info_detailed>(RequestUri, put, uploadId2, token2, timeout2);
        }

        /// <summary>
        /// Gets the thumbnail for a given Model. (REST: /single_models/{single_Model_id}/versions/{single_model_version_id}/thumbnail)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model.</param>
        /// <param name="versionId">The unique identifier for this Model version.</param>
        /// <param name="thumbnailSize">The size of thumbnail to retrieve. Possible values: 75x75, 175x175, 250x250, 350x350, 600x600. Default is 175x175</param>
        /// <returns>An image thumbnail which can be used to render a visual presentation for the given Model</returns>
        public async static Task<Stream> v3_single_model_thumbnail(this IGlueClient glueClient, Guid modelId, Guid? versionId = null, string thumbnailSize = "175x175")
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("single_models/");
            builder.Append(modelId);
            if (versionId.HasValue)
            {
                builder.Append("/versions/");
                builder.Append(versionId);
            }
            builder.Append("/thumbnail");
            string RequestUri = builder.ToString();
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("thumbnailSize", thumbnailSize));
            IClientRequest request = ClientRequest.Create(HttpMethod.Get, RequestUri, null, ClientRequestFlags.UseSession, null, parameters.ToArray(), null);
            // Unlike the merged-model thumbnail, GetStream is awaited here without
            // ConfigureAwait(false), so the continuation resumes on the captured context.
            return await (await glueClient.Send(request, default(CancellationToken)).ConfigureAwait(false)).GetStream();
        }

        /// <summary>
        /// Gets a list of properties defined on a given Single Model. (REST: GET /single_models/{single_Model_id}/properties)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model</param>
        /// <param name="versionId">The unique identifier for this Model version.</param>
        /// <returns>A collection of properties which are defined on a given Single Model</returns>
        public async static Task<IEnumerable<model_properties>> v3_single_model_properties(this IGlueClient glueClient, Guid modelId, Guid? versionId = null)
        {
            // versionId is not used in the path, so properties are always requested for the model
            // as a whole.
            StringBuilder builder = new StringBuilder();
            builder.Append("single_models/");
            builder.Append(modelId);
            builder.Append("/properties");
            string RequestUri = builder.ToString();
            // Parameters and headers are both null here, unlike the other calls, which pass empty
            // lists.
            IClientRequest request = ClientRequest.Create(HttpMethod.Get, RequestUri, null, ClientRequestFlags.UseSession, null, null, null);
            return (await glueClient.SendWithListResponse<model_properties>(request).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }
    }
}
