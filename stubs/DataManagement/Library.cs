// Stand-in for the data-management client library's shared settings and exception parser
// (Autodesk.DataManagement.Client.Framework.Library, ExceptionParser).
using System;

namespace Autodesk.DataManagement.Client.Framework
{
    /// <summary>Settings shared by everything that uses the client library.</summary>
    public static partial class Library
    {
        public static string ApplicationName { get; set; }
        public static Version ApplicationVersion { get; set; }
        public static ExceptionParser ExceptionParser { get; } = new ExceptionParser();
    }

    /// <summary>Reads the text and the error code that an exception carries.</summary>
    public partial class ExceptionParser
    {
        /// <summary>The server's message, or the message of the innermost exception.</summary>
        public string GetMessage(Exception ex)
        {
            if (ex == null)
                return string.Empty;
            var server = ex as ServerException;
            if (server != null)
                return server.Message;
            return ex.InnerException != null && string.IsNullOrEmpty(ex.Message) ? GetMessage(ex.InnerException) : ex.Message;
        }

        /// <summary>The server's error code, found on the exception or its inner ones; "" when none.</summary>
        public string GetErrorCode(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
            {
                var server = e as ServerException;
                if (server != null)
                    return server.ErrorCode.ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>An error the server answered with, carrying its numeric code.</summary>
    public partial class ServerException : Exception
    {
        public ServerException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
