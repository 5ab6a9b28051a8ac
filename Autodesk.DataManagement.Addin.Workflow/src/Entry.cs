/*
 * Static entry points that build a Startup, Login or Logout workflow, set its interactivity and
 * execute it. Startup is interactive unless silent is set. Login is interactive only when no
 * provider is given. Logout takes its interactivity from reloginOption, which Logout.Run passes on
 * to Disconnect.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Workflow
{
    public static class Entry
    {
        public static Result Startup(bool silent)
        {
            var workflow = new Startup();
            var param = new ExecutionParam
            {
                Interactive = !silent
            };
            return workflow.Execute(param);
        }

        public static Result Startup()
        {
            return Startup(false);
        }

        public static Result Login(ILoginDataProvider provider = null, IHandler msgHandler = null)
        {
            var workflow = new Login
            {
                DataProvider = provider,
                MessageHandler = msgHandler,
                Interactive = provider is null
            };
            return workflow.Execute(null);
        }

        public static Result Logout(IHandler msgHandler = null, bool reloginOption = true)
        {
            var workflow = new Logout
            {
                MessageHandler = msgHandler,
                Interactive = reloginOption
            };
            return workflow.Execute(null);
        }
    }
}
