using System;
using System.Threading.Tasks;
using Autodesk.Bim360.Logging;

namespace Autodesk.Bim360.Support.Services
{

    /// <summary>
    ///     Basic pausable console task service
    /// </summary>
    /// <remarks>
    ///     Implementing this Windows 
    ///     <see cref="System.ServiceProcess.ServiceBase">Service</see>
    ///     with a single <see cref="Task">Task</see> can be used as a console application
    ///     by calling <see cref="ConsoleTaskService.Begin">Begin</see>, <see cref="Pause">Pause</see> 
    ///     <see cref="Continue">Continue</see> and <see cref="ConsoleTaskService.End">End</see> to start and stop the process
    ///     or as a service on the service host
    ///     This class should be inherited from to create specific implementations
    ///     with the 
    ///     <see cref="ConsoleTaskService.StartTask">StartTask</see>,
    ///     <see cref="PausableConsoleTaskService.PauseTask">PauseTask</see>,
    ///     <see cref="PausableConsoleTaskService.ContinueTask">ContinueTask</see>,
    ///     <see cref="ConsoleTaskService.OnCleanup">OnCleanup</see>,
    ///     <see cref="ConsoleTaskService.OnStartup">OnStartup</see> and
    ///     <see cref="ConsoleTaskService.OnHandleException">OnHandleException</see> 
    ///     methods being overridden 
    ///</remarks>
    public abstract class PausableConsoleTaskService : ConsoleTaskService, IPausableServiceOnConsole
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(PausableConsoleTaskService));
        /// <summary>
        ///     Sub-class implements this method with the actual service task pause operations
        /// </summary>
        protected abstract void PauseTask();

        /// <summary>
        ///     Sub-class implements this method with the actual service task resume operations
        /// </summary>
        protected abstract void ContinueTask();

        protected PausableConsoleTaskService()
        {
            // This overrides the false value set by the base constructor.
            CanPauseAndContinue = true;
        }


        /// <summary>
        ///     Flag showing the pause state of this service
        /// </summary>
        private bool paused;

        /// <summary>
        ///     Inherited 'Resume' call - we don't need another name
        /// </summary>
        public void Continue()
        {
            // Continue and Pause act only when the state would change, so repeated console calls
            // do nothing.
            if(paused)
                OnContinue();
        }

        /// <summary>
        ///     Inherited 'Pause' call - we don't need another name
        /// </summary>
        public void Pause()
        {
            if (!paused)
                OnPause();
        }

        /// <summary>
        ///     Overridden OnContinue - sealed
        /// </summary>
        sealed protected override void OnContinue()
        {
            try
            {
                // The paused flag is cleared only after ContinueTask succeeds, so a failed resume
                // leaves the service marked as paused.
                ContinueTask();
                base.OnContinue();
                LOG.Debug("Primary task continued");
                paused = false;
            }
            catch (Exception e)
            {
                HandleException(e);
                if (IsConsole)
                    throw;
            }
        }


        /// <summary>
        ///     Overridden OnPause - sealed
        /// </summary>
        sealed protected override void OnPause()
        {
            try
            {
                // The flag is set before PauseTask, so if PauseTask throws the service still
                // counts as paused and Continue remains available.
                paused = true;
                base.OnPause();
                LOG.Debug("Primary task paused");
                PauseTask();
            }
            catch (Exception e)
            {
                HandleException(e);
                if (IsConsole)
                    throw;
            }
        }
    }
}
