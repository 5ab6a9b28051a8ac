using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Library;
using Connectivity.Explorer.Framework;

using Type = Autodesk.DataManagement.Addin.Framework.Currency.Messaging.Type;

namespace Autodesk.DataManagement.Addin.Framework.Services.Messaging
{
    /// <summary>
    /// Base class for implementation of message
    /// </summary>
    public abstract class Impl : IMessage
    {
        /// <summary>
        /// Internally stored message text
        /// </summary>
        private string _text;

        /// <summary>
        /// Constructor which takes message text, message type and message origin
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="type"> Message type </param>
        /// <param name="origin"> Message origin </param>
        public Impl(string text, Type type, Origin origin = Origin.Unknown)
        {
            Text = text;
            Origin = origin;
            Type = type;
            Operation = Operations.None;
        }


        /// <summary>
        /// Message origin (server or client)
        /// </summary>
        public Origin Origin { get; private set; }


        /// <summary>
        /// Message type (error, warning or information)
        /// </summary>
        public Type Type { get; private set; }


        /// <summary>
        /// Performed operation when the message is produced
        /// </summary>
        public Operations Operation { get; set; }


        /// <summary>
        /// The exception which results in the message. It can be
        /// null if the message is not caused by any exception.
        /// </summary>
        public Exception Exception { get; protected set; }


        /// <summary>
        /// The actual message text
        /// </summary>
        public string Text
        {
            // The composed text is rebuilt on each read from the stored text plus the exception's
            // message, so a setter value comes back with the exception text appended.
            get
            {
                StringBuilder msg = new StringBuilder();

                // add main message text.
                if (!string.IsNullOrEmpty(_text))
                {
                    msg.Append(_text);
                }

                // Get the associated exception's message, if any
                if (Exception != null)
                {
                    // A line break is added only when both parts exist, so an exception-only
                    // message has no leading blank line.
                    if (msg.Length > 0)
                    {
                        msg.AppendLine(string.Empty);
                    }

                    msg.Append(ExceptionParser.GetMessage(Exception));
                }

                return msg.ToString();
            }
            // Only the plain text is stored; the exception part is never saved into _text.
            set { _text = value; }
        }


        /// <summary>
        /// Returns the string represenation of this message
        /// </summary>
        /// <returns> the string represenation of this message </returns>
        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Format is "Type,Origin,Text" followed by the full exception, stack trace included,
            // when one is set.
            msg.Append(Type.ToString()).Append(@",").Append(Origin).Append(@",").AppendLine(Text);

