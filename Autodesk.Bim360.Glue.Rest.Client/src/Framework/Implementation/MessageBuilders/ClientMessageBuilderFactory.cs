/*
 * Picks the message builder for a request from its version flag and HTTP method, and gives each
 * builder the same credentials, signature generator and base URI. With IsV2 set, only GET, form
 * POST (PassParametersInRequestBody) and HEAD are supported. Otherwise the V3 builders cover GET,
 * body POST, DELETE, HEAD, PUT and the PATCH method from ClientConstants. Any other combination
 * throws InvalidOperationException, naming the method and the version.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class ClientMessageBuilderFactory : IClientMessageBuilderFactory
    {
        /// <summary>
        /// Passed to every builder this factory creates; the factory holds no other state.
        /// </summary>
        private readonly IRequestSignatureGenerator requestSignatureGenerator;

        public ClientMessageBuilderFactory(IRequestSignatureGenerator requestSignatureGenerator)
        {
            this.requestSignatureGenerator = requestSignatureGenerator;
        }

        public IClientMessageBuilder Create(Uri baseUri, IClientCredentials glueClientCredentials, HttpMethod httpMethod, ClientRequestFlags flags)
        {
            // The IsV2 flag alone selects the version; a request without it is treated as V3.
            if (flags.HasFlag(ClientRequestFlags.IsV2))
            {
                if (HttpMethod.Get == httpMethod)
                {
                    return new GetClientMessageBuilderV2(glueClientCredentials, requestSignatureGenerator, baseUri);
                }
                
                // Familiar post where the post parameters are passed and not the body content
                if (HttpMethod.Post == httpMethod && flags.HasFlag(ClientRequestFlags.PassParametersInRequestBody))
                {
                    return new PostFormClientMessageBuilderV2(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                if (HttpMethod.Head == httpMethod)
                {
                    return new HeadClientMessageBuilderV2(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                // A V2 POST without PassParametersInRequestBody ends here, as does any V2 DELETE,
                // PUT or PATCH.
                throw new InvalidOperationException(string.Concat("Unknown HttpMethod: ", httpMethod, " in API version V2"));
            }
            else
            {
                if (HttpMethod.Get == httpMethod)
                {
                    return new GetClientMessageBuilderV3(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                // Form post is no longer accepted for V3
                if (HttpMethod.Post == httpMethod)
                {
                    // Checked before any builder is made, so a V3 request carrying this flag never
                    // reaches PostClientMessageBuilderV3.
                    if (flags.HasFlag(ClientRequestFlags.PassParametersInRequestBody))
                    {
                        throw new InvalidOperationException(string.Concat("Unknown HttpMethod: ", httpMethod, " in API version V3"));
                    }

                    return new PostClientMessageBuilderV3(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                if (HttpMethod.Delete == httpMethod)
                {
                    return new DeleteClientMessageBuilder(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                if (HttpMethod.Head == httpMethod)
                {
                    return new HeadClientMessageBuilderV3(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                if (HttpMethod.Put == httpMethod)
                {
                    return new PutClientMessageBuilderV3(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                // PATCH has no static HttpMethod property, so the method is compared with the
                // shared ClientConstants.Patch instance. HttpMethod equality compares the method
                // names.
                if (ClientConstants.Patch == httpMethod)
                {
                    return new PatchClientMessageBuilderV3(glueClientCredentials, requestSignatureGenerator, baseUri);
                }

                throw new InvalidOperationException(string.Concat("Unknown HttpMethod: ", httpMethod, " in API version V3"));
            }
        }
    }
}
