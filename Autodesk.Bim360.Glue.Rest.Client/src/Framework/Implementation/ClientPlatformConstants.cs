/*
 * Holds the platform string reported for each GlueClientType.
 */
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientPlatformConstants
    {
        /// <summary>
        /// Maps fifteen client types, each to its own upper-case value, whereas the product table
        /// lets several types share one name. The field is public, static and not readonly, so any
        /// caller can replace or edit the table for every user, and indexing it with a type missing
        /// here throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<GlueClientType , string> mPlatform = new Dictionary<GlueClientType , string> {
            {GlueClientType.TestHarness  , "TEST_HARNESS"},
            {GlueClientType.Desktop  , "WINDOWSDESKTOP"},
            {GlueClientType.IPAD  , "IPAD"},
            {GlueClientType.Web  , "WEB"},
            {GlueClientType.GluePlugin  , "GLUE_PLUGIN"},
            {GlueClientType.RevitPlugin  , "REVIT_PLUGIN"},
            {GlueClientType.PelvotorPlugin  , "PELVOTOR_PLUGIN"},
            {GlueClientType.AutoCADPlugin  , "AUTOCAD_PLUGIN"},
            {GlueClientType.PelvotorManage  , "PELVOTOR_MANAGE"},
            {GlueClientType.BIM360Pelvotor  , "BIM360_PELVOTOR"},
            {GlueClientType.IPADLayout  , "IPAD_LAYOUT"},
            {GlueClientType.LayoutRevitPlugin  , "LAYOUT_REVIT_PLUGIN"},
            {GlueClientType.LayoutPelvotorPlugin  , "LAYOUT_PELVOTOR_PLUGIN"},
            {GlueClientType.LayoutAutoCADPlugin  , "LAYOUT_AUTOCAD_PLUGIN"},
            {GlueClientType.FabricationPlugin  , "FABRICATION_PLUGIN"}
        };
    }
}
