using System.Collections.Generic;
using Autodesk.Bim360.Entities.Glue.Internals;
using Newtonsoft.Json;

namespace Autodesk.Bim360.Entities.Glue.V1
{
	/// <summary>
	/// A merged model whose instances carry ABus design graphs; RestMergedModel.ToABusV1 makes it.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ABusMergedModel : MergedModelBase, IVersionedEntity
	{
		public ABusMergedModel()
		{
			Models = new List<ABusModelInstance>();
		}

		[JsonProperty("Version", Required = Required.Always)]
		public int Version => 1;

		[JsonProperty("Type", Required = Required.Always)]
		public string Type => TYPE;

		[JsonProperty("Models", Required = Required.Always)]
		public List<ABusModelInstance> Models { get; set; }
	}
}
