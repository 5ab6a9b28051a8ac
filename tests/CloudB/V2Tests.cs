/*
 * Exercises the V2 project and model endpoints of the REST client against a logged-in session. It
 * covers project search, info and thumbnails, and then a model uploaded through the V3 chunked
 * calls and read back through V2 info, ranged and full downloads, headers, lists, parse and view
 * calls. Each test logs in on its own, and the model tests resolve a project id and create their
 * model before any V2 read, so every V2 model query follows a V3 write in the same test.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Xunit;

namespace Tests.CloudB
{
    public class V2Tests
    {
        [Fact]
        public async Task Projects_ListInfoAndThumbnail()
        {
            var client = await Glue.LoggedIn();
            // sterm is a search term: "tow" matches the Tower project, and Single() fails unless
            // exactly one project matches.
            var list = await client.project_list(sterm: "tow");
            var project = list.project_list.Single();

            Assert.Equal("Tower", project.project_name);
            // A term that matches nothing gives an empty list rather than an error.
            Assert.Empty((await client.project_list(sterm: "bridge")).project_list);
            Assert.Equal("Tower", (await client.project_info(Guid.Parse(project.project_id))).project_name);
            var thumbnail = Glue.ReadAll(await client.project_thumbnail_download(Guid.Parse(project.project_id), "75x75"));
            Assert.Equal((byte)'B', thumbnail[0]);
            // The header-only request must report the same Content-Length as the full thumbnail
            // body read above, and the using block disposes the response.
            using (var head = await client.project_thumbnail_download_header(Guid.Parse(project.project_id), "75x75"))
            {
                Assert.Equal(thumbnail.Length, head.ContentHeaders.ContentLength);
            }
        }

        [Fact]
        public async Task Models_InfoDownloadListParseAndViews()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            var data = Glue.Data(3000);
            // The first lambda starts the upload with the model name and a chunk. The second sends
            // each further chunk under the id the first returned. The model only exists once the
            // commit below runs.
            var uploadId = await Glue.Upload(data, 1024,
                (chunk, stream) => client.v3_create_single_model(projectId, new create_single_model { model_name = "a.nwd" }, chunk, stream),
                (id, chunk, stream) => client.v3_create_single_model_chunk(projectId, id, chunk, stream));
            var model = await client.v3_create_single_model_commit(projectId, uploadId);

            var info = await client.v2_model_info(model.model_id, model.model_version_id);
            Assert.Equal("a.nwd", info.model_name);
            // Download bounds are inclusive: 100 to 149 is 50 bytes, which matches
            // Skip(100).Take(50).
            Assert.Equal(data.Skip(100).Take(50), Glue.ReadAll(await client.model_download(model.model_id, model.model_version_id, 100, 149)));
            Assert.Equal(data, Glue.ReadAll(await client.model_download(model.model_id, model.model_version_id)));
            using (var head = await client.model_download_header(model.model_id, model.model_version_id, ModelFormat.Nwd))
            {
                Assert.Equal(data.Length, head.ContentHeaders.ContentLength);
            }
            Assert.NotEmpty(Glue.ReadAll(await client.model_thumbnail_download(model.model_id, model.model_version_id)));
            // ExcludeFolders left null is sent as exclude_folder=True, never as an empty value.
            Assert.Equal("a.nwd", (await client.v2_model_list(projectId)).model_list.Single().model_name);
            // The only model in the project is a single model, so filtering on Merged gives an
            // empty list.
            Assert.Empty((await client.v2_model_list(projectId, new ModelListOptions { ModelType = ModelType.Merged })).model_list);
            Assert.Equal(model.model_version_id.ToString(), (await client.v2_model_parse(model.model_id, null, false, true)).model_version_id);
            Assert.Equal(0, (await client.v2_model_view_tree(model.model_id, true, false, false)).is_merged_model);
            // A random view id makes the call throw GlueRestException, and its StatusCode carries
            // the HTTP 404.
            var missing = await Assert.ThrowsAsync<GlueRestException>(() => client.v2_model_view_info(Guid.NewGuid(), null));
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        }

        [Fact]
        public async Task ViewTree_ListsTheViewLinesAndViewInfoFindsOne()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            // Per the assertions below, lines starting with "view " become views and "review
            // notes" does not. Names are trimmed, so "view  Roof " gives "Roof". The repeated
            // "view Entrance" yields a single view.
            var model = await Glue.TextModel(client, projectId, "hall.nwd", "wall 1", "view Entrance", "review notes", "view  Roof ", "view Entrance");

            var tree = await client.v2_model_view_tree(model.model_id, false, false, false);
            Assert.Equal(new[] { "Entrance", "Roof" }, tree.view_tree.Select(v => v.name));
            Assert.All(tree.view_tree, v => Assert.Equal("VIEW", v.type));
            // Index 1 is Roof, given the order asserted above. Its object_id string is parsed to a
            // Guid for the info call.
            var roof = await client.v2_model_view_info(Guid.Parse(tree.view_tree[1].object_id), null);
            Assert.Equal("Roof", roof.name);
            Assert.Equal("Roof", roof.view_info.view_name);
            Assert.Equal(model.model_id.ToString(), roof.view_info.model_id);
            Assert.Equal(model.model_version_id.ToString(), roof.model_version_id);
        }
    }
}
