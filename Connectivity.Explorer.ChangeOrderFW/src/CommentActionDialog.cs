/*
 * Shows a dialog that asks for a comment on a change-order activity, with a check box to e-mail
 * it. The dialog builds two things from what was entered: a Message for the change order's board
 * and, optionally, a MessageEmail. The e-mail also needs SetChangeOrderInformation to have been
 * called with the change order and the target state. The Mode setting can make the comment
 * read-only.
 */
using System.Linq;
using System.Windows.Forms;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Framework;
using Connectivity.Services.ChangeOrder;
using Message = Connectivity.Services.ChangeOrder.Message;

namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>The comment box of the comment dialog, in the mode it was opened for.</summary>
    public class CommentActionControl : UserControl
    {
        /// <summary>
        /// In this dialog only VIEW_MODE has an effect: setting Mode to it makes the comment box
        /// read-only.
        /// </summary>
        public enum OpenMode { ADD_MODE, REPLY_MODE, VIEW_MODE }

        public CommentActionControl()
        {
            Comment = new TextBox { Multiline = true, Dock = DockStyle.Fill };
            Controls.Add(Comment);
        }

        public TextBox Comment { get; private set; }
    }

    /// <summary>
    /// Asks for the comment that goes with a change-order activity; optionally e-mails it to the
    /// change order's routing members.
    /// </summary>
    public class CommentActionDialog : XtraExplorerDialog
    {
        private readonly Label m_text = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly CommentActionControl m_comment = new CommentActionControl { Dock = DockStyle.Fill };
        private readonly CheckBox m_email = new CheckBox { Dock = DockStyle.Bottom, Text = "E-mail the routing members" };
        private CommentActionControl.OpenMode m_mode;
        private ChangeOrder m_changeOrder;
        private string m_toState;

        /// <summary>
        /// The comment argument fills the box beforehand. The box stays editable until Mode is set
        /// to VIEW_MODE.
        /// </summary>
        public CommentActionDialog(string title, string text, string comment)
        {
            Text = title;
            Size = new System.Drawing.Size(420, 260);
            m_text.Text = text;
            m_comment.Comment.Text = comment;
            Controls.Add(m_comment);
            Controls.Add(m_email);
            Controls.Add(m_text);
            AddOkCancel(Controls);
        }

        public CommentActionControl.OpenMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; m_comment.Comment.ReadOnly = value == CommentActionControl.OpenMode.VIEW_MODE; }
        }

        public string CommentText
        {
            get { return m_comment.Comment.Text; }
            set { m_comment.Comment.Text = value; }
        }

        public bool SendEmail
        {
            get { return m_email.Checked; }
            set { m_email.Checked = value; }
        }

        /// <summary>
        /// MessageEmail returns null unless this has been called. Calling it also sets the e-mail
        /// check box, replacing whatever the user or SendEmail set before.
        /// </summary>
        public void SetChangeOrderInformation(ChangeOrder changeOrder, string toState, bool sendEmail)
        {
            m_changeOrder = changeOrder;
            m_toState = toState;
            m_email.Checked = sendEmail;
        }

        /// <summary>The comment as a message on the change order's board.</summary>
        public Message Message
        {
            // A new Message is built on every read. Its subject is the dialog's title and its text
            // is the current comment.
            get { return new Message { Subject = Text, Text = CommentText }; }
        }

        /// <summary>The e-mail to the routing members, or null when none is to be sent.</summary>
        public MessageEmail MessageEmail
        {
            get
            {
                if (!SendEmail || m_changeOrder == null)
                    return null;
                // For example, change order number "CO-7" and target state "Approved" give the
                // subject "CO-7 Approved".
                var email = new MessageEmail { Subject = m_changeOrder.Number + " " + m_toState, Body = CommentText };
                // The change order manager is queried on every read of this property. Each routing
                // member's user name becomes one recipient.
                email.To.AddRange(ChangeOrderMgr.Instance.GetRoutingMembersByChangeOrderId(m_changeOrder.Id).Members.Select(m => m.UserName));
                return email;
            }
        }
    }
}
