/*
 * Lets a reserve workflow derive options from a children association graph and the requested
 * files, with a typed variant.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public interface IReserveDataProvider : IDataProvider
    {
        ReserveOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles);
    }

    public interface IReserveDataProvider<TOptions> : IReserveDataProvider, IDataProvider where TOptions : ReserveOptions
    {
        /// <summary>
        /// Has the same parameters as the base method but returns TOptions, so an implementing
        /// class must provide both, one as an explicit implementation.
        /// </summary>
        TOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles);
    }
}
