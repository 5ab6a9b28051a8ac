/*
 * Holds the response header name that the count endpoints read totals from.
 */
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	public class EndpointConstants
	{
		public const string HeaderKeyTotalCount = "X-Total-Count";
	}
}
