using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Bim360.Logging;

namespace Autodesk.Bim360.Support.Services
{
    /// <summary>
    ///     Basic console task service
    /// </summary>
    /// <remarks>
    ///     Implementing this Windows 
    ///     <see cref="ServiceBase">Service</see>
    ///     with a single <see cref="Task">Task</see> can be used as a console application
    ///     by calling <see cref="Begin">Begin</see> and <see cref="End">End</see> to start and stop the process
    ///     or as a service on the service host
    ///     This class should be inherited from to create specific implementations
    ///     with the 
    ///     <see cref="ConsoleTaskService.StartTask">StartTask</see>,
    ///     <see cref="ConsoleTaskService.OnCleanup">OnCleanup</see>,
    ///     <see cref="ConsoleTaskService.OnStartup">OnStartup</see> and
    ///     <see cref="ConsoleTaskService.OnHandleException">OnHandleException</see> 
    ///     methods being overridden 
    ///</remarks>
    public abstract class ConsoleTaskService : ServiceBase, IServiceOnConsole
    {
        /// <summary>
        ///     Cancellation token source for stop event to cancel running task
        /// </summary>
        private CancellationTokenSource cts;

        /// <summary>
        ///     Lock object referenced by <see cref="IsInsideStop">IsInsideStop</see>
        /// </summary>
        private readonly object insideStopLock = new object();

        private static readonly ILog LOG = LogManager.GetLogger(typeof(ConsoleTaskService));

        /// <summary>
        ///     Cache of the task running in this service
        /// </summary>
        private Task currentTask;

        /// <summary>
        ///     True if inside OnStop processing
        /// </summary>
        private bool insideStop;

        /// <summary>
        ///     Sub-class implements this method with the actual service task to run
        /// </summary>
        protected abstract Task StartTask(CancellationToken ct);

        /// <summary>
        /// Sets the service defaults; pause and continue stay off here and only the pausable
        /// subclass turns them on.
        /// </summary>
        protected ConsoleTaskService()
        {
            CanStop = true;
            CanPauseAndContinue = false;
            AutoLog = true;
            cts = new CancellationTokenSource();
            OnStartArguments = Enumerable.Empty<string>();
        }

        /// <summary>
        ///     Collection of arguments received on start, not available until
        ///     OnStart is called
        /// </summary>
        protected IEnumerable<string> OnStartArguments { get; private set; }

        /// <summary>
        ///     Flag showing if the system was run from the console or as a system service
        /// </summary>
        protected bool IsConsole { get; private set; }

        /// <summary>
        ///     Hidden OnStartup function called during the service Start before the task is started
        /// </summary>
        protected abstract void OnStartup();

        /// <summary>
        ///     Hidden OnCleanup function called during clean for all stop operations
        /// </summary>
        protected abstract void OnCleanup();

        /// <summary>
        ///     Hidden OnHandleException call back
        /// </summary>
        protected abstract void OnHandleException(Exception e);

        /// <summary>
        ///     Function used to run the service state from a console
        /// </summary>
        /// <remarks>
        ///     This calls the OnStartup, performs the OnStart event action as well
        /// </remarks>
        public void Begin()
        {
            IsConsole = true;
            // we don't need AutoLog - this is only used for built-in event log
            //  and only works for windows services and not console processes
            AutoLog = false;
            // Calling Begin a second time while a task is still cached does not start another one.
            if (currentTask == null)
            {
                // A null argument array is passed on, so OnStartArguments becomes null in console
                // mode, not empty.
                OnStart(null);
            }
        }

        /// <summary>
        ///     Function used to stop the service state from a console
        /// </summary>
        /// <remarks>
        ///     This performs the OnStop event action
        /// </remarks>
        public void End()
        {
            if (currentTask != null)
            {
                OnStop();
            }

            // Clearing the cached task and renewing the token source lets a later Begin start a
            // fresh task with a token that is not yet cancelled.
            currentTask = null;
            cts = new CancellationTokenSource();
        }

        /// <summary>
        ///     Cancels any task operations, if any
        /// </summary>
        private void CancelTask()
        {
            cts.Cancel();
            LOG.Info("Stop for service issued to task via cancellation token");
        }

        /// <summary>
        ///     Boolean flag showing we are inside the OnStop process
        /// </summary>
        private bool IsInsideStop
        {
            get
            {
                lock (insideStopLock)
                {
                    return insideStop;
                }
            }
            set
            {
                lock (insideStopLock)
                {
                    insideStop = value;
                }
            }
        }

