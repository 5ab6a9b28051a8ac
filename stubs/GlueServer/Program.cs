// Stand-in for the Glue REST server: starts GlueRestServer on 127.0.0.1:62763 with one
// account host, user and project (arguments: host login password [project]).
using System;
using System.Threading;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;

namespace GlueServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: GlueServer.exe <company host> <login> <password> [project name]");
                Environment.Exit(2);
            }
            // The key and secret are the ones the client itself signs with in LocalExpress.
            var credentials = new ClientCredentialFactory().CreateCredentials(GlueEnvironment.LocalExpress);
            var server = new GlueRestServer(credentials.ApiKey, credentials.ApiSecret);
            server.AddUser(args[0], args[1], args[2], args.Length > 3 ? args[3] : "Project 1");
            server.Start();
            Console.WriteLine("Glue stand-in server listening on http://127.0.0.1:62763/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
