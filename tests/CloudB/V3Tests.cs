/*
 * Drives the V3 endpoints of the REST client end to end. It covers folders, request hints for
 * filtering, sorting, paging and projection, single and merged model uploads with their versions,
 * downloads and metadata, and clash sets built from a merged model definition. Each upload goes
 * through Glue.Upload with a start callback and a chunk callback. The upload id that comes back is
 * passed to the matching commit call, which returns the model. Each test logs in and resolves a
 * project id before it makes its own folders or models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Xunit;

namespace Tests.CloudB
{
    public class V3Tests
    {
        [Fact]
        public async Task Folders_CreateListCountUpdateDelete()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            // Sub is created under Top through parent_folder_id. As a result the top-level list
            // shows only Top, and Top's list shows only Sub.
            var top = await client.v3_folder_create(projectId, new create_folder { name = "Top" });
            var sub = await client.v3_folder_create(projectId, new create_folder { name = "Sub", parent_folder_id = top.id });

            Assert.Equal(new[] { "Top" }, (await client.v3_folder_list(projectId)).Select(f => f.name));
            Assert.Equal(new[] { "Sub" }, (await client.v3_folder_list(projectId, top.id)).Select(f => f.name));
            // The count call covers the same scope as the list: one child under Top.
            Assert.Equal(1, await client.v3_folder_list_count(projectId, top.id));
            // Given Sub, v3_folder_list_for_folder yields a single entry whose id is Sub's own.
            Assert.Equal(sub.id, (await client.v3_folder_list_for_folder(projectId, sub.id)).Single().id);
            // Top's contents hold only Sub, typed "folder". A model entry carries "single_model"
            // instead, as a later test shows.
            Assert.Equal("folder", (await client.v3_folder_contents(projectId, top.id)).Single().type);
            // The update sends no empty parameter ("?=" in the URL), which the server refuses.
            Assert.Equal("Renamed", (await client.v3_folder_update(projectId, sub.id, new update_folder { name = "Renamed" })).name);

            // A DELETE carries no body (the server refuses one).
            await client.v3_folder_delete(projectId, sub.id);
            // Sub is deleted before its parent Top. Afterwards the top-level count is zero.
            await client.v3_folder_delete(projectId, top.id);
            Assert.Equal(0, await client.v3_folder_list_count(projectId));
        }

        [Fact]
        public async Task Projects_HintsFilterSortAndPage()
        {
            // A new account and a login on its host give a project whose only folders are the four
            // made below, which the counts and pages rely on.
            var host = Glue.NewAccount();
            var client = await Glue.LoggedIn(host);
            var projectId = await Glue.ProjectId(client);
            foreach (var name in new[] { "beta", "alpha", "gamma", "alphabet" })
            {
                await client.v3_folder_create(projectId, new create_folder { name = name });
            }

            // SearchTerm "alpha" matches "alpha" and "alphabet". Sorting by name descending puts
            // "alphabet" first.
            var hints = new RequestHints { SearchTerm = "alpha", Sorts = { new Sort("name", SortDirection.Descending) } };
            Assert.Equal(new[] { "alphabet", "alpha" }, (await client.v3_folder_list(projectId, hints: hints)).Select(f => f.name));
            // Ascending order is alpha, alphabet, beta, gamma. Offset 1 skips alpha and Limit 2
            // keeps alphabet and beta. ProjectedFields returns only name, so id comes back as
            // Guid.Empty.
            hints = new RequestHints { Offset = 1, Limit = 2, Sorts = { new Sort("name", SortDirection.Ascending) }, ProjectedFields = { "name" } };
            var page = await client.v3_folder_list(projectId, hints: hints);
            Assert.Equal(new[] { "alphabet", "beta" }, page.Select(f => f.name));
            Assert.All(page, f => Assert.Equal(Guid.Empty, f.id));
            // Both filters apply together. "Not equal to beta" and "contains a" leave alpha, gamma
            // and alphabet, so the count is 3 even though beta also contains "a".
            hints = new RequestHints { Filters = { new Filter("name", FilterCondition.NotEquals, "beta"), new Filter("name", FilterCondition.Contains, "a") } };
            Assert.Equal(3, await client.v3_folder_list_count(projectId, hints: hints));
            // v3_projects takes hints too, and this account's project is named Tower.
            Assert.Equal("Tower", (await client.v3_projects(new RequestHints { Filters = { new Filter("name", FilterCondition.Equals, "Tower") } })).Single().name);
        }

        [Fact]
        public async Task SingleModels_UploadVersionsInfoUpdateDelete()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            var folder = await client.v3_folder_create(projectId, new create_folder { name = "Models" });
            var first = Glue.Data(2500);
            var model = await client.v3_create_single_model_commit(projectId, await Glue.Upload(first, 1000,
                (chunk, stream) => client.v3_create_single_model(projectId, new create_single_model { model_name = "a.nwd", parent_folder_id = folder.id }, chunk, stream),
                (id, chunk, stream) => client.v3_create_single_model_chunk(projectId, id, chunk, stream)));
            // The second version is 1200 bytes in reverse order, so both its size and its content
            // differ from the 2500-byte first version.
            var second = Enumerable.Reverse(Glue.Data(1200)).ToArray();
            // The update uses the model id for both the start call and the chunk calls, and its
            // commit returns the new version.
            var updated = await client.v3_update_single_model_commit(model.model_id, await Glue.Upload(second, 1000,
                (chunk, stream) => client.v3_update_single_model(model.model_id, new update_single_model(), chunk, stream),
                (id, chunk, stream) => client.v3_update_single_model_chunk(model.model_id, id, chunk, stream)));

            Assert.Equal(2, updated.model_version);
            Assert.Equal(1, await client.v3_single_models_count(projectId));
            Assert.Equal("a.nwd", (await client.v3_single_models(projectId)).Single().model_name);
            // Versions are listed oldest first as nullable ints: 1 from the create and 2 from the
            // update.
            Assert.Equal(new int?[] { 1, 2 }, (await client.v3_single_model_versions(model.model_id)).Select(v => v.model_version));
            // Asking for the first version id still reports version 1 after the update.
            Assert.Equal(1, (await client.v3_single_model_info(model.model_id, model.model_version_id)).model_version);
            Assert.Equal("single_model", (await client.v3_folder_contents(projectId, folder.id)).Single().type);
            Assert.NotEmpty(Glue.ReadAll(await client.v3_single_model_thumbnail(model.model_id, model.model_version_id, "75x75")));
            Assert.Equal(2, (await client.v3_single_model_properties(model.model_id)).Count());
            var fields = await client.v3_get_field_properties(model.model_id, model.model_version_id);
            // object_size for the first version is its length as a string, "2500".
            Assert.Equal(first.Length.ToString(), fields.Single(f => f.name == "object_size").value);
            // An update that carries only a parent folder and no data returns a null action_id.
            Assert.Null((await client.v3_update_single_model(model.model_id, new update_single_model { parent_folder_id = folder.id })).action_id);

            // After the delete, the project's single-model count drops to zero.
            await client.v3_delete_single_model(model.model_id);
            Assert.Equal(0, await client.v3_single_models_count(projectId));
        }

        [Fact]
        public async Task MergedModels_CreateUploadDownloadNwfAndClashes()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            // Created with no data and no definition, the merged model starts at version 1 under
            // empty.model_version_id.
            var empty = await client.v3_create_merged_model(projectId, new create_merged_model { model_name = "site.nwf" });
            var nwf = Glue.Data(2100);
            // Uploading through the update calls adds version 2 to this same model. That is why
            // merged.model_id lists two versions and still answers for empty.model_version_id as
            // version 1.
            var merged = await client.v3_update_merged_model_commit(empty.model_id, await Glue.Upload(nwf, 1000,
                (chunk, stream) => client.v3_update_merged_model(empty.model_id, new update_merged_model(), chunk, stream),
                (id, chunk, stream) => client.v3_update_merged_model_chunk(empty.model_id, id, chunk, stream)));
            // A second merged model is created directly from an upload with a 1500-byte chunk
            // size, which brings the project to two merged models.
            var uploaded = await client.v3_create_merged_model_commit(projectId, await Glue.Upload(nwf, 1500,
                (chunk, stream) => client.v3_create_merged_model(projectId, new create_merged_model { model_name = "other.nwf" }, chunk, stream),
                (id, chunk, stream) => client.v3_create_merged_model_chunk(projectId, id, chunk, stream)));

            Assert.Equal(2, await client.v3_merged_models_count(projectId));
            Assert.Equal(2, (await client.v3_merged_models(projectId)).Count);
            Assert.Equal(2, (await client.v3_merged_model_versions(merged.model_id)).Count());
            // The last completed version is the one the update commit returned.
            Assert.Equal(merged.model_version_id, (await client.v3_merged_model_last_completed(merged.model_id)).model_version_id);
            Assert.Equal(1, (await client.v3_merged_model_info(merged.model_id, empty.model_version_id)).model_version);
            Assert.Equal("site2.nwf", (await client.v3_update_merged_model(merged.model_id, new update_merged_model { model_name = "site2.nwf" })).model_name);
            // A null version id reads the latest version, which holds nwf. Bytes 10 to 29
            // inclusive are 20 bytes, matching Skip(10).Take(20).
            Assert.Equal(nwf.Skip(10).Take(20), Glue.ReadAll(await client.v3_download_nwf(merged.model_id, null, 10, 29)));
            Assert.Equal(nwf, Glue.ReadAll(await client.v3_download_nwf(uploaded.model_id, uploaded.model_version_id, null, null)));
            var metadata = await client.v3_nwf_metadata(merged.model_id, null);
            Assert.Equal(nwf.Length, metadata.object_size);
            // prev_version_id links version 2 back to the empty first version.
            Assert.Equal(empty.model_version_id, metadata.prev_version_id);
            Assert.NotEmpty(Glue.ReadAll(await client.v3_merged_model_thumbnail(merged.model_id)));
            // No definition was given, so there are no clash sets. Asking for clashes under a
            // random set id gives 404.
            Assert.Empty(await client.v3_clash_sets(merged.model_id));
            var missing = await Assert.ThrowsAsync<GlueRestException>(() => client.v3_clashes(merged.model_id, Guid.NewGuid()));
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        }

        [Fact]
        public async Task ClashSets_OnePerSubModelPairWithTheSharedLines()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            var walls = await Glue.TextModel(client, projectId, "walls.nwd", "wall 1", "duct 7", "beam 3", "wall 2");
            var ducts = await Glue.TextModel(client, projectId, "ducts.nwd", "duct 6", "beam 3", "duct 7");
            var pipes = await Glue.TextModel(client, projectId, "pipes.nwd", "pipe 1");
            // The definition lists the three text models as instances, each with a fresh
            // InstanceId and its current version, in meters.
            var definition = new RestMergedModel { WorldUnits = Autodesk.Bim360.Entities.Viewer.UnitType.Meter, Models = new[] { walls, ducts, pipes }.Select(m => new RestModelInstance { InstanceId = Guid.NewGuid(), ModelId = m.model_id, VersionId = m.model_version_id }).ToList() };
            var merged = await client.v3_create_merged_model(projectId, new create_merged_model { model_name = "site.nwf", merged_model_definition = definition });

            var sets = await client.v3_clash_sets(merged.model_id);
            // There is one set per unordered pair, in definition order, so three models give 3
            // sets: walls/ducts, walls/pipes and ducts/pipes.
            Assert.Equal(new[] { "walls.nwd/ducts.nwd", "walls.nwd/pipes.nwd", "ducts.nwd/pipes.nwd" }, sets.Select(c => c.path1 + "/" + c.path2));
            var set = sets[0];
            Assert.Equal(new[] { walls.model_version_id, ducts.model_version_id }, new[] { set.dod_model_version_1, set.dod_model_version_2 });
            // Listing again returns the same id for the first set, so set ids hold across calls.
            Assert.Equal(set.id, (await client.v3_clash_sets(merged.model_id))[0].id);
            // The clash body is the lines both models share, in the walls model's order: "duct 7"
            // then "beam 3". "duct 6" and the wall lines are not shared.
            Assert.Equal("duct 7\nbeam 3", Encoding.UTF8.GetString(Glue.ReadAll(await client.v3_clashes(merged.model_id, set.id))));
            // walls and pipes share no line, so this clash body is empty.
            Assert.Equal("", Encoding.UTF8.GetString(Glue.ReadAll(await client.v3_clashes(merged.model_id, sets[1].id))));
        }
    }
}
