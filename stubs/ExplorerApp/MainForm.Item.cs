// Stand-in for the explorer program's Items menu: each entry runs a job of the item extension and logs it.
using System.Windows.Forms;

namespace ExplorerProgram
{
    public partial class MainForm
    {
        partial void AddItemMenus(MenuStrip menu)
        {
            // The main view that "go to" focuses: the window's own grid.
            if (ViewControl == null) ViewControl = new Connectivity.Explorer.Framework.ControlActiveObject(this);
            // The user's settings objects (recent item numbers) are written back when the window closes.
            FormClosed += (s, e) => Connectivity.Common.XmlPersister.SaveAll();
            var items = new ToolStripMenuItem("Items");
            foreach (var job in ItemJobs.All(this, false))
            {
                var run = job.Value;
                items.DropDownItems.Add(job.Key, null, (s, e) => Log(run()));
            }
            menu.Items.Add(items);
        }
    }
}
