/*
 * Check-out provider with one extra question: whether a file's properties may be updated.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public interface ICheckOutDataProvider : IReserveDataProvider<CheckOutOptions>
    {
        bool CanUpdateProperties(IFile file);
    }
}
