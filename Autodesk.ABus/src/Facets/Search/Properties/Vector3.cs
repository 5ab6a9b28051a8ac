using Autodesk.Ef.ABus;
using Newtonsoft.Json.Linq;
using System;

namespace Autodesk.ABus.Facets.Search.Properties
{
    /// <summary>
    /// A simple storage class containing 3 doubles for x, y and z values.
    /// This is a helper class for 2 specific ABus Property Types: geo-location and position (sometimes designated as _p )    The
    /// geolocation is presented in decimal latitude and longitude in a projection that is defined by a Coordinate system and a set of transformation methods. Note that both sides of the transformation must be defined for the geolocation to be correctly interpretted.    The position is presented as a triple of x,y,z where the units must be stated.
    /// </summary>
    public class Vector3 : IEquatable<Vector3>
    {
        private const string X_KEY = "x";
        private const string Y_KEY = "y";
        private const string Z_KEY = "z";

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public Vector3(double x, double y, double z)
        {
            // The JObject must exist before the setters run, because X, Y and Z write straight
            // into it.
            JsonObject = new JObject();
            X = x;
            Y = y;
            Z = z;
        }

        internal Vector3(JObject array)
        {
            // Deep clone, so later changes to the caller's JSON do not alter this vector, and the
            // other way round.
            JsonObject = (JObject)array.DeepClone();
        }

        internal JObject JsonObject { get; private set; }

        /// <summary>
        /// Treats x,y,z as an array.
        /// </summary>
        /// <returns></returns>
        public double[] ToArray()
        {
            return new double[] { X, Y, Z };
        }

        /// <summary>
        /// Parses the specified s as a JSON string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static Vector3 Parse(String s)
        {
            // Throws JsonReaderException on malformed text; keys other than x, y and z are kept
            // and take part in Equals.
            return new Vector3(JObject.Parse(s));
        }

        /// <summary>
        /// Converts the contained JSON data into a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Compact one-line JSON, for example {"x":1.0,"y":2.0,"z":3.0}.
            return JsonObject.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Vector3 other)
        {
            // Compares the whole JSON, so a missing "z" and an explicit "z":0 are not equal even
            // though Z reads 0 for both.
            return other != null && JToken.DeepEquals(JsonObject, other.JsonObject);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            Vector3 m = obj as Vector3;
            return m != null && Equals(m);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing uses the read values, so equal vectors always share a hash. XOR makes
            // permutations collide: (1,2,3) and (3,2,1) get the same hash.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        public double X
        {
            get { return GetProperty(X_KEY); }
            set { SetProperty(X_KEY, value); }
        }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        public double Y
        {
            get { return GetProperty(Y_KEY); }
            set { SetProperty(Y_KEY, value); }
        }

        /// <summary>
        /// Gets or sets the z.
        /// </summary>
        /// <value>
        /// The z.
        /// </value>
        public double Z
        {
            get
            {
                return GetProperty(Z_KEY);
            }
            set
            {
                SetProperty(Z_KEY, value);
            }
        }

        /// <summary>
        /// Gets the property from the inner JSON Model
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        private double GetProperty(string key)
        {
            JToken result;
            // A missing key reads as 0, so a partial object such as {"x":1} behaves as (1,0,0).
            if (JsonObject.TryGetValue(key, out result))
            {
                // Throws if the stored token cannot be converted to a double.
                return result.Value<double>();
            }
            return 0;
        }

        /// <summary>
        /// Sets a property in the JSON Model
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        private void SetProperty(string key, double value)
        {
            // Replaces any existing token under the key.
            JsonObject[key] = new JValue(value);
        }
    }
}
