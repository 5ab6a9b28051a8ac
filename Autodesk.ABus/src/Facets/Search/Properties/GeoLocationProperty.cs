using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// Holds one or more geo location values in PropertyDB value format.
    /// The values are in a latitude/longitude/altitude format, and are accompanied by a meta-data string to describe the basis of the coordinate system used in the latitude and longitude
    /// calculations.
    /// Note that the coordinate system is given by a meta-data string drawn from the list of WKTs that are known to the server.
    /// It is up to the user to ensure they are using the coordinate system they intend.
    /// This default is lat-lon-meters, which results in the coordinates being emitted as-is.
    /// </summary>
    public class GeoLocationProperty : IndexableProperty<Vector3>
    {
        /// <summary>
        /// JSON key of the coordinate system name, stored beside the values on the same property
        /// object.
        /// </summary>
        private const string CS_NAME = "coordinateSystemName";

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLocationProperty" /> class.
        /// </summary>
        /// <param name="propertyContext">The property context.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The values.</param>
        /// <param name="csname">The csname.</param>
        public GeoLocationProperty(string propertyContext, string name, IEnumerable<Vector3> value, String csname)
            : base(propertyContext, name, value)
        {
            // Null or empty falls back to "lat-lon-meters", so a property built here always
            // carries a coordinate system; whitespace is kept as given.
            CoordinateSystem = String.IsNullOrEmpty(csname) ? "lat-lon-meters" : csname;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLocationProperty" /> class.
        /// </summary>
        /// <param name="jsonObject">The json object.</param>
        public GeoLocationProperty(JObject jsonObject)
            : base(jsonObject)
        {
        }

        /// <summary>
        /// Arrays the instance to json token.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns></returns>
        protected override JToken ArrayInstanceToJsonToken(Vector3 val)
        {
            // Returns the vector's own inner JObject, not a copy, so the array shares that object
            // with the Vector3.
            return val.JsonObject;
        }

        /// <summary>
        /// Arrays the instance from json token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        protected override Vector3 ArrayInstanceFromJsonToken(JToken token)
        {
            // Throws InvalidCastException if an element is not a JSON object; the vector holds a
            // deep clone of it.
            return new Vector3((JObject)token);
        }

        /// <summary>
        /// Froms the json string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static GeoLocationProperty FromJSonString(String s)
        {
            // Typed entry point so callers need not name the generic type argument of
            // FromJsonString.
            return FromJsonString<GeoLocationProperty>(s);
        }

        /// <summary>
        /// Gets or sets the coordinate system.
        /// </summary>
        /// <value>
        /// The coordinate system.
        /// </value>
        public String CoordinateSystem
        {
            // The JSON constructor applies no default, so this can be null for data read without
            // the key.
            get { return GetProperty<string>(CS_NAME); }
            set { SetProperty(CS_NAME, value); }
        }
    }
}
