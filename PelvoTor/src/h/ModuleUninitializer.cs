/*
 * Collects EventHandler callbacks in a process-wide stack and runs them when the application
 * domain unloads or the process exits. The static constructor creates the single instance, whose
 * constructor subscribes SingletonDomainUnload to both events. AddHandler pushes handlers under a
 * shared lock, and the unload handler invokes them under that same lock. Because a Stack
 * enumerates from the top, handlers run in reverse order of registration.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace h
{


    internal class ModuleUninitializer : Stack
    {
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool flag = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // Monitor.Enter sets flag only once the lock is actually taken, so finally
                // releases it only when it is held.
                Monitor.Enter(@lock, ref flag);
                // PrepareDelegate prepares the handler's code now, so invoking it at shutdown
                // needs no further preparation.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (flag)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            // The instance is built after the lock exists, so the handler it subscribes can always
            // take the lock.
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool flag = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref flag);
                IEnumerator enumerator = GetEnumerator();
                try
                {
                    // Example: handlers A then B registered are invoked B then A. An exception
                    // from one handler skips the rest and propagates after the lock is released.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Shared lock that orders registration against the shutdown run.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;
    }
}
