/*
 * Message-only exception; GlueClient throws it when a request that needs a session has none.
 */
using System;

namespace Autodesk.Bim360.Glue.Rest.Client
{
    public class ClientException : ApplicationException
    {
        public ClientException(string message) : base(message)
        {
        }
    }
}
