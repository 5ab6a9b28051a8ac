/*
 * Exposes rendering-related notifications as static events, each backed by its own static watcher
 * field. Every add accessor resolves an event source and the application's main document, then
 * hands the handler to a watcher helper. That source is either a class object from an element
 * type's GetClass or an event object taken from a singleton. Every remove accessor passes only the
 * same field and the handler. Changed events go through SavedItemEventStateWatcher and carry
 * SavedItemChangedEventArgs, while changing, selection and failure events use EventStateWatcher
 * with plain EventArgs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Holds no instance state; all subscriptions live in the static fields, so they are shared by
    /// every caller in the process.
    /// </summary>
    public class RenderInteropExtensions
    {
        /// <summary>
        /// One watcher slot per public event, and no two events share a field. Each field is passed
        /// by ref to the helpers, which lets them assign the field itself rather than only a copy
        /// of the reference.
        /// </summary>
        private static SavedItemEventStateWatcher m_lights_element_changed;
        private static EventStateWatcher m_lights_element_changing;
        private static SavedItemEventStateWatcher m_background_element_changed;
        private static EventStateWatcher m_background_element_changing;
        private static SavedItemEventStateWatcher m_tonemapping_element_changed;
        private static EventStateWatcher m_tonemapping_element_changing;
        private static SavedItemEventStateWatcher m_render_setting_element_changed;
        private static EventStateWatcher m_render_setting_element_changing;
        private static EventStateWatcher m_light_item_selected_changing;
        private static EventStateWatcher m_ray_trace_onfail;
        private static SavedItemEventStateWatcher m_texturespace_element_changed;
        private static EventStateWatcher m_texturespace_element_changing;

        /// <summary>
        /// Subscribes to changes in the lights element through the saved-item watcher, so handlers
        /// receive SavedItemChangedEventArgs rather than bare EventArgs.
        /// </summary>
        public static event EventHandler<SavedItemChangedEventArgs> LightsElementChanged
        {
            add
            {
                // The class object identifies which element type the watcher listens to; the
                // Changing event below for the same element passes the same class object.
                var event_type = LcOpLightsElement.GetClass();
                // MainDocument is read at each subscription, so every handler is tied to whichever
                // document is main at the moment it is added, not when the event fires.
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                SavedItemEventStateWatcher.Add(ref m_lights_element_changed, value, doc, event_type);
            }
            remove
            {
                // Removal takes no document or event type; the helper works only from the stored
                // field and the handler being removed.
                SavedItemEventStateWatcher.Remove(ref m_lights_element_changed, value);
            }
        }

        public static event EventHandler<EventArgs> LightsElementChanging
        {
            add
            {
                var event_type = LcOpLightsElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                // Changing events pass a trailing true that the Changed variants do not; the
                // helper's signature defines its meaning.
                EventStateWatcher.Add(ref m_lights_element_changing, value, doc, event_type, true);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_lights_element_changing, value);
            }
        }

        public static event EventHandler<SavedItemChangedEventArgs> BackgroundElementChanged
        {
            add
            {
                var event_type = LcOpBackgroundElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                SavedItemEventStateWatcher.Add(ref m_background_element_changed, value, doc, event_type);
            }
            remove
            {
                SavedItemEventStateWatcher.Remove(ref m_background_element_changed, value);
            }
        }

        public static event EventHandler<EventArgs> BackgroundElementChanging
        {
            add
            {
                var event_type = LcOpBackgroundElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                EventStateWatcher.Add(ref m_background_element_changing, value, doc, event_type, true);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_background_element_changing, value);
            }
        }

        public static event EventHandler<SavedItemChangedEventArgs> ToneMappingElementChanged
        {
            add
            {
                var event_type = LcOpToneMappingElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                SavedItemEventStateWatcher.Add(ref m_tonemapping_element_changed, value, doc, event_type);
            }
            remove
            {
                SavedItemEventStateWatcher.Remove(ref m_tonemapping_element_changed, value);
            }
        }

        public static event EventHandler<EventArgs> ToneMappingElementChanging
        {
            add
            {
                var event_type = LcOpToneMappingElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                EventStateWatcher.Add(ref m_tonemapping_element_changing, value, doc, event_type, true);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_tonemapping_element_changing, value);
            }
        }

        /// <summary>
        /// Unlike the element events, this one has no element class and no trailing flag; its
        /// source is an event object owned by a singleton tool instance.
        /// </summary>
        public static event EventHandler<EventArgs> LightItemSelectedChanged
        {
            add
            {
                // Instance() is called on every add, so the event object comes from whatever
                // instance that call returns at subscription time.
                var selected_light_changed_event = LcReLightTool.Instance().GetSelectedLightChangedEvent();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                // The backing field named for changing holds this Changed event's watcher; the
                // public name and field name differ but refer to the same subscription.
                EventStateWatcher.Add(ref m_light_item_selected_changing, value, doc, selected_light_changed_event);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_light_item_selected_changing, value);
            }
        }

        public static event EventHandler<SavedItemChangedEventArgs> RenderSettingElementChanged
        {
            add
            {
                var event_type = LcOpRenderSettingElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                SavedItemEventStateWatcher.Add(ref m_render_setting_element_changed, value, doc, event_type);
            }
            remove
            {
                SavedItemEventStateWatcher.Remove(ref m_render_setting_element_changed, value);
            }
        }

        public static event EventHandler<EventArgs> RenderSettingElementChanging
        {
            add
            {
                var event_type = LcOpRenderSettingElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                EventStateWatcher.Add(ref m_render_setting_element_changing, value, doc, event_type, true);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_render_setting_element_changing, value);
            }
        }

        /// <summary>
        /// Raised through a renderer control's failure event rather than a document element class,
        /// and carries plain EventArgs.
        /// </summary>
        public static event EventHandler<EventArgs> RayTraceOnFail
        {
            add
            {
                // As with the light selection event, the source is obtained from a singleton at
                // subscription time and passed in place of an element class.
                var on_fail_event = LcReRapidRTRenderControl.Instance().GetReRayTraceOnFailEvent();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                EventStateWatcher.Add(ref m_ray_trace_onfail, value, doc, on_fail_event);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_ray_trace_onfail, value);
            }
        }

        /// <summary>
        /// Follows the same Changing pattern as the other elements, passing the texture space class
        /// object together with the trailing true.
        /// </summary>
        public static event EventHandler<EventArgs> TextureSpaceElementChanging
        {
            add
            {
                var event_type = LcOpTextureSpaceElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                EventStateWatcher.Add(ref m_texturespace_element_changing, value, doc, event_type, true);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_texturespace_element_changing, value);
            }
        }

        /// <summary>
        /// Pairs with the Changing event above for the same element class, but stores its watcher
        /// in a separate field, so the two subscriptions are added and removed independently.
        /// </summary>
        public static event EventHandler<SavedItemChangedEventArgs> TextureSpaceElementChanged
        {
            add
            {
                var event_type = LcOpTextureSpaceElement.GetClass();
                var doc = Autodesk.Pelvotor.Api.Application.MainDocument;
                SavedItemEventStateWatcher.Add(ref m_texturespace_element_changed, value, doc, event_type);
            }
            remove
            {
                SavedItemEventStateWatcher.Remove(ref m_texturespace_element_changed, value);
            }
        }
}
}
