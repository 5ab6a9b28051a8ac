using Autodesk.Bim360.Entities.Internals;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;

namespace Autodesk.Bim360.Entities.Viewer.V1
{
	/// <summary>
	/// Viewer-side model reference. Only Media is required; units and transform may be omitted.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ModelInstance : ModelInstanceShared, IVersionedEntity
	{
		private const string MEDIA = "Media";
		private const string TYPE = "ModelInstance";

		/// <summary>
		/// The version of the shared viewer models.
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version
		{
			// Fixed at 1; the getter has no setter, so a value read from JSON is not stored.
			get { return 1; }
		}

		[JsonProperty("Type", Required = Required.Always)]
		public string Type
		{
			get { return TYPE; }
		}

		/// <summary>
		/// Override to the geometries's units
		/// </summary>
		[JsonConverter(typeof(UnitTypeConverter))]
		[JsonProperty(UNITS, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public UnitType? Units { get; set; }

		/// <summary>
		/// Location where the model can be found.
		/// </summary>
		[JsonProperty(MEDIA, Required = Required.Always)]
		public String Media { get; set; }

		/// <summary>
		/// Each call returns a new instance with a fresh InstanceId. Only Rotation is set on the
		/// transform.
		/// </summary>
		public static ModelInstance Example
		{
			get
			{
				var vmi =
					new ModelInstance()
					{
						Media = "blah",
						InstanceId = Guid.NewGuid(),
						Transform = new Transform3D()
						{
							Rotation = new Rotation3D()
							{
								X = 1,
								Y = 2,
								Z = 3
							}
						},
						//override the model's units.
						Units = UnitType.Centimeter,
					};
				// Units is set, so the UNITS key is written through UnitTypeConverter as a name
				// such as "Centimeter".
				return vmi;
			}
		}
	}
}
