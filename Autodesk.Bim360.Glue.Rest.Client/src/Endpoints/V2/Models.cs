/*
 * Enums for model format and model type, each member tagged with the string the service uses for
 * it.
 */
using Autodesk.Bim360.Support.Enum;
using System;
using System.Web;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Http;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    public enum ModelFormat
    {
        [StringValue("nwd")]
        Nwd =0,
        [StringValue("seed")]
        Seed=1,
    }

    /// <summary>
    /// These strings are upper case, unlike those in ModelFormat.
    /// </summary>
    public enum ModelType
    {
        [StringValue("SINGLE")]
        Single=0,
        [StringValue("MERGED")]
        Merged=1 
    }

}
