using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jam.Events
{
    /// <summary>
    /// Handlers connected for an event type receive every event of that type that is emitted.
    /// </summary>
    public static class EventAPI
    {
        private static readonly Dictionary<Type, List<Action<IEventContext>>> s_Handlers = new Dictionary<Type, List<Action<IEventContext>>>();

        /// <summary>
        /// Runs on play start, before the first scene wakes, so handlers from an earlier play
        /// session are not kept when domain reload is off.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        public static void Cleanup()
        {
            s_Handlers.Clear();
        }

        public static void Connect<T>(Action<IEventContext> handler) where T : IEventContext
        {
            if (s_Handlers.TryGetValue(typeof(T), out List<Action<IEventContext>> handlers) == false)
            {
                handlers = new List<Action<IEventContext>>();
                s_Handlers.Add(typeof(T), handlers);
            }

            handlers.Add(handler);
        }

        public static void Disconnect<T>(Action<IEventContext> handler) where T : IEventContext
        {
            if (s_Handlers.TryGetValue(typeof(T), out List<Action<IEventContext>> handlers))
            {
                handlers.Remove(handler);
            }
        }

        public static void Emit<T>(T context) where T : IEventContext
        {
            if (s_Handlers.TryGetValue(typeof(T), out List<Action<IEventContext>> handlers) == false)
            {
                return;
            }

            // A handler may connect or disconnect while this runs, so a copy is walked; one
            // disconnected meanwhile is skipped.
            foreach (Action<IEventContext> handler in handlers.ToArray())
            {
                if (handlers.Contains(handler))
                {
                    handler(context);
                }
            }
        }
    }
}
