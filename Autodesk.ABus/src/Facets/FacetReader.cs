/*
 * Reads a JSON array of facets, or a single facet object, from a stream or string one facet at a
 * time without loading the whole document. The class is its own enumerator. Each MoveNext pulls
 * tokens from a JsonTextReader until one complete object is built as a JObject, then passes it to
 * FacetFactory.CreateFacet to get its registered subclass. ReadObject, ReadObjectField and
 * ReadArrayValues recurse into each other for nested values. All of them share one reader
 * position, so each must leave the reader on the last token it consumed. Enumeration happens once
 * and cannot be restarted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    public class FacetReader : IEnumerable<Facet>, IEnumerator<Facet>
    {
        private readonly JsonReader jsonReader;
        /// <summary>
        /// The token the facet loop is currently on, carried over between MoveNext calls.
        /// </summary>
        private JsonToken token;

        private bool initialized;
        private bool isDisposed;

        public FacetReader(Stream stream)
        {
            jsonReader = new JsonTextReader(new StreamReader(stream));
        }

        public FacetReader(string json)
        {
            jsonReader = new JsonTextReader(new StringReader(json));
        }

        /// <summary>
        /// After this, ReadFacet returns null, so MoveNext reports false.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            jsonReader.Close();
        }

        private Facet ReadFacet()
        {
            // The first token is read lazily on the first MoveNext. Empty input disposes the
            // reader and ends the enumeration at once.
            if (!initialized)
            {
                initialized = true;
                if (!jsonReader.Read())
                {
                    Dispose();
                    return null;
                }

                token = jsonReader.TokenType;
            }

            while (true)
            {
                if (isDisposed)
                {
                    return null;
                }

                switch (token)
                {
                    // The end of the array, or the end of input after a lone top-level object,
                    // finishes the sequence.
                    case JsonToken.EndArray:
                    case JsonToken.None:
                        {
                            return null;
                        }
                    // Steps past the array's opening bracket, or past the end of the previous
                    // facet, to reach the next object.
                    case JsonToken.StartArray:
                    case JsonToken.EndObject:
                        {
                            jsonReader.Read();
                            token = jsonReader.TokenType;
                            break;
                        }
                    case JsonToken.StartObject:
                        {
                            // ReadObject leaves the reader on the facet's closing brace, so token
                            // becomes EndObject and the next call steps forward from there.
                            var ret = FacetFactory.CreateFacet(ReadObject());
                            token = jsonReader.TokenType;
                            return ret;
                        }
                    default:
                        {
                            throw new ABusException("Invalid position: " + jsonReader.TokenType);
                        }
                }
            }
        }

        private JObject ReadObject()
        {
            JObject items = null;

            // Must start on a StartObject token. It returns on the matching EndObject because
            // ReadObjectField consumes nested objects before this loop sees them.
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

                    case JsonToken.PropertyName:
                        {
                            ReadObjectField(items);
                            // ReadObjectField leaves the reader on the value's last token, so this
                            // Read moves to the next property name or the closing brace.
                            jsonReader.Read();
                            break;
                        }

                    case JsonToken.EndObject:
                        {
                            return items;
                        }

                    default:
                        {
                            throw new ABusException("Invalid position: " + jsonReader.TokenType);
                        }
                }
            }
        }

        private void ReadObjectField(JObject items)
        {
            // Called while the reader is on a PropertyName token; this Read moves onto the value.
            var key = (string)jsonReader.Value;
            jsonReader.Read();

            switch (jsonReader.TokenType)
            {
                case JsonToken.Null:
                    {
                        items.Add(key, null);
                        return;
                    }

                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.Date:
                    {
                        items.Add(key, new JValue(jsonReader.Value));
                        return;
                    }

                case JsonToken.StartObject:
                    {
                        var value = ReadObject();
                        items.Add(key, value);
                        return;
                    }

                case JsonToken.StartArray:
                    {
                        var value = new JArray();
                        ReadArrayValues(value);
                        items.Add(key, value);
                        return;
                    }

                // Any other token, such as a comment, throws an ABusException that names the token
                // type.
                default:
                    {
                        throw new ABusException("Invalid position: " + jsonReader.TokenType);
                    }
            }
        }

        /// <summary>
        /// Called while the reader is on a StartArray token; it reads forward by itself and returns
        /// on the matching EndArray. Unlike ToList in FacetExtensions, it keeps null entries.
        /// </summary>
        private void ReadArrayValues(JArray items)
        {
            while (true)
            {
                jsonReader.Read();

                switch (jsonReader.TokenType)
                {
                    case JsonToken.StartArray:
                        {
                            var value = new JArray();
                            ReadArrayValues(value);
                            items.Add(value);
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

                    case JsonToken.String:
                    case JsonToken.Boolean:
                    case JsonToken.Integer:
                    case JsonToken.Float:
                    case JsonToken.Date:
                        {
                            items.Add(new JValue(jsonReader.Value));
                            break;
                        }

                    case JsonToken.StartObject:
                        {

                            var value = ReadObject();
                            items.Add(value);
                            break;
                        }

                    default:
                        {
                            throw new ABusException("Invalid position: " + jsonReader.TokenType);
                        }
                }
            }
        }

        /// <summary>
        /// Returns this same instance, so a second foreach continues from where the first stopped
        /// instead of restarting.
        /// </summary>
        public IEnumerator<Facet> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Facet Current { get; private set; }

        object IEnumerator.Current => Current;

        public void Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null from ReadFacet marks the end, so Current is null after the last item.
        /// </summary>
        public bool MoveNext()
        {
            Current = ReadFacet();
            return Current != null;
        }
    }
}
