/*
 * Describes a merged glue model for JSON, adding to the shared world-direction settings optional
 * ids for the merged model and version, an optional resource name and mandatory world units.
 * Json.NET writes only members marked with JsonProperty, and it leaves the optional ones out of
 * the output when they are null.
 */
using Autodesk.ABus;
using Autodesk.Bim360.Entities.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace Autodesk.Bim360.Entities.Glue.Internals
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MergedModelBase : AggregateModelShared
	{
		//Internal use
		private const String MERGEDMODELID = "MergedModelId";
		private const String MERGEDVERSIONID = "MergedVersionId";
		//Only for externalized
		private const String MERGEDURN = "MergedUrn";

		protected const String TYPE = "GlueMergedModel";

		[JsonProperty(MERGEDMODELID, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Guid? MergedModelId { get; set; }

		[JsonProperty(MERGEDVERSIONID, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Guid? MergedVersionId { get; set; }

		/// <summary>
		/// MergedUrn travels as a plain JSON string, which ResourceNameConverter turns into a
		/// ResourceName on read and back into a string through ToString on write.
		/// </summary>
		[JsonProperty(MERGEDURN, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(ResourceNameConverter))]
		public ResourceName MergedUrn { get; set; }

		/// <summary>
		/// With Required.Always, Json.NET rejects a missing or null WorldUnits on read and a null
		/// one on write; under default serializer settings the DefaultValue attribute does not fill
		/// the value in.
		/// </summary>
		[DefaultValue(UnitType.Meter)]
		[JsonConverter(typeof(UnitTypeConverter))]
		[JsonProperty(WORLDUNITS, Required = Required.Always)]
		public UnitType? WorldUnits { get; set; }
	}
}
