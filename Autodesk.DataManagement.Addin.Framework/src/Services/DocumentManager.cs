/*
 * Tracks the host's open documents and the focused one from the host connector's events.
 * AppListener attaches the manager's Open, Activate and Close to the connector's events and later
 * detaches them from that same connector; calling HookEvents twice adds each handler twice.
 */
using System.Collections.Generic;

using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
    /// <summary>A document the host application opened, by the id it gave.</summary>
    public class Document : IDocument
    {
        public Document(IDocumentId id, IFile file)
        {
            Id = id;
            File = file;
        }

        public IDocumentId Id { get; private set; }
        public IFile File { get; private set; }
    }

    /// <summary>Keeps the documents the host has open and which of them has the focus.</summary>
    public class DocumentManager : IDocumentManager
    {
        /// <summary>
        /// Entries are compared by reference, since Document does not override Equals.
        /// </summary>
        private readonly List<IDocument> _documents = new List<IDocument>();

        public DocumentManager(IDataControllerManager dataCtrlManager)
        {
            DataCtrlManager = dataCtrlManager;
        }

        public IDataControllerManager DataCtrlManager { get; private set; }

        public IDocument Active { get; private set; }

        public IEnumerable<IDocument> Documents => _documents;

        /// <summary>
        /// Each call appends a new Document, even for an id already held.
        /// </summary>
        public IDocument Open(IDocumentId id, IFile file)
        {
            var doc = new Document(id, file);
            _documents.Add(doc);
            return doc;
        }

        /// <summary>
        /// Sets focus even for a document never opened here, and always returns true.
        /// </summary>
        public bool Activate(IDocument doc)
        {
            Active = doc;
            return true;
        }

        /// <summary>
        /// Returns true even when doc was not in the list.
        /// </summary>
        public bool Close(IDocument doc)
        {
            _documents.Remove(doc);
            if (Active == doc)
                Active = null;
            return true;
        }
    }

    /// <summary>
    /// Follows the host application's document events into the root's document manager.
    /// </summary>
    public class AppListener : IEventDispatcher
    {
        private readonly Root _root;
        private IAppConnector _hooked;

        public AppListener(Root root)
        {
            _root = root;
        }

        /// <summary>
        /// Null when the root's manager is another IDocumentManager type, and then HookEvents
        /// attaches nothing.
        /// </summary>
        private DocumentManager Documents => _root.DocManager as DocumentManager;

        public void HookEvents()
        {
            _hooked = _root.AppConnector;
            if (_hooked == null || Documents == null)
                return;
            _hooked.DocumentOpened += Documents.Open;
            _hooked.DocumentActivated += Documents.Activate;
            _hooked.DocumentClosing += Documents.Close;
        }

        public void UnhookEvents()
        {
            if (_hooked == null || Documents == null)
                return;
            // Delegate removal matches on target and method, so this detaches only when the root
            // still holds the manager instance that was hooked.
            _hooked.DocumentOpened -= Documents.Open;
            _hooked.DocumentActivated -= Documents.Activate;
            _hooked.DocumentClosing -= Documents.Close;
            _hooked = null;
        }
    }
}
