/*
 * Tests the client's session handling against the local server. Logging in fills CurrentSession
 * and lets session calls run until logout; AddSession attaches an existing token to a new client;
 * error replies become GlueRestException with status and body; and a session call without a token
 * fails with ClientException. Two tests run calls on a worker task and wait at most 20 seconds, so
 * a response that is never released shows up as a failed wait instead of a hung test. The debug
 * client reports every received payload and request time through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Xunit;

namespace Tests.CloudB
{
    public class SessionTests
    {
        [Fact]
        public async Task Login_SessionCalls_Logout()
        {
            var host = Glue.NewAccount();
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.Desktop);
            var login = await client.security_login(host, "tester", Glue.Password);

            // The session keeps the account id from the login reply as a Guid and the host as
            // given.
            Assert.Equal(Guid.Parse(login.account_id), client.CurrentSession.AccountId);
            Assert.Equal(host, client.CurrentSession.AccountHostName);
            Assert.Equal("tester", (await client.user_info(host)).login_name);
            Assert.Contains(host, (await client.user_companies("tester")).company_list);
            Assert.False(string.IsNullOrEmpty((await client.security_generate_offline_token("r1", "test")).offline_token));
            // Authenticating with the login token gives back the same account.
            Assert.Equal(login.account_id, (await client.security_authenticate_by_signed_header(login.auth_token)).account_id);

            await client.security_logout();
            // The refusal after logout comes as GlueRestException with status 401, not as
            // ClientException.
            var refused = await Assert.ThrowsAsync<GlueRestException>(() => client.user_info(host));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }

        [Fact]
        public async Task AddSession_UsesTheGivenToken()
        {
            var host = Glue.NewAccount();
            // LoggedIn already logged in once; the token from this second login is the one handed
            // on.
            var login = await (await Glue.LoggedIn(host)).security_login(host, "tester", Glue.Password);
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.Web);
            // This client never logs in; the token, account id and host come only from AddSession.
            GlueClientFactory.AddSession(client, login.auth_token, Guid.Parse(login.account_id), host);

            Assert.Equal("tester", (await client.user_info(host)).login_name);
            // The new account has one project.
            Assert.Equal(1, await client.v3_projects_count(null));
        }

        [Fact]
        public async Task ErrorReply_RaisesGlueRestExceptionWithTheBody()
        {
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            var refused = await Assert.ThrowsAsync<GlueRestException>(() => client.security_login(Glue.NewAccount(), "tester", "wrong"));

            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            // HttpMessage carries the text of the error reply.
            Assert.Equal("Invalid login_name or password", refused.HttpMessage);
            // A failed login leaves no session behind.
            Assert.Null(client.CurrentSession);
        }

        [Fact]
        public async Task SessionCallWithoutSession_ThrowsClientException()
        {
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            var refused = await Assert.ThrowsAsync<ClientException>(() => client.v3_projects(null));
            // The client itself refuses, with a message naming the missing auth token.
            Assert.Contains("auth token", refused.Message);
        }

        [Fact]
        public async Task SystemHealth_NeedsNoSession()
        {
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            // The health check runs on a client that never logged in.
            var health = await client.v2_system_health(true);

            Assert.Equal("OK", health.status.overall);
            Assert.NotNull(health.revision);
        }

        [Fact]
        public async Task AccountIdLookup_ReleasesEachResponse()
        {
            var host = Glue.NewAccount();
            var client = await Glue.LoggedIn(host);
            // Six lookups in a row on a pool thread, so the wait below can give up instead of
            // blocking the test.
            var lookups = Task.Run(async () =>
            {
                var ids = new List<Guid?>();
                for (var i = 0; i < 6; i++)
                {
                    ids.Add(await client.v3_account_id_lookup(host));
                }
                return ids;
            });

            Assert.True(lookups.Wait(TimeSpan.FromSeconds(20)), "lookups hang on the connection limit");
            // Every lookup must give the logged-in account's id.
            Assert.All(lookups.Result, id => Assert.Equal(client.CurrentSession.AccountId, id));
        }

        [Fact]
        public async Task DebugClient_BuffersAndTimesResponses()
        {
            // The cast only works if CreateDebug returns a GlueDebugClient.
            var client = (GlueDebugClient)GlueClientFactory.CreateDebug(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            var payloads = new List<byte[]>();
            var timings = new List<TimeSpan>();
            client.OnPayloadReceived += (request, payload) => payloads.Add(payload);
            client.RequestTimeMeasured += (request, time) => timings.Add(time);

            await client.security_login(Glue.NewAccount(), "tester", Glue.Password);
            var projects = await client.v3_projects(null);

            Assert.Single(projects);
            // Login and the projects call make two requests, so two payloads and two timings, and
            // the first payload is the login reply with auth_token.
            Assert.Equal(2, payloads.Count);
            Assert.Equal(2, timings.Count);
            Assert.Contains("auth_token", System.Text.Encoding.UTF8.GetString(payloads[0]));

            // Chunks go through SendNoResponse, which must release each response.
            var data = Glue.Data(3500);
            var projectId = projects.Single().id;
            // 3500 bytes in 1000-byte chunks make one create call and three chunk calls before the
            // commit.
            var upload = Task.Run(async () => await client.v3_create_single_model_commit(projectId, await Glue.Upload(data, 1000,
                (chunk, stream) => client.v3_create_single_model(projectId, new create_single_model { model_name = "debug.nwd" }, chunk, stream),
                (id, chunk, stream) => client.v3_create_single_model_chunk(projectId, id, chunk, stream))));
            Assert.True(upload.Wait(TimeSpan.FromSeconds(20)), "chunk uploads hang on the connection limit");
            // Downloading the new model must give back exactly the uploaded bytes.
            Assert.Equal(data, Glue.ReadAll(await client.model_download(upload.Result.model_id, upload.Result.model_version_id)));
        }
    }
}
