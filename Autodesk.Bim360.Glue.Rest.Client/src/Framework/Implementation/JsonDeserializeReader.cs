/*
 * Streams objects of type T out of JSON text one at a time, accepting either a single top-level
 * object or an array of objects. MoveNext calls ReadFacet, which copies the next object's tokens
 * into a JObject through ReadObject, ReadObjectField and ReadArrayValues and then deserializes
 * that JObject into T. The instance is its own enumerator, so every enumeration of it shares one
 * reader position, last token and disposed flag, and Reset is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autodesk.ABus;


namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class JsonDeserializeReader<T> : IEnumerable<T>, IEnumerator<T>
        where T : class
    {
        private readonly JsonReader jsonReader = null;
        private readonly JsonSerializer serializer = JsonSerializer.Create();

        private JsonToken token;
        private bool initialized;
        private bool isDisposed;

        /// <summary>
        /// The JsonTextReader takes over the stream; because Json.NET closes its input by default,
        /// Dispose also closes the StreamReader and the stream.
        /// </summary>
        public JsonDeserializeReader(Stream stream)
        {
            jsonReader = new JsonTextReader(new StreamReader(stream));
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.isDisposed = true;
            jsonReader.Close();
        }

        /// <summary>
        /// Returns the next object, or null at the end. For [{"a":1},{"a":2}], the first call reads
        /// StartArray, advances to StartObject and returns the first object with the token left on
        /// its EndObject. The second call advances from that EndObject to the next StartObject, and
        /// the third advances to EndArray and returns null.
        /// </summary>
        private T ReadFacet()
        {
            if (!this.initialized)
            {
                this.initialized = true;
                // Empty input has no first token, so the reader is disposed at once and
                // enumeration yields nothing.
                if (!this.jsonReader.Read())
                {
                    Dispose();
                    return null;
                }

                token = jsonReader.TokenType;
            }

            while (true)
            {
                if (this.isDisposed)
                {
                    return null;
                }

                switch (this.token)
                {
                    case JsonToken.None: return null;
                    case JsonToken.EndArray: return null;

                    case JsonToken.StartObject:
                        {
                            var propertyBag = ReadObject();
                            // ReadObject stops on the object's EndObject, which is saved here so
                            // the next call steps past it.
                            this.token = jsonReader.TokenType;
                            return serializer.Deserialize<T>(new JTokenReader(propertyBag));
                        }
                    case JsonToken.StartArray:
                    case JsonToken.EndObject:
                        {
                            jsonReader.Read();
                            token = jsonReader.TokenType;
                            break;
                        }
                    // Any other token between objects, such as a bare value inside the top-level
                    // array, throws.
                    default:
                        throw new ABusException("Invalid position: " + jsonReader.TokenType);
                }
            }
        }


        /// <summary>
        /// Must be entered with the reader on StartObject, which creates the JObject. It reads each
        /// property up to the matching EndObject and leaves the reader there, so callers have to
        /// advance past it themselves.
        /// </summary>
        private JObject ReadObject()
        {
            JObject items = null;

            while (true)
            {
                switch (jsonReader.TokenType)
                {
                    case JsonToken.StartObject:
                        {
                            items = new JObject();
                            jsonReader.Read();
                            break;
                        }
                    case JsonToken.EndObject:
                        {
                            return items;
                        }
                    case JsonToken.PropertyName:
                        {
                            this.ReadObjectField(items);
                            jsonReader.Read();
                            break;
                        }
                    default:
                        throw new ABusException("Invalid position: " + jsonReader.TokenType);
                }
            }
        }

        /// <summary>
        /// Reads one property's value into items. Nested objects and arrays are consumed by
        /// ReadObject or ReadArrayValues, which leave the reader on their closing token, so the
        /// Read after this call in ReadObject moves on to the next property or EndObject.
        /// JObject.Add throws if the property name already exists in the object.
        /// </summary>
        private void ReadObjectField(JObject items)
        {
            var fieldName = (string)jsonReader.Value;
            jsonReader.Read();

            switch (jsonReader.TokenType)
            {
                case JsonToken.Null:
                    {
                        items.Add(fieldName, null);
                        break;
                    }
                case JsonToken.Boolean:
                case JsonToken.Float:
                case JsonToken.Date:
                case JsonToken.Integer:
                case JsonToken.String:
                    {
                        items.Add(fieldName, new JValue(jsonReader.Value));
                        break;
                    }
                case JsonToken.StartObject:
                    {
                        var subObject = ReadObject();
                        items.Add(fieldName, subObject);
                        break;
                    }
                case JsonToken.StartArray:
                    {
                        var subArray = new JArray();
                        ReadArrayValues(subArray);
                        items.Add(fieldName, subArray);
                        break;
                    }
                default:
                    throw new ABusException("Invalid position: " + jsonReader.TokenType);
            }
        }

        private void ReadArrayValues(JArray items)
        {
            while (true)
            {
                // Each pass reads first, because on entry the reader is still on StartArray, and
                // after a nested value it sits on that value's closing token.
                jsonReader.Read();

                switch (jsonReader.TokenType)
                {
                    case JsonToken.StartArray:
                        {
                            var subArray = new JArray();
                            ReadArrayValues(subArray);
                            items.Add(subArray);
                            break;
                        }
                    case JsonToken.EndArray:
                        {
                            return;
                        }
                    case JsonToken.Null:
                        {
                            items.Add(null);
                            break;
                        }
                    case JsonToken.Boolean:
                    case JsonToken.Float:
                    case JsonToken.Date:
                    case JsonToken.Integer:
                    case JsonToken.String:
                        {
                            items.Add(new JValue(jsonReader.Value));
                            break;
                        }
                    case JsonToken.StartObject:
                        {
                            items.Add(this.ReadObject());
                            break;
                        }
                    default:
                        throw new ABusException("Invalid position: " + jsonReader.TokenType);
                }
            }

        }

        #endregion


        #region IEnumerator<T> Members

        public T Current { get; private set; }
        object IEnumerator.Current { get { return this.Current; } }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// A null from ReadFacet ends enumeration, so the end of input and empty input both report
        /// false.
        /// </summary>
        public bool MoveNext()
        {
            this.Current = this.ReadFacet();
            return this.Current != null;
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns this instance, so once a foreach has disposed it at the end, any later
        /// enumeration has nothing to read.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        #endregion


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
