/*
 * Wraps a merged model's list of model instances for REST payloads, adding version and type tags
 * to the ids and world settings inherited from MergedModelBase. Json.NET callbacks reject an empty
 * Models list or repeated InstanceIds after writing and after reading. Two conversions map it to
 * the ABus and Viewer shapes, handing each instance's mapping to RestModelInstance with
 * caller-supplied converters.
 */
using Autodesk.Bim360.Entities.Glue.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ViewerAggregateModelDefinition = Autodesk.Bim360.Entities.Viewer.V1.AggregateModelDefinition;

namespace Autodesk.Bim360.Entities.Glue.V1
{
	/// <summary>
	/// JSON serializable class for REST object that manages referenced and merged model and their configurations
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class RestMergedModel : MergedModelBase, IVersionedEntity
	{
		public RestMergedModel()
		{
			Models = new List<RestModelInstance>();
		}

		/// <summary>
		/// The merged model object end to end version of the model 
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version => 1;

		/// <summary>
		/// The merged model object's type
		/// </summary>
		[JsonProperty("Type", Required = Required.Always)]
		public string Type => TYPE;

		/// <summary>
		/// A collection of models that make up this merged model
		/// </summary>
		[JsonProperty("Models", Required = Required.Always)]
		public List<RestModelInstance> Models { get; set; }

		#region Model Validations

		[OnSerialized]
		private void SerializationValidation(StreamingContext context)
		{
			ValidateAtLeastOneModel();
			ValidateUniqueInstanceIds();
		}

		[OnDeserialized]
		private void DeserializationValidation(StreamingContext context)
		{
			ValidateAtLeastOneModel();
			ValidateUniqueInstanceIds();
		}

		private void ValidateAtLeastOneModel()
		{
			if (!Models.Any())
			{
				throw new JsonSerializationException("Models collection is empty");
			}
		}

		private void ValidateUniqueInstanceIds()
		{
			// Works on a copy so that removing checked models doesn't alter Models while it is
			// enumerated. Each model with an InstanceId is compared with the rest of the copy and
			// then removed. Models with a null id are skipped, so several instances without an id
			// pass. For ids [A, B, A], the first A finds the third and this throws.
			List<RestModelInstance> remaining = Models.ToList();

			foreach (RestModelInstance model in Models.Where(instance => instance.InstanceId.HasValue))
			{
				if (remaining.Any(instance => !ReferenceEquals(instance, model) && instance.InstanceId == model.InstanceId))
				{
					throw new JsonSerializationException("The models collection contains duplicate InstanceId properties");
				}
				remaining.Remove(model);
			}
		}

		#endregion

		#region Conversion 

		public ABusMergedModel ToABusV1(Func<Tuple<Guid, Guid>, Autodesk.ABus.ResourceName> urnConverter, Func<Tuple<Guid, Guid>, string> contentTypeConverter)
		{
			// MergedUrn needs both merged ids, and .Value throws InvalidOperationException if
			// either is null. contentTypeConverter is only passed on to each instance, which calls
			// it when that instance has no ModelDesignGraph.
			return new ABusMergedModel
			{
				MergedModelId = MergedModelId,
				MergedVersionId = MergedVersionId,
				MergedUrn = urnConverter(Tuple.Create(MergedModelId.Value, MergedVersionId.Value)),
				Models = new List<ABusModelInstance>(Models.Select(x => x.ToABusV1(urnConverter, contentTypeConverter))),
				WorldUnits = WorldUnits,
				WorldFrontDirection = WorldFrontDirection,
				WorldNorthDirection = WorldNorthDirection,
				WorldUpDirection = WorldUpDirection
			};
		}

		public ViewerAggregateModelDefinition ToViewerV1(Func<Tuple<Guid, Guid, ModelDesignGraph>, string> mediaConverter)
		{
			// AggregateId takes the merged version id, not the model id. mediaConverter is called
			// once per instance with its ModelId, VersionId and graph, and the returned string
			// goes to that instance's ToViewerV1.
			return new ViewerAggregateModelDefinition
			{
				AggregateId = MergedVersionId,
				WorldFrontDirection = WorldFrontDirection,
				WorldNorthDirection = WorldNorthDirection,
				WorldUpDirection = WorldUpDirection,
				WorldUnits = WorldUnits,
				Models = Models.Select(m => m.ToViewerV1(mediaConverter(Tuple.Create(m.ModelId.Value, m.VersionId.Value, m.ModelDesignGraph)))).ToList()
			};
		}

		#endregion

		#region Examples
		public static RestMergedModel Example
		{
			get
			{
				// Uses new GUIDs on every read, and the single instance satisfies both
				// validations.
				return new RestMergedModel
				{
					MergedModelId = Guid.NewGuid(),
					MergedVersionId = Guid.NewGuid(),
					Models = new List<RestModelInstance> { RestModelInstance.Example },
					WorldUnits = Viewer.UnitType.Millimeter,
					WorldFrontDirection = new Direction3D { X = 1, Y = 2, Z = 3 },
					WorldUpDirection = new Direction3D { X = 4, Y = 5, Z = 6 },
					WorldNorthDirection = new Direction3D { X = 7, Y = 8, Z = 9 }
				};
			}
		}

		#endregion
	}
}