        /// <summary>
        ///     Overridden onstart - sealed
        /// </summary>
        sealed protected override void OnStart(string[] args)
        {
            try
            {
                // RequestAdditionalTime is only meaningful under the service control manager, so
                // it is skipped in console mode.
                if (!IsConsole)
                {
                    // if running as a windows service, the start task must complete within a certain period or the service fails...
                    RequestAdditionalTime((int) TimeSpan.FromMinutes(1).TotalMilliseconds);
                }
                OnStartup();

                // Removing the handler before adding it keeps a single subscription when OnStart
                // runs more than once.
                AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                LOG.DebugFormat("Current directory: {0}", Environment.CurrentDirectory);
                // The argument array is stored before StartTask runs, so the task can read
                // OnStartArguments.
                OnStartArguments = args;
                LOG.DebugFormat("Environment args: {0}", String.Join(" ",Environment.GetCommandLineArgs()));
                LOG.DebugFormat("OnStart args: {0}", args != null ? String.Join(" ",args) : string.Empty);
                base.OnStart(args);

                currentTask = StartTask(cts.Token);
                // These three continuations are mutually exclusive, so exactly one of them runs:
                // faulted, ran to completion, or cancelled.
                currentTask.ContinueWith(x =>
                {
                    LOG.Error("Primary service task exited with unhandled exception", x.Exception);
                    // Console applications *should* terminate on unhandled exceptions rather than limp on
                    KillServiceFromException();
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Current);
                currentTask.ContinueWith(x =>
                {
                    LOG.Info("Primary service task has completed");
                    // a console service should stop when the task is complete
                    if (!IsInsideStop)
                    {
                        Stop();
                    }
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Current);
                currentTask.ContinueWith(x =>
                {
                    LOG.Info("Primary service task cancelled");
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, TaskScheduler.Current);
            }
            catch (Exception e)
            {
                // For a service, HandleException ends the process with exit code 574. In console
                // mode the exception is rethrown to the caller of Begin.
                HandleException(e);
                if (IsConsole)
                    throw;
            }
        }

        /// <summary>
        ///     Handles exceptions not caught elsewhere in the application domain
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if(ex != null)
                HandleException(ex);
        }

        /// <summary>
        ///     Kills the service for exceptions
        /// </summary>
        private void KillServiceFromException()
        {
            // The service reports exit code 574 to the service control manager.
            ExitCode = 574;
            // don't try to stop if we are already in that state...
            if (!IsInsideStop)
            {
                Stop();
            }
        }

        /// <summary>
        ///     Overridden onstop - sealed
        /// </summary>
        sealed protected override void OnStop()
        {
            try
            {
                // This flag is set first so that the task continuations see a stop in progress and
                // do not call Stop again.
                IsInsideStop = true;
                if (!IsConsole)
                {
                    // if running as a windows service, the stop must complete within a certain period or the service fails...
                    RequestAdditionalTime((int) TimeSpan.FromSeconds(30).TotalMilliseconds);
                }

                // A null task here means OnStart failed or has not yet assigned it, so there is
                // nothing to cancel or wait for.
                base.OnStop();

                // without a running task, there is nothing to stop...
                if (currentTask == null)
                {
                    LOG.Error("Stop called before OnStart has finished");
                    return;
                }


                // tell the primary service task to stop
                CancelTask();
                try
                {
                    // Wait blocks until the task observes the cancellation. A task that ignores
                    // the token keeps the stop waiting for as long as it runs.
                    currentTask.Wait();
                }
                catch (AggregateException aex)
                {
                    // The only failure treated as normal is a single OperationCanceledException.
                    // Anything else goes to HandleException.
                    if (aex.InnerExceptions.Count != 1 || !(aex.InnerExceptions[0] is OperationCanceledException))
                    {
                        throw;
                    }
                }

                LOG.Debug("Service OnStop completed");
                var assembly = Extensions.AssemblyHandler.GetEntryAssembly().GetName();
                LOG.Warn($"Stopped service {assembly.Name}, version {assembly.Version?.ToString()}");

                // OnCleanup runs only after the task has finished, so cleanup never races the
                // running work.
                OnCleanup();
            }
            catch (Exception e)
            {
                // never interrupt stop execution for unexpected exceptions, just report them.
                HandleException(e);
                if (IsConsole)
                    throw;
            }
            finally
            {
                // The flag is reset even when stopping fails, so a later Stop is not suppressed.
                IsInsideStop = false;
            }
        }

        /// <summary>
        ///     Logs the exception and kills the windows service so it doesn't limp along
        /// </summary>
        protected void HandleException(Exception e)
        {
            LOG.Error("Exception from service operations", e);
            ExitCode = 574;
            // OnCleanup can run twice, once from OnStop and again here, so implementations should
            // tolerate repeated calls. Failures inside it are swallowed so that the exit still
            // happens.
            OnHandleException(e);
            try
            {
                OnCleanup();
            }
            catch
            {
            }

            // In console mode the process is not exited here; the caller decides what happens
            // next.
            if (!IsConsole)
                Environment.Exit(574);
        }
    }
}
