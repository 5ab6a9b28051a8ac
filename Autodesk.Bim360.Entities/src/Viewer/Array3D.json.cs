/*
 * Defines a three-component double value and named subclasses for rotation, scale, translation,
 * direction and position. Each type is tied by its attribute to an Array3DConverter closed over
 * its own type, so its JSON form goes through that converter.
 */
namespace Autodesk.Bim360.Entities.Viewer
{
    using Autodesk.Bim360.Entities.Internals;
    using Newtonsoft.Json;

    [JsonConverter(typeof(Array3DConverter<Array3D>))]
    public class Array3D
    {
        public Array3D()
        {
            X = default(double);
            Y = default(double);
            Z = default(double);
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    [JsonConverter(typeof(Array3DConverter<Rotation3D>))]
    public class Rotation3D : Array3D
    {
        public Rotation3D()
        {
            X = default(double);
            Y = default(double);
            Z = default(double);
        }

        /// <summary>
        /// Array3D itself has no constructor that takes components, so only the subclasses can be
        /// built from x, y and z in one call.
        /// </summary>
        public Rotation3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    [JsonConverter(typeof(Array3DConverter<Scale3D>))]
    public class Scale3D : Array3D
    {
        /// <summary>
        /// Defaults to 1 on every axis, the scale that leaves size unchanged, while the other types
        /// default to 0; these assignments overwrite the zeros set by the implicit base constructor
        /// call.
        /// </summary>
        public Scale3D()
        {
            X = 1.0;
            Y = 1.0;
            Z = 1.0;
        }

        public Scale3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    [JsonConverter(typeof(Array3DConverter<Translation3D>))]
    public class Translation3D : Array3D
    {
        public Translation3D()
        {
            X = default(double);
            Y = default(double);
            Z = default(double);
        }

        public Translation3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    [JsonConverter(typeof(Array3DConverter<Direction3D>))]
    public class Direction3D : Array3D
    {
        public Direction3D()
        {
            X = default(double);
            Y = default(double);
            Z = default(double);
        }

        public Direction3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    [JsonConverter(typeof(Array3DConverter<Position3D>))]
    public class Position3D : Array3D
    {
        public Position3D()
        {
            X = default(double);
            Y = default(double);
            Z = default(double);
        }

        public Position3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
