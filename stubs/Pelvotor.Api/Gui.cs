// Stand-in for the viewer's GUI helpers that its plug-ins call.
namespace Autodesk.Pelvotor.Gui.Common
{
    public static class ClipboardUtils
    {
        public static void SetText(string text)
        {
            System.Windows.Forms.Clipboard.SetText(text);
        }
    }
}
