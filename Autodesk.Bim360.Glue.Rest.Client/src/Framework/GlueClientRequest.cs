using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Bim360.Bax;
using System.IO;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Http;
using Newtonsoft.Json;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines a set of flags that can be combined to modify a client request.
    /// </summary>
    [Flags]
    public enum ClientRequestFlags
    {
        /// <summary>
        /// Each member owns one distinct bit, so members combine with |. For example, IsV2 |
        /// UseSession is 3.
        /// </summary>
        None = 0,                               // 0
        /// <summary>
        /// Every endpoint call in this library sets this bit.
        /// </summary>
        IsV2 = 1 << 0,                          // 1
        /// <summary>
        /// Only calls whose flags include this bit are tied to CurrentSession. The login and
        /// authenticate calls leave it out.
        /// </summary>
        UseSession = 1 << 1,                    // 2
        PassParametersInRequestBody = 1 << 2,   // 4
        /// <summary>
        /// A new flag must take the next unused bit, 1 &lt;&lt; 4 (16), so it cannot collide with
        /// existing combinations. None is 0, so HasFlag(None) is always true.
        /// </summary>
        NoJson = 1 << 3,                        // 8
    }

    /// <summary>
    /// Represents the methods and properties a client request should implement.
    /// </summary>
    public interface IClientRequest
    {
        /// <summary>
        /// Gets or sets the Http method for the request.
        /// </summary>
        HttpMethod Method { get; set; }

        /// <summary>
        /// Gets the url of the endpoint.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Gets the collection of HTTP request headers.
        /// </summary>
        List<Tuple<string, string>> Headers { get; }

        /// <summary>
        /// Gets the collection of Http request parameters.
        /// </summary>
        List<Parameter> Parameters { get; }

        /// <summary>
        /// Gets or sets the payload of the request.
        /// </summary>
        HttpContent Payload { get; set; }

        /// <summary>
        /// Gets or sets the flags for the request.
        /// </summary>
        ClientRequestFlags Flags { get; set; }

        /// <summary>
        /// Gets or sets the content range header value for the request.
        /// </summary>
        RangeHeaderValue ContentRange { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the request should be closed.
        /// </summary>
        bool CloseConnection { get; set; }

        /// <summary>
        /// Gets or sets the request's timeout.
        /// </summary>
        TimeSpan? Timeout { get; set; }

        /// <summary>
        /// Gets or sets the client type.
        /// </summary>
        GlueClientType ClientType { get; set; }

        /// <summary>
        /// Gets or sets the product version to specify in a custom header.
        /// </summary>
        string ProductVersion { get; set; }
    }
}
