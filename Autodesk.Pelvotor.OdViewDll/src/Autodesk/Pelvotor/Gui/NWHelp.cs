using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui
{
    /// <summary>
    /// The application's help front: records each topic shown, unless help requests are ignored.
    /// </summary>
    public static class NWHelp
    {
        public static bool IgnoreHelpRequest { get; set; }

        public static List<string> Shown { get; } = new List<string>();

        public static void ShowHelp(IHelp help)
        {
            if (IgnoreHelpRequest || help == null)
                return;
            Shown.Add(help.HelpFile + "#" + help.HelpID);
        }
    }
}
