// Stand-in for the viewer's Application object: the document the host has open and its
// progress-error event. The host (Roamer.exe or an example) sets MainDocument.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static class Application
    {
        private static Document s_document = new Document();

        public static Document MainDocument
        {
            get { return s_document; }
            set { s_document = value; }
        }

        public static Document ActiveDocument
        {
            get { return s_document; }
        }

        public static event EventHandler<ProgressErrorReportingEventArgs> ProgressErrorReporting;

        internal static void ReportProgressError(object sender, string message)
        {
            ProgressErrorReporting?.Invoke(sender, new ProgressErrorReportingEventArgs(message));
        }
    }

    public class ProgressErrorReportingEventArgs : EventArgs
    {
        public ProgressErrorReportingEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
