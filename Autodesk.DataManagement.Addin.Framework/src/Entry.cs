/*
 * Gives add-in code one static entry point onto the process-wide Root.SharedInstance, and every
 * property and call here reads or writes that shared root, its Options or its data controller
 * manager. Init renames the application. The property setters change the icon, font, profile,
 * dialog title, app connector and active controller. Shutdown ends the session. Trace output can
 * be sent to a single listener through the two listener methods.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

using ExplorerAddinFramework = Connectivity.Explorer.Framework;

namespace Autodesk.DataManagement.Addin.Framework
{
    public static class Entry
    {
        public static void Init(string appName) {
            Root.SharedInstance.Init(appName);
        }

        /// <summary>
        /// Stops the CIPService heartbeat first, then lets the root save preferences, disconnect
        /// its data controllers and uninitialize analytics.
        /// </summary>
        public static void Shutdown() {
            ExplorerAddinFramework.CIPService.GetInstance().KillHeartBeat();
            Root.SharedInstance.Shutdown();
        }

        public static string AppName {
            get { return Root.SharedInstance.Name; }
        }

        public static Version AppVersion {
            get { return Root.SharedInstance.Version; }
        }

        public static System.Drawing.Icon AppIcon {
            get { return Root.SharedInstance.Options.Icon; }
            set { Root.SharedInstance.Options.Icon = value; }
        }

        public static Font AppFont {
            get { return Root.SharedInstance.Options.Font; }
            set { Root.SharedInstance.Options.Font = value; }
        }

        public static string Profile {
            get { return Root.SharedInstance.Options.Profile; }
            set { Root.SharedInstance.Options.Profile = value; }
        }

        public static string DialogTitle {
            get { return Root.SharedInstance.Options.DialogTitle; }
            set { Root.SharedInstance.Options.DialogTitle = value; }
        }

        public static void UseAddinTraceListener()
        {
            UserCustomTraceListener(new AddinTraceListener());
        }

        /// <summary>
        /// Clearing first removes every listener already registered, the default one included, so
        /// afterwards trace and assert output reaches only the given listener.
        /// </summary>
        public static void UserCustomTraceListener(TraceListener listener)
        {
            Trace.Listeners.Clear();
            Trace.Listeners.Add(listener);
        }

        public static IApplicationPreferencesService Preferences {
            get { return Options.Preferences; }
        }

        public static Options Options {
            get { return Root.SharedInstance.Options; }
        }

        public static IAppConnector AppConnector {
            get { return Root.SharedInstance.AppConnector; }
            set { Root.SharedInstance.AppConnector = value; }
        }

        /// <summary>
        /// With the default DataControllerManager, reading falls back to its lazily created default
        /// controller when no controller is active.
        /// </summary>
        public static IDataController ActiveDataController {
            get { return Root.SharedInstance.DataCtrlManager.Active; }
            set { Root.SharedInstance.DataCtrlManager.Active = value; }
        }
    }
}
