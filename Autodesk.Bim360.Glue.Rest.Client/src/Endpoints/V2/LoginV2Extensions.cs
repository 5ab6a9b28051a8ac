/*
 * Wraps the V2 user and security endpoints of the Glue REST service as extension methods on
 * IGlueClient. Each method builds a parameter list, sends it through Get or PostForm with the IsV2
 * flag, and returns only the response Payload. security_login is the only method that changes
 * client state: it stores the returned token and account in CurrentSession. user_info,
 * security_logout and security_generate_offline_token also set UseSession, while login and
 * authenticate do not.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Autodesk.Bim360.Http;
using Newtonsoft.Json;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    public static class LoginV2Extensions
    {
        public static async Task<user_info_response_v1> user_info(this IGlueClient glueClient, string companyId, string user_id = "", string login_name = "")
        {
            // Both user_id and login_name are always sent, as empty strings when the caller gives
            // neither.
            return ((await glueClient.Get<user_info_response_v1>(
                path: @"user/v1/info",
                flags: ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession,
                hints: new RequestHints() { },
                parameters: new Parameter[] {
                    new Parameter("user_id", user_id),
                    new Parameter("login_name", login_name),
                }
            ).ConfigureAwait(false))).Payload;
        }

        public static async Task<security_login_response_v1> security_login(this IGlueClient glueClient, string companyId, string login_name, string password)
        {
            // Only IsV2 is set here, with no UseSession flag.
            var response = await glueClient.PostForm<security_login_response_v1>(
                path: @"security/v1/login",
                flags: ClientRequestFlags.IsV2,
                hints: new RequestHints() { },
                parameters: new Parameter[] {
                    new Parameter("company_id", companyId),
                    new Parameter("login_name", login_name),
                    new Parameter("password", password),
                }
            ).ConfigureAwait(false);

            // Replaces any earlier session. Guid.Parse throws if account_id is null or not a GUID,
            // and CurrentSession then keeps its old value because the assignment never runs.
            glueClient.CurrentSession = new Session()
            {
                AuthToken = response.Payload.auth_token,
                AccountId = Guid.Parse(response.Payload.account_id),
                AccountHostName = response.Payload.account_hostname,
            };

            return response.Payload;
        }

        public static async Task<security_logout_response_v1> security_logout(this IGlueClient glueClient)
        {
            // Sends an empty form. CurrentSession is left as it is after the call.
            return ((await glueClient.PostForm<security_logout_response_v1>(
                path: @"security/v1/logout",
                flags: ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession,
                hints: new RequestHints() { },
                parameters: new Parameter[] { }
            ).ConfigureAwait(false))).Payload;
        }


        public static async Task<security_authenticate_response_v1> security_authenticate_by_signed_header(this IGlueClient glueClient, string signedHeader, string product = "", bool moreDetails = false, string companyId = null)
        {
            // more_details is sent as the string "1" or "0", so true gives "1". product defaults
            // to an empty string but is still sent.
            var parameters = new List<Parameter>
            {
                new Parameter("signed_header", signedHeader),
                new Parameter("product", product),
                new Parameter("more_details", moreDetails?"1" : "0"),
            };
            // company_id is added only when it is non-empty, so null and "" both leave it out of
            // the form.
            if (!string.IsNullOrEmpty(companyId))
            {
                parameters.Add(new Parameter("company_id", companyId));
            }

            // Unlike security_login, this does not store the result in CurrentSession.
            return ((await glueClient.PostForm<security_authenticate_response_v1>(
                path: @"security/v1/authenticate",
                flags: ClientRequestFlags.IsV2,
                hints: new RequestHints() { },
                parameters: parameters.ToArray()
            ).ConfigureAwait(false))).Payload;
        }

        public static async Task<security_generate_offline_token_response_v1> security_generate_offline_token(this IGlueClient glueClient, string requestId, string userEnvironment)
        {
            // request_id and user_environment are passed through unchanged as form fields.
            return ((await glueClient.PostForm<security_generate_offline_token_response_v1>(
                path: @"security/v1/generate_offline_token",
                flags: ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession,
                hints: new RequestHints() { },
                parameters: new Parameter[] {
                    new Parameter("request_id", requestId),
                    new Parameter("user_environment", userEnvironment)
                }
            ).ConfigureAwait(false))).Payload;
        }
    }
}
