/*
 * Reads clash data for a merged model. The clash sets come back as a deserialized list, while the
 * clashes of one set are handed back as a raw stream for the caller to parse.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    public static class ClashExtensions
	{
        public static async Task<IList<clash_sets_response>> v3_clash_sets(this IGlueClient glueClient, Guid modelId)
        {
			return (await glueClient.Get<IList<clash_sets_response>>("merged_models/" + modelId.ToString() + "/clash_sets", ClientRequestFlags.UseSession, null).ConfigureAwait(false)).Payload;
		}

		public static async Task<System.IO.Stream> v3_clashes(this IGlueClient glueClient, Guid modelId, Guid clashSetId)
		{
			// The response object is not disposed here, and the returned stream is left for the
			// caller to read and close.
			return await (await glueClient.Get("merged_models/" + modelId.ToString() + "/clash_sets/" + clashSetId.ToString() + "/clashes", ClientRequestFlags.UseSession, null).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
		}
    }
}
