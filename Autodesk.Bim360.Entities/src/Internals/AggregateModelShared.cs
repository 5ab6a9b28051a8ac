/*
 * Base for aggregate models that holds the JSON key names shared with subclasses and three
 * optional world directions. Each direction is left out of the output when null, and it stays null
 * when its key is absent on read.
 */
using Newtonsoft.Json;
using System;

namespace Autodesk.Bim360.Entities.Internals
{
	[JsonObject(MemberSerialization.OptIn)]
	public class AggregateModelShared
	{
		protected const String MODELS = "Models";
		/// <summary>
		/// MergedModelBase uses this key for its required WorldUnits property.
		/// </summary>
		protected const String WORLDUNITS = "WorldUnits";
		protected const String WORLDUP = "WorldUpDirection";
		protected const String WORLDFRONT = "WorldFrontDirection";
		protected const String WORLDNORTH = "WorldNorthDirection";

		[JsonProperty(WORLDUP, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Autodesk.Bim360.Entities.Viewer.Direction3D WorldUpDirection { get; set; }

		[JsonProperty(WORLDFRONT, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Autodesk.Bim360.Entities.Viewer.Direction3D WorldFrontDirection { get; set; }

		[JsonProperty(WORLDNORTH, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Autodesk.Bim360.Entities.Viewer.Direction3D WorldNorthDirection { get; set; }
	}
}
