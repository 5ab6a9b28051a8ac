/*
 * Pairs a glue model instance with an ABus design graph for JSON. Ids, units and the transform
 * come from ModelInstanceBase and ModelInstanceShared, and ToViewerV1 is inherited from
 * ModelInstanceBase. This class fixes Version at 1 and Type to the glue instance tag, and adds the
 * graph under the ABusModelDesignGraph key rather than under its property name.
 */
using System;
using Autodesk.Bim360.Entities.ABus.V1;
using Autodesk.Bim360.Entities.Glue.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;

namespace Autodesk.Bim360.Entities.Glue.V1
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ABusModelInstance : ModelInstanceBase, IVersionedEntity
	{
		/// <summary>
		/// The property has only a getter, so every instance reports 1 whatever value a parsed
		/// document held.
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version
		{
			get { return 1; }
		}

		[JsonProperty("Type", Required = Required.Always)]
		public string Type
		{
			get { return TYPE; }
		}

		/// <summary>
		/// design graph contents
		/// </summary>
		[JsonProperty(ABUSMODELDESIGNGRAPH, Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
		public Autodesk.Bim360.Entities.ABus.V1.ModelDesignGraph ModelDesignGraph { get; set; }

		public static ABusModelInstance Example
		{
			get
			{
				// Each read of Example makes new random Guids, so examples from separate reads
				// carry different ids.
				Guid mid = System.Guid.NewGuid();
				Guid bim360modelid = System.Guid.NewGuid();
				Guid bim360versionid = System.Guid.NewGuid();
				var ret =
					new ABusModelInstance
					{
						InstanceId = mid,
						ModelId = bim360modelid,
						VersionId = bim360versionid,
						Transform = Viewer.V1.Transform3D.Example,
						UnitsOverride = UnitType.Centimeter,
						HintUnits = UnitType.Centimeter,
						ModelDesignGraph = ABus.V1.ModelDesignGraph.Example,
					};
				return ret;
			}
		}
	}
}
