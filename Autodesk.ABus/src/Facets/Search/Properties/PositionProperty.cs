using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// Holds one or more pure spartial position values in PropertyDB value format.
    /// 3 Dimensional spartial position values can represent a real physical location within some given unit system.
    /// This is not the same thing as a geo location.
    /// </summary>
    public class PositionProperty : IndexableProperty<Vector3>
    {
        /// <summary>
        /// JSON key of the unit system, stored beside the values on the same property object.
        /// </summary>
        private const string UNITS = "units";

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionProperty" /> class.
        /// </summary>
        /// <param name="propertyContext">The property context.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The values.</param>
        /// <param name="units">The unit system.</param>
        public PositionProperty(string propertyContext, string name, IEnumerable<Vector3> value, String units)
            : base(propertyContext, name, value)
        {
            // Units is stored as given, with no default; a null here means no unit system is
            // recorded.
            Units = units;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionProperty" /> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        public PositionProperty(JObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Arrays the value to json token.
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
            // Throws InvalidCastException if an array element is not a JSON object; the Vector3
            // constructor deep-clones it, so later edits to the vector do not touch this JSON.
            return new Vector3((JObject)token);
        }

        /// <summary>
        /// Froms the json string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static PositionProperty FromJSonString(String s)
        {
            // Typed entry point so callers need not name the generic type argument of
            // FromJsonString.
            return FromJsonString<PositionProperty>(s);
        }

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public String Units
        {
            // Returns null when the JSON has no units key, for example when it was read from JSON
            // without one.
            get { return GetProperty<string>(UNITS); }
            set { SetProperty(UNITS, value); }
        }
    }
}
