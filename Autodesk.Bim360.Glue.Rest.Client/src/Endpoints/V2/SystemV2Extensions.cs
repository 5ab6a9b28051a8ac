/*
 * Queries the V2 system health endpoint for its status, adding detailed=1 only when a detailed
 * report is wanted.
 */
namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    using Autodesk.Bim360.Glue.Entities;
    using Framework;
    using System.Collections.Generic;
    using System.Threading.Tasks;

	/// <summary>
	/// System V2 endpoint extensions
	/// </summary>
	public static class SystemV2Extensions
    {
        /// <summary>
        /// Retrieves system's health
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="detailed"></param>
        /// <returns></returns>
        public static async Task<system_health_response_v1> v2_system_health(this IGlueClient glueClient, bool detailed = false)
        {
            var parameters = new List<Parameter>();
            if (detailed)
            {
                parameters.Add(new Parameter("detailed", "1"));
            }
            // Unlike the other V2 calls, this one sends only IsV2, without UseSession, and passes
            // null hints; the parameter array is empty when detailed is false.
            return (await glueClient.Get<system_health_response_v1>("system/v1/health", ClientRequestFlags.IsV2, null, parameters.ToArray()).ConfigureAwait(false)).Payload;
        }
    }
}
