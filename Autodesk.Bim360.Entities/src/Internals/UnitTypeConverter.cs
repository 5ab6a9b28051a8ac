/*
 * Converts UnitType values to JSON as their enum name, and reads them back from either a name or a
 * whole number.
 */
using Autodesk.Bim360.Entities.Viewer;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace Autodesk.Bim360.Entities.Internals
{
	public class UnitTypeConverter : JsonConverter
	{
		[ExcludeFromCodeCoverage]
		public override bool CanConvert(Type objectType)
		{
			return (objectType == typeof(UnitType?));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			UnitType UnitTypeValue;
			// Json.NET reports a JSON integer as a long, so both forms are turned into text and
			// parsed without regard to case: "meter" and "METER" both give UnitType.Meter. A JSON
			// null or any other token throws JsonSerializationException.
			Object val = reader.Value;
			String string_val = null;
			if (val is string)
				string_val = (string)val;
			else if (val is long)
				string_val = ((long)val).ToString(System.Globalization.CultureInfo.InvariantCulture);

			if (null != string_val && Enum.TryParse(string_val, true, out UnitTypeValue))
				return UnitTypeValue;
			throw new JsonSerializationException(string.Format("Unknown UnitType value {0}", val));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			UnitType? ut = (UnitType?)value;
			var str = Enum.GetName(typeof(UnitType), ut.Value);
			serializer.Serialize(writer, str);
		}
	}
}
