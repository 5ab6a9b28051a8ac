using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Support.Streams;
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
    /// Extensions for working with large uploads of various object types.
    /// </summary>
    public static class UploadExtensions
    {
        /// <summary>
        /// The HTTP header that can be used for specifying the content being uploaded. This is used for S3 signing.
        /// </summary>
        public const string UPLOAD_CONTENT_TYPE_HEADER = "X-Upload-Content-Type";

        /// <summary>
        /// The HTTP header that can be used for specifying the length of the content being uploaded. This is used for S3 signing.
        /// </summary>
        public const string UPLOAD_CONTENT_LENGTH_HEADER = "X-Upload-Content-Length";

        /// <summary>
        /// Uploads an initial set of metadata and (possibly) some data for a given object type.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="url">The base endpoint for this request.</param>
        /// <param name="verb">The HTTP verb to use with this request (can be different depending on the object type).</param>
        /// <param name="metadata">The JSON metadata to upload.</param>
        /// <param name="chunkInfo">Specifies the chunk number and location of this chunk.</param>
        /// <param name="data">The data to upload.</param>
        /// <param name="contentType">The type of content being uploaded (for AWS signing).</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>The uploadId of the upload.</returns>
        /// <remarks>Note: The data uploaded should have an Optimal Part Size (OPS) that is a minimum of 5MB (5,242,880 bytes) and a maximum of 100MB (104,857,600 bytes). The last part of the uploaded file can have any OPS value less than or equal to 5GB (the maximum allowed part size). No chunk can be empty.</remarks>
        public async static Task<Guid> v3_upload_data(this IGlueClient glueClient, string url, HttpMethod verb, string metadata, ChunkInfo chunkInfo, Stream data, string contentType, CancellationToken token, TimeSpan? timeout = null)
        {
            // Both arguments are checked up front, before any content is built, so a null fails
            // before any request is sent.
            if (chunkInfo == null)
            {
                throw new ArgumentNullException("chunkInfo");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            using (MultipartFormDataContent content = new MultipartFormDataContent())
            {
                content.Add(new StringContent(metadata, Encoding.UTF8, "application/json"), "metadata");
                // ReadOnlySubStream exposes only chunkInfo.Size bytes from the current position of
                // data; the caller must position data at the start of the chunk.
                StreamContent streamContent = new StreamContent(new ReadOnlySubStream(data, chunkInfo.Size, false));
                // Content-Range bounds are inclusive; for example, a 5,242,880-byte first chunk of
                // a 10 MB file is From 0, To 5242879, with the total as the length.
                streamContent.Headers.ContentRange = new ContentRangeHeaderValue(chunkInfo.From, chunkInfo.To, chunkInfo.TotalFileSize);
                streamContent.Headers.Add("X-Chunk-Number", chunkInfo.ChunkNumber.ToString());
                streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                // ContentLength must equal the size of the sub-stream, or the body won't match the
                // length that was declared.
                streamContent.Headers.ContentLength = chunkInfo.Size;
                content.Add(streamContent, "payload");
                // These headers carry the type and total length of the whole file, not of this
                // chunk, for the storage signing.
                Tuple<string, string>[] customHeaders = new List<Tuple<string, string>>
            {
                Tuple.Create(UPLOAD_CONTENT_TYPE_HEADER, contentType ?? "octet-stream"),
                Tuple.Create(UPLOAD_CONTENT_LENGTH_HEADER, chunkInfo.TotalFileSize.ToString())
            }.ToArray();
                IClientRequest clientRequest = ClientRequest.Create(verb, url, content, ClientRequestFlags.UseSession, null, Enumerable.Empty<Parameter>(), customHeaders);
                clientRequest.Timeout = timeout;
                // The uploadId comes back in the query string of the Location header; a response
                // without a Location header would throw here.
                IClientResponse clientResponse = await glueClient.SendNoResponse(clientRequest, token).ConfigureAwait(false);
                Guid result;
                if (Guid.TryParse(HttpUtility.ParseQueryString(clientResponse.Headers.Location.Query).Get("uploadId"), out result))
                {
                    return result;
                }
                // Guid.Empty is returned when the uploadId is missing or can't be parsed, so
                // callers must check for it before sending chunks or committing.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Uploads a single chunk of data as part of a larger upload.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="url">The base endpoint for this request.</param>
        /// <param name="verb">The HTTP verb to use with this request (can be different depending on the object type).</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_upload_data for this object type.</param>
        /// <param name="chunkInfo">Specifies the chunk number and location of this chunk.</param>
        /// <param name="data">The data to upload.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>An awaitable task.</returns>
        /// <remarks>Note: The data uploaded should have an Optimal Part Size (OPS) that is a minimum of 5MB (5,242,880 bytes) and a maximum of 100MB (104,857,600 bytes). The last part of the uploaded file can have any OPS value less than or equal to 5GB (the maximum allowed part size). No chunk can be empty.</remarks>
        public async static Task v3_upload_chunk(this IGlueClient glueClient, string url, HttpMethod verb, Guid uploadId, ChunkInfo chunkInfo, Stream data, CancellationToken token, TimeSpan? timeout = null)
        {
            // Unlike v3_upload_data, nothing here checks chunkInfo or data for null, so a null
            // fails when it is first used.
            StreamContent content = new StreamContent(new ReadOnlySubStream(data, chunkInfo.Size, false));
            IClientRequest request = ClientRequest.Create(verb, url, content, ClientRequestFlags.UseSession, null, new List<Parameter>
        {
            new Parameter("uploadId", uploadId.ToString())
        }, null);
            // The headers are set after the request is created; this works because the content
            // object is shared by reference.
            content.Headers.Add("X-Chunk-Number", chunkInfo.ChunkNumber.ToString());
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Headers.ContentRange = new ContentRangeHeaderValue(chunkInfo.From, chunkInfo.To, chunkInfo.TotalFileSize);
            content.Headers.ContentLength = chunkInfo.Size;
            request.Timeout = timeout;
            await glueClient.SendNoResponse(request, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Commits a set of "loose" chunks, thereby converting them into a complete object.
        /// </summary>
        /// <param name="glueClient">The glue Client to use for the request.</param>
        /// <param name="url">The base endpoint for this request.</param>
        /// <param name="verb">The HTTP verb to use with this request (can be different depending on the object type).</param>
        /// <param name="uploadId">The uploadId from the initial call to v3_upload_data for this object type.</param>
        /// <param name="token">A token to cancel the request.</param>
        /// <param name="timeout">The timeout (if any) to use with this request.</param>
        /// <returns>The Object's complete metadata.</returns>
        public async static Task<TResponse> v3_upload_commit<TResponse>(this IGlueClient glueClient, string url, HttpMethod verb, Guid uploadId, CancellationToken token, TimeSpan? timeout = null)
        {
            // The commit sends no body; the uploadId query parameter alone tells the server which
            // chunks to combine.
            IClientRequest request = ClientRequest.Create(verb, url, null, ClientRequestFlags.UseSession, null, new List<Parameter>
        {
            new Parameter("uploadId", uploadId.ToString())
        }, null);
            request.Timeout = timeout;
            return (await glueClient.Send<TResponse>(request, token).ConfigureAwait(false)).Payload;
        }
    }
}
