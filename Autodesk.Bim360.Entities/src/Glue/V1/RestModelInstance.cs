using Autodesk.Bim360.Entities.Glue.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;

using ABusV1ModelDesignGraph = Autodesk.Bim360.Entities.ABus.V1.ModelDesignGraph;
using ViewerModelInstance = Autodesk.Bim360.Entities.Viewer.V1.ModelInstance;

namespace Autodesk.Bim360.Entities.Glue.V1
{
	/// <summary>
	/// JSON serializable object that describes a model instance. This INSTANCE could be a specific configuration, and reference to the BIM/Modle the instance comes from.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class RestModelInstance : ModelInstanceBase, IVersionedEntity
	{
		/// <summary>
		/// The ModelDesignGraph contained within the ModelInstance object allows for the inclusion of design model 
		/// files and their references within the JSON document itself, rather than just pointers to the model files 
		/// which then can be provided by other services.
		/// This enables full model self description
		/// </summary>
		[JsonProperty("ModelDesignGraph", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public ModelDesignGraph ModelDesignGraph { get; set; }

		/// <summary>
		/// The model instance object's version
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version => 1;

		/// <summary>
		/// The model instance object's type
		/// </summary>
		[JsonProperty("Type", Required = Required.Always)]
		public string Type => TYPE;

		/// <summary>
		/// ModelId and VersionId must have values; .Value throws when either is null.
		/// </summary>
		public ABusModelInstance ToABusV1(Func<Tuple<Guid, Guid>, Autodesk.ABus.ResourceName> urnConverter, Func<Tuple<Guid, Guid>, string> contentTypeConverter)
		{
			return new ABusModelInstance
			{
				InstanceId = InstanceId,
				ModelId = ModelId,
				VersionId = VersionId,
				Transform = Transform,
				UnitsOverride = UnitsOverride,
				HintUnits = HintUnits,
				ModelDesignGraph = ModelDesignGraph == null ? new ABusV1ModelDesignGraph
				{
					RootId = urnConverter(Tuple.Create(ModelId.Value, VersionId.Value)),
					DesignObjects = new System.Collections.Generic.List<ABus.V1.ModelDesignObject>
					{
						new ABus.V1.ModelDesignObject
						{
							// The root and the sole design object get the same URN, so the root
							// resolves to that object.
							Id = urnConverter(Tuple.Create<Guid, Guid>(ModelId.Value, VersionId.Value)),
							ContentType = contentTypeConverter(Tuple.Create(ModelId.Value, VersionId.Value))
						}
					}
				} : ModelDesignGraph.ToABusV1(urnConverter)
			};
		}

		#region examples
		/// <summary>
		/// The graph reuses the instance's model and version ids, so its root object matches the
		/// model file and passes graph validation.
		/// </summary>
		public static RestModelInstance Example
		{
			get
			{
				var instanceId = Guid.NewGuid();
				var fileId = Guid.NewGuid();
				var versionId = Guid.NewGuid();

				return new RestModelInstance
				{
					InstanceId = instanceId,
					ModelId = fileId,
					VersionId = versionId,
					Transform = Transform3D.Example,
					UnitsOverride = UnitType.Centimeter,
					HintUnits = UnitType.Centimeter,
					ModelDesignGraph = new ModelDesignGraph
					{
						RootFileId = fileId,
						RootFileVersionId = versionId,
						DesignObjects = new System.Collections.Generic.List<ModelDesignObject>
					{
						new ModelDesignObject { FileId = fileId, FileVersionId = versionId, ContentType = "dwg" }
					}
					}
				};
			}
		}

		#endregion
	}
}
