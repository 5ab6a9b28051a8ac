// Stand-in for the client library's restriction records (Autodesk.DataManagement.Client.Framework.Currency):
// why the server refused a call, per entity.
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    public partial class ExceptionRestriction
    {
        public ExceptionRestriction(string name, string reason) { Name = name; Reason = reason; }
        public string Name { get; private set; }
        public string Reason { get; private set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework
{
    public partial class ServerException
    {
        public List<ExceptionRestriction> Restrictions { get; set; } = new List<ExceptionRestriction>();
    }

    public partial class ExceptionParser
    {
        public List<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            return (ex as ServerException)?.Restrictions ?? new List<ExceptionRestriction>();
        }

        /// <summary>A short title: the server's error code, or the exception's kind.</summary>
        public string GetTitle(Exception ex)
        {
            string code = GetErrorCode(ex);
            return code.Length > 0 ? "Error " + code : ex.GetType().Name;
        }
    }
}
