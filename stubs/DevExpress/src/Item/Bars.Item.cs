// Stand-in for DevExpress bars (DevExpress.XtraBars): a bar manager holding items and a popup menu of them,
// shown as a WinForms context menu whose entries raise the items' ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public partial class BarManager : Component
    {
        public Form Form { get; set; }
        public object Images { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
    }

    public partial class BarItem
    {
        public BarItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarManager Manager { get; private set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public event ItemClickEventHandler ItemClick;
        /// <summary>Clicks the item: raises ItemClick when it is enabled.</summary>
        public void PerformClick() { if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
    }

    public partial class BarButtonItem : BarItem
    {
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
    }

    public partial class BarItemLink
    {
        public BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
    }

    public partial class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }
        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public List<BarItemLink> ItemLinks { get; } = new List<BarItemLink>();
        public BarItemLink AddItem(BarItem item) { var link = new BarItemLink(item); ItemLinks.Add(link); return link; }

        /// <summary>
        /// Each call builds a new ContextMenuStrip from the current ItemLinks, so links added after
        /// one show appear at the next. BeginGroup on the first entry adds no separator.
        /// </summary>
        public void ShowPopup(Point screenPoint)
        {
            var menu = new ContextMenuStrip();
            foreach (var link in ItemLinks)
            {
                if (link.BeginGroup && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                var item = link.Item;
                menu.Items.Add(new ToolStripMenuItem(item.Caption, null, (s, e) => item.PerformClick()) { Enabled = item.Enabled });
            }
            menu.Show(screenPoint);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
