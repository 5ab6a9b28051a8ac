// Stand-in for the client library's restriction code and expected-error test (Autodesk.DataManagement.Client.
// Framework.Currency.ExceptionRestriction.RestrictionCode, ExceptionParser.IsExpected) as the item extension reads them.
using System;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    public partial class ExceptionRestriction
    {
        /// <summary>The server's code for the reason (1101: the object is in use).</summary>
        public int RestrictionCode { get; set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework
{
    public partial class ExceptionParser
    {
        /// <summary>True for a refusal the server answered with, as opposed to a fault of the client.</summary>
        public bool IsExpected(Exception ex) { return ex is ServerException; }
    }
}
