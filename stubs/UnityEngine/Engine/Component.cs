// Stand-in of UnityEngine's Component, Behaviour and MonoBehaviour (life cycle and coroutines run by UnityHost).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject go;

        public Component() { go = GameObject.adding; }
        internal void Bind(GameObject owner) { go = owner; }

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        /// <summary>
        /// In Unity a component's name is always its GameObject's name, because every component has
        /// one; this stub instead falls back to the base Object's own name when the component has
        /// no GameObject.
        /// </summary>
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => go.GetComponentsInChildren(includeInactive, result);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => go.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => go.GetComponentInParent(t);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken, onEnabled, started; // life-cycle state kept by UnityHost

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject != null && gameObject.live) UnityHost.UpdateState(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) => UnityHost.StopCoroutines(this, routine);
        public void StopAllCoroutines() => UnityHost.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => UnityHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity throws an exception when the repeat rate is not above a small positive bound;
            // this stub only logs an error, schedules nothing, and accepts any rate above zero.
            if (repeatRate <= 0f) { Debug.LogError("InvokeRepeating: repeat rate must be > 0"); return; }
            UnityHost.AddInvoke(this, methodName, time, repeatRate);
        }
    }
}
