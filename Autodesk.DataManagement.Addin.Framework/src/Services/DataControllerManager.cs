/*
 * Keeps named data controllers, one active controller and a fallback default, each created by
 * loading the Vault add-in assembly from the framework's own folder. The map is built in detached
 * mode, so the active controller may be one that is stored under no name, and removing a name does
 * not clear it by itself. Destroy and DestroyAll therefore clear and disconnect it explicitly.
 * Root creates one of these unless it is given another manager.
 */
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    public class DataControllerManager : IDataControllerManager
    {
        IDataController IDataControllerManager.CreateAndActivate(string name)
        {
            IDataController dataController = CreateDataController();
            if (dataController != null)
            {
                _controllers.Add(name, dataController);
                _controllers.Active = dataController;
            }
            return dataController;
        }

        /// <summary>
        /// Returns false for an unknown name. Clearing Active here is required because the detached
        /// map would otherwise keep pointing at the disconnected controller.
        /// </summary>
        bool IDataControllerManager.Destroy(string name)
        {
            IDataController dataController = _controllers.Get(name);
            if (dataController != null)
            {
                _controllers.Remove(name);
                if (_controllers.Active == dataController)
                    _controllers.Active = null;
                dataController.Disconnect(false);
                return true;
            }
            return false;
        }

        IDataController IDataControllerManager.Get(string name)
        {
            return _controllers.Get(name);
        }

        IDataController IDataControllerManager.Active
        {
            get
            {
                return _controllers.Active ?? DefaultDataController;
            }
            set
            {
                _controllers.Active = value;
            }
        }

        /// <summary>
        /// Disconnects each named controller and then the active one, which in detached mode may be
        /// unnamed, before replacing the map. Dropping the default means the next Active read
        /// builds a fresh one.
        /// </summary>
        void IDataControllerManager.DestroyAll()
        {
            foreach (var controller in _controllers.Entries)
                controller.Value.Disconnect(false);
            if (_controllers.Active != null)
                _controllers.Active.Disconnect(false);
            _controllers = new ObjectMapWithOneActive<string, IDataController>(true);
            if (_defaultDataController != null)
            {
                _defaultDataController.Disconnect(false);
                _defaultDataController = null;
            }
        }

        /// <summary>
        /// Created on first use. Its SystemOptions are replaced with the shared root's Options,
        /// while named controllers keep the private Options that CreateDataController gives them.
        /// </summary>
        private IDataController DefaultDataController
        {
            get
            {
                if (_defaultDataController == null)
                {
                    _defaultDataController = CreateDataController();
                    _defaultDataController.SystemOptions = Root.SharedInstance.Options;
                }
                return _defaultDataController;
            }
        }

        private IDataController CreateDataController()
        {
            IDataController dataController = Assembly.Load(AssemblyName.GetAssemblyName(Utilities.Application.GetFullPath("Autodesk.DataManagement.Addin.Vault.dll"))).CreateInstance("Autodesk.DataManagement.Addin.Vault.DataController") as IDataController;
            dataController.SystemOptions = new Options();
            return dataController;
        }

        private ObjectMapWithOneActive<string, IDataController> _controllers = new ObjectMapWithOneActive<string, IDataController>(true);
        private IDataController _defaultDataController;
    }
}
