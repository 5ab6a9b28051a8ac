// Stand-in for the explorer program's Items menu: each entry runs a job of the item extension and logs it.
using System.Windows.Forms;

namespace ExplorerProgram
{
    public partial class MainForm
    {
        partial void AddItemMenus(MenuStrip menu)
        {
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
