// Stand-in for Unity's GameObject: components, tag, activation (which runs Awake on first activation),
// lookup by name and SendMessage.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal JsonElement? m_Prefab;
        bool m_ActiveSelf = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.AddRoot(t);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        /// <summary>A prefab asset: only its definition, outside the scene.</summary>
        internal GameObject(string name, JsonElement definition)
        {
            this.name = name;
            m_Prefab = definition;
            var t = new Transform { m_GameObject = this };
            m_Components.Add(t);
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        internal void SetActiveQuietly(bool value) { m_ActiveSelf = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                ReplaceTransform();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && !Engine.Deferring && activeInHierarchy) Engine.Awake(mb);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var rect = new RectTransform { m_GameObject = this };
            rect.CopyFrom(old);
            m_Components[0] = rect;
        }

        internal void RemoveComponent(Component c)
        {
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !m_ActiveSelf) return;
            foreach (Component c in m_Components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name)
        {
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
                if (t.gameObject.name == name) return t.gameObject;
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb) Engine.Send(mb, methodName, value);
        }

        internal void DestroyTree()
        {
            transform.Detach();
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (Component c in m_Components) c.m_Destroyed = true;
            foreach (Transform child in transform.m_Children) child.gameObject.MarkDestroyed();
        }
    }
}
