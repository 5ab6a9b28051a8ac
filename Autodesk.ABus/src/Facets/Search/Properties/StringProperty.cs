using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// Holds a pure string attribute in PropertyDB value format.
    /// </summary>
    public class StringProperty : IndexableProperty<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringProperty"/> class.
        /// </summary>
        /// <param name="propertyContext">The property context.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The values.</param>
        public StringProperty(string propertyContext, string name, IEnumerable<String> value)
            : base(propertyContext, name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringProperty"/> class.
        /// </summary>
        /// <param name="jsonObject">The json object.</param>
        public StringProperty(JObject jsonObject)
            : base(jsonObject)
        {
        }

        /// <summary>
        /// Arrays the instance to json token.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns></returns>
        protected override JToken ArrayInstanceToJsonToken(string val)
        {
            // A null string becomes a JSON null entry in the array rather than being dropped.
            return new JValue(val);
        }

        /// <summary>
        /// Arrays the instance from json token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        protected override string ArrayInstanceFromJsonToken(JToken token)
        {
            // A JSON null element reads back as a null string.
            return token.Value<string>();
        }

        /// <summary>
        /// Froms the json string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static StringProperty FromJSonString(String s)
        {
            // Typed entry point so callers need not name the generic type argument of
            // FromJsonString.
            return FromJsonString<StringProperty>(s);
        }
    }
}
