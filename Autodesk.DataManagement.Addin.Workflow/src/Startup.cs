/*
 * Workflow run at start-up that tries an automatic login and always reports success. Failures and
 * exceptions from that attempt are discarded. AutoLogin acts only when no connection exists and
 * the preferences enable auto-login. In that case it puts an auto LoginDataProvider on the shared
 * Param, which lets Login.Run switch to non-interactive mode.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public class Startup : Framework.Currency.Workflow
    {
        public override bool RequireConnection => false;

        protected override Result Run()
        {
            try
            {
                AutoLogin();
            }
            catch { }

            return new Result(true);
        }

        private Result AutoLogin()
        {
            if (!DataController.IsConnected && Autodesk.DataManagement.Addin.Framework.Configuration.VdfExtension.Preferenes.IsAutoLogin(SystemOptions.Preferences))
            {
                Param.DataProvider = new LoginDataProvider(new Framework.Currency.ConnectParam { IsAuto = true });
                return new Login().Execute(Param);
            }
            return new Result(true);
        }
    }
}
