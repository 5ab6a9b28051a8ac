/*
 * One end-to-end run of the v3 legacy endpoints against the local server. It creates a folder with
 * a subfolder, uploads the same 1800 bytes twice as legacy.nwd to get versions 1 and 2, then
 * queries folder trees, a ranged download, metadata and latest-version lookups. Finally it points
 * a merged model at version 2 and checks the sub-model and merged-model queries. Each step uses
 * ids from earlier ones, so the order of calls matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Xunit;

namespace Tests.CloudB
{
    public class LegacyTests
    {
        [Fact]
        public async Task LegacyEndpoints_UploadTreesMetadataVersionsAndSubModels()
        {
            var client = await Glue.LoggedIn();
            var projectId = await Glue.ProjectId(client);
            var folder = await client.v3_folder_create(projectId, new create_folder { name = "Singles", type = "single_model" });
            await client.v3_folder_create(projectId, new create_folder { name = "Inner", parent_folder_id = folder.id });
            var data = Glue.Data(1800);
            single_model_info_detailed version = null;
            // Uploading twice under the same model name makes the second upload a new version of
            // the same model, hence model_version 2.
            for (var i = 0; i < 2; i++)
            {
                // 1800 bytes in 1000-byte chunks make two chunks, one through each delegate.
                version = await client.v3_legacy_update_single_model_commit(projectId, await Glue.Upload(data, 1000,
                    (chunk, stream) => client.v3_legacy_update_single_model(projectId, new legacy_update_single_model { model_name_to_update = "legacy.nwd" }, chunk, stream),
                    (id, chunk, stream) => client.v3_legacy_update_single_model_chunk(projectId, id, chunk, stream)));
            }
            // Either version serves below, since both hold the same bytes and share the same
            // latest version.
            var first = (await client.v3_single_model_versions(version.model_id)).First();

            Assert.Equal(2, version.model_version);
            // The tree lists the folder first and then its subfolder.
            Assert.Equal(new[] { "Singles", "Inner" }, (await client.v3_legacy_folder_tree(projectId, folder.id)).Select(f => f.name));
            Assert.Equal(2, (await client.v3_legacy_folder_tree_single_model_root(projectId)).Count);
            Assert.Empty(await client.v3_legacy_folder_tree_merged_model_root(projectId));
            // The range 5 to 14 is inclusive, so ten bytes from offset 5 come back.
            Assert.Equal(data.Skip(5).Take(10), Glue.ReadAll(await client.v3_legacy_single_model_download(first.model_version_id, 5, 14, "nwd")));
            Assert.Equal(2, (await client.v3_legacy_single_model_metadata(first.model_version_id)).latest_version);
            var batch = new batch_get_model_metadata { model_version_ids = new List<Guid> { first.model_version_id } };
            // The batch form takes the model format and returns the entry for the latest version,
            // not the one asked for.
            Assert.Equal(version.model_version_id, (await client.v3_legacy_single_model_metadata(batch, ModelFormat.Nwd, null, true)).Single().model_version_id);
            Assert.Equal(version.model_version_id, (await client.v3_legacy_single_model_latest_version(first.model_version_id)).model_version_id);
            var latest = new batch_get_model_latest_version { model_version_ids = new List<Guid> { first.model_version_id } };
            Assert.Equal(2, (await client.v3_legacy_single_model_latest_version(latest)).Single().model_version);

            var definition = RestMergedModel.Example;
            // The example's first instance is pointed at the uploaded version so the merged model
            // refers to it.
            definition.Models[0].ModelId = version.model_id;
            definition.Models[0].VersionId = version.model_version_id;
            var merged = await client.v3_create_merged_model(projectId, new create_merged_model { model_name = "site.nwf", merged_model_definition = definition });
            Assert.Equal("legacy.nwd", (await client.v3_legacy_sub_models(merged.model_version_id)).Single().model_name);
            Assert.Equal("site.nwf", (await client.v3_legacy_merged_models_by_single_model(version.model_version_id)).Single().model_name);
            Assert.Equal("site.nwf", (await client.v3_legacy_merged_model_info(merged.model_version_id)).model_name);
            // The update returns the model info with the new name.
            Assert.Equal("site2.nwf", (await client.v3_legacy_update_merged_model(merged.model_version_id, new update_merged_model { model_name = "site2.nwf" })).model_name);
        }
    }
}
