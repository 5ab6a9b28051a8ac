/*
 * Holds the application-wide services: the name and version, the data controller and document
 * managers, the options, the app connector and the analytics provider. Name and version are stored
 * in the client framework library's static ApplicationName and ApplicationVersion. The constructor
 * builds the managers in dependency order, with the document manager receiving the data controller
 * manager. SharedInstance creates one default-named instance on first access. Events from the
 * current app connector go through an AppListener, which also serves as the event dispatcher.
 */
using System;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    public class Root
    {
        public Root(string name="Autodesk Addin", IDataControllerManager dataCtrlManager=null)
        {
            Name = name;
            Version = Autodesk.DataManagement.Addin.Framework.Utilities.Application.AssemblyVersion;
            _appListener = new AppListener(this);           
            DataCtrlManager = dataCtrlManager ?? new DataControllerManager();
            DocManager = new DocumentManager(DataCtrlManager);
            Options = new Options();
            Options.DialogTitle = name;
            // Fills the library-wide icon only when nothing has set it yet, so an icon configured
            // earlier is kept.
            if (ApplicationConfiguration.ApplicationIcon == null)
                ApplicationConfiguration.ApplicationIcon = Options.Icon;
        }


        public void Init(string name) {
            Name = name;
        }

        /// <summary>
        /// Preferences are saved before controllers are disconnected. Analytics is optional and is
        /// skipped when no provider was set.
        /// </summary>
        public void Shutdown() {
            Options.Preferences.Save();
            DataCtrlManager.DestroyAll();
            if (AnalyticsProvider != null)
                AnalyticsProvider.Uninitialize();
        }

        #region Public Properties
        public string Name
        {
            get { return Autodesk.DataManagement.Client.Framework.Library.ApplicationName; }
            private set { Autodesk.DataManagement.Client.Framework.Library.ApplicationName = value; }
        }

        public Version Version
        {
            get { return Autodesk.DataManagement.Client.Framework.Library.ApplicationVersion; }
            private set { Autodesk.DataManagement.Client.Framework.Library.ApplicationVersion = value; }
        }

        public IDocumentManager DocManager { get; private set; }

        public IAppConnector AppConnector
        {
            get { return _appConnector; }
            set
            {
                // Assigning the same connector again does nothing. Otherwise the listener is
                // unhooked while the old connector is still current and hooked again after the
                // swap.
                if (!Object.Equals(_appConnector, value))
                {
                    _appListener.UnhookEvents();
                    _appConnector = value;
                    _appListener.HookEvents();
                }
            }
        }

        public IAnalyticsProvider AnalyticsProvider { get; set; }

        public IDataControllerManager DataCtrlManager { get; private set; }

        public IEventDispatcher EventDispatcher
        {
            get { return _appListener; }
        }

        public Options Options { get; private set; }
        #endregion

        #region private members
        static private Root _instance;
        private IAppConnector _appConnector;
        private AppListener _appListener;

        #endregion  
        public static Root SharedInstance
        {
            get { return _instance ?? (_instance = new Root()); }
        }
    }
}
