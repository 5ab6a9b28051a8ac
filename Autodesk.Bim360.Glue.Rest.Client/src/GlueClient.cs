using System.Net.Http;
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Bim360.Http;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Autodesk.Bim360.Bax;
using System.Collections.Generic;
using Autodesk.Bim360.Glue.Rest.Client.Hints;

namespace Autodesk.Bim360.Glue.Rest.Client
{
    /// <summary>
    /// Defines the supported client types.
    /// </summary>
    public enum GlueClientType
    {
        /// <summary>
        /// A test harness.
        /// </summary>
        TestHarness = 0, // default value is 0 
        /// <summary>
        /// A desktop application.
        /// </summary>
        Desktop = 1,
        /// <summary>
        /// A tablet.
        /// </summary>
        IPAD = 2,
        /// <summary>
        /// A web browser.
        /// </summary>
        Web = 3,
        /// <summary>
        /// A plugin for Glue.
        /// </summary>
        GluePlugin = 4,
        /// <summary>
        /// A plugin for Revit.
        /// </summary>
        RevitPlugin = 5,
        /// <summary>
        /// A plugin for Pelvotor.
        /// </summary>
        PelvotorPlugin = 6,
        /// <summary>
        /// A plugin for AutoCAD.
        /// </summary>
        AutoCADPlugin = 7,
        /// <summary>
        /// A desktop version of Pelvotor.
        /// </summary>
        PelvotorManage = 8,
        /// <summary>
        /// A plugin for Pelvotor in the BIM 360 interface.
        /// </summary>
        BIM360Pelvotor = 9,
        /// <summary>
        /// A BIM 360 Layout client for mobile apps.
        /// </summary>
        IPADLayout = 10,
        /// <summary>
        /// A BIM 360 Layout plugin for Revit.
        /// </summary>
        LayoutRevitPlugin = 11,
        /// <summary>
        /// A BIM 360 Layout plugin for Pelvotor.
        /// </summary>
        LayoutPelvotorPlugin = 12,
        /// <summary>
        /// A BIM 360 Layout plugin for AutoCAD.
        /// </summary>
        LayoutAutoCADPlugin = 13,
        /// <summary>
        /// A plugin for fabrication.
        /// </summary>
        FabricationPlugin = 14
    }
    /// <summary>
    /// Defines the BIM 360 deployment to target by the client.
    /// </summary>
    public enum GlueEnvironment
    {
        /// <summary>
        /// Local environment running on localhost.
        /// </summary>
        Local = 0,
        /// <summary>
        /// Development environment.
        /// </summary>
        Development = 1,
        /// <summary>
        /// Development environment.
        /// </summary>
        DevelopmentMain = 2,
        /// <summary>
        /// Staging environment.
        /// </summary>
        Staging = 3,
        /// <summary>
        /// Production environment.
        /// </summary>
        Production = 4,
        /// <summary>
        /// Local environment running on Express app (iPad)
        /// </summary>
        LocalExpress = 5,
        /// <summary>
        /// Development environment in EMEA.
        /// </summary>
        Emea = 6  
    }

    /// <summary>
    /// Represents an object that contains information about a session's credentials.
    /// </summary>
    public interface ICurrentSession
    {
        /// <summary>
        /// Set from auth_token returned by security_login.
        /// </summary>
        string AuthToken { get; }
        /// <summary>
        /// Set from account_hostname returned by security_login.
        /// </summary>
        string AccountHostName { get; }
        /// <summary>
        /// Nullable, so a session can exist without an account. security_login always sets it to
        /// the parsed account_id.
        /// </summary>
        Guid? AccountId { get; }
        /// <summary>
        /// Only read here, never set by the login code shown.
        /// </summary>
        bool PrettyResponse { get; }
        /// <summary>
        /// Only read here, never set by the login code shown.
        /// </summary>
        bool Pelvotor2016Beta { get; }
    }

    /// <summary>
    /// Defines methods for implementing a client to the BIM 360 web services.
    /// </summary>
    public interface IGlueClient
    {
        /// <summary>
        /// Gets or sets the current session used to authenticate requests.
        /// </summary>
        ICurrentSession CurrentSession { get; set; }

        /// <summary>
        /// Send a request without expecting a return object.
        /// </summary>
        /// <param name="glueRequest">A <see cref="IClientRequest"/> object.</param>
        /// <returns>An awaitable task.</returns>
        Task<IClientResponse> SendNoResponse(IClientRequest glueRequest, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Send a request without expecting a return object.
        /// </summary>
        /// <param name="glueRequest">A <see cref="IClientRequest"/> object.</param>
        /// <returns>An awaitable task.</returns>
        Task<IClientResponse> Send(IClientRequest glueRequest, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Send a request and deserialize the response into an instance of TResponseObject.
        /// </summary>
        /// <typeparam name="TResponseObject">The type of the object returned by the request.</typeparam>
        /// <param name="glueRequest">A <see cref="IClientRequest"/> object.</param>
        /// <returns>An awaitable task.</returns>
        Task<IClientResponse<TResponseObject>> Send<TResponseObject>(IClientRequest glueRequest, CancellationToken token = default(CancellationToken)) ;

        /// <summary>
        /// Send a request and deserialize the response into a list of TResponseObject.
        /// </summary>
        /// <typeparam name="TResponseObject">The type of the object returned by the request. Should be a class with default constructor for deserialization using Json.NET</typeparam>
        /// <param name="glueRequest">A <see cref="IClientRequest"/> object.</param>
        /// <returns>An awaitable task.</returns>
        Task<IClientResponse<IEnumerable<TResponseObject>>> SendWithListResponse<TResponseObject>(IClientRequest glueRequest) where TResponseObject : class;
        /// <summary>
        /// Returns the client's base Uri.
        /// </summary>
        Uri BaseUrl { get; }
    }
}
