/*
 * Stores a ResourceName as a JSON string. Reading parses the string with ResourceName.FromString
 * and writing emits value.ToString(), so the two must round-trip for a value to survive.
 */
using Autodesk.ABus;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Bim360.Entities.Internals
{
	public class ResourceNameConverter : JsonConverter
	{
		[ExcludeFromCodeCoverage]
		public override bool CanConvert(Type objectType)
		{

			return (objectType == typeof(ResourceName));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var typeval = serializer.Deserialize<String>(reader);
			return ResourceName.FromString(typeval);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value.ToString());
		}
	}
}
