// Stand-in of UnityEngine.EventSystems' UIBehaviour and EventSystem (no input module: input comes from UnityHost.Click/Type).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The most recently enabled event system, as in Unity.
        public static EventSystem current
        {
            get { systems.RemoveAll(e => e == null); return systems.Count > 0 ? systems[systems.Count - 1] : null; }
        }

        // True while the scene holds event systems but none of them is enabled (a view transition blocks input so).
        internal static bool InputBlocked
        {
            get
            {
                bool any = false;
                foreach (GameObject root in UnityHost.Roots())
                    foreach (EventSystem e in root.GetComponentsInChildren<EventSystem>(true))
                    {
                        if (e.isActiveAndEnabled) return false;
                        any = true;
                    }
                return any;
            }
        }

        protected virtual void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }
    }
}
