// Stand-in for the Unity player loop: the frames that the host runs, the lifecycle messages, deferred
// destruction, contacts that the host reports, and the copying that Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> later = new List<Action>();
        private static readonly List<GameObject> assets = new List<GameObject>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        // While true, new GameObjects are assets (prefabs): outside the scene, never awoken.
        public static bool BuildingAssets;

        public static float FrameLength = 1f / 60f;

        public static void Reset()
        {
            roots.Clear();
            destroyQueue.Clear();
            later.Clear();
            assets.Clear();
            Time.Reset();
            Input.EndFrame();
        }

        public static void RegisterAsset(GameObject prefab)
        {
            assets.Add(prefab);
        }

        public static GameObject FindAsset(string name)
        {
            return assets.FirstOrDefault(a => a.name == name);
        }

        // Runs the action at the start of the next frame (a service's answer arriving).
        public static void Later(Action action)
        {
            later.Add(action);
        }

        public static IEnumerable<GameObject> AllSceneObjects()
        {
            return roots.ToArray().SelectMany(go => Hierarchy(go));
        }

        // The object and its descendants; with activeOnly, an inactive object's subtree is left out.
        internal static IEnumerable<GameObject> Hierarchy(GameObject root, bool activeOnly = false)
        {
            if (activeOnly && !root.activeSelf)
            {
                yield break;
            }
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                foreach (GameObject go in Hierarchy(child.gameObject, activeOnly))
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// A frame runs deferred actions, then Start, Update, coroutines, LateUpdate and due
        /// destructions; there is no FixedUpdate or physics step here, both of which Unity's loop
        /// has.
        /// </summary>
        public static void Step()
        {
            Time.Advance(FrameLength);
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due)
            {
                Guard(action);
            }
            MonoBehaviour[] live = LiveBehaviours().ToArray();
            foreach (MonoBehaviour mb in live)
            {
                if (IsLive(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (IsLive(mb) && mb.started)
                {
                    Call(mb, "Update", null);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (!co.finished && co.Ready && mb.gameObject.activeInHierarchy)
                    {
                        co.Step();
                    }
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (IsLive(mb) && mb.started)
                {
                    Call(mb, "LateUpdate", null);
                }
            }
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return roots.ToArray().SelectMany(go => Hierarchy(go, true)).SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                if (mb.enabled && !mb.destroyed)
                {
                    Call(mb, "OnEnable", null);
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            foreach (GameObject child in Hierarchy(go, true).ToArray())
            {
                foreach (MonoBehaviour mb in child.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (now)
                    {
                        if (!mb.awoken)
                        {
                            Awake(mb);
                        }
                        else if (mb.enabled)
                        {
                            Call(mb, "OnEnable", null);
                        }
                    }
                    else
                    {
                        StopAll(mb);
                        if (mb.enabled && mb.awoken)
                        {
                            Call(mb, "OnDisable", null);
                        }
                    }
                }
            }
        }

        private static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.coroutines)
            {
                co.finished = true;
            }
            mb.coroutines.Clear();
        }

        internal static void QueueDestroy(Object obj, float when)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 1e-4f)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform passed on its own is ignored here without a message, where Unity logs an
            // error and keeps it.
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject child in Hierarchy(go).ToArray())
                {
                    foreach (Component c in child.components.ToArray())
                    {
                        DestroyComponent(c, wasActive && child.activeInHierarchy);
                    }
                    child.destroyed = true;
                }
                go.transform.Attach(null);
                roots.Remove(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                bool active = component.gameObject.activeInHierarchy;
                DestroyComponent(component, active);
                component.gameObject.components.Remove(component);
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                StopAll(mb);
                if (active && mb.enabled && mb.awoken)
                {
                    Call(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy", null);
                }
            }
            c.destroyed = true;
        }

        // Calls a message by name, private ones too, as Unity does; an exception is logged, as Unity logs it.
        public static void Call(MonoBehaviour mb, string method, object[] args)
        {
            Type type = mb.GetType();
            int count = args == null ? 0 : args.Length;
            string key = type.FullName + "." + method + "/" + count;
            MethodInfo info;
            if (!messages.TryGetValue(key, out info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == count);
                }
                messages[key] = info;
            }
            if (info == null)
            {
                return;
            }
            try
            {
                info.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // The host reports that two colliders met.
        public static void Contact(Collider2D a, Collider2D b)
        {
            if (a == null || b == null || !a.enabled || !b.enabled)
            {
                return;
            }
            // Neither message checks for a Rigidbody2D or the layers' collision settings here,
            // while Unity reports 2D contacts only when at least one collider has a Rigidbody2D
            // and the layers may collide.
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a));
            }
        }

        public static void EndContact(Collider2D a, Collider2D b)
        {
            if (a == null || b == null)
            {
                return;
            }
            // Only triggers get an exit message here; a non-trigger contact sends no
            // OnCollisionExit2D, which Unity sends.
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerExit2D", b);
                b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
        }
    }

    internal static class Cloner
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool setWorld, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            GameObject copy = CopyTree(source, map);
            Engine.BuildingAssets = wasBuilding;
            foreach (GameObject go in Engine.Hierarchy(copy))
            {
                go.isAsset = false;
                foreach (Component c in go.components.Skip(1))
                {
                    Remap(c, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            if (setWorld)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Engine.ActivationChanged(copy, false);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            RectTransform from = (RectTransform)source.transform;
            RectTransform to = (RectTransform)copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            to.anchoredPosition = from.anchoredPosition;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                {
                    continue;
                }
                // Copies every field, private unserialized ones too, whereas Unity's Instantiate
                // carries over only serialized fields and leaves the rest at their initial values.
                Component clone = (Component)memberwiseClone.Invoke(c, null);
                clone.gameObject = copy;
                if (clone is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.Attach(to);
            }
            return copy;
        }

        private static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(c, Copy(f.GetValue(c), map));
                }
            }
        }

        internal static object Copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null)
            {
                return null;
            }
            if (value is Object || value is Coroutine)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value is Coroutine ? null : value;
            }
            if (value is Delegate)
            {
                return null;
            }
            if (value is Events.UnityEventBase ev)
            {
                return ev.CopyFor(map);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
