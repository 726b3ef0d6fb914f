// Stand-in for the Unity engine's object model: Object with Unity's null semantics, GameObject,
// Component, Transform and RectTransform. Only what the game's scripts, the player and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// This compares references only, so a destroyed object does not Equals null even though ==
        /// calls it null; in Unity, Equals agrees with ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.Clone(go);
            if (original is Component c) return Cloner.Clone(c.gameObject).GetComponent(c.GetType());
            throw new ArgumentException("Only GameObjects and components can be instantiated here: " + original.GetType());
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Engine.Roots.ToArray())
                foreach (var o in go.Walk())
                {
                    if (!o.activeInHierarchy) continue;
                    if (o is T t) result.Add(t);
                    foreach (var c in o.m_components) if (c is T tc && !(c is Behaviour b && !b.enabled)) result.Add(tc);
                }
            return result.ToArray();
        }

        internal virtual void DestroyNow() { m_destroyed = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_asset;
        public int layer;

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            var t = new Transform();
            Attach(t);
            if (register) Engine.Roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                var p = transform.m_parent;
                return p == null ? !m_asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns quietly, where Unity throws
            // MissingReferenceException.
            if (m_destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        internal IEnumerable<GameObject> Walk()
        {
            yield return this;
            foreach (var child in transform.m_children.ToArray())
                foreach (var o in child.gameObject.Walk())
                    yield return o;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            SceneReferences.Fill(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            foreach (var o in Walk())
            {
                if (o != this && !o.activeInHierarchy) continue;
                var c = o.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            foreach (var child in transform.m_children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_enabledCalled) mb.Call("OnDisable");
                if (c is MonoBehaviour awoken && awoken.m_awoken) awoken.Call("OnDestroy");
                c.m_destroyed = true;
            }
            m_destroyed = true;
            transform.m_parent?.m_children.Remove(transform);
            Engine.Roots.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public T GetComponent<T>() where T : class => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() where T : class => m_gameObject.GetComponentInChildren<T>();

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            // Destroying a Transform takes its whole GameObject with it here; Unity refuses to
            // destroy a Transform and logs an error.
            if (this is Transform) { m_gameObject.DestroyNow(); return; }
            if (this is MonoBehaviour mb)
            {
                if (mb.m_enabledCalled) mb.Call("OnDisable");
                if (mb.m_awoken) mb.Call("OnDestroy");
            }
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
    }

    public class Transform : Component, System.Collections.IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => m_parent;
            set
            {
                var pos = position;
                var rot = rotation;
                var scale = lossyScale;
                m_parent?.m_children.Remove(this);
                if (m_parent == null) Engine.Roots.Remove(gameObject);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                else if (!gameObject.m_asset) Engine.Roots.Add(gameObject);
                position = pos;
                rotation = rot;
                var ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                Engine.Refresh(gameObject);
            }
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public System.Collections.IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 v)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, v);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var p = m_parent == null ? w : m_parent.InverseTransformPoint(w);
            var v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Moves along the object's own axes, as Unity's Space.Self.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
