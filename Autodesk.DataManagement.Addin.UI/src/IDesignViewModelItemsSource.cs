/*
 * Adds to IViewModelItemsSource a get-only list of IFileDataNodeTree objects.
 */
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public interface IDesignViewModelItemsSource : IViewModelItemsSource
    {
        IList<IFileDataNodeTree> FileItemDependencyTrees { get; }
    }
}
