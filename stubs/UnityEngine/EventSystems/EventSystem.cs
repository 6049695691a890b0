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
        GameObject selected;

        // The most recently enabled event system, as in Unity.
        public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject go) { selected = go; }

        static readonly List<EventSystem> alive = new List<EventSystem>();

        // True while the scene holds event systems but none of them is enabled (a view transition blocks input so).
        internal static bool InputBlocked
        {
            get { alive.RemoveAll(e => e == null); return alive.Count > 0 && systems.Count == 0; }
        }

        protected virtual void Awake() { alive.Add(this); }
        protected virtual void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }
        protected virtual void OnDestroy() { systems.Remove(this); alive.Remove(this); }
    }
}
