using Autodesk.Bim360.Entities.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;

namespace Autodesk.Bim360.Entities.Glue.Internals
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class ModelInstanceBase : ModelInstanceShared
	{
		/// <summary>
		/// Required.Always on the nullable Guid properties means the key must be present. A JSON
		/// null still passes this check.
		/// </summary>
		private const String MODELID = "ModelId";
		private const String VERSIONID = "VersionId";

		protected const String MODELDESIGNGRAPH = "ModelDesignGraph";
		protected const String ABUSMODELDESIGNGRAPH = "ABusModelDesignGraph";
		protected const String TYPE = "GlueModelInstance";
		/// <summary>
		/// Written under the UNITS key for UnitsOverride, so it matches the key that
		/// ModelInstance.Units uses.
		/// </summary>
		protected const string HINT_UNITS = "HintUnits";

		/// <summary>
		/// Bim360model id
		/// </summary>
		[JsonProperty(MODELID, Required = Required.Always)]
		public Guid? ModelId { get; set; }

		/// <summary>
		/// Bim360 version id
		/// </summary>
		[JsonProperty(VERSIONID, Required = Required.Always)]
		public Guid? VersionId { get; set; }

		/// <summary>
		/// Override the model's units
		/// </summary>
		[JsonConverter(typeof(UnitTypeConverter))]
		[JsonProperty(UNITS, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public UnitType? UnitsOverride { get; set; }

		/// <summary>
		/// Initial guess as to the source model's unit type
		/// </summary>
		[JsonConverter(typeof(UnitTypeConverter))]
		[JsonProperty(HINT_UNITS, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public UnitType? HintUnits { get; set; }

		/// <summary>
		/// Create a viewer class
		/// </summary>
		/// <param name="media">Should it be a viewer, this is where the URN goes.</param>
		/// <returns>V1.ModelInstance</returns>
		public Viewer.V1.ModelInstance ToViewerV1(string media)
		{
			// The Transform reference is shared with the new object, not copied. HintUnits,
			// ModelId and VersionId are dropped.
			return new Viewer.V1.ModelInstance
			{
				InstanceId = this.InstanceId,
				Media = media,
				Transform = this.Transform,
				Units = this.UnitsOverride,
			};
		}
	}
}
