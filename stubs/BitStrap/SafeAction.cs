// Stand-in for BitStrap.SafeAction: a list of listeners that Call invokes one by one, logging (not throwing) what a
// listener throws so the others still run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BitStrap
{
    [Serializable]
    public class SafeAction
    {
        readonly List<Action> listeners = new List<Action>();

        public void Register(Action listener) { if (listener != null && !listeners.Contains(listener)) listeners.Add(listener); }
        public void Unregister(Action listener) { listeners.Remove(listener); }

        public void Call()
        {
            // A copy, so a listener may register or unregister while the call runs.
            foreach (var listener in listeners.ToArray())
            {
                try { listener(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
