using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientProductConstants
    {
        /// <summary>
        /// Maps each client type to its product name. Several types share a name: Revit,
        /// Pelvotor, AutoCAD and Fabrication plugins all report GluePlugin, and the three Layout
        /// plugins all report LayoutPlugin.
        /// </summary>
        public static Dictionary<GlueClientType , string> mProduct = new Dictionary<GlueClientType , string> {
            {GlueClientType.TestHarness , "TestHarness"},
            {GlueClientType.Desktop , "GlueDesktop"},
            {GlueClientType.IPAD , "GlueMobile"},
            {GlueClientType.Web , "GlueWeb"},
            {GlueClientType.GluePlugin , "GluePlugin"},
            {GlueClientType.RevitPlugin , "GluePlugin"},
            {GlueClientType.PelvotorPlugin , "GluePlugin"},
            {GlueClientType.AutoCADPlugin , "GluePlugin"},
            {GlueClientType.PelvotorManage , "PelvotorManage"},
            {GlueClientType.BIM360Pelvotor , "BIM360Pelvotor"},
            {GlueClientType.IPADLayout , "Layout"},
            {GlueClientType.LayoutRevitPlugin , "LayoutPlugin"},
            {GlueClientType.LayoutPelvotorPlugin , "LayoutPlugin"},
            {GlueClientType.LayoutAutoCADPlugin , "LayoutPlugin"},
            {GlueClientType.FabricationPlugin , "GluePlugin"}
        };
    }
}
