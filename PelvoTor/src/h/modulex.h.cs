/*
 * Defines exceptions reporting a failed module load. ModuleLoadExceptionHandlerException carries
 * two causes: the primary exception as InnerException and a later one as NestedException. It
 * serializes the nested one under the key "NestedException" and prints both causes in ToString.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;

namespace h
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ModuleLoadException([MarshalAs(UnmanagedType.LPWStr)] string message, Exception innerException) : base(message, innerException)
        {
        }

        public ModuleLoadException([MarshalAs(UnmanagedType.LPWStr)] string message) : base(message)
        {
        }

        /// <summary>
        /// Message text for the case where a second exception followed the primary load failure.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the value GetObjectData stored under the same key; if the key is absent,
            // SerializationInfo.GetValue throws.
            this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
            GC.KeepAlive(this);
        }

        public ModuleLoadExceptionHandlerException([MarshalAs(UnmanagedType.LPWStr)] string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public Exception NestedException
        {
            get
            {
                return this.nestedException;
            }
            set
            {
                this.nestedException = value;
            }
        }

        public override string ToString()
        {
            // A missing inner or nested exception prints as an empty section instead of throwing.
            string text = (this.InnerException != null) ? this.InnerException.ToString() : string.Empty;
            string text2 = (this.NestedException != null) ? this.NestedException.ToString() : string.Empty;
            // Placeholders 0 to 3 take the runtime type, the message, the primary text and the
            // nested text, each section wrapped in Start and End marker lines.
            string result = string.Format("\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n", new object[]
            {
                base.GetType(),
                (this.Message != null) ? this.Message : string.Empty,
                text,
                text2
            });
            GC.KeepAlive(this);
            return result;
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored with declared type Exception, so a null nested value round-trips as null.
            info.AddValue("NestedException", this.NestedException, typeof(Exception));
            GC.KeepAlive(this);
        }

        private Exception nestedException;

        /// <summary>
        /// The same template that ToString writes inline.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
    }
}
