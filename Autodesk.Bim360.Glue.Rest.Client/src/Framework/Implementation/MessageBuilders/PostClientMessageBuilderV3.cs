using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
	/// <summary>
	/// This builds POST messages for the HttpRequestMessage class. If you don't want to use it, build your own :)
	/// </summary>
	public class PostClientMessageBuilderV3 : GetClientMessageBuilderV3
	{
		public PostClientMessageBuilderV3(IClientCredentials glueClientCredentials, IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri)
			: base(glueClientCredentials, requestSignatureGenerator, baseUri)
		{
		}

		/// <summary>
		/// Starts from the request the GET builder produces, then only switches the method and
		/// attaches the payload, so signing, headers and URI stay the same as for GET.
		/// </summary>
		protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
		{
			HttpRequestMessage request = base.BuildRequest(session, clientRequest);

			request.Method = HttpMethod.Post;
			// The caller's payload content is used as is, and a null payload leaves the POST with
			// no body.
			request.Content = clientRequest.Payload;

			return request;
		}
	}
}
