/*
 * Declares support types for a C++ module: two member-less IStatsProvider types, exceptions for
 * load failures, and a singleton stack of unload handlers. ModuleUninitializer pushes EventHandler
 * delegates under a static lock. On AppDomain unload or process exit, it invokes them from the
 * most recently added to the first. ModuleLoadExceptionHandlerException carries a nested exception
 * beside the inner one. It writes that exception to serialization data under the key
 * NestedException, reads it back under the same key, and prints both exceptions in ToString.
 */
using System;
using g;

namespace Autodesk.Pelvotor.OdViewDll
{
    internal class MemAllocState : IStatsProvider
    {
    }

    internal class MemUsageState : IStatsProvider
    {
    }
}

namespace g
{
    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Deserialization constructor, which the serialization runtime uses to rebuild the
        /// exception.
        /// </summary>
        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public ModuleLoadException(string message) : base(message)
        {
        }

        /// <summary>
        /// Message text for a failure raised while an earlier load failure was being handled. It
        /// ends with a newline.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Reads back what GetObjectData wrote. The key and type must match it, or GetValue throws
        /// a SerializationException.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            string name = "NestedException";
            Type typeFromHandle = typeof(System.Exception);
            NestedException = (System.Exception)info.GetValue(name, typeFromHandle);
            GC.KeepAlive(this);
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public System.Exception NestedException
        {
            get => m_nestedException;
            set => m_nestedException = value;
        }

        public override string ToString()
        {
            // Slots follow formatString: {0} type, {1} message, {2} inner exception, {3} nested
            // exception.
            object[] array = new object[4];
            array[0] = GetType();
            // A null Message, inner or nested exception becomes an empty string, so its section
            // prints blank between its start and end markers.
            array[1] = Message != null ? Message : string.Empty;

            string text2;
            if (InnerException != null)
                text2 = InnerException.ToString();
            else
                text2 = string.Empty;

            array[2] = text2;

            string text3;
            if (NestedException != null)
                text3 = NestedException.ToString();
            else
                text3 = string.Empty;

            array[3] = text3;

            string result = string.Format(formatString, array);
            GC.KeepAlive(this);
            return result;
        }

        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base fields are written first, then the nested exception is added as
            // System.Exception, so a null value is stored too.
            base.GetObjectData(info, context);
            System.Exception value = NestedException;
            Type typeFromHandle = typeof(System.Exception);
            info.AddValue("NestedException", value, typeFromHandle);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// For example, with message "x" and no inner or nested exception, both sections appear
        /// with empty bodies after the line with the type name and "x".
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private System.Exception m_nestedException;
    }

    internal class ModuleUninitializer : System.Collections.Stack
    {
        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // lockTaken records whether Enter took the lock, so the finally block exits only a
            // lock this call actually holds.
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Prepares the delegate ahead of time for the constrained execution region in
                // which it will later be invoked.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
            System.GC.KeepAlive(this);
        }

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the singleton, so it exists before any AddHandler call or
            // unload event can use it.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate is attached to both DomainUnload and ProcessExit, so the handlers run
            // once for each of these events raised.
            EventHandler value = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += value;
            AppDomain.CurrentDomain.ProcessExit += value;
        }

        [System.Security.SecurityCritical]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration runs from top to bottom, so handlers run in reverse order of
                // AddHandler. Nothing is popped, and an exception from one handler skips the
                // handlers after it.
                System.Collections.IEnumerator enumerator = GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The single instance, created by the static constructor.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        private static object @lock;
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }

    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}
