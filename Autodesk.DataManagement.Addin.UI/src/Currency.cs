using System.Drawing;

namespace Autodesk.DataManagement.Addin.UI.Currency
{
    /// <summary>An entry shown in a list: its name and its icon.</summary>
    public interface INode
    {
        string Name { get; }
        Image Icon { get; }
    }

    /// <summary>What a list view navigates in.</summary>
    public interface INavigationModel { }

    /// <summary>A view model that keeps its settings between sessions.</summary>
    public interface IPersistableViewModel
    {
        void Load();
        void Save();
    }
}
