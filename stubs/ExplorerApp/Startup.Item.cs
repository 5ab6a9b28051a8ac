// Stand-in for the explorer program's loading of the item extension: the associated-files grid's property
// provider and explorer object type are registered, as the program does for an extension's object types, and the
// program's item paste handler.
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;

namespace ExplorerProgram
{
    public static partial class Startup
    {
        static partial void LoadItemExtension()
        {
            ExplorerApp.PropertyManager.Register(typeof(FileAssociationExplorerObject), new FileAssociationObjectType("Item Files"));
            ExplorerApp.Instance.ExtHandlerManager.RegisterCommandHandler("item.paste", new ItemPasteHandler());
        }
    }
}
