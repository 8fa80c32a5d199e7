// Stand-in for the prefabs and scenes that are not written: builds a blank object of a given type, in which
// every serialized reference (public or [SerializeField] fields of a component type, GameObject, Sprite or
// Texture2D, null elements of arrays that have a length, and [Serializable] plain classes in them) holds a new
// blank object placed under it, recursively. Lists and arrays left null become empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefab
    {
        internal static Object Create(Type type, string name)
        {
            var root = new GameObject(name);
            // Unity's Resources.Load gives an asset that is in no scene and outlives scene loads.
            // This root is a scene object, so the next scene change destroys it, and it then
            // compares equal to null, unless DontDestroyOnLoad was called on it.
            root.SetActive(false);
            if (type == typeof(GameObject)) return root;
            var component = root.AddComponent(type);
            Fill(component, root, new List<Type> { type });
            return component;
        }

        private static bool IsReference(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(Texture2D);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Namespace?.StartsWith("UnityEngine") != true; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
            }
        }

        private static object Blank(Type t, string name, GameObject owner, List<Type> path)
        {
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
            if (t.IsAbstract || path.Contains(t)) return null;
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform);
            if (t == typeof(GameObject)) return go;
            if (t == typeof(Transform)) return go.transform;
            var component = go.AddComponent(t);
            Fill(component, go, path.Append(t).ToList());
            return component;
        }

        private static bool IsPlainSerializable(Type t)
        {
            return !typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetCustomAttribute<SerializableAttribute>() != null && t.Namespace?.StartsWith("System") != true;
        }

        private static void Fill(object target, GameObject owner, List<Type> path)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (IsReference(t))
                {
                    if (value == null) f.SetValue(target, Blank(t, f.Name, owner, path));
                }
                else if (t.IsArray)
                {
                    var array = (Array)value ?? Array.CreateInstance(t.GetElementType(), 0);
                    f.SetValue(target, array);
                    FillElements(array, t.GetElementType(), f.Name, owner, path);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value == null) f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (IsPlainSerializable(t))
                {
                    value = value ?? Activator.CreateInstance(t);
                    f.SetValue(target, value);
                    Fill(value, owner, path);
                }
            }
        }

        private static void FillElements(Array array, Type element, string name, GameObject owner, List<Type> path)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (IsReference(element))
                {
                    if (array.GetValue(i) == null) array.SetValue(Blank(element, name + "[" + i + "]", owner, path), i);
                }
                else if (IsPlainSerializable(element))
                {
                    object value = array.GetValue(i) ?? Activator.CreateInstance(element);
                    array.SetValue(value, i);
                    Fill(value, owner, path);
                }
            }
        }
    }
}
