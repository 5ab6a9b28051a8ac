// Stand-in for the explorer program's start: loads the extensions' object types, property providers and
// the saved grid layouts of the sample user.
using Connectivity.Explorer.ChangeOrderFW;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.ChangeOrderObjects.Forum;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Services;

namespace ExplorerProgram
{
    public static partial class Startup
    {
        static partial void LoadItemExtension();

        /// <summary>Starts from the sample data and registers what the extensions provide.</summary>
        public static void LoadExtensions()
        {
            ServerStore.Reset();
            var defs = ServerStore.Current.PropertyDefinitions;
            var recordType = new COAssociatedRecordObjectType();
            ExplorerApp.Application.ExplorerTypeManager[typeof(ICOAssociatedRecord)] = recordType;
            ExplorerApp.PropertyManager.Register(typeof(ICOAssociatedRecord), new PropertyProvider("Associated Records", defs));
            ExplorerApp.PropertyManager.Register(typeof(ChangeOrderExplorerObject), new ChangeOrderObjectTypePropertyProvider());
            ExplorerApp.PropertyManager.Register(typeof(FileExplorerObject), new FileObjectTypePropertyProvider(FileObjectType.FileObjectTypeName));
            ExplorerApp.PropertyManager.Register(typeof(MessageExplorerObject), new PropertyProvider("Messages", defs.FindAll(d => d.SystemName == "ForumMessageText" || d.SystemName == "CreateUser")));
            StoreLayout("Associated Records", "Name", "Title", "Revision", "State");
            StoreLayout("CO Preview", "Name", "Revision", "State(Ver)");
            StoreLayout("Message Board Tree", "ForumMessageText", "CreateUser");
            LoadItemExtension();
        }

        static void StoreLayout(string context, params string[] columns)
        {
            var state = new GridState();
            for (int i = 0; i < columns.Length; i++) state.Columns.Add(new GridState.GridColumnData(columns[i], i));
            ExplorerApp.Application.PersistenceObjMgr.Store(context, state);
        }
    }
}
