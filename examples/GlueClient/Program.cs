/*
 * Runs one full client session against a local server, stopping at the first GlueRestException.
 * Main strips an optional leading --debug, checks the argument count and runs the async Run to
 * completion. Run checks health, shows a refused login, logs in, takes the first project, makes a
 * folder and uploads two models through Upload. Upload streams each model in 8 KB chunks, using
 * Chunk for their byte ranges, and commits them. Run then lists models, downloads a byte range,
 * merges both models, prints clash sets and views, and deletes the two models and the folder
 * before logging out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Hints;

namespace GlueClient
{
    /// <summary>
    /// Logs in to the server of GlueEnvironment.LocalExpress (the stand-in stubs/GlueServer), makes a
    /// folder, uploads two models in chunks, lists, downloads a byte range, merges the two models,
    /// prints their clash sets with the clash items and the saved views of the first, and logs out.
    /// Arguments: [--debug] company host, login, password (as given to GlueServer.exe) and
    /// optionally two text files to upload as the models (one item a line, views as "view &lt;name&gt;").
    /// --debug uses the debug client (GlueClientFactory.CreateDebug).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // --debug is recognised only as the first argument.
            var debug = args.Length > 0 && args[0] == "--debug";
            args = args.Skip(debug ? 1 : 0).ToArray();
            // Three arguments mean generated models; five mean two files. Four is refused because
            // files[1] would be missing.
            if (args.Length != 3 && args.Length != 5)
            {
                Console.Error.WriteLine("usage: GlueClient.exe [--debug] <company host> <login> <password> [<first model file> <second model file>]");
                return 2;
            }
            try
            {
                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException, so the catch below sees GlueRestException; any other
                // exception escapes Main.
                Run(debug, args[0], args[1], args[2], args.Skip(3).ToArray()).GetAwaiter().GetResult();
                return 0;
            }
            catch (GlueRestException e)
            {
                Console.Error.WriteLine("Server refused: " + e.Message);
                return 1;
            }
        }

        private static async Task Run(bool debug, string company, string login, string password, string[] files)
        {
            var client = debug ? GlueClientFactory.CreateDebug(GlueEnvironment.LocalExpress, GlueClientType.TestHarness)
                               : GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            Console.WriteLine("Server health: " + (await client.v2_system_health()).status.overall);
            try
            {
                // The suffix makes the password wrong; the refusal is caught and printed so the
                // run continues.
                await client.security_login(company, login, password + "-wrong");
            }
            catch (GlueRestException e)
            {
                Console.WriteLine("Wrong password refused: " + e.Message);
            }

            var session = await client.security_login(company, login, password);
            Console.WriteLine("Logged in to account " + session.account_id + " (" + session.account_hostname + ")");
            // First() throws InvalidOperationException if the account has no projects.
            var project = (await client.v3_projects(new RequestHints())).First();
            Console.WriteLine("Project: " + project.name);

            var folder = await client.v3_folder_create(project.id, new create_folder { name = "Models" });
            Console.WriteLine("Folders: " + string.Join(", ", (await client.v3_folder_list(project.id)).Select(f => f.name)));

            // Without files: a first model of 2000 elements with two saved views, and a second that
            // shares ten elements with it.
            var model = files.Length > 0
                ? await Upload(client, project.id, folder.id, Path.GetFileName(files[0]), File.ReadAllBytes(files[0]))
                : await Upload(client, project.id, folder.id, "example.nwd", Encoding.UTF8.GetBytes(string.Join("\n", Enumerable.Range(1, 2000).Select(i => "element " + i).Concat(new[] { "view Entrance", "view Roof" }))));
            // files[1] exists whenever files is non-empty, because Main accepts only zero or two
            // file paths. Generated data: the second model holds elements 1991 to 2390, and the
            // first holds 1 to 2000, so they share 1991 to 2000.
            var second = files.Length > 0
                ? await Upload(client, project.id, folder.id, Path.GetFileName(files[1]), File.ReadAllBytes(files[1]))
                : await Upload(client, project.id, folder.id, "services.nwd", Encoding.UTF8.GetBytes(string.Join("\n", Enumerable.Range(1991, 400).Select(i => "element " + i))));

            foreach (var listed in await client.v3_single_models(project.id))
            {
                Console.WriteLine("Model: " + listed.model_name + " " + listed.model_id);
            }
            // Newlines are replaced with | so the range prints on one line.
            using (var range = await client.model_download(model.model_id, model.model_version_id, 8, 27))
            {
                Console.WriteLine("Bytes 8-27: " + new StreamReader(range).ReadToEnd().Replace("\n", "|"));
            }

            // Each instance gets a fresh InstanceId, so the two entries stay distinct even if they
            // referenced the same model.
            var definition = new RestMergedModel { WorldUnits = UnitType.Meter, Models = new[] { model, second }.Select(m => new RestModelInstance { InstanceId = Guid.NewGuid(), ModelId = m.model_id, VersionId = m.model_version_id }).ToList() };
            var merged = await client.v3_create_merged_model(project.id, new create_merged_model { model_name = "example.nwf", merged_model_definition = definition });
            Console.WriteLine("Merged model: " + merged.model_name);
            foreach (var set in await client.v3_clash_sets(merged.model_id))
            {
                using (var clashes = await client.v3_clashes(merged.model_id, set.id))
                {
                    // The clash stream is read as text, one clash per line, with empty lines
                    // dropped.
                    var items = new StreamReader(clashes).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    Console.WriteLine("Clash set " + set.id + " (" + set.path1 + " / " + set.path2 + "): " + items.Length + " clashes: " + string.Join(", ", items));
                }
            }
            var views = (await client.v2_model_view_tree(model.model_id, false, false, false)).view_tree;
            Console.WriteLine("Views of " + model.model_name + ": " + string.Join(", ", views.Select(v => v.name)));
            foreach (var view in views)
            {
                // Guid.Parse throws FormatException on a malformed id, which Main does not catch.
                var info = await client.v2_model_view_info(Guid.Parse(view.object_id), null);
                Console.WriteLine("View " + info.object_id + ": " + info.view_info.view_name + " of model " + info.view_info.model_id);
            }

            // The models are deleted before the folder that holds them.
            await client.v3_delete_single_model(model.model_id);
            await client.v3_delete_single_model(second.model_id);
            await client.v3_folder_delete(project.id, folder.id);
            await client.security_logout();
            Console.WriteLine("Logged out");
        }

        /// <summary>Uploads data as a new single model in chunks of 8 KB.</summary>
        private static async Task<single_model_info_detailed> Upload(IGlueClient client, Guid projectId, Guid folderId, string name, byte[] data)
        {
            const int chunkSize = 8192;
            // Ceiling division. The generated first model is 24916 bytes, giving (24916 + 8191) /
            // 8192 = 4 chunks. Empty data gives 0 chunks, yet the create call still runs, with a
            // chunk ending at -1.
            var chunks = (data.Length + chunkSize - 1) / chunkSize;
            Guid uploadId;
            using (var stream = new MemoryStream(data))
            {
                // The create call sends chunk 0 from position 0 and returns the upload id that
                // every later chunk and the commit need.
                uploadId = await client.v3_create_single_model(projectId, new create_single_model { model_name = name, parent_folder_id = folderId }, Chunk(0, chunkSize, data.Length), stream);
                for (var number = 1; number < chunks; number++)
                {
                    // Position is set for each chunk, so it starts at its own offset however far
                    // the previous call read.
                    stream.Position = number * chunkSize;
                    await client.v3_create_single_model_chunk(projectId, uploadId, Chunk(number, chunkSize, data.Length), stream);
                }
            }
            // The commit follows the last chunk and returns the model details.
            var model = await client.v3_create_single_model_commit(projectId, uploadId);
            Console.WriteLine("Uploaded " + model.model_name + " (" + data.Length + " bytes in " + chunks + " chunks), version " + model.model_version);
            return model;
        }

        private static ChunkInfo Chunk(int number, int chunkSize, long total)
        {
            // The long cast keeps number * chunkSize from overflowing int. For number 3 and total
            // 24916: from 24576, end min(32768, 24916) - 1 = 24915 (inclusive), and the chunk is
            // numbered 4, since numbering starts at 1.
            long from = (long)number * chunkSize;
            return new ChunkInfo(from, Math.Min(from + chunkSize, total) - 1, total, number + 1);
        }
    }
}
