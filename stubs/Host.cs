// Stand-in for the engine's player loop, not part of the real UnityEngine: the host runs one frame,
// holds the keys pressed now, and unloads the scene; the rest is the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using InControl;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The keys held down now; each frame's input is read from them.</summary>
        public static readonly HashSet<Key> Keys = new HashSet<Key>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        internal static double time;

        /// <summary>
        /// Input, then Start for behaviours that have not started, Update, coroutines, and the
        /// destroys that are due.
        /// </summary>
        public static void Frame()
        {
            foreach (PlayerAction action in PlayerActionSet.actions) action.Read(Keys);
            List<MonoBehaviour> behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (!Runs(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Runs(b)) Send(b, "Update");
            }
            foreach (var c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && !Step(c.routine)) coroutines.Remove(c);
            }
            time += Time.deltaTime;
            foreach (var d in destroys.Where(d => d.time <= time).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
        }

        /// <summary>Destroys every object at once, so that the next scene starts clean.</summary>
        public static void Unload()
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            coroutines.Clear();
            destroys.Clear();
            Keys.Clear();
            PlayerActionSet.actions.Clear();
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Finds the message as the engine does, private or in a base class; an exception is written
        /// to the error output and the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour b, string message)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(e.InnerException);
                }
                return;
            }
        }

        internal static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
        }

        /// <summary>Awake once, then OnEnable, for a behaviour that is now active in the hierarchy.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (!b || !b.gameObject.activeInHierarchy) return;
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
            }
        }

        static void Kill(Object target)
        {
            if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)target;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            go.transform.SetParent(null);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>
        /// Copies the object's hierarchy with its components' field values; references into the
        /// copied hierarchy are pointed at the copies. The copy is placed, then wakes.
        /// </summary>
        internal static T Copy<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, null, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    }
                }
            }
            copy.name = root.name + "(Clone)";
            if (position is Vector3 p)
            {
                copy.transform.position = p;
                copy.transform.rotation = rotation;
            }
            copy.SetActive(root.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = false };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => c != original.transform))
            {
                var clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awake = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map).activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }
    }
}
