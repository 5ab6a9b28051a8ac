// Stand-in for the viewer API's element classes and state-event watchers: a watcher forwards the
// kernel's notifications for one element class or event object, in one document, to the managed
// handlers of one add-in event. The kernel stand-in notifies through StateWatcher.Notify.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedItemChangedEventArgs : EventArgs
    {
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>The class of a document element, as state watchers are bound to it.</summary>
    public sealed class LcOpElementClass
    {
        internal LcOpElementClass(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class LcOpLightsElement
    {
        private static readonly LcOpElementClass s_class = new LcOpElementClass("LcOpLightsElement");

        public static LcOpElementClass GetClass() { return s_class; }
    }

    public static class LcOpBackgroundElement
    {
        private static readonly LcOpElementClass s_class = new LcOpElementClass("LcOpBackgroundElement");

        public static LcOpElementClass GetClass() { return s_class; }
    }

    public static class LcOpToneMappingElement
    {
        private static readonly LcOpElementClass s_class = new LcOpElementClass("LcOpToneMappingElement");

        public static LcOpElementClass GetClass() { return s_class; }
    }

    public static class LcOpRenderSettingElement
    {
        private static readonly LcOpElementClass s_class = new LcOpElementClass("LcOpRenderSettingElement");

        public static LcOpElementClass GetClass() { return s_class; }
    }

    public static class LcOpTextureSpaceElement
    {
        private static readonly LcOpElementClass s_class = new LcOpElementClass("LcOpTextureSpaceElement");

        public static LcOpElementClass GetClass() { return s_class; }
    }

    /// <summary>
    /// One watcher is shared by all handlers of one event field; it is bound to the document and
    /// source (element class or event object) of the Add that made it.
    /// </summary>
    public abstract class StateWatcher
    {
        private static readonly List<StateWatcher> s_live = new List<StateWatcher>();

        internal StateWatcher(Document document, object source, bool changing)
        {
            Document = document;
            Source = source;
            Changing = changing;
            lock (s_live)
            {
                s_live.Add(this);
            }
        }

        public Document Document { get; private set; }

        internal object Source { get; private set; }

        internal bool Changing { get; private set; }

        internal abstract bool HasHandlers { get; }

        internal abstract void Raise();

        internal void Drop()
        {
            lock (s_live)
            {
                s_live.Remove(this);
            }
        }

        /// <summary>Called by the kernel when the source changes (changing: before the change) in the document.</summary>
        internal static void Notify(Document document, object source, bool changing)
        {
            List<StateWatcher> hits;
            lock (s_live)
            {
                hits = s_live.FindAll(w => w.Document == document && Equals(w.Source, source) && w.Changing == changing);
            }
            foreach (StateWatcher watcher in hits)
            {
                watcher.Raise();
            }
        }

        internal static void Add<T, THandler>(ref T field, THandler handler, Document document, object source, bool changing, Func<T> create, Action<T, THandler> combine)
            where T : StateWatcher
        {
            if (field != null && (field.Document != document || !Equals(field.Source, source)))
            {
                field.Drop();
                T old = field;
                field = create();
                old.MoveTo(field);
            }
            if (field == null)
            {
                field = create();
            }
            combine(field, handler);
        }

        internal abstract void MoveTo(StateWatcher other);

        internal static void Remove<T>(ref T field, Action<T> remove) where T : StateWatcher
        {
            if (field == null)
            {
                return;
            }
            remove(field);
            if (!field.HasHandlers)
            {
                field.Drop();
                field = null;
            }
        }
    }

    public sealed class EventStateWatcher : StateWatcher
    {
        private EventHandler<EventArgs> m_handlers;

        private EventStateWatcher(Document document, object source, bool changing) : base(document, source, changing)
        {
        }

        internal override bool HasHandlers { get { return m_handlers != null; } }

        internal override void Raise()
        {
            EventHandler<EventArgs> handlers = m_handlers;
            if (handlers != null)
            {
                handlers(Document, EventArgs.Empty);
            }
        }

        internal override void MoveTo(StateWatcher other)
        {
            ((EventStateWatcher)other).m_handlers += m_handlers;
        }

        public static void Add(ref EventStateWatcher field, EventHandler<EventArgs> handler, Document document, LcOpElementClass elementClass, bool changing)
        {
            Add(ref field, handler, document, (object)elementClass, changing);
        }

        public static void Add(ref EventStateWatcher field, EventHandler<EventArgs> handler, Document document, LcOpStateEvent stateEvent)
        {
            // An event object is watched through its native object, which outlives its wrappers.
            Add(ref field, handler, document, (object)NativeHandleImpl.GetHandle(stateEvent), false);
        }

        private static void Add(ref EventStateWatcher field, EventHandler<EventArgs> handler, Document document, object source, bool changing)
        {
            Add(ref field, handler, document, source, changing, () => new EventStateWatcher(document, source, changing), (w, h) => w.m_handlers += h);
        }

        public static void Remove(ref EventStateWatcher field, EventHandler<EventArgs> handler)
        {
            Remove(ref field, w => w.m_handlers -= handler);
        }
    }

    public sealed class SavedItemEventStateWatcher : StateWatcher
    {
        private EventHandler<SavedItemChangedEventArgs> m_handlers;

        private SavedItemEventStateWatcher(Document document, object source) : base(document, source, false)
        {
        }

        internal override bool HasHandlers { get { return m_handlers != null; } }

        internal override void Raise()
        {
            EventHandler<SavedItemChangedEventArgs> handlers = m_handlers;
            if (handlers != null)
            {
                handlers(Document, new SavedItemChangedEventArgs());
            }
        }

        internal override void MoveTo(StateWatcher other)
        {
            ((SavedItemEventStateWatcher)other).m_handlers += m_handlers;
        }

        public static void Add(ref SavedItemEventStateWatcher field, EventHandler<SavedItemChangedEventArgs> handler, Document document, LcOpElementClass elementClass)
        {
            Add(ref field, handler, document, elementClass, false, () => new SavedItemEventStateWatcher(document, elementClass), (w, h) => w.m_handlers += h);
        }

        public static void Remove(ref SavedItemEventStateWatcher field, EventHandler<SavedItemChangedEventArgs> handler)
        {
            Remove(ref field, w => w.m_handlers -= handler);
        }
    }
}
