/*
 * Builds and shows a modal Windows Forms dialog with a text label and one to three buttons. It
 * returns the 1-based number of the button pressed, or 0 when the window is closed another way.
 * The shorter Show overloads fill their missing arguments with None or empty strings and forward
 * to the full overload. Button texts come from the caller's custom strings when the first one is
 * given, and otherwise from the DialogButtons choice.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui
{
    /// <summary>
    /// The application's message box: up to three custom button texts over a standard window.
    /// Returns the number of the pressed button, 1 to 3 (0 when closed).
    /// </summary>
    public static class NWMessageBox
    {
        public enum Icon
        {
            None,
            Information,
            Warning,
            Error,
            Question
        }

        public static int Show(string message, string caption)
        {
            // Gives a single OK button. With DialogButtonID.None no AcceptButton is set, so no
            // button is marked as the one Enter presses.
            return Show(message, caption, DialogButtons.OK, Icon.None, DialogButtonID.None, "", "", "", "", "", "", "");
        }

        public static int Show(string message, string caption, DialogButtons buttons, Icon icon, string checkText,
            string help, string button1, string button2, string button3)
        {
            // Any custom button texts given here take precedence over the buttons choice; details
            // and footer stay empty.
            return Show(message, caption, buttons, icon, DialogButtonID.None, checkText, "", "", help, button1, button2, button3);
        }

        public static int Show(string message, string caption, DialogButtons buttons, Icon icon, DialogButtonID defaultButton,
            string checkText, string details, string footer, string help)
        {
            return Show(message, caption, buttons, icon, defaultButton, checkText, details, footer, help, "", "", "");
        }

        public static int Show(string message, string caption, DialogButtons buttons, Icon icon, DialogButtonID defaultButton,
            string checkText, string details, string footer, string help, string button1, string button2, string button3)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, AutoSize = true })
            {
                // When details are given, they follow the message after a blank line in the same
                // label.
                var text = string.IsNullOrEmpty(details) ? message : message + "\n\n" + details;
                var flow = new FlowLayoutPanel { AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.TopDown };
                flow.Controls.Add(new Label { Text = text, AutoSize = true });
                var labels = ButtonTexts(buttons, button1, button2, button3);
                // Stays 0 unless a button's click handler runs, so closing the window from its
                // title bar returns 0.
                int pressed = 0;
                for (int i = 0; i < labels.Length; i++)
                {
                    // Copied on each pass because a for loop shares one variable. Without the
                    // copy, every handler would capture the final value of i.
                    int index = i + 1;
                    var b = new Button { Text = labels[i] };
                    b.Click += (s, e) => { pressed = index; form.Close(); };
                    flow.Controls.Add(b);
                    // DialogButtonID casts to 0 for None and 1 to 3 for Button1 to Button3. For
                    // example, Button2 makes the second button the form's AcceptButton.
                    if ((int)defaultButton == index)
                        form.AcceptButton = b;
                }
                // Sizes the panel to its contents before it is added to the auto-sized form.
                flow.Size = flow.PreferredSize;
                form.Controls.Add(flow);
                // Blocks until the form closes; the using block then disposes the form.
                form.ShowDialog();
                return pressed;
            }
        }

        static string[] ButtonTexts(DialogButtons buttons, string b1, string b2, string b3)
        {
            // Custom texts are read as a prefix: b2 counts only when b1 is set, and b3 only when
            // b2 is set too. For example, b1 "Save", b2 "" and b3 "Quit" give just one button,
            // Save.
            if (!string.IsNullOrEmpty(b1))
            {
                if (string.IsNullOrEmpty(b2)) return new[] { b1 };
                return string.IsNullOrEmpty(b3) ? new[] { b1, b2 } : new[] { b1, b2, b3 };
            }
            // With no custom texts, the buttons value decides; OK and any value not listed give a
            // single OK.
            switch (buttons)
            {
                case DialogButtons.OKCancel: return new[] { "OK", "Cancel" };
                case DialogButtons.YesNo: return new[] { "Yes", "No" };
                case DialogButtons.YesNoCancel: return new[] { "Yes", "No", "Cancel" };
                case DialogButtons.RetryCancel: return new[] { "Retry", "Cancel" };
                case DialogButtons.AbortRetryIgnore: return new[] { "Abort", "Retry", "Ignore" };
                default: return new[] { "OK" };
            }
        }
    }
}
