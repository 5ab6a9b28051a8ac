using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// A class to hold one of more Longs in PropertyDB value format. 
    /// </summary>
    public class LongProperty : IndexableProperty<Int64>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LongProperty"/> class.
        /// </summary>
        /// <param name="propertyContext">The property context.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The values.</param>
        public LongProperty(string propertyContext, string name, IEnumerable<Int64> value)
            : base(propertyContext, name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LongProperty"/> class.
        /// </summary>
        /// <param name="jsonObject">The json object.</param>
        public LongProperty(JObject jsonObject)
            : base(jsonObject)
        {
        }

        /// <summary>
        /// Arrays the instance to json token.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns></returns>
        protected override JToken ArrayInstanceToJsonToken(Int64 val)
        {
            // The boxed long is written as a JSON integer, so it keeps full 64-bit precision
            // rather than passing through a double.
            return new JValue(val);
        }

        /// <summary>
        /// Arrays the instance from json token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        protected override Int64 ArrayInstanceFromJsonToken(JToken token)
        {
            // Value<Int64> converts the token, so a JSON string or float that holds a whole number
            // also reads back; a fractional or out-of-range value throws.
            return token.Value<Int64>();
        }

        /// <summary>
        /// Froms the j son string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static LongProperty FromJSonString(String s)
        {
            // Typed entry point so callers need not name the generic type argument of
            // FromJsonString.
            return FromJsonString<LongProperty>(s);
        }
    }
}
