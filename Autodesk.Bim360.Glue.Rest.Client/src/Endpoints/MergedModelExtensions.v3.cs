using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Support.Streams;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    /// <summary>
    /// Extension methods for getting/using REST endpoints related to merged models.
    /// </summary>
    public static class MergedModelExtensions
    {
        /// <summary>
        /// Indicates that the returned NWF should be the latest NWF that has data.
        /// </summary>
        public const string HEADER_NO_EMPTY_NWF = "X-No-Empty-NWF";

        /// <summary>
        /// Gets the information about a list of NWF files which comprise this merged model. (REST: /merged_models/{merged_model_id}/versions)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model.</param>
        /// <param name="hints">Optional hints to use when fetching the data. Health checks will always use Fallback policy.</param>
        /// <returns>A list of NWF information for this merged model.</returns>
        public async static Task<IEnumerable<model_info_basic>> v3_merged_model_versions(this IGlueClient glueClient, Guid modelId, RequestHints hints = null)
        {
            // Model listing is scoped to the Guid; the route has no trailing slash, unlike the
            // single-model versions route.
            string RequestUri = $"merged_models/{modelId.ToString()}/versions";
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            // An empty parameter array is passed so that no query string is added to the request
            // URI.
            return (await glueClient.GetWithListResponse<model_info_basic>(RequestUri, flags, hints, new Parameter[0]).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Gets information about the last completed step in the process.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model.</param>
        /// <param name="hints">Optional hints to use when fetching the data. Health checks will always use Fallback policy.</param>
        /// <returns>Information about the last completed step for this merged model.</returns>
        public async static Task<merged_model_info_detailed> v3_merged_model_last_completed(this IGlueClient glueClient, Guid modelId, RequestHints hints = null)
        {
            // This endpoint takes no version segment, so the server chooses which step counts as
            // last completed.
            string RequestUri = $"merged_models/{modelId.ToString()}/completed";
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            // The hints are set to null here, so callers can't change the fetch policy of this
            // request.
            RequestHints requestHints = null;
            Parameter[] parameters = new Parameter[0];
            return (await glueClient.Get<merged_model_info_detailed>(RequestUri, flags, requestHints, parameters).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        ///  Gets information about a merged model by the version/ modelId. (REST: /merged_models/{merged_model_id}/versions/{merged_model_version_id})
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this merged Model.</param>
        /// <param name="versionId">The unique identifier for this merged Model Version.</param>
        /// <returns>Information specified about a merged Model</returns>
        public async static Task<merged_model_info_detailed> v3_merged_model_info(this IGlueClient glueClient, Guid modelId, Guid? versionId = null)
        {
            string RequestUri = $"merged_models/{modelId.ToString()}";
            // Without a version the request goes to the model root, and the server decides which
            // version to describe.
            if (versionId.HasValue)
            {
                // Guid interpolation uses the default "D" format, for example
                // "merged_models/{id}/versions/{versionId}".
                RequestUri += $"/versions/{versionId.Value}";
            }
            string text = RequestUri;
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            RequestHints requestHints = null;
            Parameter[] parameters = new Parameter[0];
            return (await glueClient.Get<merged_model_info_detailed>(text, flags, requestHints, parameters).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Updates an existing merged model's information. (REST: PUT /merged_models/{merged_model_id})
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this merged Model.</param>
        /// <param name="updateMergedModel">The information to update the merged model with.</param>
        /// <returns>Returns a individual merged model.</returns>
        public async static Task<merged_model_info_detailed> v3_update_merged_model(this IGlueClient glueClient, Guid mergedModelId, update_merged_model updateMergedModel)
        {
            IGlueClient glueClient2 = glueClient;
            string RequestUri = "merged_models/" + mergedModelId.ToString();
            ClientRequestFlags flags = ClientRequestFlags.UseSession;
            update_merged_model body = updateMergedModel;
            // Unlike the read calls, this one sends a fresh RequestHints object rather than null.
            RequestHints requestHints = new RequestHints();
            Parameter[] parameters = new Parameter[0];
            return (await glueClient2.Put<update_merged_model, merged_model_info_detailed>(RequestUri, flags, body, requestHints, parameters).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Updates a merged model.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this Model.</param>
        /// <param name="mergedModel">The information to update the merged model with.</param>
        /// <param name="chunkInfo">If uploading in chunks, specifies the size/location of this chunk.</param>
        /// <param name="data">The data to upload..</param>
        /// <param name="contentType">The type of content being uploaded (for AWS signing).</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>The uploadId of the upload.</returns>
        public static Task<Guid> v3_update_merged_model(this IGlueClient glueClient, Guid mergedModelId, update_merged_model mergedModel, ChunkInfo chunkInfo = null, Stream data = null, string contentType = "nwf", CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
        {
            IGlueClient glueClient2 = glueClient;
            string RequestUri = "merged_models/" + mergedModelId.ToString();
            HttpMethod put = HttpMethod.Put;
            // The metadata goes out as JSON in the multipart "metadata" part that v3_upload_data
            // builds.
            string metadata = JsonConvert.SerializeObject(mergedModel);
            ChunkInfo chunkInfo2 = chunkInfo;
            Stream data2 = data;
            string contentType2 = contentType;
            // chunkInfo and data are optional here but v3_upload_data throws ArgumentNullException
            // when either is null.
            return glueClient2.v3_upload_data(RequestUri, put, metadata, chunkInfo2, data2, contentType2, token, timeout);
        }

        /// <summary>
        /// Uploads a single chunk of data as part of a larger merged model upload.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this Model.</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_update_merged_model.</param>
        /// <param name="chunkInfo">Specifies the chunk number and location of this chunk.</param>
        /// <param name="data">The data to upload.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>An awaitable task.</returns>
        public static Task v3_update_merged_model_chunk(this IGlueClient glueClient, Guid mergedModelId, Guid uploadId, ChunkInfo chunkInfo, Stream data, CancellationToken token = default(CancellationToken), TimeSpan? timeout = null)
        {
            IGlueClient glueClient2 = glueClient;
            string RequestUri = "merged_models/" + mergedModelId.ToString();
            HttpMethod put = HttpMethod.Put;
            Guid uploadId2 = uploadId;
            ChunkInfo chunkInfo2 = chunkInfo;
            Stream data2 = data;
            // The chunk goes to the same URI as the initial upload; only the uploadId query
            // parameter tells the server which upload it belongs to.
            return glueClient2.v3_upload_chunk(RequestUri, put, uploadId2, chunkInfo2, data2, token, timeout);
        }

        /// <summary>
        /// Commits a set of "loose" chunks, thereby converting them into a complete NWF file.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this Model.</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_update_merged_model.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <returns>The merged_Model_info_detailed</returns>
        public static Task<merged_model_info_detailed> v3_update_merged_model_commit(this IGlueClient glueClient, Guid mergedModelId, Guid uploadId, CancellationToken token = default(CancellationToken))
        {
            IGlueClient glueClient2 = glueClient;
            // The commit must come after every chunk for this uploadId has been sent, and it goes
            // to the "/commit" sub-route.
            string RequestUri = "merged_models/" + mergedModelId.ToString() + "/commit";
            HttpMethod put = HttpMethod.Put;
            Guid uploadId2 = uploadId;
            CancellationToken token2 = token;
            // The timeout is always null here, so a commit on this route uses the client's default
            // timeout.
            TimeSpan? timeout = null;
            return glueClient2.v3_upload_commit<merged_model_info_detailed>(RequestUri, put, uploadId2, token2, timeout);
        }

        /// <summary>
        /// Download the NWF file for the supplied merged Model ID.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this Model.</param>
        /// <param name="mergedModelVersionId">The specific version of the merged Model to download.</param>
        /// <param name="startByte">The beginning of the file portion to download.</param>
        /// <param name="endByte">The end of the file portion to download.</param>
        /// <returns>A stream that can be used to read the NWF file from.</returns>
        /// <remarks>This API can use byte range requests, which is indicated to the server via startByte and endByte being non-null. Do not specify either byte length if you want to download the entire file.</remarks>
        public async static Task<Stream> v3_download_nwf(this IGlueClient glueClient, Guid mergedModelId, Guid? mergedModelVersionId, long? startByte, long? endByte)
        {
            string str = "merged_models/";
            Guid guid = mergedModelId;
            string RequestUri = str + guid.ToString();
            // The version segment is optional; without it the model root path is used, and
            // HEADER_NO_EMPTY_NWF asks for the latest NWF that has data.
            if (mergedModelVersionId.HasValue)
            {
                string text = RequestUri;
                string str2 = "/versions/";
                guid = mergedModelVersionId.Value;
                RequestUri = text + str2 + guid.ToString();
            }
            // "/nwf" is appended after any version segment, so the order of these appends decides
            // the route.
            RequestUri += "/nwf";
            // The X-No-Empty-NWF header is sent as "True" on every download, so the server is
            // asked to skip empty NWFs.
            IClientRequest clientRequest = ClientRequest.Create(HttpMethod.Get, RequestUri, null, ClientRequestFlags.UseSession, null, new List<Parameter>(), new Tuple<string, string>[1]
            {
            Tuple.Create(HEADER_NO_EMPTY_NWF, bool.TrueString)
            });
            // A range is set only when both ends are given; with only one end supplied, the whole
            // file is requested.
            if (startByte.HasValue && endByte.HasValue)
            {
                // RangeHeaderValue takes inclusive bounds; for example, 0 and 1023 ask for the
                // first 1024 bytes.
                clientRequest.ContentRange = new RangeHeaderValue(startByte, endByte);
            }
            // The caller owns the returned stream and must dispose of it.
            return await (await glueClient.Send(clientRequest, default(CancellationToken)).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the metadata for the NWF file of the supplied merged Model ID. (REST: GET /merged_models/{merged_model_id}/(versions/{merged_model_version_id}/)nwf/metadata)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="mergedModelId">The unique identifier for this Model.</param>
        /// <param name="mergedModelVersionId">The specific version of the merged Model to download.</param>
        /// <returns>The metadata for the merged NWF file.</returns>
        public async static Task<object_info> v3_nwf_metadata(this IGlueClient glueClient, Guid mergedModelId, Guid? mergedModelVersionId)
        {
            string str = "merged_models/";
            Guid guid = mergedModelId;
            string RequestUri = str + guid.ToString();
            // This builds the same path as v3_download_nwf, so the metadata lines up with the file
            // that the download would return.
            if (mergedModelVersionId.HasValue)
            {
                string text = RequestUri;
                string str2 = "/versions/";
                guid = mergedModelVersionId.Value;
                RequestUri = text + str2 + guid.ToString();
            }
            RequestUri += "/nwf/metadata";
            // The header matches the download request, so the metadata describes the same
            // non-empty NWF.
            IClientRequest request = ClientRequest.Create(HttpMethod.Get, RequestUri, null, ClientRequestFlags.UseSession, null, new List<Parameter>(), new Tuple<string, string>[1]
            {
            Tuple.Create(HEADER_NO_EMPTY_NWF, bool.TrueString)
            });
            return (await glueClient.Send<object_info>(request, default(CancellationToken)).ConfigureAwait(continueOnCapturedContext: false)).Payload;
        }

        /// <summary>
        /// Gets the thumbnail for a given NWF file. (REST: /merged_models/{merged_model_id}/versions/{merged_model_version_id}/thumbnail)
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="modelId">The unique identifier for this Model.</param>
        /// <param name="versionId">The unique identifier for this Model version.</param>
        /// <param name="thumbnailSize">The size of thumbnail to retrieve. Possible values: 75x75, 175x175, 250x250, 350x350, 600x600. Default is 175x175</param>
        /// <returns>An image thumbnail which can be used to render a visual presentation for the given Model.</returns>
        public async static Task<Stream> v3_merged_model_thumbnail(this IGlueClient glueClient, Guid modelId, Guid? versionId = null, string thumbnailSize = "175x175")
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("merged_models/");
            builder.Append(modelId);
            if (versionId.HasValue)
            {
                builder.Append("/versions/");
                // Appending the nullable Guid writes its value only because HasValue was checked
                // first.
                builder.Append(versionId);
            }
            builder.Append("/thumbnail");
            string RequestUri = builder.ToString();
            List<Parameter> parameters = new List<Parameter>();
            // The size is passed through as given; the server decides whether a value outside the
            // listed sizes is accepted.
            parameters.Add(new Parameter("thumbnailSize", thumbnailSize));
            IClientRequest request = ClientRequest.Create(HttpMethod.Get, RequestUri, null, ClientRequestFlags.UseSession, null, parameters.ToArray(), null);
            return await (await glueClient.Send(request, default(CancellationToken)).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
        }
    }
}
