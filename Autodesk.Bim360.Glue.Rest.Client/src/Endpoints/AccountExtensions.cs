/*
 * Extension methods on IGlueClient for account-level calls. One resolves an account id for a host
 * by sending the host as a request header and reading the id back from a response header. The
 * others list the session's projects, or count them from the X-Total-Count header of a HEAD
 * request without fetching the list.
 */
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Bim360.Support.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
	public static class AccountExtensions
	{
		public const string GLUE_ACCOUNT_HOST_HEADER = "X-Glue-Host";
		public const string GLUE_ACCOUNT_ID_HEADER = "X-Glue-Id";

		public static async Task<Guid?> v3_account_id_lookup(this IGlueClient glueClient, string host)
		{
			string path = "accounts";

			KeyValuePair<string, IEnumerable<string>> entry;
			// The host travels as a request header. The response is disposed as soon as the id
			// header entry has been copied out, so only that entry outlives the using block.
			using (var response = await glueClient.Get(path, ClientRequestFlags.None, null, Tuple.Create(GLUE_ACCOUNT_HOST_HEADER, host).AsEnumerable()).ConfigureAwait(false))
			{
				// The key match uses string.Equals, which is ordinal and case-sensitive.
				entry = response.Headers.FirstOrDefault(x => x.Key.Equals(GLUE_ACCOUNT_ID_HEADER));
			}

			// If no header matches, FirstOrDefault returns a default pair whose Value is null, so
			// a missing or empty header yields null instead of throwing.
			if (entry.Value == null || !entry.Value.Any())
			{
				return null;
			}

			// Only the first header value is read, and Guid.Parse throws FormatException if it is
			// not a valid GUID.
			return Guid.Parse(entry.Value.First());
		}

		public static async Task<IList<project_info>> v3_projects(this IGlueClient glueClient, RequestHints requestHints)
		{
			return (await glueClient.Get<IList<project_info>>("projects", ClientRequestFlags.UseSession, requestHints).ConfigureAwait(false)).Payload;
		}

		public static async Task<int> v3_projects_count(this IGlueClient glueClient, RequestHints requestHints)
		{
			// HEAD returns only headers. The total is the first X-Total-Count value, and
			// Int32.Parse throws on a non-numeric value.
			return Int32.Parse((await glueClient.Head("projects", ClientRequestFlags.UseSession, requestHints).ConfigureAwait(false)).Headers.GetValues(EndpointConstants.HeaderKeyTotalCount).First());
		}
	}
}
