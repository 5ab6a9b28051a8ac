/*
 * Helpers shared by the CloudB tests. A GlueRestServer is started lazily, with the LocalExpress
 * client credentials, the first time an account is created, and then kept for the process.
 * LoggedIn makes a test-harness client and logs it in, ProjectId fetches the account's single
 * project, and Upload sends data in chunks through two delegates supplied by the caller. TextModel
 * combines Upload with the create, chunk and commit calls to make a single model from text lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using GlueServer;

namespace Tests.CloudB
{
    /// <summary>
    /// One stand-in server on 127.0.0.1:62763 (the client's LocalExpress address) for the whole
    /// run; every test logs in to an account host of its own.
    /// </summary>
    public static class Glue
    {
        /// <summary>
        /// Lazy creates and starts the server only on the first read of Server.Value; its default
        /// mode is thread-safe, so tests running at once share one server.
        /// </summary>
        private static readonly Lazy<GlueRestServer> Server = new Lazy<GlueRestServer>(() =>
        {
            var credentials = new ClientCredentialFactory().CreateCredentials(GlueEnvironment.LocalExpress);
            var server = new GlueRestServer(credentials.ApiKey, credentials.ApiSecret);
            server.Start();
            return server;
        });

        public const string Password = "pass-word";

        /// <summary>A new account host with user "tester" and one project; returns its host name.</summary>
        public static string NewAccount()
        {
            // The first 8 hex digits of a new GUID give each account its own host name.
            var host = "company-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Server.Value.AddUser(host, "tester", Password, "Tower");
            return host;
        }

        public static async Task<IGlueClient> LoggedIn(string host = null)
        {
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            // Without a host, a new account is created first.
            await client.security_login(host ?? NewAccount(), "tester", Password);
            return client;
        }

        public static async Task<Guid> ProjectId(IGlueClient client)
        {
            // Single throws unless the account has exactly one project.
            return (await client.v3_projects(new RequestHints())).Single().id;
        }

        public static byte[] Data(int length)
        {
            // Bytes follow i*7 mod 251: 0, 7, ... 245, then i = 36 gives 252 mod 251 = 1; the
            // pattern repeats every 251 bytes, which does not line up with chunk sizes such as 64
            // or 1000, so a misplaced chunk shows up as different bytes.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 % 251)).ToArray();
        }

        /// <summary>
        /// Sends data in chunks through the given first/next calls (the first carries chunk 1)
        /// and returns the upload id.
        /// </summary>
        public static async Task<Guid> Upload(byte[] data, int chunkSize, Func<ChunkInfo, Stream, Task<Guid>> first, Func<Guid, ChunkInfo, Stream, Task> next)
        {
            using (var stream = new MemoryStream(data))
            {
                Guid uploadId = Guid.Empty;
                // The long cast keeps number*chunkSize from overflowing; empty data makes no call
                // and returns Guid.Empty.
                for (var number = 0; (long)number * chunkSize < data.Length; number++)
                {
                    long from = (long)number * chunkSize;
                    // Each delegate gets the one shared stream, positioned at the start of its
                    // chunk.
                    stream.Position = from;
                    // ChunkInfo takes inclusive start and end offsets, the total length and a
                    // 1-based chunk number: 1800 bytes in 1000-byte chunks give 0 to 999 as chunk
                    // 1 and 1000 to 1799 as chunk 2.
                    var chunk = new ChunkInfo(from, Math.Min(from + chunkSize, data.Length) - 1, data.Length, number + 1);
                    if (number == 0)
                    {
                        // The id returned by the first call ties every later chunk to the same
                        // upload.
                        uploadId = await first(chunk, stream);
                    }
                    else
                    {
                        await next(uploadId, chunk, stream);
                    }
                }
                return uploadId;
            }
        }

        /// <summary>Uploads the lines as a new single model in chunks of 64 bytes.</summary>
        public static async Task<single_model_info_detailed> TextModel(IGlueClient client, Guid projectId, string name, params string[] lines)
        {
            var data = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines));
            // The joined lines go up in 64-byte chunks, and the returned upload id is committed to
            // create the model.
            return await client.v3_create_single_model_commit(projectId, await Upload(data, 64,
                (chunk, stream) => client.v3_create_single_model(projectId, new create_single_model { model_name = name }, chunk, stream),
                (id, chunk, stream) => client.v3_create_single_model_chunk(projectId, id, chunk, stream)));
        }

        public static byte[] ReadAll(Stream stream)
        {
            // The passed stream is disposed once it has been copied.
            using (stream)
            {
                var buffer = new MemoryStream();
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
