/*
 * Builds a ClientCredentials for a GlueEnvironment by choosing an API key, API secret and base Url
 * in one switch; any environment it does not list is rejected with an InvalidOperationException.
 * Each key and secret string goes through Encoding.ASCII.GetBytes and back through DecodeArray
 * before it is stored.
 */
using System;
using Autodesk.Bim360.Glue.Rest.Client.Properties;
using System.Text;


namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientCredentialFactory : IClientCredentialFactory
    {
        public IClientCredentials CreateCredentials(GlueEnvironment glueEnvironment)
        {
            var credentials = new ClientCredentials();

            // Local, Development and LocalExpress share one key and secret, and the nested switch
            // then sets only the Url for whichever of the three was passed.
            switch (glueEnvironment)
            {
                case GlueEnvironment.Local:
                case GlueEnvironment.Development:
                case GlueEnvironment.LocalExpress:

                    credentials.ApiKey = DecodeArray(Encoding.ASCII.GetBytes("<DEV_API_KEY>"));
                    credentials.ApiSecret = DecodeArray(Encoding.ASCII.GetBytes("<DEV_API_SECRET>"));
                    // This switch lists exactly the three outer cases, so Url is set on every path
                    // through this branch.
                    switch (glueEnvironment)
                    {
                        case GlueEnvironment.Local:
                            credentials.Url = new Uri("http://localhost/api");
                            break;
                        case GlueEnvironment.LocalExpress:
                            credentials.Url = new Uri("http://localhost:62763/");
                            break;
                        case GlueEnvironment.Development:
                            credentials.Url = new Uri("https://dev.service.example/api");
                            break;
                    }
                    break;
                case GlueEnvironment.DevelopmentMain:
                    credentials.ApiKey = DecodeArray(Encoding.ASCII.GetBytes("<DEV_MAIN_API_KEY>"));
                    credentials.ApiSecret = DecodeArray(Encoding.ASCII.GetBytes("<DEV_MAIN_API_SECRET>"));
                    credentials.Url = new Uri("https://main-dev.service.example/api");
                    break;
                case GlueEnvironment.Staging:
                    credentials.ApiKey = DecodeArray(Encoding.ASCII.GetBytes("<STAGING_API_KEY>"));
                    credentials.ApiSecret = DecodeArray(Encoding.ASCII.GetBytes("<STAGING_API_SECRET>"));
                    credentials.Url = new Uri("https://staging.service.example/api");
                    break;
                case GlueEnvironment.Production:
                    credentials.ApiKey = DecodeArray(Encoding.ASCII.GetBytes("<PRODUCTION_API_KEY>"));
                    credentials.ApiSecret = DecodeArray(Encoding.ASCII.GetBytes("<PRODUCTION_API_SECRET>"));
                    credentials.Url = new Uri("https://service.example/api");
                    break;
                // Emea reuses the Production key and secret strings and differs only in its Url.
                case GlueEnvironment.Emea:
                    credentials.ApiKey = DecodeArray(Encoding.ASCII.GetBytes("<PRODUCTION_API_KEY>"));
                    credentials.ApiSecret = DecodeArray(Encoding.ASCII.GetBytes("<PRODUCTION_API_SECRET>"));
                    credentials.Url = new Uri("https://eu.service.example/api");
                    break;
                // Any other enum value, including a number cast to the enum that no case lists,
                // ends here and no credentials are returned.
                default:
                    throw new InvalidOperationException(Resources.ERROR_INTERNAL_ERROR);
            }

            return credentials;
        }

        /// <summary>
        /// Turns the bytes back into a string with ASCII, so for the ASCII literals above the
        /// result equals the literal; any non-ASCII character would already have become '?' in
        /// GetBytes. Any exception, such as one from a null array, yields an empty string instead
        /// of propagating.
        /// </summary>
        public string DecodeArray(byte[] aArray)
        {
            try
            {
                return Encoding.ASCII.GetString(aArray);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
