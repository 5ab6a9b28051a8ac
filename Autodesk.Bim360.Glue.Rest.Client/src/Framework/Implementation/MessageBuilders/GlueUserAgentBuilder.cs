/*
 * Builds the User-Agent string that both message builder bases add, in the form Product/Version
 * (platform=PLATFORM). Two lookup tables supply the product and platform names. Both tables list
 * the same fifteen client types, so a listed type always gets both parts and an unlisted type gets
 * neither.
 */
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
	public class GlueUserAgentBuilder
	{
		private readonly GlueClientType clientType;
		/// <summary>
		/// Text placed after the slash; null or empty becomes 1.0.
		/// </summary>
		private readonly string clientVersion;

        /// <summary>
        /// Product token for each client type. Several plugin types share GluePlugin or
        /// LayoutPlugin, so only the platform part tells them apart. The table is rebuilt for each
        /// builder instance.
        /// </summary>
        private Dictionary<GlueClientType, string> glueProducts = new Dictionary<GlueClientType, string>{
                                                                        { GlueClientType.TestHarness, "TestHarness" },
                                                                        { GlueClientType.Desktop, "GlueDesktop" },
                                                                        { GlueClientType.IPAD, "GlueMobile" },
                                                                        { GlueClientType.Web, "GlueWeb" },
                                                                        { GlueClientType.GluePlugin, "GluePlugin" },
                                                                        { GlueClientType.RevitPlugin, "GluePlugin" },
                                                                        { GlueClientType.PelvotorPlugin, "GluePlugin" },
                                                                        { GlueClientType.AutoCADPlugin, "GluePlugin" },
                                                                        { GlueClientType.PelvotorManage, "PelvotorManage" },
                                                                        
                                                                        { GlueClientType.BIM360Pelvotor, "BIM360Pelvotor" },

                                                                        { GlueClientType.IPADLayout, "Layout" },
                                                                        { GlueClientType.LayoutRevitPlugin, "LayoutPlugin" },
                                                                        { GlueClientType.LayoutPelvotorPlugin, "LayoutPlugin" },
                                                                        { GlueClientType.LayoutAutoCADPlugin, "LayoutPlugin" },
                                                                        
                                                                        { GlueClientType.FabricationPlugin, "GluePlugin" }
                                                                   };

        /// <summary>
        /// Platform label for each client type. No two types share a label, and the label appears
        /// in parentheses after the product token.
        /// </summary>
        private Dictionary<GlueClientType, string> gluePlatforms = new Dictionary<GlueClientType, string>{
                                                                        { GlueClientType.TestHarness, "TEST_HARNESS" },
                                                                        { GlueClientType.Desktop, "WINDOWS_DESKTOP" },
                                                                        { GlueClientType.IPAD, "IPAD" },
                                                                        { GlueClientType.Web, "WEB" },
                                                                        { GlueClientType.GluePlugin, "GLUE_PLUGIN" },
                                                                        { GlueClientType.RevitPlugin, "REVIT_PLUGIN" },
                                                                        { GlueClientType.PelvotorPlugin, "PELVOTOR_PLUGIN" },
                                                                        { GlueClientType.AutoCADPlugin, "AUTOCAD_PLUGIN" },
                                                                        { GlueClientType.PelvotorManage, "PELVOTOR_MANAGE" },
                                                                        
                                                                        { GlueClientType.BIM360Pelvotor, "BIM360_PELVOTOR" },

                                                                        { GlueClientType.IPADLayout, "IPAD_LAYOUT" },
                                                                        { GlueClientType.LayoutRevitPlugin, "LAYOUT_REVIT_PLUGIN" },
                                                                        { GlueClientType.LayoutPelvotorPlugin, "LAYOUT_PELVOTOR_PLUGIN" },
                                                                        { GlueClientType.LayoutAutoCADPlugin, "LAYOUT_AUTOCAD_PLUGIN" },
                                                                        
                                                                        { GlueClientType.FabricationPlugin, "FABRICATION_PLUGIN" }
                                                                   };

		public GlueUserAgentBuilder(GlueClientType clientType, string clientVersion)
		{
			this.clientType = clientType;
			this.clientVersion = clientVersion;
		}

		/// <summary>
		/// Examples: Desktop with version 4.2 gives GlueDesktop/4.2 (platform=WINDOWS_DESKTOP).
		/// RevitPlugin with no version gives GluePlugin/1.0 (platform=REVIT_PLUGIN). A type in
		/// neither table gives Glue/1.0, or Glue/ followed by its version, with no platform part.
		/// </summary>
		public string BuildUserAgent()
		{
			var sb = new StringBuilder();

			// An unlisted client type falls back to the generic Glue product token.
			sb.Append(glueProducts.ContainsKey(clientType) ? glueProducts[clientType] : "Glue");
			sb.Append("/");
			sb.Append(string.IsNullOrEmpty(clientVersion) ? "1.0" : clientVersion);


            // A type missing from the platform table gets no parenthesised part at all, rather
            // than an empty one.
            if (gluePlatforms.ContainsKey(clientType))
            {
                sb.Append(" (");
                sb.Append("platform=");
                sb.Append(gluePlatforms[clientType]);
                sb.Append(")");
            }

            return sb.ToString();
		}
	}
}
