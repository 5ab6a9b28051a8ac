/*
 * Disconnects from the vault. Prepare cancels with an info message when no connection exists, so
 * Run only executes while connected. Run passes the workflow's Interactive flag to Disconnect. On
 * success it saves preferences and refreshes the document title, ignoring any error from the title
 * update.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public class Logout : Framework.Currency.Workflow
    {
        public override bool RequireConnection => false;

        protected override Result Prepare()
        {
            if (!DataController.IsConnected)
                return new Result(ExitCode.CANCEL, new Info(Resource.ErrAlreadyLoggedOut));
            return base.Prepare();
        }

        protected override Result Run()
        {
            var result = DataController.Disconnect(Interactive);
            if (result)
            {
                SystemOptions.Preferences.Save();
                try
                {
                    AppConnector?.UpdateDocumentTitle();
                }
                catch { }
            }
            return result;
        }
    }
}
