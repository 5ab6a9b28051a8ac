/*
 * Reads JSON into objects with one Json.NET serializer using default settings. The stream and
 * string overloads wrap their input in a reader and call the TextReader overload. Lists are handed
 * to JsonDeserializeReader over the stream.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ResponseDeserializer : IResponseDeserializer
    {
        private readonly JsonSerializer serializer;

        public ResponseDeserializer()
        {
            serializer = JsonSerializer.Create();
        }

        public T Deserialize<T>(TextReader reader)
        {
            return serializer.Deserialize<T>(new JsonTextReader(reader));
        }

        public T Deserialize<T>(Stream stream)
        {
            // StreamReader defaults to UTF-8 with byte-order-mark detection.
            return Deserialize<T>(new StreamReader(stream));
        }

        public T Deserialize<T>(string json)
        {
            return Deserialize<T>(new StringReader(json));
        }

        public IEnumerable<T> DeserializeList<T>(Stream stream) where T : class
        {
            return new JsonDeserializeReader<T>(stream);
        }
    }
}
