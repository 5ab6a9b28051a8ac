using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Autodesk.ABus.Facets;
using Autodesk.ABus.Facets.Core.Error;

namespace Autodesk.ABus
{
    /// <summary>
    /// Exception used to specify expected errors in the ABus library.
    /// </summary>
    [Serializable]
    public class ABusException : Exception
    {
        /// <summary>
        /// Key under which the error id travels through serialization, so a deserialized copy keeps
        /// the id of the original throw.
        /// </summary>
        private const string ERROR_ID = "ErrorId";

        /// <summary>
        /// The error id type could be part of a programmatic solutions at some point.
        /// Today it is possible to read a string from a log indexer table once the exception message is shown, wheras previously it was not.
        /// </summary>
        private readonly string errorId = Guid.NewGuid().ToString();

        /// <param name="message">Error message</param>
        public ABusException(string message)
            : base(message)
        {
        }

        /// <param name="message">Error message</param>
        /// <param name="exception">Original exception</param>
        public ABusException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// This constructor is needed for serialization. 
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected ABusException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info != null)
            {
                // Replaces the fresh Guid from the field initializer, so the id survives a round
                // trip instead of changing on each deserialization.
                errorId = info.GetString(ERROR_ID);
            }
        }

        public override string Message
        {
            // Every message is prefixed with the id, e.g. "[0f1e...]Service down", so logs can be
            // matched to a facet carrying the same id.
            get { return "[" + errorId + "]" + base.Message; }
        }

        public string ErrorId
        {
            get { return errorId; }
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Must stay paired with the read in the serialization constructor; renaming the key on
            // one side only makes GetString throw on deserialization.
            info.AddValue(ERROR_ID, this.errorId);

            base.GetObjectData(info, context);
        }

        /// <summary>
        /// The error id type could be part of a programmatic solutions at some point.
        /// Wrap the exception in a facet as a Message and return the new Error Facet
        /// </summary>
        public ErrorFacet ToErrorFacet(ResourceName resourceName, string serviceId)
        {
            // The facet gets the same ErrorId as this exception, and its message repeats the
            // bracketed id through Message.
            ErrorFacet ef = new ErrorFacet(resourceName, serviceId, ErrorId)
            {
                Message = "Failed to collect facets:" + Message
            };
            return ef;
        }
    }
}
