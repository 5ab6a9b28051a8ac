using System.Drawing;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A help source: an id within a help file, shown on request.
    /// </summary>
    public interface IHelp
    {
        string HelpID { get; set; }
        string HelpFile { get; set; }
        void ShowHelp();
        bool TryShowHelpForHighlight();
        bool TryShowHelpAtScreenPoint(Point screenPos);
    }

    /// <summary>
    /// Lets a handler take over a help request; setting Handled stops the default help.
    /// </summary>
    public class OverrideHelpArgs : System.EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void OverrideHelpHandler(IHelp sender, OverrideHelpArgs args);

    public interface IToggleCommand
    {
        void Execute(object parameter, LcUCIPExecutionContext context);
    }

    public interface IDock
    {
        bool Closed { get; set; }
    }

    public interface IDockWindow
    {
        void Activate();
    }

    /// <summary>
    /// Tooltip callback the bridge keeps for the native side.
    /// </summary>
    public interface ITooltipCB
    {
    }

    public enum DialogButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        RetryCancel,
        AbortRetryIgnore
    }

    public enum DialogButtonID
    {
        None,
        Button1,
        Button2,
        Button3
    }
}
