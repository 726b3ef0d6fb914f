// Stand-in for the Unity engine's serialization: [SerializeField], the scene references that Unity's
// Inspector fills, and the copying that Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    internal static class SceneReferences
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields)) yield return f;
        }

        static bool IsReference(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        /// <summary>
        /// Gives every null [SerializeField] reference of a new component an object, as a scene
        /// built in the Inspector would: a child named after the field, or the owner's own component.
        /// </summary>
        internal static void Fill(Component owner)
        {
            foreach (var f in AllFields(owner.GetType()))
            {
                if (f.GetCustomAttribute<SerializeField>() == null) continue;
                if (IsReference(f.FieldType))
                {
                    if (f.GetValue(owner) as Object == null) f.SetValue(owner, Make(owner, f.FieldType, f.Name, true));
                }
                else if (f.FieldType.IsArray && IsReference(f.FieldType.GetElementType()) && f.GetValue(owner) is Array array)
                {
                    for (var i = 0; i < array.Length; i++)
                        if (array.GetValue(i) as Object == null)
                            array.SetValue(Make(owner, f.FieldType.GetElementType(), $"{f.Name}[{i}]", false), i);
                }
            }
        }

        static Object Make(Component owner, Type type, string name, bool ownFirst)
        {
            if (ownFirst && type != typeof(Transform) && typeof(Component).IsAssignableFrom(type))
            {
                var own = owner.gameObject.GetComponent(type);
                if (own != null && own != owner) return own;
            }
            var child = new GameObject(name, false);
            child.m_activeSelf = !(type == typeof(GameObject) || typeof(MonoBehaviour).IsAssignableFrom(type));
            child.transform.m_parent = owner.transform;
            owner.transform.m_children.Add(child.transform);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return child.AddComponent(type);
        }
    }

    internal static class Cloner
    {
        static readonly HashSet<string> s_engineState = new HashSet<string> { "m_awoken", "m_started", "m_enabledCalled", "m_invokes", "m_gameObject", "m_destroyed" };

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            Engine.Roots.Add(copy);
            Engine.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(o.name, false) { layer = o.layer };
            go.m_activeSelf = o.m_activeSelf;
            var t = go.transform;
            t.localPosition = o.transform.localPosition;
            t.localRotation = o.transform.localRotation;
            t.localScale = o.transform.localScale;
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            map[o] = go;
            map[o.transform] = t;
            foreach (var c in o.m_components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in o.transform.m_children) CopyTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in SceneReferences.AllFields(from.GetType()))
            {
                if (s_engineState.Contains(f.Name)) continue;
                var engineType = f.DeclaringType.Assembly == typeof(Object).Assembly;
                var value = f.GetValue(from);
                if (engineType)
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string) || value is Object) f.SetValue(to, Map(value, map));
                    continue;
                }
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (value is Array a)
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                    value = na;
                }
                else if (value is IList list && f.FieldType.IsGenericType)
                {
                    var nl = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var item in list) nl.Add(Map(item, map));
                    value = nl;
                }
                // A public or [SerializeField] field that holds a plain class object, or a
                // collection other than an array or generic list, gets the very same object in the
                // copy, so original and clone share it; Unity's Instantiate deep-copies
                // serializable class fields and leaves non-serializable ones as the new instance's
                // constructor set them.
                f.SetValue(to, Map(value, map));
            }
        }

        static object Map(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out var m) ? m : value;
    }
}
