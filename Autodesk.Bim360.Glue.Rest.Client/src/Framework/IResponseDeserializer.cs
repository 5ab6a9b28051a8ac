using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a class that deserializes response should implement.
    /// </summary>
    public interface IResponseDeserializer
    {
        /// <summary>
        /// Deserializes the text contained within a <see cref="TextReader"/> into an object of type T.
        /// </summary>
        /// <typeparam name="T">The type of the processed object.</typeparam>
        /// <param name="reader">A <see cref="TextReader"/> containing the response text.</param>
        /// <returns>An initialized instance of <see cref="T"/>.</returns>
        T Deserialize<T>(TextReader reader);

        /// <summary>
        /// Deserializes the text contained within a <see cref="Stream"/> into an object of type T.
        /// </summary>
        /// <typeparam name="T">The type of the processed object.</typeparam>
        /// <param name="stream">A <see cref="Stream"/> containing the response text.</param>
        /// <returns>An initialized instance of <see cref="T"/>.</returns>
        T Deserialize<T>(Stream stream);

        /// <summary>
        /// Deserializes the text contained within a json.
        /// </summary>
        /// <typeparam name="T">The type of the processed object.</typeparam>
        /// <param name="json">A string containing the JSON text.</param>
        /// <returns>An initialized instance of <see cref="T"/>.</returns>
        T Deserialize<T>(string json);

        /// <summary>
        /// Deserializes the text contained within a <see cref="Stream"/> into a list of <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the processed object.</typeparam>
        /// <param name="stream">A <see cref="Stream"/> containing the JSON text.</param>
        /// <returns>An initialized instance of <see cref="List{T}"/>.</returns>
        IEnumerable<T> DeserializeList<T>(Stream stream) where T : class;
    }
}
