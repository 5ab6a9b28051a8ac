using Autodesk.Bim360.Glue.Rest.Client.Framework;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
	using Bim360.Glue.Entities;
	using Bim360.Support.Enum;
	using Framework.Implementation;
	using Hints;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net.Http;
	using System.Threading.Tasks;

	public static class ModelV2Extensions
	{
		/// <summary>
		/// Gets model info
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="modelId"></param>
		/// <param name="versionId"></param>
		/// <param name="lightweight"></param>
		/// <returns></returns>
		public static async Task<model_info_response_v2> v2_model_info(this IGlueClient glueClient, Guid? modelId, Guid? versionId = null, bool lightweight = false)
		{
			// A null model id converts to an empty string, so the parameter is still sent, with no
			// value.
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", modelId.ToString()), 
			};

			if(versionId.HasValue)
			{
				parameters.Add(new Parameter("version_id", versionId.ToString()));
			}
			// Lightweight is always sent, as the .NET boolean text "True" or "False" rather than
			// "1".
			parameters.Add(new Parameter("lightweight", lightweight.ToString()));

			return (await glueClient.Get<model_info_response_v2>("model/v2/info", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, null, parameters.ToArray()).ConfigureAwait(false)).Payload;
		}

		/// <summary>
		/// Gets a stream of the model data.
		/// To get a specific range, pass in byteRangeStart and byteRangeEnd.
		/// Both should be non-negative values; otherwise no range is set on the request.
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="model_id"></param>
		/// <param name="version_id"></param>
		/// <param name="byte_range_start"></param>
		/// <param name="byte_range_end"></param>
		/// <returns></returns>
		public static async Task<Stream> model_download(this IGlueClient glueClient, Guid model_id, Guid version_id, long byte_range_start = -1, long byte_range_end = -1)
		{
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", model_id.ToString()), 
				new Parameter("version_id", version_id.ToString()) 
			};

			var request = ClientRequest.Create(HttpMethod.Get, "model/v1/download", null, ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.NoJson, new RequestHints(), parameters);
			// A range is set only when both ends are zero or more; with either at the default -1
			// the whole model is requested. Range ends are inclusive, so 0 and 1023 cover 1024
			// bytes.
			if (byte_range_start >= 0 && byte_range_end >= 0)
			{
				request.ContentRange = new System.Net.Http.Headers.RangeHeaderValue(byte_range_start, byte_range_end);
			}
			return await (await glueClient.Send(request).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
		}

		/// <summary>
		/// Gets the header information for the download
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="model_id"></param>
		/// <param name="version_id"></param>
		/// <param name="modelFormat">The format type to request in the header request</param>
		/// <returns></returns>
		public static async Task<IClientResponse> model_download_header(this IGlueClient glueClient, Guid model_id, Guid version_id, ModelFormat modelFormat = ModelFormat.Seed)
		{
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", model_id.ToString()), 
				new Parameter("version_id", version_id.ToString()) 
			};

			// Seed is the default format, so the alt_format parameter is added only for other
			// formats.
			if (modelFormat != ModelFormat.Seed)
			{
				parameters.Add(new Parameter("alt_format", Enum<ModelFormat>.ToString(modelFormat)));
			}

			return await glueClient.Head("model/v1/download", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.NoJson, new RequestHints(), parameters.ToArray()).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets the model thumbnail
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="model_id"></param>
		/// <param name="version_id"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public static async Task<Stream> model_thumbnail_download(this IGlueClient glueClient, Guid model_id, Guid version_id, string size = "")
		{
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", model_id.ToString()),
				new Parameter("version_id", version_id.ToString())
			};

			if(!string.IsNullOrEmpty(size))
			{
				parameters.Add(new Parameter("size", size.ToString()));
			}

			var request = ClientRequest.Create(HttpMethod.Get, "model/v1/thumbnail", null, ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.NoJson, new RequestHints(), parameters);
			return await (await glueClient.Send(request).ConfigureAwait(false)).GetStream().ConfigureAwait(false);
		}

		/// <summary>
		/// Lists file in the specified project
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="projectId"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public static async Task<model_list_response_v1> v2_model_list(this IGlueClient glueClient, Guid projectId, ModelListOptions options = null)
		{
			var parameters = new List<Parameter>
			{
				new Parameter("project_id", projectId.ToString()),
			};

			// A null options object is treated as all options left unset.
			if (options == null)
			{
				options = new ModelListOptions();
			}

			// A null ExcludeFolders counts as true; false omits the parameter entirely.
			if (options.ExcludeFolders ?? true)
			{
				parameters.Add(new Parameter("exclude_folder", (options.ExcludeFolders ?? true).ToString()));
			}
			if (options.ModelType != null)
			{
				parameters.Add(new Parameter("model_type", Enum<ModelType>.ToString((ModelType)options.ModelType)));
			}
			if (options.Page != null)
			{
				parameters.Add(new Parameter("page", options.Page.Value.ToString()));
			}
			if (options.PageSize != null)
			{
				parameters.Add(new Parameter("page_size", options.PageSize.Value.ToString()));
			}

			return (await glueClient.Get<model_list_response_v1>("model/v1/list", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
		}

		/// <summary>
		/// Triggers a parse for the specified model and optional model version
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="modelId"></param>
		/// <param name="versionId"></param>
		/// <param name="dodOnly"></param>
		/// <param name="force"></param>
		/// <returns></returns>
		public static async Task<model_parse_response_v1> v2_model_parse(this IGlueClient glueClient, Guid modelId, Guid? versionId, bool dodOnly, bool force)
		{
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", modelId.ToString()),
				new Parameter("dod_only", dodOnly.ToString()),
			};

			// The version id is added only when given, letting the server choose the version
			// otherwise.
			if (versionId != null)
			{
				parameters.Add(new Parameter("version_id", versionId.ToString()));
			}
			// Force is sent only when true, while dod_only is always sent.
			if (force)
			{
				parameters.Add(new Parameter("force", true.ToString()));
			}

			// PassParametersInRequestBody puts these parameters in the POST body instead of the
			// query string.
			return (await glueClient.PostV2Response<model_parse_response_v1>("model/v1/parse", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession | ClientRequestFlags.PassParametersInRequestBody, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
		}

		/// <summary>
		/// Get model view tree
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="modelId"></param>
		/// <param name="lightWeight"></param>
		/// <param name="includeMarkupsForLightweight"></param>
		/// <param name="getCachedUpdatedViews"></param>
		/// <returns></returns>
		public static async Task<model_view_tree_response_v2> v2_model_view_tree(this IGlueClient glueClient, Guid modelId, bool lightWeight, bool includeMarkupsForLightweight, bool getCachedUpdatedViews)
		{
			// All three flags are always sent as "True" or "False".
			var parameters = new List<Parameter>
			{
				new Parameter("model_id", modelId.ToString()), 
				new Parameter("lightweight", lightWeight.ToString()), 
				new Parameter("include_markups_for_lightweight", includeMarkupsForLightweight.ToString()), 
				new Parameter("get_cached_updated_views", getCachedUpdatedViews.ToString()), 
			};

			return (await glueClient.Get<model_view_tree_response_v2>("model/v2/view_tree", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
		}

		/// <summary>
		/// Get model view info
		/// </summary>
		/// <param name="glueClient"></param>
		/// <param name="viewId"></param>
		/// <param name="contextModelVersionId"></param>
		/// <returns></returns>
		public static async Task<model_view_node_pelvotor> v2_model_view_info(this IGlueClient glueClient, Guid viewId, Guid? contextModelVersionId)
		{
			var parameters = new List<Parameter>
			{
				new Parameter("view_id", viewId.ToString()),
			};
			// The context version is optional and left out when null.
			if(contextModelVersionId != null)
			{
				parameters.Add(new Parameter { Name = "context_model_version_id", Value = contextModelVersionId.Value.ToString() });
			}

			return (await glueClient.Get<model_view_node_pelvotor>("model/v2/view_info", ClientRequestFlags.IsV2 | ClientRequestFlags.UseSession, new RequestHints(), parameters.ToArray()).ConfigureAwait(false)).Payload;
		}
	}
	/// <summary>
	/// Unset (null) properties leave their query parameters out, except ExcludeFolders, where null
	/// is handled as true.
	/// </summary>
	public class ModelListOptions
	{
		public bool? ExcludeFolders { get; set; }
		public ModelType? ModelType { get; set; }
		public long? Page { get; set; }
		public long? PageSize { get; set; }
	}
}
