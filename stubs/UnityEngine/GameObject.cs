// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour, a real tree of
// objects with active flags and components whose Awake/OnEnable/Start/Update... are called by the engine loop in
// Engine.cs. Plain replacement, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            SetTransform(new RectTransform());
            Engine.s_objects.Add(this);
        }

        void SetTransform(Transform t)
        {
            t.m_gameObject = this;
            m_components.Add(t);
            m_transform = t;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, true); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(l, includeInactive, false);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(l, includeInactive, false);
            return l.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal void Collect<T>(List<T> into, bool includeInactive, bool selfOnly)
        {
            if (!includeInactive && !selfOnly && !activeInHierarchy) return;
            foreach (Component c in m_components)
                if (c is T t && !c.m_destroyed) into.Add(t);
            if (selfOnly) return;
            foreach (Transform child in m_transform.m_children)
                child.gameObject.Collect(into, includeInactive, false);
        }

        // the copy made by Instantiate: same components (fields copied), same children; nothing woken yet
        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(name);
            g.m_active = m_active;
            g.layer = layer;
            g.m_components.Clear();
            map[this] = g;
            foreach (Component c in m_components)
            {
                if (c.m_destroyed) continue;
                Component cc = (Component)c.CloneShallow();
                cc.m_gameObject = g;
                cc.ResetCopy();
                if (c == m_transform) g.m_transform = (Transform)cc;
                g.m_components.Add(cc);
                map[c] = cc;
            }
            if (parent != null) g.m_transform.m_parent = parent;
            if (parent != null) parent.m_children.Add(g.m_transform);
            foreach (Transform child in m_transform.m_children)
                if (!child.m_destroyed) child.gameObject.CloneTree(map, g.m_transform);
            return g;
        }
        internal void ActivateCopy() { if (activeInHierarchy) Engine.ActiveChanged(this, true); }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public override string name { get { return m_gameObject?.name; } set { m_gameObject.name = value; } }

        internal virtual void ResetCopy() { }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject != null && m_gameObject.activeInHierarchy) Engine.EnabledChanged(mb, value);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;

        internal override void ResetCopy() { m_awoken = m_started = m_onEnabled = false; }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Engine.AddTimer(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelTimers(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelTimers(this, methodName); }
    }
}
