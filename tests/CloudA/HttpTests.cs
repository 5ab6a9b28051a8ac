/*
 * Exercises HttpClientManagerFactory against a local HttpListener. The server task answers exactly
 * two requests: a gzip-compressed echo of path, query and the X-Test header, and a reply delayed
 * well past the client timeout for paths ending in /slow. The client side checks that an equal
 * base URI gives back the same manager, that relative request URIs resolve under the base address,
 * that gzip replies are decompressed, and that the per-request timeout cancels the slow call.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Bim360.Http;
using Xunit;

namespace Tests.CloudA
{
    public class HttpTests
    {
        static int FreePort()
        {
            // Port 0 lets the OS choose a free port, which is read back and released for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task HttpClientManager_SendsToBaseAddress_UnzipsReplies_AndTimesOutPerRequest()
        {
            var baseUri = new Uri("http://127.0.0.1:" + FreePort() + "/api/");
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUri.AbsoluteUri);
            listener.Start();
            var server = Task.Run(async () =>
            {
                // Two requests are served, matching the two sends below, so the server task ends
                // and can be awaited.
                for (var i = 0; i < 2; i++)
                {
                    var context = await listener.GetContextAsync();
                    if (context.Request.Url.AbsolutePath.EndsWith("/slow"))
                    {
                        // 1500 ms is far longer than the 200 ms timeout the client gives this
                        // request.
                        await Task.Delay(1500);
                    }
                    else
                    {
                        var body = Encoding.UTF8.GetBytes(context.Request.Url.PathAndQuery + " " + context.Request.Headers["X-Test"]);
                        context.Response.AddHeader("Content-Encoding", "gzip");
                        using (var gzip = new GZipStream(context.Response.OutputStream, CompressionMode.Compress))
                        {
                            gzip.Write(body, 0, body.Length);
                        }
                    }

                    // The client may already have dropped the slow request, so an error on Close
                    // is ignored.
                    try { context.Response.Close(); } catch (Exception) { }
                }
            });

            using (var factory = new HttpClientManagerFactory())
            {
                var manager = factory.GetHttpClientManager(baseUri);
                // A new but equal Uri must give back the cached manager instance.
                Assert.Same(manager, factory.GetHttpClientManager(new Uri(baseUri.AbsoluteUri)));
                manager.DefaultRequestHeaders.Add("X-Test", "yes");

                using (var response = await manager.SendAsync(new HttpRequestMessage(HttpMethod.Get, "items?x=1")))
                {
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    // The echo shows "items?x=1" resolved under /api/ and the default header sent.
                    Assert.Equal("/api/items?x=1 yes", await response.Content.ReadAsStringAsync());
                }

                // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                    manager.SendAsync(new HttpRequestMessage(HttpMethod.Get, "slow"), TimeSpan.FromMilliseconds(200)));
            }

            await server;
            listener.Close();
        }
    }
}
