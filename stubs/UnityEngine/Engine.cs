// The engine stand-in's own driver (not a Unity type): it loads the scenes a start registers,
// calls Unity's messages by name, copies prefabs, runs coroutines and steps frames of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double at, Object obj)> delayed = new List<(double, Object)>();
        static bool loading;
        internal static double time;
        internal static int frame;
        internal static AsyncOperation pendingLoad;

        /// <summary>The live objects with no parent, in creation order.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Builds the scene's objects, then wakes the active ones in creation order.</summary>
        public static void LoadScene(int index)
        {
            foreach (var root in Roots) DestroyNow(root);
            objects.Clear();
            coroutines = new List<Coroutine>();
            delayed.Clear();
            Physics.Clear();
            pendingLoad = null;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (var go in objects.ToList())
                foreach (var c in go.components.ToList()) Wake(c);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, with the frame's
            // delta time, whereas Unity runs them zero or more times per frame at its fixed
            // timestep.
            Broadcast("FixedUpdate", true);
            Physics.Simulate(Time.deltaTime);
            Broadcast("Update", true);
            RunCoroutines();
            foreach (var d in delayed.Where(d => d.at <= time + 1e-9).ToList())
            {
                delayed.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingLoad != null && pendingLoad.allowSceneActivation && pendingLoad.progress >= 0.9f)
            {
                var op = pendingLoad;
                LoadScene(op.sceneIndex);
                op.isDone = true;
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var go in objects.ToList())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (var c in go.components.ToList())
                            if (c is Behaviour b && b.onEnableCalled && !b.started && !b.destroyed)
                            {
                                b.started = any = true;
                                Send(b, "Start");
                            }
            }
        }

        /// <summary>Sends a message to every started, enabled behaviour of the active objects.</summary>
        static void Broadcast(string message, bool startedOnly, params object[] args)
        {
            foreach (var go in objects.ToList())
                for (int i = 0; i < go.components.Count && !go.destroyed && go.activeInHierarchy; i++)
                    if (go.components[i] is Behaviour b && b.enabled && (b.started || !startedOnly && b.awoken))
                        Send(b, message, args);
        }

        /// <summary>Calls the named method, public or private, if the component's class has it.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            var key = (type, message, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(Fields).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null || c.destroyed) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"Exception in {type.Name}.{message}: {e.InnerException}");
            }
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.onEnableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Send(b, "OnDisable");
            }
            if (c is MonoBehaviour m)
            {
                foreach (var co in m.running) co.done = true;
                m.running.Clear();
            }
        }

        internal static void Added(Component c)
        {
            if (!loading) Wake(c);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (loading || go.destroyed) return;
            if (!was && go.activeInHierarchy) Walk(go, Wake);
            if (was && !value) Walk(go, Disable);
        }

        static void Walk(GameObject go, Action<Component> act)
        {
            foreach (var c in go.components.ToList()) act(c);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Walk(child.gameObject, act);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because {owner.name} is inactive");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = owner };
            owner.running.Add(co);
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
        static bool Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Exception in a coroutine of {co.owner.GetType().Name}: {e}");
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                co.owner.running.Remove(co);
                return false;
            }
            co.resumeFrame = frame + 1;
            co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            // Any yielded value other than WaitForSeconds or a Coroutine resumes on the next
            // frame; in Unity, yielding an AsyncOperation waits until it is done, and
            // WaitForEndOfFrame resumes later in the same frame.
            co.waitFor = co.routine.Current as Coroutine;
            return true;
        }

        static void RunCoroutines()
        {
            var current = coroutines;
            coroutines = new List<Coroutine>();
            foreach (var co in current)
            {
                if (co.done || co.owner.destroyed) continue;
                bool ready = frame >= co.resumeFrame && time + 1e-9 >= co.resumeAt && (co.waitFor == null || co.waitFor.done);
                if (!ready || Advance(co)) coroutines.Add(co);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            // A zero or negative delay destroys at once, so OnDisable and OnDestroy run before
            // this call returns; Unity delays every destruction until after the current update
            // loop.
            if (t > 0) delayed.Add((time + t, obj));
            else DestroyNow(obj);
        }

        /// <summary>
        /// A Component passed in is ignored and stays attached, unlike Unity, which removes that
        /// component.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            // The game destroys whole objects only.
            if (!(obj is GameObject go) || go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (var c in go.components.ToList())
            {
                Disable(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }

        /// <summary>A touch held down (true) or let go (false) on the object.</summary>
        public static void Press(GameObject go, bool down)
        {
            Input.mousePosition = Camera.WorldToScreen(go.transform.position);
            foreach (var c in go.components.ToList()) Send(c, "OnPress", down);
        }

        /// <summary>
        /// A tap on the object: press, release, then OnClick. A hidden object or a disabled button takes
        /// none, nor does one that an active child with a collider covers (the child takes the touch).
        /// </summary>
        public static bool Click(GameObject go)
        {
            var button = go.GetComponent<UIButton>();
            if (!go.activeInHierarchy || button != null && !button.isEnabled) return false;
            if (go.transform.children.Any(c => c.gameObject.activeSelf && c.GetComponent<BoxCollider>() != null)) return false;
            Press(go, true);
            Press(go, false);
            foreach (var c in go.components.ToList()) Send(c, "OnClick");
            return true;
        }

        /// <summary>The phone leaves (true) or comes back to (false) the app.</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", false, paused);

        public static void Quit()
        {
            Broadcast("OnApplicationQuit", false);
            foreach (var root in Roots) DestroyNow(root);
            PlayerPrefs.Save();
        }

        /// <summary>Copies a prefab's hierarchy; references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map);
            if (copy.activeInHierarchy) Walk(copy, Wake);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (Serialized(f) && Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>
        /// Private fields of classes in Engine's own assembly count as serialized even without
        /// SerializeField, so Clone copies them; Unity copies a private field only when it carries
        /// SerializeField.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Engine).Assembly);

        /// <summary>What Unity serializes: plain values, objects, arrays, lists and [Serializable] classes of the game.</summary>
        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && Copyable(t.GetElementType()) ||
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]) ||
            t.IsClass && t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System")) || t == typeof(object);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, type, map);
            return copy;
        }

        /// <summary>As Unity's serializer leaves them: serialized lists, arrays and [Serializable] classes are never null.</summary>
        internal static void FillSerialized(Component c)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    var ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(ft) || ft == typeof(string)) continue;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && (ft.IsSerializable || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                }
        }
    }
}
