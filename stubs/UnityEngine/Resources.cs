// Stand-in for Unity's Resources: serves the files under Resources/ beside the program. A .txt is a
// TextAsset; a .prefab is a GameObject template in a plain text format (one object a line, indented
// two spaces a level; "+Type field=value ..." lines add components); sprites and audio clips are
// blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (s_cache.TryGetValue(path, out var cached)) return cached;
            Object result = null;
            var file = Path.Combine(s_root, path);
            if (File.Exists(file + ".prefab")) result = Prefab.Parse(File.ReadAllLines(file + ".prefab"), path);
            else if (File.Exists(file + ".txt")) result = new TextAsset(File.ReadAllText(file + ".txt")) { name = path };
            s_cache[path] = result;
            return result;
        }

        public static Object Load(string path, Type type)
        {
            // Asking for a Sprite or an AudioClip gives a new blank object named after the path on
            // every call, even when no such file exists; Unity's Resources.Load gives null for a
            // missing asset and otherwise the loaded asset itself.
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            var o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }

    internal static class Prefab
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Parse(string[] lines, string path)
        {
            var objects = new Dictionary<string, GameObject>();
            var stack = new List<GameObject>();
            var components = new List<(Component component, string[] values)>();
            foreach (var raw in lines)
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                var depth = (raw.Length - raw.TrimStart().Length) / 2;
                var words = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words[0].StartsWith("+"))
                {
                    var type = FindType(words[0].Substring(1)) ?? throw new InvalidDataException($"{path}: no type {words[0]}");
                    var owner = stack[depth - 1];
                    var c = (Component)Activator.CreateInstance(type, true);
                    owner.Attach(c);
                    components.Add((c, words.Skip(1).ToArray()));
                    continue;
                }
                var go = new GameObject(words[0], false) { m_asset = true };
                if (depth > 0)
                {
                    go.transform.m_parent = stack[depth - 1].transform;
                    stack[depth - 1].transform.m_children.Add(go.transform);
                }
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                objects[words[0]] = go;
                foreach (var (key, value) in words.Skip(1).Select(Pair))
                {
                    switch (key)
                    {
                        case "layer": go.layer = int.Parse(value); break;
                        case "active": go.m_activeSelf = bool.Parse(value); break;
                        case "pos": go.transform.localPosition = Vec(value); break;
                        case "rot": go.transform.localEulerAngles = Vec(value); break;
                        case "scale": go.transform.localScale = Vec(value); break;
                        default: throw new InvalidDataException($"{path}: unknown {key}");
                    }
                }
            }
            foreach (var (component, values) in components)
                foreach (var (key, value) in values.Select(Pair))
                    Set(component, key, value, objects, path);
            foreach (var (component, _) in components) SceneReferences.Fill(component);
            return stack[0];
        }

        static (string, string) Pair(string word)
        {
            var eq = word.IndexOf('=');
            return (word.Substring(0, eq), word.Substring(eq + 1));
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return Type.EmptyTypes; } })
                     .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        static Vector3 Vec(string s)
        {
            var p = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(p[0], p[1], p[2]);
        }

        static void Set(Component c, string key, string value, Dictionary<string, GameObject> objects, string path)
        {
            var field = SceneReferences.AllFields(c.GetType()).FirstOrDefault(f => f.Name == key);
            PropertyInfo property = field == null ? c.GetType().GetProperty(key, Members) : null;
            var type = field?.FieldType ?? property?.PropertyType ?? throw new InvalidDataException($"{path}: no member {key} in {c.GetType().Name}");
            object v;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = objects[value];
                v = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.GetComponent(type);
            }
            else if (type == typeof(Vector3)) v = Vec(value);
            else if (type == typeof(bool)) v = bool.Parse(value);
            else if (type == typeof(string)) v = value;
            else v = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (field != null) field.SetValue(c, v); else property.SetValue(c, v);
        }
    }
}
