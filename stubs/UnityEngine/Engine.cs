// Stand-in for the Unity player loop. Engine.Frame is the one call that exists only in this stand-in: the
// start (example/) and the tests run it where Unity would run a frame. Life cycle as in Unity: Awake (first
// time) and OnEnable when a behaviour becomes active in the hierarchy, OnDisable when it stops, Start once at
// the next frame, then Update every frame. Lifecycle methods are found by name, private ones included; an
// exception in one is logged, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

        /// <summary>Every object of the scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        /// <summary>Runs one frame: a scene asked for is loaded, pending Starts run, then every Update; the keys
        /// given are the ones released during this frame. A scene asked for during the frame loads at its end.</summary>
        public static void Frame(params KeyCode[] releasedKeys)
        {
            SceneManagement.SceneManager.LoadPending();
            Input.released.UnionWith(releasedKeys);
            foreach (var mb in pendingStart.ToList())
            {
                if (mb.IsDestroyed) { pendingStart.Remove(mb); continue; }
                if (!mb.isActiveAndEnabled) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
                }
            }
            Input.released.Clear();
            // A scene asked for during this frame is loaded at its end.
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void UnloadScene()
        {
            foreach (var go in objects.ToList())
            {
                if (go.transform.root.gameObject.dontDestroy) continue;
                go.destroyed = true;
                objects.Remove(go);
            }
            pendingStart.RemoveAll(mb => mb.IsDestroyed);
        }

        internal static void Propagate(GameObject go, bool nowActive)
        {
            foreach (var component in go.components.ToList())
            {
                if (go.activeInHierarchy != nowActive) return;
                if (nowActive) Activate(component); else Deactivate(component);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy == nowActive) Propagate(child.gameObject, nowActive);
            }
        }

        internal static void Activate(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb == null) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Toggle(Behaviour behaviour, bool enabled)
        {
            var mb = behaviour as MonoBehaviour;
            if (mb == null) return;
            if (enabled) Activate(mb); else Call(mb, "OnDisable");
        }

        private static void Enable(MonoBehaviour mb)
        {
            Call(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        private static void Deactivate(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb != null && mb.awoken && mb.enabled) Call(mb, "OnDisable");
        }

        private static void Call(MonoBehaviour mb, string message)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    // As in Unity, an exception in a message is logged and the frame goes on.
                    Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + t.Name + "." + message + ")");
                }
                return;
            }
        }
    }
}
