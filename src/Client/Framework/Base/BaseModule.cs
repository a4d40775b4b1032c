/*
 * Keeps two keyed tables per module. PerformAction runs the single handler stored for an action
 * key and returns its result, while RaiseSupportedEvent calls every handler subscribed to an event
 * key. BaseUserControl gives a WinForms control the same behaviour by forwarding each call to a
 * BaseModule it owns. An action must be added before PerformAction asks for it, or the call
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELDEBEX.Client.Framework.Base
{
    /// <summary>
    /// A module without a window: the actions it performs and the handlers of its events.
    /// </summary>
    public class BaseModule : IModule
    {
        /// <summary>
        /// One handler per action key; adding a key again replaces its handler.
        /// </summary>
        private readonly Dictionary<string, ModuleEventHandler> m_actions = new Dictionary<string, ModuleEventHandler>();
        /// <summary>
        /// One multicast delegate per event key, chaining every subscriber.
        /// </summary>
        private readonly Dictionary<string, ModuleEventHandler> m_events = new Dictionary<string, ModuleEventHandler>();

        public void AddSupportedAction(string key, ModuleEventHandler handler)
        {
            m_actions[key] = handler;
        }

        public System.EventArgs PerformAction(string key, object sender, System.EventArgs e)
        {
            ModuleEventHandler handler;
            if (!m_actions.TryGetValue(key, out handler))
                throw new NotSupportedException("The module does not support the action " + key);
            // The handler's result goes back to the caller unchanged, null included.
            return handler(key, sender, e);
        }

        public virtual void ShowUI(bool ifModal, Control parent)
        {
        }

        public void AddSupportedEvent(string key, ModuleEventHandler handler)
        {
            lock (m_events)
            {
                ModuleEventHandler handlers;
                m_events.TryGetValue(key, out handlers);
                // For an unknown key, handlers is null, and null + handler is just handler, so the
                // first subscriber starts the chain. Adding the same handler twice makes it run
                // twice.
                m_events[key] = handlers + handler;
            }
        }

        public void RemoveSupportedEvent(string key, ModuleEventHandler handler)
        {
            lock (m_events)
            {
                ModuleEventHandler handlers;
                // Delegate subtraction drops the last matching occurrence. Removing the final
                // handler leaves the key mapped to null, which RaiseSupportedEvent treats as
                // having no subscribers.
                if (m_events.TryGetValue(key, out handlers))
                    m_events[key] = handlers - handler;
            }
        }

        public void RaiseSupportedEvent(string key, object sender, System.EventArgs e)
        {
            ModuleEventHandler handlers;
            // Only the lookup is locked. Delegates are immutable, so the chain read here is called
            // outside the lock, and subscriptions made meanwhile do not affect this raise.
            lock (m_events)
                m_events.TryGetValue(key, out handlers);
            if (handlers != null)
                handlers(key, sender, e);
        }
    }

    /// <summary>
    /// A module shown as a control.
    /// </summary>
    public class BaseUserControl : UserControl, IModule
    {
        /// <summary>
        /// Every IModule call is forwarded to this instance, so the control's actions and events
        /// live in one place.
        /// </summary>
        private readonly BaseModule m_module = new BaseModule();

        /// <summary>
        /// Where a module adds its actions and the handlers of other modules' events.
        /// </summary>
        public virtual void RegisterHandlers()
        {
        }

        protected void AddSupportedAction(string key, ModuleEventHandler handler)
        {
            m_module.AddSupportedAction(key, handler);
        }

        public System.EventArgs PerformAction(string key, object sender, System.EventArgs e)
        {
            return m_module.PerformAction(key, sender, e);
        }

        /// <summary>
        /// Fills the parent with the control.
        /// </summary>
        public void ShowUI(bool ifModal, Control parent)
        {
            // ifModal is not read; the control is docked to fill parent and added to its controls.
            Dock = DockStyle.Fill;
            parent.Controls.Add(this);
        }

        public void AddSupportedEvent(string key, ModuleEventHandler handler)
        {
            m_module.AddSupportedEvent(key, handler);
        }

        public void RemoveSupportedEvent(string key, ModuleEventHandler handler)
        {
            m_module.RemoveSupportedEvent(key, handler);
        }

        public void RaiseSupportedEvent(string key, object sender, System.EventArgs e)
        {
            m_module.RaiseSupportedEvent(key, sender, e);
        }
    }
}
