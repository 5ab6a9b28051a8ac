/*
 * Exception for a stream whose hash differs from an expected one. Both constructors build the
 * message from the two digests, and one also wraps an inner exception.
 */
using System;
using System.Security;
using Autodesk.Bim360.Support.Extensions;
using Autodesk.Bim360.Support.Retries;

namespace Autodesk.Bim360.Support.Streams
{
    [Serializable]
    public class Md5DoesNotMatchException : Exception
    {
        public Md5DoesNotMatchException(byte[] md51, byte[] md52)
            : base(MakeExceptionMessage(md51,md52))
        {
        }

        public Md5DoesNotMatchException(byte[] md51, byte[] md52, Exception inner)
            : base(MakeExceptionMessage(md51, md52), inner)
        {
        }

        private static string MakeExceptionMessage(byte[] md51, byte[] md52)
        {
            // The digests appear in argument order, md51 first.
            return "Stream has a different hash than provided: " + md51.ToHexString() + " does not match " + md52.ToHexString();
        }
    }
}
