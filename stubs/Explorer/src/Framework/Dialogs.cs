// Stand-in for the explorer program's dialog base (Connectivity.Explorer.Framework.XtraExplorerDialog):
// a dialog shows modally, unless an answer was queued for it (a test, a scripted run), which it then
// takes without showing.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Connectivity.Explorer.Framework
{
    public static partial class DialogAnswers
    {
        static readonly Dictionary<string, Queue<Tuple<DialogResult, Action<Form>>>> s_answers = new Dictionary<string, Queue<Tuple<DialogResult, Action<Form>>>>();

        /// <summary>The next ShowDialog of a dialog of type T answers result, after fill has set its fields.</summary>
        public static void Queue<T>(DialogResult result, Action<T> fill = null) where T : Form
        {
            Queue<Tuple<DialogResult, Action<Form>>> q;
            if (!s_answers.TryGetValue(typeof(T).Name, out q)) s_answers[typeof(T).Name] = q = new Queue<Tuple<DialogResult, Action<Form>>>();
            q.Enqueue(Tuple.Create(result, fill == null ? (Action<Form>)null : f => fill((T)f)));
        }

        public static void Clear() { s_answers.Clear(); }
        public static int Pending(string dialogTypeName) { Queue<Tuple<DialogResult, Action<Form>>> q; return s_answers.TryGetValue(dialogTypeName, out q) ? q.Count : 0; }

        /// <summary>Shows the dialog, or answers it from the queue.</summary>
        public static DialogResult Show(Form dialog, Func<DialogResult> show)
        {
            Queue<Tuple<DialogResult, Action<Form>>> q;
            for (var t = dialog.GetType(); t != null && t != typeof(Form); t = t.BaseType)
                if (s_answers.TryGetValue(t.Name, out q) && q.Count > 0)
                {
                    var answer = q.Dequeue();
                    answer.Item2?.Invoke(dialog);
                    dialog.DialogResult = answer.Item1;
                    return answer.Item1;
                }
            return show();
        }
    }

    public partial class XtraExplorerDialog : DevExpress.XtraEditors.XtraForm
    {
        public XtraExplorerDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public new DialogResult ShowDialog() { return DialogAnswers.Show(this, () => base.ShowDialog()); }
        public new DialogResult ShowDialog(IWin32Window owner) { return DialogAnswers.Show(this, () => base.ShowDialog(owner)); }

        /// <summary>Adds OK and Cancel buttons at the bottom.</summary>
        protected void AddOkCancel(Control.ControlCollection controls)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
