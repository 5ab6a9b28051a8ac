/*
 * Fetches the field properties of one version of a model and returns the deserialized list. Both
 * ids go into the path, and any hints are passed through unchanged with the session flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Support.Enum;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    public static class FieldExtensions
    {
        public static async Task<IList<field_properties_response>> v3_get_field_properties(this IGlueClient glueClient, Guid modelId, Guid modelVersionId, RequestHints hints = null)
        {
            // For example, this builds field/{modelId}/properties/{modelVersionId} from the GUIDs'
            // default string form.
            var path = "field/" + modelId.ToString() + "/properties/" + modelVersionId.ToString();

            return (await glueClient.Get<IList<field_properties_response>>(path, ClientRequestFlags.UseSession, hints).ConfigureAwait(false)).Payload;
        }
    }
}
