// Stand-in for the explorer program's main window: the change orders and the file versions (with their
// "ItemLinked" value) of the sample server in grids, a menu that runs each job of the extensions, and a log of what they did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.Admin;
using Connectivity.Explorer.ChangeOrderFW;
using Connectivity.Explorer.ChangeOrderFW.Admin;
using Connectivity.Explorer.Framework;
using Connectivity.Services;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ExplorerProgram
{
    public partial class MainForm : ExplorerForm
    {
        readonly MenuStrip m_menu = new MenuStrip();
        readonly GridControl m_grid = new GridControl { Dock = DockStyle.Top, Height = 160 };
        readonly GridView m_view = new GridView();
        readonly GridControl m_files = new GridControl { Dock = DockStyle.Top, Height = 130 };
        readonly GridView m_fileView = new GridView();
        readonly TextBox m_log = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        partial void AddItemMenus(MenuStrip menu);

        public MainForm()
        {
            Text = "Explorer (stand-in)";
            Size = new System.Drawing.Size(900, 600);
            ExplorerApp.Application.ExplorerForm = this;
            foreach (var field in new[] { "Number", "Title", "StateName", "EditedBy" }) m_view.Columns.AddField(field);
            m_grid.MainView = m_view;
            foreach (var field in new[] { "Name", "VersionNumber", "Revision", "ItemLinked" }) m_fileView.Columns.AddField(field);
            m_files.MainView = m_fileView;
            Controls.Add(m_log);
            Controls.Add(m_files);
            Controls.Add(m_grid);
            Controls.Add(m_menu);
            MainMenuStrip = m_menu;

            var changeOrders = new ToolStripMenuItem("Change Orders");
            changeOrders.DropDownItems.Add("Open CO-000001", null, (s, e) => new CODetailForm(ServerStore.Current.ChangeOrders.First(c => c.Number == "CO-000001").Copy(), ComponentMode.EDIT_MODE).Show(this));
            changeOrders.DropDownItems.Add("Administration", null, (s, e) => ShowAdmin());
            changeOrders.DropDownItems.Add(new ToolStripSeparator());
            foreach (var job in Jobs.All(this))
            {
                var run = job.Value;
                changeOrders.DropDownItems.Add(job.Key, null, (s, e) => Log(run()));
            }
            m_menu.Items.Add(changeOrders);
            AddItemMenus(m_menu);
            Refresh(null, null);
            ExplorerApp.Application.DataChange += (s, e) => Refresh(null, null);
            WorkListManager.Instance.Reloaded += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(() => Log("Worklist: " + string.Join(", ", WorkListManager.Instance.ChangeOrders.Values.Select(c => c.Number))))); };
        }

        void Log(string text) { m_log.AppendText(text.Replace("\n", Environment.NewLine) + Environment.NewLine); Refresh(null, null); }

        void Refresh(object sender, EventArgs e) { m_grid.DataSource = ServerStore.Current.ChangeOrders.ToList(); m_files.DataSource = ServerStore.Current.FileVersions.ToList(); }

        void ShowAdmin()
        {
            var form = new Form { Text = "Administration", Size = new System.Drawing.Size(500, 500) };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (var page in new AdminTab[] { new ChangeOrderAdminPage(), new ChangeOrderGlobalAdminPage() })
            {
                ((IAdminInitializer)page).Initialize(page.AdminTabType);
                page.Dock = DockStyle.Fill;
                var tab = new TabPage(page.Label);
                tab.Controls.Add(page);
                tabs.TabPages.Add(tab);
            }
            form.Controls.Add(tabs);
            form.Show(this);
        }
    }

    static class Program
    {
        /// <summary>With job names as arguments, runs them with scripted answers and prints what they did;
        /// without, shows the main window.</summary>
        [STAThread]
        static int Main(string[] args)
        {
            Startup.LoadExtensions();
            var form = new MainForm();
            if (args.Length == 0)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowDialogs = true;
                Application.Run(form);
                return 0;
            }
            Jobs.Scripted = true;
            var jobs = Jobs.All(form);
            foreach (var j in ItemJobs.All(form, true)) jobs[j.Key] = j.Value;
            foreach (var name in args)
            {
                Func<string> job;
                Console.WriteLine(jobs.TryGetValue(name, out job) ? name + ": " + job() : "unknown job " + name + "; jobs: " + string.Join(" ", jobs.Keys));
            }
            return 0;
        }
    }
}
