/*
 * A check-out variant whose files also take part when they are already checked out, not only when
 * a check-out is possible.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public class UpdateProperties : CheckOut
    {
        protected override bool CanParticipate(IFileStatus status)
        {
            return IsCheckedOut(status) || status.CanParticipateCheckOut;
        }
    }
}
