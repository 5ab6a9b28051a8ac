// Stand-in for the explorer program's toast notifications (Connectivity.Common.ToastWindow): a small
// borderless window in the screen's corner; every shown toast is recorded.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;

namespace Connectivity.Common
{
    public enum BlendStyle { Horizontal, Vertical }

    public partial class BlendFill
    {
        public BlendFill(BlendStyle style, Color start, Color finish) { Style = style; StartColor = start; FinishColor = finish; }
        public BlendStyle Style { get; private set; }
        public Color StartColor { get; private set; }
        public Color FinishColor { get; private set; }
    }

    public partial class ToastEventArgs : EventArgs
    {
        public ToastEventArgs(object tag) { Tag = tag; }
        public object Tag { get; private set; }
    }

    public partial class ToastWindow : Form
    {
        public static List<ToastWindow> Shown { get; } = new List<ToastWindow>();
        /// <summary>The user's preference: toasts on or off.</summary>
        public static bool GetEnableToastNotifications() { return Library.ApplicationPreferences.Get("ToastWindow", "Enabled", true); }
        public static void SetEnableToastNotifications(bool enabled) { Library.ApplicationPreferences.Set("ToastWindow", "Enabled", enabled); }

        public ToastWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(300, 80);
            StartPosition = FormStartPosition.Manual;
            Click += (s, e) => ToastClicked?.Invoke(this, new ToastEventArgs(Tag));
        }

        public BlendFill Blend { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        public StringAlignment HorizontalTextAlignment { get; set; }
        public StringAlignment VerticalTextAlignment { get; set; }
        public event EventHandler<ToastEventArgs> ToastClicked;

        public void PerformClick() { ToastClicked?.Invoke(this, new ToastEventArgs(Tag)); }

        /// <summary>Shows the toast without taking the focus; it closes itself after a few seconds.</summary>
        public void ShowNoActivate()
        {
            Shown.Add(this);
            if (!Library.ShowDialogs) return;
            var area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
            Show();
            var timer = new Timer { Interval = 5000 };
            timer.Tick += (s, e) => { timer.Dispose(); Close(); };
            timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Blend != null)
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, Blend.StartColor, Blend.FinishColor, Blend.Style == BlendStyle.Horizontal ? 0f : 90f))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            if (Image != null) e.Graphics.DrawImage(Image, 8, (Height - Image.Height) / 2);
            var format = new StringFormat { Alignment = HorizontalTextAlignment, LineAlignment = VerticalTextAlignment };
            e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), new RectangleF(48, 0, Width - 56, Height), format);
        }
    }
}
