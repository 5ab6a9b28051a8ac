/*
 * Exposes the connection parameters that a login workflow reads from its data source.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public interface ILoginDataProvider : IDataProvider
    {
        ConnectParam ConnectParam { get; }
    }
}
