/*
 * LoginDataProvider carries a ConnectParam into the Login workflow. Login works without an
 * existing connection, and Prepare cancels it with an info message when a connection already
 * exists. Run connects using the provider's parameters, or defaults when there is no login
 * provider. On success it saves preferences and refreshes the document title.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public class LoginDataProvider : DataProviderAdaptor, ILoginDataProvider
    {
        public LoginDataProvider(ConnectParam param)
        {
            ConnectParam = param;
        }

        public ConnectParam ConnectParam { get; private set; }
    }

    public class Login : Framework.Currency.Workflow
    {
        public override bool RequireConnection => false;

        protected override Result Prepare()
        {
            if (DataController.IsConnected)
                return new Result(ExitCode.CANCEL, new Info(Resource.ErrAlreadyLoggedIn));
            return base.Prepare();
        }

        protected override Result Run()
        {
            // An automatic login outside a console app runs non-interactively when the application
            // has no main window.
            if (DataProvider is LoginDataProvider dp && dp.ConnectParam?.IsAuto == true && !SystemOptions.IsConsoleApp)
            {
                if (!Application.HasMainWindow)
                {
                    Interactive = false;
                }
            }
            ConnectParam param = null;
            if (DataProvider is ILoginDataProvider provider)
            {
                param = provider.ConnectParam;
                // A login provider that supplies no ConnectParam ends the workflow as a success
                // without connecting.
                if (param is null)
                    return new Result(ExitCode.SUCCESS, null, null);
            }

            if (param is null)
                param = new ConnectParam();

            // Non-interactive runs pass IsSilent to Connect.
            if (!Interactive)
                param.IsSilent = true;
            var result = DataController.Connect(param);
            if (result)
            {
                SystemOptions.Preferences.Save();
                // A failure to update the title is ignored, so a successful connection is still
                // reported as successful.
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
