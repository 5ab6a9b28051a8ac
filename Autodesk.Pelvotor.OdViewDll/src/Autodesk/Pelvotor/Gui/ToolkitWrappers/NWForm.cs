using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    /// <summary>
    /// The application's form; the main window holds the dock windows by id.
    /// </summary>
    public class NWForm : Form
    {
        public static NWForm ApplicationMainWnd { get; set; }

        readonly Dictionary<string, IDockWindow> m_dockWindows = new Dictionary<string, IDockWindow>();

        public void AddDockWindow(string id, IDockWindow window)
        {
            m_dockWindows[id] = window;
        }

        public IDockWindow GetDockWindow(string id)
        {
            m_dockWindows.TryGetValue(id, out var window);
            return window;
        }
    }
}
