using Autodesk.Bim360.Support.Enum;
using System;
using System.Web;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Bax;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    /// <summary>
    /// Defines the type of folder.
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// The folder is based on Single Model.
        /// </summary>
        [StringValue("single_model")]
        SingleModel = 0,
        /// <summary>
        /// The folder is based on Merged Model.
        /// </summary>
        [StringValue("merged_model")]
        MergedModel = 1,
    }
}
