/*
 * Mutable session data that GlueClient hands to the message builder for each request flagged
 * UseSession.
 */
using System;

namespace Autodesk.Bim360.Glue.Rest.Client.Implementation
{
    public class Session : ICurrentSession
    {
        public string AuthToken { get; set; }
        public bool PrettyResponse { get; set; }
        public string AccountHostName { get; set; }
        public Guid? AccountId { get; set; }
        public bool Pelvotor2016Beta { get; set; }
    }
}
