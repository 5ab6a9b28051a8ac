namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    using Autodesk.Bim360.Glue.Entities;
    using Framework;
    using Hints;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
	/// Companies V2 endpoint extensions
    /// </summary>
    public static class CompaniesV2Extensions
    {
        /// <summary>
        /// Gets a list of companies associates with user
        /// </summary>
        /// <param name="glueClient"></param>
        /// <param name="login_name"></param>
        /// <param name="autodesk_id"></param>
        /// <returns></returns>
        public static async Task<user_company_list> user_companies(this IGlueClient glueClient, string login_name = "", string autodesk_id = "")
        {
            // Both names are always sent, even when left empty, so the server receives empty
            // values rather than absent parameters.
            var parameters = new List<Parameter>
            {
                new Parameter("login_name", login_name),
                new Parameter("autodesk_id", autodesk_id)
            };
            return (await glueClient.Get<user_company_list>("user/v1/companies", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
        }
    }
}
