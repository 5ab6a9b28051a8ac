using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Hints;

namespace GlueClient
{
    /// <summary>
    /// Logs in to the server of GlueEnvironment.LocalExpress (the stand-in stubs/GlueServer), makes a
    /// folder, uploads a model in chunks, lists, downloads a byte range and logs out.
    /// Arguments: company host, login, password (as given to GlueServer.exe).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: GlueClient.exe <company host> <login> <password>");
                return 2;
            }
            try
            {
                Run(args[0], args[1], args[2]).GetAwaiter().GetResult();
                return 0;
            }
            catch (GlueRestException e)
            {
                Console.Error.WriteLine("Server refused: " + e.Message);
                return 1;
            }
        }

        private static async Task Run(string company, string login, string password)
        {
            var client = GlueClientFactory.Create(GlueEnvironment.LocalExpress, GlueClientType.TestHarness);
            Console.WriteLine("Server health: " + (await client.v2_system_health()).status.overall);
            try
            {
                await client.security_login(company, login, password + "-wrong");
            }
            catch (GlueRestException e)
            {
                Console.WriteLine("Wrong password refused: " + e.Message);
            }

            var session = await client.security_login(company, login, password);
            Console.WriteLine("Logged in to account " + session.account_id + " (" + session.account_hostname + ")");
            var project = (await client.v3_projects(new RequestHints())).First();
            Console.WriteLine("Project: " + project.name);

            var folder = await client.v3_folder_create(project.id, new create_folder { name = "Models" });
            Console.WriteLine("Folders: " + string.Join(", ", (await client.v3_folder_list(project.id)).Select(f => f.name)));

            var data = Encoding.UTF8.GetBytes(string.Join("\n", Enumerable.Range(1, 2000).Select(i => "element " + i)));
            const int chunkSize = 8192;
            var chunks = (data.Length + chunkSize - 1) / chunkSize;
            Guid uploadId;
            using (var stream = new MemoryStream(data))
            {
                uploadId = await client.v3_create_single_model(project.id, new create_single_model { model_name = "example.nwd", parent_folder_id = folder.id }, Chunk(0, chunkSize, data.Length), stream);
                for (var number = 1; number < chunks; number++)
                {
                    stream.Position = number * chunkSize;
                    await client.v3_create_single_model_chunk(project.id, uploadId, Chunk(number, chunkSize, data.Length), stream);
                }
            }
            var model = await client.v3_create_single_model_commit(project.id, uploadId);
            Console.WriteLine("Uploaded " + model.model_name + " (" + data.Length + " bytes in " + chunks + " chunks), version " + model.model_version);

            foreach (var listed in await client.v3_single_models(project.id))
            {
                Console.WriteLine("Model: " + listed.model_name + " " + listed.model_id);
            }
            using (var range = await client.model_download(model.model_id, model.model_version_id, 8, 27))
            {
                Console.WriteLine("Bytes 8-27: " + new StreamReader(range).ReadToEnd().Replace("\n", "|"));
            }

            await client.v3_delete_single_model(model.model_id);
            await client.v3_folder_delete(project.id, folder.id);
            await client.security_logout();
            Console.WriteLine("Logged out");
        }

        private static ChunkInfo Chunk(int number, int chunkSize, long total)
        {
            long from = (long)number * chunkSize;
            return new ChunkInfo(from, Math.Min(from + chunkSize, total) - 1, total, number + 1);
        }
    }
}
