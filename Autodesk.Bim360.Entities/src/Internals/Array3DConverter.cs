/*
 * Maps any Array3D subtype to and from a bare JSON array of three numbers, so [1,2,3] reads as
 * X=1, Y=2, Z=3 and writes back the same way.
 */
using Autodesk.Bim360.Entities.Viewer;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Bim360.Entities.Internals
{
	public class Array3DConverter<DerivedType> : JsonConverter where DerivedType : Array3D, new()
	{
		[ExcludeFromCodeCoverage]
		public override bool CanConvert(Type objectType)
		{
			Type tObj = typeof(Array3D);
			return (objectType == tObj);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// An array with fewer than three numbers throws when it is indexed, and any numbers
			// after the third are ignored.
			var angles = serializer.Deserialize<double[]>(reader);
			var ret = new DerivedType();
			ret.X = angles[0];
			ret.Y = angles[1];
			ret.Z = angles[2];
			return ret;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			DerivedType rot = (DerivedType)value;
			var angles = new double[3];
			angles[0] = rot.X;
			angles[1] = rot.Y;
			angles[2] = rot.Z;
			serializer.Serialize(writer, angles);
		}
	}
}
