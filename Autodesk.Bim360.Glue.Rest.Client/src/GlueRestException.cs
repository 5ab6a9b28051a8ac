/*
 * Carries the HTTP status code and message from a failed call, with the code first in the text:
 * ("Not found", NotFound) gives "Http Code: NotFound, Message: Not found".
 */
using System;
using System.Net;

namespace Autodesk.Bim360.Glue.Rest.Client
{
    public class GlueRestException : ApplicationException
    {
        public GlueRestException(string message, HttpStatusCode code) : base(string.Format("Http Code: {1}, Message: {0}", message, code))
        {
            this.HttpMessage = message;
            this.StatusCode = code;
        }

        public string HttpMessage { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
