/*
 * Abstract base for model instances that supplies an optional instance id and an optional
 * transform, each dropped from the JSON when null. Subclasses reuse the UNITS key for their own
 * units members.
 */
using Newtonsoft.Json;
using System;

namespace Autodesk.Bim360.Entities.Internals
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class ModelInstanceShared
	{
		protected const String INSTANCEID = "InstanceId";
		protected const String UNITS = "Units";
		protected const String TRANSFORM = "Transform";

		[JsonProperty(INSTANCEID, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Guid? InstanceId { get; set; }

		/// <summary>
		/// display tranformation
		/// </summary>
		[JsonProperty(TRANSFORM, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Autodesk.Bim360.Entities.Viewer.V1.Transform3D Transform { get; set; }
	}
}
