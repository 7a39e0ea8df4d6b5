/*
 * Two event holders, one for one-argument handlers and one for two, each over a single multicast
 * delegate; a subscriber adds and removes its handler, and the owner calls Invoke with the values
 * to pass.
 */
using System;

namespace Default.Utils
{
    /// <summary>
    /// A code-only event: listeners are added and removed by delegate, Invoke calls them in the
    /// order added.
    /// </summary>
    public class Event<T>
    {
        /// <summary>
        /// Null until the first listener is added and again once the last is removed, which is why
        /// Invoke checks it first.
        /// </summary>
        private Action<T> listeners;

        public void AddListener(Action<T> listener)
        {
            listeners += listener;
        }

        public void RemoveListener(Action<T> listener)
        {
            // A handler that was never added leaves the list as it is; a handler added twice needs
            // two removals.
            listeners -= listener;
        }

        public void Invoke(T arg)
        {
            if (listeners != null)
            {
                listeners(arg);
            }
        }
    }

    /// <summary>
    /// Works like Event&lt;T&gt;, for handlers that take two arguments.
    /// </summary>
    public class Event<T1, T2>
    {
        private Action<T1, T2> listeners;

        public void AddListener(Action<T1, T2> listener)
        {
            listeners += listener;
        }

        public void RemoveListener(Action<T1, T2> listener)
        {
            listeners -= listener;
        }

        public void Invoke(T1 arg1, T2 arg2)
        {
            if (listeners != null)
            {
                listeners(arg1, arg2);
            }
        }
    }
}