            if (Exception != null)
            {
                msg.AppendLine(Exception.ToString());
            }
            return msg.ToString();
        }
    }


    /// <summary>
    /// Class which stands for information message
    /// </summary>
    public class Info : Impl
    {
        /// <summary>
        /// Constructor which takes the message text and message origin information
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="origin"> Message origin </param>
        public Info(string text, Origin origin = Origin.Unknown) : base(text, Type.Info, origin) { }
    }


    /// <summary>
    /// Class represents warning message
    /// </summary>
    public class Warning : Impl
    {
        /// <summary>
        /// Constructor which takes message text, associated exception and message origin
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="ex"> Associated exception. null if no exception is related to this warning. </param>
        /// <param name="origin"> Message origin </param>
        public Warning(string text, Exception ex = null, Origin origin = Origin.Unknown) : base(text, Type.Warning, origin)
        {
            // Exception has a protected setter, so only these constructors or subclasses can
            // attach one.
            Exception = ex; 
        }


        /// <summary>
        /// Constructor which takes an associated exception
        /// </summary>
        /// <param name="ex"> The associated exception of this warning </param>
        public Warning(Exception ex) : this(null, ex, Origin.Unknown) { }
    }


    /// <summary>
    /// Class represents error message
    /// </summary>
    public class Error : Impl
    {
        /// <summary>
        /// Constructor which takes message text, associated exception and meesage origin
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="ex"> Associated exception. null if no exception is related to this error. </param>
        /// <param name="origin"> Message origin </param>
        public Error(string text, Exception ex = null, Origin origin = Origin.Unknown) : base(text, Type.Error, origin)
        {
            Exception = ex;
        }


        /// <summary>
        /// Constructor which takes the associated exception
        /// </summary>
        /// <param name="ex"> The associated exception of this error </param>
        public Error(Exception ex) : this(null, ex, Origin.Unknown) { }
    }


    /// <summary>
    /// Class represents local error
    /// </summary>
    public class LocalError : Error
    {
        /// <summary>
        /// Constructor which takes message text and associated exceptioin
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="ex"> Associated exception. null if no exception is related to this error. </param>
        public LocalError(string text, Exception ex = null) : base(text, ex, Origin.Local) { }


        /// <summary>
        /// Constructor which takes the associated exception for this local error message
        /// </summary>
        /// <param name="ex"> The associated exception for this local error message. </param>
        public LocalError(Exception ex) : this(null, ex) { }
    }


    /// <summary>
    /// Class represents remote error
    /// </summary>
    public class RemoteError : Error
    {
        /// <summary>
        /// Constructor which takes message text and associated exceptioin
        /// </summary>
        /// <param name="text"> Message text </param>
        /// <param name="ex"> Associated exception. null if no exception is related to this error. </param>
        public RemoteError(string text, Exception ex = null) : base(text, ex, Origin.Remote) { }


        /// <summary>
        /// Constructor which takes the associated exception for this remote error message
        /// </summary>
        /// <param name="ex"> The associated exception for this remote error message. </param>
        public RemoteError(Exception ex) : this(null, ex) { }
    }


    /// <summary>
    /// Default implementation of ILog interface
    /// </summary>
    public class Log : ILog
    {
        /// <summary>
        /// Default constructor which takes log title and log summary information
        /// as constructor parameters.
        /// Title is a short description/summary of the purpose of this log.
        /// Summary is concise description/summary of the contents of this log.
        /// </summary>
        /// <param name="title"> The title of this log </param>
        /// <param name="summary"> The summary of the contents of this log </param>
        public Log(string title, string summary)
        {
            Title = title;
            Summary = summary;
            // HasKey defaults to true, so the result dialog shows a file column unless a caller
            // turns it off.
            HasKey = true;
        }


        /// <summary>
        /// This method is used to add a message to this log
        /// </summary>
        /// <param name="msg"> The message object </param>
        public void Add(IMessage msg)
        {
            // A null key is stored as is; the dialog shows it blank.
            Add(null, msg);
        }


        /// <summary>
        /// This method is used to add a message to this log. The specified key is used to
        /// identify the object returns the message object in this log.
        /// </summary>
        /// <param name="key">The identifier for the message </param>
        /// <param name="msg">The message object </param>
        public void Add(string key, IMessage msg)
        {
            // Keys are not unique: duplicates and nulls are kept in insertion order.
            _messageList.Add(new Tuple<string, IMessage>(key, msg));
        }


        /// <summary>
        /// The collection of messages that have been added to this log
        /// </summary>
        public IList<Tuple<string, IMessage>> Messages => _messageList.AsReadOnly();


        /// <summary>
        /// Returns true if this log has no messages
        /// </summary>
        public bool IsEmpty => Messages.Count == 0;


        /// <summary>
        /// Short description/summary of the purpose of this Message
        /// </summary>
        public string Title { get; set; }


        /// <summary>
        /// Concise description/summary of the contents of this log
        /// </summary>
        public string Summary { get; set; }


        /// <summary>
        /// Indicates whether to include header "File" in the result 
        /// dialog control
        /// </summary>
        public bool HasKey { get; set; }



        /// <summary>
        /// The collection of messages that's been added to this log
        /// </summary>
        private List<Tuple<string, IMessage>> _messageList = new List<Tuple<string, IMessage>>();


        /// <summary>
        /// This static method is used to create an instance of the Restriction Log
        /// </summary>
        /// <param name="operationName">The name of the operation requiring restriction</param>
        /// <returns></returns>
        public static Log CreateRestrictionLog(string operationName)
        {
            // The operation name fills the title and summary format strings. An empty name yields
            // those strings with an empty insertion.
            return new Log(
                string.Format(Resource.RestrictionTitle, operationName), 
                string.Format(Resource.RestrictionMessage, operationName));
        }
    }



    /// <summary>
    /// Extension class for the ILog interface
    /// </summary>
    public static class ILogExtensions
    {
        /// <summary>
        /// This method is used to add a message to this log
        /// </summary>
        /// <param name="log">This Message Log</param>
        /// <param name="file">The file instance to be used as the message key</param>
        /// <param name="msg">The message object</param>
        public static void Add(this ILog log, IFile file, IMessage msg)
        {
            // The file name is the key, so two files with the same name are indistinguishable in
            // the dialog. A null file throws here.
            log.Add(file.Name, msg);
        }
    }


    /// <summary>
    /// Base class for a message handler
    /// </summary>
    public class Handler : IHandler
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Handler() : this(null) { }

        /// <summary>
        /// Constructor which set title
        /// </summary>
        /// <param name="title"></param>
        public Handler(string title = null)
        {
            // A null title falls back to the dialog title from the shared root's options when the
            // handler is created. Later option changes are not picked up.
            DialogTitle = title ?? Root.SharedInstance.Options.DialogTitle;
        }


        /// <summary>
        /// The title string applied to the message dialog
        /// </summary>
        public string DialogTitle { get;set; }


        /// <summary>
        /// This method can be used to display a message object to the user
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="type">the message type</param>
        public virtual void Output(string message, Type type = Type.Info)
        {
            // Empty text is silently dropped, so a message with neither text nor exception shows
            // nothing.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            // Only errors use the error dialog; warnings and info share the plain OK message box.
            if (type == Type.Error)
            {
                Library.ShowError(message, DialogTitle);
            }
            else
            {
                Library.ShowMessage(message, DialogTitle, ButtonConfiguration.Ok);
            }
        }
        

        /// <summary>
        /// This method can be used to display a message object to the user
        /// </summary>
        /// <param name="message">the message object</param>
        public virtual void Output(IMessage message)
        {
            if (message != null)
            {
                Output(message.Text, message.Type);
            }
        }                                                        
        

        /// <summary>
        /// This method can be used to display the a Log object to the user
        /// </summary>
        /// <param name="log">the message log to be displayed</param>
        public virtual void Output(ILog log)
        {
            ShowRestrictionDialog(log);
        }
                    

        /// <summary>
        /// Prompt
        /// </summary>
        /// <param name="message"> message </param>
        /// <returns> the result </returns>
        public virtual bool Prompt(string message)
        {
            // Any answer other than Yes, including closing the dialog, counts as false.
            return Library.ShowMessage(message, DialogTitle, ButtonConfiguration.YesNo) == DialogResult.Yes;
        }


        /// <summary>
        /// Prompt
        /// </summary>
        /// <param name="log">The message log containing the messages to be displayed</param>
        /// <returns> the result </returns>
        public virtual DialogResult Prompt(ILog log)
        {
            return ShowRestrictionDialog(log, true);
        }


        /// <summary>
        /// Create and show the restriction message dialog
        /// </summary>
        /// <param name="log">The message log containing the messages to be displayed</param>
        /// <param name="isPrompt">If set to true, the dialog will be configured as an interactive prompt</param>
        /// <returns></returns>
        private DialogResult ShowRestrictionDialog(ILog log, bool isPrompt = false)
        {
            bool hasError = false;
            bool hasWarning = false;
            ArrayList list = new ArrayList();
            foreach (Tuple<string, IMessage> item in log.Messages)
            {
                var key = item.Item1;
                var message = item.Item2;
                // Null messages are skipped: they neither show a row nor affect the dialog type.
                if (message != null)
                {
                    if (message.Type == Type.Warning)
                    {
                        hasWarning = true;
                    }
                    else if (message.Type == Type.Error)
                    {
                        hasError = true;
                    }
                    list.Add(new RestrictionsDialog.RestrictionReasonPair(
                        log.HasKey ? key : string.Empty,
                        message.Text)); 
                }
            }
            using (RestrictionsDialog dialog = new RestrictionsDialog(list))
            {
                // A prompt is always styled as Info even if errors are present. Otherwise the
                // style follows severity: error, then warning, then info.
                dialog.Type = isPrompt ? RestrictionsDialog.DialogType.Info  
                    : hasError ? RestrictionsDialog.DialogType.Error
                    : hasWarning ? RestrictionsDialog.DialogType.Warning
                    : RestrictionsDialog.DialogType.Info;
                dialog.ShowDetails = true;
                dialog.ItemsDisplay = log.HasKey;
                dialog.Buttons = isPrompt ? RestrictionsDialog.ButtonConfiguration.YesNo : RestrictionsDialog.ButtonConfiguration.Ok;
                dialog.SetMessagesExplicit(log.Title, log.Summary, string.Empty, string.Empty);
                // Shows the dialog modally; the using block disposes it after it closes. A
                // non-prompt dialog returns the OK result.
                return dialog.ShowDialog();
            }
        }
    }
}
